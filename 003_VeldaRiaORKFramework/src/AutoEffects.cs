/*
 * Holds the status effect changes and replacements that a status effect or combatant setup applies
 * automatically, and hands each call on to the list entries. The plain `effect` list does three
 * jobs. It acts as a veto for applying or removing a status effect, it is applied and later
 * removed under a given source object, and it feeds the status preview bonus. Attack and defence
 * hooks pick exactly one of four lists, based on the critical flag, the block flag and the
 * matching "use critical" switch. Replacement lookup stops at the first entry that matches.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Automatic effects.
	/// </summary>
	public class AutoEffects : BaseData
	{		
		/// <summary>
		/// Unlike the normal lists, the four critical arrays have no initializer here. The use
		/// methods only read them when the matching "use critical" flag is on and the hit is
		/// critical.
		/// </summary>
		[EditorCondition("useCriticalAttackEffects", true)]
        [EditorAutoInit]
        [EditorArray("Add Critical Effect Change", "Add a status effect change to the list that'll be used for critical hits.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Critical Effect Change", "Select the status effect and how it will be changed.\nOnly used by critical hits.", ""})]
        public StatusEffectChange[] criticalAttackEffect;
		
		[EditorEndCondition]
        [EditorAutoInit]
        [EditorEndFoldout]
        [EditorArray("Add Critical Block Effect Change", 
			"Add a status effect change to the list.\nUsed when the attack was blocked.", "", 
			"Remove", "Remove this status effect change from the list.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { 
			"Critical Block Effect Change", "Select the status effect and how it will be changed.\nUsed when the attack was blocked.\nOnly used by critical hits.", ""})]
        public StatusEffectChange[] criticalBlockAttackEffect;
		
		[EditorCondition("useCriticalDefenceEffects", true)]
        [EditorAutoInit]
        [EditorArray("Add Critical Effect Change", 
			"Add a status effect change to the list.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Critical Effect Change", "Select the status effect and how it will be changed.\nOnly used by critical hits.", ""})]
        public StatusEffectChange[] criticalDefenceEffect;

		[EditorEndFoldout]
		[EditorEndCondition]
        [EditorAutoInit]
        [EditorArray("Add Critical Block Effect Change", 
			"Add a status effect change to the list.\nUsed when the attack was blocked.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Critical Block Effect Change", "Select the status effect and how it will be changed.\nUsed when the attack was blocked.\nOnly used by critical hits.", ""})]
        public StatusEffectChange[] criticalBlockDefenceEffect;
	
		/// <summary>
		/// This list is walked by CanApplyEffect, CanRemoveEffect, ChangeEffects, RemoveEffects and
		/// GetBonus. A single entry here therefore affects gating, application, removal and preview
		/// at the same time.
		/// </summary>
		[EditorFoldout("Auto Status Effects", 
			"Auto status effects can automatically change status effects on a combatant.\n" + 
			"Using the 'Remove' change type will grant immunity to the selected status effect.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Status Effect Change", 
			"Add a status effect change to the list.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Status Effect Change", "Select the status effect and how it will be changed.", ""})]
        public StatusEffectChange[] effect = new StatusEffectChange[0];
		
		/// <summary>
		/// List order matters: CheckEffectReplacement returns on the first entry that reports a
		/// match, so earlier entries win over later ones.
		/// </summary>
		[EditorFoldout("Status Effect Replacements", 
			"Automatically replace a status effect when it's applied to a combatant with a different status effect.\n" +
			"Please note that this only happens when applying a status effect and doesn't affect already applied status effects of a combatant.\n" +
			"Replacements can not be chained, i.e. a replaced effect can't be replaced as well.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Status Effect Replacement", 
			"Add a status effect replacement to the list.", "", 
			"Remove", "Remove this status effect replacement from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Status Effect Replacement", "Select the status effect that will be replaced " +
			"and the status effect it'll be replaced with.", ""})]
		public StatusEffectReplacement[] replacementEffect = new StatusEffectReplacement[0];
		
		/// <summary>
		/// This switch decides whether a critical hit uses the critical attack lists. When it is
		/// off, a critical hit is handled exactly like a normal hit.
		/// </summary>
		[EditorHelp("Use Critical Effects", "Use separate attack status effects for normal and critical hits.\n" + 
			"The regular attack effects will only be used for normal hits, the critical attack effects will only be used for critical hits.")]
		[EditorFoldout("Attack Status Effects", 
			"Attack status effects can automatically change status effects on a combatant that is targeted by an ability or item.\n" + 
			"The attack status effects are applied to the target of the ability/item.", "")]
		public bool useCriticalAttackEffects = false;
		
		[EditorArray("Add Status Effect Change", 
			"Add a status effect change to the list.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Status Effect Change", "Select the status effect and how it will be changed.\nIf 'Use Critical Effects' is enabled, only used for normal hits.", ""})]
        public StatusEffectChange[] attackEffect = new StatusEffectChange[0];
		
		[EditorArray("Add Block Effect Change", 
			"Add a status effect change to the list.\nUsed when the attack was blocked.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Block Effect Change", "Select the status effect and how it will be changed.\nUsed when the attack was blocked.\n" +
			"If 'Use Critical Effects' is enabled, only used for normal hits.", ""})]
        public StatusEffectChange[] blockAttackEffect = new StatusEffectChange[0];	
		
		/// <summary>
		/// This is the defence-side counterpart of useCriticalAttackEffects and is read only by
		/// UseDefenceEffects.
		/// </summary>
		[EditorHelp("Use Critical Effects", "Use separate defence status effects for normal and critical hits.\n" + 
			"The regular defence effects will only be used for normal hits, the critical defence effects will only be used for critical hits.")]
		[EditorFoldout("Defence Status Effects", 
			"Defence status effects can automatically change status effects on a combatant that attacks another combatant using an ability or item.\n" + 
			"The defence status effects are applied to the user of the ability/item.", "")]
		public bool useCriticalDefenceEffects = false;
		
		[EditorArray("Add Status Effect Change", 
			"Add a status effect change to the list.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Status Effect Change", "Select the status effect and how it will be changed.\nIf 'Use Critical Effects' is enabled, only used for normal hits.", ""})]
        public StatusEffectChange[] defenceEffect = new StatusEffectChange[0];
		
		[EditorArray("Add Block Effect Change", 
			"Add a status effect change to the list.\nUsed when the attack was blocked.", "", 
			"Remove", "Remove this status effect change from the list.", "", 
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { 
			"Block Effect Change", "Select the status effect and how it will be changed.\nUsed when the attack was blocked.\n" +
			"If 'Use Critical Effects' is enabled, only used for normal hits.", ""})]
        public StatusEffectChange[] blockDefenceEffect = new StatusEffectChange[0];

        #region --- Functions ---

        /// <summary>
        /// Checks if the effect can be applied.
        /// </summary>
        /// <returns><c>true</c>, if the effect can be applied, <c>false</c> otherwise.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="effect">Effect.</param>
        /// <param name="handler">Settings.</param>
        public bool CanApplyEffect(Combatant combatant, StatusEffectSetting effect, 
			VariableHandler handler, SelectedDataHandler selectedData)
        {
            // The result is the logical AND over all entries, and the loop returns on the first
            // entry that refuses. An empty list means every status effect may be applied.
            for (int i = 0; i < this.effect.Length; i++)
            {
                // The same handler and selected data are passed to every entry, so all entries are
                // checked against one shared set of variables.
                if (!this.effect[i].CanApplyEffect(
					combatant, effect, handler, selectedData))
                {
                    return false;
                }
            }
            return true;
        }
		
		/// <summary>
        /// Checks if the effect can be removed.
        /// </summary>
        /// <returns><c>true</c>, if automatic effect can be removed, <c>false</c> otherwise.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="effect">Effect.</param>
        /// <param name="handler">Settings.</param>
        public bool CanRemoveEffect(Combatant combatant, StatusEffectSetting effect, 
			VariableHandler handler, SelectedDataHandler selectedData)
        {
            // The rule mirrors CanApplyEffect: one refusing entry blocks the removal, and an empty
            // list allows it.
            for (int i = 0; i < this.effect.Length; i++)
            {
                if (!this.effect[i].CanRemoveEffect(
					combatant, effect, handler, selectedData))
                {
                    return false;
                }
            }
            return true;
        }
		
		/// <summary>
		/// Changes the effects of a combatant.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="source">Status Effect Source</param>
		public void ChangeEffects(Combatant user, Combatant target, object source,
            VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
        {
			// Entries run in list order with the third argument set to true and the caller's
			// source. RemoveEffects later undoes these changes using that same source, so callers
			// must pass the identical object to both methods.
			for (int i = 0; i < this.effect.Length; i++)
            {
                this.effect[i].ChangeEffect(user, target, true, source, castLocalVariables, castSelectedData);
            }
        }

		/// <summary>
		/// Remove all auto effects of this status effect. Used when the combatant leaves the state.
		/// </summary>
		/// <param name="target">Combatant.</param>
		/// <param name="source">Status Effect Source</param>
		public void RemoveEffects(Combatant target, object source)
		{
			// Each entry receives the same source that ChangeEffects was given, which ties removal
			// to the earlier application.
			for (int i = 0; i < this.effect.Length; i++)
			{
				this.effect[i].RemoveEffect(target, source);
			}
		}
		
		/// <summary>
		/// Checks if an effect should be replaced.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		public bool CheckEffectReplacement(Combatant combatant, 
			ref StatusEffectSetting effect)
        {
            // Because effect is passed by ref, a matching entry can hand back a different status
            // effect through it. Once one entry matches the loop stops, so later entries never see
            // the result of a replacement.
            for (int i = 0; i < replacementEffect.Length; i++)
            {
                if (replacementEffect[i].IsReplacementEffect(
					combatant, ref effect))
                {
                    // Returning true tells the caller that effect may now refer to the replacement
                    // rather than the original status effect.
                    return true;
                }
            }
            // When no entry matches, the method returns false and the reference is left as the
            // last entry's call set it, which for an empty list is the unchanged input.
            return false;
        }

		/// <summary>
		/// Uses the attack effects.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">Determines if is blocked.</param>
		/// <param name="isCritical">Determines if is critical.</param>
		public void UseAttackEffects(Combatant user, Combatant target, 
			bool isBlocked, bool isCritical,
            VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
        {			
			// Both conditions must hold to use the critical lists. For example, with
			// useCriticalAttackEffects false, isCritical true and isBlocked true, control falls to
			// the else branch and runs blockAttackEffect.
			if (useCriticalAttackEffects && isCritical)
			{
				// Block is checked second, so a blocked critical hit runs only
				// criticalBlockAttackEffect and never criticalAttackEffect as well.
				if (isBlocked)
				{
					for (int j = 0; j < this.criticalBlockAttackEffect.Length; j++)
					{
						// All four attack branches pass false and a null source. Changes made here
						// are not tied to a source that RemoveEffects could match later.
						this.criticalBlockAttackEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
				else
				{
					for (int j = 0; j < this.criticalAttackEffect.Length; j++)
					{
						this.criticalAttackEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
			}
			else
			{
				// This is the non-critical path: blockAttackEffect and attackEffect are mutually
				// exclusive, chosen only by isBlocked.
				if (isBlocked)
				{
					for (int j = 0; j < this.blockAttackEffect.Length; j++)
					{
						this.blockAttackEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
				else
				{
					for (int j = 0; j < this.attackEffect.Length; j++)
					{
						this.attackEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
			}
        }
		
		/// <summary>
		/// Uses the defence effects.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">Determines if is blocked.</param>
		/// <param name="isCritical">Determines if is critical.</param>
		public void UseDefenceEffects(Combatant user, Combatant target, 
			bool isBlocked, bool isCritical,
            VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
        {			
			// The selection logic is identical to UseAttackEffects but is driven by
			// useCriticalDefenceEffects. For example, a critical, unblocked hit with the flag on
			// runs only criticalDefenceEffect.
			if (useCriticalDefenceEffects && isCritical)
			{
				if (isBlocked)
				{
					for (int j = 0; j < this.criticalBlockDefenceEffect.Length; j++)
					{
						// As on the attack side, changes are made with false and no source. The
						// user and target arguments are passed through in the order the caller
						// supplied them.
						this.criticalBlockDefenceEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
				else
				{
					for (int j = 0; j < this.criticalDefenceEffect.Length; j++)
					{
						this.criticalDefenceEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
			}
			else
			{
				// When the defence flag is off or the hit is not critical, only blockDefenceEffect
				// or defenceEffect runs, depending on isBlocked.
				if (isBlocked)
				{
					for (int j = 0; j < this.blockDefenceEffect.Length; j++)
					{
						this.blockDefenceEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
				else
				{
					for (int j = 0; j < this.defenceEffect.Length; j++)
					{
						this.defenceEffect[j].ChangeEffect(
							user, target, false, null, 
							castLocalVariables, castSelectedData);
					}
				}
			}
        }
		
		/// <summary>
		/// Retrieves the bonus.
		/// </summary>
		/// <param name="info">Info.</param>
		public void GetBonus(ref StatusPreviewInformation info)
        {
            // Every entry adds to the same info through the ref parameter, in list order. Only the
            // plain effect list contributes; the attack, defence and replacement lists do not.
            for (int i = 0; i < effect.Length; i++)
            {
                effect[i].GetBonus(ref info);
            }
        }
        #endregion
	}
}
