/*
 * Describes one item or currency entry with a quantity and a percent chance, both evaluated as
 * FloatValues against a data call. It turns that entry into shortcuts for adding, removing,
 * dropping and looking items up in inventories. The quantity is clamped at zero and truncated to
 * an int, and can then be scaled by a price modifier and a multiplier. Action methods optionally
 * roll the chance first; when the roll fails they do nothing and return false or null. When the
 * chance formula needs a call, a DataCall is built carrying a shortcut as the 'action' selected
 * data.
 */
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class ItemGain<T> : BaseData, IFoldoutInfo
		where T : IObjectSelection, new()
	{
		public ItemSelection item = new ItemSelection();
		[EditorHelp("Quantity", "The amount of items/currency.")]
		public FloatValue<T> quantityValue = new(1);
		[EditorHelp("Chance (%)", "The chance this item will be consumed (ability, crafting) or added to the inventory.\nThe chance check is true if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this number.\nThe item is available as (local) selected data via the key 'action' when using a formula. However, this item instance is only created for the calculation and has no connection to the actual item that will be used.")]
		public FloatValue<T> chanceValue = new(100);

		public ItemGain()
		{
		}

		public ItemGain(BaseItemSelection type)
		{
			this.item = new ItemSelection(type);
		}

		public override string ToString()
		{
			return this.item.ToString() + " " + this.quantityValue.ToString();
		}

		public virtual string GetFoldoutInfo()
		{
			return this.item.ToString();
		}

		public virtual int GetQuantity(IDataCall call)
		{
			// Negative results become 0 and fractions are truncated, so 2.7 gives 2 and -1.5 gives
			// 0.
			return (int) Mathf.Max(0, this.quantityValue.GetValue(call));
		}

		public virtual int GetQuantity(IDataCall call, GetModifiedPrice priceModifier)
		{
			var num = (int) Mathf.Max(0, this.quantityValue.GetValue(call));
			if (priceModifier != null)
			{
				// Settings are passed through an as-cast to Currency, so a non-currency item
				// reaches the modifier as null. Its return value replaces num and is not clamped
				// again.
				num = priceModifier.Invoke(this.item.settings.GetSettings() as Currency, num);
			}

			return num;
		}

		public virtual float GetChance(Combatant user, Combatant target)
		{
			// A throwaway shortcut and DataCall are built only when the chance formula needs a
			// call; otherwise the value is read with a null call.
			return this.chanceValue.GetValue(this.chanceValue.NeedsCall
				? new DataCall(user, target, null,
					SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action,
						CreateShortcut(GetDataCall(user, target)))
				)
				: null
			);
		}

		public virtual float GetChance(Combatant user, Combatant target, IShortcut shortcut)
		{
			// Same as the two-argument overload, but the caller's shortcut is exposed as selected
			// data instead of a new one.
			return this.chanceValue.GetValue(this.chanceValue.NeedsCall
				? new DataCall(user, target, null,
					SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, shortcut)
				)
				: null
			);
		}

		public virtual bool CheckChance(IDataCall call)
		{
			return Maki.GameSettings.CheckRandom(this.chanceValue.GetValue(call));
		}

		protected virtual DataCall GetDataCall(Combatant user, Combatant target)
		{
			// With a distinct, non-null target a fresh user-target call is made. Otherwise the
			// user's own Call is used, or an empty DataCall when user is null; for example, user
			// == target gives user.Call.
			if (user != target && target != null)
			{
				return new DataCall(user, target);
			}

			return user != null ? user.Call : new DataCall();
		}

		public virtual void GetCostString(ref StringBuilder builder, Combatant combatant)
		{
			// Requires a non-null combatant. Zero quantities add nothing, so free costs are left
			// out of the text.
			var num = GetQuantity(combatant.Call);
			if (num > 0)
			{
				ORK.TextDisplaySettings.useCostDisplay.AddItem(ref builder, combatant, this.item.settings, num);
			}
		}

		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			// Costs for the same item are merged: entries needing 2 and then 3 of one item produce
			// a single wrapper needing 5.
			for (var i = 0; i < list.Count; i++)
			{
				if (list[i].IsCost(this.item.settings))
				{
					list[i].NeededQuantity += GetQuantity(combatant.Call);
					return;
				}
			}

			list.Add(new HUDItemCostWrapper(combatant, this.item.settings, GetQuantity(combatant.Call)));
		}

		public virtual void GetHUDCost(IDataCall call, Combatant combatant, List<HUDBaseCostWrapper> list,
			int multiplyQuantity,
			GetModifiedPrice priceModifier)
		{
			for (var i = 0; i < list.Count; i++)
			{
				if (list[i].IsCost(this.item.settings))
				{
					// The modified quantity is multiplied after the price modifier runs, and this
					// is repeated for every merged entry.
					list[i].NeededQuantity += GetQuantity(call, priceModifier) * multiplyQuantity;
					return;
				}
			}

			list.Add(new HUDItemCostWrapper(combatant, this.item.settings, GetQuantity(call, priceModifier) * multiplyQuantity));
		}

		public virtual IShortcut CreateShortcutChance(Combatant user, Combatant target)
		{
			// The shortcut is created before the roll so the chance formula sees the same shortcut
			// that is returned on success.
			var shortcut = CreateShortcut(this.quantityValue.NeedsCall ? GetDataCall(user, target) : null);
			if (Maki.GameSettings.CheckRandom(
				    this.chanceValue.GetValue(
					    this.chanceValue.NeedsCall
						    ? new DataCall(user, target, null,
							    SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action,
								    shortcut)
						    )
						    : null
				    )
			    ))
			{
				return shortcut;
			}

			return null;
		}

		public virtual IShortcut CreateShortcut(Combatant user, Combatant target)
		{
			return CreateShortcut(this.quantityValue.NeedsCall ? GetDataCall(user, target) : null);
		}

		public virtual IShortcut CreateShortcut(IDataCall call)
		{
			return this.item.CreateShortcut(GetQuantity(call));
		}

		public virtual IShortcut CreateShortcut(IDataCall call, int quantityFactor,
			GetModifiedPrice priceModifier)
		{
			return this.item.CreateShortcut(GetQuantity(call, priceModifier) * quantityFactor);
		}

		public bool IsShortcut(IDataCall call, IShortcut shortcut)
		{
			// Holding more is accepted: if 3 are needed, a shortcut of the same item with quantity
			// 5 matches, but one with quantity 2 does not.
			if (shortcut.Quantity >= GetQuantity(call))
			{
				return this.item.IsShortcut(shortcut);
			}

			return false;
		}

		public bool IsShortcutExactQuantity(IDataCall call, IShortcut shortcut)
		{
			// Unlike IsShortcut, only an equal quantity matches.
			if (shortcut.Quantity == GetQuantity(call))
			{
				return this.item.IsShortcut(shortcut);
			}

			return false;
		}

		public virtual bool AddToInventory(IDataCall call, IInventoryExchange inventory, bool useChance,
			bool showNotification, bool showConsole)
		{
			// A false useChance skips the roll and always adds.
			if (!useChance || CheckChance(call))
			{
				inventory.AddAccess(CreateShortcut(call), showNotification, showConsole, true);
				return true;
			}

			return false;
		}

		public virtual bool AddToInventory(IDataCall call, IInventoryExchange inventory, bool useChance,
			bool showNotification,
			bool showConsole, int quantityFactor, GetModifiedPrice priceModifier)
		{
			// The added quantity is the modified quantity times quantityFactor.
			if (!useChance || CheckChance(call))
			{
				inventory.AddAccess(CreateShortcut(call, quantityFactor, priceModifier), showNotification,
					showConsole, true);
				return true;
			}

			return false;
		}

		public virtual bool RemoveFromInventory(IDataCall call, IInventoryExchange inventory, bool useChance,
			bool showNotification,
			bool showConsole)
		{
			if (!useChance || CheckChance(call))
			{
				// Removal uses the unmodified quantity from GetQuantity.
				inventory.RemoveAccess(this.CreateShortcut(call), -1, showNotification, showConsole);
				return true;
			}

			return false;
		}

		public virtual bool RemoveFromInventory(IDataCall call, IInventoryExchange inventory, bool useChance,
			bool showNotification,
			bool showConsole, int quantityFactor, GetModifiedPrice priceModifier)
		{
			if (!useChance || CheckChance(call))
			{
				inventory.RemoveAccess(this.CreateShortcut(call, quantityFactor, priceModifier), -1,
					showNotification, showConsole);
				return true;
			}

			return false;
		}

		public virtual GameObject Drop(IDataCall call, bool useChance, Vector3 position,
			Vector3 rotation, float despawnTime)
		{
			if (!useChance || CheckChance(call))
			{
				// Returns null when the roll fails; otherwise it returns the result of the scene's
				// Drop call.
				return ORK.Game.Scene.Drop(CreateShortcut(call), position, rotation, despawnTime);
			}

			return null;
		}

		public virtual GameObject Drop(IDataCall call, bool useChance, GameObject gameObject,
			float despawnTime)
		{
			if (!useChance || CheckChance(call))
			{
				return ORK.Game.Scene.Drop(CreateShortcut(call), gameObject, despawnTime);
			}

			return null;
		}

		public virtual bool DropFromInventory(IDataCall call, Inventory inventory, bool useChance,
			bool showNotification,
			bool showConsole, List<GameObject> droppedObjects)
		{
			if (!useChance || CheckChance(call))
			{
				// droppedObjects is handed to the inventory's DropAccess together with the
				// shortcut.
				inventory.DropAccess(this.CreateShortcut(call), -1, showNotification, showConsole, droppedObjects);
				return true;
			}

			return false;
		}

		public virtual bool HasInInventory(IDataCall call, Inventory inventory)
		{
			var num = GetQuantity(call);
			// A quantity of zero counts as already held, so the method returns true without asking
			// the inventory.
			if (num > 0)
			{
				return this.item.HasInInventory(inventory, num);
			}

			return true;
		}

		public virtual bool HasInInventory(IDataCall call, Inventory inventory,
			int quantityFactor, GetModifiedPrice priceModifier)
		{
			// A zero or negative quantityFactor makes num at most 0, which also returns true.
			var num = GetQuantity(call, priceModifier) * quantityFactor;
			if (num > 0)
			{
				return this.item.HasInInventory(inventory, num);
			}

			return true;
		}

		public virtual void GetFromInventory(IDataCall call, Inventory inventory, bool useChance,
			ref List<IShortcut> list)
		{
			if (!useChance || CheckChance(call))
			{
				// On a failed roll, list is left unchanged.
				this.item.GetFromInventory(inventory, GetQuantity(call), ref list);
			}
		}

		public virtual void GetFromInventoryContainer(IDataCall call, InventoryContainer container,
			bool useChance, ref List<IShortcut> list)
		{
			if (!useChance || CheckChance(call))
			{
				this.item.GetFromInventoryContainer(container, GetQuantity(call), ref list);
			}
		}
	}

	/// <summary>
	/// Adds a next index that defaults to -1 and is hidden in the editor.
	/// </summary>
	public class ItemGainNextNode<T> : ItemGain<T>
		where T : IObjectSelection, new()
	{
		[EditorHide]
		public int next = -1;
	}
}
