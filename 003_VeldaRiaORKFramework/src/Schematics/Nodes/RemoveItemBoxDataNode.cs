using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Remove item box data.
	/// </summary>
	[EditorHelp("Remove Item Box Data", 
	            "Removes the stored content of an item box or sets the box empty, using its box ID.\n" +
	            "The box ID can be found in the item collector inspector of the item box in the scene\n" +
	            "If not set empty, the item box will be refilled when entering the scene(s) - " +
	            "if it's still in the game (e.g. due to variable conditions).", "")]
	[NodeInfo("Inventory/Item Box")]
	public class RemoveItemBoxDataNode : BaseSchematicNode
	{
		#region Variables
		[EditorHelp("All Boxes", "Removes the data from all item boxes.", "")]
		/// <summary>
		/// Option to remove the data of all item boxes.
		/// </summary>
		public bool all = false;

		[EditorSeparator]
		[EditorHelp("Box ID", "Define the box ID that will be used.\n" +
		            "Box ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The box ID of the item box.
		/// </summary>
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Set Empty", 
		            "The item box(es) will be set to be empty instead of removed.\n" +
		            "The content of the item box won't be refilled when entering the scene(s).\n" +
		            "If disabled, the data of the item box will be removed completely and it'll be refilled.", "")]
		[EditorSeparator]
		/// <summary>
		/// Option to set the box empty.
		/// </summary>
		public bool empty = false;
		#endregion

		#region Methods
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic calling the node.</param>
		public override void Execute(Schematic schematic)
		{
			if(all)
			{
				// An empty ID targets every box. Setting empty keeps an empty record so the box is
				// not refilled, while removing the data lets the box refill.
				ORK.Game.Scene.ClearBox("", empty);
			}
			else
			{
				ORK.Game.Scene.ClearBox(name.GetValue(schematic), empty);
			}
			
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Help for the editor.
		/// </summary>
		/// <returns>Details about the node.</returns>
		public override string GetNodeDetails()
		{
			// The "(empty)" suffix only appears for a named box. With All the details show just
			// "All", because the conditional expression binds before the concatenation.
			return all ? "All" : name.ToString() + (empty ? " (empty)" : "");
		}
		#endregion
	}
}
