/*
 * Fills a UI box with text built from combatants: a single combatant, the members of the
 * combatant's group chosen by a scope, or an explicit list. UpdateContent replaces the combatant,
 * class, level and faction tags in each UIContent before it reaches the box. The scope and list
 * overloads first set the title with no message, then add one button input per combatant by index,
 * clear any inputs left past the new count, and can select the entry that is the given combatant.
 * In those overloads the title is filled from the first listed combatant.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant page.
	/// </summary>
	public class CombatantPage : BaseData
	{
		/// <summary>
		/// The title content.
		/// </summary>
		[EditorHelp("Title", "The title of the information box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Combatant:\n"
		+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, "
		+ "<customcontent=KEY> = custom content 'KEY'\n"
		+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, "
		+ "<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
		+ "Class:\n"
		+ "<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, "
		+ "<classcustomcontent=KEY> = custom content 'KEY'\n"
		+ "<level> = level, <classlevel> = class level\n"
		+ "Faction:\n"
		+ "<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Add combatant as tooltip.
		/// </summary>
		[EditorHelp("Add Tooltip", "Add the combatant as tooltip content.")]
		public bool addTooltip = false;

		/// <summary>
		/// Use the title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLabel("Combatant:\n"
		+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, "
		+ "<customcontent=KEY> = custom content 'KEY'\n"
		+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, "
		+ "<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
		+ "Class:\n"
		+ "<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, "
		+ "<classcustomcontent=KEY> = custom content 'KEY'\n"
		+ "<level> = level, <classlevel> = class level\n"
		+ "Faction:\n"
		+ "<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorLanguageExport("Message")]
		public ContentWithHUD message = new ContentWithHUD();

		/// <summary>
		/// Updates the content.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="content">The content.</param>
		protected virtual void UpdateContent(Combatant combatant, UIContent content)
		{
			content.ReplaceContent(combatant);
			// With a null combatant the class is passed as null and the level tags below become
			// empty strings.
			content.ReplaceContent(combatant?.Class.Current, "<classname>", "<classshortname>", "<classdescription>",
				"<classicon>", "<classcustomcontent=", "", "", "", "", "");
			content.Replace("<level>", (combatant != null ? combatant.Status.LevelFormatted : ""));
			content.Replace("<classlevel>", (combatant != null ? combatant.Class.LevelFormatted : ""));

			// Without a combatant or faction, FactionSetting's empty variant handles the faction
			// tags instead.
			if (combatant != null && combatant.Faction != null)
			{
				combatant.Faction.ReplaceFactionTexts(content);
			}
			else
			{
				FactionSetting.ReplaceFactionTextsEmpty(content);
			}
		}

		/// <summary>
		/// Sets the content.
		/// </summary>
		/// <param name="box">The information box.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="portrait">The portrait.</param>
		public virtual void SetContent(IUIBox box, Combatant combatant, UIPortrait portrait)
		{
			// The title stays null when useTitle is off, and the box receives that null title.
			UIContent dialogueTitle = null;

			if (this.useTitle)
			{
				dialogueTitle = this.title.GetContent();
				this.UpdateContent(combatant, dialogueTitle);
			}

			// The message is built for the combatant and gets the same tag replacement as the
			// title.
			UIContent message = this.message.GetContent(combatant);
			this.UpdateContent(combatant, message);

			if (this.addTooltip)
			{
				box.Tooltip = combatant;
			}

			box.SetContent(dialogueTitle, message);

			// The portrait is only set when one is given; the Current scope call passes null, so
			// it never changes the portrait.
			if (portrait != null)
			{
				box.SetPortrait(portrait);
			}
		}

		/// <summary>
		/// Sets the content.
		/// </summary>
		/// <param name="screenSorting">Screen sorting.</param>
		/// <param name="box">The information box.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="scope">The menu scope.</param>
		/// <param name="selectUser">Select user.</param>
		/// <param name="customInput">Custom input.</param>
		/// <param name="conditions">Conditions.</param>
		public virtual void SetContent(MenuScreen screenSorting, IUIBox box, Combatant combatant,MenuCombatantScope scope,
			bool selectUser, UICustomInputSettings customInput,CombatantGeneralConditionSettings conditions)
		{
			// The Current scope shows the given combatant as a single message. Every other scope
			// needs a combatant, because its group supplies the members; with a null combatant the
			// box is left unchanged.
			if (scope == MenuCombatantScope.Current)
			{
				this.SetContent(box, combatant, null);
			}
			else if (combatant != null)
			{
				List<Combatant> members = new List<Combatant>();
				combatant.Group.GetMembers(scope, ref members);

				for (var i = 0; i < members.Count; i++)
				{
					if (combatant.Group.IsHiddenMember(members[i]) || !conditions.Check(members[i]))
					{
						// RemoveAt(i--) steps back so the element shifted into slot i is checked
						// next. For example, with [A, B, C] and B removed at i = 1, i drops to 0,
						// the loop raises it to 1, and C is checked there.
						members.RemoveAt(i--);
					}
				}

				// The menu screen sorts when given, otherwise the group's visual order applies;
				// selectedIndex below refers to this sorted order.
				if (screenSorting != null)
				{
					screenSorting.Sort(null, ref members);
				}
				else
				{
					combatant.Group.SortVisual(members);
				}

				UIContent scopeTitle = null;

				if (this.useTitle)
				{
					scopeTitle = this.title.GetContent();
					// If filtering removed every member, the title falls back to the given
					// combatant.
					this.UpdateContent((members.Count > 0 ? members[0] : combatant), scopeTitle);
				}

				box.SetContent(scopeTitle, null);

				int selectedIndex = -1;
				for (var i = 0; i < members.Count; i++)
				{
					UIButtonInputContent input = this.message.GetContent<UIButtonInputContent>(members[i]);
					this.UpdateContent(members[i], input);

					if (customInput != null)
					{
						customInput.Use(input);
					}

					if (this.addTooltip)
					{
						input.Tooltip = members[i];
					}

					input.SchematicContext = members[i];

					// If the given combatant was filtered out, selectedIndex stays -1 and the
					// selection is left as it was.
					if (combatant == members[i])
					{
						selectedIndex = i;
					}

					box.AddInput(i, input);
				}

				// Removes inputs at indices from the count upward, so a shorter list does not keep
				// old buttons. For example, with 5 inputs before and 3 members now, indices 3 and
				// 4 are cleared; with no members all inputs are cleared.
				box.ClearInputsFrom(members.Count);

				if (selectUser && selectedIndex >= 0)
				{
					box.SelectedIndex = selectedIndex;
				}
			}
		}

		/// <summary>
		/// Sets the content.
		/// </summary>
		/// <param name="box">The information box.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="list">The list.</param>
		/// <param name="selectUser">Select user.</param>
		/// <param name="customInput">Custom input.</param>
		public virtual void SetContent(IUIBox box, Combatant combatant, List<Combatant> list, bool selectUser,
			UICustomInputSettings customInput)
		{
			// A null or empty list leaves the box untouched, including its old inputs, unlike the
			// scope overload.
			if (list != null && list.Count > 0)
			{
				UIContent listTitle = null;
				if (this.useTitle)
				{
					listTitle = this.title.GetContent();
					this.UpdateContent((list.Count > 0 ? list[0] : combatant), listTitle);
				}

				box.SetContent(listTitle, null);

				int selectedIndex = -1;
				for (var i = 0; i < list.Count; i++)
				{
					UIButtonInputContent input = this.message.GetContent<UIButtonInputContent>(list[i]);
					this.UpdateContent(list[i], input);

					if (customInput != null)
					{
						customInput.Use(input);
					}

					if (this.addTooltip)
					{
						input.Tooltip = list[i];
					}

					input.SchematicContext = list[i];

					// The selection matches by reference, so only the same combatant object is
					// selected.
					if (combatant == list[i])
					{
						selectedIndex = i;
					}

					box.AddInput(i, input);
				}

				box.ClearInputsFrom(list.Count);

				if (selectUser && selectedIndex >= 0)
				{
					box.SelectedIndex = selectedIndex;
				}
			}
		}
	}
}
