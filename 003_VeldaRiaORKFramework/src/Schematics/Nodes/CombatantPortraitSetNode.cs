using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for changing a combatant's portrait set temporarily.
	/// </summary>
	[EditorHelp("Combatant Portrait Set", "Changes the portrait set of a combatant.\n" + 
		"Will only stay when using random portrait sets, otherwise the used conditions will kick in at some point.", "")]
    [NodeInfo("Combatant/Combatant")]
	public class CombatantPortraitSetNode : BaseSchematicNode
	{
        /// <summary>
        /// The combatant's portraits.
        /// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// The random portrait set flag.
		/// </summary>
		[EditorHelp("Random", "Use a random set (defined in the combatant's settings).\nIf disabled, uses the portrait set of a defined index.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Portrait Set")]
		public bool random = true;

		/// <summary>
		/// The portrait set index if not using a random set.
		/// </summary>
		[EditorHelp("Portrait Set Index", "Define the portrait set index that will be used.")]
		[EditorCondition("random", false)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantPortraitSetNode"/> class.
		/// </summary>
		public CombatantPortraitSetNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
            // Every non-null combatant of the selection is changed, not only the first.
            List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            for(int i = 0; i < combatants.Count; i++)
            {
                if(combatants[i] != null)
                {
                    if(this.random)
                    {
                        // A random set stays; an index set may be replaced later by the portrait
                        // set conditions.
                        combatants[i].UI.RandomPortraitIndex();
                    }
                    else
                    {
                        // The float is truncated toward zero, e.g. 2.9 becomes index 2 and -0.5
                        // becomes 0.
                        combatants[i].UI.PortraitIndex = (int)this.value.GetValue(schematic);
                    }
                }
            }

			// Always continues with next, even when the selection is empty.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + (this.random ? "Random" : this.value.ToString()); 
		}
	}
}
