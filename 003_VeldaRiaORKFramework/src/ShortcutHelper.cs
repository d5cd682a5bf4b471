using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Helper for IShortcut classes.
	/// </summary>
	public static class ShortcutHelper
	{
		#region Check
		/// <summary>
		/// Returns if given settings is represented in a shortcut as inventory loot.
		/// </summary>
		/// <returns><c>true</c> if is loot type the specified settings shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="settings">Settings.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static bool IsLootType(BaseLanguageData settings, IShortcut shortcut)
		{
			// Settings and shortcut must be of matching kinds and the shortcut must point at those
			// very settings; a combatant type or item type matches any shortcut whose setting
			// belongs to that type.
			if (settings is Item && shortcut is ItemShortcut && ((ItemShortcut)shortcut).Setting == settings ||
				settings is Equipment && shortcut is EquipShortcut && ((EquipShortcut)shortcut).Setting == settings ||
				settings is Currency && shortcut is CurrencyShortcut && ((CurrencyShortcut)shortcut).Setting == settings ||
				settings is AI.AIBehaviour && shortcut is AIBehaviourShortcut && ((AIBehaviourShortcut)shortcut).Setting == settings ||
				settings is AI.AIRuleset && shortcut is AIRulesetShortcut && ((AIRulesetShortcut)shortcut).Setting == settings ||
				settings is CraftingRecipe && shortcut is CraftingRecipeShortcut && ((CraftingRecipeShortcut)shortcut).Setting == settings ||
				settings is CombatantSetting && shortcut is CombatantShortcut && ((CombatantShortcut)shortcut).Setting == settings ||
				settings is CombatantType && shortcut is CombatantShortcut && ((CombatantShortcut)shortcut).Setting.IsType(
					(CombatantType)settings, false) ||
				settings is ItemType && shortcut is IInventoryShortcut &&
				((IInventoryShortcut)shortcut).IsItemType((ItemType)settings, false)) 
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns if the given shortcut is used in an inventory.
		/// </summary>
		/// <returns><c>true</c> if is inventory shortcut the specified shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public static bool IsInventoryShortcut(IShortcut shortcut)
		{
			// Abilities and special actions are left out here, because only these kinds are kept
			// with a quantity in an inventory.
			return shortcut is ItemShortcut || shortcut is EquipShortcut || 
				shortcut is CurrencyShortcut || shortcut is AIBehaviourShortcut ||
				shortcut is AIRulesetShortcut || shortcut is CraftingRecipeShortcut;
		}

		/// <summary>
		/// Gets if the given shortcut is assignable to a shortcut slot.
		/// </summary>
		/// <returns><c>true</c> if can assign shortcut slot the specified combatant shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static bool CanAssignShortcutSlot(Combatant combatant, IShortcut shortcut)
		{
			// Currencies are always assignable, abilities only if the combatant knows them, and
			// items and equipment only while the combatant's inventory holds them; special actions
			// need no check.
			return (shortcut is CurrencyShortcut ||
				shortcut is AbilityShortcut && combatant.Abilities.Has((AbilityShortcut)shortcut, true) || 
				(shortcut is ItemShortcut || shortcut is EquipShortcut) && combatant.Inventory.Has(shortcut) ||
				(shortcut is AbilityLinkShortcut || shortcut is DefendShortcut ||
				shortcut is EscapeShortcut || shortcut is NoneShortcut ||
				shortcut is GridMoveShortcut || shortcut is GridOrientationShortcut)) || shortcut is GridExamineShortcut;
		}
		
		/// <summary>
		/// Returns if for the given shortcut the setting is still valid and set.
		/// </summary>
		/// <returns><c>true</c>, if the ID is valid, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public static bool CheckValidID(IShortcut shortcut)
		{
			// A shop wrapper is unwrapped first, so the wrapped shortcut's setting is the one
			// tested.
			if (shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
			}
			if (shortcut is ItemShortcut)
			{
				return ((ItemShortcut)shortcut).Setting != null;
			}
			else if (shortcut is AbilityShortcut)
			{
				return ((AbilityShortcut)shortcut).Setting != null;
			}
			else if (shortcut is ShopAbilityShortcut)
			{
				return ((ShopAbilityShortcut)shortcut).Shortcut != null && ((ShopAbilityShortcut)shortcut).Shortcut.Setting != null;
			}
			else if (shortcut is CurrencyShortcut)
			{
				// Currencies are checked by index, so the ID must lie in the range from 0 to one
				// less than the currency count.
				return shortcut.ID >= 0 && shortcut.ID < ORK.Currencies.Count;
			}
			else if (shortcut is EquipShortcut)
			{
				return ((EquipShortcut)shortcut).Setting != null;
			}
			else if (shortcut is ShopClassShortcut)
			{
				return ((ShopClassShortcut)shortcut).Settings != null;
			}
			// Kinds not listed here have no setting to lose and count as valid.
			return true;
		}
		
		/// <summary>
		/// Returns if for the given shortcut the setting has the hidden parameter set.
		/// </summary>
		/// <returns><c>true</c>, if the setting is hidden, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public static bool IsHidden(IShortcut shortcut)
		{
			if (shortcut is ItemShortcut)
			{
				return ((ItemShortcut)shortcut).IsHidden;
			}
			else if (shortcut is AbilityShortcut)
			{
				return ((AbilityShortcut)shortcut).IsHidden;
			}
			else if (shortcut is IInventoryShortcut)
			{
				// For other inventory kinds, a missing item type counts as not hidden.
				var t = ((IInventoryShortcut)shortcut).ItemType;
				return t != null && t.hidden;
			}
			return false;
		}
		
		/// <summary>
		/// Removes the hidden elements from the given list.
		/// </summary>
		/// <param name="list">List.</param>
		public static void RemoveHidden(List<IShortcut> list)
		{
			// Null entries are removed along with hidden ones.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null || IsHidden(list[i]))
				{
					// The index steps back after removal so the element that moves into this place
					// is checked too.
					list.RemoveAt(i--);
				}
			}
		}
		#endregion

		/// <summary>
		/// Creates a new instence of a shorctut using the given data.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="data">Data.</param>
		public static IShortcut Load(DataObject data)
		{
			if (data != null)
			{
				// Starts as an empty string so that EndsWith still works when the data holds no
				// type.
				string type = "";
				data.Get(DataSerializer.TYPE, ref type);
				// Only type names ending in "Shortcut" are created; anything else gives null.
				if (type.EndsWith("Shortcut"))
				{
					Type t = ReflectionTypeHandler.Instance.GetType(type);
					IShortcut shortcut = ReflectionTypeHandler.Instance.CreateInstance(t) as IShortcut;
					if (shortcut != null)
					{
						// The data is loaded before the check, because the ID and setting only
						// exist after loading.
						shortcut.LoadGame(data);
						if (CheckValidID(shortcut))
						{
							return shortcut;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the renewed shortcut using the guid or the setting.
		/// </summary>
		/// <returns>The renewed shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static IShortcut GetRenewedShortcut(Combatant combatant, IShortcut shortcut)
		{
			if (combatant != null && shortcut != null)
			{
				if (shortcut is AbilityLinkShortcut)
				{
					((AbilityLinkShortcut)shortcut).UpdateAbility(combatant);
					return shortcut;
				}
				else if (shortcut is AbilityShortcut)
				{
					AbilityShortcut ability = (AbilityShortcut)shortcut;
					// Without a GUID the ability is looked up by its setting; with one, the same
					// instance is preferred and the setting is used as a fallback.
					if (string.IsNullOrEmpty(ability.GUID))
					{
						return combatant.Abilities.Get(ability, true);
					}
					AbilityShortcut find = combatant.Abilities.Get(ability.GUID);
					if (find != null)
					{
						return find;
					}
					return combatant.Abilities.Get(ability, true);
				}
				else if (shortcut is ItemShortcut)
				{
					ItemShortcut item = (ItemShortcut)shortcut;
					if (string.IsNullOrEmpty(item.GUID))
					{
						return combatant.Inventory.Items.Get(item.Setting);
					}
					ItemShortcut find = combatant.Inventory.Items.Get(item.GUID);
					if (find != null)
					{
						return find;
					}
					// If the same item instance is required, a GUID that is no longer found gives
					// null instead of some other item with the same setting.
					if (!ORK.ShortcutSettings.onlySameItemInstance)
					{
						return combatant.Inventory.Items.Get(item.Setting);
					}
				}
				else if (shortcut is EquipShortcut)
				{
					EquipShortcut equipment = (EquipShortcut)shortcut;
					if (string.IsNullOrEmpty(equipment.GUID))
					{
						return combatant.Inventory.Equipment.Get((IShortcut)equipment);
					}
					EquipShortcut find = combatant.Inventory.Equipment.Get(equipment.GUID);
					if (find != null)
					{
						return find;
					}
					if (!ORK.ShortcutSettings.onlySameEquipmentInstance)
					{
						return combatant.Inventory.Equipment.Get((IShortcut)equipment);
					}
				}
				else if (shortcut is CurrencyShortcut)
				{
					CurrencyShortcut item = (CurrencyShortcut)shortcut;
					if (string.IsNullOrEmpty(item.GUID))
					{
						return combatant.Inventory.Currencies.Get((IShortcut)item);
					}
					CurrencyShortcut find = combatant.Inventory.Currencies.Get(item.GUID);
					if (find != null)
					{
						return find;
					}
					if (!ORK.ShortcutSettings.onlySameCurrencyInstance)
					{
						return combatant.Inventory.Currencies.Get((IShortcut)item);
					}
				}
				else if (shortcut is DefendShortcut || shortcut is EscapeShortcut || shortcut is NoneShortcut ||
					shortcut is GridMoveShortcut || shortcut is GridOrientationShortcut || shortcut is GridExamineShortcut)
				{
					// Special actions hold no combatant state and are returned as they are.
					return shortcut;
				}
			}
			// Null is also returned for unknown kinds and for items, equipment or currencies that
			// are not found.
			return null;
		}
	
		/// <summary>
		/// Check if the given shortcut is equal to the listed one if the rules apply.
		/// </summary>
		/// <returns><c>true</c>, if once per inventory was checked, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="listShortcut">List shortcut.</param>
		public static bool CheckOncePerList(IShortcut shortcut, IShortcut listShortcut)
		{
			// True means the shortcut may be listed next to listShortcut; it is false only when
			// the matching once-per-list setting is on and both are equal.
			if (shortcut != null && listShortcut != null)
			{
				// Ability links are tested before abilities and use the same setting; if
				// AbilityLinkShortcut derives from AbilityShortcut, this order keeps links in
				// their own branch.
				if (shortcut is AbilityLinkShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListAbilities)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
				else if (shortcut is AbilityShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListAbilities)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
				else if (shortcut is ItemShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListItems)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
				else if (shortcut is EquipShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListEquipment)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
				else if (shortcut is CurrencyShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListCurrencies)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
				else if (shortcut is DefendShortcut || shortcut is EscapeShortcut || shortcut is NoneShortcut ||
					shortcut is GridMoveShortcut || shortcut is GridOrientationShortcut || shortcut is GridExamineShortcut)
				{
					if (ORK.ShortcutSettings.oncePerListSpecialActions)
					{
						return !listShortcut.IsEqual(shortcut);
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Adds the shortcut to the given list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="useAddType">If set to <c>true</c> use add type.</param>
		public static void Add(List<IShortcut> list, IShortcut shortcut, bool useAddType)
		{
			// A null shortcut is ignored; without the add type, or when no branch returns early,
			// the shortcut is appended as it is.
			if (shortcut != null)
			{
				if (useAddType)
				{
					if (shortcut is ItemShortcut)
					{
						if (InventoryAddType.AutoStack == ((ItemShortcut)shortcut).InventoryAddType)
						{
							for (int i = 0; i < list.Count; i++)
							{
								if (list[i] is ItemShortcut && list[i].IsEqual(shortcut))
								{
									// Stacking merges into the first equal entry; the sum is
									// overflow safe, so a huge quantity cannot wrap to a negative
									// number.
									list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
									return;
								}
							}
						}
						else if (InventoryAddType.AutoSplit == ((ItemShortcut)shortcut).InventoryAddType)
						{
							// Splitting adds one copy with quantity 1 for each unit, so a quantity
							// of 3 gives 3 entries, and a quantity of 0 or less adds nothing.
							for (int i = 0; i < shortcut.Quantity; i++)
							{
								list.Add(shortcut.GetCopy(1));
							}
							return;
						}
					}
					else if (shortcut is CurrencyShortcut)
					{
						// Currencies, AI behaviours, AI rulesets and recipes always stack by ID,
						// whatever the add type.
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is CurrencyShortcut && list[i].ID == shortcut.ID)
							{
								list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
								return;
							}
						}
					}
					else if (shortcut is EquipShortcut)
					{
						if (InventoryAddType.AutoStack == ((EquipShortcut)shortcut).InventoryAddType)
						{
							for (int i = 0; i < list.Count; i++)
							{
								if (list[i] is EquipShortcut && list[i].IsEqual(shortcut))
								{
									list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
									return;
								}
							}
						}
						else if (InventoryAddType.AutoSplit == ((EquipShortcut)shortcut).InventoryAddType)
						{
							for (int i = 0; i < shortcut.Quantity; i++)
							{
								list.Add(shortcut.GetCopy(1));
							}
							return;
						}
					}
					else if (shortcut is AIBehaviourShortcut)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is AIBehaviourShortcut && list[i].ID == shortcut.ID)
							{
								list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
								return;
							}
						}
					}
					else if (shortcut is AIRulesetShortcut)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is AIRulesetShortcut && list[i].ID == shortcut.ID)
							{
								list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
								return;
							}
						}
					}
					else if (shortcut is CraftingRecipeShortcut)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is CraftingRecipeShortcut && list[i].ID == shortcut.ID)
							{
								list[i].Quantity = ValueHelper.AdditionOverflowSafe(list[i].Quantity, shortcut.Quantity);
								return;
							}
						}
					}
				}
				list.Add(shortcut);
			}
		}
		
		/// <summary>
		/// Adds the wrapped shortcut to the given list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="useAddType">If set to <c>true</c> use add type.</param>
		/// <param name="shop">Shop.</param>
		public static void Add(List<ShopWrapperShortcut> list, ShopWrapperShortcut shortcut, bool useAddType, ShopScreen shop)
		{
			if (shortcut != null)
			{
				// The stack rules apply only to inventory shortcuts with a positive quantity.
				if (useAddType && shortcut.Quantity > 0 && shortcut.Shortcut is IInventoryShortcut)
				{
					IInventoryShortcut item = (IInventoryShortcut)shortcut.Shortcut;
					int stackLimit = item.StackLimit;
					if (InventoryAddType.AutoStack == item.InventoryAddType)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i].Quantity > 0 && list[i].IsEqual(shortcut))
							{
								// A stack limit of 0 or less means there is no limit.
								if (stackLimit <= 0 || list[i].Quantity + shortcut.Quantity <= stackLimit)
								{
									// When space is counted per item rather than per stack, the
									// added quantity must fit the shop's space, or the units are
									// dropped without being added.
									if (item.InventorySpacePerStack || shop.CheckSpace(
										item.GetOccupiedSpace(shortcut.Quantity), true))
									{
										list[i].Quantity = ValueHelper.AdditionOverflowSafe(
											list[i].Quantity, shortcut.Quantity);
									}
									return;
								}
								// Fills the stack up to its limit and carries the rest on to the
								// next equal entry. For example, with a limit of 10, a stack of 7
								// and 5 to add, 3 are added and 2 carry over.
								int addQuantity = stackLimit - list[i].Quantity;
								if (item.InventorySpacePerStack || shop.CheckSpace(
									item.GetOccupiedSpace(addQuantity), true))
								{
									// When the last matching entry fills up, the carried rest is
									// appended as a new entry below.
									shortcut.Quantity -= addQuantity;
									list[i].Quantity = stackLimit;
								}
								else
								{
									// If there is no space for the partial fill, nothing more is
									// added.
									return;
								}
							}
						}
					}
					else if (InventoryAddType.AutoSplit == item.InventoryAddType)
					{
						for (int i = 0; i < shortcut.Quantity; i++)
						{
							// The copy is cast because GetCopy returns an IShortcut.
							list.Add((ShopWrapperShortcut)shortcut.GetCopy(1));
						}
						return;
					}
				}
				list.Add(shortcut);
			}
		}

		/// <summary>
		/// Removes the shortcut from the given list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void RemoveInventory(List<IShortcut> list, IShortcut shortcut)
		{
			if (shortcut != null)
			{
				if (shortcut is ItemShortcut)
				{
					// The quantity is taken from equal entries in list order until all of it is
					// removed.
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is ItemShortcut) && list[i].IsEqual(shortcut))
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
				else if (shortcut is CurrencyShortcut)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is CurrencyShortcut) && list[i].ID == shortcut.ID)
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
				else if (shortcut is EquipShortcut)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is EquipShortcut) && list[i].IsEqual(shortcut))
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
				else if (shortcut is AIBehaviourShortcut)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is AIBehaviourShortcut) && list[i].ID == shortcut.ID)
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
				else if (shortcut is AIRulesetShortcut)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is AIRulesetShortcut) && list[i].ID == shortcut.ID)
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
				else if (shortcut is CraftingRecipeShortcut)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if ((list[i] is CraftingRecipeShortcut) && list[i].ID == shortcut.ID)
						{
							if (RemoveQuantity(list, shortcut, ref i))
							{
								return;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the quantity of the given shortcut from the found entry in the list.
		/// </summary>
		/// <returns><c>true</c>, if quantity was completly removed, <c>false</c> if the quantity was too hight.</returns>
		/// <param name="list">List.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="i">Index.</param>
		static bool RemoveQuantity(List<IShortcut> list, IShortcut shortcut, ref int i)
		{
			// split of?
			if (list[i].Quantity < shortcut.Quantity)
			{
				// change quantity
				shortcut.Quantity -= list[i].Quantity;
				// remove and keep listing
				list.RemoveAt(i--);
				// The entry was smaller than the request, so it is removed and the request is
				// reduced by its quantity. For example, a request of 5 against an entry of 3
				// leaves 2 to remove.
				return false;
			}
			else
			{
				// change quantity
				list[i].Quantity -= shortcut.Quantity;
				// quantity 0 left?
				if (list[i].Quantity <= 0)
				{
					// The index steps back so the caller's loop keeps its place after the removal.
					list.RemoveAt(i--);
				}
				// end
				return true;
			}
		}
		
		/// <summary>
		/// Returns the overall amount of ones shortcut entry.
		/// </summary>
		/// <returns>The overall amount.</returns>
		/// <param name="list">List.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static int GetCount(List<IShortcut> list, IShortcut shortcut)
		{
			// Unknown kinds give 0.
			int count = 0;
			if (shortcut is CurrencyShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is CurrencyShortcut) && shortcut.ID == list[i].ID)
					{
						count += list[i].Quantity;
					}
				}
			}
			else if (shortcut is ItemShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is ItemShortcut) && list[i].IsEqual(shortcut))
					{
						count += list[i].Quantity;
					}
				}
			}
			else if (shortcut is EquipShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is EquipShortcut) && list[i].IsEqual(shortcut))
					{
						count += list[i].Quantity;
					}
				}
			}
			else if (shortcut is AIBehaviourShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is AIBehaviourShortcut) && shortcut.ID == list[i].ID)
					{
						count += list[i].Quantity;
					}
				}
			}
			else if (shortcut is AIRulesetShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is AIRulesetShortcut) && shortcut.ID == list[i].ID)
					{
						count += list[i].Quantity;
					}
				}
			}
			else if (shortcut is CraftingRecipeShortcut)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] is CraftingRecipeShortcut) && shortcut.ID == list[i].ID)
					{
						count += list[i].Quantity;
					}
				}
			}
			return count;
		}
		
		/// <summary>
		/// Updates the given factions using the sympathy change of the taken item.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="ownerFaction">Owner faction.</param>
		/// <param name="takerFaction">Taker faction.</param>
		public static void TakeFromFaction(IShortcut shortcut, FactionSetting ownerFaction, FactionSetting takerFaction)
		{
			if (shortcut is ItemShortcut)
			{
				// Item kinds pass the sympathy change of their setting, while currencies use their
				// own rule; the setting must not be null.
				ORK.Game.Faction.ItemTaken(ownerFaction, takerFaction, ((ItemShortcut)shortcut).Setting.sympathyChange);
			}
			else if (shortcut is EquipShortcut)
			{
				ORK.Game.Faction.ItemTaken(ownerFaction, takerFaction, ((EquipShortcut)shortcut).Setting.sympathyChange);
			}
			else if (shortcut is CurrencyShortcut)
			{
				ORK.Game.Faction.CurrencyTaken(ownerFaction, takerFaction);
			}
			else if (shortcut is AIBehaviourShortcut)
			{
				ORK.Game.Faction.ItemTaken(ownerFaction, takerFaction, ((AIBehaviourShortcut)shortcut).Setting.sympathyChange);
			}
			else if (shortcut is AIRulesetShortcut)
			{
				ORK.Game.Faction.ItemTaken(ownerFaction, takerFaction, ((AIRulesetShortcut)shortcut).Setting.sympathyChange);
			}
			else if (shortcut is CraftingRecipeShortcut)
			{
				ORK.Game.Faction.ItemTaken(ownerFaction, takerFaction, ((CraftingRecipeShortcut)shortcut).Setting.sympathyChange);
			}
		}
		
		/// <summary>
		/// Returns if the given shortcut has an active level with target conditions set.
		/// </summary>
		/// <returns><c>true</c>, if the given shortcut has an active level with target conditions set., <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public static bool HasAutoTargetConditions(IShortcut shortcut)
		{
			if (shortcut is AbilityShortcut)
			{
				// A missing active level counts as having no conditions.
				var level = ((AbilityShortcut)shortcut).GetActiveLevel();
				if (level != null)
				{
					if (level.TargetSelection.autoTargetConditions.Has)
					{
						return true;
					}
				}
			}
			else if (shortcut is ItemShortcut)
			{
				// Unlike abilities, items read the setting without a null check.
				return ((ItemShortcut)shortcut).Setting.TargetSelection.autoTargetConditions.Has;
			}
			else if (shortcut is AbilityLinkShortcut)
			{
				var level = ((AbilityLinkShortcut)shortcut).Shortcut.GetActiveLevel();
				if (level != null)
				{
					if (level.TargetSelection.autoTargetConditions.Has)
					{
						return true;
					}
				}
			}
			return false;
		}

		#region Text Code
		/// <summary>
		/// Replaces the context based code <cod>&lt;buypricetotal&gt;</cod>, <cod>&lt;buyprice&gt;</cod>, <cod>&lt;sellpricetotal&gt;</cod>
		/// and<cod>&lt;sellprice&gt;</cod> of the given text with the prices of the given shortcut.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="combatant">Given combatant.</param>
		public static void ReplacePriceTextCodes(UIText text, IShortcut shortcut, Combatant combatant)
		{
			// Codes are always replaced, with empty text for shortcuts that have no price, so the
			// raw codes are never shown.
			var priceShortcut = shortcut as IPriceShortcut;
			if (priceShortcut != null)
			{
				// Outside a shop the currency at index 0 is used.
				Currency currency = shortcut is ShopWrapperShortcut ?
					((ShopWrapperShortcut)shortcut).Currency : ORK.Currencies.Get(0);
				// A quantity of 0 or less is treated as 1 for the total price.
				int quantity = shortcut.Quantity > 0 ? shortcut.Quantity : 1;
				// The total codes must be replaced before the shorter ones, because "<buyprice>"
				// does not match inside "<buypricetotal>", but replacing in the other order would
				// still leave the text of "<buypricetotal>" to be handled first.
				text.Replace("<buypricetotal>", priceShortcut.GetBuyPriceText(currency, combatant, quantity, null));
				text.Replace("<buyprice>", priceShortcut.GetBuyPriceText(currency, combatant, 1, null));
				text.Replace("<sellpricetotal>", priceShortcut.GetSellPriceText(currency, combatant, quantity, null));
				text.Replace("<sellprice>", priceShortcut.GetSellPriceText(currency, combatant, 1, null));
			}
			else
			{
				text.Replace("<buypricetotal>", "");
				text.Replace("<buyprice>", "");
				text.Replace("<sellpricetotal>", "");
				text.Replace("<sellprice>", "");
			}
		}
		#endregion
	}
}
