using System;
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset for combatant groups.
	/// </summary>
	public class CombatantGroupAsset : MakinomGenericAsset<CombatantGroup>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Combatant Group";
			}
		}
	}
}


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant group.
	/// </summary>
	public class CombatantGroup : BaseIndexData
	{
		#region public members
		/// <summary>
		/// The formation.
		/// </summary>
		[EditorHelp("Formation", "Select the formation that will be used.")]
		[EditorEndFoldout()]
		[EditorCondition("useFormation", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<FormationAsset> formation;
		#endregion

		#region public constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantGroup"/> class.
		/// </summary>
		public CombatantGroup() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CombatantGroup"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public CombatantGroup(string name) : base(name)
		{
			// EditorName reads and writes this class's own name field, so the name is also stored
			// here.
			this.name = name;
		}
		#endregion
		
		#region properties
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		#endregion

		/// <summary>
		/// The name of the group.
		/// </summary>
		[EditorHelp("Name", "The name of the group.")]
		[EditorFoldout("Group Settings", "Set the name and base settings of this combatant group.")]
		[EditorWidth(true)]
		public string name = "";
		/// <summary>
		/// Use a formation for the group.
		/// </summary>
		[EditorHelp("Use Formation", "Use a formation for this group.\nFormations are used in the field and battles to change the position a combatant uses to follow the group's leader (using move AI) and the placement of battle spots.")]
		[EditorSeparator()]
		public bool useFormation = false;
		/// <summary>
		/// The members.
		/// </summary>
		[EditorFoldout("Combatants", "Define the combatants that will be part of this group.\nThe first combatant in the list will be the group leader.")]
		[EditorEndFoldout()]
		[EditorArray("Add Combatant", "Adds a combatant to this group.", "", "Remove", "Removes the combatant from the group.", "", noRemoveCount = 1, isCopy = true, isMove = true, removeCheckField = "combatant.combatant", foldout = true, foldoutText = new string[]{"Combatant", "Define the combatant that will be part of this group.", ""})]
		public CombatantGroupMember[] member = new CombatantGroupMember[]{new CombatantGroupMember()};
		/// <summary>
		/// Whether to get only loot from one setting or all loot settings.
		/// </summary>
		[EditorHelp("Get Random", "One of the defined loot settings will be selected randomly to create the loot.\nIf disabled, all loot settings are used.")]
		[EditorFoldout("Group Battle Gains", "A combatant group can have additional victory gains beside the individual combatant's loot.")]
		public bool lootRandom = false;
		/// <summary>
		/// The loot.
		/// </summary>
		[EditorHelp("Loot", "Select the loot setting that will be used.\nOnly loot tables matching the group leader's level will be used to generate the loot.")]
		[EditorArray("Add Loot", "Adds a loot setting that will be used.", "", "Remove", "Removes this loot setting.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Loot", "Select the loot setting that will be used.", ""})]
		public AssetSelection<LootAsset>[] loot = new AssetSelection<LootAsset>[0];
		/// <summary>
		/// The item drop.
		/// </summary>
		[EditorEndFoldout()]
		[EditorArray("Add Item Gain", "Adds an item to this groups victory gains.\nThe items are added to the victory gains if the whole group has been defeated.", "", "Remove", "Removes the item from this groups victory gains.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Item", "Define the item, equipment or currency, quantity and chance.", ""})]
		public ItemGain<GameObjectSelection>[] itemDrop = new ItemGain<GameObjectSelection>[0];

		#region public methods
		/// <summary>
		/// Creates a group of combatants using the settings of the combatant group.
		/// </summary>
		/// <returns>The group.</returns>
		/// <param name="faction">The faction the combatants will be part of.</param>
		/// <param name="allowLevelZone">Allows to use level zone settings.</param>
		/// <param name="position">The start position of the combatants.</param>
		public virtual Group CreateGroup(FactionSetting faction, bool allowLevelZone, Vector3 position)
		{
			var group = new Group(faction);
			this.Join(group, allowLevelZone, position, null);
			return group;
		}

		/// <summary>
		/// Adds the combatants of the combatant group to the group.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="allowLevelZone">Allows to use level zone settings.</param>
		/// <param name="position">The start position of the combatants.</param>
		public virtual void Join(Group group, bool allowLevelZone, Vector3 position)
		{
			this.Join(group, allowLevelZone, position, null);
		}

		/// <summary>
		/// Adds the combatants of the combatant group to the group.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="allowLevelZone">Allows to use level zone settings.</param>
		/// <param name="position">The start position of the combatants.</param>
		/// <param name="addList">A list containing added combatants. Can be null if it's not used.</param>
		public virtual void Join(Group group, bool allowLevelZone, Vector3 position, List<Combatant> addList)
		{
			// Members are created in array order, and the editor text makes the first entry the
			// group leader, so reordering the array changes the leader.
			for (var index = 0; index < this.member.Length; index++)
			{
				var combatant = this.member[index].Create(group, allowLevelZone, position);
				// Create may return null. That member is then skipped for addList, but the loop
				// keeps creating the remaining members. addList is optional.
				if (combatant != null && addList != null)
				{
					addList.Add(combatant);
				}
			}
			// Loot is rolled only after all members exist, because InitLoot passes group.Leader to
			// the loot and item rolls.
			this.InitLoot(group);
			// The formation is applied only when useFormation is set and the selection resolves to
			// an asset; otherwise the group's formation is left as it is.
			if (this.useFormation && this.formation.StoredAsset != null)
			{
				group.SetFormation(this.formation.StoredAsset.Settings);
			}
		}
		
		/// <summary>
		/// Initializes the loot of a group.
		/// </summary>
		/// <param name="group">The group.</param>
		public virtual void InitLoot(Group group)
		{
			// In random mode exactly one loot entry is picked. With 3 entries, only one of the
			// three is rolled. An empty array rolls nothing.
			if (this.lootRandom)
			{
				if (this.loot.Length > 0)
				{
					var loot = group.Loot;
					var lootChance = this.loot[Makinom.UnityWrapper.Range(0, this.loot.Length)].StoredAsset;
					// If the picked entry has no stored asset, no loot setting is used; there is
					// no second pick.
					if (lootChance != null)
					{
						// The rolls use both this group's leader and the active player group's
						// leader, so ORK.Game.ActiveGroup must have a leader at this point.
						lootChance.Settings.Get(ref loot, group.Leader, ORK.Game.ActiveGroup.Leader, false);
					}
				}
			}
			else
			{
				var loot = group.Loot;
				for (int i = 0; i < this.loot.Length; i++)
				{
					// Entries that do not resolve to an asset are skipped, and the rest are still
					// rolled.
					if (this.loot[i].StoredAsset != null)
					{
						this.loot[i].StoredAsset.Settings.Get(ref loot, group.Leader, ORK.Game.ActiveGroup.Leader, false);
					}
				}
			}
			// Item drops are rolled in both modes, independent of lootRandom. Each entry gets its
			// own chance roll, and a null result adds nothing.
			for (int i = 0; i < this.itemDrop.Length; i++)
			{
				var item = this.itemDrop[i].CreateShortcutChance(group.Leader, ORK.Game.ActiveGroup.Leader);
				if (item != null)
				{
					group.Loot.Add(item);
				}
			}
		}
		
		#endregion
	}
}
