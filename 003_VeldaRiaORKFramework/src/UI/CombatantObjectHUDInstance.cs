using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Combatant HUD instance class.
    /// </summary>
    public class CombatantObjectHUDInstance : HUDInstance, IHUDDrop
    {
        /// <summary>
        /// Type settings reference.
        /// </summary>
        protected CombatantObjectHUDSetting typeSettings;
        /// <summary>
        /// The combatant.
        /// </summary>
        protected Combatant combatant;
        /// <summary>
        /// The hud.
        /// </summary>
        protected IHUD hud;
        /// <summary>
        /// True, if in range.
        /// </summary>
        protected bool inRange = true;
        /// <summary>
        /// True, if reset.
        /// </summary>
        protected bool reset = false;
        /// <summary>
        /// Remaining display time in seconds.
        /// </summary>
        protected float displayTime = -1f;

        /// ------------------------------
        /// Constructor
        /// ------------------------------
        public CombatantObjectHUDInstance(HUDSetting settings, CombatantObjectHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;

            this.isCalled = true;

            // Created once without a user; SetCombatant later reinitializes this same HUD for a
            // combatant.
            this.hud = this.CreateHUD();

            // Runs while the combatant is still null, so no status callback is registered yet.
            this.Register();
        }

        /// ------------------------------
        /// Combatant Limited Time Display
        /// ------------------------------
        /// <summary>
        /// Register this instance for calling.
        /// </summary>
        public override void Register()
        {
            // The status callback is tied to the current combatant, so SetCombatant must
            // unregister before swapping the combatant and register after.
            base.Register();

            if (this.combatant != null)
            {
                if (this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay)
                {
                    this.typeSettings.limitedTimeDisplay.Register(this.combatant, this.StatusChanged);
                }
            }
        }
        /// <summary>
        /// Unregisters this instance from calling.
        /// </summary>
        public override void Unregister()
        {
            base.Unregister();

            if (this.combatant != null)
            {
                if (this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay)
                {
                    this.typeSettings.limitedTimeDisplay.Unregister(this.combatant, this.StatusChanged);
                }
            }
        }

        /// <summary>
        /// Called, when the combatant status changed.
        /// </summary>
        public virtual void StatusChanged()
        {
            // Opens a display window; IsVisible stays true only while displayTime is above zero.
            this.displayTime = this.typeSettings.limitedTimeDisplay.displayTime;
        }

        /// <summary>	
        /// Gets the UIBase the cursor is over to. Otherwise returns null.
        /// </summary>
        /// <returns>The UIBase.</returns>
        public override IUIBase GetCursorOver()
        {
            if (this.hud != null && this.hud.IsCursorOver)
            {
                return this.hud;
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:VeldaRia.ORKFramework.UI.CombatantObjectHUDInstance"/> is reset.
        /// </summary>
        /// <value>true</value>
        /// <c>false</c>
        /// <see langword="true" />
        /// <see langword="false" />
        public virtual bool IsReset
        {
            get
            {
                // True only after Close ran while the instance was still open, and cleared by the
                // next SetCombatant.
                return this.isOpen && this.reset;
            }
        }

        /// <summary>
        /// Creates the HUD.
        /// </summary>
        protected virtual IHUD CreateHUD()
        {
            IHUD result = this.typeSettings.CreateHUD(this.settings) as IHUD;
            if (result != null)
            {
                // Starts with no user and the default input ID, until a combatant is set.
                result.Init(null, this.settings.inputID.GetInputID());
                if (this.isOpen)
                {
                    result.Open();
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the combatant.
        /// </summary>
        /// <param name="combatant">Combatant.</param>
        public virtual void SetCombatant(Combatant combatant)
        {
            // Unregister and Register wrap the assignment so the status callback moves from the
            // old combatant to the new one.
            this.Unregister();

            this.combatant = combatant;

            this.Register();

            // Needs hud to be non-null; the constructor may have left it null if creation failed.
            this.hud.Init(this.combatant, (this.combatant != null ? this.settings.inputID.GetInputID(this.combatant, this.combatant) : this.settings.inputID.GetInputID()));

            if (this.combatant != null && this.combatant.GameObject != null)
            {
                this.hud.ScreenOffset = this.typeSettings.offset;
                // The HUD follows a child of the combatant's object; without an object it has no
                // anchor and no offset.
                this.hud.AtGameObject = this.typeSettings.childObject.GetChild(this.combatant.GameObject);
            }
            else
            {
                this.hud.ScreenOffset = Vector2.zero;
                this.hud.AtGameObject = null;
            }

            // Clears the flag set in Close, so IsReset reports false for the new combatant.
            this.reset = false;
        }

        /// ------------------------------
        /// Drop
        /// ------------------------------
        /// <summary>
        /// Called, if a drop on the hud happened.
        /// </summary>
        /// <param name="origin">HUD.</param>
        /// <param name="drag">Drag information.</param>
        public virtual bool DropReceived(IHUD origin, DragInfo drag)
        {
            if (this.hud == origin)
            {
                if (this.typeSettings.enableDrop && drag.Origin != null)
                {
                    return drag.Origin.DroppedOnObject(this.combatant, drag);
                }
            }

            return false;
        }

        /// ------------------------------
        /// Tick
        /// ------------------------------
        /// <summary>
        /// Called, if the instance is visible.
        /// </summary>
        protected override bool IsVisible()
        {
            // With limited time display the HUD shows only inside the window that StatusChanged
            // opens.
            if (this.hud != null && Maki.Game.Running &&
                this.combatant != null && this.combatant.GameObject != null &&
                (!this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay || this.displayTime > 0f))
            {
                // The range result is stored in inRange, and the cheaper null checks above are
                // done first.
                this.CheckPlayerRangeStatus();
                if (this.inRange &&
                    this.combatant.Object.IsVisible &&
                    this.typeSettings.gameState.Check() &&
                    this.typeSettings.variableCondition.CheckVariables(this.call) &&
                    this.IsCursorOver() &&
                    this.typeSettings.CheckCombatant(this.combatant))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Checks the player range status.
        /// </summary>
        public virtual void CheckPlayerRangeStatus()
        {
            this.inRange = this.typeSettings.displayRange.CheckRange(this.combatant.GameObject);
        }

        /// <summary>
        /// Checks if the combatant is cursor over.
        /// </summary>
        /// <returns><c>true</c>, if cursor over, <c>false</c> otherwise.</returns>
        public virtual bool IsCursorOver()
        {
            if (this.typeSettings.cursorOver)
            {
                if (this.typeSettings.cursorOverReverse)
                {
                    if (this.combatant != null && 
                        this.combatant.GameObject != null)
                    {
                        if (Maki.UI.CursorTransform != null &&
                            (!this.typeSettings.cursorOverUIBlocks || !Maki.UI.IsCursorOver))
                        {
                            // Reverse mode is visible when the cursor is not over this combatant's
                            // root object and not over its grid cell.
                            return (this.combatant.GameObject.transform.root != Maki.UI.CursorTransform.root && (!this.typeSettings.cursorOverCell || !this.IsCursorOverCell()));
                        }
                        // With no cursor object, or UI in the way while UI blocks, reverse mode
                        // counts as not over the combatant and stays visible.
                        return true;
                    }
                    return false;
                }

                // The cursor over this HUD box keeps it visible, even when UI would block and the
                // cursor has left the combatant.
                var overHUD = (this.typeSettings.cursorOverHUD && this.IsCursorOverHUD());
                return (this.combatant != null && 
                    this.combatant.GameObject != null && 
                    Maki.UI.CursorTransform != null && 
                    ((!this.typeSettings.cursorOverUIBlocks || !Maki.UI.IsCursorOver) || overHUD) && 
                    (overHUD || (this.combatant.GameObject.transform.root == Maki.UI.CursorTransform.root || (this.typeSettings.cursorOverCell && this.IsCursorOverCell()))));
            }

            // Without cursor-over settings the check always passes.
            return true;
        }
        /// <summary>
        /// Checks  if the cursor is over the combatant cell.
        /// </summary>
        /// <returns><c>true</c>, if cursor over cell, <c>false</c> otherwise.</returns>
        protected virtual bool IsCursorOverCell()
        {
            if (ORK.Battle.Grid != null)
            {
                if (this.combatant != null && this.combatant.Grid.Cell != null)
                {
                    // Compares the cell with the cursor's parent; the caller only gets here after
                    // checking CursorTransform for null.
                    return (this.combatant.Grid.Cell.transform == Maki.UI.CursorTransform.parent);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the cursor is over the hud instance.
        /// </summary>
        /// <returns><c>true</c>, if cursor over hud, <c>false</c> otherwise.</returns>
        protected virtual bool IsCursorOverHUD()
        {
            return (Maki.UI.CursorOverBox != null && Maki.UI.CursorOverBox == this.hud);
        }

        /// <summary>
        /// Tick this instance.
        /// </summary>
        public override void Tick()
        {
            // Counts down in Tick and not in TickVisible, so the time also runs out while the HUD
            // is hidden.
            if (this.displayTime > 0f)
            {
                this.displayTime -= Time.unscaledDeltaTime;
            }

            base.Tick();
        }

        /// <summary>
        /// Called, if the instance is visible.
        /// </summary>
        protected override void TickVisible()
        {
            if (this.hud != null)
            {
                // combatant.UI is read before the null check on the next line; IsVisible only lets
                // this run with a combatant set.
                this.hud.TintColor = this.combatant.UI.Color;
                if (this.combatant != null && this.combatant.GameObject != null)
                {
                    this.hud.ScreenOffset = this.typeSettings.offset;
                    this.hud.AtGameObject = typeSettings.childObject.GetChild(this.combatant.GameObject);
                }
                else
                {
                    this.hud.ScreenOffset = Vector2.zero;
                    this.hud.AtGameObject = null;
                }
            }
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        protected override void Open()
        {
            if (this.hud != null)
            {
                this.hud.Open();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override void Close()
        {
            if (this.hud != null)
            {
                this.hud.Close();
            }

            // Marks the instance as reset after a close, read through IsReset.
            this.reset = true;
        }

        /// <summary>
        /// Removes the hud.
        /// </summary>
        public virtual void Remove()
        {
            if (this.hud != null)
            {
                // Marked before closing, so the HUD is removed once its close finishes.
                this.hud.SetRemoveAfterClose();
                this.hud.Close();
            }
        }

        /// <summary>
        /// Gets the hud.
        /// </summary>
        /// <returns>The hud.</returns>
        public override IUIBase GetHUD()
        {
            return this.hud;
        }
    }
}
