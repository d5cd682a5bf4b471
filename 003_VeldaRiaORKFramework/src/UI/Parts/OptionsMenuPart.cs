using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Options ui part for the menu, use a value option control.
	/// </summary>
	[EditorSettingInfo("Options", "Displays list of game options.")]
	public class OptionsMenuPart : BaseMenuPart
	{
		/// <summary>
		/// The options to be configured.
		/// </summary>
		public ValueOptionControl<GameObjectSelection> options = new ValueOptionControl<GameObjectSelection>();

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="OptionsMenuPart"/> is controlable.
		/// </summary>
		public override Boolean Controlable 
		{ 
			get
			{
				// Reports whether the box is open, not the box's own IsControlable flag.
				return IsOpened;
			}
			set
			{
				// A value set while no box exists is dropped, not kept for a later box.
				if (this.options.Box != null)
				{
					this.options.Box.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="OptionsMenuPart"/> is open.
		/// </summary>
		public override Boolean IsOpened 
		{ 
			get
			{
				return this.options.Box != null && this.options.Box.IsOpen;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="OptionsMenuPart"/> is closed.
		/// </summary>
		public override Boolean IsClosed 
		{ 
			get
			{
				// A box that exists but isn't open counts as neither opened nor closed.
				return this.options.Box == null;
			}
		}

		/// <summary>
		/// Focus the first opened element.
		/// </summary>
		/// <returns><c>true</c>, if the first opened element is focused.</returns>
		public override Boolean FocusFirst()
		{
			if (this.options.Box != null)
			{
				this.options.Box.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether one opened element is focused.
		/// </summary>
		/// <returns><c>true</c> if this one opened element is focused; otherwise, <c>false</c>.</returns>
		public override Boolean IsFocused()
		{
			return (this.options.Box != null && this.options.Box.IsFocused);
		}

		/// <summary>
		/// Shows the first opened element's description.
		/// </summary>
		/// <returns><c>true</c>, if the first opened element's description was shown, <c>false</c> otherwise.</returns>
		public override Boolean ShowFirstDescription()
		{
			if (this.options.Box != null && this.options.Box.IsFocused)
			{
				// Shows the currently selected entry, not necessarily the first one.
				this.screen.ShowDescription(this.options.Box.GetInput(this.options.Box.SelectedIndex), null, this.options.Box);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Resets the selection of the elements.
		/// </summary>
		public override void ResetSelection()
		{
			if (this.options.Box != null)
			{
				this.options.Box.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Refresh this ui part.
		/// </summary>
		public override void Refresh()
		{
			// Cleared before Show so the rebuilt list leaves no pending refresh.
			this.markRefresh = false;
			
			this.Show();
		}

		/// <summary>
		/// Show this ui part on the specified screen.
		/// </summary>
		/// <param name="s">The menu screen to show.</param>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			this.Show();
		}

		/// <summary>
		/// Shows this ui part.
		/// </summary>
		public void Show()
		{
			// Both the accept and the cancel callback are the screen's Close, so either ending
			// closes the whole menu. This requires screen to be set, as Show(MenuScreen) does
			// first.
			options.Show(this.screen.Combatant.Call, this.screen.Close, this.screen.Close, SelectionChanged, this.screen.InputID);
		}

		/// <summary>
		/// Changes the combatant of this menu screen.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
		}

		/// <summary>
		/// Close this ui part on the specified screen.
		/// </summary>
		/// <param name="closeImmediately">True to close immediately.</param>
		public override void Close(Boolean closeImmediately)
		{
			this.options.Close(closeImmediately);
		}
		
		/// <summary>
		/// Customized behaviour on selection changed.
		/// </summary>
		public virtual void SelectionChanged()
		{
			// No description appears unless the box has focus.
			this.ShowFirstDescription();
		}
	}
}
