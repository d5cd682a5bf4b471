/*
 * Schematic node that collects the loot and status value rewards of the selected combatants and
 * routes the loot to the battle loot, an item box found by ID, an item box on a game object, or
 * selected data. Execute first resolves the target: for every store type except battle loot it
 * creates a loot list and, for the box types, looks up the item box. Each combatant's gains are
 * then collected into that list, or handed over without a list when none exists. Finally, the
 * filled list is added to the item box or written to selected data.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Get Combatant Gains", "Collects the loot and status value rewards (including experience) from a combatant."
	            + "\nThe loot/gains can only be collected once per combatant."
	            + "\nE.g. use this node if you want to drop a combatant's loot early in it's death schematic instead of after it finished.", "")]
	[NodeInfo("Battle/Gains")]
	public class GetCombatantGainsNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used."
			+ "\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("storeType", LootStoreType.ItemBoxID)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public StringValue<SchematicObjectSelection> boxID;

		[EditorSeparator()]
		[EditorTitleLabel("Item Box Object")]
		[EditorCondition("storeType", LootStoreType.ItemBoxObject)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SchematicObjectSelection boxObject;

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout()]
		[EditorCondition("storeType", LootStoreType.SelectedData)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Store Loot In", "Select where the combatant's loot will be stored in:"
			+ "\n"
			+ "- Battle Loot: The collected battle gains loot of the battle (can be collected using a 'Collect Battle Gains' node)."
			+ "\n"
			+ "- Item Box ID: Store in an item box of a defined 'Box ID'."
			+ "\n"
			+ "- Item Box Object: Store in an item box attached to a game object. If no 'Item Collector' using 'Box' collection type is found, the loot is stored in the 'Battle Loot'."
			+ "\n"
			+ "- Selected Data: Store the loot into selected data.")]
		[EditorSeparator()]
		[EditorTitleLabel("Loot Storage Settings")]
		public LootStoreType storeType = LootStoreType.BattleLoot;

		[EditorHelp("Use Stack Type", "Items and equipment will be added to the item box according to their inventory stack type (e.g. auto stack)."
			+ "\nIf disabled, items/equipment will be added as is, i.e. with their defined quantity without grouping them together.", "")]
		[EditorCondition("storeType", LootStoreType.BattleLoot)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool useStackType = false;

		public GetCombatantGainsNode()
		{
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Both stay null for 'Battle Loot', and a null list is what selects the
			// single-argument gains path below.
			List<IShortcut> loot = null;
			ItemBoxData itembox = null;

			if (LootStoreType.SelectedData == this.storeType)
			{
				loot = new List<IShortcut>();
			}
			else if (LootStoreType.ItemBoxID == this.storeType)
			{
				itembox = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), false);
				loot = new List<IShortcut>();
			}
			else if (LootStoreType.ItemBoxObject == this.storeType)
			{
				// Only collectors on the selected objects themselves are searched, and the first
				// one with an item box is used. If none has one, loot stays null and the gains
				// take the same path as 'Battle Loot'.
				List<ItemCollector> collectors = this.boxObject.GetAllComponents<ItemCollector>(schematic, ComponentScope.Self);
				if (collectors != null)
				{
					for (int i = 0; i < collectors.Count; i++)
					{
						if (collectors[i] != null && collectors[i].ItemBox != null)
						{
							itembox = collectors[i].ItemBox;
							loot = new List<IShortcut>();
							break;
						}
					}
				}
			}

			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);

			// With no combatants, no gains are collected and selected data is left unchanged, even
			// with 'Clear' selected.
			if (combatants.Count > 0)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					// With a list, the overload that fills the list is used, passing useStackType.
					// Otherwise the single-argument overload is used, as for the 'Battle Loot'
					// store type.
					if (loot != null)
					{
						ORK.Access.Battle.GetGainsFrom(combatants[i], loot, this.useStackType);
					}
					else
					{
						ORK.Access.Battle.GetGainsFrom(combatants[i]);
					}
				}

				if (loot != null)
				{
					if (itembox != null)
					{
						// The stack type setting is written onto the box's inventory before
						// adding, and it stays set on that inventory afterwards.
						itembox.Inventory.UseStackType = this.useStackType;
						itembox.Inventory.Add(loot, false, false);
					}
					else if (LootStoreType.SelectedData == this.storeType)
					{
						// collection is empty
						if (this.dataChange.changeType == ListChangeType.Clear)
						{
							// 'Clear' clears the selected data, whatever loot was collected.
							this.dataChange.Change(null, schematic, true);
						}
						else
						{
							// One collected item is stored as a single value and several as the
							// list. With none, selected data is left as it was.
							if (loot.Count == 1)
							{
								this.dataChange.Change(loot[0], schematic, true);
							}
							else if (loot.Count > 1)
							{
								this.dataChange.Change(loot, schematic, true);
							}
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
