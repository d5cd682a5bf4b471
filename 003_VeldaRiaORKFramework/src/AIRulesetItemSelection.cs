/*
 * Makes a stored AI ruleset asset usable through the common item-selection members used for
 * display, shortcuts and inventory queries. Apart from ToString, each member requires a stored
 * asset and then forwards either to the asset's Settings or to the inventory's AIRulesets
 * collection. With no asset, the members return null, false or 0, and the ref-list variants add
 * nothing. FormatQuantity keeps a fallback, formatting through the global AI ruleset quantity
 * format.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("AI Ruleset", "An AI ruleset is used.")]
	public class AIRulesetItemSelection : BaseItemSelection
	{
		/// <summary>
		/// A null StoredAsset on this selection makes every guarded member below take its fallback
		/// branch.
		/// </summary>
		[EditorHelp("AI Ruleset", "Select the AI ruleset that will be used.")]
		public AssetSelection<AIRulesetAsset> aiRuleset = new AssetSelection<AIRulesetAsset>();

		public AIRulesetItemSelection()
		{
		}

		public override string ToString()
		{
			// Works even with no asset stored, since it does not go through StoredAsset.
			return this.aiRuleset.ToString();
		}

		public override BaseLanguageData GetSettings()
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return this.aiRuleset.StoredAsset.Settings;
			}

			return null;
		}

		public override IContent GetTypeContent()
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return this.aiRuleset.StoredAsset.Settings.GetTypeContent();
			}

			return null;
		}

		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return this.aiRuleset.StoredAsset.Settings.GetPortrait(portraitType);
			}

			return null;
		}

		public override string FormatQuantity(int quantity)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return this.aiRuleset.StoredAsset.Settings.FormatQuantity(quantity);
			}

			// Example: FormatQuantity(2) without an asset still yields text through the global AI
			// ruleset format.
			return ORK.TextDisplaySettings.numberFormatting.aiRulesetQuantityFormat.FormatInt(quantity);
		}

		public override IShortcut CreateShortcut(int quantity)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return new AIRulesetShortcut(this.aiRuleset.StoredAsset.Settings, quantity);
			}

			return null;
		}

		public override bool IsShortcut(IShortcut shortcut)
		{
			// Checking the type first keeps the cast from failing on shortcuts of other kinds,
			// which simply return false.
			if (shortcut is AIRulesetShortcut && this.aiRuleset.StoredAsset != null)
			{
				return this.aiRuleset.Is(((AIRulesetShortcut) shortcut).Setting);
			}

			return false;
		}

		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				// Whether enough are held is decided by the AIRulesets collection's Contains for
				// the given quantity.
				return inventory.AIRulesets.Contains(this.aiRuleset.StoredAsset.Settings, quantity);
			}

			return false;
		}

		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				return inventory.AIRulesets.Get(this.aiRuleset.StoredAsset.Settings);
			}

			return null;
		}

		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				inventory.AIRulesets.Get(this.aiRuleset.StoredAsset.Settings, quantity, ref list);
			}
		}

		public override void GetFromInventoryContainer(InventoryContainer container, int quantity,
			ref List<IShortcut> list)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				// The container fills the list directly rather than going through the inventory's
				// AIRulesets collection.
				container.Get(this.aiRuleset.StoredAsset.Settings, quantity, ref list);
			}
		}

		public override int GetInventoryCount(Inventory inventory)
		{
			if (this.aiRuleset.StoredAsset != null)
			{
				// Zero both for a missing asset and for none held.
				return inventory.AIRulesets.GetCount(this.aiRuleset.StoredAsset.Settings);
			}

			return 0;
		}
	}
}
