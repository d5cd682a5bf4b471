using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A battle range: an optional maximum range in world units and a range on the battle grid.
	/// </summary>
	public class BattleRangeSetting : BaseData
	{
		[EditorHelp("Use Maximum Range", "The range is limited by a maximum distance.", "")]
		public bool useMax = false;

		[EditorHelp("Maximum Range", "The maximum distance.", "")]
		[EditorCondition("useMax", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public RangeValue maxRange;

		/// <summary>
		/// The range on the battle grid.
		/// </summary>
		public GridRangeSetting gridSettings = new GridRangeSetting();

		/// <summary>
		/// Creates a new battle range.
		/// </summary>
		public BattleRangeSetting()
		{
		}

		/// <summary>
		/// Checks if a target is in range of the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, Combatant target)
		{
			if (user.Grid.Cell != null && target.Grid.Cell != null)
			{
				return this.gridSettings.InRange(user.Grid.Cell, target.Grid.Cell);
			}
			return !this.useMax || this.maxRange == null ||
				user.GameObject == null || target.GameObject == null ||
				this.maxRange.InRange(user.GameObject, target.GameObject);
		}

		/// <summary>
		/// Checks if a cell is in range of the user's cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The cell.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, BattleGridCellComponent target)
		{
			return this.InRange(user, user.Grid.Cell, target);
		}

		/// <summary>
		/// Checks if a cell is in range of an origin cell (e.g. a cell the user can move to).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="target">The cell.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, BattleGridCellComponent origin, BattleGridCellComponent target)
		{
			if (origin == null || target == null)
			{
				return false;
			}
			return this.gridSettings.InRange(origin, target) &&
				(!this.useMax || this.maxRange == null ||
					this.maxRange.InRange(target.transform.position, origin.gameObject));
		}

		/// <summary>
		/// Checks if a target is in range of an origin cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, BattleGridCellComponent origin, Combatant target)
		{
			return target != null && this.InRange(user, origin, target.Grid.Cell);
		}
	}
}
