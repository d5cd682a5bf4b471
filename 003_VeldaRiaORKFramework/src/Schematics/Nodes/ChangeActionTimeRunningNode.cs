namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	
	/// <summary>
	/// Changes if a combatant's action time is running or not.
	/// </summary>
	[EditorHelp("Change Action Time Running", "Changes if a combatant's action time is running or not.", ""), NodeInfo("Battle/Combatant")]
	public class ChangeActionTimeRunningNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant's action time is running.<br/>
		/// If disabled, the combatant's action time isn't running.
		/// </summary>
		[EditorHelp("Is Running", "The combatant's action time is running.\n" +
@"If disabled, the combatant's action time isn't running.", "")]
		public bool isRunnning = false;
		
		/// <summary>
		/// The combatant to set the action time running state.
		/// </summary>
		[EditorSeparator(), EditorTitleLabel("Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Every combatant of the selection gets the same running state; null entries are
			// skipped.
			List<Combatant> list = this.usedObject.GetCombatants(schematic);
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// Assigns the state directly rather than toggling, so running this node twice
					// leaves the same result.
					list[i].Battle.ActionTimeRunning = this.isRunnning;
				}
			}
			
			// Continues whether or not any combatant was found, so an empty selection changes
			// nothing.
			schematic.NodeFinished(this.next);
		}
		#endregion
		
		#region GetNodeDetails
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + (this.isRunnning ?
				": Is Running" : ": Is Not Running");
		}
		#endregion
	}
}
