/*
 * Keeps named battle statistics for one combatant: each string key maps to a Values record holding
 * a running total and, optionally, one ValueStatistic per other combatant. Records are created on
 * first access through the indexer, so callers never get null for a key. Saving writes only each
 * key's total; loading clears everything first and rebuilds one Values per saved key.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	public class BattleStatistic : ISaveData
	{
		public class Values : ISaveData
		{
			/// <summary>
			/// Stays null unless the per-combatant setting was on when this record was built;
			/// PerCombatant then returns null instead of creating an entry.
			/// </summary>
			private Dictionary<Combatant, ValueStatistic> perCombatant;

			private ValueStatistic total = new ValueStatistic();

			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.BattleStatistic.Values"/> class.
			/// </summary>
			public Values()
			{
				if (ORK.BattleSettings.battleStatistics.usePerCombatant)
				{
					this.perCombatant = new Dictionary<Combatant, ValueStatistic>();
				}
			}

			public void Clear()
			{
				this.total.Clear();
				if (this.perCombatant != null)
				{
					this.perCombatant.Clear();
				}
			}

			public ValueStatistic Total
			{
				get
				{
					return this.total;
				}
			}

			public ValueStatistic PerCombatant(Combatant combatant)
			{
				ValueStatistic statistic = null;
				// TryGetValue runs only when the dictionary exists, so a missing combatant gets a
				// fresh zeroed entry that later calls reuse.
				if (this.perCombatant != null && !this.perCombatant.TryGetValue(combatant, out statistic))
				{
					statistic = new ValueStatistic();
					this.perCombatant.Add(combatant, statistic);
				}
				return statistic;
			}

			/// <summary>
			/// Per-combatant entries are not written, so after loading they start empty and refill
			/// as battles record new changes.
			/// </summary>
			public DataObject SaveGame()
			{
				DataObject data = new DataObject();
				data.Set<DataObject>("total", this.total.SaveGame());
				return data;
			}

			public void LoadGame(DataObject data)
			{
				if (data != null)
				{
					this.total.LoadGame(data.GetFile("total"));
				}
			}
		}



		private Dictionary<string, Values> values = new Dictionary<string, Values>();



		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Combatants.BattleStatistic"/> class.
		/// </summary>
		public BattleStatistic()
		{
		}

		public void Clear()
		{
			this.values.Clear();
		}

		/// <summary>
		/// Zeroes the record in place rather than removing it, and does nothing for an unknown key.
		/// </summary>
		public void Clear(string statisticKey)
		{
			Values statistic;
			if (this.values.TryGetValue(statisticKey, out statistic))
			{
				statistic.Clear();
			}
		}

		public Values this[string key]
		{
			get
			{
				Values value = null;
				if (!values.TryGetValue(key, out value))
				{
					value = new Values();
					values.Add(key, value);
				}
				return value;
			}
		}



		public DataObject SaveGame()
		{
			DataObject data = new DataObject();

			if (this.values.Count > 0)
			{
				DataObject dataValues = new DataObject();
				foreach (var pair in this.values)
				{
					dataValues.Set(pair.Key, pair.Value.SaveGame());
				}
				data.Set<DataObject>("values", dataValues);
			}

			return data;
		}

		public void LoadGame(DataObject data)
		{
			this.Clear();

			if (data != null)
			{
				var fileValues = data.GetFile("values");
				if (fileValues != null)
				{
					var dataValues = fileValues.GetData<DataObject>(typeof(DataObject));
					if (dataValues != null)
					{
						foreach (var pair in dataValues)
						{
							var values = new Values();
							values.LoadGame(pair.Value);
							this.values.Add(pair.Key, values);
						}
					}
				}
			}
		}
	}
}
