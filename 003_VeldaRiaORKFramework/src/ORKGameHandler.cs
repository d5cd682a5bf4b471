/*
 * A single shared game-state object holds the per-game handlers (player, console, logs, quests,
 * factions, bestiary, scenes, combatants, previews), the current and visited areas, currency
 * exchange rates, difficulty and random-battle settings. Init builds the handlers and then calls
 * Clear to reset everything to a fresh-game state. NewGame wipes save data, resets, joins the
 * start group, sets Running and the start area, then either loads the new-game scene or checks the
 * current scenes directly, running the start schematic afterwards. SceneLoaded and the SceneCheck
 * coroutine recognise the start menu scene and stop the game there. SaveGame and LoadGame move
 * this state in and out of a DataObject under fixed keys, several of them gated by save settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework{
/// <summary>
/// Implements ISaveData, so its state is written and restored through SaveGame and LoadGame below.
/// </summary>
public class ORKGameHandler : ISaveData
{
    /// <summary>
    /// Assigned only by the constructor. The first instance created stays the shared one.
    /// </summary>
    static ORKGameHandler instance;
    ORKPlayerHandler playerHandler;
    ConsoleHandler consoleHandler;
    ORKSceneHandler sceneHandler;
    CombatantHandler combatantHandler;
    PreviewHandler previewHandler;
    LogHandler logHandler;
    QuestHandler questHandler;
    FactionHandler faction;
    BestiaryHandler bestiary;

    Area currentArea;
    /// <summary>
    /// Drives the first-visit check in SetArea and is persisted as an array of area GUIDs.
    /// </summary>
    List<Area> visitedAreas = new List<Area>();
    /// <summary>
    /// Maps each currency to its rate relative to a common default value. It is rebuilt from the
    /// currency list in Clear and LoadGame, and rates are read only through the methods below.
    /// </summary>
    Dictionary<Currency, float> exchangeRate = new Dictionary<Currency, float>();

    /// <summary>
    /// Null means the Difficulty getter falls back to the first configured difficulty.
    /// </summary>
    Difficulty currentDifficulty;
    /// <summary>
    /// Backed by a private delegate field so the handler can be invoked directly. It fires only
    /// from the Difficulty setter when the value differs.
    /// </summary>
    public event Notify DifficultyChanged
    {
        add{this.difficultyChangedHandler += value;}
        remove{this.difficultyChangedHandler -= value;}
    }
    Notify difficultyChangedHandler;

    /// <summary>
    /// Raised by SetArea whenever the current area actually changes, including a change to null.
    /// </summary>
    public event Notify AreaChanged
    {
        add{this.areaChangedHandler += value;}
        remove{this.areaChangedHandler -= value;}
    }
    Notify areaChangedHandler;

    //checking scene
    bool checkingScene = false;
    /// <summary>
    /// Set by LoadStartMenuScene so that SceneCheck treats the next loaded scene as the start menu
    /// even if its name does not match.
    /// </summary>
    bool loadingStartMenuScene = false;

    //Random Battle
    bool rememberSelections = true;
    /// <summary>
    /// A percentage that defaults to 100. The setter clamps it at 0 with no upper bound, and it may
    /// be restored from PlayerPrefs in Init.
    /// </summary>
    float randomBattleChance = 100;
    /// <summary>
    /// An override percentage that counts only while randomBattleFactorTimestamp is later than the
    /// current game time.
    /// </summary>
    float randomBattleFactor = 1;
    float randomBattleFactorTimestamp = 0;
    
    /// <summary>
    /// Private, so only Instance() creates it. A second construction logs an error and leaves the
    /// existing instance in place.
    /// </summary>
    ORKGameHandler()
    {
        if(instance != null)
        {
            Debug.LogError("You can't create two instances of GameHandler!");
        }
        else
        {
            instance = this;
        }
    }

    /// <summary>
    /// Creates the instance lazily. The constructor assigns it, so the discarded new expression is
    /// enough, but Init is not called here.
    /// </summary>
    public static ORKGameHandler Instance(){
        if (instance == null) {
            new ORKGameHandler ();
        }
        return instance;
    }
    
    /// <summary>
    /// Resets to a fresh-game state. consoleHandler, logHandler, bestiary and faction are used
    /// without null checks, so Init must have run first, which Init ensures by calling this last.
    /// </summary>
    public void Clear(){
        ORK.BattleEnd.levelUpDialogue.Close();

        //Start Game
        //currency
        exchangeRate.Clear();
        // Every currency gets an entry with its configured exchange rate.
        for(int i = 0; i < ORK.Currencies.Count; ++i){
            Currency currency = ORK.Currencies.Get(i);
            exchangeRate.Add(currency, currency.exchangeRate);
        }

        //playerhandler
        if(playerHandler != null)
        {
            playerHandler.Init();
        }
        else
        {
            playerHandler = ORKPlayerHandler.Instance;
        }

        //console
        consoleHandler.Clear();

        //log
        logHandler.Clear();

        //bestiary
        bestiary.Clear();
        
        //scenes
        if(sceneHandler != null){
            sceneHandler.Clear();
        }

        //combatant
        if(combatantHandler != null){
            // Passes true here, whereas SceneLoaded passes false when clearing combatants.
            combatantHandler.Clear(true);
        }

        //quest
        if(questHandler != null)
        {
            questHandler.Clear();
        }

        //faction
        if(faction != null)
        {
            faction = FactionHandler.Instance;
        }

        // Runs unconditionally, so faction must already be assigned; Init sets it before calling
        // Clear.
        faction.Init();

        //area
        currentArea = null;
        visitedAreas.Clear();
        
        //block states
        for(int i = 0; i < ORK.ControlMaps.Count; ++i){
            ORK.ControlMaps.Get(i).Blocked = false;
        }
    }

    /// <summary>
    /// Console, log, bestiary, faction and combatant handlers are recreated on every call, while
    /// the scene, quest and preview handlers are kept if they already exist. The closing Clear
    /// makes a repeated Init behave like a restart.
    /// </summary>
    public void Init(){
        consoleHandler = new ConsoleHandler(false);
        logHandler = new LogHandler();
        bestiary = new BestiaryHandler();
        faction = FactionHandler.Instance;
        faction.Init();
        combatantHandler = ORK.Access.CreateCombatantHandler();
        playerHandler = ORKPlayerHandler.Instance;

        if(sceneHandler == null){
            sceneHandler = new ORKSceneHandler();
        }

        // The PlayerPrefs-backed options and battle group sizes are set up only in play mode.
        // Outside play mode the field defaults remain.
        if(Application.isPlaying){
            if(ORK.Battle != null){
                ORK.Battle.PlayerMaxBattleGroupSize = ORK.GameSettings.playerGroup.maxBattleGroup;
                ORK.Battle.PlayerMaxBattleReserveSize = ORK.GameSettings.playerGroup.maxBattleReserve;
            }

            // The stored value is an int where 1 means true, matching what the RememberSelections
            // setter writes.
            if(ORK.SaveGameSettings.playerPrefsGameOptions.rememberSelections &&
               PlayerPrefs.HasKey("rememberSelections"))
            {
                rememberSelections = (PlayerPrefs.GetInt("rememberSelections") == 1);
            }
            else
            {
                // Falls back to true when the option is disabled or nothing is stored yet.
                rememberSelections = true;
            }

            if(ORK.SaveGameSettings.playerPrefsGameOptions.randomBattleChance &&
               PlayerPrefs.HasKey("randomBattleChance"))
            {
                randomBattleChance = PlayerPrefs.GetFloat("randomBattleChance");
            }
            else
            {
                randomBattleChance = 100;
            }

            // Each global custom setting starts with no saved data. LoadGame later reinitialises
            // them with their saved sub-file.
            for(int i = 0; i < ORK.GlobalCustomSettings.Count; ++i)
            {
                ORK.GlobalCustomSettings.Get(i).Init(null);
            }
        }

        //quest
        if(questHandler == null)
        {
            questHandler = new QuestHandler();
        }

        //previews
        if(previewHandler == null){
            previewHandler = new PreviewHandler();
        }

        //other, a new game (handles restarting)
        Clear();
    }

    /// <summary>
    /// The getter lazily resolves a null difficulty to index 0. The setter does the same for null,
    /// applies the difficulty at once and fires DifficultyChanged. If the first difficulty is
    /// active and null is assigned, the values differ, so it resolves back to the first difficulty,
    /// reapplies it and still fires the event.
    /// </summary>
    public Difficulty Difficulty
    {
        get
        {
            if(this.currentDifficulty == null)
            {
                this.currentDifficulty = ORK.Difficulties.Get(0);
            }
            return this.currentDifficulty;
        }

        set
        {
            if(this.currentDifficulty != value)
            {
                this.currentDifficulty = value;
                if(this.currentDifficulty == null)
                {
                    this.currentDifficulty = ORK.Difficulties.Get(0);
                }
                this.currentDifficulty.UseChanges(); //instant change
                if(this.difficultyChangedHandler != null)
                {
                    this.difficultyChangedHandler();
                }
            }
        }
    }

    //random battle
    public bool RememberSelections
    {
        get
        {
            return this.rememberSelections;
        }

        // PlayerPrefs is written only when the value changes and the save setting for this option
        // is enabled.
        set
        {
            if(this.rememberSelections != value)
            {
                this.rememberSelections = value;

                if(ORK.SaveGameSettings.playerPrefsGameOptions.rememberSelections)
                {
                    PlayerPrefs.SetInt("rememberSelections", (this.rememberSelections)?1:0);
                }
            }
        }
    }
    public float RandomBattleChance
    {
        get
        {
            return this.randomBattleChance;
        }

        // Negative input is clamped, so -5 becomes 0. Because the comparison uses the raw value,
        // setting -5 while the chance is already 0 still passes the check and rewrites 0.
        set
        {
            if(this.randomBattleChance != value)
            {
                this.randomBattleChance = value;
                if(this.randomBattleChance < 0)
                {
                    this.randomBattleChance = 0;
                }

                if(ORK.SaveGameSettings.playerPrefsGameOptions.randomBattleChance)
                {
                    PlayerPrefs.SetFloat("randomBattleChance", this.randomBattleChance);
                }
            }
        }
    }

    /// <summary>
    /// The factor is a percentage that holds for the given time from now. For example, at game time
    /// 50 with time 10 it holds until 60, and factor 150 yields 1.5 from RandomBattleFactor.
    /// </summary>
    public void SetRandomBattleFactor (float factor, float time)
    {
        this.randomBattleFactorTimestamp = Maki.Game.GameTime + time;
        this.randomBattleFactor = factor;
    }

    /// <summary>
    /// Returns a multiplier, so percentages are divided by 100. Without an active override it adds
    /// the leader-based setting value to each battle member's random battle bonus. For example, a
    /// setting of 100 with bonuses 10 and -5 gives (100 + 5) / 100 = 1.05. This needs an active
    /// group with a leader.
    /// </summary>
    public float RandomBattleFactor{
        get{
            if(this.randomBattleFactorTimestamp > Maki.Game.GameTime)
            {
                return this.randomBattleFactor/100;
            }
            else
            {
                float rate = 0;
                List<Combatant> group = this.ActiveGroup.GetBattle();
                for(int i = 0; i < group.Count; ++i)
                {
                    rate += group[i].Status.GetRandomBattleBonus();
                }

                return (ORK.BattleSettings.randomBattleFactor.GetValue(this.ActiveGroup.Leader.Call) + rate)/100;
            }
        }
    }

    public ORKPlayerHandler PlayerHandler{
        get{
            return this.playerHandler;
        }
    }

    public GameObject GetPlayer(){
        return this.playerHandler.GetPlayer ();
    }

    public Group ActiveGroup{
        get{
            return this.playerHandler.ActiveGroup;
        }
    }

    //preview
    public PreviewHandler Previews{
        get{
            return this.previewHandler;
        }
    }

    //area
    public Area Area{
        get{
            return this.currentArea;
        }
    }

    /// <summary>
    /// Does nothing when the area is unchanged. The first-visit flag is taken before the area is
    /// recorded, so it reflects earlier visits only.
    /// </summary>
    public void SetArea(Area area, bool showNotification){
        if (this.currentArea != area) {
			this.currentArea = area;
			if (this.currentArea != null) {
				bool firstTime = !this.visitedAreas.Contains (this.currentArea);
				// `|` binds tighter than `&&`, so this reads showNotification && (!showAreasOnce |
				// firstTime). With showAreasOnce on, only a first visit shows anything.
				if (showNotification && !ORK.AreaSettings.notifications.showAreasOnce | firstTime) { //not only first time or first time
					if (this.currentArea.ownLayout) {
						// The new-area layout is chosen only when showAreasOnce is off and this is
						// the first visit. With showAreasOnce on, a first visit uses the regular
						// layout.
						if (!ORK.AreaSettings.notifications.showAreasOnce & firstTime && this.currentArea.useNewAreaNotification) {
							if (this.currentArea.newAreaLayout != null) {
                                this.currentArea.newAreaLayout.Show(this.currentArea);
							}
						} else {
							if (this.currentArea.layout != null) {
                                this.currentArea.layout.Show(this.currentArea);
							}
						}
					} else {
						// Same selection as above, but using the global notifications when the
						// area has no layout of its own.
						if(!ORK.AreaSettings.notifications.showAreasOnce & firstTime && ORK.AreaSettings.notifications.useNewAreaNotification){
							ORK.AreaSettings.notifications.newAreaNotification.Show (this.currentArea);
						}
						else{
							ORK.AreaSettings.notifications.areaNotification.Show (this.currentArea);
						}
					}
				}

				// Recorded after the notification has been chosen, so the next visit counts as a
				// repeat.
				if (firstTime) {
					this.visitedAreas.Add (this.currentArea);
				}
			}

			if (this.areaChangedHandler != null) {
				this.areaChangedHandler ();
			}
		}
    }

    public LogHandler Logs{
        get{
            return this.logHandler;
        }
    }

    public QuestHandler Quests
    {
        get{
            return this.questHandler;
        }
    }

    public BestiaryHandler Bestiary{
        get{
            return this.bestiary;
        }
    }

    //currency
    public void SetExchangeRate(Currency currency, float rate){
        // Only currencies already in the table are updated. The floor of 0.0001 keeps the division
        // in ExchangeCurrency from ever dividing by zero.
        if(this.exchangeRate.ContainsKey(currency)){
            this.exchangeRate[currency] = Mathf.Max(0.0001f, rate);
        }
    }

    /// <summary>
    /// An unknown currency reports a neutral rate of 1.
    /// </summary>
    public float GetExchangeRate(Currency currency){
        if(this.exchangeRate.ContainsKey(currency)){
            return this.exchangeRate[currency];
        }
        return 1.0f;
    }

    //default currency system
    public int ExchangeCurrency(Currency currency, float amount, Currency newCurrency){
        if(currency != newCurrency && this.exchangeRate.ContainsKey(currency) && this.exchangeRate.ContainsKey(newCurrency)){
            amount /= this.exchangeRate[currency]; //get default value

            amount *= this.exchangeRate[newCurrency];
        }
        return (int)amount;
    }

    /// <summary>
    /// Frame delta scaled by the active difficulty. Each call resolves Difficulty, which may fall
    /// back to the first entry.
    /// </summary>
    public float DeltaMovementTime{
        get{
            return Maki.Game.DeltaTime*this.Difficulty.movementFactor;
        }
    }

    public float DeltaBattleTime{
        get{
            return Maki.Game.DeltaTime*this.Difficulty.battleFactor;
        }
    }

    public float AnimationFactor{
        get{
            return this.Difficulty.animationFactor;
        }
    }

    //start new game
    public void NewGame(bool fromGameStarter){
        //delete data
        Maki.SaveGame.Clear();
        ORK.Statistic.Clear();

        // Music is stopped only for a new game started from the menu, not one started by a game
        // starter.
        if(fromGameStarter == false){
            if(ORK.StartMenu.newGameStopMusic){
                Maki.Audio.StopMusic(); //stop music
            }
        }

        Clear();
        this.Difficulty.UseChanges(); //instant change
        ORK.Options.LoadFile();

        for(int i = 0; i < ORK.GlobalCustomSettings.Count; ++i){
            ORK.GlobalCustomSettings.Get(i).StartNewGame();
        }

        if(ORK.StartMenu.setStartGroup){
            // The start group's settings join the active group at the origin.
            if(ORK.StartMenu.startGroup.StoredAsset != null){
                ORK.StartMenu.startGroup.StoredAsset.Settings.
                    Join(this.ActiveGroup, false, Vector3.zero);
            }
        }
        Maki.Game.Running = true;
        ORK.BattleCamera.SetToggleStartState ();
        ORK.Battle.PlayerMaxBattleGroupSize = ORK.GameSettings.playerGroup.maxBattleGroup;
        ORK.Battle.PlayerMaxBattleReserveSize = ORK.GameSettings.playerGroup.maxBattleReserve;

        //set start
        if(ORK.AreaSettings.setStartArea){
            if(ORK.AreaSettings.startArea.StoredAsset != null){
                this.SetArea(ORK.AreaSettings.startArea.StoredAsset.Settings,
                             ORK.AreaSettings.startShowNotification);
            }
        }

        // With a new-game scene set, and not coming from a game starter, the scene is loaded and
        // the start schematic runs after loading. Otherwise the scenes already open are processed
        // immediately.
        if(fromGameStarter == false && string.IsNullOrEmpty(ORK.StartMenu.newGameScene) == false){
            //load scene
            SceneChanger sceneChanger = new GameObject("_NewGameSceneChanger").AddComponent<SceneChanger>();
            sceneChanger.settings.blockPlayerControl = ORK.StartMenu.newGameSCBlockPlayerControl;
            sceneChanger.settings.blockCameraControl = ORK.StartMenu.newGameSCBlockCameraControl;
            SceneTargetInstance target = new SceneTargetInstance(ORK.StartMenu.newGameScene, -1);
            target.loadType = ORK.StartMenu.newGameLoadType;
            sceneChanger.Target = target;
            sceneChanger.settings.ownScreenFade = ORK.StartMenu.newGameOwnScreenFade;
            sceneChanger.settings.screenFade = ORK.StartMenu.newGameScreenFade;
            // Defers the start schematic until the scene changer reports the scene as loaded.
            sceneChanger.NotifySceneLoaded(CallStartSchematic);
            sceneChanger.StartInteraction(null);
        }
        else{
            //check scene
            this.checkingScene = true;
            SceneLoaded();
            this.checkingScene = false;
            // Tells the scene handler about every scene currently loaded, not just the active one.
            LoadAllActiveScenes();
            CallStartSchematic();
        }
    }

    /// <summary>
    /// Does nothing when no start schematic is assigned. Otherwise it plays it, passing this
    /// handler and nulls for the remaining arguments.
    /// </summary>
    public void CallStartSchematic()
    {
        MakinomSchematicAsset startSchematic = ORK.StartMenu.startSchematic.StoredAsset;
        if(startSchematic != null)
        {
            Schematic.Play(startSchematic, this, null, null, null);
        }
    }

    public ORKSceneHandler Scene{
        get{
            return this.sceneHandler;
        }
    }

    public CombatantHandler Combatants{
        get{
            return this.combatantHandler;
        }

        set{
            this.combatantHandler = value;
        }
    }

    public FactionHandler Faction{
        get{
            return this.faction;
        }
    }

    public ConsoleHandler Console{
        get{
            return this.consoleHandler;
        }
    }

    //game over
    public void GameOver	(){
        ORK.Menu.CloseAllMenus(true, true);
        ORK.Menu.CloseAllShops();
        ORK.BattleEnd.levelUpDialogue.Close();
        ORK.GameSettings.gameOver.LoadScene();
    }

    /// <summary>
    /// Acts only when automatic field game over is on. It triggers when the whole battle group is
    /// dead, or, in the other mode, only when the leader is dead.
    /// </summary>
    public void CheckGameOver(){
        if(ORK.GameSettings.gameOver.fieldAuto){
            if(ORK.GameSettings.gameOver.autoGroupDead){
                if(this.ActiveGroup.AllDeadBattle()){
                    GameOver();
                }
            }
            else{
                if(this.ActiveGroup.Leader.Status.IsDead){
                    GameOver();
                }
            }
        }
    }

    /// <summary>
    /// Runs on Maki's coroutine host because this class is not a component.
    /// </summary>
    public void CallGameOverChoice(){
        Maki.StartCoroutine(CallGameOverChoice2());
    }

    /// <summary>
    /// After the configured wait, either shows the game over choice or returns to the start menu.
    /// With neither option set, nothing happens.
    /// </summary>
    IEnumerator CallGameOverChoice2(){
        yield return new WaitForSeconds(ORK.GameSettings.gameOver.waitTime);
        if(ORK.GameSettings.gameOver.showChoice){
            ORK.GameSettings.gameOver.Show();
        }
        else if(ORK.GameSettings.gameOver.loadStartMenuScene){
            ORK.Game.LoadStartMenuScene();
        }
    }

    //other
    public void LoadStartMenuScene(){
        Maki.Game.StopGame(true);
        if("" != ORK.StartMenu.startMenuScene){
            this.loadingStartMenuScene = true;
            SceneChanger sceneChanger = new GameObject().AddComponent<SceneChanger>();
            if(sceneChanger != null){
                SceneTargetInstance target = new SceneTargetInstance(ORK.StartMenu.startMenuScene, -1);
                target.loadType = ORK.StartMenu.loadType;
                sceneChanger.Target = target;
                sceneChanger.settings.ownScreenFade = ORK.StartMenu.ownScreenFade;
                sceneChanger.settings.screenFade = ORK.StartMenu.screenFade;
                sceneChanger.StartInteraction(null);
            }
        }
    }

    //scene loading
    public void SceneLoaded(){
        ORK.Control.SceneLoaded();
        
        ORK.Game.ActiveGroup.ClearTargets();
        ORK.Game.Combatants.Clear(false);

        if(Maki.Game.Running){
            //delete displays?!
            if(ORK.AreaSettings.notifications.closeAreaNotificationSceneChange){
                Maki.UI.CloseNotifications(NotificationKeys.Area);
            }
            
            if(Maki.Game.Camera != null){
                ORK.GameControls.cameraControl.AddControlComponent(Maki.Game.Camera.gameObject);
            }
        }

        if(this.checkingScene == false){
            this.checkingScene = true;
            Maki.StartCoroutine(SceneCheck());
        }
    }

    /// <summary>
    /// Notifies the scene handler once globally, then once for each open scene by name.
    /// </summary>
    public void LoadAllActiveScenes(){
        if(Maki.Game.Running){
            //scene handler
            this.sceneHandler.SceneLoadedGlobal();

            //other scenes
            for(int i = 0; i < SceneManager.sceneCount; ++i){
                this.sceneHandler.SceneLoaded(SceneManager.GetSceneAt(i).name);
            }
        }
    }

    /// <summary>
    /// Single-scene variant of LoadAllActiveScenes, also skipped when the game is not running.
    /// </summary>
    public void SceneLoaded(string sceneName){
        if(Maki.Game.Running){
            //scene handler
            this.sceneHandler.SceneLoadedGlobal();
            this.sceneHandler.SceneLoaded(sceneName);
        }
    }

    /// <summary>
    /// A scene counts as the start menu if LoadStartMenuScene requested it or the active scene's
    /// name matches. Reaching it stops the game. A wait time of 0 still yields one frame before the
    /// menu shows.
    /// </summary>
    IEnumerator SceneCheck(){
        if(this.loadingStartMenuScene == true || SceneManager.GetActiveScene().name == ORK.StartMenu.startMenuScene){
            this.loadingStartMenuScene = false;
            Maki.Game.Running = false;
            if(ORK.StartMenu.autoCall){
                if(ORK.StartMenu.waitTime > 0){
                    yield return new WaitForSeconds(ORK.StartMenu.waitTime);
                }
                else{
                    yield return null;
                }
                ORK.StartMenu.menu.Show();
            }
        }

        // Reset on every path, so the next SceneLoaded can start a new check.
        this.checkingScene = false;
    }

    /// <summary>
    /// Relies on Init having created the console and preview handlers.
    /// </summary>
    public void Tick(){
        this.consoleHandler.Tick();

        previewHandler.Tick();
    }

    //saveable
    public DataObject SaveGame(){
        DataObject data = new DataObject();

        //setings
        data.Set("difficultyGUID", this.Difficulty.GUID);

        //random battle
        data.Set("rememberSelections", this.rememberSelections);

        //group stuff
        if(ORK.SaveGameSettings.saveGroups && ORK.SaveGameSettings.saveGroupPosition){
            data.Set("areaGUID", (this.currentArea != null)?this.currentArea.GUID:"");
            string[] visitedAreasGUID = new string[this.visitedAreas.Count];
            for(int i = 0; i < this.visitedAreas.Count; ++i){
                visitedAreasGUID[i] = this.visitedAreas[i].GUID;
            }
            data.Set("visitedAreas", visitedAreasGUID);
        }

        //log
        if(ORK.SaveGameSettings.saveLogs){
            data.Set("logs", this.logHandler.SaveGame());
        }

        //quest
        if(ORK.SaveGameSettings.saveQuests){
            data.Set("quests", this.questHandler.SaveGame());
        }

        //bestiary
        if(ORK.SaveGameSettings.saveBestiary){
            data.Set("bestiary", this.bestiary.SaveGame());
        }

        //scenes
        data.Set("scenes", this.sceneHandler.SaveGame());

        //battle player settings
        data.Set("battle", ORK.Battle.SaveGame());
        data.Set("randomBattleChance", this.randomBattleChance);
        data.Set("randomBattleFactor", this.randomBattleFactor);
        data.Set("randomBattleFactorTimestamp", this.randomBattleFactorTimestamp);

        //faction
        if(ORK.SaveGameSettings.saveFactions){
            data.Set ("faction", this.faction.SaveGame ());
        }

        //currency
        DataObject currency = new DataObject();
        // Rates are keyed by currency GUID so LoadGame can match them to the current currency
        // list.
        foreach(KeyValuePair<Currency, float> entry in this.exchangeRate){
            currency.Set(entry.Key.GUID, entry.Value);
        }
        data.Set("exchangeRate", currency);

        //block states
        if(ORK.SaveGameSettings.saveBlockStates){
            // Stores the indices of blocked control maps. The key is left out entirely when none
            // are blocked.
            List<int> list = new List<int>();
            for(int i = 0; i < ORK.ControlMaps.Count; ++i){
                if(ORK.ControlMaps.Get(i).Blocked){
                    list.Add(i);
                }
            }
            if(list.Count > 0){
                data.Set("blockedControlMaps", list.ToArray());
            }
        }

        //global custom settings
        DataObject globalCustomSettings = new DataObject();
        // Only settings that currently have an instance contribute data.
        for(int i = 0; i < ORK.GlobalCustomSettings.Count; ++i)
        {
            GlobalCustomSettings setting = ORK.GlobalCustomSettings.Get(i);
            if(setting.Instance != null)
            {
                globalCustomSettings.Set(setting.GUID, setting.Instance.SaveGame());
            }
        }
        data.Set("globalCustomSettings", globalCustomSettings);

        return data;
    }

    /// <summary>
    /// Null data leaves all state untouched. Areas are assigned directly here, so no notification
    /// or AreaChanged event is raised.
    /// </summary>
    public void LoadGame(DataObject data){
        if(data != null){
            string difficultyGUID = "";
            data.Get("difficultyGUID", ref difficultyGUID);
            // If this lookup yields null, the Difficulty getter later falls back to the first
            // difficulty.
            this.currentDifficulty = ORK.Difficulties.Get(difficultyGUID);

            //random battle
            data.Get("rememberSelections", ref this.rememberSelections);

            //volume
            if(data.Contains<float>("musicVolume")){
                float val = 1;
                data.Get("globalVolume", ref val);
                Maki.Audio.GlobalVolume = val;

                val = 1;
                data.Get("musicVolume", ref val);
                Maki.Audio.MusicVolume = val;

                val = 1;
                data.Get("soundVolume", ref val);
                Maki.Audio.SoundVolume = val;
            }

            //group stuff
            if(ORK.SaveGameSettings.saveGroups && ORK.SaveGameSettings.saveGroupPosition){
                string areaGUID = "";
                data.Get("areaGUID", ref areaGUID);
                // An empty GUID clears the area. Visited GUIDs that no longer resolve to an area
                // are skipped.
                this.currentArea = (string.IsNullOrEmpty(areaGUID))?null:ORK.Areas.Get(areaGUID);
                string[] visitedAreasGUID;
                data.Get("visitedAreas", out visitedAreasGUID);
                this.visitedAreas.Clear();
                if(visitedAreasGUID != null){
                    for(int i = 0; i < visitedAreasGUID.Length; ++i){
                        Area area = ORK.Areas.Get(visitedAreasGUID[i]);
                        if(area != null){
                            this.visitedAreas.Add(area);
                        }
                    }
                }
            }

            //log
            if(ORK.SaveGameSettings.saveLogs){
                this.logHandler.LoadGame(data.GetFile("logs"));
            }

            //quest
            if(ORK.SaveGameSettings.saveQuests){
                this.questHandler.LoadGame(data.GetFile("quests"));
            }
            
            //bestiary
            if(ORK.SaveGameSettings.saveBestiary){
                this.bestiary.LoadGame(data.GetFile("bestiary"));
            }
            
            //scenes
            this.sceneHandler.LoadGame(data.GetFile("scenes"));

            //battle player settings
            ORK.Battle.LoadGame(data.GetFile("battle"));
            data.Get("randomBattleChance", ref this.randomBattleChance);
            data.Get("randomBattleFactor", ref this.randomBattleFactor);
            data.Get("randomBattleFactorTimestamp", ref this.randomBattleFactorTimestamp);

            //faction
            if(ORK.SaveGameSettings.saveFactions){
                this.faction.LoadGame(data.GetFile("faction"));
            }
            
            //currency
            this.exchangeRate.Clear();
            DataObject currency = data.GetFile("exchangeRate");
            for(int i = 0; i < ORK.Currencies.Count; ++i){
                Currency currencyRate = ORK.Currencies.Get(i);
                float rate = currencyRate.exchangeRate;
                if(currency != null){
                    currency.Get(currencyRate.GUID, ref rate);
                }
                this.exchangeRate.Add(currencyRate, rate);
            }

            //block states
            if(ORK.SaveGameSettings.saveBlockStates){
                int[] blocked;
                data.Get("blockedControlMaps", out blocked);
                if(blocked != null){
                    for(int i = 0; i < blocked.Length; ++i){
                        // Indices outside the current control map list are ignored. Maps not
                        // listed keep whatever Blocked state they already have.
                        if(blocked[i] >= 0 && blocked[i] < ORK.ControlMaps.Count){
                            ORK.ControlMaps.Get(blocked[i]).Blocked = true;
                        }
                    }
                }
            }

            //global custom settings
            DataObject globalCustomSettings = data.GetFile("globalCustomSettings");
            for(int i = 0; i < ORK.GlobalCustomSettings.Count; ++i)
            {
                GlobalCustomSettings setting = ORK.GlobalCustomSettings.Get(i);
                // Every setting is reinitialised, with its saved sub-file when present and with
                // null otherwise.
                setting.Init(globalCustomSettings!=null?globalCustomSettings.GetFile(setting.GUID):null);
            }
        }
    }
}
}
