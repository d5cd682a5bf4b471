/*
 * Holds the player group's settings, with defaults, as fields edited through attributes. These
 * cover the default faction, the sizes of the battle group and reserve, whether hidden combatants
 * count toward size, spawning of members around the leader, and join and leave notifications. The
 * Editor attributes control how the editor shows them. They set lower limits, show the reserve
 * size only when the reserve is enabled, and group the notification settings in one foldout.
 */
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{	
	public class PlayerGroupSettings : BaseData
	{
		[EditorHelp("Default Faction", "Select the default faction a player group will belong to.\n" +
            "The faction of a player group can be changed using schematics.", "")]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
        [EditorSeparator]
        [EditorTitleLabel("Group Size Settings")]
        [EditorHelp("Battle Group Size", "The maximum size of the player's battle group.\nEnemies can form as large battle groups as you like.\n" +
            "The battle group size can be changed using schematics ('Change Max Battle Group' node).", "")]
		[EditorLimit(1)]
		public int maxBattleGroup = 3;
		
        [EditorHelp("Use Empty Battle Positions", "The battle group can have empty positions between combatants, e.g. having a combatant at position 0 and 2, leaving position 1 unoccupied.\n" +
            "Empty positions are used in group menu screens, battle spot placement and formation positions.", "")]
		public bool useEmptyBattlePositions = false;
		
        [EditorHelp("Use Battle Reserve", "Use a separate list of combatants as battle reserve instead of just using non-battle members.\n" +
            "This allows the player to select specific combatants that can be used to change members in battle.\n" +
            "If disabled, all non-battle members of the player group can be used to change members in battle.\n" +
            "Please note that the battle reserve is only used by the player group, all other groups will use all available (non-battle) members instead.", "")]
		public bool useBattleReserve = false;
        
        [EditorHelp("Battle Reserve Size", "The maximum size of the player's battle reserve.\nEnemies use all non-battle members as battle reserve.\n" +
            "The battle reserve size can be changed using schematics ('Change Max Battle Reserve' node).", "")]
		[EditorIndent, EditorLimit(1), EditorCondition("useBattleReserve", true), EditorEndCondition]
		public int maxBattleReserve = 3;

        [EditorHelp("Count Excludes Hidden", "Hidden combatants are excluded from the group size count.\n" +
            "E.g. this impacts the (optional) group size limit, group size conditions or experience splitting by group size.")]
        public bool countExcludesHidden = false;


        [EditorSeparator]
        [EditorTitleLabel("Group Spawn Settings")]
        [EditorHelp("Spawn Group", "Group members will spawn if the player is spawned.\n" +
            "The members will spawn when spawning the player and changing the group.", "")]
		public bool spawnGroup = false;

		[EditorHelp("Only in Battles", "The group will be spawned only when you enter a battle area.\n" +
            "This is only used in REALTIME type battles, TURN and ACTIVE type battles will automatically spawn the battle party members at their battle spots.", "")]
		public bool onlyInBattleArea = false;
		
		[EditorHelp("Distance", "The distance to the leader the other group members will be spawned.", "")]
		[EditorLimit(0.0f)]
		public float spawnDistance = 3.0f;
		
        [EditorFoldout("Player Group Notifications", "Notifications can be displayed when combatants join or leave the player group.", "")]
        public NotificationQueueSettings queueNotifications = new NotificationQueueSettings();
		/// <summary>
		/// This EditorEndFoldout closes the foldout opened on queueNotifications, so both
		/// notification fields sit inside it.
		/// </summary>
		[EditorEndFoldout]
        public PlayerGroupNotifications notifications = new PlayerGroupNotifications();
	}
}
