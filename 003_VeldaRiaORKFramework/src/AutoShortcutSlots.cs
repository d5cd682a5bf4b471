/*
 * Decides which shortcuts may be placed automatically into a slot range of a combatant's or its
 * group's shortcut list, and then places or compacts them there. Each public method first checks
 * isGroupShortcut, so one instance serves either the individual list (AutoAdd, AutoArrange) or the
 * group list (AutoAddGroup, AutoArrangeGroup), never both. All four methods filter shortcuts
 * through CheckShortcut. That method matches the shortcut's type against the use flags and, when
 * limiting is enabled, against the configured ability or item types. Slots run from startIndex to
 * endIndex inclusive and are walked backwards when inverseOrder is set.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Automatic shortcut slot assignment
	/// </summary>
	public class AutoShortcutSlots : BaseData
	{
		#region Fields
        /// <summary>
        /// Consulted by CheckAbilityType only while limitAbilityType is true; a null or empty array
        /// then rejects every ability, since no entry can match.
        /// </summary>
        [EditorHelp("Ability Type", "Select the abilit type that will be used.")]
        [EditorArray("Add Ability Type", "Adds an ability type that will be used.", "", "Remove", "Removes the ability type.", "",
            isCopy = true, isMove = true, foldout = true,
            foldoutText = new string[] { "Ability Type", "Select the ability type that will be used.", ""})]
        [EditorCondition("limitAbilityType", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public AssetSelection<AbilityTypeAsset>[] abilityType;
        
        /// <summary>
        /// Consulted by CheckItemType for every non-ability shortcut type while limitItemType is
        /// true; entries whose StoredAsset is null are skipped, and a null or empty array rejects
        /// everything.
        /// </summary>
        [EditorHelp("Item Type", "Select the item type that will be used.")]
        [EditorArray("Add Item Type", "Adds an item type that will be used.", "", "Remove", "Removes the item type.", "",
            isCopy = true, isMove = true, foldout = true,
            foldoutText = new string[] { "Item Type", "Select the item type that will be used.", ""})]
        [EditorCondition("limitItemType", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public AssetSelection<ItemTypeAsset>[] itemType;
        
        /// <summary>
        /// Acts as the switch between the two method pairs: AutoAdd and AutoArrange do nothing
        /// unless this is false, while AutoAddGroup and AutoArrangeGroup do nothing unless it is
        /// true.
        /// </summary>
        [EditorHelp("Group Shortcut", "Use the group shortcuts of the combatant's group.\n" +
            "If disabled, the combatant's individual shortcuts will be used.")]
        public bool isGroupShortcut = false;

        /// <summary>
        /// Passed unchanged to GetList in all four methods; when that returns null, the add methods
        /// return false and the arrange methods do nothing.
        /// </summary>
        [EditorHelp("Shortcut List Index", "The index of the shortcut list.\n" +
            "0 is the first list, 1 the second list, etc.\n" +
            "Set to -1 to use the currently active shortcut list.")]
        [EditorLimit(-1)]
        public int listIndex = 0;

        /// <summary>
        /// Forms an inclusive range with endIndex, so a start of 2 and an end of 4 covers three
        /// slots; if endIndex were below startIndex, every loop would run zero times and nothing
        /// would be placed.
        /// </summary>
        [EditorHelp("Slot Start Index", "The index of the shortcut slot the auto shortcuts start.")]
        [EditorLimit(0)]
        public int startIndex = 0;

		[EditorHelp("Slot End Index", "The index of the shortcut slot the auto shortcuts end.")]
        [EditorLimit("startIndex")]
        public int endIndex = 0;
        
        /// <summary>
        /// Reverses both the free-slot search in the add methods and the compaction in the arrange
        /// methods, so shortcuts gather at endIndex instead of startIndex.
        /// </summary>
        [EditorHelp("Inverse Order", "Inverse the slot order, i.e. slots will be used end index to start index.\n" +
            "If disabled, the slots will be used from start index to end index.")]
        public bool inverseOrder = false;
        
        /// <summary>
        /// Ability shortcuts are sorted by the result of IsUseable(UseableIn.None): a false result
        /// is checked against this flag, a true result against usePassiveAbilities.
        /// </summary>
        [EditorHelp("Active Abilities", "Active abilities are used by this auto shortcuts.")]
        [EditorSeparator]
        [EditorTitleLabel("Used Shortcuts")]
		public bool useActiveAbilities = true;

        [EditorHelp("Passive Abilities", "Passive abilities are used by this auto shortcuts.")]
        public bool usePassiveAbilities = false;
        
        /// <summary>
        /// Item shortcuts whose IsUseable(UseableIn.None) returns false are checked against this
        /// flag, and those returning true against useUnuseableItems.
        /// </summary>
        [EditorHelp("Useable Items", "Useable items are used by this auto shortcuts.")]
        public bool useUseableItems = true;
        
        [EditorHelp("Unusable Items", "Not useable items are used by this auto shortcuts.")]
        public bool useUnuseableItems = false;

        [EditorHelp("Equipment", "Equipment are used by this auto shortcuts.")]
        public bool useEquipment = false;

        [EditorHelp("Currency", "Currencies are used by this auto shortcuts.")]
        public bool useCurrency = false;
        
        [EditorHelp("Crafting Recipe", "Crafting Recipes are used by this auto shortcuts.")]
        public bool useCraftingRecipe = false;
        
        [EditorHelp("AI Behaviour", "AI behaviours are used by this auto shortcuts.")]
        public bool useAIBehaviour = false;

        [EditorHelp("AI Ruleset", "AI rulesets are used by this auto shortcuts.")]
        public bool useAIRuleset = false;
        
        /// <summary>
        /// Applies to both ability flags; when true, CheckAbilityType must also find a match for
        /// the ability's TypeData.
        /// </summary>
        [EditorHelp("Limit Ability Type", "Limit the used abilites to defined ability types.")]
        [EditorSeparator]
        [EditorTitleLabel("Ability Type Settings")]
        [EditorCondition("useActiveAbilities", true)]
        [EditorCondition("usePassiveAbilities", true)]
        [EditorDefaultValue(false)]
        public bool limitAbilityType = false;
        
        /// <summary>
        /// Shared by every non-ability shortcut type in CheckShortcut, so one item type list
        /// filters items, equipment, currencies, recipes, AI behaviours and AI rulesets alike.
        /// </summary>
        [EditorHelp("Limit Item Type", "Limit the used items to defined item types.")]
        [EditorSeparator]
        [EditorTitleLabel("Item Type Settings")]
        [EditorCondition("useUseableItems", true)]
        [EditorCondition("useUnuseableItems", true)]
        [EditorCondition("useEquipment", true)]
        [EditorCondition("useCurrency", true)]
        [EditorCondition("useCraftingRecipe", true)]
        [EditorCondition("useAIBehaviour", true)]
        [EditorCondition("useAIRuleset", true)]
        [EditorDefaultValue(false)]
        public bool limitItemType = false;
		#endregion


		#region Constructors
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="VeldaRia.ORKFramework.AutoShortcutSlots"/> class.
		/// </summary>
		public AutoShortcutSlots()
		{
		}
        #endregion


        #region Methods

        /// <summary>
        /// Check if shortcut is used.
        /// </summary>
        /// <returns><c>true</c> if the shortcut is used; otherwise, <c>false</c>.</returns>
        /// <param name="shortcut">Shortcut.</param>
        private bool CheckShortcut(IShortcut shortcut)
        {
            // Type tests run in this order and the first matching branch returns; a null shortcut,
            // or one of none of these types, falls through to false.
            if (shortcut is AbilityShortcut)
            {
                // A true result routes the ability to the passive flag; both branches apply the
                // same ability type limit.
                if (shortcut.IsUseable(UseableIn.None))
                {
                    // passive ability
                    return (this.usePassiveAbilities &&
                        (this.limitAbilityType == false || this.CheckAbilityType(((AbilityShortcut)shortcut).Setting.TypeData)));
                }
                else
                {
                    // active ability
                    return (this.useActiveAbilities &&
                        (this.limitAbilityType == false || this.CheckAbilityType(((AbilityShortcut)shortcut).Setting.TypeData)));
                }
            }
            if (shortcut is ItemShortcut)
            {
                // A true result here means the item counts as not useable; the two branches differ
                // only in which flag they test.
                if (shortcut.IsUseable(UseableIn.None))
                {
                    // not useable
                    return (this.useUnuseableItems &&
                        (this.limitItemType == false || this.CheckItemType((ItemShortcut)shortcut)));
                }
                else
                {
                    // useable
                    return (this.useUseableItems &&
                        (this.limitItemType == false || this.CheckItemType((ItemShortcut)shortcut)));
                }
            }
            // The remaining inventory types each have a single flag, and the type limit for all of
            // them goes through CheckItemType.
            if (shortcut is EquipShortcut)
            {
                return (this.useEquipment &&
                    (this.limitItemType == false || this.CheckItemType((EquipShortcut)shortcut)));
            }
            if (shortcut is CurrencyShortcut)
            {
                return (this.useCurrency &&
                    (this.limitItemType == false || this.CheckItemType((CurrencyShortcut)shortcut)));
            }
            if (shortcut is CraftingRecipeShortcut)
            {
                return (this.useCraftingRecipe &&
                    (this.limitItemType == false || this.CheckItemType((CraftingRecipeShortcut)shortcut)));
            }
            if (shortcut is AIBehaviourShortcut)
            {
                return (this.useAIBehaviour &&
                    (this.limitItemType == false || this.CheckItemType((AIBehaviourShortcut)shortcut)));
            }
            if (shortcut is AIRulesetShortcut)
            {
                return (this.useAIRuleset &&
                    (this.limitItemType == false || this.CheckItemType((AIRulesetShortcut)shortcut)));
            }
            return false;
        }

        /// <summary>
        /// Check the ability type.
        /// </summary>
        /// <returns><c>true</c> if the ability type is supported.</returns>
        /// <param name="type">Type.</param>
        private bool CheckAbilityType(AbilityType type)
        {
            if (this.abilityType != null && type != null)
            {
                for (int i = 0; i < this.abilityType.Length; ++i)
                {
                    // An entry matches either on the exact type via Is, or when the given type is
                    // a subtype of the entry's stored settings; a null StoredAsset leaves only the
                    // first test.
                    if (this.abilityType[i].Is(type) ||
                        (this.abilityType[i].StoredAsset != null && type.IsSubTypeOf(this.abilityType[i].StoredAsset.Settings)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check the item type.
        /// </summary>
        /// <returns><c>true</c> if the item type is supported.</returns>
        /// <param name="item">Inventory shortcut.</param>
        private bool CheckItemType(IInventoryShortcut item)
        {
            if (this.itemType != null && item != null)
            {
                for (int i = 0; i < this.itemType.Length; ++i)
                {
                    // checkParent is passed as true, so the shortcut's own IsItemType decides
                    // whether parent types count as a match.
                    if (this.itemType[i].StoredAsset != null && item.IsItemType(this.itemType[i].StoredAsset.Settings, true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Automatically adds the shortcut to free slots in the combatant shortcut slots.
        /// </summary>
        /// <returns><c>true</c> if new shortcut was added; otherwise, <c>false</c>.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="shortcut">Shortcut.</param>
        public bool AutoAdd(Combatant combatant, IShortcut shortcut)
        {
            // If the shortcut is rejected, or the settings target group shortcuts, the method
            // returns false without touching the list.
            if (this.isGroupShortcut == false && this.CheckShortcut(shortcut))
            {
                Combatants.CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
                // A shortcut the list already reports as contained is not added a second time.
                if (list != null && list.Contains(shortcut) == false)
                {
                    if (this.inverseOrder)
                    {
                        // Takes the first empty slot counting down from the end. With a start of
                        // 2, an end of 5 and slots 4 and 5 filled, the shortcut lands in 3. At
                        // most one slot is filled per call, and false means the range had no empty
                        // slot.
                        for (int i = this.endIndex; i >= this.startIndex; --i)
                        {
                            if (list[i] == null)
                            {
                                list[i] = shortcut;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // Forward search: with a start of 2, an end of 5 and slots 2 and 3 filled,
                        // the shortcut lands in 4.
                        for (int i = this.startIndex; i <= this.endIndex; ++i)
                        {
                            if (list[i] == null)
                            {
                                list[i] = shortcut;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Auto the add group.
        /// </summary>
        /// <returns><c>true</c> if new shortcut was added; otherwise, <c>false</c>.</returns>
        /// <param name="shortcut">Shortcut.</param>
        public bool AutoAddGroup(GroupShortcutSlot shortcut)
        {
            if (this.isGroupShortcut && this.CheckShortcut(shortcut.Shortcut))
            {
                // The list belongs to the group of the slot's owner, and the duplicate check
                // receives both that owner and the shortcut.
                GroupShortcutList list = shortcut.Owner.Group.Shortcuts.GetList(this.listIndex);
                if (list != null && list.Contains(shortcut.Owner, shortcut.Shortcut) == false)
                {
                    if (this.inverseOrder)
                    {
                        for (int i = this.endIndex; i >= this.startIndex; --i)
                        {
                            if (list[i] == null)
                            {
                                // The whole GroupShortcutSlot is stored, so the owner stays paired
                                // with its shortcut.
                                list[i] = shortcut;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        for (int i = this.startIndex; i <= this.endIndex; ++i)
                        {
                            if (list[i] == null)
                            {
                                list[i] = shortcut;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Auto arrange the shortcuts in the slots on change.
        /// </summary>
        /// <param name="combatant">Combatant.</param>
        public void AutoArrange(Combatant combatant)
        {
            if (this.isGroupShortcut == false)
            {
                Combatants.CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
                if (list != null)
                {
                    if (this.inverseOrder)
                    {
                        // Compacts toward endIndex: each empty slot pulls the nearest matching
                        // shortcut below it. With slots 0 to 3 holding [A, empty, B, empty], slot
                        // 3 takes B from 2, then slot 2 takes A from 0, giving [empty, empty, A,
                        // B].
                        for (int i = this.endIndex; i >= this.startIndex; --i)
                        {
                            // move all shortcuts to free slots
                            if (list[i] == null)
                            {
                                for (int j = i - 1; j >= this.startIndex; --j)
                                {
                                    IShortcut shortcut = list[j];
                                    // Shortcuts that fail CheckShortcut are skipped and stay where
                                    // they are; a slot is only written when it is empty, so such
                                    // shortcuts are neither moved nor overwritten.
                                    if (shortcut != null && this.CheckShortcut(shortcut))
                                    {
                                        list[i] = shortcut;
                                        list[j] = null;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Compacts toward startIndex: [A, empty, B, empty] over slots 0 to 3
                        // becomes [A, B, empty, empty], since slot 1 takes B and the later empty
                        // slots find nothing further.
                        for (int i = this.startIndex; i <= this.endIndex; ++i)
                        {
                            // move all shortcuts to free slots
                            if (list[i] == null)
                            {
                                // The inner search stops at the first match, so each empty slot
                                // receives at most one shortcut and the moved shortcuts keep their
                                // relative order.
                                for (int j = i + 1; j <= this.endIndex; ++j)
                                {
                                    IShortcut shortcut = list[j];
                                    if (shortcut != null && this.CheckShortcut(shortcut))
                                    {
                                        list[i] = shortcut;
                                        list[j] = null;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Auto arrange group.
        /// </summary>
        /// <param name="combatant">Combatant.</param>
        public void AutoArrangeGroup(Combatant combatant)
        {
            if (this.isGroupShortcut)
            {
                // Unlike AutoAddGroup, the group comes from the given combatant; matching uses
                // each slot's Shortcut, while the whole slot is moved.
                GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
                if (list != null)
                {
                    if (this.inverseOrder)
                    {
                        for (int i = this.endIndex; i >= this.startIndex; --i)
                        {
                            // move all shortcuts to free slots
                            if (list[i] == null)
                            {
                                for (int j = i - 1; j >= this.startIndex; --j)
                                {
                                    GroupShortcutSlot shortcut = list[j];
                                    // Follows the same backward compaction as AutoArrange, so the
                                    // earlier example applies unchanged to group slots.
                                    if (shortcut != null && this.CheckShortcut(shortcut.Shortcut))
                                    {
                                        list[i] = shortcut;
                                        list[j] = null;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = this.startIndex; i <= this.endIndex; ++i)
                        {
                            // move all shortcuts to free slots
                            if (list[i] == null)
                            {
                                for (int j = i + 1; j <= this.endIndex; ++j)
                                {
                                    GroupShortcutSlot shortcut = list[j];
                                    if (shortcut != null && this.CheckShortcut(shortcut.Shortcut))
                                    {
                                        list[i] = shortcut;
                                        list[j] = null;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
		#endregion
	}
}
