/*
 * Resolves which use range applies when a combatant uses something, then answers range questions
 * through that range. GetConditionalRange tries, in order: this object's conditional ranges, then
 * its base range. Without an own range it tries the ability or item type's settings reached
 * through the shortcut given as variable source, and finally the battle settings default. Every
 * other method resolves the range again on each call and delegates to it, so conditions are
 * re-evaluated per query.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	public class TargetUseRangeSettings : BaseData
	{
		/// <summary>
		/// Base range, used when ownUseRange is on and no conditional range passes its check.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("ownUseRange", true)]
		[EditorAutoInit]
		public UseRangeSettings range;
		/// <summary>
		/// Checked in array order and the first passing entry wins, so moving an entry changes
		/// which range applies.
		/// </summary>
		[EditorArray ("Add Conditional Range",
		             "Adds a conditional use range.\n" +
		             "A conditional use range can be used based on status and variable conditions.\n" +
		             "The first conditional use range with valid conditions will be used. If none is valid, the base use range will be used.", "",
		             "Remove", "Removes this conditional use range.", "",
		             isCopy = true, isMove=true,
		             foldout = true, foldoutText=new string[]{"Conditional Use Range", "A conditional use range can be used based on status and variable conditions.\nThe first conditional use range with valid conditions will be used. If none is valid, the base use range will be used.", ""})]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConditionalUseRange[] conditionalRange;
		[EditorHelp("Own Use Range", "Override the default use range (found in 'Battle Settings').", "")]
		[EditorDefaultValue(false)]
		public bool ownUseRange = false;
		
		public TargetUseRangeSettings ()
		{
		}
		
		#region functions
		
		/// <summary>
		/// Example: ownUseRange off, variable source an AbilityShortcut whose type has ownUseRange
		/// on and no passing conditional range, so the type's base range is returned. If the type's
		/// ownUseRange is also off, the battle default is returned. Any other variable source, or a
		/// shortcut with a null type, also gets the battle default.
		/// </summary>
		public virtual UseRange GetConditionalRange (Combatant user, IVariableSource variableSource)
		{
			if (this.ownUseRange) {
				if (this.conditionalRange != null && this.conditionalRange.Length > 0) {
					for (int i=0; i<this.conditionalRange.Length; ++i) {
						if (this.conditionalRange[i].Check (user, variableSource)) {
							return this.conditionalRange[i].range.GetUseRange (user);
						}
					}
				}
				return this.range.GetUseRange (user);
			}
			else if (variableSource is AbilityShortcut) {
				AbilityShortcut abilityShortcut = variableSource as AbilityShortcut;
				if (abilityShortcut.Setting.TypeData != null) {
					return abilityShortcut.Setting.TypeData.useRange.GetConditionalRangeNoType (user, variableSource);
				}
			}
			else if (variableSource is ItemShortcut) {
				ItemShortcut itemShortcut = variableSource as ItemShortcut;
				if (itemShortcut.ItemType != null) {
					return itemShortcut.ItemType.useRange.GetConditionalRangeNoType (user, variableSource);
				}
			}
			return ORK.BattleSettings.useRange.GetUseRange (user);
		}
		/// <summary>
		/// Same as the own-range branch above but without the shortcut fallback, so the type-level
		/// lookup ends after one step.
		/// </summary>
		public virtual UseRange GetConditionalRangeNoType (Combatant user, IVariableSource variableSource)
		{
			if (this.ownUseRange) {
				if (this.conditionalRange != null && this.conditionalRange.Length > 0) {
					for (int i=0; i<this.conditionalRange.Length; ++i) {
						if (this.conditionalRange[i].Check (user, variableSource)) {
							return this.conditionalRange[i].range.GetUseRange (user);
						}
					}
				}
				return this.range.GetUseRange (user);
			}
			return ORK.BattleSettings.useRange.GetUseRange (user);
		}
		
		/// <summary>
		/// Returns false without resolving a range when the user has no move AI or CanUse reports
		/// it unusable.
		/// </summary>
		public virtual bool CanMoveIntoRange (Combatant user, IVariableSource variableSource)
		{
			if (user.Object.MoveAI != null && user.Object.MoveAI.CanUse ()) {
				return this.GetConditionalRange (user, variableSource).CanMoveIntoRange ();
			}
			return false;
		}
		public virtual void MoveIntoRange (Combatant user, IVariableSource variableSource, ref bool moveIntoRange, ref bool useStopAngle)
		{
			// Both flags are passed by reference to the resolved range, which can change the
			// caller's values.
			this.GetConditionalRange (user, variableSource).MoveIntoRange (ref moveIntoRange, ref useStopAngle);
		}
		public virtual IRange GetMoveAIRange (Combatant user, IVariableSource variableSource)
		{
			return this.GetConditionalRange (user, variableSource).GetMoveAIUseRange (user);
		}
		
		public virtual bool IsNoneGridShape (Combatant user, IVariableSource variableSource)
		{
			return this.GetConditionalRange (user, variableSource).IsNoneGridShape;
		}
		
		public virtual bool InRange (Combatant user, Combatant target, IVariableSource variableSource)
		{
			return this.GetConditionalRange (user, variableSource).InRange (user, target);
		}
		public virtual bool InRange (Combatant user, Vector3 position, IVariableSource variableSource)
		{
			return this.GetConditionalRange (user, variableSource).InRange (user, position);
		}
		public virtual void ClampToRange (Combatant user, ref Vector3 position, IVariableSource variableSource)
		{
			this.GetConditionalRange (user, variableSource).ClampToRange (user, ref position);
		}
		public virtual bool InRange (Combatant user, BattleGridCellComponent target, IVariableSource variableSource)
		{
			return this.GetConditionalRange (user, variableSource).InRange (user, target);
		}
		public virtual void GetCells (Combatant user, ref List<Components.BattleGridCellComponent> list, IVariableSource variableSource, GridCellCheck check)
		{
			// The user is passed twice, as the acting combatant and as the origin the cells are
			// collected around.
			this.GetConditionalRange (user, variableSource).GetCells (user, user, ref list, check);
		}
		
		public virtual List<Combatant> GetInRange (Combatant user, IVariableSource variableSource, Consider isEnemy, Consider isDead)
		{
			// The user is also the origin; the last argument is Consider.Yes while the user's
			// Battle reports InBattle and Consider.Ignore otherwise.
			return this.GetConditionalRange (user, variableSource).GetTargets (user, user, isEnemy, isDead, user.Battle.InBattle ? Consider.Yes : Consider.Ignore);
		}
		public virtual List<Combatant> GetInRange (Combatant user, BattleGridCellComponent fromCell, IVariableSource variableSource, Consider isEnemy, Consider isDead)
		{
			// Same as above, but the given cell replaces the user as origin.
			return this.GetConditionalRange (user, variableSource).GetTargets (user, fromCell, isEnemy, isDead, user.Battle.InBattle ? Consider.Yes : Consider.Ignore);
		}
		
		#endregion
	}
}
