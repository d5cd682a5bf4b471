using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Store Bestiary Count schematic node.
	/// </summary>
	[EditorHelp("Store Bestiary Count", "Stores the number of bestiary entries into a float variable.",
		"")]
	[NodeInfo("Game/Bestiary", "Value/Variable")]
	public class StoreBestiaryCountNode : BaseSchematicNode
	{
		[EditorTitleLabel("Variable Settings")]
		/// <summary>
		/// The variable.
		/// </summary>
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// The operator.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The key is resolved once, so every handler gets the same key.
			string key = this.variable.key.GetValue(schematic);
			List<VariableHandler> list = this.variable.GetHandlers(schematic);

			for (int i = 0; i < list.Count; i++)
			{
				this.variable.ChangeFloat(schematic, list[i], key, ORK.Game.Bestiary.Count, this.floatOperator);
			}

			// The handler list goes back to the pool here and must not be used after this line.
			Maki.Pooling.VariableHandlerLists.Add(list);
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.variable.ToString() + ": " + this.floatOperator;
		}
	}
}
