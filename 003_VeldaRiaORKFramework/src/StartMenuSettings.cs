/*
 * Holds the editor data for the start menu and for starting a new game: which scenes load and how,
 * screen fades, music, the starting group and the starting schematic. It has no logic of its own.
 * The Editor attributes group the fields into foldouts, and each
 * EditorCondition/EditorEndCondition pair ties the field between them to a bool field, such as
 * screenFade to ownScreenFade.
 */
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Start menu settings: the start menu scene and menu, and what a new game loads and starts.
	/// </summary>
	public class StartMenuSettings : BaseData
	{
		[EditorHelp("Start Menu Scene", "The name of the scene the start menu is shown in, " +
			"e.g. loaded when the game is over.\nLeave empty to load no scene.", "")]
		[EditorFoldout("Start Menu", "The start menu and its scene.", "")]
		public string startMenuScene = "";

		/// <summary>
		/// LoadSceneMode.Single replaces the loaded scenes, while Additive loads the start menu
		/// scene next to them.
		/// </summary>
		[EditorHelp("Load Type", "Select how the start menu scene is loaded.", "")]
		public LoadSceneMode loadType = LoadSceneMode.Single;

		[EditorHelp("Own Screen Fade", "The start menu scene uses its own screen fade.", "")]
		public bool ownScreenFade = false;

		/// <summary>
		/// Created up front, so screenFade isn't null even while ownScreenFade is false.
		/// </summary>
		[EditorCondition("ownScreenFade", true)]
		[EditorEndCondition]
		public ScreenFadeSettings screenFade = new ScreenFadeSettings();

		[EditorHelp("Auto Call", "The start menu is shown automatically when the game is started.", "")]
		[EditorSeparator]
		public bool autoCall = true;

		/// <summary>
		/// EditorLimit(0.0f) sets 0 as the lowest waitTime allowed in the editor.
		/// </summary>
		[EditorHelp("Wait Time (s)", "The time in seconds to wait before the start menu is shown.", "")]
		[EditorCondition("autoCall", true)]
		[EditorEndCondition]
		[EditorLimit(0.0f)]
		public float waitTime = 0.0f;

		/// <summary>
		/// EditorEndFoldout(2) closes both this foldout and the outer "Start Menu" foldout opened
		/// at startMenuScene.
		/// </summary>
		[EditorFoldout("Start Menu Settings", "The menu shown as start menu.", "")]
		[EditorEndFoldout(2)]
		public StartMenuControl menu = new StartMenuControl();

		// new game
		[EditorHelp("New Game Scene", "The name of the scene loaded when a new game starts.\n" +
			"Leave empty to stay in the current scene.", "")]
		[EditorFoldout("New Game", "What is loaded and started with a new game.", "")]
		public string newGameScene = "";

		/// <summary>
		/// Kept apart from loadType, so the new game scene can load with a different LoadSceneMode
		/// than the start menu scene.
		/// </summary>
		[EditorHelp("Load Type", "Select how the new game scene is loaded.", "")]
		public LoadSceneMode newGameLoadType = LoadSceneMode.Single;

		[EditorHelp("Block Player Control", "The player control is blocked while the scene changes.", "")]
		public bool newGameSCBlockPlayerControl = true;

		[EditorHelp("Block Camera Control", "The camera control is blocked while the scene changes.", "")]
		public bool newGameSCBlockCameraControl = true;

		[EditorHelp("Own Screen Fade", "The new game scene uses its own screen fade.", "")]
		public bool newGameOwnScreenFade = false;

		[EditorCondition("newGameOwnScreenFade", true)]
		[EditorEndCondition]
		public ScreenFadeSettings newGameScreenFade = new ScreenFadeSettings();

		[EditorHelp("Stop Music", "Playing music is stopped when a new game starts.", "")]
		public bool newGameStopMusic = true;

		[EditorHelp("Set Start Group", "A combatant group joins the player group when a new game starts.", "")]
		[EditorSeparator]
		public bool setStartGroup = false;

		/// <summary>
		/// Like screenFade, this is created up front, so it isn't null while setStartGroup is
		/// false.
		/// </summary>
		[EditorHelp("Start Group", "Select the combatant group that joins the player group.", "")]
		[EditorCondition("setStartGroup", true)]
		[EditorEndCondition]
		public AssetSelection<CombatantGroupAsset> startGroup = new AssetSelection<CombatantGroupAsset>();

		/// <summary>
		/// EditorEndFoldout closes the "New Game" foldout opened at newGameScene.
		/// </summary>
		[EditorHelp("Start Schematic", "The schematic started when a new game starts.", "")]
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset> startSchematic = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StartMenuSettings"/> class.
		/// </summary>
		public StartMenuSettings()
		{

		}
	}
}
