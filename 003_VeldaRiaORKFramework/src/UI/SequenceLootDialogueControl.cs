using VeldaRia.Makinom;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Sequence loot dialogue control.
	/// </summary>
	public class SequenceLootDialogueControl : IUIBoxControl
	{
		/// <summary>
		/// The settings.
		/// </summary>
		SequenceLootDialogueSettings settings;
		/// <summary>
		/// The outcome box.
		/// </summary>
		IUIBox outcomeBox;
		/// <summary>
		/// The outcome background.
		/// </summary>
		UIBackgroundSettings.Instances outcomeBackground;
		/// <summary>
		/// The background.
		/// </summary>
		UIBackgroundSettings.Instances background;
		/// <summary>
		/// The notify finished.
		/// </summary>
		Notify notifyFinished;
		/// <summary>
		/// The notifications.
		/// </summary>
		List<SequenceLootDialogueType.Instance> notifications;
		/// <summary>
		/// The boxes.
		/// </summary>
		List<IUIBox> boxes = new List<IUIBox>();
		/// <summary>
		/// The last notification.
		/// </summary>
		SequenceLootDialogueType.Instance lastNotification;
		/// <summary>
		/// The quantity ticker.
		/// </summary>
		Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker =
			new Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker>();
		/// <summary>
		/// The auto close.
		/// </summary>
		float autoClose = -1.0f;
		/// <summary>
		/// If set to <c>true</c> auto close block accept.
		/// </summary>
		bool autoCloseBlockAccept = true;
		/// <summary>
		/// The auto close time.
		/// </summary>
		float autoCloseTime = -1.0f;


		/// <summary>
		/// Create the control.
		/// </summary>
		/// <param name="settings">Settings.</param>
		public SequenceLootDialogueControl(SequenceLootDialogueSettings settings)
		{
			this.settings = settings;
		}


		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public int InputID
		{
			get
			{
				return Maki.Control.InputID;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance has content.
		/// </summary>
		/// <value>The has content.</value>
		public bool HasContent
		{
			get
			{
				// Notifications with no content left are dropped in place; the index is stepped
				// back so the next entry isn't skipped.
				for (var i = 0; i < this.notifications.Count; i++)
				{
					if (!this.notifications[i].HasContent)
					{
						this.notifications.RemoveAt(i--);
					}
				}
				return this.notifications.Count > 0;
			}
		}


		/// <summary>
		/// Informs the settings about the closed dialogue and calls the finished delegate.
		/// </summary>
		protected void NotifyFinished()
		{
			this.settings.Closed(this);
			
			if (this.notifyFinished != null)
			{
				// The delegate is cleared before the call, so it runs at most once even if the
				// call closes or reopens the dialogue.
				var delegateBuffer = this.notifyFinished;
				this.notifyFinished = null;
				delegateBuffer();
			}
		}

		/// <summary>
		/// Ticks the dialogue box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public bool Tick(IUIBox origin)
		{
			return this.BoxTick(origin);
		}

		/// <summary>
		/// Ticks the dialogue box, when the box is not focused.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public bool UnfocusedTick(IUIBox origin)
		{
			return this.BoxTick(origin);
		}

		/// <summary>
		/// Ticks the dialogue box, when the box is not controllable.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public bool NotControlableTick(IUIBox origin)
		{
			return this.BoxTick(origin);
		}

		/// <summary>
		/// Handles the tick of a dialogue box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		private bool BoxTick(IUIBox origin)
		{
			ShortcutLootDisplaySettings.QuantityTicker ticker = null;
			// A box's quantity ticker is removed once its Tick reports true, so finished tickers
			// stop running.
			if (this.quantityTicker.TryGetValue(origin, out ticker))
			{
				if (ticker.Tick())
				{
					this.quantityTicker.Remove(origin);
				}
			}

			// Only the leading box (the outcome box if present, else the first sequence box)
			// handles accept and auto close, so they happen once per frame.
			if (this.IsBox(origin))
			{
				// accept on button
				if (this.autoClose < 0 || !this.autoCloseBlockAccept)
				{
					if (InputKey.GetButton(origin.BoxSettings.Controls.acceptKey.StoredAsset)
						&& Maki.Control.CheckAcceptAllowed())
					{
						origin.BoxSettings.Audio.PlayAccept();
						this.Accepted();
						return true;
					}
				}
				// auto close
				if (this.autoCloseTime > 0.0f)
				{
					// Unscaled time keeps the auto close running while the game is paused or
					// slowed.
					this.autoCloseTime -= Time.unscaledDeltaTime;
					if (this.autoCloseTime <= 0.0f)
					{
						this.Close(false);
						return true;
					}
				}
			}

			// The outcome box returns false here; all other boxes return true.
			return !(this.outcomeBox == origin);
		}

		/// <summary>
		/// Determines whether the dialogue box is the box.
		/// </summary>
		/// <returns><c>true</c> if this instance is box the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		private bool IsBox(IUIBox origin)
		{
			// The outcome box takes priority over sequence boxes as the leading box.
			if (this.outcomeBox != null)
			{
				return this.outcomeBox == origin;
			}
			else if (this.boxes.Count > 0)
			{
				return this.boxes[0] == origin;
			}
			return false;
		}

		/// <summary>
		/// Whole box accepted.
		/// </summary>
		private void Accepted()
		{
			var close = true;

			// split current notification backgrounds
			if (this.background != null && this.background.CancelDelayedOpen())
			{
				close = false;
			}
			for (var i = 0; i < this.boxes.Count; i++)
			{
				if (this.boxes[i].CancelDelayedOpen())
				{
					close = false;
				}
			}

			// close boxes
			if (close)
			{
				// external
				if (this.outcomeBox != null && this.outcomeBox.ExternalAccept())
				{
					close = false;
				}
				for (var i = 0; i < this.boxes.Count; i++)
				{
					if (this.boxes[i].ExternalAccept())
					{
						close = false;
					}
				}

				// closing
				if (close)
				{
					this.Close(false);
				}
			}
		}
		
		/// <summary>
		/// Called when a box has been opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when a box has been closed.
		/// </summary>
		/// <param name="origin">The closed box.</param>
		public void BoxClosed(IUIBox origin)
		{
			if (this.outcomeBox == origin)
			{
				this.outcomeBox = null;
			}
			else
			{
				this.boxes.Remove(origin);
				this.quantityTicker.Remove(origin);
			}
			// When the last sequence box closes, the next notification is shown, or if none are
			// left the dialogue finishes once the outcome box is gone.
			if (this.boxes.Count == 0)
			{
				if (this.HasContent)
				{
					this.Show();
				}
				else
				{
					if (this.outcomeBox == null)
					{
						if (this.settings.blockFocus)
						{
							// Focus is only unblocked if this dialogue blocked it, undoing the
							// block set in Show.
							Maki.UI.FocusBlocked = false;
						}
						this.NotifyFinished();
					}
					else if (!this.outcomeBox.IsClosingOrClosed)
					{
						this.Close(false);
					}
				}
			}
		}

		/// <summary>
		/// Called when a box gained focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when a box lost focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when a player has clicked outside of controllable boxes.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Determines whether the okay button is visible.
		/// </summary>
		/// <returns><c>true</c> if the okay button is visible; otherwise, <c>false</c>.</returns>
		public bool IsOkButtonVisible(IUIBox origin)
		{
			if (this.outcomeBox == origin)
			{
				// The outcome box hides Ok while a blocking auto close runs, matching the accept
				// check in BoxTick.
				return (this.autoClose < 0 || !this.autoCloseBlockAccept) && 
					this.settings.outcomeNotification.showOkButton;
			}
			else if (this.lastNotification != null)
			{
				return this.lastNotification.ShowOk;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the okay button is active.
		/// </summary>
		/// <returns><c>true</c> if the okay button is active; otherwise, <c>false</c>.</returns>
		public bool IsOkButtonActive(IUIBox origin)
		{
			if (this.outcomeBox == origin)
			{
				return this.autoClose < 0 || !this.autoCloseBlockAccept;
			}
			else if (this.lastNotification != null)
			{
				return this.lastNotification.ShowOk;
			}
			return false;
		}

		/// <summary>
		/// Accepted the okay button.
		/// </summary>
		public void Accepted(IUIBox origin)
		{
			if (this.outcomeBox == origin)
			{
				this.Accepted();
			}
			else if (this.lastNotification != null
				&& this.lastNotification.ShowOk)
			{
				// Ok either runs the full accept for all boxes or closes only the box it was
				// pressed on.
				if (this.lastNotification.OkClosesAll)
				{
					this.Accepted();
				}
				else
				{
					for (var i = 0; i < this.boxes.Count; i++)
					{
						if (this.boxes[i] == origin)
						{
							this.boxes[i].Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the cancel button is visible.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is visible; otherwise, <c>false</c>.</returns>
		public bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the cancel button is active.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is active; otherwise, <c>false</c>.</returns>
		public bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Canceled the cancel button.
		/// </summary>
		public void Canceled(IUIBox origin)
		{
		}

		/// <summary>
		/// Show the dialogue.
		/// </summary>
		/// <param name="notifications">Notify.</param>
		/// <param name="autoClose">Auto close.</param>
		/// <param name="autoCloseBlockAccept">If set to <c>true</c> auto close block accept.</param>
		/// <param name="notifyFinished">Notify finished.</param>
		public void Show(List<SequenceLootDialogueType.Instance> notifications,
			float autoClose, bool autoCloseBlockAccept, Notify notifyFinished)
		{
			this.notifications = notifications;
			this.autoClose = autoClose;
			this.autoCloseBlockAccept = autoCloseBlockAccept;
			this.notifyFinished = notifyFinished;

			// With no content the finished delegate runs at once, so callers always get it back.
			if (this.HasContent)
			{
				this.Show();
			}
			else
			{
				this.NotifyFinished();
			}
		}

		/// <summary>
		/// Gets the current notifications.
		/// </summary>
		/// <returns>The current notifications.</returns>
		protected SequenceLootDialogueType.Instance GetCurrentNotifications()
		{
			// The first notification with content is current; empty ones before it are dropped.
			for (var i = 0; i < this.notifications.Count; i++)
			{
				if (this.notifications[i].HasContent)
				{
					return this.notifications[i];
				}
				this.notifications.RemoveAt(i--);
			}
			return null;
		}

		/// <summary>
		/// Show the next set of notifications.
		/// </summary>
		public void Show()
		{
			var current = this.GetCurrentNotifications();
			if (current != null)
			{
				// The outcome box is made once and kept over all following notifications.
				if (this.settings.showOutcomeNotification && this.outcomeBox == null)
				{
					this.outcomeBackground = new UIBackgroundSettings.Instances(
							this.settings.outcomeNotification.background);
					this.outcomeBackground.Open();
					
					this.outcomeBox = this.settings.outcomeNotification.box.Create();
					if (this.outcomeBox != null)
					{
						this.outcomeBox.Control = this;
						this.outcomeBox.IsFocusable = false;
						this.outcomeBox.SetContent(
							this.settings.outcomeNotification.useTitle
								? this.settings.outcomeNotification.title.GetContent()
								: null,
							this.settings.outcomeNotification.text.GetContent());
						this.outcomeBox.Open();
					}
				}

				// Background changes only when switching to a different notification, so the same
				// notification's content shares one background.
				if (this.lastNotification != current)
				{
					if (this.background != null)
					{
						this.background.Close(true);
						this.background = null;
					}
				}

				// The notification adds its own display time here; the caller's auto close is
				// added on top, e.g. 2 + 3 gives 5 seconds.
				var autoClose = 0.0f;
				current.Create(this, ref autoClose, this.boxes, 
					ref this.background, this.quantityTicker);
				this.lastNotification = current;
				// A negative auto close turns auto closing off; zero closes right after the
				// notification's own time.
				if (this.autoClose >= 0.0f)
				{
					this.autoCloseTime = autoClose + this.autoClose;
				}

				if (this.settings.blockFocus)
				{
					Maki.UI.FocusBlocked = true;
				}
			}
			else
			{
				this.Close(false);
			}
		}

		/// <summary>
		/// Closes the dialogue.
		/// </summary>
		/// <param name="clearContent">Determines if the notification content should be removed.</param>
		public void Close(bool clearContent)
		{
			var hasBox = false;

			if (clearContent)
			{
				// Clearing content makes the close final instead of moving on to the next
				// notification.
				this.notifications.Clear();
				this.lastNotification = null;
			}
			// The outcome box only closes when no content is left, so it stays through the whole
			// sequence.
			if (!this.HasContent && this.outcomeBox != null)
			{
				hasBox = true;
				this.outcomeBox.Close();
				if (this.outcomeBackground != null)
				{
					this.outcomeBackground.Close(true);
				}
			}
			if (this.background != null 
				&& (this.lastNotification == null || !this.lastNotification.HasContent))
			{
				this.background.Close(true);
				this.background = null;
			}
			
			// A copy is looped over because closing a box calls BoxClosed, which removes it from
			// the live list.
			var boxesBuffer = new List<IUIBox>(this.boxes);
			for (var i = 0; i < boxesBuffer.Count; i++)
			{
				hasBox = true;
				boxesBuffer[i].Close();
			}

			// With no box to close, no BoxClosed call will come, so finishing is done here
			// directly.
			if (!hasBox)
			{
				this.NotifyFinished();
			}
		}
	}
}
