using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Equipment-specific ability settings.
	/// Defines how the ability is learned and when it becomes available.
	/// </summary>
	public class EquipmentAbility : BaseData, IFoldoutInfo
	{
		public AbilitySelection
			ability = new AbilitySelection();

		[EditorHelp("Learn Ability Type", "Select how this equipment ability can be learned by the wearer:\n- None: The ability can't be learned.\n- Auto: Automatically learns the ability when the wearer receives experience points.\n- Spend: Learn the ability when the player spends experience points on it.\n- Uses: Automatically learn the ability when using it.", "")]
		[EditorFoldout("Learn Ability", "Optionally allow a combatant to learn the ability while having the equipment equipped.", "")]
		public LevelUpType
			learnType = LevelUpType.None;
		[EditorHelp("Experience", "Select the EXPERIENCE type status value used to learn this ability.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		[EditorCondition("learnType", LevelUpType.Auto)]
		[EditorCondition("learnType", LevelUpType.Spend)]
		[EditorEndCondition]
		public AssetSelection<StatusValueAsset>
			exp = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Shown for every learn type except None, including Uses, where the points count uses
		/// instead of experience.
		/// </summary>
		[EditorHelp("Learn Points", "Points needed to learn this ability.", "")]
		[EditorCondition("learnType", LevelUpType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public int
			learnPoints = 0;

		[EditorEndFoldout(2)]
		[EditorFoldout("Upgrade Settings", "Optionally allow learning this ability using status value and item costs. Upgrades can be used using menu screens and schematics.\nThis system is used independent of the 'Level Up Type', i.e. upgrades can be used without reaching the level points needed for this level.", "")]
		public LevelUpgradeSettings
			upgradeSettings = new LevelUpgradeSettings();

		[EditorEndFoldout]
		[EditorFoldout("Status Conditions", "Optionally only allow using the ability when defined status conditions are valid.", "")]
		public StatusConditionSettings
			statusConditions = new StatusConditionSettings();

		/// <summary>
		/// Gets the foldout field text.
		/// </summary>
		/// <returns>The field text.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The foldout shows the selected ability's text, so entries are told apart by ability
			// in the editor list.
			return this.ability.ToString();
		}

		/// <summary>
		/// Determines whether this instance can use an the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can use the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool CanUse(Combatant combatant)
		{
			// Without status conditions set up, availability depends entirely on what the
			// settings' check returns for the combatant.
			return this.statusConditions.Check(combatant);
		}

		/// <summary>
		/// Learns the ability for the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Learn(Combatant combatant)
		{
			// The flags are passed to the ability selection's learn call unchanged; their meaning
			// is defined there.
			this.ability.Learn(combatant, false, true, true);
		}

		public bool IsLevelUpNone()
		{
			// Only checks the learn type; unlike Auto and Spend, no experience status value is
			// needed.
			return LevelUpType.None == this.learnType;
		}

		public bool IsLevelUpUses()
		{
			// Uses-based learning doesn't depend on the experience selection, so this only
			// compares the learn type.
			return LevelUpType.Uses == this.learnType;
		}

		public bool IsLevelUpAuto()
		{
			// Auto learning needs an experience status value selected, otherwise this reports
			// false even when the learn type is Auto.
			return LevelUpType.Auto == this.learnType && this.exp.StoredAsset != null;
		}
		
		public bool IsLevelUpSpend()
		{
			// Like Auto, Spend only counts when an experience status value is selected, so a Spend
			// entry without one behaves as not learnable through experience.
			return LevelUpType.Spend == this.learnType && this.exp.StoredAsset != null;
		}
	}
}
