/*
 * Branches a schematic on whether the selected combatants are AI controlled, following the success
 * link or the fail link. DoCheck evaluates the list under the Needed mode, and its result alone
 * picks the link.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is AI Controlled", "Checks if a combatant is AI controlled.\nCombatants that are not part of the player group are always AI controlled.\nIf the combatant is AI controlled, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]
	{
		"Battle/AI",
		"Check/Battle"
	})]
	public class IsAIControlledNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the combatants must be AI controlled.", "")]
		public Needed needed = Needed.All;
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.onObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
				return;
			}
			schematic.NodeFinished(this.nextFail);
		}
		// An empty list fails in both modes. With All, the loop returns false at the first
		// combatant that isn't AI controlled and passes if none is found. With One, it returns
		// true at the first AI-controlled combatant and fails after the loop.
		private bool DoCheck(List<Combatant> list)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].IsAIControlled())
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}
		public override string GetNodeDetails()
		{
			return this.onObject.ToString();
		}
	}
}
