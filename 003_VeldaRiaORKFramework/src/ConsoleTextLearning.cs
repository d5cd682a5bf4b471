using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for learning or forgetting a content (e.g. quests, logs, abilities, research trees).
	/// </summary>
	public class ConsoleTextLearning : BaseData
	{
		/// <summary>
		/// Enables or disables this console text.
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;

		/// <summary>
		/// The console type the text is displayed in.
		/// </summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();

		/// <summary>
		/// The console text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.", "")]
		[EditorSeparator]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<username> = user name, <usershortname> = user short name")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ConsoleTextLearning()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="text">The console text, without any language support.</param>
		public ConsoleTextLearning(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Prints the text to the console without a range check.
		/// </summary>
		/// <param name="user">The combatant that learned or forgot the content.</param>
		/// <param name="content">The learned or forgotten content.</param>
		public void PrintNoRange(Combatant user, IContent content)
		{
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				UIText text = this.text.Current;
				text.ReplaceContent(content);
				if (user != null)
				{
					text.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
						"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
				}

				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(text.Text, this.type);
				}
				if (ORK.ConsoleSettings.useCombatantConsoles && user != null)
				{
					user.Console.AddLine(text.Text, this.type);
				}
			}
		}

		/// <summary>
		/// Prints the learn text to the console, if the user is in the learning range.
		/// </summary>
		/// <param name="user">The combatant that learned the content.</param>
		/// <param name="content">The learned content.</param>
		public void PrintLearnRange(Combatant user, IContent content)
		{
			if (this.enabled && ORK.ConsoleSettings.learningRange.InRange(user))
			{
				this.PrintNoRange(user, content);
			}
		}

		/// <summary>
		/// Prints the forget text to the console, if the user is in the forgetting range.
		/// </summary>
		/// <param name="user">The combatant that forgot the content.</param>
		/// <param name="content">The forgotten content.</param>
		public void PrintForgetRange(Combatant user, IContent content)
		{
			if (this.enabled && ORK.ConsoleSettings.forgettingRange.InRange(user))
			{
				this.PrintNoRange(user, content);
			}
		}
	}

	/// <summary>
	/// Console text for a group learning or forgetting a content (e.g. group abilities).
	/// </summary>
	public class ConsoleTextGroupLearning : BaseData
	{
		/// <summary>
		/// Enables or disables this console text.
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;

		/// <summary>
		/// The console type the text is displayed in.
		/// </summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();

		/// <summary>
		/// The console text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.", "")]
		[EditorSeparator]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<usernames> = names of the group members")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ConsoleTextGroupLearning()
		{
		}
	}
}
