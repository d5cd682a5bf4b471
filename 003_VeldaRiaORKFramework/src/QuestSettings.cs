/*
 * Holds the global quest settings edited in the editor: a cap on active quests, whether a quest's
 * starting tasks get notifications, and nested objects for the default layout, status icons,
 * notification queueing and notifications, each created with its defaults.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quest settings: the number of active quests, the quest layout, status icons and notifications.
	/// </summary>
	public class QuestSettings : BaseData
	{
		/// <summary>
		/// The quest handler checks its set of active quests against this value after each
		/// activation; with 2 set and two quests already active, activating a third sets the first
		/// other active quest it finds inactive.
		/// </summary>
		[EditorHelp("Active Quests", "The maximum number of active quests.\n" +
			"Activating a quest beyond this number inactivates another active quest.", "")]
		[EditorLimit(1)]
		public int activeQuests = 100;

		[EditorHelp("Display Initial Tasks", "Notifications are shown for the tasks a quest starts with.", "")]
		public bool displayInitialTasks = true;

		[EditorFoldout("Quest Layout", "The default layout of quests.", "")]
		[EditorEndFoldout]
		public QuestLayout questLayout = new QuestLayout();

		[EditorFoldout("Quest Status Icons", "The icons of the quest states.", "")]
		[EditorEndFoldout]
		public QuestStatusIconSettings questStatusIcons = new QuestStatusIconSettings();

		[EditorFoldout("Quest Task Status Icons", "The icons of the quest task states.", "")]
		[EditorEndFoldout]
		public QuestTaskStatusIconSettings taskStatusIcons = new QuestTaskStatusIconSettings();

		[EditorFoldout("Quest Notification Queue", "How quest notifications are queued.", "")]
		[EditorEndFoldout]
		public NotificationQueueSettings queueQuestNotifications = new NotificationQueueSettings();

		[EditorFoldout("Quest Notifications", "Notifications shown for quests.", "")]
		[EditorEndFoldout]
		public QuestNotificationSettings notifications = new QuestNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.QuestSettings"/> class.
		/// </summary>
		public QuestSettings()
		{

		}
	}
}
