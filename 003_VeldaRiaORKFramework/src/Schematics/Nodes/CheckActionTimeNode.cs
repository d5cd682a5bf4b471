namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	
	/// <summary>
	/// Checks a combatant's action time.<br/>
	/// If the check is valid, 'Success' will be executed, otherwise 'Failed'.
	/// </summary>
	[EditorHelp("Check Action Time", "Checks a combatant's action time.\n" +
@"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Battle/Combatant", "Combatant/Battle", "Check/Battle")]
	public class CheckActionTimeNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The value check applied to each combatant's action time, or to the group average when
		/// 'Use Average' is enabled.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check =
			new ValueCheck<SchematicObjectSelection>();
		
		/// <summary>
		/// Either all or only one combatant's action time value check must be valid.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one combatant's action time value check must be valid.", ""), EditorSeparator(), EditorTitleLabel("Check Object")]
		public Needed needed = Needed.One;
		public SchematicObjectSelection checkObject =
			new SchematicObjectSelection();
		/// <summary>
		/// Use the maximum action time of the combatant.
		/// </summary>
		[EditorHelp("Use Maximum", "Use the maximum action time of the combatant.", ""), EditorSeparator()]
		public bool useMax = false;
		/// <summary>
		/// Use the average action time value of the combatant's group.
		/// </summary>
		[EditorHelp("Use Average", "Use the average action time value of the combatant's group.", "")]
		public bool useAverage = false;
		/// <summary>
		/// Only the battle members are used.<br/>
		/// If disabled, the whole group will be used.
		/// </summary>
		[EditorHelp("Only Battle", "Only the battle members are used.\n" +
@"If disabled, the whole group will be used.", ""), EditorCondition("useAverage", true), EditorEndCondition()]
		public bool onlyBattle = true;
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Only the 'Success' or 'Failed' branch is followed, never both, so the schematic
			// continues exactly once.
			if (this.DoCheck(this.checkObject.GetCombatants(schematic), schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Returns false for an empty list, even when 'All' is needed, so no combatants never
		/// counts as success.
		/// </summary>
		private bool DoCheck(List<Combatant> list, Schematic schematic)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// The value source is picked per combatant: its group's average (battle
					// members or whole group) or its own action time, each either current or
					// maximum.
					if (this.check.Check((this.useAverage ? (this.onlyBattle ?
						(this.useMax ? list[i].Group.AverageBattleActionTimeMax : list[i].Group.AverageBattleActionTime) :
						(this.useMax ? list[i].Group.AverageActionTimeMax : list[i].Group.AverageActionTime))
					   : (this.useMax ? list[i].Battle.ActionTimeMax : list[i].Battle.ActionTime)), schematic))
					{
						// check valid
						if (Needed.One == this.needed)
						{
							// only one needed
							return true;
						}
					}
					else if (Needed.All == this.needed)
					{
						// check failed and all must be valid
						return false;
					}
				}
				
				// Reached only when no combatant failed, because any failure under 'All' has
				// already returned false.
				if (Needed.All == this.needed)
				{
					// all has to be valid
					return true;
				}
			}
			
			// check failed or check object has no combatants
			return false;
		}
		#endregion
		
		#region Getters
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shown on the node in the editor as the object and its check.
			return this.checkObject.ToString() + ": " + this.check.ToString();
		}
		#endregion
	}
}
