/*
 * Turns a quest into a queued on-screen notification. Show plays the notification audio even when
 * display is off; if display is on, it fills the message and optional title with the quest's
 * placeholder content and text, applies an icon, and queues the box under the quest notification
 * key with an optional portrait.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Quest notification.
    /// </summary>
    public class QuestNotification : BaseNotification
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.QuestNotification"/> class.
        /// </summary>
        public QuestNotification()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.QuestNotification"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        public QuestNotification(string message) :
            base()
        {
            // The string becomes the default message template, whose placeholders Show replaces
            // for each quest.
            this.message = new Makinom.UI.Content(message);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Shows the notification.
        /// </summary>
        /// <param name="quest">Quest.</param>
        public void Show(Quest quest)
        {
            // Blocked notifications or a null quest skip both audio and display.
            if (!Maki.UI.NotificationsBlocked && quest != null)
            {
                this.PlayAudio();
                if (this.show)
                {
                    // The quest text is fetched once and reused for both message and title.
                    string _text = quest.GetText();

                    Makinom.UI.UIContent _message = this.message.GetContent();
                    _message.ReplaceContent(quest);
                    _message.Replace("<text>", _text);

                    Makinom.UI.UIContent _title = null;
                    if (this.useTitle)
                    {
                        _title = this.title.GetContent();
                        _title.ReplaceContent(quest);
                        _title.Replace("<text>", _text);
                    }

                    this.UseContentIcon(quest, _message, _title);

                    // Quest and task notifications go into the same queue under
                    // NotificationKeys.Quest.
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
