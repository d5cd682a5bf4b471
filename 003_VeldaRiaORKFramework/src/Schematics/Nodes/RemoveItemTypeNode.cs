/*
 * Strips content of one item type from selected combatants' inventories. Execute skips everything
 * when no type asset is set. Otherwise it visits the combatants from useObject and, for each
 * inventory not yet handled, passes the type and all node flags to
 * ORK.Access.Inventory.RemoveItemType, which does the removal. The remove* flags choose which
 * kinds of content are affected and removeSubTypes widens the match to sub types, while control
 * always moves on to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Remove Item Type", "Removes all currencies, items, equipment, AI behaviours, AI rulesets or crafting recipes of a defined item type from a combatant's inventory.")]
	[NodeInfo("Inventory/Inventory")]
	public class RemoveItemTypeNode : BaseSchematicNode
	{
		[EditorHelp("Item Type",
			"Select the item type that will be removed from the combatant's inventory.")]
		public AssetSelection<ItemTypeAsset> type = new AssetSelection<ItemTypeAsset>();
		[EditorHelp("Remove Sub Types",
			"Remove all sub types of the defined item type.\n" +
			"If disabled, only the defined item type will be removed.")]
		public bool removeSubTypes = false;
		[EditorHelp("Show Notification",
			"Removing the items will display a notification.")]
		public bool showNotification = true;
		[EditorHelp("Show Console",
			"Removing the items will be displayed in the console.")]
		public bool showConsole = true;
		[EditorHelp("Remove Currency",
			"Currency of the defined type will be removed.")]
		[EditorSeparator]
		public bool removeCurrency = true;
		[EditorHelp("Remove Items",
			"Items of the defined type will be removed.")]
		public bool removeItems = true;
		[EditorHelp("Remove Equipment",
			"Equipment of the defined type will be removed.")]
		public bool removeEquipment = true;
		[EditorHelp("Remove AI Behaviours",
			"AI behaviours of the defined type will be removed.")]
		public bool removeAIBehaviours = false;
		[EditorHelp("Remove AI Rulesets",
			"AI rulesets of the defined type will be removed.")]
		public bool removeAIRulesets = false;
		[EditorHelp("Remove Crafting Recipes",
			"Crafting recipes of the defined type will be removed.")]
		public bool removeCraftingRecipes = false;
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection(0);

		public override void Execute(Schematic schematic)
		{
			if (this.type.StoredAsset != null)
			{
				// Inventories already processed are remembered, so a shared inventory gets one
				// RemoveItemType call even when several selected combatants use it; null
				// combatants and null inventories are skipped.
				List<Inventory> inventories = new List<Inventory>();
				var results = this.useObject.GetCombatants(schematic);
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i] != null && results[i].Inventory != null && !inventories.Contains(results[i].Inventory))
					{
						// The arguments are positional and most are bools, so reordering them
						// would silently swap which flag controls which kind of content.
						ORK.Access.Inventory.RemoveItemType(
							results[i].Inventory, this.type.StoredAsset.Settings,
							this.removeSubTypes, this.removeCurrency,
							this.removeItems, this.removeEquipment,
							this.removeAIBehaviours, this.removeAIRulesets,
							this.removeCraftingRecipes, this.showNotification,
							this.showConsole);
						inventories.Add(results[i].Inventory);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Summary text: the item type, then the combatant selection.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.type + ": " + this.useObject.ToString();
		}
	}
}
