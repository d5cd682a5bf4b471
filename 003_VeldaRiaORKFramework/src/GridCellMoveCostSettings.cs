/*
 * Works out what moving onto or over a grid cell costs a combatant: move points, actions per turn
 * and a consumable status value. Each cost is a FloatValue that is evaluated either with a
 * DataCall built from the cell's object variables or with the user's own call. GetMoveCost and
 * GetActionCost each return one cost, or 0 when that cost is switched off. GetCosts fills all
 * three through ref parameters, builds the call at most once and reuses it for every cost.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid cell move cost settings.
	/// </summary>
	public class GridCellMoveCostSettings : BaseData
	{
		#region Properties

		/// <summary>
		/// Use move cost.
		/// </summary>
		[EditorHelp ("Use Move Cost", "Reduce the combatant's move points when moving on/over this cell.")]
		public bool useMoveCost = true;

		/// <summary>
		/// The move cost.
		/// </summary>
		[EditorHelp ("Move Cost", "Defines how much moving on/over this cell will reduce a combatant's move points.\n" +
			"When calculating the cost for a specific cell, the cell will be available in the formula as (local) selected data via key 'action'.")]
		[EditorCondition ("useMoveCost", true)]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> moveCost = new FloatValue<GameObjectSelection>(1);

		/// <summary>
		/// Use action cost.
		/// </summary>
		[EditorHelp ("Use Action Cost", "Reduce the combatant's actions per turn when moving on/over this cell.\n" +
			"Actions per turn are only used in 'Turn Based' and 'Phase' battle systems.")]
		[EditorSeparator]
		public bool useActionCost = false;

		/// <summary>
		/// The action cost.
		/// </summary>
		[EditorHelp ("Action Cost", "Defines how much moving on/over this cell will reduce a combatant's actions per turn.\n" +
			"Actions per turn are only used in 'Turn Based' and 'Phase' battle systems.\n" +
			"When calculating the cost for a specific cell, the cell will be available in the formula as (local) selected data via key 'action'.")]
		[EditorCondition ("useActionCost", true)]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> actionCost = new FloatValue<GameObjectSelection>(1);
		
		/// <summary>
		/// Use status value cost.
		/// </summary>
		[EditorHelp ("Use Status Value Cost", "Reduce the defined 'Consumable' type status value of the combatant when moving on/over this cell.\n" +
		             "The used status value is defined in 'Battles > Battle Grid Settings' in the 'Move Command' settings.")]
		[EditorSeparator]
		public bool useStatusValueCost = false;
		
		/// <summary>
		/// The status value cost.
		/// </summary>
		[EditorHelp ("Status Value Cost", "Defines how much moving on/over this cell will reduce the combatant's status value (whole numbers only).\n" +
		             "The used status value is defined in 'Battles > Battle Grid Settings' in the 'Move Command' settings.\n" +
		             "When calculating the cost for a specific cell, the cell will be available in the formula as (local) selected data via key 'action'.")]
		[EditorCondition ("useStatusValueCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> statusValueCost;
		#endregion

		#region Functions

		/// <summary>
		/// Gets the move cost.
		/// </summary>
		/// <returns>The move cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="cell">Cell.</param>
		public virtual float GetMoveCost(Combatant user, BattleGridCellComponent cell)
		{
			// When move cost is disabled, nothing is evaluated and the cell costs 0 move points.
			if (this.useMoveCost)
			{
				// The cell's variables and selected data are used only when the value needs a call
				// and the cell has object variables; otherwise, such as with a null cell, the
				// user's call is passed.
				return this.moveCost.GetValue((this.moveCost.NeedsCall && cell != null && cell.ObjectVariables != null) ? 
													new DataCall(user, cell.ObjectVariables.Handler, cell.ObjectVariables.SelectedData) : user.Call);
			}
			// A disabled cost still reports 0, so callers can add it without checking the flag.
			return 0;
		}
		
		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="cell">Cell.</param>
		public virtual float GetActionCost(Combatant user, BattleGridCellComponent cell)
		{
			if (this.useActionCost)
			{
				// This uses the same choice of call as the move cost, with the action cost's own
				// NeedsCall check.
				return this.actionCost.GetValue((this.actionCost.NeedsCall && cell != null && cell.ObjectVariables != null) ? 
													new DataCall(user, cell.ObjectVariables.Handler, cell.ObjectVariables.SelectedData) : user.Call);
			}
			return 0;
		}

		/// <summary>
		/// Gets the move and action cost.
		/// </summary>
		/// <returns>The move and action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="move">Move.</param>
		/// <param name="useActionCost">If set to <c>true</c> use action cost.</param>
		/// <param name="action">Action.</param>
		public virtual void GetCosts(Combatant user, BattleGridCellComponent cell, 
		                             ref float move, bool useActionCost, ref float action,
		                             bool useStatusValueCost, ref int statusValue)
		{
			// The call starts as null and is only built when an enabled cost needs one. If no
			// enabled cost needs a call, GetValue receives null.
			DataCall call = null;
            if (this.useMoveCost)
            {
                // Example: the move cost is a constant 1 that needs no call, and the action cost
                // is a formula. The move cost is then evaluated with null, and the call is first
                // built at the action step.
                if (call == null && this.moveCost.NeedsCall)
                {
					call = (cell != null && cell.ObjectVariables != null) ? 
						new DataCall(user, cell.ObjectVariables.Handler, cell.ObjectVariables.SelectedData) : user.Call;
				}
				// The move value is only written here, so when move cost is disabled the caller's
				// value is kept as passed in.
				move = this.moveCost.GetValue(call);
            }
			// Both the caller's flag and this setting's flag must be true. If the caller passes
			// false, action keeps its incoming value even when this cell defines an action cost.
			if (useActionCost && this.useActionCost)
			{
				// A call already built for the move cost is reused here instead of being created
				// again.
				if (call == null && this.actionCost.NeedsCall)
				{
					call = (cell != null && cell.ObjectVariables != null) ? 
						new DataCall(user, cell.ObjectVariables.Handler, cell.ObjectVariables.SelectedData) : user.Call;
				}
				action = this.actionCost.GetValue(call);
			}
			// This follows the same rule: the caller's flag and this setting's flag must both be
			// set.
			if (useStatusValueCost && this.useStatusValueCost)
			{
				if (call == null && this.statusValueCost.NeedsCall)
				{
					call = (cell != null && cell.ObjectVariables != null) ? 
						new DataCall(user, cell.ObjectVariables.Handler, cell.ObjectVariables.SelectedData) : user.Call;
				}
				// The cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
				statusValue = (int)this.statusValueCost.GetValue(call);
			}
		}
        #endregion
	}
}
