/*
 * Turns a notification setup into an on-screen box for a change to an AI behaviour or AI ruleset
 * with a quantity. Both Show overloads follow the same path: check blocking and null, play audio,
 * fill the message and optional title from the shortcut and its formatted quantity, attach an
 * icon, then queue the box.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// AI notification.
	/// </summary>
	public class AINotification : BaseNotification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AINotification"/> class.
		/// </summary>
		public AINotification()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AINotification"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public AINotification(string message)
		{
			this.message = new VeldaRia.Makinom.UI.Content(message);
		}

		/// <summary>
		/// Shows the notification.
		/// </summary>
		/// <param name="behaviour">The behaviour.</param>
		public void Show(AIBehaviour behaviour, int quantity)
		{
            if (!Maki.UI.NotificationsBlocked && behaviour != null)
            {
                // Audio plays before the show check, so a notification with show disabled still
                // plays its sound but creates no box.
                this.PlayAudio();

                if (this.show)
                {
                    UIContent content = this.message.GetContent();
                    content.ReplaceContent(behaviour);
                    // The quantity is formatted by the behaviour itself rather than converted
                    // directly, so its text follows that shortcut's own formatting.
                    content.Replace("<quantity>", behaviour.FormatQuantity(quantity));

                    // Title stays null when useTitle is off, and the icon step and CreateBox then
                    // receive a null title.
                    UIContent title = null;
                    if (this.useTitle)
                    {
                        title = this.title.GetContent();
                        title.ReplaceContent(behaviour);
						title.Replace("<quantity>", behaviour.FormatQuantity(quantity));
                    }

					this.UseContentIcon(behaviour, content, title);

                    // Queued under the inventory key on the inventory settings queue, with no
                    // position object and a zero offset.
                    ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory,
                        this.CreateBox(content, title, this.showPortrait ? behaviour.GetPortrait(this.portraitType) :
						null, null, Vector2.zero));
                }
            }
        }
		/// <summary>
		/// Shows the notification.
		/// </summary>
		/// <param name="ruleset">The ruleset.</param>
		public void Show(AIRuleset ruleset, int quantity)
		{
            // Same sequence as the behaviour overload, with the ruleset supplying placeholders,
            // quantity formatting, icon and portrait.
            if (!Maki.UI.NotificationsBlocked && ruleset != null)
            {
                this.PlayAudio();

                if (this.show)
                {
                    UIContent content = this.message.GetContent();
                    content.ReplaceContent(ruleset);
                    content.Replace("<quantity>", ruleset.FormatQuantity(quantity));

                    UIContent title = null;
                    if (this.useTitle)
                    {
                        title = this.title.GetContent();
                        title.ReplaceContent(ruleset);
						title.Replace("<quantity>", ruleset.FormatQuantity(quantity));
                    }

					this.UseContentIcon(ruleset, content, title);

                    ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory,
                        this.CreateBox(content, title, this.showPortrait ? ruleset.GetPortrait(this.portraitType) :
						null, null, Vector2.zero));
                }
            }
        }
	}
}
