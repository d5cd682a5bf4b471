using System;
using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Schematic node that checks the caution state due to another combatant's move AI.
    /// </summary>
	[EditorHelp("Check Move AI Caution", "Checks if combatants are valid for being cautious of due to another combatant's move AI caution conditions.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo(new string[] { "Movement/Move AI", "Check/Movement" })]
	public class CheckMoveAICautionNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the objects must be valid for being cautious of.")]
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
		/// Check the specified caution state.
		/// </summary>
		/// <param name="user">User combatants.</param>
		/// <param name="target">Target combatants.</param>
		/// <returns>True, if check is success, false if not.</returns>
		private bool Check(List<Combatant> user, List<Combatant> target)
		{
			int u;
			int t;
			// Same loop as the hunting and flee checks, using the caution settings and the same
			// Only/All early returns.
			for (u = 0; u < user.Count; ++u)
			{
				if (user[u] != null && user[u].Object.MoveAI != null && user[u].Object.MoveAI.settings.caution.enabled == true)
				{
					for (t = 0; t < target.Count; ++t)
					{
						// Null targets are skipped and affect neither mode.
						if (target[t] != null)
						{
							if (user[u].Object.MoveAI.settings.caution.IsCautious(user[u], target[t]) == true)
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
					// A user without an enabled caution AI fails All, but for Only the loop just
					// moves to the next user.
					return false;
				}
			}
			// An empty user list passes All and fails Only.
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
