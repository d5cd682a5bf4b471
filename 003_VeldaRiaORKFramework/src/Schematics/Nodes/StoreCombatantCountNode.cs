using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Stores the number of combatants in the scene into an int or float variable.
	/// </summary>
	[EditorHelp("Store Combatant Count", "Stores the number of combatants in the scene into an int or float variable.\n" +
        "The found combatants can be filtered by different settings, e.g. being enemy of a user or status conditions.", "")]
    [NodeInfo("Combatant/Combatant", "Value/Variable")]
	public class StoreCombatantCountNode : BaseSchematicNode
	{
        /// <summary>
        /// The search range settings.
        /// </summary>
		[EditorAutoInit()]
		public RangeValue range;

        /// <summary>
        /// The search position settings.
        /// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Search Position")]
		[EditorCondition("checkPosition", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public Vector3Value<SchematicObjectSelection> position;
		
		/// <summary>
		/// The used variable.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		
		/// <summary>
		/// The float operator for the variable.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        /// <summary>
        /// The use int variable flag.
        /// </summary>
        [EditorHelp("Use Int Variable", "Store the count as an int variable instead of a float variable.")]
		public bool useIntVariable = false;

        /// <summary>
        /// The combatant to check.
        /// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("User Combatant")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The check flag for range.
		/// </summary>
		[EditorHelp("Check Range", "Only search within a defined range of the user or a position.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Range Settings")]
		public bool checkRange = false;

        /// <summary>
        /// The position flag.
        /// </summary>
        [EditorHelp("From Position", "Check the range from a defined position.\n" + 
            "If disabled, the range will be checked from the user's position.", "")]
		[EditorCondition("checkRange", true)]
		public bool checkPosition = false;

        /// <summary>
        /// The search combatant settings.
        /// </summary>
		[EditorSeparator()]
		public SearchCombatantSettings search = new SearchCombatantSettings();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="StoreCombatantCountNode"/> class.
		/// </summary>
		public StoreCombatantCountNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Without a user combatant no search is done and the variable is left unchanged.
			Combatant combatant = this.userObject.GetCombatant(schematic);
			if(combatant != null)
			{
				// The position is only used when both checkRange and checkPosition are set;
				// checkPosition alone searches from the user without a range.
				List<Combatant> combatants = (this.checkRange && this.checkPosition)
					? this.search.Search(this.position.GetValue(schematic), combatant, this.checkRange ? this.range : null)
					: this.search.Search(combatant, this.checkRange ? this.range : null);
				
				// The key is evaluated once and used for every handler.
				string key = this.variable.key.GetValue(schematic);

				List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
				for(int i = 0; i < handlers.Count; i++)
				{
					if(this.useIntVariable)
                    {
                        // The count goes through floatOperator, so e.g. an add operator adds 3
                        // found combatants to the stored value instead of setting it to 3.
                        this.variable.ChangeInt(schematic, handlers[i], key, combatants.Count, this.floatOperator);
					}
					else
					{
                        this.variable.ChangeFloat(schematic, handlers[i], key, combatants.Count, this.floatOperator);
					}
				}

				// The handler list is given back to the pool after use; it must not be used after
				// this line.
				Pooling.VariableHandlerLists.Add(handlers);
			}

			// Always continues with next, even when no user combatant was found.
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.variable.ToString(); 
		}
	}
}
