/*
 * Turns every entry of the crafting list into its own button. For each index i, the content layout
 * renders parent.Items[i] for the screen's combatant, and the item is attached as the button's
 * schematic context. i is stored as the action code, so codes 0 and up point back into Items while
 * the other crafting list items use negative codes.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Items crafting list item.
	/// </summary>
	[EditorSettingInfo("Items",
		"Shows all items in the crafting list as individual buttons. " +
		"Clicking on a button will remove the item from the list.")]
	public class ItemsCraftingListItem : BaseCraftingListItem
	{
		public ORKButtonContentLayout contentLayout = 
			new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		#region implemented abstract members of BaseTypeData

		public override string ToString()
		{
			return "Items";
		}

		#endregion

		#region implemented abstract members of BaseCraftingListItem

		/// <summary>
		/// Gets the crafting list item's content.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="actions">Actions.</param>
		public override void GetContent (CraftingListMenuPart parent, List<UIButtonInputContent> choices, List<int> actions)
		{
			// An empty Items list adds no buttons.
			for (int i = 0; i < parent.Items.Count; i++)
			{
				var button = contentLayout.GetContent(parent.Items[i], parent.Screen.Combatant);
				button.SchematicContext = parent.Items[i];
				choices.Add(button);
				actions.Add(i);
			}
		}

		#endregion
	}
}
