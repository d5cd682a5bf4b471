using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Conditional development.
	/// Shows the development and it's conditions.
	/// </summary>
	public class ConditionalStatusDevelopment : BaseData
	{
		[EditorHelpAttribute("Status Development", "Select the used status development.")]
		public AssetSelection<StatusDevelopmentAsset> statusDevelopment
			= new AssetSelection<StatusDevelopmentAsset>();
		
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Status Conditions")]
		public StatusConditionSettings statusConditions
			= new StatusConditionSettings();
		
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Variable Conditions")]
		[EditorLabelAttribute("The combatant's object variables/selected data are available as 'Local' origin.")]
		public VariableCondition<GameObjectSelection> condition = new VariableCondition<GameObjectSelection>();
		
		//constructor
		public ConditionalStatusDevelopment()
		{}
		
		/// <summary>
		/// Check if the status development should be displayed for the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			// The combatant null check comes before the condition checks, which use the combatant,
			// and short-circuiting keeps them from running on null.
			return this.statusDevelopment.StoredAsset != null
				&& combatant != null
				&& this.statusConditions.Check(combatant)
				&& this.CheckVariables(combatant);
		}
		
		/// <summary>
		/// Check if the variable conditions are valid with the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if the variable conditions are valid, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckVariables(Combatant combatant)
		{
			// With no variable conditions set up, the check passes. Otherwise the combatant's
			// object variables act as the 'Local' origin.
			return !this.condition.Has || this.condition.CheckVariables(combatant.Call);
		}
	}
}
