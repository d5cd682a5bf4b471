/*
 * Wraps one chosen bonus kind for editing and saving: the type string names a concrete
 * BaseBonusType and settings holds an instance of it, and EditorAutoSetup and Create keep the two
 * in step. Upgrade turns data in an older flat layout, made of named float fields and arrays, into
 * an array of these selections, adding entries only for values that are set. ToString and
 * GetFoldoutInfo both show the text of the wrapped settings.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	public class StatusBonusSelection : BaseData, IFoldoutInfo
	{
		[EditorHelp("Status Bonus", "Select which type of status bonus will be used:", "")]
		[EditorInfo(settingBaseType=typeof(BaseBonusType), settingAutoSetup="settings")]
		public string type = typeof(StatusValueBonusType).ToString();

		[EditorSeparator]
		public BaseBonusType settings = new StatusValueBonusType();

		public StatusBonusSelection()
		{}

		/// <summary>
		/// When settings is missing or no longer matches type, creates an instance of the named
		/// type and copies the previous data into it, so shared fields survive a type switch. A
		/// name that does not give a BaseBonusType falls back to StatusValueBonusType.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if(this.settings == null || this.settings.IsType(this.type) == false)
			{
				// Captured before settings is replaced; it is null when there were no earlier
				// settings.
				var lastData = (this.settings != null ? this.settings.GetData() : null);
				var temp = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseBonusType));
				if(temp is BaseBonusType)
				{
					this.settings = (BaseBonusType)temp;
					this.settings.SetData(lastData);
				}
				else
				{
					this.settings = new StatusValueBonusType();
					this.settings.SetData(lastData);
					// Resets type to the fallback's name so the next call finds a match and does
					// not rebuild settings again.
					this.type = this.settings.GetType().ToString();
				}
			}
		}
		
		public virtual string GetFoldoutInfo()
		{
			return this.ToString();
		}

		public override string ToString()
		{
			// Needs settings to be non-null; both the constructor and Create set it.
			return this.settings.ToString();
		}

		/// <summary>
		/// Each legacy key is read into a local that is first reset to zero or false, so a missing
		/// key counts as unset and does not inherit the previous key's value. Only exact zero is
		/// dropped and negative values are kept: hitBonus 5 with counterBonus absent gives one
		/// HitChanceBonusType holding 5.
		/// </summary>
		public static StatusBonusSelection[] Upgrade(DataObject data)
		{
			var list = new System.Collections.Generic.List<StatusBonusSelection>();
			var floatValue = 0.0f;
			var intValue = 0;
			var boolValue = false;
			data.Get("hitBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new HitChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("counterBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new CounterChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("criticalBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new CriticalChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("blockBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new BlockChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("escapeBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new EscapeChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("walkBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new WalkSpeedBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("runBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new RunSpeedBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("sprintBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new SprintSpeedBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("itemStealBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new ItemStealChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("currencyStealBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new CurrencyStealChanceBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("itemLimitBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new ItemLimitBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("inventorySlotBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new InventorySlotBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("randomBattleBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new RandomBattleFactorBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("expFactorBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new ExperienceFactorBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			floatValue = 0.0f;
			data.Get("gridMoveRangeBonus", ref floatValue);
			if (floatValue != 0)
			{
				var temp = new GridMoveRangeBonusType();
				temp.bonus = floatValue;
				list.Add(StatusBonusSelection.Create(temp));
			}
			// Each statusBonus entry can give two selections: a flat one when its int bonus is
			// non-zero and a percent one when bonusPercent is non-zero. Both load the whole entry
			// through SetData, so an entry with bonus 10 and bonusPercent 0 gives only a
			// StatusValueBonusType.
			var dataList = data.GetFileArray("statusBonus");
			if(dataList != null)
			{
				for(var i=0; i<dataList.Length; ++i)
				{
					// Reset for each entry so that an entry without a bonus key reads as 0 instead
					// of the previous entry's value.
					intValue = 0;
					dataList[i].Get("bonus", ref intValue);
					if (intValue != 0)
					{
						var temp = new StatusValueBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
					floatValue = 0.0f;
					dataList[i].Get("bonusPercent", ref floatValue);
					if (floatValue != 0)
					{
						var temp = new StatusValuePercentBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
				}
			}
			// These entries are converted with no zero check, so each one gives exactly one
			// StatusValueChangeModifierBonusType.
			dataList = data.GetFileArray("statusChangeModifier");
			if (dataList != null)
			{
				for (var i = 0; i < dataList.Length; ++i)
				{
					var temp = new StatusValueChangeModifierBonusType();
					temp.SetData(dataList[i]);
					list.Add(StatusBonusSelection.Create(temp));
				}
			}
			// A non-zero bonus gives an additive entry and a true changeFactor gives a factor
			// entry, so one stored entry can give none, one or two selections.
			dataList = data.GetFileArray("attackModifierBonus");
			if(dataList != null)
			{
				for(var i=0; i<dataList.Length; ++i)
				{
					floatValue = 0.0f;
					dataList[i].Get("bonus", ref floatValue);
					if (floatValue != 0)
					{
						var temp = new AttackModifierBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
					boolValue = false;
					dataList[i].Get("changeFactor", ref boolValue);
					if (boolValue == true)
					{
						var temp = new AttackModifierFactorBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
				}
			}
			// Uses the same split as the attack modifier entries above, but builds the defence
			// types.
			dataList = data.GetFileArray("defenceModifierBonus");
			if(dataList != null)
			{
				for(var i=0; i<dataList.Length; ++i)
				{
					floatValue = 0.0f;
					dataList[i].Get("bonus", ref floatValue);
					if (floatValue != 0)
					{
						var temp = new DefenceModifierBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
					boolValue = false;
					dataList[i].Get("changeFactor", ref boolValue);
					if (boolValue == true)
					{
						var temp = new DefenceModifierFactorBonusType();
						temp.SetData(dataList[i]);
						list.Add(StatusBonusSelection.Create(temp));
					}
				}
			}
			// Entries come out in reading order: the single-value bonuses first, then status,
			// change modifier, attack and defence entries.
			return list.ToArray();
		}

		/// <summary>
		/// Sets type from the instance's runtime type so that EditorAutoSetup sees a match and
		/// keeps the given settings; a null argument throws at GetType.
		/// </summary>
		public static StatusBonusSelection Create(BaseBonusType settings)
		{
			var ret = new StatusBonusSelection();
			ret.settings = settings;
			ret.type = ret.settings.GetType().ToString();
			return ret;
		}
	}
}
