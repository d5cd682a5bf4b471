using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// A menu part listing the combatants of the menu user's group.
	/// Selecting a combatant changes the user of the menu screen, or (when started by a menu action)
	/// uses a shortcut on it, gives a shortcut to it or calls a menu screen for it.
	/// </summary>
	[EditorSettingInfo("Combatant", "Lists the combatants of the user's group.\n" +
		"Selecting a combatant changes the user of the menu screen, " +
		"menu actions can use it to select the target combatant.")]
	public class CombatantMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// What selecting a combatant does.
		/// </summary>
		protected enum SelectionMode
		{
			/// Change the user of the menu screen.
			User,
			/// Use a shortcut on the combatant.
			Use,
			/// Give a shortcut to the combatant.
			Give,
			/// Call a menu screen for the combatant.
			Menu
		}

		/// <summary>
		/// The UI box of the part.
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Only list the battle group.
		/// </summary>
		[EditorHelp("Only Battle Group", "Only the combatants of the battle group are listed.\n" +
			"If disabled, the whole group is listed.", "")]
		public bool onlyBattle = true;

		/// <summary>
		/// Use an own combatant choice layout.
		/// </summary>
		[EditorHelp("Own Combatant Choice", "Use an own layout of the combatant buttons.\n" +
			"If disabled, the default layout of the text display settings is used.", "")]
		[EditorSeparator]
		public bool ownCombatantChoice = false;

		/// <summary>
		/// The combatant choice layout.
		/// </summary>
		[EditorCondition("ownCombatantChoice", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantChoiceLayout combatantChoice;


		// runtime
		/// <summary>
		/// The UI box.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// The listed combatants.
		/// </summary>
		protected List<Combatant> combatants = new List<Combatant>();

		/// <summary>
		/// The buttons of the combatants.
		/// </summary>
		protected List<UIButtonInputContent> choice = new List<UIButtonInputContent>();

		/// <summary>
		/// What selecting a combatant does.
		/// </summary>
		protected SelectionMode mode = SelectionMode.User;

		/// <summary>
		/// The part that started a selection.
		/// </summary>
		protected BaseMenuPart selectionParent;

		/// <summary>
		/// The shortcut of a use or give selection.
		/// </summary>
		protected IShortcut shortcut;

		/// <summary>
		/// Use the shortcut as an action (with use costs).
		/// </summary>
		protected bool useAction = true;

		/// <summary>
		/// The selection stays active after using the shortcut (while it can be used).
		/// </summary>
		protected bool keepOpen = false;

		/// <summary>
		/// Selects the quantity to give.
		/// </summary>
		protected QuantityCall giveCall;

		/// <summary>
		/// The menu screen called for the selected combatant.
		/// </summary>
		protected MenuScreen callScreen;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CombatantMenuPart()
		{
		}


		/*
		============================================================================
		Characteristics
		============================================================================
		*/
		/// <summary>
		/// Gets or sets if the UI box can be controlled.
		/// </summary>
		public override bool Controlable
		{
			get
			{
				return this.box != null && this.box.IsControlable;
			}
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Gets if the UI box is opened.
		/// </summary>
		public override bool IsOpened
		{
			get
			{
				return this.box != null && this.box.IsOpen;
			}
		}

		/// <summary>
		/// Gets if the UI box is closed.
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				return this.box == null;
			}
		}

		/// <summary>
		/// Checks if the UI box is focused.
		/// </summary>
		/// <returns><c>true</c> if focused.</returns>
		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused;
		}

		/// <summary>
		/// Focuses the UI box.
		/// </summary>
		/// <returns><c>true</c> if the UI box was focused.</returns>
		public override bool FocusFirst()
		{
			if (this.box != null && this.box.IsOpen)
			{
				this.box.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the combatants the part can select (the battle group or the group of the menu user).
		/// </summary>
		public override MenuTargetRange TargetRange
		{
			get
			{
				return MenuTargetRange.Group;
			}
		}


		/*
		============================================================================
		Control
		============================================================================
		*/
		/// <summary>
		/// Shows the part in a menu screen.
		/// </summary>
		/// <param name="screen">The menu screen.</param>
		public override void Show(MenuScreen screen)
		{
			this.screen = screen;
			this.mode = SelectionMode.User;
			if (this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = screen.pauseGame;
				}
			}
			if (this.box != null)
			{
				this.Refresh();
				this.box.Open();
			}
		}

		/// <summary>
		/// Refreshes the listed combatants.
		/// </summary>
		public override void Refresh()
		{
			this.markRefresh = false;
			this.combatants.Clear();
			this.choice.Clear();
			if (this.screen != null && this.screen.Combatant != null && this.box != null)
			{
				Group group = this.screen.Combatant.Group;
				this.combatants.AddRange(this.onlyBattle ? group.GetBattle() : group.GetGroup());
				CombatantChoiceLayout layout = this.ownCombatantChoice ?
					this.combatantChoice : ORK.TextDisplaySettings.combatantChoice;
				int selected = 0;
				for (int i = 0; i < this.combatants.Count; i++)
				{
					UIButtonInputContent button = layout.GetContent(this.combatants[i]);
					button.IsActive = this.CanSelect(this.combatants[i]);
					this.choice.Add(button);
					if (this.combatants[i] == this.screen.Combatant)
					{
						selected = i;
					}
				}
				this.box.SetInputs(this.choice);
				if (SelectionMode.User == this.mode)
				{
					this.box.SelectedIndex = selected;
				}
			}
		}

		/// <summary>
		/// Closes the part.
		/// </summary>
		/// <param name="closeImmediately">Close the UI box immediately.</param>
		public override void Close(bool closeImmediately)
		{
			this.mode = SelectionMode.User;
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
		/// Called when the user of the menu screen changed, the list is refreshed.
		/// </summary>
		/// <param name="old">The previous user.</param>
		public override void ChangeCombatant(Combatant old)
		{
			this.MarkRefresh();
		}


		/*
		============================================================================
		Selections
		============================================================================
		*/
		/// <summary>
		/// Starts selecting the combatant a shortcut is used on.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The part starting the selection.</param>
		/// <param name="useAction">Use the shortcut as an action (with use costs).</param>
		/// <param name="keepOpen">The selection stays active after using the shortcut (while it can be used).</param>
		public virtual void StartUseSelection(IShortcut shortcut, BaseMenuPart parent, bool useAction, bool keepOpen)
		{
			this.shortcut = shortcut;
			this.useAction = useAction;
			this.keepOpen = keepOpen;
			this.StartSelection(SelectionMode.Use, parent);
		}

		/// <summary>
		/// Starts selecting the combatant a shortcut is given to.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="parent">The part starting the selection.</param>
		/// <param name="giveCall">Selects the quantity to give.</param>
		public virtual void StartGiveSelection(IShortcut shortcut, BaseMenuPart parent, QuantityCall giveCall)
		{
			this.shortcut = shortcut;
			this.giveCall = giveCall;
			this.StartSelection(SelectionMode.Give, parent);
		}

		/// <summary>
		/// Starts selecting the combatant a menu screen is called for.
		/// </summary>
		/// <param name="callScreen">The menu screen.</param>
		/// <param name="parent">The part starting the selection.</param>
		public virtual void StartMenuSelection(MenuScreen callScreen, BaseMenuPart parent)
		{
			this.callScreen = callScreen;
			this.StartSelection(SelectionMode.Menu, parent);
		}

		/// <summary>
		/// Starts a selection and focuses the part.
		/// </summary>
		/// <param name="mode">What selecting a combatant does.</param>
		/// <param name="parent">The part starting the selection.</param>
		protected virtual void StartSelection(SelectionMode mode, BaseMenuPart parent)
		{
			this.mode = mode;
			this.selectionParent = parent;
			this.Refresh();
			this.FocusFirst();
		}

		/// <summary>
		/// Ends a selection, informing the part that started it.
		/// </summary>
		/// <param name="canceled">The selection was canceled.</param>
		protected virtual void EndSelection(bool canceled)
		{
			BaseMenuPart parent = this.selectionParent;
			this.mode = SelectionMode.User;
			this.selectionParent = null;
			this.shortcut = null;
			this.giveCall = null;
			this.callScreen = null;
			this.Refresh();
			if (parent != null)
			{
				parent.CombatantChoiceClosed(canceled);
				parent.FocusFirst();
			}
		}

		/// <summary>
		/// Checks if a combatant can be selected.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can be selected.</returns>
		protected virtual bool CanSelect(Combatant combatant)
		{
			if (SelectionMode.Use == this.mode)
			{
				return this.shortcut.CanTarget(this.screen.Combatant, combatant);
			}
			else if (SelectionMode.Give == this.mode)
			{
				return combatant != this.screen.Combatant;
			}
			return true;
		}

		/// <summary>
		/// Uses a combatant according to the selection.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		protected virtual void Select(Combatant combatant)
		{
			if (SelectionMode.User == this.mode)
			{
				this.screen.Combatant = combatant;
			}
			else if (SelectionMode.Use == this.mode)
			{
				Combatant user = this.screen.Combatant;
				List<Combatant> targets = new List<Combatant>();
				targets.Add(combatant);
				this.shortcut.Use(user, targets, this.useAction);
				if (this.keepOpen && this.shortcut.CanUse(user, false, true) &&
					(!(this.shortcut is IInventoryShortcut) || user.Inventory.GetCount(this.shortcut) > 0))
				{
					this.Refresh();
					this.screen.MarkRefresh();
				}
				else
				{
					this.EndSelection(false);
				}
			}
			else if (SelectionMode.Give == this.mode)
			{
				Combatant user = this.screen.Combatant;
				QuantityData data = new QuantityData(user, this.screen.pauseGame, null, this.shortcut,
					this.shortcut.Quantity, user.Inventory.GetCount(this.shortcut), null, 0,
					QuantitySelectionMode.Give, new AddQuantity(combatant.Inventory.AddAccess),
					new RemoveQuantity(user.Inventory.RemoveAccess), null);
				if (this.giveCall != null)
				{
					this.giveCall.Call(data);
				}
				else
				{
					QuantityCall.CallDefault(data);
				}
				this.EndSelection(false);
			}
			else if (SelectionMode.Menu == this.mode)
			{
				MenuScreen tmpScreen = this.callScreen;
				this.EndSelection(false);
				tmpScreen.Combatant = combatant;
				tmpScreen.Show(this.screen);
			}
		}


		/*
		============================================================================
		UI box control
		============================================================================
		*/
		/// <summary>
		/// Ticks the focused UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, no keys are used.</returns>
		public virtual bool Tick(IUIBox origin)
		{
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
			this.MarkRefresh();
		}

		/// <summary>
		/// Called when the UI box closed.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (this.box == origin)
			{
				this.box = null;
			}
		}

		/// <summary>
		/// Called when the UI box gained focus, the description of the selected combatant is shown.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			this.ShowFirstDescription();
		}

		/// <summary>
		/// Called when the UI box lost focus, an unfinished selection is canceled.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if (SelectionMode.User != this.mode && !Maki.UI.FocusBlocked)
			{
				this.EndSelection(true);
			}
		}

		/// <summary>
		/// Called when clicked outside of the UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			if (SelectionMode.User != this.mode)
			{
				this.EndSelection(true);
			}
		}

		/// <summary>
		/// Gets if the ok button is visible.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c>.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets if the ok button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if the selected combatant can be selected.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			int index = origin.SelectedIndex;
			return index >= 0 && index < this.choice.Count && this.choice[index].IsActive;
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
		/// <returns><c>true</c>.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets if the cancel button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c>.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when canceled: a selection is canceled, else the menu screen closes.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				if (SelectionMode.User != this.mode)
				{
					this.EndSelection(true);
				}
				else
				{
					this.screen.Close();
				}
			}
		}

		/// <summary>
		/// Called when a button is accepted, its combatant is used.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin && index >= 0 && index < this.combatants.Count && this.choice[index].IsActive)
			{
				this.Select(this.combatants[index]);
			}
		}

		/// <summary>
		/// Called when a button is selected, the description of its combatant is shown.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin && index >= 0 && index < this.choice.Count)
			{
				this.screen.ShowDescription(this.choice[index], this.combatants[index], this.box);
			}
		}

		/// <summary>
		/// Shows the description of the selected combatant.
		/// </summary>
		/// <returns><c>true</c> if a description was shown.</returns>
		public override bool ShowFirstDescription()
		{
			if (this.box != null && this.box.IsFocused)
			{
				this.InputSelected(this.box, this.box.SelectedIndex);
				return true;
			}
			return false;
		}
	}
}
