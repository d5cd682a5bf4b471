/*
 * Schematic nodes that read or change the running battle through the shared ORK.Battle state. They
 * start battles, switch or check the battle system, end a battle or check its outcome and
 * advantage, and adjust turns, turn order, escape, the camera and battle menus. Most Execute
 * methods do their work and then pass control on with schematic.NodeFinished and one of the node's
 * next slots. StartBattleNode is the exception: it stores the next node and lets the battle's
 * interaction carry the schematic on. Multi-branch nodes keep extra slots in hidden int fields
 * that start at -1, and map them through GetNextCount, GetNextName, GetNext and SetNext, which
 * must use the same index order.
 */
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
	/// Starts a battle from a Battle component found on the selected objects or their children. If
	/// there is none, it builds a temporary battle from the combatants on those objects. It then
	/// adds any extra joining combatants and starts the battle interaction with this schematic.
	/// </summary>
	[EditorHelp("Start Battle", "Starts a battle - the schematic continues after the battle ends.\nThe selected object must either be a combatant or have a 'Battle' component attached with a correctly set up battle.\nOnly battles between enemy factions are possible - i.e. the player can't fight an allied faction.", "")]
	[NodeInfo("Battle/Battle")]
	public class StartBattleNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		public SchematicObjectSelection					onObject = new SchematicObjectSelection();
		/// <summary>
		/// Each entry is resolved to combatants when the node runs. An entry that yields no
		/// combatants is skipped, so an empty array only means nobody extra joins.
		/// </summary>
		[EditorArray("Add Combatant", "Add a combatant (game object) that will join the battle.", "",
			"Remove", "Removes this combatant (game object).", "",
			foldout = true, 
			foldoutText = new string[] { "Combatant Object", "Define a game object with an attached combatant that will join the battle.", "" })]
		public SchematicObjectSelection[]				join = new SchematicObjectSelection[0];
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The selection is resolved against the running schematic, so the same node can target
			// different objects each time it executes.
			List<GameObject> objects = this.onObject.GetObjects(schematic);
			
			// get battle component in objects or their children
			BattleComponent battle = ComponentHelper.GetInChildren<BattleComponent>(objects);
			
			// Only the fallback path: a Battle component anywhere under the selected objects
			// always takes priority over building a temporary battle.
			if (battle == null)
			{
				// no battle component, create temp using combatants on objects
				List<Combatant> combatants = ORKComponentHelper.GetCombatants(objects);
				// With no combatants on the objects, battle stays null and execution drops to the
				// else branch, which simply continues the schematic.
				if (combatants.Count > 0)
				{
					// The temporary battle is built only from the combatants found on the selected
					// objects; the join list is added afterwards in the same way as for a
					// component battle.
					battle = BattleComponent.CreateBattle(combatants); // temp battle
				}
			}
			
			// Reached both when a component was found and when a temporary battle was just
			// created.
			if (battle != null)
			{
				// has battle (battle component found, or temp created)
				
				// add other combatants to join battle
				for (int i = 0; i < this.join.Length; i++)
				{
					// Each join entry is resolved separately, so one entry can add several
					// combatants at once.
					List<Combatant> joincombatants = this.join[i].GetCombatants(schematic);
					if (joincombatants.Count > 0)
					{
						// These are registered before StartInteraction below, so they are already
						// known when the battle starts.
						battle.JoinOnStart(joincombatants);
					}
				}
				
				// SetNextNode only stores the follow-up node and does not finish this one.
				// Continuing the schematic is left to the battle, so it must be set before the
				// interaction starts.
				schematic.SetNextNode(this.next);
				// Only blocking schematics lock machine execution. The lock is set before
				// StartInteraction so it is already in place when the battle begins.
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

		/// <summary>
		/// Passed as the second argument to ChangeType.
		/// </summary>
		[EditorHelp("Clear Unused Actions", "All battle actions that haven't started will be removed from the running battle.", "")]
		public bool 						clear = false;

		/// <summary>
		/// Passed as the third argument to ChangeType; it is independent of clear, so both, either
		/// or neither can be set.
		/// </summary>
		[EditorHelp("Stop Running Actions", "All battle actions that are currently performing will be stopped.", "")]
		public bool 						stop = false;

		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{	
			// change battle type
			ORK.Battle.ChangeType(this.battleSystem.GetBattleSystem(), this.clear, this.stop);
			
			// The node continues right after the change request; it does not wait for the new
			// battle system to take effect.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Concatenating with an empty string calls ToString on the selection, and a null reference
		/// gives an empty string instead of throwing.
		/// </summary>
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
			// Is compares the selected asset with the system currently set on ORK.Battle. A match
			// goes to next ('Success'); anything else goes to nextFail ('Failed').
			if (this.battleSystem.Is(ORK.Battle.System))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		// The editor summary shows the selected battle system.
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
			// When no battle arena is set, the node does nothing but still continues.
			if (ORK.Battle.BattleArena != null)
			{
				// The flag is inverted: remove false calls SetSceneID(true) to set the ID, and
				// remove true calls SetSceneID(false) to unset it.
				ORK.Battle.BattleArena.SetSceneID(!this.remove);
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			// The summary matches the inverted flag used in Execute.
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
		// nextPlayer and nextEnemy add the 'Player' and 'Enemy' exits beside the inherited next,
		// which serves as 'None'.
		[EditorHide()]
		public int		nextEnemy			= -1;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Each advantage value is sent to its own slot: None to next, Player to nextPlayer,
			// Enemy to nextEnemy.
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
			// The index order here (0 None, 1 Player, 2 Enemy) must match GetNext and SetNext, or
			// editor links would point to the wrong branch.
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
			// Indices outside 0 to 2 have no name.
			return "";
		}
		
		// Three exits: the inherited next plus the two hidden fields.
		public override int GetNextCount ()
		{
			return 3;
		}
		
		// Maps an editor slot index to the stored node index. Index 0 is the inherited next field.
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
			// Out-of-range indices report -1, the same value the hidden fields start with.
			return -1;
		}
		
		// The editor writes connections through this method. Indices outside 0 to 2 are silently
		// ignored.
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
			// Outside 'Phase' battles the node does nothing, but the schematic still continues
			// below.
			if (ORK.Battle.IsPhase())
			{
				// clear current faction
				ORK.Battle.System.settings.ClearCurrentFaction();
			}
			
			// Runs whether or not a phase battle is active.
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
			// The outcome is handed to EndBattle as configured, including None, and the schematic
			// continues at once without waiting for the battle to finish ending.
			ORK.Battle.EndBattle(this.outcome);
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			// Shows the enum member name, e.g. 'Victory'.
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
		// Together with nextVictory, these hidden fields give one exit per ending outcome; the
		// inherited next is the fallback.
		[EditorHide()]
		public int		nextEscape			= -1;
		[EditorHide()]
		public int		nextDefeat			= -1;
		[EditorHide()]
		public int		nextLeaveArena		= -1;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Outcomes are checked one at a time against the current ORK.Battle.Outcome; the first
			// match picks the slot.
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
				// Any outcome value not matched above, such as a battle that has not ended, falls
				// through to the inherited next.
				schematic.NodeFinished(this.nextLeaveArena);
			}
			else
			{
				// not finished or none battle end
				schematic.NodeFinished(this.next);
			}
		}
		
		// No summary text is shown for this node.
		public override string GetNodeDetails ()
		{
			return "";
		}
		
		//--------------------------------------------------

		public override string GetNextName (int index)
		{
			// Slot order (0 None, 1 Victory, 2 Escape, 3 Defeat, 4 Leave Arena) must stay in step
			// with GetNext and SetNext.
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
			// Indices outside 0 to 4 have no name.
			return "";
		}
		
		// Five exits: the inherited next and four outcome fields.
		public override int GetNextCount ()
		{
			return 5;
		}
		
		// Returns the stored target for a slot; index 4, for example, returns nextLeaveArena.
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
			// Unknown indices report -1.
			return -1;
		}
		
		// Indices outside 0 to 4 change nothing.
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
			// Writes the flag directly, so running the node with block false clears a block set
			// earlier.
			ORK.Battle.BlockTick = this.block;
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			// The summary mirrors the block flag.
			return this.block ? "Block" : "Unblock";
		}
	}
}

