using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Describes a console text used in combat.
	/// </summary>
	public class ConsoleTextActionSingle : BaseData
	{
		/// <summary>
		/// Enables or disables this console text.
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		/// <summary>
		/// Select the type of the console to display this text.
		/// </summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		/// <summary>
		/// Text displayed in the console, for a single target.
		/// </summary>
		[EditorHelp("Text", "The text used to display the actions.", "")]
		[EditorSeparator]
		[EditorLabel("User:\n" +
					"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
					"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
					"Target:\n" +
					"<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
					"<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ConsoleTextActionSingle()
		{

		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="enabled">Console text enabled or disabled.</param>
		public ConsoleTextActionSingle(bool enabled)
		{
			this.enabled = enabled;
		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="text">Console text.</param>
		public ConsoleTextActionSingle(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Prints the console text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public virtual void Print(Combatant user, Combatant target)
		{
			// Disabled texts do nothing. The distance check applies to the user only and never to
			// the target's position, so a far-off target still gets the line when the user is in
			// range.
			if (this.enabled)
			{
				// console settings
				if ((ORK.ConsoleSettings.useCombatantConsoles ||
					ORK.Game.Console.Enabled) &&
					ORK.ConsoleSettings.actionRange.InRange(user))
				{
					// text settings	
					UIText ct = this.text.Current;
					// parse placeholders
					ct.ReplaceContent(user,
						"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
						"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
					// User placeholders are resolved before target ones on the same UIText. When
					// user and target are the same combatant, both sets show the same values.
					ct.ReplaceContent(target,
						"<targetname>", "<targetshortname>", "<targetdescription>", "<targeticon>", "<targetcustomcontent=",
						"<targettypename>", "<targettypeshortname>", "<targettypedescription>", "<targettypeicon>", "<targettypecustomcontent=");
					// battle console
					if (ORK.Game.Console.Enabled)
					{
						// The shared console and each combatant console receive the same resolved
						// text.
						ORK.Game.Console.AddLine(ct.Text, this.type);
					}
					// combatant console
					if (ORK.ConsoleSettings.useCombatantConsoles)
					{
						// user is non-null here, since InRange returns false for a null user.
						user.Console.AddLine(ct.Text, this.type);
						// Acting on oneself adds the line only once to that combatant's console.
						if (target != user)
						{
							target.Console.AddLine(ct.Text, this.type);
						}
					}
				}
			}
		}
	}
}
