using System;
using System.Collections;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect setting.
	/// </summary>
	[TextCodeEditor(typeof(StatusEffectAsset),
		"Status Effect", "<statuseffect.", 
		new string[] {
			"<statuseffect.name=",
			"<statuseffect.shortname=",
			"<statuseffect.description=",
			"<statuseffect.icon=",
			"<statuseffect.custom guid=\"",
			"<statuseffect.type.name=",
			"<statuseffect.type.shortname=",
			"<statuseffect.type.description=",
			"<statuseffect.type.icon=",
			"<statuseffect.type.custom guid=\""},
		new string[] {
			"Name",
			"Short Name",
			"Description",
			"Icon",
			"Custom Content",
			"Type Name",
			"Type Short Name",
			"Type Description",
			"Type Icon",
			"Type Custom Content"})]
	[EditorLanguageExport("StatusEffect")]
	public class StatusEffectSetting : BaseLanguageDataWithType<StatusEffectTypeAsset, StatusEffectType>,
		IStatusChanged, IStatusBonus
	{
		/// <summary>
		/// The status effect type.
		/// </summary>
		[EditorHelp("Status Effect Type",
			"Select the status effect type of this status effect.\n" +
			"The effect type can be used to display only selected effects in HUDs " +
			"or remove all effects of a selected type in abilities, items or schematics.", "")]
		[EditorFoldout("Base Settings", "Base status effect settings.", "")]
		public AssetSelection<StatusEffectTypeAsset> type = new AssetSelection<StatusEffectTypeAsset>();

		/// <summary>
		/// Priority of this status effect.
		/// </summary>
		[EditorHelp("Priority", "Set the priority of this effect.\n" +
			"All applied status effects of a combatant are sorted ascending by their priority, " +
			"i.e. the lowest priority number will be the first status effect.", "")]
		public int priority = 0;

		/// <summary>
		/// Determines if this status effect is hidden.
		/// </summary>
		[EditorHelp("Hidden", "This status effect is hidden from the player.\n" +
			"It won't be displayed in any listing (e.g. in HUDs), only if printed directly using text codes.", "")]
		[EditorSeparator]
		public bool hidden = false;

		/// <summary>
		/// Determines if this status effect will stored within save games.
		/// </summary>
		[EditorHelp("Save Game", "This status effect will be saved in save games when applied to a combatant.\n" +
			"If disabled, the status effect isn't saved with a combatant's status.", "")]
		public bool saveGame = true;

		/// <summary>
		/// The user snapshot.
		/// </summary>
		[EditorHelp("User Snapshot", "Calculations using the user's status will use the status information at the time the effect was applied.\n"
			+ "This'll create a copy of the user combatant for this effect, but it'll not have access to the original user's group. "
			+ "Status changes done by this effect on the user will still use the original user, not the copy.\n"
			+ "The user is the combatant who cast the effect on the target.")]
		[EditorSeparator]
		public bool userSnapshot = false;

		/// <summary>
		/// The local variables.
		/// </summary>
		[EditorHelp("Local Variables", "Select which local variables the status effect will use:\n" +
			"- Cast: Uses variables coming from the effect cast (e.g. from a schematic). " +
			"No local variables if cast doesn't have any.\n" +
			"- Copy Cast: Create a new instance copying the cast variables. " +
			"No local variables if cast doesn't have any.\n" +
			"- Copy Cast New: Like 'Copy Cast', but creates a new instance if cast doesn't have local variables.\n" +
			"- New: Creates a new instance ignoring cast variables.\n\n" +
			"Please note that hit chance always uses cast local variables.")]
		public EffectLocalDataType localVariables = EffectLocalDataType.Cast;

		/// <summary>
		/// The local selected data.
		/// </summary>
		[EditorHelp("Local Selected Data", "Select which local selected data the status effect will use:\n" +
			"- Cast: Uses selected data coming from the effect cast (e.g. from a schematic). " +
			"No local selected data if cast doesn't have any.\n" +
			"- Copy Cast: Create a new instance copying the cast selected data. " +
			"No local selected data if cast doesn't have any.\n" +
			"- Copy Cast New: Like 'Copy Cast', but creates a new instance if cast doesn't have local selected data.\n" +
			"- New: Creates a new instance ignoring cast selected data.\n\n" +
			"Please note that hit chance always uses cast selected data.")]
		public EffectLocalDataType localSelectedData = EffectLocalDataType.Cast;

		/// <summary>
		/// Determines if this status effect is stackable.
		/// </summary>
		[EditorHelp("Stackable", "Select if this status effect is stackable (i.e. can be applied multiple times):\n" +
			"- None: Not stackable, the effect can only be applied once.\n" +
			"- Enabled: The effect is stackable. Each effect in the stack is it's own instance.\n" +
			"- Once Per Combatant: The effect is stackable, but can only be applied once per caster " +
			"(i.e. combatant that casts the effect on the target).\n" +
			"- Single Instance: The effect is stackable, but only uses a single instance " +
			"(i.e. status changes are only used once for the stack).", "")]
		[EditorFoldout("Stack Settings", "Optionally allow applying this effect multiple times, stacking the effect.")]
		public EffectStacking stackable = EffectStacking.None;

		/// <summary>
		/// Determines if the max stack is used.
		/// </summary>
		[EditorHelp("Set Max Stack",
			"Set the maximum number of times this status effect can be stacked.\n" +
			"If disabled, the effect can be stacked without limitations.", "")]
		[EditorCondition("stackable", EffectStacking.None)]
		[EditorElseCondition]
		public bool setMaxStack = false;

		/// <summary>
		/// The maximum stack count.
		/// </summary>
		[EditorHelp("Max Stack Count", "Define the maximum number of times this status effect can be stacked.", "")]
		[EditorIndent]
		[EditorCondition("setMaxStack", true)]
		[EditorEndCondition]
		[EditorLimit(1, false)]
		public int maxStack = 99;

		/// <summary>
		/// Reduce the stack and reapply the stacked effect.
		/// </summary>
		[EditorHelp("Reapply On Remove",
			"Cause a reapply on the stack when reducing the stack count.\n" +
			"This doesn't add a new count to the stack, only reapplies the remaining stack " +
			"(e.g. to update duration or status changes).")]
		[EditorCondition("stackable", EffectStacking.SingleInstance)]
		public bool stackSingleReapplyOnRemove = false;

		/// <summary>
		/// End all effects on the stack when one of the stacked effects' duration runs out.
		/// </summary>
		[EditorHelp("End Stack On Duration",
			"End all stacked status effects when one of the stacked effects' duration runs out.", "")]
		[EditorElseCondition]
		public bool endStackOnDuration = false;

		/// <summary>
		/// Cause a recast of all effect in the stack.
		/// </summary>
		[EditorHelp("Recast On Stack",
			"Recast all stacked status effects when reapplying one of the stacked effects or " +
			"adding a new effect to the stack.", "")]
		[EditorEndFoldout]
		[EditorEndCondition(2)]
		public bool recastOnStack = false;

		/// <summary>
		/// If hit chance is used.
		/// </summary>
		[EditorHelp("Use Hit Chance",
			"Use a chance check to determine if this status effect will be applied to the target.\n" +
			"If disabled, the status effect will always be applied.\n"
			+ "This can be overridden by the different apply status effect settings (e.g. in abilities and items).", "")]
		[EditorFoldout("Hit Chance", "Optionally use a chance check to determine if this status effect will be applied to the target.")]
		public bool useHitChance = false;

		/// <summary>
		/// The hit chance.
		/// </summary>
		[EditorHelp("Hit Chance (%)", "Define the hit chance.\n" +
			"The status effect applies if a random float number between two values " +
			"(default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
		[EditorEndFoldout]
		[EditorCondition("useHitChance", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> hitChance;

		/// <summary>
		/// Determines if the player can have any action selection.
		/// </summary>
		[EditorHelp("Block All Actions",
			"The combatant can't select or perform any actions.\n" +
			"The turns are blocked as long as the status effect is active.\n"
			+ "If you want to use turn based durations for a status effect using 'Block All Actions', please use the 'Battle Turn' variants "
			+ "(e.g. 'Battle Turn End' instead of 'Turn End'). Otherwise the effect might never run out due to the combatant not getting an individual turn.", "")]
		[EditorFoldout("Effect States",
			"Status effects can prevent a combatant from using certain battle actions, " +
			"stop it's movement or reflect damage.", "")]
		public bool blockAllActions = false;

		/// <summary>
		/// Determines if the player can move.
		/// </summary>
		[EditorHelp("Stop Movement",
			"The combatant can't physically move, i.e. change its position.", "")]
		public bool stopMovement = false;

		/// <summary>
		/// Force the AI.
		/// </summary>
		[EditorHelp("Force AI Controlled",
			"The combatant will be AI controlled.", "")]
		public bool forceAIControlled = false;

		/// <summary>
		/// Automatic attack.
		/// </summary>
		[EditorHelp("Auto Attack", "The combatant automatically attacks the enemy using base attack.", "")]
		[EditorSeparator]
		public bool autoAttack = false;

		/// <summary>
		/// Automatic attack of allies.
		/// </summary>
		[EditorHelp("Attack Allies", "The combatant automatically attacks allies.", "")]
		public bool attackAllies = false;

		/// <summary>
		/// The block attack.
		/// </summary>
		[EditorHelp("Block Attack", "The combatant can't use its base attack.", "")]
		[EditorSeparator]
		public bool blockAttack = false;

		/// <summary>
		/// The block defending.
		/// </summary>
		[EditorHelp("Block Defend", "The combatant can't use the defend command.", "")]
		public bool blockDefend = false;

		/// <summary>
		/// The block escaping.
		/// </summary>
		[EditorHelp("Block Escape", "The combatant can't use the escape command.", "")]
		public bool blockEscape = false;

		/// <summary>
		/// Block equipment changes.
		/// </summary>
		[EditorHelp("Block Equipment", "The combatant can't change equipment.", "")]
		public bool blockEquipmentChange = false;

		/// <summary>
		/// Block class slot changes.
		/// </summary>
		[EditorHelp("Block Class Slots", "The combatant can't change class slots.", "")]
		public bool blockClassSlotChange = false;

		/// <summary>
		/// Block command usage.
		/// </summary>
		[EditorHelp("Block Command", "The combatant can't give commands to other combatants.", "")]
		public bool blockCommand = false;

		/// <summary>
		/// Reflecting abilities.
		/// </summary>
		[EditorHelp("Reflect Abilities", "Abilities set to be reflectable will be thrown back on the ability user.", "")]
		[EditorSeparator]
		public bool reflectAbilities = false;

		/// <summary>
		/// Immunity to turn-based effects.
		/// </summary>
		[EditorHelp("No Turn Order Change", "The combatant is immune to turn order changes ('Turn Based' battles).", "")]
		public bool noTurnOrderChange = false;

		/// <summary>
		/// Immunity to turn removal.
		/// </summary>
		[EditorHelp("No Turn Remove", "The combatant is immune to removing his turn ('Turn Based' battles).", "")]
		public bool noTurnRemove = false;

		/// <summary>
		/// Block casting cancel.
		/// </summary>
		[EditorHelp("Block Cast Cancel", "Blocks canceling of action casting.\n" +
			"Casting an action can't be canceled while this effect is active.")]
		[EditorSeparator]
		public bool blockCastCancel = false;

		/// <summary>
		/// Block action cancel.
		/// </summary>
		[EditorHelp("Block Action Cancel", "Blocks canceling of actions.\n" +
			"Using an action can't be canceled while this effect is active.")]
		public bool blockActionCancel = false;

		/// <summary>
		/// Determines if the combatant is unable to use an ability.
		/// </summary>
		[EditorHelp("Block Abilities",
			"The combatant can't use any abilities.\n" +
			"If disabled, you can optionally define abilities and ability types that will be blocked.", "")]
		[EditorFoldout("Ability Use Blocks", "Optionally block using abilities while this status effect is applied.")]
		public bool blockAbilities = false;

		/// <summary>
		/// Limit the ability uses.
		/// </summary>
		[EditorCondition("blockAbilities", false)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LimitAbility blockAbilityUse = new LimitAbility();

		/// <summary>
		/// Determines if the combatant is unable to use an item.
		/// </summary>
		[EditorHelp("Block Items", "The combatant can't use any items.\n" +
			"If disabled, you can optionally define items and item types that will be blocked.", "")]
		[EditorFoldout("Item Use Blocks", "Optionally block using items while this status effect is applied.")]
		public bool blockItems = false;

		/// <summary>
		/// Limit the item uses.
		/// </summary>
		[EditorCondition("blockItems", false)]
		[EditorEndCondition]
		[EditorEndFoldout(3)]
		public LimitItem blockItemUse = new LimitItem();

		/// <summary>
		/// The deactivation type.
		/// </summary>
		[EditorHelp("End After",
			"The status effect ends after:\n" +
			"- None: The status effect won't be removed.\n" +
			"- Turn Start: A defined number of turns at the start of the target's turn.\n" +
			"- Turn End: A defined number of turns at the end of the target's turn.\n" +
			"- Time: A defined amount of seconds.\n" +
			"- Action Start: A defined number of actions where started by the target.\n" +
			"- Action End: A defined number of actions where ended by the target.\n" +
			"- Battle Turn Start: A defined number of battle turns at the start of the turn.\n" +
			"- Battle Turn End: A defined number of battle turns at the end of the turn.\n" +
			"- Phase Start: A defined number of phases at the start of a phase ('Phase' battles only).\n" +
			"- Phase End: A defind number of phases at the end of a phase ('Phase' battles only).\n" +
			"- Custom: When a schematic uses a 'Custom Status Effect' node with a matching key on the combatant.\n" +
			"- Status Value Change: A defined status value of the target was changed.\n" +
			"- Selected As Target: When the target was selected as a target of an action.\n" +
			"- Death: When the target died (but before adding a death action).\n\n" +
			"Please note that battle turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles " +
			"and are independent of individual combatants.\n" +
			"In 'Active Time' battles, a battle turn lasts until each combatant (that's able to) has performed 1 action.\n" +
			"End and start happen at the same time, as when a battle turn ends, the next starts immediately.", "")]
		[EditorFoldout("End Settings",
			"Define when the status effect ends and optionally change other status effects or use an action " +
			"at the effect's end.", "")]
		public EndAfterType endAfter = EndAfterType.None;

		/// <summary>
		/// The duration until the effect ends.
		/// </summary>
		[EditorHelp("Duration", "The duration until the effect will end.\n" +
			"Depends on the 'End After' setting, e.g. the duration will be defined in turns, " +
			"time (in seconds) or number of actions.", "")]
		[EditorCondition("endAfter", EndAfterType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> endAfterDuration;

		/// <summary>
		/// If time will be reduced in battle.
		/// </summary>
		[EditorHelp("In Battle", "The time will be reduced when the combatant is in battle.", "")]
		[EditorCondition("endAfter", EndAfterType.Time)]
		public bool endAfterTimeInBattle = true;

		/// <summary>
		/// If time will be reduced in field mode.
		/// </summary>
		[EditorHelp("In Field", "The time will be reduced when the combatant is in the field (i.e. not in battle).", "")]
		[EditorEndCondition]
		public bool endAfterTimeInField = true;

		/// <summary>
		/// The end user extra turn.
		/// </summary>
		[EditorHelp("User Extra Turn/Action",
			"Add an extra turn/action when the user applies the effect to itself.\n" +
			"E.g. use this to avoid a 1 turn effect to be removed right after applying it.", "")]
		[EditorCondition("endAfter", EndAfterType.TurnEnd)]
		[EditorCondition("endAfter", EndAfterType.ActionEnd)]
		[EditorCondition("endAfter", EndAfterType.BattleTurnEnd)]
		[EditorEndCondition]
		public bool endUserExtraTurn = false;

		/// <summary>
		/// End after every phase.
		/// </summary>
		[EditorHelp("Any Phase", "Duration is reduced during any faction's phase.")]
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.PhaseStart)]
		[EditorCondition("endAfter", EndAfterType.PhaseEnd)]
		public bool endAnyPhase = true;

		/// <summary>
		/// End after user's phase.
		/// </summary>
		[EditorHelp("User Phase",
			"Duration is reduced during the user's phase.\n" +
			"The user is the combatant who applied the status effect to the target.")]
		[EditorCondition("endAnyPhase", false)]
		public bool endUserPhase = false;

		/// <summary>
		/// End after target's phase.
		/// </summary>
		[EditorHelp("Target Phase",
			"Duration is reduced during the target's phase.\n" +
			"The target is the combatant with the status effect applied.")]
		[EditorEndCondition(2)]
		public bool endTargetPhase = true;

		/// <summary>
		/// The custom key.
		/// </summary>
		[EditorHelp("Custom Key", "The duration is reduced when a 'Custom Status Effect' node with a matching key is used.")]
		[EditorSeparator]
		[EditorWidth(true)]
		[EditorCondition("endAfter", EndAfterType.Custom)]
		[EditorEndCondition]
		public string endCustomKey = "";

		/// <summary>
		/// The status value change check.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.StatusValueChange)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusValueChangeCheck endStatusValueChange;

		/// <summary>
		/// Select end only by a user of the effect.
		/// </summary>
		[EditorHelp("Only By User",
			"Only used when effect's user selects the effect's target as a target of an action.\n" +
			"The user is the combatant who applied the status effect to the target.")]
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.SelectedAsTarget)]
		public bool endSelectedAsTargetOnlyUser = true;

		/// <summary>
		/// Select end by allies of the effect's user.
		/// </summary>
		[EditorHelp("By Allies", "Used when allies select the effect's target as a target of an action.")]
		[EditorCondition("endSelectedAsTargetOnlyUser", false)]
		public bool endSelectedAsTargetAllies = false;

		/// <summary>
		/// Select end by enemies of the effect's user.
		/// </summary>
		[EditorHelp("By Enemies", "Used when enemies select the effect's target as a target of an action.")]
		[EditorEndCondition(2)]
		public bool endSelectedAsTargetEnemies = true;

		/// <summary>
		/// Ends after the user performs an action.
		/// </summary>
		[EditorHelp("Is Action User", "The effect's target is the user of the action.")]
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.ActionStart)]
		[EditorCondition("endAfter", EndAfterType.ActionEnd)]
		public bool endIsActionUser = true;

		/// <summary>
		/// Ends after the target is a target of an action.
		/// </summary>
		[EditorHelp("Is Action Target", "The effect's target is a target of the action.")]
		public bool endIsActionTarget = false;

		/// <summary>
		/// Select end by a user of the effect.
		/// </summary>
		[EditorHelp("Only By User",
			"Only used when effect's user is the user of the action.\n" +
			"The user is the combatant who applied the status effect to the target.")]
		[EditorIndent]
		[EditorCondition("endIsActionTarget", true)]
		public bool endActionTargetOnlyUser = true;

		/// <summary>
		/// Select end by allies of the effect's user.
		/// </summary>
		[EditorHelp("By Allies", "Used when an ally of the effect's target is the user of the action.")]
		[EditorIndent]
		[EditorCondition("endActionTargetOnlyUser", false)]
		public bool endActionTargetAllies = false;

		/// <summary>
		/// Select end by enemies of the effect's user.
		/// </summary>
		[EditorHelp("By Enemies", "Used when an enemy of the effect's target is the user of the action.")]
		[EditorIndent]
		[EditorEndCondition(3)]
		public bool endActionTargetEnemies = true;

		/// <summary>
		/// If the status effect is removed by a chance check.
		/// </summary>
		[EditorHelp("Use End Chance",
			"Use a chance check to determine if this status effect will end after the defined turns.\n" +
			"The end chance check will be repeated each turn until it's removed.\n" +
			"If disabled, the status effect will always end after the defined turns.", "")]
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.TurnStart)]
		[EditorCondition("endAfter", EndAfterType.TurnEnd)]
		[EditorCondition("endAfter", EndAfterType.ActionStart)]
		[EditorCondition("endAfter", EndAfterType.ActionEnd)]
		[EditorCondition("endAfter", EndAfterType.BattleTurnStart)]
		[EditorCondition("endAfter", EndAfterType.BattleTurnEnd)]
		[EditorCondition("endAfter", EndAfterType.PhaseStart)]
		[EditorCondition("endAfter", EndAfterType.PhaseEnd)]
		[EditorCondition("endAfter", EndAfterType.Custom)]
		public bool useEndChance = false;

		/// <summary>
		/// The end chance.
		/// </summary>
		[EditorHelp("End Chance (%)", "Define the end chance.\n" +
			"The status effect ends if a random float number between two values " +
			"(default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
		[EditorCondition("useEndChance", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> endChance;

		/// <summary>
		/// The action checks reducing the duration.
		/// </summary>
		[EditorFoldout("Action Checks", "Define which actions will reduce the duration.\n" +
			"Don't add any action check to use any action.")]
		[EditorEndFoldout]
		[EditorCondition("endAfter", EndAfterType.ActionStart)]
		[EditorCondition("endAfter", EndAfterType.ActionEnd)]
		[EditorCondition("endAfter", EndAfterType.SelectedAsTarget)]
		[EditorEndCondition]
		[EditorAutoInit]
		public EffectActionCheckSettings endAfterActionCheck;

		/// <summary>
		/// Set behaviour of reapply.
		/// </summary>
		[EditorHelp("On Recast",
			"Set how a recast of the status effect will change the turn/time end:\n" +
			"- Add: The default turns/time is added to the current amount of turns/time.\n" +
			"- Reset: The turns/time is reset to the default value.\n" +
			"- None: The turns/time won't change when reapplying the effect.", "")]
		[EditorSeparator]
		[EditorCondition("endAfter", EndAfterType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public EffectRecast effectRecast = EffectRecast.Reset;

		/// <summary>
		/// If an effect will automatically be removed at the end of a battle.
		/// </summary>
		[EditorHelp("End With Battle", "The status effect will be removed at the end of a battle.", "")]
		[EditorSeparator]
		public bool endWithBattle = false;

		/// <summary>
		/// If an effect will automatically be removed on attack.
		/// </summary>
		[EditorHelp("End On Attack", "The status effect will be removed if the combatant is hit by a base attack.", "")]
		public bool endOnAttack = false;

		/// <summary>
		/// If an effect will automatically be removed on combatants death.
		/// </summary>
		[EditorHelp("End On Death", "The status effect will be removed if the combatant dies.", "")]
		public bool endOnDeath = true;

		/// <summary>
		/// The ability effects that removes this effect.
		/// </summary>
		[EditorHelp("End On Abilities",
			"The status effect will be removed if any ability is used on the combatant.\n" +
			"The combatant must be hit by the ability, if the ability misses, the status effect won't be removed.\n" +
			"If disabled, you can optionally define abilities and ability types that will remove the status effect.\n" +
			"If the ability misses, the effect won't be removed.", "")]
		[EditorFoldout("End On Ability", "Optionally end the status effect when an ability is used on the combatant.")]
		public bool endOnAbilities = false;

		/// <summary>
		/// Limit the ends by abilities.
		/// </summary>
		[EditorCondition("endOnAbilities", false)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LimitAbility endOnAbilityUse = new LimitAbility();

		/// <summary>
		/// The item effects that removes this effect.
		/// </summary>
		[EditorHelp("End On Items",
			"The status effect will be removed if any item is used on the combatant.\n" +
			"If disabled, you can optionally define items and item types that will remove the status effect.", "")]
		[EditorFoldout("End On Item", "Optionally end the status effect when an item is used on the combatant.")]
		public bool endOnItems = false;

		/// <summary>
		/// Limit the ends by items.
		/// </summary>
		[EditorCondition("endOnItems", false)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LimitItem endOnItemUse = new LimitItem();

		/// <summary>
		/// The animations.
		/// </summary>
		[EditorFoldout("Animation Settings", "A status effect can change a combatant's animations.\n" +
			"Use this to have different animations for e.g. poisoned combatants.\n" +
			"Only animations defined by the selected animation settings will be overridden on the combatant.", "")]
		[EditorEndFoldout]
		public Animations.AnimationsFieldBattle animations = new Animations.AnimationsFieldBattle();

		/// <summary>
		/// The prefab.
		/// </summary>
		[EditorFoldout("Spawn Prefabs",
			"A status effect can spawn prefabs on the combatant when applied.\n"
			+ "They will be removed when the effect ends.", "")]
		[EditorEndFoldout(3)]
		[EditorArray("Add Prefab", "Add a prefab to the list.", "", "Remove", "Remove this prefab from the list.", "",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Prefab", "This prefab will be spawned when the status effect is applied and destroyed when it ends.", "" })]
		public EffectPrefab[] prefab = new EffectPrefab[0];

		/// <summary>
		/// The effect changes setting.
		/// </summary>
		[EditorFoldout("Change Settings",
			"Define what happens when this status effect is applied.", "",
			new string[] { "Status Changes", "Add status changes that are used by this status effect.\n" +
			"E.g. change a status value, use a schematic or block changes to a status value.", "" })]
		[EditorEndFoldout]
		[EditorArray("Add Status Change", "Add a change that will be used, e.g. changing a status value or status effect.", "", "Remove", "Remove this change.", "",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Status Change", "Define the change that will be used.", "" })]
		public EffectStatusChange[] statusChange = new EffectStatusChange[0];

		// slot change

		/// <summary>
		/// The additional equipment slot.
		/// </summary>
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be added.", "")]
		[EditorFoldout("Equipment Slot Changes", "Status effects can add additional equipment slots " +
			"and block/remove equipment slots.", "")]
		[EditorTitleLabel("Additional Equipment Slots")]
		[EditorArray("Add Equipment Slot", "Adds an additional equipment slot to the combatant.", "", "Remove", "Removes the equipment slot.", "",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Equipment Slot", "Select the equipment slot that will be used.", "" })]
		public AssetSelection<EquipmentSlotAsset>[] addEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];

		/// <summary>
		/// The blocked slot.
		/// </summary>
		[EditorHelp("Blocked Slot", "Select the equipment slot that will be blocked.", "")]
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorTitleLabel("Blocked Equipment Slots")]
		[EditorArray("Add Blocked Slot", "Adds a blocked equipment slot to the combatant.", "", "Remove", "Removes the blocked equipment slot.", "",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Equipment Slot", "Select the equipment slot that will be used.", "" })]
		public AssetSelection<EquipmentSlotAsset>[] blockedEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];

		/// <summary>
		/// The status bonus settings.
		/// </summary>
		[EditorFoldout("Status Bonuses",
			"Add bonus settings.\n" +
			"Bonuses can be given to chances, status values, attack/defence modifiers and change status effects.\n" +
			"Each bonus setting can depend on the game's difficulty.", "")]
		[EditorEndFoldout]
		public BonusSettings bonus = new BonusSettings();

		/// <summary>
		/// The random status bonus settings.
		/// </summary>
		[EditorFoldout("Random Status Bonuses", "Add random status bonuses to this status effect.\n" +
			"The bonuses are added to each instance of the status effect.", "")]
		[EditorEndFoldout]
		public RandomStatusBonusSettings randomBonus = new RandomStatusBonusSettings();

		// modifier
		/// <summary>
		/// Sets the attack modifier.
		/// </summary>
		[EditorTitleLabel("Set Attack Modifiers")]
		[EditorArray("Add Attack Modifier", "Adds an attack modifier change.\n"
			+ "Status value changes of abilities and items can use the attack modifiers of status effects and "
			+ "equipment if they're set up to allow effect modifiers.", "",
			"Remove", "Removes this attack modifier.", "", removeCheckField="modifier",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Attack Modifier", "Select the attack modifier and attribute that will be used.\n"
			+ "Status value changes of abilities and items can use the attack modifiers of status effects and "
			+ "equipment if they're set up to allow effect modifiers.", "" })]
		[EditorFoldout("Effect Modifier Settings",
			"Change the combatant's attack/defence modifiers used by status value " +
			"changes (abilities/items that allow effect modifiers).", "")]
		public AttackModifierAttributeSelection[] setAttackModifier = new AttackModifierAttributeSelection[0];

		/// <summary>
		/// Sets the defence modifier.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Set Defence Modifiers")]
		[EditorEndFoldout(2)]
		[EditorArray("Add Defence Modifier", "Adds a defence modifier change.", "",
			"Remove", "Removes this defence modifier.", "", removeCheckField="modifier",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Defence Modifier", "Select the defence modifier and attribute that will be used.", "" })]
		public DefenceModifierAttributeSelection[] setDefenceModifier = new DefenceModifierAttributeSelection[0];

		/// <summary>
		/// If this status effect can automatically be applied.
		/// </summary>
		[EditorHelp("Auto Apply", "This status effect can automatically be applied.", "")]
		[EditorFoldout("Auto Apply Settings",
			"Status effects can automatically be applied to combatants when certain conditions are met.", "")]
		public bool autoApply = false;

		/// <summary>
		/// The auto apply conditions.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("autoApply", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusConditionSettings applyConditions;

		/// <summary>
		/// If this status effect can automatically be removed.
		/// </summary>
		[EditorHelp("Auto Remove", "This status effect can automatically be removed.", "")]
		[EditorFoldout("Auto Remove Settings",
			"Status effects can automatically be removed from combatants when certain conditions are met.", "")]
		public bool autoRemove = false;

		/// <summary>
		/// The auto remove conditions.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("autoRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusConditionSettings removeConditions;

		/// <summary>
		/// If this status effect can be replaced.
		/// </summary>
		[EditorHelp("Auto Replacement", "This status effect can automatically be replaced "
			+ "with a different effect when this effect is applied.", "")]
		[EditorFoldout("Auto Replacement Settings",
			"Status effects can automatically be replaced with a diffrent effect " +
			"when applied when certain conditions are met.\n" +
			"Please note that this only happens when applying a status effect and " +
			"doesn't affect already applied status effects of a combatant.", "")]
		public bool autoReplacement = false;

		/// <summary>
		/// The replacement status effect.
		/// </summary>
		[EditorHelp("Replacement Status Effect", "Select the status effect that will replace this status effect.\n" +
			"Please note that this only happens when applying a status effect and " +
			"doesn't affect already applied status effects of a combatant.\n" +
			"If no status effect is selected, replacement will be ignored and the original status effect will be used.", "")]
		[EditorCondition("autoReplacement", true)]
		[EditorAutoInit]
		public AssetSelection<StatusEffectAsset> replacementEffect;

		/// <summary>
		/// The combatant scope.
		/// </summary>
		[EditorHelp("Combatant Scope",
			"Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve " +
			"(same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, " +
			"followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator]
		public MenuCombatantScope replacementConditionScope = MenuCombatantScope.Current;

		/// <summary>
		/// The combatants needed.
		/// </summary>
		[EditorHelp("Combatants Needed", "Either all or only one combatant must match the defined status conditions.", "")]
		[EditorCondition("replacementConditionScope", MenuCombatantScope.Current)]
		[EditorElseCondition]
		[EditorEndCondition]
		public Needed replacementCombatantsNeeded = Needed.All;

		/// <summary>
		/// The replacement conditions.
		/// </summary>
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusConditionSettings replacementConditions;

		/// <summary>
		/// The custom settings.
		/// </summary>
		[EditorFoldout("Custom Settings",
			"Add custom settings and functionality by extending from the 'BaseCustomSettingsType' class.\n" +
			"See the 'DebugCustomSettingsType' class for an example implementation.\nFor status effects, " +
			"the 'Use' function will receive the 'StatusEffect' instance of the status effect as instance.")]
		[EditorEndFoldout]
		public CustomSettings customSettings = new CustomSettings();

		/// <summary>
		/// Custom status effect UI.
		/// </summary>
		[EditorHelp("Own Effect UI", "Use a different status effect UI setup for this status effect.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this status effect.", "",
			new string[] { "Custom Status Effect UI",
				"Optionally override the default status effect UI setup for this effect.", "" })]
		public bool ownEffectUI = false;

		/// <summary>
		/// The status effect UI settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownEffectUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UI.UIStatusEffectSettings effectUI;

		/// <summary>
		/// The flying text.
		/// </summary>
		[EditorHelp("Own Flying Texts", "Override the default status effect flying text settings.", "")]
		[EditorFoldout("Information Overrides",
			"Optionally override battle info, notifications or console texts for this item.", "",
			new string[] { "Flying Texts",
				"A flying text can be displayed when this status effect is applied and removed to a combatant.", "" }, initialState = false)]
		public bool ownFlyingText = false;

		/// <summary>
		/// The flying text settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Flying Text", "Add flying text settings.", "", "Remove", "Remove this flying text settings.", "",
			isCopy = true, isMove = true,
			foldout = true,
			foldoutText = new string[] { "Flying Text", "Define the flying texts that will be displayed and for which group they're used.", "" })]
		[EditorCondition("ownFlyingText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AlliedStateSettings<StatusEffectFlyingTextSettings>[] flyingText;

		/// <summary>
		/// Time formatting override.
		/// </summary>
		[EditorHelp("Own Time Formatting", "Override the default time formatting settings ('UI > Text Display Settings').\n" +
			"Used to display the time duration of the status effect.", "")]
		[EditorFoldout("Time Formatting", "Used to display the time duration of the status effect.")]
		public bool ownTimeFormat = false;

		/// <summary>
		/// The time format settings.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownTimeFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimeFormatSettings timeFormat;

		/// <summary>
		/// Bonus display override.
		/// </summary>
		[EditorHelp("Own Bonus Display", "This status effect overrides the default 'Bonus Display' for status effects defined in 'UI > Text Display Settings'.")]
		[EditorFoldout("Bonus Display", "Define how bonuses will be displayed when using the '<bonus>' text code in the " +
			"descriptions of status effects, equipment, passive abilities, classes and combatants.", "")]
		public bool ownBonusDisplay = false;

		/// <summary>
		/// The auto add bonus display.
		/// </summary>
		[EditorFoldout("Status Effect Auto Add Display", "Define how status effects that will be automatically applied " +
			"will be displayed when using the '<effectadd>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownBonusDisplay", true)]
		[EditorAutoInit]
		public StatusEffectBonusTexts bonusDisplayAutoAdd;

		/// <summary>
		/// The auto remove bonus display.
		/// </summary>
		[EditorFoldout("Status Effect Auto Remove Display", "Define how status effects that will be automatically removed " +
			"will be displayed when using the '<effectremove>' text code in the bonus text.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusEffectBonusTexts bonusDisplayAutoRemove;

		/// <summary>
		/// The apply text.
		/// </summary>
		[EditorHelp("Own Apply Text", "This status effect overrides the default console apply effect text.", "")]
		[EditorFoldout("Console Texts", "A status value can override the default console texts.", "")]
		public bool ownConsoleApply = false;

		/// <summary>
		/// The apply console text settings.
		/// </summary>
		[EditorFoldout("Apply Effect Text", "The text displayed for applying this status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleApply", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleApply;

		/// <summary>
		/// The reapply text.
		/// </summary>
		[EditorHelp("Own Reapply Text", "This status effect overrides the default console reapply effect text.", "")]
		[EditorSeparator]
		public bool ownConsoleReapply = false;

		/// <summary>
		/// The reapply console text settings.
		/// </summary>
		[EditorFoldout("Reapply Effect Text", "The text displayed for reapplying this status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleReapply", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleReapply;

		/// <summary>
		/// The remove text.
		/// </summary>
		[EditorHelp("Own Remove Text", "This status effect overrides the default console remove effect text.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;

		/// <summary>
		/// The remove console text settings.
		/// </summary>
		[EditorFoldout("Remove Effect Text", "The text displayed for removing this status effect.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleRemove;

		/// <summary>
		/// The miss text.
		/// </summary>
		[EditorHelp("Own Miss Text", "This status effect overrides the default console miss effect text.", "")]
		[EditorSeparator]
		public bool ownConsoleMiss = false;

		/// <summary>
		/// The miss console text settings.
		/// </summary>
		[EditorFoldout("Miss Effect Text", "The text displayed for failing to apply this status effect due to hit chance.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleMiss", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleMiss;

		/// <summary>
		/// The immune text.
		/// </summary>
		[EditorHelp("Own Immune Text", "This status effect overrides the default console immune effect text.", "")]
		[EditorSeparator]
		public bool ownConsoleImmune = false;

		/// <summary>
		/// The immune console text settings.
		/// </summary>
		[EditorFoldout("Immune Effect Text", "The text displayed for failing to apply this status effect due to immunity.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleImmune", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusEffect consoleImmune;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusEffectSetting"/> class.
		/// </summary>
		public StatusEffectSetting()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusEffectSetting"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public StatusEffectSetting(string name) : base(name)
		{
		}

		/// <summary>
		/// Sets the data from the loaded dataobject.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// Base data is loaded first so the upgrade steps below act on the already restored
			// fields and can overwrite them.
			base.SetData(data);

			// Legacy upgrade: an old "blockChangesAttacks" flag means block-change settings were
			// stored directly in the data. They are moved into the custom bonus settings.
			if (data.Contains<bool>("blockChangesAttacks"))
			{
				var statusBonus = new BlockStatusChange();
				statusBonus.SetData(data);

				// Only an upgrade that actually blocks something touches the bonus settings.
				// Otherwise an empty custom bonus would be switched on for every old effect.
				if (statusBonus.HasAny)
				{
					// An existing custom bonus is kept and only its block change is replaced. A
					// new one is created only when custom bonuses were off, because 'custom' may
					// not have been set up then.
					if (!bonus.useCustomBonus)
					{
						bonus.useCustomBonus = true;
						bonus.custom = new StatusBonusSetting();
					}

					bonus.custom.blockChange = statusBonus;
				}
			}
			// Legacy upgrade: status value changes, effect schematics, end effect changes and the
			// end action used to be separate fields. If any of them is present, they are all
			// merged into the single 'statusChange' array.
			if (data.ContainsArray<DataObject>("statusValueChange") || data.ContainsArray<DataObject>("effectSchematic")
				|| data.ContainsArray<DataObject>("endEffectChange") || data.Contains<bool>("useEndAction"))
			{
				// The merge order is value changes, then schematics, then end effect changes, then
				// the end action. The order of the resulting array follows this sequence.
				var newList = new List<EffectStatusChange>();
				// GetFileArray returns null when a key is missing, so each list is checked before
				// it is read. Old data may hold only some of these fields.
				var list = data.GetFileArray("statusValueChange");
				if (list != null)
				{
					for (var i = 0; i < list.Length; ++i)
					{
						newList.Add(EffectStatusChange.UpgradeData(list[i]));
					}
				}
				list = data.GetFileArray("effectSchematic");
				if (list != null)
				{
					for (var i = 0; i < list.Length; ++i)
					{
						newList.Add(EffectStatusChange.UpgradeData(list[i]));
					}
				}
				list = data.GetFileArray("endEffectChange");
				if (list != null)
				{
					for (var i = 0; i < list.Length; ++i)
					{
						newList.Add(EffectStatusChange.UpgradeData(list[i]));
					}
				}

				// The end action is stored as flat fields on the effect data itself rather than as
				// an array. That is why the whole 'data' object is passed to the upgrade.
				var useEndAction = false;
				data.Get("useEndAction", ref useEndAction);
				if (useEndAction)
				{
					newList.Add(EffectStatusChange.UpgradeEndActionData(data));
				}

				// This replaces any 'statusChange' array that base.SetData loaded. When a legacy
				// key is found, the merged legacy entries take its place.
				this.statusChange = newList.ToArray();
			}
		}

		/// <summary>
		/// Determines whether this instance is ability type blocked the specified type.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability type blocked the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		public bool IsAbilityTypeBlocked(AbilityType type)
		{
			// Blocking all abilities takes precedence, so the type list is only consulted when
			// 'blockAbilities' is off. This matches the editor, which hides the list while the
			// flag is on.
			return this.blockAbilities || this.blockAbilityUse.ContainsType(type);
		}

		/// <summary>
		/// Determines whether this instance is ability use blocked the specified ability.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability use blocked the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		public bool IsAbilityUseBlocked(AbilityShortcut ability)
		{
			// Same precedence rule as the type check: the per-ability list only matters when not
			// every ability is blocked.
			return this.blockAbilities || this.blockAbilityUse.Contains(ability);
		}

		/// <summary>
		/// Determines whether this instance is item type blocked the specified type.
		/// </summary>
		/// <returns><c>true</c> if this instance is item type blocked the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		public bool IsItemTypeBlocked(ItemType type)
		{
			// Blocking all items takes precedence over the item type list.
			return this.blockItems || this.blockItemUse.ContainsType(type);
		}

		/// <summary>
		/// Determines whether this instance is item use blocked the specified item.
		/// </summary>
		/// <returns><c>true</c> if this instance is item use blocked the specified item; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		public bool IsItemUseBlocked(ItemShortcut item)
		{
			// Blocking all items takes precedence over the per-item list.
			return this.blockItems || this.blockItemUse.Contains(item);
		}

		/// <summary>
		/// Determines whether this instance [is ability end restricted] the specified ability.
		/// </summary>
		/// <returns><c>true</c> if this instance [is ability end restricted] the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		public bool EndOnAbility(AbilityShortcut ability)
		{
			// With 'endOnAbilities' on, any ability ends the effect and the list is ignored.
			// Whether the ability hit is decided by the caller.
			return this.endOnAbilities || this.endOnAbilityUse.Contains(ability);
		}

		/// <summary>
		/// Determines whether this instance is item end restricted the specified item.
		/// </summary>
		/// <returns><c>true</c> if this instance is item end restricted the specified item; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		public bool EndOnItem(ItemShortcut item)
		{
			// With 'endOnItems' on, any item ends the effect and the list is ignored.
			return this.endOnItems || this.endOnItemUse.Contains(item);
		}

		/// <summary>
		/// Checks the automatic status effect settings.
		/// </summary>
		/// <param name="c">Target combatant.</param>
		public void CheckAuto(Combatant c)
		{
			// Removal is checked before applying. When the remove conditions hold, the apply
			// conditions are never evaluated, so an effect whose two condition sets both match
			// stays off.
			if (this.AutoRemove(c))
			{
				// Removing is only attempted when the effect is applied, which avoids a redundant
				// remove call and its side effects.
				if (c.Status.Effects.IsApplied(this))
				{
					c.Status.Effects.Remove(this, false, null);
				}
			}
			else if (this.autoApply && !c.Status.Effects.IsApplied(this) && this.applyConditions.Check(c))
			{
				// The combatant is passed as its own user, because an auto applied effect has no
				// separate caster. Applying is skipped when the effect is already present, so
				// repeated checks don't stack it.
				c.Status.Effects.Add(this, c, null, false, true, null, null, null);
			}
		}

		/// <summary>
		/// Checks if this status effect can be replaced by another effect.
		/// </summary>
		/// <returns><c>true</c>, if the effect can be replaced, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Replacing effect.</param>
		public virtual bool CheckEffectReplacement(Combatant combatant, ref StatusEffectSetting effect)
		{
			// Without a selected replacement asset, replacement is ignored and the original effect
			// stays. The ref parameter is then left unchanged.
			if (this.autoReplacement && this.replacementEffect.StoredAsset != null)
			{
				// The 'Current' scope checks only the combatant itself, and 'Combatants Needed'
				// does not apply here.
				if (this.replacementConditionScope == MenuCombatantScope.Current)
				{
					if (this.replacementConditions.Check(combatant))
					{
						effect = this.replacementEffect.StoredAsset.Settings;
						return true;
					}
				}
				else
				{
					// 'ok' records whether at least one member matched. For 'All', an empty member
					// list must not count as a match.
					var ok = false;
					var combatantList = new List<Combatant>();

					combatant.Group.GetMembers(this.replacementConditionScope, ref combatantList);

					for (var i = 0; i < combatantList.Count; ++i)
					{
						if (this.replacementConditions.Check(combatantList[i]))
						{
							ok = true;
							// With 'One', the first matching member is enough and replacement
							// happens right away.
							if (Needed.One == this.replacementCombatantsNeeded)
							{
								effect = this.replacementEffect.StoredAsset.Settings;
								return true;
							}
						}
						else if (this.replacementCombatantsNeeded == Needed.All)
						{
							return false;
						}
					}
					// This is reached for 'All' only when every member matched and the list was
					// not empty. For example, 3 members that all match give true, while 0 members
					// give false.
					if (this.replacementCombatantsNeeded == Needed.All && ok)
					{
						effect = this.replacementEffect.StoredAsset.Settings;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance [is automatic remove] the specified c.
		/// </summary>
		/// <returns><c>true</c> if this instance [is automatic remove] the specified c; otherwise, <c>false</c>.</returns>
		/// <param name="c">C.</param>
		public bool AutoRemove(Combatant c)
		{
			// Both the flag and the conditions must hold. With 'autoRemove' off, removeConditions
			// is never checked.
			return this.autoRemove && this.removeConditions.Check(c);
		}

		/// <summary>
		/// Notify a global status change.
		/// </summary>
		public virtual void NotifyStatusChanged()
		{

		}

		/// <summary>
		/// Notify a status value change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="id">Status value id.</param>
		/// <param name="id2">Second status value id.</param>
		/// <param name="change">Change.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2, float change)
		{
			// This only flags the combatant for a later auto apply/remove check instead of running
			// CheckAuto here. Several changes in a row then lead to a single re-evaluation.
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Notify a Status value change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="id">Status value id.</param>
		/// <param name="id2">Second status value id.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2)
		{
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Notify a status change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void NotifyStatusChanged(Combatant combatant)
		{
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Notify a status value change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusValue statusValue, int change)
		{
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Notify a status effect change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Status effect.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusEffect effect)
		{
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Notify a class status value change on a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="instance">Class instance.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, ClassShortcut instance)
		{
			combatant.Status.Effects.MarkAutoEffectCheck();
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			// TypeData may be null when no effect type is selected. In that case the plain name is
			// returned without wrapping.
			var type = this.TypeData;
			if (type != null && type.wrapName)
			{
				// '<content>' in the type's wrap text is replaced by the effect's own name, and
				// then the type's own text codes are filled in. For example, a wrap of
				// "[<content>]" and the name "Poison" give "[Poison]".
				var uiText = type.nameWrap.Current;
				uiText.Replace("<content>", base.GetName());
				uiText.ReplaceContent(type);
				return uiText.Text;
			}
			return base.GetName();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The Short name.</returns>
		public override string GetShortName()
		{
			var type = this.TypeData;
			if (type != null && type.wrapName)
			{
				// Uses the same wrap text as GetName, with the short name inserted as the content.
				var uiText = type.nameWrap.Current;
				uiText.Replace("<content>", base.GetShortName());
				uiText.ReplaceContent(type);
				return uiText.Text;
			}
			return base.GetShortName();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			var des = base.GetDescription();
			// The bonus preview is only built when the description contains the '<bonus>' code, so
			// descriptions without it skip the work.
			if (des.Contains("<bonus>"))
			{
				var info = this.GetStatusBonus();
				des = info.GetBonusTexts(des);
			}
			return des;
		}

		/// <summary>
		/// Gets the type asset.
		/// </summary>
		/// <value>The type asset.</value>
		public override StatusEffectTypeAsset TypeAsset
		{
			get
			{
				return this.type.StoredAsset;
			}
		}

		/// <summary>
		/// Gets an UI element.
		/// </summary>
		/// <returns>The effect UI.</returns>
		/// <param name="uiKey">UI key.</param>
		public virtual object GetEffectUI(string uiKey)
		{
			// UI lookup order: the effect's own UI, then the effect type's UI, then the global
			// default. Each step is used only if the previous one gave null for this key.
			object value = null;
			if (this.ownEffectUI)
			{
				value = this.effectUI.Get(uiKey).Get();
			}
			if (value == null && this.TypeData != null && this.TypeData.ownEffectUI)
			{
				value = this.TypeData.effectUI.Get(uiKey).Get();
			}
			if (value == null)
			{
				value = ORK.UISettings.defaultStatusEffectUI.Get(uiKey).Get();
			}
			return value;
		}

		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			// The preview is built without a combatant (null), so it shows only the bonuses
			// defined by this effect.
			var info = new StatusPreviewInformation(null);
			this.GetStatusBonus(ref info);
			return info;
		}

		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		/// <param name="info">Information.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			// Defence modifier overrides are written after the general bonuses. For the same
			// modifier ID, this effect's chosen attribute index replaces whatever the bonus
			// settings put there.
			this.bonus.GetBonus(ref info);
			for (var i = 0; i < this.setDefenceModifier.Length; ++i)
			{
				// Entries without a selected modifier asset are skipped because there is no ID to
				// key by.
				if (this.setDefenceModifier[i].modifier.StoredAsset != null)
				{
					info.defenceModifierID[this.setDefenceModifier[i].modifier.StoredAsset.Settings.ID] =
						this.setDefenceModifier[i].index;
				}
			}
		}
	}
}
