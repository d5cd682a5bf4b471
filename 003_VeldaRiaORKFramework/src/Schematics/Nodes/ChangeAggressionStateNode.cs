namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	
	
	/// <summary>
	/// Changes if a combatant is aggressive or not.
	/// </summary>
	[EditorHelp("Change Aggression State", "Changes if a combatant is aggressive or not.", ""), NodeInfo("Battle/Combatant")]
	public class ChangeAggressionStateNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant to set the aggression state.
		/// </summary>
		[EditorSeparator(), EditorTitleLabel("Combatant")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();
		/// <summary>
		/// If enabled, the combatant will be set aggressive.<br/>
		/// If disabled, the combatant will be set not aggressive.
		/// </summary>
		[EditorHelp("Is Aggressive", "If enabled, the combatant will be set aggressive.\n" +
@"If disabled, the combatant will be set not aggressive.", "")]
		public bool isAggressive = false;
		/// <summary>
		/// Notify group/faction members.
		/// </summary>
		[EditorHelp("Notify Others", "Notify group/faction members.")]
		public bool notifyOthers = true;
		
		/// <summary>
		/// The aggressor if the combatant is aggressive.<br/>
		/// The aggressor will be used to notify the combatant and his group/faction.
		/// </summary>
		[EditorAutoInit(), EditorEndCondition(2)]
        public SchematicObjectSelection aggressor;
		/// <summary>
		/// Use a combatant as the aggressor.<br/>
		/// The aggressor will be used to notify the combatant and his group/faction.
		/// </summary>
		[EditorSeparator(), EditorTitleLabel("Aggressor (Combatant)"), EditorHelp("Use Aggressor", "Use a combatant as the aggressor.\n" +
		"This allows reacting to the combatant, e.g. via the move AI."), EditorCondition("isAggressive", true)]
		public bool useAggressor = false;
		/// <summary>
		/// The combatant's move AI will react to the aggressor
		/// and detect it when using 'Detect On Aggression' (move AI settings).
		/// </summary>
		[EditorHelp("React Move AI", "The combatant's move AI will react to the aggressor " +
@"and detect it when using 'Detect On Aggression' (move AI settings)."), EditorCondition("useAggressor", true)]
		public bool reactMoveAI = false;
		
		/// <summary>
		/// Flags the node to execute even when the schematic is stopped, so the aggression change
		/// is still applied.
		/// </summary>
		public ChangeAggressionStateNode()
		{
			this.executeOnStop = true;
		}
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			List<Combatant> list = this.onObject.GetCombatants(schematic);
			// The aggressor is resolved once and shared by all combatants; it stays null unless
			// both 'Is Aggressive' and 'Use Aggressor' are enabled.
			Combatant aggressor = this.isAggressive && this.useAggressor ?
				this.aggressor.GetCombatant(schematic) : null;
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The notify and move-AI flags are passed through for each combatant; null
					// entries in the selection are skipped.
					list[i].ChangeAggressionState(
                        aggressor, this.isAggressive, this.notifyOthers, this.reactMoveAI);
				}
			}
			
			// Continues even if the selection held no combatants.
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
			return onObject.ToString() + ": " +
                (this.isAggressive ? "Aggressive" : "Not Aggressive");
		}
		#endregion
	}
}
