/*
 * Fills an action preview text with action, user and target content, then adds it to the game
 * console, the combatant consoles or both. Print first checks the enabled flag, that at least one
 * console output is on, and that the user is in the configured action range. When per-combatant
 * use is on and the target list isn't empty, one line is built for each target with its own status
 * changes. Otherwise a single line lists all target names and is shared by everyone. The text is
 * taken from the current language entry each time it is built.
 */
using UnityEngine;
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console text action.
	/// </summary>
	public class ConsoleTextActionPreview : BaseData
	{
		[EditorHelp("Enabled", "Display this console text.", "")]
		///<summary>True to enable displaying the console text.</summary>
		public bool								enabled = true;

		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		///<summary>The console type used to display the action.</summary>
		public AssetSelection<ConsoleTypeAsset>	type = new AssetSelection<ConsoleTypeAsset>();

		[EditorHelp("Use Per Combatant", "Add the console text for each individual user-target combination.\nIf disabled, the text will be added once for all targets using the combatant name list settings.", "")]
		///<summary>True to use each target individually.</summary>
		public bool								usePerCombatant = false;

		[EditorHelp("Text", "The text used to display the actions.\nPlease note that only ability and icon actions have action name, description and icon.", "")]
		[EditorSeparator]
		[EditorLabel("Action Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\nTarget List:\n<targetnames> = target name list\nTarget (use per combatant):\n<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n<targetchanges> = target status value changes")]
		[EditorEndCondition]
		///<summary>The text displayed for the action.</summary>
		public LanguageData<TextContent>		text = new LanguageData<TextContent>();


		///<summary>Creates a new console text action.</summary>
		public ConsoleTextActionPreview()
		{
		}

		///<summary>Creates a new console text action.</summary>
		public ConsoleTextActionPreview(bool enabled)
		{
			this.enabled = enabled;
		}

		///<summary>Creates a new console text action.</summary>
		public ConsoleTextActionPreview(string text)
		{
			this.text = new LanguageData<TextContent>(text);
		}


		/// <summary>
		/// Prints the action preview.
		/// </summary>
		public virtual void Print(Combatant user, List<Combatant> targets, Dictionary<Combatant, StatusChangeInformation> statusChangesTargets, IContent content)
		{
			// Nothing is printed when this text is disabled, when neither combatant consoles nor
			// the game console are on, or when the user is outside the action range from the
			// console settings.
			if (this.enabled && (ORK.ConsoleSettings.useCombatantConsoles || ORK.Game.Console.Enabled) && ORK.ConsoleSettings.actionRange.InRange(user))
			{
				// A null or empty target list falls back to the single shared line below, even
				// when per-combatant use is on.
				if (this.usePerCombatant && targets != null && targets.Count > 0)
				{
					for (int i=0; i<targets.Count; i++)
					{
						if (targets[i] != null)
						{
							// A null map or a target without an entry leaves statusChanges null,
							// so <targetchanges> is replaced with an empty string.
							StatusChangeInformation statusChanges = null;
							if (statusChangesTargets != null && statusChangesTargets.ContainsKey(targets[i]))
							{
								statusChanges = statusChangesTargets[targets[i]];
							}

							// Content placeholders are replaced first, then the user tags, then
							// the tags for this target.
							UIText buffer = this.text.Current;
							buffer.ReplaceContent(content);
							buffer.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
							buffer.ReplaceContent(targets[i], "<targetname>", "<targetshortname>", "<targetdescription>", "<targeticon>", "<targetcustomcontent=", "<targettypename>", "<targettypeshortname>", "<targettypedescription>", "<targettypeicon>", "<targettypecustomcontent=");
							// Only the normal changes of this target are passed to build the value
							// text.
							buffer.Replace("<targetchanges>", (statusChanges != null ? ORK.ConsoleSettings.actionStatusValueChanges.GetValueText(targets[i], statusChanges.normalChanges, false) : ""));

							if (ORK.Game.Console.Enabled)
							{
								ORK.Game.Console.AddLine(buffer.Text, this.type);
							}
							
							// The line goes to both the user and this target. It is added only
							// once when the user targets itself.
							if (ORK.ConsoleSettings.useCombatantConsoles)
							{
								user.Console.AddLine(buffer.Text, this.type);

								if (targets[i] != user)
								{
									targets[i].Console.AddLine(buffer.Text, this.type);
								}
							}
						}
					}
				}
				else
				{
					// add lines
					string names = (ORK.ConsoleSettings.ownActionTargetNames ? ORK.ConsoleSettings.actionTargetNames.GetNames(targets) : ORK.TextDisplaySettings.combatantNameList.GetNames(targets));

					// The shared line puts the name list built above into <targetnames> instead of
					// filling per-target tags.
					UIText buffer = this.text.Current;
					buffer.ReplaceContent(content);
					buffer.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
					buffer.Replace("<targetnames>", names);

					if (ORK.Game.Console.Enabled)
					{
						ORK.Game.Console.AddLine(buffer.Text, this.type);
					}

					if (ORK.ConsoleSettings.useCombatantConsoles)
					{
						user.Console.AddLine(buffer.Text, this.type);

						// The user gets the line once. Each non-null target other than the user
						// also gets it, so a user in its own target list isn't sent a duplicate.
						if (targets != null)
						{
							for (int i=0; i<targets.Count; i++)
							{
								if (targets[i] != null)
								{
									if (targets[i] != user)
									{
										targets[i].Console.AddLine(buffer.Text, this.type);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
