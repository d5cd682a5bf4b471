using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text class for status effect changes.
	/// </summary>
	public class ConsoleTextStatusEffect : BaseData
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
		[EditorHelp("Text", "The text used to display applying/removing a status effect.", "")]
		[EditorSeparator]
		[EditorLabel("Status Effect:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextStatusEffect"/> class.
		/// </summary>
		public ConsoleTextStatusEffect()
		{}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextStatusEffect"/> class.
		/// </summary>
		/// <param name="text">Text.</param>
		public ConsoleTextStatusEffect(string text)
		{
			// The text is set from the given string. The enabled flag keeps its default of true.
			this.text = new LanguageData<TextContent>(text);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextStatusEffect"/> class.
		/// </summary>
		/// <param name="enabled">If set to <c>true</c> enabled.</param>
		/// <param name="text">Text.</param>
		public ConsoleTextStatusEffect(bool enabled, string text)
		{
			// This lets a default text be created already disabled, while still holding its text
			// for later use.
			this.enabled = enabled;
			this.text = new LanguageData<TextContent>(text);
		}
		
		/// <summary>
		/// Displays this text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="content">Content.</param>
		public void Print(Combatant user, IContent content)
		{
			// Printing needs the text enabled, at least one active console, and the user inside
			// the status range. The same range also gates status value texts.
			if (this.enabled == true
				&& (ORK.ConsoleSettings.useCombatantConsoles == true || ORK.Game.Console.Enabled == true)
				&& ORK.ConsoleSettings.statusRange.InRange(user) == true)
			{
				var tx = (UIText)this.text.Current;
				// The status effect's content codes (<name>, <typename> and the others) are
				// replaced first. The user codes with the "user" prefix follow.
				tx.ReplaceContent(content);
				tx.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", 
					"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent="); 

				if (ORK.Game.Console.Enabled == true)
				{
					// The global and combatant consoles are checked on their own, so one change
					// can show up in both.
					ORK.Game.Console.AddLine(tx.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles == true)
				{
					// This is only reached when combatant consoles are in use. It adds the line to
					// the affected combatant's own console.
					user.Console.AddLine(tx.Text, this.type);
				}
			}
		}
	}
}
