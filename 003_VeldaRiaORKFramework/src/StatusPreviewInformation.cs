using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status preview information.
	/// </summary>
	public class StatusPreviewInformation
	{
		/// <summary>
		/// The combatant.
		/// </summary>
		public Combatant combatant;

		/// <summary>
		/// The equipment.
		/// </summary>
		public EquipmentSlot[] equipment;

		/// <summary>
		/// The class slot.
		/// </summary>
		public ClassSlot[] classSlot;

		/// <summary>
		/// The status values.
		/// </summary>
		public PreviewStatusValue[] statusValue;

		/// <summary>
		/// The chance bonus.
		/// </summary>
		public float[] chanceBonus;

		/// <summary>
		/// The attack modifier.
		/// </summary>
		public PreviewAttackModifierChange[] attackModifier;

		/// <summary>
		/// The defence modifier.
		/// </summary>
		public PreviewDefenceModifierChange[] defenceModifier;

		/// <summary>
		/// The defence modifier IDs.
		/// </summary>
		public int[] defenceModifierID;

		/// <summary>
		/// The status effect changes.
		/// </summary>
		public List<StatusEffectSetting> effectAuto = new List<StatusEffectSetting>();
		/// <summary>
		/// Immunity effects, kept free of duplicates by AddImmunityEffect, like effectAuto.
		/// </summary>
		public List<StatusEffectSetting> effectImmunity = new List<StatusEffectSetting>();

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusPreviewInformation"/> class.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public StatusPreviewInformation(Combatant combatant)
		{
			this.combatant = combatant;
			// Preview arrays are sized from the current counts of attack modifiers, defence
			// modifiers and status values, with one entry per configured index.
			this.attackModifier = new PreviewAttackModifierChange[ORK.AttackModifiers.Count];
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				this.attackModifier[i] = new PreviewAttackModifierChange(ORK.AttackModifiers.Get(i));
			}
			this.defenceModifier = new PreviewDefenceModifierChange[ORK.DefenceModifiers.Count];
			for (int i = 0; i < this.defenceModifier.Length; i++)
			{
				this.defenceModifier[i] = new PreviewDefenceModifierChange(ORK.DefenceModifiers.Get(i));
			}

			// Without a combatant, every defence modifier ID is -1; with one, each index takes the
			// combatant's current base ID.
			if (this.combatant != null)
			{
				this.defenceModifierID = new int[ORK.DefenceModifiers.Count];
				for (int i = 0; i < this.defenceModifierID.Length; i++)
				{
					this.defenceModifierID[i] = this.combatant.Status.GetDefenceModifierID(i).GetBaseID();
				}
			}
			else
			{
				this.defenceModifierID = ArrayHelper.CreateArray(ORK.DefenceModifiers.Count, -1);
			}

			// The chance bonus array has a fixed size of 15 entries.
			this.chanceBonus = new float[15];

			this.statusValue = new PreviewStatusValue[ORK.StatusValues.Count];
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				this.statusValue[i] = new PreviewStatusValue(ORK.StatusValues.Get(i));
			}
		}

		/// <summary>
		/// Clear all data.
		/// </summary>
		public void Clear()
		{
			// Resets bonuses to 0 and factors to 1, which are the neutral values for addition and
			// multiplication. The bonus length is also used as the index limit for factor.
			for (int i = 0; i < this.attackModifier.Length; i++)
			{
				for (int j = 0; j < this.attackModifier[i].bonus.Length; j++)
				{
					this.attackModifier[i].bonus[j] = 0;
					this.attackModifier[i].factor[j] = 1;
				}
			}
			for (int i = 0; i < this.defenceModifier.Length; i++)
			{
				for (int j = 0; j < this.defenceModifier[i].bonus.Length; j++)
				{
					this.defenceModifier[i].bonus[j] = 0;
					this.defenceModifier[i].factor[j] = 1;
				}
			}
			// Defence modifier IDs are reloaded from the combatant rather than zeroed, so the
			// preview starts again from the combatant's current state.
			if (this.combatant != null)
			{
				for (int i = 0; i < this.defenceModifierID.Length; i++)
				{
					this.defenceModifierID[i] = this.combatant.Status.GetDefenceModifierID(i).GetBaseID();
				}
			}
			else
			{
				for (int i = 0; i < this.defenceModifierID.Length; i++)
				{
					this.defenceModifierID[i] = -1;
				}
			}
			for (int i = 0; i < this.chanceBonus.Length; i++)
			{
				this.chanceBonus[i] = 0;
			}
			for (int i = 0; i < this.statusValue.Length; i++)
			{
				this.statusValue[i].Clear();
			}
			this.effectAuto.Clear();
			this.effectImmunity.Clear();
		}

		/// <summary>
		/// Gets the bonus texts.
		/// </summary>
		/// <returns>The bonus texts.</returns>
		/// <param name="text">Text.</param>
		public string GetBonusTexts(string text)
		{
			// Only the "<bonus>" placeholder is replaced; a null text would throw.
			return text.Replace("<bonus>", ORK.TextDisplaySettings.bonusDisplay.GetText(this));
		}

		/// <summary>
		/// Adds a effect change.
		/// </summary>
		/// <param name="effect">Setting.</param>
		public void AddAutoEffect(StatusEffectSetting effect)
		{
			// Contains checks for duplicates, so each setting appears at most once in the list.
			if (!this.effectAuto.Contains(effect))
			{
				this.effectAuto.Add(effect);
			}
		}

		/// <summary>
		/// Adds a effect change.
		/// </summary>
		/// <param name="effect">Setting.</param>
		public void AddImmunityEffect(StatusEffectSetting effect)
		{
			if (!this.effectImmunity.Contains(effect))
			{
				this.effectImmunity.Add(effect);
			}
		}
	}
}
