/*
 * Editor data for areas. AreaSettings groups the optional start area for a new game with the area
 * notification settings. AreaNotificationSettings holds how area notifications are shown, queued
 * and closed. Both classes only hold fields and have no logic of their own. The EditorCondition on
 * setStartArea ties the start area selection and its notification flag to that toggle.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Area settings: the start area and the area notifications.
	/// </summary>
	public class AreaSettings : BaseData
	{
		[EditorHelp("Set Start Area", "An area is set when a new game starts.", "")]
		[EditorFoldout("Start Area", "The area set when a new game starts.", "")]
		public bool setStartArea = false;

		[EditorHelp("Start Area", "Select the area set when a new game starts.", "")]
		[EditorCondition("setStartArea", true)]
		public AssetSelection<AreaAsset> startArea = new AssetSelection<AreaAsset>();

		[EditorHelp("Show Notification", "The area notification is shown for the start area.", "")]
		[EditorEndCondition]
		[EditorEndFoldout]
		public bool startShowNotification = false;

		[EditorFoldout("Area Notifications", "Notifications shown when entering an area.", "")]
		[EditorEndFoldout]
		public AreaNotificationSettings notifications = new AreaNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AreaSettings"/> class.
		/// </summary>
		public AreaSettings()
		{

		}
	}

	/// <summary>
	/// The notifications shown when entering an area.
	/// </summary>
	public class AreaNotificationSettings : BaseData
	{
		[EditorHelp("Show Areas Once", "An area's notification is only shown the first time the area is entered.", "")]
		public bool showAreasOnce = false;

		/// <summary>
		/// Defaults to true, so open area notifications close on a scene change unless this is
		/// turned off.
		/// </summary>
		[EditorHelp("Close On Scene Change", "Open area notifications are closed when the scene changes.", "")]
		public bool closeAreaNotificationSceneChange = true;

		[EditorFoldout("Notification Queue", "How area notifications are queued.", "")]
		[EditorEndFoldout]
		public NotificationQueueSettings queueAreaNotifications = new NotificationQueueSettings();

		[EditorFoldout("Area Notification", "The notification shown when entering an area.", "")]
		[EditorEndFoldout]
		public AreaNotification areaNotification = new AreaNotification();

		/// <summary>
		/// When enabled, newAreaNotification is shown on an area's first entry in place of
		/// areaNotification.
		/// </summary>
		[EditorHelp("Use New Area Notification", "A different notification is shown the first time an area is entered.", "")]
		[EditorSeparator]
		public bool useNewAreaNotification = false;

		/// <summary>
		/// Editable only while useNewAreaNotification is on; the condition ends on this same field,
		/// so it wraps only this field.
		/// </summary>
		[EditorCondition("useNewAreaNotification", true)]
		[EditorEndCondition]
		[EditorFoldout("New Area Notification", "The notification shown when entering an area for the first time.", "")]
		[EditorEndFoldout]
		public AreaNotification newAreaNotification = new AreaNotification();
	}
}
