/*
 * Maps one status value onto a named statistic and records its changes from both sides: the
 * target's record counts them as received, the user's as given. Four flags filter which kinds of
 * change are counted, and the sign of the change picks between the decrease and increase counters.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	public class StatusValueStatisticSettings : BaseData, IFoldoutInfo
	{
		[EditorHelp("Statistic Key", "The key used to identify the statistic this status value will contribute to.\nThe statistic key is used in formulas, battle AI and schematics to access the collected statistic values.", "")]
		[EditorWidth(true)]
		public string statisticKey = "";

		[EditorHelp("Status Value", "Select the status value that will contribute to the statistic.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("Decrease Received", "The status value contributes to receiving decreases (e.g. receiving damage).", "")]
		[EditorSeparator()]
		public bool decreaseReceived = true;

		[EditorHelp("Decrease Given", "The status value contributes to giving decreases (e.g. dealing damage).", "")]
		public bool decreaseGiven = true;

		[EditorHelp("Increase Received", "The status value contributes to receiving increases (e.g. getting healed).", "")]
		[EditorSeparator()]
		public bool increaseReceived = true;

		[EditorHelp("Increase Given", "The status value contributes to giving increases (e.g. healing others).", "")]
		public bool increaseGiven = true;



		public StatusValueStatisticSettings()
		{
		}



		/// <summary>
		/// Gets the editor foldout info.
		/// </summary>
		/// <returns>The editor foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// For example, key "damage" with a selected asset reads as "damage: " followed by the
			// asset's text; with no asset it is just the key.
			return this.statisticKey + (this.status.StoredAsset != null ? ": " + this.status.ToString() : "");
		}

		/// <summary>
		/// Collects a status value change into the target's and user's statistics.
		/// </summary>
		public void Collect(Combatant user, Combatant target, StatusValueSetting statusValue, int change, bool usePerCombatant)
		{
			if (this.status.Is(statusValue))
			{
				// The indexer creates the record on first use; when user and target are the same
				// combatant both lookups return one record, which then gets both the received and
				// the given amount.
				BattleStatistic.Values statisticTarget = target.Battle.Statistic[this.statisticKey];
				BattleStatistic.Values statisticUser = user.Battle.Statistic[this.statisticKey];

				this.Received(statisticTarget.Total, change);
				this.Given(statisticUser.Total, change);

				if (usePerCombatant)
				{
					this.Received(statisticTarget.PerCombatant(user), change);
					this.Given(statisticUser.PerCombatant(target), change);
				}
			}
		}

		/// <summary>
		/// A change of -30 (for example 30 damage) adds 30 to DecreaseReceived, because subtracting
		/// a negative adds its size; a change of 0 records nothing.
		/// </summary>
		public void Received(ValueStatistic statistic, int change)
		{
			if (change < 0)
			{
				if (this.decreaseReceived)
				{
					statistic.DecreaseReceived -= change;
				}
			}
			else if (change > 0)
			{
				if (this.increaseReceived)
				{
					statistic.IncreaseReceived += change;
				}
			}
		}

		public void Given(ValueStatistic statistic, int change)
		{
			if (change < 0)
			{
				if (this.decreaseGiven)
				{
					statistic.DecreaseGiven -= change;
				}
			}
			else if (change > 0)
			{
				if (this.increaseGiven)
				{
					statistic.IncreaseGiven += change;
				}
			}
		}
	}
}
