using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A loot table defines the loot of a combatant within a level range.
	/// </summary>
	public class LootTable : BaseData
	{
		/// <summary>
		/// The minimum level of the combatant.
		/// </summary>
		[EditorHelp("Minimum Level", "The minimum level the combatant must have to use this loot table.", "")]
		[EditorLimit(1, false)]
		public int minLevel = 1;

		/// <summary>
		/// The maximum level of the combatant.
		/// </summary>
		[EditorHelp("Maximum Level", "The maximum level the combatant can have to use this loot table.", "")]
		[EditorLimit(1, false)]
		public int maxLevel = 100;

		/// <summary>
		/// The chance (%) that the loot table is used.
		/// </summary>
		[EditorHelp("Chance (%)", "The chance that this loot table is used.", "")]
		[EditorLimit(0.0f, 100.0f)]
		public float chance = 100;

		/// <summary>
		/// The items of the loot table.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the loot table.", "",
			"Remove", "Removes this item.", "", isCopy = true, isMove = true)]
		public LootDrop[] item = new LootDrop[0];

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LootTable()
		{
		}

		/// <summary>
		/// Checks if the loot table is available for a combatant (its level is in the level range).
		/// </summary>
		/// <param name="combatant">The combatant whose loot is used.</param>
		/// <param name="looter">The combatant getting the loot.</param>
		/// <returns><c>true</c> if the loot table is available.</returns>
		public virtual bool CheckAvailable(Combatant combatant, Combatant looter)
		{
			int level = combatant.Status.Level;
			return level >= this.minLevel && level <= this.maxLevel;
		}

		/// <summary>
		/// Checks the chance of the loot table.
		/// </summary>
		/// <param name="combatant">The combatant whose loot is used.</param>
		/// <returns><c>true</c> if the chance check succeeded.</returns>
		public virtual bool CheckChance(Combatant combatant)
		{
			return Maki.GameSettings.CheckRandom(this.chance);
		}

		/// <summary>
		/// Adds all items the loot table can give to a list.
		/// </summary>
		/// <param name="combatant">The combatant whose loot is used.</param>
		/// <param name="list">The list the items are added to.</param>
		public virtual void GetPossibleGains(Combatant combatant, ref List<ItemGain<GameObjectSelection>> list)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				list.Add(this.item[i].item);
			}
		}

		/// <summary>
		/// Adds the loot to a list (each item checks its own chance).
		/// </summary>
		/// <param name="list">The list the loot is added to.</param>
		/// <param name="combatant">The combatant whose loot is used.</param>
		/// <param name="looter">The combatant getting the loot.</param>
		/// <param name="useAddType">Add items according to their inventory add type (e.g. stacking).</param>
		public virtual void Get(ref List<IShortcut> list, Combatant combatant, Combatant looter, bool useAddType)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				IShortcut shortcut = this.item[i].CreateShortcut(combatant, looter, true);
				if (shortcut != null)
				{
					ShortcutHelper.Add(list, shortcut, useAddType);
				}
			}
		}

		/// <summary>
		/// Adds the loot to a combatant's inventory (each item checks its own chance).
		/// </summary>
		/// <param name="combatant">The combatant getting the loot.</param>
		/// <param name="showNotification">Should a notification be shown?</param>
		/// <param name="showConsole">Should a console message appear?</param>
		/// <param name="markNewContent">Should the content be marked as new?</param>
		public virtual void AddToInventory(Combatant combatant, bool showNotification, bool showConsole, bool markNewContent)
		{
			for (int i = 0; i < this.item.Length; i++)
			{
				IShortcut shortcut = this.item[i].CreateShortcut(combatant, combatant, true);
				if (shortcut != null)
				{
					combatant.Inventory.AddAccess(shortcut, showNotification, showConsole, markNewContent);
				}
			}
		}
	}
}
