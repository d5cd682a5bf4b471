using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// An item (menu action) of a sub menu.
	/// </summary>
	public class SubMenuItem : BaseData
	{
		/// <summary>
		/// Use a key to use the item's action without opening the sub menu.
		/// </summary>
		[EditorHelp("Use Key", "Use an input key to use this item's action on the selected content, without opening the sub menu.", "")]
		public bool useKey = false;

		/// <summary>
		/// The key of the item.
		/// </summary>
		[EditorCondition("useKey", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AudioInputSelection key;

		/// <summary>
		/// The menu action of the item.
		/// </summary>
		[EditorSeparator]
		public MenuActionSetting action = new MenuActionSetting();

		/// <summary>
		/// Use an own button content instead of the action's default button.
		/// </summary>
		[EditorHelp("Own Button Content", "Use an own button content for this item.\n" +
			"If disabled, the default button of the menu action is used.", "")]
		[EditorSeparator]
		public bool ownContent = false;

		/// <summary>
		/// The button content of the item.
		/// </summary>
		[EditorCondition("ownContent", true)]
		[EditorEndCondition]
		public ContentInputCustom button = new ContentInputCustom();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SubMenuItem()
		{
		}

		/// <summary>
		/// Checks if the key of the item is pressed.
		/// </summary>
		/// <param name="inputID">The input ID.</param>
		/// <returns><c>true</c> if pressed.</returns>
		public virtual bool CheckKey(int inputID)
		{
			return this.useKey && this.key != null && this.key.GetButton(inputID);
		}
	}

	/// <summary>
	/// A sub menu of a menu part, listing menu actions (e.g. use, drop, give) for a selected content.
	/// </summary>
	public class SubMenu : BaseData, IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// The key opening the sub menu.
		/// </summary>
		[EditorHelp("Sub Menu Key", "Select the input key that opens the sub menu for the selected content.", "")]
		public AssetSelection<InputKeyAsset> key = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// The sub menu is always opened for the selected content.
		/// </summary>
		[EditorHelp("Always Open", "The sub menu is always opened for the selected content.", "")]
		public bool alwaysOpen = false;

		/// <summary>
		/// The UI box of the sub menu.
		/// </summary>
		[EditorSeparator]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Place the sub menu at the selected input.
		/// </summary>
		[EditorHelp("At Input Position", "The sub menu is placed at the selected input of the calling UI box.", "")]
		public bool atInputPosition = true;

		/// <summary>
		/// The anchor of the input the sub menu is placed at.
		/// </summary>
		[EditorHelp("Input Anchor", "The anchor of the input the sub menu is placed at.", "")]
		[EditorCondition("atInputPosition", true)]
		public TextAnchor inputAnchor = TextAnchor.MiddleRight;

		/// <summary>
		/// The offset to the input position.
		/// </summary>
		[EditorHelp("Input Offset", "The offset added to the input position.", "")]
		[EditorEndCondition]
		public Vector2 inputOffset = Vector2.zero;

		/// <summary>
		/// The back button of the sub menu.
		/// </summary>
		public AddBackButton backButton = new AddBackButton();

		/// <summary>
		/// The items of the sub menu.
		/// </summary>
		[EditorArray("Add Sub Menu Item", "Adds a sub menu item.", "",
			"Remove", "Removes this sub menu item.", "", isCopy = true, isMove = true)]
		public SubMenuItem[] item = new SubMenuItem[0];


		// runtime
		/// <summary>
		/// The UI box of the sub menu.
		/// </summary>
		protected IUIBox box = null;

		/// <summary>
		/// The UI box that called the sub menu.
		/// </summary>
		protected IUIBox calledByBox = null;

		/// <summary>
		/// The menu part that called the sub menu.
		/// </summary>
		protected BaseMenuPart parent = null;

		/// <summary>
		/// The shortcut the sub menu is shown for.
		/// </summary>
		protected IShortcut shortcut = null;

		/// <summary>
		/// Use the actions as actions (with use costs).
		/// </summary>
		protected bool useAction = true;

		/// <summary>
		/// The sub menu stays open after using an action.
		/// </summary>
		protected bool keepOpen = false;

		/// <summary>
		/// The buttons of the sub menu.
		/// </summary>
		protected List<UIButtonInputContent> choice = null;

		/// <summary>
		/// The item indexes of the buttons (other values for the back button).
		/// </summary>
		protected List<int> action = null;

		/// <summary>
		/// The selected button.
		/// </summary>
		protected int current = 0;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SubMenu()
		{
		}

		/// <summary>
		/// Gets the UI box that called the sub menu.
		/// </summary>
		public virtual IUIBox CalledByBox
		{
			get
			{
				return this.calledByBox;
			}
		}

		/// <summary>
		/// Gets the input ID of the sub menu (the one of the calling menu part).
		/// </summary>
		public virtual int InputID
		{
			get
			{
				return this.parent != null ? this.parent.InputID : Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Checks if a menu action of the sub menu can be used on a shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The calling menu part.</param>
		/// <returns><c>true</c> if an action can be used.</returns>
		public virtual bool CanUseSubMenu(IShortcut shortcut, BaseMenuPart parent)
		{
			if (shortcut != null)
			{
				for (int i = 0; i < this.item.Length; i++)
				{
					if (this.item[i].action.settings.CanUse(shortcut, parent))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the sub menu for a shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The calling menu part.</param>
		/// <param name="calledByBox">The calling UI box.</param>
		/// <param name="useAction">Use the actions as actions (with use costs).</param>
		/// <returns><c>true</c> if the sub menu was shown.</returns>
		public virtual bool Show(IShortcut shortcut, BaseMenuPart parent, IUIBox calledByBox, bool useAction)
		{
			this.shortcut = shortcut;
			this.parent = parent;
			this.calledByBox = calledByBox;
			this.useAction = useAction;
			this.current = 0;
			this.CreateChoices();
			if (this.choice.Count > 0)
			{
				if (this.box == null || this.box.IsClosingOrClosed)
				{
					this.box = this.uiBox.Create();
					if (this.box != null)
					{
						this.box.Control = this;
						this.box.InPause = parent.Screen.pauseGame;
					}
				}
				if (this.box != null)
				{
					this.box.SetInputs(this.choice);
					this.box.Open();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the sub menu for a shortcut at the selected input of the calling UI box.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The calling menu part.</param>
		/// <param name="calledByBox">The calling UI box.</param>
		/// <param name="useAction">Use the actions as actions (with use costs).</param>
		/// <param name="inputBounds">The screen bounds of the selected input.</param>
		/// <returns><c>true</c> if the sub menu was shown.</returns>
		public virtual bool Show(IShortcut shortcut, BaseMenuPart parent, IUIBox calledByBox, bool useAction, Rect inputBounds)
		{
			return this.Show(shortcut, parent, calledByBox, useAction, inputBounds, false);
		}

		/// <summary>
		/// Shows the sub menu for a shortcut at the selected input of the calling UI box.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The calling menu part.</param>
		/// <param name="calledByBox">The calling UI box.</param>
		/// <param name="useAction">Use the actions as actions (with use costs).</param>
		/// <param name="inputBounds">The screen bounds of the selected input.</param>
		/// <param name="keepOpen">The sub menu stays open (always open sub menus), the calling UI box keeps the focus.</param>
		/// <returns><c>true</c> if the sub menu was shown.</returns>
		public virtual bool Show(IShortcut shortcut, BaseMenuPart parent, IUIBox calledByBox, bool useAction, Rect inputBounds, bool keepOpen)
		{
			this.keepOpen = keepOpen;
			if (this.Show(shortcut, parent, calledByBox, useAction))
			{
				if (this.atInputPosition)
				{
					this.box.SetScreenPosition(UIHelper.GetRectAnchor(inputBounds, this.inputAnchor));
					this.box.ScreenOffset = this.inputOffset;
				}
				if (keepOpen && calledByBox != null)
				{
					calledByBox.RequestFocus();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closes the sub menu.
		/// </summary>
		/// <param name="closeImmediately">Close the UI box immediately.</param>
		public virtual void Close(bool closeImmediately)
		{
			if (this.box != null)
			{
				IUIBox tmpBox = this.box;
				this.box = null;
				if (closeImmediately)
				{
					tmpBox.CloseImmediately();
				}
				else
				{
					tmpBox.Close();
				}
			}
		}

		/// <summary>
		/// Creates the buttons of the usable menu actions.
		/// </summary>
		protected virtual void CreateChoices()
		{
			this.choice = new List<UIButtonInputContent>();
			this.action = new List<int>();
			for (int i = 0; i < this.item.Length; i++)
			{
				if (this.item[i].action.settings.CanUse(this.shortcut, this.parent))
				{
					this.choice.Add(this.item[i].action.settings.GetSubMenuButton(
						this.parent, this, this.item[i], this.shortcut));
					this.action.Add(i);
				}
			}
			if (this.choice.Count > 0)
			{
				this.backButton.AddButton(this.choice, this.action);
			}
		}

		/// <summary>
		/// Uses the menu action of a button and closes the sub menu (unless it's kept open).
		/// </summary>
		/// <param name="index">The button index.</param>
		protected virtual void UseAction(int index)
		{
			int itemIndex = index >= 0 && index < this.action.Count ? this.action[index] : -1;
			BaseMenuPart tmpParent = this.parent;
			IUIBox tmpCalledBy = this.calledByBox;
			if (itemIndex >= 0 && itemIndex < this.item.Length)
			{
				bool used = this.item[itemIndex].action.settings.Use(this.shortcut, this.parent, this, this.useAction);
				if (!this.keepOpen)
				{
					this.Close(false);
					if (used && tmpParent != null)
					{
						tmpParent.SubMenuClosed(false, tmpCalledBy);
					}
				}
				else if (tmpParent != null)
				{
					tmpParent.MarkRefresh();
				}
			}
			else
			{
				this.Close(false);
				if (tmpParent != null)
				{
					tmpParent.SubMenuClosed(true, tmpCalledBy);
				}
			}
		}


		/*
		============================================================================
		UI box control
		============================================================================
		*/
		/// <summary>
		/// Ticks the focused UI box, checking the item keys.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if a key was used.</returns>
		public virtual bool Tick(IUIBox origin)
		{
			for (int i = 0; i < this.action.Count; i++)
			{
				if (this.action[i] >= 0 && this.action[i] < this.item.Length &&
					this.item[this.action[i]].CheckKey(this.InputID))
				{
					this.UseAction(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ticks the unfocused UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, nothing is used while unfocused.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks the UI box while it can't be controlled.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, nothing is used while not controlable.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the UI box opened.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
			this.current = origin.SelectedIndex;
		}

		/// <summary>
		/// Called when the UI box closed, the sub menu's references are cleared.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (this.box == origin || this.box == null)
			{
				this.box = null;
				this.shortcut = null;
				this.parent = null;
				this.calledByBox = null;
			}
		}

		/// <summary>
		/// Called when the UI box gained focus.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			this.current = origin.SelectedIndex;
		}

		/// <summary>
		/// Called when the UI box lost focus, a sub menu that isn't kept open closes.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if (!this.keepOpen && this.box == origin && Maki.UI.Focus != this.calledByBox)
			{
				this.Close(false);
			}
		}

		/// <summary>
		/// Called when clicked outside of the UI box, the sub menu is canceled.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			if (!this.keepOpen)
			{
				this.Canceled(origin);
			}
		}

		/// <summary>
		/// Gets if the ok button is visible.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c>, the selected action can be accepted.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets if the ok button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if the selected button is active.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return this.current >= 0 && this.current < this.choice.Count && this.choice[this.current].IsActive;
		}

		/// <summary>
		/// Called when the selected button is accepted.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets if the cancel button is visible.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> unless the sub menu is kept open.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return !this.keepOpen;
		}

		/// <summary>
		/// Gets if the cancel button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> unless the sub menu is kept open.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return !this.keepOpen;
		}

		/// <summary>
		/// Called when the sub menu is canceled, the calling menu part is informed.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				this.UseAction(-1);
			}
		}

		/// <summary>
		/// Called when a button is accepted, its menu action is used.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
				this.UseAction(index);
			}
		}

		/// <summary>
		/// Called when a button is selected.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
			}
		}
	}
}
