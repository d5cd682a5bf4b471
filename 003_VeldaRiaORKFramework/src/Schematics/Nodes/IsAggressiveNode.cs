namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	
	
	/// <summary>
	/// Checks if a combatant is aggressive.<br/>
	/// If the combatant is aggressive, 'Aggressive' will be executed, otherwise 'Not Aggressive'.
	/// </summary>
	[EditorHelp("Is Aggressive", "Checks if a combatant is aggressive.\n" +
@"If the combatant is aggressive, 'Aggressive' will be executed, otherwise 'Not Aggressive'.", ""), NodeInfo("Battle/Combatant", "Combatant/Battle", "Check/Battle")]
	public class IsAggressiveNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Either all or only one of the combatants must be aggressive.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the combatants must be aggressive.", "")]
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
		/// The first outcome goes to 'Aggressive' (next) and the second to 'Not Aggressive'
		/// (nextFail).
		/// </summary>
		private bool DoCheck(List<Combatant> list)
		{
			// No combatants means 'Not Aggressive', even when 'All' is needed.
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// With 'Either', the first aggressive combatant ends the check; with 'All',
					// the first non-aggressive one does.
					if (list[i].IsAggressive)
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
		
		/// <summary>
		/// Gets the node's next name by index.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			// The output names match the Execute branches: index 0 is next and index 1 is
			// nextFail.
			if (index == 0)
			{
				return "Aggressive";
			}
			else if (index == 1)
			{
				return "Not Aggressive";
			}
			
			// Any other index has no named output.
			return "";
		}
		#endregion
	}
}
