/*
 * Schematic node that passes each configured class slot asset to the combatants of the object
 * selection with an availability value of false, forwarding the notification and console flags. It
 * then continues with the next node.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Remove Class Slot.
	/// </summary>
	[NodeInfo(@"Combatant/Class")]
	[EditorHelp(@"Remove Class Slot", @"Removes class slots from a combatant.
The removed class slots will unequip their current class.", @"")]
	public class RemoveClassSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel(@"Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp(@"Show Notification", @"Show the class slot's remove notification.", @"")]
		[EditorSeparator]
		public bool showNotification = true;
		
		[EditorHelp(@"Show Console", @"Show the class slot's remove text in the console.", @"")]
		public bool showConsole = true;
		
		/// <summary>
		/// Each entry names a class slot asset; entries left without an asset are skipped in
		/// Execute.
		/// </summary>
		[EditorHelp(@"Class", @"Define the class that'll be removed.")]
		[EditorArray("Add Class",
			"Adds a class that'll be removed from the combatant.",
			"",
			"Remove",
			"Removes this class.",
			"",
			isCopy = true,
			isMove = true,
			foldout = true,
			foldoutText = new string[] {"Class",
			"Define the class that'll be removed from the combatant.",
			""})]
		public AssetSelection<ClassSlotAsset>[] removeClassSlot = new AssetSelection<ClassSlotAsset>[0];
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic as IDataCall);
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					for (int j = 0; j < this.removeClassSlot.Length; j++)
					{
						if (this.removeClassSlot[j].StoredAsset != null)
						{
							// Passes false as the availability value to ChangeSlotAvailableAccess,
							// so every non-null combatant has each chosen slot handled in array
							// order.
							combatants[i].Class.ChangeSlotAvailableAccess(this.removeClassSlot[j].StoredAsset.Settings, false, this.showNotification, this.showConsole);
						}
					}
				}
			}
			// Reached even when the selection yields no combatants or the array is empty.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			string details = this.usedObject.ToString();
			// The first slot is prefixed with ": " and later ones with ", "; with no entries only
			// the object text is returned.
			for (int i = 0; i < this.removeClassSlot.Length; i++)
			{
				if (i == 0)
				{
					details += ": " + this.removeClassSlot[i].ToString();
				}
				else
				{
					details += ", " + this.removeClassSlot[i].ToString();
				}
			}
			return details;
		}
	}
}
