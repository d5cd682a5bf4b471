using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Log settings: the notifications shown when logs are learned or updated.
	/// </summary>
	public class LogSettings : BaseData
	{
		[EditorFoldout("Log Notifications", "Notifications shown for logs.", "")]
		[EditorEndFoldout]
		public LogNotificationSettings notifications = new LogNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.LogSettings"/> class.
		/// </summary>
		public LogSettings()
		{

		}
	}
}
