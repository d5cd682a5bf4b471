using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	//InternalDoc: start definition ######################################################################
	/// -HTML- <summary>
	/// <para>Plays an animation type on the combatant.</para>
	/// </summary>
	[EditorSettingInfo("Animation", "Plays an animation type on the combatant.")]
	public class AnimationStatusChangeType : BaseStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//inspector variables
		//---------------------operator switch----------
		[EditorEndFoldout]
		[EditorSeparator]
		//***EditorHelpIgnoreField: VariableOriginInfoLabel
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\nThe user and target are available as 'User' and 'Target' origins.")]
		//***EditorHelpVideo: Status Change-Animation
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
		//***EditorHelpVideo: Status Change-Animation
		/// -HTML- <summary>
		/// <para>Select the animation type that will be played on the combatant.</para>
		/// </summary>
		[EditorHelp("Animation Type", "Select the animation type that will be played on the combatant.", "")]
		public AssetSelection<AnimationTypeAsset> animationType = new AssetSelection<AnimationTypeAsset>();

		//***EditorHelpVideo: Status Change#Check_Conditions_On
		/// -HTML- <summary>
		/// <para>Select if conditions will be checked:</para>
		/// <para>- None: No conditions will be used.</para>
		/// <para>- User: The user will be checked (using the user as 'User' and the target as 'Target').</para>
		/// <para>- Target: The target will be checked (using the target as 'User' and the user as 'Target').</para>
		/// <para>The status value change will only happen if the conditions are valid.</para>
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n- None: No conditions will be used.\n- User: The user will be checked (using the user as 'User' and the target as 'Target').\n- Target: The target will be checked (using the target as 'User' and the user as 'Target').\nThe status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this value change will be used.\nE.g. use combatant status or variable conditions on the user or target.", "", initialState = false)]
		//***EditorHelpVideo: Status Change#Check_Conditions_On
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		//---------------------------------------------------------------------------------------------------------------
		//animation constructor
		public AnimationStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//to string
		public override string ToString()
		{
			// Appends the animation type selection, so the label shows which animation will be
			// played.
			return "Animation " + this.animationType;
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
			// The asset is checked before the conditions, so conditions are not evaluated when no
			// animation type is selected.
			if(this.animationType.StoredAsset != null
			&& this.CheckConditions(
				user,
				target,
				localVariables,
				selectedData))
			{
				//play animation
				target.Animations.Play(this.animationType.StoredAsset);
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
			// None skips the conditions, so the animation always plays when an animation type is
			// set.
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
				// For 'Target' the target is checked as 'User' and the user is passed as 'Target'.
				return this.conditions.Check(
					new DataCall(target, user, localVariables, selectedData));
			}
			// Unknown check modes pass, the same as None.
			return true;
		}
	}
	//InternalDoc: Base Type (see BaseStatusChangeType for further information) ##########################
}
