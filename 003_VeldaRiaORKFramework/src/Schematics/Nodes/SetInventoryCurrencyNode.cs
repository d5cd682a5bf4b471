/*
 * Holds three inventory nodes that each act once and continue with next. The first sets a selected
 * currency to a fixed amount in each distinct inventory of the selected combatants. The second
 * asks each distinct inventory to cap its currencies at their quantity limits. The third changes a
 * currency's exchange rate through ORK.Game. The two combatant nodes track handled inventories in
 * a set, so a group inventory shared by several combatants is processed once.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo("Inventory/Inventory")]
	[EditorHelp("Set Inventory Currency", 
	            "Set the amount of currency of a combatant's inventory.\n" +
	            "If group inventory is used, it will be set in the inventory of the group.", "")]
	public class SetInventoryCurrencyNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Currency", "Select the currency that will be set.", "")]
		[EditorSeparator]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();
		
		/// <summary>
		/// The editor limit keeps the amount at 0 or above; the value is passed to
		/// SetCurrencyAccess unchanged.
		/// </summary>
		[EditorHelp("Quantity", "The amount of currency the selected currency will be set to.", "")]
		[EditorLimit(0, false)]
		public int amount = 0;
		
		[EditorHelp("Show Notification", "Adding the currency will display a notification.", "")]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "Adding the currency will be displayed in the console.", "")]
		public bool showConsole = true;

		
		public SetInventoryCurrencyNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Without a selected currency asset nothing is set, but the schematic still continues
			// with next.
			if (currency.StoredAsset != null)
			{
				// Tracks handled Inventory instances so that combatants sharing one inventory
				// receive the change only once.
				HashSet<Inventory> done = new HashSet<Inventory>();
				List<Combatant> combatants = usedObject.GetCombatants(schematic);
				for (int i=0; i<combatants.Count; ++i)
				{
					if (combatants[i] != null && !done.Contains(combatants[i].Inventory))
					{
						// The amount is set as an absolute value, not added, for every distinct
						// inventory.
						combatants[i].Inventory.SetCurrencyAccess(currency.StoredAsset.Settings, amount,
							showNotification, showConsole);
						done.Add(combatants[i].Inventory);
					}
				}
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}
	}
	
	/// <summary>
	/// The inventory does not cap currencies by itself when limit factors change, so this node
	/// applies the caps when it runs.
	/// </summary>
	[NodeInfo("Inventory/Inventory")]
	[EditorHelp("Cap Currency Quantity Limit", 
	            "Checks the amount of currency of a combatant's inventory and caps it at the " +
	            "(optional) quantity limit.\n" +
	            "Use this node after changing factors contributing to the quantity limit of a " +
	            "currency, the inventory itself will not automatically cap the currency upon changes.\n" +
	            "If group inventory is used, it will be set in the inventory of the group.", "")]
	public class CapCurrencyQuantityLimitNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public CapCurrencyQuantityLimitNode ()
		{
		}
		
		/// <summary>
		/// Each distinct inventory among the non-null selected combatants runs its currency limit
		/// check once.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			HashSet<Inventory> done = new HashSet<Inventory>();
			List<Combatant> combatants = usedObject.GetCombatants(schematic);
			for (int i=0; i<combatants.Count; ++i)
			{
				if (combatants[i] != null && !done.Contains(combatants[i].Inventory))
				{
					combatants[i].Inventory.CheckCurrencyQuantityLimits();
					done.Add(combatants[i].Inventory);
				}
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}
	}
	
	/// <summary>
	/// Changes a currency's exchange rate in the running game.
	/// </summary>
	[NodeInfo(new string[] {"Inventory/Inventory", "Game/Game"})]
	[EditorHelp("Set Exchange Rate", 
	            "Set a currency's exchange rate.\n" +
	            "The base currency (i.e. the first currency, index 0) will be used to " +
	            "calculate currency exchanges.", "")]
	public class SetExchangeRateNode : BaseSchematicNode
	{
		[EditorHelp("Currency", "Select the currency that will be set.\n" +
		            "Please note that you can't change the base currency's exchange rate - " +
		            "regardless of your setting, this will always be set to 1.", "")]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();
		
		// Defaults to a rate of 1; the value is evaluated each time the node runs.
		[EditorSeparator]
		[EditorHelp("Exchange Rate", "Define the exchange rate that will be used.\n" +
		            "The lowest possible value is 0.0001.")]
		public FloatValue<SchematicObjectSelection> exchangeRate = 
			new FloatValue<SchematicObjectSelection>(1f);
		
		
		public SetExchangeRateNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Without a selected currency asset no rate is set, but the node still continues.
			if (currency.StoredAsset != null)
			{
				ORK.Game.SetExchangeRate(currency.StoredAsset.Settings,
					exchangeRate.GetValue(schematic));
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// Joins the currency's and the rate's ToString texts with a space.
			return currency + " " + exchangeRate;
		}
	}
}
