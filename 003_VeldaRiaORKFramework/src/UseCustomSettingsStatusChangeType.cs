namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Use custom settings status change types.
	/// </summary>
	[EditorSettingInfo("Use Custom Settings", "Uses custom settings of this ability/item, the user or target.\n" +
		"Forwards the user, target, variables and selected data used for the calculation to the 'Use' function.")]
	public class UseCustomSettingsStatusChangeType : BaseStatusChangeType
	{
		/// <summary>
		/// The label includes the key's text form, so two changes with different keys can be told
		/// apart in lists.
		/// </summary>
		public override string ToString()
		{
			return "Custom Settings (" + this.key.ToString() + ")";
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
			// The conditions are checked first; the settings then come from the source, user or
			// target, as selected.
			if (CheckConditions(user, target, localVariables, selectedData))
			{
				ICustomSettings settings = null;
				// Exactly one of the source, user or target is chosen. If the chosen object does
				// not implement ICustomSettings, settings stays null and the call is skipped.
				if (this.useSource == CustomSettingsUseSource.Source)
				{
					//source
					settings = changeSource as ICustomSettings;
				}
				else if (CustomSettingsUseSource.User == this.useSource)
				{
					//user
					settings = user as ICustomSettings;
				}
				else if (CustomSettingsUseSource.Target == this.useSource)
				{
					//target
					settings = target as ICustomSettings;
				}
				if (settings != null)
				{
					DataCall call = null;
					// A data call is only built when the key or info value needs one; otherwise
					// null is passed to GetValue.
					if (this.key.NeedsCall || this.info.NeedsCall)
					{
						// The user and target keep their normal roles here, even when the
						// conditions were checked with them swapped.
						call = new DataCall(user, target, localVariables, selectedData);
					}
					settings.UseCustomSettings(this.key.GetValue(call), user, target, this.info.GetValue(call), localVariables, selectedData);
				}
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
		/// Where custom settings get taken from (source, user or target).
		/// </summary>
		[EditorHelp("Use Source", "Select the source of the custom settings that will be used:\n" +
		            "- Source: This ability/item's custom settings.\n" +
		            "- User: The user combatant's custom settings.\n" +
		            "- Target: The target combatant's custom settings.")]
		public CustomSettingsUseSource useSource = CustomSettingsUseSource.Source;

		/// <summary>
		/// Custom setting key.
		/// </summary>
		[EditorHelp("Settings Key", "Define the settings key that will be used.\n" +
		            "Only custom settings of a matching key will be used.")]
		public StringValue<GameObjectSelection> key = new StringValue<GameObjectSelection>();

		/// <summary>
		/// Info part.
		/// </summary>
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\n" +
		            "This can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<GameObjectSelection> info = new StringValue<GameObjectSelection>();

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
