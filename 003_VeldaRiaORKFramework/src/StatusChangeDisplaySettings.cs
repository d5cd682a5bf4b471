/*
 * Fills status-change text codes in target info text from a StatusChangeInformation, using one
 * display setting per code. GetChanceContent replaces only <hitchance> and <criticalchance>,
 * writing empty text when info is null. The two GetContent overloads run the same eight
 * replacements, one on UIContent and one on UIText, so a change to one belongs in the other as
 * well. Normal and critical changes have separate display settings, each configured on its own.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class StatusChangeDisplaySettings : BaseData
	{
		[EditorFoldout("Hit Chance", "Define how the hit chance will be displayed when using the '<hitchance>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public ChanceDisplay			hitChanceDisplay = new ChanceDisplay("Hit Chance: <chance1>");
		[EditorFoldout("Critical Chance", "Define how the critical chance will be displayed when using the '<criticalchance>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public ChanceDisplay			criticalChanceDisplay = new ChanceDisplay("Critical Chance: <chance1>");
		
		[EditorFoldout("Status Value Changes", "Define how status value changes will be displayed when using the '<statuschanges>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusValueChangeDisplay	svChangeDisplay = new StatusValueChangeDisplay();
		[EditorFoldout("Critical Status Value Changes", "Define how critical status value changes will be displayed when using the '<statuschangescritical>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusValueChangeDisplay	svCritChangeDisplay = new StatusValueChangeDisplay();
		
		[EditorFoldout("Apply Status Effects", "Define how status effects that are applied will be displayed when using the '<effectadd>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusEffectChangeDisplay	aseChangeDisplay = new StatusEffectChangeDisplay();
		[EditorFoldout("Remove Status Effects", "Define how status effects that are removed will be displayed when using the '<effectremove>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusEffectChangeDisplay	rseChangeDisplay = new StatusEffectChangeDisplay();
		
		[EditorFoldout("Critical Apply Status Effects", "Define how status effects that are applied by critical hits will be displayed when using the '<effectaddcritical>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusEffectChangeDisplay	aseCritChangeDisplay = new StatusEffectChangeDisplay();
		[EditorFoldout("Critical Remove Status Effects", "Define how status effects that are removed by critical hits will be displayed when using the '<effectremovecritical>' text code in the target info text.", "")]
		[EditorEndFoldout()]
		public StatusEffectChangeDisplay	rseCritChangeDisplay = new StatusEffectChangeDisplay();

		public StatusChangeDisplaySettings()
		{}

		/// <summary>
		/// Only the chance codes are replaced; status and effect codes stay in the content
		/// untouched.
		/// </summary>
		public virtual void GetChanceContent(UIContent content, StatusChangeInformation info)
		{
			content.Replace("<hitchance>", info != null ? this.hitChanceDisplay.GetValueText(info.useHitChance, info.hitChance) : "");
			content.Replace("<criticalchance>", info != null ? this.criticalChanceDisplay.GetValueText(info.hasCritical, info.criticalChance) : "");
		}

		/// <summary>
		/// Replaces in order: chances, status value changes, then applied and removed effects, each
		/// with the result of its own display setting.
		/// </summary>
		public virtual void GetContent(UIContent content, Combatant combatant, StatusChangeInformation info, bool isBestiary)
		{
			// StatusValues.
			content.Replace("<hitchance>", info != null ? this.hitChanceDisplay.GetValueText(info.useHitChance, info.hitChance) : "");
			content.Replace("<criticalchance>", info != null ? this.criticalChanceDisplay.GetValueText(info.hasCritical, info.criticalChance) : "");

			// The whole normalChanges or criticalChanges object goes to the value display,
			// together with the combatant and isBestiary.
			content.Replace("<statuschanges>", this.svChangeDisplay.GetValueText(combatant, info.normalChanges, isBestiary));
			content.Replace("<statuschangescritical>", this.svCritChangeDisplay.GetValueText(combatant, info.criticalChanges, isBestiary));
			
			// StatusEffects.
			content.Replace("<effectadd>", this.aseChangeDisplay.GetEffectText(info.normalChanges != null ? info.normalChanges.applyStatusEffects : null));
			content.Replace("<effectaddcritical>", this.aseCritChangeDisplay.GetEffectText(info.criticalChanges != null ? info.criticalChanges.applyStatusEffects : null));

			content.Replace("<effectremove>", this.rseChangeDisplay.GetEffectText(info.normalChanges != null ? info.normalChanges.removeStatusEffects : null));
			content.Replace("<effectremovecritical>", this.rseCritChangeDisplay.GetEffectText(info.criticalChanges != null ? info.criticalChanges.removeStatusEffects : null));
		}
		
		/// <summary>
		/// Mirrors the UIContent overload step by step on a UIText.
		/// </summary>
		public virtual void GetContent(UIText text, Combatant combatant, StatusChangeInformation info, bool isBestiary)
		{
			// StatusValues.
			text.Replace("<hitchance>", info != null ? this.hitChanceDisplay.GetValueText(info.useHitChance, info.hitChance) : "");
			text.Replace("<criticalchance>", info != null ? this.criticalChanceDisplay.GetValueText(info.hasCritical, info.criticalChance) : "");

			text.Replace("<statuschanges>", this.svChangeDisplay.GetValueText(combatant, info.normalChanges, isBestiary));
			text.Replace("<statuschangescritical>", this.svCritChangeDisplay.GetValueText(combatant, info.criticalChanges, isBestiary));
			
			// StatusEffects.
			text.Replace("<effectadd>", this.aseChangeDisplay.GetEffectText(info.normalChanges != null ? info.normalChanges.applyStatusEffects : null));
			text.Replace("<effectaddcritical>", this.aseCritChangeDisplay.GetEffectText(info.criticalChanges != null ? info.criticalChanges.applyStatusEffects : null));

			text.Replace("<effectremove>", this.rseChangeDisplay.GetEffectText(info.normalChanges != null ? info.normalChanges.removeStatusEffects : null));
			text.Replace("<effectremovecritical>", this.rseCritChangeDisplay.GetEffectText(info.criticalChanges != null ? info.criticalChanges.removeStatusEffects : null));
		}
	}
}
