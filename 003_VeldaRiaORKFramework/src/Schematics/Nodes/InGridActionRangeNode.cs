using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks if a combatant or grid cell is within move range and use range of a combatant's action, battle range template or a custom battle range.<br />
	/// Please note that this can be performance heavy, as it'll potentially check every cell in move range for the use range of the action.<br />
	/// The game object must be a combatant or grid cell - cells are only checked in grid battles.<br />
	/// If the check is valid, 'In Range' will be executed, otherwise 'Out Of Range'.
	/// </summary>
	[EditorHelp("In Grid Action Range", "Checks if a combatant or grid cell is within move range and use range of a combatant's action, battle range template or a custom battle range.\nPlease note that this can be performance heavy, as it'll potentially check every cell in move range for the use range of the action.\nThe game object must be a combatant or grid cell - cells are only checked in grid battles.\nIf the check is valid, 'In Range' will be executed, otherwise 'Out Of Range'.", ""),
	 NodeInfo("Battle/Grid", "Check/Battle")]
	public class InGridActionRangeNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The data changed when storing the users.
		/// </summary>
		[EditorAutoInit, EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", ""),
		 EditorCondition("storeUsers", true), EditorEndCondition, EditorEndFoldout(2)]
		public SelectedDataChange<SchematicObjectSelection> userDataChange;
		
		/// <summary>
		/// The data changed when storing the targets.
		/// </summary>
		[EditorAutoInit, EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", ""),
		 EditorEndCondition, EditorEndFoldout(2)]
		public SelectedDataChange<SchematicObjectSelection> targetDataChange;
		
		/// <summary>
		/// The move range that will be used.
		/// </summary>
		[EditorHelp("Move Range", "Select which move range will be used:\n- Current: The user's current move range.\n- Max: The user's maximum move range.\n- All: All cells.")]
		public MoveRangeType moveRangeType = MoveRangeType.Current;
		
		/// <summary>
		/// The move range is affected by a grid move selection that's used.
		/// </summary>
		[EditorHelp("Grid Move Selection Aware", "The move range takes a currently used grid move selection into account.\nI.e. the grid move selection user's cell will be passable, but the selected cell will be blocked.", "")]
		public bool gridMoveSelectionAware = false;
		
		/// <summary>
		/// The action range that will be used.
		/// </summary>
		[EditorSeparator]
		public UseRangeCheck<SchematicObjectSelection> useRangeCheck
			= new UseRangeCheck<SchematicObjectSelection>();
		
		/// <summary>
		/// The user combatant.
		/// </summary>
		[EditorFoldout("User (Combatant)", "Define the user combatant which's move range and actions will be used.")]
		public SchematicObjectSelection			userObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Store the users that have targets in action range in selected data.
		/// </summary>
		[EditorHelp("Store Users", "Store the users that have targets in action range in selected data.\nIn this case, all user/target combinations will be checked to find all targets in action range.\nIf neither user or targets are stored in selected data, the check will exit when finding the first target in action range."), EditorSeparator]
		public bool								storeUsers = false;
		
		/// <summary>
		/// The targets that will be checked.
		/// </summary>
		[EditorFoldout("Target (Combatant or Grid Cell)", "Define the targets that will be checked.\nSupports combatants and grid cells (also coming from game objects).")]
		public SchematicObjectSelection			targetObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Store the targets that are in action range in selected data.
		/// </summary>
		[EditorHelp("Store Targets", "Store the targets that are in action range in selected data.\nIn this case, all user/target combinations will be checked to find all targets in action range.\nIf neither user or targets are stored in selected data, the check will exit when finding the first target in action range."), EditorSeparator]
		public bool								storeTargets = false;
		
		/// <summary>
		/// Store combatants instead of their grid cells.
		/// </summary>
		[EditorHelp("Store Combatants", "Store combatants into selected data, otherwise it'll store grid cells."),
		 EditorCondition("storeTargets", true)]
		public bool								storeTargetCombatants = false;
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public InGridActionRangeNode()
		{
		}
		
		/// <summary>
		/// Executes the check and node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Stays false unless at least one user reaches a target, which picks the 'Out Of
			// Range' exit.
			bool success = false;
			
			var userCombatants = this.userObject.GetCombatants(schematic);
			// Targets are turned into grid cells first, so combatants and cells are both checked
			// as cells.
			var targetCells = BattleGridHelper.GetCells(
				this.targetObject.GetObjects(schematic));

			// Storing needs every user/target pair checked, which costs more than the early-exit
			// check below.
			if (this.storeUsers || this.storeTargets)
			{
				var storedUsers = new List<Combatant>();
				// All in-range cells from all users are collected in this one list, so a cell
				// reached by two users may be added more than once.
				var storedTargets = new List<BattleGridCellComponent>();
				
				// Every user is checked, even after one succeeds, so that all users and targets
				// are found.
				for (int i = 0; i < userCombatants.Count; ++i)
				{
					if (userCombatants[i] != null && GridActionRangeHelper
						.GetInRange(this.moveRangeType, this.gridMoveSelectionAware,
							userCombatants[i], this.useRangeCheck.GetRange(userCombatants[i], schematic),
							targetCells, ref storedTargets))
					{
						success = true;
						
						storedUsers.Add(userCombatants[i]);
					}
				}
				
				if (this.storeUsers)
				{
					// 'Clear' clears the selected data even if users were found.
					if (ListChangeType.Clear == this.userDataChange.changeType)
					{
						this.userDataChange.Change(null, schematic);
					}
					else if (storedUsers.Count == 1)
					{
						this.userDataChange.Change(storedUsers[0], schematic);
					}
					else
					{
						// This list may be empty, so the selected data is still changed when no
						// user is in range.
						this.userDataChange.Change(storedUsers, schematic);
					}
				}
				
				if (this.storeTargets)
				{
					if (this.storeTargetCombatants)
					{
						// The combatants are taken from the stored cells, so a cell without a
						// combatant adds nothing.
						var cc = new List<Combatant>();
						
						for (int i = 0; i < storedTargets.Count; ++i)
						{
							// The null argument is passed as is; what it filters is decided inside
							// the cell.
							storedTargets[i].GetCombatants(ref cc, null);
						}

						if (ListChangeType.Clear == this.targetDataChange.changeType)
						{
							this.targetDataChange.Change(null, schematic);
						}
						else if (cc.Count == 1)
						{
							this.targetDataChange.Change(cc[0], schematic);
						}
						else
						{
							this.targetDataChange.Change(cc, schematic);
						}
					}
					else
					{
						if (ListChangeType.Clear == this.targetDataChange.changeType)
						{
							this.targetDataChange.Change(null, schematic);
						}
						else if (storedTargets.Count == 1)
						{
							this.targetDataChange.Change(storedTargets[0], schematic);
						}
						else
						{
							this.targetDataChange.Change(storedTargets, schematic);
						}
					}
				}
			}
			else
			{
				// Without storing, the check stops at the first user with any target in range.
				for (int i = 0; i < userCombatants.Count; ++i)
				{
					if (userCombatants[i] != null && GridActionRangeHelper.InRange(
						this.moveRangeType, this.gridMoveSelectionAware,
						userCombatants[i],
						this.useRangeCheck.GetRange(userCombatants[i], schematic),
						targetCells))
					{
						success = true;
						
						break;
					}
				}
			}
			
			// node finish
			if (success)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Exit 0 goes to 'next' and exit 1 to 'nextFail'; any other index has no name.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "In Range";
			}
			else if (index == 1)
			{
				return "Out Of Range";
			}
			
			return "";
		}
		
		public override string GetNodeDetails()
		{
			return this.userObject.ToString() + ": " + this.useRangeCheck.ToString()
				+ " on " + this.targetObject.ToString();
		}
	}
}
