using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Assign shortcut menu.
	/// </summary>
	public class AssignShortcutMenu : BaseData, IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// In single-slot mode Show assigns straight to this slot and never opens a box, so the
		/// box, message and item settings below are not used.
		/// </summary>
		[EditorHelp("Use Single Slot", "Use a single shortcut slot instead of opening a shortcut menu.", "")]
		/// <summary>
		/// Instead of opening a shortcut menu, use a single slot.
		/// </summary>
		public bool useSingleSlot = false;
		[EditorHelp("Remove on 2nd", "Assigning a shortcut a 2nd time with the same action (e.g. item, ability, etc.) will remove the shortcut.", "")]
		/// <summary>
		/// Removes the shortcut if it's used a 2nd time on the same slot.
		/// </summary>
		public bool remove2ndAssign = false;

		/// <summary>
		/// Only shown and used when useSingleSlot is on; the settings that follow until the end
		/// condition apply only to the menu mode.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("useSingleSlot", true)]
		/// <summary>
		/// The shortcut slot.
		/// </summary>
		public ShortcutSlot slot = new ShortcutSlot();


		[EditorHelp("UI Box", "Select the box used to display the shortcut menu.", "")]
		[EditorSeparator]
		[EditorElseCondition]
		/// <summary>
		/// UI box
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		[EditorSeparator]
		/// <summary>
		/// Adds back button.
		/// </summary>
		public AddBackButton backButton = new AddBackButton();

		[EditorFoldout("Message", "Define if and what message will be displayed in the shortcut menu.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The message.
		/// </summary>
		public ChoiceMessageWithUIKeyHUD message = new ChoiceMessageWithUIKeyHUD();

		/// <summary>
		/// At least one item always remains (noRemoveCount = 1), so CreateChoices adds at least one
		/// button besides any back button.
		/// </summary>
		[EditorArray("Add Shortcut Item", "Adds a shortcut menu item to this shortcut menu.\nEach shortcut menu item represents one shortcut slot.",
			"", "Remove", "Removes this shortcut menu item.", "", noRemoveCount = 1, isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Shortcut Item", "Define the shortcut slot and button of this menu item.", "" })]
		[EditorEndCondition]
		/// <summary>
		/// The items.
		/// </summary>
		public AssignShortcutMenuItem[] item = new AssignShortcutMenuItem[] { new AssignShortcutMenuItem() };

		/// <summary>
		/// The box.
		/// </summary>
		protected IUIBox box = null;
		/// <summary>
		/// The choice.
		/// </summary>
		protected List<UIButtonInputContent> choice = null;
		/// <summary>
		/// The action.
		/// </summary>
		protected List<int> action = null;
		/// <summary>
		/// The shortcut.
		/// </summary>
		protected IShortcut shortcut = null;
		/// <summary>
		/// The sub menu.
		/// </summary>
		protected SubMenu subMenu = null;
		/// <summary>
		/// The parent.
		/// </summary>
		protected Parts.BaseMenuPart parent = null;
		/// <summary>
		/// The current.
		/// </summary>
		protected int current = 0;
		/// <summary>
		/// if the action should be passed to the sub menu
		/// </summary>
		protected bool useAction = true;

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input I.</value>
		public virtual int InputID { get { return parent != null ? parent.Screen.InputID : Maki.Control.InputID; } }
		/// <summary>
		/// Tick the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			// Item keys are checked every tick while the box has focus, so a key assigns its slot
			// without moving the selection first.
			return CheckKeys(origin, this.InputID);
		}
		/// <summary>
		/// Ticks the in unfocused state.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin) { return false; }
		/// <summary>
		/// Ticks the if not controlable.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin) { return false; }

		/// <summary>
		/// Checks the keys.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="inputID">Input I.</param>
		protected bool CheckKeys(IUIBox origin, int inputID)
		{
			for (int i = 0; i < item.Length; ++i)
			{
				// The first item whose key is pressed wins; later items are not checked in that
				// tick.
				if (item[i].CheckKey(origin, inputID))
				{
					this.current = i;
					// Closing the box runs BoxClosed, which performs the assignment for the chosen
					// item.
					box.Close();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Boxs the opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin){}
		/// <summary>
		/// Boxs the closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Undoes the focus block set when the box opened, before any sub menu or parent is
			// shown again.
			Maki.UI.FocusBlocked = false;
			// Maps the button index to an item index; anything outside the list, such as -1 from
			// cancel or the back button's action, falls through to the sub menu or parent.
			int index = (this.current >= 0 && this.current < this.action.Count ? this.action[this.current] : -1);
			if (index >= 0 && index < item.Length)
			{
				// Assigns to the chosen item's slot; the sub menu is not shown again on this path.
				item[index].Use(shortcut, remove2ndAssign, parent);
			}
			else if (subMenu != null)
			{
				// Cancel or back returns to the sub menu that opened this menu, passing the same
				// shortcut on.
				subMenu.Show(shortcut, parent, subMenu.CalledByBox, useAction);
			}
			else if (parent != null)
			{
				parent.SubMenuClosed(true, (subMenu != null ? subMenu.CalledByBox : null));
			}
			// References are dropped after every close so a later Show starts clean and stale
			// objects are not kept alive.
			this.subMenu = null;
			this.parent = null;
			this.shortcut = null;
			this.box = null;
		}
		/// <summary>
		/// Focuses the gained.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin) { }
		/// <summary>
		/// Focuses the lost.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin) { }

		/// <summary>
		/// Outs the of box clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin) { }

		/// <summary>
		/// Determines whether this instance is accept button visible for the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is accept button visible the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin) { return true; }
		/// <summary>
		/// Determines whether this instance is accept button active for the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is accept button active the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin) { return true; }

		/// <summary>
		/// Accepted the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Determines whether this instance is cancel button visible for the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is cancel button visible the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin) { return true; }
		/// <summary>
		/// Determines whether this instance is cancel button active for the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is cancel button active the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin) { return true; }

		/// <summary>
		/// Canceled the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// Ignores calls from any box other than the one this menu opened.
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				// -1 never matches an action index, so BoxClosed treats this as a cancel.
				this.current = -1;
				this.box.Close();
			}
		}
		/// <summary>
		/// Inputs the accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
				this.box.Close();
			}
		}
		/// <summary>
		/// Inputs the selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				// Keeps current in step with the highlighted button so a plain close acts on it.
				this.current = index;
			}
		}

		/// <summary>
		/// Creates the choices.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		protected void CreateChoices(Combatant combatant)
		{
			choice = new List<UIButtonInputContent>();
			action = new List<int>();

			for (int i = 0; i < item.Length; ++i)
			{
				UIButtonInputContent content = item[i].GetContent(combatant);
				choice.Add(content);
				// Action values are item indices; the back button adds its own value, which
				// BoxClosed must not take for an item.
				action.Add(i);
			}

			backButton.AddButton(choice, action);
		}

		/// <summary>
		/// Show the specified shortcut, parent and subMenu.
		/// </summary>
		/// <returns><c>true</c>, if shortcut menu is opened; otherwise <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="subMenu">Sub menu.</param>
		/// <param name="useAction">If the action should be used by the sub menu.</param>
		public bool Show(IShortcut shortcut, Parts.BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if (this.useSingleSlot)
			{
				// No combatant means nothing is assigned, but the call still returns false as if
				// finished.
				if (parent.Screen.Combatant != null)
				{
					// With remove2ndAssign, choosing the shortcut already in the slot clears it
					// instead, and the remaining slots are rearranged.
					if (this.remove2ndAssign && this.slot.IsShortcut(parent.Screen.Combatant, shortcut))
					{
						this.slot.SetShortcut(parent.Screen.Combatant, null);
						this.slot.AutoArrange(parent.Screen.Combatant);
					}
					else
					{
						this.slot.SetShortcut(parent.Screen.Combatant, shortcut);
					}
				}
				// False tells the caller no menu opened, so it keeps its own flow.
				return false;
			}
			this.shortcut = shortcut;
			this.parent = parent;
			this.subMenu = subMenu;
			this.useAction = useAction;
			// Starts on the first button so closing without a selection assigns the first item.
			this.current = 0;
			this.CreateChoices(parent.Screen.Combatant);
			if (choice != null && choice.Count > 0)
			{
				Show();
				return true;
			}
			// No buttons means no box; the state is cleared so nothing leaks into the next call.
			this.subMenu = null;
			this.parent = null;
			this.shortcut = null;
			return false;
		}

		/// <summary>
		/// Show the shortcut menu.
		/// </summary>
		public void Show()
		{
			// Reuses an open box and only creates a new one if the old one is gone or closing.
			if (box == null || box.IsClosingOrClosed)
			{
				box = uiBox.Create();
				if (box != null)
				{
					box.Control = this;
					box.InPause = parent.Screen.pauseGame;
				}
			}
			if (box != null)
			{
				UIContent title;
				UIContent text;
				// The shortcut is passed for every text code source of the message.
				this.message.GetContent(this.shortcut, this.shortcut, this.shortcut, out title, out text);
				box.SetContent(title, text);
				box.SetInputs(choice);
				box.Open();
				// Blocks focus changes to other boxes until BoxClosed clears the block.
				Maki.UI.FocusBlocked = true;
			}
			else if (parent != null)
			{
				// Without a box, the parent is told the sub menu closed so its flow does not
				// stall.
				parent.SubMenuClosed(true, (subMenu != null ? subMenu.CalledByBox : null));
				subMenu = null;
				parent = null;
				shortcut = null;
			}
		}
	}
}
