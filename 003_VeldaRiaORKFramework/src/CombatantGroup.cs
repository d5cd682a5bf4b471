using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant group member.
	/// </summary>
	public class CombatantGroupMember : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// A group entry that can resolve to one fixed combatant or to a random pick from a list,
		/// subject to requirements.
		/// </summary>
		[EditorHelp("Use Random Combatant", "Define multiple combatants and select one randomly.")]
		public bool useRandom = false;
		[EditorHelp("Use Chance Selection", "Use the combatant's chance setting to determine which combatant will be used." +
			"\nE.g. combatant 0 has 35% chance, combatant 1 has 50% chance, combatant 2 has 15% chance. i.e. combatant 0 is used for 0-35 chance range, combatant 1 for 35-85 and combatant 2 for 85-100." +
			"\n- chance check results in 15: combatant 0 is used" +
			"\n- chance check results in 62: combatant 1 is used" +
			"\n- chance check results in 90: combatant 2 is used")]
		[EditorCondition("useRandom", true)]
		public bool useChanceSelection = false;
		[EditorArray("Add Random Combatant", "Adds a combatant that can be selected randomly.", "",
			"Remove", "Remove this combatant.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
			foldoutText = new string[] { "Random Combatant", "Define the combatant that will be available.", "" })]
		[EditorAutoInit(1)]
		public ChanceCombatantInit[] randomCombatant;
		[EditorElseCondition()]
		[EditorEndCondition()]
		public ChanceCombatantInit combatant = new ChanceCombatantInit();

		[EditorFoldout("Requirements", "You can optionally use requirements to determine if the combatant is added to the goup.", "")]
		[EditorEndFoldout()]
		public CombatantGroupMemberRequirement requirement = new CombatantGroupMemberRequirement();

		[EditorHelp("Own Battle Spot", "Use a custom battle spot for this combatant" +
			"\nThis overrides the default battle spot defined in 'Battle System > Battle Spot'." +
			"\nBattle spots defined in battle components will override this battle spot.", "")]
		[EditorFoldout("Battle Spot", "Optionally use a custom battle spot for this combatant" +
			"\nThis overrides the default battle spot defined in 'Battle System > Battle Spot'." +
			"\nBattle spots defined in battle components will override this battle spot.", "")]
		public bool ownBattleSpot = false;
		[EditorSeparator()]
		[EditorEndFoldout()]
		[EditorCondition("ownBattleSpot", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public BattleSpotSettings battleSpot;

		public virtual string GetFoldoutInfo()
		{
			return (this.useRandom ? "Random" : this.combatant.ToString());
		}

		/// <summary>
		/// Returns null when requirements fail, the chance roll fails or no index was picked. The
		/// battle spot is applied only to a created combatant.
		/// </summary>
		public Combatant Create(Group group, bool allowLevelZone, Vector3 position)
		{
			Combatant result = null;
			if (this.requirement.Check())
			{
				if (this.useRandom)
				{
					int index = this.GetRandomIndex();
					// With chance selection, the chance already decided the pick, so it is not
					// rolled a second time. With a uniform pick, the picked entry's chance is
					// still rolled and can yield no combatant.
					if (index >= 0 && index < this.randomCombatant.Length && (this.useChanceSelection || Maki.GameSettings.CheckRandom(this.randomCombatant[index].chance)))
					{
						result = this.randomCombatant[index].Create(group, allowLevelZone, position);
					}
				}
				else if (Maki.GameSettings.CheckRandom(this.combatant.chance))
				{
					result = this.combatant.Create(group, allowLevelZone, position);
				}
				// The custom spot is set after creation, so a member's own spot replaces any spot
				// set during creation.
				if (result != null
					&& this.ownBattleSpot)
				{
					result.Object.CustomBattleSpot = this.battleSpot;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns -1 when not random, or when a chance roll falls beyond the summed chances. E.g.
		/// chances 35, 50, 15 with a roll of 62: 62 is past 0-35, then 35+50=85 covers it, so index
		/// 1.
		/// </summary>
		public virtual int GetRandomIndex()
		{
			if (this.useRandom)
			{
				if (this.useChanceSelection)
				{
					int index = -1;
					float r = Maki.GameSettings.GetRandom();
					float o = 0;
					for (int i = 0; i < this.randomCombatant.Length; i++)
					{
						// Both range ends are inclusive, so a roll landing exactly on a boundary
						// such as 35 goes to the earlier entry.
						if (r >= o && r <= o + this.randomCombatant[i].chance)
						{
							index = i;
							break;
						}
						o += this.randomCombatant[i].chance;
					}
					return index;
				}
				else
				{
					// The int overload of Unity's Random.Range excludes the upper bound, so the
					// result is 0 to Length-1; an empty array yields 0, which Create rejects by
					// its bounds check.
					return UnityEngine.Random.Range(0, this.randomCombatant.Length);
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Combatant group member requirement.
	/// </summary>
	public class CombatantGroupMemberRequirement : BaseData
	{
		[EditorHelp("Check Difficulty", "Only use the combatant at certain difficulties.", "")]
		public bool checkDifficulty = false;
		[EditorCondition("checkDifficulty", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public DifficultyCheck difficultyCheck;

		[EditorSeparator()]
		[EditorTitleLabel("Variable Conditions")]
		public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

		/// <summary>
		/// Both checks pass when unused. Variable conditions are checked against the active group's
		/// leader, or an empty call when there is no leader.
		/// </summary>
		public bool Check()
		{
			return ((!this.checkDifficulty || this.difficultyCheck.Check())
				&& (!this.variableCondition.Has || this.variableCondition.CheckVariables(ORK.Game.ActiveGroup.Leader != null ? ORK.Game.ActiveGroup.Leader.Call : new DataCall())));
		}
	}
}
