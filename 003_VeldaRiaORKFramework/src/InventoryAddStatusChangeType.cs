/// <summary>
/// Used by status change values.
/// </summary>
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory add status change.
	/// </summary>
	[EditorSettingInfo("Inventory Add", "Adds an item to the combatant's inventory.")]
	public class InventoryAddStatusChangeType : BaseStatusChangeType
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

		[EditorHelp("Show Notification", "Adding the item to the inventory will display a notification.", "")]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Adding the item to the inventory will be displayed in the console.", "")]
		public bool showConsole = true;

		[EditorSeparator]
		public ItemGain<GameObjectSelection> item = new ItemGain<GameObjectSelection>();

		/// <summary>
		/// Declared last but opens the Conditions foldout that the conditions field closes.
		/// </summary>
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
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.InventoryAddStatusChangeType"/>
		/// class.
		/// </summary>
		public InventoryAddStatusChangeType()
		{

		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Used as foldout text in the editor, e.g. "Add " followed by the item's own
			// description.
			return "Add " + this.item;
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
			// The item is added only when the configured conditions pass; with Check On set to
			// None it is always added.
			if (this.CheckConditions(user, target, localVariables, selectedData) == true)
			{
				// The item always goes into the target's inventory; the user only supplies the
				// data context, so a self-targeted change fills the user's own inventory.
				this.item.AddToInventory(new DataCall(user, target, localVariables, selectedData),
					target.Inventory, true, this.showNotification, this.showConsole);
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
				// Target check swaps the roles, so conditions written against 'User' are evaluated
				// on the target.
				return this.conditions.Check(new DataCall(target, user, localVariables, selectedData));
			}
			// Any other value of Check On behaves like None and lets the change through.
			return true;
		}
	}
}
