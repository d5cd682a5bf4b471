namespace VeldaRia.ORKFramework
{
	#region Action

	/// <summary>
	/// Defines on whom a requirement is checked.
	/// </summary>
	public enum RequirementTargetType
	{
		/// Not checked.
		None,
		/// The user of the action.
		User,
		/// The target of the action.
		Target
	}

	/// <summary>
	/// Defines how an action is added to a combatant's next actions.
	/// </summary>
	public enum NextBattleActionChange
	{
		/// Adds the action at the end of the next actions.
		Add,
		/// Removes the next actions before adding the action.
		Set,
		/// Adds the action at the start of the next actions.
		First
	}

	/// <summary>
	/// Defines which target changes of an action calculation are used.
	/// </summary>
	public enum UseTargetChanges
	{
		/// No target changes are used.
		None,
		/// Only the first target's changes are used.
		One,
		/// All target changes are used.
		All
	}

	/// <summary>
	/// Defines when the actions of a combatant are performed in an active time battle.
	/// </summary>
	public enum UseTimebarAction
	{
		/// When the timebar reaches the action border.
		ActionBorder,
		/// When the timebar reaches the maximum.
		MaxTimebar,
		/// When the combatant ends the turn.
		EndTurn
	}

	/// <summary>
	/// Defines when an ability or item can be used again.
	/// </summary>
	public enum ReuseType
	{
		/// After a number of turns.
		Turn,
		/// After a time in seconds.
		Time,
		/// At the start of the next battle.
		BattleStart,
		/// At the end of the battle.
		BattleEnd
	}

	#endregion

	#region Target

	/// <summary>
	/// The kind of combatants an action targets.
	/// </summary>
	public enum TargetType
	{
		/// The user itself.
		Self,
		/// Allies of the user.
		Ally,
		/// Enemies of the user.
		Enemy,
		/// Any combatant.
		All
	}

	/// <summary>
	/// The number of targets an action affects.
	/// </summary>
	public enum TargetRange
	{
		/// No target.
		None,
		/// A single target.
		Single,
		/// All targets of the group.
		Group
	}

	/// <summary>
	/// The combatants a menu's content is used on.
	/// </summary>
	public enum MenuTargetRange
	{
		/// The menu's user.
		User,
		/// The menu user's group.
		Group
	}

	/// <summary>
	/// Defines where a target selection comes from.
	/// </summary>
	public enum TargetSelectionType
	{
		/// The own settings.
		Custom,
		/// A target selection template.
		Template,
		/// Single enemy.
		DefaultEnemySingle,
		/// Enemy group.
		DefaultEnemyGroup,
		/// Enemies, no target.
		DefaultEnemyNone,
		/// Single ally.
		DefaultAllySingle,
		/// Ally group.
		DefaultAllyGroup,
		/// Allies, no target.
		DefaultAllyNone,
		/// Any single combatant.
		DefaultAllSingle,
		/// All combatants.
		DefaultAllGroup,
		/// All, no target.
		DefaultAllNone,
		/// The user.
		DefaultSelf
	}

	/// <summary>
	/// Defines how targets are ordered when cycling through them.
	/// </summary>
	public enum TargetSelectionSortType
	{
		/// By distance to the user.
		Distance,
		/// By horizontal screen position.
		ScreenPosition
	}

	/// <summary>
	/// The position used by a target raycast when it isn't controlled by the player.
	/// </summary>
	public enum TargetRaycastAutoTargetType
	{
		/// The center of the screen.
		Screen,
		/// The user's position.
		User,
		/// The target's position.
		Target
	}

	/// <summary>
	/// The position of a target list a combatant rotates to.
	/// </summary>
	public enum RotateToTargetType
	{
		/// The first target.
		First,
		/// The last target.
		Last,
		/// The center of all targets.
		Center,
		/// The nearest target.
		Nearest,
		/// A random target.
		Random
	}

	/// <summary>
	/// Defines which target of a combatant a HUD displays.
	/// </summary>
	public enum HUDCombatantTargetType
	{
		/// The currently selected target.
		Selected,
		/// The group's selected target.
		GroupTarget,
		/// The individual selected target.
		IndividualTarget,
		/// The last target of an action.
		LastTarget,
		/// The last combatant attacking.
		AttackedBy
	}

	#endregion

	#region Battle

	/// <summary>
	/// The kind of text displayed for battle gains.
	/// </summary>
	public enum BattleGainsTextType
	{
		/// The collected gains.
		Gains,
		/// The gains of a combatant.
		Combatant,
		/// A combatant's level up.
		LevelUp
	}

	/// <summary>
	/// Where the player is spawned.
	/// </summary>
	public enum PlayerSpawnTarget
	{
		/// At a spawn point.
		SpawnPoint,
		/// At a defined position.
		Position,
		/// At the stored scene position.
		ScenePosition,
		/// At the last position before a scene change.
		LastPosition,
		/// At a game object.
		Object
	}

	#endregion

	#region Grid

	/// <summary>
	/// Defines which move range of a combatant is used.
	/// </summary>
	public enum MoveRangeType
	{
		/// The current (remaining) move range.
		Current,
		/// The maximum move range.
		Max
	}

	/// <summary>
	/// Defines how a combatant is placed on a grid cell.
	/// </summary>
	public enum SetCellCombatantType
	{
		/// Sets the combatant as the cell's occupant.
		Combatant,
		/// Adds the combatant as a guest.
		Guest,
		/// Moves the combatant to the cell.
		Move,
		/// Removes the combatant from the cell.
		Remove
	}

	#endregion

	#region AI

	/// <summary>
	/// The mode of a move AI.
	/// </summary>
	public enum MoveAIMode
	{
		/// Idle movement.
		Idle,
		/// Follows a target.
		Hunt
	}

	/// <summary>
	/// Defines when the move AI is used.
	/// </summary>
	public enum MoveAIUseMode
	{
		/// Used automatically.
		Auto,
		/// Not used.
		None
	}

	/// <summary>
	/// The state of an AI behaviour slot displayed in a HUD.
	/// </summary>
	public enum AIBehaviourHUDSlotState
	{
		/// Not yet displayed.
		None,
		/// Nothing equipped.
		Empty,
		/// An AI behaviour is equipped.
		Equipped,
		/// The slot is blocked.
		Blocked
	}

	/// <summary>
	/// What clicking an AI behaviour slot in a HUD does.
	/// </summary>
	public enum AIBehaviourSlotHUDClickUseType
	{
		/// Nothing.
		None,
		/// Unequips the AI behaviour.
		Unequip,
		/// Starts dragging the AI behaviour.
		Drag
	}

	/// <summary>
	/// The state of an AI ruleset slot displayed in a HUD.
	/// </summary>
	public enum AIRulesetHUDSlotState
	{
		/// Nothing equipped.
		EMPTY,
		/// An AI ruleset is equipped.
		EQUIPPED,
		/// The slot is blocked.
		BLOCKED
	}

	/// <summary>
	/// What clicking an AI ruleset slot in a HUD does.
	/// </summary>
	public enum AIRulesetSlotHUDClickUseType
	{
		/// Nothing.
		None,
		/// Unequips the AI ruleset.
		Unequip,
		/// Starts dragging the AI ruleset.
		Drag
	}

	#endregion
}
