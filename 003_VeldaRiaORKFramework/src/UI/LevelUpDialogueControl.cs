using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// UI box control for the level up dialogue.
	/// </summary>
	public class LevelUpDialogueControl : BaseData, VeldaRia.Makinom.UI.IUIBoxControl
	{
		//--------------------------------------------------
		// - standard UI box control settings
		//--------------------------------------------------

		[EditorHelp("Show Exp Level Up", "Show the level up dialogue when the combatant levels up from experience changes (outside of battle gains).\nLevel ups from research trees or 'Level Up' nodes in schematics have their own setting.")]
		public bool showExpLevelUp = false;

		/// <summary>
		/// Only one dialogue box exists at a time. It is null between pages and while nothing is
		/// shown, and Show() and Accepted() check it.
		/// </summary>
		VeldaRia.Makinom.UI.IUIBox box;

		//--------------------------------------------------
		// - box settings
		//--------------------------------------------------

		[EditorHelp("Block Focus", "Block the focus while displaying the start menu.\nNo other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorSeparator()]
		public bool blockFocus = true;

		[EditorHelp("Block Player Control", "The control of the player is blocked while the level up dialogue is displayed.", "")]
		public bool blockPlayerControl = false;

		[EditorHelp("Block Camera Control", "The control of the camera is blocked while the level up dialogue is displayed.", "")]
		public bool blockCameraControl = false;

		[EditorHelp("Block Control Maps", "The control maps are blocked while the level up dialogue is displayed.", "")]
		public bool blockControlMaps = false;

		[EditorHelp("Block Move AI", "The move AI is blocked while the level up dialogue is displayed.", "")]
		public bool blockMoveAI = false;

		[EditorHelp("Pause Game", "The game will be paused while the level up dialogue is displayed.", "")]
		[EditorSeparator()] [EditorTitleLabel("Pause Settings")]
		public bool pauseGame = false;

		[EditorHelp("Pause Time", "The game time (play time) will pause when the game is paused.", "")]
		[EditorCondition("pauseGame", true)]
		public bool pauseTime = false;

		[EditorHelp("Freeze Pause", "The game freezes in pause, i.e. animations, movements, etc. will stop.", "")]
		public bool freezePause = false;

		[EditorHelp("Change Time Scale", "Change the time scale while displaying the level up dialogue.\nThis can be used to slow down or speed up the game.", "")]
		[EditorElseCondition()]
		public bool setTimeScale = false;

		[EditorHelp("Set Makinom Scale", "Set the Makinom time scale - it's used only for Makinom/ORK related things, like battles, schematics, etc.\nIf disabled, the Unity time scale will be set, affecting everything in the game.", "")]
		[EditorIndent()] [EditorCondition("setTimeScale", true)]
		public bool setMakinomScale = false;

		[EditorHelp("Time Scale", "Define the time scale that will be used while displaying the menu screen.\nA time scale of 1 is normal speed, 0.5 is half speed, 2 is double speed.\nA time scale of 0 will freeze time (same as using freeze pause).", "")]
		[EditorIndent()] [EditorEndCondition(2)] [EditorLimit(0)]
		public float timeScale = 1f;

		[EditorHelp("Auto Close", "Automatically close the level up dialogue after a defined time.", "")]
		[EditorSeparator()] [EditorTitleLabel("Auto Close Settings")]
		public bool autoClose = false;

		[EditorHelp("Close After (s)", "The time in seconds until the dialogue closes automatially.\nThis time is used for each page of the level ups.", "")]
		[EditorLimit(0)] [EditorCondition("autoClose", true)]
		public float closeTime = 3;

		[EditorHelp("Block Accept Button", "The accept button is blocked - the level up dialogue will only close after its auto close time ran out.", "")]
		[EditorEndCondition()]
		public bool blockAccept = false;

		//--------------------------------------------------
		// - content settings
		//--------------------------------------------------

		[EditorSeparator()]
		public CombatantBoxSettings notification = new CombatantBoxSettings();

		/// <summary>
		/// These are the callbacks collected across every Show call until the whole queue has been
		/// shown. It stays null while nobody waits.
		/// </summary>
		List<Makinom.Notify> notifyFinished = null;

		/// <summary>
		/// This holds the pending pages, one per combatant level up, in arrival order. Each closed
		/// box dequeues the next one until the queue is empty.
		/// </summary>
		Queue<KeyValuePair<Combatant, VeldaRia.Makinom.UI.UIContent>> nextTexts =
			new Queue<KeyValuePair<Combatant, VeldaRia.Makinom.UI.UIContent>>();

		//--------------------------------------------------
		//--------------------------------------------------
		// Constructor
		//--------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="LevelUpDialogueControl"/> class.
		/// </summary>
		public LevelUpDialogueControl()
		{
		}
		
		//--------------------------------------------------
		//--------------------------------------------------
		// properties
		//--------------------------------------------------

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public int InputID
		{
			get{ return Makinom.Maki.Control.InputID; }
		}

		//--------------------------------------------------
		//--------------------------------------------------
		// functions
		//--------------------------------------------------

		/// <summary>
		/// Use the blocking settings.
		/// </summary>
		/// <param name="change">Change.</param>
		public virtual void UseBlocks(int change)
		{
			if (this.blockPlayerControl)
			{
				Makinom.Maki.Control.SetBlockPlayer(change, true);
			}

			if (this.blockCameraControl)
			{
				Makinom.Maki.Control.SetBlockCamera(change, true);
			}

			if (this.blockControlMaps)
			{
				ORK.Control.SetBlockControlMaps(change);
			}

			if (this.blockMoveAI)
			{
				ORK.Control.SetBlockMoveAI(change);
			}
		}
		
		/// <summary>
		/// Ticks this ui box, handling the input control.
		/// </summary>
		/// <returns><c>true</c>, if no other box should be ticked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(Makinom.UI.IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks this ui box without focus.
		/// </summary>
		/// <returns><c>true</c>, if no other box should be ticked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(Makinom.UI.IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks this ui box without control, despite focus, for example when the game is paused.
		/// </summary>
		/// <returns><c>true</c>, if no other box should be ticked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(Makinom.UI.IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Method called after the box was opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(Makinom.UI.IUIBox origin)
		{

		}

		/// <summary>
		/// Method called after the box was closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(Makinom.UI.IUIBox origin)
		{
			// Focus is released for each page. The next page takes it again in Show() when it
			// opens.
			if (this.blockFocus)
			{
				Makinom.Maki.UI.FocusBlocked = false;
			}

			// This is cleared before Show() runs, so the next page's Create() becomes the tracked
			// box. Accepted() also ignores stale boxes this way.
			this.box = null;

			// Pause, time scale and blocks only end after the last queued page. Pages in between
			// keep them on.
			if (this.nextTexts.Count > 0)
			{
				this.Show();
			}
			else
			{
				// This mirrors the branch in Show(List, Notify). Pause takes priority over the
				// time scale, so only one of them was ever applied and only that one is undone.
				if (this.pauseGame)
				{
					Makinom.Maki.Game.PauseGame(false, this.pauseTime, this.freezePause);
				}
				else if (this.setTimeScale)
				{
					if (this.setMakinomScale)
					{
						Makinom.Maki.Game.ResetTimeScale();
					}
					else
					{
						Makinom.Maki.Game.ResetUnityTimeScale();
					}
				}

				// The blocks are released before the callbacks run, so a callback that opens new
				// UI finds control unblocked.
				this.UseBlocks(-1);
				this.NotifyFinished();
			}
		}

		/// <summary>
		/// Method called after the focus was gained.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(Makinom.UI.IUIBox origin)
		{

		}

		/// <summary>
		/// Method called after the focus was lost.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(Makinom.UI.IUIBox origin)
		{
		

		}

		/// <summary>
		/// Method called after an input action was triggered and no UI box from the current UI box collector was focused or active.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(Makinom.UI.IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// Closes this level up dialogue.
		/// </summary>
		public virtual void Close()
		{
			// The queue is emptied first. The BoxClosed that follows then sees no pending pages,
			// restores the game and notifies the callbacks instead of opening the next page.
			this.nextTexts.Clear();

			if (Makinom.UIBoxSetting.IsActive(this.box))
			{
				this.box.Close();
			}
		}

		/// <summary>
		/// Notifies that this level up dialogue finished working.
		/// </summary>
		protected virtual void NotifyFinished()
		{
			if (this.notifyFinished != null)
			{
				// The list is detached before it is invoked. A callback that calls Show again
				// starts a fresh list and is not run in this pass.
				List<Makinom.Notify> list = this.notifyFinished;
				this.notifyFinished = null;

				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						list[i]();
					}
				}
			}
		}

		//--------------------------------------------------
		// Ok button
		
		/// <summary>
		/// Determines whether the ok button is visible.
		/// </summary>
		/// <returns><c>true</c> if the ok button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(Makinom.UI.IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the ok button is active.
		/// </summary>
		/// <returns><c>true</c> if the ok button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(Makinom.UI.IUIBox origin)
		{
			// Accept is disabled only when auto close is on and accept is blocked. Otherwise the
			// page could never close by input.
			return (this.autoClose == false || this.blockAccept == false);
		}
		
		/// <summary>
		/// Called after the ok button was used.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(Makinom.UI.IUIBox origin)
		{
			// Accepts that come from a box other than the current page are ignored.
			if (this.box == origin)
			{
				this.box.Close();
			}
		}
		
		//--------------------------------------------------
		// cancel button

		/// <summary>
		/// Determines whether the cancel button is visible.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(Makinom.UI.IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Determines whether the cancel button is active.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(Makinom.UI.IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Called after the cancel button was used.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(Makinom.UI.IUIBox origin)
		{
		}
		
		//--------------------------------------------------
		//--------------------------------------------------
		// gain functions
		//--------------------------------------------------
		
		/// <summary>
		/// Shows the level up dialogue.
		/// </summary>
		/// <param name="texts">Texts.</param>
		/// <param name="notifyFinished">Notify when the level up dialogue is finished.</param>
		public virtual void Show(List<KeyValuePair<Combatant, VeldaRia.Makinom.UI.UIContent>> texts, Makinom.Notify notifyFinished)
		{
			// A null callback is skipped. Callbacks from several calls all fire once when the
			// combined queue finishes.
			if (notifyFinished != null)
			{
				if (this.notifyFinished == null)
				{
					this.notifyFinished = new List<Makinom.Notify>();
				}

				this.notifyFinished.Add(notifyFinished);
			}

			// New texts are appended even while a box is open. They show after the current pages
			// without a second pause or block.
			for (int i = 0; i < texts.Count; i++)
			{
				this.nextTexts.Enqueue(texts[i]);
			}

			// Pause, time scale and blocks are applied only when no page is showing. A call made
			// while a page is open only enqueues, so each +1 has exactly one matching -1.
			if (this.box == null || this.box.State == VeldaRia.Makinom.UI.UIBoxState.Closed)
			{
				if (this.nextTexts.Count == 0)
				{
					this.NotifyFinished();
					return;
				}

				if (this.pauseGame)
				{
					Makinom.Maki.Game.PauseGame(true, this.pauseTime, this.freezePause);
				}
				else if (this.setTimeScale)
				{
					if (this.setMakinomScale)
					{
						// The value is used as set. A timeScale of 0 freezes time until BoxClosed
						// resets the scale.
						Makinom.Maki.Game.TimeScale = timeScale;
					}
					else
					{
						Makinom.Maki.Game.UnityTimeScale = timeScale;
					}
				}
					
				this.UseBlocks(1);
				this.Show();
			}
		}

		/// <summary>
		/// Shows the level up dialogue.
		/// </summary>
		public virtual void Show()
		{
			// An empty queue does nothing here. With an empty texts list, Show(List, Notify)
			// notifies directly instead of pausing and blocking.
			if (this.nextTexts.Count > 0)
			{
				KeyValuePair<Combatant, VeldaRia.Makinom.UI.UIContent> text = this.nextTexts.Dequeue();
				VeldaRia.Makinom.UI.UIContent title = null;
				VeldaRia.Makinom.UI.UIContent content = null;
				Makinom.IPortrait portrait = null;

				this.box = this.notification.box.Create();

				if (this.box != null)
				{
					// The title and portrait come from the combatant. The content is the prepared
					// text for that level up.
					this.notification.GetDialogueContent(text.Key, out title, out portrait);

					content = text.Value;

					if (this.notification.showTooltip)
					{
						this.box.Tooltip = text.Key;
					}
				}

				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.pauseGame;
					this.box.SetContent(title, content);

					if (portrait != null)
					{
						this.box.SetPortrait(new VeldaRia.Makinom.UIPortrait(portrait));
					}

					if (this.autoClose)
					{
						// The close time restarts for every page, so 3 pages at 3 s take 9 s in
						// total.
						this.box.CloseAfter(this.closeTime);
						this.box.IsControlable = !this.blockAccept;
					}

					this.box.Open();

					if (this.blockFocus)
					{
						Makinom.Maki.UI.FocusBlocked = true;
					}
				}
				else
				{
					// If the box cannot be created, the rest of the queue is dropped and the close
					// path runs directly. This still restores pause, time scale and blocks and
					// fires the callbacks.
					this.nextTexts.Clear();
					this.BoxClosed(null);
				}
			}
		}
	}
}
