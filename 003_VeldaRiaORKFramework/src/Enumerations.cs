using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	#region Action

	/// <summary>
	/// Available action/ability operation types.
	/// </summary>
	public enum AbilityActionType
	{
		/// Useable ability.
		Ability,
		/// Base attack.
		BaseAttack,
		/// Counter attack.
		CounterAttack
	}

	/// <summary>
	/// Determines when the ability action execution should be reused by the combat system.
	/// </summary>
	public enum ActionReuseStartType
	{
		/// Reuse at the begin of an action, or another combat system cycle.
		Start,
		/// Reuse after the calculation has just been done.
		Calculation,
		/// Reuse after the execution has already been done.
		End
	}

	/// <summary>
	/// Available action selection types.
	/// </summary>
	public enum ActionSelectType
	{
		/// Use the time for selecting attack options.
		Attack,
		/// Use the time for selecting counterattack options.
		CounterAttack,
		/// Use the time for selecting ability options.
		Ability,
		/// Use the time for selecting item options.
		Item,
		/// Use the time for selecting defend option.
		Defend,
		/// Use the time for selecting escape option.
		Escape,
		/// Do nothing.
		Death,
		/// Do nothing.
		None,
		/// Change member action selection.
		ChangeMember,
		/// Class ability action selection.
		ClassAbility,
		/// Shortcut ability action selection.
		Shortcut,
		/// Ability of this type action selection.
		AbilityType,
		/// Item of this type action selection.
		ItemType,
		/// The container of the inventory slot is used for action selection.
		InventoryContainerSlot
	}

	/// <summary>
	/// Available action time decrease types.
	/// </summary>
	public enum ActionTimeDecreaseType
	{
		/// Decrease always.
		Always,
		/// Decrease only while choosing a command.
		WhileChoosing,
		/// Decrease only while waiting for action completion.
		WhileInAction
	}

	/// <summary>
	/// Available action types.
	/// </summary>
	public enum ActionType
	{
		/// Attack action type.
		Attack,
		/// Counterattack action type.
		CounterAttack,
		/// Ability action type.
		Ability,
		/// Item action type.
		Item,
		/// Defend action type.
		Defend,
		/// Escape action type.
		Escape,
		/// Do nothing.
		Death,
		/// Do nothing.
		None,
		/// Change member action type.
		ChangeMember,
		/// Battle join action type.
		Join,
		/// Grid movement action type.
		GridMove
	}

	/// <summary>
	/// Available types for adding battle actions.
	/// </summary>
	public enum BattleActionAddType
	{
		/// Try adding the action.
		Try,
		/// Add as the next action.
		NextAction,
		/// Add as a sub action.
		SubAction,
		/// Add outside of the battle order.
		OutsideBattleOrder
	}

	/// <summary>
	/// Available battle action results.
	/// </summary>
	public enum BattleActionResult
	{
		/// Action was a hit.
		Hit,
		/// Action was a critical hit.
		Critical,
		/// Action missed.
		Miss,
		/// Action was blocked.
		Block
	}

	/// <summary>
	/// Callback used for action calculation finished delegate.
	/// </summary>
	public delegate void ActionCalculationFinished(ActionResults results);

	/// <summary>
	/// Callback used for action finished delegate.
	/// </summary>
	public delegate void ActionFinished(BaseAction action);

	#endregion

	#region Actor

	/// <summary>
	/// Used by sensing value for checking if combatant is player sided.
	/// </summary>
	public enum ActorAlliedCheckType
	{
		/// Check original player group.
		Player,
		/// Use the machine object of the combatant side.
		MachineObject,	
		/// Check for the starting machine object.
		StartingObject
	}

	/// <summary>
	/// Used by ability inflicts for bonus value usage.
	/// </summary>
	public enum AddRandomBonus
	{
		/// Use all bonuses.
		All,
		/// Randomly choose a bonus.
		Random,
		/// First enabled fitting bonus.
		First,
		/// Uses chance selection to choose a bonus.
		ChanceSelection
	}

	/// <summary>
	/// Availble base attack range check types.
	/// </summary>
	public enum AffectRangeType
	{
		/// No range check is done.
		None,
		/// The range check is done during calculation phase.
		Calculation,
		/// The range check is done per execution.
		Execution
	}

	/// <summary>
	/// Available AI aggression types.
	/// </summary>
	public enum AggressionType
	{
		/// Always valid.
		Always,
		/// Valid when event is due to damage.
		OnDamage,
		/// Valid when event is due to selection.
		OnSelection,
		/// Valid when event is due to battle action.
		OnAction
	}

	/// <summary>
	/// Available wait/reset turn counter conditions for player action input.
	/// </summary>
	public enum AllowTurnControl
	{
		/// The player can not change the turn.
		None,
		/// Can always be changed.
		Always,
		/// Allowed only while choosing.
		WhileChoosing,
		/// Allowed only while waiting for action completion.
		WhileInAction
	}

	/// <summary>
	/// Available target types for auto attacking.
	/// </summary>
	public enum AutoAttackTargetType
	{
		/// All targets.
		All,
		/// Group targets.
		GroupTargets,
		/// Individual targets.
		IndividualTargets,
		/// Group and individual targets.
		GroupAndIndividual
	}

	/// <summary>
	/// Determines what will be used for auto attacking.
	/// </summary>
	public enum AutoAttackType
	{
		/// No automatically usage of an attack.
		None,
		/// Uses base attack ability.
		BaseAttack,
		/// Uses counter attack ability.
		CounterAttack,
		/// Uses an ability.
		Ability,
		/// Uses shortcut slot ability.
		ShortcutSlotAbility
	}

	/// <summary>
	/// Available automatically grid move types.
	/// </summary>
	public enum AutoGridMoveType
	{
		/// No automatically moving.
		None,
		/// Only uses grid for first combat turn.
		FirstAction,
		/// Always uses grid.
		Always
	}

	/// <summary>
	/// Available combatant action states.
	/// </summary>
	public enum CombatantActionState
	{
		/// In action, but no casting.
		Available,
		/// Currently in casting.
		Casting,
		/// In action.
		InAction,
		/// In action, but the end part of an actual action or action performance.
		EndingAction
	}

	/// <summary>
	/// Available combatant affiliation types.
	/// </summary>
	public enum CombatantAffiliationType
	{
		/// Player.
		Player,
		/// Ally.
		Ally,
		/// Enemy.
		Enemy
	}

	/// <summary>
	/// Available combatant battle action result types.
	/// </summary>
	public enum CombatantBattleActionResult
	{
		/// None value.
		None,
		/// Action was a hit.
		Hit,
		/// Action was a critical hit.
		Critical,
		/// Action missed.
		Miss,
		/// Action was blocked.
		Block
	}

	/// <summary>
	/// Available states for defeated combatants.
	/// </summary>
	public enum CombatantDeathState
	{
		/// Combatant is alive.
		Alive,
		/// Bound for death.
		Dying,		
		/// Combatant has been defeated.
		Dead
	}

	/// <summary>
	/// Levelcheck types used.
	/// </summary>
	public enum CombatantLevelCheckType
	{
		/// No level check.
		None,
		/// Base level check.
		Base,
		/// Class level check.
		Class
	}

	/// <summary>
	/// Available combatant level init types.
	/// </summary>
	public enum CombatantLevelInitType
	{
		/// Use what is defined in the group.
		Default,
		/// Use the level of the active player.
		Player,
		/// Randomly choose level.
		Random,
		/// Initializes with the specified variable.
		Variable,
		/// Uses formula to determine the level.
		Formula
	}

	/// <summary>
	/// Available combatant loot origins.
	/// </summary>
	public enum CombatantLootOrigin
	{
		/// No item origin.
		None,
		/// The item is obtained from beginning inventory.
		StartInventory,
		/// The item is obtained by usage of loot table.
		Loot,
		/// Both.
		Both
	}

	/// <summary>
	/// Available combatant scopes.
	/// </summary>
	public enum CombatantScope
	{
		/// Work with the complete group.
		Group,
		/// Deals only with single combatants.
		Individual
	}

	/// <summary>
	/// Available dialogue types for combatant selection.
	/// </summary>
	public enum CombatantSelectionDialogueType
	{
		/// Use the given entries.
		Defined,
		/// Battle members.
		BattleGroup,
		/// Non battle members.
		NonBattleGroup,
		/// Groups with initial member locked.
		LockedBattleGroup,
		/// All members.
		Members,
		/// Inactive members.
		InactiveMembers,
		/// Hidden members.
		HiddenMembers,
		/// Reserve member of the battle group.
		BattleReserve
	}

	/// <summary>
	/// Available combatant turn states.
	/// </summary>
	public enum CombatantTurnState
	{
		/// Before a turn started.
		BeforeTurn,
		/// While a turn.
		InTurn,
		/// At end of a turn.
		AfterTurn
	}

	/// <summary>
	/// Available consider options.
	/// </summary>
	public enum Consider
	{
		/// Yes.
		Yes,
		/// No.
		No,
		/// Ignore.
		Ignore
	}

	/// <summary>
	/// Available considering options for checking if another formation combatant is allowed.
	/// </summary>
	public enum ConsiderFormationCombatants
	{
		/// Ignore formation combatants.
		None,
		/// All other combatants available at the moment.
		All,
		/// Check if the other combatants are not in a formation.
		IgnoreFormation
	}

	/// <summary>
	/// Available object types for body parts.
	/// </summary>
	public enum BodyPartObjectType
	{
		/// Use the parent object.
		Parent,
		/// Use an empty object.
		Empty,
		/// Use a prefab.
		Prefab
	}
	

	#endregion

	#region Animation

	/// <summary>
	/// Available battle animation types.
	/// </summary>
	public enum BattleAnimationType
	{
		/// Ability animation.
		Ability,
		/// Item animation.
		Item,
		/// Defend animation.
		Defend,
		/// Escape animation.
		Escape,
		/// Death animation.
		Death,
		/// Do nothing.
		None,
		/// Retreat animation.
		Retreat,
		/// Enter battle animation.
		EnterBattle,
		/// Join battle animation.
		JoinBattle,
		/// Grid move animation.
		GridMove,
		/// Ability start animation.
		AbilityStart,
		/// Ability end animation.
		AbilityEnd,
		/// Item start animation.
		ItemStart,
		/// Item end animation.
		ItemEnd
	}

	#endregion

	#region AI

	/// <summary>
	/// Available grid move types.
	/// </summary>
	public enum AIGridMove
	{
		/// Move toward target.
		MoveTowardTarget, 
		/// Move from target.
		FleeFromTarget,
		/// Randomly choose move path.
		Random,
		/// Move combatant to target formation position.
		GridFormation,
		/// Move combatant to target cell type.
		GridCellType
	}

	/// <summary>
	/// Available grid move range types.
	/// </summary>
	public enum AIGridMoveRangeType
	{
		/// Move a maximum distance on the grid in this combat.
		Distance,
		/// Use the battle range template range type.
		BattleRangeTemplate,
		/// Use the custom range.
		Custom,
		/// Use the actual use range of the ability.
		UseRange
	}

	/// <summary>
	/// Available grid move target types.
	/// </summary>
	public enum AIGridMoveTargetType
	{
		/// <summary>
		/// Members have no explicit values, so they take 0 through 8 in declaration order: Nearest
		/// is 0, North 1, East 2, South 3, West 4, Front 5, Back 6, Left 7 and Right 8. Adding a
		/// member anywhere but the end, or reordering members, shifts every later value, so any
		/// number already stored or compared for these options would then name a different member.
		/// Nearest is 0, so it is also the default value of any field of this type that was never
		/// assigned.
		/// </summary>
		Nearest, 
		/// <summary>
		/// North, East, South and West are listed clockwise, so their values 1 to 4 rise in that
		/// turning order.
		/// </summary>
		North, 
		East, 
		South, 
		West,
		/// <summary>
		/// Front, Back, Left and Right form a second set of four with values 5 to 8. Unlike the
		/// compass set, they are not in turning order, because Back sits between Front and Left.
		/// Code therefore cannot step through this set by adding one to turn.
		/// </summary>
		Front,
		Back,
		Left,
		Right
	}

	/// <summary>
	/// Available individual ai rule target types.
	/// </summary>
	public enum AIRuleTargetType
	{
		/// Only select the acting combatant.
		Self, 
		/// Only select allies.
		Ally,  
		/// Only select foes.
		Enemy,  
		/// Select everybody.
		All,
		/// Member target.
		MemberTarget,
		/// Targeting members.
		TargetingMember
	}

	#endregion

	#region Availability

	/// <summary>
	/// States of an ability.
	/// </summary>
	public enum AbilityState
	{
		/// Ability is not available.
		None,
		/// Ability is no normal ability and is supposed to be base attack.
		BaseAttack, 
		/// Ability is no normal ability and is supposed to be couter attack.
		CounterAttack,
		/// Ability is a class ability.
		Class,
		/// Ability is learned by player.
		Learned,
		/// Ability is available by equipment.
		Equipment,
		/// Ability is available by a status effect.
		Temporary,
		/// Ability is available by its battle group.
		Group,
		/// Ability is learned by a class slot.
		LearnedClassSlot,
		/// Ability is available by its battle group and a class slot.
		GroupClassSlot
	}

	/// <summary>
	/// Available ability check types.
	/// </summary>
	public enum AbilityCheckType
	{
		/// Checks if player knows the ability.
		Known,
		/// Checks if player has learned the ability.
		Learned,
		/// Checks if player can use the ability throught its battle group.
		GroupAbility,
		/// Checks if player can use the ability temporarily.
		Temporary
	}

	/// <summary>
	/// Available equipment selection types.
	/// </summary>
	public enum AvailableEquipmentSelectionType
	{
		/// Use the default settings.
		Default,
		/// Use all available equipment to select from.
		All,
		/// Only available equipment listed inside the current template.
		Template,
		/// Only available equipment listed in the attached equipment category.
		Custom,
		/// Select no equipment.
		None
	}

	/// <summary>
	/// Available detail types for selection and inventory battle menu dialogue boxes.
	/// </summary>
	public enum BMTypeDisplay
	{
		/// Show type and label.
		Combined,
		/// Show only the type.
		Type,
		/// Show only the list label.
		List
	}

	/// <summary>
	/// Available combat scope for executing attacks ability.
	/// </summary>
	public enum BaseAttackScope
	{
		/// Current attack.
		Current,
		/// Specific index.
		Index,
		/// All attacks of that combatant.
		All
	}

	/// <summary>
	/// Available camera types during battle.
	/// </summary>
	public enum BattleCameraType
	{
		/// Use no camera type.
		None,
		/// Block schematics.
		BlockSchematics,
		/// Allow schematics.
		AllowSchematics
	}

	/// <summary>
	/// Available battle control block types.
	/// </summary>
	public enum BattleControlBlock
	{
		/// None
		None,
		/// Battle
		Battle,
		/// All Actions
		AllActions,
		/// Player Actions
		PlayerActions
	}

	/// <summary>
	/// Available behaviours when the leader of a grid formation dies.
	/// </summary>
	public enum BattleGridFormationLeaderDeath
	{
		/// Keep on moving.
		Keep,
		/// Break the formation.
		Break,
		/// Select new formation leader.
		Select
	}

	/// <summary>
	/// Available rotation types for grid formations.
	/// </summary>
	public enum BattleGridFormationRotation
	{
		/// Rotation not allowed, no pivot point.
		None,
		/// Rotation allowed by leader.
		Leader,
		/// Rotation alowed by selection, leader will only function as pivot point.
		Select
	}

	/// <summary>
	/// Available types for battle grids.
	/// </summary>
	public enum BattleGridType
	{
		/// Square.
		Square,
		/// Hexagonal.
		Hexagonal
	}

	/// <summary>
	/// Available battle menu modes.
	/// </summary>
	public enum BattleMenuMode
	{
		/// No mode.
		None,
		/// Command list.
		List,
		/// Ability type selection.
		AbilityType,
		/// Ability selection.
		Ability,
		/// Item type selection.
		ItemType,
		/// Item selection.
		Item,
		/// Target selection.
		Target,
		/// Equipment slot selection.
		EquipmentSlot,
		/// Equipment selection.
		Equipment,
		/// Command selection.
		Command,
		/// Change member selection.
		ChangeMember,
		/// AI type selection.
		AIType,
		/// AI behaviour slot selection.
		AIBehaviourSlot,
		/// AI behaviour selection.
		AIBehaviour,
		/// AI ruleset slot selection.
		AIRulesetSlot,
		/// AI ruleset selection.
		AIRuleset,
		/// Grid move.
		GridMove,
		/// Grid orientation.
		GridOrientation,
		/// Grid examine.
		GridExamine,
		/// Reset.
		Reset,
		/// Back.
		Back,
		/// Class slot selection.
		ClassSlot,
		/// Class slot class selection.
		ClassSlotClass,
		/// Single class selection.
		ClassSingle
	}

	/// <summary>
	/// Available target selection modes for battle menus.
	/// </summary>
	public enum BattleMenuTargetSelectionMode
	{
		/// Select the target after the action.
		AfterAction,
		/// Select the target before the action.
		BeforeAction
	}

	/// <summary>
	/// Available combat outcomes.
	/// </summary>
	public enum BattleOutcome
	{
		/// Waiting for outcome.
		None,
		/// Player won the battle.
		Victory,
		/// Player successfully escaped the battle.
		Escape,
		/// Player lost the battle.
		Defeat,
		/// Left the arena.
		LeaveArena
	}

	/// <summary>
	/// Available types for range.
	/// </summary>
	public enum BattleRangeType
	{
		/// Don't use a range type.
		None,
		/// Use predefined template.
		Template,
		/// Custom range to use.
		Custom
	}

	/// <summary>
	/// Available battle system types.
	/// </summary>
	public enum BattleSystemType
	{
		/// Turn based battle system.
		TurnBased,
		/// Active time battle system.
		ActiveTime,
		/// Real time battle system.
		RealTime,
		/// Phase battle system.
		Phase
	}

	/// <summary>
	/// Available bestiary learn types.
	/// </summary>
	public enum BestiaryLearnType
	{
		/// Bestiary data is not learned.
		None,
		/// Enemy is encountered.
		Encounter,
		/// Enemy is attacked.
		Attack,
		/// Enemy attacks the player.
		AttackedBy,
		/// Enemy is defeated by player.
		Death
	}

	/// <summary>
	/// Available blocked inventory slot display types.
	/// </summary>
	public enum BlockedSlotDisplayType
	{
		/// Blocked slots are still visible.
		Show,
		/// Blocked slots are visible but are displayed and inactive.
		Inactive,
		/// Blocked slots should be completely hidden.
		Hidden
	}

	/// <summary>
	/// Available button control move types.
	/// </summary>
	public enum ButtonControlMoveType
	{
		/// Use character controller for movement.
		CharacterController,
		/// Use navmesh agent for movement.
		NavMeshAgent,
		/// Use combatant movement component.
		CombatantMovementComponent,
		/// Use animator root motion driven movement.
		AnimatorRootMotion
	}

	#endregion

	#region Camera

	/// <summary>
	/// Available distance origins for battle cameras.
	/// </summary>
	public enum BattleCameraDistanceOrigin
	{
		/// Use the user.
		User,
		/// Use the camera control target.
		CameraControlTarget,
		/// Use the player.
		Player,
		/// Use the arena location.
		Arena
	}

	/// <summary>
	/// Available preset camera control modes.
	/// </summary>
	public enum CameraControlType
	{
		/// No camera control handling.
		None,
		/// Camera is following a target.
		Follow,
		/// Camera is looking at a target position.
		Look,
		/// Moving camera by mouse only.
		Mouse,
		/// Camera as if from first person perspective and mouse based rotation.
		FirstPerson,
		/// Move the camera by additional top down camera component and mouse.
		TopDownBorder
	}

	/// <summary>
	/// Available types for camera settings.
	/// </summary>
	public enum CameraLookAtType
	{
		/// Simple look towards.
		SimpleLook,
		/// Rotation towards a camera position.
		CameraPosition,
		/// Rotation towards a camera control target.
		CameraControlTarget,
		/// Use the camera parameters of a schematic.
		Schematic
	}

	/// <summary>
	/// Available change blocking types.
	/// </summary>
	public enum ChangeBlock
	{
		/// No blocking.
		None,
		/// Blocking negative changes.
		Negative,
		/// Blocking positive changes.
		Positive,
		/// Blocking all changes.
		All
	}

	#endregion

	#region Considering

	/// <summary>
	/// Available scopes for combat type checking.
	/// </summary>
	public enum CastingScopeCheck
	{
		/// Only the ability defined.
		Single,
		/// Type of the ability.
		Type,
		/// Ancenstors of the ability.
		RootType,
		/// All combat types.
		All
	}

	/// <summary>
	/// Available control map key types.
	/// </summary>
	public enum ControlMapKeyType
	{
		/// Key for the result action.
		Action,
		/// Key for automatically attacking.
		AutoAttack,
		/// Key for a global machine.
		GlobalMachine,
		/// Key for schematics.
		Schematic
	}

	/// <summary>
	/// Available cost types.
	/// </summary>
	public enum CostType
	{
		/// Consume a status value.
		StatusValue,
		/// Takes the item from the inventory.
		Item
	}

	/// <summary>
	/// Available crafting list creation types.
	/// </summary>
	public enum CraftingListCreationType
	{
		/// Only craft exact matches.
		Exact,
		/// Only craft one item.
		One,
		/// Craft as many items as possible.
		Multi,
		/// Craft in the given order.
		ExactOrder
	}

	/// <summary>
	/// Available cursor types for input controls.
	/// </summary>
	public enum CursorType
	{
		/// Use the custom cursor.
		Custom,
		/// Use the default cursor.
		Default,
		/// Use the target self - valid cursor.
		TargetSelfValid,
		/// Use the target ally - valid cursor.
		TargetAllyValid,
		/// Use the target enemy - valid cursor.
		TargetEnemyValid,
		/// Use the target all - valid cursor.
		TargetAllValid,
		/// Use the target self - invalid cursor.
		TargetSelfInvalid,
		/// Use the target ally - invalid cursor.
		TargetAllyInvalid,
		/// Use the target enemy - invalid cursor.
		TargetEnemyInvalid,
		/// Use the target all - invalid cursor.
		TargetAllInvalid,
		/// Use the target cursor.
		TargetSelfNone,
		/// Use the target cursor.
		TargetAllyNone,
		/// Use the target cursor.
		TargetEnemyNone,
		/// Use the target cursor.
		TargetAllNone,
		/// Attack range advanced cursor.
		AttackRange,
		/// Action for player.
		InActionPlayer,
		/// Action for ally.
		InActionAlly,
		/// Action for enemy.
		InActionEnemy,
		/// Grid placement selection.
		GridPlacementSelection,
		/// No grid placement selection.
		GridNoPlacementSelection,
		/// Grid move selection.
		GridMoveSelection,
		/// No grid move selection.
		GridNoMoveSelection,
		/// Grid orientation selection.
		GridOrientationSelection,
		/// Grid examine selection.
		GridExamineSelection,
		/// Grid examine selection - blocked.
		GridExamineSelectionBlocked
	}

	/// <summary>
	/// Available local data settings origin for effects, alteration schemes and schematics.
	/// </summary>
	public enum CustomSettingsUseSource
	{
		/// Only use the predefined settings registered to the key (clone!).
		Source,
		/// Append the registered settings to the user combatant data.
		User,
		/// Append the registered settings to the target combatant data.
		Target
	}

	/// <summary>
	/// Available damagedealer activation types.
	/// </summary>
	public enum DamageDealerAutoActivationType
	{
		/// Action is always manually activated.
		None,
		/// Action is set as the new action.
		SetAction,
		/// Action is activated immediately after calculation
		Activate
	}

	/// <summary>
	/// Available data store types.
	/// </summary>
	public enum DataStoreType
	{
		/// Save the data in store.
		Save,
		/// Load the data from store.
		Load,
		/// Clear the data.
		Clear
	}

	/// <summary>
	/// Callback used for format value delegate.
	/// </summary>
	public delegate string DelegateFormatValue(int value);

	/// <summary>
	/// Available position types for nearby combatant search.
	/// </summary>
	public enum DistanceType
	{
		/// Use nearest position scale.
		Nearest,
		/// Use average distance of nearest positions.
		NearestAverage,
		/// Use farthest position scale.
		Farthest,
		/// Use average distance of the farthest positions.
		FarthestAverage,
		/// Use the average distance of both.
		All
	}

	/// <summary>
	/// Available types for drop item prefabs.
	/// </summary>
	public enum DropItemPrefabType
	{
		/// No drop item prefab.
		None,
		/// Use left over prefab references.
		Use,
		/// Spawn via collector component.
		CollectorSpawn
	}

	#endregion

	#region Effect

	/// <summary>
	/// Available duration check types for applied effects.
	/// </summary>
	public enum EffectAppliedDurationCheckType
	{
		/// Just turns while not being in battle.
		Turns,
		/// Only turns that are ins battle.
		BattleTurns,
		/// Time based events.
		Time,
		/// Action based events.
		Actions,
		/// Phase based events.
		Phases,
		/// Custom effect check.
		Custom
	}

	/// <summary>
	/// Available effect casting types.
	/// </summary>
	public enum EffectCast
	{
		/// Add the effect.
		Add,
		/// Remove the effect.
		Remove,
		/// Toggle the effect.
		Toggle
	}

	/// <summary>
	/// Available effect change block settings.
	/// </summary>
	public enum EffectChangeBlock
	{
		/// No block.
		None,
		/// Block add changes.
		Add,
		/// Block remove changes.
		Remove,
		/// Block all changes.
		All
	}

	/// <summary>
	/// Available local data origin for effects.
	/// </summary>
	public enum EffectLocalDataType
	{
		/// Use the original local data of the effect cast.
		Cast,
		/// Create a copy of the local data of the effect cast.
		CopyCast,
		/// Create a copy of the effect local data and add the new local data to it.
		CopyCastNew,
		/// Create the new local data.
		New
	}

	/// <summary>
	/// Available status effect modifier use types.
	/// </summary>
	public enum EffectModifierUseType
	{
		/// Value is not modified.
		None,
		/// Add status effect modifier.
		Add,
		/// Replace the value with the status effect modifier.
		Replace,
		/// Add and Replace the value with the status effect modifier.
		AddReplace
	}

	/// <summary>
	/// Available status effect recast types.
	/// </summary>
	public enum EffectRecast
	{
		/// Add the duration of the new cast.
		Add,
		/// Reset the duration.
		Reset,
		/// Keep the old.
		None
	}

	/// <summary>
	/// Available status effect remove types.
	/// </summary>
	public enum EffectRemoveOrigin
	{
		/// Remove is because duration ran out.
		Duration,
		/// End at the end of a battle.
		EndWithBattle,
		/// On attack.
		EndOnAttack,
		/// On death.
		EndOnDeath,
		/// On ability.
		EndOnAbility,
		/// On item.
		EndOnItem,
		/// Remove origin is from other source.
		Other
	}

	/// <summary>
	/// Available effect stacking options.
	/// </summary>
	public enum EffectStacking
	{
		/// Do not allow stacking/double effects.
		None,
		/// Allow stacking/double effects.
		Enabled,
		/// One effect per combatant.
		OncePerCombatant,
		/// Single instance (old duration effect kept for that combatant).
		SingleInstance
	}

	/// <summary>
	/// Available adjustment status values by effect.
	/// </summary>
	public enum EffectStatusValueSetOn
	{
		/// Changing on application.
		Apply,
		/// Changing on removing.
		Remove,
		/// Changing on turn start.
		TurnStart,
		/// Changing on turn end.
		TurnEnd,
		/// Changing on time.
		Time,
		/// Changing on action start.
		ActionStart,
		/// Changing on action end.
		ActionEnd,
		/// Changing on battle turn start.
		BattleTurnStart,
		/// Changing on battle turn end.
		BattleTurnEnd,
		/// Changing on phase start.
		PhaseStart,
		/// Changing on phase end.
		PhaseEnd,
		/// Changing on custom event.
		Custom,
		/// Changing on status value change.
		StatusValueChange,
		/// Changing on selected as target.
		SelectedAsTarget,
		/// Changing on death.
		Death,
	}

	/// <summary>
	/// Available effect remove behaviour types.
	/// </summary>
	public enum EffectTypeRemoveType
	{
		/// Remove all effects of a type.
		All,
		/// Randomly remove effects of a type.
		Random,
		/// Remove first effect of a type.
		First,
		/// Remove last effect of a type.
		Last
	}

	#endregion

	#region EndAfter

	/// <summary>
	/// Available end check types.
	/// </summary>
	public enum EndAfterType
	{
		/// EndAfter ignored.
		None,
		/// After turn start.
		TurnStart,
		/// After turn end.
		TurnEnd,
		/// Reuse check after an amount of time.
		Time,
		/// After action start.
		ActionStart,
		/// After action end.
		ActionEnd,
		/// After battle turn start.
		BattleTurnStart,
		/// After battle turn end.
		BattleTurnEnd,
		/// After phase start.
		PhaseStart,
		/// After phase end.
		PhaseEnd,
		/// Custom end after.
		Custom,
		/// Changing on status value change.
		StatusValueChange,
		/// Changing on selected as target.
		SelectedAsTarget,
		/// Changing on death.
		Death,
	}

	#endregion

	#region Enemy

	/// <summary>
	/// Available types for data used for enemy counting.
	/// </summary>
	public enum EnemyCounting
	{
		/// Do no counting.
		None,
		/// Count with letters.
		Letters,
		/// Count with numbers.
		Numbers
	}

	/// <summary>
	/// Available types for enemy group counting.
	/// </summary>
	public enum EnemyCountingType
	{
		/// Count enemies of same ID.
		ID,
		/// Count enemies of same name.
		Name
	}

	#endregion

	#region Equip

	/// <summary>
	/// Available equip types for items.
	/// </summary>
	public enum EquipType
	{
		/// Single equip.
		Single, 
		/// Multi equips can be equipped multiple times.
		Multi
	}

	/// <summary>
	/// Available durability types.
	/// </summary>
	public enum EquipmentDurabilityType
	{
		/// Equipment gives no bonuses.
		NoBonuses, 
		/// Equipment will be unequipped.
		Unequip, 
		/// Equipment will be destroyed.
		Destroy,
		/// Equipment will be used anyway.
		None,
		/// Equipment will use the setting defined in the schematic instead.
		Schematic
	}

	/// <summary>
	/// Available types for equipment slot set.
	/// </summary>
	public enum EquipmentSlotSetType
	{
		/// From the given template.
		Template, 
		/// Custom set.
		Custom
	}

	#endregion

	#region Experience

	/// <summary>
	/// Available usages of combatant experience.
	/// </summary>
	public enum ExperienceType
	{
		/// No usage of experience.
		None,
		/// Use combatant level.
		Level,
		/// Use class level.
		ClassLevel
	}

	#endregion

	#region Field

	/// <summary>
	/// Available type how to look for ground.
	/// </summary>
	public enum FindGroundType
	{
		/// No ground detection.
		None,
		/// Use the character controller.
		CharacterController,
		/// Trying to raycast the ground.
		Raycast
	}

	#endregion

	#region Founds

	/// <summary>
	/// Checks and reset targets.
	/// </summary>
	public enum FoundTargets
	{
		/// Keep current knowedlge.
		Keep,
		/// Check if the still are in range.
		Check,
		/// Clear the knowledge.
		Clear,
		/// Check and keep if still are in range.
		CheckKeep
	}

	#endregion

	#region Formations

	/// <summary>
	/// Available grid base highlight modes.
	/// </summary>
	public enum GridBaseHighlight
	{
		/// In cell area.
		Area,
		/// In cell area with a combat selection.
		Selection,
		/// In cell area but without combat selection.
		NoSelection
	}

	/// <summary>
	/// Available start types for grid cell events.
	/// </summary>
	public enum GridCellEventStartType
	{
		/// No automatic starting.
		None,
		/// On any entering.
		Any,
		/// Entering cell by movement.
		MoveTo,
		/// Moving over/through the cell.
		MoveOver,
		/// Starting the combatant turn in the cell.
		StartTurn,
		/// Ending the combatant turn in the cell.
		EndTurn,
		/// Leaving a cell/moving from one to the next.
		MoveFrom
	}

	/// <summary>
	/// Available types grid cell events.
	/// </summary>
	public enum GridCellEventType
	{
		/// Executes an ability.
		Ability,
		/// Applies an status effect.
		StatusEffect,
		/// Raises a schematic.
		Schematic
	}

	/// <summary>
	/// Available highlight types for battle grid cells.
	/// </summary>
	public enum GridCellHighlight
	{
		/// No cell display effect.
		None,
		/// Placement selection.
		Placement,
		/// Placement selection with cell selection.
		PlacementSelection,
		/// Placement selection but no cell selection.
		NoPlacementSelection,
		/// Placement selection with player selection.
		PlacementSelectionPlayer,
		/// Placement selection with ally selection.
		PlacementSelectionAlly,
		/// Placement selection with enemy selection.
		PlacementSelectionEnemy,
		/// Moverange display effect.
		MoveRange,
		/// Move cell is blocked.
		MoveRangeBlocked,
		/// Move cell is passable.
		MoveRangePassable,
		/// Movecell display effect with selection.
		MoveSelection,
		/// Movecell display effect but no selection.
		NoMoveSelection,
		/// Highlight the path.
		MovePath,
		/// Move selection player.
		MoveSelectionPlayer,
		/// Move selection ally.
		MoveSelectionAlly,
		/// Move selection enemy.
		MoveSelectionEnemy,
		/// Use orientation selection.
		OrientationSelection,
		/// Use orientation selection player.
		OrientationSelectionPlayer,
		/// Use orientation selection ally.
		OrientationSelectionAlly,
		/// Use orientation selection enemy.
		OrientationSelectionEnemy,
		/// In a marked cell.
		MarkedCell,
		/// Display use range of an ability.
		UseRange,
		/// Display area of effect of an ability.
		AffectRange,
		/// Cell is highlighted to deem available targeting.
		AvailableTargetPlayer,
		/// Cell is highlighted to deem available targeting.
		AvailableTargetAlly,
		/// Cell is highlighted to deem available targeting.
		AvailableTargetEnemy,
		/// Cell is highlighted aas selected target.
		SelectedTargetPlayer,
		/// Cell is highlighted aas selected target.
		SelectedTargetAlly,
		/// Cell is highlighted aas selected target.
		SelectedTargetEnemy,
		/// Targeting cell.
		TargetCellSelection,
		/// Targeting cell - no selection mode.
		NoTargetCellSelection,
		/// Targeting cell - palyer selection.
		TargetCellSelectionPlayer,
		/// Targeting cell - ally selection.
		TargetCellSelectionAlly,
		/// Targeting cell - enemy selection.
		TargetCellSelectionEnemy,
		/// Examine display effect.
		ExamineSelection,
		/// Examine blocked display effect.
		ExamineSelectionBlocked,
		/// Examine move range display effect.
		ExamineMoveRange,
		/// Examine move range blocked effect.
		ExamineMoveRangeBlocked,
		/// Examine move range passable effect.
		ExamineMoveRangePassable,
		/// Examine use range display effect.
		ExamineUseRange,
		/// Examine selection player.
		ExamineSelectionPlayer,
		/// Examine selection ally.
		ExamineSelectionAlly,
		/// Examine selection enemy.
		ExamineSelectionEnemy,
		/// Cell selection player is in.
		SelectingPlayer,
		/// Cell selection ally is in.
		SelectingAlly,
		/// Cell selection enemy is in.
		SelectingEnemy,
		/// Combatant in player group is there.
		CellPlayer,
		/// Cell in which a player combatant has finished the turn.
		CellPlayerTurnEnded,
		/// Cell in which combatant in ally group is in.
		CellAlly,
		/// Cell in which an ally combatant has finished the turn.
		CellAllyTurnEnded,
		/// Cell in which combatant in enemy group is in.
		CellEnemy,
		/// Cell in which an enemy combatant has finished the turn.
		CellEnemyTurnEnded,
		/// Cell effect display while grid formation.
		GridFormation,
		/// Combatant has to stay in this cell while grid formation.
		GridFormationPosition,
		/// First grid cell event highlight.
		Custom1,
		/// Second grid cell event highlight.
		Custom2,
		/// Third grid cell event highlight.
		Custom3,
		/// Forth grid cell event highlight.
		Custom4,
		/// Fifth grid cell event highlight.
		Custom5,
		/// Highlight cell to show the cell is in the path of route selection.
		WaypointCell,
		/// Highlight path to show the path is in the route selection.
		WaypointPath
	}

	/// <summary>
	/// Cell check delegate.
	/// </summary>
	/// <param name="cell">Checked cell.</param>
	/// <returns>True if control fits the requirements.</returns>
	public delegate bool GridCellCheck(BattleGridCellComponent cell);

	/// <summary>
	/// Cell check delegate.
	/// </summary>
	/// <param name="origin">Origin cell.</param>
	/// <param name="cell">Checked cell.</param>
	/// <returns>True if control fits the requirements.</returns>
	public delegate bool GridCellCheck2(BattleGridCellComponent origin, BattleGridCellComponent cell);

	/// <summary>
	/// Available types of grid deployments.
	/// </summary>
	public enum GridDeploymentType
	{
		/// No deployment.
		None,
		/// Deploy for entire player group.
		Player,
		/// Deploy for entire ally group.
		Ally,
		/// Deploy for entire enemy group.
		Enemy,
		/// Deploy for everyone.
		All,
		/// Deploy for a specific faction group.
		Faction,
		/// Deploys for a specific combatant.
		Combatant
	}

	/// <summary>
	/// Available modes for grid direction rotation.
	/// </summary>
	public enum GridDirectionRotationType
	{
		/// Turn towards nearest direction.
		Nearest, 
		/// Turn left.
		Left, 
		/// Turn right.
		Right, 
		/// Turn towards target.
		Target
	}

	/// <summary>
	/// Available grid move state.
	/// </summary>
	public enum GridMoveState
	{
		/// Available for moving.
		Available,
		/// In move selection.
		Selected,
		/// Combatant is done for the turn.
		Performed
	}

	/// <summary>
	/// Available types for path cell selection.
	/// </summary>
	public enum GridPathCellSelection
	{
		/// Only the next cell.
		Next,
		/// Only the last celll.
		Last,
		/// All cells in path.
		All
	}

	/// <summary>
	/// Available selection types for grid with grid input controls.
	/// </summary>
	public enum GridSelectionType
	{
		/// No grid control.
		None,
		/// Placement selection.
		Placement,
		/// Orientation selection.
		Orientation,
		/// Move selection.
		Move,
		/// Examine selection.
		Examine,
		/// Target selection.
		Target,
		/// Custom control.
		Custom
	}

	/// <summary>
	/// Available shapes for grid ability area of effect.
	/// </summary>
	public enum GridShapeType
	{
		/// Use no shape.
		None, 
		/// All cells.
		All, 
		/// Range of cells.
		Range, 
		/// Per cell mask.
		Mask, 
		/// Ring of cells.
		Ring
	}

	/// <summary>
	/// Available automatic grid usage modes.
	/// </summary>
	public enum GridUseBattleType
	{
		/// No grid is used.
		NoGrid,
		/// Use the nearest grid by the enemies.
		NearestGrid,
		/// Use a defined grid.
		DefinedGrid
	}

	/// <summary>
	/// Available types to define hexagonal grid layouts.
	/// </summary>
	public enum HexagonalGridType
	{
		/// Vertical even X rows.
		VerticalEven, 
		/// Vertical odd X rows.
		VerticalOdd,
		/// Horizontal even rows.
		HorizontalEven, 
		/// Horizontal odd rows.
		HorizontalOdd
	}

	#endregion

	#region Groups

	/// <summary>
	/// Available advantage types for select by groups.
	/// </summary>
	public enum GroupAdvantageType
	{
		/// No group advantage is calculated.
		None,
		/// Calculates for players or allies used by player.
		Player,
		/// Calculates for enemies.
		Enemy
	}

	/// <summary>
	/// Available types for battle member selections.
	/// </summary>
	public enum GroupMemberSelectionType
	{
		/// Select by given combatant.
		Combatant,
		/// Select leader of group.
		Leader,
		/// Select by index.
		Index,
		/// Select by offset index to start index.
		Offset
	}

	/// <summary>
	/// Available types for groups while selecting the member.
	/// </summary>
	public enum GroupMenuCombatantScope
	{
		/// Battle group.
		Battle,
		/// Non-battle group.
		NonBattle,
		/// Both groups.
		Both
	}

	/// <summary>
	/// Available group selection types.
	/// </summary>
	public enum GroupSelectionType
	{
		/// Use the active player group.
		ActivePlayerGroup,
		/// Use player group ID.
		PlayerGroupID,
		/// Uses the group depending on the attached combatant.
		Combatant
	}

	#endregion

	#region HUD

	/// <summary>
	/// Available action combatant HUD types.
	/// </summary>
	public enum HUDActionCombatantType
	{
		/// User combatant.
		User,
		/// Target combatant.
		Target
	}

	/// <summary>
	/// Available source types for status effect HUD items.
	/// </summary>
	public enum HUDStatusEffectOriginType
	{
		/// From the current status.
		Current,
		/// From the status change preview.
		Preview,
		/// From the status change preview - only added effects.
		OnlyPreviewAdd,
		/// From the status change preview - only removed effects
		OnlyPreviewRemove
	}

	/// <summary>
	/// Available source types for status HUD items.
	/// </summary>
	public enum HUDStatusOriginType
	{
		/// From the current status.
		Current,
		/// From the status change preview.
		Preview,
		/// From the status change preview, and hide all values that are not effected.
		PreviewHide,
		/// From the status change preview, and hide all that have no change.
		PreviewHideNoChange,
		/// From the status change preview, and hide all that have a change.
		PreviewHideChange
	}

	#endregion

}
