/*
 * Grants a combatant's inventory every configured kind of content that belongs to one item type.
 * Execute reads the selected type asset and evaluates quantity and level once. It then walks the
 * combatants from useObject, and for each inventory not handled yet it scans the global ORK lists
 * in a fixed order: currencies, items, equipment, AI behaviours, AI rulesets, crafting recipes. It
 * adds a shortcut for every matching entry. The add* flags pick which lists are scanned, and the
 * notification, console and new-mark flags are passed to each add call, while control always
 * passes on to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add Item Type", "Adds all currencies, items, equipment, AI behaviours, AI rulesets or crafting recipes of a defined item type to a combatant's inventory.")]
	[NodeInfo("Inventory/Inventory")]
	public class AddItemTypeNode : BaseSchematicNode
	{
		[EditorHelp("Item Type",
			"Select the item type that will be added to the combatant's inventory.")]
		public AssetSelection<ItemTypeAsset> type = new AssetSelection<ItemTypeAsset>();
		/// <summary>
		/// When true, the matching checks in Execute also accept entries of sub types of the
		/// selected type, because the flag is passed straight to IsType and IsItemType.
		/// </summary>
		[EditorHelp("Add Sub Types",
			"Add all sub types of the defined item type.\n" +
			"If disabled, only the defined item type will be added.")]
		public bool addSubTypes = false;
		[EditorHelp("Show Notification",
			"Adding the items will display a notification.")]
		public bool showNotification = true;
		[EditorHelp("Show Console",
			"Adding the items will be displayed in the console.")]
		public bool showConsole = true;
		[EditorHelp("Mark As New",
			"The added content will be marked as new.")]
		public bool markAsNew = true;
		[EditorHelp("Add Currency",
			"Currency of the defined type will be added.")]
		public bool addCurrency = true;
		[EditorHelp("Add Items",
			"Items of the defined type will be added.")]
		[EditorSeparator]
		public bool addItems = true;
		[EditorHelp("Add Equipment",
			"Equipment of the defined type will be added.")]
		public bool addEquipment = true;
		[EditorHelp("Add AI Behaviours",
			"AI behaviours of the defined type will be added.")]
		public bool addAIBehaviours = false;
		[EditorHelp("Add AI Rulesets",
			"AI rulesets of the defined type will be added.")]
		public bool addAIRulesets = false;
		[EditorHelp("Add Crafting Recipes",
			"Crafting recipes of the defined type will be added.")]
		public bool addCraftingRecipes = false;
		/// <summary>
		/// Evaluated once per run and truncated to int, so 3.9 gives 3 and -2.5 gives -2. The same
		/// amount goes into every shortcut created, including AI behaviours, AI rulesets and
		/// recipes.
		/// </summary>
		[EditorHelp("Quantity",
			"Define the quantity that will be added of each currency, item and equipment.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> quantity = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Also truncated to int once per run, and only used when building equipment shortcuts.
		/// </summary>
		[EditorCondition("addEquipment", true)]
		[EditorHelp("Equipment Level",
			"Define the level that will be used for the equipment.")]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> level = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection(0);

		public override void Execute(Schematic schematic)
		{
			// Without a selected type asset nothing is added, but the schematic still continues to
			// the next node.
			if (this.type.StoredAsset != null)
			{
				ItemType type = this.type.StoredAsset.Settings;
				int amount = (int)this.quantity.GetValue(schematic);
				int level = (int)this.level.GetValue(schematic);
				// Tracks inventories already filled, compared with List.Contains, so combatants
				// that share one Inventory instance receive the content once instead of once per
				// combatant.
				List<Inventory> inventories = new List<Inventory>();
				var results = this.useObject.GetCombatants(schematic);
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i] != null && results[i].Inventory != null && !inventories.Contains(results[i].Inventory))
					{
						if (this.addCurrency == true)
						{
							// Each loop indexes a global data list from 0 to Count - 1 and adds
							// one shortcut per matching entry. With two matching currencies and
							// amount 3, two CurrencyShortcut entries of 3 each are added.
							for (int c = 0; c < ORK.Currencies.Count; c++)
							{
								var currency = ORK.Currencies.Get(c);
								if (currency.IsType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new CurrencyShortcut(currency, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						if (this.addItems == true)
						{
							for (int ie = 0; ie < ORK.Items.Count; ie++)
							{
								var item = ORK.Items.Get(ie);
								if (item.IsType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new ItemShortcut(item, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						if (this.addEquipment == true)
						{
							for (int eq = 0; eq < ORK.Equipment.Count; eq++)
							{
								var equipment = ORK.Equipment.Get(eq);
								if (equipment.IsType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new EquipShortcut(equipment, level, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						if (this.addAIBehaviours == true)
						{
							for (int ai = 0; ai < ORK.AIBehaviours.Count; ai++)
							{
								var aiBehaviour = ORK.AIBehaviours.Get(ai);
								// AI behaviours, AI rulesets and crafting recipes are matched with
								// IsItemType rather than IsType, using the same sub-type flag.
								if (aiBehaviour.IsItemType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new AIBehaviourShortcut(aiBehaviour, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						if (this.addAIRulesets == true)
						{
							for (int ai = 0; ai < ORK.AIRulesets.Count; ai++)
							{
								var aiRuleset = ORK.AIRulesets.Get(ai);
								if (aiRuleset.IsItemType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new AIRulesetShortcut(aiRuleset, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						if (this.addCraftingRecipes == true)
						{
							for (int cr = 0; cr < ORK.CraftingRecipes.Count; cr++)
							{
								var recipe = ORK.CraftingRecipes.Get(cr);
								if (recipe.IsItemType(type, this.addSubTypes) == true)
								{
									results[i].Inventory.AddAccess(
										new CraftingRecipeShortcut(recipe, amount),
										this.showNotification, this.showConsole, this.markAsNew);
								}
							}
						}
						// Recorded only after all enabled lists were processed, so a later
						// combatant with the same inventory is skipped entirely.
						inventories.Add(results[i].Inventory);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Editor summary text that joins the selected type and the combatant selection.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.type + ": " + this.useObject.ToString();
		}
	}
}
