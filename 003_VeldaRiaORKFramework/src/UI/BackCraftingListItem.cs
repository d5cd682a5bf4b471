/*
 * Adds one back button to a crafting list menu, tagged with action code -1. GetContent appends to
 * the choices and actions lists together, so the button's position in choices lines up with its
 * code in actions.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Back crafting list item.
	/// </summary>
	[EditorSettingInfo("Back",
		"Closes the crafting list menu without doing anything ('Back' button).")]
	public class BackCraftingListItem : BaseCraftingListItem
	{
		/// <summary>
		/// Only read by GetContent when ownContent is true; otherwise the shared default back
		/// button content is used.
		/// </summary>
		[EditorFoldout("Content Button", "Define the content of the button.")]
		[EditorEndFoldout]
		[EditorCondition("ownContent", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ContentInputCustom button;

		[EditorHelp("Own Button Content", 
			"Override the button's default name, description and icon.", "")]
		public bool ownContent = false;

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Back";
		}
		#endregion
		#region implemented abstract members of BaseCraftingListItem
		public override void GetContent(Parts.CraftingListMenuPart parent, 
			List<UIButtonInputContent> choices, List<int> actions)
		{
			choices.Add(ownContent ? button.GetContent() : ORK.UISettings.defaultButtons.backButton.GetContent());
			actions.Add(-1);
		}
		#endregion
	}
}
