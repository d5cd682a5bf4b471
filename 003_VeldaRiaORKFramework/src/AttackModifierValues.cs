/*
 * Holds one combatant's values for each attribute of an attack modifier setting. The constructor
 * sizes the base, current and last-current arrays to the setting's attribute count and seeds each
 * entry from GetStartValue, scaled by the faction factor. Name, icon, description and custom
 * content are passed through to the setting. GetTraits sorts each current value into an immunity,
 * recovery, strength or weakness trait, and LoadGame re-checks the array length against the
 * setting.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    public class AttackModifierValues : ModifierValues
    {
        private AttackModifierSetting setting;

        /// <summary>
        /// GetStartValue reads owner and setting, so both are assigned before the loop. Each start
        /// value is multiplied by factor: a start of 100 with a factor of 0.5 seeds base, current
        /// and last-current with 50.
        /// </summary>
        public AttackModifierValues(AttackModifierSetting modifier, Combatant owner, float factor)
        {
            this.owner = owner;
            this.setting = modifier;
            this.factionFactor = factor;
            this.minValue = modifier.minValue;
            this.maxValue = modifier.maxValue;
            this.baseValue = new float[modifier.attribute.Length];
            this.currentValue = new float[modifier.attribute.Length];
            this.lastCurrentValue = new float[modifier.attribute.Length];
            for (int index = 0; index < this.baseValue.Length; ++index)
            {
                this.baseValue[index] = this.GetStartValue(index) * factionFactor;
                this.currentValue[index] = this.baseValue[index];
                this.lastCurrentValue[index] = this.baseValue[index];
            }
        }

        public AttackModifierSetting Setting { get { return this.setting; } }

        public override int ID { get { return this.setting.ID; } }

        public override string GetName()
        {
            return this.setting.GetName();
        }

        public override string GetShortName()
        {
            return this.setting.GetShortName();
        }

        public override string GetDescription()
        {
            return this.setting.GetDescription();
        }

        public override Sprite GetIconSprite()
        {
            return this.setting.GetIconSprite();
        }

        public override Texture GetIconTexture()
        {
            return this.setting.GetIconTexture();
        }

        public override string GetIconTextCode()
        {
            return this.setting.GetIconTextCode();
        }

        public override string GetCustomContent(string contentKey)
        {
            return this.setting.GetCustomContent(contentKey);
        }

        public override float GetPreviewValue(int index)
        {
            // While a status preview is available, the value comes from the preview's bonus for
            // this setting ID, not from the current values.
            if (this.owner.Status.PreviewAvailable)
                return this.owner.Status.Preview.attackModifier[this.setting.ID].GetFactoredBonus(index);
            return this.GetValue(index);
        }

        /// <summary>
        /// The first entry in the owner's own attackModifierStart list that matches this setting
        /// and attribute index wins. The class start value is used only when no entry matches.
        /// </summary>
        public override float GetStartValue(int index)
        {
            for (int index1 = 0; index1 < this.owner.Setting.attackModifierStart.Length; ++index1)
            {
                if (this.owner.Setting.attackModifierStart[index1].modifier.Is(this.setting, index))
                    return this.owner.Setting.attackModifierStart[index1].startValue;
            }
            return this.owner.Class.GetAttackModifierStartValue(this.setting, index);
        }

        /// <summary>
        /// The checks run in order and the first one that fits decides. Exactly 0 gives immunity,
        /// and a value below recoveryDisplay gives recovery. A positive value below strengthDisplay
        /// gives strength, and a value above weaknessDisplay gives weakness. A value that fits none
        /// adds nothing. For example, with recoveryDisplay 0 and strengthDisplay 100, a value of 50
        /// counts as strength.
        /// </summary>
        public override void GetTraits(ref ModifierTraits traits)
        {
            for (int index = 0; index < this.currentValue.Length; ++index)
            {
                if (this.currentValue[index] == 0.0)
                    traits.Immunity.Add(new ModifierTraits.ID(setting.ID, index));
                else if (this.currentValue[index] < setting.recoveryDisplay)
                    traits.Recovery.Add(new ModifierTraits.ID(setting.ID, index));
                else if (this.currentValue[index] > 0 && this.currentValue[index] < setting.strengthDisplay)
                    traits.Strength.Add(new ModifierTraits.ID(setting.ID, index));
                else if (this.currentValue[index] > setting.weaknessDisplay)
                    traits.Weakness.Add(new ModifierTraits.ID(setting.ID, index));
            }
        }

        /// <summary>
        /// After the base load, CheckLength gets the setting's attribute count. With no setting
        /// assigned, the check is skipped.
        /// </summary>
        public override void LoadGame(DataObject data)
        {
            base.LoadGame(data);
            if (this.setting != null)
                this.CheckLength(this.setting.attribute.Length);
        }
    }
}
