using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base for a small class that adds a remove button into different sections.
	/// </summary>
	public class AddRemoveButton : BaseData
	{
		/// <summary>
		/// The removal button type.
		/// </summary>
		[EditorHelp("Add Remove Button", "Select if a remove button will be added:" +
			"\n- None: No remove button will be used." +
			"\n- First: The remove button will be the first button in the list." +
			"\n- Last: The remove button will be the last button in the list.", "")]
		public AddButtonType type;
		/// <summary>
		/// If true, uses a custom button.
		/// </summary>
		[EditorHelp("Use Custom Remove Button", "Use a custom remove button instead of the default remove button.", "")]
		[EditorElseCondition()]
		public bool useCustomButton;

		/// <summary>
		/// Define the custom button.
		/// </summary>
		[EditorFoldout("Custom Remove Button", "Define the custom remove button that will be used.", "")]
		[EditorEndFoldout()] [EditorCondition("useCustomButton", true)]
		[EditorEndCondition(2)] [EditorAutoInit()] [EditorLanguageExport("CancelButton")]
		public Makinom.UI.ContentInputCustom customButton;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.AddRemoveButton"/> class.
		/// </summary>
		public AddRemoveButton() : base()
		{
			this.type = AddButtonType.None;
			this.useCustomButton = false;
		}
		
		/// <summary>
		/// Gets a value indicating whether there is no button.
		/// </summary>
		/// <value><c>true</c> if none; otherwise, <c>false</c>.</value>
		public bool None
		{
			get{ return this.type == AddButtonType.None; }
		}

		/// <summary>
		/// Gets a value indicating whether the remove button is the first button.
		/// </summary>
		/// <value><c>true</c> if first; otherwise, <c>false</c>.</value>
		public bool First
		{
			get{ return AddButtonType.First == this.type; }
		}

		/// <summary>
		/// Gets a value indicating whether the remove button is the last button.
		/// </summary>
		/// <value><c>true</c> if last; otherwise, <c>false</c>.</value>
		public bool Last
		{
			get{ return AddButtonType.Last == this.type; }
		}
		
		/// <summary>
		/// Gets the button.
		/// </summary>
		/// <returns>The button.</returns>
		public Makinom.UI.UIButtonInputContent GetButton()
		{
			return this.useCustomButton ? 
				this.customButton.GetContent() : ORK.UISettings.defaultButtons.removeButton.GetContent();
		}

		//================================================================================
		// add button

		/// <summary>
		/// Adds the button.
		/// </summary>
		/// <param name="contentList">Content list.</param>
		public void AddButton(List<Makinom.UI.UIButtonInputContent> contentList)
		{
			if (AddButtonType.First == this.type)
			{
				// With First, the remove button moves every other button up by one index.
				contentList.Insert(0, this.GetButton());
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
			}
		}

		/// <summary>
		/// Adds the button.
		/// </summary>
		/// <param name="contentList">Content list.</param>
		/// <param name="actionList">Action list.</param>
		public void AddButton(List<Makinom.UI.UIButtonInputContent> contentList, List<int> actionList)
		{
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
				// -1 is placed at the same index as the button, so actions stay aligned with their
				// buttons and the remove entry can be told apart.
				actionList.Insert(0, -1);
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
				actionList.Add(-1);
			}
		}

		/// <summary>
		/// Adds the button.
		/// </summary>
		/// <param name="contentList">Content list.</param>
		/// <param name="actionList">Action list.</param>
		/// <typeparam name="T">Action type.</typeparam>
		public void AddButton<T>(List<Makinom.UI.UIButtonInputContent> contentList, List<T> actionList) where T : class
		{
			if (AddButtonType.First == this.type)
			{
				contentList.Insert(0, this.GetButton());
				// For reference types default(T) is null, which marks the remove entry in the
				// action list.
				actionList.Insert(0, default(T));
			}
			else if (AddButtonType.Last == this.type)
			{
				contentList.Add(this.GetButton());
				actionList.Add(default(T));
			}
		}
	}
}
