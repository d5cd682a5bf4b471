/*
 * Schematic node that changes the experience rewards of the battle's gains for one experience
 * status value, combining the existing reward with a computed value through the selected operator.
 * The change value is evaluated once per execution. With 'For Combatant' enabled it is applied
 * separately to each combatant the object selection yields; otherwise it is applied in one call
 * without a combatant. Execution continues to the next node in every case, including when no
 * status value is selected.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Experience Rewards", "Changes experience rewards of the battle's gains.", "")]
	[NodeInfo("Battle/Gains")]
	public class ChangeExperienceRewardsNode : BaseSchematicNode
	{
		[EditorHelp("Experience Status Value", "Select the experience status value that will be used.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("For Combatant", "Only change the experience rewards for a defined combatant."
		            + "\nIf disabled, all experience rewards will be changed (also those for specific combatants).", "")]
		[EditorSeparator]
		public bool forCombatant = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("forCombatant", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorHelp("Change", "Define the value that will be used to change the experience rewards.")]
		public FloatValue<SchematicObjectSelection> change = new FloatValue<SchematicObjectSelection>();

		[EditorSeparator]
		public FloatOperator floatOperator = new FloatOperator();

		public ChangeExperienceRewardsNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.status.StoredAsset != null)
			{
				// Evaluated once, before the loop, so every listed combatant receives the same
				// change value.
				float change = this.change.GetValue(schematic);

				if (this.forCombatant == true)
				{
					// An empty list leaves the rewards unchanged, and null entries are skipped
					// below.
					List<Combatant> combatants = this.usedObject.GetCombatants(schematic);

					for (int i = 0; i < combatants.Count; i++)
					{
						if (combatants[i] != null)
						{
							ORK.Access.Battle.ChangeExperience(this.status.StoredAsset.Settings, change, this.floatOperator, combatants[i]);
						}
					}
				}
				else
				{
					ORK.Access.Battle.ChangeExperience(this.status.StoredAsset.Settings, change, this.floatOperator);
				}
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
