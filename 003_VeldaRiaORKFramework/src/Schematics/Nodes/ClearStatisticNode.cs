namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Clear statistic node.
	/// </summary>
	[EditorHelp("Clear Statistic", "Resets all or a selected game statistics to 0.")]
	[NodeInfo("Game/Statistic")]
	public class ClearStatisticNode : BaseSchematicNode
	{

		/// <summary>
		/// All game statistics will be cleared.
		/// </summary>
		[EditorHelp("Clear All", "All game statistics will be set to 0.\n" +
			"If disabled, only a selected statistic value will be set to 0.")]
		public bool all = true;

		/// <summary>
		/// Selection of the statistic.
		/// </summary>
		[EditorCondition("all", false)]
		[EditorEndCondition]
		[EditorAutoInit]		
		public StatisticSelection<SchematicObjectSelection> selection;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ClearStatisticNode"/> class.
		/// </summary>
		public ClearStatisticNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// all is true by default, so a new node clears every statistic.
			if (this.all)
			{
				ORK.Statistic.Clear();
			}
			else
			{
				// selection is auto-initialized by the editor and is only used when all is off.
				this.selection.Clear(schematic);
			}

			// Continues the same way after either kind of clear.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shows "All" instead of the selection when everything is cleared.
			return this.all ? "All" : this.selection.ToString();
		}
	}
}
