/*
 * Shows one page of an information display in a UI box and lets the player flip between pages.
 * Show creates a box when none exists or the current one is closing, makes this part its control,
 * fills it with the current page, opens it and registers a refresh callback with the display's
 * update settings. Each Show first unregisters, so only one registration is held. The tick methods
 * check auto-updates and then page keys, and the focused tick also checks cancel. Close and the
 * BoxClosed callback both unregister changes and drop the box reference.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Settings for a menu part that displays <see cref="InformationDisplay"/>.
	/// </summary>
	[EditorSettingInfo("Information",
		"Displays general information, e.g. current game time, current area name, etc.")]
	public class InformationMenuPart : BaseMenuPart, IUIBoxControl
	{
        /// <summary>
        /// The box currently shown, or null once closed; IsOpened, IsClosed and IsFocused are all
        /// derived from it.
        /// </summary>
        protected IUIBox box;

		/// <summary>
		/// Shows the 'Ok' button.
		/// </summary>
		[EditorHelp("Show OK Button",
			"Show the 'Ok' button of the UI box.\nWhen using 'Accept Next Page', this will toggle to the next info page.", "")]
		public bool showOkButton = false;
		/// <summary>
		/// Shows the 'Cancel' button.
		/// </summary>
		[EditorHelp("Show Cancel Button",
			"Show the 'Cancel' button of the UI box.\nThis will close this menu screen.", "")]
		public bool showCancelButton = false;
        /// <summary>
        /// Allows input for display even if the part is unfocused
        /// </summary>
        [EditorHelp("Unfocused Control",
            "This menu part can't be focused and the input keys canbe used unfocused.\n" +
            "Only used when having more than 1 page.", "")]
        public bool unfocusedControl = false;
        /// <summary>
        /// Info settings do display.
        /// </summary>
        public InformationDisplay infoDisplay = new InformationDisplay();

		/// <summary>
		/// Zero-based index into infoDisplay.page; Show(MenuScreen) resets it to 0 and ChangePage
		/// wraps it.
		/// </summary>
		protected int current = 0;

        public InformationMenuPart()
        {
        }
        public override bool IsFocused()
        {
            return this.box != null && this.box.IsFocused;
        }
        public override bool IsOpened
        {
            get { return this.box != null && this.box.IsOpen; }
        }
        public override bool IsClosed
        {
            get { return this.box == null; }
        }
        public override bool Controlable
        {
            // The getter returns false even after a set; the setter only forwards the value to an
            // existing box.
            get { return false; }
            set
            {
                if (this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
		}
		public virtual bool Tick(IUIBox origin)
		{
	        infoDisplay.CheckAutoUpdate(this.current, this.box);

			// Page keys take priority, so when they handle input the cancel key is not checked in
			// the same tick.
			if (this.UsePageKeys(origin))
			{
				return true;
			}
			if (InputKey.GetButton(origin.BoxSettings.Controls.cancelKey.StoredAsset, this.InputID))
			{
				this.Canceled(this.box);
				return true;
			}
			return false;
		}
		public virtual bool UnfocusedTick(IUIBox origin)
		{
	        infoDisplay.CheckAutoUpdate(this.current, this.box);

			// Unfocused input can only flip pages, and only when unfocusedControl is on; cancel is
			// not handled here.
			return 
				this.unfocusedControl &&
				this.UsePageKeys(origin);
		}
		public virtual bool NotControlableTick(IUIBox origin)
		{
	        infoDisplay.CheckAutoUpdate(this.current, this.box);

			return 
				this.unfocusedControl &&
			    this.UsePageKeys(origin);
		}
		protected bool UsePageKeys(IUIBox origin)
		{
			// check if increase/decrease flipping keys are pushed
			if (
                this.infoDisplay.page.Length > 1 &&
                infoDisplay.pageKeys.UsePageKeys(
				    this.InputID, 
				    origin, 
				    this.infoDisplay.page.Length,
				    this.ChangePage))
			{
			    return true;
			}
			return false;
		}
		protected void ChangePage(int change)
		{
			// Wraps around at both ends: with 3 pages, -1 from page 0 gives 2 and +1 from page 2
			// gives 0.
			this.current += change;
            if (this.current < 0)
			{
                this.current = this.infoDisplay.page.Length - 1;
			} 
            else if (this.current >= this.infoDisplay.page.Length)
			{
				this.current = 0;
			}
			this.Show();
		}
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		public override void Close(bool closeImmediately)
		{
			if (UIBoxSetting.IsActive(this.box))
			{
				if (closeImmediately)
				{
				    // An immediate close unregisters and clears the box here, while a normal close
				    // leaves that to BoxClosed.
				    this.infoDisplay.updateSettings.UnregisterChanges();

					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close();
				}
			}
		}
		public virtual void BoxClosed(IUIBox origin)
		{
			// Only the part's own box is unregistered and cleared, so a callback from an older box
			// does not drop a newer one or its change listeners.
			if (this.box == origin)
			{
				this.infoDisplay.updateSettings.UnregisterChanges();
				this.box = null;
			}
		}
		public virtual void FocusGained(IUIBox origin)
		{
		}
		public virtual void FocusLost(IUIBox origin)
		{
		}
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return this.showOkButton;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		public virtual void Accepted(IUIBox origin)
		{
			if (this.box == origin)
			{
				// Accept moves to the next page only for this part's own box and only when
				// acceptNext is set.
				if (this.infoDisplay.pageKeys.acceptNext)
				{
					this.ChangePage(1);
				}
			}
		}
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.showCancelButton;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			// Cancel closes the whole menu screen, not just this box.
			this.screen.Close();
		}

		public override void Refresh()
		{
			this.markRefresh = false;
			this.Show();
		}
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			this.current = 0;
			this.Show();
		}
        public void Show()
        {
            this.infoDisplay.updateSettings.UnregisterChanges();
            // A box that is closing is replaced with a new one instead of being reopened.
            if (this.box == null || this.box.IsClosingOrClosed)
            {
                this.box = this.infoDisplay.uiBox.Create();
                if (this.box != null)
                {
                    this.box.Control = this;
                    this.box.InPause = this.screen.pauseGame;
					// A single-page box is neither controllable nor focusable; a multi-page box is
					// both unless unfocusedControl moves input to the unfocused ticks.
					if (this.infoDisplay.page.Length > 1)
					{
						this.box.IsControlable = !unfocusedControl;
						this.box.IsFocusable = !unfocusedControl;
					}
					else
                    {
                        this.box.IsControlable = false;
                        this.box.IsFocusable = false;
                    }
                }
            }

            if (this.box != null)
            {
                // Needs current to index an existing page, which Show(MenuScreen) and ChangePage
                // maintain.
                this.infoDisplay.page[current].SetContent(this.box);
				this.box.Open();
                // Registered only after opening; Refresh later clears markRefresh and runs Show
                // again.
                this.infoDisplay.updateSettings.RegisterChanges(this.MarkRefresh);
            }
        }
		public override void ChangeCombatant(Combatant old)
		{
			// A combatant change only marks the part for refresh instead of redrawing it at once.
			this.MarkRefresh();
		}
	}
}
