/*
 * Drops items, equipment or currency at the positions of selected game objects, taking either
 * shortcuts held in selected data or the node's own item list. Execute first resolves the target
 * objects and the despawn time. When storing is on, it also takes a pooled list that collects
 * every dropped game object. After dropping, that list is written into selected data and then
 * returned to GameObjectLists together with the object list, and the schematic continues with
 * next.
 */
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using static VeldaRia.Makinom.Maki.Pooling;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo("Inventory/Inventory")]
	[EditorHelp("Drop Items", "Drops items, equipment or currency at the position of an object.", "")]
	public class DropItemsNode : BaseSchematicNode
	{
		// DATA
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		
		[EditorHelp("At Center", "The items are dropped at the center position of all selected " +
		            "objects (e.g. when using all spawned prefabs).\n" +
		            "If disabled, the items will be dropped at the position of every object " +
		            "(the chance is calculated on each position separately).", "")]
		public bool center = false;
		
		[EditorHelp("Despawn Drops", "Automatically despawn the dropped items after a defined time.\n" +
		            "Despawned drops will be removed forever.", "")]
		[EditorSeparator]
		public bool despawn = false;
		
		[EditorHelp("Despawn Time (s)", "The time in seconds until the drops are despawned.", "")]
		[EditorCondition("despawn", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> despawnTime;

		[EditorHelp("Store Dropped", "Store the game objects of dropped items in selected data.")]
		[EditorSeparator]
		public bool storeDropped = false;

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		[EditorCondition("storeDropped", true)]
		[EditorEndCondition()]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		[EditorHelp("Use Selected Data", "Drop items stored in selected data.\n" +
		            "This doesn't remove those items from any inventory they might be " +
		            "stored in.\nUse the 'Remove From Inventory' node instead to remove items from an inventory and drop them.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Drop Items")]
		public bool useSelectedData = false;

		[EditorAutoInit()]
		[EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorHelp("Set Quantity", "Define the quantity that'll be dropped from the inventory.\n" +
		            "If disabled, the quantity of the content stored in selected data will be used.")]
		[EditorSeparator]
		public bool selectedDataSetQuantity = false;
		
		[EditorHelp("Quantity", "Define the quantity that'll be dropped from the inventory.")]
		[EditorCondition("selectedDataSetQuantity", true)]
		[EditorAutoInit()]
		[EditorEndCondition()]
		public FloatValue<SchematicObjectSelection> selectedDataQuantity;

		[EditorArray("Add Item", "Adds an item to the list.", "", 
		             "Remove", "Removes this item from the list.", "", 
		             1, true, true, true, 
		             true, "Item", "Define the item.", "")]
		[EditorElseCondition]
		[EditorEndCondition()]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] { new ItemGain<SchematicObjectSelection>() };
		

		
		public DropItemsNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			List<GameObject> objects = onObject.GetObjects(schematic);
			// The local despawn shadows the field and is -1 when despawning is disabled, so the
			// drop calls get either a time in seconds or -1.
			float despawn = this.despawn ? despawnTime.GetValue(schematic) : -1f;
			// The pooled list exists only while storing. Otherwise it stays null, which is why
			// every Add below is guarded by storeDropped.
			List<GameObject> dropList = storeDropped ? GameObjectLists.Get() : null;
			if (useSelectedData)
			{
				// Selected-data drops need at least one target object; with none, nothing is
				// dropped but the node still finishes.
				if (objects.Count > 0)
				{
					List<IShortcut> shortcuts = selectedData.GetSelectedData(schematic,
						ORKSelectedDataHelper.GetShortcuts);
					if (shortcuts != null && shortcuts.Count > 0)
					{
						Vector3 pos = Vector3.zero;
						Vector3 rot = Vector3.zero;

						if (center)
						{
							TransformHelper.GetCenterPosRot(objects, ref pos, ref rot);
							// When the drop rotation setting is off, the center rotation is reset
							// to zero.
							if (!ORK.InventorySettings.dropUseRotation)
							{
								rot = Vector3.zero;
							}
						}
						else
						{
							// pos and rot are overwritten on each pass, so after the loop they
							// hold the last non-null object's values. With objects A and B, all
							// shortcuts drop once at B; if every object is null, both stay at
							// zero.
							for (int i=0; i<objects.Count; ++i)
							{
								if (objects[i] != null)
								{
									pos = objects[i].transform.position;
									// If drop rotation is off, rot keeps its zero start value.
									if (ORK.InventorySettings.dropUseRotation)
									{
										rot = objects[i].transform.eulerAngles;
									}
								}
							}
						}

						for (int i=0; i<shortcuts.Count; ++i)
						{
							if (shortcuts[i] != null)
							{
								// With Set Quantity, a copy is dropped whose quantity is evaluated
								// anew for each shortcut and truncated by the int cast, so 2.9
								// becomes 2. Without it, the stored shortcut itself is dropped.
								GameObject gameObj = ORK.Game.Scene.Drop(
									selectedDataSetQuantity ? shortcuts[i].GetCopy(
										(int)selectedDataQuantity.GetValue(schematic)) : shortcuts[i], 
									pos, rot, despawn);
								if (storeDropped && gameObj != null)
								{
									dropList.Add(gameObj);
								}
							}
						}
					}
				}
			}
			else
			{
				// In the item-list branch, center mode drops each item once at the combined
				// position, and only if at least one object was found.
				if (center)
				{
					if (objects.Count > 0)
					{
						Vector3 pos = Vector3.zero;
						Vector3 rot = Vector3.zero;
						TransformHelper.GetCenterPosRot(objects, ref pos, ref rot);

						if (!ORK.InventorySettings.dropUseRotation)
						{
							rot = Vector3.zero;
						}

						for (int i=0; i<item.Length; ++i)
						{
							// Each ItemGain decides through its own Drop call what, if anything,
							// is spawned; only a non-null result is collected.
							GameObject gameObj = item[i].Drop(schematic, true, pos, rot, despawn);
							if (storeDropped && gameObj != null)
							{
								dropList.Add(gameObj);
							}
						}
					}
				}
				else
				{
					// Per-object mode drops the whole item list at every non-null object, so 2
					// objects and 3 items make up to 6 drop calls.
					for (int o=0; o<objects.Count; ++o)
					{
						if (objects[o] != null)
						{
							for (int i=0; i<item.Length; ++i)
							{
								GameObject gameObj = item[i].Drop(schematic, true, objects[o], despawn);
								if (storeDropped && gameObj != null)
								{
									dropList.Add(gameObj);
								}
							}
						}
					}
				}
			}
			if (storeDropped)
			{
				// A clearing change receives null instead of the collected objects.
				if (dataChange.IsClear)
				{
					dataChange.Change(null, schematic, true);
				}
				else
				{
					dataChange.Change(dropList, schematic, true);
				}
				// The drop list goes back to the pool only after dataChange has used it.
				GameObjectLists.Add(dropList);
			}
			// The object list from onObject is handed back to GameObjectLists on every path,
			// including when nothing was dropped.
			GameObjectLists.Add(objects);
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Builds "objects: content", where the content is the selected data's text or the items
		/// joined by ", ", for example "Player: Potion, Sword".
		/// </summary>
		public override string GetNodeDetails()
		{
			StringBuilder details = new StringBuilder(onObject.ToString());
			details.Append(": ");
			if (useSelectedData)
			{
				details.Append(selectedData.ToString());
			}
			else
			{
				for (int i=0; i<item.Length; ++i)
				{
					if (i > 0)
					{
						details.Append(", ");
					}
					details.Append(item[i].ToString());
				}
			}
			return details.ToString();
		}
	}
}