namespace VeldaRia.ORKFramework.Schematics.Nodes {

    /// <summary>
    /// Node for toggling the battle camera.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Toggle Battle Camera", "Toggle the battle camera on or off.\n" +
        "This is the same as using the (optional) toggle key in the battle camera's settings ('Battle System > Battle Camera').",
        ""
        )]
    public class ToggleBattleCameraNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// Copied as-is to ORK.BattleCamera.ToggleState: true enables and false disables, not a
        /// flip of the current state.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Enable/Disable", "If enabled, the battle camera will be enabled.\n" +
            "If disabled, the battle camera will be disabled.",
            ""
            )]
        public bool toggleState = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ToggleBattleCameraNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // A direct assignment, so running the node twice with the same value leaves the camera
            // in the same state.
            ORK.BattleCamera.ToggleState = this.toggleState;

            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // The summary shows the state that will be set, not the current one.
            return this.toggleState ? "Enable" : "Disable";
        }
    }

    /// <summary>
    /// Node for changing the selecting user in 'Phase' battles.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Phase Selecting User", "Changes a running 'Phase' battle's currently selecting user to a defined combatant.\n" +
        "Only used during 'Phase' battles and if the defined combatant is a member of the player group.",
        ""
        )]
    public class PhaseSelectingUserNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// Resolved to a single combatant when the node runs.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Combatant")]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// The constructor.
        /// </summary>
        public PhaseSelectingUserNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // Outside 'Phase' battles the selection is ignored and the schematic just continues.
            if (ORK.Battle.IsPhase()) {
                // GetCombatant resolves one combatant, so with a multi-object selection only that
                // one is used.
                Combatant combatant = usedObject.GetCombatant(schematic);
                if (combatant != null) {
                    // The combatant is handed to the phase system's CombatantClicked; whether it
                    // becomes the selecting user is decided there.
                    ORK.Battle.System.settings.CombatantClicked(combatant);
                }
            }

            // Continues whether or not the change was applied.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            return usedObject.ToString();
        }
    }

    /// <summary>
    /// Node for cancelling a 'Battle End'.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Cancel Battle End", "Cancels the end of the battle.\n" +
        "Only has an effect when used while the battle system waits for actions to finish before ending the battle.\n" +
        "E.g. use this node if you replace a member of the player group in the combatant's death schematic to cancel an occuring game over and keep the battle going.",
        ""
        )]
    public class CancelBattleEndNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// The constructor.
        /// </summary>
        public CancelBattleEndNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // Called unconditionally. Any check on whether a battle end is pending is left to
            // CancelBattleEnd.
            ORK.Battle.CancelBattleEnd();

            schematic.NodeFinished(this.next);
        }
    }

    /// <summary>
    /// Node for changing the ability to escape a battle.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Change Can Escape Battle", "Changes if the player can escape the battle.",
        ""
        )]
    public class ChangeCanEscapeBattleNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        [VeldaRia.Makinom.EditorHelpAttribute("Can Escape", "If enabled, the player can use the escape command.\n" + 
            "If disabled, escape is not available.",
            ""
            )]
        public bool canEscape = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ChangeCanEscapeBattleNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // A direct assignment to the running battle's flag; false turns escape off and true
            // turns it back on.
            ORK.Battle.CanEscape = this.canEscape;

            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // The summary shows the value that will be set.
            return this.canEscape ? "Can Escape" : "Can't Escape";
        }
    }

    /// <summary>
    /// Node for changing the random battle factor.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Change Random Battle Factor", "Changes the random battle factor.",
        ""
        )]
    public class ChangeRandomBattleFactorNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// Evaluated when the node runs, so it can come from variables or selected objects.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Random Battle Factor", "The random battle factor (%) that will be used, e.g.:\n" +
            "- 100: default chance\n" +
            "- 200: double chance\n" +
            "- 50: half chance\n" +
            "- 0: no random battles",
            ""
            )]
        public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection> factor = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection>();

        /// <summary>
        /// Defaults to 60 seconds and is also evaluated at run time.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Time (s)", "The time in seconds until the random battle factor is reset.\n" +
            "Based on game time, i.e. the time will also stop when pausing the game time.",
            ""
            )]
        public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection> time = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection>(60);

        /// <summary>
        /// The constructor.
        /// </summary>
        public ChangeRandomBattleFactorNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // Both values are read from the schematic before the call and passed together, so
            // factor and duration are always set as a pair.
            ORK.Game.SetRandomBattleFactor(
                this.factor.GetValue(schematic),
                this.time.GetValue(schematic)
                );
            
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // For example, a factor of 200 and a time of 60 give '200: 60s', with each part using
            // its value's ToString.
            return this.factor.ToString() + ": " + this.time.ToString() + "s";
        }
    }

    /// <summary>
    /// Node for changing the turn order in 'Turn Based' battles.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Turn Based Order Changes", "Change the turn order or combatants in 'Turn Based' battles.",
        ""
        )]
    public class TurnBasedOrderChangesNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {
       
        /// <summary>
        /// The user is only needed to build the value's data call and as a gate; no order change is
        /// applied to the user itself.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("User")]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// The target selection may resolve to several combatants; each one gets its order changed.
        /// </summary>
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Target")]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject2 = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// When true, targets are taken out of the order and the value and rounding fields are not
        /// read.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Remove Turn", "Removes the target from the turn order, resulting in the target skipping a turn.\n" +
            "If the target already performed his turn, nothing happens.\n" +
            "When using 'Multi Turns', the target's turn value will be reset to 0.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Order Changes")]
        public bool remove = false;
        
        /// <summary>
        /// Evaluated once per target, so a formula can give each target a different amount.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Change Value", "The value used to change the turn order.")]
        [VeldaRia.Makinom.EditorConditionAttribute("removeTurnOrder", false)]
        public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection> value = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection>();

        /// <summary>
        /// Applied to the evaluated value before it reaches OrderChange.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Result Rounding", "Rounds the result of the turn order change.\n" +
            "- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
            "- None: No rounding.\n" +
            "- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
            "- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
            "- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).",
            ""
            )]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        public VeldaRia.Makinom.Rounding rounding = VeldaRia.Makinom.Rounding.Default;

        /// <summary>
        /// The constructor.
        /// </summary>
        public TurnBasedOrderChangesNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {
            
            // Only 'Turn Based' battles are changed; in other battle types the node just
            // continues.
            if (ORK.Battle.IsTurnBased()) {
                // If the user cannot be resolved, no target is touched at all.
                Combatant combatant = usedObject.GetCombatant(schematic);
                if (combatant != null) {
                    System.Collections.Generic.List<Combatant> combatants = usedObject2.GetCombatants(schematic);
                    for (int i = 0; i < combatants.Count; i++) {
                        // Null entries in the target list are skipped and do not stop the loop.
                        if (combatants[i] != null) {

                            // Removal and value change are exclusive per node run; the same mode
                            // applies to every target.
                            if (remove) {
                                ORK.Battle.System.settings.RemoveFromOrder(combatants[i]);
                            } else {
                                // A DataCall holding user and the current target is built only
                                // when the value needs one; otherwise null is passed. The result
                                // is then rounded, e.g. 2.7 with Floor becomes 2, and passed to
                                // OrderChange for that target.
                                ORK.Battle.System.settings.OrderChange(
                                    combatants[i],
                                    VeldaRia.Makinom.ValueHelper.GetRounded(
                                        this.value.GetValue(
                                        this.value.NeedsCall ? new VeldaRia.Makinom.DataCall(combatant, combatants[i], schematic.Variables, schematic.SelectedData) : null
                                            ),
                                        this.rounding
                                        )
                                    );
                            }
                        }
                    }
                }
            }
            
            // Continues in every case, including when nothing was changed.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // Shows the user selection, then either 'Remove' or the value's text.
            return this.usedObject.ToString() + ": " + (remove ? "Remove" : this.value.ToString());
        }
    }

    /// <summary>
    /// Node for reopening a battle menu.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Reopen Battle Menu", "Reopens the battle menu that started this schematic.\n" +
        "Only available if the schematic was started by a battle menu.\n" +
        "If the battle menu found (i.e. schematic started by a battle menu), 'Success' will be executed, otherwise 'Failed'.",
        ""
        )]
    public class ReopenBattleMenuNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicCheckNode {

        /// <summary>
        /// Chooses between ShowReset and Back on the found menu.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Reset Battle Menu", "The battle menu will reset when opening again (i.e. starting from it's root menu).\n" +
            "If disabled, the battle menu will restore the previously opened menu."
            )]
        public bool reset = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ReopenBattleMenuNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {
            
            // Looks up the battle menu linked to this schematic. A schematic not started by a
            // battle menu gets null here.
            VeldaRia.ORKFramework.UI.ActiveBattleMenu menu = schematic.GetBattleMenu();
            if (menu != null) {

                // reset true reopens from the root through ShowReset; false calls Back, which
                // restores the previously opened menu.
                if (this.reset) {
                    menu.ShowReset();
                } else {
                    menu.Back();
                }

                // 'Success' is taken only after the menu has been told to reopen.
                schematic.NodeFinished(this.next);
            } else {
                // Without a battle menu nothing is reopened and 'Failed' is taken.
                schematic.NodeFinished(this.nextFail);
            }
        }
    }

    /// <summary>
    /// Node for stopping a combatant's target selection.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Stop Target Selection", "Ends a combatant's active target selection (including any cell selections).\n" +
        "Please note that this can lead to returning to the previous battle menu selection, depending on how the target selection was started.",
        ""
        )]
    public class StopTargetSelectionNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// When true, the combatant selection below is ignored and the current menu user is used
        /// instead.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Use Active Menu", "Use the currently active battle menu's user.")]
        public bool useActiveMenu = true;

        /// <summary>
        /// Only read when useActiveMenu is false; it may resolve to several combatants.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Combatant")]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        [VeldaRia.Makinom.EditorConditionAttribute("useActiveMenu", false)]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// The constructor.
        /// </summary>
        public StopTargetSelectionNode() {
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {
            
            // The two sources are exclusive: either the single active menu user or every combatant
            // from the selection.
            if (this.useActiveMenu) {
                Combatant combatant = ORK.Battle.GetMenuUser();
                // Both the user and its battle menu must exist; if either is missing, nothing is
                // stopped.
                if (combatant != null && combatant.Battle.BattleMenu != null) {
                    combatant.Battle.BattleMenu.StopTargetSelection();
                }
            } else {
                System.Collections.Generic.List<Combatant> combatants = usedObject.GetCombatants(schematic);
                for (int i = 0; i < combatants.Count; i++) {
                    // Combatants without a battle menu, and null entries, are skipped
                    // individually.
                    if (combatants[i] != null && combatants[i].Battle.BattleMenu != null) {
                        combatants[i].Battle.BattleMenu.StopTargetSelection();
                    }
                }
            }

            // Continues whether or not any target selection was stopped.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // The summary names the source that Execute will use.
            return this.useActiveMenu ? "Active Battle Menu User" : this.usedObject.ToString();
        }
    }

    /// <summary>
    /// Node for checking the current battle turn.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Battle/Battle")]
    [VeldaRia.Makinom.EditorHelpAttribute("Check Battle Turn", "Checks the current battle turn (independent of combatants).\n" +
        "If the check is valid, 'Success' will be executed next, otherwise 'Failed'.\n" +
        "Please note that battle turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles.\n" +
        "In 'Active Time' battles, a battle turn lasts until each combatant (that's able to) has performed 1 action.",
        ""
        )]
    public class CheckBattleTurnNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicCheckNode {

        /// <summary>
        /// Applied to ORK.Battle.Turn before the check. With a modulo by 2, turn 4 becomes 0 and
        /// turn 5 becomes 1.
        /// </summary>
        [VeldaRia.Makinom.EditorLabelAttribute("The current battle turn will be changed by the defined math function.\n" +
            "E.g. use 'Modulo (%)' to check for every defined turns (is equal 0), e.g. every 2nd turn via a divisor of 2.")]
        public VeldaRia.Makinom.MathFunction mathFunction = new VeldaRia.Makinom.MathFunction();

        /// <summary>
        /// Compares the transformed turn. Checking 'equal 0' after modulo 2 therefore passes on
        /// turns 2, 4, 6 and so on.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Check Type", "Checks if the value is equal, not equal, less or greater than a defined value.\n" +
            "Range inclusive checks if the value is between two defined values, including the values.\n" +
            "Range exclusive checks if the value is between two defined values, excluding the values.\n" +
            "Approximately checks if the value is similar to the defined value.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        public VeldaRia.Makinom.ValueCheck<VeldaRia.Makinom.Schematics.SchematicObjectSelection> check = new VeldaRia.Makinom.ValueCheck<VeldaRia.Makinom.Schematics.SchematicObjectSelection>();

        /// <summary>
        /// The constructor.
        /// </summary>
        public CheckBattleTurnNode() {
        }
        
        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // The raw turn goes through the math function first and the result is passed to check.
            // True goes to next ('Success'), false to nextFail ('Failed').
            if (this.check.Check(this.mathFunction.Use(ORK.Battle.Turn), schematic)) {
                schematic.NodeFinished(this.next);
            } else {
                schematic.NodeFinished(this.nextFail);
            }
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // Shows the math function followed by the check, separated by a space.
            return this.mathFunction.ToString() + " " + this.check.ToString();
        }

        /// <summary>
        /// Gets the node's editor color.
        /// </summary>
        public override UnityEngine.Color EditorColor {
            // Draws this node in the editor's value-node colour.
            get { return VeldaRia.Makinom.Maki.EditorSettings.valueNodeColor; }
        }
    }
}
