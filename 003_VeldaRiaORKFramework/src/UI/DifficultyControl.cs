using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	///Used to display a difficulty selection dialogue.
	/// </summary>
	[EditorLanguageExport("DifficultyDialogue")]
	public class DifficultyControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		///<summary>
		/// Title content of the difficulty dialogue.
		///</summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", ""), EditorEndFoldout()]
		[EditorCondition("useTitle", true), EditorEndCondition()]
		[EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;
		///<summary>
		///Settings of the used UI box.
		///</summary>
		[EditorHelp("UI Box", "The UI box used to display the dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		///<summary>
		///Focus is locked on the dialogue.
		///</summary>
		[EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
		public bool lockFocus = false;
		///<summary>
		///Used UI box.
		///</summary>
		protected IUIBox box = null;
		/// <summary>
		/// Global input ID.
		/// </summary>
		protected int inputID = 0;
		/// <summary>
		/// Currently selected choice.
		/// </summary>
		protected int selected = 0;
		///<summary>
		/// Current difficulty.
		///</summary>
		protected List<Difficulty> actions = null;
		///<summary>
		/// Callback if the difficulty dialogue is closed.
		///</summary>
		protected Notify cancelCallback = null;
		/// <summary>
		/// Callback if the difficulty dialogue is accepted.
		/// </summary>
		protected Notify acceptCallback = null;
		///<summary>
		///Selection is selected.
		///</summary>
		[EditorHelp("Select Current Difficulty", "Select the choice represeting the current difficulty.", "")]
		public bool selectCurrentDifficulty = true;
		///<summary>
		/// The difficulty dialogue is canceled.
		///</summary>
		protected bool canceled = false;

		///<summary>
		/// Display a title in the title box.
		///</summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", ""), EditorSeparator]
		public bool useTitle = false;
		///<summary>
		/// Text content of the difficulty dialogue.
		///</summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", ""), EditorEndFoldout()]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		/// <summary>
		/// Allow exiting the difficulty selection.
		/// </summary>
		[EditorHelp("Allow Cancel", "The difficulty selection can be canceled using the cancel button.", ""), EditorSeparator, EditorTitleLabel("Cancel Settings")]
		public bool allowCancel = false;
		///<summary>
		///Settings of the cancel button.
		///</summary>
		[EditorSeparator]
		[EditorCondition("allowCancel", true), EditorEndCondition()]
		public AddCancelButton cancelButton = new AddCancelButton();
		/// <summary>
		/// Define the layout of the difficulty buttons.
		/// </summary>
		[EditorFoldout("Button Layout", "Define the layout of the difficulty buttons.", ""), EditorEndFoldout()]
		public ButtonContentLayout contentLayout = new ButtonContentLayout();

		/// <summary>
		/// Get the string representation.
		/// </summary>
		/// <returns>String.</returns>
		public override string ToString()
		{
			return message.ToString();
		}

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public virtual int InputID
		{
			get
			{
				return this.inputID;
			}
		}

		/// <summary>
		/// Close the difficulty dialogue.
		/// </summary>
		public virtual void Close()
		{
			// Closing only an active box keeps a stale or never-opened box from being closed;
			// marking it canceled routes BoxClosed to the cancel callback instead of applying a
			// difficulty.
			if(UIBoxSetting.IsActive(this.box))
			{
				this.canceled = true;
				this.box.Close();
			}
		}

		/// <summary>
		/// Tick called when focused by the UI box.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		/// <returns>If the schematic ticking should be blocked.</returns>
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Tick called when not focused by the UI box.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		/// <returns>If the schematic ticking should be blocked.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Tick called while controls are locked.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		/// <returns>If the schematic ticking should be blocked.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the UI box is opened.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when the UI box is closed.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Only the box this control created may apply a difficulty or fire callbacks, so a
			// close event from any other box is ignored.
			if(origin == this.box)
			{
				if(this.lockFocus)
				{
					// Releases the focus lock taken in Show, so the lock is held only while this
					// box is open.
					Maki.UI.FocusBlocked = false;
				}
				// The range check keeps an out-of-range or negative selection from indexing
				// actions; such a close applies no difficulty but still fires the accept callback
				// unless canceled.
				if(!this.canceled && this.selected >= 0 && this.selected < this.actions.Count)
				{
					// A null entry is the slot the cancel button added, so choosing that button
					// counts as a cancel.
					if(this.actions[this.selected] == null)
					{
						this.canceled = true;
					}
					else
					{
						ORK.Game.Difficulty = this.actions[this.selected];
					}
				}
				// Both callbacks are cleared before invoking the chosen one, so a callback that
				// calls Show again starts from empty fields and is not fired twice.
				Notify notify = null;
				if(this.canceled)
				{
					notify = this.cancelCallback;
				}
				else
				{
					notify = this.acceptCallback;
				}
				this.cancelCallback = null;
				this.acceptCallback = null;

				if(notify != null)
				{
					notify();
				}
			}
		}

		/// <summary>
		/// Called when the focus is gained.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when the focus is lost.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when the out of box button (left mouse click) is clicked.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the <c>OK</c> button is visible.
		/// </summary>
		/// <returns><c>true</c> if the <c>OK</c> button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">UI box that called.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the <c>OK</c> button is active.
		/// </summary>
		/// <returns><c>true</c> if the <c>OK</c> button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">UI box that called.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// <c>OK</c> button is pressed/accept button is clicked.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Accepting via the OK button uses the box's current selection, the same path as
			// accepting a specific choice.
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets a value indicating whether the cancel button is visible.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">UI box that called.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the cancel button is active.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">UI box that called.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			// The cancel button is always visible but only reacts when canceling is allowed.
			return this.allowCancel;
		}

		/// <summary>
		/// Cancel button is pressed.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// Cancel from a box this control did not create is ignored.
			if(this.box == origin)
			{
				if(this.allowCancel)
				{
					origin.BoxSettings.Audio.PlayCancel();
					this.canceled = true;
					this.box.Close();
				}
			}
		}

		/// <summary>
		/// Shows the difficulty dialogue.
		/// </summary>
		/// <param name="cancelCallback">Callback if the difficulty selection is closed.</param>
		/// <param name="acceptCallback">Callback if the difficulty selection is accepted.</param>
		/// <param name="inputID">Input ID.</param>
		public virtual void Show(Notify cancelCallback, Notify acceptCallback, int inputID)
		{
			// A still open box from a previous call is closed; its events are ignored from now on.
			if(UIBoxSetting.IsActive(this.box))
			{
				IUIBox oldBox = this.box;
				this.box = null;
				if(this.lockFocus)
				{
					Maki.UI.FocusBlocked = false;
				}
				oldBox.Close();
			}
			// If a previous dialogue still has a pending cancel callback, it is fired first so its
			// caller is not left waiting when this call replaces it.
			if(this.cancelCallback != null)
			{
				Notify c = this.cancelCallback;
				this.cancelCallback = null;
				c();
			}
			this.cancelCallback = cancelCallback;
			this.acceptCallback = acceptCallback;
			this.inputID = inputID;

			this.canceled = false;

			// A new box is created on every Show; the fields above are reset before this so a
			// failed creation still leaves a consistent state.
			this.box = this.uiBox.Create();
			if(this.box != null)
			{
				this.box.Control = this;
				UIContent t = null;
				if(this.useTitle)
				{
					t = this.title.GetContent();
				}
				UIContent m = this.message.GetContent();
				this.box.SetContent(t, m);

				// The selection defaults to the first difficulty when the current game difficulty
				// is not in the list.
				this.selected = 0;
				var inputs = new List<UIButtonInputContent>();
				this.actions = new List<Difficulty>();
				// actions is filled in the same order as inputs, so a button index maps directly
				// to its difficulty.
				for(int i = 0; i < ORK.Difficulties.Count; i++)
				{
					Difficulty d = ORK.Difficulties.Get(i);
					inputs.Add(this.contentLayout.GetContent(d));
					this.actions.Add(d);
					if(ORK.Game.Difficulty == d)
					{
						this.selected = i;
					}
				}
				if(this.allowCancel)
				{
					// When the cancel button is placed first it shifts every difficulty one slot
					// down, e.g. the current difficulty at index 2 becomes button 3.
					if(this.cancelButton.First)
					{
						this.selected++;
					}
					// The cancel button adds a matching entry to actions, which BoxClosed treats
					// as a cancel when it is null.
					this.cancelButton.AddButton(inputs, this.actions);
				}

				this.box.SetInputs(inputs);
				if(this.selectCurrentDifficulty)
				{
					this.box.SelectedIndex = this.selected;
				}
				this.box.Open();
				// Focus is locked only after the box opens and is released in BoxClosed.
				if(this.lockFocus)
				{
					Maki.UI.FocusBlocked = true;
				}
			}
			else if(this.cancelCallback != null)
			{
				Notify c = this.cancelCallback;
				this.cancelCallback = null;
				c();
			}
		}

		/// <summary>
		/// The box is accepted on a certain choice.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		/// <param name="index">Choice.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				// The accepted index is stored before closing because BoxClosed reads it to pick
				// the difficulty.
				this.selected = index;
				this.box.Close();
			}
		}

		/// <summary>
		/// The box is on a certain choice.
		/// </summary>
		/// <param name="origin">UI box that called.</param>
		/// <param name="index">Choice.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				this.selected = index;
			}
		}
	}
}
