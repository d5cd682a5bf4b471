using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The timebar cost of an action in active time battles: either ends the turn (uses the
	/// action border) or uses a part of the timebar.
	/// </summary>
	public class TimebarCost : BaseData
	{
		[EditorHelp("End Turn", "The action uses the whole action border, i.e. it ends the combatant's turn.", "")]
		public bool endTurn = true;

		[EditorHelp("Cost", "The timebar used by the action (e.g. using a formula).", "")]
		[EditorCondition("endTurn", false)]
		public FloatValue<GameObjectSelection> cost = new FloatValue<GameObjectSelection>();

		[EditorHelp("Percent of Action Border", "The cost is a percent of the action border, so it scales with the border.", "")]
		[EditorEndCondition]
		public bool percentOfBorder = false;

		/// <summary>
		/// Creates a new timebar cost.
		/// </summary>
		public TimebarCost()
		{
		}

		/// <summary>
		/// Gets the cost.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="actionBorder">The action border of the battle system.</param>
		/// <returns>The timebar cost.</returns>
		public float GetCost(Combatant user, float actionBorder)
		{
			if (this.endTurn)
			{
				return actionBorder;
			}
			return this.ToBorder(this.cost.GetValue(user.Call), actionBorder);
		}

		/// <summary>
		/// Gets the cost, with the local variables and selected data of the origin.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="actionBorder">The action border of the battle system.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The timebar cost.</returns>
		public float GetCost(Combatant user, float actionBorder, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (this.endTurn)
			{
				return actionBorder;
			}
			return this.ToBorder(this.cost.GetValue(this.cost.NeedsCall ?
				new DataCall(user, localVariables, selectedData) : null), actionBorder);
		}

		/// <summary>
		/// Converts a cost given in percent of the action border.
		/// </summary>
		/// <param name="value">The cost.</param>
		/// <param name="actionBorder">The action border.</param>
		/// <returns>The timebar cost.</returns>
		protected float ToBorder(float value, float actionBorder)
		{
			return this.percentOfBorder ? actionBorder * value / 100.0f : value;
		}
	}
}
