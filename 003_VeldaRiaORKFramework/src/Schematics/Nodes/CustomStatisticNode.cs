namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Custom statistic node.
	/// </summary>
	[EditorHelp("Custom Statistic", "Adds a value to a custom statistic.")]
	[NodeInfo("Game/Statistic")]
	public class CustomStatisticNode : BaseSchematicNode
	{

		/// <summary>
		/// The index.
		/// </summary>
		[EditorHelp("Statistic Index", "The index of the custom statistic.\n" +
			"Has to be 0 or above.")]
		[EditorLabel("Only indexes of 0 and above are available.")]
		public FloatValue<SchematicObjectSelection> index = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// The value added to the statistic.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> add = new FloatValue<SchematicObjectSelection>();


		/// <summary>
		/// Initializes a new instance of the <see cref="CustomStatisticNode"/> class.
		/// </summary>
		public CustomStatisticNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Both values are cut to int toward zero, so an index of 2.9 becomes 2 and an add of
			// -1.5 becomes -1.
			ORK.Statistic.CustomChanged(
				(int)this.index.GetValue(schematic),
				(int)this.add.GetValue(schematic));

			// Goes straight on; the node has no failure output.
			schematic.NodeFinished(this.next);
		}
	}
}
