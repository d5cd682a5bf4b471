using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings used for critical hits.
	/// </summary>
	public class CriticalChance : BaseData
	{
		#region Fields

		[EditorHelp("Critical Chance (%)", "The critical chance that will be used.")]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> criticalChance;

		[EditorHelp("Critical Hit", "The action can perform a critical hit.\nCritical hits have their own damage calculation.\nIf disabled, the action can only perform normal damage.", "")]
		public bool hasCritical = false;

		[EditorHelp("Shared Chance", "The critical chance is shared for all targets.\nThe chance is calculated for the first target, using the same outcome for all other targets.")]
		[EditorCondition("hasCritical", true)]
		public bool sharedChance = false;
		[EditorHelp("For User Changes", "The critical chance is also shared for user changes.\nUses the outcome of the first target for the user changes.")]
		[EditorCondition("sharedChance", true)]
		[EditorEndCondition]
		[EditorIndent]
		public bool sharedChanceUser = false;
		#endregion

		#region Properties

		/// <summary>
		/// Implements IDataCall.NeedsCall.
		/// Only called on elements needed for the actual use.
		/// </summary>
		public virtual bool NeedsCall
		{
			get
			{
				// The chance value only needs a data call when critical hits are enabled.
				return this.hasCritical && this.criticalChance.NeedsCall;
			}
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// returns true if the user's action is a critical hit.
		/// </summary>
		/// <returns><c>true</c> if its successful, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="call">The data call.</param>
		/// <param name="isSharedCrit">If true, the shared critical chance was a hit, ignoring the chance from user and call.</param>
		public virtual bool CheckUserChance(Combatant user, DataCall call, bool isSharedCrit)
		{
			if (this.hasCritical)
			{
				// Returns the first target's shared outcome, so this has to run after
				// CheckTargetChance for the first target.
				if (this.sharedChance && this.sharedChanceUser)
				{
					// ignore the isSharedCrit calculation, return it (from CheckTargetChance).
					return isSharedCrit;
				}
				// The chance is the configured value plus the user's critical bonus, e.g. 10 + 15
				// = 25. Nothing clamps the sum here.
				return Maki.GameSettings.CheckRandom(this.criticalChance.GetValue(call) + user.Status.GetCriticalBonus());
			}
			return false;
		}
		/// <summary>
		/// returns true if the user's action is a critical hit on the target.
		/// </summary>
		/// <returns><c>true</c>, if its successful <c>false</c> otherwise.</returns>
		/// <param name="user">The user.</param>
		/// <param name="call">The data call.</param>
		/// <param name="isSharedCrit">If true, the shared critical chance was a hit, ignoring the chance from user and call.</param>
		public virtual bool CheckTargetChance(Combatant user, DataCall call, bool isFirstTarget, ref bool isSharedCrit)
		{
			if (this.hasCritical)
			{
				if (this.sharedChance)
				{
					// Only the first target rolls, and the outcome stays in isSharedCrit so later
					// targets reuse it without rolling. The flag is only ever set to true here, so
					// it has to start false for each use of the action.
					if (isFirstTarget && Maki.GameSettings.CheckRandom(this.criticalChance.GetValue(call) + user.Status.GetCriticalBonus()))
					{
						isSharedCrit = true;
					}
					return isSharedCrit;
				}
				return Maki.GameSettings.CheckRandom(this.criticalChance.GetValue(call) + user.Status.GetCriticalBonus());
			}
			return false;
		}
		/// <summary>
		/// Returns the calculated chance (0 - 100).
		/// </summary>
		/// <returns>The chance.</returns>
		/// <param name="user">User.</param>
		/// <param name="targetCall">The data call.</param>
		public virtual float GetChance(Combatant user, DataCall targetCall)
		{
			// Without critical hits, the reported chance is the lowest random range value.
			return this.hasCritical ? this.criticalChance.GetValue(targetCall) + user.Status.GetCriticalBonus() : Maki.GameSettings.minRandomRange;
		}
		#endregion
	}
}
