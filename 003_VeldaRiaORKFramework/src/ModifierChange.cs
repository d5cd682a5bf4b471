using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>Modifier change.</summary>
	public class ModifierChange : ISaveData
	{
		/// <summary>
		/// The attribute bonus.
		/// </summary>
		public float[] bonus;

		/// <summary>
		/// The attribute factor.
		/// </summary>
		public float[] factor;

		#region --- Init ---

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ModifierChange"/> class.
		/// </summary>
		public ModifierChange()
		{
			// Empty arrays make HasBonus return false and LoadGame copy nothing.
			this.bonus = new float[0];
			this.factor = new float[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ModifierChange"/> class.
		/// </summary>
		/// <param name="size">The number of attributes.</param>
		public ModifierChange(int size)
		{
			this.bonus = new float[size];
			// Factors start at 1 so multiplied factor changes leave untouched attributes
			// unchanged.
			this.factor = ArrayHelper.CreateArray(size, 1f);
		}

		#endregion --- Init ---

		#region --- Public ---

		/// <summary>
		/// Check if any attribute has a changed bonus.
		/// </summary>
		/// <returns><c>true</c>, if a bonus or factor is defined, <c>false</c> otherwise.</returns>
		public bool HasBonus()
		{
			for (int i = 0; i < this.bonus.Length; i++)
			{
				if (this.bonus[i] != 0)
				{
					return true;
				}
			}

			// A factor other than 1 counts as a bonus even when every flat bonus is 0.
			for (int i = 0; i < this.factor.Length; i++)
			{
				if (this.factor[i] != 1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the attributes factored bonus.
		/// </summary>
		/// <param name="index">The attribute's index.</param>
		/// <returns>The factored bonus.</returns>
		public float GetFactoredBonus(int index)
		{
			// The flat bonus is scaled after summing, e.g. bonus 10 with factor 0.5 gives 5; a
			// factor of 0 always gives 0.
			return this.bonus[index] * this.factor[index];
		}

		#endregion --- Public ---

		#region --- Static ---

		/// <summary>
		/// Creates an attack modifier bonus instance.
		/// </summary>
		/// <returns>The bonus instance.</returns>
		public static ModifierChange[] CreateAttackModifier()
		{
			ModifierChange[] changes = new ModifierChange[ORK.AttackModifiers.Count];

			for (int i = 0; i < changes.Length; i++)
			{
				// Each entry is sized to its modifier's attribute count, which LoadGame and the
				// modifier bonuses index into.
				changes[i] = new ModifierChange(ORK.AttackModifiers.Get(i).attribute.Length);
			}

			return changes;
		}

		/// <summary>
		/// Creates a defence modifier bonus instance.
		/// </summary>
		/// <returns>The bonus instance.</returns>
		public static ModifierChange[] CreateDefenceModifier()
		{
			ModifierChange[] changes = new ModifierChange[ORK.DefenceModifiers.Count];

			for (int i = 0; i < changes.Length; i++)
			{
				changes[i] = new ModifierChange(ORK.DefenceModifiers.Get(i).attribute.Length);
			}

			return changes;
		}
		#endregion --- Static ---

		#region --- Saveable ---

		/// <summary>
		/// Gets the objects save data.
		/// </summary>
		/// <returns>The save data.</returns>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();

			data.Set("bonus", this.bonus);
			data.Set("factor", this.factor);

			return data;
		}

		/// <summary>
		/// Loads the objects save data.
		/// </summary>
		/// <param name="data">The save data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				float[] savedFloat = null;

				data.Get("bonus", out savedFloat);
				if (savedFloat != null)
				{
					// Saved entries beyond the current size are dropped and missing ones keep
					// their defaults, so saves survive attributes being added or removed.
					for (int i = 0; i < savedFloat.Length; i++)
					{
						if (i < this.bonus.Length)
						{
							this.bonus[i] = savedFloat[i];
						}
					}
				}

				savedFloat = null;

				data.Get("factor", out savedFloat);
				if (savedFloat != null)
				{
					for (int i = 0; i < savedFloat.Length; i++)
					{
						if (i < this.factor.Length)
						{
							this.factor[i] = savedFloat[i];
						}
					}
				}
			}
		}

		#endregion --- Saveable ---
	}
}
