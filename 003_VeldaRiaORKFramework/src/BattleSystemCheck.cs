using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle system check.
	/// </summary>
	public class BattleSystemCheck : BaseData
	{
		/// <summary>
		/// The battle systems.
		/// </summary>
		[EditorHelp("Battle System", "Available in the selected battle system.")]
		[EditorArray("Add Battle System", "Add a battle system.", "", "Remove", "Removes this battle system.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Battle System", "Select the battle system that will be used.", "" })]
		[EditorCondition("allBattleSystems", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<BattleSystemAsset>[] battleSystem;

		/// <summary>
		/// Achievable in all battle systems.
		/// </summary>
		[EditorHelp("All Battle Systems", "Available in all battle systems.\nIf disabled, only available in defined battle systems.")]
		public bool allBattleSystems = true;

		/// <summary>
		/// Available in grid combats.
		/// </summary>
		[EditorHelp("Grid Battles", "Available in battles using a battle grid:\n- Yes: A battle grid must be used.\n- No: A battle grid must not be used.\n- Ignore: Using a battle grid is ignored (i.e. available in both with and without a grid).", "")]
		public Consider gridBattles = Consider.Ignore;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleSystemCheck"/> class.
		/// </summary>
		public BattleSystemCheck()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleSystemCheck"/> class.
		/// </summary>
		/// <param name="allBattleSystems">Applies to all battle systems.</param>
		public BattleSystemCheck(bool allBattleSystems)
		{
			this.allBattleSystems = allBattleSystems;
		}

		/// <summary>
		/// Check this instance.
		/// </summary>
		public bool Check()
		{
			// Ignore always passes; otherwise Yes needs an active grid and No needs none. E.g. No
			// while a grid is active gives false == true, so the check fails.
			if (Consider.Ignore == this.gridBattles || (this.gridBattles == Consider.Yes) == (ORK.Battle.Grid != null))
			{
				if (this.allBattleSystems == true)
				{
					// Even with all systems allowed, this fails when no battle system is active.
					return ORK.Battle.System != null;
				}
				// battleSystem must be non-null here; an empty array never matches.
				for (var i = 0; i < this.battleSystem.Length; ++i)
				{
					if (this.battleSystem[i].Is(ORK.Battle.System) == true)
					{
						return true;
					}
				}
			}
			// Reached on a grid mismatch or when no listed system is active.
			return false;
		}
	}
}
