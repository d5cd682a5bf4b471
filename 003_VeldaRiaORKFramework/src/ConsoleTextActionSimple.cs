/*
 * Holds one configurable console line for an action. On Print it fills in the user combatant's
 * name, description, icon, type and custom content in the current language text, then writes the
 * line to the game console, the user's own console, or both.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class ConsoleTextActionSimple : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.")]
		public bool enabled = true;

		[EditorHelp("Console Type", "Select the console type this text will be displayed in.")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();

		[EditorHelp("Text", "The text used to display the actions.")]
		[EditorSeparator]
		[EditorLabel("User:\n" +
		                     "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
		                     "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		public ConsoleTextActionSimple()
		{
		}

		public ConsoleTextActionSimple(bool enabled)
		{
			this.enabled = enabled;
		}

		public ConsoleTextActionSimple(string text)
		{
			// Only the text is set; enabled keeps its default of true.
			this.text = new LanguageData<TextContent>(text);
		}

		public virtual void Print(Combatant user)
		{
			// All three checks must pass: the text is enabled, at least one console target is
			// active, and the user lies within the configured action range.
			if (enabled
			    && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled)
			    && ORK.ConsoleSettings.actionRange.InRange(user))
			{
				// ReplaceContent gets the tag names to fill from user; the tags ending in '=' are
				// prefixes whose key follows in the text.
				var t = (UIText)text.Current;
				t.ReplaceContent(user,
				                 "<username>", "<usershortname>", "<userdescription>",
				                 "<usericon>", "<usercustomcontent=",
				                 "<usertypename>", "<usertypeshortname>", "<usertypedescription>",
				                 "<usertypeicon>", "<usertypecustomcontent=");

				// The two targets are independent: with both the game console and combatant
				// consoles enabled, the same line is added twice, once to each.
				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(t.Text, type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					user.Console.AddLine(t.Text, type);
				}
			}
		}
	}
}
