using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The statistics of the game statistic, as the statistic text codes name them.
	/// </summary>
	public enum GameStatisticType
	{
		KilledTotal,
		KilledEnemy,
		UsedTotal,
		UsedItem,
		CreatedTotal,
		CreatedItem,
		CreatedEquipment,
		CreatedAIBehaviour,
		CreatedAIRuleset,
		CreatedCraftingRecipe,
		GainedTotal,
		GainedItem,
		GainedEquipment,
		GainedAIBehaviour,
		GainedAIRuleset,
		GainedCraftingRecipe,
		BattlesTotal,
		BattlesWon,
		BattlesLost,
		BattlesEscaped,
		Custom
	}

	/// <summary>
	/// Selects a statistic of the game statistic (e.g. how often an item was used) to read or clear it.
	/// </summary>
	public class StatisticSelection<T> : BaseData
	{
		/// <summary>
		/// The selected statistic.
		/// </summary>
		[EditorHelp("Statistic", "Select the statistic, e.g. 'Used Item' counts how often an item was used.\n" +
			"Totals and battle statistics don't use the ID.", "")]
		public GameStatisticType type = GameStatisticType.KilledTotal;

		/// <summary>
		/// The ID of the content (e.g. the item's ID) or the index of a custom statistic.
		/// </summary>
		[EditorHelp("ID/Index", "The ID of the content (e.g. of the used item or killed enemy) " +
			"or the index of the custom statistic.\n" +
			"Not used by totals and battle statistics.", "")]
		public FloatValue<T> id = new FloatValue<T>();

		/// <summary>
		/// Creates a new statistic selection.
		/// </summary>
		public StatisticSelection()
		{
		}

		/// <summary>
		/// Gets the value of the selected statistic.
		/// </summary>
		/// <param name="call">The call (e.g. the schematic) the ID is taken for.</param>
		/// <returns>The statistic's value.</returns>
		public virtual int Get(IDataCall call)
		{
			return ORK.Statistic.Get(this.type, (int)this.id.GetValue(call));
		}

		/// <summary>
		/// Sets the selected statistic to 0.
		/// </summary>
		/// <param name="call">The call (e.g. the schematic) the ID is taken for.</param>
		public virtual void Clear(IDataCall call)
		{
			ORK.Statistic.Clear(this.type, (int)this.id.GetValue(call));
		}

		/// <summary>
		/// The statistic, with its ID for statistics of a content.
		/// </summary>
		/// <returns>The statistic's name.</returns>
		public override string ToString()
		{
			return GameStatistic.IsTotal(this.type) ?
				this.type.ToString() :
				this.type.ToString() + " " + this.id.ToString();
		}
	}
}
