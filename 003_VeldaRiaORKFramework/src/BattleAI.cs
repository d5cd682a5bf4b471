using System;
using System.Text.RegularExpressions;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Special ai rule types.
	/// </summary>
	public enum AIRuleType
	{
		/// Action ai execution rule type.
		Action,
		/// Battle ai rule type.
		BattleAI,
		/// Block ability usage rule type.
		BlockAbility,
		/// Block attack usage rule type.
		BlockAttack,
		/// Block counter attack usage rule type.
		BlockCounterAttack,
		/// Block item usage rule type.
		BlockItem,
		/// Action target selection rule type.
		Target,
		/// Movement for action ai rule type.
		MoveAI
	}

	/// <summary>
	/// Available battle ai target origins.
	/// </summary>
	public enum BattleAITargetOrigin
	{
		/// The current acting combatant.
		User,
		/// The leader of the group.
		Leader, 
		/// Check for the group.
		Group,
		/// Check for the ally group.
		Allies,
		/// Check for the enemy group.
		Enemies,
		/// Use the found targets.
		FoundTargets,
		/// Use stored data - selected combatant or group
		SelectedData
	}

	/// <summary>
	/// Available battle ai target types.
	/// </summary>
	public enum BattleAITargetType
	{
		/// Only select the acting combatant.
		Self,
		/// Only select own allies.
		Ally,
		/// Only select enemies.
		Enemy,
		/// Select everybody.
		All,
		/// No selection.
		None
	}

	/// <summary>
	/// Available battle ai selected data users
	/// </summary>
	public enum BattleAISelectedDataUser
	{
		/// Self (acting combatant).
		Self,
		/// Ally.
		Ally,
		/// Enemy.
		Enemy,
		/// Anyone.
		All,
		/// Found targets.
		FoundTargets
	}
}
