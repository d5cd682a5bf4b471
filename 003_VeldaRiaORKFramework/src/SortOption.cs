/*
 * Describes one selectable sorting option: either the default sorting or its own sorter, plus an
 * optional input key that switches to this option.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class SortOption : LanguageContentInformation
	{
		[EditorHelp("Default Sorting", "Uses the default sorting settings.", "")]
		public bool isDefault = true;
		
		[EditorCondition("isDefault", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedContentSorter sorter = null;
		
		[EditorHelp("Use Sort Key", "Use an input key to change to this sorting option.", "")]
		[EditorSeparator]
		public bool useSortKey = false;
		
		[EditorFoldout("Sort Key", "Select the input key used to select this sorting option.", "")]
		[EditorEndFoldout]
		[EditorCondition("useSortKey", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AudioInputSelection sortKey = null;
	}
}
