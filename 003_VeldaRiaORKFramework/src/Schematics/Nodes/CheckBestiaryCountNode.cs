using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Bestiary Count Check schematic node.
	/// </summary>
	[EditorHelp("Check Bestiary Count", "Checks the number entries added to the bestiary.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.",
		"")]
	[NodeInfo("Game/Bestiary", "Check/Game")]
	public class CheckBestiaryCountNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The count to check.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The entry count is read each time the node runs. A passing check goes to Success
			// (next), and a failing one goes to Failed (nextFail).
			if (this.check.Check(ORK.Game.Bestiary.Count, schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.check.ToString();
		}
	}
}
