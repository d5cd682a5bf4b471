/// <summary>
/// Used by status change values.
/// </summary>
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory remove status change.
	/// </summary>
	[EditorSettingInfo("Inventory Remove", "Removes an item from the combatant's inventory.")]
	public class InventoryRemoveStatusChangeType : BaseStatusChangeType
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

		[EditorHelp("Show Notification", "Removing the item from the inventory will display a notification.", "")]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Removing the item from the inventory will be displayed in the console.", "")]
		public bool showConsole = true;
		/// <summary>
		/// Only read by CanUse; Use removes the item regardless of this setting.
		/// </summary>
		[EditorHelp("Exceed Use Cost", "Use costs can exceed the item's available quantity in the inventory.\nThe combatant can use the action even if not enough of the item is in the user's inventory.\nThis is only used by use cost checks.", "")]
		public bool exceedUseCost = false;

		[EditorSeparator]
		public ItemGain<GameObjectSelection> item = new ItemGain<GameObjectSelection>();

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
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.InventoryRemoveStatusChangeType"/>
		/// class.
		/// </summary>
		public InventoryRemoveStatusChangeType()
		{

		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "Remove " + this.item;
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
			// The item is removed only when the configured conditions pass.
			if (this.CheckConditions(user, target, localVariables, selectedData) == true)
			{
				// Removal always affects the target's inventory, even though the user provides the
				// data context.
				this.item.RemoveFromInventory(new DataCall(user, target, localVariables, selectedData),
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
			// Any other value of Check On behaves like None.
			return true;
		}

		/// <summary>
		/// Determines whether this instance can use the specified user.
		/// </summary>
		/// <returns><c>true</c> if this instance can use the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public override bool CanUse(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Cost checks pass the user as both user and target, since no target exists before the
			// action is chosen.
			if (this.exceedUseCost == false && this.CheckConditions(user, user, localVariables, selectedData) == true)
			{
				// With exceedUseCost off and conditions valid, the action is only usable when the
				// user holds enough of the item.
				return this.item.HasInInventory(new DataCall(user, localVariables, selectedData), user.Inventory);
			}
			// Reached when exceeding is allowed or conditions fail; in both cases this change
			// never blocks the action.
			return true;
		}

		/// <summary>
		/// Gets the cost text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="actionCost">Action cost.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		/// <param name="builder">Builder.</param>
		public override void GetCostText(Combatant user, float actionCost,
			VariableHandler localVariables, SelectedDataHandler selectedData, ref StringBuilder builder)
		{
			// Cost text is only added when the conditions pass, so a conditional cost stays hidden
			// when it would not apply.
			if (this.CheckConditions(user, user, localVariables, selectedData) == true)
			{
				this.item.GetCostString(ref builder, user);
			}
		}

		/// <summary>
		/// Adds the item to the list of hub ui cost items.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="list">List of cost items.</param>
		/// <param name="localVariables">The local variables handler of the schematic animating the action.</param>
		/// <param name="selectedData">The local selected data handler of the schematic animating the action.</param>
		public override void GetHUDCost(Combatant user, List<HUDBaseCostWrapper> list,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Same condition gate as the cost text, keeping HUD cost and displayed cost in step.
			if (this.CheckConditions(user, user, localVariables, selectedData) == true)
			{
				this.item.GetHUDCost(user, list);
			}
		}
	}
}
