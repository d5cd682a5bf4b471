using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for the class (assigned to combatants).
	/// </summary>
	public class ConsoleTextClass : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", ""),
		EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		[EditorHelp("Text", "The text used to display information.", ""),
		EditorSeparator(),
		EditorLabel(
		"Combatant:" +
		"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		"\n<level> = level" +
		"\nClass:" +
		"\n<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'" +
		"\n<classlevel> = class level"),
		EditorEndCondition()]
		public LanguageData<TextContent> text =
			new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextClass"/> class.
		/// </summary>
		public ConsoleTextClass()
			: base()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextClass"/> class with a custom text.
		/// </summary>
		/// <param name="text">The custom text.</param>
		public ConsoleTextClass(string text)
			: this()
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the associated console text.
		/// </summary>
		/// <param name="combatant">The combatant's text will be used.</param>
		/// <param name="classInstance">The class instance's text will be used.</param>
		public void Print(Combatant combatant, ClassShortcut classInstance)
		{
			// The text is only built when at least one output is enabled: the global game console
			// or the per-combatant consoles.
			if(this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				// The cast assumes the current language's TextContent is a UIText; a different
				// type would throw here.
				UIText text = this.text.Current;

				text.ReplaceContent(combatant);
				// The type tags are passed as empty strings, so only the class's own name,
				// description, icon and custom content are replaced; class type tags stay in the
				// text.
				text.ReplaceContent(classInstance, "<classname>", "<classshortname>", "<classdescription>", "<classicon>",
				                    "<classcustomcontent=", "", "", "", "", "");

				text.Replace("<level>", combatant.Status.LevelFormatted);
				text.Replace("<classlevel>", classInstance.LevelFormatted);

				// A line can go to both outputs at once: the game console and the combatant's own
				// console.
				if(ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(text.Text, this.type);
				}
				if(ORK.ConsoleSettings.useCombatantConsoles)
				{
					combatant.Console.AddLine(text.Text, this.type);
				}
			}
		}
	}
}
