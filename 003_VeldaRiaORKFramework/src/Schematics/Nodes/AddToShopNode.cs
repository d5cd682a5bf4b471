/*
 * Appends goods to the stored stock of the shop named by the shop ID, and creates that stock
 * record if none exists yet. Goods come from three sources, in this order: an optional shop
 * asset's own list, the loot settings, and the explicit per-type arrays. Every entry appended
 * during this run is then flagged as new content and given a rising timestamp. The list is written
 * back under the same ID before the schematic continues.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// Editor registration for the node. Its execution always follows the single 'next' output.
	/// </summary>
	[EditorHelp("Add To Shop", "Add new content to a shop (using the shop's 'Shop ID').\nOnly available for shops having 'Save Shop' enabled in the shop's settings.", "")]
	[NodeInfo("UI/Shop")]
	public class AddToShopNode : BaseSchematicNode
	{
		#region Fields

		/// <summary>
		/// Resolved per run through GetValue. It is the key under which the shop data is read from
		/// and written back to the scene storage.
		/// </summary>
		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorHelp("Add From Shop", "Add the items, equipment, abilities and combatants defined in a shop.", "")]
		public bool addFromShop = false;
		/// <summary>
		/// Only read when addFromShop is enabled. A null stored asset is skipped silently.
		/// </summary>
		[EditorCondition("addFromShop", true)]
		[EditorHelp("Shop", "Select the shop that will be opened.", "")]
		[EditorEndCondition]
		public AssetSelection<ShopAsset> shop = new AssetSelection<ShopAsset>();

		/// <summary>
		/// Chooses between two modes: pick a single loot entry at random, or run every loot entry
		/// in the array.
		/// </summary>
		[EditorArray("Add Loot", "Adds a loot setting that will be used.", "",
			"Remove", "Removes this loot setting.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] {"Loot", "Select the loot setting that will be used.", ""})]
		[EditorHelp("Get Random", "One of the defined loot settings will be selected randomly to fill the shop's stock.\nIf disabled, all loot settings are used.", "")]
		[EditorFoldout("Loot", "You can use loot tables to fill the shop's stock.\nThe player's level will be used to select the loot table.\nOnly items or equipment will be added to the shop, currency will be ignored.", "")]
		public bool lootRandom = false;
		/// <summary>
		/// An empty array adds nothing in either mode. Entries whose stored asset is null are
		/// skipped.
		/// </summary>
		[EditorHelp("Loot", "Select the loot setting that will be used to fill the shop's stock.\nOnly loot tables matching the player's level will be used.\nOnly items and equipment will be added to the shop, currency will be ignored.", "")]
		[EditorEndFoldout]
		public AssetSelection<LootAsset>[] loot = new AssetSelection<LootAsset>[0];

		/// <summary>
		/// Each element appends its own entries through AddShortcut. The item, equipment, ability,
		/// combatant, class, AI and recipe arrays are processed in that order, after the loot
		/// entries.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to be sold in this shop.", "",
			"Remove", "Removes this item.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Item", "This item will be sold in the shop.", ""})]
		[EditorFoldout("Items", "Define the items that will be sold by this shop.", "")]
		[EditorEndFoldout]
		public ShopItem[] item = new ShopItem[0];

		[EditorArray("Add Equipment", "Adds an equipment to be sold in this shop.", "",
			"Remove", "Removes this equipment.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Equipment", "This equipment will be sold in the shop.", ""})]
		[EditorFoldout("Equipment", "Define the equipment that will be sold by this shop.", "")]
		[EditorEndFoldout]
		public ShopEquipment[] equipment = new ShopEquipment[0];

		[EditorArray("Add Ability", "Adds an ability to be sold in this shop.", "",
			"Remove", "Removes this ability.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Ability", "This ability will be sold in the shop.", ""})]
		[EditorFoldout("Abilities", "Define the abilities that will be sold by this shop.\nAn ability can only be sold once per combatant (or group, when using group abilities).", "")]
		[EditorEndFoldout]
		public ShopAbility[] ability = new ShopAbility[0];

		[EditorArray("Add Combatant", "Adds a combatant to be sold in this shop.", "",
			"Remove", "Removes this combatant.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Combatant", "This combatant will be sold in the shop.", ""})]
		[EditorFoldout("Combatants", "Define the combatants that will be sold by this shop.\nBought combatants will join the player's group.", "")]
		[EditorEndFoldout]
		public ShopCombatant[] combatant = new ShopCombatant[0];

		[EditorArray("Add Class", "Adds a class to be sold in this shop.", "",
			"Remove", "Removes this class.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Class", "This class will be sold in the shop.", ""})]
		[EditorFoldout("Classes", "Define the classes that will be sold by this shop.\nBought classes will be added to the shop user's available classes.", "")]
		[EditorEndFoldout]
		public ShopClass[] classes = new ShopClass[0];

		[EditorArray("Add AI Behaviour", "Adds an AI behaviour to be sold in this shop.", "",
			"Remove", "Removes this AI behaviour.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"AI Behaviour", "This AI behaviour will be sold in the shop.", ""})]
		[EditorFoldout("AI Behaviours", "Define the AI behaviours that will be sold by this shop.", "")]
		[EditorEndFoldout]
		public ShopAIBehaviour[] aiBehaviour = new ShopAIBehaviour[0];

		[EditorArray("Add AI Ruleset", "Adds an AI ruleset to be sold in this shop.", "",
			"Remove", "Removes this AI ruleset.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"AI Ruleset", "This AI ruleset will be sold in the shop.", ""})]
		[EditorFoldout("AI Rulesets", "Define the AI rulesets that will be sold by this shop.", "")]
		[EditorEndFoldout]
		public ShopAIRuleset[] aiRuleset = new ShopAIRuleset[0];

		[EditorArray("Add Crafting Recipe", "Adds a crafting recipe to be sold in this shop.", "",
			"Remove", "Removes this crafting recipe.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] {"Crafting Recipe", "This crafting recipe will be sold in the shop.", ""})]
		[EditorFoldout("Crafting Recipes", "Define the crafting recipes that will be sold by this shop.", "")]
		[EditorEndFoldout]
		public ShopCraftingRecipe[] craftingRecipe = new ShopCraftingRecipe[0];

		#endregion



		#region Execute

		/// <summary>
		/// Builds on the existing stored item list rather than replacing it. Goods that are already
		/// present stay in place and keep their flags.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			var sceneIDName = this.sceneID.GetValue(schematic);
			// A null result means no data has been stored under this ID yet.
			var data = ORK.Game.Scene.GetShop(sceneIDName);

			if (data == null)
			{
				// Starts a fresh record with a space limit of 0 and an empty list. The record is
				// only persisted through SetShop at the end of the method.
				data = new ShopData(0.0f, new List<ShopWrapperShortcut>());
			}
			var items = data.Items;
			// Records where the pre-existing entries end. Only indices from here on count as added
			// by this run. Example: a shop with 5 stored goods gives itemOffset 5, so only entries
			// at index 5 and later are marked new.
			var itemOffset = items.Count;

			if (this.addFromShop && this.shop.StoredAsset != null)
			{
				// Passed by ref, so the shop settings can append to or replace the list variable.
				// The later write-back to data.Items keeps whichever list results.
				this.shop.StoredAsset.Settings.GetItemList(ref items);
			}

			// Collects the raw loot results. They are filtered before anything reaches the shop
			// list.
			var list = new List<IShortcut>();
			if (this.lootRandom)
			{
				if (this.loot.Length > 0)
				{
					// Picks one index within the array bounds. The loot is only evaluated if that
					// entry's asset is set.
					var lootAsset = this.loot[UnityWrapper.Range(0, this.loot.Length)].StoredAsset;
					if (lootAsset != null)
					{
						// The active group's leader is passed for both combatant parameters.
						lootAsset.Settings.Get(
							ref list,
							ORK.Game.ActiveGroup.Leader,
							ORK.Game.ActiveGroup.Leader,
							true);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.loot.Length; i++)
				{
					if (this.loot[i].StoredAsset != null)
					{
						this.loot[i].StoredAsset.Settings.Get(
							ref list,
							ORK.Game.ActiveGroup.Leader,
							ORK.Game.ActiveGroup.Leader,
							true);
					}
				}
			}

			for (int i = 0; i < list.Count; i++)
			{
				// Only item, equipment, AI behaviour, AI ruleset and crafting recipe shortcuts are
				// kept. Any other kind of loot result, such as currency, is dropped.
				if (list[i] is ItemShortcut
					|| list[i] is EquipShortcut
					|| list[i] is AIBehaviourShortcut
					|| list[i] is AIRulesetShortcut
					|| list[i] is CraftingRecipeShortcut)
				{
					// Wraps each kept result for the shop list, with null as the second argument.
					items.Add(new ShopWrapperShortcut(
						list[i] as IPriceShortcut,
						null));
				}
			}

			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.equipment.Length; i++)
			{
				this.equipment[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.ability.Length; i++)
			{
				this.ability[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.combatant.Length; i++)
			{
				this.combatant[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.classes.Length; i++)
			{
				this.classes[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.aiBehaviour.Length; i++)
			{
				this.aiBehaviour[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.aiRuleset.Length; i++)
			{
				this.aiRuleset[i].AddShortcut(ref items);
			}
			for (int i = 0; i < this.craftingRecipe.Length; i++)
			{
				this.craftingRecipe[i].AddShortcut(ref items);
			}


			// Timestamps begin at the current game time. They step by 0.01 for each new entry, so
			// the added goods keep a distinct order. Example: at game time 300.0, three added
			// entries get 300.00, 300.01 and 300.02.
			var timestamp = Maki.Game.GameTime;
			for (int i = itemOffset; i < items.Count; i++)
			{
				items[i].IsNewContent = true;
				items[i].Timestamp = timestamp;
				timestamp += 0.01f;
			}

			// Reassigning the list covers the case where a ref call replaced the list instance.
			data.Items = items;
			// Stores the data under the ID. This persists newly created shop data as well as
			// changed data.
			ORK.Game.Scene.SetShop(sceneIDName, data);

			schematic.NodeFinished(this.next);
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		/// <summary>
		/// The editor summary shows only the shop ID.
		/// </summary>
		public override string GetNodeDetails()
		{
			return (this.sceneID.ToString());
		}

		#endregion
	}
}
