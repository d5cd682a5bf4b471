namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notification keys.
	/// </summary>
	public static class NotificationKeys
	{
		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string All = "all";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Area = "area";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string BattleInfo = "battleInfo";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Bestiary = "bestiary";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Ability = "ability";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Inventory = "inventory";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string PlayerGroup = "playerGroup";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Class = "class";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Quest = "quest";

		/// <summary>
		/// Notification queue key.
		/// </summary>
		public static string Log = "log";
	};
}
