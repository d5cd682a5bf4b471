using System;
using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node that checks the hunting state due to another combatant's move AI.
    /// </summary>
	[EditorHelp("Check Move AI Hunting", "Checks if combatants are valid for hunting due to another combatant's move AI hunting conditions. The combatant needs to be aggressive in order to hunt targets.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo(new string[] { "Movement/Move AI", "Check/Movement" })]
	public class CheckMoveAIHuntingNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the objects must be valid hunting targets.")]
		public Needed needed = Needed.One;

		[EditorTitleLabel("User Object")]
		[EditorSeparator]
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
		/// Check the specified hunting states.
		/// </summary>
		/// <param name="user">User combatants.</param>
		/// <param name="target">Target combatants.</param>
		/// <returns>True, if check is success, false if not.</returns>
		private bool Check(List<Combatant> user, List<Combatant> target)
		{
			int u;
			int t;
			// With Only, the first user/target pair that passes returns true; with All, any
			// failing pair or any user without an enabled hunting AI returns false.
			for (u = 0; u < user.Count; ++u)
			{
				if (user[u] != null && user[u].Object.MoveAI != null && user[u].Object.MoveAI.settings.hunting.enabled == true)
				{
					for (t = 0; t < target.Count; ++t)
					{
						// Null targets are skipped, so they neither pass nor fail an All check.
						if (target[t] != null)
						{
							if (user[u].Object.MoveAI.settings.hunting.IsHunting(user[u], target[t]) == true)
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
					}
				}
				else if (this.needed == Needed.All)
				{
					// A null user, a user without a move AI, or one with hunting disabled fails an
					// All check outright, but is simply skipped for Only.
					return false;
				}
			}
			// Reached when no early return fired: All holds only if nothing failed, and Only means
			// no pair passed. Empty user lists therefore pass All and fail Only.
			return this.needed == Needed.All;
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
