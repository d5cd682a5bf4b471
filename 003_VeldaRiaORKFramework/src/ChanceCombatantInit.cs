using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class containing a chance combatant init.
	/// </summary>
	[Serializable]
	public class ChanceCombatantInit : CombatantInit
	{
		/// <summary>
		/// This is a value from 0 to 100 and defaults to 100.
		/// </summary>
		[EditorHelp("Chance", "Define the chance that this combatant is used.")]
		public float chance = 100;
	}
}
