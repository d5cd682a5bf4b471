/*
 * Adds items to the inventories of the combatants picked by the node's object selection, then
 * always moves on to the next node. The items come either from shortcuts held in selected data or
 * from the node's own ItemGain list. Either source can be added in full or as a single random pick
 * per inventory. A set of inventories already handled makes sure an inventory shared by several
 * selected combatants gets the items only once. GetNodeDetails builds the editor summary from the
 * same settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add To Inventory", "Adds items, equipment or currency to a combatant's inventory.\n" +
		"If group inventory is used, it will be added to the inventory of the group.")]
	[NodeInfo("Inventory/Inventory")]
	public class AddToInventoryNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Show Notification", "Adding the items will display a notification.")]
		[EditorSeparator]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Adding the items will be displayed in the console.")]
		public bool showConsole = true;

		[EditorHelp("Add Random", "Add a random item from the defined items (or items from selected data).")]
		[EditorSeparator]
		[EditorTitleLabel("Add Items")]
		public bool addRandom = false;
		[EditorHelp("Use Selected Data", "Use items stored in selected data.")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true), EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Set Quantity", "Define the quantity that'll be added to the inventory.\n" +
			"If disabled, the quantity of the content stored in selected data will be used.")]
		[EditorSeparator]
		public bool selectedDataSetQuantity = false;
		[EditorHelp("Quantity", "Define the quantity that'll be added to the inventory.")]
		[EditorCondition("selectedDataSetQuantity", true), EditorAutoInit]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> selectedDataQuantity;

		[EditorArray("Add Item", "Adds an item to the list.", "", "Remove", "Removes this item from the list.", "",
			noRemoveCount = 1, isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Item", "Define the item.", "" })]
		[EditorElseCondition]
		[EditorEndCondition]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] { new ItemGain<SchematicObjectSelection>() };

		public override void Execute(Schematic schematic)
		{
			// Holds every inventory that has already received items in this run. Two combatants
			// that share one inventory therefore add items to it once, not twice.
			HashSet<Inventory> used = new HashSet<Inventory>();
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			if(this.useSelectedData == true)
			{
				// If selected data yields null or no shortcuts, nothing is added at all. The node
				// still finishes and moves on.
				List<IShortcut> shortcuts = this.selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetShortcuts);
				if(shortcuts != null && shortcuts.Count > 0)
				{
					
					for(int c = 0; c < combatants.Count; c++)
					{
						// Null combatants are skipped, and so are combatants whose inventory was
						// already filled by an earlier combatant in the list.
						if(combatants[c] != null && used.Contains(combatants[c].Inventory) == false)
						{
							if(this.addRandom == true)
							{
								// Random.Range with int bounds excludes the upper bound, so the
								// index runs from 0 to Count-1. With Set Quantity, the picked
								// shortcut is copied with the node's quantity cast to int; for
								// example, 2.7 becomes 2. Without it, the stored shortcut is added
								// with its own quantity.
								combatants[c].Inventory.AddAccess(this.selectedDataSetQuantity == true ?
									shortcuts[UnityEngine.Random.Range(0, shortcuts.Count)].GetCopy((int)this.selectedDataQuantity.GetValue(schematic)) : 
									shortcuts[UnityEngine.Random.Range(0, shortcuts.Count)],
									this.showNotification, this.showConsole, true);
							}
							else
							{
								if(this.selectedDataSetQuantity == true)
								{
									for(int i = 0; i < shortcuts.Count; i++)
									{
										if(shortcuts[i] != null)
										{
											// Each non-null shortcut is copied with the node's
											// quantity, so the stored selected data keeps its own
											// quantities. GetValue is called again for every
											// shortcut and every inventory.
											combatants[c].Inventory.AddAccess(shortcuts[i].GetCopy(
												(int)this.selectedDataQuantity.GetValue(schematic)),
												this.showNotification, this.showConsole, true);
										}
									}
								}
								else
								{
									// Adds the whole list in one call, using the quantities stored
									// in each shortcut.
									combatants[c].Inventory.Add(shortcuts, this.showNotification, this.showConsole);
								}
							}
							// The inventory is only marked after all its items are added, so it is
							// skipped for any later combatant that shares it.
							used.Add(combatants[c].Inventory);
						}
					}
				}
			}
			else
			{
				for(int c = 0; c < combatants.Count; c++)
				{
					if(combatants[c] != null && used.Contains(combatants[c].Inventory) == false)
					{
						if(this.addRandom == true)
						{
							// A new random entry is drawn for each inventory, so different
							// combatants may receive different items.
							this.item[UnityEngine.Random.Range(0, this.item.Length)].AddToInventory(
								schematic, combatants[c].Inventory, true, this.showNotification, this.showConsole);
						}
						else
						{
							for(int i = 0; i < this.item.Length; i++)
							{
								this.item[i].AddToInventory(schematic, combatants[c].Inventory, true, this.showNotification, this.showConsole);
							}
						}
						used.Add(combatants[c].Inventory);
					}
				}
			}
			// Control passes to the next node whether or not anything was added.
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			if(this.useSelectedData == true)
			{
				return this.usedObject + ": " + this.selectedData;
			}
			else
			{
				// Produces text like "<object>: <item1>, <item2>", with a comma between entries
				// but not before the first one.
				StringBuilder builder = new StringBuilder(this.usedObject.ToString());
				builder.Append(": ");
				for(int i = 0; i < this.item.Length; i++)
				{
					if(i > 0)
					{
						builder.Append(", ");
					}
					builder.Append(this.item[i]);
				}
				return builder.ToString();
			}
		}
	}
}
