using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// AIRuleset Shortcut
    /// </summary>
    public class AIRulesetShortcut : IInventoryShortcut<AIRuleset>
    {
        #region Events

        /// <summary>
        /// Occurs when the quantity has changed.
        /// </summary>
        public event NotifyShortcut QuantityChanged
        {
            add { this.quantityChangedHandler += value; }
            remove { this.quantityChangedHandler -= value; }
        }
        
        /// <summary>
        /// Occurs when the quantity has changed.
        /// </summary>
        public event Notify SimpleQuantityChanged
        {
            add { this.simpleQuantityChangedHandler = (Notify)Delegate.Combine(this.simpleQuantityChangedHandler, value); }
            remove { this.simpleQuantityChangedHandler = (Notify)Delegate.Remove(this.simpleQuantityChangedHandler, value); }
        }

        #endregion


        #region Fields

        /// <summary>
        /// Backing ruleset for every Setting-based member; it stays null when LoadGame cannot
        /// resolve the saved ruleset GUID, and most members then dereference it.
        /// </summary>
        private AIRuleset aiRuleset;

        private NotifyShortcut quantityChangedHandler;
        private Notify simpleQuantityChangedHandler;
        private string guid = "";
        /// <summary>
        /// Raw stored count. When the ruleset does not use quantity, the Quantity getter reports 1
        /// regardless of this field, but SaveGame, IsEqual and CanUse still read the raw value.
        /// </summary>
        private int quantity = 0;
        /// <summary>
        /// Saved and restored with the other fields, so a copy made through GetCopy keeps the
        /// original timestamp.
        /// </summary>
        protected float timestamp = 0;
        
        private bool isNewContent = false;
        /// <summary>
        /// Empty means "not renamed"; GetName then falls back to the ruleset's own name. The same
        /// empty-means-default rule applies to description.
        /// </summary>
        private string name = "";
        private string description = "";

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AIRulesetShortcut"/> class.
        /// </summary>
        public AIRulesetShortcut()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AIRulesetShortcut"/> class.
        /// </summary>
        /// <param name="aiRuleset">AIRuleset.</param>
        /// <param name="quantity">Quantity.</param>
        public AIRulesetShortcut(AIRuleset aiRuleset, int quantity)
        {
            this.aiRuleset = aiRuleset;

            this.quantity = quantity;
            // Without quantity tracking the entry counts as a single ruleset, so a larger starting
            // quantity is clamped to 1. Zero or negative values are kept as given.
            if (!this.Setting.useQuantity && this.quantity > 1)
            {
                this.quantity = 1;
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public virtual string GUID
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        /// <summary>
        /// Split the specified quantity.
        /// </summary>
        /// <param name="newQuantity">New quantity.</param>
        public IInventoryShortcut Split(int newQuantity)
        {
            // The copy is built through a save/load round trip, so it already carries the
            // requested quantity whenever newQuantity is not negative.
            AIRulesetShortcut item = this.GetCopy(newQuantity) as AIRulesetShortcut;
            // Without quantity tracking nothing is taken from this entry; the copy is a duplicate
            // and this entry keeps its reported quantity of 1.
            if (this.Setting.useQuantity)
            {
                // Written straight to the field so the new entry raises no change events; only the
                // source entry notifies through the Quantity setter.
                item.quantity = newQuantity;
                // This goes through the setter so listeners see the reduced count. Splitting more
                // than is held, e.g. 5 from 3, leaves -2, because no bound is checked here.
                this.Quantity -= newQuantity;
            }
            return item;
        }

        #region IShortcut

        /// <summary>
        /// Gets a copy.
        /// </summary>
        /// <returns>The copy.</returns>
        public IShortcut GetCopy(int newQuantity)
        {
            AIRulesetShortcut shortcut = new AIRulesetShortcut();
            // Cloning through SaveGame/LoadGame copies GUID, name, description, new-content flag
            // and timestamp. It also looks the ruleset up again by its GUID, so the copy resolves
            // to the same registered ruleset.
            shortcut.LoadGame(this.SaveGame());
            // A negative newQuantity means "keep the saved quantity"; any value of 0 or more
            // overrides it.
            if (newQuantity >= 0)
            {
                shortcut.quantity = newQuantity;
            }
            
            return shortcut;
        }
        
        /// <summary>
        /// Determines whether the specified <see cref="VeldaRia.ORKFramework.IShortcut"/> is equal to this instance.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="VeldaRia.ORKFramework.IShortcut"/> is equal; otherwise, <c>false</c>.</returns>
        /// <param name="shortcut">Shortcut.</param>
        public bool IsEqual(IShortcut shortcut)
        {
            AIRulesetShortcut other = (shortcut as AIRulesetShortcut);
            // Quantity, GUID and timestamp do not take part in equality.
            return (other != null && this.aiRuleset == other.aiRuleset && this.name == other.name && this.description == other.description);
        }
        
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public int Quantity
        {
            get
            {
                // Non-quantity rulesets always report exactly 1, whatever the field holds.
                return (this.Setting.useQuantity ? this.quantity : 1);
            }
            set
            {
                if (this.Setting.useQuantity)
                {
                    // Events fire only on an actual change, so setting the same value is silent.
                    // The field is updated before the handlers run, so handlers read the new
                    // quantity.
                    if (this.quantity != value)
                    {
                        this.quantity = value;

                        if (this.quantityChangedHandler != null)
                        {
                            this.quantityChangedHandler(this);
                        }
                        if (this.simpleQuantityChangedHandler != null)
                        {
                            this.simpleQuantityChangedHandler();
                        }
                    }
                }
                else
                {
                    // Without quantity tracking any assigned value is replaced by 1 and no event
                    // is raised.
                    this.quantity = 1;
                }
            }
        }

        /// <summary>
        /// Gets the formatted quantity.
        /// </summary>
        /// <value>The formatted quantity.</value>
        public string QuantityFormatted
        {
            get { return this.FormatQuantity(this.Quantity); }
        }

        /// <summary>
        /// Format the quantity.
        /// </summary>
        /// <param name="quantity">Quantity.</param>
        public string FormatQuantity(int quantity)
        {
            return this.Setting.FormatQuantity(quantity);
        }
        
        /// <summary>
        /// Gets the setting.
        /// </summary>
        /// <value>The setting.</value>
        public AIRuleset Setting
        {
            get { return this.aiRuleset; }
        }
        
        /// <summary>
        /// Gets the UI settings.
        /// </summary>
        /// <returns>The UI settings.</returns>
        public virtual UIShortcutSettings GetUISettings()
        {
            // Fallback chain for the shortcut UI: the ruleset's own UI first, then its AI type's
            // ruleset UI, then the global AI ruleset UI, and finally the default UI.
            if (this.Setting.ownShortcutUI)
            {
                return this.Setting.shortcutUI;
            }
            else if (this.Setting.TypeData != null && this.Setting.TypeData.rulesetOwnShortcutUI)
            {
                return this.Setting.TypeData.rulesetShortcutUI;
            }
            else if (ORK.ShortcutSettings.ownAIRulesetUI)
            {
                return ORK.ShortcutSettings.aiRulesetUI;
            }
            return ORK.ShortcutSettings.defaultUI;
        }
        
        /// <summary>
        /// Starts the key schematic.
        /// </summary>
        /// <param name="callKey">Call key.</param>
        /// <param name="machineObject">Machine object.</param>
        /// <param name="startingObject">Starting object.</param>
        /// <param name="localVariables">Local variables.</param>
        /// <param name="finishedCallback">Finished callback.</param>
        public void StartKeySchematic(string callKey, object machineObject, object startingObject, VariableHandler localVariables, Notify finishedCallback)
        {
            KeySchematicSetting customSchematic = this.Setting.GetCustomSchematic(callKey);
            if (customSchematic != null)
            {
                customSchematic.StartSchematic(machineObject, startingObject, this.GetSelectedData(), localVariables, finishedCallback);
            }
            else if (finishedCallback != null)
            {
                finishedCallback();
            }
        }

        /// <summary>
        /// Gets the selected data.
        /// </summary>
        /// <returns>The selected data.</returns>
        public virtual SelectedDataHandler GetSelectedData()
        {
            return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
        }
        
        /// <summary>
        /// Determines if the shortcut price can be paid.
        /// </summary>
        /// <returns><c>true</c> if this instance can buy the specified currency combatant quantity; otherwise, <c>false</c>.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            // Every price call passes null in the same position and the selected data built from
            // this entry, so the price settings see this shortcut as the selected action.
            return this.Setting.price.CanBuy(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }

        /// <summary>
        /// Gets the buy price text.
        /// </summary>
        /// <returns>The buy price text.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            return this.Setting.price.GetBuyPriceText(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }

        /// <summary>
        /// Gets the HUD buy price cost.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.GetHUDBuyPriceCost(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }
        
        /// <summary>
        /// Gets the buy price shortcuts.
        /// </summary>
        /// <returns>The buy price shortcuts.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
        {
            return this.Setting.price.GetBuyPriceShortcuts(currency, combatant, null, this.GetSelectedData());
        }
        
        /// <summary>
        /// Use the buy price.
        /// </summary>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.UseBuyPrice(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }
        
        /// <summary>
        /// Gets the buy price sorting.
        /// </summary>
        /// <returns>The buy price sorting.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
        {
            return this.Setting.price.GetBuyPriceSorting(combatant, null, this.GetSelectedData(), quantity);
        }
        
        /// <summary>
        /// Combines the buy price.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.CombineBuyPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }
        
        /// <summary>
        /// Gets the max buy quantity.
        /// </summary>
        /// <returns>The max buy quantity.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
        {
            return this.Setting.price.GetMaxBuyQuantity(currency, combatant, null, this.GetSelectedData(), priceModifier);
        }

        /// <summary>
        /// Determines whether the item can be sold.
        /// </summary>
        /// <returns><c>true</c> if this instance can sell; otherwise, <c>false</c>.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CanSell(Combatant combatant)
        {
            return this.Setting.price.CanSell(combatant, null, this.GetSelectedData());
        }

        /// <summary>
        /// Gets the sell price text.
        /// </summary>
        /// <returns>The sell price text.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            return this.Setting.price.GetSellPriceText(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }

        /// <summary>
        /// Gets the HUD sell price cost.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.GetHUDSellPriceCost(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }
        
        /// <summary>
        /// Gets the sell price shortcuts.
        /// </summary>
        /// <returns>The sell price shortcuts.</returns>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
        {
            return this.Setting.price.GetSellPriceShortcuts(currency, combatant, null, this.GetSelectedData());
        }
        
        /// <summary>
        /// Use the sell price.
        /// </summary>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.UseSellPrice(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }
        
        /// <summary>
        /// Gets the sell price sorting.
        /// </summary>
        /// <returns>The sell price sorting.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
        {
            return this.Setting.price.GetSellPriceSorting(combatant, null, this.GetSelectedData(), quantity);
        }

        /// <summary>
        /// Combines the sell price.
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="currency">Currency.</param>
        /// <param name="combatant">Combatant.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="priceModifier">Price modifier.</param>
        public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
        {
            this.Setting.price.CombineSellPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
        }

        #endregion


        #region IVariableSource

        /// <summary>
        /// Gets a value indicating whether the variable hanlder has variables.
        /// </summary>
        /// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
        public bool HasVariables
        {
            get { return false; }
        }

        /// <summary>
        /// The variable handler.
        /// </summary>
        /// <value>The variables.</value>
        public VariableHandler Variables
        {
            get { return null; }
        }

        #endregion
        
        #region IInventoryShortcut

        /// <summary>
        /// Gets the AI type.
        /// </summary>
        /// <value>The AI type.</value>
        public AIType AIType
        {
            get { return this.Setting.TypeData; }
        }

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public ItemType ItemType
        {
            get { return this.Setting.ItemType; }
        }

        /// <summary>
        /// Gets the secondary item type by index.
        /// </summary>
        /// <returns>The secondary item type.</returns>
        /// <param name="index">Index.</param>
        public ItemType GetSecondaryItemType(int index)
        {
            return null;
        }

        /// <summary>
        /// Determines whether the inventory shortcut is of the specified item type
        /// </summary>
        /// <returns><c>true</c> if is item type the specified type checkParent; otherwise, <c>false</c>.</returns>
        /// <param name="type">Type.</param>
        /// <param name="checkParent">If set to <c>true</c> check parent.</param>
        public bool IsItemType(ItemType type, bool checkParent)
        {
            return this.Setting.IsItemType(type, checkParent);
        }

        /// <summary>
        /// Gets the item type all item types.
        /// </summary>
        /// <returns>The item type.</returns>
        public void GetItemType(List<ItemType> addToList)
        {
            this.Setting.GetItemType(addToList);
        }
        
        /// <summary>
        /// Gets the type of the inventory add.
        /// </summary>
        /// <value>The type of the inventory add.</value>
        public InventoryAddType InventoryAddType
        {
            // Always auto-stacks, occupies no inventory space and has no stack limit (-1), so
            // entries of the same ruleset merge into one stack instead of filling slots.
            get { return InventoryAddType.AutoStack; }
        }

        /// <summary>
        /// Gets a value indicating whether the item occupies space per stack.
        /// </summary>
        /// <value><c>true</c> if inventory space per stack; otherwise, <c>false</c>.</value>
        public bool InventorySpacePerStack
        {
            get { return false; }
        }
        
        /// <summary>
        /// Gets the occupied space.
        /// </summary>
        /// <returns>The occupied space.</returns>
        /// <param name="quantity">Quantity.</param>
        public float GetOccupiedSpace(int quantity)
        {
            return 0;
        }
        
        /// <summary>
        /// Gets the stack limit.
        /// </summary>
        /// <value>The stack limit.</value>
        public int StackLimit
        {
            get { return -1; }
        }

        /// <summary>
        /// Gets a value indicating whether the item is a full stack.
        /// </summary>
        /// <value><c>true</c> if this instance is full stack; otherwise, <c>false</c>.</value>
        public bool IsFullStack
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this item stealable.
        /// </summary>
        /// <value><c>true</c> if stealable; otherwise, <c>false</c>.</value>
        public bool Stealable
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the item is sellable.
        /// </summary>
        /// <value><c>true</c> if sellable; otherwise, <c>false</c>.</value>
        public bool Sellable
        {
            get { return this.Setting.price.sellable; }
        }
        
        /// <summary>
        /// Gets a value indicating whether this item keeps in the inventory with zero quantity.
        /// </summary>
        /// <value><c>true</c> if keep zero quantity; otherwise, <c>false</c>.</value>
        public bool KeepZeroQuantity
        {
            get
            {
                // Keep-zero resolution: the ruleset's own override wins. If it defers, the item
                // type's override applies, and if that also defers, the global inventory setting
                // decides. Without quantity tracking the count never reaches zero, so this is
                // always false.
                if (this.Setting.useQuantity)
                {
                    if (this.Setting.keepZeroQuantity == ToggleSettingOverride.UsingSettingOnly)
                    {
                        if (this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.UsingSettingOnly)
                        {
                            return (ToggleSettingOverride.Yes == this.ItemType.keepZeroQuantity);
                        }
                        return ORK.InventorySettings.keepZeroQuantity;
                    }
                    return (ToggleSettingOverride.Yes == this.Setting.keepZeroQuantity);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public float Timestamp
        {
            get { return this.timestamp; }
            set { this.timestamp = value; }
        }

        /// <summary>
        /// Gets the targets the AI ruleset can be used on.
        /// </summary>
        /// <returns>The targets.</returns>
        /// <param name="user">User.</param>
        /// <param name="available">Available.</param>
        public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
        {
            List<Combatant> targets = new List<Combatant>();
            if (available == null)
            {
                // With no candidate list given, the current combatants relative to the user are
                // fetched. Each one is kept only if this ruleset could be equipped on it.
                available = ORK.Game.Combatants.Get(user, true, null, Consider.No, Consider.Ignore, Consider.Ignore, null);
            }
            for (int i = 0; i < available.Count; ++i)
            {
                if (this.CanUse(available[i], false, false))
                {
                    targets.Add(available[i]);
                }
            }
            return targets;
        }
        
        /// <summary>
        /// Determines whether this shortcut can target the specified combatant.
        /// </summary>
        /// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
        /// <param name="user">User.</param>
        /// <param name="target">Target.</param>
        public bool CanTarget(Combatant user, Combatant target)
        {
            // The user is not considered. Targeting only checks whether the target itself could
            // take the ruleset.
            return this.CanUse(target, false, false);
        }

        /// <summary>
        /// Determines whether the item is useable in the specified useIn.
        /// </summary>
        /// <returns><c>true</c> if this instance is useable in the specified useIn; otherwise, <c>false</c>.</returns>
        /// <param name="useIn">Use in.</param>
        public bool IsUseable(UseableIn useIn)
        {
            return true;
        }

        /// <summary>
        /// Determines whether this item can be used by the specified combatant.
        /// </summary>
        /// <returns><c>true</c> if this instance can use the specified c; otherwise, <c>false</c>.</returns>
        /// <param name="c">C.</param>
        /// <param name="checkTime">If set to <c>true</c> check time.</param>
        /// <param name="checkUseCosts">If set to <c>true</c> check use costs.</param>
        public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
        {
            // Uses the raw field: with quantity tracking at least one must be held. Time and
            // use-cost flags are ignored because equipping a ruleset has neither.
            return ((this.Setting.useQuantity == false || this.quantity > 0) && this.Setting.CanEquip(c));
        }

        /// <summary>
        /// Determines whether this is dropable.
        /// </summary>
        /// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
        public bool IsDropable()
        {
            return false;
        }
        
        /// <summary>
        /// Equip the AI ruleset on the targets.
        /// </summary>
        /// <returns><c>true</c>, if usage was successful, <c>false</c> otherwise.</returns>
        /// <param name="user">User.</param>
        /// <param name="targets">Targets.</param>
        /// <param name="useAction">If set to <c>true</c> use action.</param>
        public bool Use(Combatant user, List<Combatant> targets, bool useAction)
        {
            // Only the first target is equipped; any further targets in the list are ignored. An
            // empty list or a null first entry returns false.
            if (targets.Count > 0 && targets[0] != null && this.CanUse(targets[0], false, false))
            {
                // The quantity is not reduced here; equipping leaves the inventory count
                // unchanged.
                targets[0].AI.EquipAIRulesetAccess(this.aiRuleset, -1, true, true, true);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Calls the combatant selection window.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="useAction">If set to <c>true</c> use action.</param>
        public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
        {
            // Nothing is shown when no equip target selection is configured, so the call silently
            // does nothing.
            if (ORK.CombatantSelections.equipTarget.StoredAsset != null)
            {
                ORK.CombatantSelections.equipTarget.StoredAsset.Settings.ShowUse(this, parent, useAction, false);
            }
        }
        
        #endregion


        #region IContent

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID
        {
            get { return this.aiRuleset.ID; }
        }
        
        /// <summary>
        /// Gets the type content.
        /// </summary>
        /// <returns>The type content.</returns>
        public IContent GetTypeContent()
        {
            return this.Setting.GetTypeContent();
        }
        
        #endregion

        #region INameable

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        public string GetName()
        {
            // A custom name set through RenameableName takes precedence over the ruleset's name.
            if (String.IsNullOrEmpty(name))
            {
                return this.Setting.GetName();
            }
            return name;
        }
        
        /// <summary>
        /// Gets the short name.
        /// </summary>
        /// <returns>The short name.</returns>
        public string GetShortName()
        {
            return this.Setting.GetShortName();
        }
        #endregion

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string RenameableName
        {
            get
            {
                return this.name;
            }
            set
            {
                // The "<name>" placeholder is expanded with the current name at assignment time.
                // With an earlier rename set, "<name> II" turns into that earlier name followed by
                // " II". A null value would throw here.
                this.name = value.Replace("<name>", this.GetName());
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string RenameableDescription
        {
            get
            {
                return this.description;
            }
            set
            {
                // The "<description>" placeholder is expanded once, against the description in
                // effect before this assignment.
                this.description = value.Replace("<description>", this.GetDescription());
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public string GetDescription()
        {
            if (String.IsNullOrEmpty(description))
            {
                return this.Setting.GetDescription();
            }
            return description;
        }
        
        /// <summary>
        /// Gets the icon text code.
        /// </summary>
        /// <returns>The icon text code.</returns>
        public string GetIconTextCode()
        {
            return this.Setting.GetIconTextCode();
        }
        
        /// <summary>
        /// Gets the icon texture.
        /// </summary>
        /// <returns>The icon texture.</returns>
        public Texture GetIconTexture()
        {
            return this.Setting.GetIconTexture();
        }
        
        /// <summary>
        /// Gets the icon sprite.
        /// </summary>
        /// <returns>The icon sprite.</returns>
        public virtual Sprite GetIconSprite()
        {
            return this.Setting.GetIconSprite();
        }

        /// <summary>
        /// Gets the custom content.
        /// </summary>
        /// <returns>The custom content.</returns>
        /// <param name="contentKey">Content key.</param>
        public virtual string GetCustomContent(string contentKey)
        {
            return this.Setting.GetCustomContent(contentKey);
        }
        
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <returns>The information.</returns>
        /// <param name="c">Combatant.</param>
        public string GetInfo(Combatant c)
        {
            // Quantity text is shown only for rulesets that track quantity; otherwise the info is
            // empty.
            return (this.Setting.useQuantity ? ORK.TextDisplaySettings.quantityText.GetAIRulesetText(this) : "");
        }
        
        /// <summary>
        /// Gets the drag.
        /// </summary>
        /// <returns>The drag.</returns>
        /// <param name="user">User.</param>
        public DragShortcutWrapper GetDrag(Combatant user)
        {
            return new DragShortcutWrapper(this, user);
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="portraitType">Portrait type.</param>
        public IPortrait GetPortrait(PortraitTypeAsset portraitType)
        {
            return this.Setting.GetPortrait(portraitType);
        }

        /// <summary>
        /// Get the status effect defined in the content to display in the selection preview that matches the selection settings.
        /// </summary>
        /// <returns>The status effect, or null if none available.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="selectedPreview">Selected preview.</param>
        public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
        {
            // no status preview
            return null;
        }
        
        /// <summary>
        /// Unmarks the new content.
        /// </summary>
        public void UnmarkNewContent(object value)
        {
        }
        
        /// <summary>
        /// Gets a value indicating whether the data is new content (i.e. currently marked new).
        /// </summary>
        /// <value><c>true</c> if is new content; otherwise, <c>false</c>.</value>
        public bool IsNewContent
        {
            get
            {
                return this.isNewContent;
            }
            set
            {
                if (this.isNewContent != value)
                {
                    this.isNewContent = value;
                }
            }
        }		
        
        /// <summary>
        /// Mark the content as new on first add.
        /// </summary>
        public bool MarkFirstAdd()
        {
            return MarkNewContent.AIRuleset.MarkFirstAdd(this);
        }
        
        /// <summary>
        /// Mark the content as new on each add.
        /// </summary>
        public bool MarkEachAdd()
        {
            return MarkNewContent.AIRuleset.MarkEachAdd(this);
        }
        
        /// <summary>
        /// Mark the content as new on each change.
        /// </summary>
        public bool MarkEachChange()
        {
            return MarkNewContent.AIRuleset.MarkEachChange(this);
        }

        /// <summary>
        /// Unmark as new content with the specified value.
        /// </summary>
        /// <returns><c>true</c>, if view was unmarked, <c>false</c> otherwise.</returns>
        /// <param name="owner">Owner.</param>
        /// <param name="value">Value.</param>
        public bool UnmarkView(Combatant owner, object value)
        {
            if (MarkNewContent.AIRuleset.UnmarkView(this, value))
            {
                // Passes false here, while UnmarkSelection passes true; the two unmark paths
                // report the data change differently.
                owner.Inventory.AIRulesets.MarkDataChanged(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unmark as new content with the specified value.
        /// </summary>
        /// <returns><c>true</c>, if view was unmarked, <c>false</c> otherwise.</returns>
        /// <param name="owner">Owner.</param>
        /// <param name="value">Value.</param>
        public bool UnmarkSelection(Combatant owner, object value)
        {
            if (MarkNewContent.AIRuleset.UnmarkSelection(this, value))
            {
                owner.Inventory.AIRulesets.MarkDataChanged(true);
                return true;
            }
            return false;
        }
        
        #region ISave
        
        /// <summary>
        /// Save this instance.
        /// </summary>
        public DataObject SaveGame()
        {
            DataObject data = new DataObject();
            // The ruleset is stored by GUID, not by object, so loading depends on that GUID still
            // being registered.
            data.Set("rulesetGUID", this.aiRuleset.GUID);
            
            data.Set("guid", this.guid);
            data.Set("quantity", this.quantity);
            data.Set("isNewContent", this.isNewContent);
            data.Set("name", this.name);
            data.Set("description", this.description);
            data.Set("timestamp", this.timestamp);
            // The type name is stored so the deserializer can recreate this concrete shortcut
            // type.
            data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
            
            return data;
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <param name="data">Data.</param>
        public void LoadGame(DataObject data)
        {
            if (data != null)
            {
                string rulesetGUID = "";
                data.Get("rulesetGUID", ref rulesetGUID);
                
                // If the GUID no longer resolves, every other field is left at its previous value,
                // and the entry stays without a ruleset.
                this.aiRuleset = ORK.AIRulesets.Get(rulesetGUID);
                
                if (this.aiRuleset != null)
                {
                    data.Get("guid", ref this.guid);
                    data.Get("quantity", ref this.quantity);
                    data.Get("isNewContent", ref this.isNewContent);
                    data.Get("name", ref this.name);
                    data.Get("description", ref this.description);
                    data.Get("timestamp", ref this.timestamp);
                }
            }
        }
        #endregion
    }
}
