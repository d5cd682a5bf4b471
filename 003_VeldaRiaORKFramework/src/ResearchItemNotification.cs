/*
 * Builds and queues the notification for a research item. Show does nothing when notifications are
 * blocked or the item is null; otherwise it plays the configured audio. If showing is enabled, it
 * fills the message and the optional title by replacing placeholders for the item, its research
 * tree, the user and the progress counts. It then adds a box with the content icon and an optional
 * item portrait to the inventory notification queue.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    public class ResearchItemNotification : BaseNotification
    {
        public ResearchItemNotification()
            : base()
        {
        }

        public ResearchItemNotification(string message)
            : base()
        {
            this.message = new Content(message);
        }

        /// <summary>
        /// Updates the content of the notification by defining the new message.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="item">Item.</param>
        /// <param name="content">Content.</param>
        protected virtual void UpdateContent(Combatant user, ResearchItem item, UIContent content)
        {
            content.ReplaceContent(item);
            // Tree and user tags use their own prefixes, which keeps them apart from the item's
            // tags replaced by the call above.
            content.ReplaceContent(item.ResearchTree,
                "<treename>", "<treeshortname>", "<treedescription>", "<treeicon>", "<treecustomcontent=",
                "<treetypename>", "<treetypeshortname>", "<treetypedescription>", "<treetypeicon>", "<treetypecustomcontent=");
            content.ReplaceContent(user,
                "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
                "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
            item.ReplaceProgressCounts(content);
        }


        /// <summary>
        /// Shows the research item notification.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="item">Item.</param>
        public void Show(Combatant user, ResearchItem item)
        {
            if (Maki.UI.NotificationsBlocked == false && item != null)
            {
                // Audio plays before the show check, so it is heard even when the visual
                // notification is disabled.
                PlayAudio();
                if (this.show == true)
                {
                    UIContent title = null, message = this.message.GetContent();
                    this.UpdateContent(user, item, message);
                    if (this.useTitle == true)
                    {
                        title = this.title.GetContent();
                        // The title is a separate content object, so it needs its own placeholder
                        // pass.
                        this.UpdateContent(user, item, title);
                    }
                    this.UseContentIcon(item, message, title);
                    ORK.InventorySettings.notifications.queue.AddNotification(
                        NotificationKeys.Inventory,
                        this.CreateBox(message, title,
                            this.showPortrait ? item.Setting.GetPortrait(this.portraitType) : null,
                            null, Vector2.zero));
                }
            }
        }
    }
}
