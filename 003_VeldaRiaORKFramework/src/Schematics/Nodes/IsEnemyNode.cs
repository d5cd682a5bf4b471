using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Is Enemy", "Checks the a combatant is an enemy of another combatant.\n"
	                                     + "If the combatant is an enemy of the other combatant, 'Enemy' will be executed, otherwise 'Ally'.", "")]
	[NodeInfo("Combatant/Faction", "Check/Combatant")]
	public class IsEnemyNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the combatants must be enemies.", "")]
		public Needed needed = Needed.One;

		[EditorSeparator]
		[EditorTitleLabel("User Combatant")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorTitleLabel("Target Combatant")]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// The combatants are collected for both sides each time the node runs, so the result
			// reflects the current selection and not a cached one.
			if (this.Check(this.userObject.GetCombatants(schematic)
				, this.targetObject.GetCombatants(schematic)) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		private bool Check(List<Combatant> user, List<Combatant> target)
		{
			// Null entries on either side are skipped and never count as enemy or ally.
			for (var i = 0; i < user.Count; ++i)
			{
				if (user[i] != null)
				{
					for (var j = 0; j < target.Count; ++j)
					{
						if (target[j] != null)
						{
							if (user[i].IsEnemy(target[j]) == true)
							{
								// With 'One', the first enemy pair found ends the search with
								// 'Enemy'.
								if (Needed.One == this.needed)
								{
									return true;
								}
							}
							else if (this.needed == Needed.All)
							{
								// With 'All', the first non-enemy pair ends the search with
								// 'Ally'.
								return false;
							}
						}
					}
				}
			}

			// Reached when no pair decided early, including empty lists: 'All' then yields true
			// (Enemy) and 'One' yields false (Ally). So with 'All', two empty selections count as
			// enemies.
			return this.needed == Needed.All;
		}

		/// <summary>
		/// Gets the name of the next node part.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			// Index 0 maps to the success branch (next) and index 1 to the failed branch
			// (nextFail), matching Execute.
			if (index == 0)
			{
				return "Enemy";
			}
			if (index == 1)
			{
				return "Ally";
			}
			return "";
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.userObject + ": " + this.targetObject;
		}
	}
}
