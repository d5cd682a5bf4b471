/*
 * Resolves a Group from one of three origins: the active player group, a player group whose ID is
 * evaluated from a float value, or the group of a combatant found through the T object selection.
 * GetGroup never returns null, because it falls back to a newly constructed Group when no group is
 * found. ToString builds a short label naming the chosen origin.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Group selection.
	/// </summary>
	public class GroupSelection<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Group Origin", "Select which group is used:" +
			"\n- Active Player Group: The currently active player group." +
			"\n- Player Group ID: A defined player group (by group ID)." +
			"\n- Combatant: The group of a defined combatant.", "")]
		public GroupSelectionType origin = GroupSelectionType.ActivePlayerGroup;
		[EditorHelp("Group ID", "The group ID identifies which player group will be used." +
			"\nThe Group ID has to be 0 or greater, values below 0 will be set to 0." +
			"\nGroup ID 0 is the default player group.")]
		[EditorCondition("origin", GroupSelectionType.PlayerGroupID)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<T> playerGroupID;
		[EditorTitleLabel("Group Combatant")]
		[EditorCondition("origin", GroupSelectionType.Combatant)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public T combatantObject;

		public virtual Group GetGroup(IDataCall call)
		{
			if (this.origin == GroupSelectionType.ActivePlayerGroup)
			{
				return ORK.Game.ActiveGroup;
			}
			else if (GroupSelectionType.PlayerGroupID == this.origin)
			{
				// The cast truncates toward zero, so 2.7 becomes 2 and -0.5 becomes 0, while -1.2
				// becomes -1 and is raised to 0 below.
				int groupID = (int)this.playerGroupID.GetValue(call);
				if (groupID < 0)
				{
					groupID = 0;
				}
				return ORK.Game.PlayerHandler.GetGroup(groupID);
			}
			else if (GroupSelectionType.Combatant == this.origin)
			{
				// Only combatantObject is read in this mode; a failed lookup drops through to the
				// fallback.
				Combatant combatant = this.combatantObject.GetCombatant(call);
				if (combatant != null)
				{
					return combatant.Group;
				}
			}
			// Reached when no combatant was found or the origin matches no branch; a new Group
			// instance is returned instead of null.
			return new Group();
		}

		public override string ToString()
		{
			if (this.origin == GroupSelectionType.ActivePlayerGroup)
			{
				return "Active Player Group";
			}
			else if (GroupSelectionType.PlayerGroupID == this.origin)
			{
				return "Player Group ID(" + this.playerGroupID.ToString() + ")";
			}
			else if (GroupSelectionType.Combatant == this.origin)
			{
				return "Combatant (" + this.combatantObject.ToString() + ")";
			}
			// Empty label for an origin that matches no branch.
			return "";
		}
	}
}
