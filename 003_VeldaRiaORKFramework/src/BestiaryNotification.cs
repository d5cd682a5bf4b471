using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notification for bestiary entries.
	/// </summary>
	public class BestiaryNotification : BaseNotification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BestiaryNotification"/> class.
		/// </summary>
		public BestiaryNotification()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BestiaryNotification"/> class.
		/// </summary>
		/// <param name="message">Message.</param>
		public BestiaryNotification(string message) : base()
		{
			// Replaces the default "<name>" message with the given text.
			this.message = new Content(message);
		}

		/// <summary>
		/// Updates the content.
		/// Content can be either the message or title text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="content">Text to update.</param>
		protected virtual void UpdateContent(Combatant combatant, UIContent content)
		{
			// Update Combatant
			content.ReplaceContent(combatant);

			// Update Class
			content.ReplaceContent(combatant.Class.Current, "<classname>", "<classshortname>",
				"<classdescription>", "<classicon>",
				"<classcustomcontent=", "", "", "", "", "");

			// Level
			content.Replace("<level>", combatant.Status.LevelFormatted);

			// Class Level
			content.Replace("<classlevel>", combatant.Class.LevelFormatted);

			// Replace faction
			combatant.Faction.ReplaceFactionTexts(content);
		}

		/// <summary>
		/// Show the notification.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Show(Combatant combatant)
		{
			// Check block
			if (Maki.UI.NotificationsBlocked
				|| combatant == null)
			{
				// While notifications are blocked, nothing happens at all, not even the sound. A
				// null combatant is also ignored.
				return;
			}

			// Sound
			this.PlayAudio();

			// Check show
			if (this.show && combatant != null)
			{
				// Message
				var message = this.message.GetContent();

				// Update message
				this.UpdateContent(combatant, message);

				// Title
				UIContent title = null;

				// Get title
				if (this.useTitle)
				{
					// Get and update title
					title = this.title.GetContent();
					// The title goes through the same replacements as the message, so it can use
					// the same placeholders.
					this.UpdateContent(combatant, title);
				}

				// Use content icons
				this.UseContentIcon(combatant, message, title);

				// Create and queue box
				ORK.Game.Bestiary.Settings.notifications.queueNotifications.AddNotification(
					NotificationKeys.Bestiary,
					this.CreateBox(message, title, (this.showPortrait
						? combatant.UI.GetPortrait(this.portraitType) : null),
						null, UnityEngine.Vector2.zero));
			}
		}
	};
}
