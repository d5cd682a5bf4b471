using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Uses combatants as selected data that are within move range and use range of a combatant's action, battle range template or a custom battle range.<br />
	/// </summary>
	[EditorHelp("Select Grid Action Range", "Uses combatants as selected data that are within move range and use range of a combatant's action, battle range template or a custom battle range.", ""),
	 NodeInfo("Battle/Grid", "Value/Selected Data")]
	public class SelectGridActionRangeNode : BaseSchematicNode
	{
		/// <summary>
		/// The data changed when finishing the node.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", ""),
		 EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange
			= new SelectedDataChange<SchematicObjectSelection>();
		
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
		/// Enemy consider setting.
		/// </summary>
		[EditorHelp("Is Enemy", "Select if the combatants are enemies of the user:\n- Yes: The combatants are enemies.\n- No: The combatants are allies.\n- Ignore: Ignores the faction standings."), EditorSeparator]
		public Consider isEnemy = Consider.Ignore;
		
		/// <summary>
		/// Dead consider setting.
		/// </summary>
		[EditorHelp("Is Dead", "Select if the combatants are dead:\n- Yes: The combatants are dead.\n- No: The combatants are alive.\n- Ignore: Ignores the death state.")]
		public Consider isDead = Consider.Ignore;
		
		/// <summary>
		/// The action range that will be used.
		/// </summary>
		[EditorSeparator]
		public UseRangeCheck<SchematicObjectSelection> useRangeCheck
			= new UseRangeCheck<SchematicObjectSelection>();
		
		/// <summary>
		/// The user combatant.
		/// </summary>
		[EditorFoldout("User (Combatant)", "Define the user combatant which's move range and actions will be used."),
		 EditorEndFoldout]
		public SchematicObjectSelection			userObject = new SchematicObjectSelection();
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public SelectGridActionRangeNode()
		{
		}
		
		/// <summary>
		/// Executes the node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// 'Clear' clears the selected data without checking any range.
			if (ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic);
			}
			else
			{
				// One list is shared by all users, so combatants reached by several users are
				// collected together.
				var combatants = new List<Combatant>();
				
				var userCombatants = this.userObject.GetCombatants(
					schematic);
				
				for (int i = 0; i < userCombatants.Count; ++i)
				{
					if (userCombatants[i] != null)
					{
						// The last argument always asks for combatants of the Yes kind of that
						// check, whatever the node settings are; only enemy and dead state can be
						// set.
						GridActionRangeHelper.GetInRange(this.moveRangeType,
							this.gridMoveSelectionAware,
							userCombatants[i], this.useRangeCheck.GetRange(
								userCombatants[i], schematic),
							ref combatants, this.isEnemy, this.isDead, Consider.Yes);
					}
				}
				
				// A single combatant is stored as one object, not as a list.
				if (combatants.Count == 1)
				{
					this.dataChange.Change(combatants[0], schematic);
				}
				else if (combatants.Count > 1)
				{
					this.dataChange.Change(combatants, schematic);
				}
			}
			
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Once the data change clears, the user and range are left out of the debug text.
			return this.dataChange + (this.dataChange.IsClear ? ""
				: " " + this.userObject + " " + this.useRangeCheck);
		}
	}
}
