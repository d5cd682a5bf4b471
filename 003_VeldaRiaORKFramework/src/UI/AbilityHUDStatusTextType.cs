/*
 * Builds the HUD text for an ability shortcut by filling the text codes of the current-language
 * text with the ability's level, bonuses, use costs and counts, reuse times, level points, prices,
 * status changes and slot data. Each method resolves the ability from the call's user, and the
 * combatant from the user with a fallback to the active group's leader. Register and Unregister
 * attach and detach the notify callback on the events behind those codes. Most of these
 * subscriptions depend on which codes the text contains, so both calls need the same text for the
 * subscriptions to balance. Variable codes come either from the ability's own variables or from
 * the configured variable origin.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Ability", "Displays information of an ability.")]
	public class AbilityHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Inspector
		[EditorHelp("Use Content Icon", "Use the icon of the ability.")]
		public bool useContentIcon = true;
		/// <summary>
		/// When true, the ability's own variables fill the variable text codes and Register listens
		/// for their changes. When false, the inherited variable origin supplies them.
		/// </summary>
		[EditorHelp("Use Content Variables", "Use variables attached to the item for variable text codes.", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Ability:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+ "<level> = ability level, <leveluse> = use level, <levelmax> = maximum level\n"
			+ "<bonus> = status bonuses\n"
			+ "Costs/Reuse:\n"
			+ "<usecosts> = use costs\n"
			+ "<usecount> = use count, <usecountmax> = maximum use count\n"
			+ "<reuse> = reuse time/turns, <reuse1> = with 1 decimal (0.0), <reuse2> = with 2 decimal (0.00), <reuseF> = time formatting\n"
			+ "<reusemax> = max reuse time/turns, <reusemax1> = with 1 decimal (0.0), <reusemax2> = with 2 decimal (0.00), <reusemaxF> = time formatting\n"
			+ "User/Target Changes:\n"
			+ "<userchanges> = status changes for the user (including use costs)\n"
			+ "<targetchanges> = status changes for the target (using dummy target combatant)"
			+ "Level Points:\n"
			+ "<levelpoints> = level points, <levelpointsmax> = max level points (next level up), <levelpointsmin> = min level points\n"
			+ "<levelpointsmaxsub> = remaining value until maximum level points (i.e. max - current)\n"
			+ "<levelpointsminsub> = remaining value until minimum level points (i.e. current - min)\n"
			+ "Buy/Sell Price:\n"
			+ "<buyprice> = buy price (x1), <buypricetotal> = total buy price (x quantity)\n"
			+ "<sellprice> = sell price (x1), <sellpricetotal> = total sell price (x quantity)\n"
			+ "Shortcut Slot (replaced by empty text if not a shortcut slot):\n"
			+ "<slotname> = slot name, <slotshortname> = slot short name, <slotdescription> = slot description, <sloticon> = slot icon, <slotcustomcontent=KEY> = slot custom content 'KEY'\n"
			+ "<slotindex> = slot index"
		)]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		#endregion
		
		#region Properties
		/// <summary>
		/// The variable origin is reported as used only when content variables are off, which
		/// matches the variable source GetContent picks.
		/// </summary>
		public override bool ShowVariableOrigin {get {return !this.useContentVariables;}}
		
		protected override string Text
		{get{return this.text.Current.text;}}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Returns null when the call's user doesn't resolve to an ability shortcut. Otherwise it
		/// returns the text with every supported code replaced.
		/// </summary>
		public override UIText GetContent(DataCall call)
		{
            var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
			if (shortcut != null)
			{
                // A user that isn't a combatant falls back to the active group's leader, so costs,
                // status changes and reuse values are always computed against some combatant.
                var combatant = call.User.ToCombatant();
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				var textObj = (UIText)this.text.Current;
                textObj.ReplaceContent(shortcut);

				if (this.useContentIcon)
				{
					textObj.UseContentIcons(shortcut);
				}

                var dragWrapper	 = call.User as DragShortcutWrapper;
                // The slot codes come from the drag wrapper's slot origin. For any other user,
                // null is passed, and per the text label the slot codes then become empty text.
                ORK.ShortcutSettings.ReplaceSlotContent(textObj, dragWrapper != null ? dragWrapper.SlotOrigin : null);
				
				textObj.Replace("<level>", shortcut.LevelFormatted);
				textObj.Replace("<levelmax>", shortcut.MaxLevelFormatted);
                textObj.Replace("<leveluse>", shortcut.UseLevelFormatted);
				textObj.Replace("<bonus>", shortcut.GetBonusText());
				
				// A single "<use" prefix test covers <usecount>, <usecountmax> and <usecosts>, and
				// skips the lookups when none of them appear.
				if (textObj.Contains("<use"))
				{
                    if (shortcut.HasUseCount)
					{
						textObj.Replace("<usecountmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(shortcut.MaxUseCount));
						textObj.Replace("<usecount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(shortcut.UseCount));
						textObj.Replace("<usecosts>", shortcut.GetUseCostText(combatant));
                    }
                    else
                    {
                        // An ability without a use count limit shows its count codes as empty
                        // text, but its use costs are still filled in.
                        textObj.Replace("<usecountmax>", "");
                        textObj.Replace("<usecount>", "");
                        textObj.Replace("<usecosts>", shortcut.GetUseCostText(combatant));
                    }
				}
				if (textObj.Contains("<userchanges>"))
				{
					textObj.Replace("<userchanges>", ORK.TextDisplaySettings.GetUserChanges(shortcut, combatant, false));
				}
				if (textObj.Contains("<targetchanges>"))
				{
					textObj.Replace("<targetchanges>", ORK.TextDisplaySettings.GetTargetChanges(shortcut, combatant, false));
				}
				
                if (textObj.Contains("<levelpoints"))
                {
                    // Level point codes are filled only for abilities that can level up. Otherwise
                    // all five codes become empty text.
                    if (shortcut.CanLevelUp())
                    {
                        textObj.Replace("<levelpointsmin>", shortcut.FormatLevelPoints(shortcut.MinLevelPoints));
                        textObj.Replace("<levelpointsmax>", shortcut.FormatLevelPoints(shortcut.MaxLevelPoints));
						// The sub codes are distances from the current points. For example, with
						// LevelPoints 150, MinLevelPoints 100 and MaxLevelPoints 300,
						// <levelpointsminsub> shows 50 and <levelpointsmaxsub> shows 150.
						textObj.Replace("<levelpointsminsub>", shortcut.FormatLevelPoints(shortcut.LevelPoints - shortcut.MinLevelPoints));
						textObj.Replace("<levelpointsmaxsub>", shortcut.FormatLevelPoints(shortcut.MaxLevelPoints - shortcut.LevelPoints));
                        textObj.Replace("<levelpoints>", shortcut.FormatLevelPoints(shortcut.LevelPoints));
                    }
                    else
                    {
                        textObj.Replace("<levelpointsmin>", "");
                        textObj.Replace("<levelpointsmax>", "");
                        textObj.Replace("<levelpointsminsub>", "");
                        textObj.Replace("<levelpointsmaxsub>", "");
                        textObj.Replace("<levelpoints>", "");
                    }
                }

                if (textObj.Contains("<reuse"))
                {
                    // The reuse setting chosen for this combatant decides the display branch:
                    // time, turns, or neither.
                    var reuseSetting = shortcut.GetReuseTimeSetting(combatant);
                    if (reuseSetting != null && reuseSetting.reuse.type == ReuseType.Time)
					{
						float reuseTime = shortcut.GetReuseTime(combatant);
						float reuseMax = shortcut.GetMaxReuseTime(combatant);
						// A negative maximum is clamped so that it displays as 0.
						if (reuseMax < 0)
						{
							reuseMax = 0;
						}
						
						// The "F>" test only skips the time formatting when no code ending in F>
						// is present.
						if (textObj.Contains("F>"))
						{
							textObj.Replace("<reusemaxF>", shortcut.GetReuseTimeFormatted(reuseMax));
							textObj.Replace("<reuseF>", shortcut.GetReuseTimeFormatted(reuseTime));
						}
						
						// The precision variants round the same value. For example, a reuse time
						// of 2.456 shows as "2.46", "2.5" and "2".
						textObj.Replace("<reusemax2>", reuseMax.ToString("0.00"));
						textObj.Replace("<reusemax1>", reuseMax.ToString("0.0"));
						textObj.Replace("<reusemax>", reuseMax.ToString("0"));
						textObj.Replace("<reuse2>", reuseTime.ToString("0.00"));
						textObj.Replace("<reuse1>", reuseTime.ToString("0.0"));
						textObj.Replace("<reuse>", reuseTime.ToString("0"));
					}
                    else if (reuseSetting != null && reuseSetting.reuse.type == ReuseType.Turn)
					{
						float reuseTime = shortcut.GetReuseTime(combatant);
						float reuseMax = shortcut.GetMaxReuseTime(combatant);
						if (reuseMax < 0)
						{
							reuseMax = 0;
						}
						
						// Turn-based reuse is shown as a whole number for every variant, so
						// <reuse2> and <reuseF> with 3 turns both show "3".
						textObj.Replace("<reusemaxF>", reuseMax.ToString("0"));
						textObj.Replace("<reusemax2>", reuseMax.ToString("0"));
						textObj.Replace("<reusemax1>", reuseMax.ToString("0"));
						textObj.Replace("<reusemax>", reuseMax.ToString("0"));
						
						textObj.Replace("<reuseF>", reuseTime.ToString("0"));
						textObj.Replace("<reuse2>", reuseTime.ToString("0"));
						textObj.Replace("<reuse1>", reuseTime.ToString("0"));
						textObj.Replace("<reuse>", reuseTime.ToString("0"));
					}
					else
					{
						// With no time or turn setting, the maximum codes become empty, and the
						// current codes are taken from GetReuseTimeText. It is passed -1 for
						// <reuseF> and 2, 1 or 0 for the decimal variants.
						textObj.Replace("<reusemaxF>", "");
						textObj.Replace("<reusemax2>", "");
						textObj.Replace("<reusemax1>", "");
						textObj.Replace("<reusemax>", "");
						
						textObj.Replace("<reuseF>", shortcut.GetReuseTimeText(combatant, -1));
						textObj.Replace("<reuse2>", shortcut.GetReuseTimeText(combatant, 2));
						textObj.Replace("<reuse1>", shortcut.GetReuseTimeText(combatant, 1));
						textObj.Replace("<reuse>", shortcut.GetReuseTimeText(combatant, 0));
					}
                }
                
                if (textObj.Contains("<buy") || textObj.Contains("<sell"))
				{
                    // Price codes are replaced from call.User.ToShortcut() rather than the
                    // resolved ability shortcut, priced against the same combatant.
                    ShortcutHelper.ReplacePriceTextCodes(textObj, call.User.ToShortcut(), combatant);
				}

				if (this.useContentVariables)
				{
					// An ability without variables passes null to ReplaceSpecials.
					textObj.ReplaceSpecials(shortcut.HasVariables ? shortcut.Variables : null);
				}
				else
				{
					textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				}
				return textObj;
			}
			
			return null;
		}

        /// <summary>
        /// The base registration, which watches the variable origin, is skipped when the ability's
        /// own variables are used instead.
        /// </summary>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
			if (!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}
			
            var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
			if (shortcut != null)
			{
                var combatant = call.User.ToCombatant();
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
                // Level changes are always watched, whatever codes the text contains.
                shortcut.LevelChanged += notify;
				
				if (this.text.Current.text.Contains("<reuse"))
				{
					// Reuse changes are watched on the resolved combatant's events, so for a
					// non-combatant user this is the group leader at registration time.
					combatant.Events.ReuseTimeChanged += notify;
				}
				
                if (this.text.Current.text.Contains("<levelpoints"))
                {
                    shortcut.LevelPointsChanged += notify;
                }
                
                if (this.text.Current.text.Contains("<usecount"))
				{
					shortcut.UseCountChanged += notify;
                }
				
				if (this.useContentVariables)
				{
					shortcut.Variables.Changed += notify;
					
					// The pooled list is only fetched when first needed. Adding the ability's
					// variables to it lets the caller release that subscription later.
					if (unregisterHandlers == null)
					{
						unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
					}
					unregisterHandlers.Add(shortcut.Variables);
				}
				
				// Target changes depend on the tooltip only when the display settings compute them
				// with the tooltip combatant, so that is the only case where the tooltip event is
				// hooked.
				if (this.text.Current.text.Contains("<targetchanges>")
					&& ORK.TextDisplaySettings.targetChangeUseTooltipCombatant)
				{
					Maki.UI.Tooltip.TooltipChanged += notify;
				}
            }
        }
		
		/// <summary>
		/// Repeats Register's lookups and text checks so that the same event handlers are removed
		/// from the same objects.
		/// </summary>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
            var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
			if (shortcut != null)
			{
                var combatant = call.User.ToCombatant();
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}

                shortcut.LevelChanged -= notify;
				
				if (this.text.Current.text.Contains("<reuse"))
				{
					combatant.Events.ReuseTimeChanged -= notify;
				}
                if (this.text.Current.text.Contains("<levelpoints"))
                {
                    shortcut.LevelPointsChanged -= notify;
                }
				
				if (this.text.Current.text.Contains("<usecount"))
				{
					shortcut.UseCountChanged -= notify;
				}
				
				if (this.text.Current.text.Contains("<targetchanges>")
					&& ORK.TextDisplaySettings.targetChangeUseTooltipCombatant)
				{
					Maki.UI.Tooltip.TooltipChanged -= notify;
				}
            }
		}
		#endregion
	}
}
