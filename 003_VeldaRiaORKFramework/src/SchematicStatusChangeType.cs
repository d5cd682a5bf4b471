/// <summary>
/// Used by status change values.
/// </summary>
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Schematic status change.
	/// </summary>
	[EditorSettingInfo("Schematic", "Uses a schematic.")]
	public class SchematicStatusChangeType : BaseStatusChangeType
	{
		/// <summary>
		/// Conditions are only shown and used when Check On is not None.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\nThe user and target are available as 'User' and 'Target' origins.")]
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used." +
			"\nThe user will be used as 'Machine Object', the target will be used as 'Starting Object'," +
			" the action is available as (local) selected data via the key 'action'." +
			"\nThe schematic will perform per target, with and without using an actual action (i.e. battle animations)" +
			" and shares local variables and selected data with schematics animating the action.", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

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
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.SchematicStatusChangeType"/>
		/// class.
		/// </summary>
		public SchematicStatusChangeType()
		{

		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "Schematic";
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
			// Nothing plays when no schematic asset is stored, and the conditions are not checked
			// in that case.
			if (this.schematicAsset.StoredAsset != null &&
				this.CheckConditions(user, target, localVariables, selectedData) == true)
			{
				// The user is passed as machine object and the target as starting object, and the
				// action's local variables and selected data are shared with the schematic.
				VeldaRia.Makinom.Schematics.Schematic.Play(this.schematicAsset.StoredAsset, this,
					null, user, target, true, localVariables, selectedData);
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
