/*
 * Raises abilities stored in selected data by one step for a combatant, using one of three routes
 * set in the editor. Spend mode calls SpendExperience on each ability, upgrade mode hands each one
 * to the action system's LevelUpgrade, and the default mode gives each ability exactly the points
 * it still lacks. Nothing happens when the list is empty or no combatant is found, and the
 * schematic continues to the next node in every case.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Levels up abilities stored in selected data.
	/// </summary>
	[EditorHelp("Ability Level Up", "Increases the level of abilities currently stored in selected data by one.\nIf the ability is an equipment ability, it's 'Learn Ability' settings will be used instead.\nCan also use 'Spend' level up type or upgrade settings of the ability.", ""), NodeInfo("Value/Selected Data", "Combatant/Ability")]
	public class AbilityLevelUpNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Use Spend", "Use 'Spend' level up, consuming a combatant's experience.\nWill only level up if the ability uses 'Spend' level up and the combatant has enough experience.", ""), EditorSeparator]
		public bool useSpend = false;
		[EditorHelp("Use Upgrade", "Use the 'Upgrade Settings' of the equipment level, consuming status value and item costs.\nWill only level up if the equipment level uses upgrades."), EditorCondition("useSpend", false), EditorEndCondition]
		public bool useUpgrade = false;
		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			List<AbilityShortcut> list = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
			if (list.Count > 0)
			{
				Combatant combatant = this.usedObject.GetCombatant(schematic);
				if (combatant != null)
				{
					// Spend is tested first, so when both flags are set only the spend route runs;
					// the editor also hides Use Upgrade while Use Spend is on.
					if (this.useSpend == true)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null)
							{
								list[i].SpendExperience(combatant);
							}
						}
					}
					else if (this.useUpgrade == true)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null)
							{
								ORK.Access.Action.LevelUpgrade(combatant, list[i], true, true);
							}
						}
					}
					else
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null)
							{
								// Passing the gap between maximum and current level points fills
								// the bar: with 100 maximum and 40 current, 60 points are added.
								list[i].CheckLevelUp(combatant, list[i].MaxLevelPoints - list[i].LevelPoints);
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
			// Only the selected data key is shown; the mode flags are not part of the node
			// details.
			return this.selectedData.ToString();
		}
	}
}
