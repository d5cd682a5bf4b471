/*
 * Performs item and currency stealing from a target combatant and reports the result. Steal first
 * picks a steal content, taking the first entry that passes its level check. It uses the target's
 * own list when the target has own steal settings and the global list otherwise. The item part and
 * the currency part each roll a chance. The chance is this action's value plus the user's steal
 * bonus plus a flat bonus, scaled by the content's factor. On success, the stolen goods move
 * between inventories and faction relations are updated. Each part then shows a success, fail or
 * nothing notification, and once-only flags on the target's battle state block later steals of
 * that kind.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
    public class StealChance : BaseData
    {
        [EditorTitleLabel("Item Stealing")]
        [EditorHelp("Steal Item", "An item can be stolen.")]
        public bool stealItem = false;
        [EditorHelp("Steal Chance (%)", "Define the chance for successful item stealing.\nThe item will be stolen if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value."), EditorCondition("stealItem", true), EditorAutoInit()]
        public FloatValue<GameObjectSelection> itemChance;
        [EditorHelp("Chance Bonus", "A bonus added (or subtracted if negative value) to the steal chance.")]
        public float itemBonus = 0;
        [EditorHelp("From Inventory", "The stolen item will be removed from the target's inventory (requires the item to be in the inventory).\nIf disabled, the item will not be removed and doesn't need to be in the target's inventory.")]
        public bool itemFromInventory = true;
        [EditorHelp("Fix Item", "A defined item will be stolen.\nThis also enables enemies to steal not stealable items.")]
        public bool fixItem = false;
        [EditorCondition("fixItem", true), EditorEndCondition(2)]
        public ItemSelection fixItemSelection = new ItemSelection();
        [EditorHelp("Steal Currency", "Currency can be stolen.\nWhen an enemy steals from a player combatant, the amount of currency defined by the enemies victory gain settings is stolen. When the player group kills the enemy, it will get the currency back.\nWhen a player combatant steals from an enemy, the amount of currency set in the enemies steal settings is stolen. If the enemy doesn't have steal currency enabled, nothing can be stolen."), EditorSeparator(), EditorTitleLabel("Currency Stealing")]
        public bool stealCurrency = false;
        [EditorHelp("Steal Chance (%)", "Define the chance for successful currency stealing.\nThe currency will be stolen if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
        [EditorCondition("stealCurrency", true), EditorAutoInit()]
        public FloatValue<GameObjectSelection> currencyChance;
        [EditorHelp("Chance Bonus", "A bonus added (or subtracted if negative value) to the steal chance.")]
        public float currencyBonus = 0;
        [EditorHelp("From Inventory", "The stolen currency will be removed from the target's inventory (can't steal more currency than available in the inventory).\nIf disabled, the currency will not be removed and doesn't need to be in the target's inventory.")]
        public bool currencyFromInventory = true;
        [EditorHelp("Currency", "Select the currency that will be stolen.")]
        public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();
        [EditorHelp("Fix Quantity", "A defined amount of currency will be stolen.")]
        public bool fixCurrencyQuantity = false;
        [EditorHelp("Currency Quantity", "The amount of currency that will be stolen."), EditorCondition("fixCurrencyQuantity", true), EditorEndCondition(2), EditorAutoInit()]
        public FloatValue<GameObjectSelection> currencyQuantity;

        /// <summary>
        /// When the quantity isn't fixed, the content's quantity is evaluated with the call, so a
        /// call is always requested. currencyQuantity is consulted only when the quantity is fixed.
        /// </summary>
        public virtual bool NeedsCall { get { return (this.stealItem && this.itemChance.NeedsCall) || (this.stealCurrency && (this.currencyChance.NeedsCall || !this.fixCurrencyQuantity || this.currencyQuantity.NeedsCall)); } }

        public void Steal(Combatant user, Combatant target, DataCall call)
        {
            // Unless at least one part is enabled, nothing is rolled and no notification appears.
            if (this.stealItem || this.stealCurrency)
            {
                StealContent sStealContent = null;
                // The first content whose level check passes is used. If none passes,
                // sStealContent stays null, both rolls are skipped and the "nothing" notifications
                // follow.
                if (target.Setting.ownStealSettings)
                {
                    for (int index = 0; index < target.Setting.stealContent.Length; ++index)
                    {
                        if (target.Setting.stealContent[index].CheckLevel(target))
                        {
                            sStealContent = target.Setting.stealContent[index];
                            break;
                        }
                    }
                }
                else
                {
                    for (int index = 0; index < ORK.Combatants.stealContent.Length; ++index)
                    {
                        if (ORK.Combatants.stealContent[index].CheckLevel(target))
                        {
                            sStealContent = ORK.Combatants.stealContent[index];
                            break;
                        }
                    }
                }
                if (this.stealItem)
                {
                    IInventoryShortcut shortcut = null;
                    // The roll is skipped without evaluating itemChance when there is no content,
                    // the content disallows items, or an item was already stolen. Example: a
                    // chance of 30, a user bonus of 5, an itemBonus of 5 and a factor of 0.5 give
                    // (30 + 5 + 5) * 0.5 = 20 for CheckRandom.
                    if (sStealContent != null && sStealContent.stealItem && (!target.Battle.ItemStolen && 
                        Maki.GameSettings.CheckRandom((itemChance.GetValue(call) + user.Status.GetItemStealBonus() + itemBonus) * 
                        sStealContent.stealItemFactor)))
                    {
                        // A fixed item on the action ignores stealable flags; it must be in the
                        // target's inventory only when taken from it.
                        if (this.fixItem && !this.itemFromInventory)
                            shortcut = this.fixItemSelection.CreateShortcut(1) as IInventoryShortcut;
                        else if (this.fixItem)
                        {
                            // One unit is removed from the target and a one-unit copy goes to the
                            // user. If the target lacks the item, shortcut stays null even though
                            // the roll succeeded.
                            shortcut = this.fixItemSelection.GetFromInventory(target.Inventory) as IInventoryShortcut;
                            if (shortcut != null)
                            {
                                target.Inventory.RemoveAccess(shortcut, 1);
                                shortcut = shortcut.GetCopy(1) as IInventoryShortcut;
                            }
                        }
                        else if (sStealContent.stealFixItem)
                        {
                            // The content's fixed item applies only when the action has none. Its
                            // inventory rule comes from the content's itemFromInventory, not the
                            // action's.
                            if (sStealContent.itemFromInventory)
                            {
                                shortcut = sStealContent.stealSelection.GetFromInventory(target.Inventory) as IInventoryShortcut;
                                if (shortcut != null)
                                {
                                    target.Inventory.RemoveAccess(shortcut, 1);
                                    shortcut = shortcut.GetCopy(1) as IInventoryShortcut;
                                }
                            }
                            else
                                shortcut = sStealContent.stealSelection.CreateShortcut(1) as IInventoryShortcut;
                        }
                        else
                        {
                            // One random stealable entry is copied before it is removed. Here the
                            // action's itemFromInventory decides whether the target loses it. An
                            // empty list yields nothing.
                            List<IInventoryShortcut> stealable = target.Inventory.GetStealable();
                            if (stealable.Count > 0)
                            {
                                int index = UnityWrapper.Range(0, stealable.Count);
                                shortcut = stealable[index].GetCopy(1) as IInventoryShortcut;
                                if (this.itemFromInventory)
                                    target.Inventory.RemoveAccess(stealable[index], 1);
                            }
                        }
                        // sStealContent can't be null here, because the roll required it. Item and
                        // equipment shortcuts carry a sympathy change, and any other kind uses 0.
                        if (shortcut != null)
                        {
                            float sympathyChange = 0.0f;
                            if (shortcut is ItemShortcut)
                                sympathyChange = ((ItemShortcut)shortcut).Setting.sympathyChange;
                            else if (shortcut is EquipShortcut)
                                sympathyChange = ((EquipShortcut)shortcut).Setting.sympathyChange;
                            ORK.Game.Faction.ItemTaken(target.Group.Faction, user.Group.Faction, sympathyChange);
                            user.Inventory.AddAccess(shortcut);
                            if (sStealContent.stealItemOnce)
                                target.Battle.ItemStolen = true;
                        }
                    }
                    // Success shows the stolen item. A failed roll, or a hit where the target
                    // lacked the fixed item, shows fail while stealing is still allowed.
                    // Otherwise, with no content, items disallowed or an item already stolen, the
                    // nothing info is shown.
                    ActionInfoNotifications forCombatant = AlliedStateSettings<ActionInfoNotifications>.GetForCombatant(user, ORK.BattleTexts.actionInfos);
                    if (forCombatant != null)
                    {
                        if (shortcut != null)
                            forCombatant.stealItemInfo.Show(forCombatant, user, shortcut, target);
                        else if (sStealContent != null && sStealContent.stealItem && !target.Battle.ItemStolen)
                            forCombatant.stealItemFailInfo.Show(forCombatant, user, null, target);
                        else
                            forCombatant.stealItemNothingInfo.Show(forCombatant, user, null, target);
                    }
                }
                // Without a selected currency asset, the whole currency part is skipped, including
                // its notification.
                if (this.stealCurrency && this.currency.StoredAsset != null)
                {
                    int num = 0;
                    if (sStealContent != null && sStealContent.stealCurrency && (!target.Battle.CurrencyStolen && 
                        Maki.GameSettings.CheckRandom((currencyChance.GetValue(call) + user.Status.GetCurrencyStealBonus() + this.currencyBonus) * 
                        sStealContent.stealCurrencyFactor)))
                    {
                        // The cast truncates the quantity, so 2.9 becomes 2. A quantity of 0 or
                        // below steals nothing.
                        if (this.fixCurrencyQuantity)
                            num = (int)this.currencyQuantity.GetValue(call);
                        else
                            num = (int)sStealContent.stealCurrencyQuantity.GetValue(call);
                        if (num > 0)
                        {
                            // Taking from the inventory caps the amount at what the target holds:
                            // wanting 50 from a target with 30 moves 30. Without this, the target
                            // keeps its currency and the user gets the full amount.
                            if (this.currencyFromInventory)
                            {
                                if(num > target.Inventory.GetCurrency(this.currency.StoredAsset.Settings))
                                    num = target.Inventory.GetCurrency(this.currency.StoredAsset.Settings);
                                target.Inventory.RemoveAccess(new CurrencyShortcut(this.currency.StoredAsset.Settings, num), num);
                            }
                            ORK.Game.Faction.CurrencyTaken(target.Group.Faction, user.Group.Faction);
                            user.Inventory.AddAccess(new CurrencyShortcut(this.currency.StoredAsset.Settings, num));
                            if (sStealContent.stealCurrencyOnce)
                                target.Battle.CurrencyStolen = true;
                        }
                    }
                    // This follows the same order as the item notifications: a positive amount
                    // shows success, a failed roll while stealing is still allowed shows fail, and
                    // anything else shows nothing.
                    ActionInfoNotifications forCombatant = AlliedStateSettings<ActionInfoNotifications>.GetForCombatant(user, ORK.BattleTexts.actionInfos);
                    if (forCombatant != null)
                    {
                        Currency sCurrency = this.currency.StoredAsset.Settings;
                        if (num > 0)
                            forCombatant.stealCurrencyInfo.Show(forCombatant, user, new CurrencyShortcut(sCurrency, num), target);
                        else if (sStealContent != null && sStealContent.stealCurrency && !target.Battle.CurrencyStolen)
                            forCombatant.stealCurrencyFailInfo.Show(forCombatant, user, sCurrency, target);
                        else
                            forCombatant.stealCurrenyNothingInfo.Show(forCombatant, user, sCurrency, target);
                    }
                }
            }
        }
    }
}
