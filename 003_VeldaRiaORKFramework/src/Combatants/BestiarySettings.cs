using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The bestiary settings: if the bestiary is used, how entries are separated and added, what is learned
	/// when, and the notifications of changed entries.
	/// </summary>
	public class BestiarySettings : BaseData
	{
		/// <summary>
		/// Uses the bestiary.
		/// </summary>
		[EditorHelp("Use Bestiary", "The bestiary records the combatants the player's group encountered.", "")]
		public bool useBestiary = false;

		/// <summary>
		/// The battle AI only knows what the bestiary knows.
		/// </summary>
		[EditorHelp("Use In Battle AI", "The battle AI of the player's group only uses what the bestiary knows about a combatant.", "")]
		public bool useInBattleAI = false;

		/// <summary>
		/// Entries are added when a combatant is encountered.
		/// </summary>
		[EditorHelp("Auto Add Entry", "Entries are added automatically when a combatant is encountered.", "")]
		public bool autoAddEntry = true;

		/// <summary>
		/// Separate entries by faction.
		/// </summary>
		[EditorHelp("Faction Separation", "Combatants of different factions have separate entries.", "")]
		[EditorSeparator]
		public bool factionSeparation = false;

		/// <summary>
		/// The faction used by entries of combatants without a faction.
		/// </summary>
		[EditorCondition("factionSeparation", true)]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		/// <summary>
		/// Separate entries by class.
		/// </summary>
		[EditorHelp("Class Separation", "Combatants of different classes have separate entries.", "")]
		public bool classSeparation = false;

		/// <summary>
		/// Separate entries by level.
		/// </summary>
		[EditorHelp("Level Separation", "Combatants of different levels have separate entries.", "")]
		public bool levelSeparation = false;

		/// <summary>
		/// Separate entries by class level.
		/// </summary>
		[EditorHelp("Class Level Separation", "Combatants of different class levels have separate entries.", "")]
		public bool classLevelSeparation = false;

		/// <summary>
		/// When status values are learned.
		/// </summary>
		[EditorFoldout("Status Values", "When status values are learned.", "")]
		[EditorEndFoldout]
		public BestiaryStatusValueSettings statusValue = new BestiaryStatusValueSettings();

		/// <summary>
		/// When equipment is learned.
		/// </summary>
		[EditorFoldout("Equipment", "When the equipment is learned.", "")]
		[EditorEndFoldout]
		public BestiaryEquipmentSettings equipment = new BestiaryEquipmentSettings();

		/// <summary>
		/// When attack modifiers are learned.
		/// </summary>
		[EditorFoldout("Attack Modifiers", "When attack modifiers are learned.", "")]
		[EditorEndFoldout]
		public BestiaryAttackModifierSettings attackModifier = new BestiaryAttackModifierSettings();

		/// <summary>
		/// When defence modifiers are learned.
		/// </summary>
		[EditorFoldout("Defence Modifiers", "When defence modifiers are learned.", "")]
		[EditorEndFoldout]
		public BestiaryDefenceModifierSettings defenceModifier = new BestiaryDefenceModifierSettings();

		/// <summary>
		/// When defence modifier IDs are learned.
		/// </summary>
		[EditorFoldout("Defence Modifier IDs", "When defence modifier IDs are learned.", "")]
		[EditorEndFoldout]
		public BestiaryDefenceModifierIDSettings defenceModifierID = new BestiaryDefenceModifierIDSettings();

		/// <summary>
		/// The notifications of the bestiary.
		/// </summary>
		[EditorFoldout("Notifications", "The notifications of added, updated, completed and removed entries.", "")]
		[EditorEndFoldout]
		public BestiaryNotificationSettings notifications = new BestiaryNotificationSettings();

		/// <summary>
		/// Creates new bestiary settings.
		/// </summary>
		public BestiarySettings()
		{
		}
	}

	/// <summary>
	/// The notifications of bestiary entries.
	/// </summary>
	public class BestiaryNotificationSettings : BaseData
	{
		/// <summary>
		/// How the notifications are queued.
		/// </summary>
		public NotificationQueueSettings queueNotifications = new NotificationQueueSettings();

		/// <summary>
		/// Shown when an entry is added.
		/// </summary>
		public BestiaryNotification entryAddedNotification = new BestiaryNotification("<name> added to the bestiary.");

		/// <summary>
		/// Shown when an entry is updated.
		/// </summary>
		public BestiaryNotification entryUpdatedNotification = new BestiaryNotification("<name> updated.");

		/// <summary>
		/// Shown when an entry is completed.
		/// </summary>
		public BestiaryNotification entryCompletedNotification = new BestiaryNotification("<name> completed.");

		/// <summary>
		/// Shown when an entry is removed.
		/// </summary>
		public BestiaryNotification entryRemovedNotification = new BestiaryNotification("<name> removed from the bestiary.");

		/// <summary>
		/// Creates new bestiary notification settings.
		/// </summary>
		public BestiaryNotificationSettings()
		{
		}
	}
}
