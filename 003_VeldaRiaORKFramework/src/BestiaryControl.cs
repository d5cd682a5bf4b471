/*
 * Shows a combatant's information pages in a UI box and acts as the control for that box.
 * Show(combatant, ...) stores the combatant, the accept and cancel flags, the callback and the
 * custom tick, and then Show() creates or reuses the box, fills it through entryInfo for the
 * current page and opens it. The box calls Tick, UnfocusedTick and NotControlableTick, and all
 * three run CheckTick, which handles page keys, the custom tick, accept and then cancel. Every
 * close ends in BoxClosed, which clears the combatant and the box and then reports true to the
 * callback unless the dialogue was canceled.
 */
using System;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class BestiaryControl : BaseData, IUIBoxControl
	{
		[EditorHelp("Portrait Type", "Select the portrait type that will be used.", "")]
		[EditorCondition("showPortrait", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<PortraitTypeAsset> portraitType;

		/// <summary>
		/// Null while no dialogue is open; each box callback compares its origin with this field,
		/// so events from other boxes are ignored.
		/// </summary>
		protected IUIBox		box;
		protected Combatant	combatant;
		protected NotifyBool	callback;
		protected NotifyCheck	customTick;

		[EditorHelp("UI Box", "The UI box used to display the dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		[EditorHelp("UI Hides Box", "Hide the UI box while the cursor is over a UI box.", "")]
		public bool uiHidesBox = false;
		[EditorHelp("Show OK Button", "Show the 'Ok' button of the UI box.\nWhen using 'Accept Next Page', this will toggle to the next combatant page.", "")]
		public bool showOkButton = false;
		[EditorHelp("Show Cancel Button", "Show the 'Cancel' button of the UI box.\nThis will close the dialogue.", "")]
		public bool showCancelButton = false;

		[EditorSeparator]
		[EditorHelp("At Combatant Position", "Display the dialogue at the position of the combatant's game object (when available).", "")]
		public bool atCombatantObject = false;
		[EditorHelp("Child Object", "Use a child object of of the combatant's game object to position the dialogue.", "")]
		[EditorCondition("atCombatantObject", true)]
		public ChildObjectSettings childObject = new ChildObjectSettings();
		[EditorHelp("Offset", "Offset added to the game object's position.", "")]
		[EditorEndCondition]
		public Vector2 positionOffset = Vector2.zero;

		[EditorSeparator]
		[EditorHelp("Show Portrait", "Display a portrait of the combatant (if available).", "")]
		public bool showPortrait = false;
		public BaseCombatantInformationDisplay	entryInfo = new BaseCombatantInformationDisplay();


		protected int	inputID = 0;
		/// <summary>
		/// Zero-based index into entryInfo.page; ChangeEntryPage wraps it around at both ends.
		/// </summary>
		protected int	current = 0;
		protected bool	isAcceptDialogue = false;
		protected bool	canCancel = true;
		/// <summary>
		/// Decides the callback result: Close and Canceled set it, Accepted clears it, and
		/// BoxClosed passes its negation.
		/// </summary>
		protected bool	canceled = false;


		public override void SetData(DataObject data)
		{
			base.SetData(data);

			this.childObject.Upgrade(data, "childName");
		}
		public virtual int InputID
		{
			get { return this.inputID; }
		}
		public virtual Combatant Combatant
		{
			get { return this.combatant; }
		}
		#region IUIBoxControl
		public virtual bool IsOpen
		{
			get { return this.box != null && !this.box.IsClosingOrClosed; }
		}
		public virtual bool Tick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		protected virtual bool CheckTick(IUIBox origin)
		{
			if (this.box == origin)
			{
				// This only attaches the box while it has no game object yet, for example when the
				// combatant's object appeared after Show.
				if (this.atCombatantObject && this.combatant.GameObject != null && this.box.AtGameObject == null)
				{
					this.box.ScreenOffset = this.positionOffset;
					this.box.AtGameObject = this.childObject.GetChild(this.combatant.GameObject);
				}
				if (this.uiHidesBox)
				{
					this.box.IsHidden = Maki.UI.IsCursorOver;
				}
				// The page keys are checked first; if they consume the input, nothing else runs in
				// this tick.
				if (this.entryInfo.pageKeys.UsePageKeys(this.InputID, origin, this.entryInfo.page.Length, this.ChangeEntryPage))
				{
					return true;
				}
				if (this.customTick != null && this.customTick())
				{
					return true;
				}
				// Accept only closes when acceptNext is off or the last page is shown. For
				// example, with 3 pages, acceptNext on and current 1, this falls through to
				// AcceptNext, which pages forward instead.
				if (this.isAcceptDialogue && InputKey.GetButton(origin.BoxSettings.Controls.acceptKey.StoredAsset, this.InputID) && 
					(!this.entryInfo.pageKeys.acceptNext || this.current == this.entryInfo.page.Length - 1))
				{
					if (Maki.Control.CheckAcceptAllowed())
					{
						origin.BoxSettings.Audio.PlayAccept();
						this.Accepted(origin);
						return true;
					}
				}
				else if (this.entryInfo.pageKeys.AcceptNext(this.InputID, origin, this.entryInfo.page.Length, this.ChangeEntryPage))
				{
					return true;
				}
				// The cancel key returns true even when canceling isn't allowed, so the press is
				// consumed either way.
				if (InputKey.GetButton(origin.BoxSettings.Controls.cancelKey.StoredAsset, this.InputID))
				{
					if (this.canCancel)
					{
						Maki.InputKeys.ResetInputAxes(true);
						this.Canceled(origin);
					}
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// For example, with 3 pages, current 2 and change +1 gives 3, which wraps to 0, and -1
		/// from 0 wraps to 2. Show() then refills the existing box.
		/// </summary>
		protected virtual void ChangeEntryPage(int change)
		{
			this.current += change;
			if (this.current < 0)
			{
				this.current = this.entryInfo.page.Length - 1;
			}
			else if (this.current >= this.entryInfo.page.Length)
			{
				this.current = 0;
			}
			this.Show();
		}
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		public virtual void Close()
		{
			if (this.box != null && !this.box.IsClosingOrClosed)
			{
				// Closing from outside counts as a cancel, so the callback receives false.
				this.canceled = true;
				this.box.Close();
			}
		}
		public virtual void BoxClosed(IUIBox origin)
		{
			if (this.box == origin)
			{
				// Both fields are cleared before the callback runs, so a callback that calls Show
				// again gets a newly created box.
				this.combatant = null;
				this.box = null;
				if (this.callback != null)
				{
					this.callback(!this.canceled);
				}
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
			// OK stays usable either to accept or to flip pages when there is more than one page.
			return this.isAcceptDialogue || this.entryInfo.page.Length > 1;
		}
		public virtual void Accepted(IUIBox origin)
		{
			if (this.box == origin && this.isAcceptDialogue && 
				(!this.entryInfo.pageKeys.acceptNext || this.current == this.entryInfo.page.Length - 1))
			{
				this.canceled = false;
				this.box.Close();
			}
		}
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.showCancelButton;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return this.canCancel;
		}
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin && this.canCancel && this.box.IsActive())
			{
				this.canceled = true;
				origin.BoxSettings.Audio.PlayCancel();
				this.box.Close();
			}
		}
		#endregion
		/// <summary>
		/// A null combatant opens nothing and reports false to the callback at once.
		/// </summary>
		public virtual void Show(Combatant combatant, bool isAcceptDialogue, bool canCancel, NotifyBool callback, NotifyCheck customTick, int inputID)
		{
			this.combatant = combatant;
			this.isAcceptDialogue = isAcceptDialogue;
			this.canCancel = canCancel;
			this.callback = callback;
			this.customTick = customTick;
			this.inputID = inputID;
			this.canceled = false;
			if (this.combatant != null)
			{
				this.current = 0;
				this.Show();
			}
			else if (this.callback != null)
			{
				this.callback(false);
			}
		}
		public virtual void Show()
		{
			// A new box is created when none exists or the old one is closing; otherwise the open
			// box is reused and refocused for accept dialogues.
			if (this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				this.box.Control = this;
				this.box.IsControlable = this.isAcceptDialogue;
			}
			else
			{
				this.box.IsControlable = this.isAcceptDialogue;
				if (this.isAcceptDialogue)
				{
					this.box.RequestFocus();
				}
			}
			if (this.box != null)
			{
				// No UIPortrait is passed when portraits are off or the combatant has none.
				var portrait = this.showPortrait ? this.combatant.GetPortrait(this.portraitType) : null;
				this.entryInfo.SetContent(this.box, this.combatant, portrait != null ? new UIPortrait(portrait) : null, this.current);

				// Unlike CheckTick, this repositions the box on every Show, even when it is
				// already attached.
				if (this.atCombatantObject && this.combatant.GameObject != null)
				{
					this.box.ScreenOffset = this.positionOffset;
					this.box.AtGameObject = this.childObject.GetChild(this.combatant.GameObject);
				}
				this.box.Open();
			}
		}

	}
}
