/*
 * Fills selected data with item shortcuts taken from item boxes, or clears it. Execute either
 * gathers one list per 'Item Collector' component found on the used object within the chosen
 * scope, or uses the single scene item box found for the evaluated box ID. For each box, items are
 * taken either as the whole inventory, optionally narrowed by item type and with hidden items
 * removed, or as the configured item entries. Filter then drops entries that fail the variable
 * condition before the result is handed to dataChange. The Clear change type skips all gathering,
 * and the node always continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Item Box", "Uses items from an item box as selected data.\n" +
								   "Uses either an item box for a defined box ID or item boxes from " +
								   "'Item Collector' components.", "")]
	[NodeInfo("Value/Selected Data", "Inventory/Item Box")]
	public class SelectItemBoxNode : BaseSchematicNode
	{
		/// <summary>
		/// Applied only together with allItems and limitItemType, and only when an asset is
		/// actually selected; otherwise no type filter is passed on.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be used to limit the items.", "")]
		[EditorCondition("limitItemType", true)]
		[EditorAutoInit]
		public AssetSelection<ItemTypeAsset> itemType;
		/// <summary>
		/// Checked by Filter against each item or equipment's own variables, with the item box's
		/// collector game object as the call's object.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorLabel("The item/equipment's variables are available as 'Local' origin.")]
		[EditorCondition("useFilter", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public VariableCondition<GameObjectSelection> condition;

		/// <summary>
		/// Decides how the gathered list changes the selected data; its Clear type makes Execute
		/// skip item gathering entirely.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();
		/// <summary>
		/// Switches between taking the whole inventory through inventoryAccess and taking only the
		/// entries of the item array.
		/// </summary>
		[EditorHelp("All Items", "Use all items currently in the combatant's inventory.\n" +
								 "If disabled, only the defined items will be used.", "")]
		[EditorFoldout("Item Settings", "Define the items that will be selected.")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		[EditorDefaultValue(false)]
		public bool allItems = false;
		/// <summary>
		/// When off, Execute removes every entry that ShortcutHelper reports as hidden, but only
		/// for the all-items path.
		/// </summary>
		[EditorHelp("Add Hidden Items", "Hidden items (either via the item or item type being hidden) " +
										"will be added.\n" +
										"If disabled, hidden items will be excluded.")]
		[EditorCondition("allItems", true)]
		public bool addHidden = true;
		[EditorSeparator]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings();
		[EditorHelp("Limit Item Type", "Limit the items to a defined item type and its sub-types.", "")]
		[EditorSeparator]
		public bool limitItemType = false;
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be used.", "")]
		[EditorEndCondition]
		public bool useSubTypes = true;
		[EditorEndFoldout]
		[EditorArray("Add Item", "Adds an item to the list.", "",
			"Remove", "Removes this item from the list.", "", noRemoveCount = 1, isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Item", "Define the item.", ""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public ItemGain<SchematicObjectSelection>[] item = new[]
			{new ItemGain<SchematicObjectSelection>()};
		[EditorHelp("Use Item Collector", "Use an item box from an 'Item Collector' component on a game " +
										  "object.\n" +
										  "If disabled, uses the item box of a defined box ID.", "")]
		[EditorFoldout("Item Box Settings", "Define the item box that will be used.")]
		public bool useItemCollector = false;
		[EditorCondition("useItemCollector", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of 'Item Collector' components that will be used:\n" +
							 "- Single: A single collector attached to the game object.\n" +
							 "- In Children: A single collector attached to the game object or any child object.\n" +
							 "- In Parent: A single collector attached to the game object or any parent object.\n" +
							 "- From Root: A single collector attached to the game object's root or any child " +
							 "object (from the root).\n" +
							 "- All: All collectors attached to the game object.\n" +
							 "- All In Children: All collectors attached to the game object and child objects.\n" +
							 "- All In Parent: All collectors attached to the game object and parent objects.\n" +
							 "- All From Root: All collectors attached to the game object's root and child objects " +
							 "(from the root).", "")]
		[EditorSeparator]
		public ComponentScope scope = ComponentScope.Single;
		[EditorHelp("Box ID", "Define the box ID that will be used.\n" +
							  "Box ID's are defined in the 'Item Collector' of the item box and are used to remember" +
							  " the content of the box.")]
		[EditorEndFoldout]
		[EditorElseCondition]
		[EditorEndCondition]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();
		[EditorHelp("Use Filter", "Use item or equipment variable conditions on the items and equipment.\n" +
								  "Items and equipment that doesn't match the conditions will not be used.\n" +
								  "Other things without variables will not be checked.", "")]
		[EditorFoldout("Filter Settings", "Optionally filter the used items and equipment by using item/equipment " +
										  "variable conditions on them.", "")]
		public bool useFilter = false;
		
		//--------------------------------------------------
		
		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic that calls this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Clear needs no item source, so the change is applied with a null list and the node
			// finishes at once.
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic);
				schematic.NodeFinished(this.next);
				return;
			}
			
			// Because && binds tighter than ?:, the filter is non-null only when allItems,
			// limitItemType and a stored asset all hold; for example, allItems on but
			// limitItemType off gives a null filter.
			ItemType filter = this.allItems && this.limitItemType && this.itemType.StoredAsset != null ?
				this.itemType.StoredAsset.Settings : null;
			
			if(this.useItemCollector == true)
			{
				var itemCollectors = this.usedObject.GetAllComponents<ItemCollector>(schematic, this.scope);
				// Collects the filtered lists of all matching collectors, so items from several
				// boxes end up in one selection.
				var result = new List<IShortcut>();

				for(var n = 0; n < itemCollectors.Count; n++)
				{
					// Collectors lacking a box or inventory are skipped, so they add nothing to
					// the result.
					if(itemCollectors[n] != null && itemCollectors[n].ItemBox != null &&
						itemCollectors[n].ItemBox.Inventory != null)
					{
						// A fresh list per collector keeps Filter working only on this box's
						// items, using this box's collector game object.
						var list = new List<IShortcut>();

						if(this.allItems == true)
						{
							this.inventoryAccess.GetAll(itemCollectors[n].ItemBox.Inventory, filter,
								this.useSubTypes, ref list);

							if(this.addHidden == false)
							{
								for(var i = 0; i < list.Count; i++)
								{
									if(ShortcutHelper.IsHidden(list[i]) == true)
									{
										// Stepping i back after the removal makes the same index
										// be checked again; for [hiddenA, B], A is removed at i =
										// 0, i returns to 0 and B is checked.
										list.RemoveAt(i--);
									}
								}
							}
						}
						else
						{
							for(var i = 0; i < this.item.Length; i++)
							{
								this.item[i].GetFromInventory(schematic, itemCollectors[n].ItemBox.Inventory,
									true, ref list);
							}
						}

						this.Filter(itemCollectors[n].ItemBox, list);
						
						result.AddRange(list);
					}
				}
				
				// Applied once with the combined list, even if no collectors were found and the
				// list is empty.
				this.dataChange.Change(result, schematic);
			}
			else
			{
				// The false argument is passed as given to the scene lookup; only a non-null box
				// with an inventory is used.
				var itemBox = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), false);

				if(itemBox != null && itemBox.Inventory != null)
				{
					var list = new List<IShortcut>();

					if(this.allItems == true)
					{
						this.inventoryAccess.GetAll(itemBox.Inventory, filter, this.useSubTypes, ref list);

						if(this.addHidden == false)
						{
							for(var i = 0; i < list.Count; i++)
							{
								if(ShortcutHelper.IsHidden(list[i]) == true)
								{
									list.RemoveAt(i--);
								}
							}
						}
					}
					else
					{
						for(var i = 0; i < this.item.Length; i++)
						{
							this.item[i].GetFromInventory(schematic, itemBox.Inventory, true, ref list);
						}
					}

					this.Filter(itemBox, list);

					// Only this branch's success path updates selected data; a missing box skips
					// the change, but the node still finishes below.
					this.dataChange.Change(list, schematic);
				}
			}
			
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Removes entries in place: nulls, and items or equipment that either have no variables or
		/// fail the condition; shortcuts of other kinds are kept without any check.
		/// </summary>
		private void Filter(ItemBoxData itemBox, List<IShortcut> list)
		{
			if(this.useFilter == true)
			{
				// Null when the box has no collector, so the condition is then evaluated without a
				// game object.
				var gameObject = itemBox != null && itemBox.Collector != null ? itemBox.Collector.gameObject : null;
				
				for(var i = 0; i < list.Count; i++)
				{
					if(list[i] == null)
					{
						// As in the hidden-item loop, i is stepped back so the element that moves
						// into this index is not skipped.
						list.RemoveAt(i--);
					}
					else if(list[i] is ItemShortcut)
					{
						var item = (ItemShortcut) list[i];

						if(item.HasVariables == false ||
							this.condition.CheckVariables(new DataCall(gameObject, item.Variables)) == false)
						{
							list.RemoveAt(i--);
						}
					}
					else if(list[i] is EquipShortcut)
					{
						var equip = (EquipShortcut) list[i];

						if(equip.HasVariables == false ||
							this.condition.CheckVariables(new DataCall(gameObject, equip.Variables)) == false)
						{
							list.RemoveAt(i--);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the node details.
		/// </summary>
		/// <returns>The details.</returns>
		public override string GetNodeDetails()
		{
			// For example, a non-clear change using a box ID with allItems on shows the change
			// text, the box ID text and " all items".
			return this.dataChange.ToString() + (this.dataChange.IsClear == true ? "" : " " +
				(this.useItemCollector == true ? this.usedObject.ToString() :
				this.boxID.ToString()) +
				(this.allItems == true ? " all items" : ""));
		}

		/// <summary>
		/// The color of the node in the editor.
		/// </summary>
		/// <value>The editor color.</value>
		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}
