/*
 * Applies an arithmetic operation to one battle statistic value of the selected combatants, either
 * to their total entry or to their per-opponent entries, then continues to the next node. Execute
 * resolves the combatants and, in per-combatant mode, the other combatants, then passes each
 * matching ValueStatistic to Change. Change reads the chosen source value, applies the operator
 * with the node's value and writes the result back. Nothing is changed unless battle statistics
 * are enabled in the battle settings.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Battle Statistic", "Changes a combatant's battle statistic value.", "")]
	[NodeInfo("Battle/Statistics")]
	public class ChangeBattleStatisticNode : BaseSchematicNode
	{
		/// <summary>
		/// Only shown and only read when useTotalChange is off; it selects the counterpart
		/// combatants whose per-combatant entries are changed.
		/// </summary>
		[EditorCondition("useTotalChange", false), EditorEndCondition]
		public SchematicObjectSelection otherObject;

		[EditorHelp("Statistic Key", "The key used to identify the statistic value.", ""), EditorWidth(true)]
		public string statisticKey = "";
		[EditorHelp("Value Source", "Select which statistic value will be used:\n" +
			"- Decrease Received: A value decrease the combatant received (e.g. received damage).\n" +
			"- Decrease Given: A value decrease the combatant gave (e.g. dealt damage).\n" +
			"- Increase Received: A value increase the combatant received (e.g. getting healed).\n" +
			"- Increase Given: A value increase the combatant gave (e.g. healing others).", "")]
		public ValueStatistic.Source valueSource = ValueStatistic.Source.DecreaseReceived;

		/// <summary>
		/// Combines the stored statistic value with the node's value; the default is built from
		/// SetFloatOperator.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Total Change", "Use the total change the combatant registered.\n" +
			"If disabled, uses the change registered from another combatant (requires using 'Per Combatant' statistics).", ""), EditorSeparator]
		public bool useTotalChange = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeBattleStatisticNode"/> class.
		/// </summary>
		public ChangeBattleStatisticNode()
		{
			this.executeOnStop = true;
		}

        /// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			// Per-combatant entries are only touched when the settings also record per-combatant
			// statistics; otherwise a node with useTotalChange off changes nothing and still
			// continues.
			if (ORK.BattleSettings.battleStatistics.useStatictics == true &&
				(this.useTotalChange == true || ORK.BattleSettings.battleStatistics.usePerCombatant == true))
			{
				var list = this.usedObject.GetCombatants(schematic);
				// other stays null in total mode and is only read in the else branch below, which
				// needs useTotalChange off, so that null is never dereferenced.
				var other = this.useTotalChange == true ? null : this.otherObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (this.useTotalChange == true)
						{
							this.Change(list[i].Battle.Statistic[this.statisticKey].Total, schematic);
						}
						else
						{
							// Every user is paired with every other combatant, so 2 users and 3
							// others give 6 separate Change calls.
							for (int j = 0; j < other.Count; j++)
							{
								if (other[j] != null)
								{
									this.Change(list[i].Battle.Statistic[this.statisticKey].PerCombatant(other[j]), schematic);
								}
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Changes the statistic.
		/// </summary>
		/// <param name="statistic">The statistic.</param>
		/// <param name="schematic">The schematic that executes the node.</param>
		private void Change(ValueStatistic statistic, Schematic schematic)
		{
			// value.GetValue is evaluated again for each statistic passed here, not once per node
			// run.
			var value = statistic.GetValue(this.valueSource);
			// The value is used as a float, so its fraction is kept.
			this.floatOperator.Use(ref value, this.value.GetValue(schematic));
			statistic.SetValue(this.valueSource, value);
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.statisticKey + " " +
				this.valueSource + " " + this.floatOperator + " " + this.value.ToString();
		}
	}
}
