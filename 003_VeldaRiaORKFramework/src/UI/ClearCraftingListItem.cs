/*
 * Adds a Clear button to a crafting list menu, tagged with action code -3 in the parallel actions
 * list. The button is built with the string Clear and has no fallback to shared default content.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Clear crafting list item.
	/// </summary>
	[EditorSettingInfo("Clear",
		"Removes all items from the crafting list.")]
	public class ClearCraftingListItem : BaseCraftingListItem
	{
		[EditorFoldout("Content Button", "Define the content of the button.")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom("Clear");

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Clear";
		}
		#endregion
		#region implemented abstract members of BaseCraftingListItem
		public override void GetContent(Parts.CraftingListMenuPart parent, 
			List<UIButtonInputContent> choices, List<int> actions)
		{
			choices.Add(button.GetContent());
			// -3 sets this apart from back (-1), create (-2) and the non-negative item indexes.
			actions.Add(-3);
		}
		#endregion
	}
}
