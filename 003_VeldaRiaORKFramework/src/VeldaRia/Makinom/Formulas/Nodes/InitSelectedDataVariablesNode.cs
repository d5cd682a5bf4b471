/*
 * Formula node that runs variable initialization again on each variable-initializable item in
 * selected data, using one combatant resolved from the formula call as the user, then continues to
 * the next node.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom.Formulas.Nodes
{
	[EditorHelp("Init Selected Data Variables", "Initializes variables of content stored in selected data." +
		"\nThis can be used to initialize the variables of abilities, items or equipment again, using a defined combatant as user.", "")]
	[NodeInfo(new string[] {"Selected Data", "Variable"})]
	public class InitSelectedDataVariablesNode : BaseFormulaNode
	{
		public SelectedData<FormulaObjectSelection> selectedData = new SelectedData<FormulaObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorLabel("The combatant used for the initialization." +
			"\nIf no combatant is found, the player will be used.")]
		public FormulaObjectSelection usedObject = new FormulaObjectSelection();

		public InitSelectedDataVariablesNode()
		{
		}
		
		public override int Calculate(FormulaCall call)
		{
			// Gathers every selected item that implements IVariableInit.
			var list = selectedData.GetSelectedData<IVariableInit>(call, SelectedDataHelper.Get<IVariableInit>);

			// Resolved once before the loop, so every item is initialized with the same combatant.
			var combatant = usedObject.GetCombatant(call);
			for(int i=0; i<list.Count; i++)
			{
				list[i].InitVariables(combatant);
			}
			// There is no failure branch; the node always continues to next.
			return this.next;
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows the selected data, a colon, then the combatant selection.
			return selectedData.ToString() + ": " + usedObject.ToString();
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
