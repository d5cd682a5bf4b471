/*
 * Branches a schematic on whether the selected combatants have their battle AI blocked, reading
 * each combatant's AI block flag and following the success or fail link.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is Battle AI Blocked", "Checks if a combatant's battle AI is blocked.\nIf the battle AI is blocked, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[]
	{
		"Battle/AI",
		"Check/Battle"
	})]
	public class IsBattleAIBlockedNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the combatants must have a blocked battle AI.", "")]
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
		// Example with three combatants whose flags are blocked, unblocked, blocked: Needed.All
		// returns false at the second one, while Needed.One returns true at the first. A list with
		// no combatants gives false in both modes.
		private bool DoCheck(List<Combatant> list)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].AI.Blocked)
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
