/*
 * Holds editor-set criteria for a shortcut and tests a given IShortcut against them in Check,
 * while ToString builds an editor label from the same criteria. The type field picks a shortcut
 * category. For the seven asset-backed categories (item, equipment, currency, crafting recipe, AI
 * behaviour, AI ruleset, ability), checkType then chooses one of three tests: any shortcut of that
 * class, a shortcut whose type asset matches (optionally including sub-types), or one specific
 * asset. For equipment and abilities, the specific-asset test also needs a minimum level. The
 * remaining categories are matched by the shortcut's runtime class, and attack and counter attack
 * also accept ability link shortcuts. Each asset selection field is read only in the branches for
 * its own type and checkType pair, so both methods must be extended together when a category is
 * added.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Shortcut check.
    /// </summary>
    public class ShortcutCheck : BaseData
    {
        #region slots

        /// <summary>
        /// Item Type.
        /// </summary>
        [EditorHelp("Item Type", "Select the item type that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Item, ShortcutCheckType.Type)]
        [EditorCondition("type", "checkType", ShortcutType.Equipment, ShortcutCheckType.Type)]
        [EditorCondition("type", "checkType", ShortcutType.Currency, ShortcutCheckType.Type)]
        [EditorAutoInit]
        public AssetSelection<ItemTypeAsset> itemType;

        /// <summary>
        /// Crafting Type.
        /// </summary>
        [EditorHelp("Crafting Type", "Select the crafting type that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.CraftingRecipe, ShortcutCheckType.Type)]
        [EditorAutoInit]
        public AssetSelection<CraftingTypeAsset> craftingType;

        /// <summary>
        /// AI Type.
        /// </summary>
        [EditorHelp("AI Type", "Select the AI type that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.AIBehaviour, ShortcutCheckType.Type)]
        [EditorCondition("type", "checkType", ShortcutType.AIRuleset, ShortcutCheckType.Type)]
        [EditorAutoInit]
        public AssetSelection<AITypeAsset> aiType;

        /// <summary>
        /// Ability Type.
        /// </summary>
        [EditorHelp("Ability Type", "Select the ability type that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Ability, ShortcutCheckType.Type)]
        [EditorAutoInit]
        public AssetSelection<AbilityTypeAsset> abilityType;

        /// <summary>
        /// Item.
        /// </summary>
        [EditorHelp("Item", "Select the item that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Item, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<ItemAsset> item;

        /// <summary>
        /// Equipment.
        /// </summary>
        [EditorHelp("Equipment", "Select the equipment that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Equipment, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<EquipmentAsset> equipment;

        /// <summary>
        /// Currency.
        /// </summary>
        [EditorHelp("Currency", "Select the currency that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Currency, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<CurrencyAsset> currency;

        /// <summary>
        /// Crafting Recipe.
        /// </summary>
        [EditorHelp("Crafting Recipe", "Select the crafting recipe that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.CraftingRecipe, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<CraftingRecipeAsset> craftingRecipe;

        /// <summary>
        /// AI Behaviour.
        /// </summary>
        [EditorHelp("AI Behaviour", "Select the AI behaviour that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.AIBehaviour, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<AIBehaviourAsset> aiBehaviour;

        /// <summary>
        /// AI Ruleset.
        /// </summary>
        [EditorHelp("AI Ruleset", "Select the AI ruleset that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.AIRuleset, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<AIRulesetAsset> aiRuleset;

        /// <summary>
        /// Ability.
        /// </summary>
        [EditorHelp("Ability", "Select the ability that will be checked for.")]
        [EditorCondition("type", "checkType", ShortcutType.Ability, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<AbilityAsset> ability;

        /// <summary>
        /// Checked Type.
        /// </summary>
        [EditorHelp("Shortcut Type",
            "Select the type of the shotcut that will be checked for:\n" +
            "- Empty: No shortcut.\n" +
            "- Item: An item.\n" +
            "- Equipment: An equipment.\n" +
            "- Currency: A currency.\n" +
            "- Crafting Recipe: A crafting recipe.\n" +
            "- AI Behaviour: An AI behaviour.\n" +
            "- AI Ruleset: An AI ruleset.\n" +
            "- Ability: An ability.\n" +
            "- Attack: The base attack of the combatant.\n" +
            "- Counter Attack: The counter attack of the combatant.\n" +
            "- Defend: The defend command.\n" +
            "- Escape: The escape command.\n" +
            "- None: The none command (end turn).\n" +
            "- Grid Move: The grid move command.\n" +
            "- Grid Orientation: The grid orientation command.\n" +
            "- Grid Examine: The grid examine command (player group members only).")]
        public ShortcutType type = ShortcutType.Empty;

        /// <summary>
        /// Check Type.
        /// </summary>
        [EditorHelp("Check For",
            "Select what to check for:\n" +
            "- Any: Any shortcut of the defined type.\n" +
            "- Type: Any shortcut of a item/ability/AI type of the defined type.\n" +
            "- Defined: A defined shortcut.")]
        [EditorCondition("type", ShortcutType.Item)]
        [EditorCondition("type", ShortcutType.Equipment)]
        [EditorCondition("type", ShortcutType.Currency)]
        [EditorCondition("type", ShortcutType.CraftingRecipe)]
        [EditorCondition("type", ShortcutType.AIBehaviour)]
        [EditorCondition("type", ShortcutType.AIRuleset)]
        [EditorCondition("type", ShortcutType.Ability)]
        [EditorEndCondition]
        public ShortcutCheckType checkType = ShortcutCheckType.Any;

        /// <summary>
        /// Sub-Types.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.")]
        [EditorEndCondition]
        [EditorIndent]
        public bool useItemSubTypes = false;

        /// <summary>
        /// Sub-Types.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined crafting type will also be checked.")]
        [EditorEndCondition]
        [EditorIndent]
        public bool useCraftingSubTypes = false;

        /// <summary>
        /// Sub-Types.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be checked.")]
        [EditorEndCondition]
        [EditorIndent]
        public bool useAISubTypes = false;

        /// <summary>
        /// Sub-Types.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined ability type will also be checked.")]
        [EditorEndCondition]
        [EditorIndent]
        public bool useAbilitySubTypes = false;

        /// <summary>
        /// Level.
        /// </summary>
        [EditorHelp("Level", "The level that will be checked for.")]
        [EditorLimit(1)]
        [EditorCondition("type", "checkType", ShortcutType.Equipment, ShortcutCheckType.Defined)]
        [EditorCondition("type", "checkType", ShortcutType.Ability, ShortcutCheckType.Defined)]
        [EditorEndCondition]
        public int level = 1;
        #endregion
        
        /// <summary>
        /// ToString for Editor.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The label follows the same type and checkType branching as Check. If an asset-backed
            // type has a checkType that matches none of its three branches, control falls out of
            // the inner if chain and reaches the final type.ToString().
            if (type == ShortcutType.Item)
            {
                // Any has no asset to show, so a fixed text naming the category is returned.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any Item";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // For Type checks the label is the item type selection's own text rather than
                    // a fixed phrase.
                    return itemType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    // For Defined checks the label is the selected item asset's text; the level
                    // field plays no part in any label.
                    return item.ToString();
                }
            }
            else if (type == ShortcutType.Equipment)
            {
                // Equipment labels mirror the item branch but read the equipment selection for
                // Defined.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any Equipment";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // Equipment has no type selection of its own; it reuses itemType, matching
                    // Check, which tests equipment against itemType's settings.
                    return itemType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return equipment.ToString();
                }
            }
            else if (type == ShortcutType.Currency)
            {
                // Currency labels follow the same pattern as items and equipment.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any Currency";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // Currencies also reuse the itemType selection for the Type label.
                    return itemType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return currency.ToString();
                }
            }
            else if (type == ShortcutType.CraftingRecipe)
            {
                // Crafting recipes are the one non-item category with their own type selection,
                // craftingType.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any Crafting Recipe";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // Only this branch and the crafting Type test in Check read craftingType.
                    return craftingType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return craftingRecipe.ToString();
                }
            }
            else if (type == ShortcutType.AIBehaviour)
            {
                // The AI behaviour and AI ruleset branches both label Type checks from the shared
                // aiType selection.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any AI Behaviour";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // aiType serves both AI categories, so changing it affects both labels.
                    return aiType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return aiBehaviour.ToString();
                }
            }
            else if (type == ShortcutType.AIRuleset)
            {
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any AI Ruleset";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    // This is the same aiType selection used by the AI behaviour branch above.
                    return aiType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return aiRuleset.ToString();
                }
            }
            else if (type == ShortcutType.Ability)
            {
                // Ability labels read abilityType and ability; the level required by Defined
                // checks is not shown in the label.
                if (checkType == ShortcutCheckType.Any)
                {
                    return "Any Ability";
                }
                else if (checkType == ShortcutCheckType.Type)
                {
                    return abilityType.ToString();
                }
                else if (checkType == ShortcutCheckType.Defined)
                {
                    return ability.ToString();
                }
            }
            // This line is reached for the plain command types, such as Empty, Attack, Defend,
            // Escape, None and the grid commands, so the label is the enum name, for example
            // "GridMove".
            return type.ToString();
        }
        
        /// <summary>
        /// Check the shortcut.
        /// </summary>
        /// <param name="shortcut">the shortcut to check</param>
        /// <returns>true -if the shortcut is checked</returns>
        public bool Check(IShortcut shortcut)
        {
            // Empty matches only when no shortcut is given. For any other type, a null shortcut
            // yields false, because the as-casts below produce null and the is-tests are false for
            // null.
            if (type == ShortcutType.Empty)
            {
                return (shortcut == null);
            }
            // The seven asset-backed branches share one pattern: cast to the matching shortcut
            // class, then decide by checkType. A shortcut of the wrong class skips the inner block
            // and ends at the final return false.
            if (ShortcutType.Item == type)
            {
                // The as-cast accepts ItemShortcut and any class derived from it.
                ItemShortcut itemShortcut = shortcut as ItemShortcut;
                if (itemShortcut != null)
                {
                    // Any accepts every shortcut of the right class, whatever asset it holds.
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        // If no type asset is selected, the Type test makes no decision. Control
                        // then passes the Defined test, which does not match, and ends at return
                        // false.
                        if (itemType.StoredAsset != null)
                        {
                            var settings = itemType.StoredAsset.Settings;
                            // A stored asset whose Settings is null also fails the check.
                            // Otherwise IsItemType decides, with useItemSubTypes allowing
                            // sub-types of the chosen item type to match.
                            return (settings != null && itemShortcut.IsItemType(settings, useItemSubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined compares the selected item asset with the shortcut's Setting
                        // through Is; no level is checked for items.
                        return (item.Is(itemShortcut.Setting));
                    }
                }
            }
            else if (ShortcutType.Equipment == type)
            {
                // Inside this branch the local named equipment is the shortcut, while
                // this.equipment is the field. The two names shadow each other, so keep the this
                // prefix where the field is meant.
                EquipShortcut equipment = shortcut as EquipShortcut;
                if (equipment != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        // Any accepts every equipment shortcut, whatever its asset or level.
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        // Equipment has no type selection of its own, so the Type test reads the
                        // shared itemType field.
                        if (itemType.StoredAsset != null)
                        {
                            var settings = itemType.StoredAsset.Settings;
                            // The equipment shortcut itself answers IsItemType, using the same
                            // useItemSubTypes flag as items.
                            return (settings != null && equipment.IsItemType(settings, useItemSubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined equipment must be the selected asset and also have at least the
                        // configured level, which the editor limits to a minimum of 1. With level
                        // 3, a matching equipment at level 2 fails, while one at level 3 or 4
                        // passes.
                        return (this.equipment.Is(equipment.Setting) && equipment.Level >= level);
                    }
                }
            }
            else if (ShortcutType.Currency == type)
            {
                // Currency follows the item pattern; the cast rejects every non-currency shortcut.
                CurrencyShortcut currencyShortcut = shortcut as CurrencyShortcut;
                if (currencyShortcut != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        // Currencies also read the shared itemType field for Type checks.
                        if (itemType.StoredAsset != null)
                        {
                            var settings = itemType.StoredAsset.Settings;
                            // The currency shortcut itself answers IsItemType, again with
                            // useItemSubTypes.
                            return (settings != null && currencyShortcut.IsItemType(settings, useItemSubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined currency checks compare assets only; there is no amount or level
                        // condition.
                        return (this.currency.Is(currencyShortcut.Setting));
                    }
                }
            }
            else if (ShortcutType.CraftingRecipe == type)
            {
                // Crafting recipes use their own craftingType selection and useCraftingSubTypes
                // flag.
                CraftingRecipeShortcut craftingRecipeShortcut = shortcut as CraftingRecipeShortcut;
                if (craftingRecipeShortcut != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        // With no crafting type selected, control drops through to the final
                        // return false.
                        if (craftingType.StoredAsset != null)
                        {
                            var settings = craftingType.StoredAsset.Settings;
                            // Unlike the item branches, the type is asked of the recipe's Setting
                            // rather than the shortcut itself.
                            return (settings != null && craftingRecipeShortcut.Setting.IsType(settings, useCraftingSubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined compares the selected recipe asset with the shortcut's Setting.
                        return (this.craftingRecipe.Is(craftingRecipeShortcut.Setting));
                    }
                }
            }
            else if (ShortcutType.AIBehaviour == type)
            {
                // AI behaviour and AI ruleset both read the shared aiType selection and
                // useAISubTypes flag.
                AIBehaviourShortcut aiBehaviourShortcut = shortcut as AIBehaviourShortcut;
                if (aiBehaviourShortcut != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        if (aiType.StoredAsset != null)
                        {
                            var settings = aiType.StoredAsset.Settings;
                            // The behaviour's Setting decides the type match. Sub-types count only
                            // when useAISubTypes is set.
                            return (settings != null && aiBehaviourShortcut.Setting.IsType(settings, useAISubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined compares the selected AI behaviour asset with the shortcut's
                        // Setting.
                        return (this.aiBehaviour.Is(aiBehaviourShortcut.Setting));
                    }
                }
            }
            else if (ShortcutType.AIRuleset == type)
            {
                AIRulesetShortcut aiRulesetShortcut = shortcut as AIRulesetShortcut;
                if (aiRulesetShortcut != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        // This is the same aiType selection used by the AI behaviour branch above.
                        if (aiType.StoredAsset != null)
                        {
                            var settings = aiType.StoredAsset.Settings;
                            // The ruleset's Setting decides the type match, with the shared
                            // useAISubTypes flag.
                            return (settings != null && aiRulesetShortcut.Setting.IsType(settings, useAISubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // Defined compares the selected AI ruleset asset with the shortcut's
                        // Setting.
                        return (this.aiRuleset.Is(aiRulesetShortcut.Setting));
                    }
                }
            }
            else if (ShortcutType.Ability == type)
            {
                // Abilities use abilityType and useAbilitySubTypes for Type checks, plus a minimum
                // level for Defined checks.
                AbilityShortcut abilityShortcut = shortcut as AbilityShortcut;
                if (abilityShortcut != null)
                {
                    if (checkType == ShortcutCheckType.Any)
                    {
                        return true;
                    }
                    if (ShortcutCheckType.Type == checkType)
                    {
                        if (abilityType.StoredAsset != null)
                        {
                            var settings = abilityType.StoredAsset.Settings;
                            // The ability's Setting decides the type match, including sub-types
                            // when useAbilitySubTypes is set.
                            return (settings != null && abilityShortcut.Setting.IsType(settings, useAbilitySubTypes));
                        }
                    }
                    if (ShortcutCheckType.Defined == checkType)
                    {
                        // As with equipment, the shortcut's Level must be at least level. With
                        // level 2, the selected ability at level 1 fails, while at level 2 it
                        // passes.
                        return (this.ability.Is(abilityShortcut.Setting) && abilityShortcut.Level >= level);
                    }
                }
            }
            else if (ShortcutType.Attack == type)
            {
                // Attack accepts two shapes: an ability link shortcut whose link type is
                // BaseAttack, or an ability shortcut flagged as the base attack. A link shortcut
                // is decided by its link type alone and returns here.
                if (shortcut is AbilityLinkShortcut)
                {
                    return (((AbilityLinkShortcut) shortcut).LinkType == ShortcutAbilityLinkType.BaseAttack);
                }
                // A null or non-ability shortcut gives a null cast, so the && short-circuits to
                // false before IsBaseAttack is read.
                AbilityShortcut abilityShortcut = shortcut as AbilityShortcut;
                return (abilityShortcut != null && abilityShortcut.IsBaseAttack);
            }
            else if (ShortcutType.CounterAttack == type)
            {
                // Counter attack mirrors attack. A link shortcut must carry the CounterAttack link
                // type; any other link type returns false here without reaching the ability test.
                if (shortcut is AbilityLinkShortcut)
                {
                    return (ShortcutAbilityLinkType.CounterAttack == ((AbilityLinkShortcut) shortcut).LinkType);
                }
                // An ability shortcut matches only when it is flagged as the counter attack.
                AbilityShortcut abilityShortcut = shortcut as AbilityShortcut;
                return (abilityShortcut != null && abilityShortcut.IsCounterAttack);
            }
            else if (ShortcutType.Defend == type)
            {
                // Command types are matched purely by class. The is-test is false for null, so no
                // null check is needed.
                return (shortcut is DefendShortcut);
            }
            else if (ShortcutType.Escape == type)
            {
                return (shortcut is EscapeShortcut);
            }
            else if (ShortcutType.None == type)
            {
                // None is the end-turn command shortcut and is unrelated to the Empty case, which
                // requires no shortcut at all.
                return (shortcut is NoneShortcut);
            }
            else if (ShortcutType.GridMove == type)
            {
                return (shortcut is GridMoveShortcut);
            }
            else if (ShortcutType.GridOrientation == type)
            {
                return (shortcut is GridOrientationShortcut);
            }
            else if (ShortcutType.GridExamine == type)
            {
                // Grid examine is matched by class only; any player-group limit described in the
                // editor help is not checked here.
                return (shortcut is GridExamineShortcut);
            }
            // This line is reached when the shortcut's class does not fit the selected
            // asset-backed branch, when no checkType test returned (such as a Type check without a
            // selected type asset), or when type has a value not handled above.
            return false;
        }
    }
}
