using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for the class slot.
	/// </summary>
	public class ConsoleTextClassSlot : BaseData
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
		"\nClass Slot:" +
		"\n<slotname> = name, <slotshortname> = short name, <slotdescription> = description, <sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'"),
		EditorEndCondition()]
		public LanguageData<TextContent> text =
			new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextClassSlot"/> class.
		/// </summary>
		public ConsoleTextClassSlot()
			: base()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextClassSlot"/> class with a text.
		/// </summary>
		/// <param name="text">The custom text.</param>
		public ConsoleTextClassSlot(string text)
			: this()
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the associated console text.
		/// </summary>
		/// <param name="combatant">The combatant's text will be used.</param>
		/// <param name="slot">The class slot's text will be used.</param>
		public void Print(Combatant combatant, ClassSlot slot)
		{
			if(this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				UIText text = this.text.Current;

				text.ReplaceContent(combatant);
				// The slot's type tags are passed as empty strings, so only the slot-prefixed tags
				// listed in the editor label are replaced.
				text.ReplaceContent(slot, "<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>",
				                    "<slotcustomcontent=", "", "", "", "", "");

				text.Replace("<level>", combatant.Status.LevelFormatted);

				// The line may be written to both the game console and the combatant's console,
				// depending on the two settings.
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
