/*
 * Schematic nodes that act on combatants in battle. They can turn combatants toward their enemies,
 * add them to the battle or to its turn order, mark their turn as ended, remove them, check their
 * turn value, and record who attacked or killed them. Each node gets its combatants from the
 * running schematic, either through a SchematicObjectSelection or through selected data. It then
 * calls ORK.Battle or ORK.Access, and ends with schematic.NodeFinished, which passes control to
 * next, or to nextFail for the check node when its check fails. JoinBattleNode and LeaveBattleNode
 * collect the combatants they handled and, when storing is enabled, write that list into selected
 * data once the loop is done.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Calls ORK.Battle.SetLooks once for each non-null selected combatant, or calls it once with
	/// null when no combatant is defined.
	/// </summary>
	[NodeInfo(new string[]{"Battle/Combatant", "Movement/Rotation"})]
	[EditorHelp ("Look At Enemies", "All combatants participating in battle will look at their enemies.\nNote that only combatant's that are already in the scene will look at their enemies.\nWhen using a 'Battle Grid', the rotation will be adjusted to the grid directions.", "")]
	public class LookAtEnemiesNode: BaseSchematicNode
	{
		// Read only when useCombatant is set, so the editor shows it only in that case.
		[EditorCondition ("useCombatant", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;

		[EditorHelp ("Use Combatant", "Use a defined combatant instead of all combatants.")]
		public bool useCombatant = false;

		public LookAtEnemiesNode()
		{
		}

		public override void Execute (Schematic schematic)
		{
			// Without useCombatant, SetLooks receives null instead of a combatant; the node's help
			// text describes that case as every combatant in battle.
			if (this.useCombatant)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants (schematic);
				for (int i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						ORK.Battle.SetLooks (combatants[i]);
					}
				}
			}
			else
			{
				ORK.Battle.SetLooks (null);
			}

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The editor summary shows the selection text, or "All" when no combatant is defined.
			return this.useCombatant ? this.usedObject.ToString () : "All";
		}
	}
	
	/// <summary>
	/// Adds combatants to the running battle. They either come from selected data or are newly
	/// created from member, in a new group of the chosen faction or in the group of a selected
	/// combatant. Each one then passes through JoinBattle, which handles grid placement, the join
	/// itself, storing and turn settings.
	/// </summary>
	[NodeInfo("Battle/Combatant")]
	[EditorHelp ("Join Battle", "A combatant joins the battle.\nThe combatant is spawned at the first free battle spot of its group.", "")]
	public class JoinBattleNode: BaseSchematicNode
	{
		/// <summary>
		/// Read only when useSelectedData is set; the combatants are resolved through
		/// ORKSelectedDataHelper.GetCombatants.
		/// </summary>
		[EditorSeparator]
		[EditorCondition ("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		/// <summary>
		/// Used only when useStoreSelectedData is set, and only after all joins, with the list of
		/// combatants that joined.
		/// </summary>
		[EditorFoldout ("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		[EditorCondition ("useStoreSelectedData", true)]
		[EditorAutoInit, EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		
		[EditorHelp ("Join Turn Order", "Join the turn order of a running battle.\nThis is only used by 'Turn Based' and 'Phase' battles, allowing the combatant to perform actions in the current turn.\nPlease note that the current state of the battle and if joining the battle is animated can still lead to the combatant's first action being in the next turn.", "")]
		public bool joinTurnOrder = false;

		/// <summary>
		/// JoinBattle checks joinTurnOrder first, so this flag has an effect only when
		/// joinTurnOrder is off.
		/// </summary>
		[EditorHelp ("Set Turn Ended", "Set the combatant's turn to have ended (i.e. 'After Turn' state).", "")]
		[EditorCondition ("joinTurnOrder", false)]
		[EditorEndCondition]
		public bool setTurnEnded = false;

		[EditorHelp ("Use Selected Data", "Use combatants stored in selected data.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;

		/// <summary>
		/// Shown only in the else branch of useSelectedData, because Execute reads it only when new
		/// combatants are created.
		/// </summary>
		[EditorHelp ("New Group", "The combatant will create a new group instead of joining an existing combatant's group.", "")]
		[EditorElseCondition, EditorSeparator]
		public bool newGroup = false;

		[EditorHelp ("Faction", "Select the faction of the combatant.", "")]
		[EditorCondition ("newGroup", true)]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		[EditorSeparator]
		[EditorTitleLabel ("Group")]
		[EditorElseCondition, EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp ("Mark As Temporary", "The combatant is marked as temporary.\nTemporary combatants can be removed using the 'Remove Temporary Combatant' node.\nUse marking combatants as temporary e.g. for summon game mechanics.", "")]
		public bool markTemporary = false;

		[EditorSeparator]
		[EditorTitleLabel ("Combatant"), EditorEndCondition]
		public CombatantInit member = new CombatantInit();
		
		[EditorHelp ("Store Selected Data", "Store the combatant in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Store in Selected Data")]
		public bool useStoreSelectedData = false;

		public JoinBattleNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			// storeData stays null unless storing is enabled, so JoinBattle's null check also
			// serves as the store switch.
			List<Combatant> storeData = this.useStoreSelectedData ? new List<Combatant> () : null;
			// Combatants from selected data are joined without the spawn authority check. Creating
			// new combatants requires HasSpawnCreationAuthority; without it, nothing joins and the
			// node still finishes.
			if (this.useSelectedData)
			{
				List<Combatant> combatants = this.selectedData.GetSelectedData<Combatant> (schematic, ORKSelectedDataHelper.GetCombatants);
				for (int i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						if (this.markTemporary)
						{
							// Existing combatants are marked temporary before they join, so the
							// flag is already set when ORK.Battle.Join sees them.
							combatants[i].IsTemporary = true;
						}
						
						this.JoinBattle (schematic, combatants[i], ref storeData);
					}
				}
			}
			else if (ORK.Access.Combatant.HasSpawnCreationAuthority)
			{
				if (this.newGroup)
				{
					Group group = new Group (FactionSetting.Get (this.faction));
					// The flag is raised only while member.Create runs and is lowered before
					// JoinBattle. Creation therefore happens with it set, and the explicit join
					// below happens with it cleared.
					group.noBattleJoinFlag = true;
					Combatant combatant = this.member.Create (
						group, false, Vector3.zero);
					group.noBattleJoinFlag = false;
					if (combatant != null)
					{
						if (this.markTemporary)
						{
							combatant.IsTemporary = true;
						}
						
						this.JoinBattle (schematic, combatant, ref storeData);
					}
				}
				else
				{
					// Tries the selected combatants in order and stops at the first group that
					// yields a created combatant. With selections A, where Create returns null,
					// and then B, the new combatant joins B's group and later entries are not
					// tried.
					List<Combatant> combatants = this.usedObject.GetCombatants (schematic);
					for (int i = 0; i < combatants.Count; ++i)
					{
						if (combatants[i] != null)
						{
							// The flag is set on the group being tried and cleared again right
							// after Create, whether or not a combatant was made.
							combatants[i].Group.noBattleJoinFlag = true;
							Combatant combatant = this.member.Create(
								combatants[i].Group, false, Vector3.zero);
							combatants[i].Group.noBattleJoinFlag = false;
							if (combatant != null)
							{
								if (this.markTemporary)
								{
									combatant.IsTemporary = true;
								}
								
								this.JoinBattle (schematic, combatant, ref storeData);
								break;
							}
						}
					}
				}
			}
			
			// storeData exists whenever useStoreSelectedData is set, so its Count can be read
			// here. If no combatant joined, the selected data is left unchanged, even when the
			// change type is Clear.
			if (this.useStoreSelectedData && storeData.Count > 0)
			{
				// Clear passes null instead of the list; the other change types receive the
				// combatants that joined.
				if (ListChangeType.Clear == this.dataChange.changeType)
				{
					this.dataChange.Change (null, schematic, true);
				}
				else
				{
					this.dataChange.Change (storeData, schematic, true);
				}
			}
			
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Joins one combatant. If the schematic has a battle action and a battle grid exists, the
		/// combatant is first placed on the cell hit by the action's ray, but only if that cell is
		/// empty and not blocked. ORK.Battle.Join then runs, the combatant is recorded for storing,
		/// and the turn options are applied last.
		/// </summary>
		private void JoinBattle(Schematic schematic, Combatant combatant, ref List<Combatant> storeData)
		{
			BaseAction action = schematic.GetBattleAction ();
			if (action != null)
			{
				if (ORK.Battle.Grid != null && action.rayObject != null)
				{
					// Battle grid, set combatant to selected target grid!
					BattleGridCellComponent gridCell = action.rayObject.GetComponent<BattleGridCellComponent>();
					// If the ray object has no grid cell, or the cell is occupied or blocked, no
					// cell is set and the combatant still joins the battle.
					if (gridCell != null && gridCell.IsEmpty && !gridCell.IsBlocked)
					{
						gridCell.SetCombatant(combatant, false);
					}
				}
			}
			
			ORK.Battle.Join (combatant);
			if (storeData != null)
			{
				storeData.Add (combatant);
			}

			// Joining the turn order needs ORK.Battle.System. When it is null, the flag does
			// nothing, and setTurnEnded is not used in its place.
			if (this.joinTurnOrder)
			{
				if (ORK.Battle.System != null)
				{
					ORK.Battle.System.settings.CombatantJoinTurnOrder (combatant);
				}
			}
			else if (this.setTurnEnded)
			{
				// Sets only the turn state field, after the combatant has already joined.
				combatant.Battle.TurnState = CombatantTurnState.AfterTurn;
			}
		}
	}
	
	/// <summary>
	/// Adds already present combatants to the running battle's turn order through the battle system
	/// settings. When no battle system exists, no combatant is added and the node still continues
	/// to next.
	/// </summary>
	[NodeInfo("Battle/Combatant")]
	[EditorHelp ("Join Turn Order", "A combatant joins the turn order of a running battle.\nThis is only used by 'Turn Based' and 'Phase' battles, allowing the combatant to perform actions in the current turn.", "")]
	public class JoinTurnOrderNode: BaseSchematicNode
	{
		[EditorTitleLabel ("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public JoinTurnOrderNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.System != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants (schematic);
				for (int i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						ORK.Battle.System.settings.CombatantJoinTurnOrder (combatants[i]);
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString ();
		}
	}
	
	/// <summary>
	/// Writes AfterTurn directly into each non-null selected combatant's turn state; this node runs
	/// no other end-of-turn logic.
	/// </summary>
	[NodeInfo("Battle/Combatant")]
	[EditorHelp ("Set Turn Ended", "A combatant's turn state is set to have ended (i.e. 'After Turn' state).\nThis doesn't use the combatant's regular end turn functionality and only sets the state.", "")]
	public class SetTurnEndedNode: BaseSchematicNode
	{
		[EditorTitleLabel ("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public SetTurnEndedNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants (schematic);
			for (int i = 0; i < combatants.Count; ++i)
			{
				if (combatants[i] != null)
				{
					combatants[i].Battle.TurnState = CombatantTurnState.AfterTurn;
				}
			}
			
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString ();
		}
	}
	
	/// <summary>
	/// Removes each selected combatant from battle, optionally removing it from its group first. It
	/// can also store the removed combatants in selected data.
	/// </summary>
	[NodeInfo("Battle/Combatant")]
	[EditorHelp ("Leave Battle", "A combatant leaves the battle.", "")]
	public class LeaveBattleNode: BaseSchematicNode
	{
		[EditorFoldout ("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		[EditorCondition ("useStoreSelectedData", true)]
		[EditorAutoInit, EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		
		[EditorTitleLabel ("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp ("Remove From Group", "Remove the combatant from it's group.", "")]
		public bool removeFromGroup = false;
		
		[EditorHelp ("Destroy", "Destroy the combatant's game object.", "")]
		public bool destroy = true;
		
		/// <summary>
		/// showNotification and showConsole are passed only to the group removal, so they have no
		/// effect when removeFromGroup is off.
		/// </summary>
		[EditorHelp ("Show Notification", "The leave group notification will be displayed.", "")]
		[EditorCondition ("removeFromGroup", true)]
		public bool showNotification = true;
		
		[EditorHelp ("Show Console", "The leave group text will be displayed in the console.", "")]
		[EditorEndCondition]
		public bool showConsole = true;
		
		[EditorHelp ("Store Selected Data", "Store the combatant in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Store in Selected Data")]
		public bool useStoreSelectedData = false;

		public LeaveBattleNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<Combatant> storeData = this.useStoreSelectedData ? new List<Combatant> () : null;
			List<Combatant> combatants = this.usedObject.GetCombatants (schematic);
			for (int i = 0; i < combatants.Count; ++i)
			{
				if (combatants[i] != null)
				{
					// Group removal runs before the battle removal, and the destroy flag is passed
					// only to RemoveCombatant.
					if (this.removeFromGroup)
					{
						ORK.Access.Group.Remove (combatants[i].Group, combatants[i], true, false,
							this.showNotification, this.showConsole);
					}
					
					ORK.Battle.RemoveCombatant (combatants[i], false, this.destroy);
					
					// Every non-null combatant is stored after its removal, whatever
					// removeFromGroup and destroy are set to.
					if (storeData != null)
					{
						storeData.Add (combatants[i]);
					}
				}
			}
			
			// As in JoinBattleNode, an empty result leaves the selected data unchanged, and Clear
			// passes null instead of the list.
			if (this.useStoreSelectedData && storeData.Count > 0)
			{
				if (ListChangeType.Clear == this.dataChange.changeType)
				{
					this.dataChange.Change (null, schematic, true);
				}
				else
				{
					this.dataChange.Change (storeData, schematic, true);
				}
			}
			
			schematic.NodeFinished(this.next);
		}
	}
	
	/// <summary>
	/// Checks the turn value of the selected combatants. The value is either each combatant's own
	/// battle turn or its group's average turn. Execute goes to next when DoCheck passes and to
	/// nextFail otherwise.
	/// </summary>
	[NodeInfo(new string[]{"Battle/Combatant", "Combatant/Battle", "Check/Battle"})]
	[EditorHelp ("Check Turn", "Checks a combatant's turn.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class CheckTurnNode: BaseSchematicCheckNode
	{
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection> ();
		
		[EditorHelp ("Needed", "Either all or only one combatant's turn check must be valid.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Object")]
		public Needed needed = Needed.One;
		
		// Resolved once per execution, and the resulting list is handed directly to DoCheck.
		public SchematicObjectSelection checkObject = new SchematicObjectSelection();
		
		[EditorSeparator]
		[EditorHelp ("Use Average", "Use the average turn of the combatant's group.", "")]
		public bool useAverage = false;
		
		[EditorHelp ("Only Battle", "Only the battle members are used.\nIf disabled, the whole group will be used.", "")]
		[EditorCondition ("useAverage", true)]
		[EditorEndCondition]
		public bool onlyBattle = true;

		public CheckTurnNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck (this.checkObject.GetCombatants (schematic), schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		// Needed.One returns true at the first combatant that passes. Needed.All returns false at
		// the first that fails, and true once all have passed. An empty list returns false for
		// both. For turns 2 and 5 with a check that only 5 passes, One succeeds on the second
		// entry and All fails on the first.
		private bool DoCheck(List<Combatant> list, Schematic schematic)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					// With useAverage, onlyBattle picks the average of the group's battle members
					// instead of the average of the whole group.
					if (this.check.Check (
						this.useAverage
							? (this.onlyBattle ? list[i].Group.AverageBattleTurn : list[i].Group.AverageTurn)
							: list[i].Battle.Turn,
						schematic))
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
				
				// The loop ends only when no early return happened. For All, that means every
				// entry passed; for One, no entry passed, so the result falls through to false.
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			
			return false;
		}

		public override string GetNodeDetails()
		{
			return this.checkObject.ToString() + ": " + this.check.ToString ();
		}
	}
	
	/// <summary>
	/// Changes each target's attacked-by record, using every attacker for every target, according
	/// to changeType.
	/// </summary>
	[NodeInfo(new string[]{"Battle/Combatant", "Combatant/Battle"})]
	[EditorHelp ("Set Attacked By", "Mark that a combatant has been attacked by another combatant.\nThis can influence various things, e.g. victory gains, faction sympathy changes, etc.", "")]
	public class SetAttackedByNode: BaseSchematicNode
	{
		// The fields are initialised here rather than inline; the change type defaults to Add.
		public SetAttackedByNode()
		{
			this.target = new SchematicObjectSelection ();
			this.changeType = ListChangeType.Add;
			this.attacker = new SchematicObjectSelection ();
		}
		
		[EditorTitleLabel ("Target Combatant")]
		[EditorLabel ("This combatant will be marked as attacked by the attacker combatant.")]
		public SchematicObjectSelection target;
		
		[EditorHelp ("Change Type", "Select how the targets attacked by list will be changed:\n- Add: Adds the attacker to the list.\n- Remove: Removes the attacker from the list.\n- Clear: Removes all combatants from the list.\n- Set: Sets the attacker to be the only one in the list, removing all previously stored combatants.", "")]
		public ListChangeType changeType;

		[EditorSeparator]
		[EditorTitleLabel ("Attacker Combatant")]
		[EditorLabel ("This combatant will be used to mark the target combatant.")]
		[EditorElseCondition, EditorEndCondition]
		public SchematicObjectSelection attacker;

		public override void Execute(Schematic schematic)
		{
			List<Combatant> targetList = this.target.GetCombatants (schematic);
			// Clear ignores the attacker selection and clears each non-null target once.
			if (ListChangeType.Clear == this.changeType)
			{
				for (int i = 0; i < targetList.Count; ++i)
				{
					if (targetList[i] != null)
					{
						ORK.Access.Combatant.ClearAttackedBy (targetList[i]);
					}
				}
			}
			else
			{
				List<Combatant> attackerList = this.attacker.GetCombatants (schematic);
				for (int i = 0; i < targetList.Count; ++i)
				{
					if (targetList[i] != null)
					{
						for (int j = 0; j < attackerList.Count; ++j)
						{
							if (attackerList[j] != null)
							{
								if (this.changeType == ListChangeType.Add)
								{
									ORK.Access.Combatant.SetAttackedBy (targetList[i], attackerList[j], true);
								}
								else if (ListChangeType.Remove == this.changeType)
								{
									ORK.Access.Combatant.RemoveAttackedBy (targetList[i], attackerList[j], true);
								}
								else if (ListChangeType.Set == this.changeType)
								{
									ORK.Access.Combatant.ClearAttackedBy (targetList[i]);
									ORK.Access.Combatant.SetAttackedBy (targetList[i], attackerList[j], true);
								}
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary leaves out the attacker for Clear, because Execute does not read it in
			// that case.
			return this.target.ToString () + ": " + this.changeType.ToString ()
				+ (ListChangeType.Clear == this.changeType ? "" : " " + this.attacker.ToString());
		}
	}
	
	/// <summary>
	/// Records or clears which combatant killed each target.
	/// </summary>
	[NodeInfo(new string[]{"Battle/Combatant", "Combatant/Battle"})]
	[EditorHelp ("Set Killed By", "Mark that a combatant has been killed by another combatant.\nThis can influence various things, e.g. victory gains, faction sympathy changes, etc.", "")]
	public class SetKilledByNode: BaseSchematicNode
	{
		[EditorTitleLabel ("Target Combatant")]
		[EditorLabel ("This combatant will be marked as killed by the attacker combatant.")]
		public SchematicObjectSelection target = new SchematicObjectSelection();

		[EditorHelp ("Clear", "Removes the killed by combatant.", "")]
		public bool clear = false;

		[EditorSeparator]
		[EditorTitleLabel ("Attacker Combatant")]
		[EditorLabel ("This combatant will be used to mark the target combatant.")]
		[EditorCondition ("clear", false)]
		[EditorEndCondition]
		public SchematicObjectSelection attacker = new SchematicObjectSelection();

		public SetKilledByNode()
		{
		}

		public override void Execute(Schematic schematic)
		{
			List<Combatant> targetList = this.target.GetCombatants (schematic);
			if (this.clear)
			{
				for (int i = 0; i < targetList.Count; ++i)
				{
					if (targetList[i] != null)
					{
						// Clearing passes null as the killer to SetKilledBy.
						ORK.Access.Combatant.SetKilledBy (targetList[i], null);
					}
				}
			}
			else
			{
				List<Combatant> attackerList = this.attacker.GetCombatants (schematic);
				for (int i = 0; i < targetList.Count; ++i)
				{
					if (targetList[i] != null)
					{
						// SetKilledBy is called once for each non-null attacker in list order, so
						// the last attacker gives the final call made for each target.
						for (int j = 0; j < attackerList.Count; ++j)
						{
							if (attackerList[j] != null)
							{
								ORK.Access.Combatant.SetKilledBy (targetList[i], attackerList[j]);
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows "Clear" or the attacker selection, matching the branch Execute
			// takes.
			return this.target.ToString () + (this.clear?
				": Clear" : ": " + this.attacker.ToString());
		}
	}
}
