using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A combatant or combatant group spawned for a battle, in a faction.
	/// </summary>
	public class BattleCombatant : BaseData
	{
		[EditorHelp("Faction", "Select the faction the combatants will be part of.", "")]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		[EditorHelp("Use Combatant Group", "A combatant group is spawned.\nIf disabled, a single combatant is spawned.", "")]
		public bool useGroup = false;

		[EditorHelp("Combatant Group", "The combatant group spawned.", "")]
		[EditorCondition("useGroup", true)]
		public AssetSelection<CombatantGroupAsset> group = new AssetSelection<CombatantGroupAsset>();

		/// <summary>
		/// The combatant spawned.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
		public CombatantInit combatant = new CombatantInit();

		/// <summary>
		/// Creates a new battle combatant.
		/// </summary>
		public BattleCombatant()
		{
		}

		/// <summary>
		/// Creates the group of the combatants.
		/// </summary>
		/// <param name="allowLevelZone">Level zones change the combatants' levels.</param>
		/// <param name="position">The spawn position.</param>
		/// <returns>The group, null if no combatant was created.</returns>
		public virtual Group GetGroup(bool allowLevelZone, Vector3 position)
		{
			FactionSetting factionSetting = FactionSetting.Get(this.faction);
			if (this.useGroup && this.group.StoredAsset != null)
			{
				return this.group.StoredAsset.Settings.CreateGroup(factionSetting, allowLevelZone, position);
			}
			Group newGroup = new Group(factionSetting);
			return this.combatant.Create(newGroup, allowLevelZone, position) != null ? newGroup : null;
		}

		/// <summary>
		/// Returns the spawned combatant or group.
		/// </summary>
		public override string ToString()
		{
			return this.useGroup ? this.group.ToString() : this.combatant.ToString();
		}
	}
}
