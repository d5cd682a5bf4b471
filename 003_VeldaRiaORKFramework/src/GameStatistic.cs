using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The game statistic: counts killed enemies, used, created and gained items, finished battles
	/// and custom statistics of the running game. The counts are kept per content ID and are saved
	/// with the game; the statistic text codes (<statistic.killed.enemy=ID> etc.) show them.
	/// </summary>
	public class GameStatistic : BaseData
	{
		[EditorHelp("Count Killed Enemies", "Killed enemies are counted.", "")]
		public bool killedEnemies = true;

		[EditorHelp("Count Used Items", "Used items are counted.", "")]
		public bool usedItems = true;

		[EditorHelp("Count Created Items", "Created items, equipment, AI behaviours, AI rulesets and crafting recipes are counted.", "")]
		public bool createdItems = true;

		[EditorHelp("Count Battles", "Finished battles are counted.", "")]
		public bool battles = true;

		[EditorHelp("Custom Statistics", "The number of custom statistics that can be changed by schematics.", "")]
		[EditorLimit(0)]
		public int customCount = 10;

		// counts by content ID
		private Dictionary<int, int> killedEnemy = new Dictionary<int, int>();

		private Dictionary<int, int> usedItem = new Dictionary<int, int>();

		private Dictionary<int, int> createdItem = new Dictionary<int, int>();

		private Dictionary<int, int> createdEquipment = new Dictionary<int, int>();

		private Dictionary<int, int> createdAIBehaviour = new Dictionary<int, int>();

		private Dictionary<int, int> createdAIRuleset = new Dictionary<int, int>();

		private Dictionary<int, int> createdCraftingRecipe = new Dictionary<int, int>();

		private Dictionary<int, int> gainedItem = new Dictionary<int, int>();

		private Dictionary<int, int> gainedEquipment = new Dictionary<int, int>();

		private Dictionary<int, int> gainedAIBehaviour = new Dictionary<int, int>();

		private Dictionary<int, int> gainedAIRuleset = new Dictionary<int, int>();

		private Dictionary<int, int> gainedCraftingRecipe = new Dictionary<int, int>();

		private Dictionary<int, int> custom = new Dictionary<int, int>();

		private int battlesWon = 0;

		private int battlesLost = 0;

		private int battlesEscaped = 0;

		private int battlesTotal = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.GameStatistic"/> class.
		/// </summary>
		public GameStatistic()
		{

		}

		/// <summary>
		/// Clears all counts, e.g. when a new game starts.
		/// </summary>
		public void Clear()
		{
			this.killedEnemy.Clear();
			this.usedItem.Clear();
			this.createdItem.Clear();
			this.createdEquipment.Clear();
			this.createdAIBehaviour.Clear();
			this.createdAIRuleset.Clear();
			this.createdCraftingRecipe.Clear();
			this.gainedItem.Clear();
			this.gainedEquipment.Clear();
			this.gainedAIBehaviour.Clear();
			this.gainedAIRuleset.Clear();
			this.gainedCraftingRecipe.Clear();
			this.custom.Clear();
			this.battlesWon = 0;
			this.battlesLost = 0;
			this.battlesEscaped = 0;
			this.battlesTotal = 0;
		}

		#region Counting
		private static void Add(Dictionary<int, int> counts, int id, int add)
		{
			int value;
			counts.TryGetValue(id, out value);
			counts[id] = value + add;
		}

		private static int Get(Dictionary<int, int> counts, int id)
		{
			int value;
			counts.TryGetValue(id, out value);
			return value;
		}

		private static int Total(Dictionary<int, int> counts)
		{
			int total = 0;
			foreach (KeyValuePair<int, int> pair in counts)
			{
				total += pair.Value;
			}
			return total;
		}

		/// <summary>
		/// Counts a killed enemy.
		/// </summary>
		/// <param name="combatantID">The ID of the enemy's combatant setting.</param>
		public void EnemyKilled(int combatantID)
		{
			if (this.killedEnemies)
			{
				GameStatistic.Add(this.killedEnemy, combatantID, 1);
			}
		}

		/// <summary>
		/// Counts a used item.
		/// </summary>
		/// <param name="itemID">The item's ID.</param>
		public void ItemUsed(int itemID)
		{
			if (this.usedItems)
			{
				GameStatistic.Add(this.usedItem, itemID, 1);
			}
		}

		/// <summary>
		/// Counts a created item, equipment, AI behaviour, AI ruleset or crafting recipe by its quantity;
		/// created content is gained as well.
		/// </summary>
		/// <param name="shortcut">The created content.</param>
		public void ItemCreated(IShortcut shortcut)
		{
			if (this.createdItems && shortcut != null)
			{
				Dictionary<int, int> created = null;
				Dictionary<int, int> gained = null;
				if (shortcut is ItemShortcut)
				{
					created = this.createdItem;
					gained = this.gainedItem;
				}
				else if (shortcut is EquipShortcut)
				{
					created = this.createdEquipment;
					gained = this.gainedEquipment;
				}
				else if (shortcut is AIBehaviourShortcut)
				{
					created = this.createdAIBehaviour;
					gained = this.gainedAIBehaviour;
				}
				else if (shortcut is AIRulesetShortcut)
				{
					created = this.createdAIRuleset;
					gained = this.gainedAIRuleset;
				}
				else if (shortcut is CraftingRecipeShortcut)
				{
					created = this.createdCraftingRecipe;
					gained = this.gainedCraftingRecipe;
				}
				if (created != null)
				{
					GameStatistic.Add(created, shortcut.ID, shortcut.Quantity);
					GameStatistic.Add(gained, shortcut.ID, shortcut.Quantity);
				}
			}
		}

		/// <summary>
		/// Counts a finished battle by its outcome.
		/// </summary>
		/// <param name="outcome">The battle's outcome.</param>
		public void BattleFinished(BattleOutcome outcome)
		{
			if (this.battles)
			{
				this.battlesTotal++;
				if (BattleOutcome.Victory == outcome)
				{
					this.battlesWon++;
				}
				else if (BattleOutcome.Defeat == outcome)
				{
					this.battlesLost++;
				}
				else if (BattleOutcome.Escape == outcome)
				{
					this.battlesEscaped++;
				}
			}
		}

		/// <summary>
		/// Changes a custom statistic; indices outside the custom statistics are ignored.
		/// </summary>
		/// <param name="index">The custom statistic's index.</param>
		/// <param name="add">The value added.</param>
		public void CustomChanged(int index, int add)
		{
			if (index >= 0 && index < this.customCount)
			{
				GameStatistic.Add(this.custom, index, add);
			}
		}
		#endregion

		#region Get
		/// <summary>
		/// Gets how often an item was used.
		/// </summary>
		public int GetUsedItem(int itemID)
		{
			return GameStatistic.Get(this.usedItem, itemID);
		}

		/// <summary>
		/// Gets how many of an item were created.
		/// </summary>
		public int GetCreatedItem(int itemID)
		{
			return GameStatistic.Get(this.createdItem, itemID);
		}

		/// <summary>
		/// Gets how many of an item were gained.
		/// </summary>
		public int GetGainedItem(int itemID)
		{
			return GameStatistic.Get(this.gainedItem, itemID);
		}

		/// <summary>
		/// Gets how many of an equipment were created.
		/// </summary>
		public int GetCreatedEquipment(int equipmentID)
		{
			return GameStatistic.Get(this.createdEquipment, equipmentID);
		}

		/// <summary>
		/// Gets how many of an equipment were gained.
		/// </summary>
		public int GetGainedEquipment(int equipmentID)
		{
			return GameStatistic.Get(this.gainedEquipment, equipmentID);
		}

		/// <summary>
		/// Gets how many of a crafting recipe were created.
		/// </summary>
		public int GetCreatedCraftingRecipes(int recipeID)
		{
			return GameStatistic.Get(this.createdCraftingRecipe, recipeID);
		}

		/// <summary>
		/// Gets how many of a crafting recipe were gained.
		/// </summary>
		public int GetGainedCraftingRecipes(int recipeID)
		{
			return GameStatistic.Get(this.gainedCraftingRecipe, recipeID);
		}
		#endregion

		#region Statistic selection
		/// <summary>
		/// Gets the counts of the statistics of a group (e.g. all created content counts for a created total).
		/// </summary>
		/// <param name="type">The statistic.</param>
		/// <returns>The counts of the group, empty for battle statistics.</returns>
		private List<Dictionary<int, int>> GetCountGroup(GameStatisticType type)
		{
			List<Dictionary<int, int>> group = new List<Dictionary<int, int>>();
			if (GameStatisticType.KilledTotal == type ||
				GameStatisticType.KilledEnemy == type)
			{
				group.Add(this.killedEnemy);
			}
			else if (GameStatisticType.UsedTotal == type ||
				GameStatisticType.UsedItem == type)
			{
				group.Add(this.usedItem);
			}
			else if (GameStatisticType.CreatedTotal == type)
			{
				group.Add(this.createdItem);
				group.Add(this.createdEquipment);
				group.Add(this.createdAIBehaviour);
				group.Add(this.createdAIRuleset);
				group.Add(this.createdCraftingRecipe);
			}
			else if (GameStatisticType.GainedTotal == type)
			{
				group.Add(this.gainedItem);
				group.Add(this.gainedEquipment);
				group.Add(this.gainedAIBehaviour);
				group.Add(this.gainedAIRuleset);
				group.Add(this.gainedCraftingRecipe);
			}
			else if (GameStatisticType.CreatedItem == type)
			{
				group.Add(this.createdItem);
			}
			else if (GameStatisticType.CreatedEquipment == type)
			{
				group.Add(this.createdEquipment);
			}
			else if (GameStatisticType.CreatedAIBehaviour == type)
			{
				group.Add(this.createdAIBehaviour);
			}
			else if (GameStatisticType.CreatedAIRuleset == type)
			{
				group.Add(this.createdAIRuleset);
			}
			else if (GameStatisticType.CreatedCraftingRecipe == type)
			{
				group.Add(this.createdCraftingRecipe);
			}
			else if (GameStatisticType.GainedItem == type)
			{
				group.Add(this.gainedItem);
			}
			else if (GameStatisticType.GainedEquipment == type)
			{
				group.Add(this.gainedEquipment);
			}
			else if (GameStatisticType.GainedAIBehaviour == type)
			{
				group.Add(this.gainedAIBehaviour);
			}
			else if (GameStatisticType.GainedAIRuleset == type)
			{
				group.Add(this.gainedAIRuleset);
			}
			else if (GameStatisticType.GainedCraftingRecipe == type)
			{
				group.Add(this.gainedCraftingRecipe);
			}
			else if (GameStatisticType.Custom == type)
			{
				group.Add(this.custom);
			}
			return group;
		}

		/// <summary>
		/// Checks if a statistic is a total of all contents (or a battle count), i.e. it doesn't use a content ID.
		/// </summary>
		/// <param name="type">The statistic.</param>
		/// <returns><c>true</c> if the statistic doesn't use a content ID.</returns>
		public static bool IsTotal(GameStatisticType type)
		{
			return GameStatisticType.KilledTotal == type ||
				GameStatisticType.UsedTotal == type ||
				GameStatisticType.CreatedTotal == type ||
				GameStatisticType.GainedTotal == type ||
				GameStatisticType.BattlesTotal == type ||
				GameStatisticType.BattlesWon == type ||
				GameStatisticType.BattlesLost == type ||
				GameStatisticType.BattlesEscaped == type;
		}

		/// <summary>
		/// Gets the count of a statistic.
		/// </summary>
		/// <param name="type">The statistic.</param>
		/// <param name="id">The content ID (or custom statistic index), not used by totals and battles.</param>
		/// <returns>The count.</returns>
		public int Get(GameStatisticType type, int id)
		{
			if (GameStatisticType.BattlesTotal == type)
			{
				return this.battlesTotal;
			}
			else if (GameStatisticType.BattlesWon == type)
			{
				return this.battlesWon;
			}
			else if (GameStatisticType.BattlesLost == type)
			{
				return this.battlesLost;
			}
			else if (GameStatisticType.BattlesEscaped == type)
			{
				return this.battlesEscaped;
			}
			int count = 0;
			List<Dictionary<int, int>> group = this.GetCountGroup(type);
			for (int i = 0; i < group.Count; i++)
			{
				count += GameStatistic.IsTotal(type) ?
					GameStatistic.Total(group[i]) :
					GameStatistic.Get(group[i], id);
			}
			return count;
		}

		/// <summary>
		/// Sets the count of a statistic to 0, a total sets all counts it sums to 0.
		/// </summary>
		/// <param name="type">The statistic.</param>
		/// <param name="id">The content ID (or custom statistic index), not used by totals and battles.</param>
		public void Clear(GameStatisticType type, int id)
		{
			if (GameStatisticType.BattlesTotal == type)
			{
				this.battlesTotal = 0;
			}
			else if (GameStatisticType.BattlesWon == type)
			{
				this.battlesWon = 0;
			}
			else if (GameStatisticType.BattlesLost == type)
			{
				this.battlesLost = 0;
			}
			else if (GameStatisticType.BattlesEscaped == type)
			{
				this.battlesEscaped = 0;
			}
			else
			{
				List<Dictionary<int, int>> group = this.GetCountGroup(type);
				for (int i = 0; i < group.Count; i++)
				{
					if (GameStatistic.IsTotal(type))
					{
						group[i].Clear();
					}
					else
					{
						group[i].Remove(id);
					}
				}
			}
		}
		#endregion

		#region Text codes
		/// <summary>
		/// Replaces the statistic text codes of a text with the counts.
		/// </summary>
		/// <param name="contentText">The text.</param>
		public void GetStatisticText(UIText contentText)
		{
			if (contentText.text.Contains(ORKTextCode.Statistic))
			{
				string text = contentText.text;
				text = text.Replace(ORKTextCode.Statistic_KilledTotal, GameStatistic.Total(this.killedEnemy).ToString());
				text = text.Replace(ORKTextCode.Statistic_UsedTotal, GameStatistic.Total(this.usedItem).ToString());
				text = text.Replace(ORKTextCode.Statistic_CreatedTotal, (GameStatistic.Total(this.createdItem) +
					GameStatistic.Total(this.createdEquipment) + GameStatistic.Total(this.createdAIBehaviour) +
					GameStatistic.Total(this.createdAIRuleset) + GameStatistic.Total(this.createdCraftingRecipe)).ToString());
				text = text.Replace(ORKTextCode.Statistic_GainedTotal, (GameStatistic.Total(this.gainedItem) +
					GameStatistic.Total(this.gainedEquipment) + GameStatistic.Total(this.gainedAIBehaviour) +
					GameStatistic.Total(this.gainedAIRuleset) + GameStatistic.Total(this.gainedCraftingRecipe)).ToString());
				text = text.Replace(ORKTextCode.Statistic_BattlesTotal, this.battlesTotal.ToString());
				text = text.Replace(ORKTextCode.Statistic_BattlesWon, this.battlesWon.ToString());
				text = text.Replace(ORKTextCode.Statistic_BattlesLost, this.battlesLost.ToString());
				text = text.Replace(ORKTextCode.Statistic_BattlesEscaped, this.battlesEscaped.ToString());
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_KilledEnemy, this.killedEnemy);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_UsedItem, this.usedItem);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_CreatedItem, this.createdItem);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_CreatedEquipment, this.createdEquipment);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_CreatedAIBehaviour, this.createdAIBehaviour);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_CreatedAIRuleset, this.createdAIRuleset);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_CreatedCraftingRecipe, this.createdCraftingRecipe);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_GainedItem, this.gainedItem);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_GainedEquipment, this.gainedEquipment);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_GainedAIBehaviour, this.gainedAIBehaviour);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_GainedAIRuleset, this.gainedAIRuleset);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_GainedCraftingRecipe, this.gainedCraftingRecipe);
				text = GameStatistic.ReplaceIDCode(text, ORKTextCode.Statistic_Custom, this.custom);
				contentText.text = text;
			}
		}

		/// <summary>
		/// Replaces every code that takes an ID (e.g. "<statistic.used.item=3>") with the count of the ID;
		/// a code without a number is left as it is.
		/// </summary>
		private static string ReplaceIDCode(string text, string code, Dictionary<int, int> counts)
		{
			int start = text.IndexOf(code);
			while (start >= 0)
			{
				int end = text.IndexOf('>', start + code.Length);
				int id;
				if (end < 0)
				{
					break;
				}
				else if (int.TryParse(text.Substring(start + code.Length, end - start - code.Length), out id))
				{
					string value = GameStatistic.Get(counts, id).ToString();
					text = text.Substring(0, start) + value + text.Substring(end + 1);
					start = text.IndexOf(code, start + value.Length);
				}
				else
				{
					start = text.IndexOf(code, end);
				}
			}
			return text;
		}
		#endregion

		#region Save game
		private static DataObject SaveCounts(Dictionary<int, int> counts)
		{
			DataObject data = new DataObject();
			int[] ids = new int[counts.Count];
			int[] values = new int[counts.Count];
			int index = 0;
			foreach (KeyValuePair<int, int> pair in counts)
			{
				ids[index] = pair.Key;
				values[index] = pair.Value;
				index++;
			}
			data.Set("id", ids);
			data.Set("value", values);
			return data;
		}

		private static void LoadCounts(DataObject data, Dictionary<int, int> counts)
		{
			counts.Clear();
			if (data != null)
			{
				int[] ids = null;
				int[] values = null;
				data.Get("id", ref ids);
				data.Get("value", ref values);
				if (ids != null && values != null)
				{
					for (int i = 0; i < ids.Length && i < values.Length; i++)
					{
						counts[ids[i]] = values[i];
					}
				}
			}
		}

		/// <summary>
		/// Gets the statistic's save data.
		/// </summary>
		/// <returns>The save data.</returns>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("killedEnemy", GameStatistic.SaveCounts(this.killedEnemy));
			data.Set("usedItem", GameStatistic.SaveCounts(this.usedItem));
			data.Set("createdItem", GameStatistic.SaveCounts(this.createdItem));
			data.Set("createdEquipment", GameStatistic.SaveCounts(this.createdEquipment));
			data.Set("createdAIBehaviour", GameStatistic.SaveCounts(this.createdAIBehaviour));
			data.Set("createdAIRuleset", GameStatistic.SaveCounts(this.createdAIRuleset));
			data.Set("createdCraftingRecipe", GameStatistic.SaveCounts(this.createdCraftingRecipe));
			data.Set("gainedItem", GameStatistic.SaveCounts(this.gainedItem));
			data.Set("gainedEquipment", GameStatistic.SaveCounts(this.gainedEquipment));
			data.Set("gainedAIBehaviour", GameStatistic.SaveCounts(this.gainedAIBehaviour));
			data.Set("gainedAIRuleset", GameStatistic.SaveCounts(this.gainedAIRuleset));
			data.Set("gainedCraftingRecipe", GameStatistic.SaveCounts(this.gainedCraftingRecipe));
			data.Set("custom", GameStatistic.SaveCounts(this.custom));
			data.Set("battlesTotal", this.battlesTotal);
			data.Set("battlesWon", this.battlesWon);
			data.Set("battlesLost", this.battlesLost);
			data.Set("battlesEscaped", this.battlesEscaped);
			return data;
		}

		/// <summary>
		/// Loads the statistic from save data; without data the statistic is cleared.
		/// </summary>
		/// <param name="data">The save data.</param>
		public void LoadGame(DataObject data)
		{
			this.Clear();
			if (data != null)
			{
				GameStatistic.LoadCounts(data.GetFile("killedEnemy"), this.killedEnemy);
				GameStatistic.LoadCounts(data.GetFile("usedItem"), this.usedItem);
				GameStatistic.LoadCounts(data.GetFile("createdItem"), this.createdItem);
				GameStatistic.LoadCounts(data.GetFile("createdEquipment"), this.createdEquipment);
				GameStatistic.LoadCounts(data.GetFile("createdAIBehaviour"), this.createdAIBehaviour);
				GameStatistic.LoadCounts(data.GetFile("createdAIRuleset"), this.createdAIRuleset);
				GameStatistic.LoadCounts(data.GetFile("createdCraftingRecipe"), this.createdCraftingRecipe);
				GameStatistic.LoadCounts(data.GetFile("gainedItem"), this.gainedItem);
				GameStatistic.LoadCounts(data.GetFile("gainedEquipment"), this.gainedEquipment);
				GameStatistic.LoadCounts(data.GetFile("gainedAIBehaviour"), this.gainedAIBehaviour);
				GameStatistic.LoadCounts(data.GetFile("gainedAIRuleset"), this.gainedAIRuleset);
				GameStatistic.LoadCounts(data.GetFile("gainedCraftingRecipe"), this.gainedCraftingRecipe);
				GameStatistic.LoadCounts(data.GetFile("custom"), this.custom);
				data.Get("battlesTotal", ref this.battlesTotal);
				data.Get("battlesWon", ref this.battlesWon);
				data.Get("battlesLost", ref this.battlesLost);
				data.Get("battlesEscaped", ref this.battlesEscaped);
			}
		}
		#endregion
	}
}
