/*
 * StatusBonusInstance holds the rolled bonuses of a status in arrays that are created lazily:
 * chanceBonus floats, one StatusValueBonusInstance per status value ID, and attack and defence
 * modifier change arrays. Bonus types call the matching Init method and then write into these
 * arrays, so a null array means nothing of that kind was rolled. The instance can report whether
 * it holds any bonus and compare itself with another instance. It adds its values into a
 * StatusPreviewInformation and saves and loads itself, with status values keyed by GUID. The rest
 * of the file has the walk, run, sprint, flat and percent bonus types, the per-status-value
 * record, and settings that give each status value a factor for a combatant.
 */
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
			// Formats as the label followed by the random range of the bonus.
			return string.Format("Run speed {0}", this.bonus.ToString());
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// This type has no asset to select, so only the chance check can block it.
			if (!checkChance || this.CheckChance())
			{
				// Creates the 15-slot chanceBonus array if it does not exist yet.
				instance.InitChances();
				// This type writes to slot 6. The walk and sprint types below use slots 5 and 7.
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
				// Sprint speed uses slot 7.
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
				// Walk speed uses slot 5.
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
		/// Clears the chance, status value and modifier bonuses.
		/// </summary>
		public virtual void Clear()
		{
			// chanceBonus is reset here as well, so chance and speed bonuses do not outlive a Clear.
			this.chanceBonus = null;
			// After this, each Init method builds a fresh array on the next write.
			this.statusValue = null;
			this.attackModifier = null;
			this.defenceModifier = null;
		}

		/// <summary>
		/// Returns if there any bonuses.
		/// </summary>
		public virtual bool HasAny()
		{
			// A slot that is exactly 0 does not count, so an array made up only of zeros reports
			// no bonus.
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
					// Each status value entry compares itself with its neutral defaults.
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
				// Fifteen slots, all starting at 0, so callers must use indices below 15.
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
				// Sized by the current count of status values and indexed by each status value's
				// ID. Every slot gets a neutral entry, so later writes never meet a null.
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
				// The modifier arrays are built by ModifierChangeInstance and are indexed by the
				// modifier's ID.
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
		/// Two instances are equal when each array category is null in both, or present in both
		/// with equal elements.
		/// </summary>
		public virtual bool IsEqual(StatusBonusInstance other)
		{
			if (this.chanceBonus != null)
			{
				if (other.chanceBonus == null)
				{
					return false;
				}
				else
				{
					// Compares element by element over this instance's array length.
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
			// Status value entries are compared field by field through
			// StatusValueBonusInstance.IsEqual.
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
			// Adds this instance into a preview that may already hold other bonuses. Values and
			// percentAdd are summed, while percentMultiply and the modifier factors are
			// multiplied.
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
					info.statusValue[i].percentMultiply *= this.statusValue[i].percentMultiply;
					// Change modifiers are stored around a neutral 100, so only the difference is
					// added. With a preview at 100 and two instances at 110 and 90, the preview
					// ends at 100 + 10 - 10 = 100.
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
					// The inner loop runs over the preview's bonus count and reads the same
					// indices from this instance.
					for (int j = 0; j < info.attackModifier[i].bonus.Length; j++)
					{
						info.attackModifier[i].bonus[j] += this.attackModifier[i].bonus[j];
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
			// Each category is written only if its array exists, and LoadGame checks each key
			// before reading it.
			DataObject data = new DataObject();
			if (this.chanceBonus != null)
			{
				data.Set("chanceBonus", this.chanceBonus);
			}
			if (this.statusValue != null)
			{
				bool hasBonus = false;
				DataObject dataStatusValue = new DataObject();
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					// Only status values whose entries differ from the defaults are stored, each
					// under its status value's GUID.
					if (this.statusValue[i].HasBonus())
					{
						hasBonus = true;
						dataStatusValue.Set(ORK.StatusValues.Get(i).GUID,
							this.statusValue[i].SaveGame());
					}
				}
				// If no status value has a bonus, the whole key is left out, and LoadGame then
				// leaves statusValue as it was.
				if (hasBonus)
				{
					data.Set("statusValue", dataStatusValue);
				}
			}
			if (this.attackModifier != null)
			{
				// Modifier entries are saved by position and include every entry, unlike status
				// values.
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
			// A null data object changes nothing. Keys missing from the data leave their fields
			// with whatever they held before.
			if (data != null)
			{
				// The saved array replaces the current one as a whole, including its length.
				if (data.ContainsArray<float>("chanceBonus"))
				{
					data.Get("chanceBonus", out this.chanceBonus);
				}
				var dataStatusValue = data.GetFile("statusValue");
				if (dataStatusValue != null)
				{
					// The array is rebuilt with neutral entries, so status values missing from the
					// save end up cleared.
					this.statusValue = null;
					this.InitStatusValues();
					// Walks the current status values and looks each one up by GUID. A reordered
					// ID still finds its entry, and saved GUIDs that are no longer known are
					// ignored.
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
					// A fresh modifier array replaces the old one before loading, so entries not
					// in the save keep their new defaults.
					this.attackModifier = ModifierChangeInstance.CreateAttackModifier();
					var dataArray = data.GetFileArray("attackModifier");
					if (dataArray != null)
					{
						for (int i = 0; i < dataArray.Length; i++)
						{
							// Saved entries beyond the current modifier count are skipped.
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

namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	/// <summary>
	/// Adds a rolled percentage to one status value, either added to or multiplied into the entry's
	/// percent bonus, depending on percentMultiply.
	/// </summary>
	[EditorSettingInfo("Status Value Percent", "Add a random percent bonus to a 'Normal' type status value.")]
	public class StatusValuePercentRandomBonusType : BaseRandomBonusType
	{
		[EditorHelp("Status Value", "Select the status value that will receive the random bonus.\nOnly 'Normal' type status values are allowed.", "")]
		[EditorAssetSelectionCondition("type", VeldaRia.ORKFramework.StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		public RandomFloat bonus = new RandomFloat();
		[EditorHelp("Multiply", "The percent bonus is multiplied with other percent bonuses instead of added.\nE.g. 50% * 50% = 125% increase instead of 50% + 50% = 100% increase.\n-50% * -50% = 75% decrease instead of -50% + -50% = 100% decrease.", "")]
		public bool percentMultiply = false;

		public StatusValuePercentRandomBonusType()
		{}

		public override string ToString()
		{
			return status.ToString()+" "+bonus.ToString()+"%";
		}

		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// Needs a selected status value. With checkChance false the caller has already chosen
			// this bonus.
			if (this.status.StoredAsset != null && (checkChance == false || this.CheckChance() == true))
			{
				instance.InitStatusValues();
				if(this.percentMultiply)
				{
					// A roll of 50 multiplies by 1.5, so two such rolls give 2.25, which is a 125%
					// increase. A roll of -50 multiplies by 0.5.
					instance.statusValue[this.status.StoredAsset.Settings.ID].percentMultiply *= (1 + this.bonus.GetValue()/100);
				}
				else
				{
					// Percentage points are added, so two rolls of 50 give 100.
					instance.statusValue[this.status.StoredAsset.Settings.ID].percentAdd += this.bonus.GetValue();
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Adds a rolled flat amount to one status value's bonus.
	/// </summary>
	[EditorSettingInfo("Status Value", "Add a random bonus to a 'Normal' type status value.")]
	public class StatusValueRandomBonusType : BaseRandomBonusType
	{
		[EditorHelp("Status Value", "Select the status value that will receive the random bonus.\nOnly 'Normal' type status values are allowed.", "")]
		[EditorAssetSelectionCondition("type", VeldaRia.ORKFramework.StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		public RandomFloat bonus = new RandomFloat();

		public StatusValueRandomBonusType()
		{}

		public override string ToString()
		{
			return status.ToString()+" "+bonus.ToString();
		}

		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (this.status.StoredAsset != null && (checkChance == false || this.CheckChance() == true))
			{
				instance.InitStatusValues();
				// The cast to int truncates toward zero, so 3.7 adds 3 and -2.5 adds -2.
				instance.statusValue[this.status.StoredAsset.Settings.ID].value += (int)this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}

	/* 
	 * support class for StatusBonusInstance
	 */
	public class StatusValueBonusInstance : ISaveData
	{
		/// <summary>
		/// The starting values are neutral: no flat bonus, 0 percent added, a multiplier of 1, and
		/// change modifiers of 100. HasBonus, Clear and the preview all rely on these.
		/// </summary>
		public int value = 0;
		public float percentAdd = 0;
		public float percentMultiply = 1;

		public float positiveChange = 100;
		public float negativeChange = 100;

		public StatusValueBonusInstance()
		{}

		/// <summary>
		/// Restores the neutral values, after which HasBonus returns false.
		/// </summary>
		public void Clear()
		{
			this.value = 0;
			this.percentAdd = 0;
			this.percentMultiply = 1;
			this.positiveChange = 100;
			this.negativeChange = 100;
		}

		public double GetTotalModifier()
		{
			// Applies the added percent first and then the multiplier. For example, percentAdd 20
			// and percentMultiply 1.5 give 1.2 × 1.5 = 1.8.
			return (1.0 + this.percentAdd/100.0) * this.percentMultiply;
		}

		public bool HasBonus()
		{
			// True as soon as any field differs from its neutral value.
			return (this.value != 0 || this.percentAdd != 0 || this.percentMultiply != 1 || this.positiveChange != 100 || this.negativeChange != 100);
		}

		public virtual bool IsEqual(StatusValueBonusInstance other)
		{
			// Uses exact float comparison on every field.
			return (this.value == other.value && this.percentAdd == other.percentAdd && this.percentMultiply == other.percentMultiply && 
				this.positiveChange == other.positiveChange && this.negativeChange == other.negativeChange);
		}

		public DataObject SaveGame()
		{
			DataObject file = new DataObject();
			file.Set("value", this.value);
			file.Set("percentAdd", this.percentAdd);
			file.Set("percentMultiply", this.percentMultiply);
			file.Set("positiveChange", this.positiveChange);
			file.Set("negativeChange", this.negativeChange);
			return file;
		}

		/// <summary>
		/// Fields that are missing from the data keep their current values.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(data != null)
			{
				data.Get("value", ref this.value);
				data.Get("percentAdd", ref this.percentAdd);
				data.Get("percentMultiply", ref this.percentMultiply);
				data.Get("positiveChange", ref this.positiveChange);
				data.Get("negativeChange", ref this.negativeChange);
			}
		}
	}

	/// <summary>
	/// A factor for one status value that overrides the base factor in StatusValueFactorSettings.
	/// </summary>
	public class StatusValueFactor : BaseData, IFoldoutInfo
	{
		[EditorHelp("Status Value", "Select the status value that will receive a factor.\nOnly 'Normal' type status values are allowed.", "")]
		[EditorAssetSelectionCondition("type", VeldaRia.ORKFramework.StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("Factor", "Define the factor the status value will be multiplied by.\nE.g. use a factor of 1 to use the actual values, 0.5 to only use half or 2 to use double values.", "")]
		public FloatValue<GameObjectSelection> factor = new FloatValue<GameObjectSelection>(1);

		public StatusValueFactor()
		{}

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}
	}

	public class StatusValueFactorSettings : BaseData
	{
		[EditorHelp("Factor", "Define the factor the status values will be multiplied by.\nE.g. use a factor of 1 to use the actual values, 0.5 to only use half or 2 to use double values.\nUsed for all 'Normal' type status values, unless a custom factor is defined below.", "")]
		public FloatValue<GameObjectSelection> factor = new FloatValue<GameObjectSelection>(1);

		[EditorArray("Add Status Value Factor", "Adds factor for a defined status value.", "", "Remove", "Removes this factor.", "", 
			isMove=true, isCopy=true, 
			foldout=true, foldoutText=new string[]{"Status Value Factor", "Define the 'Normal' type status value and the factor that will be used.", ""})]
		public StatusValueFactor[] statusFactor = new StatusValueFactor[0];

		public StatusValueFactorSettings()
		{}

		/// <summary>
		/// The base factor is resolved through the combatant's Call.
		/// </summary>
		public virtual float GetBaseFactor(Combatant combatant)
		{
			return this.factor.GetValue(combatant.Call);
		}

		public virtual float GetFactor(Combatant combatant, StatusValueSetting status, float baseFactor)
		{
			// Returns the first entry that matches the status value. If none match, the given base
			// factor is returned.
			for(var i=0; i<this.statusFactor.Length; ++i)
			{
				if(this.statusFactor[i].status.Is(status))
				{
					return this.statusFactor[i].factor.GetValue(combatant.Call);
				}
			}
			return baseFactor;
		}
		/// <summary>
		/// Gives one factor per status value, indexed by ID.
		/// </summary>
		public virtual float[] GetFactors(Combatant combatant)
		{
			var baseFactor = this.factor.GetValue(combatant.Call);
			// Every slot starts at the base factor. For example, a base of 1 with one entry of 0.5
			// for ID 2 leaves ID 2 at 0.5 and all the others at 1.
			var ret = ArrayHelper.CreateArray<float>(ORK.StatusValues.Count, baseFactor);
			for(var i=0; i<this.statusFactor.Length; ++i)
			{
				// Entries without a selected status value are skipped. A later entry for the same
				// ID overwrites an earlier one.
				if(this.statusFactor[i].status.StoredAsset != null)
				{
					ret[this.statusFactor[i].status.StoredAsset.Settings.ID] = this.statusFactor[i].factor.GetValue(combatant.Call);
				}
			}
			return ret;
		}
	}
}
