using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant experience reward.
	/// </summary>
	[System.Serializable]
	public class CombatantExperienceReward : ExperienceReward
	{
		/// <summary>
		/// Defines whether the reward experience points should go to the combatant that killed the combatant, if it's a player character.
		/// </summary>
		[EditorHelp("For Killer", "The experience points of will go to the (player) combatant that killed this combatant.\nIf disabled, the experience points will be distributed based on the settings in 'Battle System > Battle End'.", "")]
		public bool forKiller = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantExperienceReward"/> class.
		/// </summary>
		public CombatantExperienceReward() : base()
		{
		}
	}
}
