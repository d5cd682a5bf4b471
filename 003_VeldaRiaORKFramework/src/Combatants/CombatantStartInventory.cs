using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The items, equipment and currency a combatant starts with (and can drop as loot).
	/// </summary>
	public class CombatantStartInventory : BaseData
	{
		/// <summary>
		/// The start items.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the start inventory.", "",
			"Remove", "Removes the item.", "", isCopy = true, isMove = true)]
		public ItemGain<GameObjectSelection>[] item = new ItemGain<GameObjectSelection>[0];

		/// <summary>
		/// Creates a new start inventory.
		/// </summary>
		public CombatantStartInventory()
		{
		}

		/// <summary>
		/// Adds the start inventory to the combatant's inventory.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void GetStart(Combatant combatant)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				IShortcut shortcut = this.item[i].CreateShortcutChance(combatant, combatant);
				if (shortcut != null)
				{
					combatant.Inventory.Add(shortcut, false, false, false);
				}
			}
		}

		/// <summary>
		/// Adds the start inventory as loot of the combatant to the list.
		/// </summary>
		/// <param name="combatant">The combatant dropping the loot.</param>
		/// <param name="looter">The combatant receiving the loot.</param>
		/// <param name="list">The loot list.</param>
		/// <param name="useAddType">True, if the inventory add type of the item is used.</param>
		public virtual void GetLoot(Combatant combatant, Combatant looter, ref List<IShortcut> list, bool useAddType)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				IShortcut shortcut = this.item[i].CreateShortcutChance(combatant, looter);
				if (shortcut != null)
				{
					list.Add(shortcut);
				}
			}
		}
	}
}
