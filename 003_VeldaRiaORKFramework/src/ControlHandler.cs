/*
 * Coordinates runtime control for the player and camera, blocking counters, battle state and the
 * per-frame input routine. ControlledPlayer and the two control type properties swap components by
 * removing them from the current object before adding them back. Menu, shop, move AI, control map
 * and battle states are counters changed by signed deltas. Menu and shop changes re-sync Makinom's
 * control enabling and fire its blocked events, and battle changes fire the BattleStart and
 * BattleEnd events. Tick runs cursor hover and clicks over combatants and grid cells, then target
 * selection, battle menu keys, member switching and, last, the leader's control maps.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

using System;

namespace VeldaRia.ORKFramework {
    // handles all player, combatant and campera controls
    public class ControlHandler {
        #region Fields
        /// <summary>
        /// Set by InitCursor from the global cursor settings and exposed through Cursor.
        /// </summary>
        protected CursorSettings cursorSettings;

        // The game object whose player components are currently being controlled.
        protected UnityEngine.GameObject controlledPlayer;

        /// <summary>
        /// Object passed to the BaseCameraControl components by SetCameraControlTarget; Clear sets
        /// it back to null.
        /// </summary>
        protected UnityEngine.GameObject cameraControlTarget;

        /// <summary>
        /// Combatant whose target cursors Tick last set up, so SetCursors runs only when the target
        /// user changes.
        /// </summary>
        protected Combatant lastTargetUser;

        /// <summary>
        /// Backing delegate for PlayerChanged, called with the new object first and the old one
        /// second.
        /// </summary>
        protected PlayerObjectChanged playerChangedHandler;

        /// <summary>
        /// Called by SetInBattle when the battle counter moves from not in battle to in battle.
        /// </summary>
        protected Notify battleStartHandler;
        /// <summary>
        /// Called by ClearInBattle and by Clear, including when no battle was running.
        /// </summary>
        protected Notify battleEndHandler;
        #endregion


        #region Events
        // A event that gets fired when the controlled player changes.
        public event PlayerObjectChanged PlayerChanged {
            add {
                this.playerChangedHandler += value;
            }
            remove {
                this.playerChangedHandler -= value;
            }
        }

        public event Notify BattleStart {
            add {
                this.battleStartHandler += value;
            }
            remove {
                this.battleStartHandler -= value;
            }
        }

        public event Notify BattleEnd {
            add {
                this.battleEndHandler += value;
            }
            remove {
                this.battleEndHandler -= value;
            }
        }
        #endregion
        
        
        #region Constructor/Destructor
        /// <summary>
        /// Shows the default cursor as soon as the handler is created.
        /// </summary>
        public ControlHandler() {
            this.InitCursor();
        }
        #endregion
        
        
        #region Functions
        public virtual void InitCursor() {
            this.cursorSettings = ORK.CursorSettings;
            this.cursorSettings.ShowCursor(CursorType.Default);
        }
        
        /// <summary>
        /// Returns the handler to a fresh state for a new game. The menu and shop counters are
        /// reset separately by RestoreControl.
        /// </summary>
        public virtual void Clear() {
            Maki.Game.Interactions.ClearInteractionControllers();
            
            this.inBattle = 0;
            if(this.battleEndHandler != null == true) {
                this.battleEndHandler();
            }
            this.blockMoveAI = 0;
            this.blockControlMaps = 0;
            
            // Assigning through the property, not the field, removes the player components from
            // the old object and fires PlayerChanged.
            this.ControlledPlayer = null;

            this.cameraControlTarget = null;

            // Re-reads the global cursor settings and shows the default cursor again.
            this.InitCursor();
        }
        
        public virtual void SceneLoaded() {
            Cursor.ShowCursor(CursorType.Default);
        }
        #endregion
        
        
        #region Member Properties
        public virtual CursorSettings Cursor {
            get {
                return this.cursorSettings;
            }
        }
        #endregion
        
        
        #region Player Control
        /* player controls */
        protected bool overridePlayerControl = false;
        /// <summary>
        /// Only read while overridePlayerControl is true; otherwise the game controls' configured
        /// type applies.
        /// </summary>
        protected PlayerControlType playerControlType = PlayerControlType.None;

        public virtual PlayerControlType PlayerControlType {
            get {
                if(this.overridePlayerControl == true) {
                    return this.playerControlType;
                }
                return ORK.GameControls.playerControl.type;
            }
            
            set {
                // The value is compared against the effective type. If the configured type is
                // already equal to the new value, nothing happens and no override is recorded.
                if(this.PlayerControlType != value) {
                    // first remove controls on the controlled object, so that the new components 
                    // can be added afterwards and do not affect the old ones
                    if(this.controlledPlayer != null) {
                        ORK.GameControls.playerControl.RemoveControlComponent(this.controlledPlayer);
                        this.playerControlType = value;
                        this.overridePlayerControl = true;
                        ORK.GameControls.playerControl.AddControlComponent(this.controlledPlayer);
                    } else {
                        // With no controlled player, only the value and the override flag are set.
                        this.playerControlType = value;
                        // Without an object the components are not touched, and they are added
                        // when the next player is assigned.
                        this.overridePlayerControl = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Drops the override and re-adds components on the controlled player so the configured
        /// type applies again. It does nothing when no override is active.
        /// </summary>
        public virtual void ResetPlayerControlType() {
            if(this.overridePlayerControl == true) {
                if(this.controlledPlayer != null) {
                    ORK.GameControls.playerControl.RemoveControlComponent(this.controlledPlayer);
                    this.overridePlayerControl = false;
                    ORK.GameControls.playerControl.AddControlComponent(this.controlledPlayer);
                } else {
                    this.overridePlayerControl = false;
                }
            }
        }
        #endregion
        
        
        #region Camera Control
        /* camera controls */
        protected bool overrideCameraControl = false;
        protected CameraControlType cameraControlType = CameraControlType.None;

        /// <summary>
        /// Mirrors PlayerControlType, but swaps components on Maki.Game.Camera's game object
        /// instead of the controlled player.
        /// </summary>
        public virtual CameraControlType CameraControlType {
            get {
                if(this.overrideCameraControl == true) {
                    return this.cameraControlType;
                }
                return ORK.GameControls.cameraControl.type;
            }
            set {
                // As with the player type, setting the value the effective type already has leaves
                // the override flag unchanged.
                if(this.CameraControlType != value) {
                    // first remove controls on the controled object, so that the new components 
                    // can be added afterwards and do not affect the old ones
                    if(Maki.Game.Camera != null) {
                        ORK.GameControls.cameraControl.RemoveControlComponent(Maki.Game.Camera.gameObject);
                        this.cameraControlType = value;
                        this.overrideCameraControl = true;
                        ORK.GameControls.cameraControl.AddControlComponent(Maki.Game.Camera.gameObject);
                    } else {
                        this.cameraControlType = value;
                        this.overrideCameraControl = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Drops the camera override, and re-adds the camera components when a camera exists.
        /// </summary>
        public virtual void ResetCameraControlType() {
            if(this.overrideCameraControl == true) {
                if(Maki.Game.Camera != null) {
                    ORK.GameControls.cameraControl.RemoveControlComponent(Maki.Game.Camera.gameObject);
                    this.overrideCameraControl = false;
                    ORK.GameControls.cameraControl.AddControlComponent(Maki.Game.Camera.gameObject);
                } else {
                    this.overrideCameraControl = false;
                }
            }
        }
        #endregion
        
        
        #region Targets
        public virtual UnityEngine.GameObject ControlledPlayer {
            get {
                return this.controlledPlayer;
            }
            
            set {
                // Assigning the same object again does nothing, so camera events are not cleared
                // and no event fires.
                if(this.controlledPlayer != value) {
                    // clear all cam effect events
                    Maki.Control.ClearCameraEvents(true);

                    // Kept so PlayerChanged handlers receive the previous object.
                    UnityEngine.GameObject old = this.controlledPlayer;
                    
                    // first remove controls on the controlled object, so that the new components 
                    // can be added afterwards and do not affect the old ones
                    if(this.controlledPlayer != null) {
                        ORK.GameControls.RemovePlayerComponents(this.controlledPlayer);
                    }
                    
                    this.controlledPlayer = value;
                    // Keeps Makinom's player reference in step with the controlled object,
                    // including when it is null.
                    Maki.Game.Player.SetPlayer(this.controlledPlayer, false, false, false, false);

                    if(this.controlledPlayer != null) {
                        ORK.GameControls.AddPlayerComponents(this.controlledPlayer);
                    }
                    
                    if(this.playerChangedHandler != null == true) {
                        this.playerChangedHandler(this.controlledPlayer, old);
                    }
                }
            }
        }
        
        /// <summary>
        /// Falls back to null when the active group has no leader, which removes components from
        /// the current player.
        /// </summary>
        public virtual void ResetControlledPlayer() {
            if(ORK.Game.ActiveGroup.Leader != null) {
                this.ControlledPlayer = ORK.Game.ActiveGroup.Leader.GameObject;
            } else {
                this.ControlledPlayer = null;
            }
        }
        #endregion


        #region Camera Targeting
        public virtual UnityEngine.GameObject CameraControlTarget {
            get {
                return this.cameraControlTarget;
            }
        }

        /// <summary>
        /// Returns true only when the target actually changed. Only camera controls deriving from
        /// BaseCameraControl receive the new target and transition.
        /// </summary>
        public virtual bool SetCameraControlTarget(UnityEngine.GameObject target, 
                                                   CameraControlTargetTransition transition) {
            if(this.cameraControlTarget != target) {
                this.cameraControlTarget = target;
                for(int i = 0; i < Maki.Control.CameraControls.Count; i++) {
                    if(Maki.Control.CameraControls[i] is BaseCameraControl) {
                        ((BaseCameraControl)Maki.Control.CameraControls[i]).SetCameraControlTarget(
                            target, transition);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only on the BaseCameraControl components; the stored cameraControlTarget keeps its
        /// value.
        /// </summary>
        public virtual void ResetCameraControlTarget(CameraControlTargetTransition transition) {
            for(int i = 0; i < Maki.Control.CameraControls.Count; i++) {
                if(Maki.Control.CameraControls[i] is BaseCameraControl) {
                    ((BaseCameraControl)Maki.Control.CameraControls[i]).ResetCurrentCameraTarget(
                        transition);
                }
            }
        }

        /// <summary>
        /// True as soon as any BaseCameraControl reports a running target transition.
        /// </summary>
        public virtual bool IsCameraTargetTransition() {
            for(int i = 0; i < Maki.Control.CameraControls.Count; i++) {
                if(Maki.Control.CameraControls[i] is BaseCameraControl &&
                   ((BaseCameraControl)Maki.Control.CameraControls[i]).IsCameraTargetTransition == true) {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region User Controls
        /// <summary>
        /// Each counter is a nesting count. For example, two open menus give 2, and after one
        /// closes the value is 1, so control stays blocked until the second closes.
        /// </summary>
        protected int menuBlock = 0;
        protected int shopBlock = 0;
        protected int blockMoveAI = 0;
        protected int blockControlMaps = 0;
        #endregion


        #region Control Blocking
        /// <summary>
        /// Zeroes the menu and shop counters directly, without re-syncing Maki.Control's enabling
        /// or firing the blocked events that SetMenuBlock and SetShopBlock do.
        /// </summary>
        public virtual void RestoreControl() {
            this.menuBlock = 0;
            this.shopBlock = 0;
        }
        #endregion
        
        
        #region Player Blocking
        /// <summary>
        /// Player and camera blocking use the same two counters, so any open menu or shop blocks
        /// both.
        /// </summary>
        public virtual Boolean IsPlayerControlBlocked() {
            return (this.menuBlock > 0 || this.shopBlock > 0);
        }


        public virtual Boolean IsCameraControlBlocked() {
            return (this.menuBlock > 0 || this.shopBlock > 0);
        }
        #endregion


        #region Menu State
        /// <summary>
        /// Derived from Makinom's control state rather than from menuBlock, so it can be true with
        /// no ORK menu open.
        /// </summary>
        public virtual Boolean MenuBlocked {
            get {
                return (Maki.Control.Blocked == true || Maki.Control.ChangingScene == true ||
                        Maki.Control.IsMachineBlocked == true);
            }
        }


        public virtual Boolean InMenu {
            get {
                return (this.menuBlock > 0);
            }
        }


        /// <summary>
        /// Both old blocked states are read before the counter changes and passed to the Fire
        /// calls. The counter is clamped at zero, so a count of 1 with add of -3 ends at 0.
        /// </summary>
        public virtual void SetMenuBlock(Int32 add) {
            Boolean oldPlayer = Maki.Control.Blocked;
            Boolean oldCam = Maki.Control.CameraBlocked;

            this.menuBlock += add;

            if(this.menuBlock < 0) {
                this.menuBlock = 0;
            }

            // Controls are re-enabled or disabled after every change, even when the counter did
            // not cross zero.
            Maki.Control.EnablePlayerControls(!Maki.Control.Blocked);
            Maki.Control.EnableCameraControls(!Maki.Control.CameraBlocked);
            Maki.Control.FirePlayerControlBlocked(oldPlayer);
            Maki.Control.FireCameraControlBlocked(oldCam);
        }
        #endregion


        #region Shop State
        public virtual Boolean InShop {
            get {
                return (this.shopBlock > 0);
            }
        }


        /// <summary>
        /// Same sequence as SetMenuBlock, using the shop counter.
        /// </summary>
        public virtual void SetShopBlock(Int32 add) {
            Boolean oldPlayer = Maki.Control.Blocked;
            Boolean oldCam = Maki.Control.CameraBlocked;

            this.shopBlock += add;

            if(this.shopBlock < 0) {
                this.shopBlock = 0;
            }

            Maki.Control.EnablePlayerControls(!Maki.Control.Blocked);
            Maki.Control.EnableCameraControls(!Maki.Control.CameraBlocked);
            Maki.Control.FirePlayerControlBlocked(oldPlayer);
            Maki.Control.FireCameraControlBlocked(oldCam);
        }
        #endregion


        #region AI Blocking
        public virtual Boolean MoveAIBlocked {
            get {
                return (this.blockMoveAI > 0);
            }
        }


        /// <summary>
        /// Clamped at zero like the other counters, but no controls are re-enabled and no event
        /// fires.
        /// </summary>
        public virtual void SetBlockMoveAI(Int32 add) {
            this.blockMoveAI += add;
            if(this.blockMoveAI < 0) {
                this.blockMoveAI = 0;
            }
        }
        #endregion


        #region Control Map Blocking
        public virtual Boolean ControlMapsBlocked {
            get {
                return (this.blockControlMaps > 0);
            }
        }


        /// <summary>
        /// Clamped at zero; Tick skips the leader's control maps while this count is above zero.
        /// </summary>
        public virtual void SetBlockControlMaps(Int32 add) {
            this.blockControlMaps += add;
            if(this.blockControlMaps < 0) {
                this.blockControlMaps = 0;
            }
        }
        #endregion
        
        
        #region Battle
        /// <summary>
        /// Battle nesting count; InBattle is true while it is above zero.
        /// </summary>
        protected int inBattle = 0;
        
        public virtual Boolean InBattle {
            get {
                return (this.inBattle > 0);
            }
        }
        
        /// <summary>
        /// Events fire only when InBattle flips. For example, 0 with add 1 spawns the group if the
        /// conditions hold and fires BattleStart, and 1 with add 1 only raises the count to 2. Then
        /// 2 with add -2 flips to false and calls ClearBattle and ClearInBattle.
        /// </summary>
        public virtual void SetInBattle(Int32 add) {
            Boolean old = this.InBattle;
            
            // In real-time battles with the player group limited to battle areas, the group is
            // spawned on the first entry only, before the counter rises.
            if(ORK.Battle.IsRealTime() == true && 
               ORK.GameSettings.playerGroup.onlyInBattleArea == true && 
               this.inBattle == 0 && add > 0) {
                ORK.Access.Group.SpawnGroup(ORK.Game.ActiveGroup, true, false);
            }
            
            this.inBattle += add;
            
            if(old != this.InBattle) {
                if(this.InBattle == true) {
                    if(this.battleStartHandler != null == true) {
                        this.battleStartHandler();
                    }
                } else {
                    ORK.Battle.ClearBattle();
                    this.ClearInBattle();
                }
            }
        }
        
        /// <summary>
        /// Counterpart of the spawn in SetInBattle: the group instances are destroyed under the
        /// same real-time and battle-area settings.
        /// </summary>
        public virtual void ClearInBattle() {
            this.inBattle = 0;

            if(this.battleEndHandler != null == true) {
                this.battleEndHandler();
            }
            
            if(ORK.Battle.IsRealTime() == true && ORK.GameSettings.playerGroup.onlyInBattleArea == true) {
                ORK.Access.Group.DestroyInstances(ORK.Game.ActiveGroup, false);
            }
        }

        /// <summary>
        /// Does nothing while a UI drag is in progress. Interacted reports a click or touch and
        /// writes its screen position into offset, which then replaces the mouse position as the
        /// ray origin.
        /// </summary>
        public void CheckBattleCursorOver() {
            UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
            if(Maki.UI.Drag.IsDragging == false) {
                Boolean clicked = ORK.TargetSettings.targetMouseTouch.Interacted(ref offset);

                Boolean cursorOver = false;
                Boolean overGrid = false;

                UnityEngine.Camera cam = Maki.Game.Camera;
                // No ray is cast while the cursor is over UI or no camera exists, so hover is
                // cleared below.
                if(cam != null && Maki.UI.IsCursorOver == false) {
                    UnityEngine.Ray ray = cam.ScreenPointToRay(clicked ? offset : UnityEngine.Input.mousePosition);

                    RaycastOutput hit;
                    if(RaycastHelper.Raycast(ray.origin, ray.direction, out hit, 
                                             ORK.TargetSettings.targetRayDistance, 
                                             ORK.TargetSettings.targetLayerMask) == true) {
                        Combatant hitCom = ORKComponentHelper.GetCombatant(hit.transform.gameObject);

                        // hit a grid cell
                        if(ORK.Battle.Grid != null) {
                            // A combatant that was hit selects its own cell. Otherwise the nearest
                            // cell within twice the cell radius of the hit point is selected, and
                            // with targetUseGridCell the combatant standing on it becomes the
                            // target.
                            if(hitCom != null) {
                                ORK.BattleGridSettings.TargetCellSelectionCursor(hitCom.Grid.Cell);
                                overGrid = true;
                            } else {
                                BattleGridCellComponent nearest = ORK.Battle.Grid.GetNearestCell(
                                    hit.point, ORK.BattleGridSettings.CellRadius * 2, null);
                                ORK.BattleGridSettings.TargetCellSelectionCursor(nearest);
                                overGrid = true;

                                if(nearest != null && ORK.TargetSettings.targetUseGridCell == true) {
                                    hitCom = nearest.Combatant;
                                }
                            }
                        }


                        if(hitCom != null) {
                            cursorOver = true;
                            
                            // Hides the blinking preview when the cursor moves to a different
                            // combatant while a preview is active and both blink settings are on.
                            if(ORK.TextDisplaySettings.preview.blinkPreview == true && 
                               ORK.TextDisplaySettings.preview.blinkTargetCursorOverReset == true && 
                               ORK.Battle.CursorOverCombatant != hitCom && 
                               ORK.Game.Previews.Preview != null) {
                                ORK.Game.Previews.PreviewBlinkVisible = false;
                            }

                            // A click and a hover are exclusive, and a sound plays only when the
                            // battle accepts the click or hover change.
                            if(clicked == true) {
                                if(ORK.Battle.CombatantClicked(hitCom) == true) {
                                    Maki.UIBoxes.audio.PlayAccept();
                                }
                            } else {
                                if(ORK.Battle.CombatantCursorOver(hitCom) == true) {
                                    Maki.UIBoxes.audio.PlayCursorMove();
                                }
                            }
                        }
                    }
                }
                
                // Clears the battle's hover combatant whenever no combatant was found this call.
                if(cursorOver == false) {
                    ORK.Battle.CombatantCursorOver(null);
                }
                // Removes the grid selection cursor only while in battle with a grid, when the ray
                // did not land on it.
                if(overGrid == false && ORK.Control.InBattle == true && ORK.Battle.Grid != null) {
                    ORK.BattleGridSettings.TargetCellSelectionCursor(null);
                }
            }
        }
        
        /// <summary>
        /// In real-time battles with switchPlayerRealTime, control moves to the next or previous
        /// controllable member (change gives the direction). Otherwise only the battle menu user
        /// index changes.
        /// </summary>
        public virtual void SwitchBattleMenu(int change, 
                                             Combatant player,
                                             Boolean onlyBattle, 
                                             Boolean notDead,
                                             Boolean switchPlayerRealTime) {
            // switch hero during battle
            if(ORK.Battle.IsRealTime() & switchPlayerRealTime == true) {
                Combatant com = ORK.Game.ActiveGroup.GetOffsetControllable(player, change, onlyBattle, 
                                                                           notDead);
                if(com != null && com != player) {
                    // Player action blocks follow the controlled member. Leaving a member who is
                    // acting releases one block, and switching to one who is acting adds one.
                    if(player.Actions.ActionState == CombatantActionState.InAction) {
                        ORK.Battle.DoPlayerActionsBlock(-1);
                    }
                    
                    if(com.Actions.ActionState == CombatantActionState.InAction) {
                        ORK.Battle.DoPlayerActionsBlock(1);
                    }
                    
                    player.Battle.EndBattleMenu(true);
                    ORK.Game.PlayerHandler.SetPlayer(com, (change > 0));
                    // Opens action choice on the newly controlled member after the old member's
                    // battle menu is closed.
                    com.Actions.ChooseAccess(true, true);
                }
            } else {
                ORK.Battle.ChangeMenuUserIndex(change);
            }
            
            // Input axes are reset after either path so the same switch key press is not read
            // again.
            Maki.InputKeys.ResetInputAxes(true);
        }

        
        /// <summary>
        /// Changes the controlled member outside the battle menu and keeps the same action-block
        /// bookkeeping as SwitchBattleMenu. The battle menu is ended only in real-time battles, and
        /// interaction controllers are cleared afterwards.
        /// </summary>
        public virtual void SwitchMember(int change, Combatant player, Boolean onlyBattle, Boolean notDead) {
            Combatant com = ORK.Game.ActiveGroup.GetOffsetControllable(player, change, onlyBattle, notDead);
            if(com != null && com != player) {
                if(player.Actions.ActionState == CombatantActionState.InAction) {
                    ORK.Battle.DoPlayerActionsBlock(-1);
                }

                if(com.Actions.ActionState == CombatantActionState.InAction) {
                    ORK.Battle.DoPlayerActionsBlock(1);
                }

                if(ORK.Battle.IsRealTime()) {
                    player.Battle.EndBattleMenu(true);
                }
                ORK.Game.PlayerHandler.SetPlayer(com, (change > 0));

                Maki.Game.Interactions.ClearInteractionControllers();
            }
        }
        #endregion



        /// <summary>
        /// Returns before anything else while the game is not running. Cursor hover is checked even
        /// while paused, but everything after it needs an unpaused game, no machine block and a
        /// group leader.
        /// </summary>
        public virtual void Tick(Boolean interacted) {
            if(Maki.Game.Running == false) {
                return;
            }
            this.CheckBattleCursorOver();
            
            if(Maki.Game.Paused == false && Maki.Control.IsMachineBlocked == false) {
                Combatant player = ORK.Game.ActiveGroup.Leader;

                if(player != null) {
                    Boolean uiControlled = Maki.UI.IsControledBoxVisible();

                    // group target selection
                    if(ORK.TargetSettings.groupTargetSelection.Length != 0) {
                        for(int i = 0; i < ORK.TargetSettings.groupTargetSelection.Length; i++) {
                            ORK.TargetSettings.groupTargetSelection[i].Tick(player, uiControlled, i, 
                                                                            player.Group.SelectedTargets);
                        }
                    }

                    // individual target selection
                    if(ORK.TargetSettings.individualTargetSelection.Length != 0) {
                        // During a running battle the menu user owns individual targeting;
                        // otherwise, or without a menu user, the leader does.
                        Combatant targetUser = null; 

                        if(ORK.Battle.IsBattleRunning() == true) {
                            targetUser = ORK.Battle.GetMenuUser();
                        }
                        
                        if(targetUser == null) {
                            targetUser = player;
                        }

                        if(this.lastTargetUser != targetUser) {
                            this.lastTargetUser = targetUser;
                            this.lastTargetUser.SelectedTargets.SetCursors();
                        }
                        for(int i = 0; i < ORK.TargetSettings.individualTargetSelection.Length; i++) {
                            ORK.TargetSettings.individualTargetSelection[i].Tick(targetUser, uiControlled, i, 
                                                                        targetUser.SelectedTargets);
                        }
                    }

                    // battle controls
                    if(ORK.Battle.IsBattleRunning() == true && ORK.Battle.MenuActive == true) {
                        // Ability level keys take precedence over member switching in the same
                        // tick; member switching in the menu needs more than one menu user and the
                        // matching battle system type.
                        if(ORK.GameControls.nextLevelKey.GetButtonSilent()) {
                            ORK.Battle.ChangeMenuAbilityLevel(1);
                        } else if(ORK.GameControls.previousLevelKey.GetButtonSilent()) {
                            ORK.Battle.ChangeMenuAbilityLevel(-1);
                        } else if(ORK.GameControls.switchMenuUser == true && ORK.Battle.MenuCount > 1 &&
                                  (ORK.GameControls.switchMenuActiveTime == true && 
                                   ORK.Battle.IsActiveTime() == true ||
                                   ORK.GameControls.switchMenuRealTime == true && 
                                   ORK.Battle.IsRealTime() == true)) {
                            // switch menu user
                            if(ORK.GameControls.nextMemberKey.GetButton() == true) {
                                this.SwitchBattleMenu(1, player, ORK.GameControls.switchOnlyBattle,
                                                      ORK.GameControls.switchNotDead,
                                                      ORK.GameControls.switchPlayer);
                                // Returning ends the tick so member switching and control maps do
                                // not also react to the same key press.
                                return;
                            } else if(ORK.GameControls.previousMemberKey.GetButton() == true) {
                                this.SwitchBattleMenu(-1, player, ORK.GameControls.switchOnlyBattle,
                                                      ORK.GameControls.switchNotDead,
                                                      ORK.GameControls.switchPlayer);
                                return;
                            }
                        }
                    }

                    // switch members
                    if(ORK.GameControls.switchPlayer == true && 
                       ((player.Battle.InBattle == false && ORK.GameControls.switchField == true && 
                         Maki.Control.Blocked == false) ||
                         (player.Battle.InBattle == true && ORK.Control.InBattle == true && 
                          ORK.Battle.IsBattleRunning() == true && 
                          ORK.GameControls.switchBattleSystem.Check() == true))) {
                        // Member switching is allowed in the field when control is not blocked, or
                        // in a running battle when the battle system check passes.
                        if(ORK.GameControls.nextMemberKey.GetButton() == true) {
                            this.SwitchMember(1, player, ORK.GameControls.switchOnlyBattle, 
                                              ORK.GameControls.switchNotDead);
                            return;
                        } else if(ORK.GameControls.previousMemberKey.GetButton() == true) {
                            this.SwitchMember(-1, player, ORK.GameControls.switchOnlyBattle, 
                                              ORK.GameControls.switchNotDead);
                            return;
                        }
                    }

                    // control maps
                    if(interacted == false && this.ControlMapsBlocked == false) {
                        // check control maps when the battle is not running (battle control map execution) or
                        // when real-time and active-time function as before.
                        if(ORK.Battle.IsBattleRunning() == false ||
                            (ORK.Battle.System == null ||
                             ORK.Battle.System.settings.UseControlMap() == false)) {
                            // Leader control maps run only when nothing was interacted with and
                            // control maps are not blocked. Within that, a battle must not be
                            // running, or the battle system must not use its own control map
                            // execution.
                            player.ControlMapTick();
                        }
                    }
                }
            }
        }
    }
}
