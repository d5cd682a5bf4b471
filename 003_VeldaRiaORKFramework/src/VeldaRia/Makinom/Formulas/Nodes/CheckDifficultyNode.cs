/*
 * Formula node that branches on the game's difficulty, returning the success index when the
 * difficulty check passes and the failure index otherwise.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom.Formulas.Nodes
{
	[EditorHelp("Check Difficulty", "Checks the game's difficulty." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Base", "Check"})]
	public class CheckDifficultyNode : BaseFormulaCheckNode
	{
		public DifficultyCheck difficultyCheck = new DifficultyCheck();

		public CheckDifficultyNode()
		{
		}
		
		public override int Calculate(FormulaCall call)
		{
			// No formula call is passed here, so the result depends only on the difficulty setting
			// and not on the call's objects.
			if(difficultyCheck.Check())
			{
				return this.next;
			}
			else
			{
				return this.nextFail;
			}
		}

		public override string GetNodeDetails()
		{
			return difficultyCheck.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.baseNodeColor;
			}
		}
	}
}
