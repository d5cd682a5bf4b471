// Stand-in for the base framework (VeldaRia.Makinom): Maki.Game, the game's running state, time,
// global variables, selected data, the player, scene positions and interactions.
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		/// <summary>
		/// The game: running and pause state, time, global variables and the player.
		/// Only static members; a file can import them with `using static`.
		/// </summary>
		public sealed class Game : GameCamera
		{
			private Game()
			{
			}

			private static VariableHandler variables = new VariableHandler();

			private static SelectedDataHandler selectedData = new SelectedDataHandler();

			private static bool paused = false;

			private static bool pauseTime = false;

			private static bool freezePause = false;

			private static float timeScale = 1;

			private static float gameTime = 0;

			private static float lastTimeFrame = -1;

			private static Dictionary<string, GameObjectGrid> grids = new Dictionary<string, GameObjectGrid>();

			/// <summary>
			/// True while a game is running (set by starting a new game or loading one).
			/// </summary>
			public static bool Running = false;

			/// <summary>
			/// Asks for a confirmation when saving.
			/// </summary>
			public static bool SaveConfirmation = true;

			/// <summary>
			/// The speed of text typing.
			/// </summary>
			public static int TextSpeed = 1;

			/// <summary>
			/// The auto save slot in use.
			/// </summary>
			public static int AutoSaveSlot = 0;

			/// <summary>
			/// The global variables.
			/// </summary>
			public static VariableHandler Variables
			{
				get { return Game.variables; }
			}

			/// <summary>
			/// The global selected data.
			/// </summary>
			public static SelectedDataHandler SelectedData
			{
				get { return Game.selectedData; }
			}

			/// <summary>
			/// True while the game is paused.
			/// </summary>
			public static bool Paused
			{
				get { return Game.paused; }
			}

			/// <summary>
			/// The time scale of the game's time.
			/// </summary>
			public static float TimeScale
			{
				get { return Game.timeScale; }
				set { Game.timeScale = value; }
			}

			/// <summary>
			/// Unity's time scale.
			/// </summary>
			public static float UnityTimeScale
			{
				get { return Time.timeScale; }
				set { Time.timeScale = value; }
			}

			/// <summary>
			/// The frame's delta time of the game: scaled by TimeScale, 0 while the time is paused.
			/// </summary>
			public static float DeltaTime
			{
				get { return Game.paused && Game.pauseTime ? 0 : Time.deltaTime * Game.timeScale; }
			}

			/// <summary>
			/// The game time in seconds, counted while the game runs and its time is not paused.
			/// </summary>
			public static float GameTime
			{
				get
				{
					Game.UpdateGameTime();
					return Game.gameTime;
				}
				set { Game.gameTime = value; }
			}

			/// <summary>
			/// The unscaled delta time of the frame.
			/// </summary>
			public static float GetUnscaledDeltaTime()
			{
				return Time.unscaledDeltaTime;
			}

			/// <summary>
			/// Counts the frame's delta time into the game time, once a frame (the handler calls it
			/// each frame).
			/// </summary>
			public static void UpdateGameTime()
			{
				if(Game.lastTimeFrame != Time.frameCount)
				{
					Game.lastTimeFrame = Time.frameCount;
					if(Game.Running)
					{
						Game.gameTime += Game.DeltaTime;
					}
				}
			}

			/// <summary>
			/// Pauses or unpauses the game; pauseTime stops the game's time, freeze stops Unity's time.
			/// </summary>
			public static void PauseGame(bool pause, bool pauseTime, bool freeze)
			{
				Game.UpdateGameTime();
				if(pause)
				{
					Game.paused = true;
					Game.pauseTime = pauseTime;
					if(freeze)
					{
						Game.freezePause = true;
						Time.timeScale = 0;
					}
				}
				else
				{
					Game.paused = false;
					Game.pauseTime = false;
					if(Game.freezePause)
					{
						Game.freezePause = false;
						Time.timeScale = 1;
					}
				}
			}

			/// <summary>
			/// Sets the game's time scale back to 1.
			/// </summary>
			public static void ResetTimeScale()
			{
				Game.timeScale = 1;
			}

			/// <summary>
			/// Sets Unity's time scale back to 1.
			/// </summary>
			public static void ResetUnityTimeScale()
			{
				Time.timeScale = 1;
			}

			/// <summary>
			/// Starts a new game: clears the game when asked, calls the registered new game
			/// handlers and sets the game running.
			/// </summary>
			public static void NewGame(bool clear, bool fromGameStarter)
			{
				if(clear)
				{
					Game.Clear();
				}
				Game.gameTime = 0;
				Game.Running = true;
				for(int i = 0; i < MakiExtensionCalls.GameHandler_NewGame.Count; i++)
				{
					MakiExtensionCalls.GameHandler_NewGame[i](fromGameStarter);
				}
			}

			/// <summary>
			/// Stops the running game, clearing its data when asked.
			/// </summary>
			public static void StopGame(bool clear)
			{
				Game.Running = false;
				Game.PauseGame(false, false, false);
				if(clear)
				{
					Game.Clear();
				}
			}

			/// <summary>
			/// Clears the game's data: global variables, selected data, time, player, and calls
			/// the registered clear handlers.
			/// </summary>
			public static void Clear()
			{
				Game.variables.Clear();
				Game.selectedData.Clear();
				Game.gameTime = 0;
				Game.grids.Clear();
				Game.Player.Clear();
				Game.Scene.Clear();
				for(int i = 0; i < MakiExtensionCalls.Game_Clear.Count; i++)
				{
					MakiExtensionCalls.Game_Clear[i]();
				}
			}

			/// <summary>
			/// Gets the game object grid stored with a key, creating it when there is none.
			/// </summary>
			public static GameObjectGrid GetGrid(string key)
			{
				GameObjectGrid grid;
				if(!Game.grids.TryGetValue(key, out grid))
				{
					grid = new GameObjectGrid();
					Game.grids.Add(key, grid);
				}
				return grid;
			}

			/// <summary>
			/// Marks the navigation markers to be recalculated.
			/// </summary>
			public static void MarkNavigationMarkerRecalculation()
			{
				Game.Scene.MarkNavigationMarkerRecalculation();
			}

			/// <summary>
			/// The player of the game.
			/// </summary>
			public static class Player
			{
				private static GameObject gameObject;

				private static List<GameObject> otherPlayers = new List<GameObject>();

				/// <summary>
				/// The player's game object.
				/// </summary>
				public static GameObject GameObject
				{
					get { return Player.gameObject; }
				}

				/// <summary>
				/// The other player-controlled game objects.
				/// </summary>
				public static List<GameObject> OtherPlayers
				{
					get { return Player.otherPlayers; }
				}

				/// <summary>
				/// Sets the player's game object; the previous one loses its player controls.
				/// </summary>
				public static void SetPlayer(GameObject player)
				{
					Player.SetPlayer(player, true, true, true, true);
				}

				/// <summary>
				/// Sets the player's game object; the flags tell if the player controls, camera
				/// target, interaction controllers and player tag follow the new player.
				/// </summary>
				public static void SetPlayer(GameObject player, bool playerControls, bool cameraTarget,
					bool interactionControllers, bool setTag)
				{
					GameObject oldPlayer = Player.gameObject;
					if(oldPlayer == player)
					{
						return;
					}
					if(oldPlayer != null)
					{
						if(playerControls)
						{
							Maki.GameControls.RemovePlayerComponents(oldPlayer);
						}
						if(interactionControllers)
						{
							Game.Interactions.RemoveInteractionControllersFrom(oldPlayer);
						}
					}
					Player.gameObject = player;
					if(player != null)
					{
						if(playerControls)
						{
							Maki.GameControls.AddPlayerComponents(player, false);
						}
						if(interactionControllers)
						{
							Game.Interactions.AddInteractionControllersFrom(player);
						}
						if(setTag)
						{
							player.tag = "Player";
						}
					}
					Maki.Control.FirePlayerChanged(oldPlayer, player);
				}

				/// <summary>
				/// Adds another player-controlled game object.
				/// </summary>
				public static void AddOtherPlayer(GameObject player)
				{
					if(player != null && !Player.otherPlayers.Contains(player))
					{
						Player.otherPlayers.Add(player);
					}
				}

				/// <summary>
				/// Removes another player-controlled game object.
				/// </summary>
				public static void RemoveOtherPlayer(GameObject player)
				{
					Player.otherPlayers.Remove(player);
				}

				/// <summary>
				/// Clears the player and the other players.
				/// </summary>
				public static void Clear()
				{
					Player.gameObject = null;
					Player.otherPlayers.Clear();
				}
			}

			/// <summary>
			/// The scene data of the game: stored scene positions and navigation marker state.
			/// </summary>
			public static class Scene
			{
				private static Dictionary<string, SceneTargetInstance> scenePositions = new Dictionary<string, SceneTargetInstance>();

				private static bool recalculateNavigationMarkers = false;

				/// <summary>
				/// True when the navigation markers need to be recalculated.
				/// </summary>
				public static bool RecalculateNavigationMarkers
				{
					get { return Scene.recalculateNavigationMarkers; }
					set { Scene.recalculateNavigationMarkers = value; }
				}

				/// <summary>
				/// Stores a position for a scene.
				/// </summary>
				public static void SetScenePosition(string sceneName, SceneTargetInstance position)
				{
					Scene.scenePositions[sceneName] = position;
				}

				/// <summary>
				/// Gets the position stored for a scene, or null.
				/// </summary>
				public static SceneTargetInstance GetScenePosition(string sceneName)
				{
					SceneTargetInstance position;
					return sceneName != null && Scene.scenePositions.TryGetValue(sceneName, out position) ? position : null;
				}

				/// <summary>
				/// Marks the navigation markers to be recalculated.
				/// </summary>
				public static void MarkNavigationMarkerRecalculation()
				{
					Scene.recalculateNavigationMarkers = true;
				}

				/// <summary>
				/// Gets the navigation markers of the registered handlers.
				/// </summary>
				public static void GetNavigationMarkers(DataCall call, Vector3 checkPosition, string markerType,
					string sceneName, List<NavigationMarker> list)
				{
					bool recalculate = Scene.recalculateNavigationMarkers;
					Scene.recalculateNavigationMarkers = false;
					for(int i = 0; i < MakiExtensionCalls.GameHandler_GetNavigationMarkers.Count; i++)
					{
						MakiExtensionCalls.GameHandler_GetNavigationMarkers[i](call, checkPosition, markerType, sceneName, list, recalculate);
					}
				}

				/// <summary>
				/// Clears the stored scene positions.
				/// </summary>
				public static void Clear()
				{
					Scene.scenePositions.Clear();
				}
			}

			/// <summary>
			/// The interactions of the game: the interaction controllers and the selected interaction.
			/// </summary>
			public static class Interactions
			{
				private static List<GameObject> controllers = new List<GameObject>();

				private static bool keyHeld = false;

				/// <summary>
				/// The currently selected interaction.
				/// </summary>
				public static BaseInteractionComponent Selected;

				/// <summary>
				/// The frame an interaction was started last (-1: none).
				/// </summary>
				public static int LastInteractionFrame = -1;

				/// <summary>
				/// True when an interaction was started in this frame.
				/// </summary>
				public static bool InteractedThisFrame
				{
					get { return Interactions.LastInteractionFrame == Time.frameCount; }
				}

				/// <summary>
				/// The game objects used as interaction controllers.
				/// </summary>
				public static List<GameObject> Controllers
				{
					get { return Interactions.controllers; }
				}

				/// <summary>
				/// Adds a game object as interaction controller.
				/// </summary>
				public static void AddInteractionControllersFrom(GameObject gameObject)
				{
					if(gameObject != null && !Interactions.controllers.Contains(gameObject))
					{
						Interactions.controllers.Add(gameObject);
					}
				}

				/// <summary>
				/// Removes a game object from the interaction controllers.
				/// </summary>
				public static void RemoveInteractionControllersFrom(GameObject gameObject)
				{
					Interactions.controllers.Remove(gameObject);
				}

				/// <summary>
				/// Called each frame: when the interaction key is pressed (and player control isn't
				/// blocked), starts the interaction component (started by the interact input) nearest
				/// to an active interaction controller within the controllers' range.
				/// </summary>
				public static void Tick()
				{
					bool held = InputKey.GetButton(Maki.GameControls.interaction.interactionKey.StoredAsset);
					if(held && !Interactions.keyHeld && !Maki.Control.Blocked)
					{
						BaseInteractionComponent nearest = null;
						float distance = Maki.GameControls.interaction.interactionController.range;
						foreach(BaseInteractionComponent interaction in UnityEngine.Object.FindObjectsOfType<BaseInteractionComponent>())
						{
							for(int i = 0; interaction.enabled && interaction.startSettings.interactStartSetting.isInteract && i < Interactions.controllers.Count; i++)
							{
								float current = Interactions.controllers[i] != null && Interactions.controllers[i].activeInHierarchy ?
									Vector3.Distance(Interactions.controllers[i].transform.position, interaction.transform.position) : float.MaxValue;
								if(current <= distance)
								{
									nearest = interaction;
									distance = current;
								}
							}
						}
						if(nearest != null)
						{
							nearest.Interact();
						}
					}
					Interactions.keyHeld = held;
				}

				/// <summary>
				/// Removes all interaction controllers.
				/// </summary>
				public static void ClearInteractionControllers()
				{
					Interactions.controllers.Clear();
					Interactions.Selected = null;
				}
			}
		}
	}

	/// <summary>
	/// The game's camera. Declared on the base of Maki.Game: `using static Maki.Game` imports only
	/// the members declared in Game, so Unity's Camera type keeps its name in such files.
	/// </summary>
	public abstract class GameCamera
	{
		private static Camera camera;

		/// <summary>
		/// The game's camera, Camera.main unless one is set.
		/// </summary>
		public static Camera Camera
		{
			get { return GameCamera.camera != null ? GameCamera.camera : Camera.main; }
			set { GameCamera.camera = value; }
		}
	}
}
