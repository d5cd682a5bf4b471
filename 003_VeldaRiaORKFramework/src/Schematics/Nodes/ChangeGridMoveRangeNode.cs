using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes the grid move range of a combatant.<br />
	/// The grid move range determines how far a combatant can move on the grid.
	/// </summary>
	[EditorHelp("Change Grid Move Range", "Changes the grid move range of a combatant.\nThe grid move range determines how far a combatant can move on the grid.", ""),
	 NodeInfo("Battle/Grid", "Battle/Combatant", "Combatant/Battle")]
	public class ChangeGridMoveRangeNode : BaseSchematicNode
	{
		/// <summary>
		/// User objects from which their grid move range will be changed.
		/// </summary>
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection	user = new SchematicObjectSelection();
		
		/// <summary>
		/// The move range change.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Move Range Change")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());
		
		/// <summary>
		/// The value that is used.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The floating point result rounding.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the move range change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;
		
		/// <summary>
		/// Allows exceeding the maximum grid move range.
		/// </summary>
		[EditorHelp("Exceed Max Range", "The new value can exceed the maximum grid move range of the combatant.\nThe maximum grid move range will be adjusted to the new value.\nIf disabled, the grid move range can only reach the current maximum value.", "")]
		public bool exceedMaxRange = false;
		
		
		/// <summary>
		/// The default operator sets the move range to the value; e.g. Set 5 gives a move range of
		/// 5.
		/// </summary>
		public ChangeGridMoveRangeNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Every user is changed on its own, starting from that user's current move range.
			var combatants = this.user.GetCombatants(schematic);
			
			for (int i = 0; i < combatants.Count; ++i)
			{
				if (combatants[i] != null)
				{
					// The operator works on the current range, e.g. Add 2 on a range of 3 gives 5.
					float value = combatants[i].Battle.GridMoveRange;
					
					// The value is read again for every combatant, so a value that depends on the
					// schematic may differ between users.
					this.op.Use(ref value, this.value.GetValue(schematic));
					
					// Rounding comes before the limits, e.g. 4.6 with Floor gives 4, and the
					// limits below then apply to 4.
					value = ValueHelper.GetRounded(value, this.rounding);
					
					// The move range never drops below 0, e.g. Sub 5 from 3 gives 0, not -2.
					if (value < 0f)
					{
						value = 0f;
					}
					
					// With exceed, the maximum only rises to the new value and is never lowered,
					// e.g. a max of 6 and a value of 8 makes the max 8.
					if (this.exceedMaxRange)
					{
						if (combatants[i].Battle.GridMoveRangeMax < value)
						{
							combatants[i].Battle.GridMoveRangeMax = value;
						}
					}
					else if (value > combatants[i].Battle.GridMoveRangeMax)
					{
						// Without exceed, the value is capped at the maximum, e.g. 8 with a max of
						// 6 gives 6.
						value = combatants[i].Battle.GridMoveRangeMax;
					}
					
					combatants[i].Battle.GridMoveRange = value;
				}
			}

			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.user + ": " + this.op + " " + this.value;
		}
	}
}
