using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant status: the status values, level, attack and defence modifiers, bonuses,
	/// status effects and the death state of a combatant.
	/// </summary>
	public class CombatantStatus : ISaveData
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The status values, indexed by the status value's ID.
		/// </summary>
		protected StatusValue[] statusValue = new StatusValue[0];

		/// <summary>
		/// The attack modifiers, indexed by the modifier's ID.
		/// </summary>
		protected AttackModifierValues[] attackModifier = new AttackModifierValues[0];

		/// <summary>
		/// The defence modifiers, indexed by the modifier's ID.
		/// </summary>
		protected DefenceModifierValues[] defenceModifier = new DefenceModifierValues[0];

		/// <summary>
		/// The defence modifier IDs, indexed by the modifier's ID.
		/// </summary>
		protected DefenceModifierID[] defenceModifierID = new DefenceModifierID[0];

		/// <summary>
		/// The status effects.
		/// </summary>
		protected CombatantEffects effects;

		/// <summary>
		/// The combined bonuses of the combatant (setting, class, equipment, abilities, effects).
		/// </summary>
		protected StatusPreviewInformation bonus;

		/// <summary>
		/// The status preview (e.g. of a selected action or equipment), null if no preview is shown.
		/// </summary>
		protected StatusPreview statusPreview;

		/// <summary>
		/// The attack modifier traits.
		/// </summary>
		protected ModifierTraits attackModifierTraits = new ModifierTraits();

		/// <summary>
		/// The defence modifier traits.
		/// </summary>
		protected ModifierTraits defenceModifierTraits = new ModifierTraits();

		/// <summary>
		/// The status development records of the base levels.
		/// </summary>
		protected Dictionary<int, StatusDevelopmentRecord> devSV;

		/// <summary>
		/// The status values in changed state.
		/// </summary>
		protected List<StatusValueChangedState> changedValues = new List<StatusValueChangedState>();

		/// <summary>
		/// The level.
		/// </summary>
		protected int level = 1;

		/// <summary>
		/// The death state.
		/// </summary>
		protected CombatantDeathState deathState = CombatantDeathState.Alive;

		/// <summary>
		/// The status is recalculated in the next tick.
		/// </summary>
		protected bool markResetStatus = false;

		/// <summary>
		/// The status bounds are checked in the next tick.
		/// </summary>
		protected bool markStatusBoundsCheck = false;

		/// <summary>
		/// True while the status is recalculated.
		/// </summary>
		protected bool inReset = false;

		/// <summary>
		/// Creates the status of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantStatus(Combatant owner)
		{
			this.owner = owner;
			this.effects = new CombatantEffects(owner);
		}

		#region Status values
		/// <summary>
		/// Gets the status value with the ID.
		/// </summary>
		/// <param name="index">The status value's ID.</param>
		public StatusValue this[int index]
		{
			get { return this.statusValue[index]; }
		}

		/// <summary>
		/// Gets the number of status values.
		/// </summary>
		public int Count
		{
			get { return this.statusValue.Length; }
		}

		/// <summary>
		/// Gets the status value of the setting, or null if the setting is null.
		/// </summary>
		/// <param name="setting">The status value's setting.</param>
		public StatusValue Get(StatusValueSetting setting)
		{
			if (setting != null && setting.ID >= 0 && setting.ID < this.statusValue.Length)
			{
				return this.statusValue[setting.ID];
			}
			return null;
		}

		/// <summary>
		/// Gets the status effects.
		/// </summary>
		public CombatantEffects Effects
		{
			get { return this.effects; }
		}

		/// <summary>
		/// Creates the status values and modifiers of all settings, with their minimum and maximum values.
		/// </summary>
		public virtual void InitMinMax()
		{
			this.statusValue = new StatusValue[ORK.StatusValues.Count];
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				this.statusValue[i] = new StatusValue(ORK.StatusValues.Get(i), this.owner);
			}
			this.attackModifier = new AttackModifierValues[ORK.AttackModifiers.Count];
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i] = new AttackModifierValues(ORK.AttackModifiers.Get(i), this.owner, 1.0f);
			}
			this.defenceModifier = new DefenceModifierValues[ORK.DefenceModifiers.Count];
			this.defenceModifierID = new DefenceModifierID[ORK.DefenceModifiers.Count];
			for (int i = 0; i < this.defenceModifier.Length; i++)
			{
				this.defenceModifier[i] = new DefenceModifierValues(ORK.DefenceModifiers.Get(i), this.owner, 1.0f);
				this.defenceModifierID[i] = new DefenceModifierID(ORK.DefenceModifiers.Get(i), this.owner);
			}
			this.bonus = new StatusPreviewInformation(this.owner);
		}

		/// <summary>
		/// Initializes the level and the status values of the level (status development or start values).
		/// </summary>
		/// <param name="level">The level.</param>
		public virtual void Init(int level)
		{
			this.level = level < 1 ? 1 : level;
			StatusDevelopment development = this.Development;
			if (development != null)
			{
				development.AdjustLevel(ref this.level);
				int max = development.GetMaxLevel(this.owner);
				if (this.level > max)
				{
					this.level = max;
				}
			}
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				StatusValue value = this.statusValue[i];
				if (value.IsNormal())
				{
					value.InitValue(development != null ?
						development.GetValueAtLevel(this.owner, value.Setting, this.level, true, true) :
						value.GetStartValue());
				}
				else if (value.IsExperience())
				{
					if (value.IsClassLevel())
					{
						ClassShortcut current = this.owner.Class.Current;
						value.InitValue(current != null && current.Experience != null ?
							current.Experience.GetValue() : value.Setting.minValue);
					}
					else if (development != null && value.Setting.initExpToLevel && !value.Setting.expFromMinimum)
					{
						value.InitValue(development.GetValueAtLevel(this.owner, value.Setting, this.level, true, false));
					}
					else
					{
						value.InitValue(value.Setting.minValue);
					}
					value.UpdateDisplayMinMax();
				}
			}
			this.owner.Events.FireLevelChanged();
		}

		/// <summary>
		/// Sets the consumable status values to their start values.
		/// </summary>
		public virtual void SetConsumableStartValues()
		{
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsConsumable())
				{
					this.statusValue[i].InitValue(this.statusValue[i].GetStartValue());
				}
			}
		}

		/// <summary>
		/// Called by a status value after its value changed: recalculates the combined values and fires the events.
		/// </summary>
		/// <param name="value">The status value.</param>
		/// <param name="change">The change.</param>
		public virtual void StatusValueChanged(StatusValue value, int change)
		{
			if (value.IsNormal() && !this.inReset)
			{
				this.MarkResetStatus();
			}
			this.owner.Object.NotifyStatusChanged(this.owner, value, change);
			this.owner.UI.NotifyStatusChanged(this.owner, value, change);
		}

		/// <summary>
		/// Adds a status value's changed state, it's ticked until its changed state ends.
		/// </summary>
		/// <param name="changedState">The changed state.</param>
		public virtual void AddChangedValue(StatusValueChangedState changedState)
		{
			if (!this.changedValues.Contains(changedState))
			{
				this.changedValues.Add(changedState);
			}
		}
		#endregion

		#region Bonuses and reset
		/// <summary>
		/// Marks the status for recalculation in the next tick.
		/// </summary>
		public virtual void MarkResetStatus()
		{
			this.markResetStatus = true;
		}

		/// <summary>
		/// Marks the status bounds for a check in the next tick.
		/// </summary>
		public virtual void MarkStatusBoundsCheck()
		{
			this.markStatusBoundsCheck = true;
		}

		/// <summary>
		/// Collects all bonuses of the combatant into the information.
		/// </summary>
		/// <param name="info">The information receiving the bonuses.</param>
		protected virtual void GetBonus(ref StatusPreviewInformation info)
		{
			this.owner.Setting.bonus.GetBonus(ref info);
			if (!this.owner.Setting.replaceDefaultBonuses)
			{
				ORK.Combatants.bonus.GetBonus(ref info);
			}
			this.owner.Class.GetStatusChanges(ref info);
			this.owner.Equipment.GetStatusBonus(ref info);
			this.owner.Abilities.GetStatusBonus(ref info);
			this.effects.GetStatusChanges(ref info);
		}

		/// <summary>
		/// Gets all bonuses the combatant currently has.
		/// </summary>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			StatusPreviewInformation info = new StatusPreviewInformation(this.owner);
			this.GetBonus(ref info);
			return info;
		}

		/// <summary>
		/// Adds all bonuses the combatant currently has to the information.
		/// </summary>
		/// <param name="info">The information receiving the bonuses.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			this.GetBonus(ref info);
		}

		/// <summary>
		/// Gets the value of a normal status value from its base value and the bonuses.
		/// </summary>
		/// <param name="value">The status value.</param>
		/// <param name="info">The bonuses.</param>
		protected virtual int GetBonusValue(StatusValue value, StatusPreviewInformation info)
		{
			return this.GetBonusValue(value, info, value.GetBaseValue());
		}

		/// <summary>
		/// Gets the value of a normal status value from a base value and the bonuses.
		/// </summary>
		/// <param name="value">The status value.</param>
		/// <param name="info">The bonuses.</param>
		/// <param name="baseValue">The base value.</param>
		protected virtual int GetBonusValue(StatusValue value, StatusPreviewInformation info, int baseValue)
		{
			PreviewStatusValue bonus = info.statusValue[value.ID];
			float result = (baseValue + bonus.value) * (1 + bonus.percentAdd / 100.0f) * bonus.percentMultiply;
			if (value.IsCombined() && value.Setting.combinedFormula.StoredAsset != null)
			{
				result = value.Setting.combinedFormula.StoredAsset.Settings.Calculate(
					new FormulaCall(result + value.Setting.initialValueCombined, this.owner, this.owner));
			}
			return (int)result;
		}

		/// <summary>
		/// Recalculates the status: normal status values, attack and defence modifiers and defence modifier IDs
		/// from the bonuses, then keeps all values within their bounds.
		/// </summary>
		/// <param name="checkDeath">True, if the combatant's death is checked.</param>
		public virtual void ResetStatus(bool checkDeath)
		{
			this.markResetStatus = false;
			this.inReset = true;
			this.bonus.Clear();
			this.GetBonus(ref this.bonus);
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsNormal())
				{
					this.statusValue[i].SetBonusValue(this.GetBonusValue(this.statusValue[i], this.bonus));
				}
			}
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i].ResetValues(this.bonus.attackModifier[i]);
			}
			for (int i = 0; i < this.defenceModifier.Length; i++)
			{
				this.defenceModifier[i].ResetValues(this.bonus.defenceModifier[i]);
				this.defenceModifierID[i].SetID(this.bonus.defenceModifierID[i]);
			}
			this.attackModifierTraits.Clear();
			this.defenceModifierTraits.Clear();
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i].GetTraits(ref this.attackModifierTraits);
			}
			for (int i = 0; i < this.defenceModifier.Length; i++)
			{
				this.defenceModifier[i].GetTraits(ref this.defenceModifierTraits);
			}
			this.inReset = false;
			this.CheckStatusBounds();
			if (checkDeath)
			{
				this.CheckDeath();
			}
			this.owner.Object.UpdateMoveSpeed();
			this.owner.Events.FireStatusRecalculated();
		}

		/// <summary>
		/// Keeps all status values within their bounds (normal values first, they are the bounds of the others).
		/// </summary>
		public virtual void CheckStatusBounds()
		{
			this.markStatusBoundsCheck = false;
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsNormal())
				{
					this.statusValue[i].CheckBounds(false, false);
				}
			}
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (!this.statusValue[i].IsNormal())
				{
					this.statusValue[i].CheckBounds(false, false);
				}
			}
		}

		/// <summary>
		/// Gets the chance bonus of a type (index of the bonus information's chance bonuses).
		/// </summary>
		/// <param name="index">The index.</param>
		protected virtual float GetChanceBonus(int index)
		{
			return this.bonus != null ? this.bonus.chanceBonus[index] : 0;
		}

		/// <summary>
		/// Gets the hit chance bonus.
		/// </summary>
		public virtual float GetHitBonus()
		{
			return this.GetChanceBonus(0);
		}

		/// <summary>
		/// Gets the counter chance bonus.
		/// </summary>
		public virtual float GetCounterBonus()
		{
			return this.GetChanceBonus(1);
		}

		/// <summary>
		/// Gets the critical chance bonus.
		/// </summary>
		public virtual float GetCriticalBonus()
		{
			return this.GetChanceBonus(2);
		}

		/// <summary>
		/// Gets the chance to block an attack of the user (the block chance bonus).
		/// </summary>
		/// <param name="user">The attacking combatant.</param>
		public virtual float GetBlockChance(Combatant user)
		{
			return this.owner.Status.IsDead || this.owner.Actions.IsCasting ? 0 : this.GetChanceBonus(3);
		}

		/// <summary>
		/// Gets the escape chance (the escape chance bonus).
		/// </summary>
		public virtual float GetEscapeChance()
		{
			return this.GetChanceBonus(4);
		}

		/// <summary>
		/// Gets the walk speed bonus.
		/// </summary>
		public virtual float GetWalkBonus()
		{
			return this.GetChanceBonus(5);
		}

		/// <summary>
		/// Gets the run speed bonus.
		/// </summary>
		public virtual float GetRunBonus()
		{
			return this.GetChanceBonus(6);
		}

		/// <summary>
		/// Gets the sprint speed bonus.
		/// </summary>
		public virtual float GetSprintBonus()
		{
			return this.GetChanceBonus(7);
		}

		/// <summary>
		/// Gets the item steal chance bonus.
		/// </summary>
		public virtual float GetItemStealBonus()
		{
			return this.GetChanceBonus(8);
		}

		/// <summary>
		/// Gets the currency steal chance bonus.
		/// </summary>
		public virtual float GetCurrencyStealBonus()
		{
			return this.GetChanceBonus(9);
		}

		/// <summary>
		/// Gets the item limit bonus (the combatant's inventory limit).
		/// </summary>
		public virtual float GetItemLimitBonus()
		{
			return this.GetChanceBonus(10);
		}

		/// <summary>
		/// Gets the inventory slot bonus.
		/// </summary>
		public virtual float GetInventorySlotBonus()
		{
			return this.GetChanceBonus(11);
		}

		/// <summary>
		/// Gets the random battle factor bonus.
		/// </summary>
		public virtual float GetRandomBattleBonus()
		{
			return this.GetChanceBonus(12);
		}

		/// <summary>
		/// Gets the experience factor (1 plus the experience factor bonus in percent).
		/// </summary>
		public virtual float ExperienceFactor
		{
			get { return 1 + this.GetChanceBonus(13) / 100.0f; }
		}

		/// <summary>
		/// Gets the grid move range bonus.
		/// </summary>
		public virtual float GetGridMoveRangeBonus()
		{
			return this.GetChanceBonus(14);
		}

		/// <summary>
		/// Gets the modifier (in percent) of positive changes of a status value.
		/// </summary>
		/// <param name="setting">The status value.</param>
		public virtual float GetPositiveChangeModifier(StatusValueSetting setting)
		{
			return this.bonus != null ? this.bonus.statusValue[setting.ID].positiveChange : 100;
		}

		/// <summary>
		/// Gets the modifier (in percent) of negative changes of a status value.
		/// </summary>
		/// <param name="setting">The status value.</param>
		public virtual float GetNegativeChangeModifier(StatusValueSetting setting)
		{
			return this.bonus != null ? this.bonus.statusValue[setting.ID].negativeChange : 100;
		}
		#endregion

		/// <summary>
		/// Regenerates the combatant: consumable status values are set to their maximum (except the ones without
		/// regeneration); dead combatants are only regenerated (and revived) with revive.
		/// </summary>
		/// <param name="revive">True, if a dead combatant is revived.</param>
		public virtual void Regenerate(bool revive)
		{
			if (this.IsDead && !revive)
			{
				return;
			}
			if (this.IsDead)
			{
				this.DeathState = CombatantDeathState.Alive;
			}
			this.ResetStatus(false);
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsConsumable() && !this.statusValue[i].Setting.noRegeneration)
				{
					this.statusValue[i].SetValueAccess(this.statusValue[i].GetMaxValue(), false, true, true, false, false, null);
				}
			}
		}

		#region Modifiers
		/// <summary>
		/// Gets the attack modifier with the ID.
		/// </summary>
		/// <param name="index">The modifier's ID.</param>
		public virtual AttackModifierValues GetAttackModifier(int index)
		{
			return this.attackModifier[index];
		}

		/// <summary>
		/// Gets the attack modifier of the setting.
		/// </summary>
		/// <param name="setting">The modifier's setting.</param>
		public virtual AttackModifierValues GetAttackModifier(AttackModifierSetting setting)
		{
			return this.attackModifier[setting.ID];
		}

		/// <summary>
		/// Gets the defence modifier with the ID.
		/// </summary>
		/// <param name="index">The modifier's ID.</param>
		public virtual DefenceModifierValues GetDefenceModifier(int index)
		{
			return this.defenceModifier[index];
		}

		/// <summary>
		/// Gets the defence modifier of the setting.
		/// </summary>
		/// <param name="setting">The modifier's setting.</param>
		public virtual DefenceModifierValues GetDefenceModifier(DefenceModifierSetting setting)
		{
			return this.defenceModifier[setting.ID];
		}

		/// <summary>
		/// Gets the defence modifier ID with the ID.
		/// </summary>
		/// <param name="index">The modifier's ID.</param>
		public virtual DefenceModifierID GetDefenceModifierID(int index)
		{
			return this.defenceModifierID[index];
		}

		/// <summary>
		/// Gets the defence modifier ID of the setting.
		/// </summary>
		/// <param name="setting">The modifier's setting.</param>
		public virtual DefenceModifierID GetDefenceModifierID(DefenceModifierSetting setting)
		{
			return this.defenceModifierID[setting.ID];
		}

		/// <summary>
		/// Gets the current IDs of all defence modifiers.
		/// </summary>
		public virtual int[] GetDefenceModifierIDs()
		{
			int[] ids = new int[this.defenceModifierID.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = this.defenceModifierID[i].GetID();
			}
			return ids;
		}

		/// <summary>
		/// True if a status effect gives the attack modifier attribute (effects of ignored modifiers don't count).
		/// </summary>
		/// <param name="modifier">The attack modifier.</param>
		/// <param name="attributeID">The attribute.</param>
		/// <param name="ignore">The modifiers that are ignored, can be null.</param>
		public virtual bool ContainsEffectAttackModifier(AttackModifierSetting modifier, int attributeID, HashSet<AttackModifierSetting> ignore)
		{
			return this.effects.ContainsEffectAttackModifier(modifier, attributeID, ignore);
		}

		/// <summary>
		/// Adds the attack modifiers of the status effects to the modifiers.
		/// </summary>
		/// <param name="modifiers">The attack modifiers (by modifier ID, the attribute IDs).</param>
		/// <param name="useType">How the effects' modifiers are used.</param>
		public virtual void GetEffectAttackModifiers(Dictionary<int, List<int>> modifiers, EffectModifierUseType useType)
		{
			this.effects.GetEffectAttackModifiers(modifiers, useType);
		}

		/// <summary>
		/// Gets the attack modifier traits.
		/// </summary>
		public virtual ModifierTraits AttackModifierTraits
		{
			get { return this.attackModifierTraits; }
		}

		/// <summary>
		/// Gets the defence modifier traits.
		/// </summary>
		public virtual ModifierTraits DefenceModifierTraits
		{
			get { return this.defenceModifierTraits; }
		}
		#endregion

		#region Preview
		/// <summary>
		/// Gets the status preview of the selected action, equipment or class, null if none.
		/// </summary>
		public virtual StatusPreview Preview
		{
			get { return this.statusPreview; }
		}

		/// <summary>
		/// True if a status preview is available.
		/// </summary>
		public virtual bool PreviewAvailable
		{
			get { return this.statusPreview != null; }
		}

		/// <summary>
		/// Called when the selected shortcut of the previews changed: the preview of its content for this combatant is used.
		/// </summary>
		/// <param name="selection">The selected preview, null if none.</param>
		public virtual void SelectedShortcutChanged(PreviewSelection selection)
		{
			this.statusPreview = selection != null && selection.Content != null ?
				selection.Content.GetPreview(this.owner, selection) : null;
			this.owner.Events.FireStatusPreviewChanged();
		}

		/// <summary>
		/// Gets the combatant's bonuses with other equipment (e.g. when an equipment would be equipped).
		/// </summary>
		/// <param name="equipment">The equipment slots to use.</param>
		public virtual StatusPreviewInformation GetStatusChanges(EquipmentSlot[] equipment)
		{
			StatusPreviewInformation info = new StatusPreviewInformation(this.owner);
			info.equipment = equipment;
			return this.GetStatusChanges(info);
		}

		/// <summary>
		/// Gets the combatant's bonuses with other class slots (e.g. when a class would be equipped).
		/// </summary>
		/// <param name="classSlot">The class slots to use.</param>
		public virtual StatusPreviewInformation GetStatusChanges(ClassSlot[] classSlot)
		{
			StatusPreviewInformation info = new StatusPreviewInformation(this.owner);
			info.classSlot = classSlot;
			return this.GetStatusChanges(info);
		}

		/// <summary>
		/// Adds the combatant's bonuses to the information (e.g. on top of a previewed ability's bonuses),
		/// using its equipment and class slots where set.
		/// </summary>
		/// <param name="info">The information.</param>
		public virtual void GetStatusChanges(ref StatusPreviewInformation info)
		{
			info = this.GetStatusChanges(info);
		}

		/// <summary>
		/// Collects the bonuses into the information, using its equipment and class slots where set.
		/// </summary>
		/// <param name="info">The information.</param>
		protected virtual StatusPreviewInformation GetStatusChanges(StatusPreviewInformation info)
		{
			this.owner.Setting.bonus.GetBonus(ref info);
			if (!this.owner.Setting.replaceDefaultBonuses)
			{
				ORK.Combatants.bonus.GetBonus(ref info);
			}
			if (info.classSlot != null)
			{
				if (this.owner.Class.Current != null)
				{
					this.owner.Class.Current.GetStatusBonus(ref info);
				}
				for (int i = 0; i < info.classSlot.Length; i++)
				{
					if (info.classSlot[i] != null && info.classSlot[i].Equipped)
					{
						info.classSlot[i].Class.GetStatusBonus(ref info);
					}
				}
			}
			else
			{
				this.owner.Class.GetStatusChanges(ref info);
			}
			if (info.equipment != null)
			{
				for (int i = 0; i < info.equipment.Length; i++)
				{
					if (info.equipment[i] != null && info.equipment[i].Equipped)
					{
						info.equipment[i].Equipment.GetStatusBonus(ref info);
					}
				}
			}
			else
			{
				this.owner.Equipment.GetStatusBonus(ref info);
			}
			this.owner.Abilities.GetStatusBonus(ref info);
			this.effects.GetStatusChanges(ref info);
			return info;
		}

		/// <summary>
		/// Creates the status preview of the bonuses: the status values the combatant would have.
		/// </summary>
		/// <param name="info">The bonuses.</param>
		public virtual StatusPreview GetPreviewChanges(StatusPreviewInformation info)
		{
			StatusPreview preview = new StatusPreview(info);
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				int value = this.statusValue[i].IsNormal() ?
					this.GetBonusValue(this.statusValue[i], info) : this.statusValue[i].GetValue();
				preview.statusChanges.statusValueMin[i] = value;
				preview.statusChanges.statusValueMax[i] = value;
			}
			return preview;
		}

		/// <summary>
		/// Calculates the previewed values of the combined status values from the previewed base values.
		/// </summary>
		/// <param name="preview">The preview.</param>
		public virtual void PreviewCombinedStatusValues(StatusPreview preview)
		{
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsCombined())
				{
					preview.statusChanges.statusValueMin[i] = this.GetBonusValue(
						this.statusValue[i], this.bonus, preview.statusChanges.statusValueMin[i]);
					preview.statusChanges.statusValueMax[i] = this.GetBonusValue(
						this.statusValue[i], this.bonus, preview.statusChanges.statusValueMax[i]);
				}
			}
		}
		#endregion

		#region Level
		/// <summary>
		/// Gets the status development of the combatant.
		/// </summary>
		public virtual StatusDevelopment Development
		{
			get { return this.owner.Setting.GetStatusDevelopment(this.owner); }
		}

		/// <summary>
		/// Gets the level.
		/// </summary>
		public virtual int Level
		{
			get { return this.level; }
		}

		/// <summary>
		/// Gets the formatted level.
		/// </summary>
		public virtual string LevelFormatted
		{
			get { return this.owner.Setting.FormatLevel(this.level); }
		}

		/// <summary>
		/// Gets the maximum level (of the status development).
		/// </summary>
		public virtual int MaxLevel
		{
			get
			{
				StatusDevelopment development = this.Development;
				return development != null ? development.GetMaxLevel(this.owner) : this.level;
			}
		}

		/// <summary>
		/// Gets the formatted maximum level.
		/// </summary>
		public virtual string MaxLevelFormatted
		{
			get { return this.owner.Setting.FormatLevel(this.MaxLevel); }
		}

		/// <summary>
		/// True if the combatant reached the maximum level.
		/// </summary>
		public virtual bool IsMaxLevel
		{
			get { return this.level >= this.MaxLevel; }
		}

		/// <summary>
		/// Gets the experience status value that raises the level.
		/// </summary>
		protected virtual StatusValue GetLevelExperience()
		{
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				if (this.statusValue[i].IsBaseLevel())
				{
					return this.statusValue[i];
				}
			}
			return null;
		}

		/// <summary>
		/// True if the level experience reached the next level's experience.
		/// </summary>
		/// <param name="experience">The level experience.</param>
		/// <param name="development">The status development.</param>
		protected virtual bool CanLevelUp(StatusValue experience, StatusDevelopment development)
		{
			return experience != null && development != null &&
				this.level < development.GetMaxLevel(this.owner) &&
				experience.GetValue() >= development.GetValueAtLevel(this.owner, experience.Setting, this.level + 1, true, true);
		}

		/// <summary>
		/// Levels up as long as the level experience reached the next level's experience.
		/// </summary>
		/// <returns>True, if a level was reached.</returns>
		public virtual bool CheckLevelUp()
		{
			bool lvlup = false;
			StatusValue experience = this.GetLevelExperience();
			StatusDevelopment development = this.Development;
			while (this.CanLevelUp(experience, development))
			{
				lvlup = true;
				this.LevelUp();
			}
			if (lvlup)
			{
				this.ResetStatus(false);
			}
			return lvlup;
		}

		/// <summary>
		/// Levels up as long as the experience allows it (level and class levels), collecting the level up texts.
		/// </summary>
		/// <returns>The level up contents, or null if no level was reached.</returns>
		public virtual List<UIContent> CheckLevelUpContent()
		{
			List<UIContent> levelUp = null;
			StatusValue experience = this.GetLevelExperience();
			StatusDevelopment development = this.Development;
			while (this.CanLevelUp(experience, development))
			{
				UIContent content = this.LevelUp();
				if (content != null && content.IsEmpty == false)
				{
					if (levelUp == null)
					{
						levelUp = new List<UIContent>();
					}
					if (ORK.BattleEnd.levelUp.combineLevelUps && levelUp.Count > 0)
					{
						this.CombineLevelUp(levelUp[0], content, ORK.BattleEnd.levelUp.GetLevelUpSeparatorText(this.owner));
					}
					else
					{
						levelUp.Add(content);
					}
				}
			}
			StatusValueSetting classLevel = ORK.StatusValues.GetClassLevel();
			if (classLevel != null)
			{
				this.owner.Class.CheckLevelUpContent(classLevel, ref levelUp);
			}
			return levelUp;
		}

		/// <summary>
		/// Combines a level up text into the first level up text: its main text follows after the separator,
		/// its additional texts are added.
		/// </summary>
		/// <param name="combined">The first level up text.</param>
		/// <param name="content">The level up text added to it.</param>
		/// <param name="separator">The separator text.</param>
		protected virtual void CombineLevelUp(UIContent combined, UIContent content, string separator)
		{
			combined.mainContent.text += separator + content.mainContent.text;
			for (int i = 0; i < content.additionalContent.Count; i++)
			{
				combined.Add(content.additionalContent[i]);
			}
		}

		/// <summary>
		/// Forces a level up: the level experience is set to the next level's experience first.
		/// </summary>
		/// <returns>The level up content, or null if the maximum level is reached.</returns>
		public virtual UIContent ForceLevelUp()
		{
			StatusDevelopment development = this.Development;
			if (development != null && !this.IsMaxLevel)
			{
				StatusValue experience = this.GetLevelExperience();
				if (experience != null)
				{
					experience.SetValueAccess(development.GetValueAtLevel(this.owner, experience.Setting, this.level + 1, true, false),
						false, true, true, false, false, null);
					if (this.level > 1 && experience.GetValue() >= development.GetValueAtLevel(this.owner, experience.Setting, this.level, true, false))
					{
						return null;
					}
				}
				return this.LevelUp();
			}
			return null;
		}

		/// <summary>
		/// Raises the level by one: status development, learned abilities, level up texts, console text and bonuses.
		/// </summary>
		/// <returns>The level up content.</returns>
		public virtual UIContent LevelUp()
		{
			UIContent uiContent = null;
			if (!this.IsMaxLevel)
			{
				this.level++;
				StatusDevelopment development = this.Development;
				string levelUpText = ORK.BattleEnd.levelUp.GetLevelUpText(this.owner, this.level);
				string devText = development != null ? development.IncreaseStatusBase(this.owner, this.level) : "";
				string abilityText = "";
				this.owner.Setting.abilityDevelopment.Init(this.owner, false);
				this.owner.Class.LearnAbilitiesBaseLevelUp(ref abilityText);
				uiContent = ORK.BattleEnd.levelUp.GetLevelText(this.owner, levelUpText, devText, abilityText);
				if (ORK.ConsoleSettings.displayLevelUp && ORK.ConsoleSettings.levelUpRange.InRange(this.owner))
				{
					ORK.ConsoleSettings.levelUpCombatant.Print(this.owner);
				}
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					if (this.statusValue[i].IsExperience())
					{
						this.statusValue[i].UpdateDisplayMinMax();
					}
				}
				this.owner.Events.FireLevelChanged();
				this.MarkResetStatus();
			}
			return uiContent;
		}

		/// <summary>
		/// Lowers the level by one, optionally removing the status values the level added and forgetting its abilities.
		/// </summary>
		/// <param name="decreaseStatusValues">True, if the status values of the level are removed.</param>
		/// <param name="forgetAbilities">True, if the abilities of the level are forgotten.</param>
		public virtual void LevelDown(bool decreaseStatusValues, bool forgetAbilities)
		{
			if (this.level > 1)
			{
				StatusDevelopment development = this.Development;
				StatusDevelopmentRecord record = null;
				if (decreaseStatusValues && this.devSV != null &&
					this.devSV.TryGetValue(this.level, out record) && record != null)
				{
					for (int i = 0; i < this.statusValue.Length; i++)
					{
						if (this.statusValue[i].IsBaseLevel())
						{
							this.statusValue[i].SetValueAccess(
								!this.statusValue[i].Setting.expFromMinimum && development != null ?
									development.GetValueAtLevel(this.owner, this.statusValue[i].Setting, this.level - 1, true, false) :
									0,
								false, false, false, false, false, null);
						}
						else if (i < record.statusValue.Length && record.statusValue[i] != 0)
						{
							this.statusValue[i].AddBaseValueAccess(-record.statusValue[i]);
							this.statusValue[i].AddValueAccess(-record.statusValue[i],
								false, true, false, true, true, true, true, null);
						}
					}
					this.devSV.Remove(this.level);
				}
				if (forgetAbilities)
				{
					this.owner.Class.ForgetAbilitiesBaseLevelDown();
				}
				this.level--;
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					if (this.statusValue[i].IsExperience())
					{
						this.statusValue[i].UpdateDisplayMinMax();
					}
				}
				this.owner.Events.FireLevelChanged();
				this.MarkResetStatus();
			}
		}

		/// <summary>
		/// Stores the status values a level added (for level downs and skipped levels).
		/// </summary>
		/// <param name="level">The level.</param>
		/// <param name="percentPoints">The percent points of the level.</param>
		/// <param name="values">The added status values, indexed by status value ID.</param>
		public virtual void SetDevelopmentAtLevel(int level, int percentPoints, int[] values)
		{
			if (this.devSV == null)
			{
				this.devSV = new Dictionary<int, StatusDevelopmentRecord>();
			}
			this.devSV[level] = new StatusDevelopmentRecord(percentPoints, values);
		}

		/// <summary>
		/// Gets the status value a level added (percent points for a null status value).
		/// </summary>
		/// <param name="value">Receives the value.</param>
		/// <param name="level">The level.</param>
		/// <param name="status">The status value, or null for the percent points.</param>
		/// <returns>True, if the level stored the value.</returns>
		public virtual bool GetDevelopmentAtLevel(ref int value, int level, StatusValueSetting status)
		{
			StatusDevelopmentRecord record = null;
			if (this.devSV != null && this.devSV.TryGetValue(level, out record))
			{
				return record.GetValue(status != null ? status.ID : -1, ref value);
			}
			return false;
		}
		#endregion

		#region Death
		/// <summary>
		/// True if the combatant is dead.
		/// </summary>
		public virtual bool IsDead
		{
			get { return CombatantDeathState.Dead == this.deathState; }
		}

		/// <summary>
		/// Gets or sets the death state (setting 'Alive' revives a dead combatant).
		/// </summary>
		public virtual CombatantDeathState DeathState
		{
			get { return this.deathState; }
			set
			{
				if (this.deathState != value)
				{
					this.deathState = value;
					this.owner.Events.FireDeathStateChanged();
					this.owner.FireChanged();
				}
			}
		}

		/// <summary>
		/// Checks if a status value reached its death value; the combatant dies if so.
		/// </summary>
		public virtual void CheckDeath()
		{
			this.CheckDeath(null);
		}

		/// <summary>
		/// Checks if a status value reached its death value; the combatant dies if so.
		/// </summary>
		/// <param name="killer">The combatant causing the death (can be null).</param>
		public virtual void CheckDeath(Combatant killer)
		{
			if (CombatantDeathState.Alive == this.deathState)
			{
				for (int i = 0; i < this.statusValue.Length; i++)
				{
					if (this.statusValue[i].IsDeathValue())
					{
						if (killer != null && killer != this.owner)
						{
							this.owner.Battle.KilledBy = killer;
						}
						this.deathState = CombatantDeathState.Dying;
						if (this.owner.Battle.InBattle && ORK.Battle.IsBattleRunning())
						{
							ORK.Battle.Actions.AddAccess(new DeathAction(this.owner));
						}
						else
						{
							this.HasDied();
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Call when killed: death changes, removal from battle, defeated enemy and game over checks.
		/// </summary>
		public virtual void HasDied()
		{
			bool battleProcess = this.owner.Battle.InBattle;
			CombatantDeathSettings death = this.owner.Setting.Death;
			this.DeathState = CombatantDeathState.Dead;
			this.owner.Actions.ActionState = CombatantActionState.Available;
			this.owner.Animations.StopAll();
			death.UseDeathChanges(this.owner);
			ORK.Battle.RemoveChoosingCombatant(this.owner);
			if (ORK.BattleSettings.removeDeadActions)
			{
				ORK.Battle.Actions.RemoveFromUser(this.owner);
			}
			if (ORK.Combatants.combatantLinksAutoClearDead && this.owner.Battle.HasCombatantLinks)
			{
				this.owner.Battle.CombatantLinks.Clear();
			}
			if (this.owner.Group.IsPlayerControlled())
			{
				if (battleProcess && !ORK.Battle.IsRealTimeArea())
				{
					ORK.Battle.CheckBattleEnd();
				}
				else
				{
					ORK.Game.CheckGameOver();
				}
			}
			else
			{
				if (this.owner.Group.IsEnemy(ORK.Game.ActiveGroup.Leader) &&
					this.owner.Battle.CheckAttackedByFaction(ORK.Game.ActiveGroup.Faction))
				{
					ORK.Battle.EnemyDefeated(this.owner);
				}
				else if (battleProcess && death.removeFromBattle)
				{
					ORK.Battle.RemoveCombatant(this.owner, true, true);
				}
			}
			// the factions that attacked the combatant lose sympathy, the bestiary learns the kill
			List<FactionSetting> killerFactions = new List<FactionSetting>();
			for (int i = 0; i < this.owner.Battle.AttackedBy.Count; i++)
			{
				FactionSetting killerFaction = this.owner.Battle.AttackedBy[i].Group.Faction;
				if (this.owner.Group.Faction != null && !killerFactions.Contains(killerFaction))
				{
					killerFactions.Add(killerFaction);
					ORK.Game.Faction.MemberKilled(this.owner.Group.Faction, killerFaction, death.sympathyChange);
				}
			}
			ORK.Game.Bestiary.Killed(this.owner);
			ORK.Access.Combatant.ClearAttackedBy(this.owner);
			if (death.leaveOnDeath && this.owner.Group.Leader != this.owner)
			{
				ORK.Access.Group.Remove(this.owner.Group, this.owner, false, false, false, false);
			}
			this.owner.FireChanged();
		}
		#endregion

		#region Tick
		/// <summary>
		/// Update every frame: recalculates or checks the status when marked, counts the displayed values.
		/// </summary>
		/// <param name="time">The time since the last tick.</param>
		public virtual void Tick(float time)
		{
			if (this.markResetStatus)
			{
				this.ResetStatus(true);
			}
			else if (this.markStatusBoundsCheck)
			{
				this.CheckStatusBounds();
			}
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				this.statusValue[i].Tick(time);
			}
			for (int i = this.changedValues.Count - 1; i >= 0; i--)
			{
				if (!this.changedValues[i].IsChangedState)
				{
					this.changedValues.RemoveAt(i);
				}
			}
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves the status: level, death state, status values, modifiers and development records.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("level", this.level);
			data.Set("deathState", (int)this.deathState);
			DataObject[] values = new DataObject[this.statusValue.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = this.statusValue[i].SaveGame();
			}
			data.Set("statusValues", values);
			DataObject[] attack = new DataObject[this.attackModifier.Length];
			for (int i = 0; i < attack.Length; i++)
			{
				attack[i] = this.attackModifier[i].SaveGame();
			}
			data.Set("attackModifiers", attack);
			DataObject[] defence = new DataObject[this.defenceModifier.Length];
			DataObject[] defenceID = new DataObject[this.defenceModifierID.Length];
			for (int i = 0; i < defence.Length; i++)
			{
				defence[i] = this.defenceModifier[i].SaveGame();
				defenceID[i] = this.defenceModifierID[i].SaveGame();
			}
			data.Set("defenceModifiers", defence);
			data.Set("defenceModifierIDs", defenceID);
			if (this.devSV != null)
			{
				List<DataObject> records = new List<DataObject>();
				foreach (KeyValuePair<int, StatusDevelopmentRecord> pair in this.devSV)
				{
					DataObject record = pair.Value.SaveGame();
					record.Set("level", pair.Key);
					records.Add(record);
				}
				data.Set("development", records.ToArray());
			}
			return data;
		}

		/// <summary>
		/// Loads the status.
		/// </summary>
		/// <param name="data">The saved data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data == null)
			{
				return;
			}
			data.Get("level", ref this.level);
			int state = 0;
			data.Get("deathState", ref state);
			this.deathState = (CombatantDeathState)state;
			DataObject[] values = data.GetFileArray("statusValues");
			for (int i = 0; values != null && i < values.Length && i < this.statusValue.Length; i++)
			{
				this.statusValue[i].LoadGame(values[i]);
			}
			DataObject[] attack = data.GetFileArray("attackModifiers");
			for (int i = 0; attack != null && i < attack.Length && i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i].LoadGame(attack[i]);
			}
			DataObject[] defence = data.GetFileArray("defenceModifiers");
			for (int i = 0; defence != null && i < defence.Length && i < this.defenceModifier.Length; i++)
			{
				this.defenceModifier[i].LoadGame(defence[i]);
			}
			DataObject[] defenceID = data.GetFileArray("defenceModifierIDs");
			for (int i = 0; defenceID != null && i < defenceID.Length && i < this.defenceModifierID.Length; i++)
			{
				this.defenceModifierID[i].LoadGame(defenceID[i]);
			}
			DataObject[] records = data.GetFileArray("development");
			if (records != null)
			{
				this.devSV = new Dictionary<int, StatusDevelopmentRecord>();
				for (int i = 0; i < records.Length; i++)
				{
					int recordLevel = 0;
					records[i].Get("level", ref recordLevel);
					this.devSV[recordLevel] = new StatusDevelopmentRecord(records[i]);
				}
			}
		}
		#endregion
	}
}
