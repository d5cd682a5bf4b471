using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base notification class that can be used for any kind of notification.
	/// </summary>
	public abstract class BaseNotification : BaseData
	{
		/// <summary>
		/// Play sound.
		/// </summary>
		[EditorHelp("Play Sound", "A sound will be played.", "")]
		[EditorSeparator]
		public bool playSound = false;

		/// <summary>
		/// Use own sound.
		/// </summary>
		[EditorHelp("Own Sound", "Override the default sound settings with a custom sound.\n" +
			"The default settings can be found in 'UI > Notifications'.")]
		[EditorCondition("playSound", true)]
		public bool ownSound = false;

		/// <summary>
		/// The UI notification sound data.
		/// </summary>
		[EditorCondition("ownSound", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public NotificationAudioSettings sound;

		/// <summary>
		/// Show notification.
		/// </summary>
		[EditorHelp("Show Notification", "Show a notification message.", "")]
		[EditorSeparator]
		public bool show = false;

		/// <summary>
		/// Use own box.
		/// </summary>
		[EditorHelp("Own UI Box", "Override the default UI box settings with a custom UI box.\n" +
			"The default settings can be found in 'UI > Notifications'.")]
		[EditorCondition("show", true)]
		public bool ownBox = false;

		/// <summary>
		/// The notification UI box.
		/// </summary>
		[EditorCondition("ownBox", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public NotificationBoxSettings box;

		/// <summary>
		/// Block player control.
		/// </summary>
		[EditorHelp("Block Player Control", "The control of the player is blocked while this notification is displayed.", "")]
		[EditorSeparator]
		public bool blockPlayerControl = false;

		/// <summary>
		/// Block camera control.
		/// </summary>
		[EditorHelp("Block Camera Control", "The control of the camera is blocked while this notification is displayed.", "")]
		public bool blockCameraControl = false;

		/// <summary>
		/// Block control maps.
		/// </summary>
		[EditorHelp("Block Control Maps", "The control maps are blocked while this notification is displayed.", "")]
		public bool blockControlMaps = false;

		/// <summary>
		/// Block move AI.
		/// </summary>
		[EditorHelp("Block Move AI", "The move AI is blocked while this notification is displayed.", "")]
		public bool blockMoveAI = false;

		/// <summary>
		/// Show portrait.
		/// </summary>
		[EditorHelp("Show Portrait", "Display a portrait of the notification's content (if available).", "")]
		[EditorSeparator]
		public bool showPortrait = false;

		/// <summary>
		/// The portrait type.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
		[EditorCondition("showPortrait", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<PortraitTypeAsset> portraitType;

		/// <summary>
		/// Show title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Title")]
		public bool useTitle = false;

		/// <summary>
		/// Use content icon.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the displayed content as the title's icon instead of a defined icon.")]
		[EditorIndent]
		[EditorCondition("useTitle", true)]
		public bool titleUseContentIcon = false;

		/// <summary>
		/// The notification's title.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Use content icon.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the displayed content as the message's icon instead of a defined icon.")]
		[EditorFoldout("Message Content", "The content displayed in the notification.", "")]
		public bool useContentIcon = false;

		/// <summary>
		/// The notification's message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the notification.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content message = new Content("<name>");

		/// <summary>
		/// The currently used UI layout.
		/// </summary>
		protected UIBaseLayout usedLayout;

		/// <summary>
		/// Sets the foldout and can be overridden
		/// to reset some settings when setting this object.
		/// </summary>
		public override void SetData(DataObject data)
		{
			// The cached layout belongs to the old data, so it is cleared after loading to avoid
			// reusing a layout from before the reload.
			base.SetData(data);

			// Reset used layout
			this.usedLayout = null;
		}

		/// <summary>
		/// Gets the notification box settings to use.
		/// </summary>
		/// <value>The box settings to use.</value>
		public virtual NotificationBoxSettings Box
		{
			get
			{
				// The box comes from the global notification settings unless this notification
				// defines its own box, so the default changes apply to every notification that
				// does not override it.
				return (this.ownBox ? this.box : ORK.NotificationSettings.defaultBox);
			}
		}

		/// <summary>
		/// Uses the content icon if wanted for title and message.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="message">Message.</param>
		/// <param name="title">Title.</param>
		public virtual void UseContentIcon(IContent content, UIContent message, UIContent title)
		{
			// Each part is only changed when its own flag is set and it is present. The title is
			// null whenever titles are disabled.
			if (this.titleUseContentIcon && title != null)
			{
				title.UseContentIcons(content);
			}
			if (this.useContentIcon && message != null)
			{
				message.UseContentIcons(content);
			}
		}

		/// <summary>
		/// Plays the audio.
		/// </summary>
		public virtual void PlayAudio()
		{
			// Play audio
			if (this.playSound)
			{
				// Use own sound
				if (this.ownSound)
				{
					// The own sound is only used while ownSound is set, so the sound field can be
					// left untouched otherwise.
					this.sound.PlayAudio();
				}
				// Default sound
				else
				{
					// When playSound is on without an own sound, the shared default from the
					// notification settings is played.
					ORK.NotificationSettings.defaultSound.PlayAudio();
				}
			}
		}

		/// <summary>
		/// Creates a box.
		/// </summary>
		/// <returns>The ui box.</returns>
		/// <param name="message">Message.</param>
		/// <param name="title">Title.</param>
		/// <param name="portrait">Portrait.</param>
		/// <param name="atObject">At object.</param>
		/// <param name="posOffset">Position offset.</param>
		public virtual IUIBox CreateBox(UIContent message, UIContent title, IPortrait portrait, UnityEngine.GameObject atObject, UnityEngine.Vector2 posOffset)
		{
			// Each box gets a new control instance, so the block counts and the box reference are
			// tracked per box and not shared between boxes.
			return new NotificationControl().Create(this, message, title, portrait, atObject, posOffset);
		}

		/// <summary>
		/// Uses the blocks.
		/// </summary>
		/// <param name="change">Change.</param>
		public virtual void UseBlocks(int change)
		{
			// Player control
			if (this.blockPlayerControl)
			{
				// The change is +1 when the box opens and -1 when it closes. Every call must be
				// paired with the opposite change, or the block stays counted.
				Maki.Control.SetBlockPlayer(change, true);
			}
			// Camera control
			if (this.blockCameraControl)
			{
				Maki.Control.SetBlockCamera(change, true);
			}
			// Control maps
			if (this.blockControlMaps)
			{
				// The flags are read again when the box closes. Changing them while a box is open
				// can leave the counters unbalanced.
				ORK.Control.SetBlockControlMaps(change);
			}
			// Move AI
			if (this.blockMoveAI)
			{
				ORK.Control.SetBlockMoveAI(change);
			}
		}
	}
}
