namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom;
    using VeldaRia.Makinom.Schematics.Nodes;
	
	
	/// <summary>
	/// Collect the battle gains (loot, experience) 
	/// and optionally display the loot/gains and level up texts.
	/// </summary>
	[EditorHelp("Collect Battle Gains", "Collect the battle gains (loot, experience) " +
        "and optionally display the loot/gains and level up texts.", ""), NodeInfo("Battle/Gains")]
	public class CollectBattleGainsNode : BaseSchematicNode
	{
		/// <summary>
		/// Holds the collection and display options; 'display' decides whether waiting is possible.
		/// </summary>
		public CollectBattleGainsSettings<SchematicObjectSelection> collectGains =
			new CollectBattleGainsSettings<SchematicObjectSelection>();
		
		/// <summary>
		/// Wait for the battle gains dialogue to be closed (if displayed).
		/// </summary>
		[EditorHelp("Wait", "Wait for the battle gains dialogue to be closed (if displayed).", ""), EditorSeparator(), EditorCondition("collectGains.display", true), EditorEndCondition()]
		public bool wait = true;
		/// <summary>
		/// The battle gains collection is used as an immediate collection.
		/// </summary>
		[EditorHelp("Is Immediate Collection", "The battle gains collection is used as an immediate collection.")]
		public bool isImmediateCollection = false;
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Without loot the gains are not collected, and the node continues at once.
			if (ORK.Battle.Loot.Has)
			{
				Notify notify = null;
				
				// The callback is created only when waiting on a shown dialogue, so that the node
				// finishes from the dialogue's close rather than here.
				if (this.collectGains.display && this.wait)
				{
					notify = delegate()
					{
						schematic.NodeFinished(this.next);
					};
				}
				
				this.collectGains.CollectGains(schematic, notify,
					this.isImmediateCollection);
				
				// This is the exact opposite of the callback condition, so the node finishes
				// exactly once, either here or through the callback.
				if (!this.collectGains.display || !this.wait)
				{
					schematic.NodeFinished(this.next);
				}
			}
			else
			{
				// no loot
				schematic.NodeFinished(this.next);
			}
		}
		#endregion
		
		#region GetNodeDetails
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The editor shows 'Wait' only when the node actually waits.
			return this.collectGains.display && this.wait ? "Wait" : "";
		}
		#endregion
	}
}
