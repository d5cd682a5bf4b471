/*
 * Two settings types that can add a back or an unequip button at the start or end of a button
 * list. Each uses either its custom button or the default from ORK.UISettings. The AddBackButton
 * overloads that take an action list insert -1 or null at the same position as the button, which
 * keeps both lists aligned. With type None nothing is added.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Add back button.
	/// </summary>
	public class AddBackButton : BaseData
	{
		[EditorHelp("Add Back Button", "Select if a back button will be added:\n" +
			"- None: No back button will be used.\n" +
			"- First: The back button will be the first button in the list.\n" +
			"- Last: The back button will be the last button in the list.")]
		public AddButtonType type = AddButtonType.None;
		/// <summary>
		/// None, First and Last each compare type against one AddButtonType value.
		/// </summary>
		public bool None
		{
			get
			{
				return this.type == AddButtonType.None;
			}
		}
		public bool First
		{
			get
			{
				return AddButtonType.First == this.type;
			}
		}
		public bool Last
		{
			get
			{
				return AddButtonType.Last == this.type;
			}
		}

		[EditorHelp("Use Custom Back Button", "Use a custom back button instead of the default back button.")]
		[EditorElseCondition()]
		public bool useCustomButton = false;

		/// <summary>
		/// Content: Custom button.
		/// </summary>
		[EditorEndFoldout()]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		[EditorLanguageExport("CancelButton")]
		[EditorFoldout("Custom Back Button", "Define the custom back button that will be used.")]
		[EditorCondition("useCustomButton", true)]
		public ContentInputCustom customButton = new ContentInputCustom();

		public AddBackButton()
		{
			this.type = AddButtonType.None;
			this.useCustomButton = false;
		}

		public UIButtonInputContent GetButton()
		{
			// The custom content is used only while useCustomButton is true; otherwise the default
			// back button is read from ORK.UISettings.
			return this.useCustomButton ? this.customButton.GetContent() : ORK.UISettings.defaultButtons.backButton.GetContent();
		}

		public void AddButton(List<UIButtonInputContent> contentList)
		{
			// Any type other than First or Last, including None, leaves the list unchanged.
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
			}
		}
		/// <summary>
		/// The action list mirrors the content list index for index, and -1 marks the back button's
		/// slot. For example, with Last and three existing entries, the back button lands at index
		/// 3 in both lists.
		/// </summary>
		public void AddButton(List<UIButtonInputContent> contentList, List<int> actionList)
		{
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
				actionList.Insert(0, -1);
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
				actionList.Add(-1);
			}
		}
		/// <summary>
		/// Version for reference-type actions, where null marks the back button's slot in the
		/// action list.
		/// </summary>
		public void AddButton<T>(List<UIButtonInputContent> contentList, List<T> actionList)
			where T : class
		{
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
				actionList.Insert(0, null);
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
				actionList.Add(null);
			}
		}
		/// <summary>
		/// Wraps the button in a BackBMItem for lists built from BMItem entries.
		/// </summary>
		public void AddButton(List<BMItem> list)
		{
			if (AddButtonType.First == this.type)
			{
				list.Insert(0, new BackBMItem(this.GetButton()));
			}
			else if (AddButtonType.Last == this.type)
			{
				list.Add(new BackBMItem(this.GetButton()));
			}
		}
	}
	/// <summary>
	/// Add unequip button.
	/// </summary>
	public class AddUnequipButton : BaseData
	{
		[EditorHelp("Add Unequip Button", "Select if an unequip button will be added:\n" +
			"- None: No back button will be used.\n" +
			"- First: The unequip button will be the first button in the list.\n" +
			"- Last: The unequip button will be the last button in the list.")]
		public AddButtonType type = AddButtonType.None;
		public bool None
		{
			get
			{
				return this.type == AddButtonType.None;
			}
		}
		public bool UnequipFirst
		{
			get
			{
				return AddButtonType.First == this.type;
			}
		}
		public bool UnequipLast
		{
			get
			{
				return AddButtonType.Last == this.type;
			}
		}

		[EditorHelp("Use Custom Unequip Button", "Use a custom unequip button instead of the default unequip button.")]
		[EditorElseCondition()]
		public bool useCustomButton = false;

		/// <summary>
		/// Content: Custom Unequip Button.
		/// </summary>
		[EditorEndFoldout()]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		[EditorLanguageExport("CancelButton")]
		[EditorFoldout("Custom Unequip Button", "Define the custom unequip button that will be used.")]
		[EditorCondition("useCustomButton", true)]
		public ContentInputCustom customButton = new ContentInputCustom();

		public AddUnequipButton()
		{
			this.type = AddButtonType.None;
			this.useCustomButton = false;
		}

		public UIButtonInputContent GetButton()
		{
			// Picks the custom content when useCustomButton is true, otherwise the default unequip
			// button from ORK.UISettings.
			return this.useCustomButton ? this.customButton.GetContent() : ORK.UISettings.defaultButtons.unequipButton.GetContent();
		}

		public void AddButton(List<UIButtonInputContent> contentList)
		{
			// Same placement as the back button: First inserts at index 0, Last appends, and any
			// other type adds nothing.
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
			}
		}
	}
}
