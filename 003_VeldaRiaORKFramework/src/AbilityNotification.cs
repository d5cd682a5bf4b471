using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability notification.
	/// </summary>
	public class AbilityNotification : BaseNotification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AbilityNotification"/> class.
		/// </summary>
		public AbilityNotification()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AbilityNotification"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public AbilityNotification(string message)
		{
			this.message = new VeldaRia.Makinom.UI.Content(message);
		}

		/// <summary>
		/// Update the specified text with an ability and combatant.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="ability">The used ability.</param>
		/// <param name="content">The content.</param>
		protected virtual void UpdateContent(Combatant user, AbilityShortcut ability, UIContent content)
		{
			content.ReplaceContent(ability);

			content.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>",
				"<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>",
				"<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			// <level> here is the ability's level, not the user's level.
			content.Replace("<level>", ability.LevelFormatted);
		}

		/// <summary>
		/// Shows the notification.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="ability">The used ability.</param>
		public void Show(Combatant user, AbilityShortcut ability)
		{
            // Only player-controlled users trigger ability notifications, including their audio.
            if (!Maki.UI.NotificationsBlocked && user != null && user.IsPlayerControlled() && ability != null)
            {
                this.PlayAudio();

                if (this.show)
                {
                    UIContent content = this.message.GetContent();
                    this.UpdateContent(user, ability, content);

                    UIContent title = null;
                    if (this.useTitle)
                    {
                        title = this.title.GetContent();
                        this.UpdateContent(user, ability, title);
                    }

					// The ability's icon is used as the content icon.
					this.UseContentIcon(ability, content, title);

					// Uses the ability queue mode from the notification settings, under the
					// ability key.
					ORK.NotificationSettings.abilityQueueMode.AddNotification(NotificationKeys.Ability,
                        this.CreateBox(content, title, this.showPortrait ? ability.GetPortrait(this.portraitType) :
						null, null, Vector2.zero));
                }
			}
		}
	}
}
