/*
 * Works out a starting level or class level for a combatant from the chosen init type. The
 * player-group average plus a random offset, a random range, an int variable and a formula are the
 * options, and the Default type keeps the level passed in. GetLevel and GetClassLevel follow the
 * same steps. They differ only in which player-group average they read in the Player case. Both
 * return at least 1.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using UnityEngine;
	using VeldaRia.Makinom;

	public class LevelInitSettings : BaseData
	{
		#region Editor Fields

		[EditorCondition("type", CombatantLevelInitType.Formula)]
		[EditorHelp("Formula", "Select the formula that will be used.\nUses the player as both user and target of the formula.", "")]
		[EditorAutoInit]
		[EditorEndCondition]
		public AssetSelection<FormulaAsset> formula;

		[EditorHelp("Set Level", "Select which level this combatant will have:\n- Default: The level will be set according to it's start level in the combatant settings.\n- Player: The level will be set to match the average level of the player's group.\n- Random: The level will be set randomly between a minimum and maximum.\n- Variable: The level will be set using the value of a variable (int).\n- Formula: The level will be set using the result of a formula calculation.", "")]
		public CombatantLevelInitType type = CombatantLevelInitType.Default;

		[EditorCondition("type", CombatantLevelInitType.Player)]
		[EditorHelp("Only Battle", "Only members of the players battle group will be used to get the average level.", "")]
		public bool onlyBattle = false;

		/// <summary>
		/// minOffset and maxOffset apply only to the Player type and are added to the group average
		/// before the random pick.
		/// </summary>
		[EditorHelp("Minimum Offset", "Minimum offset added to the average level of the players group.", "")]
		public int minOffset = -5;

		[EditorHelp("Maximum Offset", "Maximum offset added to the average level of the players group.", "")]
		[EditorEndCondition]
		public int maxOffset = 5;

		[EditorCondition("type", CombatantLevelInitType.Random)]
		[EditorHelp("Minimum Random", "Minimum random level (included).", "")]
		[EditorLimit(1f, false)]
		public int minRandom = 1;

		[EditorHelp("Maximum Random", "Maximum random level (included).", "")]
		[EditorEndCondition]
		[EditorLimit("minRandom", false)]
		public int maxRandom = 99;

		[EditorCondition("type", CombatantLevelInitType.Variable)]
		[EditorHelp("Variable Key", "The key (name) of the variable (int) used.", "")]
		[EditorWidth(true)]
		[EditorInfo(isVariableField=true)]
		[EditorEndCondition]
		public string key = "";

		[EditorCondition("type", CombatantLevelInitType.Formula)]
		[EditorHelp("Initial Value", "The initial value used when calling the formula.", "")]
		[EditorIndent]
		[EditorEndCondition]
		public float formulaInitialValue = 0;

		#endregion
		#region Functions

		/// <summary>
		/// Gets the level according to the settings.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="startLevel">Start level.</param>
		public int GetLevel(int startLevel)
		{
			// Default, and any type not handled below, returns startLevel, still clamped to at
			// least 1.
			int s = startLevel;
			if (CombatantLevelInitType.Player == this.type)
			{
				if (this.onlyBattle)
					s = ORK.Game.ActiveGroup.AverageBattleLevel;
				else
					s = ORK.Game.ActiveGroup.AverageLevel;
				// The upper bound is passed with an extra 1. For example, an average of 10 with
				// offsets -5 and 5 calls Range(5, 16).
				s = UnityWrapper.Range(s + this.minOffset, s + this.maxOffset+1);
			}
			else if (CombatantLevelInitType.Random == this.type)
			{
				// Equal bounds skip the random call and use the value directly.
				if (this.minRandom == this.maxRandom)
					s = this.minRandom;
				else
					s = UnityWrapper.Range(this.minRandom, this.maxRandom+1);
			}
			else if (CombatantLevelInitType.Variable == this.type)
				s = Maki.Game.Variables.GetInt(this.key);
			else if (CombatantLevelInitType.Formula == this.type)
			{
				// The active group's leader is both user and target of the formula, and
				// formulaInitialValue is its starting value. The result is cast to int.
				if (this.formula.StoredAsset != null)
					s = (int)this.formula.StoredAsset.Settings.Calculate(new FormulaCall(this.formulaInitialValue, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader));
			}

			// A zero or negative result, such as an average of 3 with offset -5, comes back as 1.
			return Mathf.Max(1, s);
		}

		/// <summary>
		/// Gets the class level according to the settings.
		/// </summary>
		/// <returns>The class level.</returns>
		/// <param name="startLevel">Start level.</param>
		public int GetClassLevel(int startLevel)
		{
			int s = startLevel;
			if (CombatantLevelInitType.Player == this.type)
			{
				if (this.onlyBattle)
					s = ORK.Game.ActiveGroup.AverageBattleClassLevel;
				else
					s = ORK.Game.ActiveGroup.AverageClassLevel;
				// Same offset rule as GetLevel, applied to the average class level of the group.
				s = UnityWrapper.Range(s + this.minOffset, s + this.maxOffset+1);
			}
			else if (CombatantLevelInitType.Random == this.type)
			{
				if (this.minRandom == this.maxRandom)
					s = this.minRandom;
				else
					s = UnityWrapper.Range(this.minRandom, this.maxRandom+1);
			}
			else if (CombatantLevelInitType.Variable == this.type)
				s = Maki.Game.Variables.GetInt(this.key);
			else if (CombatantLevelInitType.Formula == this.type)
			{
				// Same formula call as GetLevel. The formula result is used as the class level.
				if (this.formula.StoredAsset != null)
					s = (int)this.formula.StoredAsset.Settings.Calculate(new FormulaCall(this.formulaInitialValue, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader));
			}

			// Class levels are clamped to a minimum of 1 as well.
			return Mathf.Max(1, s);
		}

		#endregion
	}
}
