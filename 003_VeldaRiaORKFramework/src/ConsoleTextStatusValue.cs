using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text class for status value changes.
	/// </summary>
	public class ConsoleTextStatusValue : BaseData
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
		[EditorHelp("Text", "The text used to display status value changes.", "")]
		[EditorSeparator]
		[EditorLabel("Status Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<value> = value (positive number)\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextStatusValue"/> class.
		/// </summary>
		public ConsoleTextStatusValue()
		{}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextStatusValue"/> class.
		/// </summary>
		/// <param name="text">Text.</param>
		public ConsoleTextStatusValue(string text)
		{
			// Only the text is set here, so the text stays enabled by default.
			this.text = new LanguageData<TextContent>(text);
		}
		
		/// <summary>
		/// Displays this text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public void Print(Combatant user, StatusValueSetting statusValue, int change)
		{
			// Status value changes use the same status range as status effects, not a range of
			// their own.
			if (this.enabled == true
				&& (ORK.ConsoleSettings.useCombatantConsoles == true || ORK.Game.Console.Enabled == true)
				&& ORK.ConsoleSettings.statusRange.InRange(user) == true)
			{
				var tx = (UIText)this.text.Current;
				// The status value setting supplies the content codes, such as <name> and
				// <typename>.
				tx.ReplaceContent(statusValue);
				tx.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", 
					"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent="); 
				// The change is formatted by the status value setting, not by this class. Its
				// style therefore follows that setting's FormatValue, while the value stays positive.
				tx.Replace("<value>", statusValue.FormatValue(change < 0 ? -change : change));

				if (ORK.Game.Console.Enabled == true)
				{
					// The line is added to the global console and the user's console on their own
					// terms, so both can receive it.
					ORK.Game.Console.AddLine(tx.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles == true)
				{
					user.Console.AddLine(tx.Text, this.type);
				}
			}
		}
	}
}
