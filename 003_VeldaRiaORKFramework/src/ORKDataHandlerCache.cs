using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Loads the settings of the project's data (Maki.Data.ProjectAsset) and keeps them, so every
	/// settings object is loaded only once per cache; ORK.Initialize() replaces the cache and loads
	/// its asset lists, the other settings are loaded on first use.
	/// The asset lists (abilities, items, ...) are loaded from the project's assets, the single
	/// settings (game, battle, UI, ...) start with their defaults, as the project holds no data for them.
	/// </summary>
	public class ORKDataHandlerCache
	{
		private GlobalCustomSettingsSettings globalCustomSettings;
		private ControlMapsSettings controlMaps;
		private AnimationTypesSettings animationTypes;
		private ConsoleTypesSettings consoleTypes;
		private DifficultiesSettings difficulties;
		private ORKGameSettings gameSettings;
		private ConsoleSettings consoleSettings;
		private ORKGameControlsSettings gameControls;
		private AreaSettings areaSettings;
		private AreaTypesSettings areaTypes;
		private AreasSettings areas;
		private TeleportsSettings teleports;
		private AttackModifiersSettings attackModifiers;
		private DefenceModifiersSettings defenceModifiers;
		private StatusTypesSettings statusTypes;
		private StatusValuesSettings statusValues;
		private StatusEffectsSettings statusEffects;
		private AbilityTypesSettings abilityTypes;
		private AbilitiesSettings abilities;
		private InventorySettings inventorySettings;
		private InventoryContainersSettings inventoryContainers;
		private ItemTypesSettings itemTypes;
		private CurrenciesSettings currencies;
		private ItemsSettings items;
		private EquipmentSlotsSettings equipmentSlots;
		private EquipmentSettings equipment;
		private CraftingSettings craftingSettings;
		private CraftingTypesSettings craftingTypes;
		private CraftingRecipesSettings craftingRecipes;
		private FactionsSettings factions;
		private ClassSlotsSettings classSlots;
		private ClassesSettings classes;
		private ActionCombosSettings actionCombos;
		private AITypesSettings aiTypes;
		private AIBehavioursSettings aiBehaviours;
		private AIRulesetsSettings aiRulesets;
		private FormationsSettings formations;
		private CombatantTypesSettings combatantTypes;
		private CombatantsSettings combatants;
		private ResearchTypesSettings researchTypes;
		private ResearchTreesSettings researchTrees;
		private BattleTargetSettings targetSettings;
		private BattleCameraSettings battleCamera;
		private BattleSettings battleSettings;
		private BattleGridSettings battleGridSettings;
		private BattleGridHighlightSettings battleGridHighlights;
		private BattleSpotsSettings battleSpots;
		private BattleTextsSettings battleTexts;
		private BattleEndSettings battleEnd;
		private StartMenuSettings startMenu;
		private ORKSaveGameSettings saveGameSettings;
		private LogSettings logSettings;
		private LogTypesSettings logTypes;
		private LogsSettings logs;
		private LogTextsSettings logTexts;
		private QuestSettings questSettings;
		private QuestTypesSettings questTypes;
		private QuestsSettings quests;
		private QuestTasksSettings questTasks;
		private TextDisplaySettings textDisplaySettings;
		private CursorSettings cursorSettings;
		private ORKUISettings uiSettings;
		private NotificationSettings notificationSettings;
		private CombatantSelectionsSettings combatantSelections;
		private QuantitySelectionsSettings quantitySelections;
		private ShortcutSettings shortcutSettings;
		private MenuScreensSettings menuScreens;
		private ShopLayoutsSettings shopLayouts;
		private OptionsSettings options;

		/// <summary>
		/// Gets the project asset the settings are loaded from.
		/// </summary>
		private MakinomProjectAsset Project
		{
			get { return Maki.Data.ProjectAsset; }
		}

		/// <summary>
		/// Creates a single settings object, loaded from the project's settings data when the project
		/// holds data for it (the key is the settings class's name), else with its defaults (also while
		/// no project is set, e.g. while the project's data is built).
		/// </summary>
		private T Load<T>() where T : BaseData, new()
		{
			T settings = new T();
			DataObject data = this.Project != null ? this.Project.GetSettings(typeof(T).Name) : null;
			if (data != null)
			{
				settings.SetData(data);
			}
			return settings;
		}

		/// <summary>
		/// Loads all asset lists (the settings created from the project), so each entry has its ID
		/// (its index in its list) from the start.
		/// </summary>
		public void LoadAssetLists()
		{
			foreach (System.Reflection.PropertyInfo property in typeof(ORKDataHandlerCache).GetProperties())
			{
				if (property.PropertyType.GetConstructor(new System.Type[] { typeof(MakinomProjectAsset) }) != null)
				{
					property.GetValue(this, null);
				}
			}
		}

		/// <summary>
		/// Gets the GlobalCustomSettings settings.
		/// </summary>
		public GlobalCustomSettingsSettings GlobalCustomSettings
		{
			get
			{
				if (this.globalCustomSettings == null)
				{
					this.globalCustomSettings = new GlobalCustomSettingsSettings(this.Project);
				}
				return this.globalCustomSettings;
			}
		}

		/// <summary>
		/// Gets the ControlMaps settings.
		/// </summary>
		public ControlMapsSettings ControlMaps
		{
			get
			{
				if (this.controlMaps == null)
				{
					this.controlMaps = new ControlMapsSettings(this.Project);
				}
				return this.controlMaps;
			}
		}

		/// <summary>
		/// Gets the AnimationTypes settings.
		/// </summary>
		public AnimationTypesSettings AnimationTypes
		{
			get
			{
				if (this.animationTypes == null)
				{
					this.animationTypes = new AnimationTypesSettings(this.Project);
				}
				return this.animationTypes;
			}
		}

		/// <summary>
		/// Gets the ConsoleTypes settings.
		/// </summary>
		public ConsoleTypesSettings ConsoleTypes
		{
			get
			{
				if (this.consoleTypes == null)
				{
					this.consoleTypes = new ConsoleTypesSettings(this.Project);
				}
				return this.consoleTypes;
			}
		}

		/// <summary>
		/// Gets the Difficulties settings.
		/// </summary>
		public DifficultiesSettings Difficulties
		{
			get
			{
				if (this.difficulties == null)
				{
					this.difficulties = new DifficultiesSettings(this.Project);
				}
				return this.difficulties;
			}
		}

		/// <summary>
		/// Gets the GameSettings settings.
		/// </summary>
		public ORKGameSettings GameSettings
		{
			get
			{
				if (this.gameSettings == null)
				{
					this.gameSettings = this.Load<ORKGameSettings>();
				}
				return this.gameSettings;
			}
		}

		/// <summary>
		/// Gets the ConsoleSettings settings.
		/// </summary>
		public ConsoleSettings ConsoleSettings
		{
			get
			{
				if (this.consoleSettings == null)
				{
					this.consoleSettings = this.Load<ConsoleSettings>();
				}
				return this.consoleSettings;
			}
		}

		/// <summary>
		/// Gets the GameControls settings.
		/// </summary>
		public ORKGameControlsSettings GameControls
		{
			get
			{
				if (this.gameControls == null)
				{
					this.gameControls = this.Load<ORKGameControlsSettings>();
				}
				return this.gameControls;
			}
		}

		/// <summary>
		/// Gets the AreaSettings settings.
		/// </summary>
		public AreaSettings AreaSettings
		{
			get
			{
				if (this.areaSettings == null)
				{
					this.areaSettings = this.Load<AreaSettings>();
				}
				return this.areaSettings;
			}
		}

		/// <summary>
		/// Gets the AreaTypes settings.
		/// </summary>
		public AreaTypesSettings AreaTypes
		{
			get
			{
				if (this.areaTypes == null)
				{
					this.areaTypes = new AreaTypesSettings(this.Project);
				}
				return this.areaTypes;
			}
		}

		/// <summary>
		/// Gets the Areas settings.
		/// </summary>
		public AreasSettings Areas
		{
			get
			{
				if (this.areas == null)
				{
					this.areas = new AreasSettings(this.Project);
				}
				return this.areas;
			}
		}

		/// <summary>
		/// Gets the Teleports settings.
		/// </summary>
		public TeleportsSettings Teleports
		{
			get
			{
				if (this.teleports == null)
				{
					this.teleports = new TeleportsSettings(this.Project);
				}
				return this.teleports;
			}
		}

		/// <summary>
		/// Gets the AttackModifiers settings.
		/// </summary>
		public AttackModifiersSettings AttackModifiers
		{
			get
			{
				if (this.attackModifiers == null)
				{
					this.attackModifiers = new AttackModifiersSettings(this.Project);
				}
				return this.attackModifiers;
			}
		}

		/// <summary>
		/// Gets the DefenceModifiers settings.
		/// </summary>
		public DefenceModifiersSettings DefenceModifiers
		{
			get
			{
				if (this.defenceModifiers == null)
				{
					this.defenceModifiers = new DefenceModifiersSettings(this.Project);
				}
				return this.defenceModifiers;
			}
		}

		/// <summary>
		/// Gets the StatusTypes settings.
		/// </summary>
		public StatusTypesSettings StatusTypes
		{
			get
			{
				if (this.statusTypes == null)
				{
					this.statusTypes = new StatusTypesSettings(this.Project);
				}
				return this.statusTypes;
			}
		}

		/// <summary>
		/// Gets the StatusValues settings.
		/// </summary>
		public StatusValuesSettings StatusValues
		{
			get
			{
				if (this.statusValues == null)
				{
					this.statusValues = new StatusValuesSettings(this.Project);
				}
				return this.statusValues;
			}
		}

		/// <summary>
		/// Gets the StatusEffects settings.
		/// </summary>
		public StatusEffectsSettings StatusEffects
		{
			get
			{
				if (this.statusEffects == null)
				{
					this.statusEffects = new StatusEffectsSettings(this.Project);
				}
				return this.statusEffects;
			}
		}

		/// <summary>
		/// Gets the AbilityTypes settings.
		/// </summary>
		public AbilityTypesSettings AbilityTypes
		{
			get
			{
				if (this.abilityTypes == null)
				{
					this.abilityTypes = new AbilityTypesSettings(this.Project);
				}
				return this.abilityTypes;
			}
		}

		/// <summary>
		/// Gets the Abilities settings.
		/// </summary>
		public AbilitiesSettings Abilities
		{
			get
			{
				if (this.abilities == null)
				{
					this.abilities = new AbilitiesSettings(this.Project);
				}
				return this.abilities;
			}
		}

		/// <summary>
		/// Gets the InventorySettings settings.
		/// </summary>
		public InventorySettings InventorySettings
		{
			get
			{
				if (this.inventorySettings == null)
				{
					this.inventorySettings = this.Load<InventorySettings>();
				}
				return this.inventorySettings;
			}
		}

		/// <summary>
		/// Gets the InventoryContainers settings.
		/// </summary>
		public InventoryContainersSettings InventoryContainers
		{
			get
			{
				if (this.inventoryContainers == null)
				{
					this.inventoryContainers = new InventoryContainersSettings(this.Project);
				}
				return this.inventoryContainers;
			}
		}

		/// <summary>
		/// Gets the ItemTypes settings.
		/// </summary>
		public ItemTypesSettings ItemTypes
		{
			get
			{
				if (this.itemTypes == null)
				{
					this.itemTypes = new ItemTypesSettings(this.Project);
				}
				return this.itemTypes;
			}
		}

		/// <summary>
		/// Gets the Currencies settings.
		/// </summary>
		public CurrenciesSettings Currencies
		{
			get
			{
				if (this.currencies == null)
				{
					this.currencies = new CurrenciesSettings(this.Project);
				}
				return this.currencies;
			}
		}

		/// <summary>
		/// Gets the Items settings.
		/// </summary>
		public ItemsSettings Items
		{
			get
			{
				if (this.items == null)
				{
					this.items = new ItemsSettings(this.Project);
				}
				return this.items;
			}
		}

		/// <summary>
		/// Gets the EquipmentSlots settings.
		/// </summary>
		public EquipmentSlotsSettings EquipmentSlots
		{
			get
			{
				if (this.equipmentSlots == null)
				{
					this.equipmentSlots = new EquipmentSlotsSettings(this.Project);
				}
				return this.equipmentSlots;
			}
		}

		/// <summary>
		/// Gets the Equipment settings.
		/// </summary>
		public EquipmentSettings Equipment
		{
			get
			{
				if (this.equipment == null)
				{
					this.equipment = new EquipmentSettings(this.Project);
				}
				return this.equipment;
			}
		}

		/// <summary>
		/// Gets the CraftingSettings settings.
		/// </summary>
		public CraftingSettings CraftingSettings
		{
			get
			{
				if (this.craftingSettings == null)
				{
					this.craftingSettings = this.Load<CraftingSettings>();
				}
				return this.craftingSettings;
			}
		}

		/// <summary>
		/// Gets the CraftingTypes settings.
		/// </summary>
		public CraftingTypesSettings CraftingTypes
		{
			get
			{
				if (this.craftingTypes == null)
				{
					this.craftingTypes = new CraftingTypesSettings(this.Project);
				}
				return this.craftingTypes;
			}
		}

		/// <summary>
		/// Gets the CraftingRecipes settings.
		/// </summary>
		public CraftingRecipesSettings CraftingRecipes
		{
			get
			{
				if (this.craftingRecipes == null)
				{
					this.craftingRecipes = new CraftingRecipesSettings(this.Project);
				}
				return this.craftingRecipes;
			}
		}

		/// <summary>
		/// Gets the Factions settings.
		/// </summary>
		public FactionsSettings Factions
		{
			get
			{
				if (this.factions == null)
				{
					this.factions = new FactionsSettings(this.Project);
				}
				return this.factions;
			}
		}

		/// <summary>
		/// Gets the ClassSlots settings.
		/// </summary>
		public ClassSlotsSettings ClassSlots
		{
			get
			{
				if (this.classSlots == null)
				{
					this.classSlots = new ClassSlotsSettings(this.Project);
				}
				return this.classSlots;
			}
		}

		/// <summary>
		/// Gets the Classes settings.
		/// </summary>
		public ClassesSettings Classes
		{
			get
			{
				if (this.classes == null)
				{
					this.classes = new ClassesSettings(this.Project);
				}
				return this.classes;
			}
		}

		/// <summary>
		/// Gets the ActionCombos settings.
		/// </summary>
		public ActionCombosSettings ActionCombos
		{
			get
			{
				if (this.actionCombos == null)
				{
					this.actionCombos = new ActionCombosSettings(this.Project);
				}
				return this.actionCombos;
			}
		}

		/// <summary>
		/// Gets the AITypes settings.
		/// </summary>
		public AITypesSettings AITypes
		{
			get
			{
				if (this.aiTypes == null)
				{
					this.aiTypes = new AITypesSettings(this.Project);
				}
				return this.aiTypes;
			}
		}

		/// <summary>
		/// Gets the AIBehaviours settings.
		/// </summary>
		public AIBehavioursSettings AIBehaviours
		{
			get
			{
				if (this.aiBehaviours == null)
				{
					this.aiBehaviours = new AIBehavioursSettings(this.Project);
				}
				return this.aiBehaviours;
			}
		}

		/// <summary>
		/// Gets the AIRulesets settings.
		/// </summary>
		public AIRulesetsSettings AIRulesets
		{
			get
			{
				if (this.aiRulesets == null)
				{
					this.aiRulesets = new AIRulesetsSettings(this.Project);
				}
				return this.aiRulesets;
			}
		}

		/// <summary>
		/// Gets the Formations settings.
		/// </summary>
		public FormationsSettings Formations
		{
			get
			{
				if (this.formations == null)
				{
					this.formations = new FormationsSettings(this.Project);
				}
				return this.formations;
			}
		}

		/// <summary>
		/// Gets the CombatantTypes settings.
		/// </summary>
		public CombatantTypesSettings CombatantTypes
		{
			get
			{
				if (this.combatantTypes == null)
				{
					this.combatantTypes = new CombatantTypesSettings(this.Project);
				}
				return this.combatantTypes;
			}
		}

		/// <summary>
		/// Gets the Combatants settings.
		/// </summary>
		public CombatantsSettings Combatants
		{
			get
			{
				if (this.combatants == null)
				{
					this.combatants = new CombatantsSettings(this.Project);
				}
				return this.combatants;
			}
		}

		/// <summary>
		/// Gets the ResearchTypes settings.
		/// </summary>
		public ResearchTypesSettings ResearchTypes
		{
			get
			{
				if (this.researchTypes == null)
				{
					this.researchTypes = new ResearchTypesSettings(this.Project);
				}
				return this.researchTypes;
			}
		}

		/// <summary>
		/// Gets the ResearchTrees settings.
		/// </summary>
		public ResearchTreesSettings ResearchTrees
		{
			get
			{
				if (this.researchTrees == null)
				{
					this.researchTrees = new ResearchTreesSettings(this.Project);
				}
				return this.researchTrees;
			}
		}

		/// <summary>
		/// Gets the TargetSettings settings.
		/// </summary>
		public BattleTargetSettings TargetSettings
		{
			get
			{
				if (this.targetSettings == null)
				{
					this.targetSettings = this.Load<BattleTargetSettings>();
				}
				return this.targetSettings;
			}
		}

		/// <summary>
		/// Gets the BattleCamera settings.
		/// </summary>
		public BattleCameraSettings BattleCamera
		{
			get
			{
				if (this.battleCamera == null)
				{
					this.battleCamera = this.Load<BattleCameraSettings>();
				}
				return this.battleCamera;
			}
		}

		/// <summary>
		/// Gets the BattleSettings settings.
		/// </summary>
		public BattleSettings BattleSettings
		{
			get
			{
				if (this.battleSettings == null)
				{
					this.battleSettings = this.Load<BattleSettings>();
				}
				return this.battleSettings;
			}
		}

		/// <summary>
		/// Gets the BattleGridSettings settings.
		/// </summary>
		public BattleGridSettings BattleGridSettings
		{
			get
			{
				if (this.battleGridSettings == null)
				{
					this.battleGridSettings = this.Load<BattleGridSettings>();
				}
				return this.battleGridSettings;
			}
		}

		/// <summary>
		/// Gets the BattleGridHighlights settings.
		/// </summary>
		public BattleGridHighlightSettings BattleGridHighlights
		{
			get
			{
				if (this.battleGridHighlights == null)
				{
					this.battleGridHighlights = this.Load<BattleGridHighlightSettings>();
				}
				return this.battleGridHighlights;
			}
		}

		/// <summary>
		/// Gets the BattleSpots settings.
		/// </summary>
		public BattleSpotsSettings BattleSpots
		{
			get
			{
				if (this.battleSpots == null)
				{
					this.battleSpots = this.Load<BattleSpotsSettings>();
				}
				return this.battleSpots;
			}
		}

		/// <summary>
		/// Gets the BattleTexts settings.
		/// </summary>
		public BattleTextsSettings BattleTexts
		{
			get
			{
				if (this.battleTexts == null)
				{
					this.battleTexts = this.Load<BattleTextsSettings>();
				}
				return this.battleTexts;
			}
		}

		/// <summary>
		/// Gets the BattleEnd settings.
		/// </summary>
		public BattleEndSettings BattleEnd
		{
			get
			{
				if (this.battleEnd == null)
				{
					this.battleEnd = this.Load<BattleEndSettings>();
				}
				return this.battleEnd;
			}
		}

		/// <summary>
		/// Gets the StartMenu settings.
		/// </summary>
		public StartMenuSettings StartMenu
		{
			get
			{
				if (this.startMenu == null)
				{
					this.startMenu = this.Load<StartMenuSettings>();
				}
				return this.startMenu;
			}
		}

		/// <summary>
		/// Gets the SaveGameSettings settings.
		/// </summary>
		public ORKSaveGameSettings SaveGameSettings
		{
			get
			{
				if (this.saveGameSettings == null)
				{
					this.saveGameSettings = this.Load<ORKSaveGameSettings>();
				}
				return this.saveGameSettings;
			}
		}

		/// <summary>
		/// Gets the LogSettings settings.
		/// </summary>
		public LogSettings LogSettings
		{
			get
			{
				if (this.logSettings == null)
				{
					this.logSettings = this.Load<LogSettings>();
				}
				return this.logSettings;
			}
		}

		/// <summary>
		/// Gets the LogTypes settings.
		/// </summary>
		public LogTypesSettings LogTypes
		{
			get
			{
				if (this.logTypes == null)
				{
					this.logTypes = new LogTypesSettings(this.Project);
				}
				return this.logTypes;
			}
		}

		/// <summary>
		/// Gets the Logs settings.
		/// </summary>
		public LogsSettings Logs
		{
			get
			{
				if (this.logs == null)
				{
					this.logs = new LogsSettings(this.Project);
				}
				return this.logs;
			}
		}

		/// <summary>
		/// Gets the LogTexts settings.
		/// </summary>
		public LogTextsSettings LogTexts
		{
			get
			{
				if (this.logTexts == null)
				{
					this.logTexts = new LogTextsSettings(this.Project);
				}
				return this.logTexts;
			}
		}

		/// <summary>
		/// Gets the QuestSettings settings.
		/// </summary>
		public QuestSettings QuestSettings
		{
			get
			{
				if (this.questSettings == null)
				{
					this.questSettings = this.Load<QuestSettings>();
				}
				return this.questSettings;
			}
		}

		/// <summary>
		/// Gets the QuestTypes settings.
		/// </summary>
		public QuestTypesSettings QuestTypes
		{
			get
			{
				if (this.questTypes == null)
				{
					this.questTypes = new QuestTypesSettings(this.Project);
				}
				return this.questTypes;
			}
		}

		/// <summary>
		/// Gets the Quests settings.
		/// </summary>
		public QuestsSettings Quests
		{
			get
			{
				if (this.quests == null)
				{
					this.quests = new QuestsSettings(this.Project);
				}
				return this.quests;
			}
		}

		/// <summary>
		/// Gets the QuestTasks settings.
		/// </summary>
		public QuestTasksSettings QuestTasks
		{
			get
			{
				if (this.questTasks == null)
				{
					this.questTasks = new QuestTasksSettings(this.Project);
				}
				return this.questTasks;
			}
		}

		/// <summary>
		/// Gets the TextDisplaySettings settings.
		/// </summary>
		public TextDisplaySettings TextDisplaySettings
		{
			get
			{
				if (this.textDisplaySettings == null)
				{
					this.textDisplaySettings = this.Load<TextDisplaySettings>();
				}
				return this.textDisplaySettings;
			}
		}

		/// <summary>
		/// Gets the CursorSettings settings.
		/// </summary>
		public CursorSettings CursorSettings
		{
			get
			{
				if (this.cursorSettings == null)
				{
					this.cursorSettings = this.Load<CursorSettings>();
				}
				return this.cursorSettings;
			}
		}

		/// <summary>
		/// Gets the UISettings settings.
		/// </summary>
		public ORKUISettings UISettings
		{
			get
			{
				if (this.uiSettings == null)
				{
					this.uiSettings = this.Load<ORKUISettings>();
				}
				return this.uiSettings;
			}
		}

		/// <summary>
		/// Gets the NotificationSettings settings.
		/// </summary>
		public NotificationSettings NotificationSettings
		{
			get
			{
				if (this.notificationSettings == null)
				{
					this.notificationSettings = this.Load<NotificationSettings>();
				}
				return this.notificationSettings;
			}
		}

		/// <summary>
		/// Gets the CombatantSelections settings.
		/// </summary>
		public CombatantSelectionsSettings CombatantSelections
		{
			get
			{
				if (this.combatantSelections == null)
				{
					this.combatantSelections = new CombatantSelectionsSettings(this.Project);
				}
				return this.combatantSelections;
			}
		}

		/// <summary>
		/// Gets the QuantitySelections settings.
		/// </summary>
		public QuantitySelectionsSettings QuantitySelections
		{
			get
			{
				if (this.quantitySelections == null)
				{
					this.quantitySelections = new QuantitySelectionsSettings(this.Project);
				}
				return this.quantitySelections;
			}
		}

		/// <summary>
		/// Gets the ShortcutSettings settings.
		/// </summary>
		public ShortcutSettings ShortcutSettings
		{
			get
			{
				if (this.shortcutSettings == null)
				{
					this.shortcutSettings = this.Load<ShortcutSettings>();
				}
				return this.shortcutSettings;
			}
		}

		/// <summary>
		/// Gets the MenuScreens settings.
		/// </summary>
		public MenuScreensSettings MenuScreens
		{
			get
			{
				if (this.menuScreens == null)
				{
					this.menuScreens = new MenuScreensSettings(this.Project);
				}
				return this.menuScreens;
			}
		}

		/// <summary>
		/// Gets the ShopLayouts settings.
		/// </summary>
		public ShopLayoutsSettings ShopLayouts
		{
			get
			{
				if (this.shopLayouts == null)
				{
					this.shopLayouts = new ShopLayoutsSettings(this.Project);
				}
				return this.shopLayouts;
			}
		}

		/// <summary>
		/// Gets the Options settings.
		/// </summary>
		public OptionsSettings Options
		{
			get
			{
				if (this.options == null)
				{
					this.options = new OptionsSettings(this.Project);
				}
				return this.options;
			}
		}
	}
}
