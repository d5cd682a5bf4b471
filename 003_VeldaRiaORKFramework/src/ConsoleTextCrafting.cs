using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text for a crafting recipe.
	/// </summary>
	public class ConsoleTextCrafting : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		[EditorHelp("Text", "The text used to display learning/forgetting a crafting recipe.\nPlease note that crafting recipes are only available for the player.", "")]
		[EditorSeparator]
		[EditorLabel("Crafting Recipe:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextCrafting"/> class.
		/// </summary>
		public ConsoleTextCrafting()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ConsoleTextCrafting"/> class.
		/// </summary>
		/// <param name="text">The console text, without any language support.</param>
		public ConsoleTextCrafting(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Print the learn text to the console, if in range.
		/// </summary>
		/// <param name="user">The user of the crafting recipe.</param>
		/// <param name="content">The content of the crafting recipe.</param>
		/// <param name="quantity">The formatted quantity.</param>
		public void PrintNoRange(Combatant user, IContent content, string quantity)
		{
			// Either target console is enough to build the text; each console is then checked on
			// its own below.
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled))
			{
				UIText text = this.text.Current;
				text.ReplaceContent(content);
				// User placeholders use a user prefix, so the recipe keeps the plain <name>
				// placeholders.
				text.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", 
					"<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>",
					"<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
				// The quantity arrives already formatted by the caller and is inserted unchanged.
				text.Replace("<quantity>", quantity);

				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(text.Text, this.type);
				}

				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					user.Console.AddLine(text.Text, this.type);
				}
			}
		}

		/// <summary>
		/// Print the learn text to the console, if in range.
		/// </summary>
		/// <param name="user">The user of the crafting recipe.</param>
		/// <param name="content">The content of the crafting recipe.</param>
		/// <param name="quantity">The formatted quantity.</param>
		public void PrintLearnRange(Combatant user, IContent content, string quantity)
		{
			if (this.enabled)
			{
				// Only users within the configured learning range are printed.
				if (ORK.ConsoleSettings.learningRange.InRange(user))
				{
					this.PrintNoRange(user, content, quantity);
				}
			}
		}

		/// <summary>
		/// Print the forget text to the console, if in range.
		/// </summary>
		/// <param name="user">The user of the crafting recipe.</param>
		/// <param name="content">The content of the crafting recipe.</param>
		/// <param name="quantity">The formatted quantity.</param>
		public void PrintForgetRange(Combatant user, IContent content, string quantity)
		{
			if (this.enabled)
			{
				// Forgetting uses its own range setting, separate from the learning range.
				if (ORK.ConsoleSettings.forgettingRange.InRange(user))
				{
					this.PrintNoRange(user, content, quantity);
				}
			}
		}
	}
}
