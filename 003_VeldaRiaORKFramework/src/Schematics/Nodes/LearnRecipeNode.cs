/*
 * Action node that grants crafting recipes to each selected non-null combatant and always finishes
 * on the next path. When allType is set and a crafting type asset is stored, every recipe of that
 * type, optionally including sub-types, is added through the crafting list. Otherwise the single
 * selected recipe is added as an access shortcut. The same truncated quantity and the notification
 * and console flags go to either call.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add Recipe", "Adds a crafting recipe to a combatant.\n" +
		"If group inventory is used, the recipe will be added to the combatant's group.", "")]
	[NodeInfo("Inventory/Crafting")]
	public class LearnRecipeNode : BaseSchematicNode
	{
		[EditorHelp("Crafting Type", "Select the crafting type that will be added.", "")]
		[EditorAutoInit]
		public AssetSelection<CraftingTypeAsset> type;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Add Crafting Type", "Adds all crafting recipes of a selected crafting type.\n" +
					"If disabled, only a selected crafting recipe will be added.", "")]
		[EditorSeparator]
		public bool allType = false;

		[EditorHelp("Use Sub-Types", "The sub-types of the defined crafting type will also be used.", "")]
		[EditorCondition("allType", true)]
		public bool useSubTypes = false;

		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be added.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();
		
		[EditorSeparator]
		[EditorHelp("Quantity", "The quantity of the crafting recipe that will be added.")]
		public FloatValue<SchematicObjectSelection> quantityValue = new FloatValue<SchematicObjectSelection>(1);
		
		[EditorHelp("Show Notification", "The crafting recipe's adding notification will be displayed.", "")]
		[EditorSeparator]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "The crafting recipe's adding text will be displayed in the console.", "")]
		public bool showConsole = true;

		public override void Execute(Schematic schematic)
		{
			// The int cast truncates, so a quantity value of 3.8 adds 3.
			int quantity = (int)this.quantityValue.GetValue(schematic);
			var combatants = this.usedObject.GetCombatants(schematic);
			if (combatants.Count > 0)
			{
				// Resolved once for all combatants. If allType is set but no type asset is stored,
				// it is null and the single recipe branch runs instead.
				CraftingType craftType = this.allType && this.type.StoredAsset != null ? this.type.StoredAsset.Settings : null;
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						// The type branch wins over the recipe branch, so a stored recipe is
						// ignored while a type is in use.
						if (craftType != null)
						{
							combatants[i].Inventory.Crafting.AddCraftingType(craftType, this.useSubTypes, quantity, this.showNotification, this.showConsole);
						}
						else if (this.recipe.StoredAsset != null)
						{
							// Here the quantity travels only inside the shortcut, unlike the
							// removal node, which also passes it as a separate amount.
							combatants[i].Inventory.AddAccess(new CraftingRecipeShortcut(this.recipe.StoredAsset.Settings, quantity),
								this.showNotification, this.showConsole, true);
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// The quantity is appended in both branches, because the parentheses close before it.
			return this.usedObject.ToString() + ": " + (this.allType ? this.type.ToString() : this.recipe.ToString())
				+ ", " + this.quantityValue.ToString();
		}
	}
}
