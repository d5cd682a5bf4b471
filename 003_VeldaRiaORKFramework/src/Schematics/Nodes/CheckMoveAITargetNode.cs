using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node that checks the target state of a move AI.
    /// </summary>
	[EditorHelp("Is Move AI Target", "Checks if a combatant is the current target of another combatant's move AI.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo(new string[] { "Movement/Move AI", "Check/Movement" })]
	public class CheckMoveAITargetNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		[EditorTitleLabel("Target Object")]
		[EditorSeparator]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();


		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic object.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.Check(this.userObject.GetCombatants(schematic), this.targetObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Check the specified target states.
		/// </summary>
		/// <param name="user">User combatants.</param>
		/// <param name="target">Target combatants.</param>
		/// <returns>True, if check is success, false if not.</returns>
		private bool Check(List<Combatant> user, List<Combatant> target)
		{
			int u;
			int t;
			// There is no Needed setting here: any single user whose move AI currently targets any
			// listed target is enough.
			for (u = 0; u < user.Count; ++u)
			{
				// Unlike the other checks, no settings flag is tested; a move AI being present is
				// sufficient.
				if (user[u] != null && user[u].Object.MoveAI != null)
				{
					for (t = 0; t < target.Count; ++t)
					{
						if (target[t] != null)
						{
							if (user[u].Object.MoveAI.IsTarget(target[t]) == true)
							{
							    return true;
							}
						}
					}
				}
			}
			// Empty lists, or lists holding only nulls, always fail.
			return false;
		}

		/// <summary>
		/// Get the node details.
		/// </summary>
		/// <returns>Node details.</returns>
		public override string GetNodeDetails()
		{
			return this.userObject.ToString() + ": " + this.targetObject.ToString();
		}
	}
}
