using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Random status bonus.
	/// </summary>
	[EditorSettingInfo("Run Speed",
		"Add a random bonus to a combatant's run speed.")]
	public class RunSpeedRandomBonusType : BaseRandomBonusType
	{
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			return string.Format("Run speed {0}", this.bonus.ToString());
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus is always added, as when Chance Selection has
			// already picked this entry.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Run speed goes into slot 6 of the shared chance bonus array; InitChances must
				// run first because the array is created lazily.
				instance.chanceBonus[6] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Random status bonus.
	/// </summary>
	[EditorSettingInfo("Sprint Speed",
		"Add a random bonus to a combatant's sprint speed.")]
	public class SprintSpeedRandomBonusType : BaseRandomBonusType
	{
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			return string.Format("Sprint speed {0}", this.bonus.ToString());
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Sprint speed uses slot 7; the slot must match whatever reads chanceBonus, or the
				// bonus lands on another stat.
				instance.chanceBonus[7] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Random status bonus.
	/// </summary>
	[EditorSettingInfo("Walk Speed",
		"Add a random bonus to a combatant's walk speed.")]
	public class WalkSpeedRandomBonusType : BaseRandomBonusType
	{
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			return string.Format("Walk speed {0}", this.bonus.ToString());
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Walk speed uses slot 5, next to run (6) and sprint (7).
				instance.chanceBonus[5] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Status bonus instance.
	/// </summary>
	public class StatusBonusInstance : ISaveData
	{
		///
		public float[] chanceBonus;
		///
		public StatusValueBonusInstance[] statusValue;
		///
		public ModifierChangeInstance[] attackModifier;
		///
		public ModifierChangeInstance[] defenceModifier;

		/// <summary>
		/// Clears the status value and modifier bonuses.
		/// </summary>
		public virtual void Clear()
		{
			// chanceBonus is not reset here, so chance and speed bonuses outlive a Clear.
			this.statusValue = null;
			this.attackModifier = null;
			this.defenceModifier = null;
		}

		/// <summary>
		/// Returns if there any bonuses.
		/// </summary>
		public virtual bool HasAny()
		{
			// A zeroed chance array counts as empty; only a non-zero slot makes this return true.
			if (this.chanceBonus != null)
			{
				for (int i = 0; i < this.chanceBonus.Length; i++)
				{
					if (this.chanceBonus[i] != 0.0f)
					{
						return true;
					}
				}
			}
			if (this.statusValue != null)
			{
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					if (this.statusValue[i].HasBonus())
					{
						return true;
					}
				}
			}
			if (this.attackModifier != null)
			{
				for (int i = 0; i < this.attackModifier.Length; i++)
				{
					if (this.attackModifier[i].HasBonus())
					{
						return true;
					}
				}
			}
			if (this.defenceModifier != null)
			{
				for (int i = 0; i < this.defenceModifier.Length; i++)
				{
					if (this.defenceModifier[i].HasBonus())
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Initializes the chance bonus.
		/// </summary>
		public virtual void InitChances()
		{
			if (this.chanceBonus == null)
			{
				// Fixed size of 15 slots; every index used by the bonus types (5, 6, 7 here) must
				// stay below 15.
				this.chanceBonus = new float[15];
			}
		}

		/// <summary>
		/// Initializes the status value bonuses.
		/// </summary>
		public virtual void InitStatusValues()
		{
			if (this.statusValue == null)
			{
				// One entry per status value, indexed by the status value's settings ID, so the
				// array length follows the current status value count.
				this.statusValue =
					new StatusValueBonusInstance[ORK.StatusValues.Count];
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					this.statusValue[i] = new StatusValueBonusInstance();
				}
			}
		}

		/// <summary>
		/// Initializes the attack modifier bonuses.
		/// </summary>
		public virtual void InitAttackModifiers()
		{
			if (this.attackModifier == null)
			{
				this.attackModifier = ModifierChangeInstance.CreateAttackModifier();
			}
		}

		/// <summary>
		/// Initializes the defence modifier bonuses.
		/// </summary>
		public virtual void InitDefenceModifiers()
		{
			if (this.defenceModifier == null)
			{
				this.defenceModifier = ModifierChangeInstance.CreateDefenceModifier();
			}
		}

		/// <summary>
		/// Null and allocated arrays are never equal, even if the allocated one holds only neutral
		/// values. The loops use this instance's lengths, so other must have arrays at least as
		/// long.
		/// </summary>
		public virtual bool IsEqual(StatusBonusInstance other)
		{
			// Compares element by element; float equality is exact, with no tolerance.
			if (this.chanceBonus != null)
			{
				if (other.chanceBonus == null)
				{
					return false;
				}
				else
				{
					for (int i = 0; i < this.chanceBonus.Length; i++)
					{
						if (this.chanceBonus[i] != other.chanceBonus[i])
						{
							return false;
						}
					}
				}
			}
			else
			{
				if (other.chanceBonus != null)
				{
					return false;
				}
			}
			if (this.statusValue != null)
			{
				if (other.statusValue == null)
				{
					return false;
				}
				else
				{
					for (int i = 0; i < this.statusValue.Length; i++)
					{
						if (!this.statusValue[i].IsEqual(other.statusValue[i]))
						{
							return false;
						}
					}
				}
			}
			else
			{
				if (other.statusValue != null)
				{
					return false;
				}
			}
			if (this.attackModifier != null)
			{
				if (other.attackModifier == null)
				{
					return false;
				}
				else
				{
					for (int i = 0; i < this.attackModifier.Length; i++)
					{
						if (!this.attackModifier[i].IsEqual(other.attackModifier[i]))
						{
							return false;
						}
					}
				}
			}
			else
			{
				if (other.attackModifier != null)
				{
					return false;
				}
			}
			if (this.defenceModifier != null)
			{
				if (other.defenceModifier == null)
				{
					return false;
				}
				else
				{
					for (int i = 0; i < this.defenceModifier.Length; i++)
					{
						if (!this.defenceModifier[i].IsEqual(other.defenceModifier[i]))
						{
							return false;
						}
					}
				}
			}
			else
			{
				if (other.defenceModifier != null)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Gets the bonus of the instance added to the preview.
		/// </summary>
		/// <param name="info">Preview information object.</param>
		public virtual void GetBonus(StatusPreviewInformation info)
		{
			if (this.chanceBonus != null)
			{
				for (int i = 0; i < this.chanceBonus.Length; i++)
				{
					info.chanceBonus[i] += this.chanceBonus[i];
				}
			}
			if (this.statusValue != null)
			{
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					info.statusValue[i].value += this.statusValue[i].value;
					info.statusValue[i].percentAdd += this.statusValue[i].percentAdd;
					// percentMultiply combines by multiplication, so a neutral value is 1; value
					// and percentAdd combine by addition.
					info.statusValue[i].percentMultiply *= this.statusValue[i].percentMultiply;
					// Change modifiers default to 100, so only the offset from 100 is added. E.g.
					// 120 and 90 on a preview at 100 give 100 + 20 - 10 = 110.
					info.statusValue[i].positiveChange +=
						this.statusValue[i].positiveChange - 100.0f;
					info.statusValue[i].negativeChange +=
						this.statusValue[i].negativeChange - 100.0f;
				}
			}
			if (this.attackModifier != null)
			{
				for (int i = 0; i < this.attackModifier.Length; i++)
				{
					// Loops over the preview's attribute count, so this instance's bonus and
					// factor arrays need at least that many entries.
					for (int j = 0; j < info.attackModifier[i].bonus.Length; j++)
					{
						info.attackModifier[i].bonus[j] += this.attackModifier[i].bonus[j];
						// Factors multiply, so two factors of 0.5 and 2 leave the value unchanged
						// (1 * 0.5 * 2 = 1).
						info.attackModifier[i].factor[j] *= this.attackModifier[i].factor[j];
					}
				}
			}
			if (this.defenceModifier != null)
			{
				for (int i = 0; i < this.defenceModifier.Length; i++)
				{
					for (int j = 0; j < info.defenceModifier[i].bonus.Length; j++)
					{
						info.defenceModifier[i].bonus[j] += this.defenceModifier[i].bonus[j];
						info.defenceModifier[i].factor[j] *= this.defenceModifier[i].factor[j];
					}
				}
			}
		}

		#region Save / Load
		
		/// <summary>
		/// Saves the status bonus instance.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			if (this.chanceBonus != null)
			{
				data.Set("chanceBonus", this.chanceBonus);
			}
			if (this.statusValue != null)
			{
				// Status values are keyed by GUID rather than index, so saves still match after
				// status values are added or reordered. Entries without a bonus are skipped, and
				// the key is omitted if none has one.
				bool hasBonus = false;
				DataObject dataStatusValue = new DataObject();
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					if (this.statusValue[i].HasBonus())
					{
						hasBonus = true;
						dataStatusValue.Set(ORK.StatusValues.Get(i).GUID,
							this.statusValue[i].SaveGame());
					}
				}
				if (hasBonus)
				{
					data.Set("statusValue", dataStatusValue);
				}
			}
			if (this.attackModifier != null)
			{
				// Modifiers are saved by position, so loading depends on the modifier order
				// staying the same.
				DataObject[] dataArray = new DataObject[this.attackModifier.Length];
				for (int i = 0; i < this.attackModifier.Length; i++)
				{
					dataArray[i] = this.attackModifier[i].SaveGame();
				}
				data.Set("attackModifier", dataArray);
			}
			if (this.defenceModifier != null)
			{
				DataObject[] dataArray = new DataObject[this.defenceModifier.Length];
				for (int i = 0; i < this.defenceModifier.Length; i++)
				{
					dataArray[i] = this.defenceModifier[i].SaveGame();
				}
				data.Set("defenceModifier", dataArray);
			}
			return data;
		}
		
		/// <summary>
		/// Loads the status bonus instance.
		/// </summary>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				// chanceBonus is replaced only when the save has it; otherwise the current array,
				// possibly null, is kept.
				if (data.ContainsArray<float>("chanceBonus"))
				{
					data.Get("chanceBonus", out this.chanceBonus);
				}
				var dataStatusValue = data.GetFile("statusValue");
				if (dataStatusValue != null)
				{
					this.InitStatusValues();
					// Status values missing from the save keep their fresh default values.
					for (int i = 0; i < ORK.StatusValues.Count; i++)
					{
						var dataSV = dataStatusValue.GetFile(ORK.StatusValues.Get(i).GUID);
						if (dataSV != null)
						{
							this.statusValue[i].LoadGame(dataSV);
						}
					}
				}
				if (data.ContainsArray<DataObject>("attackModifier"))
				{
					// A fresh array is created before loading so that attributes missing from the
					// save stay at their defaults.
					this.attackModifier = ModifierChangeInstance.CreateAttackModifier();
					var dataArray = data.GetFileArray("attackModifier");
					if (dataArray != null)
					{
						for (int i = 0; i < dataArray.Length; i++)
						{
							// Extra saved entries beyond the current modifier count are ignored.
							if (i < this.attackModifier.Length)
							{
								this.attackModifier[i].LoadGame(dataArray[i]);
							}
						}
					}
				}
				if (data.ContainsArray<DataObject>("defenceModifier"))
				{
					this.defenceModifier = ModifierChangeInstance.CreateDefenceModifier();
					var dataArray = data.GetFileArray("defenceModifier");
					if (dataArray != null)
					{
						for (int i = 0; i < dataArray.Length; i++)
						{
							if (i < this.defenceModifier.Length)
							{
								this.defenceModifier[i].LoadGame(dataArray[i]);
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
