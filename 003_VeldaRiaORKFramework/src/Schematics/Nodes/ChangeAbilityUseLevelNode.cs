/*
 * Sets or shifts the use level of abilities, taken either from selected data or by looking up one
 * chosen ability asset on each selected combatant. With add on, the configured level is passed as
 * a delta to ChangeUseLevel together with the loop flag. With add off, it is assigned directly to
 * UseLevel. When neither source yields abilities nothing changes, and the schematic continues to
 * the next node in every case.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes the use level of an ability.
	/// </summary>
	[EditorHelp("Change Ability Use Level", "Changes the use level of an ability.", ""), NodeInfo("Combatant/Ability")]
	public class ChangeAbilityUseLevelNode : BaseSchematicNode
	{
		[EditorCondition("useSelectedData", true), EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Use Level", "Define the use level that the ability will be set to.", "")]
		public int useLevel = 1;
		/// <summary>
		/// With add on, a use level of -1 lowers the current level by one instead of setting it to
		/// -1.
		/// </summary>
		[EditorHelp("Add To Current", "Add the defined use level to the current use level.\nPositive values will increase, negative decrease the use level.", "")] 
		public bool add = false;
		/// <summary>
		/// Only shown and used when adding.
		/// </summary>
		[EditorHelp("Loop", "The use level will loop when exceeding the min/max level.", "")]
		[EditorCondition("add", true), EditorEndCondition]
		public bool loop = false;
		[EditorSeparator, EditorTitleLabel("Ability Settings")]
		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", "")]
		public bool useSelectedData = false;
		[EditorHelp("Ability", "Select the ability that will be used.", "")]
		[EditorElseCondition]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		[EditorSeparator, EditorTitleLabel("Combatant"), EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData == true)
			{
				List<AbilityShortcut> list = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				for (int i = 0; i < list.Count; i++)
				{
					if (this.add == true)
					{
						list[i].ChangeUseLevel(this.useLevel, this.loop);
					}
					else
					{
						list[i].UseLevel = this.useLevel;
					}
				}
			}
			else if (this.ability.StoredAsset != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						// If the lookup returns null, the combatant doesn't have this ability and
						// is skipped, so only combatants that have it are changed.
						AbilityShortcut ability = combatants[i].Abilities.Get(this.ability.StoredAsset.Settings, true);
						if (ability != null)
						{
							if (this.add == true)
							{
								ability.ChangeUseLevel(this.useLevel, this.loop);
							}
							else
							{
								ability.UseLevel = this.useLevel;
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
			// For example, an ability asset with use level 2 and add on reads as the combatant,
			// the ability, then ": 2 (add)".
			return (this.useSelectedData == true ? this.selectedData.ToString() : this.usedObject.ToString() + ", " + this.ability.ToString()) + ": " + this.useLevel + (this.add == true ? " (add)" : "");
		}
	}
}
