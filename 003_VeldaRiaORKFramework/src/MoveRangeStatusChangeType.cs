/// <summary>
/// Used by status change values.
/// </summary>
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Move range status change.
	/// </summary>
	[EditorSettingInfo("Move Range", "Changes the grid move range.")]
	public class MoveRangeStatusChangeType : BaseStatusChangeType
	{
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\nThe user and target are available as 'User' and 'Target' origins.")]
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		/// <summary>
		/// Defaults to setting the range to the value rather than adding to it.
		/// </summary>
		public FloatOperator op = new FloatOperator(new SetFloatOperator());
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection> value =
			new FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection>();
		[EditorHelp("Result Rounding", "Rounds the result of the move range change." +
			"\n- Default: Uses the default rounding defined in 'Game > Game Settings'." +
			"\n- None: No rounding." +
			"\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15)." +
			"\n- Floor: The value will be rounded down (e.g. 14.8 will become 14)." +
			"\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;
		[EditorHelp("Exceed Max Range", "The new value can exceed the maximum grid move range of the combatant." +
			"\nThe maximum grid move range will be adjusted to the new value." +
			"\nIf disabled, the grid move range can only reach the current maximum value.", "")]
		public bool exceedMaxRange = false;

		[EditorHelp("Check On", "Select if conditions will be checked:" +
			"\n- None: No conditions will be used." +
			"\n- User: The user will be checked (using the user as 'User' and the target as 'Target')." +
			"\n- Target: The target will be checked (using the target as 'User' and the user as 'Target')." +
			"\nThe status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions",
			"Optionally check for valid conditions to determine if this value change will be used." +
			"\nE.g. use combatant status or variable conditions on the user or target.", "",
			initialState = false)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.MoveRangeStatusChangeType"/>
		/// class.
		/// </summary>
		public MoveRangeStatusChangeType()
		{
			
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "Move Range";
		}

		/// <summary>
		/// Uses a status change.
		/// </summary>
		/// <param name="parentChange">Parent change.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="damageFactor">Factor for source item and attributes.</param>
		/// <param name="damageMultiplier">Factor for action multiplier (always 1 when not from item).</param>
		/// <param name="changeSource">Can be combatant (status) or item.</param>
		/// <param name="results">Results.</param>
		/// <param name="isCritical">If set to <c>true</c> is critical.</param>
		/// <param name="damageType">Damage type.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public override void Use(StatusChange parentChange, Combatant user, Combatant target, 
			GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource,
			ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// Nothing changes when conditions fail; the range and its maximum stay as they are.
			if (this.CheckConditions(user, target, localVariables, selectedData) == true)
			{
				float moveRange = target.Battle.GridMoveRange;
				// The operator applies the value to the current range, e.g. an add operator with 2
				// turns a range of 3 into 5.
				this.op.Use(ref moveRange, this.value.GetValue(
					this.value.NeedsCall ? new DataCall(user, target, localVariables, selectedData) : null));
				// Rounding happens before the max check, so the clamp compares the rounded value.
				moveRange = ValueHelper.GetRounded(moveRange, this.rounding);
				if (this.exceedMaxRange == true)
				{
					// The maximum is only ever raised here, never lowered, e.g. max 5 and new
					// range 7 makes max 7.
					if (target.Battle.GridMoveRangeMax < moveRange)
					{
						target.Battle.GridMoveRangeMax = moveRange;
					}
				}
				else if (moveRange > target.Battle.GridMoveRangeMax)
				{
					// Without exceeding, the range is clamped down, e.g. 7 with max 5 becomes 5;
					// values below the max are kept as they are.
					moveRange = target.Battle.GridMoveRangeMax;
				}
				target.Battle.GridMoveRange = moveRange;
			}
		}

		/// <summary>
		/// Checks the conditions.
		/// </summary>
		/// <returns><c>true</c>, if conditions was checked, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public virtual bool CheckConditions(Combatant user, Combatant target, 
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.checkConditionOn == RequirementTargetType.None)
			{
				return true;
			}
			else if (RequirementTargetType.User == this.checkConditionOn)
			{
				// User check: the user fills the 'User' role and the target the 'Target' role.
				return this.conditions.Check(new DataCall(user, target, localVariables, selectedData));
			}
			else if (RequirementTargetType.Target == this.checkConditionOn)
			{
				// Target check swaps the roles.
				return this.conditions.Check(new DataCall(target, user, localVariables, selectedData));
			}
			// Any other value of Check On behaves like None.
			return true;
		}
	}
}
