/*
 * Overwrites the description of every renameable entry in the configured selected data with a
 * fixed text, a language-dependent text, or the empty text when reset is enabled. Execute builds
 * one description string first. It can then replace variable text codes in it with values from the
 * first handler of the variable origin. The same string is assigned to every non-null entry, and
 * the node moves on to the next node, since it has no failure path.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Selected Data Description", "Changes or resets the description of selected data.\n" +
													"This can be used to change the description of combatants, abilities, items, equipment or other shortcuts stored in selected data.",
													"")]
	[NodeInfo("Value/Selected Data")]
	public class ChangeSelectedDataDescriptionNode : BaseSchematicNode
	{
		/// <summary>
		/// Chooses which stored selected data is read; only entries exposing IRenameable are
		/// collected from it.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorHelp("Reset Description", "Resets the description to the original description.\n" +
										 "Setting the description to an empty text (without any spaces) will also reset the description.",
										 "")]
		[EditorSeparator()]
		[EditorTitleLabel("Description")]
		public bool reset = false;

		[EditorHelp("Use Language", "Use a different text depending on the game's language.", "")]
		[EditorCondition("reset", false)]
		public bool useLanguage = false;

		[EditorHelp("Text", "The text that will be used as description.", "")]
		[EditorLabel("<description> = current description\n" +
					 "<level> = level (ability, equipment)")]
		[EditorElseCondition()]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public LanguageData<TextContent> languageDescription;

		[EditorHelp("Description", "Define the description that will be used.")]
		[EditorLabel("<description> = current description\n" +
					 "<level> = level (ability, equipment)")]
		[EditorCondition("useLanguage", false)]
		public StringValue<SchematicObjectSelection> description = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Set Variable Text Codes", "Replace the used variable text codes by the actual variable values.\n" +
											   "If disabled, only the text codes will be used, using whatever (global) variable value is set at the time the description is used.",
											   "")]
		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public bool setVariableTextCodes = false;

		[EditorCondition("setVariableTextCodes", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public VariableOrigin<SchematicObjectSelection> variable;

		public override void Execute(Schematic schematic)
		{
			List<IRenameable> list = this.selectedData.GetSelectedData<IRenameable>(schematic, SelectedDataHelper.Get<IRenameable>);
			// Stays empty when reset is set, so every entry receives the empty text, which the
			// reset help text describes as restoring the original description.
			string value = "";
			if (!reset)
			{
				if (useLanguage)
				{
					value = this.languageDescription.Current;
				}
				else
				{
					value = this.description.GetValue(schematic);
				}
			}
			// Variable replacement is skipped on reset so the empty text is never altered.
			if (!reset && setVariableTextCodes)
			{
				value = TextHelper.ReplaceVariables(value, this.variable.GetFirstHandler(schematic));
			}
			// The single value computed above is written to each entry, and null entries in the
			// list are skipped instead of stopping the node.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					list[i].RenameableDescription = value;
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The editor summary shows "Reset" or the chosen text source after the selected data
			// label.
			return this.selectedData.ToString() + ": " + (this.reset ? "Reset" : (this.useLanguage ? this.languageDescription.ToString() : this.description.ToString()));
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
