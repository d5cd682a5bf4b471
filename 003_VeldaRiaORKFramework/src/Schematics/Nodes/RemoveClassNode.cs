/*
 * Schematic node that removes class access from the combatants of the object selection, then
 * continues with the next node. The classes to remove come either from class shortcuts in selected
 * data or from the configured class asset list. Both paths call RemoveClassAccess with the node's
 * notification and console flags.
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
	/// Schematic node: Remove Class.
	/// </summary>
	[NodeInfo(@"Combatant/Class")]
	[EditorHelp(@"Remove Class", @"Removes classes from a combatant.
The removed class will be unequipped from all class slots and the single-class of the combatant.", @"")]
	public class RemoveClassNode : BaseSchematicNode
	{
		/// <summary>
		/// Read only when useSelectedData is true.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorTitleLabel(@"Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Passed to every RemoveClassAccess call on both paths, together with showConsole.
		/// </summary>
		[EditorHelp(@"Show Notification", @"Show the class's remove notification.", @"")]
		[EditorSeparator]
		public bool showNotification = true;
		
		[EditorHelp(@"Show Console", @"Show the class's remove text in the console.", @"")]
		public bool showConsole = true;
		
		[EditorHelp(@"Use Selected Data", @"Use classes stored in selected data.", @"")]
		[EditorSeparator]
		public bool useSelectedData = false;
		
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
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<ClassAsset>[] removeClass = new AssetSelection<ClassAsset>[0];
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic as IDataCall);
			
			if (this.useSelectedData == true)
			{
				List<ClassShortcut> selectedClasses = this.selectedData.GetSelectedData<ClassShortcut>(schematic, SelectedDataHelper.Get<ClassShortcut>);
				// Null or empty selected data removes nothing, but the node still finishes.
				if (selectedClasses != null && selectedClasses.Count > 0)
				{
					for (int i = 0; i < combatants.Count; i++)
					{
						if (combatants[i] != null)
						{
							for (int j = 0; j < selectedClasses.Count; j++)
							{
								if (selectedClasses[j] != null)
								{
									// Every non-null selected class is removed from every non-null
									// combatant, using the class settings the shortcut holds.
									combatants[i].Class.RemoveClassAccess(selectedClasses[j].Settings, this.showNotification, this.showConsole);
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
						for (int j = 0; j < this.removeClass.Length; j++)
						{
							// Entries left without a class asset are skipped, so an empty slot in
							// the array is passed over.
							if (this.removeClass[j].StoredAsset != null)
							{
								// Each combatant goes through the whole list, so three entries and
								// two combatants make up to six remove calls.
								combatants[i].Class.RemoveClassAccess(this.removeClass[j].StoredAsset.Settings, this.showNotification, this.showConsole);
							}
						}
					}
				}
			}
			// Called on both paths, whether or not anything was removed.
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
				// The first class is prefixed with ": " and later ones with ", "; an empty list
				// leaves only the object text.
				for (int i = 0; i < this.removeClass.Length; i++)
				{
					if (i == 0)
					{
						details += ": " + this.removeClass[i].ToString();
					}
					else
					{
						details += ", " + this.removeClass[i].ToString();
					}
				}
			}
			return details;
		}
	}
}
