namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Check statistic node.
	/// </summary>
	[EditorHelp("Check Statistic", "Checks a statistic value with a defined value.\n" +
		"If the check is valid, 'Success' is executed, otherwise 'Failed'.")]
	[NodeInfo(new string[2] { "Game/Statistic", "Check/Game" })]
	public class CheckStatisticNode : BaseSchematicCheckNode
	{

		/// <summary>
		/// Selection of the statistic.
		/// </summary>
		public StatisticSelection<SchematicObjectSelection> selection = new StatisticSelection<SchematicObjectSelection>();

		/// <summary>
		/// The check of the statistic value and defined value.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Check Settings")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();


		/// <summary>
		/// Initializes a new instance of the <see cref="CheckStatisticNode"/> class.
		/// </summary>
		public CheckStatisticNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The statistic is read as an int and compared with the check's value; 'Success' uses
			// next, 'Failed' uses nextFail.
			if (this.check.Check(this.selection.Get(schematic), schematic))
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
			// Only the statistic is shown, not the check settings.
			return this.selection.ToString();
		}
	}
}
