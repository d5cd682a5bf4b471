/*
 * Schematic node that changes the 'Normal' status value rewards of the battle's gains by applying
 * the selected operator with a computed float value, then continues to the next node. Nothing is
 * changed if no status value is selected. Unlike the 'Change Experience Rewards' node, it has no
 * per-combatant option.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Normal SV Rewards", "Changes 'Normal' status value rewards of the battle's gains.", "")]
	[NodeInfo("Battle/Gains")]
	public class ChangeNormalSVRewardsNode : BaseSchematicNode
	{
		[EditorHelp("Normal Status Value", "Select the 'Normal' type status value that will be used.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		[EditorSeparator]
		[EditorHelp("Change", "Define the value that will be used to change the experience rewards.")]
		public FloatValue<SchematicObjectSelection> change = new FloatValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		public FloatOperator floatOperator = new FloatOperator();

		public ChangeNormalSVRewardsNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.status.StoredAsset != null)
			{
				// The change is passed as a float, without the int cast used by the 'Add Normal SV
				// Reward' node, so fractional values are passed through uncast.
				ORK.Access.Battle.ChangeNormalStatusValue(this.status.StoredAsset.Settings, 
				                                          this.change.GetValue(schematic),
				                                          this.floatOperator);
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.status + ": " + this.floatOperator + " " + this.change;
		}
	}
}
