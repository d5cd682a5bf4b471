namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	
	/// <summary>
	/// Changes the defending state of a combatant, either defending or not defending.
	/// </summary>
	[EditorHelp("Change Defending State", "Changes the defending state of a combatant, either defending or not defending.", ""), NodeInfo("Battle/Combatant", "Combatant/Battle")]
	public class ChangeDefendingStateNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant to set the defending state.
		/// </summary>
		[EditorTitleLabel("User Object")]
        public SchematicObjectSelection user =
            new SchematicObjectSelection();
		/// <summary>
		/// Define the defending state that will be set.<br/>
		/// Set to 'true' to defend or 'false' to not defend.
		/// </summary>
		[EditorFoldout("Defending State", "Define the defending state that will be set.\n" +
@"Set to 'true' to defend or 'false' to not defend.", ""), EditorEndFoldout()]
		public BoolValue<SchematicObjectSelection> isDefending = 
			new BoolValue<SchematicObjectSelection>();

        #region Execute
        /// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			List<Combatant> list = this.user.GetCombatants(schematic);
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The defending value is evaluated again for each combatant, not once for the
					// whole list.
					list[i].Battle.Defending = 
						this.isDefending.GetValue(schematic);
				}
			}
			
			// Continues even when no combatant was found.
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
			return this.user.ToString() + ": " +
				this.isDefending.ToString();
		}
		#endregion
	}
}
