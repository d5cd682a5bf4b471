/*
 * Two target types order candidate combatants by a modifier attribute value, one reading attack
 * modifiers and the other defence modifiers; otherwise the two are built the same way. Each call
 * builds a fresh sorter from the selection, the chosen value kind and the inverse flag, then sorts
 * the caller's list in place. Single targeting takes the first entry after the sort, and group
 * targeting hands back the same, now reordered, list. The caller's own list therefore stays
 * reordered after either call.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Attack Modifier

	/// <summary>
	/// Only carries settings; the comparison itself is left to AttackModifierValueSorter.
	/// </summary>
	[EditorSettingInfo("Attack Modifier Value Sorted", "The targets are sorted by a defined attack modifier's value.\nSingle targeting uses the target with the lowest/highest value.")]
	public class AttackModifierValueSortedCustomTargetType : BaseCustomTargetType
	{
		#region Fields

		/// <summary>
		/// Chooses which attack modifier attribute is read from each combatant.
		/// </summary>
		public AttackModifierAttributeSelection selection = new AttackModifierAttributeSelection();

		[EditorHelp("Used Value", "Select which value will be used:\n- Current Value: The current value of the modifier attribute.\n- Base Value: The base value of the modifier attribute (without bonuses).\n- Min Value: The minimum value of the modifier attribute.\n- Max Value: The maximum value of the modifier attribute.\n- Start Value: The start value of the modifier attribute (i.e. the modifier attribute's initial value).\n- Preview Value: The preview value, displaying changes when an equipment would be equipped.", "")]
		public ModifierGetValue getValue = ModifierGetValue.CurrentValue;
		/// <summary>
		/// The default false puts the lowest value first.
		/// </summary>
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from highest to lowest value.", "")]
		public bool inverseOrder = false;
		#endregion

		#region Methods

		public override string ToString()
		{
			// With inverseOrder set, the label is "Highest " followed by the selection's own text.
			return (this.inverseOrder ? "Highest " : "Lowest ") + this.selection.ToString();
		}
		/// <summary>
		/// Returns one target for the action.
		/// </summary>
		/// <returns>The target.</returns>
		/// <param name="action">Action.</param>
		/// <param name="targets">The available targets.</param>
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			// Guards the index below: an empty list yields null instead of reading targets[0].
			if (targets.Count > 0)
			{
				// List.Sort is not stable, so combatants with equal values may end up in any
				// order, and which of them is returned is not fixed.
				targets.Sort(new AttackModifierValueSorter(this.selection, this.getValue, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		/// <summary>
		/// Returns the targets for the action.
		/// </summary>
		/// <returns>The targets.</returns>
		/// <param name="action">Action.</param>
		/// <param name="targets">The available targets.</param>
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// No empty check is needed here, since sorting an empty list leaves it empty.
			targets.Sort(new AttackModifierValueSorter(this.selection, this.getValue, this.inverseOrder));
			// Returns the same list instance that was passed in, not a copy.
			return targets;
		}
		#endregion
	}
	#endregion

	#region Defence Modifier

	/// <summary>
	/// Mirrors the attack type above but reads defence modifier attributes through
	/// DefenceModifierValueSorter.
	/// </summary>
	[EditorSettingInfo("Defence Modifier Value Sorted", "The targets are sorted by a defined defence modifier's value.\nSingle targeting uses the target with the lowest/highest value.")]
	public class DefenceModifierValueSortedCustomTargetType : BaseCustomTargetType
	{
		#region Fields

		public DefenceModifierAttributeSelection selection = new DefenceModifierAttributeSelection();

		[EditorHelp("Used Value", "Select which value will be used:\n- Current Value: The current value of the modifier attribute.\n- Base Value: The base value of the modifier attribute (without bonuses).\n- Min Value: The minimum value of the modifier attribute.\n- Max Value: The maximum value of the modifier attribute.\n- Start Value: The start value of the modifier attribute (i.e. the modifier attribute's initial value).\n- Preview Value: The preview value, displaying changes when an equipment would be equipped.", "")]
		public ModifierGetValue getValue = ModifierGetValue.CurrentValue;
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from highest to lowest value.", "")]
		public bool inverseOrder = false;
		#endregion

		#region Methods

		public override string ToString()
		{
			// Built the same way as the attack label, e.g. "Lowest " plus the selection's text
			// when inverseOrder is false.
			return (this.inverseOrder ? "Highest " : "Lowest ") + this.selection.ToString();
		}
		/// <summary>
		/// Returns one target for the action.
		/// </summary>
		/// <returns>The target.</returns>
		/// <param name="action">Action.</param>
		/// <param name="targets">The available targets.</param>
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			// As in the attack type, an empty list returns null before any sorting happens.
			if (targets.Count > 0)
			{
				// Sorts the caller's list in place, so the order persists after this call.
				targets.Sort(new DefenceModifierValueSorter(this.selection, this.getValue, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		/// <summary>
		/// Returns the targets for the action.
		/// </summary>
		/// <returns>The targets.</returns>
		/// <param name="action">Action.</param>
		/// <param name="targets">The available targets.</param>
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			targets.Sort(new DefenceModifierValueSorter(this.selection, this.getValue, this.inverseOrder));
			// Hands back the caller's own reordered list.
			return targets;
		}
		#endregion
	}
	#endregion
}
