/*
 * Changes the combatant links stored under a key for each selected combatant. Clear removes either
 * every link or only the key's links, and leaves the linked-object selection unused. Set replaces
 * the key's links with the resolved linked combatants. Add and Remove apply each linked combatant
 * one at a time through the change type. Null selected combatants are skipped, and the node always
 * moves on to its next slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Link Combatants", "Changes a combatant's link to other combatants.")]
	[NodeInfo("Combatant/Link")]
	/// <summary>
	/// Link a combatant to another combatant.
	/// </summary>
	public class LinkCombatantsNode : BaseSchematicNode
	{
		[EditorHelp("Change Type", "Select how the linked combatants will be changed:\n- Add: The combatants will be added.\n- Remove: The combatants will be removed.\n- Clear: The linked key will be cleared (removes all linked combatants).\n- Set: The combatants will be set as linked, removing previous combatants.")]
		public ListChangeType changeType = ListChangeType.Set;
		
		[EditorHelp("Clear All", "Removes all linked combatants.\nIf disabled, only clears linked combatants of a defined key.")]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool clearAll = false;
		
		[EditorSeparator]
		[EditorHelp("Linked Key", "Define the key that will be used.")]
		[EditorCondition("clearAll", false)]
		[EditorEndCondition]
		public StringValue<SchematicObjectSelection> linkedKey = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorLabel("The combatant who's link will change.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorSeparator]
		[EditorTitleLabel("Linked Combatant")]
		[EditorLabel("The combatant who will be linked to the combatant.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public SchematicObjectSelection linkedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> list = this.usedObject.GetCombatants(schematic);
			// The key is resolved even for Clear All, where it isn't used.
			string key = this.linkedKey.GetValue(schematic);
			
			// Clear doesn't need linked combatants, so they are only resolved in the branch below.
			if (ListChangeType.Clear == this.changeType)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (this.clearAll)
						{
							list[i].Battle.CombatantLinks.Clear();
						}
						else
						{
							// Clearing one key passes no combatant, since the whole key is
							// emptied.
							list[i].Battle.CombatantLinks.Change(key, null, ListChangeType.Clear);
						}
					}
				}
			}
			else
			{
				List<Combatant> link = this.linkedObject.GetCombatants(schematic);
				
				if (ListChangeType.Set == this.changeType)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null)
						{
							// Each selected combatant receives the same resolved link list for
							// this key.
							list[i].Battle.CombatantLinks.Set(key, link);
						}
					}
				}
				else
				{
					// The remaining change types, Add and Remove per the editor help, go through
					// Change once per linked combatant.
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null)
						{
							for (int j = 0; j < link.Count; j++)
							{
								list[i].Battle.CombatantLinks.Change(key, link[j], this.changeType);
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows the clear mode, or the key, the change type and the linked
			// combatants.
			return this.usedObject.ToString() + ": " + (ListChangeType.Clear == this.changeType ?
			                                            (this.clearAll ? "Clear all" : "Clear " + this.linkedKey.ToString()) :
			                                            this.linkedKey.ToString() + " " + this.changeType + " " + this.linkedObject.ToString());
		}
	}
}
