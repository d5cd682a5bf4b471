using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid cell occupation.
	/// </summary>
	public class GridCellOccupation : BaseData
	{
        #region Properties

        /// <summary>
        /// The single occupant.
        /// </summary>
        [EditorHelp("Single Occupant", "Only a single combatant can occupy a cell.\nIf disabled, a defined number of player/ally and enemy combatants can share the same cell.")]
		public bool singleOccupant = true;

		/// <summary>
		/// The ally limit.
		/// </summary>
		[EditorHelp ("Player/Ally Limit", "Define the maximum number of player and player ally combatants that can occupy a cell.")]
		[EditorLimit(0)]
		[EditorCondition ("singleOccupant", false)]
		public int allyLimit = 1;

        /// <summary>
        /// The enemy limit.
        /// </summary>
        [EditorHelp ("Enemy Limit", "Define the maximum number of enemy combatants that can occupy a cell.")]
		[EditorLimit(0)]
		[EditorEndCondition]
		public int enemyLimit = 1;
        #endregion
	}
}
