using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for checking a combatant.
	/// </summary>
	[EditorHelp("Check Combatant", "Checks if an object is a selected combatant.\n" +
        "If the object is the selected combatant, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Combatant/Combatant", "Check/Combatant")]
	public class CheckCombatantNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		
		/// <summary>
		/// The object to check.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Check Object")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CheckCombatantNode"/> class.
		/// </summary>
		public CheckCombatantNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
        {
            bool success = false;
			// Succeeds if any non-null combatant of the selection matches; an empty selection goes
			// to Failed.
			List<Combatant> combatants = this.useObject.GetCombatants(schematic);
			for(int i = 0; i < combatants.Count; i++)
			{
				// Compares the combatant's settings, so every instance of the same combatant
				// setting counts as a match.
				if(combatants[i] != null && this.combatant.Is(combatants[i].Setting))
				{
					success = true;
					break;
				}
			}

			if(success)
			{
				// Exactly one of the two outputs is taken, never both.
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
			
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.combatant.ToString();
		}
	}
}
