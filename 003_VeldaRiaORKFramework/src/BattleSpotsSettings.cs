using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle spot settings: where the player's group, its allies and enemies are placed in battle.
	/// Conditional battle spots are checked first, the first whose conditions a combatant meets is
	/// used; otherwise the default spots are used.
	/// </summary>
	public class BattleSpotsSettings : BaseData
	{
		[EditorHelp("Use Rotation", "Combatants spawned at their battle spots use the spots' rotation.", "")]
		public bool useRotation = true;

		[EditorHelp("Use Scale", "Combatants spawned at their battle spots use the spots' scale.", "")]
		public bool useScale = false;

		[EditorFoldout("Player Spots", "The battle spots of the player group.", "")]
		[EditorEndFoldout]
		public ConditionalBattleSpots playerSpots = new ConditionalBattleSpots();

		[EditorArray("Add Conditional Spots", "Adds conditional battle spots.", "", "Remove", "Removes these battle spots.", "")]
		public ConditionalBattleSpots[] playerConditionalSpots = new ConditionalBattleSpots[0];

		[EditorFoldout("Ally Spots", "The battle spots of allies of the player group.", "")]
		[EditorEndFoldout]
		public ConditionalBattleSpots allySpots = new ConditionalBattleSpots();

		[EditorArray("Add Conditional Spots", "Adds conditional battle spots.", "", "Remove", "Removes these battle spots.", "")]
		public ConditionalBattleSpots[] allyConditionalSpots = new ConditionalBattleSpots[0];

		[EditorFoldout("Enemy Spots", "The battle spots of enemies of the player group.", "")]
		[EditorEndFoldout]
		public ConditionalBattleSpots enemySpots = new ConditionalBattleSpots();

		[EditorArray("Add Conditional Spots", "Adds conditional battle spots.", "", "Remove", "Removes these battle spots.", "")]
		public ConditionalBattleSpots[] enemyConditionalSpots = new ConditionalBattleSpots[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleSpotsSettings"/> class.
		/// </summary>
		public BattleSpotsSettings()
		{

		}

		/// <summary>
		/// Places a spot using the first conditional spots the combatant meets, else the default spots.
		/// </summary>
		private void SetSpot(ConditionalBattleSpots[] conditional, ConditionalBattleSpots defaultSpots,
			Combatant combatant, int index, GroupAdvantageType advantage, Transform arenaTransform, Transform spotTransform)
		{
			for (int i = 0; i < conditional.Length; i++)
			{
				if (conditional[i].Use(combatant, index, advantage, arenaTransform, spotTransform))
				{
					return;
				}
			}
			defaultSpots.Use(combatant, index, advantage, arenaTransform, spotTransform);
		}

		/// <summary>
		/// Places the battle spot of a player group member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="index">The combatant's index among the placed player combatants.</param>
		/// <param name="advantage">The group advantage of the battle.</param>
		/// <param name="arenaTransform">The battle arena's transform.</param>
		/// <param name="spotTransform">The combatant's battle spot.</param>
		public void SetPlayerSpot(Combatant combatant, int index, GroupAdvantageType advantage, Transform arenaTransform, Transform spotTransform)
		{
			this.SetSpot(this.playerConditionalSpots, this.playerSpots, combatant, index, advantage, arenaTransform, spotTransform);
		}

		/// <summary>
		/// Places the battle spot of an ally of the player group.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="index">The combatant's index among the placed allies.</param>
		/// <param name="advantage">The group advantage of the battle.</param>
		/// <param name="arenaTransform">The battle arena's transform.</param>
		/// <param name="spotTransform">The combatant's battle spot.</param>
		public void SetAllySpot(Combatant combatant, int index, GroupAdvantageType advantage, Transform arenaTransform, Transform spotTransform)
		{
			this.SetSpot(this.allyConditionalSpots, this.allySpots, combatant, index, advantage, arenaTransform, spotTransform);
		}

		/// <summary>
		/// Places the battle spot of an enemy of the player group.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="index">The combatant's index among the placed enemies.</param>
		/// <param name="advantage">The group advantage of the battle.</param>
		/// <param name="arenaTransform">The battle arena's transform.</param>
		/// <param name="spotTransform">The combatant's battle spot.</param>
		public void SetEnemySpot(Combatant combatant, int index, GroupAdvantageType advantage, Transform arenaTransform, Transform spotTransform)
		{
			this.SetSpot(this.enemyConditionalSpots, this.enemySpots, combatant, index, advantage, arenaTransform, spotTransform);
		}
	}
}
