/*
 * Provides schematic nodes that start, end, refresh and rotate a combatant group's grid formation,
 * and check nodes that branch on the state of that formation. Each node gets its combatants from
 * usedObject.GetCombatants, skips null entries and works through the group's GridFormation. Each
 * Execute ends by calling schematic.NodeFinished, with next or, for the check nodes, with
 * nextFail. The action nodes do nothing unless ORK.Battle.Grid is set, but they still continue to
 * next. The check nodes don't test the grid at all and share one All/One loop: All returns false
 * at the first combatant that fails, and One returns true at the first that passes.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo("Battle/Grid Formation")]
	[EditorHelp("Use Grid Formation", "Initiates a defined grid formation for a combatant's group." +
		"\nOnly used in grid battles.", "")]
	public class UseGridFormationNode : BaseSchematicNode
	{
		[EditorHelp("Grid Formation", "Select the grid formation that will be used.", "")]
		public AssetSelection<BattleGridFormationAsset> formation = new AssetSelection<BattleGridFormationAsset>();

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			// Both conditions are tested before the combatants are resolved. With no grid or no
			// selected formation, the list is never fetched and the flow goes straight on to next.
			if(ORK.Battle.Grid != null && this.formation.StoredAsset != null)
			{
				var users = this.usedObject.GetCombatants(schematic);
				for(var i = 0; i < users.Count; i++)
				{
					if(users[i] != null)
					{
						// The combatant is passed along with the formation settings. If two listed
						// combatants belong to the same group, InitFormation runs once for each of
						// them on that group's formation.
						users[i].Group.GridFormation.InitFormation(this.formation.StoredAsset.Settings, users[i]);
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.formation + ": " + this.usedObject;
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation")]
	[EditorHelp("Break Grid Formation", "Ends the current or only a defined grid formation of a combatant's group." +
		"\nOnly used in grid battles.", "")]
	public class BreakGridFormationNode : BaseSchematicNode
	{
		/// <summary>
		/// When this is true, the formation field is hidden in the editor by its EditorCondition,
		/// and Execute ignores the selection.
		/// </summary>
		[EditorHelp("Any Formation", "Ends the current grid formation of the combatant's group.", "")]
		public bool any = true;
		[EditorHelp("Grid Formation", "Select the grid formation that will be used.", "")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		public AssetSelection<BattleGridFormationAsset> formation = new AssetSelection<BattleGridFormationAsset>();

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			if(ORK.Battle.Grid != null)
			{
				var users = this.usedObject.GetCombatants(schematic);
				for(var i = 0; i < users.Count; i++)
				{
					// Groups that aren't in a formation are skipped, so EndFormation is only
					// called while a formation is active.
					if(users[i] != null && users[i].Group.InGridFormation)
					{
						if(this.any)
						{
							// For the Any case, null is passed instead of formation settings.
							// Otherwise the selected asset's settings are passed.
							users[i].Group.GridFormation.EndFormation(null);
						}
						else if(this.formation.StoredAsset != null)
						{
							// With Any off and no formation selected, neither branch runs, so the
							// combatant is passed over silently and the node still continues.
							users[i].Group.GridFormation.EndFormation(this.formation.StoredAsset.Settings);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The details show only the formation choice, e.g. ': Any', and not the combatant
			// selection.
			return this.any ? ": Any" : ": " + this.formation;
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation")]
	[EditorHelp("Update Grid Formation", "Updates a combatant group's grid formation (formation positions, filling empty positions)." +
		"\nPlease note that this also happens automatically - the formation positions are updated when the leader's cell changes and empty positions are filled when a combatant is removed from the formation (e.g. upon death or leaving group)." +
		"\nOnly used in grid battles and when the combatant's group is using a grid formation.", "")]
	public class UpdateGridFormationNode : BaseSchematicNode
	{
		[EditorHelp("Update Positions", "Update the cell positions of the individual grid formation positions.", "")]
		public bool updatePositions = true;
		[EditorHelp("Fill Positions", "Find combatants for empty grid formation positions.", "")]
		public bool fillPositions = false;

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			if(ORK.Battle.Grid != null)
			{
				var users = this.usedObject.GetCombatants(schematic);
				for(var i = 0; i < users.Count; i++)
				{
					if(users[i] != null && users[i].Group.InGridFormation)
					{
						// Positions are updated before filling, so FindPositionCombatants runs
						// against the position cells that were just updated.
						if(this.updatePositions)
						{
							users[i].Group.GridFormation.UpdatePositionCoords();
						}
						if(this.fillPositions)
						{
							users[i].Group.GridFormation.FindPositionCombatants();
						}
						// UpdateHighlight runs for every group in formation even when both flags
						// are off. With both flags off, the node only refreshes the highlighting.
						users[i].Group.GridFormation.UpdateHighlight();
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Example: with both flags on, the text after usedObject is ': Update and fill
			// positions'. With only one flag on it is ': Update positions' or ': Fill positions'.
			// With both off, only the usedObject text is shown.
			return this.usedObject + 
				(this.updatePositions && this.fillPositions ? ": Update and fill positions" : 
					(this.updatePositions ? ": Update positions" : "") + 
					(this.fillPositions ? ": Fill positions" : ""));
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation")]
	[EditorHelp("Use Grid Formation Rotation", "Uses the rotations on the grid formation positions (e.g. using leader's rotation)." +
		"\nChanges the rotation of combatants that are on their formation position cells." +
		"\nOnly used in grid battles and when the combatant's group is using a grid formation.", "")]
	public class UseGridFormationRotationNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorSeparator]
		[EditorHelp("Whole Formation", "All combatants that are part of the formation (and on their formation position cells) will use the rotation." +
			"\nIf disabled, only the user will rotate.", "")]
		public bool wholeFormation = true;

		public override void Execute(Schematic schematic)
		{
			if(ORK.Battle.Grid != null)
			{
				var users = this.usedObject.GetCombatants(schematic);
				for(var i = 0; i < users.Count; i++)
				{
					if(users[i] != null && users[i].Group.InGridFormation)
					{
						// The parameterless call applies the position rotations to the whole
						// formation. The overload that takes the combatant is used when only that
						// combatant should rotate, as the field's editor help describes.
						if(this.wholeFormation)
						{
							users[i].Group.GridFormation.UsePositionRotations();
						}
						else
						{
							users[i].Group.GridFormation.UsePositionRotations(users[i]);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject + (this.wholeFormation ? ": Whole Formation" : "");
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation", "Check/Battle")]
	[EditorHelp("In Grid Formation", "Checks if a combatant's group currently is in any or a defined grid formation, or checks if a combatant is part of a formation." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nOnly used in grid battles.", "")]
	public class InGridFormationNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Combatant", "Checks if the combatant is part of a formation." +
			"\nOtherwise checks if the group is in formation.", "")]
		public bool checkCombatant = false;
		[EditorHelp("Any Formation", "Checks if the user's group is in any grid formation.", "")]
		[EditorCondition("checkCombatant", false)]
		public bool anyFormation = true;
		/// <summary>
		/// EditorEndCondition(2) closes both the checkCombatant and the anyFormation conditions, so
		/// this field is only shown when both are off.
		/// </summary>
		[EditorHelp("Grid Formation", "Select the grid formation that will be used.", "")]
		[EditorCondition("anyFormation", false)]
		[EditorEndCondition(2)]
		public AssetSelection<BattleGridFormationAsset> formation = new AssetSelection<BattleGridFormationAsset>();

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the combatants/groups must be in a grid formation.", "")]
		public Needed needed = Needed.All;

		public override void Execute(Schematic schematic)
		{
			var users = this.usedObject.GetCombatants(schematic);
			if(this.DoCheck(users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Example with All and users [A in formation, null, B not in formation]: A sets have, the
		/// null entry is skipped, and B returns false. With One, the same list returns true at A.
		/// An empty list, or one with only nulls, returns false for both settings.
		/// </summary>
		private bool DoCheck(List<Combatant> list)
		{
			var have = false;
			for(var i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					// A combatant passes only if its group is in formation. Then, if
					// checkCombatant is set, the combatant must be part of that formation.
					// Otherwise anyFormation lets any formation pass, and without it the group's
					// formation must be the selected one. With nothing selected, every combatant
					// fails that last test, so All returns false at the first non-null combatant.
					if(list[i].Group.InGridFormation &&
						(this.checkCombatant ? list[i].Group.GridFormation.IsInFormation(list[i]) :
							(this.anyFormation ||
								(this.formation.StoredAsset != null &&
									list[i].Group.GridFormation.IsFormation(this.formation.StoredAsset.Settings)))))
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
						have = true;
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			return have;
		}

		public override string GetNodeDetails()
		{
			// When checkCombatant is set, DoCheck ignores the formation choice, so the details
			// show only usedObject.
			return this.usedObject + (this.checkCombatant ? "" : this.anyFormation ? ": Any" : ": " + this.formation);
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation", "Check/Battle")]
	[EditorHelp("Is Grid Formation Leader", "Checks if a combatant is the leader of a grid formation." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nOnly used in grid battles.", "")]
	public class IsGridFormationLeaderNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the combatants must be a formation leader.", "")]
		public Needed needed = Needed.All;

		public override void Execute(Schematic schematic)
		{
			var users = this.usedObject.GetCombatants(schematic);
			if(this.DoCheck(users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		private bool DoCheck(List<Combatant> list)
		{
			var have = false;
			for(var i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					// Leader is compared to the combatant by reference, and it is only read once
					// the group is known to be in a formation.
					if(list[i].Group.InGridFormation &&
						list[i].Group.GridFormation.Leader == list[i])
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
						have = true;
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			return have;
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation", "Check/Battle")]
	[EditorHelp("In Grid Formation Position", "Checks if a combatant is on the assigned grid formation position cell." +
		"\nThe formation leader is always in formation position." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nOnly used in grid battles.", "")]
	public class InGridFormationPositionNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the combatants must be in position.", "")]
		public Needed needed = Needed.All;

		public override void Execute(Schematic schematic)
		{
			var users = this.usedObject.GetCombatants(schematic);
			if(this.DoCheck(users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		private bool DoCheck(List<Combatant> list)
		{
			var have = false;
			for(var i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					// IsInPosition is asked of the group's formation for this combatant. A group
					// that isn't in a formation makes the combatant fail.
					if(list[i].Group.InGridFormation && list[i].Group.GridFormation.IsInPosition(list[i]))
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
						have = true;
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			return have;
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation", "Check/Battle")]
	[EditorHelp("Grid Formation Finished", "Checks if all combatants reached their grid formation position." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nOnly used in grid battles.", "")]
	public class GridFormationFinishedNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// This value is only read when checkGridDistance is on. The int cast truncates it, so a
		/// value of 2.7 becomes a grid distance of 2.
		/// </summary>
		[EditorAutoInit()]
		[EditorSeparator]
		[EditorHelp("Distance", "Define the distance that will be used.")]
		[EditorCondition("checkGridDistance", true)]
		[EditorEndCondition()]
		public FloatValue<SchematicObjectSelection> distance;
		[EditorHelp("Only Filled Positions", "Only positions that have a combatant assigned will be checked." +
			"\nIf disabled, an empty position will result in failure.", "")]
		public bool onlyFilled = true;
		[EditorHelp("Check Rotation", "Checks if the combatant's rotation matches the rotation defined by the position (e.g. matching the leader's rotatin)." +
			"\nIf disabled, rotations are ignored.", "")]
		public bool checkRotation = false;
		[EditorHelp("Check Grid Distance", "Only positions where the combatant is a defined grid distance away from the cell will be checked." +
			"\nIf the combatant is farther away, the position will be ignored.", "")]
		public bool checkGridDistance = false;

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the combatants must be in position.", "")]
		public Needed needed = Needed.All;

		public override void Execute(Schematic schematic)
		{
			var users = this.usedObject.GetCombatants(schematic);
			if(this.DoCheck(schematic, users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		private bool DoCheck(Schematic schematic, List<Combatant> list)
		{
			var have = false;
			for(var i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					// This tests the positions of the whole group's formation, not just this
					// combatant's position. PositionsFilled receives onlyFilled, checkRotation and
					// the grid distance, with -1 passed when the distance check is off. The
					// distance is evaluated again for each non-null combatant, and combatants from
					// the same group are tested against the same formation.
					if(list[i].Group.InGridFormation &&
						list[i].Group.GridFormation.PositionsFilled(this.onlyFilled, 
							this.checkRotation, 
							this.checkGridDistance ? 
								(int)this.distance.GetValue(schematic) : -1))
					{
						if(Needed.One == this.needed)
						{
							return true;
						}
						have = true;
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			return have;
		}

		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Formation", "Check/Battle")]
	[EditorHelp("Grid Formation Possible", "Checks if a combatant group's formation is possible or a defined grid formation is possible at a combatant's cell." +
		"\nA formation isn't possible if one of the position cells is blocked or invalid (outside the grid)." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nOnly used in grid battles.", "")]
	public class GridFormationPossibleNode : BaseSchematicCheckNode
	{
		[EditorHelp("Use Current Formation", "Uses the combatant group's current formation for the check." +
			"\nThe check fails if the combatant's group isn't in formation." +
			"\nIf disabled, a defined grid formation is used.", "")]
		public bool useCurrentFormation = true;
		[EditorHelp("Grid Formation", "Select the grid formation that will be used.", "")]
		[EditorCondition("useCurrentFormation", false)]
		[EditorEndCondition()]
		public AssetSelection<BattleGridFormationAsset> formation = new AssetSelection<BattleGridFormationAsset>();

		[EditorTitleLabel("Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the combatants must be in position.", "")]
		public Needed needed = Needed.All;

		public override void Execute(Schematic schematic)
		{
			var users = this.usedObject.GetCombatants(schematic);
			if(this.DoCheck(schematic, users))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// The two branches share the same All/One logic. Only the test for a single combatant
		/// differs between them.
		/// </summary>
		private bool DoCheck(Schematic schematic, List<Combatant> list)
		{
			var have = false;
			for(var i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					// In this branch, the group's active formation is asked whether it is
					// possible. A group that isn't in a formation fails, as the field's help says.
					if(this.useCurrentFormation)
					{
						if(list[i].Group.InGridFormation && list[i].Group.GridFormation.IsFormationPossible())
						{
							if(Needed.One == this.needed)
							{
								return true;
							}
							have = true;
						}
						else if(this.needed == Needed.All)
						{
							return false;
						}
					}
					else
					{
						// In this branch, the selected formation's settings test whether it is
						// possible for this combatant, whether or not the group is in a formation.
						// With nothing selected, every combatant fails: One returns false at the
						// end, and All returns false at the first non-null combatant.
						if(this.formation.StoredAsset != null && 
							this.formation.StoredAsset.Settings.IsFormationPossible(list[i]))
						{
							if(Needed.One == this.needed)
							{
								return true;
							}
							have = true;
						}
						else if(this.needed == Needed.All)
						{
							return false;
						}
					}
				}
			}
			return have;
		}

		public override string GetNodeDetails()
		{
			return this.usedObject + (this.useCurrentFormation ? ": Current" : ": " + this.formation);
		}
	}
}
