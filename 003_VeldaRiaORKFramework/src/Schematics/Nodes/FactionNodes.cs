/*
 * Provides three schematic nodes that work on combatant factions: one reassigns the faction of the
 * groups of selected combatants, one tests whether a combatant's faction matches a chosen faction,
 * and one compares the sympathy between two factions. Each node resolves combatants through a
 * SchematicObjectSelection against the running schematic. Each ends by handing control back
 * through schematic.NodeFinished, using next for success and nextFail for failure in the check
 * nodes.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Faction", "Changes the faction of a combatant's group.", "")]
	[NodeInfo("Combatant/Faction")]
	public class ChangeFactionNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Faction", "Select the faction the combatant's group will change to.", "")]
		[EditorSeparator()]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		public ChangeFactionNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Without a selected faction asset no combatant is touched, but the node still
			// continues through next.
			if (this.faction.StoredAsset != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					// Only combatants whose group already has a faction are changed; a group with
					// a null faction is skipped rather than given one.
					if (combatants[i] != null && combatants[i].Group.Faction != null)
					{
						// The faction is set on the group, not the combatant, so all members of
						// that group change together; several selected combatants in one group
						// just assign the same value again.
						combatants[i].Group.Faction = this.faction.StoredAsset.Settings;
					}
				}
			}
			// Reached in every case, so this node never takes a failure branch.
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.faction.ToString();
		}
	}
}

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Faction", "Checks the faction of a combatant.\nIf the faction equals a defined faction, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Faction", "Check/Combatant")]
	public class CheckFactionNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Faction", "Select the faction that will be checked for.", "")]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		public CheckFactionNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			Combatant combatant = null;
			// Only the first non-null combatant is checked; an empty or all-null list leaves
			// combatant null and leads to Failed.
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i] != null)
				{
					combatant = combatants[i];
					break;
				}
			}
			// The selected asset decides equality through Is, given the group's current faction.
			if (combatant != null && this.faction.Is(combatant.Group.Faction))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.faction.ToString();
		}
	}
}

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Faction Sympathy", "Checks the sympathy a faction has for another faction.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Faction", "Check/Combatant")]
	public class CheckFactionSympathyNode : BaseSchematicCheckNode
	{
		[EditorHelp("Use Game Object", "Use the faction of a game object (combatant).", "")]
		[EditorTitleLabel("Check Faction")]
		public bool useGameObject = false;
		
		[EditorTitleLabel("Combatant")]
		[EditorCondition("useGameObject", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Faction", "Select the faction that will be checked.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		
		[EditorHelp("Use Game Object", "Use the faction of a game object (combatant).", "")]
		[EditorTitleLabel("Check Sympathy For")]
		[EditorSeparator()]
		public bool useGameObject2 = false;
		
		[EditorTitleLabel("Combatant")]
		[EditorCondition("useGameObject2", true)]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		
		[EditorHelp("Faction", "Select the faction that will be checked for.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public AssetSelection<FactionAsset> faction2 = new AssetSelection<FactionAsset>();
		
		[EditorSeparator()]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		
		public CheckFactionSympathyNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// The first faction comes either from the first non-null combatant's group or from the
			// selected asset, depending on useGameObject; if neither yields one it stays null.
			FactionSetting faction = null;
			if (this.useGameObject == true)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						faction = combatants[i].Group.Faction;
						break;
					}
				}
			}
			else if (this.faction.StoredAsset != null)
			{
				faction = this.faction.StoredAsset.Settings;
			}
			
			// Resolved the same way as the first faction, but from the second set of fields.
			FactionSetting faction2 = null;
			if (this.useGameObject2 == true)
			{
				List<Combatant> combatants = this.usedObject2.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						faction2 = combatants[i].Group.Faction;
						break;
					}
				}
			}
			else if (this.faction2.StoredAsset != null)
			{
				faction2 = this.faction2.StoredAsset.Settings;
			}
			
			// A null faction on either side fails without a sympathy lookup; otherwise the
			// sympathy of the first faction toward the second is passed to the value check, which
			// also receives the schematic.
			if (faction != null && faction2 != null && this.check.Check(ORK.Game.Faction.GetSympathy(faction, faction2), schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			// The node summary shows only the value check, not the factions involved.
			return this.check.ToString();
		}
	}
}
