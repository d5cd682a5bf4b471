/*
 * Checks whether a combatant is a hidden member of the selected group and routes the schematic to
 * success or failed. The combatant is either the first non-null one found on the selected objects
 * or the group member matching a combatant asset.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is Hidden Member", "Checks if a combatant is hidden.\nIf the combatant is a hidden member of it's group, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new[] {"Group/Group", "Check/Group"})]
	public class IsHiddenMemberNode : Makinom.Schematics.Nodes.BaseSchematicCheckNode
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

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			VeldaRia.ORKFramework.Combatant combatant = null;
			if (this.actor == true)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				// Only the first non-null combatant is checked, so when several objects are
				// selected the rest are ignored.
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
				// The asset is resolved among the group's members, so a combatant type that isn't
				// in the group leaves combatant null.
				combatant = usedGroup.GetMember(this.combatant.StoredAsset.Settings);
			}
			// Any case without a combatant, including an unset asset or an object with no
			// combatant, ends in the failed slot.
			if (combatant != null && usedGroup.IsHiddenMember(combatant) == true)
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
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}
}
