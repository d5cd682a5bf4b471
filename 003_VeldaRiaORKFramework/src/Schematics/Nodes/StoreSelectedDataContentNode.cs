/*
 * Renders a text-code template against the first content found in selected data and stores the
 * resulting string in a string variable on every handler of the variable set. When no content is
 * found nothing is written and the node takes the fail output; otherwise it takes the success
 * output. The template is rendered once, and the same string is written to each handler.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Selected Data Content", "Stores content information of selected data into a string variable.\n" +
											   "Uses text codes to select which information is stored, e.g. name ('<name>').\n" +
											   "This can be used to store the name of combatants, abilities, items, equipment or other shortcuts stored in selected data.",
											   "")]
	[NodeInfo("Value/Selected Data")]
	public class StoreSelectedDataContentNode : BaseSchematicCheckNode
	{
		[EditorHelp("Content Text", "Define the content that will be stored using text codes.")]
		[EditorFoldout("Content Text", "Define the content that will be stored using text codes.")]
		[EditorEndFoldout()]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");

		[EditorSeparator()]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			bool success = false;
			// Only the first IContent entry is used; further entries in the selected data are
			// ignored.
			IContent content = this.selectedData.GetSelectedDataSingle<IContent>(schematic, SelectedDataHelper.GetFirst<IContent>);
			if (content != null)
			{
				success = true;
				string text = this.GetContent(content);
				string key = this.variable.key.GetValue(schematic);
				List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
				for (int j = 0; j < handlers.Count; j++)
				{
					// The Set operator overwrites any earlier value under the key.
					this.variable.ChangeString(schematic, handlers[j], key, text, StringOperator.Set, "");
				}
				// The handler list is handed back to the pool here, so it must not be used after
				// this line.
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
			if (success)
			{
				schematic.NodeFinished(this.next);
				return;
			}
			schematic.NodeFinished(this.nextFail);
		}

		private string GetContent(IContent content)
		{
			// The current language's text is converted to a UI text so the content codes can be
			// replaced, e.g. "<name>" becomes the content's name.
			UIText uitext = this.text.Current;
			// Replacement works on the instance returned by Current, and its resulting Text is
			// what gets stored.
			uitext.ReplaceContent(content);
			return uitext.Text;
		}

		public override string GetNodeDetails()
		{
			return this.variable.ToString();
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
