/*
 * Picks one combatant from the group of a given combatant, chosen by type: a specific combatant
 * asset, the leader, a member index, or an offset from the given combatant. Two parallel methods
 * do this. GetBattleGroupMember uses the group's battle lookups (GetBattle, BattleLeader,
 * BattleMemberAt, and GetOffset with true), while GetGroupMember uses the general ones (Get,
 * Leader, MemberAt, and GetOffset with false). Both return null when the Combatant type has no
 * asset selected or the type matches no branch.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Group member selection.
	/// </summary>
	public class GroupMemberSelection : BaseData
	{
		/// <summary>
		/// Decides which one of the fields below is read; the other two are ignored.
		/// </summary>
		[EditorHelp("Member", "Select how the group member will be selected:" +
			"\n- Combatant: A defined combatant." +
			"\n- Leader: The leader of the group." +
			"\n- Index: The combatant at a defined index of the group." +
			"\n- Offset: The combatant at a defined offset to the used combatant.", "")]
		public GroupMemberSelectionType type = GroupMemberSelectionType.Combatant;
		[EditorHelp("Combatant", "Select the combatant that will be used." +
			"\nIf the combatant isn't a member of the group, no combatant is used.", "")]
		[EditorCondition("type", GroupMemberSelectionType.Combatant)]
		[EditorEndCondition()]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		/// <summary>
		/// Passed unchanged to MemberAt or BattleMemberAt; any range handling happens in those
		/// group methods.
		/// </summary>
		[EditorHelp("Member Index", "The index of the group member that will be used." +
			"\nUses the leader if the index is outside of the available range.", "")]
		[EditorCondition("type", GroupMemberSelectionType.Index)]
		[EditorEndCondition()]
		public int index = 0;
		/// <summary>
		/// Passed to GetOffset with the given combatant as the reference point.
		/// </summary>
		[EditorHelp("Member Offset", "The index of the group member that will be used.", "")]
		[EditorCondition("type", GroupMemberSelectionType.Offset)]
		[EditorEndCondition()]
		public int offset = 0;

		/// <summary>
		/// Gets the battle group member.
		/// </summary>
		/// <returns>The battle group member.</returns>
		/// <param name="combatant">Combatant.</param>
		public Combatant GetBattleGroupMember(Combatant combatant)
		{
			// The combatant argument must be non-null with a group in every branch, since
			// combatant.Group is read without a check.
			if (this.type == GroupMemberSelectionType.Combatant)
			{
				// With no asset selected, control falls through to the final null rather than
				// trying another mode.
				if (this.combatant.StoredAsset != null)
				{
					return combatant.Group.GetBattle(this.combatant.StoredAsset.Settings);
				}
			}
			else if (GroupMemberSelectionType.Leader == this.type)
			{
				return combatant.Group.BattleLeader;
			}
			else if (GroupMemberSelectionType.Index == this.type)
			{
				return combatant.Group.BattleMemberAt(this.index);
			}
			else if (GroupMemberSelectionType.Offset == this.type)
			{
				// The trailing true selects the battle-group variant of the offset lookup;
				// GetGroupMember passes false.
				return combatant.Group.GetOffset(combatant, this.offset, true);
			}
			return null;
		}

		/// <summary>
		/// Gets the group member.
		/// </summary>
		/// <returns>The group member.</returns>
		/// <param name="combatant">Combatant.</param>
		public Combatant GetGroupMember(Combatant combatant)
		{
			// Mirrors GetBattleGroupMember branch for branch, but uses the group's general member
			// lookups.
			if (this.type == GroupMemberSelectionType.Combatant)
			{
				if (this.combatant.StoredAsset != null)
				{
					return combatant.Group.Get(this.combatant.StoredAsset.Settings);
				}
			}
			else if (GroupMemberSelectionType.Leader == this.type)
			{
				return combatant.Group.Leader;
			}
			else if (GroupMemberSelectionType.Index == this.type)
			{
				return combatant.Group.MemberAt(this.index);
			}
			else if (GroupMemberSelectionType.Offset == this.type)
			{
				// false here, where GetBattleGroupMember passes true.
				return combatant.Group.GetOffset(combatant, this.offset, false);
			}
			return null;
		}
	}
}
