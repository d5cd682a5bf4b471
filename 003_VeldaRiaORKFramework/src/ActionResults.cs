using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The results of an action's calculation: how many targets were hit, critically hit,
	/// missed or blocked, the result of each target and the combatants that counter.
	/// </summary>
	public class ActionResults
	{
		/// <summary>
		/// The number of hits.
		/// </summary>
		public int hit = 0;

		/// <summary>
		/// The number of critical hits.
		/// </summary>
		public int critical = 0;

		/// <summary>
		/// The number of misses.
		/// </summary>
		public int miss = 0;

		/// <summary>
		/// The number of blocks.
		/// </summary>
		public int block = 0;

		/// <summary>
		/// The combatants that counter the action.
		/// </summary>
		public List<Combatant> counter = new List<Combatant>();

		/// <summary>
		/// The result of each target.
		/// </summary>
		protected Dictionary<Combatant, CombatantBattleActionResult> targetResult = new Dictionary<Combatant, CombatantBattleActionResult>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionResults"/> class.
		/// </summary>
		public ActionResults()
		{
		}

		/// <summary>
		/// Adds (or replaces) the result of a target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="result">The result.</param>
		public virtual void Add(Combatant target, CombatantBattleActionResult result)
		{
			if (target != null)
			{
				this.targetResult[target] = result;
			}
		}

		/// <summary>
		/// Adds a combatant that counters the action.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void AddCounter(Combatant combatant)
		{
			if (combatant != null && !this.counter.Contains(combatant))
			{
				this.counter.Add(combatant);
			}
		}

		/// <summary>
		/// Adds the countering combatants to a list (each only once).
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetCounter(List<Combatant> list)
		{
			if (list != null)
			{
				for (int i = 0; i < this.counter.Count; i++)
				{
					if (!list.Contains(this.counter[i]))
					{
						list.Add(this.counter[i]);
					}
				}
			}
		}

		/// <summary>
		/// Gets the result of a target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns>The result, <c>None</c> if the target has no result.</returns>
		public virtual CombatantBattleActionResult GetResult(Combatant target)
		{
			CombatantBattleActionResult result;
			if (target != null && this.targetResult.TryGetValue(target, out result))
			{
				return result;
			}
			return CombatantBattleActionResult.None;
		}

		/// <summary>
		/// Gets the result of the first of the combatants that has a result.
		/// </summary>
		/// <param name="targets">The combatants.</param>
		/// <returns>The result, <c>None</c> if none of them has a result.</returns>
		public virtual CombatantBattleActionResult GetResult(List<Combatant> targets)
		{
			if (targets != null)
			{
				for (int i = 0; i < targets.Count; i++)
				{
					CombatantBattleActionResult result = this.GetResult(targets[i]);
					if (CombatantBattleActionResult.None != result)
					{
						return result;
					}
				}
			}
			return CombatantBattleActionResult.None;
		}

		/// <summary>
		/// Gets the overall result: a critical hit before a hit, a hit before a block, a block
		/// before a miss. Added target results count as well as the counted results.
		/// </summary>
		/// <returns>The result.</returns>
		public virtual BattleActionResult GetResult()
		{
			int critical = this.critical;
			int hit = this.hit;
			int block = this.block;
			int miss = this.miss;
			foreach (CombatantBattleActionResult result in this.targetResult.Values)
			{
				if (CombatantBattleActionResult.Critical == result)
				{
					critical++;
				}
				else if (CombatantBattleActionResult.Hit == result)
				{
					hit++;
				}
				else if (CombatantBattleActionResult.Block == result)
				{
					block++;
				}
				else if (CombatantBattleActionResult.Miss == result)
				{
					miss++;
				}
			}
			if (critical > 0)
			{
				return BattleActionResult.Critical;
			}
			else if (hit > 0)
			{
				return BattleActionResult.Hit;
			}
			else if (block > 0)
			{
				return BattleActionResult.Block;
			}
			else if (miss > 0)
			{
				return BattleActionResult.Miss;
			}
			return BattleActionResult.Hit;
		}
	}
}
