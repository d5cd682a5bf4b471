/*
 * Makes a stored AI behaviour asset usable wherever a generic item selection is expected, so it
 * can be shown, formatted, made into a shortcut and looked up in an inventory. Each member except
 * ToString first checks that the selection holds a stored asset and then forwards to that asset's
 * Settings or to the inventory's AIBehaviours collection. With no asset, queries return null,
 * false or 0, and the list-filling calls leave the list untouched. FormatQuantity alone still
 * produces text, using the global AI behaviour quantity format.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("AI Behaviour", "An AI behaviour is used.")]
	public class AIBehaviourItemSelection : BaseItemSelection
	{
		/// <summary>
		/// Every other member reads the chosen asset through StoredAsset, and a null StoredAsset
		/// switches each of them to its fallback.
		/// </summary>
		[EditorHelp("AI Behaviour", "Select the AI behaviour that will be used.")]
		public AssetSelection<AIBehaviourAsset> aiBehaviour = new AssetSelection<AIBehaviourAsset>();

		public AIBehaviourItemSelection()
		{
		}

		public override string ToString()
		{
			// Not guarded, so it still returns text from the selection when no asset is stored.
			return this.aiBehaviour.ToString();
		}

		public override BaseLanguageData GetSettings()
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return this.aiBehaviour.StoredAsset.Settings;
			}

			return null;
		}

		public override IContent GetTypeContent()
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return this.aiBehaviour.StoredAsset.Settings.GetTypeContent();
			}

			return null;
		}

		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return this.aiBehaviour.StoredAsset.Settings.GetPortrait(portraitType);
			}

			return null;
		}

		public override string FormatQuantity(int quantity)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return this.aiBehaviour.StoredAsset.Settings.FormatQuantity(quantity);
			}

			// With no asset, a call such as FormatQuantity(3) is formatted by the framework-wide
			// AI behaviour format instead of returning null.
			return ORK.TextDisplaySettings.numberFormatting.aiBehaviourQuantityFormat.FormatInt(quantity);
		}

		public override IShortcut CreateShortcut(int quantity)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return new AIBehaviourShortcut(this.aiBehaviour.StoredAsset.Settings, quantity);
			}

			return null;
		}

		public override bool IsShortcut(IShortcut shortcut)
		{
			// The type test comes before the cast, so a shortcut of another kind returns false
			// rather than throwing.
			if (shortcut is AIBehaviourShortcut && this.aiBehaviour.StoredAsset != null)
			{
				// Matching is delegated to the asset selection's Is check against the shortcut's
				// Setting.
				return this.aiBehaviour.Is(((AIBehaviourShortcut) shortcut).Setting);
			}

			return false;
		}

		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return inventory.AIBehaviours.Contains(this.aiBehaviour.StoredAsset.Settings, quantity);
			}

			return false;
		}

		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				return inventory.AIBehaviours.Get(this.aiBehaviour.StoredAsset.Settings);
			}

			return null;
		}

		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				// The inventory's AIBehaviours collection does the filling of list for the
				// requested quantity.
				inventory.AIBehaviours.Get(this.aiBehaviour.StoredAsset.Settings, quantity, ref list);
			}
		}

		public override void GetFromInventoryContainer(InventoryContainer container, int quantity,
			ref List<IShortcut> list)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				container.Get(this.aiBehaviour.StoredAsset.Settings, quantity, ref list);
			}
		}

		public override int GetInventoryCount(Inventory inventory)
		{
			if (this.aiBehaviour.StoredAsset != null)
			{
				// Returns 0 when no asset is selected, the same value as an empty inventory.
				return inventory.AIBehaviours.GetCount(this.aiBehaviour.StoredAsset.Settings);
			}

			return 0;
		}
	}
}
