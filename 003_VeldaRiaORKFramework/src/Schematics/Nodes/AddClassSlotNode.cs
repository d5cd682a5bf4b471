/*
 * Schematic node that applies every configured class slot entry to each combatant found by the
 * object selection, then continues with the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Add Class Slot.
	/// </summary>
	[NodeInfo(@"Combatant/Class")]
	[EditorHelp(@"Add Class Slot", @"Adds class slots to a combatant.
Class slots can be used to equip classes on.", @"")]
	public class AddClassSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel(@"Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorArray("Add Class Slot",
			"Adds a class slot that'll be added to the combatant.\nCan also equip a class on the slot.",
			"",
			"Remove",
			"Removes this class slot.",
			"",
			isCopy = true,
			isMove = true,
			foldout = true,
			foldoutText = new string[] {"Class Slot",
			"Define the class slot that'll be added to the combatant.",
			""})]
		public InitialClassSlot[] addClassSlot = new InitialClassSlot[0];
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic as IDataCall);
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					// Each InitialClassSlot entry applies itself through Use, in array order, for
					// every non-null combatant; an empty array changes nothing.
					for (int j = 0; j < this.addClassSlot.Length; j++)
					{
						this.addClassSlot[j].Use(combatants[i]);
					}
				}
			}
			// Called unconditionally, so the schematic moves on even when no combatant was found.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			string details = this.usedObject.ToString();
			// The first entry is prefixed with ": " and later ones with ", "; with no entries only
			// the object text remains.
			for (int i = 0; i < this.addClassSlot.Length; i++)
			{
				if (i == 0)
				{
					details += ": " + this.addClassSlot[i].ToString();
				}
				else
				{
					details += ", " + this.addClassSlot[i].ToString();
				}
			}
			return details;
		}
	}
}
