/*
 * Adds combatants to a group chosen through groupSelection, taking them from one of four sources
 * picked by getFrom. The Object source joins every existing non-null combatant of a selected
 * object. The CombatantGroup source hands the join to the group asset's settings. The Combatant
 * and CombatantType sources resolve a single combatant, either reused or newly created. Only that
 * single combatant then gets the passive flag and a battle group index. When useStoreSelectedData
 * is on, the joined combatants are collected into a list and written to selected data through
 * dataChange before the schematic moves on.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Join Group", "A combatant or combatant group joins a group.", "")]
	[NodeInfo("Group/Group")]
	public class JoinGroupNode : BaseSchematicNode
	{
		/// <summary>
		/// Specifies where the combatant comes from.
		/// </summary>
		public enum GetFromType
		{
			Combatant,
			CombatantType,
			CombatantGroup,
			Object
		}

		/// <summary>
		/// This is only shown and used when useStoreSelectedData is true. Its changeType decides
		/// whether the collected combatants are written or the selected data is cleared.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		[EditorCondition("useStoreSelectedData", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		/// <summary>
		/// This resolves the group every combatant joins; it is looked up once per execution,
		/// before any source is handled.
		/// </summary>
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Get From", "Select where the combatant comes from:\n"
			+ "- Combatant: Creates a new instance from a defined combatant.\n"
			+ "- Combatant Type: Creates a new instance, using a random combatant from a defined combatant type.\n"
			+ "- Combatant Group: Creates new instances from a defined combatant group.\n"
			+ "- Object: Uses an existing combatant from a defined object (e.g. the 'Machine Object'). "
			+ "If the object doesn't have a combatant, no one joins the group.")]
		[EditorSeparator]
		public GetFromType getFrom = GetFromType.Combatant;

		[EditorHelp("Show Notification", "The join group notification will be displayed.", "")]
		public bool showNotification = true;

		[EditorHelp("Show Console", "The join group text will be displayed in the console.", "")]
		public bool showConsole = true;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("getFrom", GetFromType.Object)]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Combatant Group", "Select the combatant group that will join the group.", "")]
		[EditorCondition("getFrom", GetFromType.CombatantGroup)]
		[EditorEndCondition]
		public AssetSelection<CombatantGroupAsset> group = new AssetSelection<CombatantGroupAsset>();

		[EditorHelp("Combatant", "Select the combatant that will join the group.", "")]
		[EditorCondition("getFrom", GetFromType.Combatant)]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		/// <summary>
		/// This takes precedence over useInactive. When it is enabled, useInactive is hidden and is
		/// not consulted in Execute.
		/// </summary>
		[EditorHelp("From Other Group", "The combatant will be taken from an inactive player group.\n"
			+ "If disabled or no group contains the combatant, a new one is created.", "")]
		[EditorSeparator]
		public bool otherGroup = false;
	
		[EditorHelp("Use Inactive", "An inactive member of the group is used.\n"
			+ "If disabled or the defined combatant isn't an inactive member, a new one is created.", "")]
		[EditorCondition("otherGroup", false)]
		[EditorEndCondition(2)]
		public bool useInactive = false;

		[EditorHelp("Combatant Type", "Select the combatant type that will be used.\n"
			+ "A random combatant of the defined type will join the group.", "")]
		[EditorCondition("getFrom", GetFromType.CombatantType)]
		public AssetSelection<CombatantTypeAsset> combatantType = new AssetSelection<CombatantTypeAsset>();
	
		[EditorHelp("Use Sub-Types", "The sub-types of the defined combatant type will also be used.", "")]
		[EditorEndCondition]
		public bool useSubTypes = false;

		[EditorHelp("Learn Abilities", "Learn the combatant's abilities.", "")]
		[EditorSeparator]
		[EditorCondition("getFrom", GetFromType.Combatant)]
		[EditorCondition("getFrom", GetFromType.CombatantType)]
		public bool learnAbilities = true;

		[EditorHelp("Use Start Inventory", "Use the combatant's start inventory.", "")]
		public bool useStartInventory = true;

		[EditorHelp("Use Start Equipment", "Use the combatant's start equipment.", "")]
		public bool useStartEquipment = true;

		[EditorHelp("Use Init Schematic", "Use the combatant's init schematic.", "")]
		public bool useInitSchematic = true;

		[EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions but can still be targeted.\n"
			+ "E.g. use this for creating destructable objects like crates.\n"
			+ "Please note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have any effect on them.")]
		public bool isPassive = false;

		[EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
		[EditorIndent]
		[EditorCondition("isPassive", true)]
		[EditorEndCondition]
		public bool passiveMustDefeat = false;

		/// <summary>
		/// This takes effect only if ORK.GameSettings.playerGroup.useEmptyBattlePositions is also
		/// true; Execute checks both before setting the index.
		/// </summary>
		[EditorHelp("Set Battle Group Index", "Define the position the combatant should have in the battle group.\n"
			+ "Group indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc."
			+ "Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings' and the combatant actually joins the battle group "
			+ "(e.g. due limited battle group positions in the player group).")]
		public bool setBattleGroupIndex = false;

		[EditorHelp("Battle Group Index", "Define the index in the battle group this combatant should have.\n"
					+ "Group indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc."
					+ "Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings'")]
		[EditorIndent]
		[EditorLimit(0f)]
		[EditorCondition("setBattleGroupIndex", true)]
		[EditorEndCondition]
		public int battleGroupIndex = 0;

		[EditorSeparator]
		[EditorTitleLabel("Level Settings")]
		public LevelInitSettings level = new LevelInitSettings();

		[EditorSeparator]
		[EditorTitleLabel("Class Level Settings")]
		[EditorEndCondition]
		public LevelInitSettings classLevel = new LevelInitSettings();

		[EditorHelp("Store Selected Data", "Store the combatant in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Store in Selected Data")]
		public bool useStoreSelectedData = false;
	
		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// The base data is loaded first, so the mapping below overrides the loaded getFrom.
			// When no "actor" bool is present, getFrom keeps whatever the base loading set.
			base.SetData(data);

			// The value of "actor" decides the mapping: true gives Object. Otherwise
			// "useCombatantGroup" true gives CombatantGroup, and anything else gives Combatant.
			if (data.Contains<bool>("actor") == true)
			{
				bool value = false;
				data.Get<bool>("actor", ref value);
				if (value == true)
				{
					this.getFrom = GetFromType.Object;
				}
				else
				{
					value = false;
					data.Get<bool>("useCombatantGroup", ref value);
					if (value == true)
					{
						this.getFrom = GetFromType.CombatantGroup;
					}
					else
					{
						this.getFrom = GetFromType.Combatant;
					}
				}
			}
		}

		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// The list only exists when storing, so the later list != null checks double as the
			// store flag.
			List<Combatant> list = this.useStoreSelectedData == true ? new List<Combatant>() : null;
			var group = this.groupSelection.GetGroup(schematic);
		
			if (GetFromType.Object == this.getFrom)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				for (var i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						// Every non-null combatant joins here. The passive and battle group index
						// settings are not applied in this branch.
						ORK.Access.Group.Join(group, combatants[i], this.showNotification, this.showConsole);
						if (list != null)
						{
							list.Add(combatants[i]);
						}
					}
				}
			}
			else if (GetFromType.CombatantGroup == this.getFrom)
			{
				if (this.group.StoredAsset != null)
				{
					// The list is passed on so the group settings can add the members they create.
					// The passive and battle index settings are not applied to these members.
					this.group.StoredAsset.Settings.Join(group, false, Vector3.zero, list);
				}
			}
			else
			{
				CombatantSetting cSetting = null;
				Combatant combatant = null;

				if (this.getFrom == GetFromType.Combatant)
				{
					if (this.combatant.StoredAsset != null)
					{
						if (this.otherGroup == true)
						{
							// This looks for the combatant in an inactive player group. If none is
							// found, combatant stays null, and a new instance is created from the
							// settings below.
							combatant = ORK.Game.PlayerHandler.GetMemberFromInactiveGroup(this.combatant.StoredAsset.Settings);
						}
						else if (this.useInactive == true)
						{
							combatant = group.GetInactive(this.combatant.StoredAsset.Settings);
						}
						// A null result from either lookup, or from no lookup at all, falls back
						// to creating a fresh instance from the asset's settings.
						if (combatant == null)
						{
							cSetting = this.combatant.StoredAsset.Settings;
						}
						else
						{
							// A reused combatant joins directly. It still reaches the passive,
							// battle index and list steps below, because combatant is non-null.
							ORK.Access.Group.Join(group, combatant, this.showNotification, this.showConsole);
						}
					}
				}
				else if (GetFromType.CombatantType == this.getFrom)
				{
					if (this.combatantType.StoredAsset != null)
					{
						var combatants = ORK.Combatants.GetByCombatantType(this.combatantType.StoredAsset.Settings, this.useSubTypes);
						if (combatants.Count > 0)
						{
							// Unity's integer Random.Range excludes the upper bound. With 3
							// matching combatants, it picks index 0, 1 or 2. An empty result joins
							// no one.
							cSetting = combatants[Random.Range(0, combatants.Count)];
						}
					}
				}
				if (combatant == null && cSetting != null)
				{
					// Level and class level come from the LevelInitSettings, which receive the
					// combatant's own start level and start class level as input. The group is
					// passed in, so the new instance is created into the target group.
					combatant = ORK.Access.Combatant.CreateInstance(cSetting, group, showNotification, showConsole, 
						this.level.GetLevel(cSetting.startLevel), this.classLevel.GetClassLevel(cSetting.startClassLevel),
						cSetting.GetStartClass(), false, this.learnAbilities, this.useStartInventory, this.useStartEquipment, this.useInitSchematic,  true);
				}
				if (combatant != null)
				{
					if (this.isPassive == true)
					{
						combatant.SetPassive(true, this.passiveMustDefeat);
					}
					// Both the node option and the game setting must be on. Otherwise the index is
					// left untouched.
					if (this.setBattleGroupIndex == true && ORK.GameSettings.playerGroup.useEmptyBattlePositions == true)
					{
						combatant.Battle.BattleGroupIndex = this.battleGroupIndex;
						
						// The sort runs after the index is assigned, so the battle group order
						// reflects the new position.
						combatant.Group.SortBattleGroupWithEmptyPositions();
					}

					if (list != null)
					{
						list.Add(combatant);
					}
				}
			}

			// Selected data is only changed when at least one combatant was collected. An empty
			// join leaves existing selected data as it was.
			if (this.useStoreSelectedData == true && list.Count > 0)
			{
				if (ListChangeType.Clear == this.dataChange.changeType)
				{
					// For a Clear change, null is passed instead of the list, so the collected
					// combatants are not used.
					this.dataChange.Change(null, schematic, true);
				}
				else
				{
					this.dataChange.Change(list, schematic, true);
				}
			}

			// The node always continues on its single next path, whether or not anyone joined.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The details text shows the selection that matches the current source; the final
			// empty string covers values outside the four listed sources.
			if (GetFromType.Object == this.getFrom)
			{
				return this.usedObject.ToString();
			}
			if (GetFromType.CombatantGroup == this.getFrom)
			{
				return this.group.ToString();
			}
			if (GetFromType.CombatantType == this.getFrom)
			{
				return this.combatantType.ToString();
			}
			if (this.getFrom == GetFromType.Combatant)
			{
				return this.combatant.ToString();
			}
			return "";
		}
	}
}
