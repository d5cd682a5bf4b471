/*
 * Works out how many actions per turn a battle action uses. Both GetCost overloads evaluate the
 * cost value and, when useRemaining is set, raise it to whatever is left of the combatant's action
 * bar. The overloads differ only in the context they give the value.
 */
using System;

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle action cost.
	/// </summary>
	public class ActionCost : BaseData
	{
		[EditorHelp("End Turn", "The combatant's turn will end after using the action.\n" +
			"Please note that the 'None' action always ends the turn.")]
		public bool endTurn = false;

		/// <summary>
		/// When true, the cost grows to cover the whole remaining action bar.
		/// </summary>
		[EditorHelp("Use Remaining", "Uses the remaining actions per turn (APT) - " +
			"the defined value will be the minimum required APT a combatant must have.\n" +
			"E.g.: A combatant has 1.5 APT left and 1 is the minimum requirement, " +
			"the action can be performed and costs 1.5 APT.\n" +
			"A combatant has 0.5 APT left and 1 is the minimum requirement, " +
			"the action can't be performed.", "")]
		public bool useRemaining = false;

		[EditorHelp("Action Cost", "The actions per turn that will be used.\n\n" +
			"Formulas:\n" +
			"The user is available as user and target.\n" +
			"An ability/item will be available as selected data via the " +
			"selected key 'action'.")]
		public FloatValue<GameObjectSelection> cost = new FloatValue<GameObjectSelection>(1);

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionCost"/> class.
		/// </summary>
		public ActionCost() : base()
		{

		}

		/// <summary>
		/// Gets the cost.
		/// </summary>
		/// <returns>The cost.</returns>
		/// <param name="user">User.</param>
		public float GetCost(Combatant user)
		{
			// Evaluates the cost in the user's own call context.
			var cost = this.cost.GetValue(user.Call);

			if (this.useRemaining)
			{
				// What is left of the action bar this turn.
				float remaining = user.Battle.ActionBar - user.Battle.UsedActionBar;

				// Only raises the cost and never lowers it: with a cost of 1, ActionBar 3 and
				// UsedActionBar 1.5, remaining is 1.5, so the result is 1.5. With 0.5 remaining,
				// the cost stays 1.
				if (cost < remaining)
				{
					cost = remaining;
				}
			}

			return cost;
		}

		/// <summary>
		/// Gets the cost.
		/// </summary>
		/// <returns>The cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public float GetCost(Combatant user, VariableHandler localVariables, 
			SelectedDataHandler selectedData)
		{
			// Builds a DataCall from the user, local variables and selected data only when the
			// value needs one, and passes null otherwise.
			var cost = this.cost.GetValue(this.cost.NeedsCall
				? new DataCall(user, localVariables, selectedData) : null);

			if (this.useRemaining)
			{
				float remaining = user.Battle.ActionBar - user.Battle.UsedActionBar;

				if (cost < remaining)
				{
					cost = remaining;
				}
			}

			return cost;
		}
	}
}
