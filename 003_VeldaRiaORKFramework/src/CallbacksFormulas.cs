using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Formulas;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Check if the action fits the requirements.
	/// </summary>
	/// <param name="action">Action to test.</param>
	/// <returns>True if the action fits.</returns>
	public delegate bool CheckAction(BaseAction action);

	/// <summary>
	/// Check with two combatants if this combatant fits the requirements.
	/// </summary>
	/// <param name="user">Source combatant.</param>
	/// <param name="target">Target combatant.</param>
	/// <returns>True if the combatants fit the requirements.</returns>
	public delegate bool CheckCombatant2(Combatant user, Combatant target);

	/// <summary>
	/// Check if the combatant fits the requirements.
	/// </summary>
	/// <param name="combatant">The combatant that should be checked.</param>
	/// <returns>True if the combatant fits the requirements.</returns>
	public delegate bool CheckCombatant(Combatant combatant);

	/// <summary>
	/// Check with a combatant and ability shortcut.
	/// </summary>
	/// <param name="combatant">The combatant to check.</param>
	/// <param name="shortcut">The shortcut to check.</param>
	/// <returns>True if the combatant and shortcut fits the requirements.</returns>
	public delegate bool CheckCombatantAbilityShortcut(Combatant combatant, AbilityShortcut shortcut);

	/// <summary>
	/// Check with a combatant and any grid cell.
	/// </summary>
	/// <param name="user">The combatant to check.</param>
	/// <param name="target">The grid cell.</param>
	/// <returns>True if the combatant and grid cell fits the requirements.</returns>
	public delegate bool CheckCombatantCell(Combatant user, BattleGridCellComponent target);

	/// <summary>
	/// Check with a combatant and item shortcut.
	/// </summary>
	/// <param name="combatant">The combatant to check.</param>
	/// <param name="shortcut">The shortcut to check.</param>
	/// <returns>True if the combatant and shortcut fits the requirements.</returns>
	public delegate bool CheckCombatantItemShortcut(Combatant combatant, ItemShortcut shortcut);

	/// <summary>
	/// Check if the reuse key fits the requirements.
	/// </summary>
	/// <param name="reuseKey">The reuse key to check.</param>
	/// <returns>True if the reuse key fits the requirements.</returns>
	public delegate bool CheckReuseKey(string reuseKey);

	/// <summary>
	/// Check if a combination grid cell check.
	/// </summary>
	/// <param name="user">Checked combatant.</param>
	/// <param name="origin">Checked origin grid cell.</param>
	/// <param name="cell">Checked grid cell.</param>
	public delegate bool GridCellOriginCheck(Combatant user, BattleGridCellComponent origin, BattleGridCellComponent cell);
}
