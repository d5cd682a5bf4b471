namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Store statistic value node.
	/// </summary>
	[EditorHelp("Store Statistic Value", "Stores a selected statistic value into an int variable.")]
	[NodeInfo(new string[2] { "Game/Statistic", "Value/Variable" })]
	public class StoreStatisticValueNode : BaseSchematicNode
	{

		/// <summary>
		/// Selection of the statistic.
		/// </summary>
		public StatisticSelection<SchematicObjectSelection> selection = new StatisticSelection<SchematicObjectSelection>();

		/// <summary>
		/// Variable settings.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// The float operator type.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());


		/// <summary>
		/// Initializes a new instance of the <see cref="StoreStatisticValueNode"/> class.
		/// </summary>
		public StoreStatisticValueNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Read once, so every handler gets the same value.
			int value = this.selection.Get(schematic);
			// The key is resolved once and shared by all handlers.
			string key = this.variable.key.GetValue(schematic);

			// The list comes from a pool and goes back to it below, so it must not be kept after
			// this method.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				// The operator defaults to set, so the variable is overwritten unless another
				// operator is chosen.
				this.variable.ChangeInt(schematic, handlers[i], key, value, this.floatOperator);
			}

			// Returned to the pool after the loop; using handlers after this line may see a reused
			// list.
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.variable.ToString() + ": " + this.selection.ToString();
		}
	}
}
