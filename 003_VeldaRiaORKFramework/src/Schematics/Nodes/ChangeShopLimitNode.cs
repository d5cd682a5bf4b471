/*
 * Changes the stored space limit of the shop named by the shop ID. The configured float operator
 * is applied to the current limit, and the result is rounded. If no data is stored under the ID,
 * nothing changes, but the schematic still continues on 'next'.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Change Shop Limit", "Changes the space limit of a shop.", "")]
	[NodeInfo("UI/Shop")]
	public class ChangeShopLimitNode : BaseSchematicNode
	{
		#region Fields

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Space Limit Change")]
		public FloatOperator op = FloatOperator.Set;
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Applied after the operator, to the combined result. Example: Set with a value of 14.2
		/// and Ceil stores 15.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the space limit change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- " +
			"Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			var shopData = ORK.Game.Scene.GetShop(
				this.sceneID.GetValue(schematic));

			if (shopData != null)
			{
				var currentValue = shopData.SpaceLimit;
				// Works on a local copy of the limit. The shop changes only when the rounded
				// result is assigned back.
				this.op.Use(
					ref currentValue,
					this.value.GetValue(schematic));
				shopData.SpaceLimit = ValueHelper.GetRounded(
					currentValue,
					this.rounding);
			}

			schematic.NodeFinished(this.next);
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		public override string GetNodeDetails()
		{
			// The summary reads as the ID, the operator and the value.
			return (this.sceneID + " " + this.op + " " + this.value);
		}

		#endregion
	}
}
