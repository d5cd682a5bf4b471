/*
 * Checks the forced player control flag on the groups of the combatants found by an object
 * selection, then routes the schematic to success or failed. DoCheck applies the Needed mode over
 * that list.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is Force Player Controlled", "Checks if a combatant's group has forced player control.\nIf the combatant is AI controlled, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new[] {"Group/Group", "Check/Group"})]
	public class IsForcePlayerControlledNode : Makinom.Schematics.Nodes.BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the combatants/groups must have forced player control.")]
		public Needed needed = Needed.All;

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			if (this.DoCheck(this.onObject.GetCombatants(schematic)) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		// With All, the first entry that is null or not forced returns false, and reaching the end
		// returns true. With One, the first forced entry returns true. For example, All over
		// [forced, null] fails and One over [null, forced] succeeds.
		private bool DoCheck(List<Combatant> list)
		{
			if (list.Count > 0)
			{
				for (var i = 0; i < list.Count; i++)
				{
					// Null entries count as not forced.
					if (list[i] != null && list[i].Group.ForcePlayerControlled == true)
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
				if (needed == Needed.All)
				{
					return true;
				}
			}
			// This is reached for an empty list in either mode, or when One finds no forced entry.
			return false;
		}
		public override string GetNodeDetails() 
		{
			return this.onObject.ToString();
		}
	}
}
