/*
 * Adds a single cancel button to a crafting list menu with action code -1, the same code the back
 * item emits. When ownContent is off, the content comes from the default back button, so the two
 * items then yield identical entries.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Cancel crafting list item.
	/// </summary>
	[EditorSettingInfo("Cancel",
		"Closes the crafting list menu without doing anything ('Cancel' button).")]
	public class CancelCraftingListItem : BaseCraftingListItem
	{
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
			return "Cancel";
		}

		#endregion

		#region implemented abstract members of BaseCraftingListItem

		/// <summary>
		/// Gets the crafting list item's content.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="actions">Actions.</param>
		public override void GetContent (Parts.CraftingListMenuPart parent, 
			List<UIButtonInputContent> choices, List<int> actions)
		{
			// Choices and actions are appended as a pair; adding to one list without the other
			// would shift every later button onto the wrong action code.
			choices.Add(ownContent ? button.GetContent() : ORK.UISettings.defaultButtons.backButton.GetContent());
			actions.Add(-1);
		}

		#endregion
	}
}
