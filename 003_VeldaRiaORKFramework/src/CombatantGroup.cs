using System;
using UnityEngine;
using VeldaRia.Makinom;
using System.Collections.Generic;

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
