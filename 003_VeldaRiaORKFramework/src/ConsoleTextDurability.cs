/*
 * Builds a console line announcing a change in an equipment's durability and sends it to the game
 * console, the combatant's own console, or both. The public fields hold editor settings: whether
 * the message is on, which console type it uses, whether the change is shown without its sign, and
 * per-language text with placeholders. Print reads these settings and fills the placeholders from
 * the equipment, the combatant using it and the change amount, then adds the finished line.
 */
using System;
using UnityEngine;

using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Contains the all necessary information to display an console text for a durability change.
	/// </summary>
	public class ConsoleTextDurability : BaseData
	{
		/// <summary>
		/// Enables this console text message.
		/// </summary>
		[EditorHelp ("Enabled",
			         "Display this console text.",
			         "")]
		public bool enabled = true;
		/// <summary>
		/// The type of console.
		/// </summary>
		[EditorHelp ("Console Type",
		            "Select the console type this text will be displayed in.",
		            "")]
		[EditorCondition ("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset> ();
		/// <summary>
		/// Use the absolute value of the durability change.
		/// </summary>
		[EditorHelp ("Absolute Change",
		            "Use the absolute value of the durability change (i.e. negative values will become positive).",
		            "")]
		public bool absoluteChange = false;

		/// <summary>
		/// The text for the durability change.
		/// </summary>
		[EditorHelp ("Text",
					 "The text used to display an equipment's durability change.",
					 "")]
		[EditorSeparator]
		[EditorLabel ("Equipment:\n" +
		              "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		              "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
		              "<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
					  "<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
		              "<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
		              "User:\n" +
		              "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
		              "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent> ();

		public ConsoleTextDurability ()
		{
		}
		
		/// <summary>
		/// Sets up the message text from a plain string; the other settings keep their field
		/// defaults.
		/// </summary>
		public ConsoleTextDurability (string text)
		{
			this.text = new LanguageData<TextContent> (text);
		}

		/// <summary>
		/// Prints the console text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="equip">Equipment.</param>
		/// <param name="change">Change.</param>
		public void Print (Combatant combatant, EquipShortcut equip, float change)
		{
			// Nothing is printed unless the message is enabled, at least one console target is
			// active and the combatant is player controlled. The console checks come first, so
			// IsPlayerControlled is only reached when a console would receive the text.
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled) && combatant.IsPlayerControlled ()) {
				if (this.absoluteChange) {
					// For example, a change of -2.5 becomes 2.5 before formatting. Only the local
					// parameter changes, so the caller's value is untouched.
					change = Mathf.Abs (change);
				}
				UIText t = this.text.Current;
				
				// Equipment placeholders such as <name> are filled from the equipment. The
				// combatant call below passes its own user-prefixed tags, so the combatant's name
				// goes into <username> and cannot overwrite the equipment name.
				t.ReplaceContent (equip);
				t.ReplaceContent (combatant,
				                  "<username>",
				                  "<usershortname>",
				                  "<userdescription>",
				                  "<usericon>",
				                  "<usercustomcontent=",
				                  "<usertypename>",
				                  "<usertypeshortname>",
				                  "<usertypedescription>",
				                  "<usertypeicon>",
				                  "<usertypecustomcontent=");
				
				// The three variants differ only in decimals. For a MaxDurability of 12.345, the
				// results are "12.35", "12.3" and "12". The decimal separator follows the current
				// culture.
				t.Replace ("<durabilitymax2>", equip.MaxDurability.ToString ("0.00"));
				t.Replace ("<durabilitymax1>", equip.MaxDurability.ToString ("0.0"));
				t.Replace ("<durabilitymax>", equip.MaxDurability.ToString ("0"));

				t.Replace ("<durability2>", equip.Durability.ToString ("0.00"));
				t.Replace ("<durability1>", equip.Durability.ToString ("0.0"));
				t.Replace ("<durability>", equip.Durability.ToString ("0"));

				// This uses the possibly made-absolute change. For example, -1.234 gives "-1.23",
				// "-1.2" and "-1", or "1.23", "1.2" and "1" when absoluteChange is set.
				t.Replace ("<durabilitychange2>", change.ToString ("0.00"));
				t.Replace ("<durabilitychange1>", change.ToString ("0.0"));
				t.Replace ("<durabilitychange>", change.ToString ("0"));

				// Each target is checked on its own. When both are active, the same finished text
				// goes to both consoles with the same console type.
				if (ORK.Game.Console.Enabled) {
					ORK.Game.Console.AddLine (t.Text, this.type);
				}
				if (ORK.ConsoleSettings.useCombatantConsoles) {
					combatant.Console.AddLine (t.Text, this.type);
				}
			}
		}
	}
}
