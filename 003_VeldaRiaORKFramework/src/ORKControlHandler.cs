using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Handles control settings.
	/// </summary>
	public class ORKControlHandler
	{
		// cursor
		protected CursorSettings cursorSettings;
		// controlled player
		protected GameObject controlledPlayer;
		// camera control
		protected GameObject cameraControlTarget;
		// last target user
		protected Combatant lastTargetUser;
		
		//--------------------------------------------------
		// Event: PlayerChanged
		//--------------------------------------------------
		
		/// <summary>
		/// Player changed handler.
		/// </summary>
		protected PlayerObjectChanged playerChangedHandler;
		
		/// <summary>
		/// Event for changed controlled player.
		/// </summary>
		public event PlayerObjectChanged PlayerChanged
		{
			add
			{
				this.playerChangedHandler += value;
			}
			remove
			{
				this.playerChangedHandler -= value;
			}
		}
		
		//--------------------------------------------------
		// Event: BattleStart
		//--------------------------------------------------
		
		/// <summary>
		/// Battle start handler.
		/// </summary>
		protected Notify battleStartHandler;
		
		/// <summary>
		/// Event for when an In-Battle phase is started.
		/// </summary>
		public event Notify BattleStart
		{
			add
			{
				this.battleStartHandler = (Notify)Delegate.Combine(this.battleStartHandler, value);
			}
			remove
			{
				this.battleStartHandler = (Notify)Delegate.Remove(this.battleStartHandler, value);
			}
		}
		
		//--------------------------------------------------
		// Event: BattleEnd
		//--------------------------------------------------
		
		/// <summary>
		/// Battle end handler.
		/// </summary>
		protected Notify battleEndHandler;
		
		/// <summary>
		/// Event for when an In-Battle phase ends.
		/// </summary>
		public event Notify BattleEnd
		{
			add
			{
				this.battleEndHandler = (Notify)Delegate.Combine(this.battleEndHandler, value);
			}
			remove
			{
				this.battleEndHandler = (Notify)Delegate.Remove(this.battleEndHandler, value);
			}
		}
		
		//--------------------------------------------------
		// Event: ItemCollectionStart
		//--------------------------------------------------
		
		/// <summary>
		/// Item collection start handler.
		/// </summary>
		protected Notify itemCollectionStartHandler;
		
		/// <summary>
		/// Event when battle ended and users item collecting should start.
		/// </summary>
		public event Notify ItemCollectionStart
		{
			add
			{
				this.itemCollectionStartHandler = (Notify)Delegate.Combine(this.itemCollectionStartHandler, value);
			}
			remove
			{
				this.itemCollectionStartHandler = (Notify)Delegate.Remove(this.itemCollectionStartHandler, value);
			}
		}
		
		//--------------------------------------------------
		// Event: ItemCollectionEnd
		//--------------------------------------------------
		
		/// <summary>
		/// Item collection end handler.
		/// </summary>
		protected Notify itemCollectionEndHandler;
		
		/// <summary>
		/// Event when item collection ended.
		/// </summary>
		public event Notify ItemCollectionEnd
		{
			add
			{
				this.itemCollectionEndHandler = (Notify)Delegate.Combine(this.itemCollectionEndHandler, value);
			}
			remove
			{
				this.itemCollectionEndHandler = (Notify)Delegate.Remove(this.itemCollectionEndHandler, value);
			}
		}
		
		// player control
		protected bool overridePlayerControl = false;
		protected PlayerControlType playerControlType = PlayerControlType.None;
		// camera control
		protected bool overrideCameraControl = false;
		protected CameraControlType cameraControlType = CameraControlType.None;
		// block
		protected int blockMoveAI = 0;
		protected int blockControlMaps = 0;
		// block (internal)
		protected int menuBlock = 0;
		protected int shopBlock = 0;
		protected int inBattle = 0;
		
		//--------------------------------------------------
		// Constructors
		//--------------------------------------------------
		
		/// <summary>
		/// Creates a new instance of ORKControlHandler.
		/// </summary>
		public ORKControlHandler()
		{
			this.InitCursor();
		}

		/// <summary>
		/// Inits the cursor settings.
		/// </summary>
		public virtual void InitCursor()
		{
			this.cursorSettings = ORK.CursorSettings;
			this.cursorSettings.ShowCursor(CursorType.Default);
		}

		/// <summary>
		/// Clears the ORK control handler.
		/// </summary>
		public virtual void Clear()
		{
			// The counter is zeroed and both end events fire regardless of the current state, so
			// listeners must tolerate an end without a start.
			this.inBattle = 0;
			// end battle
			if (this.battleEndHandler != null)
			{
				this.battleEndHandler(); // event
			}
			this.FireItemCollectionEnd();
			this.blockMoveAI = 0;
			this.blockControlMaps = 0;
			// The property is used instead of the field so player components are removed and
			// PlayerChanged fires.
			this.ControlledPlayer = null;
			this.cameraControlTarget = null;
			this.InitCursor();
		}

		/// <summary>
		/// Called when a scene was loaded.
		/// </summary>
		public virtual void SceneLoaded()
		{
			Cursor.ShowCursor(CursorType.Default);
		}

		/// <summary>
		/// Gets the cursor settings presenter.
		/// </summary>
		/// <value>The cursor.</value>
		public virtual CursorSettings Cursor
		{
			get
			{
				return this.cursorSettings;
			}
		}

		/// <summary>
		/// Fires the item collection start.
		/// </summary>
		public virtual void FireItemCollectionStart()
		{
			if (this.itemCollectionStartHandler != null)
			{
				this.itemCollectionStartHandler(); // event
			}
		}

		/// <summary>
		/// Fires the item collection end.
		/// </summary>
		public virtual void FireItemCollectionEnd()
		{
			if (this.itemCollectionEndHandler != null)
			{
				this.itemCollectionEndHandler(); // event
			}
		}

		/// <summary>
		/// Gets or sets the type of the player control.
		/// </summary>
		/// <value>The type of the player control.</value>
		public virtual PlayerControlType PlayerControlType
		{
			get
			{
				if (this.overridePlayerControl == true)
				{
					return this.playerControlType;
				}
				return ORK.GameControls.playerControl.type;
			}
			set
			{
				// The comparison uses the effective type, which is the game default when no
				// override is set.
				if (this.PlayerControlType != value)
				{
					if (this.controlledPlayer != null)
					{
						// The component is removed while the old type is still in effect, so the
						// component that was added for that type is the one removed. The component
						// for the new type is added only after the override is set.
						ORK.GameControls.playerControl.RemoveControlComponent(this.controlledPlayer);
						this.playerControlType = value;
						this.overridePlayerControl = true;
						ORK.GameControls.playerControl.AddControlComponent(this.controlledPlayer);
					}
					else
					{
						this.playerControlType = value;
						this.overridePlayerControl = true;
					}
				}
			}
		}

		/// <summary>
		/// Resets the type of the player control.
		/// </summary>
		public virtual void ResetPlayerControlType()
		{
			// Only an active override needs undoing. Components are swapped only if a player
			// currently has them.
			if (this.overridePlayerControl == true)
			{
				if (this.controlledPlayer != null)
				{
					ORK.GameControls.playerControl.RemoveControlComponent(this.controlledPlayer);
					this.overridePlayerControl = false;
					ORK.GameControls.playerControl.AddControlComponent(this.controlledPlayer);
				}
				else
				{
					this.overridePlayerControl = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the camera control.
		/// </summary>
		/// <value>The type of the camera control.</value>
		public virtual CameraControlType CameraControlType
		{
			get
			{
				if (this.overrideCameraControl == true)
				{
					return this.cameraControlType;
				}
				return ORK.GameControls.cameraControl.type;
			}
			set
			{
				if (this.CameraControlType != value)
				{
					if (Maki.Game.Camera != null)
					{
						// The camera component is removed before the type changes so it matches
						// the component currently attached, then the component for the new type is
						// added.
						ORK.GameControls.cameraControl.RemoveControlComponent(Maki.Game.Camera.gameObject);
						this.cameraControlType = value;
						this.overrideCameraControl = true;
						ORK.GameControls.cameraControl.AddControlComponent(Maki.Game.Camera.gameObject);
					}
					else
					{
						this.cameraControlType = value;
						this.overrideCameraControl = true;
					}
				}
			}
		}

		/// <summary>
		/// Resets the type of the camera control.
		/// </summary>
		public virtual void ResetCameraControlType()
		{
			if (this.overrideCameraControl == true)
			{
				if (Maki.Game.Camera != null)
				{
					ORK.GameControls.cameraControl.RemoveControlComponent(Maki.Game.Camera.gameObject);
					this.overrideCameraControl = false;
					ORK.GameControls.cameraControl.AddControlComponent(Maki.Game.Camera.gameObject);
				}
				else
				{
					this.overrideCameraControl = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the controlled player.
		/// </summary>
		/// <value>The controlled player.</value>
		public virtual GameObject ControlledPlayer
		{
			get
			{
				return this.controlledPlayer;
			}
			set
			{
				if (this.controlledPlayer != value)
				{
					// The order matters. Components leave the old player before the field changes,
					// the Makinom player is updated, then the new player gets components.
					// Listeners get (new, old), and either may be null.
					Maki.Control.ClearCameraEvents(true);
					GameObject old = this.controlledPlayer;
					if (this.controlledPlayer != null)
					{
						ORK.GameControls.RemovePlayerComponents(this.controlledPlayer);
					}
					this.controlledPlayer = value;
					// internal player
					Maki.Game.Player.SetPlayer(this.controlledPlayer);
					if (this.controlledPlayer != null)
					{
						ORK.GameControls.AddPlayerComponents(this.controlledPlayer);
					}
					if (this.playerChangedHandler != null)
					{
						this.playerChangedHandler(this.controlledPlayer, old); // event
					}
				}
			}
		}

		/// <summary>
		/// Resets the controlled player.
		/// </summary>
		public virtual void ResetControlledPlayer()
		{
			// Without a group leader, control is released entirely by setting null.
			if (ORK.Game.ActiveGroup.Leader != null)
			{
				this.ControlledPlayer = ORK.Game.ActiveGroup.Leader.GameObject;
			}
			else
			{
				this.ControlledPlayer = null;
			}
		}

		/// <summary>
		/// Gets the camera control target.
		/// </summary>
		/// <value>The camera control target.</value>
		public virtual GameObject CameraControlTarget
		{
			get
			{
				return this.cameraControlTarget;
			}
		}
		
		/// <summary>
		/// Sets the camera control target.
		/// </summary>
		/// <returns><c>true</c>, if the camera control target was set, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		/// <param name="transition">Transition.</param>
		public virtual bool SetCameraControlTarget(GameObject target, CameraControlTargetTransition transition)
		{
			// Setting the same target again does nothing and returns false.
			if (this.cameraControlTarget != target)
			{
				this.cameraControlTarget = target;
				for (int i = 0; i < Maki.Control.CameraControls.Count; i++)
				{
					if (Maki.Control.CameraControls[i] == null)
					{
						// Destroyed Unity objects compare equal to null and are pruned here.
						// Decrementing i keeps the next entry from being skipped.
						Maki.Control.CameraControls.RemoveAt(i--);
					}
					else if (Maki.Control.CameraControls[i] is Components.BaseCameraControl)
					{
						(Maki.Control.CameraControls[i] as Components.BaseCameraControl).SetCameraControlTarget(target, transition);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the camera control target.
		/// </summary>
		/// <param name="transition">Transition.</param>
		public virtual void ResetCameraControlTarget(CameraControlTargetTransition transition)
		{
			for (int i = 0; i < Maki.Control.CameraControls.Count; i++)
			{
				if (Maki.Control.CameraControls[i] == null)
				{
					Maki.Control.CameraControls.RemoveAt(i--);
				}
				else if (Maki.Control.CameraControls[i] is Components.BaseCameraControl)
				{
					(Maki.Control.CameraControls[i] as Components.BaseCameraControl).ResetCurrentCameraTarget(transition);
				}
			}
		}

		/// <summary>
		/// Determines if camera target is transition.
		/// </summary>
		/// <returns><c>true</c> if is camera target transition; otherwise, <c>false</c>.</returns>
		public virtual bool IsCameraTargetTransition()
		{
			for (int i = 0; i < Maki.Control.CameraControls.Count; i++)
			{
				if (Maki.Control.CameraControls[i] == null)
				{
					Maki.Control.CameraControls.RemoveAt(i--);
				}
				else if (Maki.Control.CameraControls[i] is Components.BaseCameraControl && (Maki.Control.CameraControls[i] as Components.BaseCameraControl).IsCameraTargetTransition == true)
				{
					// This returns on the first control in transition, so null entries after it
					// are not pruned in this call.
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Restores control.
		/// </summary>
		public virtual void RestoreControl()
		{
			// Only the local menu and shop counters are reset here.
			this.menuBlock = 0;
			this.shopBlock = 0;
		}

		/// <summary>
		/// Determines if player control is blocked.
		/// </summary>
		/// <returns><c>true</c> if player control blocked; otherwise, <c>false</c>.</returns>
		public virtual bool IsPlayerControlBlocked()
		{
			return (this.menuBlock > 0 || this.shopBlock > 0);
		}

		/// <summary>
		/// Determines if camera control is blocked.
		/// </summary>
		/// <returns><c>true</c> if camera control blocked; otherwise, <c>false</c>.</returns>
		public virtual bool IsCameraControlBlocked()
		{
			return (this.menuBlock > 0 || this.shopBlock > 0);
		}

		/// <summary>
		/// Determines if a menu is displayed or ORK stuff that blocks control is used.
		/// </summary>
		/// <value>True if in menu, otherwise false.</value>
		public virtual bool MenuBlocked
		{ 
			get
			{
				return (Maki.Control.Blocked == true || Maki.Control.ChangingScene == true || Maki.Control.IsMachineBlocked == true ||
					Maki.Control.InSave == true);
			}
		}

		/// <summary>
		/// Determines if a menu is displayed.
		/// </summary>
		/// <value>True if in menu, otherwise false.</value>
		public virtual bool InMenu
		{
			get
			{
				return (this.menuBlock > 0);
			}
		}

		/// <summary>
		/// Sets the menu block.
		/// </summary>
		/// <param name="add">Add.</param>
		public virtual void SetMenuBlock(int add)
		{
			// The local counter is clamped at 0, while Makinom's block control receives the same
			// add value as given.
			this.menuBlock = this.menuBlock + add;
			if (this.menuBlock < 0)
			{
				this.menuBlock = 0;
			}
			Maki.Control.SetBlockControl(add);
		}

		/// <summary>
		/// Determines if shop is displayed.
		/// </summary>
		/// <value>True if in shop, otherwise false.</value>
		public virtual bool InShop
		{
			get
			{
				return (this.shopBlock > 0);
			}
		}

		/// <summary>
		/// Sets the shop block.
		/// </summary>
		/// <param name="add">Add.</param>
		public virtual void SetShopBlock(int add)
		{
			// The shop counter follows the same rule as the menu block.
			this.shopBlock = this.shopBlock + add;
			if (this.shopBlock < 0)
			{
				this.shopBlock = 0;
			}
			Maki.Control.SetBlockControl(add);
		}

		/// <summary>
		/// Gets a value indicating whether move AI for combatants is blocked.
		/// </summary>
		/// <value><c>true</c> if move AI is blocked; otherwise, <c>false</c>.</value>
		public virtual bool MoveAIBlocked
		{
			get
			{
				return (this.blockMoveAI > 0);
			}
		}

		/// <summary>
		/// Sets the backing field value for blocking the move AI input.
		/// </summary>
		/// <param name="add">Adds some value.</param>
		public virtual void SetBlockMoveAI(int add)
		{
			this.blockMoveAI = this.blockMoveAI + add;
			if (this.blockMoveAI < 0)
			{
				this.blockMoveAI = 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether control maps are blocked.
		/// </summary>
		/// <value><c>true</c> if control maps are blocked; otherwise, <c>false</c>.</value>
		public virtual bool ControlMapsBlocked
		{
			get
			{
				return (this.blockControlMaps > 0);
			}
		}

		/// <summary>
		/// Sets the backing field value for blocking control maps.
		/// </summary>
		/// <param name="add">Adds some value.</param>
		public virtual void SetBlockControlMaps(int add)
		{
			this.blockControlMaps = this.blockControlMaps + add;
			if (this.blockControlMaps < 0)
			{
				this.blockControlMaps = 0;
			}
		}

		/// <summary>
		/// Determines if user is in battle.
		/// </summary>
		/// <value>True if in battle, otherwise false.</value>
		public virtual bool InBattle
		{
			get
			{
				return (this.inBattle > 0);
			}
		}

		/// <summary>
		/// Sets the battle block.
		/// </summary>
		/// <param name="add">Add.</param>
		public virtual void SetInBattle(int add)
		{
			// The previous state is captured first so the start and end handling below runs only
			// when the counter crosses between zero and positive. Nested calls such as +1, +1, -1
			// fire nothing on the inner steps.
			bool wasInBattle = this.InBattle;
			// In real-time battles limited to a battle area, the player group is spawned only on
			// the first entry, when the counter is still 0 and add is positive, and before the
			// counter changes.
			if (ORK.Battle.IsRealTime() && ORK.GameSettings.playerGroup.onlyInBattleArea &&
				this.inBattle == 0 && add > 0)
			{
				ORK.Access.Group.SpawnGroup(ORK.Game.ActiveGroup, true, false);
			}
			// This counter is not clamped here. Any drop to zero or below ends the battle, and
			// ClearInBattle then sets it back to 0.
			this.inBattle = this.inBattle + add;
			if (wasInBattle != this.InBattle)
			{
				if (this.InBattle == true)
				{
					if (this.battleStartHandler != null)
					{
						this.battleStartHandler(); // event
					}
				}
				else
				{
					// The battle is cleared before ClearInBattle fires the end event and removes
					// the group instances.
					ORK.Battle.ClearBattle();
					this.ClearInBattle();
				}
			}
		}

		/// <summary>
		/// Clears the in battle.
		/// </summary>
		public virtual void ClearInBattle()
		{
			this.inBattle = 0;
			// end battle
			if (this.battleEndHandler != null)
			{
				this.battleEndHandler(); // event
			}
			if (ORK.Battle.IsRealTime() && ORK.GameSettings.playerGroup.onlyInBattleArea)
			{
				ORK.Access.Group.DestroyInstances(ORK.Game.ActiveGroup, false);
			}
		}

		/// <summary>
		/// Checks for targets the cursor is over.
		/// </summary>
		public void CheckBattleCursorOver()
		{
			Vector3 screenPoint = Vector3.zero;
			// Targeting is skipped while a UI drag is running, so a drop is not also taken as a
			// combatant click.
			if (Maki.UI.Drag.IsDragging == false)
			{
				bool touch = ORK.TargetSettings.targetMouseTouch.Interacted(ref screenPoint);
				bool cursorOver = false;
				bool cellSetting = false;
				Camera camera = Maki.Game.Camera;
				// The ray is not cast while the cursor is over UI, so hover and clicks on UI do
				// not select combatants behind it.
				if (camera != null && !Maki.UI.IsCursorOver)
				{
					// A touch or click uses its reported screen point. Otherwise the mouse
					// position gives hover targeting.
					Ray ray = camera.ScreenPointToRay(touch == true ? screenPoint : UnityEngine.Input.mousePosition);
					RaycastOutput result;
					if (RaycastHelper.Raycast(ray.origin, ray.direction, out result,
						ORK.TargetSettings.targetRayDistance, ORK.TargetSettings.targetLayerMask) == true)
					{
						Combatant newTarget = ORKComponentHelper.GetCombatant(result.transform.gameObject);
						if (ORK.Battle.Grid != null)
						{
							if (newTarget != null)
							{
								ORK.BattleGridSettings.TargetCellSelectionCursor(newTarget.Grid.Cell);
								cellSetting = true;
							}
							else
							{
								// When the hit is not a combatant, the nearest cell within twice
								// the cell radius is used. Its main occupant becomes the target
								// only if grid cell targeting is enabled.
								Components.BattleGridCellComponent cell = ORK.Battle.Grid.GetNearestCell(result.point, ORK.BattleGridSettings.CellRadius * 2.0f);
								ORK.BattleGridSettings.TargetCellSelectionCursor(cell);
								cellSetting = true;
								if (cell != null && ORK.TargetSettings.targetUseGridCell == true)
								{
									newTarget = cell.MainOccupant;
								}
							}
						}
						if (newTarget != null)
						{
							cursorOver = true;
							// The preview blink is hidden when the hovered combatant changes, so
							// the blink starts over on the new target.
							if (ORK.TextDisplaySettings.preview.blinkPreview == true &&
								ORK.TextDisplaySettings.preview.blinkTargetCursorOverReset == true &&
								ORK.Battle.CursorOverCombatant != newTarget &&
								ORK.Game.Previews.Preview != null)
							{
                                ORK.Game.Previews.PreviewBlinkVisible = false;
							}
							// A touch counts as a click. Without a touch, the target is only
							// hovered and the cursor move sound plays when the hover changes.
							if (touch == true)
							{
								if (ORK.Battle.CombatantClicked(newTarget) == true)
								{
									Maki.UIBoxes.audio.PlayAccept();
								}
							}
							else if (ORK.Battle.CombatantCursorOver(newTarget) == true)
							{
								Maki.UIBoxes.audio.PlayCursorMove();
							}
						}
					}
				}
				// With no combatant hit, the hovered combatant is cleared.
				if (cursorOver == false)
				{
					ORK.Battle.CombatantCursorOver(null);
				}
				// The cell cursor is cleared only in a grid battle when no cell was set this call.
				if (cellSetting == false && ORK.Control.InBattle == true && ORK.Battle.Grid != null)
				{
					ORK.BattleGridSettings.TargetCellSelectionCursor(null);
				}
			}
		}

		/// <summary>
		/// Switches the Real-Time battle menu to another battle menu, if there is one.
		/// </summary>
		/// <param name="change">Change / Direction.</param>
		/// <param name="player">Player.</param>
		/// <param name="onlyBattle">If set to <c>true</c> only battle.</param>
		/// <param name="notDead">If set to <c>true</c> not dead.</param>
		/// <param name="switchPlayerRealTime">If set to <c>true</c> switch player realtime.</param>
		public virtual void SwitchBattleMenu(int change, Combatant player, bool onlyBattle, bool notDead, bool switchPlayerRealTime)
		{
			if (ORK.Battle.IsRealTime() && switchPlayerRealTime == true)
			{
				Combatant newPlayer = ORK.Game.ActiveGroup.GetOffsetControllable(
					player, change, onlyBattle, notDead);
				if (newPlayer != null && newPlayer != player)
				{
					// Player action blocks move with control. The old player in an action releases
					// one block, and the new one, if in an action, takes one.
					if (player.Actions.ActionState == CombatantActionState.InAction)
					{
						ORK.Battle.DoPlayerActionsBlock(-1);
					}
					if (newPlayer.Actions.ActionState == CombatantActionState.InAction)
					{
						ORK.Battle.DoPlayerActionsBlock(1);
					}
					player.Battle.EndBattleMenu(true);
					
					// Moving forward (change > 0) moves the old player back in the group order.
					ORK.Game.PlayerHandler.SetPlayer(newPlayer, (change > 0));
					
					newPlayer.Actions.ChooseAccess(true, true);
				}
			}
			else
			{
				ORK.Battle.ChangeMenuUserIndex(change);
			}
			// Input axes are reset so the switch key press is not read again by the newly
			// controlled member.
			Maki.InputKeys.ResetInputAxes(true);
		}

		/// <summary>
		/// Switches the member.
		/// </summary>
		/// <param name="change">Change / Direction.</param>
		/// <param name="player">Player.</param>
		/// <param name="onlyBattle">If set to <c>true</c> only battle members.</param>
		/// <param name="notDead">If set to <c>true</c> not dead.</param>
		public virtual void SwitchMember(int change, Combatant player, bool onlyBattle, bool notDead)
		{
			Combatant newPlayer = ORK.Game.ActiveGroup.GetOffsetControllable(
				player, change, onlyBattle, notDead);
			if (newPlayer != null && newPlayer != player)
			{
				this.DoSwitchMember(player, newPlayer, (change > 0));
			}
		}
		
		/// <summary>
		/// Does the switch member action.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="moveOldBack">If set to <c>true</c> move old back.</param>
		protected virtual void DoSwitchMember(Combatant player, Combatant combatant, bool moveOldBack)
		{
			// Block handling here is the same as in SwitchBattleMenu. The battle menu is ended
			// only in real-time battles.
			if (player.Actions.ActionState == CombatantActionState.InAction)
			{
				ORK.Battle.DoPlayerActionsBlock(-1);
			}
			if (combatant.Actions.ActionState == CombatantActionState.InAction)
			{
				ORK.Battle.DoPlayerActionsBlock(1);
			}
			if (ORK.Battle.IsRealTime())
			{
				player.Battle.EndBattleMenu(true);
			}
			ORK.Game.PlayerHandler.SetPlayer(combatant, moveOldBack);
		}
		
		/// <summary>
		/// Tick this instance.
		/// </summary>
		/// <param name="interacted">If set to <c>true</c> interacted.</param>
		public virtual void Tick(bool interacted)
		{
			if (Maki.Game.Running)
			{
				// check over
				this.CheckBattleCursorOver();
				// update
				if (Maki.Game.Paused == false && Maki.Control.IsMachineBlocked == false)
				{
					Combatant player = ORK.Game.ActiveGroup.Leader;
					if (player != null)
					{
						// target selection
						bool uiControlled = (ORK.Menu.AnyMenu == true || ORK.Menu.AnyShop == true ||
							ORK.Battle.MenuActive);
						if (ORK.TargetSettings.groupTargetSelection.Length > 0)
						{
							for (int i = 0; i < ORK.TargetSettings.groupTargetSelection.Length; i++)
							{
								ORK.TargetSettings.groupTargetSelection[i].Tick(
									player, uiControlled, i, player.Group.SelectedTargets);
							}
						}
						if (ORK.TargetSettings.individualTargetSelection.Length > 0)
						{
							// During a running battle the menu user's targets are shown. Otherwise
							// the group leader's targets are shown.
							Combatant user = null;
							if (ORK.Battle.IsBattleRunning() == true)
							{
								user = ORK.Battle.GetMenuUser();
							}
							if (user == null)
							{
								user = player;
							}
							// Highlights follow the user whose targets are shown. The previous
							// user's highlights are turned off before the new user's are turned
							// on.
							if (this.lastTargetUser != user)
							{
								if (this.lastTargetUser != null)
								{
									this.lastTargetUser.SelectedTargets.Highlight(false);
								}
								this.lastTargetUser = user;
								this.lastTargetUser.SelectedTargets.Highlight(true);
							}
							for (int i = 0; i < ORK.TargetSettings.individualTargetSelection.Length; i++)
							{
								ORK.TargetSettings.individualTargetSelection[i].Tick(
									user, uiControlled, i, user.SelectedTargets);
							}
						}
						// battle menu level
						if (ORK.Battle.IsBattleRunning() == true && ORK.Battle.MenuActive == true)
						{
							// The input ID comes from the menu user, so in a battle menu the
							// member whose menu is open provides the keys.
							int input = ORK.Battle.GetMenuUser().InputID;
							// level
							if (ORK.GameControls.nextLevelKey.GetButtonSilent(input) == true)
							{
								ORK.Battle.ChangeMenuAbilityLevel(1);
							}
							else if (ORK.GameControls.previousLevelKey.GetButtonSilent(input) == true)
							{
								ORK.Battle.ChangeMenuAbilityLevel(-1);
							}
							else if (ORK.GameControls.switchMenuUser == true && ORK.Battle.MenuCount > 1 &&
								((ORK.GameControls.switchMenuActiveTime == true && ORK.Battle.IsActiveTime()) ||
								(ORK.GameControls.switchMenuRealTime == true && ORK.Battle.IsRealTime())))
							{
								// real-time battle menu switch
								if (ORK.GameControls.nextMemberKey.GetButton(input) == true)
								{
									this.SwitchBattleMenu(1, player,
										           ORK.GameControls.switchOnlyBattle, ORK.GameControls.switchNotDead, ORK.GameControls.switchPlayer);
									// The method returns after a switch so the old player's input
									// is not processed further in this frame.
									return;
								}
								else if (ORK.GameControls.previousMemberKey.GetButton(input) == true)
								{
									this.SwitchBattleMenu(-1, player,
										           ORK.GameControls.switchOnlyBattle, ORK.GameControls.switchNotDead, ORK.GameControls.switchPlayer);
									return;
								}
							}
						}
						// switch members
						if (ORK.GameControls.switchPlayer == true && ((player.Battle.InBattle == false && ORK.GameControls.switchField == true &&
							Maki.Control.Blocked == false) ||
						    (player.Battle.InBattle == true && ORK.Control.InBattle == true && ORK.Battle.IsBattleRunning() &&
						        ORK.GameControls.switchBattleSystem.Check() == true)))
						{
							if (ORK.GameControls.nextMemberKey.GetButton(player.InputID) == true)
							{
								this.SwitchMember(1, player, ORK.GameControls.switchOnlyBattle, ORK.GameControls.switchNotDead);
								return;
							}
							else if (ORK.GameControls.previousMemberKey.GetButton(player.InputID) == true)
							{
								this.SwitchMember(-1, player, ORK.GameControls.switchOnlyBattle, ORK.GameControls.switchNotDead);
								return;
							}
							// Clicking another player-controlled combatant switches to it, but
							// only outside target selection and only if it passes the same
							// battle-member and not-dead rules as the switch keys.
							if (ORK.Battle.CursorOverCombatant != null && ORK.Battle.CursorOverCombatant != player &&
								ORK.Battle.IsTargetSelectionActive == false &&
								ORK.Battle.CursorOverCombatant.IsPlayerControlled() == true &&
								ORK.GameControls.memberClick.Check() == true &&
								(ORK.GameControls.switchOnlyBattle == false || ORK.Battle.CursorOverCombatant.Group.IsBattleMember(ORK.Battle.CursorOverCombatant)) &&
								(ORK.GameControls.switchNotDead == false || ORK.Battle.CursorOverCombatant.Status.IsDead == false))
							{
								this.DoSwitchMember(player, ORK.Battle.CursorOverCombatant, false);
							}
						}
						// default input
						if (interacted == false && this.ControlMapsBlocked == false)
						{
							if (ORK.Battle.IsBattleRunning() == false || ORK.Battle.System == null ||
								ORK.Battle.System.settings.UseControlMap() == false)
							{
								player.ControlMapTick();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Console handler.
	/// </summary>
	public class ConsoleHandler
	{
		// changed event
		private Notify changedHandler;
		public event Notify Changed
		{
			add
			{
				this.changedHandler += value;
			}
			remove
			{
				this.changedHandler -= value;
			}
		}

		/// <summary>
		/// Event for added console lines.
		/// </summary>
		private ConsoleLineAdded lineAddedHandler;
		public event ConsoleLineAdded LineAdded
		{
			add
			{
				this.lineAddedHandler += value;
			}
			remove
			{
				this.lineAddedHandler -= value;
			}
		}

		// members
		private bool isCombatantConsole = false;
		private int blocked = 0;
		private List<ConsoleLine> lines = new List<ConsoleLine>();
		private Dictionary<ConsoleTypeAsset, int> lineCount = new Dictionary<ConsoleTypeAsset, int>();
		private bool isAutoRemoveLines = false;
		private float autoRemoveTime = 0.0f;
		
		// console line
		public class ConsoleLine
		{
			public ConsoleTypeAsset type;
			public string text = "";
			
			/// <summary>
			/// Creates a new instance of ConsoleLine.
			/// </summary>
			/// <param name="text">Text.</param>
			/// <param name="type">Type.</param>
			public ConsoleLine(string text, ConsoleTypeAsset type)
			{
				this.text = text;
				this.type = type;
			}
		}
		
		//--------------------------------------------------
		// Constructors
		//--------------------------------------------------

		/// <summary>
		/// Creates a new instance of ConsoleHandler.
		/// </summary>
		/// <param name="isCombatantConsole">If set to <c>true</c> is Combatant console.</param>
		public ConsoleHandler(bool isCombatantConsole)
		{
			this.isCombatantConsole = isCombatantConsole;
			// The auto remove setting is read once, so later changes to it do not affect this
			// instance.
			this.isAutoRemoveLines = ORK.ConsoleSettings.autoRemoveLines;
		}

		/// <summary>
		/// Clears the console.
		/// </summary>
		public void Clear()
		{
			this.autoRemoveTime = 0.0f;
			this.lines.Clear();
			this.lineCount.Clear();
			this.FireChanged();
		}

		/// <summary>
		/// Clears the specified type lines.
		/// </summary>
		/// <param name="type">Type.</param>
		public void Clear(ConsoleTypeAsset type)
		{
			// A null type means the first console type, matching AddLine.
			if (type == null)
			{
				type = ORK.ConsoleTypes.GetAsset(0);
			}
			for (int i = 0; i < this.lines.Count; i++)
			{
				if (this.lines[i].type == type)
				{
					// Decrementing i rechecks the line that moved into this index after the
					// removal.
					this.lines.RemoveAt(i--);
				}
			}
			// The count is reset only if the type was ever added, so no zero entry is created for
			// unknown types.
			if (this.lineCount.ContainsKey(type))
			{
				this.lineCount[type] = 0;
			}
			this.FireChanged();
		}

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		public void FireChanged()
		{
			if (this.changedHandler != null)
			{
				this.changedHandler(); // event
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VeldaRia.ORKFramework.ConsoleHandler"/> blocked.
		/// </summary>
		/// <value><c>true</c> if blocked; otherwise, <c>false</c>.</value>
		public bool Blocked
		{
			get
			{
				return (this.blocked > 0);
			}
			// This is a counter. Each true needs a matching false. Extra false values are clamped
			// at 0, so they cannot cause a later true to be ignored.
			set
			{
				if (value == true)
				{
					this.blocked++;
				}
				else
				{
					this.blocked--;
				}
				if (this.blocked < 0)
				{
					this.blocked = 0;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.ConsoleHandler"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get
			{
				// A combatant console is always enabled. Otherwise the game console setting or the
				// editor's Unity console enables it.
				return
					(this.isCombatantConsole == true || ORK.ConsoleSettings.useConsole == true) ||
						(Application.isEditor && ORK.ConsoleSettings.unityConsole == true);
			}
		}
		
		/// <summary>
		/// Tick this instance.
		/// </summary>
		public void Tick()
		{
			// Each interval removes one line, the oldest. realtimeSinceStartup keeps this running
			// while the game's time scale is 0.
			if (this.isAutoRemoveLines == true && this.lines.Count > 0 &&
				this.autoRemoveTime < Time.realtimeSinceStartup)
			{
				this.autoRemoveTime = Time.realtimeSinceStartup + ORK.ConsoleSettings.autoRemoveEvery;
				// The count of the removed line's type is decreased so the per-type limit in
				// AddLine stays in step with the list.
				this.lineCount[this.lines[0].type]--;
				this.lines.RemoveAt(0);
				this.FireChanged();
			}
		}

		/// <summary>
		/// Adds the console line.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="type">Type.</param>
		public void AddLine(string text, ConsoleTypeAsset type)
		{
			// The same checks as Enabled are repeated here. Empty text and a blocked console add
			// nothing.
			if (this.Blocked == false && text != "" &&
				((this.isCombatantConsole == true || ORK.ConsoleSettings.useConsole == true) ||
					(Application.isEditor && ORK.ConsoleSettings.unityConsole == true)))
			{
				// check text
				if (type == null)
				{
					type = ORK.ConsoleTypes.GetAsset(0);
				}
				// Listeners receive the raw text before any before or after texts or special
				// strings are applied.
				if (this.lineAddedHandler != null)
				{
					this.lineAddedHandler(type, text); // event
				}
				// The global before and after texts are added first and the type texts are added
				// around them. The result is typeBefore + globalBefore + text + globalAfter +
				// typeAfter.
				text = (string)ORK.ConsoleSettings.beforeLineText.Current + text +
					(string)ORK.ConsoleSettings.afterLineText.Current;
				if (type != null)
				{
					// before last line
					UIText label = type.Settings.beforeLineText.Current;
					if (label.IsEmpty == false)
					{
						text = label.Text + text;
					}
					// after last line
					label = type.Settings.afterLineText.Current;
					if (label.IsEmpty == false)
					{
						text = text + label.Text;
					}
				}
				// check special strings
				text = TextHelper.ReplaceSpecials(text, Maki.Game.Variables);
				// Lines are stored only for a combatant console or when the game console is used.
				// With only the editor's Unity console enabled, the text is logged and nothing is
				// stored.
				if (this.isCombatantConsole == true || ORK.ConsoleSettings.useConsole == true)
				{
					this.lines.Add(new ConsoleLine(text, type));
					// count types
					if (this.lineCount.ContainsKey(type))
					{
						this.lineCount[type]++;
					}
					else
					{
						this.lineCount.Add(type, 1);
					}
					// check max lines
					if (this.lineCount[type] > (this.isCombatantConsole ? ORK.ConsoleSettings.maxLinesCombatant : ORK.ConsoleSettings.maxLines))
					{
						for (int i = 0; i < this.lines.Count; i++)
						{
							if (type == this.lines[i].type)
							{
								this.lines.RemoveAt(i);
								this.lineCount[type]--;
								break;
							}
						}
					}
					// auto remove
					if (this.isAutoRemoveLines == true && this.lines.Count == 1)
					{
						this.autoRemoveTime = Time.realtimeSinceStartup + ORK.ConsoleSettings.autoRemoveEvery;
					}
					this.FireChanged();
				}
				// A combatant console never writes to the Unity log.
				if (this.isCombatantConsole == false && Application.isEditor && ORK.ConsoleSettings.unityConsole == true)
				{
					Debug.Log(type.Settings.GetName() + ":\n" + text);
				}
			}
		}

		/// <summary>
		/// Gets the lines from console.
		/// </summary>
		/// <returns>The lines.</returns>
		/// <param name="invert">If set to <c>true</c> invert.</param>
		/// <param name="maxLines">Max lines.</param>
		public string GetLines(bool invert, int maxLines)
		{
			System.Text.StringBuilder outputLines = new System.Text.StringBuilder();
			List<string> output = new List<string>();
			// A maxLines of 0 or less falls back to the configured limit for this console kind.
			if (maxLines <= 0)
			{
				maxLines = (this.isCombatantConsole ? ORK.ConsoleSettings.maxLinesCombatant : ORK.ConsoleSettings.maxLines);
			}
			// Lines are collected from newest to oldest until maxLines is reached, so the newest
			// lines are kept. With lines a, b, c, d and maxLines 2, output holds d, c.
			for (int i = this.lines.Count - 1; i >= 0 && output.Count < maxLines; i--)
			{
				output.Add(this.lines[i].text);
			}
			// When invert is true the newest line comes first. Otherwise the order is oldest
			// first, so the example above gives "c\nd\n". Every line ends with "\n", including the
			// last one.
			if (invert == true)
			{
				for (int i = 0; i < output.Count; i++)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			else
			{
				for (int i = output.Count - 1; i >= 0; i--)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			return outputLines.ToString();
		}

		/// <summary>
		/// Gets the lines from console.
		/// </summary>
		/// <returns>The lines.</returns>
		/// <param name="types">Types.</param>
		/// <param name="invert">If set to <c>true</c> invert.</param>
		/// <param name="maxLines">Max lines.</param>
		public string GetLines(List<ConsoleTypeAsset> types, bool invert, int maxLines)
		{
			System.Text.StringBuilder outputLines = new System.Text.StringBuilder();
			List<string> output = new List<string>();
			if (maxLines <= 0)
			{
				maxLines = (this.isCombatantConsole ? ORK.ConsoleSettings.maxLinesCombatant : ORK.ConsoleSettings.maxLines);
			}
			// The limit counts only matching lines, so older matching lines are still found past
			// non-matching ones.
			for (int i = this.lines.Count - 1; i >= 0 && output.Count < maxLines; i--)
			{
				if (types.Contains(this.lines[i].type) == true)
				{
					output.Add(this.lines[i].text);
				}
			}
			if (invert == true)
			{
				for (int i = 0; i < output.Count; i++)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			else
			{
				for (int i = output.Count - 1; i >= 0; i--)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			return outputLines.ToString();
		}

		/// <summary>
		/// Gets the lines from console.
		/// </summary>
		/// <returns>The lines.</returns>
		/// <param name="type">Type.</param>
		/// <param name="invert">If set to <c>true</c> invert.</param>
		/// <param name="maxLines">Max lines.</param>
		public string GetLines(ConsoleTypeAsset type, bool invert, int maxLines)
		{
			// A null type means the first console type, the same as in AddLine, so lines added
			// without a type can be read back this way.
			if (type == null)
			{
				type = ORK.ConsoleTypes.GetAsset(0);
			}
			System.Text.StringBuilder outputLines = new System.Text.StringBuilder();
			List<string> output = new List<string>();
			if (maxLines <= 0)
			{
				maxLines = (this.isCombatantConsole ? ORK.ConsoleSettings.maxLinesCombatant : ORK.ConsoleSettings.maxLines);
			}
			for (int i = this.lines.Count - 1; i >= 0 && output.Count < maxLines; i--)
			{
				if (type == this.lines[i].type)
				{
					output.Add(this.lines[i].text);
				}
			}
			if (invert == true)
			{
				for (int i = 0; i < output.Count; i++)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			else
			{
				for (int i = output.Count - 1; i >= 0; i--)
				{
					outputLines.Append(output[i]).Append("\n");
				}
			}
			return outputLines.ToString();
		}
	}
}
