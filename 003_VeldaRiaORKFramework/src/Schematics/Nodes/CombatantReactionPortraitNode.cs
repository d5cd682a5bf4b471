using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for changing a combatant's reaction portrait.
	/// </summary>
	[EditorHelp("Combatant Reaction Portrait", "Changes the reaction portrait of a combatant for a defined time.", "")]
    [NodeInfo("Combatant/Combatant")]
	public class CombatantReactionPortraitNode : BaseSchematicNode
	{
        /// <summary>
        /// The combatant's portraits.
        /// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The portrait type.
        /// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type that will be used for this reaction.", "")]
		[EditorSeparator()]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

        /// <summary>
        /// The time in seconds.
        /// </summary>
		[EditorHelp("Time (s)", "The time in seconds the portrait will be visible.")]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantReactionPortraitNode"/> class.
		/// </summary>
		public CombatantReactionPortraitNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Without a selected portrait type nothing is changed, but the node still continues.
			if(this.portraitType.StoredAsset != null)
            {
                List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                // The time is only evaluated when there is at least one combatant, so an empty
                // selection never reads the value.
                if(combatants.Count > 0)
                {
                    // The time is evaluated once and shared by all combatants, so they all show
                    // the reaction for the same duration.
                    float time = this.time.GetValue(schematic);
                    for(int i = 0; i < combatants.Count; i++)
                    {
                        if(combatants[i] != null)
                        {
                            combatants[i].UI.SetReactionPortraitType(this.portraitType.StoredAsset, time);
                        }
                    }
                }
            }

			// Always continues with next, whether or not a portrait was changed.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.portraitType.ToString() + ", " + this.time.ToString() + " s"; 
		}
	}
}
