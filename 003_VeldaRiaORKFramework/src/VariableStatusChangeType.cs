namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Variable status change types.
	/// </summary>
	[EditorSettingInfo("Variable", "Changes variables.")]
	public class VariableStatusChangeType : BaseStatusChangeType
	{
		public override string ToString()
		{
			return "Variable";
		}

		/// <summary>
		/// Use on combatant.
		/// </summary>
		/// <param name="parentChange">Parent change.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="damageFactor">Damage factor.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="changeSource">Change source.</param>
		/// <param name="results">Results.</param>
		/// <param name="isCritical">If critical hit.</param>
		/// <param name="damageType">Damage type.</param>
		public override void Use(StatusChange parentChange, Combatant user, Combatant target, UnityEngine.GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource, ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// An empty setter skips both the condition check and the call.
			if (this.variables.HasChanges && CheckConditions(user, target, localVariables, selectedData))
			{
				// The data call keeps the user as 'User' and the target as 'Target', independent
				// of the check-on setting.
				this.variables.SetVariables(new DataCall(user, target, localVariables, selectedData));
			}
		}

		/// <summary>
		/// Check the conditions.
		/// </summary>
		/// <returns><c>true</c>, if conditions were checked, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public virtual bool CheckConditions(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			//default, checks the conditions
			if (this.checkConditionOn == RequirementTargetType.None)
			{
				//no conditions
				return true;
			}
			else if (RequirementTargetType.User == this.checkConditionOn)
			{
				//user as user
				return this.conditions.Check(new DataCall(user, target, localVariables, selectedData));
			}
			else if (RequirementTargetType.Target == this.checkConditionOn)
			{
				//target as user
				return this.conditions.Check(new DataCall(target, user, localVariables, selectedData));
			}
			// Reached only for a check-on value other than None, User or Target; such a value
			// counts as passing.
			return true;
		}

		/// <summary>
		/// Variables.
		/// </summary>
		[EditorLabel("Use 'Object' origin for object variables on the user or target.\n" +
		             "The 'User' game object is the user of the change, the 'Target' game object the target of the change.\n" +
		             "When using 'Switch User/Target', the 'User' is the target and the 'Target' is the user.")]
		public VariableSetter<GameObjectSelection> variables = new VariableSetter<GameObjectSelection>();

		//conditions

		/// <summary>
		/// Checks the conditions on during the use of the change.
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n" +
		            "- None: No conditions will be used.\n" +
		            "- User: The user will be checked (using the user as 'User' and the target as 'Target').\n" +
		            "- Target: The target will be checked (using the target as 'User' and the user as 'Target').\n" +
		            "The status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this value change will be used.\n" +
		           "E.g. use combatant status or variable conditions on the user or target.", initialState = false)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;

		/// <summary>
		/// Conditions.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\n" +
		             "The user and target are available as 'User' and 'Target' origins.")]
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		   [EditorElseCondition]
		   [EditorEndCondition]
		   [EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;
	}
}
