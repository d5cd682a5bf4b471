/*
 * Runs a staged loot dialogue: an optional outcome box stays open while per-entry boxes for loot
 * and currency, combatant gains and level-ups, and custom loot appear in stages 1 to 3, each group
 * at its configured stage. Show with content stores the pending lists and starts at stage 1. The
 * parameterless Show keeps stepping to the next stage until a group with 'wait' opens boxes,
 * adding up open delays so the boxes open one after another. The boxes report back through the box
 * control callbacks. BoxTick handles accept input and the auto close timer, and BoxClosed, once
 * all three groups are closed, either shows the next stage or ends the dialogue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK Layout LootScreen dialogue control.
	/// </summary>
	public class LayoutScreenLootDialogueControl : IUIBoxControl
	{
		/// <summary>
		/// Source of every stage index, delay, box template and layout used below; set once in the
		/// constructor.
		/// </summary>
		private LayoutScreenLootDialogueSettings settings = null;
		
		/// <summary>
		/// Boxes currently open per group; BoxClosed removes them, and only when all three lists
		/// are empty does the next stage or the finish run.
		/// </summary>
		private List<IUIBox> lootBoxes = new List<IUIBox>();
		private List<IUIBox> combatantBoxes = new List<IUIBox>();
		private List<IUIBox> customLootBoxes = new List<IUIBox>();
		
		/// <summary>
		/// Lives across all stages; Close only closes it once no content is pending, so it outlasts
		/// the group boxes.
		/// </summary>
		private IUIBox outcomeBox = null;
		
		/// <summary>
		/// The three group backgrounds are set back to null in Close; this one is not.
		/// </summary>
		private UIBackgroundSettings.Instances outcomeBackground = null;
		private UIBackgroundSettings.Instances lootBackground = null;
		private UIBackgroundSettings.Instances combatantBackground = null;
		private UIBackgroundSettings.Instances customLootBackground = null;
		
		/// <summary>
		/// Called once when the dialogue ends; BoxClosed clears the field before calling it, so a
		/// callback that starts a new Show with its own callback keeps the new one.
		/// </summary>
		private Notify notifyFinished = null;
		
		/// <summary>
		/// Pending content; each Show method clears its list after making boxes, so HasContent
		/// tells whether a later stage still has something to show. Only customLoot may be null,
		/// the other three are used without a null check.
		/// </summary>
		private List<IShortcut> collectedLoot = null;
		private List<CurrencyShortcut> collectedCurrency = null;
		private List<Tuple<BattleGainsTextType, Combatant, UIContent>> combatantTexts = null;
		private List<CustomLootShortcut> customLoot = null;
		/// <summary>
		/// Negative disables auto close; otherwise the seconds to wait after the last delayed box
		/// opens. autoCloseTime is the running countdown, -1 while inactive.
		/// </summary>
		private float autoClose = -1f;
		/// <summary>
		/// When true and auto close is active, accept input and the OK button are turned off, so
		/// only the timer ends the dialogue.
		/// </summary>
		private bool autoCloseBlockAccept = true;
		private float autoCloseTime = -1f;
		
		/// <summary>
		/// Current stage, 1 to 3; a group shows when its settings' displayIndex equals this value.
		/// </summary>
		private int displayIndex = 0;
		/// <summary>
		/// Running open delay for the current chain of stages; each group either adds to it or
		/// replaces it, and it is reset to 0 when Show stops stepping.
		/// </summary>
		private float delay = 0f;
		
		/// <summary>
		/// Filled by lootDisplay.Create for boxes that count up a quantity; ticked in BoxTick and
		/// dropped when the ticker reports done or the box closes.
		/// </summary>
		private Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker =
			new Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker>();
		
		public LayoutScreenLootDialogueControl(LayoutScreenLootDialogueSettings settings)
		{
			this.settings = settings;
		}
		
		public int InputID { get { return Maki.Control.InputID; } }
		
		public bool HasContent
		{
			get
			{
				return
					this.collectedLoot.Count > 0 ||
					this.collectedCurrency.Count > 0 ||
					this.combatantTexts.Count > 0 ||
					(this.customLoot != null && this.customLoot.Count > 0);
			}
		}
		/// <summary>
		/// All three tick variants share one handler because the boxes are made non-focusable, so
		/// input and the timer must work on unfocused boxes too.
		/// </summary>
		public bool Tick(IUIBox origin) { return this.BoxTick(origin); }
		public bool UnfocusedTick(IUIBox origin) { return this.BoxTick(origin); }
		public bool NotControlableTick(IUIBox origin) { return this.BoxTick(origin); }
		/// <summary>
		/// Returns true when the accept or the auto close ended the dialogue; otherwise returns
		/// false only for the outcome box and true for every other box.
		/// </summary>
		private bool BoxTick(IUIBox origin)
		{
			ShortcutLootDisplaySettings.QuantityTicker ticker;
			if(this.quantityTicker.TryGetValue(origin, out ticker) == true)
			{
				if(ticker.Tick() == true)
				{
					this.quantityTicker.Remove(origin);
				}
			}
			
			// Only one lead box runs input and the timer, so with five loot boxes open the
			// countdown still drops once per frame, not five times.
			if(this.IsBox(origin) == true)
			{
				if(this.autoClose < 0f || this.autoCloseBlockAccept == false)
				{
					// confirm (no need to repeat loot notifications 
					if(InputKey.GetButton(origin.BoxSettings.Controls.acceptKey.StoredAsset) == true
						&& Maki.Control.CheckAcceptAllowed() == true)
					{
						origin.BoxSettings.Audio.PlayAccept();
						this.Accepted();
						return true;
					}
				}
				// Uses unscaled time, so a paused time scale does not stop the countdown; e.g.
				// delay 1.5 and autoClose 3 give 4.5 seconds.
				if(this.autoCloseTime > 0f)
				{
					// auto close timer
					this.autoCloseTime -= Time.unscaledDeltaTime;
					if(this.autoCloseTime <= 0f)
					{
						// Passing false keeps pending content, so the box closings reach BoxClosed
						// and the next stage still shows.
						this.Close(false);
						return true;
					}
				}
			}
			
			return this.outcomeBox != origin;
		}
		
		/// <summary>
		/// Picks the lead box in a fixed order: outcome box, then the first loot, combatant or
		/// custom loot box, in that order.
		/// </summary>
		private bool IsBox(IUIBox origin)
		{
			if(this.outcomeBox != null){ return this.outcomeBox == origin; }
			else if(this.lootBoxes.Count > 0){ return this.lootBoxes[0] == origin; }
			else if(this.combatantBoxes.Count > 0){ return this.combatantBoxes[0] == origin; }
			else if(this.customLootBoxes.Count > 0){ return this.customLootBoxes[0] == origin; }
			return false;
		}

		
		/// <summary>
		/// Accept works in two steps: if any background or box is still waiting on a delayed open,
		/// this accept only cancels those delays; only an accept with nothing pending is passed to
		/// the boxes.
		/// </summary>
		private void Accepted()
		{
			// first click just cancels the delayed opening of the notifications
			bool cancelFirst = true;
			if(this.lootBackground != null && this.lootBackground.CancelDelayedOpen() == true)
			{
				cancelFirst = false;
			}
			for(int i = 0; i < this.lootBoxes.Count; i++)
			{
				if(this.lootBoxes[i].CancelDelayedOpen() == true)
				{
					cancelFirst = false;
				}
			}
			if(this.combatantBackground != null && this.combatantBackground.CancelDelayedOpen() == true)
			{
				cancelFirst = false;
			}
			for(int i = 0; i < this.combatantBoxes.Count; i++)
			{
				if(this.combatantBoxes[i].CancelDelayedOpen() == true)
				{
					cancelFirst = false;
				}
			}
			if(this.customLootBackground != null && this.customLootBackground.CancelDelayedOpen() == true)
			{
				cancelFirst = false;
			}
			for(int i = 0; i < this.customLootBoxes.Count; i++)
			{
				if(this.customLootBoxes[i].CancelDelayedOpen() == true)
				{
					cancelFirst = false;
				}
			}
			// call accept
			if(cancelFirst == true)
			{
				// This local is unrelated to the auto close field; it stays true only if no box
				// handled the accept itself, in which case the whole dialogue closes.
				bool autoClose = true;
				// close loot notifications first
				if(this.outcomeBox != null && this.outcomeBox.ExternalAccept() == true)
				{
					autoClose = false;
				}
				for(int i = 0; i < this.lootBoxes.Count; i++)
				{
					if(this.lootBoxes[i].ExternalAccept() == true)
					{
						autoClose = false;
					}
				}
				
				for(int i = 0; i < this.combatantBoxes.Count; i++)
				{
					if(this.combatantBoxes[i].ExternalAccept() == true)
					{
						autoClose = false;
					}
				}
				
				for(int i = 0; i < this.customLootBoxes.Count; i++)
				{
					if(this.customLootBoxes[i].ExternalAccept() == true)
					{
						autoClose = false;
					}
				}
				
				
				if(autoClose == true)
				{
					this.Close(false);
				}
			}
		}
		
		public void BoxOpened(IUIBox origin) { }
		/// <summary>
		/// The outcome box does not count toward finishing a stage; only the three group lists do.
		/// </summary>
		public void BoxClosed(IUIBox origin)
		{
			if(this.outcomeBox == origin)
			{
				this.outcomeBox = null;
			}
			else
			{
				this.lootBoxes.Remove(origin);
				this.combatantBoxes.Remove(origin);
				this.customLootBoxes.Remove(origin);
				this.quantityTicker.Remove(origin);
			}
			if(this.lootBoxes.Count == 0 && this.combatantBoxes.Count == 0
				&& this.customLootBoxes.Count == 0)
			{
				// continue to show content
				if(this.HasContent == true)
				{
					// Re-runs the stage logic at the stored stage: e.g. stage 1 loot with wait has
					// closed, its list is already cleared, so Show opens nothing there and steps
					// on to stage 2.
					this.Show();
				}
				// finished
				else if(this.outcomeBox == null)
				{
					// The dialogue ends only once the outcome box is also gone; if it is still
					// open, this branch runs when it closes, because the group lists are then
					// empty and no content remains.
					if(this.settings.blockFocus == true)
					{
						Maki.UI.FocusBlocked = false;
					}
					this.settings.Closed(this);
					// notify
					if(this.notifyFinished != null)
					{
						Notify n = this.notifyFinished;
						this.notifyFinished = null;
						n();
					}
				}
			}
		}
		
		public void FocusGained(IUIBox origin) { }
		public void FocusLost(IUIBox origin) { }
		
		public void OutOfBoxClicked(IUIBox origin) { }
		
		/// <summary>
		/// Only the outcome box shows an OK button, and not while auto close blocks accept.
		/// </summary>
		public bool IsOkButtonVisible(IUIBox origin)
		{
			return this.outcomeBox == origin
				&& (this.autoClose < 0f || this.autoCloseBlockAccept == false) 
				&& this.settings.outcomeNotification.showOkButton == true;
		}
		public bool IsOkButtonActive(IUIBox origin)
		{
			return this.outcomeBox == origin
				&& (this.autoClose < 0f || this.autoCloseBlockAccept == false);
		}
		/// <summary>
		/// OK presses from other boxes are ignored; the outcome box's OK takes the same path as the
		/// accept key.
		/// </summary>
		public void Accepted(IUIBox origin)
		{
			if(this.outcomeBox == origin) { this.Accepted(); }
		}
		
		public bool IsCancelButtonVisible(IUIBox origin)
		{
			// not used
			return false;
		}
		public bool IsCancelButtonActive(IUIBox origin)
		{
			// not used
			return false;
		}
		public void Canceled(IUIBox origin) { }
		
		/// <summary>
		/// The lists are kept by reference and cleared as they are shown, so the caller's lists end
		/// up empty. Resets the countdown and starts at stage 1.
		/// </summary>
		public void Show(List<IShortcut> collectedLoot,
			List<CurrencyShortcut> collectedCurrency,
			List<Tuple<BattleGainsTextType, Combatant, UIContent>> texts,
			List<CustomLootShortcut> customLoot,
			float autoClose, bool autoCloseBlockAccept,
			Notify notifyFinished)
		{
			this.collectedLoot = collectedLoot;
			this.collectedCurrency = collectedCurrency;
			this.combatantTexts = texts;
			this.customLoot = customLoot;
			this.autoClose = autoClose;
			this.autoCloseTime = -1f;
			this.autoCloseBlockAccept = autoCloseBlockAccept;
			this.notifyFinished = notifyFinished;
			
			this.displayIndex = 1;
			this.Show();
		}
		/// <summary>
		/// Opens the outcome box once if it is not open, then the groups for the current stage,
		/// then steps to later stages unless a waiting group opened boxes.
		/// </summary>
		public void Show()
		{
			// outcome notification (first loot notification)
			if(this.settings.showOutcomeNotification == true
				&& this.outcomeBox == null)
			{
				// background
				this.outcomeBackground = new UIBackgroundSettings.Instances(this.settings.outcomeNotification.background);
				this.outcomeBackground.Open();
				
				// box
				this.outcomeBox = this.settings.outcomeNotification.box.Create();
				// Create may return null, in which case no outcome box is shown and IsBox falls
				// back to the group boxes.
				if(this.outcomeBox != null)
				{
					this.outcomeBox.Control = this;
					this.outcomeBox.IsFocusable = false;
					this.outcomeBox.SetContent(
						this.settings.outcomeNotification.useTitle == true
						? this.settings.outcomeNotification.title.GetContent() : null,
						this.settings.outcomeNotification.text.GetContent()
					);
					this.outcomeBox.Open();
				}
			}
			
			// loot
			bool delayedDisplay = false;
			if(this.settings.lootNotification.displayIndex == this.displayIndex)
			{
				this.ShowLoot();
				if(this.lootBoxes.Count > 0
					&& this.settings.lootNotification.wait == true)
				{
					delayedDisplay = true;
				}
			}
			
			// combatant
			if(this.settings.combatantGains.displayIndex == this.displayIndex)
			{
				this.ShowCombatantGains();
				if(this.combatantBoxes.Count > 0
					&& this.settings.combatantGains.wait == true)
				{
					delayedDisplay = true;
				}
			}
			
			// custom loot
			if(this.settings.customLootNotification.displayIndex == this.displayIndex)
			{
				this.ShowCustomLoot();
				if(this.customLootBoxes.Count > 0
					&& this.settings.customLootNotification.wait == true)
				{
					delayedDisplay = true;
				}
			}
			
			// time setup for auto close
			if(this.autoClose >= 0f)
			{
				// Set again on every step of the chain, so the innermost call, which holds the
				// largest delay, decides the final countdown.
				this.autoCloseTime = this.delay + this.autoClose;
			}
			
			// block focus
			if(this.settings.blockFocus == true)
			{
				Maki.UI.FocusBlocked = true;
			}
			
			// skip if wait
			if(delayedDisplay == false
				&& this.displayIndex < 3)
			{
				// check again if display (display index == START)
				this.displayIndex++;
				this.Show();
			}
			// reset for next time
			else
			{
				this.delay = 0f;
			}

		}
		private void ShowLoot()
		{

			// Skips while loot boxes are still open, so a re-run of Show does not open the group
			// twice.
			if(this.settings.showLootNotification == true
				&& this.lootBoxes.Count == 0
				&& (this.collectedLoot.Count > 0 || this.collectedCurrency.Count > 0))
			{
				
				// Example: delay 0.5, timeBetween 0.2 and three items open at 0.5, 0.7 and 0.9;
				// delay reaches 1.1, and the step below brings it back to 0.9, the last box's open
				// time.
				if(this.settings.lootNotification.addDelay == true)
				{
					this.delay += this.settings.lootNotification.delay;
				}
				else
				{
					this.delay = this.settings.lootNotification.delay;
				}
				
				// background
				this.lootBackground = new UIBackgroundSettings.Instances(this.settings.lootNotification.background);
				this.lootBackground.Open(this.delay);
				
				// loot box
				LayoutScreenLootDisplaySettings lootDisplay = this.settings.lootNotification.loot;
				UIBaseLayout layout = lootDisplay.layout.GetScreen();
				// items
				if(this.collectedLoot.Count > 0)
				{
					// Without a box asset no boxes are made, yet the list is still cleared below,
					// so those entries are not shown later.
					if(lootDisplay.box.box.StoredAsset != null)
					{
						for (int i = 0; i < this.collectedLoot.Count; i++)
						{
							IUIBox box = lootDisplay.Create(this.collectedLoot[i], this.quantityTicker);
							box.Control = this; // set control
							box.IsFocusable = false;
							box.Layout = layout;
							box.Open(this.delay);
							this.lootBoxes.Add(box);
							// increase delay
							if(this.settings.lootNotification.timeBetween > 0f)
							{
								this.delay += this.settings.lootNotification.timeBetween;
							}
						}
					}
				}
				this.collectedLoot.Clear();
				
				// currency (own display settings if 'ownCurrency = true')
				if(this.collectedCurrency.Count > 0)
				{
					// With ownCurrency the currency entries use their own display and layout;
					// otherwise they reuse the item display.
					if(this.settings.lootNotification.ownCurrency == true)
					{
						lootDisplay = this.settings.lootNotification.currency;
						layout = lootDisplay.layout.GetScreen();
					}
					if(lootDisplay.box.box.StoredAsset != null)
					{
						for (int i = 0; i < this.collectedCurrency.Count; i++)
						{
							IUIBox box = lootDisplay.Create(this.collectedCurrency[i], this.quantityTicker);
							box.Control = this; // set control
							box.IsFocusable = false;
							box.Layout = layout;
							box.Open(this.delay);
							this.lootBoxes.Add(box);
							// increase delay
							if(this.settings.lootNotification.timeBetween > 0f)
							{
								this.delay += this.settings.lootNotification.timeBetween;
							}
						}
					}
				}
				this.collectedCurrency.Clear();
				
				// remove last 'time between'
				if(this.lootBoxes.Count > 0
					&& this.settings.lootNotification.timeBetween > 0f)
				{
					this.delay -= this.settings.lootNotification.timeBetween;
				}
			}
		}
		private void ShowCombatantGains()
		{
			if(this.settings.showCombatantGains == true
				&& this.combatantBoxes.Count == 0
				&& this.combatantTexts.Count > 0)
			{
				
				if(this.settings.combatantGains.addDelay == true)
				{
					this.delay += this.settings.combatantGains.delay;
				}
				else
				{
					this.delay = this.settings.combatantGains.delay;
				}
				
				// background
				this.combatantBackground = new UIBackgroundSettings.Instances(this.settings.combatantGains.background);
				this.combatantBackground.Open(this.delay);
				
				UIBaseLayout layout = this.settings.combatantGains.layout.GetScreen();
				for(int i = 0; i < this.combatantTexts.Count; i++)
				{
					UIContent title = null;
					UIContent text = null;
					IPortrait image = null;
					// get ui box
					IUIBox box = null;
					// The entry's type picks the box template; entries of any other type make no
					// box and are still cleared with the list.
					if(BattleGainsTextType.Combatant == this.combatantTexts[i].Item1)
					{
						box = this.settings.combatantGains.box.box.Create();
						if(box != null)
						{
							// get content
							this.settings.combatantGains.box.GetDialogueContent(
								this.combatantTexts[i].Item2, out title, out image);
							text = this.combatantTexts[i].Item3;
							// make settings
							if(this.settings.combatantGains.box.showTooltip == true)
							{
								box.Tooltip = this.combatantTexts[i].Item2;
							}
						}
					}
					else if(BattleGainsTextType.LevelUp == this.combatantTexts[i].Item1)
					{
						box = this.settings.levelUpNotification.box.Create();
						if(box != null)
						{
							// get content
							this.settings.levelUpNotification.GetDialogueContent(
								this.combatantTexts[i].Item2, out title, out image);
							text = this.combatantTexts[i].Item3;
							// make settings
							if(this.settings.levelUpNotification.showTooltip == true)
							{
								box.Tooltip = this.combatantTexts[i].Item2;
							}
						}
					}
					// show content
					if(box != null)
					{
						box.Control = this; // set control
						box.IsFocusable = false;
						box.Layout = layout;
						// set content
						box.SetContent(title, text);
						// A portrait is set only when the settings' GetDialogueContent returned an
						// image.
						if(image != null)
						{
							box.SetPortrait(new UIPortrait(image));
						}
						// show
						box.Open(this.delay);
						this.combatantBoxes.Add(box);
						// increase delay
						if(this.settings.combatantGains.timeBetween > 0f)
						{
							this.delay += this.settings.combatantGains.timeBetween;
						}
					}
				}
				this.combatantTexts.Clear();
			}
		}
		
		private void ShowCustomLoot()
		{
			// Same pattern as loot: runs only with no custom loot boxes open and a non-null,
			// non-empty list.
			if(this.settings.showCustomLootNotification == true
				&& this.customLootBoxes.Count == 0
				&& this.customLoot != null
				&& this.customLoot.Count > 0)
			{
				
				if(this.settings.customLootNotification.addDelay == true)
				{
					this.delay += this.settings.customLootNotification.delay;
				}
				else
				{
					this.delay = this.settings.customLootNotification.delay;
				}
				
				// background
				this.customLootBackground = new UIBackgroundSettings.Instances(this.settings.customLootNotification.background);
				this.customLootBackground.Open(this.delay);
				
				// loot box
				LayoutScreenLootDisplaySettings lootDisplay = this.settings.customLootNotification.loot;
				UIBaseLayout layout = lootDisplay.layout.GetScreen();
				// items
				if(lootDisplay.box.box.StoredAsset != null)
				{
					for (int i = 0; i < this.customLoot.Count; i++)
					{
						IUIBox box = lootDisplay.Create(this.customLoot[i], this.quantityTicker);
						box.Control = this; // set control
						box.IsFocusable = false;
						box.Layout = layout;
						box.Open(this.delay);
						this.customLootBoxes.Add(box);
						// increase delay
						if(this.settings.customLootNotification.timeBetween > 0f)
						{
							this.delay += this.settings.customLootNotification.timeBetween;
						}
					}
				}
				this.customLoot.Clear();
				
				// remove last 'time between'
				if(this.customLootBoxes.Count > 0
					&& this.settings.customLootNotification.timeBetween > 0f)
				{
					this.delay -= this.settings.customLootNotification.timeBetween;
				}
			}
		}
		
		/// <summary>
		/// With clearContent true, pending loot, currency and combatant texts are dropped, so
		/// closing the boxes ends the dialogue instead of moving on to later stages.
		/// </summary>
		public void Close(bool clearContent)
		{
			if(clearContent == true)
			{
				this.collectedLoot.Clear();
				this.collectedCurrency.Clear();
				this.combatantTexts.Clear();
			}
			
			// The outcome box is closed only when no content remains, so a stage change keeps it
			// open.
			if(this.HasContent == false && this.outcomeBox != null)
			{
				this.outcomeBox.Close();
				if(this.outcomeBackground != null)
				{
					this.outcomeBackground.Close(true);
				}
			}
			
			// Iterates a copy, so the loop is unaffected if BoxClosed removes boxes from the live
			// list while it runs.
			List<IUIBox> boxes = new List<IUIBox>(this.lootBoxes);
			for(int i = 0; i < boxes.Count; i++) { boxes[i].Close(); }
			if(this.lootBackground != null)
			{
				this.lootBackground.Close(true);
				this.lootBackground = null;
			}
			
			boxes = new List<IUIBox>(this.combatantBoxes);
			for(int i = 0; i < boxes.Count; i++) { boxes[i].Close(); }
			if(this.combatantBackground != null)
			{
				this.combatantBackground.Close(true);
				this.combatantBackground = null;
			}
			
			boxes = new List<IUIBox>(this.customLootBoxes);
			for(int i = 0; i < boxes.Count; i++) { boxes[i].Close(); }
			if(this.customLootBackground != null)
			{
				this.customLootBackground.Close(true);
				this.customLootBackground = null;
			}
		}
	}
}
