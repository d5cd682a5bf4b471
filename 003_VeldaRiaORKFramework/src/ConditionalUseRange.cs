using System;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Conditional ability use range.
	/// </summary>
	[Serializable]
	public class ConditionalUseRange : Makinom.BaseData
	{
		#region Settings

		/// <summary>
		/// Use range settings.
		/// </summary>
		[Makinom.EditorFoldout("Use Range",
			"Define the use range that will be used.")]
		[Makinom.EditorEndFoldout]
		public UseRangeSettings range = new UseRangeSettings();

		/// <summary>
		/// Status conditions.
		/// </summary>
		[Makinom.EditorFoldout("Conditions",
			"Define the conditions that must be valid for this use range to be used.")]
		[Makinom.EditorTitleLabel("Status Conditions (User)")]
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		/// <summary>
		/// Variable condition.
		/// </summary>
		[Makinom.EditorSeparator]
		[Makinom.EditorTitleLabel("Variable Conditions")]
		[Makinom.EditorEndFoldout]
		[Makinom.EditorLabel("The ability/item variables are available as 'Local' origin.")]
		public Makinom.VariableCondition<Makinom.GameObjectSelection> variableCondition = new Makinom.VariableCondition<Makinom.GameObjectSelection>();

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionalUseRange"/> class.
		/// </summary>
		public ConditionalUseRange()
		{
		}

		/// <summary>
		/// Checks this conditional use range.
		/// </summary>
		/// <returns><c>true</c> if this instance has correct user conditions; otherwise, <c>false</c>.</returns>
		/// <param name="user">The user.</param>
		/// <param name="variableSource">Variable source.</param>
		public bool Check(Combatant user, Makinom.IVariableSource variableSource)
		{
			// A missing user fails every check. Status conditions are checked on the user first.
			// The variable condition is only checked when it has entries, reading the ability or
			// item variables through variableSource, so an empty variable condition never blocks
			// this range.
			return (user != null &&
				this.statusConditions.Check(user) &&
				(!this.variableCondition.Has ||
					this.variableCondition.CheckVariables(new Makinom.DataCall(user,
						Makinom.VariableTool.GetHandler(variableSource), null))));
		}
	}
}
