using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Control class for notifications.
	/// </summary>
	public class NotificationControl : IUIBoxControl, IUIBoxOpen
	{
		/// <summary>
		/// The notification settings.
		/// </summary>
		private BaseNotification settings;

		/// <summary>
		/// The notification box.
		/// </summary>
		private IUIBox box;

		/// <summary>
		/// Initializes a new instance of the <see cref="NotificationControl"/> class.
		/// </summary>
		public NotificationControl()
		{
		}

		/// <summary>
		/// Gets the input id.
		/// </summary>
		/// <value>Input id.</value>
		public virtual int InputID
		{
			get
			{
				// Uses the global input ID of the control, so the box follows the current input
				// source.
				return Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Tick of notifications. Returns always false.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			// The box needs no logic each frame. Closing happens through accept, cancel or the
			// timer.
			return false;
		}

		/// <summary>
		/// Unfocused tick. Returns always false.
		/// </summary>
		/// <returns><c>true</c>, if tick was unfocused, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Not controlable tick. Returns always false.
		/// </summary>
		/// <returns><c>true</c>, if controlable tick was noed, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Is called right before the box opens.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpening(IUIBox origin)
		{
			// Blocks
			if (this.box == origin)
			{
				// Blocks are only added for the box this control created. Events from other boxes
				// are ignored, which keeps the count balanced.
				this.settings.UseBlocks(1);
			}
		}

		/// <summary>
		/// Boxes the opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Boxes the closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Blocks
			if (this.box == origin)
			{
				// The reference is cleared before the blocks are released, so any later close or
				// accept event for the same box no longer matches and cannot remove a block twice.
				this.box = null;
				this.settings.UseBlocks(-1);
			}
		}

		/// <summary>
		/// Focuses gained.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// Focuses lost.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Outs the of box clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Are the ok button visible?
		/// </summary>
		/// <returns><c>true</c>, if the ok button is visible, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Are the ok button active?
		/// </summary>
		/// <returns><c>true</c>, if the ok button is active, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			// Read live from the current box settings, so it always matches what Accepted checks.
			return this.settings.Box.canAccept;
		}

		/// <summary>
		/// Ok button pressed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Close
			if (this.box == origin)
			{
				if (this.settings.Box.canAccept)
				{
					// Accept only closes the box when accepting is allowed. Otherwise it closes
					// only through cancel or the timer.
					this.box.Close();
				}
			}
		}

		/// <summary>
		/// Is the cancel button visible?
		/// </summary>
		/// <returns><c>true</c>, if the cancel button is visible, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Is the cancel button active?
		/// </summary>
		/// <returns><c>true</c>, if the cancel button is active, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return this.settings.Box.canCancel;
		}

		/// <summary>
		/// Cancel button pressed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// Close
			if (this.box == origin)
			{
				if (this.settings.Box.canCancel)
				{
					// Cancel
					origin.BoxSettings.Audio.PlayCancel();
					// The cancel sound of the box is played before it closes. Accept plays no
					// sound here.
					this.box.Close();
				}
			}
		}

		/// <summary>
		/// Creates a notification box.
		/// </summary>
		/// <returns>The notification box.</returns>
		/// <param name="settings">Settings.</param>
		/// <param name="message">Message.</param>
		/// <param name="title">Title.</param>
		/// <param name="portrait">Portrait.</param>
		/// <param name="atObject">At object.</param>
		/// <param name="posOffset">Position offset.</param>
		public virtual IUIBox Create(BaseNotification settings, UIContent message, UIContent title, IPortrait portrait, GameObject atObject, Vector2 posOffset)
		{
			// The settings must be stored before creating the box, because Box and the later
			// callbacks read them.
			this.settings = settings;
			// The box can come back null, and in that case null is returned and nothing is set up
			// or blocked.
			this.box = this.settings.Box.uiBox.Create();
			if (this.box != null)
			{
				// The control is attached right away, so the open and close callbacks that manage
				// the blocks reach this instance.
				this.box.Control = this;

				// Is controlable
				this.box.IsControlable = this.settings.Box.canAccept;

				// Setup box
				this.box.SetContent(title, message);

				// Set portrait
				if (portrait != null)
				{
					this.box.SetPortrait(new UIPortrait(portrait));
				}

				// Set layout
				this.box.Layout = this.settings.Box.GetLayout();

				// In pause
				this.box.InPause = true;

				// Auto close
				if (!this.settings.Box.canAccept || this.settings.Box.autoClose)
				{
					// A box that cannot be accepted always closes on its timer, so it can never
					// stay open and keep input blocked forever.
					this.box.CloseAfter(this.settings.Box.visibleTime);
				}

				// At type
				if (atObject != null)
				{
					// The offset is only applied when the box is attached to an object. Without an
					// object, posOffset is ignored.
					this.box.ScreenOffset = posOffset;
					this.box.AtGameObject = atObject;
				}
			}

			return this.box;
		}
	};
}
