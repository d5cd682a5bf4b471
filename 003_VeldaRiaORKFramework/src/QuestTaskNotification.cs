/*
 * Turns a quest task change into a queued notification. Show plays the audio; if display is on, it
 * fills the message and optional title through UpdateContent, applies the task's icon, and queues
 * the box under the quest key, adding the quest's portrait if enabled. UpdateContent fills the
 * plain placeholders from the task and the quest-prefixed ones from the quest.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Quest task notification.
    /// </summary>
    public class QuestTaskNotification : BaseNotification
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.QuestTaskNotification"/> class.
        /// </summary>
        public QuestTaskNotification()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.QuestTaskNotification"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        public QuestTaskNotification(string message) :
            base()
        {
            // The string becomes the default message template, which UpdateContent fills for each
            // task.
            this.message = new Makinom.UI.Content(message);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Virtual; message and title both pass through it, so an override changes both.
        /// </summary>
        protected virtual void UpdateContent(QuestTask task, Quest quest, Makinom.UI.UIContent content)
        {
            content.ReplaceContent(task);

            // The quest is passed with its own prefixed placeholder names, so the plain tags stay
            // reserved for the task.
            content.ReplaceContent(
                quest,
                "<questname>",
                "<questshortname>",
                "<questdescription>",
                "<questicon>",
                "<questcustomcontent=",
                "<questtypename>",
                "<questtypeshortname>",
                "<questtypedescription>",
                "<questtypeicon>",
                "<questtypecustomcontent=");

            // The quest text is fetched separately for each content passed in.
            content.Replace("<questtext>", quest.GetText());
        }

        public void Show(QuestTask task, Quest quest)
        {
            // Blocked notifications or a null task skip both audio and display.
            if (!Maki.UI.NotificationsBlocked && task != null)
            {
                this.PlayAudio();
                if (this.show)
                {
                    if (quest == null)
                    {
                        // Without a quest, a display-only instance is built from the task's quest
                        // settings, so the quest placeholders and the portrait still resolve.
                        quest = new Quest(task.Quest.Setting, false, true, false, false);
                    }

                    Makinom.UI.UIContent _message = this.message.GetContent();
                    this.UpdateContent(task, quest, _message);

                    Makinom.UI.UIContent _title = null;
                    if (this.useTitle)
                    {
                        _title = this.title.GetContent();
                        this.UpdateContent(task, quest, _title);
                    }

                    // The icon is taken from the task rather than the quest.
                    this.UseContentIcon(task, _message, _title);

                    ORK.QuestSettings.queueQuestNotifications.AddNotification(
                        NotificationKeys.Quest,
                        this.CreateBox(
                            _message,
                            _title,
                            this.showPortrait ? quest.Setting.GetPortrait(this.portraitType) : null,
                            null,
                            Vector2.zero));
                }
            }
        }
        #endregion
    }
}
