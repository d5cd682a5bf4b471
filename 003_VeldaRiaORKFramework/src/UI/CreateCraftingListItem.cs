/*
 * Adds a Create button to a crafting list menu with action code -2. The button and its code are
 * appended to choices and actions in step, so the button's index matches its code. Content always
 * comes from its own button, built with the string Create.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Create crafting list item.
	/// </summary>
	[EditorSettingInfo("Create",
		"Uses the items added to the crafting list and tries to create a new item using " +
		"the available crafting recipes.")]
	public class CreateCraftingListItem : BaseCraftingListItem
	{
		[EditorFoldout("Content Button", "Define the content of the button.")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom("Create");

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Create";
		}
		#endregion
		#region implemented abstract members of BaseCraftingListItem
		public override void GetContent (Parts.CraftingListMenuPart parent, 
			List<UIButtonInputContent> choices, List<int> actions)
		{
			choices.Add(button.GetContent());
			actions.Add(-2);
		}
		#endregion
	}
}
