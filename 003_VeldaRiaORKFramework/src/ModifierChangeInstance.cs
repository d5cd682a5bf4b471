/*
 * Holds a bonus and a factor for each attribute of one attack or defence modifier, and is saved
 * and restored with game data. The sized constructor starts every bonus at 0 and every factor at
 * 1, the neutral values that HasBonus tests against. The static Create methods build one instance
 * per registered modifier, sized to that modifier's attribute count.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class ModifierChangeInstance : ISaveData
	{
		public float[] bonus;
		public float[] factor;

		/// <summary>
		/// Empty arrays: HasBonus returns false and LoadGame copies nothing into this instance.
		/// </summary>
		public ModifierChangeInstance()
		{
			this.bonus = new float[0];
			this.factor = new float[0];
		}

		public ModifierChangeInstance(int size)
		{
			this.bonus = new float[size];
			this.factor = ArrayHelper.CreateArray<float>(size, 1.0f);
		}

		/// <summary>
		/// Compares only as many entries as this instance has, so other must be non-null with at
		/// least as many entries.
		/// </summary>
		public virtual bool IsEqual(ModifierChangeInstance other)
		{
			for (int i = 0; i < this.bonus.Length; i++)
			{
				if (this.bonus[i] != other.bonus[i] ||
					this.factor[i] != other.factor[i])
				{
					return false;
				}
			}
			return true;
		}

		public bool HasBonus()
		{
			for (int a = 0; a < this.bonus.Length; a++)
			{
				if (this.bonus[a] != 0)
				{
					return true;
				}
			}
			for (int a = 0; a < this.factor.Length; a++)
			{
				if (this.factor[a] != 1.0f)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasBonus(int index)
		{
			return (
				this.bonus[index] != 0 ||
				this.factor[index] != 1.0f);
		}

		/// <summary>
		/// Bonus scaled by its factor, for example a bonus of 10 with factor 1.5 gives 15.
		/// </summary>
		public float GetFactoredBonus(int index)
		{
			return (this.bonus[index] * this.factor[index]);
		}

		public static ModifierChangeInstance[] CreateAttackModifier()
		{
			var instances = new ModifierChangeInstance[ORK.AttackModifiers.Count];
			for (int i = 0; i < instances.Length; i++)
			{
				instances[i] = new ModifierChangeInstance(ORK.AttackModifiers.Get(i).attribute.Length);
			}
			return instances;
		}

		public static ModifierChangeInstance[] CreateDefenceModifier()
		{
			var instances = new ModifierChangeInstance[ORK.DefenceModifiers.Count];
			for (int i = 0; i < instances.Length; i++)
			{
				instances[i] = new ModifierChangeInstance(ORK.DefenceModifiers.Get(i).attribute.Length);
			}
			return instances;
		}

		public DataObject SaveGame()
		{
			DataObject data = new DataObject();

			data.Set("bonus", this.bonus);
			data.Set("factor", this.factor);

			return data;
		}

		/// <summary>
		/// Copies only the overlapping entries: if 3 values were saved but the modifier now has 2
		/// attributes, the third is ignored, and attributes missing from the save keep their
		/// current values.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				float[] value = null;
					
				data.Get("bonus", out value);
				if (value != null)
				{
					for (int i = 0; i < value.Length; i++)
					{
						if (i < this.bonus.Length)
						{
							this.bonus[i] = value[i];
						}
					}
				}
				// Reset so a missing "factor" key leaves value null instead of reusing the bonus
				// array.
				value = null;
				data.Get("factor", out value);
				if (value != null)
				{
					for (int i = 0; i < value.Length; i++)
					{
						if (i < this.factor.Length)
						{
							this.factor[i] = value[i];
						}
					}
				}
			}
		}
	}
}
