using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notification settings: the default UI box and sound of notifications, the ability
	/// notification queue and the class notifications.
	/// </summary>
	public class NotificationSettings : BaseData
	{
		[EditorFoldout("Default UI Box", "The UI box notifications use unless they use their own.", "")]
		[EditorEndFoldout]
		public NotificationBoxSettings defaultBox = new NotificationBoxSettings();

		[EditorFoldout("Default Sound", "The sound notifications play unless they use their own.", "")]
		[EditorEndFoldout]
		public NotificationAudioSettings defaultSound = new NotificationAudioSettings();

		[EditorFoldout("Ability Notification Queue", "How ability notifications are queued.", "")]
		[EditorEndFoldout]
		public NotificationQueueSettings abilityQueueMode = new NotificationQueueSettings();

		[EditorFoldout("Class Notifications", "Notifications shown for classes and class slots.", "")]
		[EditorEndFoldout]
		public ClassNotificationSettings classNotifications = new ClassNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.NotificationSettings"/> class.
		/// </summary>
		public NotificationSettings()
		{

		}
	}

	/// <summary>
	/// The notifications shown when classes or class slots are added or removed.
	/// </summary>
	public class ClassNotificationSettings : BaseData
	{
		[EditorFoldout("Class Added", "The notification shown when a class is added.", "")]
		[EditorEndFoldout]
		public ClassNotification classAdded = new ClassNotification();

		[EditorFoldout("Class Removed", "The notification shown when a class is removed.", "")]
		[EditorEndFoldout]
		public ClassNotification classRemoved = new ClassNotification();

		[EditorFoldout("Class Slot Added", "The notification shown when a class slot is added.", "")]
		[EditorEndFoldout]
		public ClassSlotNotification classSlotAdded = new ClassSlotNotification();

		[EditorFoldout("Class Slot Removed", "The notification shown when a class slot is removed.", "")]
		[EditorEndFoldout]
		public ClassSlotNotification classSlotRemoved = new ClassSlotNotification();
	}
}
