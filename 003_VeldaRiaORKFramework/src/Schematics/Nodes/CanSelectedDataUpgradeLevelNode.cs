/*
 * Schematic check node that reads level-upgradeable content from a selected data key and asks each
 * item whether the chosen combatant can upgrade its level. It continues at the success or fail
 * link depending on the Needed mode. Execute resolves the combatant and the list, and Check
 * decides the outcome.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Can Selected Data Upgrade Level", "Checks if a combatant can upgrade the level of something stored in selected data.\n"
	                                               + "E.g. Checks if the cost for an ability or equipment level upgrade are valid.\n"
	                                               + "Please note that this only uses the level upgrade system, not the experience level up system.", "")]
	[NodeInfo("Value/Selected Data")]
	public class CanSelectedDataUpgradeLevelNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("action");

		[EditorHelp("Needed", "Either all or only content stored in the selected data must be upgradeable.", "")]
		public Needed needed = Needed.One;
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant (User)")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			// The combatant and the list are read on every execution, so changes that earlier
			// nodes made to the selected data are seen here.
			if (this.Check(usedObject.GetCombatant(schematic), selectedData.GetSelectedData<ILevelUpgrade>(schematic, SelectedDataHelper.Get<ILevelUpgrade>)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		/// <summary>
		/// With One, the first upgradeable item returns true; with All, the first item that can't
		/// be upgraded returns false. Null entries are skipped, so a list of [upgradeable, null]
		/// passes All. A null combatant or an empty list returns false in both modes.
		/// </summary>
		protected virtual bool Check(Combatant combatant, List<ILevelUpgrade> list)
		{
			if (combatant != null && list != null && list.Count > 0)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null)
					{
						if (list[i].CanUpgradeLevel(combatant))
						{
							if (Needed.One == needed)
							{
								return true;
							}
						}
						else if (needed == Needed.All)
						{
							return false;
						}
					}
				}
				
				if (needed == Needed.All)
				{
					return true;
				}
			}
			
			return false;
		}

		public override string GetNodeDetails()
		{
			return this.selectedData + ": " + this.usedObject;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
