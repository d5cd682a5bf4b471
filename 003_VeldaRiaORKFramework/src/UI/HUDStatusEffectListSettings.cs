/*
 * Decides which status effects a HUD status effect list shows, either for a combatant or for a
 * status preview. For a combatant, effectOrigin collects the effects, optionally combining stacks
 * and restricting them to the selected types. A count limit then cuts out a window that starts at
 * the combatant's UI effect index, so the display can cycle over time. For a preview, added and
 * removed effects are wrapped as new StatusEffect objects, filtered by type and capped by the same
 * count limit. The selected type assets are cached in types on first use.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI {
    [Serializable]
    public class HUDStatusEffectListSettings : BaseData {
        #region Settings

        #region Limit Display Type

        /// <summary>
        /// Entries whose stored asset is null are skipped when GetTypes builds its cache.
        /// </summary>
        [EditorHelp("Status Effect Type",
            "Select the status effect type that will be displayed.\n" +
            "All status effects of the selected type can be displayed.", "")]
        [EditorArray("Add Status Effect Type", "Adds a status effect type that will be displayed.", "",
            "Remove", "Removes the status effect type.", "",
            isCopy = true,
            isMove = true,
            noRemoveCount = 1,
            foldout = true,
            foldoutText = new[]{
                "Status Effect Type",
				"Select the status effect type that will be used.",
                ""
            })]
        [EditorCondition("limitDisplay", true)]
        [EditorEndCondition]
        [EditorAutoInit(1)]
        public AssetSelection<StatusEffectTypeAsset>[] limitEffectType;

        /// <summary>
        /// Filled by GetTypes on the first call and reused after that. Nothing in this class clears
        /// it, so this instance doesn't pick up later edits to limitEffectType.
        /// </summary>
        protected List<StatusEffectTypeAsset> types;
        
        #endregion
        #region Status Bonus

        [EditorHelp("Show Status Bonus",
            "Show the status effect changes of a content with status bonus instead of a combatant's status effects.\n" +
            "E.g. use this option to list status effects added/removed by bonuses from equipment, passive abilities or classes.")]
        [EditorLabel(
            "Can list status effects from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
        public bool showStatusBonus = false;

        [EditorHelp("Total Combatant Bonus",
            "Display the total combatant bonus of a combatant (if a combatant is displayed).\n" +
            "I.e. all status bonuses coming from the combatant's settings, equipment, etc. will be combined.\n" +
            "If disabled (or no combatant is displayed), only shows the bonus from the combatant's settings (or the displayed content's bonus).")]
        [EditorIndent]
        [EditorCondition("showStatusBonus", true)]
        public bool bonusTotalCombatant = false;

        [EditorHelp("Bonus Display",
            "Select which status effects of the status bonus are listed:\n" +
            "- All: Both 'Add' and 'Remove' effects.\n" +
            "- Add: Only effects added by the status bonus.\n" +
            "- Remove: Only effects removed by the status bonus.")]
        [EditorIndent]
        [EditorEndCondition]
        public HUDStatusEffectBonusDisplay bonusDisplay = HUDStatusEffectBonusDisplay.All;

        #endregion
        #region Count

        [EditorHelp("Count Limit",
            "Define how many status effects will be listed:\n" +
            "- All: All status effects of the combatant.\n" +
            "- One: Only one status effect will be displayed, cycling through the effects over time.\n" +
            "- Defined: A defined number of status effects will be displayed, cycling through the effects over time.", "")]
        [EditorSeparator]
        public HUDStatusEffectCountLimit countLimit = HUDStatusEffectCountLimit.All;

        /// <summary>
        /// Read only when countLimit is Defined. A value below 1 makes both overloads return an
        /// empty list, because the count check fails before the first add.
        /// </summary>
        [EditorHelp("Max Count", "The maximum number of status effects that will be displayed.")]
        [EditorCondition("countLimit", HUDStatusEffectCountLimit.Defined)]
        [EditorEndCondition]
        [EditorLimit(1f, false)]
        [EditorIndent]
        public int maxCount = 5;
        
        #endregion
        #region Behaviour

        /// <summary>
        /// Passed to effectOrigin only by the combatant overload; the preview overload wraps each
        /// entry on its own.
        /// </summary>
        [EditorHelp("Combine Stacked",
            "Stacked status effects will be displayed as one effect.\n" +
            "If disabled, all stacked status effects will be displayed individually.", "")]
        [EditorSeparator]
        [EditorCondition("showStatusBonus", false)]
        public bool combineStacked = false;
        
        /// <summary>
        /// When set, the combatant overload starts at index 0 instead of the combatant's UI
        /// EffectIndex.
        /// </summary>
        [EditorHelp("No Time Cycle",
            "Ignore the 'HUD Effect Time' cycling through displayed effects and always display the effects starting with the 1st applied status effect.", "")]
        public bool noTimeCycle = false;

        [EditorSeparator]
        [EditorEndCondition]
        public HUDStatusEffectOrigin effectOrigin = new HUDStatusEffectOrigin();

        #endregion
        #region UI Key

        [EditorHelp("UI Key",
            "Define the key that identifies the used status effect UI setup.\n" +
            "The status effect UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
        [EditorSeparator]
        [EditorWidth(true)]
        public string uiKey = "";
        
        #endregion
        #endregion
        #region Public Variables
        #region Limit Display
        
        /// <summary>
        /// When false, null is used as the type filter, which the preview overload treats as
        /// accepting every effect.
        /// </summary>
        [EditorHelp("Limit Display",
            "Only display status effects of selected status effect types.\n" +
            "If disabled, all status effects will be displayed.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Type Display Limit")]
        public bool limitDisplay = false;
        
		#endregion
        #endregion
        #region Protected Methods

        /// <summary>
        /// Builds the type list once from the non-null stored assets and returns the same list
        /// object after that. With no selected assets it returns an empty list, which makes the
        /// preview overload filter out every effect.
        /// </summary>
        protected virtual List<StatusEffectTypeAsset> GetTypes() {
            if (this.types == null) {
                this.types = new List<StatusEffectTypeAsset>();
                for (int i = 0; i < this.limitEffectType.Length; i++) {
                    if (this.limitEffectType[i].StoredAsset != null) {
                        types.Add(this.limitEffectType[i].StoredAsset);
                    }
                }
            }
            return this.types;
        }
        
	    #endregion
        #region Public Methods

        public virtual List<StatusEffect> GetStatusEffects(Combatant combatant) {
            var result = new List<StatusEffect>();
            var effects = effectOrigin.GetEffects(combatant, combineStacked, limitDisplay? this.GetTypes() : null);
            // A null or empty effect list skips all the work and gives an empty result.
            if (effects != null && effects.Count > 0) {
                int index = noTimeCycle? 0 : combatant.UI.EffectIndex;
                // An index at or past the end, for example 6 with 4 effects, falls back to 0.
                if (index >= effects.Count) {
                    index = 0;
                }
                int count = effects.Count;
                if (HUDStatusEffectCountLimit.One == countLimit) {
                    count = 1;
                }
                else if (HUDStatusEffectCountLimit.Defined == countLimit) {
                    count = this.maxCount;
                }
                // The start index is used only when there are more effects than can be shown;
                // otherwise every effect is listed from 0.
                int from = 0;
                if (effects.Count > count) {
                    from = index;
                }
                // The window doesn't wrap. With 7 effects, maxCount 3 and index 5, i runs over 5
                // and 6 and only two effects are returned; with index 2, effects 2, 3 and 4 are
                // returned.
                for (int i = from; i < effects.Count; i++) {
                    if (i - from >= count) {
                        break;
                    }
                    result.Add(effects[i]);
                }
            }
            return result;
        }

		/*ssHelp
		 * \api{GetStatusEffects(StatusPreviewInformation)}
		 * Gets a \api{System.Collections.Generic.List<strlink:ORK/StatusEffect>} of 
		 * all status effects that match the \apilink{StatusPreviewInformation}.
		 */
        public virtual List<StatusEffect> GetStatusEffects(StatusPreviewInformation info) {
            var result = new List<StatusEffect>();
            var effects = new List<StatusEffect>();
            // Added effects come from effectAuto and removed ones from effectImmunity. With All,
            // the added ones come first, so a count limit cuts off removed effects before added
            // ones.
            if (HUDStatusEffectBonusDisplay.All == bonusDisplay ||
                HUDStatusEffectBonusDisplay.Add == bonusDisplay) {
                for (int i = 0; i < info.effectAuto.Count; i++) {
                    effects.Add(new StatusEffect(info.effectAuto[i]));
                }
            }
            if (HUDStatusEffectBonusDisplay.All == bonusDisplay ||
                HUDStatusEffectBonusDisplay.Remove == bonusDisplay) {
                for (int i = 0; i < info.effectImmunity.Count; i++) {
                    effects.Add(new StatusEffect(info.effectImmunity[i]));
                }
            }
            if (effects.Count > 0) {
                int count = effects.Count;
                if (HUDStatusEffectCountLimit.One == countLimit) {
                    count = 1;
                }
                else if (HUDStatusEffectCountLimit.Defined == countLimit) {
                    count = this.maxCount;
                }
                // Because the limit counts only matching effects, 2 added and 3 removed effects
                // with Remove and One selected give the first immunity effect whose type is in the
                // list, even if earlier ones don't match.
                var typeAssets = limitDisplay ? this.GetTypes() : null;
                // taken counts the matching effects added so far; there is no start index or time
                // cycling here.
                int taken = 0;
                for (int i = 0; i < effects.Count; i++) {
                    if (taken >= count) {
                        break;
                    }
                    // The effect's type selection is looked up by its stored asset.
                    if (typeAssets == null || typeAssets.Contains(effects[i].Setting.type)) {
                        result.Add(effects[i]);
                        taken++;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
