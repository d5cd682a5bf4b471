/*
 * Counts the links each selected combatant holds under a key and tests that number with the
 * configured value check, then continues with Success or Failed. The Needed setting decides
 * whether one passing combatant is enough or every one must pass. Null entries are skipped.
 * Reaching the end returns true only with All, so an empty or all-null selection passes with All
 * and fails with One.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Linked Combatant Count", "Checks the number of linked combatants of a combatant.")]
	[NodeInfo("Combatant/Link", "Check/Combatant")]
	/// <summary>
	/// Checks if the combatant linked count of the combatant.
	/// </summary>
	public class LinkedCombatantCountNode : BaseSchematicCheckNode
	{
		[EditorHelp("Linked Key", "Define the key that will be used.")]
		public StringValue<SchematicObjectSelection> linkedKey = new StringValue<SchematicObjectSelection>();
		
		[EditorTitleLabel("Combatant")]
		[EditorLabel("The combatant who's link will be checked.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Needed", "Either all or only one combatant' checks must be valid.")]
		public Needed needed = Needed.One;
		
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		
		public override void Execute(Schematic schematic)
		{
			if (DoCheck(this.linkedKey.GetValue(schematic), schematic, this.usedObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool DoCheck(string key, Schematic schematic, List<Combatant> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The check receives the schematic so that its comparison value can be
					// resolved from it.
					if (this.check.Check(list[i].Battle.CombatantLinks.Count(key), schematic))
					{
						// With One, the first pass returns true. With All, the first failure
						// returns false.
						if (Needed.One == this.needed) return true;
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
			}

			return this.needed == Needed.All;
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows the combatants, the key and the value check.
			return this.usedObject.ToString() + ": " + this.linkedKey.ToString() + " " + this.check.ToString();
		}
	}
}
