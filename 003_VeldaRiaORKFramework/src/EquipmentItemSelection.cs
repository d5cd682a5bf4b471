/*
 * Wraps a chosen equipment asset plus a level, so the shared item-selection API can show, create,
 * match and fetch equipment at that level. Each override first checks equipment.StoredAsset and,
 * with nothing selected, returns empty text, null, false or 0, or does nothing. The level feeds
 * the names, description, icons, portrait, created shortcuts and the list-filling fetches.
 * HasInInventory, the single-shortcut GetFromInventory, GetInventoryCount, GetTypeContent and
 * FormatQuantity ignore it. BaseItemSelection.CreateFor copies an EquipShortcut's Level into
 * level.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Equipment item.
	/// </summary>
	[EditorSettingInfo("Equipment", "An equipment is used.")]
	public class EquipmentItemSelection : BaseItemSelection
	{
		/// <summary>
		/// Selected equipment asset.
		/// </summary>		
		[EditorHelp("Equipment", "Select the equipment that will be used.")]
		public AssetSelection<EquipmentAsset> equipment = new AssetSelection<EquipmentAsset>();
		/// <summary>
		/// Level of the equipment.
		/// </summary>
		[EditorHelp("Level", "Select the level of the equipment.\nIf the level exceeds the maximum level of the equipment, the maximum level is used.","")]
		[EditorLimit(1.0f, false)]
		public int level = 1;

		// BaseObject
		/// \cond hide_monobehavior_messages
		public override string ToString()
		{
			// Provides the editor foldout label when an ItemSelection holds this type. Only the
			// asset selection is shown, not the level.
			return this.equipment.ToString();
		}
		/// \endcond
		
		// BaseItemSelectValue
		/// \cond hide_monobehavior_messages
		public override BaseLanguageData GetSettings()
		{
			if(this.equipment.StoredAsset != null)
			{
				// Still needed although the text and icon getters are overridden. The inherited ID
				// getter and GetCustomContent read from GetSettings, so with no equipment they
				// give -1 and empty text.
				return this.equipment.StoredAsset.Settings;
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override string GetName()
		{
			if(this.equipment.StoredAsset != null)
			{
				// The name is read for the configured level rather than through the base class
				// version, which has no level. The same applies to the short name, description,
				// icon code, texture, sprite and portrait below.
				return this.equipment.StoredAsset.Settings.GetName(this.level);
			}
			return "";
		}

		/// \cond hide_monobehavior_messages
		public override string GetShortName()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetShortName(this.level);
			}
			return "";
		}
		
		/// \cond hide_monobehavior_messages
		public override string GetDescription()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetDescription(this.level);
			}
			return "";
		}
		
		/// \cond hide_monobehavior_messages
		public override string GetIconTextCode()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetIconTextCode(this.level);
			}
			return "";
		}
		
		/// \cond hide_monobehavior_messages
		public override UnityEngine.Texture GetIconTexture()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetIconTexture(this.level);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override UnityEngine.Sprite GetIconSprite()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetIconSprite(this.level);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IContent GetTypeContent()
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.GetTypeContent();
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if(this.equipment.StoredAsset != null)
			{
                return this.equipment.StoredAsset.Settings.GetPortrait(portraitType, this.level);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override string FormatQuantity(int quantity)
		{
			if(this.equipment.StoredAsset != null)
			{
				return this.equipment.StoredAsset.Settings.FormatQuantity(quantity);
			}
			// With no equipment selected, quantities use the global equipment quantity format.
			return ORK.TextDisplaySettings.numberFormatting.equipmentQuantityFormat.FormatInt(quantity);
		}
		
		/// \cond hide_monobehavior_messages
		public override IShortcut CreateShortcut(int quantity)
		{
			if(this.equipment.StoredAsset != null)
			{
				// The created shortcut carries the configured level as well as the quantity.
				return new EquipShortcut(this.equipment.StoredAsset.Settings, this.level, quantity);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override bool IsShortcut(IShortcut shortcut)
		{
			if(shortcut is EquipShortcut && this.equipment.StoredAsset != null)
			{
				EquipShortcut sc = (EquipShortcut)shortcut;
				// The level test accepts shortcuts at or below the configured level. For example,
				// level 3 matches shortcuts of Level 1 to 3 of the same equipment but not Level 4,
				// so a higher-level piece is never counted.
				return this.equipment.Is(sc.Setting) && this.level >= sc.Level;
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if(this.equipment.StoredAsset != null)
			{
				// This check passes no level, so it works on the equipment's presence regardless
				// of level.
				return inventory.Equipment.Contains(this.equipment.StoredAsset.Settings, quantity);
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if(this.equipment.StoredAsset != null)
			{
				// Fetches one shortcut by equipment alone, without the level used by the
				// list-filling overloads.
				return inventory.Equipment.Get(this.equipment.StoredAsset.Settings);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if(this.equipment.StoredAsset != null)
			{
				// This call passes the level before the quantity, while the container call below
				// passes the quantity before the level.
				inventory.Equipment.Get(this.equipment.StoredAsset.Settings, this.level, quantity, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			if(this.equipment.StoredAsset != null)
			{
				container.Get(this.equipment.StoredAsset.Settings, quantity, this.level, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override int GetInventoryCount(Inventory inventory)
		{
			if(this.equipment.StoredAsset != null)
			{
				// The count is taken per equipment and does not consider level, so it can differ
				// from how many shortcuts IsShortcut would accept.
				return inventory.Equipment.GetCount(this.equipment.StoredAsset.Settings);
			}
			return 0;
		}
		/// \endcond
	}
}
