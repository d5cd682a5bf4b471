using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for a combatant.
	/// </summary>
	public class ConsoleTextCombatant : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		[EditorHelp("Text", "The text used to display information.", "")]
		[EditorSeparator]
		[EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<level> = level\nClass:\n<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n<classlevel> = class level")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextCombatant"/> class.
		/// </summary>
		public ConsoleTextCombatant()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextCombatant"/> class.
		/// </summary>
		/// <param name="text">The console text, without any language support.</param>
		public ConsoleTextCombatant(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the text to the console.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void Print(Combatant combatant)
		{
			// Either target console is enough to build the text; each console is then checked on
			// its own below.
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				UIText content = this.text.Current;
				content.ReplaceContent(combatant);
				// Class placeholders use a class prefix, so they do not clash with the combatant's
				// own <name> placeholders.
				content.ReplaceContent(combatant.Class.Current, "<classname>", "<classshortname>", "<classdescription>",
					"<classicon>", "<classcustomcontent=");
				// <level> is the combatant's status level; <classlevel> is the level of the
				// current class.
				content.Replace("<level>", combatant.Status.LevelFormatted);
				content.Replace("<classlevel>", combatant.Class.LevelFormatted);

				// The same line can go to both the game console and the combatant's own console.
				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(content.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					combatant.Console.AddLine(content.Text, this.type);
				}
			}
		}
	}
}
