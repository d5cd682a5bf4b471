/*
 * Schematic nodes that move combatants into or out of a group's battle reserve, or test whether a
 * combatant is in it. As in the battle group nodes, each node resolves a group and then a
 * combatant, either from a game object selection or from a combatant asset's settings among the
 * group's members. When the asset lookup finds no member, the join node creates a new combatant
 * instance for the group. Both the join and leave nodes can collect the combatants they handled
 * and write them into selected data once all of them are processed. The check node goes to next or
 * nextFail, and the join and leave nodes always continue through next.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Join Battle Reserve schematic node
	/// </summary>
	[EditorHelp("Join Battle Reserve", "A combatant joins the battle reserve of it's group."
		+ "\nThe combatant also joins the group if it isn't a member of it yet, or rejoins the active members if it is an inactive member."
		+ "\nIf the combatant is a battle group member, it'll (try to) leave the battle group."
		+ "\nIf the combatant doesn't exist, it will be created using the start level/class level settings.", "")]
	[NodeInfo("Group/Battle Reserve")]
	public class JoinBattleReserveNode: BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, no one joins the battle reserve.", "")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will join the battle reserve.", "")]
		[EditorElseCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();
		
		/// <summary>
		/// Applied only to a combatant newly created in the asset path; existing members and
		/// combatants taken from game objects keep their passive state.
		/// </summary>
		[EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions but can still be targeted."
			+ "\nE.g. use this for creating destructable objects like crates."
			+ "\nPlease note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have any effect on them.")]
		[EditorSeparator]
		public bool isPassive = false;

		[EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
		[EditorIndent]
		[EditorCondition("isPassive", true)]
		[EditorEndCondition(2)]
		public bool passiveMustDefeat = false;
		
		/// <summary>
		/// Read only when useStoreSelectedData is true. Execute uses its changeType and calls
		/// Change after all combatants have been handled.
		/// </summary>
		[EditorFoldout("Selected Data Settings",
			"Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		[EditorCondition("useStoreSelectedData", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange;


		[EditorHelp("Store Selected Data", "Store the combatant in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Store in Selected Data")]
		public bool useStoreSelectedData = false;
		
		
		public JoinBattleReserveNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			// The list exists only when storing is enabled, so the Add calls below are skipped
			// otherwise.
			List<Combatant> changedData = this.useStoreSelectedData ? new List<Combatant>() : null;
			
			Group group = this.groupSelection.GetGroup(schematic);
			if (this.actor)
			{
				// Every non-null combatant from the selection joins the reserve and is collected
				// in the same order.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						ORK.Access.Group.JoinBattleReserve(group, list[i]);
						if (changedData != null)
						{
							changedData.Add(list[i]);
						}
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				// An existing member of the group is reused before a new one is created.
				Combatant c = group.GetMember(this.combatant.StoredAsset.Settings);
				if (c == null)
				{
					// A new instance is built from the asset's settings for this group, and the
					// passive flags are set right after creation.
					c = ORK.Access.Combatant.CreateInstance(this.combatant.StoredAsset.Settings, group, false, false);
					if (this.isPassive)
					{
						c.SetPassive(true, this.passiveMustDefeat);
					}
				}
				// Guards the case where no combatant was found or created, so neither the join nor
				// the collection happens.
				if (c != null)
				{
					ORK.Access.Group.JoinBattleReserve(group, c);
					if (changedData != null)
					{
						changedData.Add(c);
					}
				}
			}
			
			// The Count check short-circuits after the flag, so a null list is never read. When no
			// combatant was handled, the selected data is left unchanged.
			if (this.useStoreSelectedData && changedData.Count > 0)
			{
				// Clear passes no combatants, so the selected data is cleared instead of filled
				// with this node's combatants.
				if (ListChangeType.Clear == this.dataChange.changeType)
				{
					this.dataChange.Change(null, schematic, true);
				}
				else
				{
					this.dataChange.Change(changedData, schematic, true);
				}
			}
			
			// Continues through next whether or not anyone joined.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// Shows whichever combatant source is active.
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}


	/// <summary>
	/// Leave Battle Reserve schematic node
	/// </summary>
	[EditorHelp("Leave Battle Reserve", "A combatant leaves the battle reserve of it's group."
		+ "\nThe combatant will still remain an active member of the group.", "")]
	[NodeInfo("Group/Battle Reserve")]
	public class LeaveBattleReserveNode: BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, no one leaves the battle reserve.", "")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will leave the battle reserve.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();

		
		/// <summary>
		/// This flag is passed unchanged to every LeaveBattleReserve call the node makes.
		/// </summary>
		[EditorHelp("Destroy Prefab", "If the combatant's prefab is currently spawned in the scene, it will be destroyed."
			+ "\nIf disabled, the prefab won't be destroyed.", "")]
		public bool destroyPrefab = true;
		
		
		[EditorFoldout("Selected Data Settings",
			"Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		[EditorCondition("useStoreSelectedData", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange;


		[EditorHelp("Store Selected Data", "Store the combatant in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Store in Selected Data")]
		public bool useStoreSelectedData = false;
		
		
		public LeaveBattleReserveNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			// As in the join node, the list exists only when storing is enabled.
			List<Combatant> changedData = this.useStoreSelectedData ? new List<Combatant>() : null;
			
			Group group = this.groupSelection.GetGroup(schematic);
			
			if (this.actor)
			{
				// Every non-null combatant from the selection leaves the reserve, not only the
				// first.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						ORK.Access.Group.LeaveBattleReserve(group, list[i], this.destroyPrefab);
						if (changedData != null)
						{
							changedData.Add(list[i]);
						}
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				// Unlike joining, this path never creates a combatant; an asset with no matching
				// member is skipped.
				Combatant c = group.GetMember(this.combatant.StoredAsset.Settings);
				if (c != null)
				{
					ORK.Access.Group.LeaveBattleReserve(group, c, this.destroyPrefab);
					if (changedData != null)
					{
						changedData.Add(c);
					}
				}
			}
			
			// Selected data is only touched when storing is enabled and at least one combatant
			// left the reserve.
			if (this.useStoreSelectedData && changedData.Count > 0)
			{
				// Clear empties the selected data rather than storing the processed combatants.
				if (ListChangeType.Clear == this.dataChange.changeType)
				{
					this.dataChange.Change(null, schematic, true);
				}
				else
				{
					this.dataChange.Change(changedData, schematic, true);
				}
			}
			
			// Continues through next even when nothing was removed.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}

	
	/// <summary>
	/// Is Battle Reserve schematic node
	/// </summary>
	[EditorHelp("Is Battle Reserve", "Checks if a combatant is a member of the battle reserve of it's group."
		+ "\nIf the combatant is a member of the battle reserve, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Battle Reserve", "Check/Group")]
	public class IsBattleReserveNode : BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, the 'Failed' slot will be executed.", "")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();
		
		
		public IsBattleReserveNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			Group group = this.groupSelection.GetGroup(schematic);
			// A missing group fails at once.
			if (group == null)
			{
				schematic.NodeFinished(this.nextFail);
				return;
			}
			
			Combatant c = null;
			if (this.actor)
			{
				// Only the first non-null combatant from the selection is tested.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						c = list[i];
						break;
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				c = group.GetMember(this.combatant.StoredAsset.Settings);
			}
			
			// Success needs a resolved combatant that the resolved group reports as a battle
			// reserve member.
			if (c != null && group.IsBattleReserveMember(c))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// Shows whichever combatant source is active.
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}
}
