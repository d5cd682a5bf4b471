using VeldaRia.Makinom;
using UnityEngine;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings handler for bonuses and effects.
	/// </summary>
	public class BonusSettings : BaseData
	{
		#region fields
	    #region custom
		/// <summary>
		/// Custom bonus
		/// </summary>
		[EditorCondition("useCustomBonus", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusBonusSetting custom = null;
		#endregion
		/// <summary>
		/// Custom Bonus
		/// </summary>
	    [EditorHelp("Custom Bonus",
	        "Add a custom bonus setting.\n"
	              + "A custom bonus allows you to " + 
	              "define status bonus settings directly in the bonus settings.", "")]
		public bool useCustomBonus = false;
		/// <summary>
		/// The bonus array.
		/// </summary>
	    [EditorArray("Add Status Bonus Template", "Adds a status bonus template.", "",
            "Remove", "Removes this status bonus template", "",
	        isCopy = true, isMove = true,
	        foldout = true, foldoutText = new [] { "Status Bonus", "Add bonuses to chances, " +
	                                                             "status values and attack/defence modifiers.\n"
	                                                             + "Using the status bonuses " +
	                                                             "can depend on the game's difficulty.", "" })]
		public ConditionalBonus[] bonuses = new ConditionalBonus[0];
		#endregion

		#region constructors

		#endregion

		#region methods
		/// <summary>
		/// Gets the bonus.
		/// </summary>
		/// <param name="info">Status preview information.</param>
		public void GetBonus(ref StatusPreviewInformation info)
		{
			// The custom bonus is always added first and does not go through any condition check;
			// only the enabled flag and a non-null setting gate it.
			if (useCustomBonus == true && custom != null)
			{
				/* get bonuses */
				custom.GetBonuses(info);
				custom.statusEffects.GetBonus(ref info);
			}
			if (this.bonuses.Length > 0)
			{
				// Slot swapping is only needed when a combatant exists and a preview supplies
				// replacement equipment or class slots; otherwise bonuses are read against the
				// combatant's current state.
				if (info.combatant == null || (info.equipment == null && info.classSlot == null))
				{
					/* get bonuses */
					for (int n = 0; n < this.bonuses.Length; n++)
					{
						// GetStatusBonus returns null when no asset is stored or the conditions
						// fail for this combatant, so those entries add nothing.
						StatusBonus bonus = this.bonuses[n].GetStatusBonus(info.combatant);
						if (bonus != null)
						{
							bonus.setting.GetBonuses(info);
							bonus.setting.statusEffects.GetBonus(ref info);
						}
					}
				}
				else
				{
					/* store current slots */
					EquipmentSlot[] curent = info.combatant.Equipment.Slots;
					if (info.equipment != null)
					{
						// Only the slot arrays that the preview supplies are swapped, so a preview
						// with only class slots keeps the real equipment.
						info.combatant.Equipment.Slots = info.equipment;
					}
					ClassSlot[] curclass = info.combatant.Class.Slots;
					if (info.classSlot != null)
					{
						info.combatant.Class.Slots = info.classSlot;
					}
					/* get bonuses */
					for (int n = 0; n < this.bonuses.Length; n++)
					{
						StatusBonus bonus = this.bonuses[n].GetStatusBonus(info.combatant);
						if (bonus != null)
						{
							bonus.setting.GetBonuses(info);
							bonus.setting.statusEffects.GetBonus(ref info);
						}
					}
					// The restore must mirror the swap above; restoring unconditionally would be
					// harmless, but skipping it would leave the combatant wearing the preview
					// slots. An exception in the loop would also leave them swapped, since there
					// is no finally block.
					if (info.equipment != null)
					{
						info.combatant.Equipment.Slots = curent;
					}
					if (info.classSlot != null)
					{
						info.combatant.Class.Slots = curclass;
					}
				}
			}
		}
		/// <summary>
		/// Gets the bonus.
		/// </summary>
		/// <param name="info">Status preview information.</param>
		/// <param name="statusValueFactors">Status value factors.</param>
		public void GetBonus(ref StatusPreviewInformation info, float[] statusValueFactors)
		{
			// Same order and slot handling as the single-argument overload; the only addition is
			// the factor scaling at the end.
			if (useCustomBonus == true && custom != null)
			{
				/* get bonuses */
				custom.GetBonuses(info);
				custom.statusEffects.GetBonus(ref info);
			}
			if (this.bonuses.Length > 0)
			{
				if (info.combatant == null || (info.equipment == null && info.classSlot == null))
				{
					/* get bonuses */
					for (int n = 0; n < this.bonuses.Length; n++)
					{
						StatusBonus bonus = this.bonuses[n].GetStatusBonus(info.combatant);
						if (bonus != null)
						{
							bonus.setting.GetBonuses(info);
							bonus.setting.statusEffects.GetBonus(ref info);
						}
					}
				}
				else
				{
					/* store current slots */
					EquipmentSlot[] curent = info.combatant.Equipment.Slots;
					if (info.equipment != null)
					{
						info.combatant.Equipment.Slots = info.equipment;
					}
					ClassSlot[] curclass = info.combatant.Class.Slots;
					if (info.classSlot != null)
					{
						info.combatant.Class.Slots = info.classSlot;
					}
					/* get bonuses */
					for (int n = 0; n < this.bonuses.Length; n++)
					{
						StatusBonus bonus = this.bonuses[n].GetStatusBonus(info.combatant);
						if (bonus != null)
						{
							bonus.setting.GetBonuses(info);
							bonus.setting.statusEffects.GetBonus(ref info);
						}
					}
					if (info.equipment != null)
					{
						info.combatant.Equipment.Slots = curent;
					}
					if (info.classSlot != null)
					{
						info.combatant.Class.Slots = curclass;
					}
				}
			}
			// The factors are applied after all bonuses are summed and scale the whole accumulated
			// value, custom bonus included. statusValueFactors must have at least as many entries
			// as info.statusValue. The cast truncates toward zero, e.g. 15 * 0.5 = 7.5 gives 7 and
			// -15 * 0.5 gives -7.
			for (int n = 0; n < info.statusValue.Length; n++)
			{
				info.statusValue[n].value = (int)(info.statusValue[n].value * statusValueFactors[n]);
			}
		}
		/// <summary>
		/// Gets the status value bonus.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="statusValue">Status value.</param>
		/// <param name="value">Value.</param>
		public void GetStatusValueBonus(Combatant user, StatusValueSetting statusValue, ref int value)
		{
			// A fresh preview without equipment or class slots is used, so the bonus is taken from
			// the combatant's current slots.
			StatusPreviewInformation info = new StatusPreviewInformation(user);
			this.GetBonus(ref info);
			// Only this status value's bonus is added to the incoming value; it is indexed by the
			// setting's ID, so the ID must lie within info.statusValue.
			value += info.statusValue[statusValue.ID].value;
		}
		/// <summary>
		/// Determines whether this instance can apply effect the specified combatant effect handler handler.
		/// </summary>
		/// <returns><c>true</c> if this instance can apply effect the specified combatant effect handler handler; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		/// <param name="handler">Handler.</param>
		/// <param name="selectedData">Selected data.</param>
		public bool CanApplyEffect(Combatant combatant, StatusEffectSetting effect, 
		                           VariableHandler handler, SelectedDataHandler selectedData)
		{
			// Any single source that refuses blocks the effect: the custom bonus, then each
			// template whose conditions hold. The first refusal returns at once, and later
			// templates are not asked.
			if (useCustomBonus == true && custom != null && custom.statusEffects.CanApplyEffect(combatant,
				effect, handler, selectedData) == false)
			{
				return false;
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.statusEffects.CanApplyEffect(combatant, effect, handler, 
					selectedData) == false)
				{
					return false;
				}
			}
			// With no custom bonus and no matching templates, effects are allowed by default.
			return true;
		}
		/// <summary>
		/// Determines whether this instance can remove effect the specified combatant effect handler handler.
		/// </summary>
		/// <returns><c>true</c> if this instance can remove effect the specified combatant effect handler handler; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		/// <param name="handler">Handler.</param>
		/// <param name="selectedData">Selected data.</param>
		public bool CanRemoveEffect(Combatant combatant, StatusEffectSetting effect, 
			                        VariableHandler handler, SelectedDataHandler selectedData)
		{
			// Removal uses the same any-refusal-blocks rule as applying.
			if (useCustomBonus == true && custom != null && custom.statusEffects.CanRemoveEffect(combatant,
				effect, handler, selectedData) == false)
			{
				return false;
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.statusEffects.CanRemoveEffect(combatant, effect, handler,
					selectedData) == false)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Changes the effects.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="source">Source.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void ChangeEffects(Combatant combatant, object source, VariableHandler castLocalVariables, 
		                      SelectedDataHandler castSelectedData)
		{
			if (useCustomBonus == true && custom != null)
			{
				// The combatant is passed both as target and user of its own automatic effects.
				custom.statusEffects.ChangeEffects(combatant, combatant, source, castLocalVariables, castSelectedData);
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null)
				{
					bonus.setting.statusEffects.ChangeEffects(combatant, combatant, source, castLocalVariables, 
						castSelectedData);
				}
			}
		}
		/// <summary>
		/// Removes the effects.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="source">Source.</param>
		public void RemoveEffects(Combatant combatant, object source)
		{
			if (useCustomBonus == true && custom != null)
			{
				custom.statusEffects.RemoveEffects(combatant, source);
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null)
				{
					bonus.setting.statusEffects.RemoveEffects(combatant, source);
				}
			}
		}
		/// <summary>
		/// Checks the effect replacement.
		/// </summary>
		/// <returns><c>true</c>, if effect replacement was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Effect.</param>
		public bool CheckEffectReplacement(Combatant combatant, ref StatusEffectSetting effect)
		{
			// Checking stops at the first source that reports a replacement, so earlier sources
			// take priority and effect may already be changed by then.
			if (useCustomBonus == true && custom != null && 
				custom.statusEffects.CheckEffectReplacement(combatant, ref effect) == true)
			{
				return true;
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.statusEffects.CheckEffectReplacement(combatant, ref effect) == true)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Uses the attack effects.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c> is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void UseAttackEffects(Combatant user, Combatant target, bool isBlocked, bool isCritical, 
                                     VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			if (useCustomBonus == true && custom != null)
			{
				custom.statusEffects.UseAttackEffects(user, target, isBlocked, isCritical, castLocalVariables, 
					castSelectedData);
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				// Template conditions are checked against the user, not the target.
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(user);
				if (bonus != null)
				{
					bonus.setting.statusEffects.UseAttackEffects(user, target, isBlocked, isCritical, 
						castLocalVariables, castSelectedData);
				}
			}
		}
		/// <summary>
		/// Uses the defence effects.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c> is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public void UseDefenceEffects(Combatant user, Combatant target, bool isBlocked, bool isCritical, 
                                      VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			if (useCustomBonus == true && custom != null)
			{
				custom.statusEffects.UseDefenceEffects(user, target, isBlocked, isCritical, castLocalVariables,
					castSelectedData);
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				// As with attack effects, template conditions are checked against the user, while
				// the target is passed on unchanged.
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(user);
				if (bonus != null)
				{
					bonus.setting.statusEffects.UseDefenceEffects(user, target, isBlocked, isCritical, 
						castLocalVariables, castSelectedData);
				}
			}
		}
		/// <summary>
		/// Determines whether this instance is attack changes blocked the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance is attack changes blocked the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool IsAttackChangesBlocked(Combatant combatant)
		{
			// Blocking is an OR over all sources; one blocking source is enough.
			if (useCustomBonus == true && custom != null && custom.blockChange.blockChangesAttacks == true)
			{
				return true;
			}

			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.blockChange.blockChangesAttacks == true)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether this instance is ability changes blocked the specified combatant ability.
		/// </summary>
		/// <returns><c>true</c> if this instance is ability changes blocked the specified combatant ability; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="ability">Ability.</param>
		public bool IsAbilityChangesBlocked(Combatant combatant, AbilityShortcut ability)
		{
			// This is the same any-source-blocks rule, applied to a single ability.
			if (useCustomBonus == true && custom != null && custom.blockChange.IsAbilityChangesBlocked(ability) == true)
			{
				return true;
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.blockChange.IsAbilityChangesBlocked(ability) == true)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether this instance is item changes blocked the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance is item changes blocked the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="item">Item.</param>
		public bool IsItemChangesBlocked(Combatant combatant, ItemShortcut item)
		{
			// This is the same any-source-blocks rule, applied to a single item.
			if (useCustomBonus == true && custom != null && custom.blockChange.IsItemChangesBlocked(item) == true)
			{
				return true;
			}
			for (int n = 0; n < this.bonuses.Length; n++)
			{
				StatusBonus bonus = this.bonuses[n].GetStatusBonus(combatant);
				if (bonus != null && bonus.setting.blockChange.IsItemChangesBlocked(item) == true)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
