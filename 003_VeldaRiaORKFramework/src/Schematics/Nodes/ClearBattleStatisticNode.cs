/*
 * Resets the battle statistic values of the selected combatants, either all of them or only those
 * under statisticKey, and then continues to the next node. Nothing is cleared while battle
 * statistics are disabled in the battle settings, but the schematic still moves on.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Clear Battle Statistic", "Clears/resets the values of a combatant's battle statistics.", "")]
	[NodeInfo("Battle/Statistics")]
	public class ClearBattleStatisticNode : BaseSchematicNode
	{
		[EditorHelp("Clear All", "Clear all statistic values.\nIf disabled, only a defined statistic key's values will be cleared", "")]
		public bool clearAll = false;

		[EditorHelp("Statistic Key", "The key used to identify the statistic values.", ""), EditorWidth(true)]
		[EditorCondition("clearAll", false), EditorEndCondition]
		public string statisticKey = "";

		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Initializes a new instance of the <see cref="ClearBattleStatisticNode"/> class.
		/// </summary>
		public ClearBattleStatisticNode()
		{
			// Turns on executeOnStop from the base node, as ChangeBattleStatisticNode does.
			this.executeOnStop = true;
		}

        /// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			if (ORK.BattleSettings.battleStatistics.useStatictics == true)
			{
				var list = this.usedObject.GetCombatants(schematic);
				// Null entries in the selection are skipped, so an empty or partly null selection
				// clears only the combatants that are present.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (this.clearAll == true)
						{
							list[i].Battle.Statistic.Clear();
						}
						else
						{
							list[i].Battle.Statistic.Clear(this.statisticKey);
						}
					}
				}
			}
			// Reached in every case, so this node has no fail branch.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " +
				(this.clearAll == true ? "All" : this.statisticKey);
		}
	}
}
