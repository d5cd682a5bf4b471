using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings for adding an ability to a combatant that is later removed by turns, time or battle
	/// start/end, or kept when the remove type is None.
	/// </summary>
	public class TemporaryAbilitySettings<T>: BaseData where T: IObjectSelection, new()
	{
		/// <summary>
		/// The turns or time(in seconds), until the action can be reused.
		/// </summary>
		[EditorHelp("Remove After", "The turns or time (in seconds) until the action can be reused.")]
		[EditorCondition("type", TemporaryAbilityRemoveType.Turn)]
		[EditorCondition("type", TemporaryAbilityRemoveType.Time)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> reuseAfter;

		/// <summary>
		/// The type, the ability will automatically removed after:
		/// - None: Doesn't remove the ability automatically.
		/// - Turn: The ability is removed after a defined amount of turns.
		/// - Time: The ability is removed after a defined amount of time.
		/// - Battle Start: The ability is removed at the start of the next battle.
		/// - Battle End: The ability is removed at the end of the battle.
		/// </summary>
		[EditorHelp("Remove Type", "The ability will automatically be removed after:"+
			"- None: Doesn't remove the ability automatically.\n"+
			"- Turn: The ability is removed after a defined amount of turns.\n"+
			"- Time: The ability is removed after a defined amount of time.\n"+
			"- Battle Start: The ability is removed at the start of the next battle.\n"+
			"- Battle End: The ability is removed at the end of the battle.", "")]
		public TemporaryAbilityRemoveType type = TemporaryAbilityRemoveType.None;
		/// <summary>
		/// Remove the ability, when a battle ends.
		/// </summary>
		[EditorHelp("Remove On Battle End", "Remove the ability when a battle ends.")]
		[EditorCondition("type", TemporaryAbilityRemoveType.BattleEnd)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool removeOnBattleEnd = false;

		public void Add(Combatant combatant, AbilityShortcut ability, IDataCall call)
		{
			// With type None no remove data is passed at all; otherwise reuseAfter is only
			// evaluated for Turn or Time, and -1 is passed for the battle-based types, so a
			// reuseAfter value never affects them.
			combatant.Abilities.AddTemporaryAbility(ability, type == TemporaryAbilityRemoveType.None
				? null : new RemoveTemporaryAbility(ability,
				type == TemporaryAbilityRemoveType.Turn || type == TemporaryAbilityRemoveType.Time
				? this.reuseAfter.GetValue(call) : -1, type, removeOnBattleEnd));
		}
	}
}
