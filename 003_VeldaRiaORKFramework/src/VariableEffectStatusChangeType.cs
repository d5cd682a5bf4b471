using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <edit-settinginfo>
	/// <title>Variable</title>
	/// <description>Changes variables.</description>
	/// </edit-settinginfo>
	[EditorSettingInfo("Variable", "Changes variables.")]
	public class VariableEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region --- SUB ---

		/// <summary>
		/// Instance.
		/// </summary>
		public class VariableInstance : Instance<VariableEffectStatusChangeType>
		{
			/// <summary>
			/// Create.
			/// </summary>
			public VariableInstance(
				StatusEffect effect, EffectStatusChange settings,
				VariableEffectStatusChangeType typeSettings) : 
				base(effect, settings, typeSettings)
			{
				
			}
			
			/// <summary>
			/// Use change.
			/// </summary>
			public override void UseChange()
			{
				// The switched call swaps which combatants 'User' and 'Target' object variables
				// resolve to.
				if (this.settings.switchUserTarget)
				{
					this.typeSettings.variables.SetVariables(this.effect.CallSwitched);
				}
				else
				{
					this.typeSettings.variables.SetVariables(this.effect.Call);
				}
			}
		}

		#endregion --- SUB ---

		/// <edit-help>
		/// <title>Use</title>
		/// <description>Use 'Object' origin for object variables on the user or target.
		/// The 'User' game object is the user of the change,
		/// the 'Target' game object the target of the change.
		/// When using 'Switch User/Target', the 'User' is the target
		/// and the 'Target' is the user.</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Variables</foldout>
		/// <description>Define the variables that will be changed.</description>
		/// </edit-foldout>
		/// <edit-endfoldout />
		[EditorFoldout("Variables", "Define the variables that will be changed.")]
		[EditorEndFoldout]
		[EditorLabel("Use 'Object' origin for object variables on the user or target.\nThe 'User' game object is the user of the change, the 'Target' game object the target of the change.\nWhen using 'Switch User/Target', the 'User' is the target and the 'Target' is the user.")]
		public VariableSetter<GameObjectSelection> variables = new VariableSetter<GameObjectSelection>();

		#region [Creation]

		/// <summary>
		/// Create.
		/// </summary>
		public VariableEffectStatusChangeType()
		{
		}

		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return "Variable";
		}

		/// <summary>
		/// Create instance.
		/// </summary>
		public override BaseEffectStatusChangeType.Instance CreateInstance(
			StatusEffect effect, EffectStatusChange settings)
		{
			return new VariableInstance(effect, settings, this);
		}
		
		#endregion [Creation]
	}
}
