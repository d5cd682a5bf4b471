using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The UI box settings of a notification.
	/// </summary>
	public class NotificationBoxSettings : BaseData
	{
		/// <summary>
		/// The UI box used to display the notification.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the notification.", "")]
		public UIBoxSelection uiBox = new UIBoxSelection();

		/// <summary>
		/// The UI layout used to place the notification.
		/// </summary>
		[EditorHelp("UI Layout", "Select the UI layout used to place the notification.", "")]
		public UILayoutSelection layout = new UILayoutSelection();

		/// <summary>
		/// The notification can be accepted (closed by the accept key).
		/// </summary>
		[EditorHelp("Can Accept", "The notification can be accepted and closed by the player.\n" +
			"If disabled, the notification closes after the visible time.", "")]
		[EditorSeparator]
		public bool canAccept = true;

		/// <summary>
		/// The notification can be canceled (closed by the cancel key).
		/// </summary>
		[EditorHelp("Can Cancel", "The notification can be canceled and closed by the player.", "")]
		public bool canCancel = true;

		/// <summary>
		/// Close the notification automatically after the visible time.
		/// </summary>
		[EditorHelp("Auto Close", "Close the notification automatically after the visible time.", "")]
		public bool autoClose = true;

		/// <summary>
		/// The time in seconds the notification is visible.
		/// </summary>
		[EditorHelp("Visible Time (s)", "The time in seconds the notification is visible before it closes.", "")]
		[EditorLimit(0.0f, false)]
		public float visibleTime = 3;

		/// <summary>
		/// The layout looked up from the layout selection.
		/// </summary>
		protected UIBaseLayout usedLayout;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public NotificationBoxSettings()
		{
		}

		/// <summary>
		/// Clears the looked up layout when new data is set.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.usedLayout = null;
		}

		/// <summary>
		/// Gets the UI layout of the notification (looked up once and then reused).
		/// </summary>
		/// <returns>The layout, or <c>null</c> if none is available.</returns>
		public virtual UIBaseLayout GetLayout()
		{
			if (this.usedLayout == null)
			{
				this.usedLayout = this.layout.GetScreen();
			}
			return this.usedLayout;
		}
	}

	/// <summary>
	/// The sound played by a notification.
	/// </summary>
	public class NotificationAudioSettings : BaseData
	{
		/// <summary>
		/// The sound channel.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will be used to play the sound.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;

		/// <summary>
		/// The audio clip.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

		/// <summary>
		/// The volume of the sound.
		/// </summary>
		[EditorHelp("Volume", "The volume used to play the audio clip (between 0 and 1).", "")]
		[EditorLimit(0.0f, 1.0f)]
		public float volume = 1;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public NotificationAudioSettings()
		{
		}

		/// <summary>
		/// Plays the sound.
		/// </summary>
		public virtual void PlayAudio()
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.clip, this.volume);
		}
	}

	/// <summary>
	/// The notifications of abilities, used by ability types to override the default ability notifications.
	/// </summary>
	public class AbilityNotificationSettings : BaseData
	{
		/// <summary>
		/// Displayed when a combatant learns an ability.
		/// </summary>
		[EditorFoldout("Ability Learned", "This notification will be displayed when a combatant learns an ability.", "")]
		[EditorEndFoldout]
		public AbilityNotification abilityLearned = new AbilityNotification("<username> learned <name>");

		/// <summary>
		/// Displayed when a combatant forgets an ability.
		/// </summary>
		[EditorFoldout("Ability Forgotten", "This notification will be displayed when a combatant forgets an ability.", "")]
		[EditorEndFoldout]
		public AbilityNotification abilityForgotten = new AbilityNotification("<username> forgot <name>");

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public AbilityNotificationSettings()
		{
		}
	}

	/// <summary>
	/// The notifications of crafting (crafted, failed, learned and forgotten recipes).
	/// </summary>
	public class CraftingNotificationSettings : BaseData
	{
		/// <summary>
		/// Displayed when a recipe was crafted.
		/// </summary>
		[EditorFoldout("Recipe Finished", "This notification will be displayed when a crafting recipe was crafted.", "")]
		[EditorEndFoldout]
		public CraftingNotification recipeFinished = new CraftingNotification("<name> crafted");

		/// <summary>
		/// A critical crafting shows its own notification instead of the recipe finished notification.
		/// </summary>
		[EditorHelp("Use Critical", "A critical crafting displays the 'Recipe Critical Finished' notification " +
			"instead of the 'Recipe Finished' notification.", "")]
		public bool useCritical = false;

		/// <summary>
		/// Displayed when a recipe was crafted with a critical result.
		/// </summary>
		[EditorFoldout("Recipe Critical Finished", "This notification will be displayed when a crafting recipe was crafted with a critical result.", "")]
		[EditorEndFoldout]
		[EditorCondition("useCritical", true)]
		[EditorEndCondition]
		public CraftingNotification recipeCriticalFinished = new CraftingNotification("<name> crafted (critical)");

		/// <summary>
		/// Displayed when crafting a recipe failed.
		/// </summary>
		[EditorFoldout("Recipe Failed", "This notification will be displayed when crafting a recipe failed.", "")]
		[EditorEndFoldout]
		public CraftingNotification recipeFailed = new CraftingNotification("Crafting <name> failed");

		/// <summary>
		/// Displayed when a recipe was learned.
		/// </summary>
		[EditorFoldout("Recipe Learned", "This notification will be displayed when a crafting recipe was learned.", "")]
		[EditorEndFoldout]
		public CraftingNotification recipeLearned = new CraftingNotification("<name> learned");

		/// <summary>
		/// Displayed when a recipe was forgotten.
		/// </summary>
		[EditorFoldout("Recipe Forgotten", "This notification will be displayed when a crafting recipe was forgotten.", "")]
		[EditorEndFoldout]
		public CraftingNotification recipeForgotten = new CraftingNotification("<name> forgotten");

		/// <summary>
		/// Displayed when a crafting list didn't match any recipe.
		/// </summary>
		[EditorFoldout("Crafting List Failed", "This notification will be displayed when a crafting list doesn't match a recipe.", "")]
		[EditorEndFoldout]
		public CraftingNotification craftingListFailed = new CraftingNotification("Crafting failed");

		/// <summary>
		/// Show a notification for each crafted item.
		/// </summary>
		[EditorHelp("Show Crafted Items", "Show a notification for each crafted item.", "")]
		[EditorSeparator]
		public bool showCrafted = false;

		/// <summary>
		/// Displayed for each crafted item.
		/// </summary>
		[EditorFoldout("Crafted Item", "This notification will be displayed for each crafted item.", "")]
		[EditorEndFoldout]
		[EditorCondition("showCrafted", true)]
		[EditorEndCondition]
		public InventoryNotification craftedItem = new InventoryNotification("<name> (<quantity>) crafted");

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CraftingNotificationSettings()
		{
		}

		/// <summary>
		/// Shows the crafted item notifications.
		/// </summary>
		/// <param name="combatant">The combatant that crafted the items.</param>
		/// <param name="items">The crafted items.</param>
		public virtual void ShowCraftedNotification(Combatant combatant, List<IShortcut> items)
		{
			if (this.showCrafted && items != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i] != null)
					{
						this.craftedItem.Show(combatant, items[i], items[i].Quantity);
					}
				}
			}
		}
	}

	/// <summary>
	/// A notification displayed for a log.
	/// </summary>
	public class LogNotification : BaseNotification
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LogNotification()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="message">The notification's message.</param>
		public LogNotification(string message)
		{
			this.message = new Content(message);
		}

		/// <summary>
		/// Shows the notification for a log.
		/// </summary>
		/// <param name="log">The log.</param>
		public virtual void Show(Log log)
		{
			if (!Maki.UI.NotificationsBlocked && log != null)
			{
				this.PlayAudio();
				if (this.show)
				{
					UIContent content = this.message.GetContent();
					content.ReplaceContent(log);
					UIContent title = null;
					if (this.useTitle)
					{
						title = this.title.GetContent();
						title.ReplaceContent(log);
					}
					this.UseContentIcon(log, content, title);

					ORK.LogSettings.notifications.queue.AddNotification(NotificationKeys.Log,
						this.CreateBox(content, title,
							this.showPortrait ? log.GetPortrait(this.portraitType) : null,
							null, Vector2.zero));
				}
			}
		}
	}

	/// <summary>
	/// The notifications of logs.
	/// </summary>
	public class LogNotificationSettings : BaseData
	{
		/// <summary>
		/// The queue of the log notifications.
		/// </summary>
		public NotificationQueueSettings queue = new NotificationQueueSettings();

		/// <summary>
		/// Displayed when a log was added.
		/// </summary>
		[EditorFoldout("Log Added", "This notification will be displayed when a new log was added.", "")]
		[EditorEndFoldout]
		public LogNotification logAdded = new LogNotification("<name> added");

		/// <summary>
		/// Displayed when a known log was updated (new texts learned).
		/// </summary>
		[EditorFoldout("Log Updated", "This notification will be displayed when a known log was updated.", "")]
		[EditorEndFoldout]
		public LogNotification logUpdated = new LogNotification("<name> updated");

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LogNotificationSettings()
		{
		}
	}
}
