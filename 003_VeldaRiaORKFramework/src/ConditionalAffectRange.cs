using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Conditional affect range.
	/// </summary>
	public class ConditionalAffectRange : BaseData
	{
		/// <summary>
		/// Check whether the target is inside a certain distance of the user.
		/// </summary>
		[EditorCondition("checkDistance", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DistanceCondition<GameObjectSelection> distanceCondition;

		/// <summary>
		/// Gets or sets the affect range.
		/// </summary>
		[EditorFoldout("Affect Range", "Define the affect range that will be used.", "")]
		[EditorEndFoldout]
		public UseRangeSettings range = new UseRangeSettings();

		/// <summary>
		/// Check the distance from the user
		/// </summary>
		[EditorHelp("Check Distance", "Check the distance between user and the target the affect range is used on.")]
		[EditorFoldout("Conditions", "Define the conditions that must be valid for this affect range to be used.", "")]
		[EditorTitleLabel("Distance Condition")]
		public bool checkDistance = false;

		/// <summary>
		/// To check the status conditions onto the target and not the user.
		/// </summary>
		[EditorHelp("Check Target", "Check the target the affect range is used for instead of the user.\nWhen using 'From User', this will use the user.", "")]
		[EditorSeparator, EditorTitleLabel("Status Conditions")]
		public bool statusUseTarget = false;

		/// <summary>
		/// Status condition settings.
		/// </summary>
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		/// <summary>
		/// Variable condition list.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Variable Conditions")]
		[EditorEndFoldout]
		[EditorLabel("The ability/item variables are available as 'Local' origin.")]
		public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConditionalAffectRange"/> class.
		/// </summary>
		public ConditionalAffectRange()
		{
		}

		/// <summary>
		/// Check the affect range conditions.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="variableSource">Variable source.</param>
		public bool Check(DataCall call, Combatant user, Combatant target, IVariableSource variableSource)
		{
			// All three parts must pass, checked in the order distance, status, variables. A
			// disabled distance check or a variable condition whose Has is false counts as passed.
			// Status conditions always run on the user, or on the target when statusUseTarget is
			// set; a null combatant fails instead of being checked.
			return (this.checkDistance == false || this.distanceCondition.Check(call, user, target) == true) && (this.statusUseTarget == true ? target == null ? false : this.statusConditions.Check(target) : user == null ? false : this.statusConditions.Check(user)) && (this.variableCondition.Has == false || this.variableCondition.CheckVariables(call) == true);
		}

		/// <summary>
		/// Check the affect range conditions.
		/// </summary>
		/// <param name="call">Data call</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target cell.</param>
		/// <param name="variableSource">Variable source.</param>
		public bool Check(DataCall call, Combatant user, BattleGridCellComponent target, IVariableSource variableSource)
		{
			// Grid cell variant: when statusUseTarget is set, target must be non-null, as its
			// occupant is read directly. The status check then uses the cell's main occupant, so
			// an empty cell fails; user status is checked as in the combatant version.
			return (this.checkDistance == false || this.distanceCondition.Check(call, user, target) == true) && (this.statusUseTarget == true ? target.HasOccupant == false ? false : this.statusConditions.Check(target.MainOccupant) : user == null ? false : this.statusConditions.Check(user)) && (this.variableCondition.Has == false || this.variableCondition.CheckVariables(call) == true);
		}
	}
}
