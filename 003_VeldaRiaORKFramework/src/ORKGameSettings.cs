using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The game settings: access handler, player group, bestiary, game over and statistics.
	/// </summary>
	public class ORKGameSettings : BaseData
	{
		/// <summary>
		/// ORK.Access reads this handler once after every Init, so a custom access handler set here
		/// is used for all control, save game and combatant access.
		/// </summary>
		[EditorFoldout("Access Handler", "The access handler creates the control and save game handlers " +
			"and is used to access combatants, groups, inventories, actions and battles.", "")]
		[EditorEndFoldout]
		public AccessHandler accessHandler = new AccessHandler();

		[EditorFoldout("Player Group Settings", "Default settings for the player group.", "")]
		[EditorEndFoldout]
		public PlayerGroupSettings playerGroup = new PlayerGroupSettings();

		[EditorFoldout("Bestiary Settings", "Define if and how the bestiary is used.", "")]
		[EditorEndFoldout]
		public BestiarySettings bestiary = new BestiarySettings();

		[EditorFoldout("Game Over Settings", "Define what happens when the game is over.", "")]
		[EditorEndFoldout]
		public GameOverSettings gameOver = new GameOverSettings();

		[EditorFoldout("Statistic Settings", "The game statistic counts killed combatants, used and created items " +
			"and other events of the running game.", "")]
		[EditorEndFoldout]
		public GameStatistic statistic = new GameStatistic();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKGameSettings"/> class.
		/// </summary>
		public ORKGameSettings()
		{

		}
	}

	/// <summary>
	/// Game over settings: when the game is over, which scene is loaded and what the player can
	/// choose then.
	/// </summary>
	public class GameOverSettings : BaseData
	{
		[EditorHelp("Auto Game Over", "The game is over automatically when the player group dies in the field.", "")]
		public bool fieldAuto = true;

		[EditorHelp("Group Dead", "The game is over when the whole battle group is dead.\n" +
			"If disabled, the game is over when the leader is dead.", "")]
		[EditorIndent]
		[EditorCondition("fieldAuto", true)]
		[EditorEndCondition]
		public bool autoGroupDead = true;

		[EditorHelp("Game Over Scene", "The name of the scene that will be loaded when the game is over.\n" +
			"Leave empty to stay in the current scene.", "")]
		[EditorSeparator]
		public string scene = "";

		[EditorHelp("Wait Time (s)", "The time in seconds to wait after the game over before the choice is shown " +
			"or the start menu scene is loaded.", "")]
		[EditorLimit(0.0f)]
		public float waitTime = 1.0f;

		[EditorHelp("Show Choice", "The game over choice is shown, allowing the player to load a saved game " +
			"or return to the start menu.", "")]
		public bool showChoice = true;

		[EditorHelp("Load Start Menu Scene", "The start menu scene is loaded after the wait time.\n" +
			"Only used if no choice is shown.", "")]
		[EditorCondition("showChoice", false)]
		[EditorEndCondition]
		public bool loadStartMenuScene = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.GameOverSettings"/> class.
		/// </summary>
		public GameOverSettings()
		{

		}

		/// <summary>
		/// Loads the game over scene, if one is set, and calls the game over choice once it is loaded;
		/// without a scene the choice is called at once.
		/// </summary>
		public void LoadScene()
		{
			if (string.IsNullOrEmpty(this.scene))
			{
				ORK.Game.CallGameOverChoice();
			}
			else
			{
				SceneChanger sceneChanger = new UnityEngine.GameObject("_GameOverSceneChanger").AddComponent<SceneChanger>();
				sceneChanger.Target = new SceneTargetInstance(this.scene, -1);
				sceneChanger.NotifySceneLoaded(ORK.Game.CallGameOverChoice);
				sceneChanger.StartInteraction(null);
			}
		}

		/// <summary>
		/// Shows the game over choice: the load game menu, returning to the start menu scene when it is
		/// closed without loading.
		/// </summary>
		public void Show()
		{
			Maki.SaveGameSettings.loadMenu.Show(new Notify(ORK.Game.LoadStartMenuScene), null, Maki.Control.InputID);
		}
	}
}
