/*
 * Loot keeps an ordered array of loot tables and a selection mode. Its three operations use that
 * mode to pick tables and forward the call to them: listing possible gains, collecting loot into a
 * shortcut list, and adding loot straight into a combatant's inventory. A table qualifies only if
 * it passes CheckAvailable, and on the two real-loot paths it must also pass CheckChance. SetData
 * can override the mode from a stored boolean. Every method does nothing when the combatant is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VeldaRia.Makinom;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Loot.
	/// </summary>
	public class Loot : BaseIndexData
	{
		////////////////////////////////////////////////////////////////
		// variables
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// The name of the loot.
		/// </summary>
		[EditorHelp("Name", "The name of the AI movement.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of the battle AI.", "")]
		[EditorWidth(true)]
		public string name = "";

		/// <summary>
		/// Only All, First and Random are handled below, so any other value makes every method add
		/// nothing.
		/// </summary>
		[EditorHelp("Use Loot Table", "Select which loot table(s) will be used. Only loot tables with valid conditions and level check are used):\n- All: All valid loot tables will be used.\n- First: The first valid loot table is used.\n- Random: A random valid loot table is used.")]
		[EditorEndFoldout]
		public LootTableSelectionType selectionType = LootTableSelectionType.First;

		/// <summary>
		/// Array order matters in First mode, where the earliest table that passes the checks is
		/// the only one used.
		/// </summary>
		[EditorArray("Add Loot Table", "Adds a loot table.\nLoot tables define the loot of a combatant within a certain level range.", "", "Remove", "Removes this loot table.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Loot Table", "A loot table defines a combatant's loot within a certain level range.", "" })]
		public LootTable[] table = new LootTable[0];

		////////////////////////////////////////////////////////////////
		// initialization
		////////////////////////////////////////////////////////////////

		public Loot()
		{
		}

		/// <summary>
		/// The name goes to the base constructor and is also kept in the name field, which
		/// EditorName reads and writes.
		/// </summary>
		public Loot(string name) : base(name)
		{
			this.name = name;
		}

		////////////////////////////////////////////////////////////////
		// properties
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the name of the data in the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		////////////////////////////////////////////////////////////////
		// data
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Sets the data for data files.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			#region loot tables
			// This runs after base.SetData, so when the key exists it replaces any loaded mode:
			// true gives First and false gives All, while Random can never come from this key.
			if (data.Contains<bool>("useFirstFoundTable"))
			{
				var oldValue = true;
				data.Get("useFirstFoundTable", ref oldValue);
				this.selectionType = oldValue ? LootTableSelectionType.First : LootTableSelectionType.All;
			}
			#endregion
		}

		////////////////////////////////////////////////////////////////
		// funcs
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets a list of all possible gains.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetPossibleGains(Combatant combatant, ref List<ItemGain<GameObjectSelection>> list)
		{
			if (combatant != null)
			{
				#region loot table
				if (this.selectionType == LootTableSelectionType.All)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						// The combatant is passed as both the target and the looter, and no
						// CheckChance is rolled, so the list holds everything an available table
						// could give rather than an actual drop.
						if (this.table[n].CheckAvailable(combatant, combatant))
						{
							this.table[n].GetPossibleGains(combatant, ref list);
						}
					}
				}
				else if (LootTableSelectionType.First == this.selectionType)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						if (this.table[n].CheckAvailable(combatant, combatant))
						{
							this.table[n].GetPossibleGains(combatant, ref list);
							// The loop stops at the first available table even if that table adds
							// no gains.
							break;
						}
					}
				}
				else if (LootTableSelectionType.Random == this.selectionType)
				{
					List<int> idxList = new List<int>();
					for (var n = 0; n < this.table.Length; ++n)
					{
						if (this.table[n].CheckAvailable(combatant, combatant))
						{
							idxList.Add(n);
						}
					}

					// The integer overload of Range excludes its maximum, so three candidates give
					// an index of 0 to 2. With no candidates, Range(0, 0) returns 0, and the
					// bounds check below then skips the call.
					int idx = UnityEngine.Random.Range(0, idxList.Count);
					if (idx >= 0 && idx < idxList.Count)
					{
						this.table[idxList[idx]].GetPossibleGains(combatant, ref list);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Gets the loot for the specified combatant by a looter.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="looter">Looter.</param>
		public void Get(ref List<IShortcut> list, Combatant combatant, Combatant looter, bool useAddType)
		{
			if (combatant != null)
			{
				#region loot table
				if (this.selectionType == LootTableSelectionType.All)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						// In All mode each table rolls its own chance, so any number of tables
						// from none to all can contribute, each appending to the same list.
						if (this.table[n].CheckAvailable(combatant, looter) &&
							this.table[n].CheckChance(combatant))
						{
							this.table[n].Get(ref list, combatant, looter, useAddType);
						}
					}
				}
				else if (LootTableSelectionType.First == this.selectionType)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						// A table whose chance roll fails is passed over, and the next table is
						// tried. For example, if table 0 fails its roll, table 1 can still drop.
						if (this.table[n].CheckAvailable(combatant, looter) && 
							this.table[n].CheckChance(combatant))
						{
							this.table[n].Get(ref list, combatant, looter, useAddType);
							break;
						}
					}
				}
				else if (LootTableSelectionType.Random == this.selectionType)
				{
					List<int> idxList = new List<int>();
					for (var n = 0; n < this.table.Length; ++n)
					{
						// Chance is rolled for every available table before the pick, so only
						// tables whose roll succeeded can be chosen. If every roll fails, nothing
						// drops.
						if (this.table[n].CheckAvailable(combatant, looter) && this.table[n].CheckChance(combatant))
						{
							idxList.Add(n);
						}
					}

					int idx = UnityEngine.Random.Range(0, idxList.Count);
					if (idx >= 0 && idx < idxList.Count)
					{
						this.table[idxList[idx]].Get(ref list, combatant, looter, useAddType);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Adds to inventory.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		/// <param name="markNewContent">If set to <c>true</c> mark new content.</param>
		public virtual void AddToInventory(Combatant combatant, bool showNotification, bool showConsole, bool markNewContent)
		{
			// This follows the same selection as Get, but the combatant also acts as the looter,
			// and the chosen tables put loot directly into the inventory using the notification,
			// console and new-content flags.
			if (combatant != null)
			{
				#region loot table
				if (this.selectionType == LootTableSelectionType.All)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						if (this.table[n].CheckAvailable(combatant, combatant) &&
							this.table[n].CheckChance(combatant))
						{
							this.table[n].AddToInventory(combatant, showNotification, showConsole, markNewContent);
						}
					}
				}
				else if (LootTableSelectionType.First == this.selectionType)
				{
					for (var n = 0; n < this.table.Length; ++n)
					{
						if (this.table[n].CheckAvailable(combatant, combatant) && 
							this.table[n].CheckChance(combatant))
						{
							this.table[n].AddToInventory(combatant, showNotification, showConsole, markNewContent);
							break;
						}
					}
				}
				else if (LootTableSelectionType.Random == this.selectionType)
				{
					List<int> idxList = new List<int>();
					for (var n = 0; n < this.table.Length; ++n)
					{
						// Because chance is rolled before the random pick, a table with a low
						// chance is both less likely to qualify and, once it qualifies, equally
						// likely to be picked as any other qualifying table.
						if (this.table[n].CheckAvailable(combatant, combatant) && this.table[n].CheckChance(combatant))
						{
							idxList.Add(n);
						}
					}

					int idx = UnityEngine.Random.Range(0, idxList.Count);
					if (idx >= 0 && idx < idxList.Count)
					{
						this.table[idxList[idx]].AddToInventory(combatant, showNotification, showConsole, markNewContent);
					}
				}
				#endregion
			}
		}
	}
}
