using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Base class of all parts of a menu screen (e.g. inventory, equipment, description).
	/// The menu screen shows, refreshes, closes and focuses its parts and hands on its user.
	/// </summary>
	public abstract class BaseMenuPart : BaseTypeData, ICombatantSelectionOrigin
	{
		/// <summary>
		/// The menu screen the part is shown in.
		/// </summary>
		protected MenuScreen screen;

		/// <summary>
		/// The part is refreshed by the menu screen's next tick.
		/// </summary>
		protected bool markRefresh = false;

		/// <summary>
		/// Blocks marking the part for refresh (e.g. while it builds its boxes).
		/// </summary>
		protected bool blockMarkRefresh = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public BaseMenuPart()
		{
		}

		/// <summary>
		/// Gets the menu screen the part is shown in.
		/// </summary>
		public virtual MenuScreen Screen
		{
			get
			{
				return this.screen;
			}
		}

		/// <summary>
		/// Gets the input ID used by the part (the one of its menu screen).
		/// </summary>
		public virtual int InputID
		{
			get
			{
				return this.screen != null ? this.screen.InputID : Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Gets if the part is marked for refresh.
		/// </summary>
		public virtual bool IsMarkedRefresh
		{
			get
			{
				return this.markRefresh;
			}
		}

		/// <summary>
		/// Marks the part to be refreshed by the menu screen's next tick.
		/// </summary>
		public virtual void MarkRefresh()
		{
			this.markRefresh = true;
		}

		/// <summary>
		/// Refreshes the part in its current mode (e.g. after the sorting was overridden).
		/// </summary>
		public virtual void RefreshMode()
		{
			this.Refresh();
		}


		/*
		============================================================================
		Characteristics
		============================================================================
		*/
		/// <summary>
		/// Gets or sets if the part's UI boxes can be controlled.
		/// </summary>
		public abstract bool Controlable
		{
			get;
			set;
		}

		/// <summary>
		/// Gets if the part is opened.
		/// </summary>
		public abstract bool IsOpened
		{
			get;
		}

		/// <summary>
		/// Gets if the part is closed.
		/// </summary>
		public abstract bool IsClosed
		{
			get;
		}

		/// <summary>
		/// Checks if one of the part's UI boxes is focused.
		/// </summary>
		/// <returns><c>true</c> if focused.</returns>
		public abstract bool IsFocused();

		/// <summary>
		/// Focuses the first opened UI box of the part.
		/// Parts without a focusable UI box aren't focused.
		/// </summary>
		/// <returns><c>true</c> if a UI box was focused.</returns>
		public virtual bool FocusFirst()
		{
			return false;
		}

		/// <summary>
		/// Shows the description of the first focused UI box's selection.
		/// Parts without a selection show no description.
		/// </summary>
		/// <returns><c>true</c> if a description was shown.</returns>
		public virtual bool ShowFirstDescription()
		{
			return false;
		}

		/// <summary>
		/// Resets the selections of the part.
		/// By default the part is refreshed to build its content anew.
		/// </summary>
		public virtual void ResetSelection()
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Checks if the part displays a type of content (e.g. an asset type).
		/// </summary>
		/// <param name="value">The type.</param>
		/// <returns><c>true</c> if it displays the type.</returns>
		public virtual bool IsType(object value)
		{
			return false;
		}

		/// <summary>
		/// Gets if the part limits the users of the menu screen.
		/// </summary>
		public virtual bool LimitAllowedUser
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if a combatant is allowed as user of the menu screen (only used when limiting users).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if the combatant is allowed.</returns>
		public virtual bool CheckUserAllowed(Combatant combatant)
		{
			return true;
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
		public abstract void Show(MenuScreen screen);

		/// <summary>
		/// Refreshes the part.
		/// </summary>
		public abstract void Refresh();

		/// <summary>
		/// Closes the part.
		/// </summary>
		/// <param name="closeImmediately">Close the UI boxes immediately.</param>
		public abstract void Close(bool closeImmediately);

		/// <summary>
		/// Called when the user of the menu screen changed.
		/// </summary>
		/// <param name="old">The previous user.</param>
		public abstract void ChangeCombatant(Combatant old);

		/// <summary>
		/// Called when the sorting of the menu screen changed.
		/// </summary>
		public virtual void SortingChanged()
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Called when a sub menu of the part closed.
		/// </summary>
		/// <param name="canceled">The sub menu was canceled.</param>
		/// <param name="calledByBox">The UI box that called the sub menu.</param>
		public virtual void SubMenuClosed(bool canceled, IUIBox calledByBox)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Clears overrides set by other parts (e.g. by a manager part).
		/// </summary>
		/// <param name="refresh">Refresh the part.</param>
		public virtual void ClearOverrides(bool refresh)
		{
			if (refresh)
			{
				this.MarkRefresh();
			}
		}

		/// <summary>
		/// Overrides the displayed types (e.g. by a manager part).
		/// </summary>
		/// <param name="backPart">The part to go back to.</param>
		/// <param name="type">The IDs of the types.</param>
		/// <param name="focus">Focus the part.</param>
		/// <returns><c>true</c> if the part uses the override.</returns>
		public virtual bool SetOverrideType(BaseMenuPart backPart, List<int> type, bool focus)
		{
			return false;
		}

		/// <summary>
		/// Overrides the default action of the part (e.g. by a manager part).
		/// </summary>
		/// <param name="backPart">The part to go back to.</param>
		/// <param name="backAfterUse">Go back after using the action.</param>
		/// <param name="defaultAction">The default action.</param>
		/// <param name="focus">Focus the part.</param>
		/// <returns><c>true</c> if the part uses the override.</returns>
		public virtual bool SetOverrideDefaultAction(BaseMenuPart backPart, bool backAfterUse, MenuActionSetting defaultAction, bool focus)
		{
			return false;
		}


		/*
		============================================================================
		Combatant selection origin
		============================================================================
		*/
		/// <summary>
		/// Gets the combatant using a combatant selection called by the part (the menu screen's user).
		/// </summary>
		public virtual Combatant SelectionUser
		{
			get
			{
				return this.screen != null ? this.screen.Combatant : null;
			}
		}

		/// <summary>
		/// Gets the combatants a combatant selection called by the part can select.
		/// </summary>
		public virtual MenuTargetRange TargetRange
		{
			get
			{
				return MenuTargetRange.Group;
			}
		}

		/// <summary>
		/// Gets if a combatant selection called by the part pauses the game (like the menu screen).
		/// </summary>
		public virtual bool InPause
		{
			get
			{
				return this.screen != null && this.screen.pauseGame;
			}
		}

		/// <summary>
		/// Called when a combatant selection called by the part closed.
		/// </summary>
		/// <param name="canceled">The selection was canceled.</param>
		public virtual void CombatantChoiceClosed(bool canceled)
		{
			if (!canceled)
			{
				this.MarkRefresh();
			}
		}
	}
}
