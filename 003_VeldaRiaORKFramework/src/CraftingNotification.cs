/*
 * Turns a crafting event into a queued notification: Show fills the message and the optional title
 * with recipe, user and quantity text, while ShowCraftingListFailed fills them with user text
 * only. Both methods stop when notifications are blocked. Both play the audio before checking
 * whether a box is shown, and both hand the built box to the inventory notification queue.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting notification.
	/// </summary>
	[Serializable]
    public class CraftingNotification : BaseNotification
    {
        public CraftingNotification()	{ }

		public CraftingNotification(string message)
		{
			this.message = new Content(message);
		}

        /// <summary>
        /// Recipe placeholders are replaced first, then the user-prefixed ones, then
        /// &lt;quantity&gt; as formatted by the recipe; for quantity 3, &lt;quantity&gt; becomes
        /// whatever recipe.FormatQuantity(3) returns.
        /// </summary>
        protected virtual void UpdateContent(Combatant user, CraftingRecipe recipe, int quantity, UIContent content)
		{
			content.ReplaceContent(recipe);
			content.ReplaceContent(user,
				"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			content.Replace("<quantity>", recipe.FormatQuantity(quantity));
		}

        /// <summary>
        /// Shows a notification.
        /// </summary>
        public void Show(Combatant user, CraftingRecipe recipe, int quantity)
		{
			if(Maki.UI.NotificationsBlocked == true ||
			   recipe == null)
			{
				return;
			}
			// Audio plays even when show is false, so a notification can be sound-only.
			PlayAudio();
			if(show == true)
			{
				UIContent content = message.GetContent();
				UpdateContent(user, recipe, quantity, content);
				UIContent title = null;
				// The title goes through the same UpdateContent call as the message, so both
				// accept the same placeholders; with useTitle off, title stays null.
				if(useTitle == true)
				{
					title = this.title.GetContent();
					UpdateContent(user, recipe, quantity, title);
				}
				UseContentIcon(recipe, content, title);
				ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory, CreateBox(
                    content, title, this.showPortrait == true ? recipe.GetPortrait(this.portraitType) : null, null, Vector2.zero));
			}
        }

		/// <summary>
		/// Shows the crafting list failed notification.
		/// </summary>
		public void ShowCraftingListFailed(Combatant user)
		{
				if (Maki.UI.NotificationsBlocked == true)
				{
						return;
				}
				PlayAudio();
				if (show == true)
				{
						UIContent content = message.GetContent();
						content.ReplaceContent(user,
								"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
								"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
						UIContent title = null;
						if (useTitle == true)
						{
								title = this.title.GetContent();
								title.ReplaceContent(user,
										"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
										"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
						}
						// Unlike Show, the icon and portrait here come from the user, since no
						// recipe is passed.
						UseContentIcon(user, content, title);
						ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory, CreateBox(
								content, title, this.showPortrait == true ? user.GetPortrait(this.portraitType) : null, null, Vector2.zero));
				}
		}
    }
}
