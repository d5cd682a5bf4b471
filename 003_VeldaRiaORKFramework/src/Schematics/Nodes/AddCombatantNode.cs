/*
 * Turns the game objects picked by the node into combatants, but only where spawn creation
 * authority is held and only for objects that don't carry a CombatantComponent yet. With selected
 * data, the stored combatants are handed out in order, one per eligible object, until the stored
 * list runs out. Without it, a new combatant is created for each eligible object. Either way the
 * combatant is bound to its object, its group gets the node's battle system, and the schematic
 * then moves on to the next node.
 */
using System;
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
	[EditorHelp("Add Combatant", "Adds a combatant to a game object.\nThis is only done if the game object doesn't already have a combatant.")]
	[NodeInfo("Combatant/Spawn")]
	/// <summary>
	/// Adds a combatant to a game object.
	/// </summary>
	public class AddCombatantNode : BaseSchematicNode
	{
		[EditorTitleLabel("Object Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public BattleSystemSelection battleSystem = new BattleSystemSelection();
		
		[EditorHelp("Use Selected Data", "Use combatants stored in selected data.")]
		public bool useSelectedData = false;
		
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorHelp("Faction", "Select the faction the combatant will be part of.")]
		[EditorElseCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		[EditorEndCondition]
		public CombatantInit combatantSetting = new CombatantInit();
		
		public override void Execute(Schematic schematic)
		{
			// Without spawn creation authority nothing is added, but the node still finishes
			// below, so the schematic keeps running.
			if (ORK.Access.Combatant.HasSpawnCreationAuthority)
			{
				List<GameObject> list = this.usedObject.GetObjects(schematic);
				
				if (this.useSelectedData)
				{
					List<Combatant> storedCombatants = this.selectedData.GetSelectedData<Combatant>(schematic, ORKSelectedDataHelper.GetCombatants);
					
					if (storedCombatants.Count > 0)
					{
						// This index into storedCombatants only advances when an eligible object
						// takes one. Example: objects A (already a combatant), B and C with one
						// stored combatant X: A is skipped, B gets X, and C hits the break.
						int count = 0;
						
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null &&
							    list[i].GetComponent<Components.CombatantComponent>() == null)
							{
								if (count < storedCombatants.Count)
								{
									// A null stored entry still uses up its slot, so the object it
									// was meant for stays without a combatant.
									Combatant combatant = storedCombatants[count++];
									if (combatant != null)
									{
										combatant.GameObject = list[i];
										combatant.Group.BattleSystem = this.battleSystem.GetBattleSystem();
									}
								}
								else
								{
									// no more combatants
									break;
								}
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null &&
						    list[i].GetComponent<Components.CombatantComponent>() == null)
						{
							// Each object gets a new group of the selected faction, and the
							// combatant is created at that object's position.
							Combatant combatant = this.combatantSetting.Create(new Group(FactionSetting.Get(this.faction)), true, list[i].transform.position);
							if (combatant != null)
							{
								combatant.GameObject = list[i];
								combatant.Group.BattleSystem = this.battleSystem.GetBattleSystem();
							}
						}
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The editor summary shows the used objects and the combatant setup.
			return this.usedObject.ToString() + ": " + this.combatantSetting.ToString();
		}
	}
}
