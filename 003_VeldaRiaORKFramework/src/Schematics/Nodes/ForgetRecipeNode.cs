/*
 * Action node that removes crafting recipes from each selected non-null combatant's inventory and
 * then always continues on the next path. The choice is made in a fixed order. The all flag clears
 * the whole crafting list. Otherwise a crafting type, optionally with its sub-types, removes its
 * recipes. Otherwise a single selected recipe is removed in the given quantity. Notification and
 * console flags are passed to the type and recipe calls, while Clear receives neither them nor the
 * quantity.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Remove Recipe", "A defined crafting recipe will be removed from a combatant.\n" +
		"If group inventory is used, the crafting recipe is removed from the combatant's group.", "")]
	[NodeInfo("Inventory/Crafting")]
	public class ForgetRecipeNode : BaseSchematicNode
	{
		[EditorHelp("Crafting Type", "Select the crafting type that will be removed.", "")]
		[EditorAutoInit]
		public AssetSelection<CraftingTypeAsset> type;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Remove All Recipes", "All recipes will be removed.\n" +
					"If disabled, only a selected recipe will be removed.", "")]
		[EditorSeparator]
		public bool all = false;
		
		[EditorHelp("Remove Crafting Type", "Remove all crafting recipes of a selected crafting type.\n" +
					"If disabled, only a selected crafting recipe will be removed.", "")]
		[EditorCondition("all", false)]
		public bool allType = false;

		[EditorHelp("Use Sub-Types", "The sub-types of the defined crafting type will also be used.", "")]
		[EditorCondition("allType", true)]
		public bool useSubTypes = false;

		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be removed.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CraftingRecipeAsset> recipe = new AssetSelection<CraftingRecipeAsset>();
		
		[EditorSeparator]
		[EditorHelp("Quantity", "The quantity of the crafting recipe that will be added.")]
		public FloatValue<SchematicObjectSelection> quantityValue = new FloatValue<SchematicObjectSelection>(1);
		
		[EditorHelp("Show Notification", "The crafting recipe's removed notification will be displayed.", "")]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "The crafting recipe's removing text will be displayed in the console.", "")]
		[EditorEndCondition]
		public bool showConsole = true;

		public override void Execute(Schematic schematic)
		{
			// The int cast truncates the float, so 2.7 becomes 2 and -0.5 becomes 0.
			int quantity = (int)this.quantityValue.GetValue(schematic);
			var combatants = this.usedObject.GetCombatants(schematic);
			if (combatants.Count > 0)
			{
				// Resolved once before the loop. It is null unless allType is set and a type asset
				// is stored, and when it is null the single recipe selection is used instead.
				CraftingType craftType = this.allType && this.type.StoredAsset != null ? this.type.StoredAsset.Settings : null;
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						// Takes priority over allType and the single recipe, so those settings
						// have no effect while all is set.
						if (this.all)
						{
							combatants[i].Inventory.Crafting.Clear();
						}
						else if (craftType != null)
						{
							combatants[i].Inventory.Crafting.RemoveCraftingType(craftType, this.useSubTypes, quantity,
								this.showNotification, this.showConsole);
						}
						else if (this.recipe.StoredAsset != null)
						{
							// The shortcut is built with the same quantity that is also passed as
							// the amount to remove.
							combatants[i].Inventory.RemoveAccess(
								new CraftingRecipeShortcut(this.recipe.StoredAsset.Settings, quantity),
								quantity, this.showNotification, this.showConsole);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// When all is set, only the combatant and All Recipes are shown. The quantity is
			// appended only in the type or recipe branch, because of where the parentheses close.
			return this.usedObject.ToString() + ": " + (this.all ? "All Recipes" : (this.allType ? this.type.ToString() : this.recipe.ToString())
				+ ", " + this.quantityValue.ToString());
		}
	}
}
