/*
 * Builds and queues the notification for a research tree. Show returns without effect when
 * notifications are blocked or the tree is null; otherwise it plays audio. If showing is enabled,
 * it replaces the tree's own placeholders and the user-prefixed ones in the message and optional
 * title. It then adds a box with the icon and an optional tree portrait to the inventory
 * notification queue.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    public class ResearchTreeNotification : BaseNotification
    {
        public ResearchTreeNotification()
            : base()
        {
        }

        public ResearchTreeNotification(string message)
            : base()
        {
            this.message = new Content(message);
        }

        /// <summary>
        /// Updates the content of the notification by defining the new message.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="tree">Research tree.</param>
        /// <param name="content">Content.</param>
        protected virtual void UpdateContent(Combatant user, ResearchTree tree, UIContent content)
        {
            content.ReplaceContent(tree);
            content.ReplaceContent(user,
                "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
                "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
        }


        /// <summary>
        /// Shows the research tree notification.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="tree">Research tree.</param>
        public void Show(Combatant user, ResearchTree tree)
        {
            if (Maki.UI.NotificationsBlocked == false && tree != null)
            {
                // Audio plays even when show is false, because only the box creation below depends
                // on that flag.
                PlayAudio();
                if (this.show == true)
                {
                    // The title stays null unless useTitle is set, and UseContentIcon and
                    // CreateBox then receive null for it.
                    UIContent title = null, message = this.message.GetContent();
                    this.UpdateContent(user, tree, message);
                    if (this.useTitle == true)
                    {
                        title = this.title.GetContent();
                        this.UpdateContent(user, tree, title);
                    }
                    this.UseContentIcon(tree, message, title);
                    ORK.InventorySettings.notifications.queue.AddNotification(
                        NotificationKeys.Inventory,
                        this.CreateBox(message, title,
                            this.showPortrait ? tree.Setting.GetPortrait(this.portraitType) : null,
                            null, Vector2.zero));
                }
            }
        }
    }
}
