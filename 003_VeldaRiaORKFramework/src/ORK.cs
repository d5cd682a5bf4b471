using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK handler and interface.
	/// </summary>
	public sealed class ORK
	{
		private static ORK instance = null;
		private static object instanceLock = new object();

		/// <summary>
		/// Gets the instance of ORK.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static ORK Instance
		{
			// Double-checked locking: the lock is taken only while no instance exists, so later
			// reads avoid it.
			get
			{
				if (instance == null) {
					lock (instanceLock) {
						if (instance == null) {
							// The result is not kept here because the constructor stores itself in
							// the static field.
							new ORK();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// The current version.
		/// </summary>
		public static string VERSION = "3.20.1";
	
		private AccessHandler accessHandler;
		private ORKGameHandler gameHandler;
		private Battle battle;
		private ORKControlHandler controlHandler;
		private MenuHandler menuHandler;
		private ISaveGameHandler saveGameHandler;

		private ORKHandler orkHandler;
		private ORKDataHandlerCache dataCache = new ORKDataHandlerCache();
		private bool isInitialized = false;

		private bool isRegistered = false;

		/// <summary>
		/// Private, so the only way in is the Instance property. A second construction only logs an
		/// error and leaves the first instance in place.
		/// </summary>
		private ORK()
		{
			if (instance != null) {
				Debug.LogError("You can't create two instances of ORK!");
			} else {
				instance = this;
			}
		}
	
		/// <summary>
		/// Initializes ORK.
		/// </summary>
		public static void Initialize()
		{
			// Creates the instance on first use, then runs the full setup. Calling it again
			// re-runs the setup on the same instance.
			Instance.Init();
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.ORK"/> is instantiated.
		/// </summary>
		/// <value>
		/// <c>true</c> if instantiated; otherwise, <c>false</c>.
		/// </value>
		public static bool Instantiated
		{
			// True as soon as the instance exists, even before Initialize has run.
			get { return instance != null; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.ORK"/> is initialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if initialized; otherwise, <c>false</c>.
		/// </value>
		public static bool Initialized
		{
			// Also needs Maki's project asset to be loaded, so this can be false after Initialize
			// if Maki data is not ready.
			get { return instance != null && instance.isInitialized && Maki.Data != null && Maki.Data.ProjectAsset != null; }
		}
		
		private void ClearRegisters()
		{
			// Guarded by isRegistered, which is only set in play mode after the events were
			// attached, so an edit-mode Init never removes anything.
			if (isRegistered) {
				if (menuHandler != null) {
					Maki.Instance.Tick -= menuHandler.Tick;
				}
				if (battle != null) {
					Maki.Instance.Tick -= battle.Tick;
				}
				if (gameHandler != null) {
					Maki.Instance.Tick -= gameHandler.Tick;
					// The combatants tick is removed here, but the input rebinding tick added
					// during Init is not, so a second play-mode Init attaches that one again.
					Maki.Instance.Tick -= gameHandler.Combatants.Tick;
					Maki.Instance.SceneLoaded -= gameHandler.SceneLoaded;
					Maki.Instance.SceneNameLoaded -= gameHandler.SceneLoaded;
				}
				isRegistered = false;
			}
		}

		/// <summary>
		/// Re-running Init is allowed: handlers registered by an earlier run are detached first, so
		/// the tick and scene events never hold two copies of the same delegate.
		/// </summary>
		private void Init()
		{
			this.ClearRegisters();
			
			// A fresh cache on every Init, so every settings property below reads from new cached
			// data instead of what an earlier run loaded; its asset lists are loaded at once, so
			// every data entry has its ID from the start.
			this.dataCache = new ORKDataHandlerCache();
			this.dataCache.LoadAssetLists();

			// The ORKHandler component is added only once and only while playing; later Init calls
			// reuse the stored reference.
			if (Application.isPlaying && this.orkHandler == null && Maki.Handler != null) {
				this.orkHandler = Maki.Handler.gameObject.AddComponent<ORKHandler>();
			}
			
			// Reset so the Access property fetches the access handler from the current game
			// settings again on first use.
			this.accessHandler = null;
			
			this.battle = new Battle();

			// Play mode builds everything fresh and hooks it into the engine loop; edit mode below
			// only creates what is missing and never registers tick or scene events.
			if (Application.isPlaying) {

				// The control handler is created through Access, so it always comes from the
				// access handler in the current game settings.
				this.controlHandler = Access.CreateControlHandler();
				if (this.menuHandler == null) {
					this.menuHandler = MenuHandler.Instance();
				} else {
					this.menuHandler.ClearInit();
				}
				this.saveGameHandler = Access.CreateSaveGameHandler();

				// The game handler is initialized and its previews registered before
				// Access.InitBeforeRegister, so that hook already sees a ready game handler.
				this.gameHandler = ORKGameHandler.Instance();
				this.gameHandler.Init();
				this.gameHandler.Previews.Register();

				Access.InitBeforeRegister();
				
				// Tick subscribers run in the order added: game handler, menu, battle, combatants,
				// then input rebinding.
				Maki.Instance.Tick += this.gameHandler.Tick;
				Maki.Instance.Tick += this.menuHandler.Tick;
				Maki.Instance.Tick += this.battle.Tick;
				Maki.Instance.Tick += this.gameHandler.Combatants.Tick;
				// Options reads from the data cache replaced above, so this rebinding tick belongs
				// to the current settings.
				Maki.Instance.Tick += Options.inputRebinding.Tick;
				// Called once by hand so the scene that is already open is handled before the
				// scene loaded events are subscribed below.
				this.gameHandler.SceneLoaded();
				this.gameHandler.LoadAllActiveScenes();
				// The same handler listens to both scene events, so a scene reported by both fires
				// it twice.
				Maki.Instance.SceneLoaded += this.gameHandler.SceneLoaded;
				Maki.Instance.SceneNameLoaded += this.gameHandler.SceneLoaded;

				// Loaded after the tick and scene hooks are in place and before InitAfterRegister
				// runs.
				Options.LoadFile();

				// Set before InitAfterRegister so a later ClearRegisters detaches these events
				// even if that hook throws.
				this.isRegistered = true;

				Access.InitAfterRegister();

			} else {
			
				if (this.controlHandler == null) {
					this.controlHandler = Access.CreateControlHandler();
				}
				if (this.gameHandler == null) {
					this.gameHandler = ORKGameHandler.Instance();
					this.gameHandler.Init();
				} else {
					// An existing game handler is cleared and kept, not replaced.
					this.gameHandler.Clear();
				}
				this.gameHandler.Previews.Register();
				if (this.menuHandler == null) {
					this.menuHandler = MenuHandler.Instance();
				} else {
					this.menuHandler.ClearInit();
				}
				// No save game handler exists outside play mode; code reading SaveGame must handle
				// null there.
				this.saveGameHandler = null;

			}

			// Extension calls are added only on the first Init. Later Init calls replace the
			// control handler, but these entries keep pointing at the control handler and game
			// handler objects that existed then.
			if (!this.isInitialized) {
				this.isInitialized = true;
				// Lets Maki's game clear call back into Clear below.
				MakiExtensionCalls.Game_Clear.Add(this.Clear);
				MakiExtensionCalls.ComponentHelper_ToGameObject.Add(ORKComponentHelper.ToGameObject);
				MakiExtensionCalls.ComponentHelper_ToVariableHandler.Add(ORKComponentHelper.ToVariableHandler);
				MakiExtensionCalls.ComponentHelper_GetMovementComponent.Add(ORKComponentHelper.GetMovementComponent);
				MakiExtensionCalls.ComponentHelper_GetTextCodes.Add(ORKComponentHelper.GetTextCodes);
				MakiExtensionCalls.ComponentHelper_GetSceneObjectComponent.Add(ORKComponentHelper.GetSceneObjectComponent);
				MakiExtensionCalls.ComponentHelper_GetContent.Add(ORKComponentHelper.GetContent);
				MakiExtensionCalls.ComponentHelper_GetPortrait.Add(ORKComponentHelper.GetPortrait);
				MakiExtensionCalls.ControlHandler_Tick.Add(this.controlHandler.Tick);
				MakiExtensionCalls.ControlHandler_Clear.Add(this.controlHandler.Clear);
				MakiExtensionCalls.ControlHandler_RestoreControl.Add(this.controlHandler.RestoreControl);
				MakiExtensionCalls.ControlHandler_IsPlayerControlBlocked.Add(this.controlHandler.IsPlayerControlBlocked);
				MakiExtensionCalls.ControlHandler_IsCameraControlBlocked.Add(this.controlHandler.IsCameraControlBlocked);
				MakiExtensionCalls.GameHandler_GetNavigationMarkers.Add(this.gameHandler.Scene.GetNavigationMarkers);
				MakiExtensionCalls.GameHandler_NewGame.Add(this.gameHandler.NewGame);
				MakiExtensionCalls.SelectedDataHelper_GetVariableHandler.Add(ORKSelectedDataHelper.GetVariableHandler);
				MakiExtensionCalls.SelectedDataHelper_GetVariableHandlers.Add(ORKSelectedDataHelper.GetVariableHandlers);
				MakiExtensionCalls.SelectedDataHelper_GetGameObject.Add(ORKSelectedDataHelper.GetGameObject);
				MakiExtensionCalls.SelectedDataHelper_GetGameObjects.Add(ORKSelectedDataHelper.GetGameObjects);
				MakiExtensionCalls.TextHelper_ReplaceTextSpecials.Add(ORKTextHelper.ReplaceSpecials);
				MakiExtensionCalls.UI_GetTooltip.Add(this.gameHandler.Previews.GetTooltip);
				MakiExtensionCalls.Player_SpawnAtSpawnPoint.Add(this.gameHandler.PlayerHandler.SpawnPlayer);
				MakiExtensionCalls.Player_SpawnAtPosition.Add(this.gameHandler.PlayerHandler.SpawnPlayer);
				MakiExtensionCalls.Player_FormulaObject.Add(this.gameHandler.PlayerHandler.GetFormulaObject);
				MakiExtensionCalls.Player_FindInteractionControllers.Add(this.gameHandler.PlayerHandler.FindInteractionControllers);
			}
		}
		
		/// <summary>
		/// Clears loaded data and battle loot containers.
		/// </summary>
		public void Clear()
		{
			// Menu and Game may be null in edit mode, so calling this before the first Init fails.
			Menu.Clear();
			Battle.Clear();
			Battle.Loot.Clear();
			// Statistic is read from GameSettings, so this clears the statistic of the currently
			// cached settings.
			Statistic.Clear();
			Game.Clear();
		}

		/// <summary>
		/// Gets the access handler, using the settings from the ORK-File.
		/// </summary>
		/// <value>
		/// The access.
		/// </value>
		public static AccessHandler Access
		{
			// Cached on first read; Init sets it back to null so the next read picks up the access
			// handler from new settings.
			get {
				if (Instance.accessHandler == null) {
					// Reads GameSettings through the data cache, so the cache has to be able to
					// load settings before Access is used.
					Instance.accessHandler = ORK.GameSettings.accessHandler;
				}
				return Instance.accessHandler;
			}
		}

		/// <summary>
		/// Gets the game handler.
		/// </summary>
		/// <value>
		/// The game.
		/// </value>
		public static ORKGameHandler Game
		{
			// Null until Init has run.
			get { return Instance.gameHandler; }
		}

		/// <summary>
		/// Gets the battle handler.
		/// </summary>
		/// <value>
		/// The battle.
		/// </value>
		public static Battle Battle
		{
			// Replaced on every Init, so keep reading through this property instead of storing the
			// returned battle.
			get { return Instance.battle; }
		}

		/// <summary>
		/// Gets or sets the control handler.
		/// </summary>
		/// <value>
		/// The control.
		/// </value>
		public static ORKControlHandler Control
		{
			// Created on demand if missing, so a read always gets a value as long as Access is
			// available.
			get {
				if (Instance.controlHandler == null) {
					Instance.controlHandler = ORK.Access.CreateControlHandler();
				}
				return Instance.controlHandler;
			}
			// A handler set here is replaced by the next play-mode Init, which always creates a
			// new one.
			set { Instance.controlHandler = value; }
		}

		/// <summary>
		/// Gets the menu handler.
		/// </summary>
		/// <value>
		/// The menu.
		/// </value>
		public static MenuHandler Menu
		{
			get { return Instance.menuHandler; }
		}

		/// <summary>
		/// Gets or sets the save game handler.
		/// </summary>
		/// <value>
		/// The save game.
		/// </value>
		public static ISaveGameHandler SaveGame
		{
			// Null in edit mode and before the first play-mode Init.
			get { return Instance.saveGameHandler; }
			// A handler set here lasts until the next Init, which replaces it or sets it to null.
			set { Instance.saveGameHandler = value; }
		}

		/// <summary>
		/// Gets the global custom setting.
		/// </summary>
		/// <value>
		/// The global custom settings.
		/// </value>
		public static GlobalCustomSettingsSettings GlobalCustomSettings
		{
			// This and the settings properties below all read from the data cache that is replaced
			// on every Init.
			get { return Instance.dataCache.GlobalCustomSettings; }
		}
		
		/// <summary>
		/// Gets the control maps setting.
		/// </summary>
		/// <value>
		/// The control maps.
		/// </value>
		public static ControlMapsSettings ControlMaps
		{
			get { return Instance.dataCache.ControlMaps; }
		}
		
		/// <summary>
		/// Gets the animation types setting.
		/// </summary>
		/// <value>
		/// The animation settings.
		/// </value>
		public static AnimationTypesSettings AnimationTypes
		{
			get { return Instance.dataCache.AnimationTypes; }
		}

		/// <summary>
		/// Gets the console types setting.
		/// </summary>
		/// <value>
		/// The console types.
		/// </value>
		public static ConsoleTypesSettings ConsoleTypes
		{
			get { return Instance.dataCache.ConsoleTypes; }
		}

		/// <summary>
		/// Gets the difficulty level setting.
		/// </summary>
		/// <value>
		/// The difficulties.
		/// </value>
		public static DifficultiesSettings Difficulties
		{
			get { return Instance.dataCache.Difficulties; }
		}

		/// <summary>
		/// Gets the game statistic.
		/// </summary>
		/// <value>
		/// The statistic.
		/// </value>
		public static GameStatistic Statistic
		{
			// Comes from the game settings, so it changes when Init replaces the data cache.
			get { return ORK.GameSettings.statistic; }
		}

		/// <summary>
		/// Gets the game setting.
		/// </summary>
		/// <value>
		/// The game settings.
		/// </value>
		public static ORKGameSettings GameSettings
		{
			get { return Instance.dataCache.GameSettings; }
		}

		/// <summary>
		/// Gets the console setting.
		/// </summary>
		/// <value>
		/// The console settings.
		/// </value>
		public static ConsoleSettings ConsoleSettings
		{
			get { return Instance.dataCache.ConsoleSettings; }
		}

		/// <summary>
		/// Gets the additional game control setting.
		/// </summary>
		/// <value>
		/// The game controls.
		/// </value>
		public static ORKGameControlsSettings GameControls
		{
			get { return Instance.dataCache.GameControls; }
		}

		/// <summary>
		/// Gets the area setting.
		/// </summary>
		/// <value>
		/// The area settings.
		/// </value>
		public static AreaSettings AreaSettings
		{
			get { return Instance.dataCache.AreaSettings; }
		}

		/// <summary>
		/// Gets the area type setting.
		/// </summary>
		/// <value>
		/// The area types.
		/// </value>
		public static AreaTypesSettings AreaTypes
		{
			get { return Instance.dataCache.AreaTypes; }
		}

		/// <summary>
		/// Gets the area setting.
		/// </summary>
		/// <value>
		/// The areas.
		/// </value>
		public static AreasSettings Areas
		{
			get { return Instance.dataCache.Areas; }
		}

		/// <summary>
		/// Gets the teleports setting.
		/// </summary>
		/// <value>
		/// The teleports.
		/// </value>
		public static TeleportsSettings Teleports
		{
			get { return Instance.dataCache.Teleports; }
		}
		
		/// <summary>
		/// Gets the attack modifiers settings.
		/// </summary>
		/// <value>
		/// The attack modifiers.
		/// </value>
		public static AttackModifiersSettings AttackModifiers
		{
			get { return Instance.dataCache.AttackModifiers; }
		}
		
		/// <summary>
		/// Gets the defence modifiers settings.
		/// </summary>
		/// <value>
		/// The defence modifiers.
		/// </value>
		public static DefenceModifiersSettings DefenceModifiers
		{
			get { return Instance.dataCache.DefenceModifiers; }
		}

		/// <summary>
		/// Gets the status types setting.
		/// </summary>
		/// <value>
		/// The status types.
		/// </value>
		public static StatusTypesSettings StatusTypes
		{
			get { return Instance.dataCache.StatusTypes; }
		}
		
		/// <summary>
		/// Gets the status values setting.
		/// </summary>
		/// <value>
		/// The status values.
		/// </value>
		public static StatusValuesSettings StatusValues
		{
			get { return Instance.dataCache.StatusValues; }
		}
		
		/// <summary>
		/// Gets the status effects setting.
		/// </summary>
		/// <value>
		/// The status effects.
		/// </value>
		public static StatusEffectsSettings StatusEffects
		{
			get { return Instance.dataCache.StatusEffects; }
		}
		
		/// <summary>
		/// Gets the ability types setting.
		/// </summary>
		/// <value>
		/// The ability types.
		/// </value>
		public static AbilityTypesSettings AbilityTypes
		{
			get { return Instance.dataCache.AbilityTypes; }
		}
		
		/// <summary>
		/// Gets the ability settings.
		/// </summary>
		/// <value>
		/// The abilities.
		/// </value>
		public static AbilitiesSettings Abilities
		{
			get { return Instance.dataCache.Abilities; }
		}

		/// <summary>
		/// Gets the inventory setting.
		/// </summary>
		/// <value>
		/// The inventory settings.
		/// </value>
		public static InventorySettings InventorySettings
		{
			get { return Instance.dataCache.InventorySettings; }
		}

		/// <summary>
		/// Gets the inventory container setting.
		/// </summary>
		/// <value>
		/// The inventory containers.
		/// </value>
		public static InventoryContainersSettings InventoryContainers
		{
			get { return Instance.dataCache.InventoryContainers; }
		}

		/// <summary>
		/// Gets the item type setting.
		/// </summary>
		/// <value>
		/// The item types.
		/// </value>
		public static ItemTypesSettings ItemTypes
		{
			get { return Instance.dataCache.ItemTypes; }
		}

		/// <summary>
		/// Gets the currency setting.
		/// </summary>
		/// <value>
		/// The currencies.
		/// </value>
		public static CurrenciesSettings Currencies
		{
			get { return Instance.dataCache.Currencies; }
		}

		/// <summary>
		/// Gets the item setting.
		/// </summary>
		/// <value>
		/// The items.
		/// </value>
		public static ItemsSettings Items
		{
			get { return Instance.dataCache.Items; }
		}

		/// <summary>
		/// Gets the equipment slot setting.
		/// </summary>
		/// <value>
		/// The equipment slots.
		/// </value>
		public static EquipmentSlotsSettings EquipmentSlots
		{
			get { return Instance.dataCache.EquipmentSlots; }
		}

		/// <summary>
		/// Gets the equipment setting.
		/// </summary>
		/// <value>
		/// The equipment.
		/// </value>
		public static EquipmentSettings Equipment
		{
			get { return Instance.dataCache.Equipment; }
		}

		/// <summary>
		/// Gets the crafting setting.
		/// </summary>
		/// <value>
		/// The crafting settings.
		/// </value>
		public static CraftingSettings CraftingSettings
		{
			get { return Instance.dataCache.CraftingSettings; }
		}

		/// <summary>
		/// Gets the crafting type setting.
		/// </summary>
		/// <value>
		/// The crafting types.
		/// </value>
		public static CraftingTypesSettings CraftingTypes
		{
			get { return Instance.dataCache.CraftingTypes; }
		}

		/// <summary>
		/// Gets the crafting recipe setting.
		/// </summary>
		/// <value>
		/// The crafting recipes.
		/// </value>
		public static CraftingRecipesSettings CraftingRecipes
		{
			get { return Instance.dataCache.CraftingRecipes; }
		}

		/// <summary>
		/// Gets the faction setting.
		/// </summary>
		/// <value>
		/// The factions.
		/// </value>
		public static FactionsSettings Factions
		{
			get { return Instance.dataCache.Factions; }
		}

		/// <summary>
		/// Gets the class slot setting.
		/// </summary>
		/// <value>
		/// The class slots.
		/// </value>
		public static ClassSlotsSettings ClassSlots
		{
			get { return Instance.dataCache.ClassSlots; }
		}

		/// <summary>
		/// Gets the class setting.
		/// </summary>
		/// <value>
		/// The classes.
		/// </value>
		public static ClassesSettings Classes
		{
			get { return Instance.dataCache.Classes; }
		}

		/// <summary>
		/// Gets the action combo setting.
		/// </summary>
		/// <value>
		/// The action combos.
		/// </value>
		public static ActionCombosSettings ActionCombos
		{
			get { return Instance.dataCache.ActionCombos; }
		}

		/// <summary>
		/// Gets the AI type setting.
		/// </summary>
		/// <value>
		/// The AI types.
		/// </value>
		public static AITypesSettings AITypes
		{
			get { return Instance.dataCache.AITypes; }
		}
		
		/// <summary>
		/// Gets the AI behaviour settings.
		/// </summary>
		/// <value>
		/// The AI behaviours.
		/// </value>
		public static AIBehavioursSettings AIBehaviours
		{
			get { return Instance.dataCache.AIBehaviours; }
		}
		
		/// <summary>
		/// Gets the AI ruleset settings.
		/// </summary>
		/// <value>
		/// The AI rulesets.
		/// </value>
		public static AIRulesetsSettings AIRulesets
		{
			get { return Instance.dataCache.AIRulesets; }
		}

		/// <summary>
		/// Gets the formation settings.
		/// </summary>
		/// <value>
		/// The formations.
		/// </value>
		public static FormationsSettings Formations
		{
			get { return Instance.dataCache.Formations; }
		}
		
		/// <summary>
		/// Gets the combatant type setting.
		/// </summary>
		/// <value>
		/// The combatant types.
		/// </value>
		public static CombatantTypesSettings CombatantTypes
		{
			get { return Instance.dataCache.CombatantTypes; }
		}
		
		/// <summary>
		/// Gets the combatant settings.
		/// </summary>
		/// <value>
		/// The combatants.
		/// </value>
		public static CombatantsSettings Combatants
		{
			get { return Instance.dataCache.Combatants; }
		}

		/// <summary>
		/// Gets the research type setting.
		/// </summary>
		/// <value>
		/// The research types.
		/// </value>
		public static ResearchTypesSettings ResearchTypes
		{
		get { return Instance.dataCache.ResearchTypes; }
		}

		/// <summary>
		/// Gets the research tree setting.
		/// </summary>
		/// <value>
		/// The research trees.
		/// </value>
		public static ResearchTreesSettings ResearchTrees
		{
		get { return Instance.dataCache.ResearchTrees; }
		}

		/// <summary>
		/// Gets the global battle target setting.
		/// </summary>
		/// <value>
		/// The battle target settings.
		/// </value>
		public static BattleTargetSettings TargetSettings
		{
			get { return Instance.dataCache.TargetSettings; }
		}
		
		/// <summary>
		/// Gets the battle camera settings.
		/// </summary>
		/// <value>
		/// The battle camera.
		/// </value>
		public static BattleCameraSettings BattleCamera
		{
			get { return Instance.dataCache.BattleCamera; }
		}

		/// <summary>
		/// Gets the battle settings.
		/// </summary>
		/// <value>
		/// The battle settings.
		/// </value>
		public static BattleSettings BattleSettings
		{
			get { return Instance.dataCache.BattleSettings; }
		}
		
		/// <summary>
		/// Gets the battle grid settings.
		/// </summary>
		/// <value>
		/// The battle grid settings.
		/// </value>
		public static BattleGridSettings BattleGridSettings
		{
			get { return Instance.dataCache.BattleGridSettings; }
		}
		
		/// <summary>
		/// Gets the battle grid highlight settings.
		/// </summary>
		/// <value>
		/// The battle grid highlights.
		/// </value>
		public static BattleGridHighlightSettings BattleGridHighlights
		{
			get { return Instance.dataCache.BattleGridHighlights; }
		}
		
		/// <summary>
		/// Gets the battle spot settings.
		/// </summary>
		/// <value>
		/// The battle spots.
		/// </value>
		public static BattleSpotsSettings BattleSpots
		{
			get { return Instance.dataCache.BattleSpots; }
		}
		
		/// <summary>
		/// Gets the battle text settings.
		/// </summary>
		/// <value>
		/// The battle texts.
		/// </value>
		public static BattleTextsSettings BattleTexts
		{
			get { return Instance.dataCache.BattleTexts; }
		}
		
		/// <summary>
		/// Gets the battle end settings.
		/// </summary>
		/// <value>
		/// The battle end.
		/// </value>
		public static BattleEndSettings BattleEnd
		{
			get { return Instance.dataCache.BattleEnd; }
		}

		/// <summary>
		/// Gets the start menu settings.
		/// </summary>
		/// <value>
		/// The start menu.
		/// </value>
		public static StartMenuSettings StartMenu
		{
			get { return Instance.dataCache.StartMenu; }
		}

		/// <summary>
		/// Gets the save game settings.
		/// </summary>
		/// <value>
		/// The save game settings.
		/// </value>
		public static ORKSaveGameSettings SaveGameSettings
		{
			get { return Instance.dataCache.SaveGameSettings; }
		}

		/// <summary>
		/// Gets the log setting.
		/// </summary>
		/// <value>
		/// The log settings.
		/// </value>
		public static LogSettings LogSettings
		{
			get { return Instance.dataCache.LogSettings; }
		}

		/// <summary>
		/// Gets the log type setting.
		/// </summary>
		/// <value>
		/// The log types.
		/// </value>
		public static LogTypesSettings LogTypes
		{
			get { return Instance.dataCache.LogTypes; }
		}

		/// <summary>
		/// Gets the log setting.
		/// </summary>
		/// <value>
		/// The logs.
		/// </value>
		public static LogsSettings Logs
		{
			get { return Instance.dataCache.Logs; }
		}

		/// <summary>
		/// Gets the log texts setting.
		/// </summary>
		/// <value>
		/// The log texts.
		/// </value>
		public static LogTextsSettings LogTexts
		{
			get { return Instance.dataCache.LogTexts; }
		}

		/// <summary>
		/// Gets the quest settings.
		/// </summary>
		/// <value>
		/// The quest settings.
		/// </value>
		public static QuestSettings QuestSettings
		{
			get { return Instance.dataCache.QuestSettings; }
		}
		
		/// <summary>
		/// Gets the quest type settings.
		/// </summary>
		/// <value>
		/// The quest types.
		/// </value>
		public static QuestTypesSettings QuestTypes
		{
			get { return Instance.dataCache.QuestTypes; }
		}

		/// <summary>
		/// Gets the quest settings.
		/// </summary>
		/// <value>
		/// The quests.
		/// </value>
		public static QuestsSettings Quests
		{
			get { return Instance.dataCache.Quests; }
		}

		/// <summary>
		/// Gets the quest task settings.
		/// </summary>
		/// <value>
		/// The quest tasks.
		/// </value>
		public static QuestTasksSettings QuestTasks
		{
			get { return Instance.dataCache.QuestTasks; }
		}

		/// <summary>
		/// Gets the text display settings.
		/// </summary>
		/// <value>
		/// The text display.
		/// </value>
		public static TextDisplaySettings TextDisplaySettings
		{
			get { return Instance.dataCache.TextDisplaySettings; }
		}
		
		/// <summary>
		/// Gets the cursor settings.
		/// </summary>
		/// <value>
		/// The cursor settings.
		/// </value>
		public static CursorSettings CursorSettings
		{
			get { return Instance.dataCache.CursorSettings; }
		}

		/// <summary>
		/// Gets the user interface settings.
		/// </summary>
		/// <value>
		/// The user interface.
		/// </value>
		public static ORKUISettings UISettings
		{
			get { return Instance.dataCache.UISettings; }
		}

		/// <summary>
		/// Gets the notification settings.
		/// </summary>
		/// <value>
		/// The notification.
		/// </value>
		public static NotificationSettings NotificationSettings
		{
			get { return Instance.dataCache.NotificationSettings; }
		}

		/// <summary>
		/// Gets the combatant selection settings.
		/// </summary>
		/// <value>
		/// The combatant selections.
		/// </value>
		public static CombatantSelectionsSettings CombatantSelections
		{
			get { return Instance.dataCache.CombatantSelections; }
		}
		
		/// <summary>
		/// Gets the quantity selection settings.
		/// </summary>
		/// <value>
		/// The quantity selections.
		/// </value>
		public static QuantitySelectionsSettings QuantitySelections
		{
			get { return Instance.dataCache.QuantitySelections; }
		}
		
		/// <summary>
		/// Gets the shortcut settings.
		/// </summary>
		/// <value>
		/// The shortcut settings.
		/// </value>
		public static ShortcutSettings ShortcutSettings
		{
			get { return Instance.dataCache.ShortcutSettings; }
		}
		
		/// <summary>
		/// Gets the menu screen settings.
		/// </summary>
		/// <value>
		/// The menu screens.
		/// </value>
		public static MenuScreensSettings MenuScreens
		{
			get { return Instance.dataCache.MenuScreens; }
		}
		
		/// <summary>
		/// Gets the shop layout settings.
		/// </summary>
		/// <value>
		/// The shop layouts.
		/// </value>
		public static ShopLayoutsSettings ShopLayouts
		{
			get { return Instance.dataCache.ShopLayouts; }
		}

		/// <summary>
		/// Gets the options settings.
		/// </summary>
		/// <value>
		/// The settings.
		/// </value>
		public static OptionsSettings Options
		{
			// Init reads Options from the fresh cache for both the rebinding tick and LoadFile.
			get { return Instance.dataCache.Options; }
		}
	}
}
