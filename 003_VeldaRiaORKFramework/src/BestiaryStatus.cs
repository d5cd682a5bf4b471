namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Bestiary status class.
	/// </summary>
	public class BestiaryStatus : ISaveData
	{
		/// <summary>
		/// States, if the status values are added.
		/// </summary>
		public bool statusValues = false;
		/// <summary>
		/// States, if the equipment slots are added.
		/// </summary>
		public bool equipment = false;
		/// <summary>
		/// One entry per configured attack modifier, each sized to that modifier's attribute count;
		/// Clear builds them from the current settings.
		/// </summary>
		public BestiaryModifier[] attackModifier;
		public BestiaryModifier[] defenceModifier;
		/// <summary>
		/// One known flag per configured defence modifier, separate from the per-attribute flags in
		/// defenceModifier.
		/// </summary>
		public bool[] defenceModifierID;
		
		/// <summary>
		/// Create an empty bestiary status.
		/// </summary>
		public BestiaryStatus()
		{
			this.Clear();
		}
		
		/// <summary>
		/// Create a bestiary status from save data.
		/// </summary>
		public BestiaryStatus(DataObject data)
		{
			this.LoadGame(data);
		}
		
		/// <summary>
		/// Resets all knowledge and resizes every array to the counts in the current settings, e.g.
		/// 3 attack modifiers with 5 attributes each give three modifiers of 5 flags.
		/// </summary>
		public void Clear()
		{
			this.statusValues = false;
			this.equipment = false;
			this.attackModifier = new BestiaryModifier[ORK.AttackModifiers.Count];
			for (int i = 0; i < this.attackModifier.Length; ++i)
			{
				this.attackModifier[i] =
					new BestiaryModifier(ORK.AttackModifiers.Get(i).attribute.Length);
			}
			this.defenceModifier = new BestiaryModifier[ORK.DefenceModifiers.Count];
			for (int i = 0; i < this.defenceModifier.Length; ++i)
			{
				this.defenceModifier[i] =
					new BestiaryModifier(ORK.DefenceModifiers.Get(i).attribute.Length);
			}
			this.defenceModifierID = new bool[ORK.DefenceModifiers.Count];
		}
		
		/// <summary>
		/// With no modifiers configured, completeness depends only on statusValues and equipment.
		/// </summary>
		public bool IsComplete()
		{
			if (this.statusValues == false)
			{
				return false;
			}
			else if (this.equipment == false)
			{
				return false;
			}
			else
			{
				for (int i = 0; i < this.defenceModifierID.Length; ++i)
				{
					if (this.defenceModifierID[i] == false)
					{
						return false;
					}
				}
				for (int i = 0; i < this.attackModifier.Length; ++i)
				{
					if (this.attackModifier[i].IsComplete() == false)
					{
						return false;
					}
				}
				for (int i = 0; i < this.defenceModifier.Length; ++i)
				{
					if (this.defenceModifier[i].IsComplete() == false)
					{
						return false;
					}
				}
				return true;
			}
		}
		
		/// <summary>
		/// Sets all attack modifiers.
		/// </summary>
		/// <param name="value">Modifier.</param>
		/// <param name="changed">If changed, set to <c>true</c>.</param>
		public void SetAllAttackModifiers(bool value, ref bool changed)
		{
			for (int i = 0; i < this.attackModifier.Length; ++i)
			{
				this.attackModifier[i].SetAll(value, ref changed);
			}
		}
		
		/// <summary>
		/// Sets the attack modifier.
		/// </summary>
		/// <param name="id">Attack modifier ID.</param>
		/// <param name="id2">Attribute ID.</param>
		/// <param name="value">Modifier.</param>
		public bool SetAttackModifier(int id, int id2, bool value)
		{
			// Out-of-range IDs return false. The result is true whenever the flag was still
			// unknown, even if value is false, so a known flag is never cleared here.
			if (id >= 0 && id < this.attackModifier.Length &&
			    id2 >= 0 && id2 < this.attackModifier[id].attribute.Length &&
			    this.attackModifier[id].attribute[id2] == false)
			{
				this.attackModifier[id].attribute[id2] = value;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Sets all defence modifiers.
		/// </summary>
		/// <param name="value">Modifier.</param>
		/// <param name="changed">If changed, set to <c>true</c>.</param>
		public void SetAllDefenceModifiers(bool value, ref bool changed)
		{
			for (int i = 0; i < this.defenceModifier.Length; ++i)
			{
				this.defenceModifier[i].SetAll(value, ref changed);
			}
		}
		
		/// <summary>
		/// Sets the defence modifier.
		/// </summary>
		/// <param name="id">Defence modifier ID.</param>
		/// <param name="id2">Attribute ID.</param>
		/// <param name="value">Modifier.</param>
		public bool SetDefenceModifier(int id, int id2, bool value)
		{
			// Same rule as for attack modifiers: only unknown flags are written, and true means
			// the flag was unknown.
			if (id >= 0 && id < this.defenceModifier.Length &&
			    id2 >= 0 && id2 < this.defenceModifier[id].attribute.Length &&
			    this.defenceModifier[id].attribute[id2] == false)
			{
				this.defenceModifier[id].attribute[id2] = value;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Sets all defence modifier IDs.
		/// </summary>
		/// <param name="value">Modifier.</param>
		/// <param name="changed">If changed, set to <c>true</c>.</param>
		public void SetAllDefenceModifierIDs(bool value, ref bool changed)
		{
			for (int i = 0; i < this.defenceModifierID.Length; ++i)
			{
				// Known flags are left as they are, and changed is raised for every unknown flag
				// even when value is false.
				if (this.defenceModifierID[i] == false)
				{
					this.defenceModifierID[i] = value;
					changed = true;
				}
			}
		}
		
		/// <summary>
		/// Save the object as save data.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("statusValues", this.statusValues);
			data.Set("equipment", this.equipment);
			DataObject[] arr = new DataObject[this.attackModifier.Length];
			for (int i = 0; i < arr.Length; ++i)
			{
				arr[i] = this.attackModifier[i].SaveGame();
			}
			data.Set("attackModifier", arr);
			arr = new DataObject[this.defenceModifier.Length];
			for (int i = 0; i < arr.Length; ++i)
			{
				arr[i] = this.defenceModifier[i].SaveGame();
			}
			data.Set("defenceModifier", arr);
			data.Set("defenceModifierID", this.defenceModifierID);
			return data;
		}
		
		/// <summary>
		/// Create the object from save data.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			// Clear first so the arrays match the current settings; modifiers absent from the save
			// data stay unknown.
			this.Clear();
			if (data != null)
			{
				data.Get("statusValues", ref this.statusValues);
				data.Get("equipment", ref this.equipment);
				DataObject[] arr = data.GetFileArray("attackModifier");
				if (arr != null)
				{
					for (int i = 0; i < arr.Length; ++i)
					{
						// Saved entries beyond the currently configured modifier count are
						// dropped.
						if (i < this.attackModifier.Length)
						{
							this.attackModifier[i].LoadGame(arr[i]);
						}
					}
				}
				arr = data.GetFileArray("defenceModifier");
				if (arr != null)
				{
					for (int i = 0; i < arr.Length; ++i)
					{
						if (i < this.defenceModifier.Length)
						{
							this.defenceModifier[i].LoadGame(arr[i]);
						}
					}
				}
				// This replaces the array Clear created, so its length follows the save data
				// rather than the configured defence modifier count.
				data.Get("defenceModifierID", out this.defenceModifierID);
			}
		}
	}
}
