/*
 * Schematic node that adds a reward for a 'Normal' type status value to the current battle's
 * gains, then continues to the next node. With no status value selected it does nothing but
 * continue.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add Normal SV Reward", "Adds additional 'Normal' status value rewards to the battle's gains.", "")]
	[NodeInfo("Battle/Gains")]
	public class AddNormalSVRewardNode : BaseSchematicNode
	{
		[EditorHelp("Normal Status Value", "Select the 'Normal' type status value that will be used.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorSeparator]
		[EditorHelp("Reward Value", "Define the value that will be added as reward.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		public AddNormalSVRewardNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.status.StoredAsset != null)
			{
				// The float reward is cast to int, which truncates toward zero, so 2.9 adds 2 and
				// -1.5 adds -1.
				ORK.Access.Battle.AddNormalStatusValue(this.status.StoredAsset.Settings, (int)this.value.GetValue(schematic));
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.status + ": " + this.value;
		}
	}
}
