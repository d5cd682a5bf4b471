using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD data source: Inventory List Settings
	/// </summary>
	public class HUDInventoryListSettings : BaseData
	{
		/// <summary>
		/// The item type that will be used.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be displayed.", ""),
		EditorArray("Add Item Type", "Adds an item type that will be displayed.", "", "Remove", "Removes the item type.", "", isCopy = true, isMove = true,
		foldout = true, foldoutText = new string[] {"Item Type", "Select the item type that will be used.", ""}), EditorEndCondition(),
		EditorAutoInit(1)]
		public AssetSelection<ItemTypeAsset>[] itemType;
		/// <summary>
		/// The UI key.
		/// </summary>
		[EditorHelp("UI Key", "Define the key that identifies the used shortcut UI setup.\n" +
			"The UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", ""),
		EditorWidth(true), EditorLabel("Can list content (items, equipment, etc.) of a combatant's inventory.")]
		public string uiKey = "";
		
		/// <summary>
		/// The inventory access settings.
		/// </summary>
		[EditorSeparator]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings();
		
		/// <summary>
		/// Defines if all types will be displayed.
		/// </summary>
		[EditorHelp("All Types", "All types will be displayed.\nIf disabled, you have to select the item types that will be displayed.", ""), EditorSeparator]
		public bool allTypes = true;
		/// <summary>
		/// Defines if sub types will be merged into the parent type.
		/// </summary>
		[EditorHelp("Merge Sub Types", "Display all items from sub types of a selected item type.", ""),
		EditorCondition("allTypes", false)]
		public bool mergeSubTypes = false;
		
		/// <summary>
		/// Get a list of the combatants interactive inventory items.
		/// </summary>
		public virtual List<IInventoryShortcut> GetItems(Combatant combatant)
		{
			// A null combatant gives null rather than an empty list, so callers must check the
			// result before using it.
			if (combatant != null)
			{
				List<IInventoryShortcut> items = new List<IInventoryShortcut>();
				if (this.allTypes)
				{
					// A null type asks for every item kind. The merge flag is still passed on,
					// although the editor only shows it when All Types is off.
					this.inventoryAccess.GetAll(combatant.Inventory, null, this.mergeSubTypes, ref items);
				}
				else
				{
					// Every selected type adds to the same list, so the result follows the array
					// order. Entries without a stored asset are skipped, and a type listed twice
					// is queried twice.
					for (int i = 0; i < this.itemType.Length; i++)
					{
						if (this.itemType[i].StoredAsset != null)
						{
							this.inventoryAccess.GetAll(combatant.Inventory, this.itemType[i].StoredAsset.Settings, this.mergeSubTypes, ref items);
						}
					}
				}
				return items;
			}
			return null;
		}
	}
}
