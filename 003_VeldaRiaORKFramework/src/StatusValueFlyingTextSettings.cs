/*
 * Chooses and shows the flying text and HUD flash for one status value change, with separate
 * settings for refreshes, damage, their critical variants and blocks. ShowFlyingText takes the
 * refresh path for a positive change and the damage path otherwise. Within that path it uses the
 * critical settings when the change is critical and those settings are enabled, and the default
 * settings in every other case. Each set can swap in the actual change, skip zero changes, show a
 * counting number or formatted text, tint the text with the attack modifier's colors, and fade the
 * combatant's HUD. ShowBlockFlyingText only reports whether this status value replaces the default
 * block text, and shows its own text if one is configured.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The status value flying text settings.
	/// </summary>
	public class StatusValueFlyingTextSettings : BaseData
	{
        #region public fields

        /// <summary>
        /// Tested after the optional real-change swap, so with both this and addRealChange on, a
        /// heal at maximum turns into 0 and shows neither text nor flash.
        /// </summary>
        [EditorHelp("Ignore 0 Refresh", "A refresh of 0 (i.e. no real refresh) will be ignored, flying texts and HUD flash won't be performed.", "")]
        [EditorFoldout("Refresh", "The refresh text and HUD flash is displayed when a status value is increased (e.g. healing, increasing strength, etc.).", "")]
        public bool addIgnoreZero = false;

        /// <summary>
        /// Replaces the requested amount with realChange inside the refresh path; the path itself
        /// is still chosen from the requested amount.
        /// </summary>
        [EditorHelp("Use Real Change", "Use the value of the actual status value change.\nE.g. refreshing at maximum value will cause a 0 refresh value.")]
        public bool addRealChange = false;

        /// <summary>
        /// addText is only used when this flag is on and the content object is not null.
        /// </summary>
        [EditorHelp("Show Flying Text", "Show a refresh flying text.", "")]
        [EditorSeparator]
        public bool useAddFlyingText = false;

        [EditorSeparator]
        [EditorCondition("useAddFlyingText", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StatusValueFlyingTextContent addText;

        /// <summary>
        /// The flash is a StartFade of type GUI on the combatant's UI and runs even when the flying
        /// text is turned off.
        /// </summary>
        [EditorHelp("Use Flash HUD", "The combatant's HUD will flash.", "")]
        [EditorFoldout("Flash HUD", "Optionally flash HUDs of the combatant.")]
        public bool addFlashHUD = false;

        [EditorEndFoldout(2)]
        [EditorCondition("addFlashHUD", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FadeColorSettings addHUD;

        /// <summary>
        /// When this is off, critical refreshes fall back to the default refresh settings above,
        /// including their zero and real-change options.
        /// </summary>
        [EditorHelp("Critical Refresh", "Use different settings for refresh flying texts from a critical hit.\n"
                    + "If disabled, critical hits will use the default refresh flying text.", "")]
        [EditorFoldout("Critical Refresh", "You can optionally display refresh flying texts from critical hits using a different settings.", "")]
        public bool ownCriticalRefresh = false;

        /// <summary>
        /// Mirrors addIgnoreZero for critical refreshes and is checked against the value after
        /// critAddRealChange is applied.
        /// </summary>
        [EditorHelp("Ignore 0 Refresh", "A refresh of 0 (i.e. no real refresh) will be ignored, flying texts and HUD flash won't be performed.", "")]
        [EditorCondition("ownCriticalRefresh", true)]
        public bool critAddIgnoreZero = false;

        [EditorHelp("Use Real Change", "Use the value of the actual status value change.\nE.g. refreshing at maximum value will cause a 0 refresh value.")]
        public bool critAddRealChange = false;

        [EditorHelp("Show Flying Text", "Show a refresh flying text.", "")]
        [EditorSeparator]
        public bool useCritAddFlyingText = false;

        [EditorSeparator]
        [EditorCondition("useCritAddFlyingText", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StatusValueFlyingTextContent critAddText;

        /// <summary>
        /// Like the default flash, this is independent of useCritAddFlyingText.
        /// </summary>
        [EditorHelp("Use Flash HUD", "The combatant's HUD will flash.", "")]
        [EditorFoldout("Flash HUD", "Optionally flash HUDs of the combatant.")]
        public bool critAddFlashHUD = false;

        [EditorEndFoldout(2)]
        [EditorCondition("critAddFlashHUD", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public FadeColorSettings critAddHUD;

        /// <summary>
        /// The damage test is "below 0", so with this off a change of exactly 0 still shows a
        /// damage text of 0.
        /// </summary>
        [EditorHelp("Ignore 0 Damage", "A damage of 0 (i.e. no real damage) will be ignored, flying texts and HUD flash won't be performed.", "")]
        [EditorFoldout("Damage", "The damage text and HUD flash is displayed when a status value is decreased (e.g. damage).", "")]
        public bool subIgnoreZero = false;

        /// <summary>
        /// For example, a requested change of -30 at the minimum value becomes a realChange of 0,
        /// which subIgnoreZero can then suppress.
        /// </summary>
        [EditorHelp("Use Real Change", "Use the value of the actual status value change.\nE.g. damaging at minimum value will cause a 0 damage value.")]
        public bool subRealChange = false;

        [EditorHelp("Show Flying Text", "Show a damage flying text.", "")]
        [EditorSeparator]
        public bool useSubFlyingText = false;

        [EditorSeparator]
        [EditorCondition("useSubFlyingText", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StatusValueFlyingTextContent subText;

        [EditorHelp("Flash HUD", "The combatant's HUD will flash.", "")]
        [EditorFoldout("Flash HUD", "Optionally flash HUDs of the combatant.")]
        public bool subFlashHUD = false;

        [EditorEndFoldout(2)]
        [EditorCondition("subFlashHUD", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FadeColorSettings subHUD;

        /// <summary>
        /// When this is off, critical damage uses the default damage settings above.
        /// </summary>
        [EditorHelp("Critical Damage", "Use different settings for damage flying texts from a critical hit.\n"
                    + "If disabled, critical hits will use the default damage flying text.", "")]
        [EditorFoldout("Critical Damage", "You can optionally display damage flying texts from critical hits using a different settings.", "")]
        public bool ownCriticalDamage = false;

        [EditorHelp("Ignore 0 Damage", "A damage of 0 (i.e. no real damage) will be ignored, flying text and HUD flash won't be performed.", "")]
        [EditorCondition("ownCriticalDamage", true)]
        public bool critSubIgnoreZero = false;

        [EditorHelp("Use Real Change", "Use the value of the actual status value change.\nE.g. damaging at minimum value will cause a 0 damage value.")]
        public bool critSubRealChange = false;

        [EditorHelp("Show Flying Text", "Show a damage flying text.", "")]
        [EditorSeparator]
        public bool useCritSubFlyingText = false;

        [EditorSeparator]
        [EditorCondition("useCritSubFlyingText", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StatusValueFlyingTextContent critSubText;

        [EditorHelp("Flash HUD", "The combatant's HUD will flash.", "")]
        [EditorFoldout("Flash HUD", "Optionally flash HUDs of the combatant.")]
        public bool critSubFlashHUD = false;

        [EditorEndFoldout(2)]
        [EditorCondition("critSubFlashHUD", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public FadeColorSettings critSubHUD;

        /// <summary>
        /// Also decides what ShowBlockFlyingText returns. When on, that method reports true even if
        /// useBlockFlyingText is off and no text appears.
        /// </summary>
        [EditorHelp("Own Block Flying Text", "This status value overrides the default block flying text defined in the battle texts.", "")]
		[EditorFoldout("Block", "Optionally override the default block flying text when a change to this status value is blocked.", "")]
		public bool ownBlockFlyingText = false;

		/// <summary>
		/// Defaults to true, so turning on the override alone shows the block text from
		/// blockTextSettings.
		/// </summary>
		[EditorHelp("Show Flying Text", "Show a flying text.", "")]
		[EditorCondition("ownBlockFlyingText", true)]
		public bool useBlockFlyingText = true;

		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("useBlockFlyingText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FlyingTextContent blockTextSettings;

        #endregion

        #region public methods

        /// <summary>
        /// Shows a flying text.
        /// </summary>
        /// <param name="combatant">The combatant.</param>
        /// <param name="statusValue">The status value setting.</param>
        /// <param name="add">The status value change.</param>
        /// <param name="realChange">The actual status value change.</param>
        /// <param name="isCritical">If set to <c>true</c> cause of a critical hit.</param>
        /// <param name="source">The status value change source.</param>
        public void ShowFlyingText(Combatant combatant, StatusValueSetting statusValue, int add, int realChange, bool isCritical, StatusValueChangeSource source)
        {
            // A change of exactly 0 is not treated as a refresh; it goes to the damage path below.
            if (add > 0)
            {
                // A critical refresh uses the critical settings only if they are enabled;
                // otherwise it takes the default refresh path.
                if (isCritical && this.ownCriticalRefresh)
                {
                    // The swap happens after the path was chosen, so this path can go on with a
                    // realChange of 0 or below.
                    if (this.critAddRealChange)
                    {
                        add = realChange;
                    }
                    // The zero test uses the possibly swapped value. For example, add 25 swapped
                    // to a realChange of 0 with critAddIgnoreZero on skips both the text and the
                    // flash.
                    if (add > 0 || !this.critAddIgnoreZero)
                    {
                        if (this.useCritAddFlyingText && this.critAddText != null)
                        {
                            // The attack modifier's own refresh color is passed only when the
                            // source, its attack modifier and that modifier's ownRefreshColors are
                            // all present.
                            if (source != null && source.attackModifierAttribute != null && source.attackModifierAttribute.ownRefreshColors)
                            {
                                // With countToValue the raw number and the status value's format
                                // function are passed, so the text can count up to the value;
                                // otherwise the value is formatted once and shown as text.
                                if (this.critAddText.textSettings.countToValue)
                                {
                                    this.critAddText.ShowNumber(add, statusValue.GetValueFormatFunction(), combatant, statusValue, source, source.attackModifierAttribute.refreshColor);
                                }
                                else
                                {
                                    this.critAddText.ShowText(statusValue.FormatValue(add), combatant, statusValue, source, source.attackModifierAttribute.refreshColor);
                                }
                            }
                            else
                            {
                                if (this.critAddText.textSettings.countToValue)
                                {
                                    this.critAddText.ShowNumber(add, statusValue.GetValueFormatFunction(), combatant, statusValue, source);
                                }
                                else
                                {
                                    this.critAddText.ShowText(statusValue.FormatValue(add), combatant, statusValue, source);
                                }
                            }
                        }
                        // The HUD flash does not depend on the flying text branch and still needs
                        // critAddHUD to be non-null.
                        if (this.critAddFlashHUD && critAddHUD != null)
                        {
                            combatant.UI.StartFade(FadeType.GUI, this.critAddHUD);
                        }
                    }
                }
                else
                {
                    // Swaps in the real change for non-critical refreshes, and also for critical
                    // ones when ownCriticalRefresh is off.
                    if (this.addRealChange)
                    {
                        add = realChange;
                    }
                    // The same zero rule applies to the default refresh settings, using
                    // addIgnoreZero.
                    if (add > 0 || !this.addIgnoreZero)
                    {
                        if (this.useAddFlyingText && this.addText != null)
                        {
                            // Uses the same refresh color override as the critical path.
                            if (source != null && source.attackModifierAttribute != null && source.attackModifierAttribute.ownRefreshColors)
                            {
                                if (this.addText.textSettings.countToValue)
                                {
                                    this.addText.ShowNumber(add, statusValue.GetValueFormatFunction(), combatant, statusValue, source, source.attackModifierAttribute.refreshColor);
                                }
                                else
                                {
                                    this.addText.ShowText(statusValue.FormatValue(add), combatant, statusValue, source, source.attackModifierAttribute.refreshColor);
                                }
                            }
                            else
                            {
                                if (this.addText.textSettings.countToValue)
                                {
                                    this.addText.ShowNumber(add, statusValue.GetValueFormatFunction(), combatant, statusValue, source);
                                }
                                else
                                {
                                    this.addText.ShowText(statusValue.FormatValue(add), combatant, statusValue, source);
                                }
                            }
                        }
                        // Flashes with addHUD when that flash is enabled and the settings exist.
                        if (this.addFlashHUD && addHUD != null)
                        {
                            combatant.UI.StartFade(FadeType.GUI, this.addHUD);
                        }
                    }
                }
            }
            else
            {
                // Reached for zero and negative changes; critical ones use the critical damage
                // settings only when ownCriticalDamage is on.
                if (isCritical && this.ownCriticalDamage)
                {
                    // After this swap the value may no longer be negative; the zero test below
                    // still only lets through values under 0, unless ignoring is off.
                    if (this.critSubRealChange)
                    {
                        add = realChange;
                    }
                    // Damage amounts are negative, so the test is add < 0. With critSubIgnoreZero
                    // off, any value reaching here is shown.
                    if (add < 0 || !this.critSubIgnoreZero)
                    {
                        if (this.useCritSubFlyingText && this.critSubText != null)
                        {
                            // Damage uses the modifier's ownDamageColors and damageColor instead
                            // of the refresh colors.
                            if (source != null && source.attackModifierAttribute != null && source.attackModifierAttribute.ownDamageColors)
                            {
                                if (this.critSubText.textSettings.countToValue)
                                {
                                    // The amount is negated so damage shows as a positive number;
                                    // for example, add -15 is shown as 15.
                                    this.critSubText.ShowNumber(-add, statusValue.GetValueFormatFunction(), combatant, statusValue, source, source.attackModifierAttribute.damageColor);
                                }
                                else
                                {
                                    this.critSubText.ShowText(statusValue.FormatValue(-add), combatant, statusValue, source, source.attackModifierAttribute.damageColor);
                                }
                            }
                            else
                            {
                                if (this.critSubText.textSettings.countToValue)
                                {
                                    this.critSubText.ShowNumber(-add, statusValue.GetValueFormatFunction(), combatant, statusValue, source);
                                }
                                else
                                {
                                    this.critSubText.ShowText(statusValue.FormatValue(-add), combatant, statusValue, source);
                                }
                            }
                        }
                        if (this.critSubFlashHUD && critSubHUD != null)
                        {
                            combatant.UI.StartFade(FadeType.GUI, this.critSubHUD);
                        }
                    }
                }
                else
                {
                    // Swaps in the real change for non-critical damage, and also for critical
                    // damage when ownCriticalDamage is off.
                    if (this.subRealChange)
                    {
                        add = realChange;
                    }
                    // With subIgnoreZero off, a change of 0 reaches this point and shows 0.
                    if (add < 0 || !this.subIgnoreZero)
                    {
                        if (this.useSubFlyingText && this.subText != null)
                        {
                            if (source != null && source.attackModifierAttribute != null && source.attackModifierAttribute.ownDamageColors)
                            {
                                if (this.subText.textSettings.countToValue)
                                {
                                    this.subText.ShowNumber(-add, statusValue.GetValueFormatFunction(), combatant, statusValue, source, source.attackModifierAttribute.damageColor);
                                }
                                else
                                {
                                    this.subText.ShowText(statusValue.FormatValue(-add), combatant, statusValue, source, source.attackModifierAttribute.damageColor);
                                }
                            }
                            else
                            {
                                if (this.subText.textSettings.countToValue)
                                {
                                    // The amount is negated here too, so the counting text runs up
                                    // to a positive number.
                                    this.subText.ShowNumber(-add, statusValue.GetValueFormatFunction(), combatant, statusValue, source);
                                }
                                else
                                {
                                    this.subText.ShowText(statusValue.FormatValue(-add), combatant, statusValue, source);
                                }
                            }
                        }
                        if (this.subFlashHUD && subHUD != null)
                        {
                            // Flashes with subHUD when that flash is enabled and the settings
                            // exist.
                            combatant.UI.StartFade(FadeType.GUI, this.subHUD);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a block flying text.
        /// </summary>
        /// <returns><c>true</c>, if block flying text was shown, <c>false</c> otherwise.</returns>
        /// <param name="combatant">The combatant.</param>
        /// <param name="flyingTextTargetObject">The flying text target GameObject.</param>
        /// <param name="content">The content.</param>
		public bool ShowBlockFlyingText(Combatant combatant, UnityEngine.GameObject flyingTextTargetObject, IContent content)
		{
			// Returning true tells the caller that this status value handles the block itself,
			// even when no text is configured; false leaves the block to the default text.
			if (this.ownBlockFlyingText)
			{
				// Text appears only when it is enabled and the settings object exists; the return
				// value below does not depend on this.
				if (this.useBlockFlyingText && this.blockTextSettings != null)
				{
					this.blockTextSettings.ShowText("", combatant, flyingTextTargetObject, content);
				}
				return true;
			}
			return false;
		}

        #endregion
    }
}
