using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings used for actions' hit chance.
	/// </summary>
	public class HitChance : BaseData
	{
		#region Fields

		[EditorHelp("Hit Chance (%)", "The hit chance that will be used.")]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> hitChance;
		[EditorHelp("Hit Chance", "The action has a certain chance to hit or miss the target.\nIf not set, the action will always hit.", "")]
		public bool useHitChance = false;
		[EditorHelp("Miss Schematic", "Select the schematic asset used when missing a target.\nThe user will be used as 'Maschine Object', the target will be used as 'Starting Object', the action is available as (local) selected data via the key 'action'.\nThe schematic will perform per target, with and without using an actual action (i.e. battle animations) and shares local variables and selected data with schematics animating the action.", "")]
		[EditorSeparator]
		[EditorAutoInit]
		public AssetSource<MakinomSchematicAsset> missSchematicAsset;

		[EditorHelp("For User Changes", "The hit chance is also used for the user changes.\nIf disabled, the user changes are always used.", "")]
		[EditorCondition("useHitChance", true)]
		public bool useUserHitChance = false;
		[EditorHelp("Shared Chance", "The hit chance is shared for all targets.\nThe chance is calculated for the first target, using the same outcome for all other targets.")]
		public bool sharedChance = false;
		[EditorHelp("For User Changes", "The hit chance is also shared for user changes.\nUses the outcome of the first target for the user changes.")]
		[EditorCondition(new string[] { "sharedChance", "useUserHitChance" }, new object[] { true, true })]
		[EditorEndCondition]
		[EditorIndent]
		public bool sharedChanceUser = false;

		[EditorHelp("User Miss Schematic", "Select the schematic asset used when the status changes are used.\nThe user will be used as 'Maschine Object', the target will be used as 'Starting Object', the action is available as (local) selected data via the key 'action'.\nThe schematic will perform per target, with and without using an actual action (i.e. battle animations) and shares local variables and selected data with schematics animating the action.", "")]
		[EditorCondition("useUserHitChance", true)]
		[EditorAutoInit]
		[EditorEndCondition(2)]
		public AssetSource<MakinomSchematicAsset> userMissSchematicAsset;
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
				return this.useHitChance && this.hitChance.NeedsCall;
			}
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// returns true if the user's action will hit other combatants.
		/// Usually when not used on a target (i.e. defence/stats changes on the user only).
		/// </summary>
		/// <returns><c>true</c> if its successful, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="userCall">The user data call.</param>
		/// <param name="isSharedHit">If true, the shared hit chance was a hit, ignoring the chance from user and call.</param>
		public virtual bool CheckUserChance(Combatant user, DataCall userCall, bool isSharedHit)
		{
			if (this.useHitChance && this.useUserHitChance)
			{
				// Returns the first target's shared outcome, so this has to run after
				// CheckTargetChance for the first target.
				if (this.sharedChance && this.sharedChanceUser)
				{
					// ignore the isSharedHit calculation, return it (from CheckTargetChance).
					return isSharedHit;
				}
				return Maki.GameSettings.CheckRandom(this.hitChance.GetValue(userCall) + user.Status.GetHitBonus());
			}
			// If hit chance is off, or not applied to user changes, the user changes always
			// happen.
			return true;
		}
		/// <summary>
		/// returns true if the user's hit chance applies on the current target.
		/// </summary>
		/// <returns><c>true</c>, if the user hit, <c>false</c> otherwise.</returns>
		/// <param name="user">Combatant using the action.</param>
		/// <param name="targetCall">The target data call.</param>
		/// <param name="isSharedHit">If true, the shared hit chance was a hit, ignoring the chance from user and call.</param>
		public virtual bool CheckTargetChance(Combatant user, DataCall targetCall, bool isFirstTarget, ref bool isSharedHit)
		{
			if (this.useHitChance)
			{
				if (this.sharedChance)
				{
					// Only the first target rolls, and the outcome stays in isSharedHit so later
					// targets and shared user changes reuse it. The flag is only ever set to true
					// here, so it has to start false for each use of the action.
					if (isFirstTarget && Maki.GameSettings.CheckRandom(this.hitChance.GetValue(targetCall) + user.Status.GetHitBonus()))
					{
						isSharedHit = true;
					}
					return isSharedHit;
				}
				// Unshared, every target rolls on its own against the configured chance plus the
				// user's hit bonus, e.g. 80 + 10 = 90. The sum isn't clamped here.
				return Maki.GameSettings.CheckRandom(this.hitChance.GetValue(targetCall) + user.Status.GetHitBonus());
			}
			// Without a hit chance, the action never misses a target.
			return true;
		}
		/// <summary>
		/// Returns the calculated chance (0 - 100).
		/// </summary>
		/// <returns>The chance.</returns>
		/// <param name="user">User.</param>
		/// <param name="targetCall">The data call.</param>
		public virtual float GetChance(Combatant user, DataCall targetCall)
		{
			// Reports the highest random range value when hit chance is off, matching the
			// always-hit result of the checks.
			return this.useHitChance ? this.hitChance.GetValue(targetCall) + user.Status.GetHitBonus() : Maki.GameSettings.maxRandomRange;
		}
		/// <summary>
		/// Called when the user changes miss.
		/// </summary>
		/// <param name="user">The user.</param>
		public virtual void PlayUserMissSchematic(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.useHitChance)
			{
				var schematic = this.userMissSchematicAsset.StoredAsset;
				if (schematic != null)
				{
					// The user is both machine and starting object, since user changes have no
					// separate target. This is gated by useHitChance alone, and an unset asset
					// plays nothing.
					Schematic.Play(schematic, this, null, user, user, true, localVariables, selectedData);
				}
			}
		}
		/// <summary>
		/// Called when the action misses a valid target.
		/// </summary>
		/// <param name="user">The user as machine.</param>
		/// <param name="target">The target as starter.</param>
		public virtual void PlayTargetMissSchematic(Combatant user, Combatant target,  VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.useHitChance)
			{
				var schematic = this.missSchematicAsset.StoredAsset;
				if (schematic != null)
				{
					// The user is the machine object and the target the starting object. Local
					// variables and selected data are passed on, so this shares them with the
					// schematics animating the action.
					Schematic.Play(schematic, this, null, user, target, true, localVariables, selectedData);
				}
			}
		}
		#endregion
	}
}
