using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Sorts status effects ascending by their priority.
	/// </summary>
	public class StatusEffectSorter : IComparer<StatusEffect>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public StatusEffectSorter()
		{
		}

		/// <summary>
		/// Compares the priorities of two status effects.
		/// </summary>
		/// <param name="x">The first status effect.</param>
		/// <param name="y">The second status effect.</param>
		/// <returns>The comparison result.</returns>
		public int Compare(StatusEffect x, StatusEffect y)
		{
			return x.Setting.priority.CompareTo(y.Setting.priority);
		}
	}

	/// <summary>
	/// Sorts combatants by the value of an attack modifier attribute (lowest first, or highest first when inverted).
	/// </summary>
	public class AttackModifierValueSorter : IComparer<Combatant>
	{
		private AttackModifierAttributeSelection selection;

		private ModifierGetValue getValue;

		private bool inverseOrder = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="selection">The attack modifier attribute.</param>
		/// <param name="getValue">The value that is used (e.g. current or base value).</param>
		/// <param name="inverseOrder">Sort descending.</param>
		public AttackModifierValueSorter(AttackModifierAttributeSelection selection, ModifierGetValue getValue, bool inverseOrder)
		{
			this.selection = selection;
			this.getValue = getValue;
			this.inverseOrder = inverseOrder;
		}

		/// <summary>
		/// Compares the attack modifier attribute values of two combatants.
		/// </summary>
		/// <param name="x">The first combatant.</param>
		/// <param name="y">The second combatant.</param>
		/// <returns>The comparison result.</returns>
		public int Compare(Combatant x, Combatant y)
		{
			float valueX = this.selection.GetValue(x, this.getValue);
			float valueY = this.selection.GetValue(y, this.getValue);
			return this.inverseOrder ? valueY.CompareTo(valueX) : valueX.CompareTo(valueY);
		}
	}

	/// <summary>
	/// Sorts combatants by the value of a defence modifier attribute (lowest first, or highest first when inverted).
	/// </summary>
	public class DefenceModifierValueSorter : IComparer<Combatant>
	{
		private DefenceModifierAttributeSelection selection;

		private ModifierGetValue getValue;

		private bool inverseOrder = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="selection">The defence modifier attribute.</param>
		/// <param name="getValue">The value that is used (e.g. current or base value).</param>
		/// <param name="inverseOrder">Sort descending.</param>
		public DefenceModifierValueSorter(DefenceModifierAttributeSelection selection, ModifierGetValue getValue, bool inverseOrder)
		{
			this.selection = selection;
			this.getValue = getValue;
			this.inverseOrder = inverseOrder;
		}

		/// <summary>
		/// Compares the defence modifier attribute values of two combatants.
		/// </summary>
		/// <param name="x">The first combatant.</param>
		/// <param name="y">The second combatant.</param>
		/// <returns>The comparison result.</returns>
		public int Compare(Combatant x, Combatant y)
		{
			float valueX = this.selection.GetValue(x, this.getValue);
			float valueY = this.selection.GetValue(y, this.getValue);
			return this.inverseOrder ? valueY.CompareTo(valueX) : valueX.CompareTo(valueY);
		}
	}
}
