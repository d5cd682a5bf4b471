/*
 * Adds a configured number of level points to every ability held in the schematic's selected data,
 * for one combatant. Execute reads the point value first, then the abilities, then the combatant.
 * It stops early if the value is not positive, the list is empty or no combatant is found;
 * otherwise each non-null ability receives the points through CheckLevelUp. The schematic moves on
 * to the next node whether or not anything changed.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Adds level points to abilities stored in selected data.
	/// </summary>
	[EditorHelp("Ability Level Points", "Increases the level points of abilities currently stored in selected data.\nLevel points are the experience or uses needed to level up an ability.\nUsed for all level up types except 'None'.", ""), NodeInfo("Value/Selected Data", "Combatant/Ability")]
	public class AbilityLevelPointsNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Level Points", "Define the level points that will be added.\nMust be a positive value.", ""), EditorSeparator]
		public FloatValue<SchematicObjectSelection> levelPoints = new FloatValue<SchematicObjectSelection>();
		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			// The float is truncated to an int, so 2.7 adds 2 points, and anything below 1, such
			// as 0.9, becomes 0 and skips the whole update.
			int value = (int) this.levelPoints.GetValue(schematic);
			if (value > 0)
			{
				List<AbilityShortcut> list = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				if (list.Count > 0)
				{
					Combatant combatant = this.usedObject.GetCombatant(schematic);
					if (combatant != null)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null)
							{
								list[i].CheckLevelUp(combatant, value);
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shown in the editor as the selected data key, a colon and the point value.
			return this.selectedData.ToString() + ": " + this.levelPoints.ToString();
		}
	}
}
