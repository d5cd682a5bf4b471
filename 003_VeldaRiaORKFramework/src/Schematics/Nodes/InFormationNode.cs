/*
 * Checks the formation state of the selected combatants and continues with Success or Failed. A
 * combatant passes only if its group is in formation. Then, depending on the settings, either the
 * combatant itself must be part of that formation, or any formation counts, or the group's
 * formation must match the selected asset's settings. The Needed setting decides whether one
 * passing combatant is enough or all must pass. Null entries are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("In Formation", "Checks if a combatant's group currently is in any or a defined formation, or checks if a combatant is part of a formation.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Combatant/Formation", "Check/Combatant")]
	/// <summary>
	/// Checks if a combatant or his group is in a formation.
	/// </summary>
	public class InFormationNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Combatant", "Checks if the combatant is part of a formation.\nOtherwise checks if the group is in formation.")]
		public bool checkCombatant = false;
		
		[EditorHelp("Any Formation", "Checks if the user's group is in any formation.")]
		[EditorCondition("checkCombatant", false)]
		public bool anyFormation = true;
		
		[EditorHelp("Formation", "Select the formation that will be used.")]
		[EditorCondition("anyFormation", false)]
		[EditorEndCondition(2)]
		public AssetSelection<FormationAsset> formation = new AssetSelection<FormationAsset>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Needed", "Either all or only one of the combatants/groups must be in a formation.")]
		public Needed needed = Needed.All;
		
		public override void Execute(Schematic schematic)
		{
			if (DoCheck(this.usedObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		private bool DoCheck(List<Combatant> list)
		{
			bool found = false;
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// If no formation asset is stored and neither Check Combatant nor Any
					// Formation is on, every combatant fails this test.
					if (list[i].Group.InFormation &&
					    (this.checkCombatant ? list[i].Group.IsInFormation(list[i]) :
					     this.anyFormation || (this.formation.StoredAsset != null && list[i].Group.IsFormation(this.formation.StoredAsset.Settings))))
					{
						// With One, the first pass ends the check with true. With All, the first
						// failure returns false. Example: All with [A passes, B fails] returns
						// false at B.
						if (Needed.One == this.needed) return true;
						found = true;
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			
			// This is reached when no early return fired. An empty or all-null list gives false
			// here even with All, because found is never set.
			return found;
		}
		
		public override string GetNodeDetails()
		{
			// The summary leaves out the formation part when single combatants are checked.
			return this.usedObject.ToString() + (this.checkCombatant ? "" : this.anyFormation ? ": Any" : ": " + this.formation.ToString());
		}
	}
}
