using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select battle actions node.
	/// </summary>
	[EditorHelp("Select Battle Actions",
		"Uses battle actions currently registered with the system to change selected data.\n" +
		"The battle actions are stored into selected data in the order they're registered with the system.\n" +
		"If an action was found/stored, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Battle/Action", "Value/Selected Data")]
	public class SelectBattleActionsNode : BaseSchematicCheckNode
	{
		#region Fields
		/// <summary>
		/// Combatant to determine relations of battle action users.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorTitleLabel("Combatant (Is Enemy Check)")]
		[EditorCondition("isEnemy", Consider.Ignore)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection enemyObject;
		
		/// <summary>
		/// The data change.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();

		/// <summary>
		/// The active state.
		/// </summary>
		[EditorHelp ("Add Active Actions", 
			"Add actions currently being performed by combatants.\n" +
			"Actions are added in the order 'Active > Casting > Scheduled' " +
			"(or reversed using 'Invert Order'), i.e. in the order they will be used " +
			"from first used to last used.")]
		[EditorFoldout("Battle Actions Settings", 
			"Define the battle actions that will be used.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool addActive = true;
		
		/// <summary>
		/// The casting state.
		/// </summary>
		[EditorHelp("Add Casting Actions", 
			"Add actions currently being casted by combatants.\n" +
			"Actions are added in the order 'Active > Casting > Scheduled' " +
			"(or reversed using 'Invert Order'), i.e. in the order they will be used " +
			"from first used to last used.")]
		public bool addCasting = true;

		/// <summary>
		/// The scheduled state.
		/// </summary>
		[EditorHelp("Add Scheduled Actions", 
			"Add actions that have been selected by combatants and are scheduled for performing.\n" +
			"Actions are added in the order 'Active > Casting > Scheduled' " +
			"(or reversed using 'Invert Order'), i.e. in the order they will be used " +
			"from first used to last used.")]
		public bool addScheduled = true;

		/// <summary>
		/// The player group state.
		/// </summary>
		[EditorHelp("Player", "Actions of the active player group will be added.", "")]
		[EditorSeparator]
		public bool player = true;
		
		/// <summary>
		/// The ally flag.
		/// </summary>
		[EditorHelp("Ally", "Actions of ally groups will be added.", "")]
		public bool ally = true;
		
		/// <summary>
		/// The enemy flag.
		/// </summary>
		[EditorHelp("Enemy", "Actions of enemy groups will be added.", "")]
		public bool enemy = true;

		/// <summary>
		/// The is enemy check.
		/// </summary>
		[EditorHelp("Is Enemy", 
			"Select if the action users are enemies of a defined combatant:\n" +
			"- Yes: The user is an enemy of the combatant.\n" +
			"- No: The user is an ally of the combatant.\n" +
			"- Ignore: Ignores the faction standings.", "")]
		public Consider isEnemy = Consider.Ignore;
		
		/// <summary>
		/// The invert order settings.
		/// </summary>
		[EditorHelp("Invert Order", 
			"Invert the order when adding the actions.\n" +
			"The last action will be added first, the first will be added last.", "")]
		[EditorSeparator]
		public bool invertOrder = false;
		
		/// <summary>
		/// The start offset.
		/// </summary>
		[EditorHelp("Start Index Offset", 
			"Define which action will be the first in the list.\n" +
			"You can use this settings to skip a defined quantity of actions at the start of the list.", "")]
		[EditorLimit(0, false)]
		public int startOffset = 0;
		
		/// <summary>
		/// The limit the list.
		/// </summary>
		[EditorHelp("Limit List Length",
			"Limit the quantity of added actions in the list.\n" +
			"If disabled, all actions will be added.", "")]
		public bool limitList = false;

		/// <summary>
		/// The quantity in the list .
		/// </summary>
		[EditorHelp("Maximum Length", 
			"The maximum added actions in the list.", "")]
		[EditorIndent]
		[EditorCondition("limitList", true)]
		[EditorEndCondition(2)]
		[EditorLimit(1, false)]
		public int listLimit = 10;
		
		/// <summary>
		/// The add sub actions flag.
		/// </summary>
		[EditorHelp("Add Sub Actions", 
			"Add actions that are added as sub actions to other actions.\n" +
			"Sub actions can be added using 'Use Battle Action' nodes.")]
		[EditorFoldout("Action Checks",
			"Filter the action list to only add defined actions.")]
		public bool addSubActions = false;
		/// <summary>
		/// Only consulted when it has entries; an empty array means every action passes the action
		/// filter.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Action Check", 
			"Add an action to check for.", "", "Remove", 
			"Remove this action check.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {
				"Action Check", "Define the action that will be checked for.", ""
			})]
		public ActionCheck[] actionCheck = new ActionCheck[0];
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.Schematics.Nodes.SelectBattleActionsNode"/> class.
		/// </summary>
		public SelectBattleActionsNode()
		{
		}

		/// <summary>
		/// Execute the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			bool success = false;
			if (this.dataChange.IsClear)
			{
				success = true;
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				// combatant check
				Combatant user = 
					(Consider.Ignore == this.isEnemy ? null :
						ObjectSelectionExtensions.GetCombatant(this.enemyObject, schematic));
				
				var actions = new List<BaseAction>();
				// Scheduled, casting and active flags are passed in that order to the call, but
				// the stored order follows the system's registration order. The limit includes
				// startOffset in the same way as the turn order node, and -1 means unlimited.
				ORK.Battle.Actions.GetActions(
					ref actions, this.addScheduled, this.addCasting, this.addActive,
					this.addSubActions, 
					(this.limitList ? this.startOffset + this.listLimit : 
						-1), 
					(this.actionCheck.Length == 0 ? null : new CheckAction(this.CheckAction)),
					new CheckCombatant((Combatant combatant) => {
			    		// If the relation to the reference combatant does not match isEnemy, the
			    		// action user is rejected before CheckUser runs. Otherwise the player,
			    		// ally or enemy flags decide.
			    		return (Consider.Ignore == this.isEnemy || null == user ||
		                	(combatant.IsEnemy(user) ? (Consider.Yes == this.isEnemy) :
							 Consider.No == this.isEnemy) ? this.CheckUser(combatant)
							: false);
					}));
				// The offset is removed before inverting, so it always skips from the start of the
				// registered order.
				if (this.startOffset > 0)
				{
					if (this.startOffset < actions.Count)
					{
						actions.RemoveRange(0, this.startOffset);
					}
					else
					{
						actions.Clear();
					}
				}
				if (this.invertOrder)
				{
					actions.Reverse();
				}
				// change data
				this.dataChange.Change(actions, schematic, true);
				// The data is changed even when the list is empty, which clears or empties the
				// target, and then the failed output runs.
				success = 0 < actions.Count;
			}
			// execute next node
			if (success)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		#region Checks
		/// <summary>
		/// Checks the action.
		/// </summary>
		/// <returns><c>true</c>, if action is supposed to be added to the current list,
		///  <c>false</c> otherwise.</returns>
		/// <param name="action">Action.</param>
		public virtual bool CheckAction(BaseAction action)
		{
			return ActionCheck.Check(this.actionCheck, action);
		}

		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant action is supposed to be added to the current list,
		///  <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckUser(Combatant combatant)
		{
			// The active player group is checked first, so its members count as player even if
			// their faction is hostile to the active group.
			if (combatant.Group == ORK.Game.ActiveGroup)
			{
				return this.player;
			}
			else if (ORK.Game.Faction.IsEnemy(combatant.Faction, ORK.Game.ActiveGroup.Faction))
			{
				return this.enemy;
			}
			else
			{
				return this.ally;
			}
		}
		#endregion
		
		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.dataChange.ToString();
		}
		#region Internal
		/// <summary>
		/// Gets the color of the editor.
		/// </summary>
		/// <value>The color of the editor.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
		#endregion
	}
}
