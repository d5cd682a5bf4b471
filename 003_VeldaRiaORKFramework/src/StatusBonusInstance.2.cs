namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	/// <summary>
	/// Random percent bonus for one status value. If no status value is selected it adds nothing
	/// and returns false.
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

		/// <summary>
		/// Returns true only when a status value is selected and, if checkChance is set, the chance
		/// check passes. Each call draws a new random value.
		/// </summary>
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (this.status.StoredAsset != null && (checkChance == false || this.CheckChance() == true))
			{
				// The status value entries must exist before they are indexed by the status
				// value's ID below.
				instance.InitStatusValues();
				if(this.percentMultiply)
				{
					// A multiplied percent is stored as a factor. 50 becomes 1.5, so two 50%
					// bonuses give 1.5 * 1.5 = 2.25, and -100 gives a factor of 0.
					instance.statusValue[this.status.StoredAsset.Settings.ID].percentMultiply *= (1 + this.bonus.GetValue()/100);
				}
				else
				{
					// Added percents are summed directly, so 50 + 50 gives 100.
					instance.statusValue[this.status.StoredAsset.Settings.ID].percentAdd += this.bonus.GetValue();
				}
				return true;
			}
			return false;
		}
	}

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
				// The cast truncates the random float toward zero: 2.9 adds 2 and -2.9 adds -2.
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
		/// Accumulated bonus for one status value. Clear restores these defaults, and HasBonus
		/// tests against them as the neutral state.
		/// </summary>
		public int value = 0;
		public float percentAdd = 0;
		public float percentMultiply = 1;

		/// <summary>
		/// Change values are neutral at 100, not at 0.
		/// </summary>
		public float positiveChange = 100;
		public float negativeChange = 100;

		public StatusValueBonusInstance()
		{}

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
			// Added and multiplied percents combine as (1 + add/100) * multiply. For example, add
			// 50 with multiply 1.5 gives 1.5 * 1.5 = 2.25.
			return (1.0 + this.percentAdd/100.0) * this.percentMultiply;
		}

		public bool HasBonus()
		{
			// Floats are compared exactly, so any deviation from the neutral defaults counts as a
			// bonus.
			return (this.value != 0 || this.percentAdd != 0 || this.percentMultiply != 1 || this.positiveChange != 100 || this.negativeChange != 100);
		}

		/// <summary>
		/// other must not be null.
		/// </summary>
		public virtual bool IsEqual(StatusValueBonusInstance other)
		{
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

		public void LoadGame(DataObject data)
		{
			// Null data leaves every field as it was.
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
	/// Per-status-value override of the general factor. The default of 1 leaves the values
	/// unchanged.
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

		public virtual float GetBaseFactor(Combatant combatant)
		{
			return this.factor.GetValue(combatant.Call);
		}

		/// <summary>
		/// The first entry matching the status wins. If none matches, baseFactor is returned.
		/// </summary>
		public virtual float GetFactor(Combatant combatant, StatusValueSetting status, float baseFactor)
		{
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
		/// Returns one factor per status value, indexed by status value ID, with the base factor as
		/// the default. Entries without a selected asset are ignored, and for duplicate entries the
		/// later one overwrites the earlier.
		/// </summary>
		public virtual float[] GetFactors(Combatant combatant)
		{
			var baseFactor = this.factor.GetValue(combatant.Call);
			var ret = ArrayHelper.CreateArray<float>(ORK.StatusValues.Count, baseFactor);
			for(var i=0; i<this.statusFactor.Length; ++i)
			{
				if(this.statusFactor[i].status.StoredAsset != null)
				{
					ret[this.statusFactor[i].status.StoredAsset.Settings.ID] = this.statusFactor[i].factor.GetValue(combatant.Call);
				}
			}
			return ret;
		}
	}
}
