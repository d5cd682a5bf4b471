/*
 * Schematic nodes that change or test a player group's battle lineup. Most nodes resolve a group
 * through their GroupSelection, then find a combatant in one of two ways: from a game object
 * selection, or by looking up a combatant asset's settings among that group's members. The
 * combatant then goes to ORK.Access.Group or to a query on the Group. The action nodes in this
 * file always continue through next, while the check nodes go to next on success and to nextFail
 * otherwise. The two max size nodes work on the player max battle group size held by ORK.Battle
 * rather than on a selected group.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Change Battle Group schematic node
	/// </summary>
	[EditorHelp("Change Battle Group", "Changes a combatant in the battle group for another combatant (not in the battle group).", "")]
	[NodeInfo("Group/Battle Group")]
	public class ChangeBattleGroupNode: BaseSchematicNode
	{
		/// <summary>
		/// Picks the group in which the asset lookups search for members and in which the swap is
		/// made.
		/// </summary>
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		/// <summary>
		/// Chooses how the outgoing member is found: true reads it from usedObject, false looks up
		/// the combatant asset's settings among the resolved group's members.
		/// </summary>
		[EditorHelp("Use Game Object", "The combatant of a game object is used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Old Battle Group Member")]
		public bool useObject = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("useObject", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will leave the battle group.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();

		/// <summary>
		/// Chooses how the incoming combatant is found. In the asset case it also comes from
		/// group.GetMember, so a combatant chosen by asset is never created here and must already
		/// belong to the group.
		/// </summary>
		[EditorHelp("Use Game Object", "The combatant of a game object is used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("New Battle Group Member")]
		public bool useObject2 = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("useObject2", true)]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will join the battle group.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant2 =
			new AssetSelection<CombatantAsset>();


		public ChangeBattleGroupNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			// Only the asset lookups check this for null before using it.
			Group group = this.groupSelection.GetGroup(schematic);
			
			// Both combatants start as null, so a failed lookup on either side skips the change
			// without raising an error.
			Combatant c1 = null;
			Combatant c2 = null;
			if (this.useObject)
			{
				// The game object path does not need a resolved group, unlike the asset path
				// below.
				c1 = this.usedObject.GetCombatant(schematic);
			}
			else if (group != null && this.combatant.StoredAsset != null)
			{
				c1 = group.GetMember(this.combatant.StoredAsset.Settings);
			}
			// The incoming combatant is only resolved after the outgoing one has been found. If
			// either one is missing, the node does nothing except continue.
			if (c1 != null)
			{
				if (this.useObject2)
				{
					c2 = this.usedObject2.GetCombatant(schematic);
				}
				else if (group != null && this.combatant2.StoredAsset != null)
				{
					c2 = group.GetMember(this.combatant2.StoredAsset.Settings);
				}
				if (c2 != null)
				{
					ORK.Access.Group.ChangeBattle(group, c1, c2);
				}
			}
			
			// Continues through next whether or not the swap took place.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the outgoing source and the incoming source, joined by " - ", each as either
			// the object selection or the asset selection.
			return (this.useObject ? this.usedObject.ToString() : this.combatant.ToString())
				+ " - " + (this.useObject2 ? this.usedObject2.ToString() : this.combatant2.ToString());
		}
	}


	/// <summary>
	/// Is Battle Member schematic node
	/// </summary>
	[EditorHelp("Is Battle Member", "Checks if a combatant is a member of the active battle group."
		+ "\nIf the combatant is a member of the battle group, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Battle Group", "Check/Group")]
	public class IsBattleMemberNode : BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, the 'Failed' slot will be executed.", "")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();


		public IsBattleMemberNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			Group group = this.groupSelection.GetGroup(schematic);
			// Without a group there is nothing to test membership against, so the node fails at
			// once.
			if (group == null)
			{
				schematic.NodeFinished(this.nextFail);
				return;
			}
			
			Combatant c = null;
			if (this.actor)
			{
				// Only the first non-null combatant from the selection is tested and later ones
				// are ignored. An empty list, or one holding only nulls, leaves c as null and
				// leads to Failed.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						c = list[i];
						break;
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				// GetMember only finds combatants of this group, so an asset whose combatant is
				// not a member yields null and leads to Failed.
				c = group.GetMember(this.combatant.StoredAsset.Settings);
			}
			
			// Success needs both a resolved combatant and battle membership in the resolved group,
			// not in the combatant's own group.
			if (c != null && group.IsBattleMember(c))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}


	/// <summary>
	/// Lock Battle Member schematic node
	/// </summary>
	[EditorHelp("Lock Battle Member", "Locks or unlocks a battle member."
		+ "\nA locked battle member can't be removed from the battle group."
		+ "\nThe combatant already has to be a member of the active battle group.", "")]
	[NodeInfo("Group/Battle Group")]
	public class LockBattleMemberNode: BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		/// <summary>
		/// The same code path both locks and unlocks; only this flag is passed on to
		/// LockBattleMember.
		/// </summary>
		[EditorHelp("Lock/Unlock", "If enabled, the combatant will be locked."
			+ "\nIf disabled, the combatant will be unlocked.", "")]
		[EditorSeparator]
		public bool doLock = false;

		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, no one will be locked.", "")]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will be locked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();


		public LockBattleMemberNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			Group group = this.groupSelection.GetGroup(schematic);
			
			if (this.actor)
			{
				// Unlike the check nodes, this applies the lock state to every non-null combatant
				// from the selection, not just the first.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						ORK.Access.Group.LockBattleMember(group, list[i], this.doLock);
					}
				}
			}
			else if (group != null && this.combatant.StoredAsset != null)
			{
				// The asset path only reaches combatants already in the group. If none matches,
				// nothing is locked or unlocked.
				var c = group.GetMember(this.combatant.StoredAsset.Settings);
				if (c != null)
				{
					ORK.Access.Group.LockBattleMember(group, c, this.doLock);
				}
			}
			
			// Continues through next even when no combatant was found.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// Produces text such as "Lock " followed by the chosen selection.
			return (this.doLock ? "Lock " : "Unlock ")
				+ (this.actor ? this.usedObject.ToString() : this.combatant.ToString());
		}
	}
	
	
	/// <summary>
	/// Is Locked Battle Member schematic node
	/// </summary>
	[EditorHelp("Is Locked Battle Member", "Checks if a combatant is a locked battle member of it's group."
		+ "\nIf the combatant is a locked member of the battle group, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Battle Group", "Check/Group")]
	public class IsLockedBattleMemberNode : BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection =
			new GroupSelection<SchematicObjectSelection>();
		
		[EditorHelp("Use Game Object", "The combatant of a game object is used."
			+ "\nIf the game object doesn't have a combatant, the 'Failed' slot will be executed.", "")]
		[EditorSeparator]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant =
			new AssetSelection<CombatantAsset>();


		public IsLockedBattleMemberNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			Group group = this.groupSelection.GetGroup(schematic);
			// A missing group fails at once, before any combatant lookup.
			if (group == null)
			{
				schematic.NodeFinished(this.nextFail);
				return;
			}
			
			Combatant c = null;
			if (this.actor)
			{
				// Only the first non-null combatant is checked, as in the battle member check.
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						c = list[i];
						break;
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				c = group.GetMember(this.combatant.StoredAsset.Settings);
			}
			
			// Passes only for a resolved combatant that the group reports as a locked battle
			// member.
			if (c != null && group.IsLockedBattleMember(c))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
		}
	}
	
	
	/// <summary>
	/// Change Max Battle Group schematic node
	/// </summary>
	[EditorHelp("Change Max Battle Group", "Changes the maximum battle group size for player groups."
		+ "\nThe maximum battle group size can't be set to a value below 1.", "")]
	[NodeInfo("Group/Battle Group")]
	public class ChangeMaxBattleGroupNode: BaseSchematicNode
	{
		/// <summary>
		/// When true, the operator and value are ignored and the size is restored from the game
		/// settings.
		/// </summary>
		[EditorHelp("Reset", "Resets the maximum battle group size to the size defined in the game settings.", "")]
		public bool reset = false;
		
		[EditorHelp("Operator", "Decides how the maximum battle group size will be changed."
			+ "\n- Add: The value will be added to the size."
			+ "\n- Sub: The value will be subtracted from the size."
			+ "\n- Set: The size will be set to the value.", "")]
		[EditorCondition("reset", false)]
		public SimpleOperator simpleOperator = SimpleOperator.Add;

		[EditorSeparator]
		[EditorHelp("Value", "Define the value that will be used.")]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> value =
			new FloatValue<SchematicObjectSelection>();
		
		
		public ChangeMaxBattleGroupNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.reset)
			{
				// Copies the player group setting from the game settings back into the runtime
				// size held by ORK.Battle.
				ORK.Battle.PlayerMaxBattleGroupSize = ORK.GameSettings.playerGroup.maxBattleGroup;
			}
			else
			{
				// The float is cast to int, which truncates toward zero: 2.7 becomes 2 and -1.5
				// becomes -1.
				int value = (int)this.value.GetValue(schematic);
				int curValue = ORK.Battle.PlayerMaxBattleGroupSize;
				// curValue is changed in place by ref; following the operator help, a current size
				// of 4 with Add 2 gives 6, with Sub 2 gives 2, and with Set 2 gives 2.
				ValueHelper.UseSimpleOperator(ref curValue, value, this.simpleOperator);
				ORK.Battle.PlayerMaxBattleGroupSize = curValue;
			}
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// The conditional binds more loosely than +, so reset shows just "Reset" and otherwise
			// the text reads like "Add " followed by the value.
			return this.reset ? "Reset" : this.simpleOperator.ToString() 
				+ " " + this.value.ToString();
		}
	}
	
	/// <summary>
	/// Check Max Battle Group schematic node
	/// </summary>
	[EditorHelp("Check Max Battle Group", "Checks the current maximum battle group size of player groups."
		+ "\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Battle Group", "Check/Group")]
	public class CheckMaxBattleGroupNode: BaseSchematicCheckNode
	{
		/// <summary>
		/// Picks which number is checked: the active group's size including member changes, or the
		/// base player size held by ORK.Battle.
		/// </summary>
		[EditorHelp("Include Changes", "The battle group size changes of combatants in the battle group will be included."
			+ "\nThis will only check the maximum battle group size of the current player group."
			+ "\nIf disabled, checks the global (base) max battle group size.", "")]
		public bool includeChanges = false;
		
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check =
			new ValueCheck<SchematicObjectSelection>();
		
		
		public CheckMaxBattleGroupNode() : base() { }
		
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic the node is computed in.</param>
		public override void Execute(Schematic schematic)
		{
			// With includeChanges the value comes from ORK.Game.ActiveGroup; this node has no
			// group selection of its own. The chosen int is then tested by the configured value
			// check.
			if (this.check.Check(this.includeChanges 
				? ORK.Game.ActiveGroup.MaxBattleSize : ORK.Battle.PlayerMaxBattleGroupSize, schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>Node's details.</returns>
		public override string GetNodeDetails()
		{
			// Shows only the configured value check.
			return this.check.ToString();
		}
	}
}
