/// <summary>
/// Used by status change values.
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect status change.
	/// </summary>
	[EditorSettingInfo("Status Effect", "Changes status effects.")]
	public class StatusEffectStatusChangeType : BaseStatusChangeType
	{
		public StatusEffectChange effect = new StatusEffectChange();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusEffectStatusChangeType"/>
		/// class.
		/// </summary>
		public StatusEffectStatusChangeType()
		{
			
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return this.effect.GetFoldoutInfo();
		}

		/// <summary>
		/// Uses a status change.
		/// </summary>
		/// <param name="parentChange">Parent change.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="damageFactor">Factor for source item and attributes.</param>
		/// <param name="damageMultiplier">Factor for action multiplier (always 1 when not from item).</param>
		/// <param name="changeSource">Can be combatant (status) or item.</param>
		/// <param name="results">Results.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		/// <param name="damageType">Damage type.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public override void Use(StatusChange parentChange, Combatant user, Combatant target, 
			GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource,
			ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// Applied without any condition check; this type has no Check On setting.
			this.effect.ChangeEffect(user, target, false, null, localVariables, selectedData);
		}

		/// <summary>
		/// Gets the change info.
		/// </summary>
		/// <returns>The change info.</returns>
		/// <param name="info">Info.</param>
		/// <param name="target">Target.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public override bool GetChangeInfo(StatusChangeInformation.Changes info, Combatant user, Combatant target,
			float damageMultiplier, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// The user and target are forwarded, but local variables are not passed on.
			return this.effect.GetChangeInfo(info, user, target, selectedData);
		}

		/// <summary>
		/// Gets the status effect changes.
		/// </summary>
		/// <param name="castType">Cast type.</param>
		/// <param name="list">List.</param>
		public override void GetStatusEffectChanges(EffectCast castType, ref List<StatusEffectSetting> list)
		{
			// Only changes with the requested cast type are collected.
			if (this.effect.effectCast == castType)
			{
				if (this.effect.useType == true)
				{
					// By type, every status effect whose type matches is collected, not a single
					// effect.
					for (int num = 0; num < ORK.StatusEffects.Count; ++num)
					{
						var setting = ORK.StatusEffects.Get(num);
						if (setting.type.Is(this.effect.type))
						{
							// Duplicates are skipped, since several changes can name the same
							// effect.
							if (list.Contains(setting) == false)
							{
								list.Add(setting);
							}
						}
					}
				}
				else if (this.effect.effect.StoredAsset != null &&
					list.Contains(this.effect.effect.StoredAsset.Settings) == false)
				{
					list.Add(this.effect.effect.StoredAsset.Settings);
				}
			}
		}
	}
}
