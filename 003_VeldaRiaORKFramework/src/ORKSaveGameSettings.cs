/*
 * Holds the project-wide save game options: which kinds of game data a save game includes and
 * where a loaded game starts. It also sets how scene data of items, boxes, drops, battles and
 * shops is saved, and after how many scene changes it may be removed. The one method,
 * BlockAutoRemoveSceneData, tells whether a scene is exempt from automatic removal by scanning the
 * noAutoRemoveScene list.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Save game settings: what a save game holds and how long scene data is kept.
	/// </summary>
	public class ORKSaveGameSettings : BaseData
	{
		/// <summary>
		/// Each of the following include flags defaults to true, so a new settings object includes
		/// every listed kind of data until one is turned off.
		/// </summary>
		[EditorHelp("Save Statistics", "Save games hold the game statistic.", "")]
		public bool saveStatistics = true;

		[EditorHelp("Save Groups", "Save games hold the groups.", "")]
		public bool saveGroups = true;

		[EditorHelp("Save Group Position", "Save games hold the position of the player group.", "")]
		public bool saveGroupPosition = true;

		[EditorHelp("Save Camera Position", "Save games hold the camera position.", "")]
		public bool saveCameraPosition = true;

		[EditorHelp("Save Items", "Save games hold items.", "")]
		public bool saveItems = true;

		[EditorHelp("Save Currency", "Save games hold currencies.", "")]
		public bool saveCurrency = true;

		[EditorHelp("Save Equipment", "Save games hold equipment.", "")]
		public bool saveEquipment = true;

		[EditorHelp("Save Recipes", "Save games hold crafting recipes.", "")]
		public bool saveRecipes = true;

		[EditorHelp("Save AI Behaviours", "Save games hold AI behaviours.", "")]
		public bool aiBehaviours = true;

		[EditorHelp("Save AI Rulesets", "Save games hold AI rulesets.", "")]
		public bool aiRulesets = true;

		[EditorHelp("Save Logs", "Save games hold logs.", "")]
		public bool saveLogs = true;

		[EditorHelp("Save Quests", "Save games hold quests.", "")]
		public bool saveQuests = true;

		[EditorHelp("Save Bestiary", "Save games hold the bestiary.", "")]
		public bool saveBestiary = true;

		[EditorHelp("Save Factions", "Save games hold factions.", "")]
		public bool saveFactions = true;

		[EditorHelp("Save Block States", "Save games hold the block states.", "")]
		public bool saveBlockStates = true;

		/// <summary>
		/// Paired with saveSpawnID below, which picks the spawn point inside this scene.
		/// </summary>
		[EditorHelp("Load Scene", "The name of the scene a loaded game starts in, unless the save game " +
			"holds the player group's position.", "")]
		[EditorSeparator]
		public string saveSceneName = "";

		[EditorHelp("Load Spawn ID", "The spawn point the player is placed at in the load scene.", "")]
		public int saveSpawnID = 0;

		[EditorHelp("Spawned Combatants", "Select which spawned combatants are saved.", "")]
		[EditorSeparator]
		public CombatantSaveOption saveSpawnedCombatants = CombatantSaveOption.None;

		/// <summary>
		/// The five scene save options share one SaveOption type and all start at Game, one each
		/// for collected items, boxes, drops, finished battles and shops.
		/// </summary>
		[EditorHelp("Item Save Option", "Select how the data of collected items in scenes is saved.", "")]
		public SaveOption itemSaveOption = SaveOption.Game;

		[EditorHelp("Box Save Option", "Select how the data of item boxes in scenes is saved.", "")]
		public SaveOption boxSaveOption = SaveOption.Game;

		[EditorHelp("Drop Save Option", "Select how the data of dropped items in scenes is saved.", "")]
		public SaveOption dropSaveOption = SaveOption.Game;

		[EditorHelp("Battles Save Option", "Select how the data of finished battles in scenes is saved.", "")]
		public SaveOption battlesSaveOption = SaveOption.Game;

		[EditorHelp("Shops Save Option", "Select how the data of shops in scenes is saved.", "")]
		public SaveOption shopsSaveOption = SaveOption.Game;

		/// <summary>
		/// Each auto remove toggle below is followed by its own Remove After count, tied to it by
		/// EditorCondition; all toggles start off and all counts start at 5.
		/// </summary>
		[EditorHelp("Auto Remove Items", "The scene data of collected items is removed after a number of scene changes.", "")]
		[EditorSeparator]
		public bool itemAutoRemove = false;

		[EditorHelp("Remove After", "The number of scene changes after which the data is removed.", "")]
		[EditorCondition("itemAutoRemove", true)]
		[EditorEndCondition]
		[EditorLimit(0)]
		public int itemAutoRemoveAfter = 5;

		[EditorHelp("Auto Remove Drops", "The scene data of dropped items is removed after a number of scene changes.", "")]
		[EditorSeparator]
		public bool dropAutoRemove = false;

		[EditorHelp("Remove After", "The number of scene changes after which the data is removed.", "")]
		[EditorCondition("dropAutoRemove", true)]
		[EditorEndCondition]
		[EditorLimit(0)]
		public int dropAutoRemoveAfter = 5;

		[EditorHelp("Auto Remove Battles", "The scene data of finished battles is removed after a number of scene changes.", "")]
		[EditorSeparator]
		public bool battleAutoRemove = false;

		[EditorHelp("Remove After", "The number of scene changes after which the data is removed.", "")]
		[EditorCondition("battleAutoRemove", true)]
		[EditorEndCondition]
		[EditorLimit(0)]
		public int battleAutoRemoveAfter = 5;

		[EditorHelp("Auto Remove Combatants", "The scene data of combatants is removed after a number of scene changes.", "")]
		[EditorSeparator]
		public bool combatantAutoRemove = false;

		[EditorHelp("Remove After", "The number of scene changes after which the data is removed.", "")]
		[EditorCondition("combatantAutoRemove", true)]
		[EditorEndCondition]
		[EditorLimit(0)]
		public int combatantAutoRemoveAfter = 5;

		/// <summary>
		/// Exact scene names exempt from automatic removal, checked by BlockAutoRemoveSceneData; it
		/// starts as an empty array, so the check finds no match until names are added.
		/// </summary>
		[EditorHelp("No Auto Remove Scenes", "The scene data of these scenes is never removed automatically.", "")]
		[EditorSeparator]
		public string[] noAutoRemoveScene = new string[0];

		/// <summary>
		/// Options kept in player prefs rather than in save games live in this nested object,
		/// created with the settings so it is not null on a fresh instance.
		/// </summary>
		[EditorFoldout("Player Prefs Game Options", "Game options stored in the player prefs instead of save games.", "")]
		[EditorEndFoldout]
		public ORKPlayerPrefsGameOptions playerPrefsGameOptions = new ORKPlayerPrefsGameOptions();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKSaveGameSettings"/> class.
		/// </summary>
		public ORKSaveGameSettings()
		{

		}

		/// <summary>
		/// Checks if the automatic removal of a scene's data is blocked.
		/// </summary>
		/// <returns><c>true</c> if the scene is listed as no auto remove scene.</returns>
		/// <param name="sceneName">The scene's name.</param>
		public bool BlockAutoRemoveSceneData(string sceneName)
		{
			// Linear scan in list order; an empty array skips the loop and returns false. The
			// array itself must not be null, as its Length is read.
			for (int i = 0; i < this.noAutoRemoveScene.Length; i++)
			{
				// String == compares ordinally and case-sensitively: with {Town, Cave}, Cave
				// matches at i = 1 and returns true, while cave matches nothing. A null sceneName
				// compares without throwing and matches only a null entry.
				if (this.noAutoRemoveScene[i] == sceneName)
				{
					// The first match ends the search, so duplicate entries change nothing.
					return true;
				}
			}
			return false;
		}
	}
}
