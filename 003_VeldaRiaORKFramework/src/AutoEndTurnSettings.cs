using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings used to end a timed combatant's turn.
	/// </summary>
	public class AutoEndTurnSettings : BaseData
	{
		/// <summary>
		/// Check if the combatant's base attack can be used.
		/// </summary>
		[EditorHelp("Check Attack",
			"Check if the combatant's base attack can be used.")]
		public bool checkAttack = true;

		/// <summary>
		/// Check if any of the combatant's abilities can be used.
		/// </summary>
		[EditorHelp("Check Abilities",
			"Check if any of the combatant's abilities can be used.")]
		public bool checkAbilities = true;

		/// <summary>
		/// Check if the default item action costs can be used (or items are blocked).
		/// </summary>
		[EditorHelp("Check Items",
			"Check if the default item action costs can be used (or items are blocked).")]
		public bool checkItems = true;

		/// <summary>
		/// Check if the defend can be used.
		/// </summary>
		[EditorHelp("Check Defend",
			"Check if the defend can be used.")]
		public bool checkDefend = false;

		/// <summary>
		/// Check if the escape can be used.
		/// </summary>
		[EditorHelp("Check Escape",
			"Check if the escape can be used.")]
		public bool checkEscape = false;

		/// <summary>
		/// Check if combatant can be exchanged for another member.
		/// </summary>
		[EditorHelp("Check Change Member",
			"Check if combatant can be exchanged for another member.")]
		public bool checkChangeMember = false;

		/// <summary>
		/// Check if the grid move command can be used.
		/// </summary>
		[EditorHelp("Check Grid Move",
			"Check if the grid move command can be used.")]
		public bool checkGridMove = false;

		/// <summary>
		/// The amount of actions per turn that should always be left open. The minimum value is 0.
		/// </summary>
		[EditorHelp("Actions Per Turn", "End the turn if the combatant's actions per turn are less " +
			"or equal than the defined value.\n" +
			"The minimum value is 0.")]
		public FloatValue<GameObjectSelection> exceedActionsPerTurn = new FloatValue<GameObjectSelection>();

		/// <summary>
		/// Creates a new instance of a AutoEndTurnSettings.
		/// </summary>
		public AutoEndTurnSettings()
		{
		}

		/// <summary>
		/// Check if the combatant is allowed to pick an action, or should we end the turn?
		/// <para>This only checks if the combatant can previously choose to perform actions
		/// in the current turn.</para>
		/// <para>To get any possible action for the combatant, use CheckEndTurn.</para>
		/// </summary>
		/// <param name="combatant">The combatant to check.</param>
		/// <returns>True if the combatant is allowed to choose an actiob.</returns>
		public virtual bool CheckCanChoose(Combatant combatant)
		{
			// Negative configured values are clamped to 0, so the reserve never raises the usable
			// bar.
			float n = this.exceedActionsPerTurn.GetValue(combatant.Call);
			if (n < 0)
			{
				n = 0;
			}
			// A choice is allowed only while the used bar plus the reserve stays below the full
			// bar. For example, ActionBar 3, UsedActionBar 1 and a reserve of 1 gives 2 < 3, which
			// is true.
			return combatant.Battle.UsedActionBar + n < combatant.Battle.ActionBar;
		}

		/// <summary>
		/// Check if the combatant has any more possible actions, else it should end the turn.
		/// </summary>
		/// <param name="combatant">The combatant to check.</param>
		/// <returns>True if the turn should be ended.
		/// <para>False if the combatant could still possibly perform any action.</para></returns>
		public virtual bool CheckEndTurn(Combatant combatant)
		{
			float n = this.exceedActionsPerTurn.GetValue(combatant.Call);
			if (n < 0)
			{
				n = 0;
			}
			// When bar space is left, the turn never ends, whatever the action checks below would
			// say.
			if (combatant.Battle.UsedActionBar + n < combatant.Battle.ActionBar)
			{
				return false;
			}
			// check attack
			if (this.checkAttack)
			{
				if (!combatant.Status.Effects.BlockAttack)
				{
					// A null base attack counts as unusable here.
					AbilityShortcut attack = combatant.Abilities.GetCurrentBaseAttack();
					if (null != attack &&
						attack.CanChoose(combatant, true, true))
					{
						return false;
					}
				}
			}
			// check abilities
			if (this.checkAbilities)
			{
				if (!combatant.Status.Effects.BlockAbilities)
				{
					// The first ability that can be chosen stops the loop.
					List<AbilityShortcut> listAbilities = combatant.Abilities.GetAbilities(UseableIn.Battle);
					for (int n2 = 0; n2 < listAbilities.Count; n2++)
					{
						if (listAbilities[n2].CanChoose(combatant, true, true))
						{
							return false;
						}
					}
				}
			}
			// check items
			if (this.checkItems)
			{
				if (!combatant.Status.Effects.BlockItems)
				{
					// Only the default item cost is checked, not individual items.
					ActionCost cost = ORK.Battle.GetDefaultItemActionCost(combatant);
					if (combatant.Battle.CheckActionCost(cost))
					{
						return false;
					}
				}
			}
			// check defend
			if (this.checkDefend)
			{
				if (!combatant.Status.Effects.BlockDefend)
				{
					float cost = ORK.Battle.GetDefendActionCost(combatant);
					if (combatant.Battle.CheckActionCost(cost))
					{
						return false;
					}
				}
			}
			// check escape
			if (this.checkEscape)
			{
				if (!combatant.Status.Effects.BlockEscape)
				{
					float cost = ORK.Battle.GetEscapeActionCost(combatant);
					if (combatant.Battle.CheckActionCost(cost))
					{
						return false;
					}
				}
			}
			// grid move
			if (this.checkGridMove)
			{
				// Grid move only counts when a battle grid exists and movement isn't stopped.
				if (ORK.Battle.Grid != null && !combatant.Status.Effects.StopMovement)
				{
					float cost = ORK.Battle.GetGridMoveActionCost(combatant);
					if (combatant.Battle.CheckActionCost(cost))
					{
						return false;
					}
				}
			}
			// Reached only when the bar is used up and no enabled check found a usable action.
			// With every check disabled, a full bar always ends the turn.
			return true;
		}
	}
}
