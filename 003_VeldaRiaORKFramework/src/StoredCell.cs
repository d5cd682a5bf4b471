using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Resets combatants on their stored cell if the cell is empty and not blocked for given combatant.
	/// </summary>
	public class StoredCell : ISaveData
	{
		/// <summary>
		/// Stays set after Restore, so a failed restore can be tried again until Clear is called.
		/// </summary>
		private bool isStored = false;
		private Vector3 coord = Vector3.zero;
		private int direction = 0;

		public StoredCell ()
		{
		}

		public bool IsStored
		{
			get {
				return this.isStored;
			}
		}

		/// <summary>
		/// Stores the cell and combatant's direction for restoring.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Store (Combatant combatant)
		{
			this.isStored = true;
			// Kept as a Vector3 so it can be saved as a float array; Restore turns it back with
			// CubeCoord.FromVector3.
			this.coord = combatant.Grid.Cell.CubeCoord.ToVector3 ();
			this.direction = BattleGridHelper.GetCombatantDirection (combatant, true);
		}

		/// <summary>
		/// Restores the cell with the given combatant on it, only if the cell is stored and the cell is empty and not blocked for combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Restore (
			Combatant combatant
		)
		{
			if (this.isStored && ORK.Battle.Grid != null)
			{
				var cell = ORK.Battle.Grid.GetCell (CubeCoord.FromVector3 (this.coord));
				// Nothing happens if the cell no longer exists, is occupied or is blocked.
				if (cell != null && cell.IsEmpty && !cell.IsBlocked)
				{
					cell.SetCombatant (combatant, false);
					cell.Place (combatant,
						new Vector3 (0, BattleGridHelper.DirectionToAngle (this.direction, true), 0),
						true
						);
				}
			}
		}

		/// <summary>
		/// Clears the stored cell data.
		/// </summary>
		public void Clear ()
		{
			this.isStored = false;
			this.coord = Vector3.zero;
			this.direction = 0;
		}

		public DataObject SaveGame ()
		{
			var data = new DataObject ();
			data.Set ("isStored", this.isStored);
			data.Set ("coord", ArrayHelper.ToArray (this.coord));
			data.Set ("direction", this.direction);
			return data;
		}

		public void LoadGame (DataObject data)
		{
			if (data != null)
			{
				// Missing keys leave the current values, and coord is only replaced when a saved
				// array exists.
				data.Get ("isStored", ref this.isStored);
				data.Get ("direction", ref this.direction);

				float[] coordArray = null;
				data.Get ("coord", out coordArray);
				if (coordArray != null)
				{
					this.coord = ArrayHelper.GetVector3 (coordArray);
				}
			}
		}
	}
}
