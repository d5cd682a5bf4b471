/*
 * Checks whether a combatant is an active or an inactive member of the selected group and routes
 * the schematic to success or failed. The combatant is the first non-null combatant on the
 * selected objects or the group member matching a combatant asset. The isActive flag chooses
 * between the IsMember and IsInactive tests.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is Member", "Checks if a combatant is a member of defined group.\nIf the combatant is a member of the group, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new[] {"Group/Group", "Check/Group"})]
	public class IsMemberNode : Makinom.Schematics.Nodes.BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, the 'Failed' slot will be executed.")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Combatant", "Select the combatant that will be checked.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		[EditorHelp("Active Member", "The combatant must be an active member of the group.\nIf disabled, the combatant must be an inactive member of the group (i.e. the combatant has left the group without joining another group).")]
		public bool isActive = true;
		
		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			VeldaRia.ORKFramework.Combatant combatant = null;
			if (this.actor == true)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				// Only the first non-null combatant found is tested, so with several selected
				// objects the others never affect the result.
				for (var i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						combatant = combatants[i];
						break;
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				// In asset mode the combatant is looked up through the group itself. A type the
				// group doesn't return yields null and leads to the failed slot.
				combatant = usedGroup.GetMember(this.combatant.StoredAsset.Settings);
			}
			// Exactly one test applies: true requires IsMember and false requires IsInactive. For
			// example, a combatant that left the group without joining another one passes only
			// when isActive is false.
			if (combatant != null && ((this.isActive == true && usedGroup.IsMember(combatant) == true) || 
				(this.isActive == false && usedGroup.IsInactive(combatant) == true)))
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
			// The details text begins with 'Active ' or 'Inactive ', followed by the object
			// selection or the asset, depending on the actor flag.
			return (this.isActive ? "Active " : "Inactive ") + (this.actor ? this.usedObject.ToString() : this.combatant.ToString());
		}
	}
}
