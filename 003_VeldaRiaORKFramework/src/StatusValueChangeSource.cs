using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Information about the source of a status value change.
	/// </summary>
	public class StatusValueChangeSource
	{
		/// <summary>
		/// The source.
		/// </summary>
		public object source;

		/// <summary>
		/// The combatant who is the source.
		/// </summary>
		public Combatant combatant;

		/// <summary>
		/// The game object for a flying text.
		/// </summary>
		public UnityEngine.GameObject flyingTextTargetObject;

		/// <summary>
		/// The local variables.
		/// </summary>
		public VariableHandler localVariables;

		/// <summary>
		/// The selected data.
		/// </summary>
		public SelectedDataHandler selectedData;

		/// <summary>
		/// The attack modifier attribute.
		/// </summary>
		public AttackModifierAttributeSetting attackModifierAttribute;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueChangeSource"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="combatant">The combatant.</param>
		public StatusValueChangeSource(object source, Combatant combatant)
		{
			// The flying text target, local variables, selected data and attack modifier attribute
			// stay null with this constructor.
			this.source = source;
			this.combatant = combatant;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueChangeSource"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="flyingTextTargetObject">The flying text target game object.</param>
		/// <param name="localVariables">The local variables.</param>
		/// <param name="selectedData">The selected data.</param>
		public StatusValueChangeSource(object source, Combatant combatant, UnityEngine.GameObject flyingTextTargetObject, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// The attack modifier attribute is not set by either constructor and must be assigned
			// separately.
			this.source = source;
			this.combatant = combatant;
			this.flyingTextTargetObject = flyingTextTargetObject;
			this.localVariables = localVariables;
			this.selectedData = selectedData;
		}
	}
}
