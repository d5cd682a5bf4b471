/*
 * Scales a status value change first by attack modifiers and then by defence modifiers, each pass
 * combined by its own calculation type. GetChange builds a map from attack modifier IDs to
 * attribute indices, made from the defined list plus status effect modifiers as useEffectModifiers
 * allows. It folds each looked-up value into the change, then runs the result through every
 * defence modifier ID not in ignoreDefendeModifier. GetSetChange walks the same modifiers without
 * scaling and only zeroes the change. In both methods, bestiary updates and immunity flying text
 * happen only when isUse is true.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value modifier change that uses defined attack and defence modifiers together with a value.
	/// </summary>
	public class StatusValueModifierChange : BaseData
	{
		/// <summary>
		/// Read by ContainsAttackModifier and passed on to GetEffectAttackModifiers when the attack
		/// modifier map is built.
		/// </summary>
		[EditorHelpAttribute("Use Effect Modifiers", "Select if attack modifiers from status effects and equipment will change the attack modifiers defined here:" +
			"\n- None: Doesn't use status effect modifiers." +
			"\n- Add: Only adds not defined modifiers." +
			"\n- Replace: Only replaces defined modifiers." +
			"\n- Add Replace: Adds not defined modifiers and replaces defined modifiers." +
			"\n\nNote: Replacing will only replace a defined modifier if an effect sets that modifier.", "")]
		[EditorTitleLabelAttribute("Set Attack Modifiers")]
		/// <summary>
		/// Sets if/how attack modifiers from effects will be used.
		/// </summary>
		public EffectModifierUseType useEffectModifiers = EffectModifierUseType.None;

		/// <summary>
		/// Applies only to the attack pass of GetChange; GetSetChange ignores it.
		/// </summary>
		[EditorHelpAttribute("Damage Calculation Type", "Select how attack modifier damage is calculated (e.g. 100 damage, 1 attribute with 150% > * 1.5, one with 50% > * 0.5):" +
			"\n- Continuously: Damage is calculated on the same value, e.g.: 100 * 1.5 * 0.5 = 75" +
			"\n- Per Attribute: Damage is calculated per attribute, e.g.: 100 * 1.5 + 100 * 0.5 = 200" +
			"\n- Per Attribute Divided: Like 'Per Attribute', but divided by the number of used attributes, e.g.: (100 * 1.5 + 100 * 0.5) / 2 = 100" +
			"\n- Highest: Uses the highest value attribute (i.e. highest change value), e.g.: 100 * 1.5 = 150" +
			"\n- Lowest: Uses the lowest value attribute (i.e. lowest change value), e.g.: 100 * 0.5 = 50", "")]
		/// <summary>
		/// Sets how modifiers should be used.
		/// </summary>
		public ModifierCalculationType atkCalculationType = ModifierCalculationType.Continuously;

		[EditorArrayAttribute("Add Attack Modifier", "Adds an attack modifier to the status value change.", "",
			"Remove", "Removes this attack modifier.", "",
			isCopy = true, isMove = true, removeCheckField = "modifier", foldout = true,
			foldoutText = new string[] {
				"Attack Modifier",
				"Select the attack modifier and attribute that will be used.",
				""
			})]
		/// <summary>
		/// The attack modifiers.
		/// </summary>
		public AttackModifierAttributeSelection[] attackModifier = new AttackModifierAttributeSelection[0];

		[EditorHelpAttribute("Damage Calculation Type", "Select how defence modifier damage is calculated (e.g. 100 damage after attack modifiers, 1 attribute with 150% > * 1.5, one with 50% > * 0.5):" +
			"\n- Continuously: Damage is calculated on the same value, e.g.: 100 * 1.5 * 0.5 = 75" +
			"\n- Per Attribute: Damage is calculated per attribute, e.g.: 100 * 1.5 + 100 * 0.5 = 200" +
			"\n- Per Attribute Divided: Like 'Per Attribute', but divided by the number of used attributes, e.g.: (100 * 1.5 + 100 * 0.5) / 2 = 100" +
			"\n- Highest: Uses the highest value attribute (i.e. highest change value), e.g.: 100 * 1.5 = 150" +
			"\n- Lowest: Uses the lowest value attribute (i.e. lowest change value), e.g.: 100 * 0.5 = 50", "")]
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Ignore Defence Modifiers")]
		/// <summary>
		/// Sets how modifiers should be used.
		/// </summary>
		public ModifierCalculationType defCalculationType = ModifierCalculationType.Continuously;

		/// <summary>
		/// Entries are matched by the ID of their stored asset's settings against the defence
		/// modifier index; entries with no stored asset never match.
		/// </summary>
		[EditorHelpAttribute("Defence Modifier", "Select the defence modifier that will be ignored.", "")]
		[EditorArrayAttribute("Add Defence Modifier", "Adds a defence modifier that will be ignored by the status value change.", "",
			"Remove", "Removes this defence modifier.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] {
				"Defence Modifier",
				"Select the defence modifier that will be used.",
				""
			})]
		/// <summary>
		/// The ignored defence modifiers.
		/// </summary>
		public AssetSelection<DefenceModifierAsset>[] ignoreDefendeModifier = new AssetSelection<DefenceModifierAsset>[0];

		/// <summary>
		/// Determines if the given modifier and attribute is defined and used.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="modifier">Modifier.</param>
		/// <param name="attributeID">Attribute ID.</param>
		/// <returns>true, if attack modifier was contained, false otherwise.</returns>
		public virtual bool ContainsAttackModifier(Combatant user, AttackModifierSetting modifier, int attributeID)
		{
			// AddReplace: an effect that sets this modifier and attribute counts as used
			// even if it is not in the defined list.
			if (EffectModifierUseType.AddReplace == this.useEffectModifiers)
			{
				// effects replace defined modifiers
				if (user.Status.ContainsEffectAttackModifier(modifier, attributeID, null))
				{
					// Under AddReplace any effect that sets this modifier and attribute counts,
					// whether or not it is defined here; otherwise control falls through to the
					// defined-list check below.
					return true;
				}
			}
			// Replace: only when this modifier is defined here.
			else if (EffectModifierUseType.Replace == this.useEffectModifiers &&
				user.Status.ContainsEffectAttackModifier(modifier, attributeID, null))
			{
				// For Replace, a defined entry counts if it names the same modifier, whatever its
				// attribute.
				for (int i = 0; i < this.attackModifier.Length; i++)
				{
					if (this.attackModifier[i].modifier.Is(modifier))
					{
						return true;
					}
				}
			}
			// A separate check, so the None, Replace and AddReplace cases that did not return
			// above all fall into the else branch.
			if (EffectModifierUseType.Add == this.useEffectModifiers)
			{
				// Collects the settings of each defined entry scanned so the effect check can be
				// told which modifiers are already defined.
				HashSet<AttackModifierSetting> definedModifiers = new HashSet<AttackModifierSetting>();
				for (int n = 0; n < this.attackModifier.Length; n++)
				{
					// An exact defined match of modifier and attribute returns at once, before the
					// set is complete.
					if (this.attackModifier[n].Is(modifier, attributeID))
					{
						return true;
					}
					if (this.attackModifier[n].modifier.StoredAsset != null)
					{
						definedModifiers.Add(this.attackModifier[n].modifier.StoredAsset.Settings);
					}
				}
				// add only: add if modifier has not been set yet
				return user.Status.ContainsEffectAttackModifier(modifier, attributeID, definedModifiers);
			}
			else
			{
				// None, Replace, Add Replace
				for (int i = 0; i < this.attackModifier.Length; i++)
				{
					if (this.attackModifier[i].Is(modifier, attributeID))
					{
						return true;
					}
				}
				// nothing set: don't add nor replace
				return false;
			}
		}

		/// <summary>
		/// Gets the attack modifiers.
		/// </summary>
		/// <returns>The attack modifiers.</returns>
		/// <param name="user">User.</param>
		private Dictionary<int, List<int>> GetAttackModifiers(Combatant user)
		{
			// Keys are attack modifier IDs and each list holds attribute indices; defined entries
			// fill it first.
			Dictionary<int, List<int>> modifiers = new Dictionary<int, List<int>>();
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i].GetModifier(modifiers);
			}
			
			// Effect modifiers are merged in last, so the useEffectModifiers mode decides how they
			// combine with the defined entries.
			user.Status.GetEffectAttackModifiers(modifiers, this.useEffectModifiers);
			return modifiers;
		}
		
		/// <summary>
		/// Gets the status value change.
		/// </summary>
		/// <param name="change">Change.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="source">Source.</param>
		/// <param name="isUse">If set to <c>true</c> is use.</param>
		public void GetChange(ref float change, Combatant user, Combatant target,
		                      StatusValueChangeSource source, bool isUse)
		{
			Dictionary<int, List<int>> modifiers = GetAttackModifiers(user);
			
			// Continuously multiplies into the change itself, so it starts there; the summing
			// modes start from 0.
			float value = (ModifierCalculationType.Continuously ==
				this.atkCalculationType) ? change : 0;
			
			// Starting at an infinity lets the first value always win the comparison.
			if (ModifierCalculationType.Highest == this.atkCalculationType)
			{
				// start lowest
				value = float.NegativeInfinity;
			}
			else if (ModifierCalculationType.Lowest == this.atkCalculationType)
			{
				// start highest
				value = float.PositiveInfinity;
			}
			
			int count = 0;
			// Tracks the highest attack value so source gets the attribute of the strongest one;
			// the strict comparison keeps the first attribute on ties.
			float highestValue = float.NegativeInfinity;
			foreach (KeyValuePair<int, List<int>> set in modifiers)
			{
				for (int i = 0; i < set.Value.Count; i++)
				{
					// Attack modifiers are recorded against the target in the bestiary only for
					// player-controlled users and only on actual use, not on preview.
					if (isUse && user.IsPlayerControlled())
					{
						ORK.Game.Bestiary.SetAttackModifier(target, set.Key, set.Value[i]);
					}

					AttackModifierSetting attackModifier = ORK.AttackModifiers.Get(set.Key);
					// The value is looked up on the target for this modifier ID at the given
					// attribute index and read as a percentage, where 100 leaves the change as it
					// is.
					float thisValue = target.Status.GetAttackModifier(set.Key).GetValue(set.Value[i]);

					if (source != null && highestValue < thisValue)
					{
						highestValue = thisValue;
						source.attackModifierAttribute = attackModifier.attribute[set.Value[i]];
					}

					// A value of 0 shows immunity text, but the change is not forced to 0 here;
					// the percentage math already gives 0 under Continuously.
					if (isUse && thisValue == 0)
					{
						attackModifier.ShowImmunityFlyingText(
							target,
							(source != null) ? source.flyingTextTargetObject : null,
							set.Value[i]);
					}
					
					if (this.atkCalculationType == ModifierCalculationType.Continuously)
					{
						// With change 100 and values 150 and 50 this gives 100 * 1.5 * 0.5 = 75.
						value *= thisValue / 100f;
					}
					else
					{
						// Count is only kept for the non-continuous modes, where it decides the
						// empty case and the divisor.
						count++;
						if (ModifierCalculationType.Highest == this.atkCalculationType)
						{
							if (value < thisValue)
							{
								value = thisValue;
							}
						}
						else if (ModifierCalculationType.Lowest == this.atkCalculationType)
						{
							if (value > thisValue)
							{
								value = thisValue;
							}
						}
						else
						{
							// PerAttribute and PerAttributeDivided sum one scaled copy per value:
							// 100 * 1.5 + 100 * 0.5 = 200.
							value += change * (thisValue / 100f);
						}
					}
				}
			}
			
			if (ModifierCalculationType.Continuously != this.atkCalculationType)
			{
				// Without this, an empty map would leave 0 for the summing modes or an infinity
				// for Highest and Lowest, so the change is kept as it was.
				if (0 == count)
				{
					value = change;
				}
				else if (ModifierCalculationType.PerAttributeDivided == this.atkCalculationType)
				{
					// Continuing the example, 200 / 2 = 100.
					value /= count;
				}
				else if (ModifierCalculationType.Highest == this.atkCalculationType ||
				      ModifierCalculationType.Lowest == this.atkCalculationType)
				{
					// result / 100 * damage
					value = change * (value / 100f);
				}
			}
			
			// The attack result becomes the input of the defence pass, so the two passes multiply
			// together.
			change = value;

			//DEFENCE
			value = (ModifierCalculationType.Continuously ==
				this.defCalculationType) ? change : 0;
			
			if (ModifierCalculationType.Highest == this.defCalculationType)
			{
				// start lowest
				value = float.NegativeInfinity;
			}
			else if (ModifierCalculationType.Lowest == this.defCalculationType)
			{
				// start highest
				value = float.PositiveInfinity;
			}
			
			count = 0;

			// Each index of this array is a defence modifier ID, and each element is the attribute
			// index used for it.
			int[] defIDs = target.Status.GetDefenceModifierIDs();
			for (int i = 0; i < defIDs.Length; i++)
			{
				// The index i, not the attribute in defIDs[i], is what is compared against the
				// ignore list.
				if (!this.IgnoreDefenceModifierID(i))
				{
					// Recorded in the bestiary only when the target is player-controlled and only
					// on actual use.
					if (isUse && target.IsPlayerControlled())
					{
						ORK.Game.Bestiary.SetDefenceModifier(user, i, defIDs[i]);
					}

					// Read from user.Status at the attribute index taken from the target's array.
					float thisValue = user.Status.GetDefenceModifier(i).GetValue(defIDs[i]);

					if (isUse && thisValue == 0)
					{
						ORK.DefenceModifiers.Get(i).ShowImmunityFlyingText(
							target,
							(source != null) ? source.flyingTextTargetObject : null,
							defIDs[i]);
					}
					
					if (this.defCalculationType == ModifierCalculationType.Continuously)
					{
						// Same multiplication as the attack pass, now applied to the already
						// modified change.
						value *= thisValue / 100f;
					}
					else
					{
						count++;
						if (ModifierCalculationType.Highest == this.defCalculationType)
						{
							if (value < thisValue)
							{
								value = thisValue;
							}
						}
						else if (ModifierCalculationType.Lowest == this.defCalculationType)
						{
							if (value > thisValue)
							{
								value = thisValue;
							}
						}
						else
						{
							// Each non-ignored defence value adds its own scaled copy of the
							// post-attack change.
							value += change * (thisValue / 100f);
						}
					}
				}
			}
			
			if (ModifierCalculationType.Continuously != this.defCalculationType)
			{
				// If every ID was ignored or there were none, the post-attack change passes
				// through unchanged.
				if (0 == count)
				{
					value = change;
				}
				else if (ModifierCalculationType.PerAttributeDivided == this.defCalculationType)
				{
					value /= count;
				}
				else if (ModifierCalculationType.Highest == this.defCalculationType ||
				         ModifierCalculationType.Lowest == this.defCalculationType)
				{
					// result / 100 * damage
					value = change * (value / 100f);
				}
			}
			
			// The final change is written back through the ref parameter; callers see both passes
			// applied.
			change = value;
		}

		/// <summary>
		/// Determines whether the specified ID should be ignored.
		/// </summary>
		/// <returns><c>true</c> if the specified ID should be ignored; otherwise, <c>false</c>.</returns>
		/// <param name="id">Identifier.</param>
		protected virtual bool IgnoreDefenceModifierID(int id)
		{
			// Linear scan; called once per defence modifier ID in both GetChange and GetSetChange.
			for (int i = 0; i < this.ignoreDefendeModifier.Length; i++)
			{
				if (this.ignoreDefendeModifier[i].StoredAsset != null &&
				    this.ignoreDefendeModifier[i].StoredAsset.Settings.ID == id)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the status value change for sets, no ignore modifier and no multiplying.
		/// </summary>
		/// <param name="change">Change.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="source">Source.</param>
		/// <param name="isUse">If set to <c>true</c> is use.</param>
		public void GetSetChange(ref float change, Combatant user, Combatant target,
		                         StatusValueChangeSource source, bool isUse)
		{
			// The same combined map as GetChange, so effect modifiers also take part in set
			// changes.
			Dictionary<int, List<int>> modifiers = GetAttackModifiers(user);
			
			// Picks the source attribute the same way as GetChange, even though the change is
			// never scaled here.
			float highestValue = float.NegativeInfinity;
			foreach (KeyValuePair<int, List<int>> set in modifiers)
			{
				for (int i = 0; i < set.Value.Count; i++)
				{
					if (isUse && user.IsPlayerControlled())
					{
						ORK.Game.Bestiary.SetAttackModifier(target, set.Key, set.Value[i]);
					}

					AttackModifierSetting attackModifier = ORK.AttackModifiers.Get(set.Key);
					float thisValue = target.Status.GetAttackModifier(set.Key).GetValue(set.Value[i]);
					
					if (source != null && highestValue < thisValue)
					{
						highestValue = thisValue;
						source.attackModifierAttribute = attackModifier.attribute[set.Value[i]];
					}
					
					if (isUse && thisValue == 0)
					{
						attackModifier.ShowImmunityFlyingText(
							target,
							(source != null) ? source.flyingTextTargetObject : null,
							set.Value[i]);
						// A zero value cancels the change only during use; previews with isUse
						// false keep the full amount.
						change = 0f;
					}
				}
			}

			// The ignore list still applies here, so ignored defence modifiers cannot cancel the
			// change.
			int[] defIDs = target.Status.GetDefenceModifierIDs();
			for (int i = 0; i < defIDs.Length; i++)
			{
				if (!this.IgnoreDefenceModifierID(i))
				{
					if (isUse && target.IsPlayerControlled())
					{
						ORK.Game.Bestiary.SetDefenceModifier(user, i, defIDs[i]);
					}

					float thisValue = user.Status.GetDefenceModifier(i).GetValue(defIDs[i]);
					
					if (isUse && thisValue == 0)
					{
						ORK.DefenceModifiers.Get(i).ShowImmunityFlyingText(
							target,
							(source != null) ? source.flyingTextTargetObject : null,
							defIDs[i]);
						// Once set to 0 the change stays 0; later values in either loop never
						// restore it.
						change = 0f;
					}
				}
			}
		}
	}
}
