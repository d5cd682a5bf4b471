/*
 * Sets or clears the formation of the group of each combatant resolved from the selected object.
 * Stopping passes null to the group. Otherwise the stored formation asset's settings are applied,
 * and no group is changed if no asset is stored. The node then continues with its next slot.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Formation", "Changes the formation of a combatant's group.")]
	[NodeInfo("Combatant/Formation")]
	/// <summary>
	/// Changes the formation of a combatant's group.
	/// </summary>
	public class ChangeFormationNode : BaseSchematicNode
	{
		[EditorHelp("Stop Formation", "Stops using a formation.")]
		public bool stopFormation = false;
		
		[EditorHelp("Formation", "Select the formation that will be used.")]
		[EditorCondition("stopFormation", false)]
		[EditorEndCondition]
		public AssetSelection<FormationAsset> formation = new AssetSelection<FormationAsset>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> list = this.usedObject.GetCombatants(schematic);
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// Combatants that share a group each set that group's formation again, so the
					// group ends up with the same result.
					if (this.stopFormation)
					{
						list[i].Group.SetFormation(null);
					}
					else if (this.formation.StoredAsset != null)
					{
						list[i].Group.SetFormation(this.formation.StoredAsset.Settings);
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows "Stop" or the formation, followed by the selected combatants.
			return (this.stopFormation ? "Stop" : this.formation.ToString()) + ": " + this.usedObject.ToString();
		}
	}
}
