using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	//InternalDoc: start definition ######################################################################
	/// -HTML- <summary>
	/// <para>Changes the action bar.</para>
	/// <para>In 'Turn Based Battles' and 'Phase Battles', this will change the actions per turn of the combatant.</para>
	/// <para>In 'Active Time Battles', this will change the timebar of the combatant.</para>
	/// </summary>
	[EditorSettingInfo("Action Bar", "Changes the action bar.\nIn 'Turn Based Battles' and 'Phase Battles', this will change the actions per turn of the combatant.\nIn 'Active Time Battles', this will change the timebar of the combatant.")]
	public class ActionBarStatusChangeType : BaseStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//inspector variables
		//---------------------operator switch----------
		[EditorEndFoldout]
		[EditorSeparator]
		//***EditorHelpIgnoreField: VariableOriginInfoLabel
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\nThe user and target are available as 'User' and 'Target' origins.")]
		//***EditorHelpVideo: Action_Bar_Change
		/// -HTML- <summary>
		/// <para>Conditions that must be valid to apply this value change (only conditions for the target can be used).</para>
		/// <para>The user and target combatant as well as the local variables and selected data are available as 'User' and 'Target' origins.</para>
		/// </summary>
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;
		//---------------------operator switch----------
		//***EditorHelpVideo: Action_Bar_Change
		/// -HTML- <summary>
		/// <para>Defines how the value should be used.</para>
		/// <para>Add: The value will be added to the action bar.</para>
		/// <para>Sub: The value will be subtracted from the action bar.</para>
		/// <para>Set: The action bar will be set to the value.</para>
		/// </summary>
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		//***EditorHelpVideo: Action_Bar_Change
		/// -HTML- <summary>
		/// <para>Define the value that will be used.</para>
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		/// -HTML- <summary>
		/// <para>Rounds the result of the action bar change.</para>
		/// <para>- Default: Uses the default rounding defined in 'Game > Game Settings'.</para>
		/// <para>- None: No rounding.</para>
		/// <para>- Ceil: The value will be rounded up (e.g. 14.2 will become 15).</para>
		/// <para>- Floor: The value will be rounded down (e.g. 14.8 will become 14).</para>
		/// <para>- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).</para>
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the action bar change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		//***EditorHelpVideo: Action_Bar_Change
		public Rounding rounding = Rounding.Default;

		/// -HTML- <summary>
		/// <para>Select if conditions will be checked:</para>
		/// <para>- None: No conditions will be used.</para>
		/// <para>- User: The user will be checked (using the user as 'User' and the target as 'Target').</para>
		/// <para>- Target: The target will be checked (using the target as 'User' and the user as 'Target').</para>
		/// <para>The status value change will only happen if the conditions are valid.</para>
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n- None: No conditions will be used.\n- User: The user will be checked (using the user as 'User' and the target as 'Target').\n- Target: The target will be checked (using the target as 'User' and the user as 'Target').\nThe status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this value change will be used.\nE.g. use combatant status or variable conditions on the user or target.", "", initialState = false)]
		//***EditorHelpVideo: Action_Bar_Change
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		//---------------------------------------------------------------------------------------------------------------
		//action bar constructor
		public ActionBarStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//to string
		public override string ToString()
		{
			// Fixed label; unlike the animation type it does not include the configured value or
			// operator.
			return "Action Bar";
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public override void Use(
			StatusChange parentChange,
			Combatant user,
			Combatant target,
			UnityEngine.GameObject flyingTextTargetObject,
			float damageFactor,
			float damageMultiplier,
			object changeSource,
			ActionResults results,
			bool isCritical,
			DamageType damageType,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// When the conditions fail, the action bar is left as it is.
			if(this.CheckConditions(
				user,
				target,
				localVariables,
				selectedData))
			{
				// The current action bar is read first so the operator can add to, subtract from
				// or replace it.
				float value = target.Battle.ActionBar;
				//operator
				this.op.Use(
					ref value,
					this.value.GetValue(this.value.NeedsCall
						? new DataCall(user, target, localVariables, selectedData)
						: null));
				//set value
				target.Battle.ActionBar =
					ValueHelper.GetRounded(
						value,
						this.rounding);
			}
		}
		//---------------------------------------------------------------------------------------------------------------
		//check conditions
		public virtual bool CheckConditions(
			Combatant user,
			Combatant target,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			if(this.checkConditionOn == RequirementTargetType.None)
			{
				return true;
			}
			else if(RequirementTargetType.User == this.checkConditionOn)
			{
				return this.conditions.Check(
					new DataCall(user, target, localVariables, selectedData));
			}
			else if(RequirementTargetType.Target == this.checkConditionOn)
			{
				// For 'Target' the roles are swapped, with the target as 'User' and the user as
				// 'Target' of the call.
				return this.conditions.Check(
					new DataCall(target, user, localVariables, selectedData));
			}
			// Any check mode other than None, User or Target passes the conditions.
			return true;
		}
	}
	//InternalDoc: Base Type (see BaseStatusChangeType for further information) ##########################
}
