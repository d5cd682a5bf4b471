/*
 * Wraps a chosen currency asset so the shared item-selection API can show it, format amounts,
 * build CurrencyShortcut objects and read currency from an inventory. Each override first checks
 * currency.StoredAsset, and with nothing selected it returns null, false or 0, or does nothing.
 * The amount checks go through the Inventory's own currency methods. Fetching shortcuts goes
 * through inventory.Currencies.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Currency item.
	/// </summary>
	[EditorSettingInfo("Currency", "A currency is used.")]
	public class CurrencyItemSelection : BaseItemSelection
	{
		/// <summary>
		/// Selected currency asset.
		/// </summary>		
		[EditorHelp("Currency", "Select the currency that will be used.")]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();

		// BaseObject
		/// \cond hide_monobehavior_messages
		public override string ToString()
		{
			// Provides the editor foldout label when an ItemSelection holds this type, through
			// settings.ToString.
			return this.currency.ToString();
		}
		/// \endcond
		
		// BaseItemSelect
		/// \cond hide_monobehavior_messages
		public override BaseLanguageData GetSettings()
		{
			if(this.currency.StoredAsset != null)
			{
				// Returning null here makes the inherited ID, name, description and icon accessors
				// fall back to -1, empty text or null.
				return this.currency.StoredAsset.Settings;
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IContent GetTypeContent()
		{
			if(this.currency.StoredAsset != null)
			{
				return this.currency.StoredAsset.Settings.GetTypeContent();
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if(this.currency.StoredAsset != null)
			{
                return this.currency.StoredAsset.Settings.GetPortrait(portraitType);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override string FormatQuantity(int quantity)
		{
			if(this.currency.StoredAsset != null)
			{
				return this.currency.StoredAsset.Settings.FormatQuantity(quantity);
			}
			// With nothing selected, the amount is still formatted, using the global currency
			// quantity format.
			return ORK.TextDisplaySettings.numberFormatting.currencyQuantityFormat.FormatInt(quantity);
		}

		/// \cond hide_monobehavior_messages
		public override IShortcut CreateShortcut(int quantity)
		{
			if(this.currency.StoredAsset != null)
			{
				// The quantity is stored in the shortcut as the amount.
				// BaseItemSelection.CreateFor maps a CurrencyShortcut back to this class by its
				// ID.
				return new CurrencyShortcut(this.currency.StoredAsset.Settings, quantity);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override bool IsShortcut(IShortcut shortcut)
		{
			if(shortcut is CurrencyShortcut && this.currency.StoredAsset != null)
			{
				// Only a CurrencyShortcut whose Setting this selection matches returns true.
				return this.currency.Is(((CurrencyShortcut)shortcut).Setting);
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if(this.currency.StoredAsset != null)
			{
				// The amount check calls inventory.HasEnoughCurrency, not inventory.Currencies,
				// which the two GetFromInventory overrides use.
				return inventory.HasEnoughCurrency(this.currency.StoredAsset.Settings, quantity);
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if(this.currency.StoredAsset != null)
			{
				return inventory.Currencies.Get(this.currency.StoredAsset.Settings);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if(this.currency.StoredAsset != null)
			{
				inventory.Currencies.Get(this.currency.StoredAsset.Settings, quantity, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			if(this.currency.StoredAsset != null)
			{
				// Reads from the given container instead of an Inventory.
				container.Get(this.currency.StoredAsset.Settings, quantity, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override int GetInventoryCount(Inventory inventory)
		{
			if(this.currency.StoredAsset != null)
			{
				// The count comes from inventory.GetCurrency, the same source as HasInInventory.
				// An empty selection gives 0.
				return inventory.GetCurrency(this.currency.StoredAsset.Settings);
			}
			return 0;
		}
		/// \endcond
	}
}
