using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Turn based order changes.
	/// </summary>
	public class TurnBasedOrderChanges : BaseData
	{
		/// <summary>
		/// The change value.
		/// </summary>
		[EditorHelp("Change Value", "The value used to change the turn order.")]
		[EditorCondition("changeOrder", true)]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> changeValue;

		/// <summary>
		/// Removes the combatant from the turn order.
		/// </summary>
		[EditorHelp("Remove Turn", "Removes the target from the turn order, resulting in the target skipping a turn.\nIf the target already performed his turn, nothing happens.\nWhen using 'Multi Turns', the target's turn value will be reset to 0.", "")]
		public bool removeTurnOrder = false;

		/// <summary>
		/// Changes the turn order.
		/// </summary>
		[EditorHelp("Change Turn Order", "The target's turn order will be changed by a defined value.", "")]
		[EditorCondition("removeTurnOrder", false)]
		public bool changeOrder = false;

		/// <summary>
		/// Change this to round the result.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the turn order change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorEndCondition(2)]
		public Rounding changeRounding = Rounding.Default;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.TurnBasedOrderChanges"/> class.
		/// </summary>
		public TurnBasedOrderChanges()
		{
		}

		/// <summary>
		/// Uses the data for the specified combatants, and local variables.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public void Use(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Only turn-based battles have an order to change; in any other battle system this
			// does nothing.
			if (ORK.Battle.IsTurnBased() == true)
			{
				// Removal wins over a change; a stored changeOrder is ignored while
				// removeTurnOrder is set.
				if (this.removeTurnOrder == true)
				{
					ORK.Battle.System.settings.RemoveFromOrder(target);
				}
				else if (this.changeOrder == true)
				{
					// A DataCall is only built when the value needs one. The value is rounded
					// before use, e.g. 2.8 becomes 2 with Floor and 3 with Ceil or Round.
					ORK.Battle.System.settings.OrderChange(target, ValueHelper.GetRounded(this.changeValue.GetValue(this.changeValue.NeedsCall ? new DataCall(user, target, localVariables, selectedData) : null), this.changeRounding));
				}
			}
		}

		/// <summary>
		/// Previews the data for the specified combatants, and local variables.
		/// </summary>
		/// <param name="preview">Preview.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public void Preview(StatusPreview preview, Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// No turn-based check here, so the preview shows turn changes in any battle system,
			// even where Use does nothing.
			if (this.removeTurnOrder == true)
			{
				preview.removeTurn = true;
			}
			else if (this.changeOrder == true)
			{
				// Same rounding as Use, so the previewed value matches the applied one.
				preview.turnValueChange = ValueHelper.GetRounded(this.changeValue.GetValue(this.changeValue.NeedsCall ? new DataCall(user, target, localVariables, selectedData) : null), this.changeRounding);
			}
		}
	}
}
