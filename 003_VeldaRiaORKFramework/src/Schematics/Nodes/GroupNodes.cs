using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node for changing the maxmimum battle reserve size of player groups.
	/// </summary>
	[EditorHelp("Change Max Battle Reserve", "Changes the maximum battle reserve size for player groups.\nThe maximum battle reserve size can't be set to a value below 1.", "")]
	[NodeInfo("Group/Battle Reserve")]
	public class ChangeMaxBattleReserveNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Resets the maximum battle reserve size to the default value.</summary>
		[EditorHelp("Reset", "Resets the maximum battle reserve size to the size defined in the game settings.", "")]
		public bool reset = false;
		/// <summary>The operator that'll be used.</summary>
		[EditorHelp("Operator", "Decides how the maximum battle reserve size will be changed.\n" +
				"- Add: The value will be added to the size.\n" +
				"- Sub: The value will be subtracted from the size.\n" +
				"- Set: The size will be set to the value.", "")]
		[EditorCondition("reset", false)]
		public SimpleOperator simpleOperator = SimpleOperator.Add;
		/// <summary>Value used for operation.</summary>
		[EditorSeparator]
		[EditorHelp("Value", "Define the value that will be used.")]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// reset
			if (this.reset)
			{
				// Reset copies the game settings value, so earlier Add/Sub/Set changes made by
				// schematics are discarded.
				ORK.Battle.PlayerMaxBattleReserveSize = ORK.GameSettings.playerGroup.maxBattleReserve;
			}
			else
			{
				// The float is cast to int, so the fractional part is dropped toward zero; 2.7
				// becomes 2 and -1.5 becomes -1.
				int operand = (int)this.value.GetValue(schematic);
				// The operator works on a local copy that is written back below; the setter
				// receives the result even if Sub takes it under 1, so any lower bound has to come
				// from that setter.
				int resultValue = ORK.Battle.PlayerMaxBattleReserveSize;
				// perfom operation
				ValueHelper.UseSimpleOperator(ref resultValue, operand, this.simpleOperator);
				// set value
				ORK.Battle.PlayerMaxBattleReserveSize = resultValue;
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Value is left out in reset mode because it is hidden in the editor and ignored by
			// Execute.
			return (this.reset ? "Reset" :
				this.simpleOperator.ToString() + " " +
				this.value.ToString());
		}
	}

	/// <summary>
	/// Node for checking the maximum battle reserve size of player groups.
	/// </summary>
	[EditorHelp("Check Max Battle Reserve", "Checks the current maximum battle reserve size of player groups.\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Battle Reserve", 
		"Check/Group")]
	public class CheckMaxBattleReserveNode : BaseSchematicCheckNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Check used for the maximum battle reserve size.</summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// perform check
			if (this.check.Check(ORK.Battle.PlayerMaxBattleReserveSize, schematic))
			{
				// valid
				schematic.NodeFinished(this.next);
			}
			else
			{
				// invalid
				schematic.NodeFinished(this.nextFail);
			}
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// The detail text shows only the check, since the compared value is always the player
			// max battle reserve size.
			return this.check.ToString();
		}
	}
}
