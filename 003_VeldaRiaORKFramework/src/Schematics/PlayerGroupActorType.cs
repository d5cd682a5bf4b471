/*
 * Turns a player group, either the active group or one looked up by groupID, into schematic
 * actors, as game objects or as combatants depending on the getter. Each getter first calls
 * GetGroup and then branches on combatantScope. The Current scope picks the leader, a member by
 * index, or members that match conditions. Every other scope takes the members that
 * Group.GetMembers returns for that scope. GetFirst returns only the first usable game object.
 * Get, GetObjects and GetAllAsObjects fill pooled lists, and GetAllAsObjects also appends the
 * runtime actor's own game objects and objects.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// An actor that returns members of a player group a calldata passed.
	/// </summary>
	[EditorSettingInfo("Player Group", "Defined members of the player group.")]
	public class PlayerGroupActorType : BaseActorType
	{
		/// <summary>
		/// The member types.
		/// </summary>
		public enum MemberType
		{
			/// <summary>
			/// Resolved through group.Leader; a missing leader yields no actor.
			/// </summary>
			Leader,
			/// <summary>
			/// Resolved by passing memberIndex to BattleMemberAt when onlyBattle is set, otherwise
			/// to MemberAt.
			/// </summary>
			MemberByIndex,
			/// <summary>
			/// Members are tested one by one with conditions.Check on their Call; conditionsUseAll
			/// decides whether the list getters stop after the first match.
			/// </summary>
			Conditions
		}

		/// <summary>
		/// The conditions a member must match.
		/// </summary>
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;


		/// <summary>
		/// When true, GetGroup asks the player handler for groupID instead of using the active
		/// group, and EditorName inserts the ID, e.g. "Player Group 2 Leader".
		/// </summary>
		[EditorHelp("Other Player Group", "Use a player group defined by a group ID.\n" +
			"If disabled, the current active player group will be used.")]
		[EditorSeparator]
		public bool otherPlayerGroup = false;
		/// <summary>
		/// Only read when otherPlayerGroup is true.
		/// </summary>
		[EditorHelp("Group ID", "The ID of the player group that will be used.")]
		[EditorLimit(0f)]
		[EditorIndent]
		[EditorCondition("otherPlayerGroup", true)]
		[EditorEndCondition]
		public int groupID = 1;

		/// <summary>
		/// Current routes selection through memberType; any other value ignores memberType,
		/// memberIndex, onlyBattle and conditions and takes members from Group.GetMembers for this
		/// scope.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			@"- Current: A single member of the group, e.g. the leader or a defined member (index or combatant).
- Battle: The members of the player's battle group.
- Group: All members of the player's group (in the order they joined).
- Non Battle: The members not in the player's battle group.
- Battle Reserve: The members in the player group's battle reserve (same as 'Non Battle' if battle reserve isn't used).
- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).
- Group Battle Sorted: All members of the player's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		/// <summary>
		/// Only read when combatantScope is Current.
		/// </summary>
		[EditorHelp("Member", "Select which groupmember to use:\n" +
			"- Leader: The leader of the group.\n" +
			"- Member By Index: A group member at a defined index.\n" +
			"- Conditions: A group member matching defined conditions. Can also use multiple combatants.")]
		[EditorCondition("combatantScope", MenuCombatantScope.Current)]
		public MemberType memberType = MemberType.Leader;
		/// <summary>
		/// Passed unchanged to BattleMemberAt or MemberAt; when that lookup returns null, nothing
		/// is added and GetFirst returns null.
		/// </summary>
		[EditorHelp("Member Index", "The index of the member in the player group.\n" +
			"If the index is higher than the number of group members, the first member (usually the player/leader) is used.", "")]
		[EditorLimit(0f, false)]
		[EditorCondition("memberType", MemberType.MemberByIndex)]
		[EditorEndCondition]
		public int memberIndex = 0;
		/// <summary>
		/// Switches the index lookup to BattleMemberAt and the condition search to GetBattle
		/// instead of GetGroup.
		/// </summary>
		[EditorHelp("Only Battle Group", "Only members of the battle group are used.", "")]
		[EditorCondition("memberType", MemberType.MemberByIndex)]
		[EditorCondition("memberType", MemberType.Conditions)]
		[EditorEndCondition]
		public bool onlyBattle = false;
		/// <summary>
		/// Honoured by Get, GetObjects and GetAllAsObjects; GetFirst always returns the first match
		/// regardless.
		/// </summary>
		[EditorHelp("Use All", "Use all combatants matching the conditions instead of only one.")]
		[EditorCondition("memberType", MemberType.Conditions)]
		public bool conditionsUseAll = false;

		/// <summary>
		/// Set class data from data object (load).
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// The base load runs first, so the check below can override the memberType it set.
			base.SetData(data);
			// Only when the data holds a 'useDefinedMember' bool: true becomes MemberByIndex and
			// false becomes Leader; without that key, memberType keeps the loaded value.
			if (data.Contains<bool>("useDefinedMember"))
			{
				var use = false;
				data.Get("useDefinedMember", ref use);
				this.memberType = use ? MemberType.MemberByIndex : MemberType.Leader;
			}
		}

		/// <summary>
		/// Gets the editor name.
		/// </summary>
		/// <value>The editor name.</value>
		public override string EditorName
		{
			get
			{
				// Example: Current, MemberByIndex, onlyBattle true, otherPlayerGroup true, groupID
				// 2 and memberIndex 3 gives "Player Battle 2 Member 3".
				if (this.combatantScope == MenuCombatantScope.Current)
				{
					if (this.memberType == MemberType.Leader)
					{
						return "Player Group " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Leader";
					}
					else if (MemberType.MemberByIndex == this.memberType)
					{
						return (this.onlyBattle ? "Player Battle " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Member " : "Player Group " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Member ") + this.memberIndex;
					}
					else if (MemberType.Conditions == this.memberType)
					{
						if (this.conditionsUseAll)
						{
							return this.onlyBattle ? "Player Battle " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Members (Conditions)" : "Player Group " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Members (Conditions)";
						}
						return this.onlyBattle ? "Player Battle " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Member (Conditions)" : "Player Group " + (this.otherPlayerGroup ? this.groupID + " " : "") + "Member (Conditions)";
					}
				}
				// Non-Current scopes name the scope, e.g. Battle on the active group gives "Player
				// Group (Battle)".
				return "Player Group " + (this.otherPlayerGroup ? this.groupID + " " : "") + "(" + this.combatantScope + ")";
			}
		}	

		/// <summary>
		/// Gets the player group.
		/// </summary>
		/// <returns>The group.</returns>
		protected virtual Group GetGroup()
		{
			// All four getters resolve the group through this virtual method, so a derived type
			// can change the source group for all of them at once.
			if (this.otherPlayerGroup)
			{
				return ORK.Game.PlayerHandler.GetGroup(this.groupID);
			}
			return ORK.Game.ActiveGroup;
		}

		/// <summary>
		/// Get the Gameobject for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// Every branch below dereferences group, so GetGroup must return a group here.
			var group = this.GetGroup();
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				if (this.memberType == MemberType.Leader)
				{
					if (group.Leader != null)
					{
						return group.Leader.GameObject;
					}
				}
				else if (MemberType.MemberByIndex == this.memberType)
				{
					Combatant combatant = null;
					if (this.onlyBattle)
					{
						combatant = group.BattleMemberAt(this.memberIndex);
					}
					else
					{
						combatant = group.MemberAt(this.memberIndex);
					}
					if (combatant != null)
					{
						return combatant.GameObject;
					}
				}
				else if (MemberType.Conditions == this.memberType)
				{
					// Scans in list order and returns the first member that is non-null, has a
					// game object and passes the conditions.
					var list = this.onlyBattle ? group.GetBattle() : group.GetGroup();
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null && list[i].GameObject != null && this.conditions.Check(list[i].Call))
						{
							return list[i].GameObject;
						}
					}
				}
			}
			else
			{
				// A fresh list is filled for the chosen scope, and members without a game object
				// are skipped.
				var list = new List<Combatant>();
				group.GetMembers(this.combatantScope, ref list);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].GameObject != null)
					{
						return list[i].GameObject;
					}
				}
			}
			// Reached when nothing qualified, e.g. there is no leader, the index lookup returned
			// null, or no member passed the conditions.
			return null;
		}

		/// <summary>
		/// Get the Object for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			var group = this.GetGroup();
			// The list comes from the pool and goes to the caller; it stays empty when no member
			// qualifies.
			var objs = Maki.Pooling.GameObjectLists.Get();
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				if (this.memberType == MemberType.Leader)
				{
					if (group.Leader != null)
					{
						objs.Add(group.Leader.GameObject);
					}
				}
				else if (MemberType.MemberByIndex == this.memberType)
				{
					Combatant combatant = null;
					if (this.onlyBattle)
					{
						combatant = group.BattleMemberAt(this.memberIndex);
					}
					else
					{
						combatant = group.MemberAt(this.memberIndex);
					}
					if (combatant != null)
					{
						objs.Add(combatant.GameObject);
					}
				}
				else if (MemberType.Conditions == this.memberType)
				{
					var list = this.onlyBattle ? group.GetBattle() : group.GetGroup();
					for (int i = 0; i < list.Count; i++)
					{
						// With conditionsUseAll false the loop stops after the first match; with
						// it true, every match is added in list order.
						if (list[i] != null && list[i].GameObject != null && this.conditions.Check(list[i].Call))
						{
							objs.Add(list[i].GameObject);
							if (!this.conditionsUseAll)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				var list = new List<Combatant>();
				group.GetMembers(this.combatantScope, ref list);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].GameObject != null)
					{
						objs.Add(list[i].GameObject);
					}
				}
			}
			return objs;
		}

		/// <summary>
		/// Get the Object for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<object> GetObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			var group = this.GetGroup();
			// Unlike Get, this collects the Combatant objects themselves rather than their game
			// objects.
			var objs = Maki.Pooling.ObjectLists.Get();
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				if (this.memberType == MemberType.Leader)
				{
					if (group.Leader != null)
					{
						objs.Add(group.Leader);
					}
				}
				else if (MemberType.MemberByIndex == this.memberType)
				{
					Combatant combatant = null;
					if (this.onlyBattle)
					{
						combatant = group.BattleMemberAt(this.memberIndex);
					}
					else
					{
						combatant = group.MemberAt(this.memberIndex);
					}
					if (combatant != null)
					{
						objs.Add(combatant);
					}
				}
				else if (MemberType.Conditions == this.memberType)
				{
					var list = this.onlyBattle ? group.GetBattle() : group.GetGroup();
					for (int i = 0; i < list.Count; i++)
					{
						// No game object is required here, so members without one are still
						// returned.
						if (list[i] != null && this.conditions.Check(list[i].Call))
						{
							objs.Add(list[i]);
							if (!this.conditionsUseAll)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				var list = new List<Combatant>();
				group.GetMembers(this.combatantScope, ref list);
				for (int i = 0; i < list.Count; i++)
				{
					// Null members from GetMembers are skipped.
					if (list[i] != null)
					{
						objs.Add(list[i]);
					}
				}
			}
			return objs;
		}

		/// <summary>
		/// Get the Object for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			var group = this.GetGroup();
			// Builds the same combatant list as GetObjects before appending the runtime actor's
			// entries.
			var objs = Maki.Pooling.ObjectLists.Get();
			if (this.combatantScope == MenuCombatantScope.Current)
			{
				if (this.memberType == MemberType.Leader)
				{
					if (group.Leader != null)
					{
						objs.Add(group.Leader);
					}
				}
				else if (MemberType.MemberByIndex == this.memberType)
				{
					Combatant combatant = null;
					if (this.onlyBattle)
					{
						combatant = group.BattleMemberAt(this.memberIndex);
					}
					else
					{
						combatant = group.MemberAt(this.memberIndex);
					}
					if (combatant != null)
					{
						objs.Add(combatant);
					}
				}
				else if (MemberType.Conditions == this.memberType)
				{
					var list = this.onlyBattle ? group.GetBattle() : group.GetGroup();
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null && this.conditions.Check(list[i].Call))
						{
							objs.Add(list[i]);
							if (!this.conditionsUseAll)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				var list = new List<Combatant>();
				group.GetMembers(this.combatantScope, ref list);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						objs.Add(list[i]);
					}
				}
			}
			// The runtime actor's game objects come first and its other objects after them, both
			// following the group members.
			objs.AddRange(runtimeActor.GameObjects);
			objs.AddRange(runtimeActor.Objects);
			return objs;
		}
	}
}
