/*
 * Lets one status value act as a barrier that absorbs part of a change to another status value.
 * GetConsumePotential reports the barrier's current potential, or 0 when no asset is selected or
 * the conditions fail. Consume takes a formula-derived percentage (capped at 100) of the incoming
 * change, applies that share to the barrier and removes it from the caller's ref amount, so the
 * caller applies only the remainder. ConsumePreview does the same arithmetic against a preview
 * array instead of changing the barrier.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant barrier status value settings.
	/// </summary>
	public class BarrierStatusValue :
	Makinom.BaseData, Makinom.IFoldoutInfo
	{
		[EditorHelp("Status Value", "Select the 'Consumable' type status value that will be used as a barrier.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Consumable,
			true)]
		public AssetSelection<StatusValueAsset>
			status = new AssetSelection<StatusValueAsset>();
		
		[EditorHelp("Consumed Damage (0 - 100 %)", "The combatant who's status value is damaged will be used as user and target of a formula.", "Values exceeding 100 % will be cut off, values below 0 won't consume damage.\nIf the status value change came from a combatant (e.g. via an ability), the attacker will be used as 'User' and the combatant with the status value change as 'Target'.")]
		public FloatValue<GameObjectSelection>
			consumedDamage = new FloatValue<GameObjectSelection>(100.0f);
		
		[EditorHelp("Full Consume", "The defined damage consume (0-100 %) will be fully consumed, even if it exceeds the current value of the barrier status value.\nIf disabled, any damage that exceeds the current value of the barrier status value will be done to the actual status value.", "")]
		public bool fullConsume = false;

		[EditorFoldout("Conditions", "Optionally use conditions to determine if the barrier will be used, e.g. combatant status or variable conditions.\nThe combatant who's status value is changed will be used for the checks.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings
			conditions = new CombatantGeneralConditionSettings();
		
		public BarrierStatusValue()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}

		/// <summary>
		/// Callers can use this to learn how much a barrier could absorb before calling Consume,
		/// which makes the same asset and condition checks.
		/// </summary>
		public virtual int GetConsumePotential(Combatant combatant)
		{
			if (this.status.StoredAsset != null
				    && this.conditions.Check(combatant) == true)
			{
				return combatant.Status.Get(
					this.status.StoredAsset.Settings).GetConsumePotential();
			}

			return 0;
		}
		
		/// <summary>
		/// Damage arrives as a negative add, which is why the clamp below compares the barrier's
		/// value plus the share against zero.
		/// </summary>
		public virtual void Consume(Combatant combatant, ref int add,
			bool isCritical, bool checkDeath, bool checkLevelUp,
			bool ignoreLimit, bool showFlyingText, bool showConsole,
			StatusValueChangeSource source)
		{
			if (this.status.StoredAsset != null
			    && this.conditions.Check(combatant) == true)
			{
				var barrier = combatant.Status.Get(
					this.status.StoredAsset.Settings);
				var barrierCrr = barrier.GetConsumePotential();
				// A barrier at 0 or below absorbs nothing, so add is left untouched.
				if (barrierCrr > 0)
				{
					// The formula gets the source combatant and this combatant in a new DataCall
					// only if a source combatant exists and the formula needs one; otherwise it
					// uses this combatant's own call.
					var consumed = Mathf.Min(
						this.consumedDamage.GetValue((source != null &&
						                              source.combatant != null
							                             ? this.consumedDamage.NeedsCall == true
								                             ? new DataCall(source.combatant, combatant)
								                             : combatant.Call
							                             : combatant.Call)), 100.0f);
					if (consumed > 0.0f)
					{
						// The cast truncates toward zero, e.g. add -25 at 50 % gives -12.
						var add2 = (int)(add*consumed/100.0f);
						// prevent to consume more damage than the barrier has left
						if (this.fullConsume == false)
						{
							var sum = barrierCrr + add2;
							// Example: barrier 30, add -100, 50 % gives add2 -50 and sum -20, so
							// add2 becomes -30 and add ends at -70.
							if (sum < 0)
							{
								add2 -= sum;
							}
						}
						barrier.AddValueAccess(add2, isCritical, checkDeath, checkLevelUp, ignoreLimit, false, showFlyingText, showConsole, source);
						// subtract consumed amount
						add -= add2; // add2 = consumed amount
					}
				}
			}
		}

		public virtual void ConsumePreview(Combatant combatant, ref int add,
			ref int[] statusValue)
		{
			if (this.status.StoredAsset != null
			    && this.conditions.Check(combatant) == true)
			{
				var barrier = combatant.Status.Get(
					this.status.StoredAsset.Settings);
				var barrierCrr = barrier.GetConsumePotential();
				if (barrierCrr > 0)
				{
					// Unlike Consume, the preview always evaluates the formula with this
					// combatant's own call, so a formula that depends on the attacker can give a
					// different share here.
					var consumed = Mathf.Min(
						this.consumedDamage.GetValue(combatant.Call), 100.0f);
					if (consumed > 0.0f)
					{
						var add2 = (int)(add*consumed/100.0f);
						// prevent to consume more damage than the barrier has left
						if (this.fullConsume == false)
						{
							var sum = barrierCrr + add2;
							if (sum < 0)
							{
								add2 -= sum;
							}
						}
						// The preview works on the caller's statusValue array, not on the barrier
						// itself.
						barrier.AddValuePreview(add2, ref statusValue, false);
						// subtract consumed amount
						add -= add2; // add2 = consumed amount
					}
				}
			}
		}
	}
}
