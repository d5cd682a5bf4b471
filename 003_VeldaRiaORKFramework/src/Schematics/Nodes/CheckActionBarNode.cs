using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// CheckActionBar schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle",
			  "Check/Battle")]
	[EditorHelp("Check Action Bar",
				"Checks a combatant's action bar.\n" +
				"In 'Turn Based Battles' and 'Phase Battles', the action bar represents the actions " +
				"per turn of the combatant.\n" +
				"In 'Active Time Battles', the action bar represents the timebar of the combatant.\n" +
				"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", 
				"")]
	public class CheckActionBarNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The check.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		/// <summary>
		/// The secondary needed for multiple combatants.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one combatant's action bar value check must be valid.", "")]
		[EditorSeparator, EditorTitleLabel("Check Object")]
		public Needed needed = Needed.One;

		/// <summary>
		/// The check object.
		/// </summary>
		public SchematicObjectSelection checkObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Whether to use the used action bar.
		/// </summary>
		[EditorHelp("Used Action Bar", 
		            "Check the 'Used Action Bar' instead of the 'Action Bar'.\n" +
		            "The 'Used Action Bar' defines how much of the action bar is already used by actions.\n" +
		            "In 'Turn Based Battles' and 'Phase Battles', the used action bar will be increased " +
		            "by the actions the combatant selected.\n" +
		            "In 'Active Time Battles', the used action bar defines how much of the timebar has already been used.\n" +
		            "E.g. use this to check if a combatant already chose actions by checking if the used action bar equals 0.", "")]
		[EditorSeparator]
		public bool usedActionBar = false;
		
		/// <summary>
		/// Whether to use the average value.
		/// </summary>
		[EditorHelp("Use Average", "Use the average action bar value of the combatant's group.", "")]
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
			// The flow branches on the result: next on success, nextFail on failure.
			if (this.DoCheck(values, schematic))
			{ 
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
					// Use Average and Only Battle pick which group average is used, and Used
					// Action Bar picks between the used and the full bar, giving six possible
					// sources.
					if (this.check.Check(this.useAverage
						                 ? this.onlyBattle 
						                 	? this.usedActionBar
						                 		? values[i].Group.AverageBattleUsedActionBar
						                    	: values[i].Group.AverageBattleActionBar
						                 	: this.usedActionBar
						                 		? values[i].Group.AverageUsedActionBar
						                    	: values[i].Group.AverageActionBar
						                 : this.usedActionBar
						                 	? values[i].Battle.UsedActionBar
						                 	: values[i].Battle.ActionBar, schematic))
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
				// Reaching this point with All means every combatant passed; with One, none did.
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			// Entries are not checked for null here before their group or battle data is read.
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
