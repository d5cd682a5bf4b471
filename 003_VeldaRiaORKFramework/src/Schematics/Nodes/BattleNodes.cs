using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Uses a 'Battle' component found on the selected objects or their children. If there is none,
	/// it builds a temporary battle from the combatants on those objects.
	/// </summary>
	[EditorHelp("Start Battle", "Starts a battle - the schematic continues after the battle ends.\nThe selected object must either be a combatant or have a 'Battle' component attached with a correctly set up battle.\nOnly battles between enemy factions are possible - i.e. the player can't fight an allied faction.", "")]
	[NodeInfo("Battle/Battle")]
	public class StartBattleNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		public SchematicObjectSelection					onObject = new SchematicObjectSelection();
		[EditorArray("Add Combatant", "Add a combatant (game object) that will join the battle.", "",
			"Remove", "Removes this combatant (game object).", "",
			foldout = true, 
			foldoutText = new string[] { "Combatant Object", "Define a game object with an attached combatant that will join the battle.", "" })]
		public SchematicObjectSelection[]				join = new SchematicObjectSelection[0];
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			List<GameObject> objects = this.onObject.GetObjects(schematic);
			
			// get battle component in objects or their children
			BattleComponent battle = ComponentHelper.GetInChildren<BattleComponent>(objects);
			
			if (battle == null)
			{
				// no battle component, create temp using combatants on objects
				List<Combatant> combatants = ORKComponentHelper.GetCombatants(objects);
				// With no component and no combatants there is nothing to fight, so the schematic
				// goes straight on.
				if (combatants.Count > 0)
				{
					battle = BattleComponent.CreateBattle(combatants); // temp battle
				}
			}
			
			if (battle != null)
			{
				// has battle (battle component found, or temp created)
				
				// add other combatants to join battle
				for (int i = 0; i < this.join.Length; i++)
				{
					// Selections that give no combatants are skipped. The others are added before
					// the battle starts, so they take part from the start.
					List<Combatant> joincombatants = this.join[i].GetCombatants(schematic);
					if (joincombatants.Count > 0)
					{
						battle.JoinOnStart(joincombatants);
					}
				}
				
				// The next node is only recorded here, not finished. The schematic waits and goes
				// on once the battle ends, so this must come before the battle starts.
				schematic.SetNextNode(this.next);
				// Only blocking schematics also hold back machine execution while the battle runs.
				if (schematic.IsBlocking)
				{
					// block machine execution until battle is finished
					Maki.Control.SetMachineBlock(-1);
				}
				
				// start battle
				battle.StartInteraction(schematic);
			}
			else
			{
				// no battle
				schematic.NodeFinished(this.next);
			}
		}
	}
	
	//##########
	
	[EditorHelp("Change Battle Type", "Changes the type of the running battle.", "")]
	[NodeInfo("Battle/Battle")]
	public class ChangeBattleTypeNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		public BattleSystemSelection		battleSystem = new BattleSystemSelection();

		[EditorHelp("Clear Unused Actions", "All battle actions that haven't started will be removed from the running battle.", "")]
		public bool 						clear = false;

		[EditorHelp("Stop Running Actions", "All battle actions that are currently performing will be stopped.", "")]
		public bool 						stop = false;

		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{	
			// change battle type
			ORK.Battle.ChangeType(this.battleSystem.GetBattleSystem(), this.clear, this.stop);
			
			// The change applies at once to the running battle; 'clear' and 'stop' only affect its
			// current actions.
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			return this.battleSystem + "";
		}
	}
	
	//##########
	
	[EditorHelp("Check Battle Type", "Check the type of the running battle.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Battle/Battle", "Check/Battle" })]
	public class CheckBattleTypeNode : BaseSchematicCheckNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Battle System", "Select which battle system will be used.")]
		public AssetSelection<BattleSystemAsset> 	battleSystem = new AssetSelection<BattleSystemAsset>();

		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Succeeds only when the selected system is the one the running battle uses.
			if (this.battleSystem.Is(ORK.Battle.System))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return this.battleSystem + "";
		}
	}
	
	//##########
	
	[EditorHelp("Set Battle Scene ID", "Sets or removes the scene ID of the 'Battle' component the current battle uses.\nNo scene ID is set if no 'Battle' component is involved (i.e. when using 'Real Time Battle Area' components).", "")]
	[NodeInfo("Battle/Battle")]
	public class SetBattleSceneIDNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Remove ID", "Remove/unset the scene ID of the 'Battle' component.\nThe scene ID of a battle is set after actual fighting finished, but before the battle end schematic starts, i.e. you can use this in battle end schematics to make the battle available again.", "")]
		public bool		remove = false;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Without a battle arena, as with real-time battle areas, no scene ID is changed, but
			// the node still continues.
			if (ORK.Battle.BattleArena != null)
			{
				// Passing true sets the scene ID and false removes it, so the checkbox is inverted
				// here.
				ORK.Battle.BattleArena.SetSceneID(!this.remove);
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			return this.remove ? "Remove" : "Set";
		}
	}
	
	//##########
	
	[EditorHelp("Check Battle Advantage", "Checks the battle advantage of the current battle.\nDepending on the battle advantage either 'None', 'Player' or 'Enemy' will be executed next.\nNo running battle results in 'None' advantage.", "")]
	[NodeInfo(new string[] { "Battle/Battle", "Check/Battle" })]
	public class CheckBattleAdvantageNode : BaseSchematicNode
	{
		//--------------------------------------------------

		[EditorHide()]
		public int		nextPlayer			= -1;
		[EditorHide()]
		public int		nextEnemy			= -1;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// 'None' goes to slot 0 ('next'), 'Player' to slot 1 and 'Enemy' to slot 2. The same
			// order is used in the slot methods below.
			if (ORK.Battle.Advantage == GroupAdvantageType.None)
			{
				schematic.NodeFinished(this.next);
			}
			else if (GroupAdvantageType.Player == ORK.Battle.Advantage)
			{
				schematic.NodeFinished(this.nextPlayer);
			}
			else if (GroupAdvantageType.Enemy == ORK.Battle.Advantage)
			{
				schematic.NodeFinished(this.nextEnemy);
			}
		}
		
		//--------------------------------------------------

		public override string GetNextName (int index)
		{
			if (index == 0)
			{
				return "None";
			}
			else if (index == 1)
			{
				return "Player";
			}
			else if (index == 2)
			{
				return "Enemy";
			}
			return "";
		}
		
		public override int GetNextCount ()
		{
			// Must match the three indices handled by GetNextName, GetNext and SetNext.
			return 3;
		}
		
		public override int GetNext (int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1)
			{
				return this.nextPlayer;
			}
			else if (index == 2)
			{
				return this.nextEnemy;
			}
			// An unknown index gives -1, the same value the extra slots start with before they are
			// connected.
			return -1;
		}
		
		// Indices outside 0 to 2 are ignored.
		public override void SetNext (int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				this.nextPlayer = next;
			}
			else if (index == 2)
			{
				this.nextEnemy = next;
			}
		}
	}
	
	//##########
	
	[EditorHelp("End Phase", "The phase will end after the next action finished - combatants who didn't chose an action yet will not be able to do so.\nThis will clear the current faction's remaining combatants and the currently selecting combatant.\nOnly used in 'Phase' battles - it's recommended to only use it in a schematic started by a battle action or a combatant's turn start/end schematics. Any other situation might result in unexpected behaviours or stuck battles.", "")]
	[NodeInfo("Battle/Battle")]
	public class EndPhaseNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Outside 'Phase' battles this does nothing, and the schematic still continues.
			if (ORK.Battle.IsPhase())
			{
				// clear current faction
				ORK.Battle.System.settings.ClearCurrentFaction();
			}
			
			schematic.NodeFinished(this.next);
		}
		
		//--------------------------------------------------
	}
	
	//##########
	
	[EditorHelp("End Battle", "Ends the currently running battle with a defined outcome.\nNothing happens if no battle is running.", "")]
	[NodeInfo("Battle/Battle")]
	public class EndBattleNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Outcome", "Define the outcome of the battle:\n- None: Doesn't end the battle.\n- Victory: The player won the battle.\n- Escape: The player escaped the battle.\n- Defeat: The player was defeated.\n- Leave Arena: The player escaped by leaving the battle arena.", "")]
		public BattleOutcome 	outcome = BattleOutcome.Victory;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The node does not wait for the end of the battle; it continues right after the
			// request.
			ORK.Battle.EndBattle(this.outcome);
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			return this.outcome.ToString();
		}
	}
	
	//##########
	
	[EditorHelp("Check Battle Outcome", "Checks the outcome of the current battle.\nHas next slots for each possible outcome.", "")]
	[NodeInfo(new string[] { "Battle/Battle", "Check/Battle" })]
	public class CheckBattleEndNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHide()]
		public int		nextVictory			= -1;
		[EditorHide()]
		public int		nextEscape			= -1;
		[EditorHide()]
		public int		nextDefeat			= -1;
		[EditorHide()]
		public int		nextLeaveArena		= -1;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Each outcome has its own slot. 'None' or a battle that has not finished falls
			// through to slot 0.
			if (BattleOutcome.Victory == ORK.Battle.Outcome)
			{
				schematic.NodeFinished(this.nextVictory);
			}
			else if (BattleOutcome.Escape == ORK.Battle.Outcome)
			{
				schematic.NodeFinished(this.nextEscape);
			}
			else if (BattleOutcome.Defeat == ORK.Battle.Outcome)
			{
				schematic.NodeFinished(this.nextDefeat);
			}
			else if (BattleOutcome.LeaveArena == ORK.Battle.Outcome)
			{
				schematic.NodeFinished(this.nextLeaveArena);
			}
			else
			{
				// not finished or none battle end
				schematic.NodeFinished(this.next);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return "";
		}
		
		//--------------------------------------------------

		public override string GetNextName (int index)
		{
			if (index == 0)
			{
				return "None";
			}
			else if (index == 1)
			{
				return "Victory";
			}
			else if (index == 2)
			{
				return "Escape";
			}
			else if (index == 3)
			{
				return "Defeat";
			}
			else if (index == 4)
			{
				return "Leave Arena";
			}
			return "";
		}
		
		public override int GetNextCount ()
		{
			// The five slots are in this order: None, Victory, Escape, Defeat, Leave Arena. Keep
			// this count and the indices in the three methods in step.
			return 5;
		}
		
		public override int GetNext (int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1)
			{
				return this.nextVictory;
			}
			else if (index == 2)
			{
				return this.nextEscape;
			}
			else if (index == 3)
			{
				return this.nextDefeat;
			}
			else if (index == 4)
			{
				return this.nextLeaveArena;
			}
			return -1;
		}
		
		public override void SetNext (int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				this.nextVictory = next;
			}
			else if (index == 2)
			{
				this.nextEscape = next;
			}
			else if (index == 3)
			{
				this.nextDefeat = next;
			}
			else if (index == 4)
			{
				this.nextLeaveArena = next;
			}
		}
	}
	
	//##########
	
	[EditorHelp("Block Active Time", "Blocks or unblocks progress of active time bars.\nWhen blocked, the timebars of all combatants will not increase.", "")]
	[NodeInfo("Battle/Battle")]
	public class BlockActiveTimeNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Block/Unblock", "If enabled, active time progress is blocked.\nIf disabled, active time progress is unblocked.", "")]
		public bool block = false;

		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The block stays in effect until another node clears it; this node does not restore
			// it.
			ORK.Battle.BlockTick = this.block;
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			return this.block ? "Block" : "Unblock";
		}
	}
}
