// Stand-in for the base framework (VeldaRia.Makinom): Maki.Control, the control state of the game:
// player, camera and machine blocks, the global input ID, the mouse and the control components.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		/// <summary>
		/// The control state: blocks of player and camera control, input ID and mouse.
		/// </summary>
		public static class Control
		{
			private static int playerBlock = 0;

			private static int cameraBlock = 0;

			private static int machineBlock = 0;

			private static Vector2 lastMousePosition;

			private static int mouseFrame = -1;

			private static bool mouseMoved = false;

			private static List<Behaviour> cameraControls = new List<Behaviour>();

			private static List<Behaviour> playerControls = new List<Behaviour>();

			/// <summary>
			/// The global input ID.
			/// </summary>
			public static int InputID = 0;

			/// <summary>
			/// True while a scene is being changed.
			/// </summary>
			public static bool ChangingScene = false;

			/// <summary>
			/// True while the game is saved.
			/// </summary>
			public static bool InSave = false;

			/// <summary>
			/// Fired with the old blocked state when player control's blocked state changes.
			/// </summary>
			public static event NotifyBool PlayerControlBlocked;

			/// <summary>
			/// Fired with the old blocked state when camera control's blocked state changes.
			/// </summary>
			public static event NotifyBool CameraControlBlocked;

			/// <summary>
			/// Fired with the new and old player when the player changes.
			/// </summary>
			public static event PlayerObjectChanged PlayerChanged;

			/// <summary>
			/// Fired when the camera events are cleared.
			/// </summary>
			public static event NotifyBool CameraEventsCleared;

			/// <summary>
			/// The camera control components.
			/// </summary>
			public static List<Behaviour> CameraControls
			{
				get { return Control.cameraControls; }
			}

			/// <summary>
			/// The player control components.
			/// </summary>
			public static List<Behaviour> PlayerControls
			{
				get { return Control.playerControls; }
			}

			/// <summary>
			/// True while player control is blocked, by a block or a registered handler.
			/// </summary>
			public static bool Blocked
			{
				get
				{
					if(Control.playerBlock > 0)
					{
						return true;
					}
					for(int i = 0; i < MakiExtensionCalls.ControlHandler_IsPlayerControlBlocked.Count; i++)
					{
						if(MakiExtensionCalls.ControlHandler_IsPlayerControlBlocked[i]())
						{
							return true;
						}
					}
					return false;
				}
			}

			/// <summary>
			/// True while camera control is blocked, by a block or a registered handler.
			/// </summary>
			public static bool CameraBlocked
			{
				get
				{
					if(Control.cameraBlock > 0)
					{
						return true;
					}
					for(int i = 0; i < MakiExtensionCalls.ControlHandler_IsCameraControlBlocked.Count; i++)
					{
						if(MakiExtensionCalls.ControlHandler_IsCameraControlBlocked[i]())
						{
							return true;
						}
					}
					return false;
				}
			}

			/// <summary>
			/// True while machines (schematics) are blocked.
			/// </summary>
			public static bool IsMachineBlocked
			{
				get { return Control.machineBlock > 0; }
			}

			/// <summary>
			/// The mouse position.
			/// </summary>
			public static Vector2 MousePosition
			{
				get { return Input.mousePosition; }
			}

			/// <summary>
			/// True when the mouse moved since the last frame.
			/// </summary>
			public static bool MouseMoved
			{
				get
				{
					if(Control.mouseFrame != Time.frameCount)
					{
						Control.mouseFrame = Time.frameCount;
						Vector2 position = Control.MousePosition;
						Control.mouseMoved = position != Control.lastMousePosition;
						Control.lastMousePosition = position;
					}
					return Control.mouseMoved;
				}
			}

			/// <summary>
			/// Changes the player control block, the controls follow when enable is set.
			/// </summary>
			public static void SetBlockPlayer(int change, bool enable)
			{
				bool old = Control.Blocked;
				Control.playerBlock += change;
				if(Control.playerBlock < 0)
				{
					Control.playerBlock = 0;
				}
				if(enable)
				{
					Control.EnablePlayerControls(!Control.Blocked);
				}
				Control.FirePlayerControlBlocked(old);
			}

			/// <summary>
			/// Changes the camera control block, the controls follow when enable is set.
			/// </summary>
			public static void SetBlockCamera(int change, bool enable)
			{
				bool old = Control.CameraBlocked;
				Control.cameraBlock += change;
				if(Control.cameraBlock < 0)
				{
					Control.cameraBlock = 0;
				}
				if(enable)
				{
					Control.EnableCameraControls(!Control.CameraBlocked);
				}
				Control.FireCameraControlBlocked(old);
			}

			/// <summary>
			/// Changes the player and camera control blocks.
			/// </summary>
			public static void SetBlockControl(int change)
			{
				Control.SetBlockPlayer(change, true);
				Control.SetBlockCamera(change, true);
			}

			/// <summary>
			/// Changes the machine block.
			/// </summary>
			public static void SetMachineBlock(int change)
			{
				Control.machineBlock += change;
				if(Control.machineBlock < 0)
				{
					Control.machineBlock = 0;
				}
			}

			/// <summary>
			/// Enables or disables the player control components.
			/// </summary>
			public static void EnablePlayerControls(bool enable)
			{
				for(int i = 0; i < Control.playerControls.Count; i++)
				{
					if(Control.playerControls[i] != null)
					{
						Control.playerControls[i].enabled = enable;
					}
				}
			}

			/// <summary>
			/// Enables or disables the camera control components.
			/// </summary>
			public static void EnableCameraControls(bool enable)
			{
				for(int i = 0; i < Control.cameraControls.Count; i++)
				{
					if(Control.cameraControls[i] != null)
					{
						Control.cameraControls[i].enabled = enable;
					}
				}
			}

			/// <summary>
			/// Fires the player control blocked event when the blocked state changed from the old state.
			/// </summary>
			public static void FirePlayerControlBlocked(bool oldBlocked)
			{
				if(oldBlocked != Control.Blocked && Control.PlayerControlBlocked != null)
				{
					Control.PlayerControlBlocked(Control.Blocked);
				}
			}

			/// <summary>
			/// Fires the camera control blocked event when the blocked state changed from the old state.
			/// </summary>
			public static void FireCameraControlBlocked(bool oldBlocked)
			{
				if(oldBlocked != Control.CameraBlocked && Control.CameraControlBlocked != null)
				{
					Control.CameraControlBlocked(Control.CameraBlocked);
				}
			}

			/// <summary>
			/// Fires the player changed event.
			/// </summary>
			public static void FirePlayerChanged(GameObject oldPlayer, GameObject newPlayer)
			{
				if(Control.PlayerChanged != null)
				{
					Control.PlayerChanged(newPlayer, oldPlayer);
				}
			}

			/// <summary>
			/// Clears the camera events, fires CameraEventsCleared.
			/// </summary>
			public static void ClearCameraEvents(bool resetPosition)
			{
				if(Control.CameraEventsCleared != null)
				{
					Control.CameraEventsCleared(resetPosition);
				}
			}

			/// <summary>
			/// True while an accept is held down from a use before (it is not used again until reset).
			/// </summary>
			public static bool HoldAccept = false;

			/// <summary>
			/// True when the accept input may be used (not while a scene changes, the game is saved
			/// or an accept is still held).
			/// </summary>
			public static bool CheckAcceptAllowed()
			{
				return !Control.ChangingScene && !Control.InSave && !Control.HoldAccept;
			}

			/// <summary>
			/// Sets whether an accept is held (false: the next accept can be used).
			/// </summary>
			public static void ResetHoldAccept(bool hold)
			{
				Control.HoldAccept = hold;
			}

			/// <summary>
			/// Runs the control handlers of the frame (called by the handler's Tick).
			/// </summary>
			public static void Tick()
			{
				bool interacted = Maki.Game.Interactions.InteractedThisFrame;
				for(int i = 0; i < MakiExtensionCalls.ControlHandler_Tick.Count; i++)
				{
					MakiExtensionCalls.ControlHandler_Tick[i](interacted);
				}
			}

			/// <summary>
			/// Restores control: removes all blocks and calls the registered restore handlers.
			/// </summary>
			public static void RestoreControl()
			{
				bool oldPlayer = Control.Blocked;
				bool oldCamera = Control.CameraBlocked;
				Control.playerBlock = 0;
				Control.cameraBlock = 0;
				Control.machineBlock = 0;
				for(int i = 0; i < MakiExtensionCalls.ControlHandler_RestoreControl.Count; i++)
				{
					MakiExtensionCalls.ControlHandler_RestoreControl[i]();
				}
				Control.EnablePlayerControls(!Control.Blocked);
				Control.EnableCameraControls(!Control.CameraBlocked);
				Control.FirePlayerControlBlocked(oldPlayer);
				Control.FireCameraControlBlocked(oldCamera);
			}

			/// <summary>
			/// Clears the control state and calls the registered clear handlers.
			/// </summary>
			public static void Clear()
			{
				Control.RestoreControl();
				Control.ChangingScene = false;
				Control.InSave = false;
				for(int i = 0; i < MakiExtensionCalls.ControlHandler_Clear.Count; i++)
				{
					MakiExtensionCalls.ControlHandler_Clear[i]();
				}
			}
		}
	}

	/// <summary>
	/// Notification of a player change, with the new and the old player.
	/// </summary>
	public delegate void PlayerObjectChanged(GameObject newPlayer, GameObject oldPlayer);
}
