/*
 * Turns a crafting recipe's configured outcome into item shortcuts for a combatant.
 * GetPossibleGains only lists candidate gains: the loot table's gains first, when loot is enabled
 * and an asset is stored, and then the outcome array. Create and Get share one selection path.
 * Optional loot table results come first. Then, if getRandom is set, one outcome entry is picked
 * by cumulative chance or by random index; otherwise every entry is tried in order. Create also
 * adds quantities to the caller's counter and reports each created item to ORK.Statistic, while
 * Get only returns a new list.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;

	/// <summary>
	/// Editor-configured recipe result; the methods below only read these fields.
	/// </summary>
	public class CraftingRecipeOutcome : BaseData
	{
		/// <summary>
		/// Show notification when crafting.
		/// </summary>
		[EditorHelp("Show Notification", "Adding outcomes will display a notification.", "")]
		public bool showNotification = true;
		
		/// <summary>
		/// Show console message when crafting.
		/// </summary>
		[EditorHelp("Show Console", "Adding outcomes will be displayed in the console.", "")]
		public bool showConsole = true;

		/// <summary>
		/// Gets or sets a value indicating whether to use loot.
		/// </summary>
		/// <value><c>true</c> if use loot; otherwise, <c>false</c>.</value>
		[EditorSeparator]
		[EditorHelp("Use Loot", "Use a loot table to create an outcome.\n" +
			"Uses the crafting user for level and variable conditions.\n" +
			"The defined outcome items are also used in addition to the defined loot table.")]
		public bool useLoot = false;

		/// <summary>
		/// Gets or sets the loot.
		/// </summary>
		/// <value>The loot.</value>
		[EditorCondition("useLoot", true)]
		[EditorHelp("Loot", "Select the loot table that will be used.\nUses the crafting user for level and variable conditions.")]
		[EditorEndCondition]
		public AssetSelection<LootAsset> loot = new AssetSelection<LootAsset>();

		/// <summary>
		/// Gets or sets a value indicating whether to get a random output.
		/// </summary>
		/// <value><c>true</c> if get random; otherwise, <c>false</c>.</value>
		[EditorSeparator]
		[EditorHelp("Get Random", "A single, random item from the items defined in the outcome will be created.\n" +
			"If disabled, all items defined in the outcomee will be created (still using the chance check).", "")]
		public bool getRandom = false;

		/// <summary>
		/// Gets or sets a value indicating whether to check chance sequential or random.
		/// </summary>
		/// <value><c>true</c> if use chance selection; otherwise, <c>false</c>.</value>
		[EditorCondition("getRandom", true)]
		[EditorHelp("Use Chance Selection", "Use the item's chance setting to determine which item will be used.\n" +
			"E.g. item 0 has 35% chance, item 1 has 50% chance, item 2 has 15% chance. i.e. item 0 is used for 0-35 chance range, item 1 for 35-85 and item 2 for 85-100.\n" +
			"- chance check results in 15: item 0 is used\n" +
			"- chance check results in 62: item 1 is used\n" +
			"- chance check results in 90: item 2 is used")]
		[EditorEndCondition]
		public bool useChanceSelection = false;

		/// <summary>
		/// Items that can be created by crafting this recipe.
		/// </summary>
		[EditorArray("Add Outcome", "Add an outcome to this recipe.", "",
			"Remove", "Remove this outcome from the list.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { 
			"Outcome", "This item, equipment, etc. will be created by the recipe.\nUse the chance setting to determine if the item will be created.", ""})]
		[EditorEndFoldout]
		public ItemGain<GameObjectSelection>[] outcome = new ItemGain<GameObjectSelection>[0];

		/// <summary>
		/// Gets the possible gains.
		/// </summary>
		/// <returns>The possible gains.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual List<ItemGain<GameObjectSelection>> GetPossibleGains(Combatant combatant)
		{
			var list = new List<ItemGain<GameObjectSelection>>();
			// A missing loot asset is skipped silently even when useLoot is on.
			if (this.useLoot == true && this.loot.StoredAsset != null)
			{
				this.loot.StoredAsset.Settings.GetPossibleGains(combatant, ref list);
			}
			// Loot gains come before the outcome entries in the returned list.
			list.AddRange(this.outcome);
			return list;
		}

		/// <summary>
		/// Create the specified combatant and items.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="items">Items.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual void Create(Combatant combatant, List<IShortcut> items, ref int quantity)
		{
			if (this.useLoot == true && this.loot.StoredAsset != null)
			{
				var loots = new List<IShortcut>();
				// Loot results go into a separate list so that each one can be counted and
				// reported before it is added. The combatant is passed for both combatant
				// arguments.
				this.loot.StoredAsset.Settings.Get(ref loots, combatant, combatant, false);
				for(int i = 0; i < loots.Count; i++)
				{
					// The quantity is added to, never reset, so the caller's starting value is
					// kept. For example, a start of 2 plus loot stacks of 3 and 1 gives 6.
					quantity += loots[i].Quantity;
					ORK.Statistic.ItemCreated(loots[i]);
					items.Add(loots[i]);
				}
			}
			if (this.getRandom == true)
			{
				if (this.useChanceSelection == true)
				{
					// Each entry covers the range from the running total to the running total plus
					// its chance, inclusive at both ends. With chances 35, 50 and 15, a roll of 62
					// fails entry 0 (0–35), raises the total to 35, and matches entry 1 (35–85). A
					// roll exactly on 35 goes to the earlier entry. A roll above the sum of all
					// chances selects nothing.
					var chance = Maki.GameSettings.GetRandom();
					float actchance = 0;
					for (int i = 0; i < this.outcome.Length; i++)
					{
						// The shortcut is created before the range test because GetChance receives
						// it.
						IShortcut shortcut = this.outcome[i].CreateShortcut(combatant.Call);
						var output = this.outcome[i].GetChance(combatant, combatant, shortcut);
						if (chance >= actchance && chance <= actchance + output)
						{
							// If the matched entry yields no shortcut, the loop still stops and
							// nothing is added.
							if (shortcut != null)
							{
								quantity += shortcut.Quantity;
								ORK.Statistic.ItemCreated(shortcut);
								items.Add(shortcut);
							}
							break;
						}
						else
						{
							actchance += output;	
						}
					}
				}
				else
				{
					var rand = UnityWrapper.Range(0, this.outcome.Length);
					// The length check keeps an empty outcome array from being indexed.
					IShortcut shortcut = this.outcome.Length > 0 ? this.outcome[rand].CreateShortcut(combatant.Call) : null;
					if(shortcut != null)
					{
						quantity += shortcut.Quantity;
						ORK.Statistic.ItemCreated(shortcut);
						items.Add(shortcut);
					}
				}
			}
			else
			{
				// Without getRandom, each entry is tried, and entries whose CreateShortcut returns
				// null are skipped.
				for(int i = 0; i < this.outcome.Length; i++)
				{
					IShortcut shortcut = this.outcome[i].CreateShortcut(combatant.Call);
					if (shortcut != null)
					{
						quantity += shortcut.Quantity;
						ORK.Statistic.ItemCreated(shortcut);
						items.Add(shortcut);
					}
				}
			}
		}
		
		/// <summary>
		/// Get the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> Get(Combatant combatant)
		{
			// Same selection as Create, but no quantity total or statistics are kept. Loot results
			// go straight into the returned list.
			var items = new List<IShortcut>();
			if (this.useLoot == true && this.loot.StoredAsset != null)
			{
				this.loot.StoredAsset.Settings.Get(ref items, combatant, combatant, false);
			}
			if (this.getRandom == true)
			{
				if (this.useChanceSelection == true)
				{
					// Same cumulative chance ranges as in Create. A roll past the summed chances
					// adds no outcome item.
					var chance = Maki.GameSettings.GetRandom();
					float actchance = 0;
					for (int i = 0; i < this.outcome.Length; i++)
					{
						IShortcut shortcut = this.outcome[i].CreateShortcut(combatant.Call);
						var output = this.outcome[i].GetChance(combatant, combatant, shortcut);
						if (chance >= actchance && chance <= actchance + output)
						{
							if (shortcut != null)
							{
								items.Add(shortcut);
							}
							break;
						}
						else
						{
							actchance += output;
						}
					}
				}
				else
				{
					var rand = UnityWrapper.Range(0, this.outcome.Length);
					IShortcut shortcut = this.outcome.Length > 0 ? this.outcome[rand].CreateShortcut(combatant.Call) : null;
					if (shortcut != null)
					{
						items.Add(shortcut);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.outcome.Length; i++)
				{
					IShortcut shortcut = this.outcome[i].CreateShortcut(combatant.Call);
					if (shortcut != null)
					{
						items.Add(shortcut);
					}
				}
			}
			// The list may be empty but is never null.
			return items;
		}
	}
}
