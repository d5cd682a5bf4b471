/*
 * Holds the battle-wide defaults as fields shown in the editor: the battle system used when a
 * battle selects none, base rates and ranges, and the default cast, delay and reuse times for each
 * kind of action. Every field starts with its own new instance or value, so a new object has no
 * null settings. The class itself has no logic beyond its constructor.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle settings: the default battle system and the defaults of actions in battle.
	/// </summary>
	public class BattleSettings : BaseData
	{
		/// <summary>
		/// The EditorFoldout here opens the Base Settings group, and the EditorEndFoldout on
		/// removeDeadActions closes it, so any field added between the two shows up in that group.
		/// </summary>
		[EditorHelp("Default Battle System", "Select the battle system used by battles that don't select their own.", "")]
		[EditorFoldout("Base Settings", "Base settings of battles.", "")]
		public AssetSelection<BattleSystemAsset> defaultBattleSystem = new AssetSelection<BattleSystemAsset>();

		/// <summary>
		/// The default of 50 lets half of the damage reach a defender, e.g. 80 damage becomes 40.
		/// </summary>
		[EditorHelp("Defend Rate (%)", "The percentage of damage a defending combatant receives.", "")]
		public FloatValue<GameObjectSelection> defendRate = new FloatValue<GameObjectSelection>(50);

		/// <summary>
		/// With the default of 100 and a group bonus of 10, the chance would be 110 percent.
		/// </summary>
		[EditorHelp("Random Battle Factor (%)", "The base chance of random battles in percent, " +
			"the random battle bonuses of the player group are added.", "")]
		public FloatValue<GameObjectSelection> randomBattleFactor = new FloatValue<GameObjectSelection>(100);

		[EditorHelp("Battle Range", "Combatants within this range of a combatant take part in its battle " +
			"(e.g. as possible targets).", "")]
		public RangeValue battleRange = new RangeValue(100);

		[EditorHelp("Enemy Counter", "Select how enemies of the same kind are counted in their names.", "")]
		public EnemyCounting enemyCounter = EnemyCounting.Letters;

		[EditorHelp("Play Damage Animation", "Damage animations are played even if the target is in action.", "")]
		public bool playDamageAnim = false;

		/// <summary>
		/// Carries the EditorEndFoldout that closes Base Settings, so it must stay the last field
		/// of that group.
		/// </summary>
		[EditorHelp("Remove Dead Actions", "The actions of a combatant are removed when it dies.", "")]
		[EditorEndFoldout]
		public bool removeDeadActions = true;

		/// <summary>
		/// From here on, each settings object opens and closes its own foldout on the same field.
		/// </summary>
		[EditorFoldout("Use Range", "The default use range of actions.", "")]
		[EditorEndFoldout]
		public UseRangeSettings useRange = new UseRangeSettings();

		[EditorFoldout("Battle Statistics", "Keep statistics of battles.", "")]
		[EditorEndFoldout]
		public BattleStatisticSettings battleStatistics = new BattleStatisticSettings();

		// cast times
		[EditorFoldout("Ability Cast Time", "The default cast time of abilities.", "")]
		[EditorEndFoldout]
		public CastTimeSettings abilityCastTime = new CastTimeSettings();

		[EditorFoldout("Item Cast Time", "The default cast time of items.", "")]
		[EditorEndFoldout]
		public CastTimeSettings itemCastTime = new CastTimeSettings();

		[EditorFoldout("Defend Cast Time", "The cast time of the defend command.", "")]
		[EditorEndFoldout]
		public CastTimeSettings defendCastTime = new CastTimeSettings();

		[EditorFoldout("Escape Cast Time", "The cast time of the escape command.", "")]
		[EditorEndFoldout]
		public CastTimeSettings escapeCastTime = new CastTimeSettings();

		[EditorFoldout("None Cast Time", "The cast time of the none command.", "")]
		[EditorEndFoldout]
		public CastTimeSettings noneCastTime = new CastTimeSettings();

		/// <summary>
		/// Grid move is the last of six cast time settings, and each is a separate instance, so
		/// editing one leaves the others unchanged.
		/// </summary>
		[EditorFoldout("Grid Move Cast Time", "The cast time of the grid move command.", "")]
		[EditorEndFoldout]
		public CastTimeSettings gridMoveCastTime = new CastTimeSettings();

		// delay and reuse
		[EditorFoldout("Ability Delay Time", "The default delay time after using an ability.", "")]
		[EditorEndFoldout]
		public DelayTimeSettings abilityDelayTime = new DelayTimeSettings();

		[EditorFoldout("Item Delay Time", "The default delay time after using an item.", "")]
		[EditorEndFoldout]
		public DelayTimeSettings itemDelayTime = new DelayTimeSettings();

		/// <summary>
		/// Reuse times are kept apart from the delay times above, for abilities and items alike.
		/// </summary>
		[EditorFoldout("Ability Reuse Time", "The default reuse time of abilities.", "")]
		[EditorEndFoldout]
		public ReuseTimeSettings abilityReuseTime = new ReuseTimeSettings();

		[EditorFoldout("Item Reuse Time", "The default reuse time of items.", "")]
		[EditorEndFoldout]
		public ReuseTimeSettings itemReuseTime = new ReuseTimeSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleSettings"/> class.
		/// </summary>
		public BattleSettings()
		{

		}
	}
}
