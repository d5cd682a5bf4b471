/*
 * Shows one HUD per combatant chosen by the type settings and keeps that set of HUDs in the same
 * order as the combatant list. Player, group and combatant change events only set a dirty flag.
 * The next visible tick then rebuilds the list from the active group leader, the player groups,
 * allies and enemies. Each tick the list is filtered, shifted by the start offset and capped at
 * the maximum length, and `SetCombatants` then creates, reuses, reorders or removes HUDs to match.
 * With limited time display, each combatant's status callback restarts a countdown, and the
 * combatant is shown only while that countdown is positive. A drop on one of the HUDs is passed to
 * the drag origin together with that HUD's combatant.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Combatant HUD instance class.
    /// </summary>
    public class CombatantHUDInstance : HUDInstance, IHUDDrop
    {
        /// <summary>
        /// Type settings reference.
        /// </summary>
        protected CombatantHUDSetting typeSettings;
        /// <summary>
        /// The UI Screen Layout.
        /// </summary>
        protected UIBaseLayout layout;
        /// <summary>
        /// Combatants list.
        /// </summary>
        protected List<CombatantInfo> combatants = new List<CombatantInfo>();
        /// <summary>
        /// List to update.
        /// </summary>
        protected List<Combatant> updateList = new List<Combatant>();
        /// <summary>
        /// True, if the combatants changed.
        /// </summary>
        protected bool combatantsChanged = true;
        /// <summary>
        /// List of huds.
        /// </summary>
        protected List<IHUD> hudList = new List<IHUD>();

        /// ------------------------------
        /// Constructor
        /// ------------------------------
        public CombatantHUDInstance(HUDSetting settings, CombatantHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;

            // The layout is fetched once here. When it is null, `SetCombatants` and `Open` place
            // each box themselves through `SetBoxOffset`, chaining every box to the one before it.
            this.layout = this.typeSettings.layout.GetLayout();

            this.isCalled = true;

            // `combatantsChanged` starts out true, so the first visible tick builds the combatant
            // list even if no change event has fired yet.
            this.Register();
        }

        /// <summary>
        /// Gets the UIBase the cursor is over to. Otherwise returns null.
        /// </summary>
        /// <returns>The UIBase.</returns>
        public override IUIBase GetCursorOver()
        {
            // Returns the first HUD, in display order, that reports the cursor over it, or null if
            // none does.
            for (int i = 0; i < this.hudList.Count; i++)
            {
                if (this.hudList[i].IsCursorOver)
                {
                    return this.hudList[i];
                }
            }

            return null;
        }
        /// <summary>
        /// Creates the HUD.
        /// </summary>
        /// <param name="user">User.</param>
        protected virtual IHUD CreateHUD(object user)
        {
            // The result is cast with `as`, so a created object that is not an `IHUD` gives null.
            // When creation fails, `SetCombatants` inserts nothing for that combatant.
            IHUD result = this.typeSettings.CreateHUD(this.settings) as IHUD;
            if (result != null)
            {
                result.Layout = this.layout;
                // A null user gets the default input ID; any other user gets an input ID looked up
                // for that user.
                result.Init(user, (user != null ? this.settings.inputID.GetInputID(user, user) : this.settings.inputID.GetInputID()));
                // A HUD created while the instance is already displayed opens at once, so newly
                // added combatants appear without waiting for a reopen.
                if (this.isOpen)
                {
                    result.Open();
                }
            }

            return result;
        }

        /// ----------ICalled-------------
        /// <summary>
        /// Register this instance for calling.
        /// </summary>
        public override void Register()
        {
            // The `isRegistered` guard keeps repeated calls from subscribing the handlers twice. A
            // group change and a combatant list change both go to the same dirty-flag handler.
            if (!this.isRegistered)
            {
                this.isRegistered = true;
                ORK.Game.PlayerHandler.Changed += this.PlayerChanged;
                ORK.Game.PlayerHandler.GroupChanged += this.CombatantsChanged;
                ORK.Game.Combatants.Changed += this.CombatantsChanged;
            }
        }
        /// <summary>
        /// Unregisters this instance from calling.
        /// </summary>
        public override void Unregister()
        {
            if (this.isRegistered)
            {
                this.isRegistered = false;
                ORK.Game.PlayerHandler.Changed -= this.PlayerChanged;
                ORK.Game.PlayerHandler.GroupChanged -= this.CombatantsChanged;
                ORK.Game.Combatants.Changed -= this.CombatantsChanged;
            }
        }

        /// ------------------------------
        /// Events
        /// ------------------------------

        /// <summary>
        /// Called, when the player changed.
        /// </summary>
        /// <param name="newPlayer">New player.</param>
        /// <param name="oldPlayer">Old player.</param>
        public virtual void PlayerChanged(Combatant newPlayer, Combatant oldPlayer)
        {
            // Only marks the list dirty; the rebuild happens in the next `TickVisible`, so several
            // events in one frame lead to a single rebuild.
            this.combatantsChanged = true;
        }

        /// <summary>
        /// Called, when the combatants changed.
        /// </summary>
        public virtual void CombatantsChanged()
        {
            this.combatantsChanged = true;
        }

        /// ------------------------------
        /// Combatant Methods
        /// ------------------------------

        /// <summary>
        /// Sets the combatants.
        /// </summary>
        /// <param name="list">List.</param>
        public virtual void SetCombatants(List<Combatant> list)
        {
            // An empty list closes and drops every HUD. `RemoveAt(i--)` keeps the index at 0, so
            // the loop keeps removing the head until `hudList` is empty.
            if (list.Count == 0)
            {
                for (int i = 0; i < this.hudList.Count; i++)
                {
                    // Flagged before closing, so the box is removed once it has closed instead of
                    // staying around for reuse.
                    this.hudList[i].SetRemoveAfterClose();
                    if (this.isOpen)
                    {
                        this.hudList[i].Close();
                    }
                    this.hudList.RemoveAt(i--);
                }
            }
            else
            {
                // Slots before `i` already match `list[0..i-1]`, so the search for `list[i]`
                // starts at `j = i`. For example, with `hudList` [A,B,C] and list [B,C]: B is
                // moved from 1 to 0, giving [B,A,C]; C is moved from 2 to 1, giving [B,C,A]; the
                // tail loop then closes A.
                for (int i = 0; i < list.Count; i++)
                {
                    IHUD current = null;
                    var isNew = false;
                    for (int j = i; j < this.hudList.Count; j++)
                    {
                        if (this.hudList[j].User == list[i])
                        {
                            current = this.hudList[j];
                            // A reused HUD may have been closed earlier. If the instance is open,
                            // the HUD gets the layout again and is reopened.
                            if (this.isOpen && !current.IsOpen)
                            {
                                current.Layout = this.layout;
                                current.Open();
                            }
                            // A match found further down is taken out here. It is reinserted at
                            // `i` through the `isNew` path below, which also asks the layout to
                            // reorder it.
                            if (i != j)
                            {
                                this.hudList.RemoveAt(j);
                                isNew = true;
                            }
                            
                            break;
                        }
                    }
                    // No existing HUD belongs to this combatant, so a new one is created and
                    // already initialised with it.
                    if (current == null)
                    {
                        current = this.CreateHUD(list[i]);
                        isNew = true;
                    }

                    if (current != null)
                    {
                        if (isNew)
                        {
                            // The HUD is inserted at the combatant's position, which keeps
                            // `hudList` index-aligned with `list`.
                            this.hudList.Insert(i, current);
                            if (this.layout != null)
                            {
                                // The layout is told the new position so that the on-screen order
                                // follows the list order.
                                this.layout.Reorder(current, i);
                            }
                        }
                        if (current.User != list[i])
                        {
                            current.Init(list[i], (list[i] != null ? this.settings.inputID.GetInputID(list[i], list[i]) : this.settings.inputID.GetInputID()));
                        }
                        if (this.layout == null)
                        {
                            // With no layout, the box offset is set from its index and the
                            // previous HUD. This is why the previous slot must already be settled
                            // when slot `i` is handled.
                            this.typeSettings.layout.SetBoxOffset(i, current, (i > 0 ? this.hudList[i - 1] : null));
                        }
                        // The tint is taken again from the combatant's UI colour on every sync.
                        current.TintColor = list[i].UI.Color;
                    }
                }
                // Extra HUDs past the list's length are removed from the last index down, so a
                // removal never shifts an entry that is still to be visited.
                if (list.Count < this.hudList.Count)
                {
                    for (int i = this.hudList.Count - 1; i > list.Count - 1; i--)
                    {

                        this.hudList[i].SetRemoveAfterClose();
                        if (this.isOpen)
                        {
                            this.hudList[i].Close();
                        }
                        this.hudList.RemoveAt(i);
                    }
                }
                if (this.layout != null)
                {
                    // The layout is notified once, after all inserts, moves and removals are done.
                    this.layout.ContentChanged();
                }
            }
        }

        /// ------------------------------
        /// IHUDDrop
        /// ------------------------------
        /// <summary>
        /// Called, if a drop on the hud happened.
        /// </summary>
        /// <param name="drag">Drag information.</param>
        /// <returns></returns>
        public virtual bool DropReceived(IHUD origin, DragInfo drag)
        {
            // Drops are handled only when enabled and when the drag has an origin. The result is
            // the origin's answer for the dropped-on HUD's combatant, or false if `origin` is not
            // one of these HUDs.
            if (this.typeSettings.enableDrop && drag.Origin != null)
            {
                for (int i = 0; i < this.hudList.Count; i++)
                {
                    if (this.hudList[i] == origin)
                    {
                        return drag.Origin.DroppedOnObject(this.hudList[i].User, drag);
                    }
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
            // The HUD is visible only while the game runs and both the game state check and the
            // variable condition pass for the current call.
            return (Maki.Game.Running &&
                this.typeSettings.gameState.Check() &&
                this.typeSettings.variableCondition.CheckVariables(this.call));
        }

        /// <summary>
        /// Called, if the instance is visible.
        /// </summary>
        protected override void TickVisible()
        {
            // The combatant list is rebuilt only when flagged. The old info objects are
            // unregistered first, because each registration is bound to that object's own
            // `StatusChanged` delegate.
            if (this.combatantsChanged)
            {
                this.combatantsChanged = false;
                if (this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay)
                {
                    for (int i = 0; i < this.combatants.Count; i++)
                    {
                        this.typeSettings.limitedTimeDisplay.Unregister(
                            this.combatants[i].combatant,
                            this.combatants[i].StatusChanged);
                    }
                }
                //New list
                this.combatants.Clear();
                // Without an active group leader, nothing is collected. The empty update list then
                // makes `SetCombatants` remove every HUD.
                var leader = ORK.Game.ActiveGroup.Leader;
                if (leader != null)
                {
                    if (this.typeSettings.player)
                    {
                        // For the player, either only the leader is added, or only the leader when
                        // the scope is the current one; in both cases the leaders of other player
                        // groups are added when enabled.
                        if (this.typeSettings.onlyLeader || this.typeSettings.playerGroupScope == MenuCombatantScope.Current)
                        {
                            this.combatants.Add(new CombatantInfo(this, leader));

                            if (this.typeSettings.playerOtherGroups)
                            {
                                var groups = ORK.Game.PlayerHandler.GetAllGroups(false);
                                for (int j = 0; j < groups.Count; j++)
                                {
                                    if (groups[j].Leader != null)
                                    {
                                        this.combatants.Add(new CombatantInfo(this, groups[j].Leader));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // One scratch list is reused for every group. It is cleared before
                            // each `GetMembers` call, and null entries are skipped.
                            var list = new List<Combatant>();

                            leader.Group.GetMembers(this.typeSettings.playerGroupScope, ref list);
                            for (int j = 0; j < list.Count; j++)
                            {
                                if (list[j] != null)
                                {
                                    this.combatants.Add(new CombatantInfo(this, list[j]));
                                }
                            }
                            if (this.typeSettings.playerOtherGroups)
                            {
                                var groups = ORK.Game.PlayerHandler.GetAllGroups(false);
                                for (int k = 0; k < groups.Count; k++)
                                {
                                    list.Clear();
                                    groups[k].GetMembers(this.typeSettings.playerGroupScope, ref list);
                                    for (int j = 0; j < list.Count; j++)
                                    {
                                        if (list[j] != null)
                                        {
                                            this.combatants.Add(new CombatantInfo(this, list[j]));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.typeSettings.ally)
                    {
                        // Allies are the groups returned with `Consider.No`. Each contributes
                        // either just its leader or all of its members.
                        var groups = ORK.Game.Combatants.GetGroups(leader, false, Consider.No);
                        if (this.typeSettings.onlyLeader)
                        {
                            for (int j = 0; j < groups.Count; j++)
                            {
                                if (groups[j] != null && groups[j].Leader != null)
                                {
                                    this.combatants.Add(new CombatantInfo(this, groups[j].Leader));
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < groups.Count; j++)
                            {
                                if (groups[j] != null)
                                {
                                    var list = groups[j].GetGroup();
                                    for (int k = 0; k < list.Count; k++)
                                    {
                                        this.combatants.Add(new CombatantInfo(this, list[k]));
                                    }
                                }
                            }
                        }
                    }
                    if (this.typeSettings.enemy)
                    {
                        // Enemies use the same collection as allies, but with `Consider.Yes`.
                        var groups = ORK.Game.Combatants.GetGroups(leader, false, Consider.Yes);
                        if (this.typeSettings.onlyLeader)
                        {
                            for (int j = 0; j < groups.Count; j++)
                            {
                                if (groups[j] != null && groups[j].Leader != null)
                                {
                                    this.combatants.Add(new CombatantInfo(this, groups[j].Leader));
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < groups.Count; j++)
                            {
                                if (groups[j] != null)
                                {
                                    var list = groups[j].GetGroup();
                                    for (int k = 0; k < list.Count; k++)
                                    {
                                        this.combatants.Add(new CombatantInfo(this, list[k]));
                                    }
                                }
                            }
                        }
                    }
                }
                // The reversal happens after every category is collected, so the whole order
                // flips. For example, [leader, ally, enemy] becomes [enemy, ally, leader].
                if (this.typeSettings.invertGroup)
                {
                    this.combatants.Reverse();
                }
                // The new info objects start with `displayTime` -1. With limited time display they
                // stay hidden until their combatant's next status change starts the countdown.
                if (this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay)
                {
                    for (int i = 0; i < this.combatants.Count; i++)
                    {
                        this.typeSettings.limitedTimeDisplay.Register(
                            this.combatants[i].combatant,
                            this.combatants[i].StatusChanged);
                    }
                }
            }
            //Create update list
            this.updateList.Clear();

            if (this.typeSettings.limitedTimeDisplay.useLimitedTimeDisplay)
            {
                for (int i = 0; i < this.combatants.Count; i++)
                {
                    // The check reads the timer before decrementing it, so a combatant is still
                    // shown on the tick its timer crosses zero. Unscaled delta time keeps the
                    // countdown running while game time is scaled or paused.
                    if (this.combatants[i].displayTime > 0f)
                    {
                        this.combatants[i].displayTime -= Time.unscaledDeltaTime;
                        if (this.typeSettings.CheckCombatant(this.combatants[i].combatant))
                        {
                            this.updateList.Add(this.combatants[i].combatant);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.combatants.Count; i++)
                {
                    if (this.typeSettings.CheckCombatant(this.combatants[i].combatant))
                    {
                        this.updateList.Add(this.combatants[i].combatant);
                    }
                }
            }
            // Start offset
            if (this.typeSettings.groupStartOffset > 0)
            {
                // The start offset skips the first entries. For example, an offset of 2 on 5
                // entries leaves the last 3; an offset of 5 or more clears the list.
                if (this.typeSettings.groupStartOffset >= this.updateList.Count)
                {
                    this.updateList.Clear();
                }
                else
                {
                    this.updateList.RemoveRange(0, this.typeSettings.groupStartOffset);
                }
            }
            // Check max length
            if (this.typeSettings.groupLimitDisplay && this.updateList.Count > this.typeSettings.groupMaximumLength)
            {
                // The cap is applied after the offset, so it counts from the first shown entry.
                // For example, a maximum of 3 with 5 entries calls `RemoveRange(3, 2)`.
                this.updateList.RemoveRange(
                    this.typeSettings.groupMaximumLength, 
                    this.updateList.Count - this.typeSettings.groupMaximumLength);
            }

            // HUDs are resynced only when the order or membership changed. Otherwise only the
            // tints are refreshed, so colour changes still show without a rebuild.
            if (this.AnyChange(this.updateList))
            {
                this.SetCombatants(this.updateList);
            }
            else
            {
                for (int i = 0; i < this.hudList.Count; i++)
                {
                    if (this.hudList[i].User is Combatant combatant)
                    {
                        this.hudList[i].TintColor = combatant.UI.Color;
                    }
                }
            }
        }

        /// <summary>
        /// Checks if any change happened in the list of combatants.
        /// </summary>
        /// <returns><c>true</c>, if change was anyed, <c>false</c> otherwise.</returns>
        /// <param name="list">List.</param>
        protected virtual bool AnyChange(List<Combatant> list)
        {
            // Compares by reference, position by position. The same combatants in a different
            // order count as a change, as does any difference in count.
            if (this.hudList.Count == list.Count)
            {
                for (int i = 0; i < this.hudList.Count; i++)
                {
                    if (this.hudList[i].User != list[i])
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        protected override void Open()
        {
            // Forcing a rebuild before opening makes `hudList` reflect the current combatants, so
            // the loop below opens the right HUDs and lays them out.
            this.combatantsChanged = true;
            this.TickVisible();
            for (int i = 0; i < this.hudList.Count; i++)
            {
                this.hudList[i].Layout = this.layout;
                this.hudList[i].Open();
                if (this.layout == null)
                {
                    this.typeSettings.layout.SetBoxOffset(i, this.hudList[i], (i > 0 ? this.hudList[i - 1] : null));
                }
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override void Close()
        {
            // Closed HUDs stay in `hudList`, so a later open or sync can reopen them instead of
            // creating new ones.
            for (int i = 0; i < this.hudList.Count; i++)
            {
                this.hudList[i].Close();
            }
        }

        /// <summary>
        /// Gets the hud.
        /// </summary>
        /// <returns>The hud.</returns>
        public override IUIBase GetHUD()
        {
            // Returns the first HUD in display order, or null when there is none.
            return this.hudList.Count > 0 ? this.hudList[0] : null;
        }
        
        /// <summary>
        /// Gets the huds.
        /// </summary>
        /// <returns>The huds.</returns>
        public override List<IUIBase> GetHUDs()
        {
            // A new list is returned, so callers that add or remove entries do not alter
            // `hudList`.
            var list = new List<IUIBase>();
            list.AddRange(this.hudList);
            return list;
        }

        /// <summary>
        /// CombatantInfo class.
        /// </summary>
        protected class CombatantInfo
        {
            /// <summary>
            /// The parent instance.
            /// </summary>
            public CombatantHUDInstance parent;
            /// <summary>
            /// The combatant.
            /// </summary>
            public Combatant combatant;
            /// <summary>
            /// Time in seconds.
            /// </summary>
            public float displayTime = -1f;

            /// <summary>
            /// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.CombatantHUDInstance.CombatantInfo"/> class.
            /// </summary>
            /// <param name="parent">Parent.</param>
            /// <param name="combatant">Combatant.</param>
            public CombatantInfo(CombatantHUDInstance parent, Combatant combatant)
            {
                // The parent reference lets `StatusChanged` read the configured display time from
                // the owning instance's settings.
                this.parent = parent;
                this.combatant = combatant;
            }

            /// <summary>
            /// Called, when the combatant status changed.
            /// </summary>
            public virtual void StatusChanged()
            {
                // Restarts the countdown at the full configured duration. `TickVisible` shows the
                // combatant while the countdown stays above zero.
                this.displayTime = this.parent.typeSettings.limitedTimeDisplay.displayTime;
            }
        }
    }
}
