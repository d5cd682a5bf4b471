/*
 * Provides a manager menu button whose content comes straight from its own button field, ignoring
 * the origin part and the assigned layout. UseOnSelection exposes the useOnSelection flag through
 * the base class property, which otherwise returns false.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Change types manager menu item.
	/// </summary>
	[EditorSettingInfo("Change Types",
		"Changes the available types of other menu parts in this menu screen.")]
	public class ChangeTypesManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use On Selection",
			"Use the button's action upon selecting/highlighting it (i.e. not accepting the choice).", "")]
		public bool useOnSelection = false;

		[EditorFoldout("Button Content", "The content of this manager item's button.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Change Types";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		/// <summary>
		/// Overrides the base value of false with the configured flag, so callers reading
		/// UseOnSelection see the editor setting.
		/// </summary>
		public override bool UseOnSelection { get   {
				return useOnSelection;
			}
		}
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, ORKButtonContentLayout assignedLayout)
		{
			return button.GetContent();
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
		}
		#endregion
	}
}
