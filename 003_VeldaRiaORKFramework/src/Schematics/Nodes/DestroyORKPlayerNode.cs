/*
 * Removes player-group game objects from the scene as a schematic step. Execute picks one mode by
 * priority: a member by index, then the whole group, then the field leader, then the group leader.
 * A later flag is only read when every earlier one is off. In every case, including when there is
 * nothing to destroy, the schematic continues on the single next output.
 */
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Destroys the ORK Player or member.
	/// </summary>
	[EditorHelp("Destroy ORK Player", "Destroys (removes) the game object of the player or a member of the player group, or the whole party.\n" +
	                                  "This will remove them from your scene.", "")]
	[NodeInfo("Game/Player")]
	public class DestroyORKPlayerNode : BaseSchematicNode
	{
		/// <summary>
		/// Takes priority over every other option below; when set, all, fieldLeader and
		/// onlyFieldLeader are ignored.
		/// </summary>
		[EditorHelp("Destroy Member", "Destroay a member of the player group instead of the player.\n" +
		                              "If disabled, the player (i.e. leader of the player group) will be destroyed.", "")]
		public bool useMember = false;
		[EditorHelp("Member Index", "The index of the member in the player group.\n" +
		                            "If the index is higher than the number of group members, the first member (player) is used.", "")]
		[EditorCondition("useMember", true)]
		[EditorLimit(0)]
		public int memberIndex = 0;
		[EditorHelp("Only Battle Group", "Only members of the battle group are used.", "")]
		public bool onlyBattle = false;

		[EditorHelp("Whole Group", "All game objects of the player group will be destroyed (removed).\n" +
		                             "If disabled, only the player game object will be destroyed.", "")]
		[EditorElseCondition]
		public bool all = false;
		
		[EditorHelp("Field Leader", "Only destroy the field leader of the player group.\n" +
		                            "The player in the field might not be part of the battle group - use this option to destroy only that combatant's game object (e.g. in a battle start schematic).", "")]
		[EditorCondition("all", false)]
		public bool fieldLeader = false;
		[EditorHelp("Only Field Leader", "Only destroys the combatant's game object if the field leader and battle leader are not the same combatant.", "")]
		[EditorIndent]
		[EditorCondition("fieldLeader", true)]
		[EditorEndCondition(3)]
		public bool onlyFieldLeader = true;

		public override void Execute(Schematic schematic)
		{
			if (useMember)
			{
				// With onlyBattle the index counts battle-group members only, so the same index
				// can name a different combatant than it would in the full group.
				Combatant _member = onlyBattle ? ORK.Game.ActiveGroup.BattleMemberAt(memberIndex) : ORK.Game.ActiveGroup.MemberAt(memberIndex);
				if (_member != null)
				{
					_member.Object.DestroyPrefabAccess();
				}
			}
			else if (all)
			{
				ORK.Access.Group.DestroyInstances(ORK.Game.ActiveGroup, true);
			}
			else if (fieldLeader)
			{
				// With onlyFieldLeader on, nothing is destroyed when the field leader and the
				// battle leader are the same combatant; with it off, any non-null field leader is
				// destroyed.
				if (ORK.Game.ActiveGroup.FieldLeader != null && (!onlyFieldLeader || ORK.Game.ActiveGroup.FieldLeader != ORK.Game.ActiveGroup.BattleLeader))
				{
					ORK.Game.ActiveGroup.FieldLeader.Object.DestroyPrefabAccess();
				}
			}
			else if (ORK.Game.ActiveGroup.Leader != null)
			{
				ORK.Game.ActiveGroup.Leader.Object.DestroyPrefabAccess();
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// The field leader mode has no text of its own and shows as Player.
			return useMember ? "Member " + memberIndex : (all ? "Whole Group" : "Player");
		}
	}
}
