using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK selected data helper.
	/// </summary>
	public static class ORKSelectedDataHelper
	{
		/// <summary>
		/// Gets the variable handler.
		/// </summary>
		/// <returns>The variable handler.</returns>
		/// <param name="value">the value.</param>
		/// <param name="scope">Scope.</param>
		public static VariableHandler GetVariableHandler(object value, ComponentScope scope)
		{
			// This always returns null, whatever the value or scope.
			return null;
		}

		/// <summary>
		/// Gets the variable handlers.
		/// </summary>
		/// <param name="value">the value.</param>
		/// <param name="handlers">Handlers.</param>
		/// <param name="scope">Scope.</param>
		public static void GetVariableHandlers(object value, ref List<VariableHandler> handlers, 
			ComponentScope scope)
		{
		}

		/// <summary>
		/// Gets the game object.
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="value">the value.</param>
		public static GameObject GetGameObject(object value)
		{
			if (value is Combatant)
			{
				Combatant combatant = (Combatant)value;
				if (combatant.GameObject != null)
				{
					return combatant.GameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the game objects.
		/// </summary>
		/// <param name="value">the value.</param>
		/// <param name="gameObjects">Game objects.</param>
		public static void GetGameObjects(object value, ref List<GameObject> gameObjects)
		{
			// The list must not be null when the value is a Combatant. Nothing is added for any
			// other value.
			if (value is Combatant)
			{
				Combatant combatant = (Combatant)value;
				if (combatant.GameObject != null)
				{
					gameObjects.Add(combatant.GameObject);
				}
			}
		}



		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <returns>The combatant.</returns>
		/// <param name="data">Data.</param>
		public static Combatant GetCombatant(this List<object> data)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					// Items are checked in list order, and the first item that converts wins.
					// Later items are never looked at.
					if (data[i] is Combatant)
					{
						return (Combatant)data[i];
					}
					else
					{
						Combatant combatant = ORKComponentHelper.ToCombatant(data[i]);
						if (combatant != null)
						{
							return combatant;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the combatants.
		/// </summary>
		/// <returns>The combatants.</returns>
		/// <param name="data">Data.</param>
		public static List<Combatant> GetCombatants(List<object> data)
		{
			// A fresh list is created for each call. The ref overload appends instead, keeping
			// what the list held before.
			List<Combatant> combatants = new List<Combatant>();
			GetCombatants(data, ref combatants);
			return combatants;
		}

		/// <summary>
		/// Gets the combatants.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="combatants">Combatants.</param>
		public static void GetCombatants(List<object> data, ref List<Combatant> combatants)
		{
			// This appends without deduplication. The same combatant reached through two different
			// items is added twice.
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is Combatant)
					{
						combatants.Add((Combatant)data[i]);
					}
					else
					{
						Combatant combatant = ORKComponentHelper.ToCombatant(data[i]);
						if (combatant != null)
						{
							combatants.Add(combatant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the combatants check.
		/// </summary>
		/// <returns><c>true</c>, if combatants check was gotten, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="combatants">Combatants.</param>
		public static bool GetCombatantsCheck(this List<object> data, ref List<Combatant> combatants)
		{
			// Found reports whether anything was added by this call, not whether the list held
			// entries beforehand.
			bool found = false;
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is Combatant)
					{
						found = true;
						combatants.Add((Combatant)data[i]);
					}
					else
					{
						Combatant combatant = ORKComponentHelper.ToCombatant(data[i]);
						if (combatant != null)
						{
							found = true;
							combatants.Add(combatant);
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Gets the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="data">Data.</param>
		public static IShortcut GetShortcut(List<object> data)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is IShortcut)
					{
						return (IShortcut)data[i];
					}
					else
					{
						IShortcut shortcut = ORKComponentHelper.ToShortcut(data[i]);
						if (shortcut != null)
						{
							return shortcut;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the shortcuts.
		/// </summary>
		/// <returns>The shortcuts.</returns>
		/// <param name="data">Data.</param>
		public static List<IShortcut> GetShortcuts(List<object> data)
		{
			List<IShortcut> shortcuts = new List<IShortcut>();
			GetShortcuts(data, ref shortcuts);
			return shortcuts;
		}

		/// <summary>
		/// Gets the shortcuts.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="shortcuts">Shortcuts.</param>
		public static void GetShortcuts(List<object> data, ref List<IShortcut> shortcuts)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is IShortcut)
					{
						shortcuts.Add((IShortcut)data[i]);
					}
					else
					{
						IShortcut shortcut = ORKComponentHelper.ToShortcut(data[i]);
						if (shortcut != null)
						{
							shortcuts.Add(shortcut);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the inventory shortcuts.
		/// </summary>
		/// <returns>The inventory shortcuts.</returns>
		/// <param name="data">Data.</param>
		public static List<IInventoryShortcut> GetInventoryShortcuts(List<object> data)
		{
			List<IInventoryShortcut> shortcuts = new List<IInventoryShortcut>();
			GetInventoryShortcuts(data, ref shortcuts);
			return shortcuts;
		}

		/// <summary>
		/// Gets the inventory shortcuts.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="shortcuts">Shortcuts.</param>
		public static void GetInventoryShortcuts(List<object> data, ref List<IInventoryShortcut> shortcuts)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is IInventoryShortcut)
					{
						shortcuts.Add((IInventoryShortcut)data[i]);
					}
					else
					{
						// Unlike ORKComponentHelper.ToInventoryShortcut, equipment wrapped in an
						// upgrade shortcut is not unwrapped here, so it is skipped.
						IShortcut shortcut = ORKComponentHelper.ToShortcut(data[i]) as IInventoryShortcut;
						if (shortcut != null)
						{
							shortcuts.Add((IInventoryShortcut)shortcut);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the abilities.
		/// </summary>
		/// <returns>The abilities.</returns>
		/// <param name="data">Data.</param>
		public static List<AbilityShortcut> GetAbilities(List<object> data)
		{
			List<AbilityShortcut> abilities = new List<AbilityShortcut>();
			GetAbilities(data, ref abilities);
			return abilities;
		}

		/// <summary>
		/// Gets the abilities.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="abilities">Abilities.</param>
		public static void GetAbilities(List<object> data, ref List<AbilityShortcut> abilities)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is AbilityShortcut)
					{
						abilities.Add((AbilityShortcut)data[i]);
					}
					else
					{
						AbilityShortcut shortcut = AbilityShortcut.GetAbilityShortcut(data[i]);
						if (shortcut != null)
						{
							abilities.Add(shortcut);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the first equipment.
		/// </summary>
		/// <returns>The first equipment.</returns>
		/// <param name="data">Data.</param>
		public static EquipShortcut GetFirstEquipment(List<object> data)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is EquipShortcut)
					{
						return (EquipShortcut)data[i];
					}
					else
					{
						EquipShortcut shortcut = EquipShortcut.GetEquipShortcut(data[i]);
						if (shortcut != null)
						{
							return shortcut;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the equipment.
		/// </summary>
		/// <returns>The equipment.</returns>
		/// <param name="data">Data.</param>
		public static List<EquipShortcut> GetEquipment(List<object> data)
		{
			List<EquipShortcut> equipment = new List<EquipShortcut>();
			GetEquipment(data, ref equipment);
			return equipment;
		}

		/// <summary>
		/// Gets the equipment.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="equipment">Equipment.</param>
		public static void GetEquipment(List<object> data, ref List<EquipShortcut> equipment)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is EquipShortcut)
					{
						equipment.Add((EquipShortcut)data[i]);
					}
					else
					{
						EquipShortcut shortcut = EquipShortcut.GetEquipShortcut(data[i]);
						if (shortcut != null)
						{
							equipment.Add(shortcut);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <returns>The items.</returns>
		/// <param name="data">Data.</param>
		public static List<ItemShortcut> GetItems(List<object> data)
		{
			List<ItemShortcut> items = new List<ItemShortcut>();
			GetItems(data, ref items);
			return items;
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="items">Items.</param>
		public static void GetItems(List<object> data, ref List<ItemShortcut> items)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is ItemShortcut)
					{
						items.Add((ItemShortcut)data[i]);
					}
					else
					{
						ItemShortcut shortcut = ItemShortcut.GetItemShortcut(data[i]);
						if (shortcut != null)
						{
							items.Add(shortcut);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the battle action.
		/// </summary>
		/// <returns>The battle action.</returns>
		/// <param name="data">Data.</param>
		public static BaseAction GetBattleAction(List<object> data)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					// Only direct BaseAction items count; wrapped actions are never converted.
					if (data[i] is BaseAction)
					{
						return (BaseAction)data[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the battle actions.
		/// </summary>
		/// <returns>The battle actions.</returns>
		/// <param name="data">Data.</param>
		public static List<BaseAction> GetBattleActions(List<object> data)
		{
			List<BaseAction> actions = new List<BaseAction>();
			GetBattleActions(data, ref actions);
			return actions;
		}

		/// <summary>
		/// Gets the battle actions.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="actions">Actions.</param>
		public static void GetBattleActions(List<object> data, ref List<BaseAction> actions)
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; i++)
				{
					if (data[i] is BaseAction)
					{
						actions.Add((BaseAction)data[i]);
					}
				}
			}
		}
	}
}
