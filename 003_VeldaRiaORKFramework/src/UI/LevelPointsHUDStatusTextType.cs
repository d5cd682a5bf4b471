/*
 * Builds HUD text for the level and level points of an equipment or ability shortcut, shown only
 * while that content can still level up. GetContent fills the content codes and the level codes,
 * and replaces the five level point codes only when the template mentions them. Variable codes
 * come from the content's own variables or from the variable origin. Register and Unregister
 * subscribe notify to level and level point events, based on which codes the current template
 * contains. With content variables on, Register also subscribes to the content's variable changes
 * and records them in the handler list.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki.Pooling;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Level points.
	/// </summary>
	[EditorSettingInfo("Level Points", "The level points of an ability or equipment.\n" +
		"Only displayed while the ability/equipment can level up.")]
	public class LevelPointsHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Use the icon of the ability/equipment.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the ability/equipment.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Use content variables.
		/// </summary>
		[EditorHelp("Use Content Variables", "Use variables attached to the ability/equipment for variable text codes.", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<level> = level, <leveluse> = use level (ability), <levelmax> = maximum level\n" +
			"Level Points:\n" +
			"<levelpoints> = level points, <levelpointsmax> = max level points (next level up), <levelpointsmin> = min level points\n" +
			"<levelpointsmaxsub> = remaining value until maximum level points (i.e. max - current)\n" +
			"<levelpointsminsub> = remaining value until minimum level points (i.e. current - min)")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		public override bool ShowVariableOrigin
		{
			// The variable origin setting is hidden while the content's own variables are used.
			get
			{
				return (!this.useContentVariables);
			}
		}

		/// <inheritdoc />
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <inheritdoc />
		public override UIText GetContent(DataCall call)
		{
			IShortcut shortcut = call.User.ToShortcut();

			// Equipment is checked first, and any other shortcut is tried as an ability; either
			// kind yields null when CanLevelUp is false.
			if (shortcut is EquipShortcut)
			{
				EquipShortcut equip = (EquipShortcut)shortcut;
				if (equip.CanLevelUp())
				{
					UIText local = this.text.Current;
					local.ReplaceContent(equip);

					if (this.useContentIcon)
					{
						local.UseContentIcons(equip);
					}

					local.Replace("<level>", equip.LevelFormatted);
					local.Replace("<levelmax>", equip.MaxLevelFormatted);

					// Equipment has no use level, so its code is cleared rather than left in the
					// text.
					local.Replace("<leveluse>", "");
					
					// The prefix check skips all five level point replacements when the template
					// uses none of these codes.
					if (local.Contains("<levelpoints"))
					{
						local.Replace("<levelpointsmin>", equip.FormatLevelPoints(equip.MinLevelPoints));
						local.Replace("<levelpointsmax>", equip.FormatLevelPoints(equip.MaxLevelPoints));

						// E.g. with 120 points, min 100 and max 200, the minsub code shows 20 and
						// the maxsub code 80, each passed through FormatLevelPoints.
						local.Replace("<levelpointsminsub>", equip.FormatLevelPoints(equip.LevelPoints - equip.MinLevelPoints));
						local.Replace("<levelpointsmaxsub>", equip.FormatLevelPoints(equip.MaxLevelPoints - equip.LevelPoints));

						local.Replace("<levelpoints>", equip.FormatLevelPoints(equip.LevelPoints));
					}

					// With content variables on, codes read the equipment's variables, or no
					// handler when it has none.
					if (this.useContentVariables)
					{
						local.ReplaceSpecials(equip.HasVariables ? equip.Variables : null);
					}
					else
					{
						local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					}

					return local;
				}
			}
			else if (shortcut != null)
			{
				AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(shortcut);
				if (ability != null && ability.CanLevelUp())
				{
					UIText local = this.text.Current;
					local.ReplaceContent(ability);

					if (this.useContentIcon)
					{
						local.UseContentIcons(ability);
					}

					local.Replace("<level>", ability.LevelFormatted);
					local.Replace("<levelmax>", ability.MaxLevelFormatted);

					// Abilities fill the use level code that equipment clears.
					local.Replace("<leveluse>", ability.UseLevelFormatted);

					if (local.Contains("<levelpoints"))
					{
						local.Replace("<levelpointsmin>", ability.FormatLevelPoints(ability.MinLevelPoints));
						local.Replace("<levelpointsmax>", ability.FormatLevelPoints(ability.MaxLevelPoints));

						local.Replace("<levelpointsminsub>", ability.FormatLevelPoints(ability.LevelPoints - ability.MinLevelPoints));
						local.Replace("<levelpointsmaxsub>", ability.FormatLevelPoints(ability.MaxLevelPoints - ability.LevelPoints));

						local.Replace("<levelpoints>", ability.FormatLevelPoints(ability.LevelPoints));
					}

					if (this.useContentVariables)
					{
						local.ReplaceSpecials(ability.HasVariables ? ability.Variables : null);
					}
					else
					{
						local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					}

					return local;
				}
			}

			return null;
		}

		/// <inheritdoc />
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// The base registration is skipped when the content's variables take the place of the
			// variable origin.
			if (!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}

			AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(call.User);
			if (ability != null)
			{
				// Events are subscribed only for codes the current template contains, so changes
				// the text does not show never fire notify.
				if (this.text.Current.text.Contains("<levelpoints"))
				{
					ability.LevelPointsChanged += notify;
				}

				// The "<level" prefix also matches <levelmax>, <leveluse> and every level point
				// code, so any of them subscribes to level changes.
				if (this.text.Current.text.Contains("<level") ||
                    this.text.Current.text.Contains("<leveluse>"))
				{
					ability.LevelChanged += notify;
				}

				if (this.useContentVariables)
				{
					// The ability's variable changes fire notify, and the pooled handler list is
					// created on first need and records these variables.
					ability.Variables.Changed += notify;

					if (unregisterHandlers == null)
					{
						unregisterHandlers = VariableHandlerLists.Get();
					}
					unregisterHandlers.Add(ability.Variables);
				}
			}
			else
			{
				// Equipment is consulted only when the user does not resolve to an ability.
				EquipShortcut equip = call.User.ToShortcut() as EquipShortcut;
				if (equip != null)
				{
					if (this.text.Current.text.Contains("<levelpoints"))
					{
						equip.LevelPointsChanged += notify;
					}

					// Unlike the ability branch, only the exact <level> code subscribes equipment
					// to level changes.
					if (this.text.Current.text.Contains("<level>"))
					{
						equip.LevelChanged += notify;
					}

					if (this.useContentVariables)
					{
						equip.Variables.Changed += notify;

						if (unregisterHandlers == null)
						{
							unregisterHandlers = VariableHandlerLists.Get();
						}
						unregisterHandlers.Add(equip.Variables);
					}
				}
			}
		}

		/// <inheritdoc />
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Removal repeats Register's template checks, so the same template must be current in
			// both calls for every added event handler to be removed. Content variable
			// subscriptions are not removed here; Register recorded them in unregisterHandlers.
			base.Unregister(call, notify, ref unregisterHandlers);

			AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(call.User);
			if (ability != null)
			{
				if (this.text.Current.text.Contains("<levelpoints"))
				{
					ability.LevelPointsChanged -= notify;
				}

				if (this.text.Current.text.Contains("<level") ||
                    this.text.Current.text.Contains("<leveluse>"))
				{
					ability.LevelChanged -= notify;
				}
			}
			else
			{
				EquipShortcut equip = call.User.ToShortcut() as EquipShortcut;
				if (equip != null)
				{
					if (this.text.Current.text.Contains("<levelpoints"))
					{
						equip.LevelPointsChanged -= notify;
					}

					if (this.text.Current.text.Contains("<level>"))
					{
						equip.LevelChanged -= notify;
					}
				}
			}
		}
	}
}
