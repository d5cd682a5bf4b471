using System;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Tells when a temporary ability of a combatant is removed (after turns, time, or at a battle's start or end).
	/// </summary>
	public class RemoveTemporaryAbility
	{
		/// <summary>
		/// The temporary ability.
		/// </summary>
		public AbilityShortcut ability;

		/// <summary>
		/// The remaining turns or time, -1 if the ability is removed by a battle event.
		/// </summary>
		public float remaining;

		/// <summary>
		/// When the ability is removed.
		/// </summary>
		public TemporaryAbilityRemoveType type;

		/// <summary>
		/// Remove the ability at the end of a battle.
		/// </summary>
		public bool removeOnBattleEnd;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="ability">The temporary ability.</param>
		/// <param name="remaining">The remaining turns or time, -1 if removed by a battle event.</param>
		/// <param name="type">When the ability is removed.</param>
		/// <param name="removeOnBattleEnd">Remove the ability at the end of a battle.</param>
		public RemoveTemporaryAbility(AbilityShortcut ability, float remaining,
			TemporaryAbilityRemoveType type, bool removeOnBattleEnd)
		{
			this.ability = ability;
			this.remaining = remaining;
			this.type = type;
			this.removeOnBattleEnd = removeOnBattleEnd;
		}
	}
}
