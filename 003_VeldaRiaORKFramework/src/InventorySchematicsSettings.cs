/*
 * Chooses which InventorySchematics apply to an inventory shortcut and plays their added or
 * removed schematic for a combatant. GetSchematics resolves the set in a fixed order: the
 * shortcut's own setting, then its item type, then the category override held here, and finally
 * defaultSchematics. PlayAdded and PlayRemoved both run that lookup, but only after passing the
 * onlyPlayerGroup gate. The per-category fields are only consulted when their matching
 * own...Schematics flag is true, which also controls whether the editor shows them.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory schematics settings.
	/// </summary>
	public class InventorySchematicsSettings : BaseData
	{
		/// <summary>
		/// Special currency inventory schematic.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCurrencySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics currencySchematics = null;
		/// <summary>
		/// Special item inventory schematic.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownItemSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics itemSchematics = null;
		/// <summary>
		/// Special equipment inventory schematic.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownEquipmentSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics equipmentSchematics = null;
		/// <summary>
		/// Special crafting recipe inventory schematic.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCraftingRecipeSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics craftingRecipeSchematics = null;
		/// <summary>
		/// Special AI behaviour inventory schematics.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownAIBehaviourSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics aiBehviourSchematics = null;
		/// <summary>
		/// Special AI ruleset inventory schematics.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownAIRulesetSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics aiRulesetSchematics = null;


		/// <summary>
		/// Only use the player schematics for the player group.
		/// </summary>
		[EditorHelp("Only Player Group", "Schematics are only used for inventories of the player group.", "")]
		public bool onlyPlayerGroup = false;
		//Default
		/// <summary>
		/// Default inventory schematic.
		/// </summary>
		[EditorFoldout("Default Schematics", "The default inventory schematics used by all items, equipment, etc.")]
		[EditorEndFoldout]
		public InventorySchematics defaultSchematics = new InventorySchematics();

		//Currency
		[EditorHelp("Own Inventory Schematics", "Currencies override the default inventory schematics.", "")]
		[EditorFoldout("Currency Schematics", "Optionally override the default inventory schematics for currencies.")]
		/// <summary>
		/// Own currency inventory schematic.
		/// </summary>
		public bool ownCurrencySchematics = false;

		//Items
		/// <summary>
		/// Item initialization schematic.
		/// </summary>
		[EditorHelp("Init Schematic", "Select a schematic asset that will be started when creating an instance of an item.\nThe schematic will be performed after the item has been initialized, i.e. after setting item variables.\nThe player combatant will be used as 'Machine Object' and 'Starting Object'.\nThe item is available as (local) selected data with the key data 'action'.\nIndividual items can override the default schematic.", "")]
		[EditorFoldout("Item Schematics", "Optionally override the default inventory schematics for items.")]
		public AssetSource<MakinomSchematicAsset> itemInitSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// When true, item shortcuts whose setting and item type both lack their own inventory
		/// schematics use itemSchematics instead of defaultSchematics.
		/// </summary>
		[EditorHelp("Own Inventory Schematics", "Items override the default inventory schematics.", "")]
		[EditorSeparator]
		/// <summary>
		/// Own item inventory schematic.
		/// </summary>
		public bool ownItemSchematics = false;

		//Equipment
		/// <summary>
		/// Equipment add schematic.
		/// </summary>
		[EditorFoldout("Equipment Schematics", "Optionally override the default inventory schematics for equipment.")]
		public EquipmentSchematics equipmentEquipSchematics = new EquipmentSchematics();
		/// <summary>
		/// Gates equipmentSchematics in GetSchematics; equipmentEquipSchematics above is a separate
		/// field that GetSchematics does not read.
		/// </summary>
		[EditorHelp("Own Inventory Schematics", "Equipment override the default inventory schematics.", "")]
		[EditorSeparator]
		/// <summary>
		/// Own equipment inventory schematic.
		/// </summary>
		public bool ownEquipmentSchematics = false;

		//Crafting Recipes
		[EditorHelp("Own Inventory Schematics", "Crafting recipes override the default inventory schematics.", "")]
		[EditorFoldout("Crafting Recipe Schematics", "Optionally override the default inventory schematics for crafting recipes.\nYou can more crafting schematics in 'Inventory > Crafting Settings & Type'.")]
		/// <summary>
		/// Own crafting recipe inventory schematic.
		/// </summary>
		public bool ownCraftingRecipeSchematics = false;

		//AI Behaviours
		[EditorHelp("Own Inventory Schematics", "AI behaviours override the default inventory schematics.", "")]
		[EditorFoldout("AI Behaviour Schematics", "Optionally override the default inventory schematics for AI behaviours.")]
		/// <summary>
		/// Own AI Behaviour inventory schematic.
		/// </summary>
		public bool ownAIBehaviourSchematics = false;

		//AI Rulesets
		[EditorHelp("Own Inventory Schematics", "AI rulesets override the default inventory schematics.", "")]
		[EditorFoldout("AI Ruleset Schematics", "Optionally override the default inventory schematics for AI rulesets.")]
		/// <summary>
		/// Own AI Ruleset inventory schematic.
		/// </summary>
		public bool ownAIRulesetSchematics = false;

		/// <summary>
		/// Gets (custom) schematics for the specified shortcut.
		/// </summary>
		/// <returns>The schematics.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual InventorySchematics GetSchematics(IInventoryShortcut shortcut)
		{
			// Each shortcut kind gets its own branch, and the first matching branch decides.
			// Inside a branch, three levels are tried in turn: setting, then item type, then
			// category override. If none returns, control falls through to defaultSchematics at
			// the end. Example: an ItemShortcut whose setting has ownInventorySchematics false,
			// whose ItemType is null, and with ownItemSchematics false returns defaultSchematics.
			if(shortcut is ItemShortcut)
			{
				// The cast is safe here because of the is check above; it gives access to Setting
				// and ItemType.
				ItemShortcut itemShortcut = (ItemShortcut)shortcut;
				//own
				if(itemShortcut.Setting.ownInventorySchematics)
				{
					// An override on the individual item wins over its type and over every
					// category or default setting.
					return itemShortcut.Setting.inventorySchematics;
				}
				//type
				if(itemShortcut.ItemType != null && itemShortcut.ItemType.ownInventorySchematics)
				{
					// ItemType can be null, so it is checked before its flag is read; a null type
					// simply skips this level.
					return itemShortcut.ItemType.inventorySchematics;
				}
				// This is reached only when neither the item nor its type overrides.
				if(ownItemSchematics)
				{
					return this.itemSchematics;
				}
			}
			else if(shortcut is EquipShortcut)
			{
				// Equipment follows the same three-level order as items, using the equipment
				// category flag.
				EquipShortcut equipShortcut = (EquipShortcut)shortcut;
				//own
				if(equipShortcut.Setting.ownInventorySchematics)
				{
					return equipShortcut.Setting.inventorySchematics;
				}
				//type
				if(equipShortcut.ItemType != null && equipShortcut.ItemType.ownInventorySchematics)
				{
					return equipShortcut.ItemType.inventorySchematics;
				}
				// When this flag is false, equipment falls through to defaultSchematics even if
				// equipmentSchematics is set.
				if(ownEquipmentSchematics)
				{
					return this.equipmentSchematics;
				}
			}
			else if(shortcut is CurrencyShortcut)
			{
				// Currencies resolve in the same order, with the currency category as the last
				// override.
				CurrencyShortcut currencyShortcut = (CurrencyShortcut)shortcut;
				//own
				if(currencyShortcut.Setting.ownInventorySchematics)
				{
					return currencyShortcut.Setting.inventorySchematics;
				}
				//type
				if(currencyShortcut.ItemType != null && currencyShortcut.ItemType.ownInventorySchematics)
				{
					return currencyShortcut.ItemType.inventorySchematics;
				}
				if(ownCurrencySchematics)
				{
					return this.currencySchematics;
				}
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				// Crafting recipes resolve in the same order, ending with the crafting recipe
				// category.
				CraftingRecipeShortcut craftingRecipeShortcut = (CraftingRecipeShortcut)shortcut;
				//own
				if(craftingRecipeShortcut.Setting.ownInventorySchematics)
				{
					return craftingRecipeShortcut.Setting.inventorySchematics;
				}
				//type
				if(craftingRecipeShortcut.ItemType != null && craftingRecipeShortcut.ItemType.ownInventorySchematics)
				{
					return craftingRecipeShortcut.ItemType.inventorySchematics;
				}
				if(ownCraftingRecipeSchematics)
				{
					return this.craftingRecipeSchematics;
				}
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				// AI behaviours resolve in the same order; the category field is read from
				// aiBehviourSchematics.
				AIBehaviourShortcut behaviourShortcut = (AIBehaviourShortcut)shortcut;
				//own
				if(behaviourShortcut.Setting.ownInventorySchematics)
				{
					return behaviourShortcut.Setting.inventorySchematics;
				}
				//type
				if(behaviourShortcut.ItemType != null && behaviourShortcut.ItemType.ownInventorySchematics)
				{
					return behaviourShortcut.ItemType.inventorySchematics;
				}
				if(ownAIBehaviourSchematics)
				{
					return this.aiBehviourSchematics;
				}
			}
			else if(shortcut is AIRulesetShortcut)
			{
				// AI rulesets use the same lookup order as the other branches.
				AIRulesetShortcut rulesetShortcut = (AIRulesetShortcut)shortcut;
				//own
				if(rulesetShortcut.Setting.ownInventorySchematics)
				{
					return rulesetShortcut.Setting.inventorySchematics;
				}
				//type
				if(rulesetShortcut.ItemType != null && rulesetShortcut.ItemType.ownInventorySchematics)
				{
					return rulesetShortcut.ItemType.inventorySchematics;
				}
				// For a ruleset with no own or type schematics and this flag false, execution
				// reaches the default return below.
				if(ownAIRulesetSchematics)
				{
					return this.aiRulesetSchematics;
				}
			}
			//default
			return this.defaultSchematics;
		}

		/// <summary>
		/// Plays the shortcut has been added.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual void PlayAdded(Combatant combatant, IInventoryShortcut shortcut)
		{
			// A null combatant never plays anything. With onlyPlayerGroup false, any combatant
			// passes; with it true, only combatants whose IsPlayerControlled returns true pass.
			if(combatant != null && (!this.onlyPlayerGroup || combatant.IsPlayerControlled()))
			{
				// The schematics are resolved per call, so changes to a setting or item type take
				// effect on the next add.
				var schematics = this.GetSchematics(shortcut);
				// If no added schematic asset is selected in the resolved set, the call ends here
				// without playing anything.
				if(schematics.addedSchematicAsset.StoredAsset != null)
				{
					// Wraps the added shortcut as selected data under the Action key so the
					// started schematic can reach the item that was added.
					SelectedDataHandler selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, shortcut);
					// The combatant is passed in two argument positions, together with the
					// selected data built above.
					Schematic.Play(schematics.addedSchematicAsset.StoredAsset, null, null, combatant, combatant, true, null, selectedData);
				}
			}
		}
		
		/// <summary>
		/// Plays the shortcut has been removed.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual void PlayRemoved(Combatant combatant, IInventoryShortcut shortcut)
		{
			// The same gate as PlayAdded, so the onlyPlayerGroup rule applies equally to additions
			// and removals.
			if(combatant != null && (!this.onlyPlayerGroup || combatant.IsPlayerControlled()))
			{
				// Uses the same lookup as PlayAdded, so an added and a removed event for one
				// shortcut read from the same schematics set.
				var schematics = this.GetSchematics(shortcut);
				// Only the removed schematic asset is checked here; a set with only an added
				// schematic plays nothing on removal.
				if(schematics.removedSchematicAsset.StoredAsset != null)
				{
					// The removed shortcut is exposed under the Action key, the same key PlayAdded
					// uses.
					SelectedDataHandler selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, shortcut);
					// Mirrors the PlayAdded call, with removedSchematicAsset as the schematic to
					// start.
					Schematic.Play(schematics.removedSchematicAsset.StoredAsset, null, null, combatant, combatant, true, null, selectedData);
				}
			}
		}
	}
}
