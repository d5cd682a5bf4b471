using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quantity selection control.
	/// </summary>
	public class QuantitySelectionControl : IUIBoxControl, IUIBoxInput, IUIBoxInputChanged
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		
		protected QuantitySelection settings;
		/// <summary>Execute data.</summary>
		protected QuantityData data;
		/// <summary>Quantity display shortcut.</summary>
		protected IShortcut displayShortcut;
		/// <summary>The UI box.</summary>
		protected IUIBox box;
		/// <summary>The quantity input.</summary>
		protected UIIntInputContent input;
		/// <summary>Is set if cancel will not execute data.</summary>
		protected bool cancelFlag = false;
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="QuantitySelectionControl"/> class.
		/// </summary>
		/// <param name="settings">Settings.</param>
		/// <param name="data">Data.</param>
		public QuantitySelectionControl(QuantitySelection settings, QuantityData data)
		{
			// The constructor opens the box at once; settings and data must be assigned before
			// Show reads them.
			this.settings = settings;
			this.data = data;
			
			this.Show();
		}

		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <returns>The settings.</returns>
		public virtual QuantitySelection Settings
		{
			// Returns the settings passed to the constructor.
			get
			{
				return this.settings;
			}
		}
		
		
		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public virtual int InputID
		{
			// Input comes from the data's combatant when one is set, so only that combatant's
			// controls drive the box; otherwise the global control input is used.
			get
			{
				// show control only for target combatant
				if (this.data != null
				    && this.data.combatant != null)
				{
					return this.data.combatant.InputID;
				}
				return Makinom.Maki.Control.InputID;
			}
		}
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// Ticks the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Unfocuseds the tick.
		/// </summary>
		/// <returns><c>true</c>, if tick was unfocused, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Not controlables the tick.
		/// </summary>
		/// <returns><c>true</c>, if controlable tick was noted, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Boxes the opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		/// <summary>
		/// Close this instance with the cancel flag.
		/// </summary>
		public virtual void Close()
		{
			// Only an active box is closed, so calling Close twice does not cancel twice.
			if (UIBoxSetting.IsActive(this.box))
			{
				// The flag makes BoxClosed call Cancel instead of Execute on the data.
				this.cancelFlag = true;
				this.box.Close();
			}
		}
		/// <summary>
		/// Close this control without cancel.
		/// </summary>
		public virtual void CloseSilent()
		{
			if (UIBoxSetting.IsActive(this.box))
			{
				// Detaching the control first means BoxClosed is never called on this instance, so
				// the data is neither executed nor cancelled.
				this.box.Control = null;
				this.box.Close();
			}
		}
		/// <summary>
		/// Boxes the closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Focus is only released when Show blocked it, which uses the same keepOpen and
			// blockFocus test.
			if (!this.data.keepOpen
			    && this.settings.blockFocus)
			{
				Makinom.Maki.UI.FocusBlocked = false;
			}
			
			// remove data and reset
			var data = this.data;
			// Fields are cleared before Execute or Cancel run, so a callback that calls Show(data)
			// again starts from a clean state.
			this.data = null;
			this.displayShortcut = null;
			
			// With keepOpen, Execute and Cancel already ran from Accepted and Canceled, so closing
			// the box does neither.
			if (!data.keepOpen)
			{
				if (this.cancelFlag)
				{
					data.Cancel();
				}
				else
				{
					data.Execute();
				}
			}
			// The flag is reset so a later close of a reused control executes by default.
			this.cancelFlag = false;
			
			if (this.box == origin)
			{
				this.box = null;
			}
		}
		/// <summary>
		/// Focuses the gained.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Rebuilds the preview from the current data; this needs data to be set, which only
			// holds while the box is open.
			ORK.Game.Previews.Preview = new PreviewSelection(this.data.combatant, null, this.displayShortcut, false, box);
		}
		/// <summary>
		/// Focuses the lost.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			ORK.Game.Previews.Preview = null;
		}
		/// <summary>
		/// Requests the focus.
		/// </summary>
		public virtual void RequestFocus()
		{
			if (this.box != null)
			{
				this.box.RequestFocus();
			}
		}
		/// <summary>
		/// Outs the of box clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Determines whether this instance is ok button visible the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is ok button visible the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return this.settings.showOkButton;
		}
		/// <summary>
		/// Determines whether this instance is ok button active the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is ok button active the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			// The OK button is greyed out while the data says the current quantity cannot be
			// executed.
			return this.data.CanExecute();
		}
		/// <summary>
		/// Accepted the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Events from a box other than the one this control opened are ignored.
			if (this.box == origin)
			{
				// With keepOpen, accepting executes while leaving the box open; otherwise closing
				// the box triggers Execute in BoxClosed.
				if (this.data.keepOpen)
				{
					if (this.data.CanExecute())
					{
						this.data.Execute();
					}
				}
				else
				{
					this.box.Close();
				}
			}
		}
		
		/// <summary>
		/// Determines whether this instance is cancel button visible the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is cancel button visible the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.settings.showCancelButton;
		}
		/// <summary>
		/// Determines whether this instance is cancel button active the specified origin.
		/// </summary>
		/// <returns><c>true</c> if this instance is cancel button active the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		/// <summary>
		/// Canceled the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				// The cancel sound plays before the box closes, while its settings can still be
				// reached.
				origin.BoxSettings.Audio.PlayCancel();
				
				// With keepOpen the data is cancelled directly, since BoxClosed skips Cancel in
				// that mode.
				if (this.data.keepOpen)
				{
					this.data.Cancel();
				}
				else
				{
					// The flag must be set before Close so that BoxClosed sees it and cancels.
					this.cancelFlag = true;
					this.box.Close();
				}
			}
		}
		
		/// <summary>
		/// Inputs the accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Confirming the number input behaves like the OK button.
			if (this.box == origin)
			{
				if (this.data.keepOpen)
				{
					if (this.data.CanExecute())
					{
						this.data.Execute();
					}
				}
				else
				{
					this.box.Close();
				}
			}
		}
		/// <summary>
		/// Inputs the selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
		}
		

		/// <summary>
		/// Inputs the changed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputChanged(IUIBox origin, int index)
		{
			// With no input field shown, the quantity stays as given in the data.
			if (this.box == origin
			    && this.input != null)
			{
				// The new value is copied into the data first, so UpdateContent shows the chosen
				// amount.
				this.data.quantity = this.input.Value;
				this.UpdateContent();
			}
		}
		
		
		//--------------------------------------------------	
		
		/// <summary>
		/// Shows this control with new data.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void Show(QuantityData data)
		{
			// Replaces the data of a control that may still be open, reusing its box.
			this.data = data;
			this.displayShortcut = null;
			
			// workaround to force box to update instead of closing & opening again
			if (this.box != null)
			{
				// Toggling IsControlable makes the open box refresh instead of closing and opening
				// again.
				this.box.IsControlable = false;
				this.box.IsControlable = true;
			}
			
			this.Show();
		}
		
		
		/// <summary>
		/// Show this control.
		/// </summary>
		protected virtual void Show()
		{
			// new box
			if (this.box == null
			    || this.box.IsClosingOrClosed)
			{
				// A new box is created when there is none or the old one is closing, so the same
				// box is never opened twice.
				this.box = this.settings.uiBox.Create();
			}

			// init box
			if (this.box != null)
			{
				this.box.Control = this;
				this.box.InPause = this.data.inPause;
				this.box.FocusOnOpen = this.data.openFocused;
				
				// contents
				this.UpdateContent();

				// input
				if (!this.settings.hideInputForMaxQuantityOne
				    || this.data.maxQuantity > 1)
				{
					this.input = this.settings.quantityContent.GetContent<UIIntInputContent>();
					// The allowed range is 1 to maxQuantity; horizontal steps are 0, meaning off,
					// unless enabled.
					this.input.InitValue(this.data.quantity, 1, this.data.maxQuantity, this.settings.useHorizontalChange ? (int)this.settings.horizontalChange.GetValue(this.data.combatant != null ? this.data.combatant.Call : null) : 0);
					this.input.ChangeVertical = this.settings.useVerticalChange ? (int)this.settings.verticalChange.GetValue(this.data.combatant != null ? this.data.combatant.Call : null) : 0;
					this.input.LoopHorizontal = this.settings.loopHorizontal;
					this.input.LoopVertical = this.settings.loopVertical;
					this.settings.customInput.Use(this.input);
					// Only input slot 0 is used; stale inputs from an earlier Show are cleared
					// from slot 1 on.
					this.box.AddInput(0, this.input);
					this.box.ClearInputsFrom(1);
					this.box.SelectedIndex = 0;
				}
				else
				{
					this.box.ClearInputsFrom(0);
					// An index of -1 leaves nothing selected when no input is shown.
					this.box.SelectedIndex = -1;
				}
				
				// open
				this.box.Open();

				// focus block
				if (!this.data.keepOpen
				    && this.settings.blockFocus)
				{
					// Focus is blocked until BoxClosed releases it, under the same condition.
					Makinom.Maki.UI.FocusBlocked = true;
				}
				
				// add preview
				ORK.Game.Previews.Preview = new PreviewSelection(this.data.combatant, null, this.displayShortcut, false, this.box);
			}
			else
			{
				// no box to be created; cancel
				var data = this.data;
				// Without a box the data is cancelled at once, so the caller still gets an
				// outcome.
				this.data = null;
				this.displayShortcut = null;
				data.Cancel();
			}
		}
		
		
		/// <summary>
		/// Updates the content.
		/// </summary>
		protected virtual void UpdateContent()
		{
			if (this.box != null)
			{
				if (this.displayShortcut == null)
				{
					// The display copy is made once and then only its quantity changes, so
					// repeated input changes do not build new shortcuts.
					this.displayShortcut = this.data.shortcut.GetCopy(this.data.quantity);
				}
				else
				{
					this.displayShortcut.Quantity = this.data.quantity;
				}

				// The shortcut is passed twice, filling both argument slots with the same
				// displayed shortcut.
				var content = this.settings.messageHUD.GetContent(this.displayShortcut, this.displayShortcut);
				this.data.ReplaceContent(content);
				
				UIContent titleContent = null;

				if (this.settings.useTitle)
				{
					titleContent = this.settings.title.GetContent();
					this.data.ReplaceContent(titleContent);
					
					if (this.settings.titleUseContentIcon
					    && titleContent != null)
					{
						titleContent.UseContentIcons(this.displayShortcut);
					}
				}
				
				// use content icons
				if (this.settings.useContentIcon
				    && content != null)
				{
					content.UseContentIcons(this.displayShortcut);
				}
				
				// titleContent stays null when the title is off, so the box shows only the
				// message.
				this.box.SetContent(titleContent, content);
			}
		}
	}
}
