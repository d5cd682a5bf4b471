/*
 * Takes combatants out of a selected group, either deleting them with ORK.Access.Group.Remove or
 * moving them to the group's inactive members with ORK.Access.Group.Leave, depending on the delete
 * flag. The combatants are either the non-null ones found on schematic objects or the group entry
 * matching a combatant asset. When storing selected data is enabled, each handled combatant is
 * collected in a list that is then written through dataChange. The schematic continues to the next
 * node in every case.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Leave Group", "A combatant leaves it's group (and battle group) and will join the groups inactive members (or be completely removed).", "")]
	[NodeInfo("Group/Group")]
	public class LeaveGroupNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		/// <summary>
		/// This is only shown and initialised in the editor when useStoreSelectedData is on, and
		/// Execute reads it only under that same flag.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorCondition("useStoreSelectedData", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, no one leaves the group.")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Combatant", "Select the combatant that will leave the active group.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		[EditorHelp("Delete", "The combatant will be deleted, all progress will be lost.\nIf disabled, the combatant will join the inactive members of the group.")]
		public bool delete = false;
		[EditorHelp("Destroy Prefab", "If the combatant's prefab is currently spawned in the scene, it will be destroyed.\nIf disabled, the prefab won't be destroyed.")]
		public bool destroyPrefab = true;

		[EditorHelp("Show Notification", "The leave group notification will be displayed.")]
		public bool showNotification = true;

		[EditorHelp("Show Console", "The leave group text will be displayed in the console.")]
		public bool showConsole = true;

		[EditorHelp("Store Selected Data", "Store the combatant in selected data.")]
		[EditorSeparator]
		[EditorTitleLabel("Store in Selected Data")]
		public bool useStoreSelectedData = false;

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			// The list exists only when storing is enabled, so the later null checks skip
			// collecting otherwise. The storing step checks the same flag before reading
			// usedList.Count, which keeps it from touching a null list.
			List<Combatant> usedList = useStoreSelectedData ? new List<Combatant>() : null;
			Group usedGroup = this.groupSelection.GetGroup(schematic);
			// get combatant
			if (this.actor == true)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (var i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] == null)
					{
						continue;
					}
					// Both branches pass destroyPrefab, showNotification and showConsole. Remove
					// additionally receives a true argument ahead of them.
					if (delete == true)
					{
						ORK.Access.Group.Remove(
							usedGroup, combatants[i], true, destroyPrefab, showNotification, showConsole);
					}
					else
					{
						ORK.Access.Group.Leave(
							usedGroup, combatants[i], destroyPrefab, showNotification, showConsole);
					}
					if (usedList != null)
					{
						usedList.Add(combatants[i]);
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				// The asset is resolved with the group's Get rather than GetMember. A null result
				// means nobody leaves and nothing is collected.
				var usedCombatant = usedGroup.Get(this.combatant.StoredAsset.Settings);
				if (usedCombatant != null)
				{
					if (delete == true)
					{
						ORK.Access.Group.Remove(
							usedGroup, usedCombatant, true, destroyPrefab, showNotification, showConsole);
					}
					else
					{
						ORK.Access.Group.Leave(
							usedGroup, usedCombatant, destroyPrefab, showNotification, showConsole);
					}
					if (usedList != null)
					{
						usedList.Add(usedCombatant);
					}
				}
			}
			// Nothing is stored if no combatant was handled. For example, an asset with no match
			// leaves the list empty and the current selected data untouched.
			if (useStoreSelectedData == true && usedList.Count > 0)
			{
				// A Clear change passes null instead of the collected list.
				if (this.dataChange.changeType == Makinom.ListChangeType.Clear)
				{
					this.dataChange.Change(null, schematic, true);
				}
				else
				{
					this.dataChange.Change(usedList, schematic, true);
				}
			}
			schematic.NodeFinished(this.next); 
		}
		public override string GetNodeDetails() 
		{
			return (this.delete ? "Delete " : "") + (this.actor ? this.usedObject.ToString() : this.combatant.ToString());
		}
	}
}
