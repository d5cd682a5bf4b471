/*
 * Describes one attribute of an attack modifier: its start value, optional refresh and damage text
 * colours, and optional overrides for the modifier's immunity, strength, weakness and recovery
 * flying texts and its bonus display. The owning AttackModifierSetting gives each attribute its ID
 * and a back reference through SetBaseModifier. GetTypeContent and GetFlyingText both read that
 * reference, so they depend on it having been set first. GetFlyingText reads the combatant's
 * current value for this attribute and sorts it against the owner's display thresholds. It then
 * picks the matching text from this attribute's own array or from the owner's shared one,
 * depending on the matching own flag.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class AttackModifierAttributeSetting : BaseLanguageData, ITypeContent, IFoldoutInfo
	{
		/// <summary>
		/// Used only when ownImmunityFlyingText is set: the owner's ShowImmunityFlyingText then
		/// walks these entries in order and shows the first whose group check passes, in place of
		/// the modifier's shared list.
		/// </summary>
		[EditorSeparator,
		EditorCondition("ownImmunityFlyingText", true),
		EditorEndFoldout,
		EditorArray("Add Flying Text", "Add flying text settings.",
		"", "Remove", "Remove this flying text settings.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Flying Text", "Define the flying texts that will be displayed and for which group they're used.", "" }),
		EditorEndCondition, EditorAutoInit]
		public AlliedStateSettings<FlyingTextContent>[] immunityFlyingText;

		/// <summary>
		/// Read by GetFlyingText in place of the owner's strength list when ownStrengthFlyingText
		/// is set; entries are matched by status value and the first match wins.
		/// </summary>
		[EditorCondition("ownStrengthFlyingText", true),
		EditorEndFoldout,
		EditorArray("Add Strength Flying Text", "Add strength flying texts.",
		"", "Remove", "Remove this strength flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Strength Flying Text", "Define the status value and flying texts that will be displayed.", "" }),
		EditorEndCondition, EditorAutoInit]
		public StatusValueFlyingTextOverride[] strengthFlyingText;

		/// <summary>
		/// Same lookup as the strength list, used for values above the owner's weakness threshold
		/// when ownWeaknessFlyingText is set.
		/// </summary>
		[EditorCondition("ownWeaknessFlyingText", true),
		EditorEndFoldout,
		EditorArray("Add Weakness Flying Text", "Add weakness flying texts.",
		"", "Remove", "Remove this weakness flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Weakness Flying Text", "Define the status value and flying texts that will be displayed.", "" }),
		EditorEndCondition, EditorAutoInit]
		public StatusValueFlyingTextOverride[] weaknessFlyingText;

		/// <summary>
		/// Same lookup again, used for values below the owner's recovery threshold when
		/// ownRecoveryFlyingText is set.
		/// </summary>
		[EditorCondition("ownRecoveryFlyingText", true),
		EditorEndFoldout,
		EditorArray("Add Recovery Flying Text", "Add recovery flying texts.",
		"", "Remove", "Remove this recovery flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Recovery Flying Text", "Define the status value and flying texts that will be displayed.", "" }),
		EditorEndCondition, EditorAutoInit]
		public StatusValueFlyingTextOverride[] recoveryFlyingText;

		[EditorCondition("ownBonusDisplay", true),
		EditorEndFoldout, EditorEndCondition, EditorAutoInit]
		public ModifierBonusTexts bonusDisplay;

		/// <summary>
		/// Owning modifier, null until SetBaseModifier runs; it supplies the thresholds and
		/// fallback texts for GetFlyingText and is what GetTypeContent returns.
		/// </summary>
		private AttackModifierSetting baseModifier;

		[EditorHelp("Start Value", "The start value of this attribute.\nCan be overridden by classes and combatants."),
		EditorSeparator]
		[EditorTitleLabel("Value Settings")]
		public float startValue = 100;

		[EditorHelp("Own Refresh Colors", "This attribute overrides the text colors of refresh flying texts.\n The text color is added as a text code at the start of the text.")]
		[EditorFoldout("Flying Text Colors", "Attributes can optionally override the text colors of damage/refresh flying texts for status values.\n The text color is added as a text code at the start of the text.")]
		public bool ownRefreshColors = false;

		[EditorHelp("Text Color", "The color used for the text.")]
		[EditorIndent,
		EditorCondition("ownRefreshColors", true),
		EditorEndCondition]
		public Color refreshColor = Color.green;

		[EditorHelp("Own Damage Colors", "This attribute overrides the text colors of damage flying texts.\n The text color is added as a text code at the start of the text."),
		EditorSeparator]
		public bool ownDamageColors = false;

		[EditorHelp("Text Color", "The color used for the text."),
		EditorIndent,
		EditorEndFoldout,
		EditorCondition("ownDamageColors", true),
		EditorEndCondition]
		public Color damageColor = Color.red;

		[EditorHelp("Own Flying Text", "Override the attack modifier's immunity flying text."),
		EditorFoldout("Immunity Flying Text", "The flying text is displayed when a combatant is immunte to damage due to this attribute being 0 (target's attribute value).")]
		public bool ownImmunityFlyingText = false;

		[EditorHelp("Own Flying Text", "Override the attack modifier's strength flying text."),
		EditorFoldout("Strength Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a strength of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		public bool ownStrengthFlyingText = false;
		[EditorHelp("Own Flying Text", "Override the attack modifier's weakness flying text."),
		EditorFoldout("Weakness Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a weakness of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		public bool ownWeaknessFlyingText = false;
		[EditorHelp("Own Flying Text", "Override the attack modifier's recovery flying text."),
		EditorFoldout("Recovery Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a recovery of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		public bool ownRecoveryFlyingText = false;

		[EditorFoldout("Attack Modifier Bonus Display", "Define how attack modifier bonuses will be displayed when using the '<attackmodifier>' text code in the bonus text."),
		EditorHelp("Own Bonus Display", "This attack modifier attribute overrides the default 'Bonus Display' for attack modifiers defined in 'UI > Text Display Settings'.")]
		public bool ownBonusDisplay = false;

		public AttackModifierAttributeSetting()
		{
		}

		public AttackModifierAttributeSetting(string name) : base(name)
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.GetName();
		}

		public void SetBaseModifier(AttackModifierSetting modifier)
		{
			this.baseModifier = modifier;
		}

		/// <summary>
		/// Returns the owning modifier rather than this attribute, so type content for an attribute
		/// resolves to its modifier.
		/// </summary>
		public IContent GetTypeContent()
		{
			return this.baseModifier;
		}

		/// <summary>
		/// Returns the flying texts that replace the status value's own texts, or null when none
		/// apply. With the defaults (recovery 0, strength 100, weakness 100), a value of -20 picks
		/// recovery, 50 picks strength, 150 picks weakness, and exactly 0 or 100 picks nothing.
		/// </summary>
		public virtual AlliedStateSettings<StatusValueFlyingTextSettings>[] GetFlyingText(Combatant combatant, StatusValueSetting statusValue)
		{
			// The ID passed here is the attribute's index in the owner's attribute array, as set
			// by the owner's SetSubIDs.
			float value = combatant.Status.GetAttackModifier(this.baseModifier).GetValue(this.ID);
			// Recovery is tested first, so negative values never reach the strength branch, which
			// would otherwise also match them.
			if (value < this.baseModifier.recoveryDisplay)
			{
				// When the own flag is set, an unmatched status value yields null; there is no
				// fallback to the owner's list.
				if (this.ownRecoveryFlyingText)
				{
					for (int i = 0; i < this.recoveryFlyingText.Length; i++)
					{
						if (this.recoveryFlyingText[i].statusValue.Is(statusValue))
						{
							return this.recoveryFlyingText[i].flyingText;
						}
					}
				}
				else
				{
					for (int i = 0; i < this.baseModifier.recoveryFlyingText.Length; i++)
					{
						if (this.baseModifier.recoveryFlyingText[i].statusValue.Is(statusValue))
						{
							return this.baseModifier.recoveryFlyingText[i].flyingText;
						}
					}
				}
			}
			else if (value > 0 && value < this.baseModifier.strengthDisplay)
			{
				if (this.ownStrengthFlyingText)
				{
					for (int i = 0; i < this.strengthFlyingText.Length; i++)
					{
						if (this.strengthFlyingText[i].statusValue.Is(statusValue))
						{
							return this.strengthFlyingText[i].flyingText;
						}
					}
				}
				else
				{
					for (int i = 0; i < this.baseModifier.strengthFlyingText.Length; i++)
					{
						if (this.baseModifier.strengthFlyingText[i].statusValue.Is(statusValue))
						{
							return this.baseModifier.strengthFlyingText[i].flyingText;
						}
					}
				}
			}
			else if (value > this.baseModifier.weaknessDisplay)
			{
				if (this.ownWeaknessFlyingText)
				{
					for (int i = 0; i < this.weaknessFlyingText.Length; i++)
					{
						if (this.weaknessFlyingText[i].statusValue.Is(statusValue))
						{
							return this.weaknessFlyingText[i].flyingText;
						}
					}
				}
				else
				{
					for (int i = 0; i < this.baseModifier.weaknessFlyingText.Length; i++)
					{
						if (this.baseModifier.weaknessFlyingText[i].statusValue.Is(statusValue))
						{
							return this.baseModifier.weaknessFlyingText[i].flyingText;
						}
					}
				}
			}
			// Reached when the value falls in no band or when no entry matches the status value.
			return null;
		}
	}
}
