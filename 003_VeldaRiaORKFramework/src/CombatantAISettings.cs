using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
  {
  /// <summary>
  /// Class for combatant ai settings.
  /// </summary>
  public class CombatantAISettings : BaseData
    {
    /// <summary>
    /// The become aggressive schematic setting.
    /// </summary>
    [EditorFoldout("Become Aggressive Schematics", "Use a schematic when the combatant becomes aggressive.\nThe combatant will be used as 'Machine Object' and 'Starting Object'.")]
    [EditorEndFoldout(2)]
    [EditorCondition("aggressionType", AggressionType.Always)]
    [EditorElseCondition]
    [EditorEndCondition]
    [EditorAutoInit]
    public FactionSchematicSetting becomeAggressiveSchematic;

    /// <summary>
    /// Start with AI blocked.
    /// </summary>
    [EditorHelp("Start AI Blocked", "The battle AI of the combatant is blocked when the combatant is instantiated.\nIf the combatant's battle AI is blocked, the only action performed through the AI will be the 'None' action (i.e. doing nothing).\nYou can block/unblock the AI in schematics.")]
    public bool aiStartBlocked = false;

    /// <summary>
    /// AI controls the combatant.
    /// </summary>
    [EditorHelp("AI Controlled", "The combatant is AI controlled (only used by combatants of the player group).\nIf you set a player combatant to be AI controlled, you won't have to select battle commands (if he's not the actual player).\nOther combatants will still perform actions if they aren't AI controlled.")]
    [EditorSeparator]
    [EditorTitleLabel("Player Combatants")]
    public bool aiControlled = false;

    /// <summary>
    /// AI controls the player.
    /// </summary>
    [EditorHelp("AI Controlled Player", "The combatant is AI controlled even when it's the player (i.e. the combatant controlled by the player, usually the group leader).")]
    [EditorCondition("aiControlled", true)]
    [EditorDefaultValue(false)]
    public bool aiControlledPlayer = false;

    /// <summary>
    /// Not controllable by the player.
    /// </summary>
    [EditorHelp("Not Controllable", "The combatant is not controllable by the player (when member of the player group).\nThe combatant can still be controlled if set as the player in schematics (or being the first/only combatant in the player group).\nIf disabled, the player can control the combatant.")]
    [EditorEndCondition]
    [EditorDefaultValue(false)]
    public bool notControllable = false;

    /// <summary>
    /// Auto target by ai.
    /// </summary>
    [EditorHelp("Auto Target", "The 'Auto Target' settings of abilities and items will be used when attacking, otherwise the nearest target (if enabled) or a random target in range.")]
    [EditorSeparator]
    [EditorTitleLabel("Target Selection Settings")]
    public bool aiAutoTarget = false;

    /// <summary>
    /// Nearest target.
    /// </summary>
    [EditorHelp("Nearest Target", "The nearest target will be used when attacking, otherwise a random target in range.")]
    public bool aiNearestTarget = false;

    /// <summary>
    /// Attack last target.
    /// </summary>
    [EditorHelp("Attack Last Target", "The last target that was attacked will be used for the next attack.")]
    public bool attackLastTarget = false;

    /// <summary>
    /// Attack group targets.
    /// </summary>
    [EditorHelp("Attack Group Target", "The combatant will attack a group target (if possible).")]
    public bool attackGroupTarget = false;

    /// <summary>
    /// Attack individual targets.
    /// </summary>
    [EditorHelp("Attack Individual Target", "The combatant will attack an individual target (if possible).")]
    public bool attackIndividualTarget = false;

    /// <summary>
    /// Aggression type.
    /// </summary>
    [EditorHelp("Aggression Type", "Select when the combatant will become aggressive:\n- Always: The combatant will always be aggressive.\n- On Damage: The combatant will become aggressive when he received damage.\n- On Selection: The combatant will become aggressive when selected as a target for a battle action or as group target.\n- On Action: The combatant will become aggressive when another combatant starts using a battle action against him.\nAn aggressive combatant will hunt enemies in the field and attack them in 'Real Time Battle Areas'.")]
    [EditorFoldout("Aggression Settings", "Define when/how the combatant will get aggressive.\nAn aggressive combatant will hunt enemies in the field and attack them in 'Real Time Battle Areas'.")]
    public AggressionType aggressionType = AggressionType.Always;

    /// <summary>
    /// Notify group.
    /// </summary>
    [EditorHelp("Notify Group", "The combatant will notify it's group when changing aggression state (i.e. when becoming aggressive or stop being aggressive).")]
    [EditorFoldout("Notify Group Settings", "Optionally notify members of the combatant's group when it becomes aggressive (not used for 'Always' aggression type).")]
    public bool aggressionNotifyGroup = true;

    /// <summary>
    /// React to group notification.
    /// </summary>
    [EditorHelp("React to Group", "The combatant will change it's aggression state as well when notified by the group.")]
    public bool aggressionReactGroup = true;

    /// <summary>
    /// React move AI.
    /// </summary>
    [EditorHelp("React Move AI", "The combatant's move AI will react to the aggressor and detect it when using 'Detect On Aggression' (move AI settings).")]
    [EditorIndent]
    [EditorCondition("aggressionReactGroup", true)]
    public bool aggressionReactGroupMoveAI = false;

    /// <summary>
    /// React notify others.
    /// </summary>
    [EditorHelp("Notify Others", "Notify other group members when becoming agressive through notification.")]
    [EditorIndent]
    [EditorEndCondition]
    public bool aggressionReactGroupNotify = false;

    /// <summary>
    /// Notification range.
    /// </summary>
    [EditorSeparator]
    [EditorTitleLabel("Notification Range")]
    [EditorEndFoldout]
    [EditorCondition("aggressionNotifyGroup", true)]
    [EditorEndCondition]
    public RangeValue aggressionNotifyRangeGroup = new RangeValue(20.0f);

    /// <summary>
    /// Notify faction.
    /// </summary>
    [EditorHelp("Notify Faction", "The combatant will notify it's faction when changing aggression state (i.e. when becoming aggressive or stop being aggressive).\nAll faction members in the scene will be notified.")]
    [EditorFoldout("Notify Faction Settings", "Optionally notify members of the combatant's faction when it becomes aggressive (not used for 'Always' aggression type).")]
    public bool aggressionNotifyFaction = false;

    /// <summary>
    /// React to faction notification.
    /// </summary>
    [EditorHelp("React to Faction", "The combatant will change it's aggression state as well when notified by the faction.")]
    public bool aggressionReactFaction = false;

    /// <summary>
    /// React move AI.
    /// </summary>
    [EditorHelp("React Move AI", "The combatant's move AI will react to the aggressor and detect it when using 'Detect On Aggression' (move AI settings).")]
    [EditorIndent]
    [EditorCondition("aggressionReactFaction", true)]
    public bool aggressionReactFactionMoveAI = false;

    /// <summary>
    /// React notify others.
    /// </summary>
    [EditorHelp("Notify Others", "Notify other faction members when becoming agressive through notification.")]
    [EditorIndent]
    [EditorEndCondition]
    public bool aggressionReactFactionNotify = false;

    /// <summary>
    /// Notification range.
    /// </summary>
    [EditorSeparator]
    [EditorTitleLabel("Notification Range")]
    [EditorEndFoldout]
    [EditorCondition("aggressionNotifyFaction", true)]
    [EditorEndCondition]
    public RangeValue aggressionNotifyRangeFaction = new RangeValue(20.0f);

    /// <summary>
    /// Own ai decision time.
    /// </summary>
    [EditorHelp("Own AI Decision Time", "Override the default AI decision time of the current battle system.")]
    [EditorFoldout("AI Decision Time Settings", "Optionally override the default AI decision time of the current battle system.\nThe time in seconds an AI controlled combatant needs to decide an action.\nA random value between the defined minimum and maximum decision times will be used.")]
    public bool ownAIDecisionTime = false;

    /// <summary>
    /// AI decision time.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("ownAIDecisionTime", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public AIDecisionTime aiDecisionTime;

    /// <summary>
    /// Timeout in real time battle.
    /// </summary>
    [EditorHelp("Timeout (s)", "The timeout in seconds between two AI actions in real time battles.")]
    [EditorFoldout("Real Time Settings", "Optionally limit the AI range (to the combatant's group leader) and set a timeout between AI actions.")]
    [EditorLimit(0.0f)]
    public float realTimeAITimeout = 0.0f;

    /// <summary>
    /// Limit AI range.
    /// </summary>
    [EditorHelp("Limit Range", "The combatant must be within a defined range to the leader of it's group to be able to use battle AI in real time.\nYou can use this to prevent AI controlled player group members to continuing battle when the player moves away.\nIf disabled, the combatant can use battle AI regardless of the distance to the leader.")]
    [EditorSeparator]
    public bool limitRealTimeAIRange = false;

    /// <summary>
    /// The real time AI range.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("limitRealTimeAIRange", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public RangeValue realTimeAIRange;
    }
  }
