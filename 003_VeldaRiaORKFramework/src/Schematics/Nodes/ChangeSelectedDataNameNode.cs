/*
 * Renames every entry of the selected data that can be renamed, using one text chosen once per
 * run. Execute picks the text from one of three sources: it stays empty when reset is on, comes
 * from the language-dependent text when useLanguage is on, and otherwise comes from the name value
 * evaluated for the running schematic. Variable text codes are replaced after that choice, and
 * only when resetting is off. Control always passes to the next node, including when no targets
 * were found.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Selected Data Name", "Changes or resets the name of selected data.\n" +
		"This can be used to change the name of combatants, abilities, items, equipment or other shortcuts " +
		"stored in selected data.", "")]
	[NodeInfo("Value/Selected Data")]
	public class ChangeSelectedDataNameNode : BaseSchematicNode
	{
		/// <summary>
		/// Read only by Execute, when reset is off and useLanguage is on; its Current value becomes
		/// the new name.
		/// </summary>
		[EditorHelp("Text", "The text that will be used as name.", "")]
		[EditorLabel("<name> = current name\n<level> = level (ability, equipment)")]
		[EditorElseCondition]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public LanguageData<TextContent> languageName;
		/// <summary>
		/// Supplies the variable handler for text code replacement; Execute reads only its first
		/// handler, and only when setVariableTextCodes is on and reset is off.
		/// </summary>
		[EditorCondition("setVariableTextCodes", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableOrigin<SchematicObjectSelection> variable;
		
		/// <summary>
		/// Resolved at execution into the list of IRenameable targets that receive the new name.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData =
			new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Reset Name", "Resets the name to the original name.\n" +
		 "Setting the name to an empty text (without any spaces) will also reset the name.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Name")]
		public bool reset = false;
		[EditorHelp("Use Language", "Use a different text depending on the game's language.", "")]
		[EditorCondition("reset", false)]
		public bool useLanguage = false;
		[EditorHelp("Name", "Define the name that will be used.")]
		[EditorLabel("<name> = current name\n<level> = level (ability, equipment)")]
		[EditorCondition("useLanguage", false)]
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
		[EditorHelp("Set Variable Text Codes", "Replace the used variable text codes by the actual variable values.\n" +
		"If disabled, only the text codes will be used, using whatever (global) variable value is set at the time " +
		"the name is used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		public bool setVariableTextCodes = false;

		//--------------------------------------------------
		
		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic that calls this node.</param>
		public override void Execute(Schematic schematic)
		{
			var list = this.selectedData.GetSelectedData<IRenameable>(schematic, SelectedDataHelper.Get<IRenameable>);
			// Starts empty and stays empty when reset is on, so every non-null target is given
			// this empty text in that case.
			var text = "";

			if(this.reset == false)
			{
				if(this.useLanguage == true)
				{
					text = this.languageName.Current;
				}
				else
				{
					text = this.name.GetValue(schematic);
				}
			}

			// The reset check is repeated so that variable replacement never runs on the empty
			// reset text.
			if(this.reset == false && this.setVariableTextCodes == true)
			{
				text = TextHelper.ReplaceVariables(text, this.variable.GetFirstHandler(schematic));
			}

			for(var i = 0; i < list.Count; i++)
			{
				// Entries that resolved to null are skipped rather than renamed.
				if(list[i] != null)
				{
					list[i].RenameableName = text;
				}
			}
			
			// Reached after the loop no matter how many targets were renamed, so the schematic
			// continues even with an empty selection.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Returns the node details.
		/// </summary>
		/// <returns>The details.</returns>
		public override string GetNodeDetails()
		{
			// With reset on this reads as the selected data text followed by ": Reset"; otherwise
			// the language text or the name value follows the colon.
			return this.selectedData + ": " + (this.reset == true ? "Reset" :
				(this.useLanguage == true ? this.languageName.ToString() :
				this.name.ToString()));
		}

		/// <summary>
		/// The color of the node in the editor.
		/// </summary>
		/// <value>The editor color.</value>
		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}
