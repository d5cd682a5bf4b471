using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Learn cost type.
	/// </summary>
	public enum LearnCostType
	{
		/// <summary>
		/// Status value type.
		/// </summary>
		StatusValue,

		/// <summary>
		/// Item type.
		/// </summary>
		Item
	}

	/// <summary>
	/// Move condition type.
	/// </summary>
	public enum MoveConditionType
	{
		/// <summary>
		/// Level type.
		/// </summary>
		Level,

		/// <summary>
		/// Class level type.
		/// </summary>
		ClassLevel,

		/// <summary>
		/// Group size type.
		/// </summary>
		GroupSize,

		/// <summary>
		/// Status type.
		/// </summary>
		Status
	}
}
