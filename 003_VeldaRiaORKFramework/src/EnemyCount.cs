using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Helper class to count enemy types/names.
	/// Can be used to set the combatant names as IDs and numbers (i.e. Goblin A, Goblin B)
	/// </summary>
	/// <typeparam name="T">Type of the key for type identification.</typeparam>
	public class EnemyCount<T>
	{
		/// <summary>
		/// Dictionary containing the enemy count (not actual number of enemies).
		/// </summary>
		protected Dictionary<T, int> enemyCounter = new Dictionary<T, int>();
		/// <summary>
		/// Dictionary containing actual number of enemies (the counter, to count what name to apply).
		/// </summary>
		protected Dictionary<T, int> enemyCounter2 = new Dictionary<T, int>();
		
		/// <summary>
		/// Clears the current counter.
		/// </summary>
		public virtual void Clear()
		{
			// Both counters are reset together, so keys counted for one group don't carry into the
			// next.
			this.enemyCounter.Clear();
			this.enemyCounter2.Clear();
		}
		
		/// <summary>
		/// Counts the enemy with the specified key.
		/// </summary>
		public virtual void Count(T key)
		{
			if(this.enemyCounter.ContainsKey(key) == true)
			{
				this.enemyCounter[key] += 1;
			}
			else
			{
				this.enemyCounter.Add(key, 1);
				// Both dictionaries gain the key together. SetName can then index either one for
				// any counted key, but a key that was never counted throws KeyNotFoundException
				// there.
				this.enemyCounter2.Add(key, 0);
			}
		}
		
		/// <summary>
		/// Sets the name of the specified combatant.
		/// </summary>
		public virtual void SetName(Combatant combatant, T key)
		{
			// A key counted only once gets no counter text. The post-increment hands out 0, 1, 2
			// in call order, so count every enemy before naming any.
			if(this.enemyCounter[key] > 1)
			{
				combatant.NameCount = ORKTextHelper.GetCounter(ORK.BattleSettings.enemyCounter, this.enemyCounter2[key]++);
			}
		}
	}
}
