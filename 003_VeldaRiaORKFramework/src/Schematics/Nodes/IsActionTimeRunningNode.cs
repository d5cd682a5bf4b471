namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	
	
	/// <summary>
	/// Checks if a combatant's action time is running.<br/>
	/// If the combatant's action time is running, 'Success' will be executed, otherwise 'Failed'.
	/// </summary>
	[EditorHelp("Is Action Time Running", "Checks if a combatant's action time is running.\n" +
@"If the combatant's action time is running, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Battle/Combatant", 
    "Check/Battle")]
	public class IsActionTimeRunningNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Either all or only one of the combatants' action time must be running.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the combatants' action time must be running.", "")]
		public Needed needed = Needed.All;
		
		/// <summary>
		/// The combatant to check.
		/// </summary>
		[EditorSeparator(), EditorTitleLabel("Combatant")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.onObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// With 'Either', one running combatant is enough; with 'All', one stopped combatant fails
		/// it.
		/// </summary>
		private bool DoCheck(List<Combatant> list)
		{
			// An empty selection always fails, regardless of the 'Needed' setting.
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// List entries are not null-checked here, unlike the change nodes.
					if (list[i].Battle.ActionTimeRunning)
					{
						// check valid
						if (Needed.One == this.needed)
						{
							// only one needed
							return true;
						}
					}
					else if (Needed.All == this.needed)
					{
						// check failed and all must be valid
						return false;
					}
				}
				
				// Only reached under 'All' when every combatant passed.
				if (Needed.All == this.needed)
				{
					// all has to be valid
					return true;
				}
			}
			
			// check failed or check object has no combatants
			return false;
		}
		#endregion
		
		#region GetNodeDetails
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.onObject.ToString();
		}
		#endregion
	}
}
