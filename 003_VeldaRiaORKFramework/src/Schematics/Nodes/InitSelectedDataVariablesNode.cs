/*
 * Schematic node that re-runs variable initialization for every variable-initializable item found
 * under a selected data key, using one resolved combatant as the user, then continues at next.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Init Selected Data Variables", "Initializes variables of content stored in selected data.\n"
	                                            + "This can be used to initialize the variables of abilities, items or equipment again, using a defined combatant as user.", "")]
	[NodeInfo("Value/Selected Data", "Value/Variable")]
	public class InitSelectedDataVariablesNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorLabel("The combatant used for the initialization.\nIf no combatant is found, the player will be used.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			// The combatant is resolved once and passed to every item. When the key holds no such
			// content, the loop does nothing and the node simply continues.
			var tmpList = selectedData.GetSelectedData<IVariableInit>(schematic, SelectedDataHelper.Get<IVariableInit>);
			
			Combatant tmpCombatant = usedObject.GetCombatant(schematic);
			for (int i = 0; i < tmpList.Count; ++i)
			{
				tmpList[i].InitVariables(tmpCombatant);
			}
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return this.selectedData + ": " + this.usedObject;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
