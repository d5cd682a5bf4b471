/*
 * Checks whether the selected combatants hold links under a key to the linked combatants, and
 * continues with Success or Failed. Two levels of Needed apply. The inner level decides whether a
 * combatant must be linked to one or to all linked combatants. The outer level decides whether one
 * or all of the checked combatants must pass that inner test. Both levels skip null entries and
 * share the same return logic.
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
	[EditorHelp("Is Linked Combatant", "Checks if a combatant is linked to another combatant.")]
	[NodeInfo("Combatant/Link", "Check/Combatant")]
	/// <summary>
	/// Checks if the combatant is linked to another combatant.
	/// </summary>
	public class IsLinkedCombatantNode : BaseSchematicCheckNode
	{
		[EditorHelp("Linked Key", "Define the key that will be used.")]
		public StringValue<SchematicObjectSelection> linkedKey = new StringValue<SchematicObjectSelection>();
		
		[EditorTitleLabel("Combatant")]
		[EditorLabel("The combatant who's link will be checked.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Needed", "Either all or only one combatant' checks must be valid.")]
		public Needed needed = Needed.One;
		
		[EditorSeparator]
		[EditorTitleLabel("Linked Combatant")]
		[EditorLabel("The combatant who has to be linked to the combatant.")]
		public SchematicObjectSelection linkedObject = new SchematicObjectSelection();
		
		[EditorHelp("Needed", "Either all or only one combatant must be linked.")]
		public Needed linkedNeeded = Needed.One;
		
		public override void Execute(Schematic schematic)
		{
			// The key and both combatant lists are resolved once, before any check runs.
			if (DoCheck(this.linkedKey.GetValue(schematic), this.usedObject.GetCombatants(schematic), this.linkedObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool DoCheck(string key, List<Combatant> list, List<Combatant> link)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (this.IsLinked(key, list[i], link))
					{
						if (Needed.One == this.needed) return true;
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
			}

			// Reaching the end means no early return fired. With All, that means no non-null
			// combatant failed, which also holds for an empty or all-null list, so the result is
			// true. With One, it means none passed.
			return this.needed == Needed.All;
		}
		
		private bool IsLinked(string key, Combatant combatant, List<Combatant> link)
		{
			for (int j = 0; j < link.Count; j++)
			{
				if (link[j] != null)
				{
					// The link is looked up under the given key only. Links under other keys don't
					// count.
					if (combatant.Battle.CombatantLinks.Contains(key, link[j]))
					{
						if (Needed.One == this.linkedNeeded) return true;
					}
					else if (this.linkedNeeded == Needed.All)
					{
						return false;
					}
				}
			}

			// The same rule applies to the linked combatants. An empty link list returns true with
			// All and false with One.
			return this.linkedNeeded == Needed.All;
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.linkedKey.ToString() + ", " + this.linkedObject.ToString();
		}
	}
}
