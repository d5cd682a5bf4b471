/*
 * Converts currency in selected combatants' inventories from one currency to another. Execute
 * checks that both currency assets are set and differ, then handles each distinct inventory once.
 * It works out how much of the source currency to take, removes that amount, and adds the result
 * of ORK.Game.ExchangeCurrency in the target currency. Removal happens before the addition, and
 * the added currency is always marked as new.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Exchange Inventory Currency", "Exchange the currency in a combatant's inventory from one currency to another.\nIf group inventory is used, it will be exchanged in the inventory of the group.")]
	[NodeInfo("Inventory/Inventory")]
	public class ExchangeInventoryCurrencyNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection(0);

		[EditorHelp("From Currency",
			"Select the currency that will be changed from.")]
		[EditorSeparator]
		public AssetSelection<CurrencyAsset> fromCurrency = new AssetSelection<CurrencyAsset>();
		[EditorHelp("All",
			"All available currency in the selected currency will be exchanged.\n" +
			"If disabled, only a defined amount of currency will be exchanged")]
		public bool all = false;
		/// <summary>
		/// Ignored when all is true; the editor limit keeps it at 0 or above.
		/// </summary>
		[EditorCondition("all", false)]
		[EditorHelp("Quantity",
			"The amount of currency that will be exchanged.\n" +
			"If the inventory contains less currency, all available currency will be exchanged (of the selected currency).")]
		[EditorLimit(0)]
		[EditorEndCondition]
		public int amount = 0;
		[EditorHelp("To Currency",
			"Select the currency that will be changed to.")]
		public AssetSelection<CurrencyAsset> toCurrency = new AssetSelection<CurrencyAsset>();
		[EditorHelp("Show Notification",
			"Adding/removing the currencies will display a notification.")]
		public bool showNotification = true;
		[EditorHelp("Show Console",
			"Adding/removing the currencies will be displayed in the console.")]
		public bool showConsole = true;

		public override void Execute(Schematic schematic)
		{
			if (this.fromCurrency.StoredAsset != null && this.toCurrency.StoredAsset != null &&
				this.fromCurrency.StoredAsset != this.toCurrency.StoredAsset)
			{
				// A HashSet of inventories makes combatants that share one inventory exchange only
				// once.
				HashSet<Inventory> inventories = new HashSet<Inventory>();
				var results = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i] != null && !inventories.Contains(results[i].Inventory))
					{
						inventories.Add(results[i].Inventory);
						// Example: with all off, amount 50 and a balance of 30, HasEnoughCurrency
						// fails and 30 is taken; with a balance of 80, 50 is taken. A zero balance
						// still leads to remove and add calls for 0.
						int remove = (this.all == true ?
							results[i].Inventory.GetCurrency(this.fromCurrency.StoredAsset.Settings) :
							(results[i].Inventory.HasEnoughCurrency(this.fromCurrency.StoredAsset.Settings, this.amount) == true ?
							this.amount :
							results[i].Inventory.GetCurrency(this.fromCurrency.StoredAsset.Settings)));
						results[i].Inventory.RemoveAccess(
							new CurrencyShortcut(this.fromCurrency.StoredAsset.Settings, remove),
							remove, this.showNotification, this.showConsole);
						// The quantity added is ExchangeCurrency's conversion of the removed
						// amount, not the removed amount itself.
						results[i].Inventory.AddAccess(
							new CurrencyShortcut(this.toCurrency.StoredAsset.Settings,
							ORK.Game.ExchangeCurrency(this.fromCurrency.StoredAsset.Settings, remove, this.toCurrency.StoredAsset.Settings)),
							this.showNotification, this.showConsole, true);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
