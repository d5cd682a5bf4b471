using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// CheckTurnValue schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle",
			  "Check/Battle")]
	[EditorHelp("Check Turn Value",
				"Checks a combatant's turn value.\n" +
				"The turn value is used to generate the turn order in 'Turn Based Battles' " +
				"using 'Multi Turns'.\n" +
				"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", 
				"")]
	public class CheckTurnValueNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The check.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		/// <summary>
		/// The secondary needed for multiple combatants.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one combatant's turn value check must be valid.", "")]
		[EditorSeparator, EditorTitleLabel("Check Object")]
		public Needed needed = Needed.One;

		/// <summary>
		/// The check object.
		/// </summary>
		public SchematicObjectSelection checkObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Whether to use the average value.
		/// </summary>
		[EditorHelp("Use Average", "Use the average turn value of the combatant's group.", "")]
		[EditorSeparator]
		public bool useAverage = false;
		
		/// <summary>
		/// Whether to use the battle members.
		/// </summary>
		[EditorHelp("Only Battle", "Only the battle members are used.\n" +
		            "If disabled, the whole group will be used.", "")]
		[EditorCondition("useAverage", true), EditorEndCondition]
		public bool onlyBattle = true;
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var values = this.checkObject.GetCombatants(schematic);
			if (this.DoCheck(values, schematic))
			{ 
				// Success goes to next and failure to nextFail; both are reached only through
				// DoCheck.
				schematic.NodeFinished(base.next);
			}
			else
			{
				schematic.NodeFinished(base.nextFail);
			}
		}
		
		/// <summary>
		/// Executes the check.
		/// </summary>
		/// <returns><c>true</c>, if the check was successful, <c>false</c> otherwise.</returns>
		/// <param name="values">The combatants.</param>
		/// <param name="schematic">The parent schematic.</param>
		private bool DoCheck(List<Combatant> values, Schematic schematic)
		{
			// An empty selection always fails, for both One and All.
			if (values.Count > 0)
			{
				for (int i = 0; i < values.Count; ++i)
				{
					// With Use Average, each combatant contributes its group's average, so
					// combatants from the same group are checked against the same value.
					if (this.check.Check(this.useAverage
						                 ? this.onlyBattle 
						                 	? values[i].Group.AverageBattleTurnValue
						                    : values[i].Group.AverageTurnValue
						                 : values[i].Battle.TurnValue, schematic))
					{
						// One: the first passing combatant ends the check with success.
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else
					{
						// All: the first failing combatant ends the check with failure.
						if (this.needed == Needed.All)
						{
							return false;
						}
					}
				}
				// Reaching this point with All means every combatant passed. With One, no
				// combatant passed, so the check falls through to false.
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			// Entries are not checked for null here, unlike the change nodes.
			return false;
		}
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.checkObject.ToString() + ": " + this.check.ToString();
		}
	}
}
