/*
 * Hides or unhides combatants in a selected group. The combatants are either those found on
 * schematic objects or the group member matching a combatant asset. Each found combatant is
 * passed, together with the group and the hide flag, to ORK.Access.Group.HideMember, and the
 * schematic then continues to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Hide Member", "Hides or unhides a combatant of a group.\nA hidden member can't be seen/used when switching members and can't be a battle member.\nThe combatant will be removed from the battle group if it currently is in it - this also ignores locked battle members.\nA hidden member can still be used as the player and run around in the field.", "")]
	[NodeInfo("Group/Group")]
	public class HideMemberNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Hide/Unhide", "If enabled, the combatant will be hidden.\nIf disabled, the combatant will be unhidden.")]
		[EditorSeparator]
		public bool doHide = false;

		/// <summary>
		/// This flag switches between the object selection and the combatant asset, and Execute
		/// reads only the field that matches it.
		/// </summary>
		[EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, no one will be hidden.")]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Combatant", "Select the combatant that will be hidden.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		
		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			if (this.actor == true)
			{
				var combatants = this.usedObject.GetCombatants(schematic);
				// Every non-null combatant on the selected objects is changed, so a selection that
				// yields three combatants calls HideMember three times. No check here confirms
				// that they belong to usedGroup.
				for (var i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						ORK.Access.Group.HideMember(usedGroup, combatants[i], this.doHide);
					}
				}
			}
			else
			{
				if (this.combatant.StoredAsset != null)
				{
					// In asset mode the member is looked up by the asset's settings within the
					// group, so only a combatant of that type already in the group can change. If
					// there is no match, nothing happens.
					var usedCombatant = usedGroup.GetMember(this.combatant.StoredAsset.Settings);
					if (usedCombatant != null)
					{
						ORK.Access.Group.HideMember(usedGroup, usedCombatant, this.doHide);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails() 
		{
			return (this.doHide ? "Hide " : "Unhide ") + (this.actor ? this.usedObject.ToString() : this.combatant.ToString());
		}
	}
}
