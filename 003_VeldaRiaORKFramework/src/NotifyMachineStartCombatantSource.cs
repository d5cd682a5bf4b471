using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines the combatant that is used by a notify machine start.
	/// </summary>
	public class NotifyMachineStartCombatantSource : BaseData
	{
		/// <summary>
		/// The combatant source.
		/// </summary>
		public enum CombatantSource
		{
			/// <summary>
			/// On the machine's game object. Does not need any more setting.
			/// </summary>
			Machine,
			/// <summary>
			/// On a defined game object. The game object is defined in a new field below.
			/// </summary>
			GameObject,
			/// <summary>
			/// The player. Does not need any more setting.
			/// </summary>
			Player,
			/// <summary>
			/// A member of the player group. The index of the group member is defined in a new field below.
			/// </summary>
			PlayerGroupMember,
			/// <summary>
			/// A member of the player's battle group. The index of the group member is defined in a new field below.
			/// </summary>
			PlayerBattleGroupMember
		}

		/// <summary>
		/// The game object in the scene.
		/// </summary>
		[EditorHelp("Game Object", "Select the game object in the scene that will be used.")]
		[EditorInfo(allowSceneObjects = true)]
		[EditorCondition("source", NotifyMachineStartCombatantSource.CombatantSource.GameObject)]
		[EditorEndCondition()]
		public GameObject gameObject;

		/// <summary>
		/// The combatant source.
		/// </summary>
		[EditorHelp("Used Combatant", "Select which combatant will be used:\n" +
			"- Machine: On the machine's game object.\n" +
			"- Game Object: On a defined game object.\n" +
			"- Player: The player.\n" +
			"- Player Group Member: A member of the player group (defined index).\n" +
			"- Player Battle Group Member: A member of the player's battle group (defined index).")]
		public CombatantSource source = CombatantSource.Machine;

		/// <summary>
		/// The index of the group member.
		/// </summary>
		[EditorHelp("Member Index", "The index of the group member (0 being the group leader).\nThe leader (index 0) is used if the defined index exceeds the member count.")]
		[EditorLimit(0, false)]
		[EditorCondition("source", NotifyMachineStartCombatantSource.CombatantSource.PlayerGroupMember)]
		[EditorCondition("source", NotifyMachineStartCombatantSource.CombatantSource.PlayerBattleGroupMember)]
		[EditorEndCondition()]
		public int memberIndex = 0;

		/// <summary>
		/// Returns the defined combatant.
		/// </summary>
		/// <param name="machineObject">Machine object.</param>
		/// <returns>The defined combatant.</returns>
		public virtual Combatant GetCombatant(GameObject machineObject)
		{
			// Each source returns its combatant directly; a source with no match falls through to
			// null.
			if (this.source == CombatantSource.Machine)
			{
				return machineObject.GetCombatant();
			}
			else if (CombatantSource.Player == this.source)
			{
				// Player means the leader of the active group.
				return ORK.Game.ActiveGroup.Leader;
			}
			else if (CombatantSource.GameObject == this.source)
			{
				// A GameObject source with no object set yields null, so the trigger stays
				// unsubscribed.
				if (this.gameObject != null)
				{
					return this.gameObject.GetCombatant();
				}
			}
			else if (CombatantSource.PlayerGroupMember == this.source)
			{
				// The member index is passed as is; how an index beyond the member count is
				// handled is left to MemberAt.
				return ORK.Game.ActiveGroup.MemberAt(this.memberIndex);
			}
			else if (CombatantSource.PlayerBattleGroupMember == this.source)
			{
				// Same as above, but counted within the battle group through BattleMemberAt.
				return ORK.Game.ActiveGroup.BattleMemberAt(this.memberIndex);
			}

			// Null here makes every notify trigger skip subscribing.
			return null;
		}
	}
}
