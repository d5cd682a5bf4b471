using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid Examine bestiary control.
	/// </summary>
	public class GridExamineBestiaryControl : BestiaryControl
	{
		[EditorHelp("Show For Player", "Show this info for player controlled combatants.", "")]
		///<summary>True to show the info when examining a player controlled combatant.</summary>
		public bool			showForPlayer = true;

		[EditorHelp("Show For Allies", "Show this info for allies of the player.", "")]
		///<summary>True to show the info when examining allies.</summary>
		public bool			showForAllies = true;

		[EditorHelp("Show For Enemies", "Show this info for enemies of the player.", "")]
		///<summary>True to show the info when examining enemies.</summary>
		public bool			showForEnemies = true;

		[EditorHelp("Auto Show Info", "Automatically display the combatant information dialogue when a cell with a combatant is selected.\nIf disabled, the cell must be accepted to show the combatant information dialogue.", "")]
		[EditorSeparator]
		///<summary>True to automatically show the combatant information dialogue when selecting a cell with a combatant.</summary>
		public bool			autoShow = false;

		/// <summary>
		/// Shown in the editor only while auto show is off. KeepOpen also ignores it when auto show
		/// is on.
		/// </summary>
		[EditorHelp("Keep Open", "The combatant information dialogue will remain open for the last displayed combatant when selecting a cell without a combatant (or a combatant that can't be displayed).")]
		[EditorCondition("autoShow", false)]
		///<summary>True to keep the combatant information dialogue open if no combatant shall be displayed.</summary>
		public bool			keepOpen = false;

		[EditorHelp("Keep Same", "Keep the same combatant displayed when selecting a new cell with a combatant.\nIf disabled, selecting a cell with a different combatant will upate the displayed cobmatant.")]
		///<summary>True to keep the same combatant displayed if a new cell (combatant) is selected.</summary>
		public bool			keepSame = false;

		[EditorHelp("Use Call Key", "Use a defined input key to open the combatant information dialogue for the currently selected cell.\nIf disabled, accepting the cell will open the combatant information dialogue.", "")]
		///<summary>True to use a special call key to show the combatant information dialogue.</summary>
		public bool			useCallKey = false;

		[EditorFoldout("Call Key", "Select the input key that'll be used to open the combatant information dialogue.", "")]
		[EditorEndFoldout]
		[EditorCondition("useCallKey", true)]
		///<summary>The input key used to open the combatant information dialogue.</summary>
		public AudioInputSelection		callKey = new AudioInputSelection();

		[EditorHelp("Cursor Over", "Only allow using the call key when the cursor is over a combatant.\nThis will select the combatant's cell if it's not yet the selected cell.\nE.g. combine this with a right mouse button input to open the combatant's info by right-clicking on the combatant.", "")]
		///<summary>True to only allow the call key when the cursor is over a combatant.</summary>
		public bool			callCursorOver = false;

		[EditorHelp("2nd Call Closes", "Calling/opening this combatant information dialogue when it's already open will close it.", "")]
		///<summary>True to close the combatant information dialogue on 2nd call.</summary>
		public bool			closeOn2nd = false;

		[EditorHelp("Same Combatant", "Only close the combatant information dialogue when called on the same combatant.", "")]
		[EditorIndent]
		[EditorCondition("closeOn2nd", true)]
		[EditorEndCondition(2)]
		///<summary>Check if the combatant call is the same to close.</summary>
		public bool			closeOn2ndSameCombatant = true;

		[EditorHelp("Block Player Control", "The control of the player will be blocked while the combatant information dialogue is being displayed.", "")]
		[EditorSeparator]
		///<summary>True to block player control while the combatant information dialogue is being displayed.</summary>
		public bool			blockPlayerControl = false;

		[EditorHelp("Block Camera Control", "The control of the camera will be blocked while the combatant information dialogue is being displayed.", "")]
		[EditorEndCondition]
		///<summary>True to block camera control while the combatant information dialogue is being displayed.</summary>
		public bool			blockCameraControl = false;

		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.", "")]
		[EditorSeparator]
		[EditorLimit(0, false)]
		///<summary>The sound channel to use for playing audio.</summary>
		public int			channel = 0;

		[EditorHelp("Open Audio", "Played when the combatant info box is opened.", "")]
		[EditorSeparator]
		///<summary>The audio played when the combatant info box is opened.</summary>
		public AssetSource<AudioClip>		openAudio = new AssetSource<AudioClip>();

		[EditorHelp("Open Volume", "The volume (0-1) used to play the open clip.", "")]
		[EditorLimit(0f, 1f)]
		///<summary>The volume of the audio played when the combatant info box is opened.</summary>
		public float 			openVolume = 1f;

		[EditorHelp("Close Audio", "Played when the combatant info box is closed.", "")]
		[EditorSeparator]
		///<summary>The audio played when the combatant info box is closed.</summary>
		public AssetSource<AudioClip>		closeAudio = new AssetSource<AudioClip>();

		[EditorHelp("Close Volume", "The volume (0-1) used to play the close clip.", "")]
		[EditorLimit(0f, 1f)]
		///<summary>The volume of the audio played when the combatant info box is closed.</summary>
		public float 			closeVolume = 1f;

		[EditorHelp("Use User", "Use the combatant that uses grid examination (or the player if no user available).", "")]
		[EditorSeparator]
		///<summary>True to only display info when examining the user and not the target.</summary>
		public bool			useUser = false;

		[EditorHelp("Hide For User", "Hide this info box when examining the user.", "")]
		///<summary>True to hide this info box if the it is displayed for the user.</summary>
		public bool			hideForUser = false;


		/// <summary>
		/// Gets if the combatant information dialogue is kept open.
		/// </summary>
		public virtual bool KeepOpen
		{
			get
			{
				// Auto show overrides keep open, whatever keepOpen holds.
				return (!this.autoShow && this.keepOpen);
			}
		}

		
		/// <summary>Override the check to close the box.</summary>
		protected override bool CheckTick(IUIBox origin)
		{
			// Closes the box as soon as the shown combatant is the one currently selecting, if
			// hiding for the user is on. canceled is set before Close runs.
			if (this.hideForUser && ORK.Battle.SelectingCombatant == this.combatant)
			{
				this.canceled = true;
				this.Close();
			}
			return (base.CheckTick(origin));
		}
		
		/// <summary>
		/// Shows the combatant info box.
		/// </summary>
		public override void Show(Combatant combatant, bool isAcceptDialogue, bool canCancel, NotifyBool callback, NotifyCheck customTick, int inputID)
		{
			// add block
			if (!this.IsOpen)
			{
				// The block is added only when the box opens from closed, so showing it again
				// while open does not stack blocks. Close and BoxClosed each remove one.
				this.UseControlBlocks(1);
			}

			// audio
			this.PlayOpenAudio();
			
			base.Show(combatant, isAcceptDialogue, canCancel, callback, customTick, inputID);
		}
		
		/// <summary>
		/// Closes the combatant info box.
		/// </summary>
		public override void Close()
		{
			// remove block
			if (IsOpen)
			{
				this.UseControlBlocks(-1);
				
				// audio
				this.PlayCloseAudio();

				base.Close();
			}
		}
		/// <summary>
		/// Notifies that a box has been closed.
		/// </summary>
		public override void BoxClosed(IUIBox origin)
		{
			// Reacts only to this control's own box. For other boxes the base method is not
			// called.
			if (this.box == origin)
			{
				// remove block
				this.UseControlBlocks(-1);

				// audio
				this.PlayCloseAudio();

				base.BoxClosed(origin);
			}
		}

		/// <summary>
		/// Checks if the call key is used to open the info.
		/// </summary>
		public virtual bool CheckCall()
		{
			// The call key never opens the info while auto show is on.
			return (!this.autoShow && this.useCallKey && this.callKey.GetButton(this.InputID));
		}
		/// <summary>
		/// Checks the call.
		/// </summary>
		public virtual bool CheckCloseCall(Combatant combatant)
		{
			// A second call closes the box only when the call key is used and the box is open.
			// With the same-combatant option it closes only for the combatant already shown.
			return (this.useCallKey && this.closeOn2nd && this.IsOpen && (!this.closeOn2ndSameCombatant || this.combatant == combatant));
		}

		/// <summary>
		/// Checks the show.
		/// </summary>
		public virtual bool CheckShow(Combatant user, Combatant combatant)
		{
			// Player control is checked first. Enemies are judged against the active group's
			// leader, and anyone else counts as an ally. combatant must not be null.
			return ((!this.hideForUser || combatant != user) && (combatant.IsPlayerControlled() ? this.showForPlayer : (combatant.IsEnemy(ORK.Game.ActiveGroup.Leader) ? this.showForEnemies : this.showForAllies)));
		}
		
		/// <summary>
		/// Plays the open audio.
		/// </summary>
		public virtual void PlayOpenAudio()
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.openAudio, this.openVolume);
		}
		/// <summary>
		/// Plays the close audio.
		/// </summary>
		public virtual void PlayCloseAudio()
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.closeAudio, this.closeVolume);
		}
		
		/// <summary>
		/// Uses the control blocks.
		/// </summary>
		public virtual void UseControlBlocks(int change)
		{
			// change is +1 on open and -1 on close. Each block is changed only if its flag is set,
			// so the flags must be the same at open and at close for the counts to balance.
			if (this.blockPlayerControl)
			{
				Maki.Control.SetBlockPlayer(change, true);
			}
			if (this.blockCameraControl)
			{
				Maki.Control.SetBlockCamera(change, true);
			}
		}

		
		/// <summary>Closes the combatant information box.</summary>
		public override void Canceled(IUIBox origin)
		{
			// Cancel applies only while cancelling is allowed and the box is active. Closing goes
			// through the grid examine settings rather than calling Close directly.
			if (this.canCancel && UIBoxSetting.IsActive(this.box))
			{
				this.canceled = true;

				// The cancel sound comes from the settings of the box that was cancelled.
				origin.BoxSettings.Audio.PlayCancel();
				ORK.BattleGridSettings.examine.CloseCombatantInfoBox(false);
			}
		}
	}
}
