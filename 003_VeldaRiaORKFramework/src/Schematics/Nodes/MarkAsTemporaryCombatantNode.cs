/*
 * Sets the temporary flag on each combatant that the schematic selection resolves to, skipping
 * null entries, and continues to the next node. The remove node in this document looks for this
 * flag when it drops combatants from their groups.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes {
	/// <summary>
	/// MarkAsTemporaryCombatant schematic node.
	/// </summary>
	[NodeInfo("Battle/Combatant",
			  "Combatant/Battle")]
	[EditorHelp("Mark As Temporary Combatant",
				"A combatant will be marked as temporary combatant.\n" +
				"Temporary combatants can be removed (e.g. at the end of a battle) by the " +
				"'Remove Temporary Combatant' node.\n" +
				"You can use marking combatants as temporary e.g. for summon game mechanics.", "")]
	public class MarkAsTemporaryCombatantNode : BaseSchematicNode
	{
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The parent schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var all = this.usedObject.GetCombatants(schematic);
			for (int i = 0; i < all.Count; ++i)
			{
				if (all[i] != null)
				{
					// Setting the flag only marks the combatant; nothing is removed or destroyed
					// here.
					all[i].IsTemporary = true;
				}
			}
			schematic.NodeFinished(this.next);
		}
	}
}
