using UnityEngine;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// The positions of the combatants standing on a grid cell, placed on the cell's prefab:
	/// the first combatant on the cell uses the first position, the second the second, etc.
	/// </summary>
	public class BattleGridCellPositionsComponent : MonoBehaviour
	{
		/// <summary>
		/// The cell positions.
		/// </summary>
		public BattleGridCellPosition[] position = new BattleGridCellPosition[0];

		/// <summary>
		/// Gets the cell position at an index.
		/// </summary>
		/// <param name="index">The index of the combatant on the cell.</param>
		/// <returns>The cell position, or null if the index exceeds the positions.</returns>
		public virtual BattleGridCellPosition GetPosition(int index)
		{
			if (index >= 0 && index < this.position.Length)
			{
				return this.position[index];
			}
			return null;
		}
	}

	/// <summary>
	/// A position of a combatant on a grid cell.
	/// </summary>
	[System.Serializable]
	public class BattleGridCellPosition
	{
		/// <summary>
		/// The game object marking the position.
		/// </summary>
		public GameObject positionObject;

		/// <summary>
		/// Creates a new cell position.
		/// </summary>
		public BattleGridCellPosition()
		{
		}
	}
}
