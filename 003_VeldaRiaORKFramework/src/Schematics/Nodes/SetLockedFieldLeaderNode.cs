/*
 * Sets or clears the locked field leader of a selected group through
 * ORK.Access.Group.SetLockedLeader. Reset passes null to unlock. Otherwise the combatant comes
 * from the object selection or from the group member matching a combatant asset, and a missing
 * combatant leaves the current locked leader unchanged. The schematic continues to the next node
 * in every case.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Set Locked Field Leader", "Sets a combatant as the locked field leader of a group or resets the field leader to no longer be locked.\nA locked field leader will remain the group's leader in the field (i.e. out of battle) even when changing the group until the locked leader is changed again or the combatant leaves the group.", "")]
	[NodeInfo(new[] {"Group/Group", "Game/Player"})]
	public class SetLockedFieldLeaderNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Reset", "Resets the field leader (i.e. no longer locked).")]
		[EditorSeparator]
		public bool reset = false;

		[EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, no locked leader will be set.")]
		[EditorCondition("reset", false)]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Combatant", "Select the combatant that will be the locked leader.")]
		[EditorElseCondition]
		[EditorEndCondition(2)]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			if (this.reset == true)
			{
				ORK.Access.Group.SetLockedLeader(usedGroup, null);
			}
			else
			{
				if (this.actor == true)
				{
					// A single combatant is taken here rather than a list, and this node does not
					// check whether it belongs to usedGroup.
					var combatant = this.usedObject.GetCombatant(schematic);
					if (combatant != null)
					{
						ORK.Access.Group.SetLockedLeader(usedGroup, combatant);
					}
				}
				else if (this.combatant.StoredAsset != null)
				{
					// The asset is resolved among the group's members, so only a combatant of that
					// type already in the group can become the locked leader.
					var usedCombatant = usedGroup.GetMember(this.combatant.StoredAsset.Settings);
					if (usedCombatant != null)
					{
						ORK.Access.Group.SetLockedLeader(usedGroup, usedCombatant);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails() 
		{
			// The details text shows just 'Reset' in reset mode, otherwise the object selection or
			// the asset.
			return this.reset ? "Reset" : (this.actor ? this.usedObject.ToString() : this.combatant.ToString());
		}
	}
}
