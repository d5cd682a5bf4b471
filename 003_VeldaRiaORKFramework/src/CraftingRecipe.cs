using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines a crafting recipe.
	/// Crafting recipes are items and can be collected and learned.
	/// When being used, they'll create the outcome (crafted item, skill, xp, etc.) with supplying the ingredients.
	/// </summary>
	[TextCode(typeof(CraftingRecipeAsset), "Crafting Recipe", "<craftingrecipe.",
		new string[] {
			"<craftingrecipe.name=", "<craftingrecipe.shortname=", "<craftingrecipe.description=",
			"<craftingrecipe.icon=", "<craftingrecipe.custom guid=\"",
			"<craftingrecipe.type.name=", "<craftingrecipe.type.shortname=", "<craftingrecipe.type.description=",
			"<craftingrecipe.type.icon=", "<craftingrecipe.type.custom guid=\"",
			"<craftingrecipe.inventory=", "<statistic.created.craftingrecipe=",
			"<statistic.gained.craftingrecipe=" },
		new string[] {
			"Name", "Short Name", "Description",
			"Icon", "Custom Content",
			"Type Name", "Type Short Name", "Type Description",
			"Type Icon", "Type Custom Content",
			"In Inventory", "Statistic Created",
			"Statistic Gained" })]
	[EditorLanguageExport("CraftingRecipe")]
	public class CraftingRecipe : BaseLanguageDataWithSubType<CraftingTypeAsset, CraftingType>, IPortraitContent, ITextCode
	{
		#region Fields

		/// <summary>
		/// The primary crafting type.
		/// </summary>
		[EditorFoldout("Item Settings", "Set the base settings of this recipe.")]
		[EditorHelp("Crafting Type", "Select the primary crafting type of this recipe.\n" +
			"This is the crafting type the recipe will belong to and that's used for the recipe's type text codes.\n" +
			"Add secondary crafting types to list the recipe under multiple crafting types in menus or other type checks.")]
		public AssetSelection<CraftingTypeAsset> type = new AssetSelection<CraftingTypeAsset>();

		/// <summary>
		/// The secondary item types (CraftingType).
		/// Secondary crafting types are used to list the item in other inventory menus.
		/// </summary>
		[EditorHelp("Crafting Type", "Select the crafting type that'll be used as a secondary crafting type.\n" +
			"Secondary crafting types are used to list recipes under multiple crafting types in menus or other type checks.",
			"")]
		[EditorArray("Add Secondary Crafting Type", "Adds a secondary crafting type.\n" +
			"Secondary crafting types are used to list recipes under multiple crafting types in menus or other type checks.", "",
			"Remove", "Removes the secondary crafting type.", "", isCopy = true, isMove = true, foldout = true,
			 foldoutText = new string[]{
				 "Secondary Crafting Type",
				 "Select the crafting type that will be used as a secondary crafting type.\n" +
				 "Secondary crafting types are used to list recipes under multiple crafting types in menus/shops or other type checks.",
				 ""})]
		public AssetSelection<CraftingTypeAsset>[] secondaryCraftingType = new AssetSelection<CraftingTypeAsset>[0];

		/// <summary>
		/// Use consume or info only.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Consume Recipe", "Using this crafting recipe will consume it (i.e. remove it).\nIf enabled, crafting recipes can be collected " +
			"multiple times and they're treated similar to items.\n" +
			"If disabled, crafting recipes are treated as knowledge.")]
		public bool consume = false;

		/// <summary>
		/// If 0 quantity should be kept (just if consume is enabled and this should not be deleted if 0 quantity is reached).
		/// </summary>
		[EditorCondition("consume", true)]
		[EditorHelp("Keep 0 Quantity", "Select if this crafting recipe overrides the default 'Keep 0 Quantity' setting:\n" +
			"- Default: Uses the default setting defined in the item type or 'Inventory > Inventory Settings'.\n" +
			"- Yes: This crafting recipe will remain in the inventory with a quantity of 0 when removed.\n" +
			"- No: This crafting recipe will be removed completely.")]
		[EditorEndCondition]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Default;

		/// <summary>
		/// The sympathy change when taking item.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Sympathy Change", "Additional to the faction's take item sympathy change, this value will be added to the change.\n" +
			"Use negative values to decrease sympathy, positive values to increase.")]
		public float sympathyChange = 0f;

		/// <summary>
		/// The sell price settings of this recipe.
		/// </summary>
		[EditorFoldout("Price Settings", "Set the prices for buying and selling this crafting recipe.")]
		[EditorEndFoldout]
		public PriceSettings price = new PriceSettings();

		/// <summary>
		/// Defines if an own prefab is used.
		/// </summary>
		[EditorHelp("Own Prefab", "Override the default item prefab defined in the inventory settings and crafting prefab defined in the crafting settings..")]
		[EditorFoldout("Prefab Settings", "Define the prefab used to display this crafting recipe in a scene.\n" +
			"Optionally use conditional prefabs to display different prefabs based on variable conditions.")]
		public bool ownPrefab = false;
		/// <summary>
		/// Sets an own prefab.
		/// </summary>
		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public ItemPrefabSettings prefabSettings;

		/// <summary>
		/// Defines if the item's type inventory schematics can be set.
		/// </summary>
		[EditorHelp("Own Inventory Schematics", "This crafting recipe overrides the default inventory schematics ('Inventory > Inventory Settings').")]
		[EditorFoldout("Schematic Settings", "Define custom schematics that are used by this crafting recipe.")]
		public bool ownInventorySchematics = false;
		/// <summary>
		/// Sets the item's type inventory schematic.
		/// </summary>
		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics inventorySchematics;

		/// <summary>
		/// Defines if this crafting recipes has an own crafting schematic.
		/// If not, the default crafting schematic (declared in the crafting type) will be used.
		/// </summary>
		[EditorHelp("Own Crafting Schematics", "Optionally override the default crafting schematics defined in 'Inventory > Crafting Settings & Types'.")]
		[EditorFoldout("Crafting Schematics", "Crafting can optionally use schematics.")]
		public bool ownCraftingSchematics = false;
		/// <summary>
		/// The crafting schematic of this crafting recipe.
		/// </summary>
		[EditorCondition("ownCraftingSchematics", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public CraftingSchematics craftingSchematics;

		#region Custom schematics

		/// <summary>
		/// The key schematics.
		/// </summary>
		[EditorFoldout("Custom Schematics", "Custom schematics can be used on an instance of this crafting recipe in other schematics using a 'Custom Selected Data Schematic' node.\n" +
			"The crafting recipe is available as (local) selected data via the key 'action'.")]
		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "",
			"Remove", "Removes the custom schematic.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{
				 "Custom Schematic",
				 "Define the schematic assets that will be performed when using a 'Custom Selected Data Schematic' node with a matching key on an instance of this crafting recipe.\n" +
				 "The crafting recipe is available as (local) selected data via the key 'action'.",
				 ""})]
		[EditorEndFoldout(3)]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];

		#endregion

		/// <summary>
		/// Defines if custom UI elements are used.
		/// </summary>
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this crafting recipe.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this crafting recipe.", "",
			new string[]{
				"Custom Shortcut UI",
				"Optionally override the default shortcut UI setup for this crafting recipe.",
				""})]
		public bool ownShortcutUI = false;

		/// <summary>
		/// Defines if this shortcut UI should be used.
		/// </summary>
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public UI.UIShortcutSettings shortcutUI;

		/// <summary>
		/// All portraits of this crafting recipe.
		/// </summary>
		[EditorFoldout("Portraits", "The crafting recipe can display a portrait in menus when it's selected.")]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Portrait",
				 "Define the portrait that will be used.",
				 "" })]
		[EditorEndFoldout]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];

		/// <summary>
		/// Defines if a custom number format is used.
		/// </summary>
		[EditorHelp("Own Number Format", "This crafting recipe overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override recipe layout, notifications or console texts for this crafting recipe.", "",
			new string[] {
				"Number Format",
				"This crafting recipe can optionally override the default number format defined in  'UI > Text Display Settings'.",
				""}, initialState = false)]
		public bool ownNumberFormat = false;
		/// <summary>
		/// The custom number format to use.
		/// </summary>
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorFoldout("Quantity Format", "The format used to display the quantity of this crafting recipe.")]
		[EditorEndFoldout(2)]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;

		/// <summary>
		/// Defines if a custom recipe layout is used.
		/// </summary>
		[EditorHelp("Own Layout", "This recipe overrides the default recipe layout setting (defined in the crafting settings).", "")]
		[EditorFoldout("Recipe Layout", "A recipe can override the default recipe layout setting (found in the crafting settings).", "")]
		public bool ownLayout = false;
		/// <summary>
		/// The custom recipe layout to use.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorTitleLabel("Recipe Layout")]
		[EditorCondition("ownLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CraftingRecipeLayout layout;

		/// <summary>
		/// Defines if custom notifications are used.
		/// </summary>
		[EditorHelp("Own Notifications", "This crafting recipe overrides the default crafting notifications.", "")]
		[EditorFoldout("Notification Settings", "Crafting recipes can override the default crafting notifications.", "")]
		public bool ownNotifications = false;
		/// <summary>
		/// The custom crafting notifications.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CraftingNotificationSettings notifications;

		/// <summary>
		/// Defines if custom console texts are used.
		/// </summary>
		[EditorHelp("Own Adding Text", "This crafting recipe overrides the default console adding text.")]
		[EditorFoldout("Console Texts", "A crafting recipe can override the default console texts.")]
		public bool ownConsoleLearning = false;
		/// <summary>
		/// The custom console learning texts.
		/// </summary>
		[EditorFoldout("Adding Text", "The text displayed for adding this crafting recipe.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextCrafting consoleLearning;
		/// <summary>
		/// Defines if custom console forgetting texts are used.
		/// </summary>
		[EditorHelp("Own Removing Text", "This crafting recipe overrides the default console removing text.")]
		[EditorSeparator]
		public bool ownConsoleForgetting = false;
		/// <summary>
		/// The custom console forgetting texts.
		/// </summary>
		[EditorFoldout("Removing Text", "The text displayed for removing this crafting recipe.")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextCrafting consoleForgetting;

		/// <summary>
		/// Defines if a chance is used.
		/// </summary>
		[EditorHelp("Use Chance", "A chance is used to determine if the crafting is successful.\nIf disabled, the crafting is always successful.")]
		[EditorFoldout("Crafting Settings", "Define crafting chances, conditions and other crafting settings.", "",
			new string[]{
				 "Crafting Chance",
				 "Optionally use a chance check to determine if crafting is successful.",
				 ""})]
		public bool useChance = false;
		/// <summary>
		/// The chance.
		/// </summary>
		[EditorHelp("Crafting Chance (%)", "Define the crafting success chance.\n" +
			"The crafting is successful if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
		[EditorEndFoldout]
		[EditorCondition("useChance", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> chance;

		/// <summary>
		/// Defines if a critical chance is used.
		/// </summary>
		[EditorHelp("Use Critical Chance", "A chance is used to determine if the crafting's outcome is critical or normal.\n" +
			"When using critical chance and it succeeds, the critical outcome will be " +
			"created, otherwise the (regular) outcome.\nIf disabled, the crafting will always create the normal outcome.")]
		[EditorFoldout("Critical Chance", "Optionally use a chance check to determine if the crafting's outcome is critical or normal.\n" +
			"Critical outcome is only available when using a critical chance.")]
		public bool useCriticalChance = false;
		/// <summary>
		/// The critical chance.
		/// </summary>
		[EditorHelp("Critical Chance (%)",
			"Define the critical success chance.\nIf the critical chance succeeds, the critical outcome will be created instead of the outcome.\n" +
			"The critical chance is successful if the a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
		[EditorEndFoldout]
		[EditorCondition("useCriticalChance", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> criticalChance;

		/// <summary>
		/// Defines if custom audio settings are used.
		/// </summary>
		[EditorHelp("Own Audio Settings", "Override the default audio settings defined in 'Inventory > Crafting Settings & Types > General Settings'.")]
		[EditorFoldout("Audio Settings", "Optionally use audio clips for various crafting outcome.")]
		public bool ownAudioSettings = false;
		/// <summary>
		/// The audio settings, when ownAudioSettings is true.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownAudioSettings", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CraftingAudioSettings audioSettings;

		/// <summary>
		/// Defines conditions which must be valid to use this recipe.
		/// </summary>
		[EditorFoldout("Use Conditions", "Allowing to use this recipe can depend on valid conditions, e.g. combatant status or variable conditions.\n" +
			"If the conditions are valid, the user can create the recipe (the 'Use Chance' check will determine if the creation is successful).")]
		[EditorEndFoldout(2)]
		public CombatantGeneralConditionSettings useConditions = new CombatantGeneralConditionSettings();

		/// <summary>
		/// Defines the ingredients which are used for this recipe.
		/// </summary>
		[EditorFoldout("Ingredients", "The ingredients define which items, equipment, etc. are needed to create the outcome.")]
		[EditorHelp("Show Notification", "Consuming ingredients will display a notification.")]
		public bool ingredientShowNotification = true;
		[EditorHelp("Show Console", "Consuming ingredients will be displayed in the console.")]
		public bool ingredientShowConsole = true;
		[EditorEndFoldout]
		[EditorArray("Add Ingredient", "Add an ingredient to this recipe.", "", "Remove", "Remove this ingredient from the list.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{
				 "Ingredient",
				 "This item, equipment, etc. is needed to create the outcome.\nUse the chance setting to determine if the item will be consumed.",
				 ""})]
		public ItemGain<GameObjectSelection>[] ingredient = new ItemGain<GameObjectSelection>[0];

		/// <summary>
		/// The outcome of this recipe.
		/// </summary>
		[EditorFoldout("Outcome", "The outcome define which items, equipment, etc. are created by this recipe.")]
		[EditorEndFoldout]
		public CraftingRecipeOutcome outcomeSettings = new CraftingRecipeOutcome();

		/// <summary>
		/// Defines if the regular outcome should be used for critical outcome, too.
		/// Only uses the defined items, not the schematic.
		/// </summary>
		[EditorFoldout("Critical Outcome", "The critical outcome define which items, equipment, etc. are created by this recipe when the critical chance succeeds.")]
		[EditorHelp("Use Regular Outcome", "Use the regular 'Outcome' items in addition to the critical outcome's items.\n" +
			"Only uses the defined items, not the schematic.")]
		[EditorCondition("useCriticalChance", true)]
		public bool critUseRegularOutcome = false;
		/// <summary>
		/// The critical outcome of this recipe.
		/// </summary>
		[EditorEndFoldout]
		[EditorEndCondition]
		public CraftingRecipeOutcome criticalOutcomeSettings = new CraftingRecipeOutcome();

		#endregion

		/// <summary>
		/// Creates a new instance of CraftingRecipe.
		/// </summary>
		public CraftingRecipe()
		{

		}

		/// <summary>
		/// Creates a new instance of CraftingRecipe.
		/// </summary>
		public CraftingRecipe(string name) : base(name)
		{

		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			// Legacy data is recognised by which keys are present: "outcomeShowNotification" marks
			// the oldest layout with flat outcome keys, "failSchematicWait" marks the layout with
			// nested outcome settings. Data without either key is taken to be in the current
			// layout and needs nothing beyond the base call.
			base.SetData(data);
			//crafting settings (2.1 -> 3.0)
			if (data.Contains<bool>("outcomeShowNotification"))
			{
				//1 (2.1-)
				craftingSchematics = new CraftingSchematics();
				// The schematic settings are read from the same data object as the recipe itself,
				// because this layout stored them flat next to the recipe fields.
				craftingSchematics.SetData(data);
				data.Get("outcomeShowNotification", ref this.outcomeSettings.showNotification);
				data.Get("outcomeShowConsole", ref this.outcomeSettings.showConsole);
				this.craftingSchematics.outcomeSchematicAsset.SetData(data.GetFile("outcomeSchematicAsset"));
				data.Get("outcomeSchematicWait", ref this.craftingSchematics.outcomeSchematicWait);
				data.Get("outcomeSchematicPerItem", ref this.craftingSchematics.outcomeSchematicPerItem);
				// The outcome item lists are rebuilt from scratch, so the array length always
				// matches the stored entries. An empty stored array gives an empty outcome.
				DataObject[] outcomeData = data.GetFileArray("outcome");
				this.outcomeSettings.outcome = new ItemGain<GameObjectSelection>[outcomeData.Length];
				for (int i = 0; i < outcomeData.Length; i++)
				{
					this.outcomeSettings.outcome[i] = new ItemGain<GameObjectSelection>();
					this.outcomeSettings.outcome[i].SetData(outcomeData[i]);
				}
				data.Get("critOutcomeShowNotification", ref this.criticalOutcomeSettings.showNotification);
				data.Get("critOutcomeShowConsole", ref this.criticalOutcomeSettings.showConsole);
				this.craftingSchematics.criticalOutcomeSchematicAsset.SetData(data.GetFile("critOutcomeSchematicAsset"));
				data.Get("critOutcomeSchematicWait", ref this.craftingSchematics.criticalOutcomeSchematicWait);
				data.Get("critOutcomeSchematicPerItem", ref this.craftingSchematics.criticalOutcomeSchematicPerItem);
				outcomeData = data.GetFileArray("critOutcome");
				this.criticalOutcomeSettings.outcome = new ItemGain<GameObjectSelection>[outcomeData.Length];
				for (int i = 0; i < outcomeData.Length; i++)
				{
					this.criticalOutcomeSettings.outcome[i] = new ItemGain<GameObjectSelection>();
					this.criticalOutcomeSettings.outcome[i].SetData(outcomeData[i]);
				}
				// Own crafting schematics are enabled only if the old data set at least one
				// schematic asset. Otherwise the settings are dropped so the recipe falls back to
				// the crafting settings' default schematics, instead of overriding them with an
				// empty setup.
				if (this.craftingSchematics.failSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.ingredientSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.preSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.outcomeSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.criticalOutcomeSchematicAsset.StoredAsset != null)
				{
					this.ownCraftingSchematics = true;
				}
				else
				{
					this.craftingSchematics = null;
				}
			}
			else if (data.Contains<bool>("failSchematicWait"))
			{
				//2.1
				craftingSchematics = new CraftingSchematics();
				craftingSchematics.SetData(data);
				// In this layout the outcome schematic fields sit inside nested "outcomeSettings"
				// and "criticalOutcomeSettings" files under generic key names, and are moved into
				// the crafting schematics here.
				DataObject settingsData = data.GetFile("outcomeSettings");
				this.craftingSchematics.outcomeSchematicAsset.SetData(settingsData.GetFile("schematicAsset"));
				settingsData.Get("schematicWait", ref this.craftingSchematics.outcomeSchematicWait);
				settingsData.Get("schematicPerItem", ref this.craftingSchematics.outcomeSchematicPerItem);
				settingsData = data.GetFile("criticalOutcomeSettings");
				this.craftingSchematics.criticalOutcomeSchematicAsset.SetData(settingsData.GetFile("schematicAsset"));
				settingsData.Get("schematicWait", ref this.craftingSchematics.criticalOutcomeSchematicWait);
				settingsData.Get("schematicPerItem", ref this.craftingSchematics.criticalOutcomeSchematicPerItem);
				// Same rule as the older layout: keep own schematics only when any schematic asset
				// is set, otherwise use the defaults.
				if (this.craftingSchematics.failSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.ingredientSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.preSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.outcomeSchematicAsset.StoredAsset != null ||
					this.craftingSchematics.criticalOutcomeSchematicAsset.StoredAsset != null)
				{
					this.ownCraftingSchematics = true;
				}
				else
				{
					this.craftingSchematics = null;
				}
			}
		}

		#region General

		/// <summary>
		/// Gets the used item prefab.
		/// </summary>
		public virtual ItemPrefabSettings Prefab
		{
			get
			{
				// Lookup order is the recipe's own prefab, then the crafting settings' prefab,
				// then the inventory settings' prefab.
				if (this.ownPrefab == true)
				{
					return this.prefabSettings;
				}
				else if (ORK.CraftingSettings.ownPrefab == true)
				{
					return ORK.CraftingSettings.prefabSettings;
				}
				return ORK.InventorySettings.prefabSettings;
			}
		}

		/// <summary>
		/// Gets the defined key schematics.
		/// </summary>
		/// <returns>The key schematic.</returns>
		/// <param name="callKey">Call key.</param>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			// The first entry with a matching call key wins, so later duplicates of a key are
			// never used. Returns null when no key matches.
			for (int i = 0; i < this.customSchematic.Length; i++)
			{
				if (this.customSchematic[i].callKey == callKey)
				{
					return this.customSchematic[i];
				}
			}
			return null;
		}

		#region Item methods

		/// <summary>
		/// Gets the summed up ingredients
		/// </summary>
		/// <returns>The summed up ingredients.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="useChance">If set to <c>true</c> use chance for the item won.</param>
		public virtual List<IShortcut> GetSummedUpIngredients(Combatant combatant, bool useChance)
		{
			return this.GetSummedUpIngredients(combatant, useChance, this.ingredient);
		}

		/// <summary>
		/// Gets the summed up ingredients by the selected list.
		/// </summary>
		/// <returns>The summed up ingredients.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="useChance">If set to <c>true</c> use chance for the item won.</param>
		/// <param name="items">The item gain.</param>
		public virtual List<IShortcut> GetSummedUpIngredients(Combatant combatant, bool useChance, ItemGain<GameObjectSelection>[] items)
		{
			// Ingredients for the same item are merged into one shortcut with the summed quantity.
			// For example, two entries of 3 and 4 of the same item give one entry of 7, so the
			// inventory check sees the combined demand.
			List<IShortcut> newlist = new List<IShortcut>();
			IShortcut shortcut;
			for (int i = 0; i < items.Length; i++)
			{
				// With chance enabled, an ingredient whose chance check fails is left out of the
				// sum entirely.
				if (useChance == true && items[i].CheckChance(combatant.Call) == false)
				{
					continue;
				}
				bool found = false;
				for (int j = 0; j < newlist.Count; j++)
				{
					if (items[i].item.IsShortcut(newlist[j]))
					{
						found = true;
						// Summing uses the overflow-safe addition, so very large quantities do not
						// wrap into negative numbers.
						newlist[j].Quantity = ValueHelper.AdditionOverflowSafe(newlist[j].Quantity, items[i].GetQuantity(combatant.Call));
						break;
					}
				}
				if (found == false)
				{
					shortcut = items[i].CreateShortcut(combatant.Call);
					// An ingredient that opens a new entry with a quantity of 0 or less is not
					// added. A later entry for the same item then starts its own entry instead of
					// being merged.
					if (shortcut.Quantity > 0)
					{
						newlist.Add(shortcut);
					}
				}
			}
			return newlist;
		}

		#endregion

		/// <summary>
		/// Defines if the user can create this recipe.
		/// </summary>
		/// <returns><c>true</c>, if create was caned, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool CanCreate(Combatant combatant)
		{
			// Use conditions are checked before the inventory, and a null combatant always fails.
			// Chance is not applied here, so the check requires the full summed quantity of every
			// ingredient.
			if (combatant != null && this.useConditions.Check(combatant) == true)
			{
				if (combatant.Inventory.Has(this.GetSummedUpIngredients(combatant, false)) == false)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Defines if the user can create this recipe.
		/// </summary>
		/// <returns><c>true</c>, if create was caned, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="items">Item list.</param>
		/// <param name="creationType">Creation type.</param>
		public bool CanCreate(Combatant combatant, List<IShortcut> items, CraftingListCreationType creationType)
		{
			if (combatant != null && this.useConditions.Check(combatant) == true)
			{
				// Exact order requires the passed list to have the same length as the ingredient
				// list, and each position to match its ingredient with exactly the ingredient's
				// quantity. A length mismatch falls through and returns false.
				if (CraftingListCreationType.ExactOrder == creationType)
				{
					if (this.ingredient.Length == items.Count)
					{
						//exact order
						for (int i = 0; i < this.ingredient.Length; i++)
						{
							if (this.ingredient[i].IsShortcutExactQuantity(combatant.Call, items[i]) == false)
							{
								return false;
							}
						}
						return true;
					}
				}
				else
				{
					//unordered
					Inventory list = new Inventory();
					for (int i = 0; i < items.Count; i++)
					{
						list.AddAccess(items[i].GetCopy(items[i].Quantity), false, false, false);
					}
					List<IShortcut> sumup = this.GetSummedUpIngredients(combatant, false);
					for (int i = 0; i < sumup.Count; i++)
					{
						// Each summed ingredient must be present in the temporary inventory and is
						// then taken out, so one item in the list cannot satisfy two ingredients.
						if (list.Has(sumup[i]) == true)
						{
							list.Remove(sumup[i], -1, false, false);
						}
						else
						{
							return false;
						}
					}
					// Exact creation also rejects lists that hold anything beyond the ingredients,
					// by requiring the temporary inventory to be empty afterwards. Other creation
					// types accept leftovers.
					if (creationType == CraftingListCreationType.Exact)
					{
						return list.IsEmpty;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Creates the item.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notification.</param>
		public void CreateItem(Combatant combatant, NotifyBool notify)
		{
			if (combatant != null && this.CanCreate(combatant) == true)
			{
				// Shortcuts for all ingredients are built before anything is removed. They are
				// passed as selected data to the schematics and to the ingredient step.
				List<IShortcut> items = new List<IShortcut>();
				for (int i = 0; i < this.ingredient.Length; i++)
				{
					items.Add(this.ingredient[i].CreateShortcut(combatant.Call));
				}
				//pre schematic
				CraftingSchematics sch = this.ownCraftingSchematics == true ?
					this.craftingSchematics : ORK.CraftingSettings.craftingSchematics;
				// Without a pre schematic, ingredients are removed and crafting continues at once.
				// With one, both happen in the finish callback of the last pre schematic run.
				MakinomSchematicAsset schematic = sch.preSchematicAsset.StoredAsset;
				if (schematic != null)
				{
					//play schematic
					Notify notFinish = new Notify(() =>
					{
						// The pre schematic conditions are checked only after the pre schematic
						// has finished, so the schematic itself can change the state they test. If
						// they fail, nothing is removed and the caller gets false.
						if (sch.preSchematicConditions.Check(combatant) == true)
						{
							//pre schematic conditions valid
							for (int i = 0; i < this.ingredient.Length; i++)
							{
								//remove items
								ingredient[i].RemoveFromInventory(combatant.Call, combatant.Inventory, true,
									this.ingredientShowNotification, this.ingredientShowConsole);
							}
							//use ingredients
							this.UseIngredients(combatant, items, notify);
						}
						else if (notify != null)
						{
							//pre schematic conditions not valid
							notify(false);
						}
					});
					// Per-item mode runs one schematic per ingredient. Only the last run carries
					// the finish callback, so continuing depends on that run alone and the earlier
					// runs are not waited for. With one or zero items the single all-at-once run
					// is used instead.
					if (sch.preSchematicPerItem == true && items.Count > 1)
					{
						//with each item further
						for (int i = 0; i < items.Count; i++)
						{
							if (i == items.Count - 1)
							{
								//last item
								Schematic s = new Schematic(schematic);
								s.InPause = true;
								s.Notify(notFinish);
								s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]);
								s.PlaySchematic(this,
									null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
							}
							else
							{
								Schematic.Play(schematic, this,
									null, combatant, combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]));
							}
						}
					}
					else
					{
						//use all at once
						Schematic s = new Schematic(schematic);
						s.InPause = true;
						s.Notify(notFinish);
						// Selected data is set only when there are ingredient shortcuts, so a
						// recipe without ingredients runs the schematic without selected data.
						if (items.Count > 0)
						{
							s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items);
						}
						s.PlaySchematic(this,
							null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
					}
				}
				else
				{
					//pre schematic conditions valid
					for (int i = 0; i < this.ingredient.Length; i++)
					{
						//remove items
						ingredient[i].RemoveFromInventory(combatant.Call, combatant.Inventory, true,
							this.ingredientShowNotification, this.ingredientShowConsole);
					}
					//use ingredients
					this.UseIngredients(combatant, items, notify);
				}
			}
			else if (notify != null)
			{
				//failed
				notify(false);
			}
		}

		/// <summary>
		/// Creates the item.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">Item list.</param>
		/// <param name="creationType">Creation type.</param>
		/// <param name="notify">Notification.</param>
		public void CreateItem(Combatant combatant, List<IShortcut> list, CraftingListCreationType creationType, NotifyBool notify)
		{
			// This variant crafts from a caller-supplied item list, checked with the given
			// creation type, instead of checking the combatant's inventory.
			if (combatant != null && this.CanCreate(combatant, list, creationType) == true)
			{
				List<IShortcut> items = new List<IShortcut>();
				for (int i = 0; i < this.ingredient.Length; i++)
				{
					items.Add(this.ingredient[i].CreateShortcut(combatant.Call));
				}
				//pre schematic
				CraftingSchematics sch = this.ownCraftingSchematics == true ?
					this.craftingSchematics : ORK.CraftingSettings.craftingSchematics;
				MakinomSchematicAsset schematic = sch.preSchematicAsset.StoredAsset;
				if (schematic != null)
				{
					//play schematic
					Notify notFinish = new Notify(() =>
					{
						if (sch.preSchematicConditions.Check(combatant) == true)
						{
							//pre schematic conditions valid
							for (int i = 0; i < this.ingredient.Length; i++)
							{
								//remove items
								IShortcut invChance = ingredient[i].CreateShortcutChance(combatant, combatant);
								//remove all these items from the shortcut list
								if (invChance != null)
								{
									ShortcutHelper.RemoveInventory(list, invChance);
								}
							}
							//use ingredients
							this.UseIngredients(combatant, items, notify);
						}
						else if (notify != null)
						{
							//pre schematic conditions not valid
							notify(false);
						}
					});
					if (sch.preSchematicPerItem == true && items.Count > 1)
					{
						//with each item further
						for (int i = 0; i < items.Count; i++)
						{
							if (i == items.Count - 1)
							{
								//last item
								Schematic s = new Schematic(schematic);
								s.InPause = true;
								s.Notify(notFinish);
								s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]);
								s.PlaySchematic(this,
									null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
							}
							else
							{
								Schematic.Play(schematic, this,
									null, combatant, combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]));
							}
						}
					}
					else
					{
						//use all at once
						Schematic s = new Schematic(schematic);
						s.InPause = true;
						s.Notify(notFinish);
						if (items.Count > 0)
						{
							s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items);
						}
						s.PlaySchematic(this,
							null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
					}
				}
				else
				{
					//pre schematic conditions valid
					for (int i = 0; i < this.ingredient.Length; i++)
					{
						//remove items
						IShortcut invShortcut = ingredient[i].CreateShortcutChance(combatant, combatant);
						//remove all these items from the shortcut list
						if (invShortcut != null)
						{
							ShortcutHelper.RemoveInventory(list, invShortcut);
						}
					}
					//use ingredients
					this.UseIngredients(combatant, items, notify);
				}
			}
			else if (notify != null)
			{
				//failed
				notify(false);
			}
		}

		/// <summary>
		/// Uses the ingredients.
		/// </summary>
		/// <param name="items">Items.</param>
		private void UseIngredients(Combatant combatant, List<IShortcut> items, NotifyBool notify)
		{
			// Schematic settings are resolved the same way as in the creation methods: the
			// recipe's own settings if enabled, otherwise the crafting settings' defaults.
			CraftingSchematics sch = this.ownCraftingSchematics == true ?
					this.craftingSchematics : ORK.CraftingSettings.craftingSchematics;
			//ingredients schematic
			MakinomSchematicAsset schematic = sch.ingredientSchematicAsset.StoredAsset;
			Notify notFinish = null;
			if (schematic != null)
			{
				//play schematic
				if (sch.ingredientSchematicWait == true)
				{
					notFinish = new Notify(() =>
					{
						this.Create(combatant, notify);
					});
				}
				if (sch.ingredientSchematicPerItem == true && items.Count > 1)
				{
					//with each item further
					for (int i = 0; i < items.Count; i++)
					{
						if (i == items.Count - 1)
						{
							//last item
							Schematic s = new Schematic(schematic);
							s.InPause = true;
							s.Notify(notFinish);
							s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]);
							s.PlaySchematic(this,
								null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
						}
						else
						{
							Schematic.Play(schematic, this,
								null, combatant, combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]));
						}
					}
				}
				else
				{
					//use all at once
					Schematic s = new Schematic(schematic);
					s.InPause = true;
					s.Notify(notFinish);
					if (items.Count > 0)
					{
						s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items);
					}
					s.PlaySchematic(this,
						null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
				}
			}
			//create
			if (notFinish == null)
			{
				this.Create(combatant, notify);
			}
		}

		/// <summary>
		/// Adds items to the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="items">Items.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		private void AddToCombatant(Combatant combatant, List<IShortcut> items, bool showNotification, bool showConsole)
		{
			//notification in case of chance
			if (this.ownNotifications == true)
			{
				this.notifications.ShowCraftedNotification(combatant, items);
			}
			else if (this.TypeData != null && this.TypeData.ownNotifications == true)
			{
				this.TypeData.notifications.ShowCraftedNotification(combatant, items);
			}
			else
			{
				ORK.CraftingSettings.notifications.ShowCraftedNotification(combatant, items);
			}
			//add items
			combatant.Inventory.Add(items, showNotification, showConsole);
		}

		/// <summary>
		/// Creates yield and xp.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notification.</param>
		private void Create(Combatant combatant, NotifyBool notify)
		{
			// The recipe is removed before the success roll, so a consumed recipe is used up even
			// when crafting fails.
			if (this.consume)
			{
				//remove recipe
				combatant.Inventory.RemoveAccess(new CraftingRecipeShortcut(this, 1), 1,
					true, true);
			}
			CraftingSchematics sch = this.ownCraftingSchematics == true ?
				this.craftingSchematics : ORK.CraftingSettings.craftingSchematics;
			// With chance disabled, crafting always succeeds. Otherwise success is decided by the
			// game settings' random check against the chance value.
			if (this.useChance == false ||
				Maki.GameSettings.CheckRandom(this.chance.GetValue(combatant.Call)) == true)
			{
				//chance success
				int yield = 0;
				MakinomSchematicAsset schematic = null;
				bool wait = false;
				bool perItem = false;
				List<IShortcut> items = new List<IShortcut>();
				bool showNotification = false;
				bool showConsole = false;
				//create outcome
				if (this.useCriticalChance == true &&
					Maki.GameSettings.CheckRandom(this.criticalChance.GetValue(combatant.Call)) == true)
				{
					//critical success
					schematic = sch.criticalOutcomeSchematicAsset.StoredAsset;
					wait = sch.criticalOutcomeSchematicWait;
					perItem = sch.criticalOutcomeSchematicPerItem;
					showNotification = this.criticalOutcomeSettings.showNotification;
					showConsole = this.criticalOutcomeSettings.showConsole;
					//items
					//regular outcome too?
					if (this.critUseRegularOutcome == true)
					{
						//regular create
						this.outcomeSettings.Create(combatant, items, ref yield);
					}
					//critical
					this.criticalOutcomeSettings.Create(combatant, items, ref yield);
					//audio settings success
					if (this.ownAudioSettings == true)
					{
						this.audioSettings.PlayCritical();
					}
					else
					{
						ORK.CraftingSettings.audioSettings.PlayCritical();
					}
					//notification
					var notificationSettings = this.ownNotifications == true ? this.notifications :
						(this.TypeData != null && this.TypeData.ownNotifications == true) ? this.TypeData.notifications :
						ORK.CraftingSettings.notifications;
					if (notificationSettings.useCritical == true)
					{
						//critical finished
						notificationSettings.recipeCriticalFinished.Show(combatant, this, yield);
					}
					else
					{
						//success finished
						notificationSettings.recipeFinished.Show(combatant, this, yield);
					}
				}
				else
				{
					//success
					schematic = sch.outcomeSchematicAsset.StoredAsset;
					wait = sch.outcomeSchematicWait;
					perItem = sch.outcomeSchematicPerItem;
					showNotification = this.outcomeSettings.showNotification;
					showConsole = this.outcomeSettings.showConsole;
					//items
					this.outcomeSettings.Create(combatant, items, ref yield);
					//audio settings success
					if (this.ownAudioSettings == true)
					{
						this.audioSettings.PlaySuccess();
					}
					else
					{
						ORK.CraftingSettings.audioSettings.PlaySuccess();
					}
					//notification
					if (this.ownNotifications == true)
					{
						this.notifications.recipeFinished.Show(combatant, this, yield);
					}
					else if (this.TypeData != null && this.TypeData.ownNotifications == true)
					{
						this.TypeData.notifications.recipeFinished.Show(combatant, this, yield);
					}
					else
					{
						ORK.CraftingSettings.notifications.recipeFinished.Show(combatant, this, yield);
					}
				}
				//play schematic?
				if (schematic != null)
				{
					// Items are always added in the finish callback of the outcome schematic, so
					// they reach the inventory only after the schematic ends. With waiting, the
					// caller is notified after the items are added; without waiting, the caller is
					// notified below, before the items arrive.
					Notify notFinish = null;
					if (wait == true)
					{
						notFinish = new Notify(() =>
						{
							this.AddToCombatant(combatant, items, showNotification, showConsole);
							if (notify != null)
							{
								notify(true);
							}
						});
					}
					else
					{
						notFinish = new Notify(() =>
						{
							this.AddToCombatant(combatant, items, showNotification, showConsole);
						});
					}
					//add
					if (perItem == true && items.Count > 0)
					{
						//for each
						for (int i = 0; i < items.Count; i++)
						{
							if (i == items.Count - 1)
							{
								//last item
								Schematic s = new Schematic(schematic);
								s.InPause = true;
								s.Notify(notFinish);
								s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]);
								s.PlaySchematic(this,
									null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
							}
							else
							{
								Schematic.Play(schematic, this,
									null, combatant, combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items[i]));
							}
						}
					}
					else
					{
						//at once
						Schematic s = new Schematic(schematic);
						s.InPause = true;
						s.Notify(notFinish);
						s.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, items);
						s.PlaySchematic(this,
							null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
					}
				}
				else
				{
					this.AddToCombatant(combatant, items, showNotification, showConsole);
					// Items are already added at this point, so the wait flag is cleared to make
					// sure the caller is still notified below.
					wait = false;
				}
				if (wait == false && notify != null)
				{
					notify(true);
				}
			}
			else
			{
				//fail
				//audio settings fail
				if (this.ownAudioSettings == true)
				{
					this.audioSettings.PlayFail();
				}
				else
				{
					ORK.CraftingSettings.audioSettings.PlayFail();
				}
				//notification
				if (this.ownNotifications == true)
				{
					this.notifications.recipeFailed.Show(combatant, this, 0);
				}
				else if (this.TypeData != null && this.TypeData.ownNotifications == true)
				{
					this.TypeData.notifications.recipeFailed.Show(combatant, this, 0);
				}
				else
				{
					ORK.CraftingSettings.notifications.recipeFailed.Show(combatant, this, 0);
				}
				//schematic
				MakinomSchematicAsset schematic = sch.failSchematicAsset.StoredAsset;
				Notify notFinish = null;
				if (schematic != null)
				{
					if (sch.failSchematicWait == true)
					{
						notFinish = new Notify(() =>
						{
							if (notify != null)
							{
								notify(false);
							}
						});
					}
					Schematic s = new Schematic(schematic);
					s.InPause = true;
					s.Notify(notFinish);
					s.PlaySchematic(this,
						null, combatant, combatant, false, MachineUpdateType.Default, combatant.InputID);
				}
				if (notFinish == null && notify != null)
				{
					notify(false);
				}
			}
		}

		#region ICraftingType implementation

		/// <summary>
		/// Gets the primary crafting type.
		/// </summary>
		/// <value>The type.</value>
		public override CraftingTypeAsset TypeAsset
		{
			get
			{
				return this.type.StoredAsset;
			}
		}

		/// <summary>
		/// Defines if this item is of the specified type (declared by parent class).
		/// </summary>
		/// <returns><c>true</c>, if the declared crafting type was ised, <c>false</c> otherwise.</returns>
		/// <param name="type">Item type.</param>
		/// <param name="checkParent">If set to <c>true</c> check parent types.</param>
		public override bool IsType(CraftingType type, bool checkParent)
		{
			// The primary type from the base class is checked first. Secondary types with no asset
			// set are skipped.
			if (base.IsType(type, checkParent) == true)
			{
				return true;
			}
			for (int i = 0; i < this.secondaryCraftingType.Length; i++)
			{
				if (this.secondaryCraftingType[i].StoredAsset != null &&
					this.secondaryCraftingType[i].StoredAsset.Settings.IsType(type, checkParent) == true)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets all crafting types (declared by parent class).
		/// </summary>
		/// <param name="addToList">List to add all crafting types to.</param>
		public override void GetType(List<CraftingType> addToList)
		{
			base.GetType(addToList);
			for (int i = 0; i < this.secondaryCraftingType.Length; i++)
			{
				// Secondary types already in the list are not added again, so a secondary type
				// equal to the primary or to another secondary appears once.
				if (this.secondaryCraftingType[i].StoredAsset != null &&
					addToList.Contains(this.secondaryCraftingType[i].StoredAsset.Settings) == false)
				{
					addToList.Add(this.secondaryCraftingType[i].StoredAsset.Settings);
				}
			}
		}

		#region ISecondaryTypes implementation

		/// <summary>
		/// Gets a secondary type.
		/// </summary>
		/// <returns>The secondary type.</returns>
		/// <param name="index">Index.</param>
		public CraftingType GetSecondaryType(int index)
		{
			// An index past the end of the array, or a slot with no asset, returns null.
			if (index < this.secondaryCraftingType.Length &&
				this.secondaryCraftingType[index].StoredAsset != null)
			{
				return this.secondaryCraftingType[index].StoredAsset.Settings;
			}
			return null;
		}
		#endregion

		#region IItemType implementation

		/// <summary>
		/// Gets the primary item type.
		/// </summary>
		/// <value>The type.</value>
		public ItemType ItemType
		{
			get
			{
				// Item types come from the primary crafting type only. Without a primary type
				// there is no item type, and the item type checks fail.
				return this.TypeData != null ? this.TypeData.ItemType : null;
			}
		}

		/// <summary>
		/// Defines if this item is of the specified type (declared by parent class).
		/// </summary>
		/// <returns><c>true</c>, if the declared item type was ised, <c>false</c> otherwise.</returns>
		/// <param name="type">Item type.</param>
		/// <param name="checkParent">If set to <c>true</c> check parent types.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			return this.TypeData != null && this.TypeData.IsItemType(type, checkParent);
		}

		/// <summary>
		/// Gets all item types (declared by parent class).
		/// </summary>
		/// <param name="addToList">List to add all item types to.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			if (this.TypeData != null)
			{
				this.TypeData.GetItemType(addToList);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Gets the portrait for the selected portrait type, if available.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// The portrait is paired with this recipe's resolved prefab, which follows the same
			// fallback as Prefab.
			var port = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			this.Prefab.SetPortraitPrefab(port, null);
			return port;
		}

		/// <summary>
		/// Formats the passed quantity integer.
		/// </summary>
		/// <param name="value">Value.</param>
		public string FormatQuantity(int value)
		{
			// Format precedence is the recipe's own format, then the crafting type's, then the
			// global crafting recipe quantity format.
			if (ownNumberFormat)
			{
				return this.quantityFormat.FormatInt(value);
			}
			if (this.TypeData != null && this.TypeData.ownNumberFormat == true)
			{
				return this.TypeData.quantityFormat.FormatInt(value);
			}
			return ORK.TextDisplaySettings.numberFormatting.craftingRecipeQuantityFormat.FormatInt(value);
		}

		/// <summary>
		/// Gets the text code.
		/// </summary>
		/// <returns>The text code.</returns>
		/// <param name="index">The declared text code index.</param>
		public string GetTextCode(int index)
		{
			//declared code is index not array index!
			switch (index)
			{
				// Indices 10 to 12 are the "In Inventory", "Statistic Created" and "Statistic
				// Gained" codes in the attribute list. The inventory count is taken from the
				// active group's crafting inventory, not from a specific combatant.
				case 10:
					return this.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Crafting.GetCount(this));
				case 11:
					return this.FormatQuantity(ORK.Statistic.GetCreatedCraftingRecipes(this.ID));
				case 12:
					return this.FormatQuantity(ORK.Statistic.GetGainedCraftingRecipes(this.ID));
			}
			// Any other index yields an empty string.
			return "";
		}
		#endregion
	}
}
