/*
 * Wraps a chosen crafting recipe asset so the shared item-selection API can show it, format its
 * quantities, build CraftingRecipeShortcut objects and query an inventory's Crafting part. Each
 * override first checks recipe.StoredAsset. When no recipe is selected, it returns null, false or
 * 0, or does nothing. The inherited ID, name and icon accessors go through GetSettings, so they
 * yield -1, empty text or null in that case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting recipe item.
	/// </summary>
	[EditorSettingInfo("Crafting Recipe", "A crafting recipe is used.")]
	public class CraftingRecipeItemSelection : BaseItemSelection
	{
		/// <summary>
		/// Selection crafting recipe asset.
		/// </summary>		
		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be used.")]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();

		// BaseObject
		/// \cond hide_monobehavior_messages
		public override string ToString()
		{
			// Returns the selection's own text. ItemSelection.GetFoldoutInfo reaches this through
			// settings.ToString, so it becomes the editor label for this type.
			return this.recipe.ToString();
		}
		/// \endcond
		
		// BaseItemSelect
		/// \cond hide_monobehavior_messages
		public override BaseLanguageData GetSettings()
		{
			// A null result here is what makes the base class ID return -1 and GetName,
			// GetDescription and the icon getters return empty text or null.
			if(this.recipe.StoredAsset != null)
			{
				return this.recipe.StoredAsset.Settings;
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IContent GetTypeContent()
		{
			if(this.recipe.StoredAsset != null)
			{
				return this.recipe.StoredAsset.Settings.GetTypeContent();
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if(this.recipe.StoredAsset != null)
			{
                return this.recipe.StoredAsset.Settings.GetPortrait(portraitType);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override string FormatQuantity(int quantity)
		{
			if(this.recipe.StoredAsset != null)
			{
				return this.recipe.StoredAsset.Settings.FormatQuantity(quantity);
			}
			// This override never returns null. With no recipe selected it formats the number with
			// the global crafting recipe quantity format instead of the recipe's own.
			return ORK.TextDisplaySettings.numberFormatting.craftingRecipeQuantityFormat.FormatInt(quantity);
		}

		/// \cond hide_monobehavior_messages
		public override IShortcut CreateShortcut(int quantity)
		{
			if(this.recipe.StoredAsset != null)
			{
				// The shortcut holds the recipe settings. BaseItemSelection.CreateFor turns a
				// CraftingRecipeShortcut back into this class by looking its ID up in
				// ORK.CraftingRecipes.
				return new CraftingRecipeShortcut(this.recipe.StoredAsset.Settings, quantity);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override bool IsShortcut(IShortcut shortcut)
		{
			if(shortcut is CraftingRecipeShortcut && this.recipe.StoredAsset != null)
			{
				// A match needs both the shortcut type and recipe.Is on its Setting. Any other
				// shortcut type, or an empty selection, gives false.
				return this.recipe.Is(((CraftingRecipeShortcut)shortcut).Setting);
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if(this.recipe.StoredAsset != null)
			{
				// Recipe presence and count are read from inventory.Crafting, not from the item or
				// equipment parts.
				return inventory.Crafting.Contains(this.recipe.StoredAsset.Settings, quantity);
			}
			return false;
		}

		/// \cond hide_monobehavior_messages
		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if(this.recipe.StoredAsset != null)
			{
				return inventory.Crafting.Get(this.recipe.StoredAsset.Settings);
			}
			return null;
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if(this.recipe.StoredAsset != null)
			{
				inventory.Crafting.Get(this.recipe.StoredAsset.Settings, quantity, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			if(this.recipe.StoredAsset != null)
			{
				// This queries the passed container directly rather than going through an
				// Inventory.
				container.Get(this.recipe.StoredAsset.Settings, quantity, ref list);
			}
		}

		/// \cond hide_monobehavior_messages
		public override int GetInventoryCount(Inventory inventory)
		{
			if(this.recipe.StoredAsset != null)
			{
				// An empty selection reports 0, which callers cannot tell apart from a recipe the
				// inventory lacks.
				return inventory.Crafting.GetCount(this.recipe.StoredAsset.Settings);
			}
			return 0;
		}
		/// \endcond
	}
}
