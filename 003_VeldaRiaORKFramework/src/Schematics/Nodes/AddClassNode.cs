/*
 * Schematic node that grants class access to each combatant found by the object selection, then
 * passes control to the next node. The classes come from one of two sources. From selected data,
 * each stored class shortcut is added with its own level and the node's notification and console
 * flags. From the configured entry list, each entry applies itself to the combatant.
 * GetNodeDetails builds the editor summary from the same settings.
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
	/// Schematic node: Add Class.
	/// </summary>
	[NodeInfo(@"Combatant/Class")]
	[EditorHelp(@"Add Class", @"Adds classes to a combatant.
Added classes are available to equip on class slots and can also be switched to as the single-class of the combatant.", @"")]
	public class AddClassNode : BaseSchematicNode
	{
		/// <summary>
		/// Read only when useSelectedData is true; it supplies the class shortcuts whose settings
		/// and levels are added.
		/// </summary>
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorTitleLabel(@"Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp(@"Use Selected Data", @"Use classes stored in selected data.", @"")]
		[EditorSeparator]
		public bool useSelectedData = false;
		
		[EditorHelp(@"Show Notification", @"Show the add notification.", @"")]
		[EditorCondition("useSelectedData", true)]
		public bool showNotification = true;
		
		/// <summary>
		/// Used only on the selected-data path; entries in addClass are applied through their own
		/// Use method and do not read this flag.
		/// </summary>
		[EditorHelp(@"Show Console", @"Show the add text in the console.", @"")]
		public bool showConsole = true;
		
		[EditorArray("Add Class",
			"Adds a class that'll be added to the combatant.",
			"",
			"Remove",
			"Removes this class.",
			"",
			isCopy = true,
			isMove = true,
			foldout = true,
			foldoutText = new string[] {"Class",
			"Define the class that'll be added to the combatant.",
			""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public AddClass[] addClass = new AddClass[0];
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic as IDataCall);
			if (this.useSelectedData == true)
			{
				List<ClassShortcut> selectedClasses = this.selectedData.GetSelectedData<ClassShortcut>(schematic, SelectedDataHelper.Get<ClassShortcut>);
				// Null or empty selected data adds nothing, but the node still finishes below.
				if (selectedClasses != null && selectedClasses.Count > 0)
				{
					for (int i = 0; i < combatants.Count; i++)
					{
						// Null entries in the combatant list are skipped without stopping the
						// loop.
						if (combatants[i] != null)
						{
							for (int j = 0; j < selectedClasses.Count; j++)
							{
								if (selectedClasses[j] != null)
								{
									// Every non-null combatant receives every non-null selected
									// class, so two combatants and three classes make six add
									// calls.
									combatants[i].Class.AddClassAccess(selectedClasses[j].Settings, selectedClasses[j].Level, this.showNotification, this.showConsole);
								}
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						for (int j = 0; j < this.addClass.Length; j++)
						{
							// Entries are applied in array order for each combatant; an empty
							// array changes nothing.
							this.addClass[j].Use(combatants[i]);
						}
					}
				}
			}
			// Reached on both paths, even when nothing was added, so the schematic continues to
			// the next node.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			string details = this.usedObject.ToString();
			if (this.useSelectedData == true)
			{
				details += ": " + this.selectedData.ToString();
			}
			else
			{
				// Entries are joined as ": A, B" after the object text; with no entries only the
				// object text is returned.
				for (int i = 0; i < this.addClass.Length; i++)
				{
					if (i == 0)
					{
						details += ": " + this.addClass[i].ToString();
					}
					else
					{
						details += ", " + this.addClass[i].ToString();
					}
				}
			}
			return details;
		}
	}
}
