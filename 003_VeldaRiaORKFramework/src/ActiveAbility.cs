using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Active ability.
	/// </summary>
	public class ActiveAbility : BaseData
	{
		/// <summary>
		/// Available time in seconds.
		/// </summary>
		[EditorHelp("Available Time (s)", "The time in seconds this ability will be available to perform." +
			"\nThe available time is only used when the ability is used as base attack and it isn't the first base attack of " +
			"a combatant." +
			"\nSet to 0 if you don't want to use time. Use this setting to reset to the first base attack after time.",
			"")]
		[EditorFoldout("Use Settings", "Base use settings for this ability level.", "")]
		public float availableTime = 0f;

		/// <summary>
		/// Revive target is dead.
		/// </summary>
		[EditorHelp("Revive Target", "A dead target will be revived.", "")]
		[EditorSeparator]
        public bool revive = false;
		/// <summary>
		/// Is an action counterable?
		/// </summary>
		[EditorHelp("Counterable", "The target can perform a counter attack based on it's counter chance when attacked with " +
			"this ability.",
			"")]
        public bool counterable = false;
		/// <summary>
		/// Is an action reflectable?
		/// </summary>
		[EditorHelp("Reflectable", "The ability will be reflected by status effects with the reflect ability option enabled.", "")]
        public bool reflectable = false;
		/// <summary>
		/// Is an actions cancelable?
		/// </summary>
		[EditorHelp("Cancelable", "The ability's use can be canceled by other actions that have 'Cancel Action' enabled in their " +
			"target changes.", "")]
        public bool cancelable = false;
		/// <summary>
		/// Scan target in case user is player and target is an enemy.
		/// </summary>
		[EditorHelp("Scan Target", "The target will be added with a complete entry to the bestiary.\nOnly possible when the user" +
			" is part of the player group and target is an enemy of the player group.",
			"")]
		[EditorSeparator]
		[EditorTitleLabel("Bestiary Settings")]
		public bool scanTarget = false;
		[EditorHelp("Ignore Not Scanable", "The combatant's 'Not Scanable' setting will be ignored.", "")]
		[EditorCondition("scanTarget", true)]
		public bool scanIgnoreNotScanable = false;
		[EditorHelp("Ignore No Entry", "The combatant's 'No Bestiary Entry' setting will be ignored.", "")]
		[EditorEndCondition]
		public bool scanIgnoreNoEntry = false;
		/// <summary>
		/// A global machine will be called.
		/// </summary>
		[EditorHelp("Call Global Machine", "The ability calls a global machine.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Global Machine")]
        public bool callGlobalMachine = false;
		/// <summary>
		/// The global machine.
		/// </summary>
		[EditorHelp("Global Machine", "Select the global machine to be called on ability use." +
			"\nUses the user as 'Machine Object' and 'Starting Object'.", "")]
		[EditorCondition("callGlobalMachine", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<GlobalMachineAsset> globalMachine;
		/// <summary>
		/// Hit chance.
		/// </summary>
		[EditorFoldout("Hit Chance", "Define the hit chance of this ability.\n" +
			"The ability hits the target if the a random float number between two values (default 0 and 100, you can change this" +
			" in the game settings) is less or equal to this value.", "")]
		[EditorEndFoldout]
        public HitChance hitChance = new HitChance();
		/// <summary>
		/// Critical chance.
		/// </summary>
		[EditorFoldout("Critical Chance", "Define the critical hit chance of this ability.\n" +
			"The critical hit is performed if a random float number between two values (default 0 and 100, you can change" +
			" this in the game settings) is less or equal to this value.", "")]
		[EditorEndFoldout]
        public CriticalChance criticalChance = new CriticalChance();
		/// <summary>
		/// Use conditions.
		/// </summary>
		[EditorFoldout("Use Conditions", "Using this ability can depend on valid conditions, e.g. combatant status" +
			" or variable conditions.\nThe ability's user is used for the checks.", "")]
        public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		/// <summary>
		/// The ability combo.
		/// </summary>
		[EditorFoldout("Ability Combo", "Optionally limit using this ability to only be available after defined other abilities" +
			" have been used." +
			"\nI.e. this ability can only be used when the last used ability of" +
			" the user was one of the defined abilities." +
			"\nOnly used if abilities are added here.")]
		[EditorEndFoldout(2)]
		[EditorSeparator]
		[EditorArray("Add Ability", "Add an ability to the combo list.", "",
			"Remove", "Remove the ability from the combo list.", "",
			removeCheckField = "ability",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[3] { "Ability", "Define the ability that will be used.", "" })]
		public AbilityCombo[] abilityCombo = new AbilityCombo[0];
		/// <summary>
		/// Override reuse time.
		/// </summary>
		[EditorHelp("Own Reuse Time", "This ability overrides the default reuse time defined in the battle settings.", "")]
		[EditorFoldout("Battle Settings", "Override default timebar," +
			" action cost and other battle system related settings.",
			"",
			"Reuse Settings", "An ability can optionally be blocked from reuse for a defined amount of turns or time." +
			"\nWhen using a formula to calculate the reuse turns/time, he user of the ability is used as user" +
			" and target of the formula.",
			"",
			initialState = false)]
        public bool ownReuseTime = false;
		/// <summary>
		/// The reuse time settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownReuseTime", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ReuseTimeSettings reuseTime;
		/// <summary>
		/// Override cast time.
		/// </summary>
		[EditorHelp("Own Cast Time", "This ability overrides the default cast time defined in the battle settings.", "")]
		[EditorFoldout("Cast Time Settings", "An ability can be casted for a set amount of time before it is used." +
			"\nThe cast time can be displayed in a HUD (either as a number or a bar)." +
			"\nWhen using a formula to calculate the cast time, the user of the ability is used as user" +
			" and target of the formula.",
			"")]
        public bool ownCastTime = false;
		/// <summary>
		/// The cast time settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCastTime", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CastTimeSettings castTime;
		/// <summary>
		/// The own delay time.
		/// </summary>
		[EditorHelp("Own Delay Time", "This ability overrides the default delay time defined in the battle settings." +
			"\nIf disabled, the default delay time will be used.", "")]
		[EditorFoldout("Delay Time", "Abilities can set a delay time after being used." +
			"\nA combatant can't perform actions (e.g. attack, use an ability or item) during the delay time." +
			"\nWhen using a formula, the user of the ability is used as both user and target.",
			"")]
        public bool ownDelay = false;
		/// <summary>
		/// The delay time settings.
		/// </summary>
		[EditorHelp("Delay Time (s)", "The delay time in seconds.")]
		[EditorEndFoldout]
		[EditorCondition("ownDelay", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DelayTimeSettings delayTime;
		/// <summary>
		/// Turn based order changes.
		/// </summary>
		[EditorFoldout("Turn Based Order Changes", "An ability can change the turn order in 'Turn Based' battles.", "")]
		[EditorEndFoldout]
		public TurnBasedOrderChanges turnBasedOrderChanges = new TurnBasedOrderChanges();
		/// <summary>
		/// Steal items settings.
		/// </summary>
		[EditorFoldout("Steal Settings", "An ability can steal an item and currency from the target.", "")]
		[EditorEndFoldout]
        public StealChance stealChance = new StealChance();
		/// <summary>
		/// Do not use schematics defined by the battle system.
		/// </summary>
		[EditorHelp("Replace Default", "Replace the system action schematics defined by the battle system (or field mode settings)." +
			"\nIf disabled, the schematics defined here will be used after the battle" +
			" system/field mode's schematics.")]
		[EditorFoldout("System Action Schematics", "Optionally start schematics when actions are handled by the battle" +
			" system." +
			"\nThe action's user is available as 'Machine Object'," +
			" the action's targets as 'Starting Object' of the schematic." +
			"\nThe action itself is the action of the schematic (like when a schematic animates an action)." +
			"\nIf it's an ability/item action, the ability/item will be available as local selected" +
			" data via the data key 'action'." +
			"\nThe schematic will" +
			" share local variables and local selected data with the action (i.e. using the same as the schematics" +
			" animating the action).")]
		public bool replaceSystemActionSchematics = false;
		/// <summary>
		/// The system action schematics.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout(3)]
		public BattleSystemActionSchematicsSettings systemActionSchematics = new BattleSystemActionSchematicsSettings();
		/// <summary>
		/// The targets of the ability.
		/// </summary>
		[EditorFoldout("Target Selection Settings", "Define which targets are available, e.g. enemies, allies, etc.", "")]
		[EditorEndFoldout]
        public TargetSelection targetSelection = new TargetSelection();
		/// <summary>
		/// Use on the user.
		/// </summary>
		[EditorFoldout("User Settings", "Define changes that will be applied to the user.", "",
			"Calculation Schematics", "Use a schematic for the user before and after calculating the ability's outcome." +
			"\nThe user will be used as 'Machine Object', the target(s) as 'Starting Object'." +
			"\nThese schematics share the local variables and selected data with the battle animation schematics.",
			"")]
		[EditorEndFoldout]
		public ActionCalculationSchematicSettings userCalculationSchematics = new ActionCalculationSchematicSettings();
		/// <summary>
		/// Item auto consume type.
		/// </summary>
		[EditorHelp("Auto Consume", "Select if the use costs will automatically be consumed when the ability is used" +
			" (i.e. before the schematics):" +
			"\n- No: Only when the ability outcome is calculated or through schematics." +
			"\n- Without Targets: When the ability is used without targets (e.g. 'None' target range)." +
			"\n- Always: The use costs will always be consumed when the ability is used." +
			"\n- On Selection: The use costs will be consumed after selecting/adding the ability action to the system.",
			"")]
		[EditorFoldout("Use Cost", "These settings define the costs for using the ability.", "")]
		public UseCostAutoConsumeType autoConsumeType = UseCostAutoConsumeType.WithoutTargets;
		/// <summary>
		/// The use count settings.
		/// </summary>
		[EditorFoldout("Use Count", "Optionally limit using this ability to a defined number of uses." +
			"\nThe use count can be auto reset and also changed using schematics." +
			"\nEach use reduces the available uses by 1.",
			"")]
		[EditorEndFoldout]
        public UseCountSettings useCount = new UseCountSettings();
		/// <summary>
		/// Status of the user.
		/// </summary>
		[EditorFoldout("Status Changes", "These settings define how the user's status is affected when the ability is used.", "")]
		[EditorEndFoldout]
        public StatusChange useCost = new StatusChange();
		/// <summary>
		/// Consume the items in the users inventory.
		/// </summary>
		[EditorHelp("Show Notification", "Removing the items from the inventory will display a notification.", "")]
		[EditorFoldout("Consume Items", "An ability can consume (or add) items when used." +
			"\nThe ability can't be used if the needed item isn't in the inventory." +
			"\nItems are only consumed when the ability is used by a combatant of the player group.",
			"")]
        public bool itemShowNotification = true;
		[EditorHelp("Show Console", "Removing the items from the inventory will be displayed in the console.", "")]
        public bool itemShowConsole = true;
		/// <summary>
		/// The items to consume.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Item Consume", "An item consume setting is added to the list.", "",
			"Remove", "Removes the item consume setting from the list.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[3] { "Item Consume", "Define the item that will be consumed/added when using" +
			" this ability.", "" })]
		public ItemGain<GameObjectSelection>[] itemConsume = new ItemGain<GameObjectSelection>[0];
		/// <summary>
		/// Override timebar cost.
		/// </summary>
		[EditorHelp("Own Timebar Cost", "Use different timebar settings for this ability than defined" +
			" in the 'Active Time' battle system.")]
		[EditorFoldout("Override Action Costs", "Optionally override the timebar ('Active Time') or action cost ('Turn Based'" +
			" and 'Phase') of this ability.")]
		public bool ownTimebarCost = false;
		/// <summary>
		/// Override action cost for turn based.
		/// </summary>
		[EditorHelp("Own Turn Action Cost", "This ability uses its own action cost," +
			" overriding the default/ability action cost of turn based battles.", "")]
		public bool ownTurnActionCost = false;
		/// <summary>
		/// Override action cost for phase.
		/// </summary>
		[EditorHelp("Own Phase Action Cost", "This ability uses its own action cost," +
			" overriding the default/ability action cost of phase battles.",
			"")]
		public bool ownPhaseActionCost = false;
		/// <summary>
		/// The timebar cost.
		/// </summary>
		[EditorFoldout("Timebar Cost", "Optionally use a different timebar cost for this ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost timebarCost;
		/// <summary>
		/// The action cost for turn based.
		/// </summary>
		[EditorFoldout("Turn Action Cost", "This ability can use its own action cost in turn based battles.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownTurnActionCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ActionCost turnActionCostSetting;
		/// <summary>
		/// The action cost for phase.
		/// </summary>
		[EditorFoldout("Phase Action Cost", "This item can use its own action cost in phase battles.", "")]
		[EditorEndFoldout(3)]
		[EditorCondition("ownPhaseActionCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ActionCost phaseActionCostSetting;
		[EditorHelp("Target Hit Only", "User changes (including critical) will only be used if at least 1" +
			" target was hit." +
			"\nIf disabled, user changes will be used in any case.",
			"")]
		[EditorFoldout("User Changes", "These settings define how the ability affects the user.", "")]
		public bool userChangeTargetHitOnly = false;
		[EditorEndFoldout]
		public StatusChange userChange = new StatusChange();
		/// <summary>
		/// Settings used in case of a critical hit.
		/// </summary>
		[EditorHelp("Use Regular Changes", "Use the regular 'User Changes' with a different damage factor.\n" +
			"You can set up additional user changes for a critical hit, they'll be used together with" +
			" the regular changes.\nIf disabled, only uses the critical changes for a critical hit.")]
		[EditorFoldout("User Critical Changes",
			"These settings define how the ability affects the user on a critical hit.\n" +
			"Enable 'Critical Hit' in the 'Use Settings > Critical Chance' settings to enable using critical changes.",
			"")]
		[EditorCondition("criticalChance.hasCritical", true)]
		public bool userCriticalUseRegular = false;
		/// <summary>
		/// If to multiply the critical status change (stat,...) value by a factor.
		/// </summary>
		[EditorHelp("Damage Multiplier", "Set the damage multiplier of a critical hit, e.g.:" +
			"\n- A damage multiplier of 1 means normal damage." +
			"\n- A damage multiplier of 2 means double damage." +
			"\n- A damage multiplier of 0.5 means half damage.",
			"")]
		[EditorCondition("userCriticalUseRegular", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> userCriticalDamageMultiplier;
		[EditorSeparator]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusChange userCriticalChange;
		/// <summary>
		/// Ignore status change blocks on the targets.
		/// </summary>
		[EditorHelp("Ignore Status Change Blocks", "The target changes of this ability ignore any status change blocks " +
			"on the target.\nStatus bonuses (e.g. from status effects or equipment) can block status changes from attacks," +
			" abilities or ability types, enabling this setting will ignore all status change blocks and" +
			" perform the regular status changes.")]
		[EditorFoldout("Target Settings", "Define the changes that will be applied to the targets.")]
		public bool targetIgnoreStatusChangeBlocks = false;
		/// <summary>
		/// Use on the target.
		/// </summary>
		[EditorFoldout("Calculation Schematics",
			"Use a schematic for each individual target before and after calculating the ability's outcome." +
			"\nThe individual target will be used as 'Machine Object', the user as 'Starting Object'." +
			"\nThese schematics share the local variables and selected data with the battle animation schematics.",
			"")]
		[EditorEndFoldout]
		public ActionCalculationSchematicSettings targetCalculationSchematics = new ActionCalculationSchematicSettings();
		/// <summary>
		/// Status of the target.
		/// </summary>
		[EditorFoldout("Target Changes", "These settings define how the ability affects the targets.")]
		[EditorEndFoldout]
		[EditorArray("Add Target Change", "Adds target change settings.", "", "Remove", "Removes these target change settings.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[3] { "Target Change", "Define the changes that will be applied to the" +
			" target and if the target is an enemy, ally or the faction is ignored.", "" })]
		public TargetStatusChange[] targetChange = new TargetStatusChange[0];
		/// <summary>
		/// Settings used in case of a critical hit.
		/// </summary>
		[EditorHelp("Use Regular Changes", "Use the regular 'Target Changes' with a different damage factor.\n" +
			"You can set up additional target changes for a critical hit, they'll be used together with" +
			" the regular changes.\nIf disabled, only uses the critical changes for a critical hit.")]
		[EditorFoldout("Target Critical Changes", "These settings define how the ability affects the"
			+ " targets on a critical hit." +
			"\nEnable 'Critical Hit' in the 'Use Settings > Critical Chance' settings to enable using critical changes.", "")]
		[EditorCondition("criticalChance.hasCritical", true)]
		public bool targetCriticalUseRegular = false;
		/// <summary>
		/// If to multiply the critical status change (stat,...) value by a factor.
		/// </summary>
		[EditorHelp("Damage Multiplier", "Set the damage multiplier of a critical hit, e.g.:" +
			"\n- A damage multiplier of 1 means normal damage." +
			"\n- A damage multiplier of 2 means double damage." +
			"\n- A damage multiplier of 0.5 means half damage.",
			"")]
		[EditorCondition("targetCriticalUseRegular", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> targetCriticalDamageMultiplier;
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorArray("Add Target Change", "Adds target change settings.", "", "Remove", "Removes these target change settings.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[3] { "Target Change", "Define the changes that will be applied to the" +
			" target and if the target is an enemy, ally or the faction is ignored.", "" })]
		public TargetStatusChange[] targetCriticalChange;

		/// <summary>
		/// The animation if done within a battle.
		/// </summary>
		[EditorHelp("Use Start Animation",
			"This ability uses the ability start animation defined in the default battle animations" +
			" ('Battle System > Battle Settings') or by the user combatant." +
			"\nThe ability start animation's schematics will be used before this ability's schematics.",
			"")]
		[EditorFoldout("Battle Animation",
			"Define if and how the ability will be animated." +
			"\nAn ability can be animated using one or multiple schematics." +
			"\nYou can override a schematic's prefabs and audio clips - allowing them to be shared across" +
			" multiple abilities, items or other animations." +
			"\nCombatants can optionally override this ability's battle animations.",
			"")]
		public bool useStartAnimation = true;
		[EditorHelp("Use End Animation",
			"This ability uses the ability end animation defined in the default battle animations" +
			" ('Battle System > Battle Settings') or by the user combatant." +
			"\nThe ability end animation's schematics will be used after this ability's schematics.",
			"")]
		public bool useEndAnimation = true;
		public BattleAnimationSetting battleAnimation = new BattleAnimationSetting();

		/// <summary>
		/// The activation tags.
		/// </summary>
		[EditorHelp("Tag", "Define the tag that will be used to activate/deactivate the damage dealer.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, ignoring if they're" +
			" set up for this ability or not.", "")]
		[EditorFoldout("Damage Dealer Settings",
			"Add tags to this ability.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, ignoring if they're" +
			" set up for this ability or not.\n" +
			"Damage dealers can also use schematics for more complex actions" +
			" when hitting a damage zone.",
			"")]
		[EditorArray("Add Tag", "Adds a tag.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, ignoring if they're" +
			" set up for this ability or not.", "",
			"Remove", "Removes this tag.", "",
			isHorizontal = true)]
		[EditorWidth(hideName = true)]
		public string[] activationTags = new string[0];
		[EditorSeparator]
		[EditorEndFoldout(2)]
		public DamageDealerActivation ddActivation = new DamageDealerActivation();


		/// <summary>
		/// The ability this active ability is one level of.
		/// </summary>
		private Ability parentAbility;


		/// <summary>
		/// Initializes a new instance of the <see cref="ActiveAbility"/> class.
		/// </summary>
		public ActiveAbility()
		{ }


		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <ignore>true</ignore>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Older data kept hit and critical settings in the top level object; they are loaded
			// into the two chance settings when the old key is there.
			if (data.Contains<bool>("useHitChance") == true)
			{
				hitChance.SetData(data);
				criticalChance.SetData(data);
			}
			// Older target settings always become a custom target selection.
			if (data.Contains<DataObject>("targetSettings") == true)
			{
				targetSelection.type = TargetSelectionType.Custom;
				targetSelection.custom = new TargetSelectionSettings();
				targetSelection.custom.SetData(data.GetFile("targetSettings"));
			}
		}

		/// <summary>
		/// Sets the parent ability.
		/// </summary>
		/// <ignore>true</ignore>
		/// <param name="parentAbility">Parent ability.</param>
		public void SetParentAbility(Ability parentAbility)
		{
			this.parentAbility = parentAbility;
		}

		/// <summary>
		/// Gets the target selection settings.
		/// </summary>
		/// <value>The target select settings.</value>
		public TargetSelectionSettings TargetSelection
		{
			get
			{
				// The type's default target selections are only passed on when the type overrides
				// them; otherwise null is passed.
				AbilityType type = this.parentAbility == null ? null : this.parentAbility.TypeData;
				return this.targetSelection.GetTargetSelection(
					type != null && type.ownTargetSelections == true ?
						type.defaultTargetSelections : null);
			}
		}

		/// <summary>
		/// Removes the required items for this ability from the given inventory.
		/// </summary>
		/// <returns><c>true</c>, if items were consumed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool ConsumeItems(Combatant combatant)
		{
			// Each item is checked and removed in turn, so an item missing later in the list
			// returns false after earlier items were already removed; run CheckItems first to
			// avoid partial use.
			for (int i = 0; i < this.itemConsume.Length; i++)
			{
				if (this.itemConsume[i].HasInInventory(combatant.Call, combatant.Inventory) == true)
				{
					this.itemConsume[i].RemoveFromInventory(
						combatant.Call, combatant.Inventory, true,
						this.itemShowNotification, this.itemShowConsole);
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Check if the required items for this ability are available in the inventory.
		/// </summary>
		/// <returns><c>true</c>, if items were available, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool CheckItems(Combatant combatant)
		{
			for (int i = 0; i < this.itemConsume.Length; i++)
			{
				if (this.itemConsume[i].HasInInventory(combatant.Call, combatant.Inventory) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the item cost string.
		/// </summary>
		/// <returns>The item cost string.</returns>
		/// <param name="builder">Builder.</param>
		/// <param name="combatant">Combatant.</param>
		public void GetItemCostString(ref System.Text.StringBuilder builder, Combatant combatant)
		{
			for (int i = 0; i < this.itemConsume.Length; i++)
			{
				this.itemConsume[i].GetCostString(ref builder, combatant);
			}
		}

		/// <summary>
		/// Gets the HUD item cost.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public void GetHUDItemCost(Combatant combatant, System.Collections.Generic.List<HUDBaseCostWrapper> list)
		{
			for (int i = 0; i < this.itemConsume.Length; i++)
			{
				this.itemConsume[i].GetHUDCost(combatant, list);
			}
		}

		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public float GetActionCost(Combatant user, AbilityShortcut ability,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Without a running battle system the action cost is 0.
			if (ORK.Battle.System != null)
			{
				return this.GetActionCost(user, ability, ORK.Battle.System, localVariables, selectedData);
			}
			return 0;
		}

		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="battleSystem">Battle system.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public float GetActionCost(Combatant user, AbilityShortcut ability,
			BattleSystem battleSystem, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// A null battle system costs 0.
			if (battleSystem != null)
			{
				return battleSystem.settings.GetAbilityActionCost(user, ability, localVariables, selectedData);
			}
			return 0;
		}

		/// <summary>
		/// Determines whether this instance can use combo with the specified lastAbility.
		/// </summary>
		/// <returns><c>true</c> if this instance can use combo with the specified lastAbility; otherwise, <c>false</c>.</returns>
		/// <param name="lastAbility">Last ability.</param>
		public bool CanUseCombo(Ability lastAbility)
		{
			// An empty combo list means no limit; otherwise the last used ability has to match one
			// entry, and no last ability matches none.
			if (this.abilityCombo.Length > 0)
			{
				for (int i = 0; i < this.abilityCombo.Length; i++)
				{
					if (this.abilityCombo[i].ability.Is(lastAbility) == true)
					{
						return true;
					}
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether this instance can use the specified user.
		/// </summary>
		/// <returns><c>true</c> if this instance can use the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="checkTime">If set to <c>true</c> check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check use costs.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts, AbilityShortcut ability,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// check action
			return !user.Actions.BlockActionUse &&
				// delay time
				user.Battle.DelayTime <= 0 &&
				// conditions
				this.conditions.Check(user) == true &&
				// check use costs
				(checkUseCosts == false ||
					// item consume
					(this.CheckItems(user) == true &&
						// user change
						this.useCost.CanUse(user, localVariables, selectedData) == true)) &&
				// time
				(checkTime == false ||
					AbilityState.CounterAttack == ability.State ||
					user.Battle.CanUse(this.GetActionCost(user, ability, localVariables, selectedData))) &&
				// ability combo
				this.CanUseCombo(user.Abilities.LastAbility != null ? user.Abilities.LastAbility.Setting : null) == true &&
				// turn based attack/general ability
				(user.Battle.IsReuseBlocked(ability) == true ? false :
					(AbilityState.BaseAttack == ability.State ||
						AbilityState.CounterAttack == ability.State ?
							user.Status.Effects.BlockAttack == false : // ability status effect BlockAttack = false
							user.Status.Effects.IsAbilityUseBlocked(ability) == false)); // check ability
		}

		/// <summary>
		/// Determines whether this instance can be chosen by the specified user.
		/// </summary>
		/// <returns><c>true</c> if this instance can be chosen by the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="checkTime">If set to <c>true</c> check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check use costs.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public bool CanChoose(Combatant user, bool checkTime, bool checkUseCosts, AbilityShortcut ability,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// check action
			return !user.Actions.BlockActionUse &&
				// delay time
				user.Battle.DelayTime <= 0 &&
				// conditions
				this.conditions.Check(user) == true &&
				// check use costs
				(checkUseCosts == false ||
					// item consume
					(this.CheckItems(user) == true &&
						// user change
						this.useCost.CanUse(user, localVariables, selectedData) == true)) &&
				// time
				(checkTime == false ||
					AbilityState.CounterAttack == ability.State ||
					user.Battle.CheckActionCost(this.GetActionCost(user, ability, localVariables, selectedData))) &&
				// ability combo
				this.CanUseCombo(user.Abilities.LastAbility != null ? user.Abilities.LastAbility.Setting : null) == true &&
				// turn based attack/general ability
				(user.Battle.IsReuseBlocked(ability) == true ? false :
					(AbilityState.BaseAttack == ability.State ||
						AbilityState.CounterAttack == ability.State ?
							user.Status.Effects.BlockAttack == false : // ability status effect BlockAttack = false
							user.Status.Effects.IsAbilityUseBlocked(ability) == false)); // check ability
		}

		/// <summary>
		/// Use costs the specified usage of this ability.
		/// </summary>
		/// <param name="user">The user of the ability.</param>
		/// <param name="ability">The ability to be used. Can be <c>null</c>.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="fromAction">Use is from an action (<c>true</c>) or only from ability machines.</param>
		public void UseCosts(Combatant user, AbilityShortcut ability,
			VariableHandler localVariables, SelectedDataHandler selectedData, bool fromAction)
		{
			// item consume
			this.ConsumeItems(user);
			// user change
			this.useCost.Use(user, user, null, 1, 1, ability, null, false, null, localVariables, selectedData);

			// Use count is only lowered when there is a shortcut; with onlyInBattle set, uses
			// outside battle are free.
			if (ability != null && (this.useCount.onlyInBattle == false || user.Battle.InBattle == true))
			{
				ability.UseCount--;
			}

			// Reuse is force started when the costs don't come from an action, so uses only from
			// ability machines still set reuse and delay.
			this.SetReuseAfter(user, ability, localVariables, selectedData, ActionReuseStartType.Calculation, !fromAction);
		}

		/// <summary>
		/// Uses the specified ability, using the user of the ability as access.
		/// </summary>
		/// <param name="ability">Ability.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="fromAction">If set to <c>true</c> is from action.</param>
		/// <param name="doCounter">If set to <c>true</c> do counter.</param>
		/// <param name="doUseCosts">If set to <c>true</c> do use costs.</param>
		/// <param name="damageFactor">Damage factor.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="calculationOptions">Calculation options.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="action">Action.</param>
		public void UseAccess(AbilityShortcut ability, Combatant user, System.Collections.Generic.List<Combatant> target,
			GameObject flyingTextTargetObject, bool fromAction, bool doCounter, bool doUseCosts,
			float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, AbilityAction action)
		{
			ORK.Access.Action.UseAbility(ability, user, target,
				flyingTextTargetObject, fromAction, doCounter, doUseCosts,
				damageFactor, damageMultiplier, calculationOptions, localVariables, selectedData, notify, action);
		}

		/// <summary>
		/// Uses this ability with the specified user and targets.
		/// </summary>
		/// <param name="ability">Ability.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="fromAction">If set to <c>true</c> is from action.</param>
		/// <param name="doCounter">If set to <c>true</c> do counter.</param>
		/// <param name="doUseCosts">If set to <c>true</c> do use costs.</param>
		/// <param name="damageFactor">Damage factor.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="calculationOptions">Calculation options.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="action">Action.</param>
		public void Use(AbilityShortcut ability, Combatant user, System.Collections.Generic.List<Combatant> target,
			GameObject flyingTextTargetObject, bool fromAction, bool doCounter, bool doUseCosts,
			float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, AbilityAction action)
		{
			this.userCalculationSchematics.UsePreSchematic(user, target, action);

			for (int i = 0; i < target.Count; i++)
			{
				this.targetCalculationSchematics.UsePreSchematic(target[i], user, action);
			}

			// auto damage multipliers
			this.TargetSelection.autoDamageMultipliers.Use(ref damageMultiplier, target.Count, user,
				localVariables, selectedData);

			// investigate action results, starting with miss
			ActionResults results = new ActionResults();

			// damage type
			DamageType damageType = null;
			// The damage type is only looked up when animating; with animate off it stays null, so
			// no evade animation plays on a miss.
			if (calculationOptions == null || calculationOptions.animate == true)
			{
				// The ability's own damage type takes priority over its type's; if the chosen
				// asset is empty the value stays null without falling back.
				if (ability.Setting.ownDamageType == true)
				{
					if (ability.Setting.damageType.StoredAsset != null)
					{
						damageType = ability.Setting.damageType.StoredAsset.Settings;
					}
				}
				else if (ability.Setting.TypeData != null)
				{
					if (ability.Setting.TypeData.damageType.StoredAsset != null)
					{
						damageType = ability.Setting.TypeData.damageType.StoredAsset.Settings;
					}
				}
			}

			// use costs
			if (doUseCosts == true)
			{
				this.UseCosts(user, ability, localVariables, selectedData, fromAction);
			}

			// action results
			int hitCount = 0;

			// effects
			bool hitChanges = false;
			bool criticalChanges = false;

			// calculate action results
			if (calculationOptions == null || UseTargetChanges.None != calculationOptions.useTargetChanges)
			{
				for (int i = 0; i < target.Count; i++)
				{
					// Reflect swaps the list entry itself, so the caller's list is changed: the
					// later counter loop skips this slot (user equals target) and the post
					// schematics run on the user.
					if (this.reflectable == true && target[i].Status.Effects.Reflect == true)
					{
						target[i] = user;
					}

					// scan target
					if (this.scanTarget == true && user.IsPlayerControlled() == true &&
						target[i].IsEnemy(user) == true)
					{
						List<Area> areas = new List<Area>();
						if (ORK.Game.Area != null)
						{
							areas.Add(ORK.Game.Area);
						}
						ORK.Game.Bestiary.SetComplete(target[i], areas, this.scanIgnoreNotScanable, this.scanIgnoreNoEntry);
					}

					// data call for chances
					DataCall call = this.hitChance.NeedsCall == false &&
						this.criticalChance.NeedsCall == false &&
						(this.criticalChance.hasCritical == false ||
							this.targetCriticalUseRegular == false ||
							this.targetCriticalDamageMultiplier.NeedsCall == false) &&
						this.stealChance.NeedsCall == false ? null :
						new DataCall(user, target[i], localVariables, selectedData);

					// predetermined hit
					CombatantBattleActionResult predetermined =
						action == null || action.PredeterminedResults == null ?
						CombatantBattleActionResult.None :
						action.PredeterminedResults.GetResult(target[i]);

					// blocked
					if ((predetermined == CombatantBattleActionResult.None ?
						(this.targetIgnoreStatusChangeBlocks == false &&
						((AbilityState.BaseAttack == ability.State ||
							AbilityState.CounterAttack == ability.State) ?
							target[i].Status.Effects.IsAttackChangesBlocked() == true :
							target[i].Status.Effects.IsAbilityChangesBlocked(ability) == true)) :
						CombatantBattleActionResult.Block == predetermined) == true)
					{
						results.block++;
						if (target[i].Setting.blockFlyingTextsBlocking == false)
						{
							ORK.Access.Battle.ShowBlockFlyingText("", target[i], flyingTextTargetObject, ability);
						}
					}
					// hit
					else if ((predetermined == CombatantBattleActionResult.None ?
							this.hitChance.CheckTargetChance(user, call, (i == 0), ref hitChanges) :
						CombatantBattleActionResult.Hit == predetermined ||
						CombatantBattleActionResult.Critical == predetermined) == true)
					{
						// hitCount counts every hit, even one on a dead target that is not revived
						// and so gets no changes.
						hitCount++;

						// revive
						bool doRevive = target[i].Status.IsDead == true && this.revive == true &&
							target[i].Setting.Death.noRevive == false;
						// Dead targets only take changes when this hit revives them; a dead target
						// that can't be revived is still counted as hit but nothing is applied.
						if (target[i].Status.IsDead == false || doRevive == true)
						{
							if (doRevive == true)
							{
								// The target is set alive before any changes are applied, so the
								// changes act on a living combatant.
								target[i].Status.DeathState = CombatantDeathState.Alive;
								if (calculationOptions == null || calculationOptions.animate == true)
								{
									target[i].Animations.Play(ORK.AnimationTypes.revive);
								}
							}

							// check end state
							if (AbilityState.BaseAttack == ability.State ||
								AbilityState.CounterAttack == ability.State)
							{
								target[i].Status.Effects.CheckEndAttack();
							}
							else
							{
								target[i].Status.Effects.CheckEndAbility(ability);
							}

							// critical hit
							if ((predetermined == CombatantBattleActionResult.None ?
								this.criticalChance.CheckTargetChance(user, call, (i == 0), ref criticalChanges) :
								CombatantBattleActionResult.Critical == predetermined) == true)
							{
								// With Use Regular Changes the regular changes run with the
								// critical multiplier applied as well, e.g. a multiplier of 2 and
								// a damage multiplier of 1.5 give 3; the critical changes after
								// that use the plain multiplier.
								if (this.targetCriticalUseRegular == true)
								{
									// use target changes
									if (calculationOptions == null || calculationOptions.useTargetChanges == UseTargetChanges.All)
									{
										for (int t = 0; t < this.targetChange.Length; t++)
										{
											if (this.targetChange[t].CanUse(user,
												target[i], action) == true)
											{
												this.targetChange[t].Use(user, target[i], flyingTextTargetObject,
													damageFactor, damageMultiplier *
													this.targetCriticalDamageMultiplier.GetValue(call),
             										ability, results, true, damageType, localVariables, selectedData);
											}
										}
									}
									else if (UseTargetChanges.One == calculationOptions.useTargetChanges)
									{
										// In One mode the index must be within bounds for the
										// array; an index out of range applies no change and
										// raises no error.
										if (calculationOptions.targetChangeIndex >= 0 &&
											calculationOptions.targetChangeIndex < this.targetChange.Length &&
											this.targetChange[calculationOptions.targetChangeIndex].CanUse(user,
												target[i], action) == true)
										{
											this.targetChange[calculationOptions.targetChangeIndex].Use(
												user, target[i], flyingTextTargetObject,
												damageFactor, damageMultiplier *
												this.targetCriticalDamageMultiplier.GetValue(call),
             									ability, results, true, damageType, localVariables, selectedData);
										}
									}
								}
								if (this.targetCriticalChange != null)
								{
									// use target changes
									if (calculationOptions == null || calculationOptions.useTargetChanges == UseTargetChanges.All)
									{
										for (int t = 0; t < this.targetCriticalChange.Length; t++)
										{
											if (this.targetCriticalChange[t].CanUse(user,
												target[i], action) == true)
											{
												this.targetCriticalChange[t].Use(user, target[i], flyingTextTargetObject,
												damageFactor, damageMultiplier, ability, results, true, damageType,
												localVariables, selectedData);
											}
										}
									}
									else if (UseTargetChanges.One == calculationOptions.useTargetChanges)
									{
										if (calculationOptions.targetChangeIndex >= 0 &&
											calculationOptions.targetChangeIndex < this.targetCriticalChange.Length &&
											this.targetCriticalChange[calculationOptions.targetChangeIndex].CanUse(user,
												target[i], action) == true)
										{
											this.targetCriticalChange[calculationOptions.targetChangeIndex].Use(
												user, target[i], flyingTextTargetObject,
												damageFactor, damageMultiplier, ability, results, true, damageType,
												localVariables, selectedData);
										}
									}
								}
							}
							// normal hit
							else
							{
								// use target changes
								if (calculationOptions == null || calculationOptions.useTargetChanges == UseTargetChanges.All)
								{
									for (int t = 0; t < this.targetChange.Length; t++)
									{
										if (this.targetChange[t].CanUse(user,
											target[i], action) == true)
										{
											this.targetChange[t].Use(user, target[i], flyingTextTargetObject,
												damageFactor, damageMultiplier, ability, results, false, damageType,
												localVariables, selectedData);
										}
									}
								}
								else if (UseTargetChanges.One == calculationOptions.useTargetChanges)
								{
									if (calculationOptions.targetChangeIndex >= 0 &&
										calculationOptions.targetChangeIndex < this.targetChange.Length &&
										this.targetChange[calculationOptions.targetChangeIndex].CanUse(user,
											target[i], action) == true)
									{
										this.targetChange[calculationOptions.targetChangeIndex].Use(
											user, target[i], flyingTextTargetObject,
											damageFactor, damageMultiplier, ability, results, false, damageType,
											localVariables, selectedData);
									}
								}
							}

							// turn based order changes
							this.turnBasedOrderChanges.Use(user, target[i], localVariables, selectedData);

							// steal items
							this.stealChance.Steal(user, target[i], call);
						}
					}
					// miss
					else
					{
						results.miss++;
						if (target[i].Setting.blockFlyingTextsMiss == false)
						{
							ORK.Access.Battle.ShowMissFlyingText("", target[i], flyingTextTargetObject, ability);
						}

						// damage type evade animation
						if (damageType != null && damageType.useEvade == true &&
							(ORK.BattleSettings.playDamageAnim == true ||
							CombatantActionState.InAction != target[i].Actions.ActionState))
						{
							target[i].Animations.Play(damageType.evadeAnimationType);
						}

						this.hitChance.PlayTargetMissSchematic(user, target[i], localVariables, selectedData);
					}
				}

				// reset predetermined results (if use once)
				if (action != null && action.PredeterminedResults != null &&
					action.PredeterminedResults.useOnce == true)
				{
					action.PredeterminedResults = null;
				}
			}


			// to self
			if ((calculationOptions == null || calculationOptions.useUserChanges) &&
				(this.userChangeTargetHitOnly == false || hitCount > 0))
			{
				// data call for chances
				DataCall call = this.hitChance.NeedsCall == false &&
					this.criticalChance.NeedsCall == false &&
					(this.criticalChance.hasCritical == false ||
						this.userCriticalUseRegular == false ||
						this.userCriticalDamageMultiplier.NeedsCall == false) ?
								null : new DataCall(user, localVariables, selectedData);
				// hit chance
				if (this.hitChance.CheckUserChance(user, call, hitChanges) == true)
				{
					if (this.criticalChance.CheckUserChance(user, call, criticalChanges) == true)
					{
						if (this.userCriticalUseRegular == true)
						{
							this.userChange.Use(user, user, null,
								damageFactor, damageMultiplier *
								this.userCriticalDamageMultiplier.GetValue(call),
                         		ability, null, true, damageType, localVariables, selectedData);
						}
						this.userCriticalChange.Use(user, user, null,
							damageFactor, damageMultiplier, ability, null, true, damageType, localVariables, selectedData);
					}
					else
					{
						this.userChange.Use(user, user, null,
							damageFactor, damageMultiplier, ability, null, false, damageType, localVariables, selectedData);
					}
				}
				else
				{
					this.hitChance.PlayUserMissSchematic(user, localVariables, selectedData);
				}
			}

			// counter
			if (doCounter == true && this.counterable == true)
			{
				for (int i = 0; i < target.Count; i++)
				{
					if (user != target[i])
					{
						// In real time battles the counter runs but no counter is stored in the
						// results; in other systems only counters that succeeded are added.
						if (ORK.Battle.IsRealTime() == true)
						{
							target[i].Abilities.UseCounter(user);
						}
						else if (target[i].Abilities.UseCounter(user) == true)
						{
							results.AddCounter(target[i]);
						}
					}
				}
			}

			// call global machine
			if (this.callGlobalMachine == true)
			{
				// The global machine is called with the user as both machine and starting object,
				// once per use, whatever the hits were.
				GlobalMachineAsset globalMachine = this.globalMachine.StoredAsset;
				if (globalMachine != null)
				{
					globalMachine.Settings.Call(user, user, null);
				}
			}

			// Post schematics run after changes, counters and the global machine, in the same
			// order as the pre schematics: the user first, then each target.
			this.userCalculationSchematics.UsePostSchematic(user, target, action);
			for (int i = 0; i < target.Count; i++)
			{
				this.targetCalculationSchematics.UsePostSchematic(target[i], user, action);
			}

			// notify receives the counted block, miss and counter results only when a callback was
			// given.
			if (notify != null)
			{
				notify(results);
			}
		}

		/// <summary>
		/// Sets the ability reuse after using it.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <param name="startType">Start type.</param>
		/// <param name="forceStart">If set to <c>true</c> force start.</param>
		public void SetReuseAfter(Combatant user, AbilityShortcut ability,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionReuseStartType startType, bool forceStart)
		{
			// The call is created lazily and shared between the reuse and the delay value.
			DataCall call = null;

			// reuse time
			ReuseTimeSettings reuseTime = this.ownReuseTime == true ? this.reuseTime : ORK.BattleSettings.abilityReuseTime;
			// In multi use mode the DataCall is always built, because the reuse settings handle
			// the ability themselves.
			if (reuseTime.multiUse == true)
			{
				call = new DataCall(user, localVariables, selectedData);
				if (ability != null)
				{
					reuseTime.SetAbility(user, startType, forceStart, ability.ID, call);
				}
			}
			else
			{
				ReuseTime reuse = reuseTime.GetReuseTime(user, startType, forceStart);
				if (reuse != null && reuse.reuse.NeedsCall == true)
				{
					call = new DataCall(user, localVariables, selectedData);
				}
				if (reuse != null && ability != null)
				{
					reuse.reuse.SetAbility(user, ability.ID, call);
				}
			}

			// delay time
			DelayTime delay = this.ownDelay == true ?
				this.delayTime.GetDelayTime(user, startType, forceStart) :
				ORK.BattleSettings.abilityDelayTime.GetDelayTime(user, startType, forceStart);
			if (delay != null)
			{
				// The call made for reuse is reused for the delay; a new one is only created when
				// none exists and the delay value needs one.
				if (call == null && delay.delayTimeValue.NeedsCall == true)
				{
					call = new DataCall(user, localVariables, selectedData);
				}
				// The delay time overwrites the user's current delay and isn't added to it; CanUse
				// and CanChoose reject any use while it is above 0.
				user.Battle.DelayTime = delay.delayTimeValue.GetValue(call);
			}
		}

		/// <summary>
		/// Predetermines the results of this ability on all targets.
		/// </summary>
		/// <returns>The results.</returns>
		/// <param name="ability">Ability.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public ActionResultsPredetermined PredetermineResults(AbilityShortcut ability, Combatant user,
			List<Combatant> target, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// One result per target in list order; a reflected target is stored under the user.
			ActionResultsPredetermined results = new ActionResultsPredetermined();

			// These flags are kept for all targets, as in Use, and pass chance state from one
			// target to the next.
			bool hitChances = false;
			bool criticalChances = false;

			for (int i = 0; i < target.Count; i++)
			{
				Combatant actionTarget = target[i];
				// check reflect
				if (this.reflectable == true && actionTarget.Status.Effects.Reflect == true)
				{
					// Unlike Use, reflection here only changes a local copy, so the caller's list
					// is left as is while the result is stored under the user.
					actionTarget = user;
				}

				// data for needed calls
				DataCall call = this.hitChance.NeedsCall == false &&
					this.criticalChance.NeedsCall == false ? null : new DataCall(user, actionTarget,
						localVariables, selectedData);
				
				// blocked
				if (this.targetIgnoreStatusChangeBlocks == false &&
					((AbilityState.BaseAttack == ability.State ||
						AbilityState.CounterAttack == ability.State) ?
						actionTarget.Status.Effects.IsAttackChangesBlocked() == true :
					actionTarget.Status.Effects.IsAbilityChangesBlocked(ability) == true))
				{
					results.Add(actionTarget, CombatantBattleActionResult.Block);
				}
				// hit
				else if (this.hitChance.CheckTargetChance(user, call, (i == 0), ref hitChances) == true)
				{
					// revive
					bool doRevive = actionTarget.Status.IsDead == true && this.revive == true &&
						actionTarget.Setting.Death.noRevive == false;
					// A dead target that can't be revived gets no entry at all, so Use later rolls
					// for it live.
					if (actionTarget.Status.IsDead == false || doRevive == true)
					{
						// critical hit
						if (this.criticalChance.CheckTargetChance(user, call, (i == 0), ref criticalChances) == true)
						{
							// A critical hit is reported as Block if any critical target change
							// (or regular change, when critical reuses regular changes) would be
							// blocked for this target; Use later applies Block without running
							// changes.
							if (this.PredetermineCriticalBlockedHit(user, actionTarget) == true)
							{
								results.Add(actionTarget, CombatantBattleActionResult.Block);
							}
							else
							{
								results.Add(actionTarget, CombatantBattleActionResult.Critical);
							}
						}
						// normal hit
						else
						{
							if (this.PredetermineBlockedHit(user, actionTarget) == true)
							{
								results.Add(actionTarget, CombatantBattleActionResult.Block);
							}
							else
							{
								results.Add(actionTarget, CombatantBattleActionResult.Hit);
							}
						}
					}
				}
				// miss
				else
				{
					results.Add(actionTarget, CombatantBattleActionResult.Miss);
				}
			}

			return results;
		}

		/// <summary>
		/// Determines if the target will be blocked when hit.
		/// </summary>
		/// <returns><c>true</c> if the target will be blocked; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		protected virtual bool PredetermineBlockedHit(Combatant user, Combatant target)
		{
			// A normal hit counts as blocked if any regular target change would be blocked for
			// this target.
			for (int t = 0; t < this.targetChange.Length; t++)
			{
				if (this.targetChange[t].PredetermineBlocked(user, target) == true)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines if the target will be blocked when hit with a critical hit.
		/// </summary>
		/// <returns><c>true</c> if blocked; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		protected virtual bool PredetermineCriticalBlockedHit(Combatant user, Combatant target)
		{
			// The regular changes are only checked when critical hits use them as well.
			if (this.targetCriticalUseRegular == true)
			{
				for (int t = 0; t < this.targetChange.Length; t++)
				{
					if (this.targetChange[t].PredetermineBlocked(user, target) == true)
					{
						return true;
					}
				}
			}
			// targetCriticalChange is read without a null check here, unlike in Use.
			for (int t = 0; t < this.targetCriticalChange.Length; t++)
			{
				if (this.targetCriticalChange[t].PredetermineBlocked(user, target) == true)
				{
					return true;
				}
			}
			return false;
		}
	}
}
