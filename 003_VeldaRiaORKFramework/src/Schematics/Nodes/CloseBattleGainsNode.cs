namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    using VeldaRia.Makinom;
    using VeldaRia.Makinom.Schematics;
    using VeldaRia.Makinom.Schematics.Nodes;


    /// <summary>
    /// Closes a currently opened battle gains/loot dialogue.
    /// </summary>
    [EditorHelp("Close Battle Gains", "Closes a currently opened battle gains/loot dialogue.", ""), NodeInfo("Battle/Gains")]
    public class CloseBattleGainsNode : BaseSchematicNode
    {
        #region Execute
        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic to execute the node with.</param>
        public override void Execute(Schematic schematic)
        {
            // Continues straight away without waiting for the dialogues to finish closing.
            ORK.BattleEnd.CloseLootDialogues();

            schematic.NodeFinished(this.next);
        }
        #endregion
    }
}
