/*
 * Turns an inventory change into a queued notification: Show fills the message and the optional
 * title with item, user and quantity text. It takes the icon and portrait from the item and adds
 * the box to the inventory notification queue. Nothing happens when notifications are blocked or
 * the item is null.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory notification.
	/// </summary>
	[Serializable]
    public class InventoryNotification : BaseNotification
    {
        public InventoryNotification()	{ }

		public InventoryNotification(string message)
		{
			this.message = new Content(message);
		}

        protected virtual void UpdateContent(Combatant user, IShortcut item, int quantity, UIContent content)
		{
			content.ReplaceContent(item);
			content.ReplaceContent(user,
				"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			content.Replace("<quantity>", item.FormatQuantity(quantity));
		}

        /// <summary>
        /// Shows a notification.
        /// </summary>
        public void Show(Combatant user, IShortcut item, int quantity)
		{
			if(Maki.UI.NotificationsBlocked == true ||
			   item == null)
			{
				return;
			}
			PlayAudio();
			if(show == true)
			{
				UIContent content = message.GetContent();
				UpdateContent(user, item, quantity, content);
				UIContent title = null;
				if(useTitle == true)
				{
					title = this.title.GetContent();
					UpdateContent(user, item, quantity, title);
				}
				UseContentIcon(item, content, title);
				// With showPortrait on, the item is cast to IPortraitContent, so it must implement
				// that interface or the cast throws InvalidCastException.
				ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory, CreateBox(
                    content, title, this.showPortrait == true ? ((IPortraitContent)item).GetPortrait(this.portraitType) : null, null, Vector2.zero));
			}
        }
    }
}
