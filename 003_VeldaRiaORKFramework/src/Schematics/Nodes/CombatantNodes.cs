using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node for adding action combos to combatants.
	/// </summary>
	[EditorHelp("Add Action Combo", "Adds an action combo to a combatant.", "")]
	[NodeInfo("Combatant/Action Combo")]
	public class AddActionComboNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Action combo to add</summary>
		[EditorHelp("Action Combo", "Select the action combo that will be added.", "")]
		public AssetSelection<ActionComboAsset> combo = new AssetSelection<ActionComboAsset>();
		/// <summary>Selection of the combatants.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// has combo set
			if (this.combo.StoredAsset != null)
			{
				// get combatants
				var combatants = this.usedObject.GetCombatants(schematic);
				// The combo is added to every non-null selected combatant; with no combo asset set
				// the loop is skipped entirely and the node just continues.
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						// The shared Settings of the asset are passed, so all combatants get the
						// same combo settings object.
						combatants[n].Actions.AddActionCombo(this.combo.StoredAsset.Settings);
					}
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Detail text lists the combatant selection first, then the combo asset.
			return this.usedObject.ToString() + ": " + this.combo.ToString();
		}
	}
	
	/// <summary>
	/// Node for removing action combos from combatants.
	/// </summary>
	[EditorHelp("Remove Action Combo", "Removes an action combo from a combatant.", "")]
	[NodeInfo("Combatant/Action Combo")]
	public class RemoveActionComboNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Action combo to remove.</summary>
		[EditorHelp("Action Combo", "Select the action combo that will be removed.", "")]
		public AssetSelection<ActionComboAsset> combo = new AssetSelection<ActionComboAsset>();
		/// <summary>Selection of the combatants.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// has combo set
			if (this.combo.StoredAsset != null)
			{
				// get combatants
				var combatants = this.usedObject.GetCombatants(schematic);
				// Removal mirrors adding: skipped without a combo asset, and null entries are
				// ignored.
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						// The combo is identified by the asset's Settings, the same object
						// AddActionComboNode passes in.
						combatants[n].Actions.RemoveActionCombo(this.combo.StoredAsset.Settings);
					}
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Same detail format as the add node.
			return this.usedObject.ToString() + ": " + this.combo.ToString();
		}
	}
}

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Check if a combatant is casting an item.
	/// </summary>
	[EditorHelp("Is Casting Item", "Checks if a combatant is casting an item.\nIf the combatant is casting an item, 'Casting' will be executed, otherwise 'Not Casting'.", "")]
	[NodeInfo(new string[] {"Inventory/Inventory", "Combatant/Battle", "Check/Inventory"})]
	public class IsCastingItemNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The check scope.
		/// </summary>
		[EditorHelp("Check Scope", "Select the scope that will be checked:\n- Single: A defined item.\n- Type: Any item of a defined item type.\n- Root Type: Any item of a defined item type and all it's sub-types.\n- All: Any item.", "")]
		public CastingScopeCheck checkScope = CastingScopeCheck.All;
		/// <summary>
		/// The item.
		/// </summary>
		[EditorHelp("Item", "Select the item that will be checked for.", "")]
		[EditorCondition("checkScope", CastingScopeCheck.Single)]
		[EditorEndCondition]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be checked for.", "")]
		[EditorCondition("checkScope", CastingScopeCheck.Type)]
		[EditorCondition("checkScope", CastingScopeCheck.RootType)]
		[EditorEndCondition]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		
		/// <summary>
		/// When the combatant is needed.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the combatants must cast an item.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public Needed needed = Needed.All;
		/// <summary>
		/// The combatant.
		/// </summary>
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.onObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Does the check.
		/// </summary>
		/// <returns><c>true</c>, if the check is valid, <c>false</c> otherwise.</returns>
		/// <param name="list">List.</param>
		private bool DoCheck(List<Combatant> list)
		{
			// An empty combatant list always fails the check, even when all combatants are needed.
			if (list.Count > 0)
			{
				for (var i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// Only an item action counts; a combatant casting any other action, or
						// casting nothing, yields null here and fails like a non-matching item.
						var action = list[i].Actions.GetCastingAction() as ItemAction;
						if (action != null && action.Item != null)
						{
							// The match depends on the scope: Single compares the item setting,
							// Type and RootType need a stored item type (RootType also accepts
							// sub-types), and All accepts any cast item. Without a stored item
							// type the Type and RootType scopes never match.
							if (CastingScopeCheck.All == this.checkScope
							    || (CastingScopeCheck.Single == this.checkScope && this.item.Is(action.Item.Setting))
							    || (CastingScopeCheck.Type == this.checkScope && this.itemType.StoredAsset != null && action.Item.IsItemType(this.itemType.StoredAsset.Settings, false))
							    || (CastingScopeCheck.RootType == this.checkScope && this.itemType.StoredAsset != null && action.Item.IsItemType(this.itemType.StoredAsset.Settings, true))
							   )
							{
								if (Needed.One == this.needed)
								{
									return true;
								}
							}
							else if (this.needed == Needed.All)
							{
								return false;
							}
						}
						else if (this.needed == Needed.All)
						{
							return false;
						}
					}
				}
				// Reaching the end means no combatant failed under Needed.All, so it passes; under
				// Needed.One no combatant matched, so it falls through to false.
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the name of the next.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Casting";
			}
			else if (index == 1)
			{
				return "Not Casting";
			}
			return "";
		}

        /// <summary>
        /// See <see cref="BaseSchematicNode.GetNodeDetails"/>.
        /// </summary>
        public override string GetNodeDetails()
		{
			return this.onObject + ": " + this.checkScope.ToString();
		}
	}
	
	/// <summary>
	/// Check inventory space.
	/// </summary>
	[EditorHelp("Check Inventory Space", "Checks a combatant's inventory space.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Inventory/Inventory", "Check/Inventory"})]
	public class IsInventoryFullNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The inventory space check type.
		/// </summary>
		[EditorHelp("Inventory Space", "Select how the inventory space will be checked:\n- Is Empty: The inventory must be empty.\n- Is Full: The inventory must be full.\n- Occupied Space: Checks the inventory's occupied space.\n- Total Space: Checks the inventory's total space (i.e. max space).\n- Remaining Space: Checks the inventory's remaining free space.", "")]
		public InventorySpaceCheckType type = InventorySpaceCheckType.IsEmpty;

		/// <summary>
		/// The used space.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Space Check")]
		[EditorCondition("type", InventorySpaceCheckType.OccupiedSpace)]
		[EditorCondition("type", InventorySpaceCheckType.TotalSpace)]
		[EditorCondition("type", InventorySpaceCheckType.RemainingSpace)]
		[EditorEndCondition()]
		[EditorAutoInit]
		public ValueCheck<SchematicObjectSelection> valueCheck;
		
		/// <summary>
		/// When the combatant is needed.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the combatant's inventories must by full.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public Needed needed = Needed.All;
		/// <summary>
		/// The combatant.
		/// </summary>
		public SchematicObjectSelection useObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			var list = this.useObject.GetCombatants(schematic);
			var inventories = new List<Inventory>();
			for (var i = 0; i < list.Count; i++)
			{
				// Combatants sharing one inventory, such as group members with a group inventory,
				// add it only once, so each inventory is checked a single time under Needed.All
				// and Needed.One.
				if (list[i] != null && !inventories.Contains(list[i].Inventory))
				{
					inventories.Add(list[i].Inventory);
				}
			}
			if (this.DoCheck(schematic, inventories))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Does the check.
		/// </summary>
		/// <returns><c>true</c>, if the check is valid, <c>false</c> otherwise.</returns>
		/// <param name="list">List.</param>
		private bool DoCheck(Schematic schematic, List<Inventory> list)
		{
			if (list.Count > 0)
			{
				for (var i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (this.CheckInventory(schematic, list[i]))
						{
							if (Needed.One == this.needed)
							{
								return true;
							}
						}
						else if (this.needed == Needed.All)
						{
							return false;
						}
					}
				}
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Check the inventory.
		/// </summary>
		/// <returns><c>true</c>, if the inventory check is valid, <c>false</c> otherwise.</returns>
		/// <param name="inventory">Inventory.</param>
		private bool CheckInventory(Schematic schematic, Inventory inventory)
		{
			if (this.type == InventorySpaceCheckType.IsEmpty)
			{
				return inventory.IsEmpty == true;
			}
			else if (InventorySpaceCheckType.IsFull == this.type)
			{
				return inventory.Full == true;
			}
			else if (InventorySpaceCheckType.OccupiedSpace == this.type)
			{
				return this.valueCheck.Check(inventory.Space, schematic);
			}
			else if (InventorySpaceCheckType.TotalSpace == this.type)
			{
				return this.valueCheck.Check(inventory.TotalSpace, schematic);
			}
			else if (InventorySpaceCheckType.RemainingSpace == this.type)
			{
				// Remaining space is total minus occupied, e.g. a total space of 50 with 32
				// occupied checks against 18.
				return this.valueCheck.Check(inventory.TotalSpace - inventory.Space, schematic);
			}
			// An unhandled check type always fails the check.
			return false;
		}

        /// <summary>
        /// See <see cref="BaseSchematicNode.GetNodeDetails"/>.
        /// </summary>
        public override string GetNodeDetails()
		{
			return this.useObject.ToString();
		}
	}
	
	/// <summary>
	/// Store the inventory quantity of an item into an int variable.
	/// </summary>
	[EditorHelp("Store Inventory Quantity", "Stores the quantity of a defined item, currency, equipment, etc. in an inventory into an int variable.", "")]
	[NodeInfo(new string[] {"Inventory/Inventory", "Value/Variable"})]
	public class StoreInventoryQuantityNode : BaseSchematicNode
	{
		/// <summary>
		/// Use selected data.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		public bool useSelectedData = false;
		/// <summary>
		/// The selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// The item setting.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition()]
		public ItemSelection item = new ItemSelection();

		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The variable settings.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// The type of the float operator.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		public override void Execute(Schematic schematic)
		{
			var list = this.usedObject.GetCombatants(schematic);
			
			// Only the first non-null combatant is counted; the break after storing the value
			// skips all later combatants.
			for (var i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The count starts at zero for each combatant, so an empty or missing
					// selection stores 0 through the operator instead of leaving the variable
					// unchanged.
					var num = 0;
					if (this.useSelectedData)
					{
						var selectedItems = this.selectedData.GetSelectedData<IInventoryShortcut>(schematic, ORKSelectedDataHelper.GetInventoryShortcuts);
						if (selectedItems != null && selectedItems.Count > 0)
						{
							for (var m = 0; m < selectedItems.Count; m++)
							{
								// Counts of all selected entries are summed, e.g. 3 of one item
								// and 2 of another store 5.
								num += list[i].Inventory.GetCount(selectedItems[m]);
							}
						}
					}
					else
					{
						num = this.item.GetInventoryCount(list[i].Inventory);
					}
					
					var key = this.variable.key.GetValue(schematic);
					var varlist = this.variable.GetHandlers(schematic);
					for (var j = 0; j < varlist.Count; j++)
					{
						this.variable.ChangeInt(schematic, varlist[j], key, num, this.floatOperator);
					}
					// The handler list is returned to the pool after use and must not be touched
					// after this call.
					Maki.Pooling.VariableHandlerLists.Add(varlist);
					break;
				}
			}
			// The node always continues with the next node, even when no combatant was found and
			// no variable changed.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// See <see cref="BaseSchematicNode.GetNodeDetails"/>.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.usedObject + ": " + this.variable + ", " + (this.useSelectedData ? this.selectedData.ToString() : this.item.ToString());
		}
	}

	/// <summary>
	/// Sell items from a combatant's inventory.
	/// </summary>
	[EditorHelp("Sell From Inventory", "Sells sellable content from a combatant's inventory.\nIf group inventory is used, it will be sold from the inventory of the group.", "")]
	[NodeInfo("Inventory/Inventory")]
	public class SellFromInventoryNode : BaseSchematicNode
	{
		/// <summary>
		/// Only sell items that are in the inventory, otherwise the items will be sold in any case.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Only In Inventory", "The sold items must be in the combatant's inventory.\nIf disabled, the items will be sold in any case (adding currency to the combatant).")]
		public bool onlyInInventory = true;
		/// <summary>
		/// Display notifications.
		/// </summary>
		[EditorHelp("Show Notification", "Removing the items will display a notification.", "")]
		public bool showNotification = true;
		/// <summary>
		/// Display in console.
		/// </summary>
		[EditorHelp("Show Console", "Removing the items will be displayed in the console.", "")]
		public bool showConsole = true;

		/// <summary>
		/// The currency to sell the items for.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Currency", "Select the currency the content will be sold for.")]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();
		/// <summary>
		/// Rounding method.
		/// </summary>
		[EditorHelp("Price Rounding", "Sell prices are used as whole numbers (integers), using exchange rates and modifiers can result in decimal values (which would be cut off).\nDefine how the sell prices should be rounded:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The price will be rounded up (e.g. 14.2 will become 15).\n- Floor: The price will be rounded down (e.g. 14.8 will become 14).\n- Round: The price will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding priceRounding = Rounding.Default;
		/// <summary>
		/// Use a price modifier.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Use Price Modifier", "Use a modifier for the sell price.", "")]
		public bool usePriceModifier = false;
		/// <summary>
		/// The price modifier.
		/// </summary>
		[EditorCondition("usePriceModifier", true)]
		[EditorAutoInit()]
		[EditorHelp("Price Modifier", "The sell price modifier that will be used.")]
		public FloatValue<SchematicObjectSelection> priceModifier;
		/// <summary>
		/// The faction to sell the content to.
		/// </summary>
		[EditorHelp("Sell To Faction", "Select a faction to sell to.\nThe faction's price modifiers will be used (based on the sympathy/faction benefits).\nSelect the 'None' faction to not use a faction.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		/// <summary>
		/// Use an exchange rate.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Set Exchange Rate", "Set the exchange rate for the currency.\nIf disabled, the current exchange rate of the currency will be used.", "")]
		public bool setExchangeRate = false;
		/// <summary>
		/// The exchange rate.
		/// </summary>
		[EditorCondition("setExchangeRate", true)]
		[EditorLimit(0.0001f, false)]
		[EditorHelp("Exchange Rate", "Define the exchange rate used for the currency.", "")]
		[EditorEndCondition]
		public float exchangeRate = 1;


		/// <summary>
		/// Use selected data.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Remove Items")]
		public bool useSelectedData = false;
		/// <summary>
		/// Also sell combatants.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorHelp("Sell Combatants", "Also sell combatants stored in selected data.")]
		public bool selectedDataSellCombatants = false;
		/// <summary>
		/// Set the quantity.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Set Quantity", "Define the quantity that'll be sold from the inventory.\nIf disabled, the quantity of the content stored in selected data will be used.")]
		public bool selectedDataSetQuantity = false;
		/// <summary>
		/// The amount.
		/// </summary>
		[EditorCondition("selectedDataSetQuantity", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		[EditorHelp("Quantity", "Define the quantity that'll be sold from the inventory.")]
		public FloatValue<SchematicObjectSelection> selectedDataQuantity;
	    /// <summary>
		/// The selected data.
		/// </summary>
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// The gaining items.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the list.", "", "Remove", "Removes this item from the list.", "", noRemoveCount=1, isCopy=true, isMove=true, foldout=true, foldoutText = new string[] {"Item", "Define the item.", ""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] {new ItemGain<SchematicObjectSelection>()};

		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorTitleLabel("Combatant (Seller)")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		
		/// <summary>
		/// See <see cref="BaseSchematicNode.Execute"/>.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			var combatant = this.usedObject.GetCombatant(schematic);
			if (combatant != null)
			{
				// Without a selected currency the first registered currency is used.
				var exCurrency = this.currency.StoredAsset != null ? this.currency.StoredAsset.Settings : ORK.Currencies.Get(0);
				var modifier = 1f;
				// An explicit price modifier replaces the faction modifiers; the faction is only
				// asked when no modifier is set, and with neither the modifier stays 1.
				if (this.usePriceModifier)
				{
					modifier = this.priceModifier.GetValue(schematic);
				}
				else if (this.faction.StoredAsset != null)
				{
					var otherModifier = 1f;
					// Only the first modifier is used for selling here; the second one is filled
					// in by the call but ignored.
					ORK.Game.Faction.GetPriceModifiers(this.faction.StoredAsset.Settings, combatant.Faction, ref modifier, ref otherModifier);
				}
				if (this.useSelectedData)
				{
					var items = this.selectedData.GetSelectedData<IInventoryShortcut>(schematic, ORKSelectedDataHelper.GetInventoryShortcuts);
					// Selected combatants are wrapped as shortcuts and appended to the same list,
					// so they are sold through the same checks as items.
					if (this.selectedDataSellCombatants)
					{
						var list = this.selectedData.GetSelectedData<Combatant>(schematic, ORKSelectedDataHelper.GetCombatants);
						if (list != null && list.Count > 0)
						{
							if (items == null)
							{
								items = new List<IInventoryShortcut>();
							}
							for (var i = 0; i < list.Count; i++)
							{
								if (list[i] != null)
								{
									items.Add(new CombatantShortcut(list[i], 1));
								}
							}
						}
					}
					if (items != null && items.Count > 0)
					{
						if (this.selectedDataSetQuantity)
						{
							// With a set quantity each sellable entry is replaced by a copy with
							// that quantity; the quantity value is evaluated once per entry, so a
							// changing value may give each copy a different quantity.
							var copies = new List<IInventoryShortcut>();
							for (var j = 0; j < items.Count; j++)
							{
								if (items[j].Sellable && items[j].CanSell(combatant))
								{
									copies.Add((IInventoryShortcut)items[j].GetCopy((int)this.selectedDataQuantity.GetValue(schematic)));
								}
							}
							items = copies;
						}
						for (var i = 0; i < items.Count; i++)
						{
							// With onlyInInventory off, content is sold even if the combatant does
							// not own it, which only adds currency.
							if (items[i] != null && items[i].Sellable && items[i].CanSell(combatant) && (!this.onlyInInventory || combatant.Inventory.Has(items[i], -1)))
							{
								this.Sell(schematic, combatant, items[i], exCurrency, modifier);
							}
						}
					}
				}
				else
				{
					for (var i = 0; i < this.item.Length; i++)
					{
						// Each item entry rolls its own chance, so an entry that fails its chance
						// is not sold in this run.
						if (this.item[i].CheckChance(schematic))
						{
							var shortcut = this.item[i].CreateShortcut(schematic) as IInventoryShortcut;
							if (shortcut != null && shortcut.Sellable && shortcut.CanSell(combatant) && (!this.onlyInInventory || combatant.Inventory.Has(shortcut, -1)))
							{
								this.Sell(schematic, combatant, shortcut, exCurrency, modifier);
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Sell the item.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="item">Content.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="priceModifier">Price modifier.</param>
		protected virtual void Sell(Schematic schematic, Combatant combatant, IInventoryShortcut item, Currency currency, float priceModifier)
		{
			// Content is removed before the price is paid, using the shortcut's quantity as the
			// sold amount.
			combatant.Inventory.RemoveAccess(item, -1, this.showNotification, this.showConsole);
			item.UseSellPrice(currency, combatant, item.Quantity, (currency2, quantity)=>{
				if (currency2 != null)
				{
					// The price is scaled by the modifier, converted, then rounded and cut to int,
					// e.g. a price of 10 with modifier 1.45 gives 14.5, which Floor turns into 14
					// and Ceil into 15.
					return (int)ValueHelper.GetRounded(this.ExchangeCurrency(currency2, quantity * priceModifier), this.priceRounding);
				}
				return (int)ValueHelper.GetRounded(quantity * priceModifier, this.priceRounding);
			});
		}

		/// <summary>
		/// Exchanges currency.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="quantity">Quantity.</param>
		protected virtual float ExchangeCurrency(Currency currency, float quantity)
		{
			if (this.setExchangeRate)
			{
				// With a set rate the price is turned into the first currency's base value and
				// multiplied by this rate, e.g. 20 at a current rate of 2 with a set rate of 3
				// gives 20 / 2 * 3 = 30. The editor keeps the set rate at 0.0001 or more.
				return quantity / ORK.Game.GetExchangeRate(ORK.Currencies.Get(0)) * this.exchangeRate;
			}
			// Without a set rate the price is converted from the first registered currency using
			// the game's current exchange rates.
			return ORK.Game.ExchangeCurrency(ORK.Currencies.Get(0), quantity, currency);
		}

		/// <summary>
		/// See <see cref="BaseSchematicNode.GetNodeDetails"/>.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (this.useSelectedData)
			{
				return this.usedObject + ": " + this.selectedData;
			}
			else
			{
				var sb = new System.Text.StringBuilder(this.usedObject.ToString());
				sb.Append(": ");
				for (var i = 0; i < this.item.Length; i++)
				{
					if (i > 0)
					{
						sb.Append(", ");
					}
					sb.Append(this.item[i]);
				}
				return sb.ToString();
			}
		}
	}

	/// <summary>
	/// Change the use count of items.
	/// </summary>
	[EditorHelp("Change Item Use Count", "Changes or resets the use count of items of a combatant.", "")]
	[NodeInfo("Inventory/Inventory")]
	public class ChangeItemUseCountNode : BaseSchematicNode
	{
		/// <summary>
		/// Use selected data.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use items stored in selected data.\nIf disabled, changes/resets all items of the defined combatant.", "")]
		public bool useSelectedData = false;
		/// <summary>
		/// The selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// Reset items.
		/// </summary>
		[EditorHelp("Reset", "Reset items to their maximum use count.", "")]
		[EditorSeparator]
		public bool reset = false;
		/// <summary>
		/// The reset type.
		/// </summary>
		[EditorHelp("Reset Type", "Select which items will be reset (based on the 'Auto Reset' setting of the item):\n- All: Resets all items.\n- Battle Start: Resets items that are reset on battle start.\n- Battle End: Resets items that are reset on battle end.\n- Turn Start: Resets items that are reset on turn start.\n- Turn End: Resets items that are reset on turn end.", "")]
		[EditorCondition("reset", true)]
		public UseCountResetType resetType = UseCountResetType.All;

		/// <summary>
		/// The change value.
		/// </summary>
		[EditorHelp("Change Value", "The value used to change the use count.")]
		[EditorSeparator]
		[EditorElseCondition]
		public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// The type of the float operator.
		/// </summary>
		[EditorEndCondition()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorCondition("useSelectedData", false)]
		[EditorCondition("reset", true)]
		[EditorEndCondition()]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData)
			{
				var items = this.selectedData.GetSelectedData<ItemShortcut>(schematic, ORKSelectedDataHelper.GetItems);
				if (items != null && items.Count > 0)
				{
					// A reset with selected data uses the single combatant from onObject; changing
					// the count needs no combatant.
					var combatant = this.reset ? this.onObject.GetCombatant(schematic) : null;
					// The change value is evaluated once and cut to int, so every item gets the
					// same amount, e.g. 2.7 becomes 2.
					var value = this.reset ? 0 : (int)this.changeValue.GetValue(schematic);
					
					for (var i = 0; i < items.Count; i++)
					{
						if (items[i] != null)
						{
							if (this.reset)
							{
								items[i].ResetUseCount(combatant, this.resetType);
							}
							else
							{
								items[i].ChangeUseCount(value, this.floatOperator);
							}
						}
					}
				}
			}
			else
			{
				var list = this.onObject.GetCombatants(schematic);
				// Without selected data every item in each combatant's inventory is changed or
				// reset, a shared inventory only once.
				var value = this.reset ? 0 : (int)this.changeValue.GetValue(schematic);
				var inventories = new List<Inventory>();
				for (var i = 0; i < list.Count; i++)
				{
					if (list[i] != null && !inventories.Contains(list[i].Inventory))
					{
						inventories.Add(list[i].Inventory);
						if (this.reset)
						{
							list[i].Inventory.Items.ResetUseCounts(this.resetType);
						}
						else
						{
							list[i].Inventory.Items.ChangeUseCounts(value, this.floatOperator);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// See <see cref="BaseSchematicNode.GetNodeDetails"/>.
		/// </summary>
		public override string GetNodeDetails()
		{
			return (this.useSelectedData ? this.selectedData.ToString() : this.onObject.ToString()) + ": " + (this.reset ? "Reset " + this.resetType.ToString() : this.floatOperator.ToString() + " " + this.changeValue.ToString());
		}
	}
}
