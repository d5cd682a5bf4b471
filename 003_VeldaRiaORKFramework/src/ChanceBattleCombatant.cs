/*
 * Adds to a battle combatant a chance, default 100, of this combatant being used.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class ChanceBattleCombatant : BattleCombatant
	{
		[EditorHelp("Chance", "Define the chance that this combatant is used.")]
		public float chance = 100;

		public ChanceBattleCombatant()
		{
		}
	}
}
