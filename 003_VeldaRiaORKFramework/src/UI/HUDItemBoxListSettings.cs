using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD data source: Item Box List Settings
	/// </summary>
	public class HUDItemBoxListSettings : BaseData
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
		/// Use item box with ID.
		/// </summary>
		[EditorHelp("Use Box ID", "Use an item box for a defined box ID.\nIf disabled, uses an item box from an 'Item Collector' component attached to the HUD's content (coming from the content provider).")]
		public bool useBoxID = false;
		/// <summary>
		/// The item box ID that will be used.
		/// </summary>
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box."),
		EditorCondition("useBoxID", true), EditorEndCondition()]
		public StringValue<GameObjectSelection> boxID = new StringValue<GameObjectSelection>();

		/// <summary>
		/// The UI key.
		/// </summary>
		[EditorHelp("UI Key", "Define the key that identifies the used shortcut UI setup.\n" +
			"The UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", ""), EditorSeparator,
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
		/// Get the item box.
		/// </summary>
		public virtual ItemBoxData GetItemBox(object user)
		{
			// Stays null when no box is found, and GetItems then returns null.
			ItemBoxData data = null;
			if (this.useBoxID)
			{
				// A DataCall is only built when the box ID value needs one, so a null user can
				// still reach this path.
				data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(this.boxID.NeedsCall ? new DataCall(user) : null), false);
			}
			else if (user != null)
			{
				GameObject userobj = user.ToGameObject();
				if (userobj != null)
				{
					// Searches the user's game object and its children, so a collector on a child
					// object is also found.
					ItemCollector collector = userobj.GetComponentInChildren<ItemCollector>();
					if (collector != null && collector.ItemBox != null)
					{
						data = collector.ItemBox;
					}
				}
			}
			return data;
		}
		
		/// <summary>
		/// Get a list of the item boxes interactive inventory items.
		/// </summary>
		public virtual List<IInventoryShortcut> GetItems(object user)
		{
			// Null is returned both when no box is found and when the box has no inventory, so
			// callers cannot tell these cases apart.
			ItemBoxData data = this.GetItemBox(user);
			if (data != null && data.Inventory != null)
			{
				List<IInventoryShortcut> items = new List<IInventoryShortcut>();
				if (this.allTypes)
				{
					this.inventoryAccess.GetAll(data.Inventory, null, this.mergeSubTypes, ref items);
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
							this.inventoryAccess.GetAll(data.Inventory, this.itemType[i].StoredAsset.Settings, this.mergeSubTypes, ref items);
						}
					}
				}
				return items;
			}
			return null;
		}
	}
}
