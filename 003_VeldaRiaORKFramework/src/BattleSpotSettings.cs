using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle spot settings.
	/// Contains a <see cref="BattleSpotPosition"/> for different advantage types.
	/// </summary>
	public class BattleSpotSettings : BaseData
	{
		/// <summary>
		/// Use player advantage spot.
		/// </summary>
		[EditorHelp("Use Player Adv. Spot", "Use a different battle spot in a battle with player advantage.")]
		[EditorSeparator]
		public bool usePlayerAdvantageSpot = false;
		/// <summary>
		/// Battle Spot position in battles with player advantage.
		/// </summary>
		[EditorFoldout("Player Advantage Spot", "Define the battle spot used in player advantage battles.")]
		[EditorEndFoldout]
		[EditorCondition("usePlayerAdvantageSpot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public BattleSpotPosition playerAdvantageSpot;

		/// <summary>
		/// Use the enemy spot.
		/// </summary>
		[EditorHelp("Use Enemy Adv. Spot", "Use a different battle spot in a battle with enemy advantage.")]
		[EditorSeparator]
		public bool useEnemyAdvantageSpot = false;
		/// <summary>
		/// Battle Spot position in battles with enemy advantage.
		/// </summary>
		[EditorFoldout("Enemy Advantage Spot", "Define the battle spot used in enemy advantage battles.")]
		[EditorEndFoldout]
		[EditorCondition("useEnemyAdvantageSpot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public BattleSpotPosition enemyAdvantageSpot;

		/// <summary>
		/// Battle Spot position in standard battles.
		/// </summary>
		[EditorTitleLabel("Standard Battle Spot")]
		public BattleSpotPosition spot = new BattleSpotPosition();

		/// <summary>
		/// Initializes an instance of <see cref="BattleSpotSettings"/>.
		/// </summary>
		public BattleSpotSettings()
		{
		}

		/// <summary>
		/// Initializes an instance of <see cref="BattleSpotSettings"/> with the given spot position.
		/// </summary>
		/// <param name="position">Position.</param>
		public BattleSpotSettings(Vector3 position)
		{
			// Only the standard spot receives the position. The advantage spots are not touched
			// here.
			this.spot.spot = position;
		}

		/// <summary>
		/// Sets the spot to the given local position and rotation in the given parent based on the group advantage.
		/// </summary>
		public void SetSpot(GroupAdvantageType advantage, Transform arenaTransform, Transform spotTransform)
		{
			// The player check runs first. An advantage spot is used only when its flag is on and
			// the advantage matches.
			if (this.usePlayerAdvantageSpot && GroupAdvantageType.Player == advantage)
			{
				this.playerAdvantageSpot.SetSpot(arenaTransform, spotTransform);
			}
			else if (this.useEnemyAdvantageSpot && GroupAdvantageType.Enemy == advantage)
			{
				this.enemyAdvantageSpot.SetSpot(arenaTransform, spotTransform);
			}
			else
			{
				// Every other case falls back to the standard spot, including a disabled flag or
				// any other advantage value.
				this.spot.SetSpot(arenaTransform, spotTransform);
			}
		}
	}
}
