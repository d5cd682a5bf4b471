using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A combatant selection in a UI box: selects a combatant to call a menu screen for,
	/// to use a shortcut on, to give a shortcut to, or for a callback.
	/// </summary>
	public class CombatantSelectionControl : IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// What the selected combatant is used for.
		/// </summary>
		protected enum SelectionMode
		{
			/// Call a menu screen for the combatant.
			Menu,
			/// Use a shortcut on the combatant.
			Use,
			/// Give a shortcut to the combatant.
			Give,
			/// Call a callback with the combatant.
			Select
		}

		/// <summary>
		/// The settings of the combatant selection.
		/// </summary>
		protected CombatantSelection settings;

		/// <summary>
		/// What the selected combatant is used for.
		/// </summary>
		protected SelectionMode mode;

		/// <summary>
		/// The UI box.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// The combatants that can be selected.
		/// </summary>
		protected List<Combatant> combatants;

		/// <summary>
		/// The buttons of the combatants.
		/// </summary>
		protected List<UIButtonInputContent> choice;

		/// <summary>
		/// The combatant indexes of the buttons (other values for the back button).
		/// </summary>
		protected List<int> action;

		/// <summary>
		/// The origin of the selection (e.g. a menu part), informed when it closes.
		/// </summary>
		protected ICombatantSelectionOrigin origin;

		/// <summary>
		/// The menu screen called for the selected combatant.
		/// </summary>
		protected MenuScreen callScreen;

		/// <summary>
		/// The shortcut used on or given to the selected combatant.
		/// </summary>
		protected IShortcut shortcut;

		/// <summary>
		/// Use the shortcut as an action (with use costs).
		/// </summary>
		protected bool useAction = true;

		/// <summary>
		/// The selection stays open after using the shortcut (while it can be used).
		/// </summary>
		protected bool keepOpen = false;

		/// <summary>
		/// Selects the quantity to give.
		/// </summary>
		protected QuantityCall giveCall;

		/// <summary>
		/// The selection can be canceled.
		/// </summary>
		protected bool canCancel = true;

		/// <summary>
		/// Called with the selected combatant (<c>null</c> when canceled).
		/// </summary>
		protected NotifyCombatant callback;

		/// <summary>
		/// Called when the selected combatant changed.
		/// </summary>
		protected NotifyCombatant selectionChangedCallback;

		/// <summary>
		/// Checks if a combatant can be selected.
		/// </summary>
		protected CheckCombatant checkCanUse;

		/// <summary>
		/// Checks if the selection can be canceled (from outside).
		/// </summary>
		protected NotifyCheck externalCanCancel;

		/// <summary>
		/// Cancels the selection's origin (from outside).
		/// </summary>
		protected NotifyCheck externalDoCancel;

		/// <summary>
		/// The selected button.
		/// </summary>
		protected int current = 0;

		/// <summary>
		/// Shows a selection calling a menu screen for the selected combatant.
		/// </summary>
		/// <param name="settings">The settings of the selection.</param>
		/// <param name="callScreen">The menu screen.</param>
		/// <param name="origin">The origin of the selection.</param>
		public CombatantSelectionControl(CombatantSelection settings, MenuScreen callScreen, ICombatantSelectionOrigin origin)
		{
			this.settings = settings;
			this.mode = SelectionMode.Menu;
			this.callScreen = callScreen;
			this.origin = origin;
			this.Show(settings.GetGroup(origin.SelectionUser));
		}

		/// <summary>
		/// Shows a selection using a shortcut on the selected combatant.
		/// </summary>
		/// <param name="settings">The settings of the selection.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="origin">The origin of the selection (its user uses the shortcut).</param>
		/// <param name="useAction">Use the shortcut as an action (with use costs).</param>
		/// <param name="keepOpen">The selection stays open after using the shortcut (while it can be used).</param>
		public CombatantSelectionControl(CombatantSelection settings, IShortcut shortcut, ICombatantSelectionOrigin origin, bool useAction, bool keepOpen)
		{
			this.settings = settings;
			this.mode = SelectionMode.Use;
			this.shortcut = shortcut;
			this.origin = origin;
			this.useAction = useAction;
			this.keepOpen = keepOpen;
			this.Show(settings.GetGroup(origin.SelectionUser));
		}

		/// <summary>
		/// Shows a selection giving a shortcut to the selected combatant.
		/// </summary>
		/// <param name="settings">The settings of the selection.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="origin">The origin of the selection (its user gives the shortcut).</param>
		/// <param name="giveCall">Selects the quantity to give.</param>
		/// <param name="canCancel">The selection can be canceled.</param>
		public CombatantSelectionControl(CombatantSelection settings, IShortcut shortcut, ICombatantSelectionOrigin origin, QuantityCall giveCall, bool canCancel)
		{
			this.settings = settings;
			this.mode = SelectionMode.Give;
			this.shortcut = shortcut;
			this.origin = origin;
			this.giveCall = giveCall;
			this.canCancel = canCancel;
			List<Combatant> group = settings.GetGroup(origin.SelectionUser);
			group.Remove(origin.SelectionUser);
			this.Show(group);
		}

		/// <summary>
		/// Shows a selection calling a callback with the selected combatant.
		/// </summary>
		/// <param name="settings">The settings of the selection.</param>
		/// <param name="combatants">The combatants that can be selected.</param>
		/// <param name="callback">Called with the selected combatant (<c>null</c> when canceled).</param>
		/// <param name="selectionChangedCallback">Called when the selected combatant changed (or <c>null</c>).</param>
		/// <param name="checkCanUse">Checks if a combatant can be selected (or <c>null</c>).</param>
		/// <param name="canCancel">The selection can be canceled.</param>
		public CombatantSelectionControl(CombatantSelection settings, List<Combatant> combatants, NotifyCombatant callback,
			NotifyCombatant selectionChangedCallback, CheckCombatant checkCanUse, bool canCancel) :
			this(settings, combatants, callback, selectionChangedCallback, checkCanUse, canCancel, null, null)
		{
		}

		/// <summary>
		/// Shows a selection calling a callback with the selected combatant, canceled from outside.
		/// </summary>
		/// <param name="settings">The settings of the selection.</param>
		/// <param name="combatants">The combatants that can be selected.</param>
		/// <param name="callback">Called with the selected combatant (<c>null</c> when canceled).</param>
		/// <param name="selectionChangedCallback">Called when the selected combatant changed (or <c>null</c>).</param>
		/// <param name="checkCanUse">Checks if a combatant can be selected (or <c>null</c>).</param>
		/// <param name="canCancel">The selection can be canceled.</param>
		/// <param name="externalCanCancel">Checks if the selection can be canceled (or <c>null</c>).</param>
		/// <param name="externalDoCancel">Called when the selection is canceled (or <c>null</c>).</param>
		public CombatantSelectionControl(CombatantSelection settings, List<Combatant> combatants, NotifyCombatant callback,
			NotifyCombatant selectionChangedCallback, CheckCombatant checkCanUse, bool canCancel,
			NotifyCheck externalCanCancel, NotifyCheck externalDoCancel)
		{
			this.settings = settings;
			this.mode = SelectionMode.Select;
			this.callback = callback;
			this.selectionChangedCallback = selectionChangedCallback;
			this.checkCanUse = checkCanUse;
			this.canCancel = canCancel;
			this.externalCanCancel = externalCanCancel;
			this.externalDoCancel = externalDoCancel;
			this.Show(combatants);
		}

		/// <summary>
		/// Gets the input ID of the selection (the one of its user).
		/// </summary>
		public virtual int InputID
		{
			get
			{
				return this.origin != null && this.origin.SelectionUser != null ?
					this.origin.SelectionUser.InputID : Maki.Control.InputID;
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
				return this.shortcut.CanTarget(this.origin.SelectionUser, combatant);
			}
			else if (SelectionMode.Select == this.mode && this.checkCanUse != null)
			{
				return this.checkCanUse(combatant);
			}
			return true;
		}

		/// <summary>
		/// Shows the selection's UI box with the combatants.
		/// </summary>
		/// <param name="combatants">The combatants.</param>
		protected virtual void Show(List<Combatant> combatants)
		{
			this.combatants = combatants;
			this.choice = new List<UIButtonInputContent>();
			this.action = new List<int>();
			CombatantChoiceLayout layout = this.settings.ownCombatantChoice ?
				this.settings.combatantChoice : ORK.TextDisplaySettings.combatantChoice;
			for (int i = 0; i < this.combatants.Count; i++)
			{
				if (this.combatants[i] != null)
				{
					UIButtonInputContent button = layout.GetContent(this.combatants[i]);
					button.IsActive = this.CanSelect(this.combatants[i]);
					this.choice.Add(button);
					this.action.Add(i);
				}
			}
			if (this.canCancel)
			{
				this.settings.backButton.AddButton(this.choice, this.action);
			}

			if (this.settings.autoAcceptOne && this.choice.Count == 1 && this.choice[0].IsActive)
			{
				this.Select(0);
			}
			else
			{
				this.box = this.settings.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.origin != null ? this.origin.InPause : Maki.Game.Paused;
					UIContent title;
					UIContent message;
					this.settings.message.GetContent(this.shortcut, this.shortcut, this.shortcut, out title, out message);
					this.box.SetContent(title, message);
					this.box.SetInputs(this.choice);
					this.box.Open();
				}
				else
				{
					this.Closed(true);
				}
			}
		}

		/// <summary>
		/// Uses the combatant of a button (the back button cancels).
		/// </summary>
		/// <param name="index">The button index.</param>
		protected virtual void Select(int index)
		{
			int combatantIndex = index >= 0 && index < this.action.Count ? this.action[index] : -1;
			if (combatantIndex < 0 || combatantIndex >= this.combatants.Count)
			{
				this.Close();
				this.Closed(true);
				return;
			}
			Combatant combatant = this.combatants[combatantIndex];
			if (SelectionMode.Menu == this.mode)
			{
				this.Close();
				this.callScreen.Combatant = combatant;
				if (this.origin is BaseMenuPart)
				{
					this.callScreen.Show(((BaseMenuPart)this.origin).Screen);
				}
				else
				{
					this.callScreen.Show();
				}
				this.Closed(false);
			}
			else if (SelectionMode.Use == this.mode)
			{
				List<Combatant> targets = new List<Combatant>();
				targets.Add(combatant);
				this.shortcut.Use(this.origin.SelectionUser, targets, this.useAction);
				if (this.keepOpen && this.shortcut.CanUse(this.origin.SelectionUser, false, true) &&
					(!(this.shortcut is IInventoryShortcut) || this.origin.SelectionUser.Inventory.GetCount(this.shortcut) > 0))
				{
					for (int i = 0; i < this.choice.Count && i < this.action.Count; i++)
					{
						if (this.action[i] >= 0 && this.action[i] < this.combatants.Count)
						{
							this.choice[i].IsActive = this.CanSelect(this.combatants[this.action[i]]);
						}
					}
					this.box.SetInputs(this.choice);
				}
				else
				{
					this.Close();
					this.Closed(false);
				}
			}
			else if (SelectionMode.Give == this.mode)
			{
				this.Close();
				Combatant user = this.origin.SelectionUser;
				QuantityData data = new QuantityData(user, this.origin.InPause, null, this.shortcut,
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
				this.Closed(false);
			}
			else
			{
				this.Close();
				if (this.callback != null)
				{
					this.callback(combatant);
				}
			}
		}

		/// <summary>
		/// Closes the UI box.
		/// </summary>
		protected virtual void Close()
		{
			if (this.box != null)
			{
				IUIBox tmpBox = this.box;
				this.box = null;
				tmpBox.Close();
			}
		}

		/// <summary>
		/// Informs the origin (or callback) that the selection closed.
		/// </summary>
		/// <param name="canceled">The selection was canceled.</param>
		protected virtual void Closed(bool canceled)
		{
			if (this.origin != null)
			{
				this.origin.CombatantChoiceClosed(canceled);
			}
			else if (canceled && this.callback != null)
			{
				this.callback(null);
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
			this.InputSelected(origin, origin.SelectedIndex);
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
		/// Called when the UI box gained focus.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			this.current = origin.SelectedIndex;
		}

		/// <summary>
		/// Called when the UI box lost focus.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			this.current = origin.SelectedIndex;
		}

		/// <summary>
		/// Called when clicked outside of the UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			this.current = origin.SelectedIndex;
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
		/// <returns><c>true</c> if the selection can be canceled.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.canCancel;
		}

		/// <summary>
		/// Gets if the cancel button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if the selection can be canceled.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return this.canCancel && (this.externalCanCancel == null || this.externalCanCancel());
		}

		/// <summary>
		/// Called when the selection is canceled.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin && this.IsCancelButtonActive(origin))
			{
				origin.BoxSettings.Audio.PlayCancel();
				if (this.externalDoCancel != null)
				{
					this.externalDoCancel();
				}
				this.Close();
				this.Closed(true);
			}
		}

		/// <summary>
		/// Called when a button is accepted, its combatant is used.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin && index >= 0 && index < this.choice.Count && this.choice[index].IsActive)
			{
				this.current = index;
				this.Select(index);
			}
		}

		/// <summary>
		/// Called when a button is selected.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The button index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			this.current = index;
			if (this.selectionChangedCallback != null &&
				index >= 0 && index < this.action.Count &&
				this.action[index] >= 0 && this.action[index] < this.combatants.Count)
			{
				this.selectionChangedCallback(this.combatants[this.action[index]]);
			}
		}
	}
}
