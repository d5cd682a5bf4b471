/*
 * Fills game-state values into UI text that carries ORK text codes, and supplies counter labels
 * and quantity strings. ReplaceSpecials edits the UIText in place in a fixed order: sorting
 * option, preview-based prices and counts, area, difficulty, battle turn, player group sizes, then
 * the statistics handler. GetInventoryQuantity and GetMaxQuantity first unwrap shop wrapper
 * shortcuts, then branch on the concrete shortcut type to read counts or limits from the active
 * group. Most values come from the global ORK state, and ORK.Game.ActiveGroup is dereferenced here
 * without checks.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public static class ORKTextHelper
	{
		/// <summary>
		/// Every step is skipped unless the text contains "&lt;". Inside, each group is gated by
		/// its prefix or full code, so lookups for absent codes are avoided.
		/// </summary>
		public static void ReplaceSpecials(UIText contentText, VariableHandler handler)
		{
			// ORK specific.
			if(contentText.text.Contains("<"))
			{
				// sorting content
				if(contentText.text.Contains(ORKTextCode.SortingCurrent))
				{
					// Passes the text field by ref, so the helper rewrites the string directly.
					TextHelper.ReplaceContentInformation(ref contentText.text, ORK.Menu.GetCurrentSortOption(), ORKTextCode.SortingCurrentName, ORKTextCode.SortingCurrentShortName, ORKTextCode.SortingCurrentDescription, ORKTextCode.SortingCurrentIcon, ORKTextCode.SortingCurrentCustom);
				}

				// preview
				if(ORK.Game.Previews.Preview != null)
				{
					// Null when the preview content is not an IShortcut, in which case the price
					// and count branches fall through to "0".
					IShortcut	shortcut = ORK.Game.Previews.Preview.Content as IShortcut;
					
					if(contentText.text.Contains(ORKTextCode.BuyPrice) || contentText.text.Contains(ORKTextCode.SellPrice))
					{
						IPriceShortcut	price = shortcut as IPriceShortcut;
						if(price != null)
						{
							// Prices use the currency from Currencies.Get(0), valued for the group
							// leader at a quantity of 1.
							Currency	currency = ORK.Currencies.Get(0);
	
							contentText.Replace(ORKTextCode.BuyPrice, price.GetBuyPriceText(currency, ORK.Game.ActiveGroup.Leader, 1, null));
							contentText.Replace(ORKTextCode.SellPrice, price.GetSellPriceText(currency, ORK.Game.ActiveGroup.Leader, 1, null));
						}
						else
						{
							contentText.Replace(ORKTextCode.BuyPrice, "0");
							contentText.Replace(ORKTextCode.SellPrice, "0");
						}
					}

					// The meaning of <equipped> depends on the type: an equipped count for
					// equipment, AI behaviours and AI rulesets, the owners' names for abilities,
					// and "0" for the rest. <inventory> follows GetInventoryQuantity for the same
					// types, but no shop wrapper unwrapping is done here.
					if(contentText.text.Contains(ORKTextCode.Inventory) || contentText.text.Contains(ORKTextCode.Equipped))
					{
						if(shortcut is ItemShortcut)
						{
							ItemShortcut	item = (ItemShortcut)shortcut;
							
							contentText.Replace(ORKTextCode.Inventory, item.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Items.GetCount(item.Setting)));
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
						else if(shortcut is EquipShortcut)
						{
							EquipShortcut	equipment = shortcut as EquipShortcut;
							
							contentText.Replace(ORKTextCode.Inventory, equipment.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Equipment.GetCount(equipment.Setting)));
							contentText.Replace(ORKTextCode.Equipped, equipment.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Equipment.GetEquippedCount(equipment.Setting)));
						}
						else if(shortcut is CurrencyShortcut)
						{
							CurrencyShortcut	currency = (CurrencyShortcut)shortcut;
							
							contentText.Replace(ORKTextCode.Inventory, currency.FormatQuantity(ORK.Game.ActiveGroup.Inventory.GetCurrency(currency.Setting)));
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
						else if(shortcut is AIBehaviourShortcut)
						{
							AIBehaviourShortcut	behaviour = (AIBehaviourShortcut)shortcut;
							
							contentText.Replace(ORKTextCode.Inventory, behaviour.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIBehaviours.GetCount(behaviour.Setting)));
							contentText.Replace(ORKTextCode.Equipped, shortcut.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIBehaviours.GetEquippedCount(behaviour.Setting)));
						}
						else if(shortcut is AIRulesetShortcut)
						{
							AIRulesetShortcut	ruleset = (AIRulesetShortcut)shortcut;
							
							contentText.Replace(ORKTextCode.Inventory, ruleset.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIRulesets.GetCount(ruleset.Setting)));
							contentText.Replace(ORKTextCode.Equipped, shortcut.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIRulesets.GetEquippedCount(ruleset.Setting)));
						}
						else if(shortcut is CraftingRecipeShortcut)
						{
							CraftingRecipeShortcut	recipe = (CraftingRecipeShortcut)shortcut;
							
							contentText.Replace(ORKTextCode.Inventory, recipe.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Crafting.GetCount(recipe.Setting)));
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
						else if(shortcut is AbilityShortcut)
						{
							// Counts the group members that own the ability; the same list
							// supplies the names written for <equipped>.
							var	members = ORK.Game.ActiveGroup.GetAbilityOwners(shortcut as AbilityShortcut);
							
							contentText.Replace(ORKTextCode.Inventory, shortcut.FormatQuantity(members.Count));
							contentText.Replace(ORKTextCode.Equipped, ORK.TextDisplaySettings.combatantNameList.GetNames(members));
						}
						else if(shortcut is CombatantShortcut)
						{
							contentText.Replace(ORKTextCode.Inventory, shortcut.FormatQuantity(ORK.Game.ActiveGroup.MemberCount(((CombatantShortcut)shortcut).Combatant.Setting)));
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
						else if(shortcut is QuestShortcut)
						{
							QuestShortcut	quest = (QuestShortcut)shortcut;
							
							// A quest yields a plain "1" or "0" rather than a FormatQuantity
							// result.
							contentText.Replace(ORKTextCode.Inventory, ORK.Game.Quests.HasQuest(quest.Setting) == true ? "1" : "0");
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
						else
						{
							contentText.Replace(ORKTextCode.Inventory, "0");
							contentText.Replace(ORKTextCode.Equipped, "0");
						}
					}
				}
				else
				{
					// Without a preview, the four preview codes still become "0", so they do not
					// appear as raw codes.
					contentText.Replace(ORKTextCode.Inventory, "0");
					contentText.Replace(ORKTextCode.Equipped, "0");
					contentText.Replace(ORKTextCode.BuyPrice, "0");
					contentText.Replace(ORKTextCode.SellPrice, "0");
				}

				// area
				if(contentText.Contains(ORKTextCode.AreaCurrent))
				{
					contentText.ReplaceContent(ORK.Game.Area, ORKTextCode.AreaCurrentName, ORKTextCode.AreaCurrentShortName, ORKTextCode.AreaCurrentDescription, ORKTextCode.AreaCurrentIcon, ORKTextCode.AreaCurrentCustom, ORKTextCode.AreaCurrentTypeName, ORKTextCode.AreaCurrentTypeShortName, ORKTextCode.AreaCurrentTypeDescription, ORKTextCode.AreaCurrentTypeIcon, ORKTextCode.AreaCurrentTypeCustom);
				}

				// difficulty
				if(contentText.Contains(ORKTextCode.DifficultyCurrent))
				{
					// The five type code slots get empty strings, because difficulty has none.
					contentText.ReplaceContent(ORK.Game.Difficulty, ORKTextCode.DifficultyCurrentName, ORKTextCode.DifficultyCurrentShortName, ORKTextCode.DifficultyCurrentDescription, ORKTextCode.DifficultyCurrentIcon, ORKTextCode.DifficultyCurrentCustom, "", "", "", "", "");
				}
				
				// battle turn
				if(contentText.Contains(ORKTextCode.BattleTurn))
				{
					contentText.Replace(ORKTextCode.BattleTurn, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Battle.Turn));
				}
				
				// player group
				if(contentText.Contains(ORKTextCode.PlayerGroup))
				{
					contentText.Replace(ORKTextCode.PlayerGroupSize, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Game.ActiveGroup.Size));
					// A limit of zero or below is shown as 0; for example, a SizeLimit of -1
					// displays "0".
					contentText.Replace(ORKTextCode.PlayerGroupSizeLimit, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Game.ActiveGroup.SizeLimit > 0 ? ORK.Game.ActiveGroup.SizeLimit : 0));

					contentText.Replace(ORKTextCode.PlayerGroupBattleSize, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Game.ActiveGroup.BattleSize));
					contentText.Replace(ORKTextCode.PlayerGroupMaxBattleSize, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Game.ActiveGroup.MaxBattleSize));
					contentText.Replace(ORKTextCode.PlayerGroupReserveSize, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Game.ActiveGroup.BattleReserveSize));
					// The maximum reserve size is read from ORK.Battle, not from the group like
					// the other five.
					contentText.Replace(ORKTextCode.PlayerGroupMaxReserveSize, ORK.TextDisplaySettings.numberFormatting.FormatInt(ORK.Battle.PlayerMaxBattleReserveSize));
				}
				
				// statistics
				ORK.Statistic.GetStatisticText(contentText);
			}
		}
		
		/// <summary>
		/// Letters: count/24 gives a leading part, and the remainder picks one of A to X (65 to
		/// 88), so labels run A..X, then AA..AX, BA and on. For example, 0 gives "A", 24 gives
		/// GetCounter(0)+"A" = "AA", and 50 gives "B"+"C" = "BC". Any counting mode other than
		/// Letters or Numbers returns an empty string.
		/// </summary>
		public static string GetCounter(EnemyCounting counter, int count)
		{
			if(EnemyCounting.Letters == counter)
			{
				int	pre = count/24;
				if(pre > 0)
				{
					count -= pre * 24;
					
					return(ORKTextHelper.GetCounter(counter, pre-1) + char.ConvertFromUtf32(count + 65));
				}
					
				return(char.ConvertFromUtf32(count + 65));
			}
			else if(EnemyCounting.Numbers == counter)
			{
				// Shows count+1, so a zero-based count of 0 reads "1".
				return(ORK.TextDisplaySettings.numberFormatting.FormatInt(count + 1));
			}
			
			return("");
		}
		
		/// <summary>
		/// Unwraps a ShopWrapperShortcut first and then a ShopAbilityShortcut, so a wrapper holding
		/// a shop ability shortcut is unwrapped twice before the type tests; unknown types give
		/// "0".
		/// </summary>
		public static string GetInventoryQuantity(IShortcut shortcut)
		{
			if(shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
			}
			if(shortcut is ShopAbilityShortcut)
			{
				shortcut = ((ShopAbilityShortcut)shortcut).Shortcut;
			}
			
			if(shortcut is ItemShortcut)
			{
				ItemShortcut	item = (ItemShortcut)shortcut;
				
				return(item.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Items.GetCount(item.Setting)));
			}
			else if(shortcut is EquipShortcut)
			{
				EquipShortcut	equipment = shortcut as EquipShortcut;
				
				return(equipment.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Equipment.GetCount(equipment.Setting)));
			}
			else if(shortcut is CurrencyShortcut)
			{
				CurrencyShortcut	currency = (CurrencyShortcut)shortcut;
				
				return(currency.FormatQuantity(ORK.Game.ActiveGroup.Inventory.GetCurrency(currency.Setting)));
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				AIBehaviourShortcut behaviour = (AIBehaviourShortcut)shortcut;

				return(behaviour.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIBehaviours.GetCount(behaviour.Setting)));
			}
			else if(shortcut is AIRulesetShortcut)
			{
				AIRulesetShortcut ruleset = (AIRulesetShortcut)shortcut;

				return(ruleset.FormatQuantity(ORK.Game.ActiveGroup.Inventory.AIRulesets.GetCount(ruleset.Setting)));
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				CraftingRecipeShortcut	recipe = (CraftingRecipeShortcut)shortcut;

				return(recipe.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Crafting.GetCount(recipe.Setting)));
			}
			else if(shortcut is AbilityShortcut)
			{
				var	members = ORK.Game.ActiveGroup.GetAbilityOwners(shortcut as AbilityShortcut);
				
				return(shortcut.FormatQuantity(members.Count));
			}
			else if(shortcut is CombatantShortcut)
			{
				return(shortcut.FormatQuantity(ORK.Game.ActiveGroup.MemberCount(((CombatantShortcut)shortcut).Combatant.Setting)));
			}
			else if(shortcut is QuestShortcut)
			{
				QuestShortcut	quest = (QuestShortcut)shortcut;
				
				return(ORK.Game.Quests.HasQuest(quest.Setting) == true ? "1" : "0");
			}
			else
			{
				return("0");
			}
		}
		
		/// <summary>
		/// A null combatant falls back to the group leader, whose limits are read. Only items,
		/// equipment and currencies have a limit here; any other type formats 0.
		/// </summary>
		public static string GetMaxQuantity(Combatant combatant, IShortcut shortcut)
		{
			if(combatant == null)
			{
				combatant = ORK.Game.ActiveGroup.Leader;
			}
			if(shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
			}
			if(shortcut is ShopAbilityShortcut)
			{
				shortcut = ((ShopAbilityShortcut)shortcut).Shortcut;
			}
			
			if(shortcut is ItemShortcut)
			{
				ItemShortcut	item = (ItemShortcut)shortcut;
				int	limit = item.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
				
				// A negative limit is clamped to 0, so a limit of -1 reads as 0.
				return(item.FormatQuantity(limit >= 0 ? limit : 0));
			}
			else if(shortcut is EquipShortcut)
			{
				EquipShortcut	equipment = shortcut as EquipShortcut;
				int	limit = equipment.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
				
				return(equipment.FormatQuantity(limit >= 0 ? limit : 0));
			}
			else if(shortcut is CurrencyShortcut)
			{
				CurrencyShortcut	currency = (CurrencyShortcut)shortcut;
				int	limit = currency.Setting.quantityLimit.GetQuantityLimit(combatant);
				
				return(currency.FormatQuantity(limit >= 0 ? limit : 0));
			}

			return(shortcut.FormatQuantity(0));
		}
	}
}
