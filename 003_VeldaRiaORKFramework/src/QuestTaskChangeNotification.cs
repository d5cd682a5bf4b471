/*
 * Builds and queues the notification shown when a quest task's requirement value changes. Show
 * requires that notifications are not blocked and that both requirement content and task are
 * given. It then plays the audio and, if showing is enabled, fills the message and the optional
 * title. The text placeholders refer to the requirement, the task and the quest, and the box is
 * queued under the quest notification key. A missing quest is replaced by a new Quest built from
 * the task's quest setting, so quest placeholders and the portrait still resolve.
 */
using System;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class QuestTaskChangeNotification : BaseNotification
	{
		public QuestTaskChangeNotification()
		{}
		
		public QuestTaskChangeNotification(string message)
		{
			this.message = new Makinom.UI.Content(message);
		}
		
		protected virtual void UpdateContent(IContent requirementContent, int value, int maxValue, QuestTask task, Quest quest, UIContent content)
		{
			// When the requirement content is a shortcut, both quantities use its own quantity
			// format; otherwise the general integer formatting applies.
			IShortcut shortcut = requirementContent as IShortcut;
			// Unprefixed content placeholders refer to the requirement content, while the task and
			// quest use their own prefixed tags.
			content.ReplaceContent(requirementContent);
			content.ReplaceContent(task,	"<taskname>", "<taskshortname>", "<taskdescription>", "<taskicon>", 
											"<taskcustomcontent=", 
											"<tasktypename>", "<tasktypeshortname>", "<tasktypedescription>", 
											"<tasktypeicon>", "<tasktypecustomcontent=");
			content.ReplaceContent(quest,	"<questname>", "<questshortname>", "<questdescription>", "<questicon>", 
											"<questcustomcontent=", 
											"<questtypename>", "<questtypeshortname>", "<questtypedescription>", 
											"<questtypeicon>", "<questtypecustomcontent=");
			content.Replace("<questtext>", quest.GetText());
			content.Replace("<quantity>", shortcut != null ? shortcut.FormatQuantity(value) : 
				ORK.TextDisplaySettings.numberFormatting.FormatInt(value));
			content.Replace("<quantitymax>", shortcut != null ? shortcut.FormatQuantity(maxValue) :
				ORK.TextDisplaySettings.numberFormatting.FormatInt(maxValue));
		}
		
		public void Show(IContent requirementContent, int value, int maxValue, QuestTask task, Quest quest)
		{
			if (!Maki.UI.NotificationsBlocked && requirementContent != null && task != null) {
				// The audio plays even when the box itself is disabled through show.
				this.PlayAudio();
				if (this.show) {
					if (quest == null) {
						quest = new Quest(task.Quest.Setting, false, true, false, false);
					}
					var message = this.message.GetContent();
					this.UpdateContent(requirementContent, value, maxValue, task, quest, message);
					
					UIContent title = null;
					if (this.useTitle) {
						title = this.title.GetContent();
						this.UpdateContent(requirementContent, value, maxValue, task, quest, title);
					}
					// The requirement content supplies the icon; the title passed here stays null
					// when useTitle is off.
					this.UseContentIcon(requirementContent, message, title);
					ORK.QuestSettings.queueQuestNotifications.AddNotification(NotificationKeys.Quest,
						this.CreateBox(message, title, this.showPortrait ? 
							quest.Setting.GetPortrait(this.portraitType) : null, null, Vector2.zero));
				}
			}
		}
	}
}
