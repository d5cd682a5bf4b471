/*
 * Builds a level up message and prints it to the game console, the user's own console, or both.
 * Print runs only if this text is enabled, at least one of those consoles is on, and the user is
 * within the level up range from the console settings. It then takes the current language's text
 * and fills in the content codes, the user codes and the level. The finished line is added to each
 * console that is on, with the selected console type.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text class for level up changes.
	/// </summary>
	public class ConsoleTextLevelUp : BaseData
	{
		/// <summary>
		/// Enabled
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		
		/// <summary>
		/// Console Type
		/// </summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		
		/// <summary>
		/// Text
		/// </summary>
		[EditorHelp("Text", "The text used to display a level up.\nPlease note that only class, ability and equipment level up use the content text codes (e.g. <name>).", "")]
		[EditorSeparator]
		[EditorLabel("<level> = new level\nContent (Class, Ability, Equipment):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextLevelUp"/> class.
		/// </summary>
		public ConsoleTextLevelUp()
		{}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextLevelUp"/> class.
		/// </summary>
		/// <param name="text">Text.</param>
		public ConsoleTextLevelUp(string text)
		{
			// Wraps the given string as language data, replacing the empty default created by the
			// field initializer.
			this.text = new LanguageData<TextContent>(text);
		}
		
		/// <summary>
		/// Displays this text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="content">Content.</param>
		/// <param name="level">Level.</param>
		public void Print(Combatant user, IContent content, string level)
		{
			// All three conditions must hold; if both consoles are off, no text replacement is
			// done at all.
			if (this.enabled == true
				&& (ORK.ConsoleSettings.useCombatantConsoles == true || ORK.Game.Console.Enabled == true)
				&& ORK.ConsoleSettings.levelUpRange.InRange(user) == true)
			{
				// The current language's text content is cast to UIText so its placeholders can be
				// replaced.
				var tx = (UIText)this.text.Current;
				// Fills content codes such as <name> and <typename> from the leveled class,
				// ability or equipment.
				tx.ReplaceContent(content);
				// The user's data uses its own user-prefixed tags, so it never collides with the
				// content codes filled in just before.
				tx.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", 
					"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent="); 
				// The level arrives as a string and is inserted exactly as given, with no number
				// formatting here.
				tx.Replace("<level>", level);
				
				// The two console checks are independent, so one level up can print the same line
				// twice: once globally, once on the user.
				if (ORK.Game.Console.Enabled == true)
				{
					ORK.Game.Console.AddLine(tx.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles == true)
				{
					// Writes to the console of the combatant who leveled up.
					user.Console.AddLine(tx.Text, this.type);
				}
			}
		}
	}
}
