/*
 * Builds the HUD text for a combatant by filling a localized template with the combatant's own
 * content, class, level, group position, faction relations and turn-based battle data, then
 * resolving variable codes through the configured variable origin. GetContent does this on every
 * refresh and returns null when the call's user doesn't resolve to a combatant. Register and
 * Unregister attach and detach the same notify callback to the combatant's UI-changed event. They
 * also attach it to turn-value and battle HUD updates, but only when the current template contains
 * a counter code, so both calls see the same template and user.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI 
{
	[EditorSettingInfo(
		"Combatant Information",
		"Displays information of a combatant (name, class, level, faction, etc.).")]
	public class CombatantInformationHUDStatusTextType : BaseHUDStatusTextType 
	{
		/// <summary>
		/// Read only by GetContent, right after the combatant's content codes are replaced; false
		/// leaves the template's own icon handling untouched.
		/// </summary>
		[EditorHelp("Use Content Icon",
			"Use the icon of the combatant.")]
		public bool useContentIcon = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Combatant:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Class:\n" +
			"<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n" +
			"Level:\n" +
			"<level> = level, <levelmax> = maximum level, <classlevel> = class level, <classlevelmax> = maximum class level\n" +
			"<bonus> = status bonuses\n" +
			"Group:\n" +
			"<groupindex> = index in group (0 is first), <groupindex1> = index in group (index +1)\n" +
			"<battlegroupindex> = index in battle group (0 is first), <battlegroupindex1> = index in battle group (index +1)\n" +
			"Faction:\n" +
			"<factionname> = name, <factionshortname> = short name, <factiondescription> = description, <factionicon> = icon, <factioncustomcontent=KEY> = custom content 'KEY'\n" +
			"<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...\n" +
			"<sympathy> = current faction sympathy value (to player faction)\n" +
			"Faction Benefit (to player faction):\n" +
			"<benefitname> = name, <benefitshortname> = short name, <benefitdescription> = description, <benefiticon> = icon, <benefitcustomcontent=KEY> = custom content 'KEY'\n" +
			"Battle Information:\n" +
			"<turn> = turn number (only in 'Turn Based' battles)" +
			"<counter> = turn order counter (only in 'Turn Based' battles)\n" +
			"<counterpreview> = turn order counter preview (only in 'Turn Based' battles)")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = "<name>";

		/// <summary>
		/// Raw template string of the current language; Register and Unregister search it for
		/// counter codes to decide which extra events to follow.
		/// </summary>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		public override UIText GetContent(DataCall call)
		{
			// If the user isn't a combatant, nothing is built and the method falls through to
			// return null.
			Combatant combatant = call.User.ToCombatant();
			if(combatant != null)
			{				
				// Every replacement below is applied to this UIText, and the same object is
				// returned once all codes are resolved.
				UIText contentText = this.text.Current;
				
				contentText.ReplaceContent(combatant);
				if(this.useContentIcon == true)
				{
					contentText.UseContentIcons(combatant);
				}

				//class
				contentText.ReplaceContent(combatant.Class.Current,
				                           "<classname>", "<classshortname>", "<classdescription>", "<classicon>", "<classcustomcontent=", "", "", "", "", "");

				//level
				contentText.Replace("<level>", combatant.Status.LevelFormatted);
				// Codes don't clash despite shared prefixes, because each one includes its closing
				// bracket: "<level>" never matches inside "<levelmax>" or "<classlevel>".
				contentText.Replace("<levelmax>", combatant.Status.MaxLevelFormatted);
				contentText.Replace("<classlevel>", combatant.Class.LevelFormatted);
				contentText.Replace("<classlevelmax>", combatant.Class.MaxLevelFormatted);
				contentText.Replace("<bonus>", combatant.GetBonusText());

				//group
				if(contentText.Contains("<groupindex"))
				{
					// The prefix check covers both group codes, so the lookup is skipped when
					// neither is used. Example: the third member has index 2, so <groupindex>
					// shows 2 and <groupindex1> shows 3.
					int index = combatant.Group.GetMemberIndex(combatant);
					contentText.Replace("<groupindex>", ORK.TextDisplaySettings.numberFormatting.FormatInt(index));
					contentText.Replace("<groupindex1>", ORK.TextDisplaySettings.numberFormatting.FormatInt(index + 1));
				}
				if(contentText.Contains("<battlegroupindex"))
				{
					// A negative index means the combatant isn't in the battle group; both codes
					// are then emptied rather than showing -1 or 0.
					int index = combatant.Group.GetBattleMemberIndex(combatant);
					if(index >= 0)
					{
						contentText.Replace("<battlegroupindex>", ORK.TextDisplaySettings.numberFormatting.FormatInt(index));
						contentText.Replace("<battlegroupindex1>", ORK.TextDisplaySettings.numberFormatting.FormatInt(index + 1));
					}
					else
					{
						contentText.Replace("<battlegroupindex>", "");
						contentText.Replace("<battlegroupindex1>", "");
					}
				}
			
				//faction
				if(combatant.Group.Faction != null)
				{
					// Faction codes describe the combatant's group faction, while benefit and
					// sympathy are measured against the active player group's faction.
					contentText.ReplaceContent(combatant.Group.Faction, "<factionname>", "<factionshortname>", "<factiondescription>", "<factionicon>", "<factioncustomcontent=", "", "", "", "", "");

					contentText.ReplaceContent(ORK.Game.Faction.GetCurrentBenefit(combatant.Group.Faction, ORK.Game.ActiveGroup.Faction),
					                           "<benefitname>", "<benefitshortname>", "<benefitdescription>", "<benefiticon>", "<benefitcustomcontent=", "", "", "", "", "");
					contentText.Replace("<sympathy>", ORK.TextDisplaySettings.numberFormatting.FormatSympathy(ORK.Game.Faction.GetSympathy(combatant.Group.Faction, ORK.Game.ActiveGroup.Faction)));
					
					combatant.Faction.ReplaceFactionTexts(contentText);
				}
				else
				{
					// With no faction, the faction and benefit codes are replaced with null
					// content, sympathy shows a formatted 0 and faction text codes are emptied, so
					// no raw codes stay visible.
					contentText.ReplaceContent(null, "<factionname>", "<factionshortname>", "<factiondescription>", "<factionicon>", "<factioncustomcontent=", "", "", "", "", "");
					contentText.ReplaceContent(null, "<benefitname>", "<benefitshortname>", "<benefitdescription>", "<benefiticon>", "<benefitcustomcontent=", "", "", "", "", "");
					contentText.Replace("<sympathy>", ORK.TextDisplaySettings.numberFormatting.FormatSympathy(0));
					FactionSetting.ReplaceFactionTextsEmpty(contentText);
				}

				//battle
				contentText.Replace("<turn>", ORK.Battle.IsTurnBased() && ORK.Battle.IsBattleRunning() ?
				                            ORK.TextDisplaySettings.numberFormatting.FormatInt(combatant.Battle.Turn) : "");
				
				// Each counter code is resolved only when present. It is empty outside a running
				// battle; the flag passed to GetTurnOrderInfo selects the preview value for
				// <counterpreview>.
				if(contentText.Contains("<counter>"))
				{
					contentText.Replace("<counter>", ORK.Battle.IsBattleRunning() ? ORK.Battle.System.settings.GetTurnOrderInfo(combatant, false) : "");
				}
				if(contentText.Contains("<counterpreview>"))
				{
					contentText.Replace("<counterpreview>", ORK.Battle.IsBattleRunning() ? ORK.Battle.System.settings.GetTurnOrderInfo(combatant, true) : "");
				}

				//variables
				contentText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

				return contentText;		
			}
			return null;
		}
		
		/// <summary>
		/// Base registration runs first; the combatant's UIChanged event then refreshes the text on
		/// general changes.
		/// </summary>
		public override void Register(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			Combatant combatant = call.User.ToCombatant();
			if(combatant != null)
			{
				combatant.Events.UIChanged += notify;

				// The "<counter" prefix matches both <counter> and <counterpreview>, so turn-value
				// and battle HUD updates are followed only when a counter code is shown.
				if(this.Text.Contains("<counter"))
				{
					combatant.Events.TurnValueChanged += notify;
					ORK.Battle.UpdateHUD += notify;
				}
			}
		}
		
		/// <summary>
		/// Mirrors Register, re-reading the current template to decide whether the counter-related
		/// events are detached too.
		/// </summary>
		public override void Unregister(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
			Combatant combatant = call.User.ToCombatant();
			if(combatant != null)
			{
				combatant.Events.UIChanged -= notify;

				if(this.Text.Contains("<counter"))
				{
					combatant.Events.TurnValueChanged -= notify;
					ORK.Battle.UpdateHUD -= notify;
				}
			}
		}
	}
}
