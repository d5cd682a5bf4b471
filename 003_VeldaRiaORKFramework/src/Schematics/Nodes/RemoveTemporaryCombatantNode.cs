/*
 * Removes temporary combatants from the groups of the selected combatants. Execute first collects
 * each distinct group among the selected combatants. For every group it then gathers the members
 * flagged IsTemporary and removes them one by one through ORK.Access.Group.Remove, passing on the
 * destroy, notification and console options.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// RemoveTemporaryCombatant schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Remove Temporary Combatant",
				"Removes combatants marked as temporary from their groups " + 
				"and destroys their game objects.\n" +
				"Combatants can be marked as temporary using the " + 
				"'Mark As Temporary Combatant' node.\n" +
				"You can use marking combatants as temporary e.g. for summon game mechanics.", 
				"")]
	public class RemoveTemporaryCombatantNode : BaseSchematicNode
	{
		/// <summary>
		/// The used group object.
		/// </summary>
		[EditorTitleLabel("Group")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Whether to destroy the game object.
		/// </summary>
		[EditorHelp("Destroy Object", "Destroy the game object of the removed combatant.", "")]
		[EditorSeparator]
		public bool destroy = true;
		
		/// <summary>
		/// Whether to show the notifications.
		/// </summary>
		[EditorHelp("Show Notification", "The leave group notification will be displayed.", "")]
		public bool showNotification = true;
		
		/// <summary>
		/// Whether to show the console.
		/// </summary>
		[EditorHelp("Show Console", "The leave group text will be displayed in the console.", "")]
		public bool showConsole = true;
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Groups are collected without duplicates, so selecting three members of one group
			// processes that group once.
			var all = new List<Group>();
			var members = this.usedObject.GetCombatants(schematic);
			for (int i = 0; i < members.Count; ++i)
			{
				if (members[i] != null && !all.Contains(members[i].Group))
				{
					all.Add(members[i].Group);
				}
			}
			for (int i = 0; i < all.Count; ++i)
			{
				// Temporaries are gathered into their own list first and removed in a separate
				// loop, so no removal happens while the group's member list is being walked.
				var temporaries = new List<Combatant>();
				var combatants = all[i].GetGroup();
				for (int c = 0; c < combatants.Count; ++c)
				{
					if (combatants[c] != null && combatants[c].IsTemporary)
					{
						temporaries.Add(combatants[c]);
					}
				}
				for (int c = 0; c < temporaries.Count; ++c)
				{
					// Each removal uses the node's destroy, notification and console settings, so
					// every removed combatant in every group is handled the same way.
					ORK.Access.Group.Remove(all[i], temporaries[c], true,
					                        this.destroy, this.showNotification, this.showConsole);
				}
			}
			// Continues even when no group held a temporary combatant.
			schematic.NodeFinished(this.next);
		}
	}
}
