/*
 * Formula node that branches on the current battle turn. Calculate passes the turn read from
 * ORK.Battle.Turn through the configured math function, tests the result with the value check
 * against the formula call, and returns the success or failure node index.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom.Formulas.Nodes
{
	[EditorHelp("Check Battle Turn", "Checks the current battle turn (independent of combatants)." +
		"\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.\nPlease note that battle" +
		" turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles.\nIn 'Active Time'" +
		" battles, a battle turn lasts until each combatant (that's able to)" +
		" has performed 1 action.", "")]
	[NodeInfo(new string[] {"Base", "Combatant", "Check"})]
	public class CheckBattleTurnNode : BaseFormulaCheckNode
	{
		[EditorLabel("The current battle turn will be changed by the defined math function." +
			"\nE.g. use 'Modulo (%)' to check for every defined turns (is equal 0), e.g. every 2nd turn via a divisor of 2.")]
		public MathFunction mathFunction = new MathFunction();

		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than a" +
			" defined value.\nRange inclusive checks if the value is between two defined values, including the values." +
			"\nRange exclusive checks if the value is between two defined values, excluding the values." +
			"\nApproximately checks if the value is similar to the defined value.", "")]
		[EditorSeparator]
		public ValueCheck<FormulaObjectSelection> check = new ValueCheck<FormulaObjectSelection>();

		public CheckBattleTurnNode()
		{
		}
		
		public override int Calculate(FormulaCall call)
		{
			// The turn is changed before the check, so with a modulo divisor of 2, turn 4 gives 0
			// and turn 5 gives 1, and an equal-0 check succeeds only on even turns.
			if(check.Check(mathFunction.Use(ORK.Battle.Turn), call))
			{
				// next is the 'Success' branch and nextFail the 'Failed' branch named in the help
				// text.
				return this.next;
			}
			else
			{
				return this.nextFail;
			}
		}

		public override string GetNodeDetails()
		{
			// The editor summary shows the math function followed by the check, separated by a
			// space.
			return mathFunction.ToString() + " " + check.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
