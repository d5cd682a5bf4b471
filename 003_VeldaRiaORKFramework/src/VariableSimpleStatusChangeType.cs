using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// -HTML- <summary>
	/// <para>Changes variables.</para>
	/// </summary>
	[EditorSettingInfo("Variable", "Changes variables.")]
	public class VariableSimpleStatusChangeType : BaseSimpleStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//variables/constructor


		//Inspector Variables
		//---------------------------Change Status------------------
		//***EditorHelpVideo: Status Change#Variables
		/// -HTML- <summary>
		/// <para>Use 'Object' origin for object variables on the combatant.</para>
		/// <para>The 'User' game object is the combatant.</para>
		/// </summary>
		[EditorLabel("Use 'Object' origin for object variables on the combatant.\nThe 'User' game object is the combatant.")]
		public VariableSetter<GameObjectSelection> variables = new VariableSetter<GameObjectSelection>();


		//--------------------------------Conditions----------------
		//***EditorHelpVideo: Status Change-Simple#Conditions
		/// -HTML- <summary>
		/// <para>Define the conditions that must be valid to use this status change on the battle menu's user.</para>
		/// <para>The user of the battle menu will be checked.</para>
		/// </summary>
		[EditorFoldout("Conditions", "Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		//---------------------------------------------------------------------------------------------------------------
		//variable constructor
		public VariableSimpleStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public override void Use(Combatant combatant)
		{
			// Only runs when the variable setter holds at least one change, so an empty setter
			// skips the condition check entirely.
			if(this.variables.HasChanges  &&  this.conditions.Check(combatant))
			{
				// The combatant's call is the context for the variable changes, so 'Object'
				// origins refer to the combatant's game object.
				this.variables.SetVariables(
					combatant.Call);
			}
		}
	}
	//InternalDoc: Base type (see BaseSimpleStatusChangeType for further information) ############################
}
