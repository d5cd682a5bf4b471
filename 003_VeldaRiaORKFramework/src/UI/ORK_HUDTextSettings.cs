/*
 * Produces a HUD text for the current language and fills its text codes from the HUD's user.
 * GetContent first fills the content codes. It then branches on the kind of user: ability
 * shortcut, equipment, item, status effect, research item or anything else. Each branch fills the
 * codes that apply and replaces the rest with empty strings so no raw tags remain. After that,
 * quantity, price, info and reuse codes are filled only when the user is a shortcut, and variable
 * codes and content icons come last. Register and Unregister subscribe and remove one notify
 * callback on the events behind the codes present in the text, using matching conditions. The
 * unregisterHandlers list passed by ref carries the variable-handler subscriptions from Register
 * to Unregister.
 */
using VeldaRia.Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for a text that supports text codes and variable text.
	/// </summary>
	public class ORK_HUDTextSettings : BaseData, IHUDTextSettings
	{
		// ===============================================
		// public variables with GUI for editors
		// ===============================================
				
		[EditorHelp("No Time Text", "Text displayed for remaining time/turns text codes for status effects without time/turn duration.", ""),
		EditorWidth]
		public string noEffectTimeText = "";
		
		/// <summary>
		/// text.Current selects the entry for the current language; GetContent, GetUsedHandlers,
		/// Register and Unregister all read from it.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed."),
		EditorLabel("You can use content/scene object information of the HUD's user or the interaction:" +
		"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		"\nQuantity:" +
		"\n<quantity> = quantity, <quantityinventory> = quantity in inventory, <quantitymax> = max allowed quantity" +
		"\n<info> = default info, e.g. quantity, use costs, level, etc." +
		"\nAbility, Item:" +
		"\n<usecosts> = use costs" +
		"\n<usecount> = use count, <usecountmax> = maximum use count" +
		"\n<reuse> = reuse time/turns, <reuse1> = with 1 decimal (0.0), <reuse2> = with 2 decimal (0.00), <reuseF> = time formatting" +
		"\n<reusemax> = max reuse time/turns, <reusemax1> = with 1 decimal (0.0), <reusemax2> = with 2 decimal (0.00), <reusemaxF> = time formatting" +
		"\n<userchanges> = status changes for the user (including use costs)" +
		"\n<targetchanges> = status changes for the target (using dummy target combatant)" +
		"Ability, Equipment:" +
		"\n<levelpoints> = level points, <levelpointsmax> = max level points (next level up), <levelpointsmin> = min level points" +
		"\n<levelpointsmaxsub> = remaining value until maximum level points (i.e. max - current)" +
		"\n<levelpointsminsub> = remaining value until minimum level points (i.e. current - min)" +
		"\nEquipment:" +
		"\n<durability> = equipment durability, <durability1> = durability format 0.0, <durability2> = durability format 0.00" +
		"\n<durabilitymax> = max durability, <durabilitymax1> = max durability format 0.0, <durabilitymax2> = max durability format 0.00" +
		"\nStatus Effects:" +
		"\n<stackcount> = stack count, <stackcount2> = stack count (only if > 1)" +
		"\n<effectduration> = remaining time/turns, <effectduration1> = with 1 decimal (0.0), <effectduration2> = with 2 decimal (0.00), <effectdurationF> = time formatting" +
		"\nRemaining turns will always be displayed without decimals" +
		"\nResearch Items:" +
		"\n<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)" +
		"\n<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)" +
		"\n<researchcount> = research count, <researchcountmax> = max research count (limit)" +
		"\n<usecosts> = research costs" +
		"\nBuy/Sell Price:" +
		"\n<buyprice> = buy price (x1), <buypricetotal> = total buy price (x quantity)" +
		"\n<sellprice> = sell price (x1), <sellpricetotal> = total sell price (x quantity)"),
		EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		// ---------------------------------

		[EditorHelp("Use Content Icon", "Use the icon (texture/sprite) of the content/scene object information.\nE.g. uses the HUD's user or the interaction displayed by the HUD."),
		EditorSeparator]
		public bool useContentIcon = true;

		// ---------------------------------

		[EditorHelp("Use Time Update", "Automatically update the content in regular intervals.\nE.g. enable this to update displayed game time via text code.")]
		public bool useTimeUpdate = false;
		
		/// <summary>
		/// Read through UpdateEvery; it has effect only alongside useTimeUpdate, which is exposed
		/// as HasTimeUpdate.
		/// </summary>
		[EditorHelp("Update Every (s)", "The time in seconds between updates to the text."),
		EditorLimit(0), EditorIndent, EditorCondition("useTimeUpdate", true), EditorEndCondition]
		public float updateEvery = 0.1f;

		// ---------------------------------

		[EditorSeparator, EditorTitleLabel("Variable Origin")]
		public VariableOrigin<GameObjectSelection> variableOrigin = new VariableOrigin<GameObjectSelection>();
		
		/// <summary>
		/// Returns whether this contains the special update.
		/// </summary>
		public virtual bool HasTimeUpdate
		{
			// Register sets its isTimeUpdate flag from this value.
			get
			{
				return this.useTimeUpdate;
			}
		}
		
		/// <summary>
		/// Gets the update every.
		/// </summary>
		public virtual float UpdateEvery
		{
			get
			{
				return this.updateEvery;
			}
		}

		/// <summary>
		/// Returns the HUD text for the given call user.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="call">The data call.</param>
		public virtual UIText GetContent(DataCall call)
		{
			// Content comes from the user object itself if it implements IContent; otherwise the
			// user's game object and its children are searched. It can stay null, in which case
			// content codes and icons get nothing from it.
			IContent content = call.User as IContent;
			if(content == null)
			{
				content = (call.UserGameObject != null ? ComponentHelper.GetContent(call.UserGameObject, ComponentScopeSingle.InChildren) : null);
			}

			// All following replacements work on this uiText, which the method returns at the end.
			UIText uiText = this.text.Current;
			uiText.ReplaceContent(content);

			// custom text codes
			ICustomTextCodes content2 = content as ICustomTextCodes;
			if(content2 != null)
			{
				// Content that defines its own text codes replaces them here, using the global
				// game variables.
				content2.ReplaceCustomTextCodes(ref uiText.text, Maki.Game.Variables);
			}

			// When call.User is not a combatant, the active group's leader is used, so costs,
			// changes, quantities and inventory counts always have a combatant to be computed for.
			Combatant user = ORKComponentHelper.ToCombatant(call.User);
			if(user == null)
			{
				user = ORK.Game.ActiveGroup.Leader;
			}
			
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			// The ability check comes before the equipment and item branches, so any shortcut from
			// which GetAbilityShortcut obtains an ability is handled as an ability.
			AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(shortcut);
			
			if(ability != null)
			{
				if(ability.HasUseCount)
				{
					uiText.Replace("<usecountmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.MaxUseCount));
					uiText.Replace("<usecount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.UseCount));
				}
				else
				{
					uiText.Replace("<usecountmax>", "");
					uiText.Replace("<usecount>", "");
				}
				
				uiText.Replace("<usecosts>", ability.GetUseCostText(user));
				
				// The Contains checks skip building the user and target change texts when those
				// codes are not in the text.
				if(uiText.Contains("<userchanges>"))
				{
					uiText.Replace("<userchanges>", ORK.TextDisplaySettings.GetUserChanges(ability, user, false));
				}
				if(uiText.Contains("<targetchanges>"))
				{
					uiText.Replace("<targetchanges>", ORK.TextDisplaySettings.GetTargetChanges(ability, user, false));
				}
				
				// Progress and research-count codes belong only to research items, so they are
				// emptied here.
				ResearchItem.ReplaceProgressCountsEmpty(uiText);

				// For example, LevelPoints 30, MinLevelPoints 20 and MaxLevelPoints 50 give
				// <levelpointsminsub> = 10 and <levelpointsmaxsub> = 20.
				if(ability.CanLevelUp())
				{
					uiText.Replace("<levelpointsmin>", ability.FormatLevelPoints(ability.MinLevelPoints));
					uiText.Replace("<levelpointsmax>", ability.FormatLevelPoints(ability.MaxLevelPoints));
					uiText.Replace("<levelpointsminsub>", ability.FormatLevelPoints(ability.LevelPoints - ability.MinLevelPoints));
					uiText.Replace("<levelpointsmaxsub>", ability.FormatLevelPoints(ability.MaxLevelPoints - ability.LevelPoints));
					uiText.Replace("<levelpoints>", ability.FormatLevelPoints(ability.LevelPoints));
				}
				else
				{
					uiText.Replace("<levelpointsmin>", "");
					uiText.Replace("<levelpointsmax>", "");
					uiText.Replace("<levelpointsminsub>", "");
					uiText.Replace("<levelpointsmaxsub>", "");
					uiText.Replace("<levelpoints>", "");
				}
				
				// Abilities have no durability, stack count or effect duration, so these codes are
				// emptied instead of showing as raw tags.
				uiText.Replace("<durabilitymax2>", "");
				uiText.Replace("<durabilitymax1>", "");
				uiText.Replace("<durabilitymax>", "");
				uiText.Replace("<durability2>", "");
				uiText.Replace("<durability1>", "");
				uiText.Replace("<durability>", "");
				
				uiText.Replace("<stackcount2>", "");
				uiText.Replace("<stackcount>", "");
				uiText.Replace("<effectdurationF>", "");
				uiText.Replace("<effectduration2>", "");
				uiText.Replace("<effectduration1>", "");
				uiText.Replace("<effectduration>", "");
			}
			else if(shortcut is EquipShortcut)
			{
				// EQUIPMENT
				EquipShortcut eq = shortcut as EquipShortcut;
				// Equipment has no use count, use costs or status changes, so those codes are
				// emptied.
				uiText.Replace("<usecountmax>", "");
				uiText.Replace("<usecount>", "");
				uiText.Replace("<usecosts>", "");
				uiText.Replace("<userchanges>", "");
				uiText.Replace("<targetchanges>", "");
				
				if(eq.CanLevelUp())
				{
					uiText.Replace("<levelpointsmin>", eq.FormatLevelPoints(eq.MinLevelPoints));
					uiText.Replace("<levelpointsmax>", eq.FormatLevelPoints(eq.MaxLevelPoints));
					uiText.Replace("<levelpointsminsub>", eq.FormatLevelPoints(eq.LevelPoints - eq.MinLevelPoints));
					uiText.Replace("<levelpointsmaxsub>", eq.FormatLevelPoints(eq.MaxLevelPoints - eq.LevelPoints));
					uiText.Replace("<levelpoints>", eq.FormatLevelPoints(eq.LevelPoints));
				}
				else
				{
					uiText.Replace("<levelpointsmin>", "");
					uiText.Replace("<levelpointsmax>", "");
					uiText.Replace("<levelpointsminsub>", "");
					uiText.Replace("<levelpointsmaxsub>", "");
					uiText.Replace("<levelpoints>", "");
				}
				
				ResearchItem.ReplaceProgressCountsEmpty(uiText);
				
				// A durability of -1 empties every durability code. Otherwise a durability of
				// 12.345 gives "12.35", "12.3" and "12" for the 2-decimal, 1-decimal and
				// whole-number codes.
				if(eq.Durability != -1f)
				{
					uiText.Replace("<durabilitymax2>", eq.MaxDurability.ToString("0.00"));
					uiText.Replace("<durabilitymax1>", eq.MaxDurability.ToString("0.0"));
					uiText.Replace("<durabilitymax>", eq.MaxDurability.ToString("0"));
					uiText.Replace("<durability2>", eq.Durability.ToString("0.00"));
					uiText.Replace("<durability1>", eq.Durability.ToString("0.0"));
					uiText.Replace("<durability>", eq.Durability.ToString("0"));
				}
				else
				{
					uiText.Replace("<durabilitymax2>", "");
					uiText.Replace("<durabilitymax1>", "");
					uiText.Replace("<durabilitymax>", "");
					uiText.Replace("<durability2>", "");
					uiText.Replace("<durability1>", "");
					uiText.Replace("<durability>", "");
				}
				
				uiText.Replace("<stackcount2>", "");
				uiText.Replace("<stackcount>", "");
				uiText.Replace("<effectdurationF>", "");
				uiText.Replace("<effectduration2>", "");
				uiText.Replace("<effectduration1>", "");
				uiText.Replace("<effectduration>", "");
			}
			else if(shortcut is ItemShortcut)
			{
				// ITEM
				ItemShortcut item = (ItemShortcut)shortcut;
				// Items fill the same use-count, cost and change codes as abilities, but have no
				// level points, durability or effect values.
				ResearchItem.ReplaceProgressCountsEmpty(uiText);
				
				if(item.HasUseCount)
				{
					uiText.Replace("<usecountmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.MaxUseCount));
					uiText.Replace("<usecount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.UseCount));
				}
				else
				{
					uiText.Replace("<usecountmax>", "");
					uiText.Replace("<usecount>", "");
				}
				
				uiText.Replace("<usecosts>", item.GetUseCostText(user));
				
				if(uiText.Contains("<userchanges>"))
				{
					uiText.Replace("<userchanges>", ORK.TextDisplaySettings.GetUserChanges(item, user, false));
				}
				if(uiText.Contains("<targetchanges>"))
				{
					uiText.Replace("<targetchanges>", ORK.TextDisplaySettings.GetTargetChanges(item, user, false));
				}

				uiText.Replace("<levelpointsmin>", "");
				uiText.Replace("<levelpointsmax>", "");
				uiText.Replace("<levelpointsminsub>", "");
				uiText.Replace("<levelpointsmaxsub>", "");
				uiText.Replace("<levelpoints>", "");
				
				uiText.Replace("<durabilitymax2>", "");
				uiText.Replace("<durabilitymax1>", "");
				uiText.Replace("<durabilitymax>", "");
				uiText.Replace("<durability2>", "");
				uiText.Replace("<durability1>", "");
				uiText.Replace("<durability>", "");
				
				uiText.Replace("<stackcount2>", "");
				uiText.Replace("<stackcount>", "");
				uiText.Replace("<effectdurationF>", "");
				uiText.Replace("<effectduration2>", "");
				uiText.Replace("<effectduration1>", "");
				uiText.Replace("<effectduration>", "");
			}
			else if(call.User is StatusEffect)
			{
				// STATUS EFFECT
				StatusEffect se = (StatusEffect)call.User;
				// The stack count feeds both stack codes: <stackcount2> stays empty for a count of
				// 1 and shows "3" for a count of 3, while <stackcount> always shows the number.
				int stackCount = se.GetStackedCount();
				
				ResearchItem.ReplaceProgressCountsEmpty(uiText);
				
				uiText.Replace("<usecountmax>", "");
				uiText.Replace("<usecount>", "");
				uiText.Replace("<usecosts>", "");
				uiText.Replace("<userchanges>", "");
				uiText.Replace("<targetchanges>", "");
				
				uiText.Replace("<stackcount2>", (stackCount > 1 ? ORK.TextDisplaySettings.numberFormatting.FormatInt(stackCount) : ""));
				uiText.Replace("<stackcount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(stackCount));
				// The first argument selects time formatting (-1) or 2, 1 or 0 decimals.
				// noEffectTimeText is passed along for effects that have no time or turn duration.
				uiText.Replace("<effectdurationF>", se.RemainingTimeHUD(-1, noEffectTimeText));
				uiText.Replace("<effectduration2>", se.RemainingTimeHUD(2, noEffectTimeText));
				uiText.Replace("<effectduration1>", se.RemainingTimeHUD(1, noEffectTimeText));
				uiText.Replace("<effectduration>", se.RemainingTimeHUD(0, noEffectTimeText));

				uiText.Replace("<levelpointsmin>", "");
				uiText.Replace("<levelpointsmax>", "");
				uiText.Replace("<levelpointsminsub>", "");
				uiText.Replace("<levelpointsmaxsub>", "");
				uiText.Replace("<levelpoints>", "");
				
				uiText.Replace("<durabilitymax2>", "");
				uiText.Replace("<durabilitymax1>", "");
				uiText.Replace("<durabilitymax>", "");
				uiText.Replace("<durability2>", "");
				uiText.Replace("<durability1>", "");
				uiText.Replace("<durability>", "");
			}
			else if(call.User is ResearchItem)
			{
				// RESEARCH ITEM
				ResearchItem ri = (ResearchItem)call.User;
				// A research item fills its own progress and count codes. Its costs are computed
				// for the owner of the research tree's handler, not for the HUD user.
				ri.ReplaceProgressCounts(uiText);
				
				uiText.Replace("<usecosts>", ri.Setting.GetCostString(ri.ResearchTree.Handler.Owner));
				
				uiText.Replace("<userchanges>", "");
				uiText.Replace("<targetchanges>", "");
				
				uiText.Replace("<usecountmax>", "");
				uiText.Replace("<usecount>", "");
				
				uiText.Replace("<levelpointsmin>", "");
				uiText.Replace("<levelpointsmax>", "");
				uiText.Replace("<levelpointsminsub>", "");
				uiText.Replace("<levelpointsmaxsub>", "");
				uiText.Replace("<levelpoints>", "");
				
				uiText.Replace("<durabilitymax2>", "");
				uiText.Replace("<durabilitymax1>", "");
				uiText.Replace("<durabilitymax>", "");
				uiText.Replace("<durability2>", "");
				uiText.Replace("<durability1>", "");
				uiText.Replace("<durability>", "");
				
				uiText.Replace("<stackcount2>", "");
				uiText.Replace("<stackcount>", "");
				uiText.Replace("<effectdurationF>", "");
				uiText.Replace("<effectduration2>", "");
				uiText.Replace("<effectduration1>", "");
				uiText.Replace("<effectduration>", "");
			}
			else
			{
				// par. context etc.
				ResearchItem.ReplaceProgressCountsEmpty(uiText);
				
				uiText.Replace("<usecountmax>", "");
				uiText.Replace("<usecount>", "");
				
				uiText.Replace("<usecosts>", "");
				uiText.Replace("<userchanges>", "");
				uiText.Replace("<targetchanges>", "");

				uiText.Replace("<levelpointsmin>", "");
				uiText.Replace("<levelpointsmax>", "");
				uiText.Replace("<levelpointsminsub>", "");
				uiText.Replace("<levelpointsmaxsub>", "");
				uiText.Replace("<levelpoints>", "");
				
				uiText.Replace("<durabilitymax2>", "");
				uiText.Replace("<durabilitymax1>", "");
				uiText.Replace("<durabilitymax>", "");
				uiText.Replace("<durability2>", "");
				uiText.Replace("<durability1>", "");
				uiText.Replace("<durability>", "");

				uiText.Replace("<stackcount2>", "");
				uiText.Replace("<stackcount>", "");
				uiText.Replace("<effectdurationF>", "");
				uiText.Replace("<effectduration2>", "");
				uiText.Replace("<effectduration1>", "");
				uiText.Replace("<effectduration>", "");
			}
			
			// Shortcut with quantity
			if(shortcut != null)
			{
				// Everything in this block depends on the shortcut; without one, the else branch
				// empties the same codes.
				ShortcutHelper.ReplacePriceTextCodes(uiText, shortcut, user);
				
				uiText.Replace("<quantity>", shortcut.QuantityFormatted);
				
				if(uiText.Contains("<quantityinventory>"))
				{
					// The inventory count is taken from the resolved user, which may be the group
					// leader fallback.
					uiText.Replace("<quantityinventory>", shortcut.FormatQuantity(user.Inventory.GetCount(shortcut)));
				}
				if(uiText.Contains("<quantitymax>"))
				{
					if(shortcut is EquipShortcut)
					{
						EquipShortcut eq = (EquipShortcut)shortcut;
						// A negative quantity limit is shown as 0, so a limit of -1 displays the
						// formatted 0.
						int max = eq.Setting.InventoryQuantityLimit.GetQuantityLimit(user);
						uiText.Replace("<quantitymax>", eq.FormatQuantity(max >= 0 ? max : 0));
					}
					else if(shortcut is ItemShortcut)
					{
						ItemShortcut item = (ItemShortcut)shortcut;
						int max = item.Setting.InventoryQuantityLimit.GetQuantityLimit(user);
						uiText.Replace("<quantitymax>", item.FormatQuantity(max >= 0 ? max : 0));
					}
					else if(shortcut is CurrencyShortcut)
					{
						CurrencyShortcut cs = (CurrencyShortcut)shortcut;
						int max = cs.Setting.quantityLimit.GetQuantityLimit(user);
						uiText.Replace("<quantitymax>", cs.FormatQuantity(max >= 0 ? max : 0));
					}
					else
					{
						// Shortcut kinds other than equipment, item or currency always show a max
						// quantity of 0.
						uiText.Replace("<quantitymax>", shortcut.FormatQuantity(0));
					}
				}
				
				uiText.Replace("<info>", CombatantContentHelper.Get(shortcut, user));

				IReuseTime time = shortcut as IReuseTime;
				if(time != null)
				{
					ReuseTime rt = time.GetReuseTimeSetting(user);
					// Time-based reuse shows real values. A negative maximum is clamped to 0
					// first, so a max of -1 shows as "0", "0.0" and "0.00".
					if(rt != null && rt.reuse.type == ReuseType.Time)
					{
						float _time = time.GetReuseTime(user);
						float _max = time.GetMaxReuseTime(user);
						if(_max < 0)
						{
							_max = 0;
						}
						// The formatted-time calls run only if some code ending in "F>" is
						// present; otherwise <reuseF> and <reusemaxF> are absent and need no
						// replacement.
						if(uiText.Contains("F>"))
						{
							uiText.Replace("<reusemaxF>", time.GetReuseTimeFormatted(_max));
							uiText.Replace("<reuseF>", time.GetReuseTimeFormatted(_time));
						}
						
						uiText.Replace("<reusemax2>", _max.ToString("0.00"));
						uiText.Replace("<reusemax1>", _max.ToString("0.0"));
						uiText.Replace("<reusemax>", _max.ToString("0"));
						uiText.Replace("<reuse2>", _time.ToString("0.00"));
						uiText.Replace("<reuse1>", _time.ToString("0.0"));
						uiText.Replace("<reuse>", _time.ToString("0"));
					}
					else if(rt != null && rt.reuse.type == ReuseType.Turn)
					{
						// Turn-based reuse shows whole numbers for every variant, including the
						// decimal and formatted codes. A maximum of 2 gives "2" for <reusemax>,
						// <reusemax1>, <reusemax2> and <reusemaxF>.
						float _time = time.GetReuseTime(user);
						float _max = time.GetMaxReuseTime(user);
						if(_max < 0)
						{
							_max = 0;
						}
						
						uiText.Replace("<reusemaxF>", _max.ToString("0"));
						uiText.Replace("<reusemax2>", _max.ToString("0"));
						uiText.Replace("<reusemax1>", _max.ToString("0"));
						uiText.Replace("<reusemax>", _max.ToString("0"));
						uiText.Replace("<reuseF>", _time.ToString("0"));
						uiText.Replace("<reuse2>", _time.ToString("0"));
						uiText.Replace("<reuse1>", _time.ToString("0"));
						uiText.Replace("<reuse>", _time.ToString("0"));
					}
					else
					{
						// Without a time or turn reuse setting, the max codes are emptied and the
						// current codes come from GetReuseTimeText with -1, 2, 1 and 0 as the
						// format argument.
						uiText.Replace("<reusemaxF>", "");
						uiText.Replace("<reusemax2>", "");
						uiText.Replace("<reusemax1>", "");
						uiText.Replace("<reusemax>", "");
						uiText.Replace("<reuseF>", time.GetReuseTimeText(user, -1));
						uiText.Replace("<reuse2>", time.GetReuseTimeText(user, 2));
						uiText.Replace("<reuse1>", time.GetReuseTimeText(user, 1));
						uiText.Replace("<reuse>", time.GetReuseTimeText(user, 0));
					}
				}
				else
				{
					uiText.Replace("<reusemaxF>", "");
					uiText.Replace("<reusemax2>", "");
					uiText.Replace("<reusemax1>", "");
					uiText.Replace("<reusemax>", "");
					uiText.Replace("<reuseF>", "");
					uiText.Replace("<reuse2>", "");
					uiText.Replace("<reuse1>", "");
					uiText.Replace("<reuse>", "");
				}
			}
			else
			{
				uiText.Replace("<buypricetotal>", "");
				uiText.Replace("<buyprice>", "");
				uiText.Replace("<sellpricetotal>", "");
				uiText.Replace("<sellprice>", "");
				uiText.Replace("<quantity>", "");
				uiText.Replace("<quantityinventory>", "");
				uiText.Replace("<quantitymax>", "");
				uiText.Replace("<info>", "");
				
				// Without a shortcut all reuse codes are cleared, including "<reuseF>" and
				// "<reusemaxF>".
				uiText.Replace("<reusemaxF>", "");
				uiText.Replace("<reusemax2>", "");
				uiText.Replace("<reusemax1>", "");
				uiText.Replace("<reusemax>", "");
				uiText.Replace("<reuseF>", "");
				uiText.Replace("<reuse2>", "");
				uiText.Replace("<reuse1>", "");
				uiText.Replace("<reuse>", "");
			}
			
			// Variable and other special codes are replaced after all item codes, using the first
			// handler that variableOrigin finds for this call.
			uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

			// Icons from the resolved content are applied only when useContentIcon is on and
			// content was found.
			if(this.useContentIcon && content != null)
			{
				uiText.UseContentIcons(content);
			}
			
			return uiText;
		}
		
		/// <summary>
		/// Returns the variable handlers used in this settings.
		/// </summary>
		/// <returns>The used handlers.</returns>
		/// <param name="call">The data call.</param>
		public virtual List<VariableHandler> GetUsedHandlers(DataCall call)
		{
			// Variable handlers are looked up only when the current text contains the variable
			// text code; otherwise null is returned. Register hands the returned list back to the
			// pool after use.
			if(this.text.Current.text.Contains(TextCode.Variable))
			{
				return this.variableOrigin.GetHandlers(call);
			}
			
			return null;
		}
		
		/// <summary>
		/// Registers special notification handlers.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers, call Initialize before registering.</param>
		/// <param name="isTimeUpdate">Is set to true, if this uses a special update.</param>
		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// The handler list from GetUsedHandlers is used only to subscribe and is then returned
			// to the pool. The subscribed handlers are remembered in unregisterHandlers instead.
			List<VariableHandler> handlers = this.GetUsedHandlers(call);
			if(handlers != null)
			{
				if(handlers.Count > 0)
				{
					// The list for later removal is taken from the pool only when there is
					// something to subscribe.
					if(unregisterHandlers == null)
					{
						unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
					}
					for(int n = 0; n < handlers.Count; n++)
					{
						// A handler already in unregisterHandlers is not subscribed again.
						// Repeated Register calls with the same list therefore add notify only
						// once per handler.
						if(!unregisterHandlers.Contains(handlers[n]))
						{
							handlers[n].Changed += notify;
							unregisterHandlers.Add(handlers[n]);
						}
					}
				}
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
			// isTimeUpdate is only ever set to true here, never back to false, so the caller's
			// initial value decides the result when time updates are off.
			if(this.HasTimeUpdate)
			{
				isTimeUpdate = true;
			}

			// Unlike GetContent, there is no fallback to the group leader. Combatant-related
			// events are subscribed only when call.User itself resolves to a combatant.
			Combatant user = ORKComponentHelper.ToCombatant(call.User);
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			
			if(user != null)
			{
				// Reuse changes are followed only when the text has a reuse code and call.User
				// itself implements IReuseTime.
				if(this.text.Current.text.Contains("<reuse") && call.User is IReuseTime)
				{
					user.Events.ReuseTimeChanged += notify;
				}
				if(call.User is StatusEffect)
				{
					user.Events.EffectTimeChanged += notify;
				}

				if(this.text.Current.text.Contains("<durability") && shortcut is EquipShortcut)
				{
					((EquipShortcut)shortcut).DurabilityChanged += notify;
				}

				// Level point changes come from the equipment shortcut or from the ability
				// obtained through GetAbilityShortcut, matching the sources GetContent reads.
				if(this.text.Current.text.Contains("<levelpoints"))
				{
					if(shortcut is EquipShortcut)
					{
						((EquipShortcut)shortcut).LevelPointsChanged += notify;
					}
					else
					{
						AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(shortcut);
						if(ability != null)
						{
							ability.LevelPointsChanged += notify;
						}
					}
				}
				if(shortcut is AbilityShortcut && this.text.Current.text.Contains("<usecount"))
				{
					((AbilityShortcut)shortcut).UseCountChanged += notify;
				}
				if(shortcut is ItemShortcut && this.text.Current.text.Contains("<usecount"))
				{
					((ItemShortcut)shortcut).UseCountChanged += notify;
				}
				
				// <quantity> and <info> follow the shortcut's own quantity, while
				// <quantityinventory> follows any change of the user's inventory.
				if(shortcut is IInventoryShortcut)
				{
					if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<info>"))
					{
						((IInventoryShortcut)shortcut).SimpleQuantityChanged += notify;
					}
					
					if(this.text.Current.text.Contains("<quantityinventory>"))
					{
						user.Inventory.Changed += notify;
					}
				}
			}
			
			// Research items are subscribed independently of the user check, because their
			// progress does not depend on a combatant.
			if(call.User is ResearchItem && (this.text.Current.text.Contains("<progress") || 
			   this.text.Current.text.Contains("<researchcount")))
			{
				((ResearchItem)call.User).Changed += notify;
			}

			// The current area code is refreshed whenever the game's area changes.
			if(this.text.Current.text.Contains(ORKTextCode.AreaCurrent))
			{
				ORK.Game.AreaChanged += notify;
			}
		}
		
		/// <summary>
		/// Unregisters special notification handlers.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers.</param>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// The handler subscriptions are removed and the emptied list goes back to the pool,
			// so a later Register subscribes the handlers again.
			if(unregisterHandlers != null)
			{
				// Every handler in the list was subscribed with notify in Register, so each one is
				// removed here.
				for(int i = 0; i < unregisterHandlers.Count; i++)
				{
					unregisterHandlers[i].Changed -= notify;
				}
				Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
				unregisterHandlers = null;
			}

			// The following removals use the same conditions as Register, so a change to one side
			// must be made to the other as well. Otherwise a callback stays subscribed or a
			// removal finds nothing.
			Combatant user = ORKComponentHelper.ToCombatant(call.User);
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);

			if(user != null)
			{
				if(this.text.Current.text.Contains("<reuse") && call.User is IReuseTime)
				{
					user.Events.ReuseTimeChanged -= notify;
				}
				if(call.User is StatusEffect)
				{
					user.Events.EffectTimeChanged -= notify;
				}
				
				if(this.text.Current.text.Contains("<durability") && shortcut is EquipShortcut)
				{
					((EquipShortcut)shortcut).DurabilityChanged -= notify;
				}
				
				if(this.text.Current.text.Contains("<levelpoints"))
				{
					if(shortcut is EquipShortcut)
					{
						((EquipShortcut)shortcut).LevelPointsChanged -= notify;
					}
					else
					{
						AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(shortcut);
						if(ability != null)
						{
							ability.LevelPointsChanged -= notify;
						}
					}
				}
				if(shortcut is AbilityShortcut && this.text.Current.text.Contains("<usecount"))
				{
					((AbilityShortcut)shortcut).UseCountChanged -= notify;
				}
				if(shortcut is ItemShortcut && this.text.Current.text.Contains("<usecount"))
				{
					((ItemShortcut)shortcut).UseCountChanged -= notify;
				}
				
				if(shortcut is IInventoryShortcut)
				{
					if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<info>"))
					{
						((IInventoryShortcut)shortcut).SimpleQuantityChanged -= notify;
					}
					
					if(this.text.Current.text.Contains("<quantityinventory>"))
					{
						user.Inventory.Changed -= notify;
					}
				}
			}

			if(call.User is ResearchItem && (this.text.Current.text.Contains("<progress") || 
			   this.text.Current.text.Contains("<researchcount")))
			{
				((ResearchItem)call.User).Changed -= notify;
			}
			
			if(this.text.Current.text.Contains(ORKTextCode.AreaCurrent))
			{
				ORK.Game.AreaChanged -= notify;
			}
		}	
	}
}
