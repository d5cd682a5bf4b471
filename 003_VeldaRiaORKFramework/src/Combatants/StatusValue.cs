using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A combatant's instance of a status value: its base value, current value and bounds.
	/// Changes stay within the bounds; reaching the death value of a consumable kills the combatant,
	/// reaching the next level's experience levels up.
	/// </summary>
	public class StatusValue : ISaveData
	{
		/// <summary>
		/// The status value's setting.
		/// </summary>
		protected StatusValueSetting setting;

		/// <summary>
		/// The combatant owning the status value.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The base value (normal status values, without bonuses).
		/// </summary>
		protected int baseValue = 0;

		/// <summary>
		/// The current value.
		/// </summary>
		protected int value = 0;

		/// <summary>
		/// The minimum value.
		/// </summary>
		protected int minValue = 0;

		/// <summary>
		/// The maximum value.
		/// </summary>
		protected int maxValue = int.MaxValue;

		/// <summary>
		/// The displayed minimum value (experience: the current level's value).
		/// </summary>
		protected int displayMinValue = 0;

		/// <summary>
		/// The displayed maximum value (experience: the next level's value).
		/// </summary>
		protected int displayMaxValue = 0;

		/// <summary>
		/// The displayed value, counting to the value when the setting counts to value.
		/// </summary>
		protected float displayValue = 0;

		/// <summary>
		/// Counts the displayed value to the value.
		/// </summary>
		protected StatusValueFader fader;

		/// <summary>
		/// The changed state (last changes).
		/// </summary>
		protected StatusValueChangedState changedState;

		/// <summary>
		/// The class whose experience this class level status value shows.
		/// </summary>
		protected ClassShortcut classLevelClass;

		/// <summary>
		/// Blocks forwarding class experience to the combatant's classes.
		/// </summary>
		protected bool blockClassExpForward = false;

		/// <summary>
		/// The value changed event.
		/// </summary>
		protected NotifyStatusValueChanged valueChangedHandler;

		/// <summary>
		/// The simple changed event.
		/// </summary>
		protected Notify simpleChangedHandler;

		/// <summary>
		/// The value bar changed event.
		/// </summary>
		protected Notify valueBarChangedHandler;

		/// <summary>
		/// Creates the status value of a combatant.
		/// </summary>
		/// <param name="setting">The status value's setting.</param>
		/// <param name="owner">The combatant.</param>
		public StatusValue(StatusValueSetting setting, Combatant owner)
		{
			this.setting = setting;
			this.owner = owner;
			this.minValue = setting.minValue;
			this.maxValue = setting.maxValue;
			if (this.setting.useChangedState)
			{
				this.changedState = new StatusValueChangedState(this);
			}
			if (this.setting.countToValue)
			{
				this.fader = new StatusValueFader(this);
			}
		}

		#region Events
		/// <summary>
		/// Fired when the value changed, with the change.
		/// </summary>
		public event NotifyStatusValueChanged ValueChanged
		{
			add { this.valueChangedHandler += value; }
			remove { this.valueChangedHandler -= value; }
		}

		/// <summary>
		/// Fired when the value changed.
		/// </summary>
		public event Notify SimpleChanged
		{
			add { this.simpleChangedHandler += value; }
			remove { this.simpleChangedHandler -= value; }
		}

		/// <summary>
		/// Fired when the displayed value (of value bars) changed.
		/// </summary>
		public event Notify ValueBarChanged
		{
			add { this.valueBarChangedHandler += value; }
			remove { this.valueBarChangedHandler -= value; }
		}

		/// <summary>
		/// Fires the changed events.
		/// </summary>
		/// <param name="change">The change.</param>
		protected virtual void FireChanged(int change)
		{
			if (this.valueChangedHandler != null)
			{
				this.valueChangedHandler(this.owner, this, change);
			}
			if (this.simpleChangedHandler != null)
			{
				this.simpleChangedHandler();
			}
			this.FireValueBarChanged();
			if (this.owner.UI != null)
			{
				this.owner.UI.MarkChange();
			}
		}

		/// <summary>
		/// Fires the value bar changed event.
		/// </summary>
		protected virtual void FireValueBarChanged()
		{
			if (this.valueBarChangedHandler != null)
			{
				this.valueBarChangedHandler();
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the status value's setting.
		/// </summary>
		public StatusValueSetting Setting
		{
			get { return this.setting; }
		}

		/// <summary>
		/// Gets the combatant owning the status value.
		/// </summary>
		public Combatant Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// Gets the ID of the status value's setting.
		/// </summary>
		public int ID
		{
			get { return this.setting.ID; }
		}

		/// <summary>
		/// Gets the changed state, or null if the status value doesn't use it.
		/// </summary>
		public StatusValueChangedState ChangedState
		{
			get { return this.changedState; }
		}

		/// <summary>
		/// Gets the real value (the value without counting display).
		/// </summary>
		public int RealValue
		{
			get { return this.value; }
		}

		/// <summary>
		/// Gets or sets the class whose experience this class level status value shows.
		/// </summary>
		public ClassShortcut ClassLevelClass
		{
			get { return this.classLevelClass; }
			set { this.classLevelClass = value; }
		}

		/// <summary>
		/// Gets or sets if class experience isn't forwarded to the combatant's classes.
		/// </summary>
		public bool BlockClassExpForward
		{
			get { return this.blockClassExpForward; }
			set { this.blockClassExpForward = value; }
		}

		/// <summary>
		/// True if normal status value.
		/// </summary>
		public bool IsNormal()
		{
			return this.setting.IsNormal();
		}

		/// <summary>
		/// True if consumable status value.
		/// </summary>
		public bool IsConsumable()
		{
			return this.setting.IsConsumable();
		}

		/// <summary>
		/// True if experience status value.
		/// </summary>
		public bool IsExperience()
		{
			return this.setting.IsExperience();
		}

		/// <summary>
		/// True if a normal status value calculated by a formula.
		/// </summary>
		public bool IsCombined()
		{
			return this.setting.IsNormal() && this.setting.combined;
		}

		/// <summary>
		/// True if the experience raises the combatant's level.
		/// </summary>
		public bool IsBaseLevel()
		{
			return this.setting.IsExperience() && ExperienceType.Level == this.setting.expType;
		}

		/// <summary>
		/// True if the experience raises the class level.
		/// </summary>
		public bool IsClassLevel()
		{
			return this.setting.IsExperience() && ExperienceType.ClassLevel == this.setting.expType;
		}

		/// <summary>
		/// True if an experience that raises no level.
		/// </summary>
		public bool IsNoneLevel()
		{
			return this.setting.IsExperience() && ExperienceType.None == this.setting.expType;
		}
		#endregion

		#region Values
		/// <summary>
		/// Gets the current value.
		/// </summary>
		public int GetValue()
		{
			return this.value;
		}

		/// <summary>
		/// Gets the base value (normal status values without bonuses, else the value).
		/// </summary>
		public int GetBaseValue()
		{
			return this.IsNormal() ? this.baseValue : this.value;
		}

		/// <summary>
		/// Gets a value of the status value.
		/// </summary>
		/// <param name="type">The value.</param>
		public int GetTypeValue(StatusValueGetValue type)
		{
			if (StatusValueGetValue.MinValue == type || StatusValueGetValue.PreviewMinValue == type)
			{
				return this.GetMinValue();
			}
			else if (StatusValueGetValue.MaxValue == type)
			{
				return this.GetMaxValue();
			}
			else if (StatusValueGetValue.PreviewValue == type)
			{
				return this.GetPreviewValue(true);
			}
			else if (StatusValueGetValue.PreviewMaxValue == type)
			{
				return this.GetPreviewMaxValue();
			}
			return this.value;
		}

		/// <summary>
		/// Gets the value in percent of the range between minimum and maximum value.
		/// </summary>
		public float Percent
		{
			get
			{
				int min = this.GetMinValue();
				int max = this.GetMaxValue();
				return max > min ? (this.value - min) * 100.0f / (max - min) : 100.0f;
			}
		}

		/// <summary>
		/// Limits a value to the bounds of the status value.
		/// </summary>
		/// <param name="value">The value.</param>
		public int GetValueInBounds(int value)
		{
			return this.Limit(value);
		}

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		public int GetMinValue()
		{
			if (this.IsNormal() && this.setting.useOtherMinMax && this.setting.otherMin.StoredAsset != null)
			{
				return this.owner.Status.Get(this.setting.otherMin.StoredAsset.Settings).GetValue();
			}
			return this.minValue;
		}

		/// <summary>
		/// Gets the maximum value (consumables: their maximum status value's value).
		/// </summary>
		public int GetMaxValue()
		{
			if (this.IsConsumable() && this.setting.maxStatus.StoredAsset != null)
			{
				return this.owner.Status.Get(this.setting.maxStatus.StoredAsset.Settings).GetValue();
			}
			else if (this.IsNormal() && this.setting.useOtherMinMax && this.setting.otherMax.StoredAsset != null)
			{
				return this.owner.Status.Get(this.setting.otherMax.StoredAsset.Settings).GetValue();
			}
			return this.maxValue;
		}

		/// <summary>
		/// Gets how much can be consumed from the value (e.g. by a barrier), i.e. the value above the minimum.
		/// </summary>
		public int GetConsumePotential()
		{
			return this.value - this.GetMinValue();
		}

		/// <summary>
		/// Gets the start value of the status value for the owner (the combatant's start value or the setting's).
		/// </summary>
		public int GetStartValue()
		{
			int start = this.setting.startValue;
			ValueSetter setIn = this.setting.startSetIn;
			for (int i = 0; i < this.owner.Setting.startValue.Length; i++)
			{
				if (this.owner.Setting.startValue[i].status.Is(this.setting))
				{
					start = this.owner.Setting.startValue[i].startValue;
					setIn = this.owner.Setting.startValue[i].setIn;
					break;
				}
			}
			if (ValueSetter.Percent == setIn)
			{
				return (int)(this.GetMaxValue() * start / 100.0f);
			}
			return start;
		}

		/// <summary>
		/// Initializes the value (and base value), within the bounds, without notifications.
		/// </summary>
		/// <param name="value">The value.</param>
		public void InitValue(int value)
		{
			this.baseValue = value;
			this.value = value;
			this.CheckBounds(false, false);
			this.displayValue = this.value;
			this.FireChanged(0);
		}

		/// <summary>
		/// Limits a value to the bounds.
		/// </summary>
		/// <param name="value">The value.</param>
		protected int Limit(int value)
		{
			int min = this.GetMinValue();
			int max = this.GetMaxValue();
			if (value < min)
			{
				return min;
			}
			else if (value > max)
			{
				return max;
			}
			return value;
		}

		/// <summary>
		/// Keeps base value and value within their bounds, optionally checking death and level up.
		/// </summary>
		/// <param name="checkDeath">True, if the combatant's death is checked.</param>
		/// <param name="checkLevelUp">True, if a level up is checked.</param>
		public void CheckBounds(bool checkDeath, bool checkLevelUp)
		{
			int old = this.value;
			this.value = this.Limit(this.value);
			if (this.IsNormal())
			{
				this.baseValue = this.Limit(this.baseValue);
			}
			if (old != this.value)
			{
				this.UpdateDisplay(old);
				this.FireChanged(this.value - old);
			}
			if (checkDeath)
			{
				this.CheckDeath();
			}
			if (checkLevelUp)
			{
				this.CheckLevelUp();
			}
		}

		/// <summary>
		/// True if the value reached the death value of the status value.
		/// </summary>
		public bool IsDeathValue()
		{
			if (this.IsConsumable())
			{
				if (StatusValueDeathType.OnMinimum == this.setting.deathOn)
				{
					return this.value <= this.GetMinValue();
				}
				else if (StatusValueDeathType.OnMaximum == this.setting.deathOn)
				{
					return this.value >= this.GetMaxValue();
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the combatant's death.
		/// </summary>
		protected void CheckDeath()
		{
			if (this.IsConsumable() && StatusValueDeathType.None != this.setting.deathOn)
			{
				this.owner.Status.CheckDeath();
			}
		}

		/// <summary>
		/// Checks the level up of the combatant (level experience) or its classes (class level experience).
		/// </summary>
		protected void CheckLevelUp()
		{
			if (this.IsBaseLevel())
			{
				this.owner.Status.CheckLevelUp();
			}
			else if (this.IsClassLevel())
			{
				if (this.classLevelClass != null)
				{
					this.classLevelClass.CheckLevelUp(this.setting);
				}
				else
				{
					this.owner.Class.CheckLevelUp(this.setting);
				}
			}
		}

		/// <summary>
		/// Changes the value by an amount, within the bounds.
		/// </summary>
		/// <param name="change">The change.</param>
		/// <param name="isCritical">True, if a critical change.</param>
		/// <param name="checkDeath">True, if the combatant's death is checked.</param>
		/// <param name="checkLevelUp">True, if a level up is checked.</param>
		/// <param name="ignoreLimit">True, if the damage/refresh limits are ignored.</param>
		/// <param name="ignoreBarrier">True, if barriers don't consume the change.</param>
		/// <param name="showFlyingText">True, if a flying text is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <param name="source">The source of the change.</param>
		public void AddValue(int change, bool isCritical, bool checkDeath, bool checkLevelUp,
			bool ignoreLimit, bool ignoreBarrier, bool showFlyingText, bool showConsole, StatusValueChangeSource source = null)
		{
			if (this.IsConsumable() && !ignoreLimit)
			{
				IDataCall call = source != null && source.combatant != null ?
					(IDataCall)new DataCall(source.combatant, this.owner) : this.owner.Call;
				if (change < 0 && this.setting.useDamageLimit)
				{
					int limit = (int)this.setting.damageLimit.GetValue(call);
					if (-change > limit)
					{
						change = -limit;
					}
				}
				else if (change > 0 && this.setting.useRefreshLimit)
				{
					int limit = (int)this.setting.refreshLimit.GetValue(call);
					if (change > limit)
					{
						change = limit;
					}
				}
			}
			if (change < 0 && !ignoreBarrier && this.IsConsumable())
			{
				for (int i = 0; i < this.setting.barrier.Length; i++)
				{
					this.setting.barrier[i].Consume(this.owner, ref change, isCritical, checkDeath, checkLevelUp,
						ignoreLimit, showFlyingText, showConsole, source);
				}
			}

			int old = this.value;
			this.value = this.Limit(this.value + change);
			int realChange = this.value - old;

			if (this.IsClassLevel() && !this.blockClassExpForward && realChange != 0)
			{
				this.owner.Class.AddClassExperience(realChange);
			}
			if (this.classLevelClass != null && this.owner.Status.Get(this.setting) != this)
			{
				this.owner.Status.Get(this.setting).ClassExperienceChanged(this.classLevelClass, realChange);
			}
			this.Changed(old, change, realChange, isCritical, showFlyingText, showConsole, source,
				this.setting.consoleIncrease, this.setting.consoleDecrease);

			if (checkDeath)
			{
				this.CheckDeath();
			}
			if (checkLevelUp)
			{
				this.CheckLevelUp();
			}
		}

		/// <summary>
		/// Changes the value by an amount, within the bounds (the access used by the other parts).
		/// </summary>
		/// <param name="ignoreStatusChangeModifier">True, if the combatant's status change modifiers aren't
		/// used on the change (the default: the change is final, e.g. a cost or already modified).</param>
		/// <param name="onlyBaseValue">True, if only the base value of a normal status value is changed.</param>
		/// <param name="notSource">True, if the change isn't done by its source (the source isn't passed on).</param>
		public void AddValueAccess(int change, bool isCritical = false, bool checkDeath = false, bool checkLevelUp = false,
			bool ignoreLimit = false, bool ignoreBarrier = false, bool showFlyingText = false, bool showConsole = false,
			StatusValueChangeSource changeSource = null, bool ignoreStatusChangeModifier = true,
			bool onlyBaseValue = false, bool notSource = false)
		{
			if (!ignoreStatusChangeModifier)
			{
				change = Mathf.RoundToInt(change * (change > 0 ?
					this.owner.Status.GetPositiveChangeModifier(this.setting) :
					this.owner.Status.GetNegativeChangeModifier(this.setting)) / 100f);
			}
			if (onlyBaseValue)
			{
				this.AddBaseValueAccess(change);
			}
			else
			{
				this.AddValue(change, isCritical, checkDeath, checkLevelUp,
					ignoreLimit, ignoreBarrier, showFlyingText, showConsole, notSource ? null : changeSource);
			}
		}

		/// <summary>
		/// Sets the value, within the bounds; checks death and level up.
		/// </summary>
		/// <param name="value">The new value.</param>
		/// <param name="isCritical">True, if a critical change.</param>
		/// <param name="ignoreLimit">True, if the limits are ignored.</param>
		/// <param name="ignoreBarrier">True, if barriers are ignored.</param>
		/// <param name="showFlyingText">True, if a flying text is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <param name="changeSource">The source of the change.</param>
		/// <param name="onlyBaseValue">True, if only the base value of a normal status value is set.</param>
		public void SetValueAccess(int value, bool isCritical = false, bool ignoreLimit = false, bool ignoreBarrier = false,
			bool showFlyingText = false, bool showConsole = false, StatusValueChangeSource changeSource = null,
			bool onlyBaseValue = false)
		{
			if (onlyBaseValue)
			{
				this.SetBaseValueAccess(value);
				return;
			}
			int old = this.value;
			this.value = this.Limit(value);
			if (this.IsNormal())
			{
				this.baseValue = this.value;
			}
			this.Changed(old, value - old, this.value - old, isCritical, showFlyingText, showConsole, changeSource,
				this.setting.consoleSet, this.setting.consoleSet);
			this.CheckDeath();
			this.CheckLevelUp();
		}

		/// <summary>
		/// Changes the base value of a normal status value (within the bounds) and recalculates the status.
		/// </summary>
		/// <param name="change">The change.</param>
		public void AddBaseValueAccess(int change)
		{
			this.SetBaseValueAccess(this.baseValue + change);
		}

		/// <summary>
		/// Sets the base value of a normal status value (within the bounds) and recalculates the status.
		/// </summary>
		/// <param name="value">The new base value.</param>
		public void SetBaseValueAccess(int value)
		{
			if (this.IsNormal())
			{
				this.baseValue = this.Limit(value);
				this.owner.Status.MarkResetStatus();
			}
		}

		/// <summary>
		/// Sets the value of a normal status value from its base value and bonuses (used when the status is reset).
		/// </summary>
		/// <param name="value">The new value.</param>
		public void SetBonusValue(int value)
		{
			int old = this.value;
			this.value = this.Limit(value);
			if (old != this.value)
			{
				this.UpdateDisplay(old);
				this.FireChanged(this.value - old);
			}
		}

		/// <summary>
		/// Handles a done change: changed state, display, flying text, console, schematics and events.
		/// </summary>
		protected void Changed(int old, int change, int realChange, bool isCritical, bool showFlyingText,
			bool showConsole, StatusValueChangeSource source, ConsoleTextStatusValue increase, ConsoleTextStatusValue decrease)
		{
			if (this.changedState != null)
			{
				this.changedState.LastChange(realChange);
			}
			if (showFlyingText && !this.owner.Setting.blockNotificationsStatusValue)
			{
				StatusValueFlyingTextSettings flyingText = AlliedStateSettings<StatusValueFlyingTextSettings>.GetForCombatant(
					this.owner, this.setting.flyingText);
				if (flyingText != null)
				{
					flyingText.ShowFlyingText(this.owner, this.setting, change, realChange, isCritical, source);
				}
			}
			if (showConsole && (realChange != 0 || !this.setting.consoleIgnoreZeroDamage))
			{
				ConsoleTextStatusValue text = change < 0 ? decrease : increase;
				if (text != null)
				{
					text.Print(this.owner, this.setting, realChange);
				}
			}
			for (int i = 0; i < this.setting.changeSchematic.Length; i++)
			{
				this.setting.changeSchematic[i].StartSchematic(change, old, this.value, isCritical, false, source, this.owner);
			}
			this.UpdateDisplay(old);
			this.FireChanged(realChange);
			if (realChange != 0)
			{
				this.owner.Status.StatusValueChanged(this, realChange);
			}
		}

		/// <summary>
		/// Adds a previewed change (e.g. of a battle action) to the change array, within the bounds.
		/// </summary>
		/// <param name="change">The change.</param>
		/// <param name="changes">The previewed changes of all status values.</param>
		/// <param name="ignoreBarrier">True, if barriers don't consume the change.</param>
		public void AddValuePreview(int change, ref int[] changes, bool ignoreBarrier)
		{
			if (change < 0 && !ignoreBarrier && this.IsConsumable())
			{
				for (int i = 0; i < this.setting.barrier.Length; i++)
				{
					this.setting.barrier[i].ConsumePreview(this.owner, ref change, ref changes);
				}
			}
			changes[this.ID] = this.Limit(this.value + changes[this.ID] + change) - this.value;
		}
		#endregion

		#region Class level
		/// <summary>
		/// Called when the class the class level status value shows changed: shows the new class's experience.
		/// </summary>
		/// <param name="oldClass">The previous class.</param>
		/// <param name="newClass">The new class.</param>
		public void ClassChanged(ClassShortcut oldClass, ClassShortcut newClass)
		{
			this.classLevelClass = newClass;
			int old = this.value;
			this.value = newClass != null && newClass.Experience != null ? newClass.Experience.GetValue() : this.GetMinValue();
			this.UpdateDisplayMinMax();
			this.displayValue = this.value;
			this.FireChanged(this.value - old);
		}

		/// <summary>
		/// Called when the experience of the class the combatant's class level status value shows changed.
		/// </summary>
		/// <param name="levelClass">The class.</param>
		/// <param name="change">The change.</param>
		public void ClassExperienceChanged(ClassShortcut levelClass, int change)
		{
			if (this.classLevelClass == levelClass && levelClass.Experience != null)
			{
				int old = this.value;
				this.value = levelClass.Experience.GetValue();
				this.UpdateDisplay(old);
				this.FireChanged(this.value - old);
			}
		}
		#endregion

		#region Display
		/// <summary>
		/// Updates the displayed minimum and maximum value (experience: the current and next level's values).
		/// </summary>
		public void UpdateDisplayMinMax()
		{
			this.displayMinValue = this.GetMinValue();
			this.displayMaxValue = this.GetMaxValue();
			if (this.IsExperience())
			{
				StatusDevelopment development = null;
				int level = 0;
				bool isBaseLevel = true;
				if (this.IsClassLevel())
				{
					ClassShortcut levelClass = this.classLevelClass != null ? this.classLevelClass : this.owner.Class.Current;
					if (levelClass != null)
					{
						development = levelClass.Settings.Development;
						level = levelClass.Level;
					}
					isBaseLevel = false;
				}
				else if (this.IsBaseLevel() || !this.setting.expNoneClassDev)
				{
					development = this.owner.Status.Development;
					level = this.owner.Status.Level;
				}
				if (development != null)
				{
					if (!this.setting.expFromMinimum)
					{
						this.displayMinValue = development.GetValueAtLevel(this.owner, this.setting, level, isBaseLevel, false);
					}
					if (!this.IsNoneLevel() || NoneExperienceMaxType.NextLevel == this.setting.expNoneMaxType)
					{
						this.displayMaxValue = development.GetValueAtLevel(this.owner, this.setting, level + 1, isBaseLevel, false);
					}
					else if (NoneExperienceMaxType.CurrentLevel == this.setting.expNoneMaxType)
					{
						this.displayMaxValue = development.GetValueAtLevel(this.owner, this.setting, level, isBaseLevel, false);
					}
				}
			}
			this.FireValueBarChanged();
		}

		/// <summary>
		/// Starts counting the displayed value to the value.
		/// </summary>
		/// <param name="old">The previous value.</param>
		protected void UpdateDisplay(int old)
		{
			if (this.fader != null && old != this.value)
			{
				this.fader.Start(this.displayValue, this.value, this.displayMinValue, this.displayMaxValue);
			}
			else
			{
				this.displayValue = this.value;
			}
		}

		/// <summary>
		/// Keeps the count time running (or not) when the value changes while counting.
		/// </summary>
		/// <param name="continueTime">True, if the count time continues.</param>
		public void ContinueFadeTime(bool continueTime)
		{
			if (this.fader != null)
			{
				this.fader.ContinueTime = continueTime;
			}
		}

		/// <summary>
		/// Counts the displayed value to the value.
		/// </summary>
		/// <param name="time">The time since the last tick.</param>
		public void Tick(float time)
		{
			if (this.fader != null && this.fader.IsFading)
			{
				this.fader.Tick(ref this.displayValue, time);
				this.fader.CheckMinMax(ref this.displayValue);
				this.FireValueBarChanged();
			}
			if (this.changedState != null)
			{
				this.changedState.TickChanged();
			}
		}

		/// <summary>
		/// Gets the displayed value (counting to the value when the setting counts to value).
		/// </summary>
		public int GetDisplayValue()
		{
			return this.setting.realValueCount ? this.value : (int)this.displayValue;
		}

		/// <summary>
		/// Gets the displayed value for value bars (smooth counting when the setting counts smooth bars).
		/// </summary>
		public float GetDisplayValueForBar()
		{
			return this.setting.countSmoothBars ? this.displayValue : (int)this.displayValue;
		}

		/// <summary>
		/// Gets the displayed minimum value.
		/// </summary>
		public int GetDisplayMinValue()
		{
			return this.IsExperience() ? this.displayMinValue : this.GetMinValue();
		}

		/// <summary>
		/// Gets the displayed maximum value.
		/// </summary>
		public int GetDisplayMaxValue()
		{
			return this.IsExperience() ? this.displayMaxValue : this.GetMaxValue();
		}
		#endregion

		#region Preview
		/// <summary>
		/// Gets the previewed value (the lower previewed value of a change range), the value without a preview.
		/// </summary>
		/// <param name="limit">True, if limited to the bounds.</param>
		public int GetPreviewValue(bool limit)
		{
			if (!this.owner.Status.PreviewAvailable)
			{
				return this.value;
			}
			int preview = this.owner.Status.Preview.statusChanges.statusValueMin[this.ID];
			return limit ? this.Limit(preview) : preview;
		}

		/// <summary>
		/// Gets the upper previewed value of a change range, the value without a preview.
		/// </summary>
		/// <param name="limit">True, if limited to the bounds.</param>
		public int GetPreviewValueMax(bool limit)
		{
			if (!this.owner.Status.PreviewAvailable)
			{
				return this.value;
			}
			int preview = this.owner.Status.Preview.statusChanges.statusValueMax[this.ID];
			return limit ? this.Limit(preview) : preview;
		}

		/// <summary>
		/// Gets the previewed maximum value (consumables: the previewed value of their maximum status value).
		/// </summary>
		public int GetPreviewMaxValue()
		{
			if (this.IsConsumable() && this.setting.maxStatus.StoredAsset != null)
			{
				return this.owner.Status.Get(this.setting.maxStatus.StoredAsset.Settings).GetPreviewValue(false);
			}
			return this.GetMaxValue();
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves the status value.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("baseValue", this.baseValue);
			data.Set("value", this.value);
			return data;
		}

		/// <summary>
		/// Loads the status value.
		/// </summary>
		/// <param name="data">The saved data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("baseValue", ref this.baseValue);
				data.Get("value", ref this.value);
				this.displayValue = this.value;
				this.UpdateDisplayMinMax();
				this.FireChanged(0);
			}
		}
		#endregion
	}
}
