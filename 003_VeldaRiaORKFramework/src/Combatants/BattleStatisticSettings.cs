/*
 * Holds the switches and the list of status value contributions that decide which status changes
 * are tallied, and passes each reported change to every contribution in turn.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	public class BattleStatisticSettings : BaseData
	{
		[EditorHelp("Use Statistics", "Use combatant battle statistics to keep track of status changes, e.g. collecting damage received/dealt.", "")]
		public bool useStatictics = false;

		[EditorHelp("Per Combatant", "Status changes will also be collected per combatant.\nThis allows e.g. the battle AI to target the combatant that dealt the most damage to the user.", "")]
		[EditorCondition("useStatictics", true)]
		public bool usePerCombatant = false;

		/// <summary>
		/// Only stored here; nothing in this class reads it.
		/// </summary>
		[EditorHelp("Battle Reset", "The combatant's battle statistics will be reset at the start and end a battle.", "")]
		public bool battleReset = true;

		[EditorArray("Add Status Value Contribution", "Adds a status value contribution to a statistic value.", "", "Remove", "Removes this status value contribution.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Status Value Contribution", "Define the status value that will contribute to the statistic value.", "" })]
		[EditorEndCondition()]
		public StatusValueStatisticSettings[] statusValue = new StatusValueStatisticSettings[0];



		public BattleStatisticSettings()
		{
		}



		/// <summary>
		/// Does nothing when statistics are off or either side is null; otherwise each contribution
		/// decides for itself whether statusValue matches, so several entries can feed the same
		/// change into different keys, or into the same key twice.
		/// </summary>
		public void CollectStatusValue(Combatant user, Combatant target, StatusValueSetting statusValue, int change)
		{
			if (this.useStatictics && user != null && target != null)
			{
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					this.statusValue[i].Collect(user, target, statusValue, change, this.usePerCombatant);
				}
			}
		}
	}
}
