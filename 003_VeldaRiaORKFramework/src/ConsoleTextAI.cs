using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for an ai ruleset behaviour change.
	/// </summary>
	public class ConsoleTextAI : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		[EditorHelp("Text", "The text used to display an inventory change.", "")]
		[EditorSeparator]
		[EditorLabel("AI Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextAI"/> class.
		/// </summary>
		public ConsoleTextAI()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextAI"/> class.
		/// </summary>
		/// <param name="text">The console text, without any language support.</param>
		public ConsoleTextAI(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the text to the console.
		/// </summary>
		/// <param name="shortcut">The shortcut, of the ai.</param>
		public void Print(IShortcut shortcut, int quantity)
		{
			// Prints only when this text and the game console are both enabled; combatant consoles
			// are not used here.
			if (this.enabled && ORK.Game.Console.Enabled)
			{
				// The current language's text is taken, then placeholders are replaced on that
				// content before printing.
				UIText content = this.text.Current;
				content.ReplaceContent(shortcut);
				// The quantity is formatted by the shortcut, so the displayed format follows the
				// AI content's own rules.
				content.Replace("<quantity>", shortcut.FormatQuantity(quantity));

				ORK.Game.Console.AddLine(content.Text, this.type);
			}
		}
	}
}
