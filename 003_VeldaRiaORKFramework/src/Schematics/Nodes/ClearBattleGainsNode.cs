namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    using VeldaRia.Makinom;
    using VeldaRia.Makinom.Schematics;
    using VeldaRia.Makinom.Schematics.Nodes;

    
    /// <summary>
	/// All gains of this battle (loot, experience) that haven't been collected will be removed.
	/// </summary>
	[EditorHelp("Clear Battle Gains", "All gains of this battle (loot, experience) " +
        "that haven't been collected will be removed.", ""), NodeInfo("Battle/Gains")]
	public class ClearBattleGainsNode : BaseSchematicNode
	{
		/// <summary>
		/// Remove all loot from the battle gains.
		/// </summary>
		[EditorHelp("Clear Loot", "Remove all loot from the battle gains.", "")]
		public bool clearLoot = true;
		/// <summary>
		/// Removes all experience from the battle gains.
		/// </summary>
		[EditorHelp("Clear Experience", "Removes all experience from the battle gains.", "")]
		public bool clearExp = true;
		/// <summary>
		/// Removes all normal status values from the battle gains.
		/// </summary>
		[EditorHelp("Clear Normal SV", "Removes all normal status values from the battle gains.", "")]
		public bool clearNormalSV = true;
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Each flag clears one kind of gain on its own; everything not cleared is kept.
			ORK.Battle.Loot.Clear(this.clearLoot, this.clearExp, this.clearNormalSV);
			
			schematic.NodeFinished(this.next);
		}
		#endregion
	}
}
