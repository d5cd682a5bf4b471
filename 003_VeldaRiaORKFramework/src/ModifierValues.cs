using System;

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds the current modifier values of a combatant.
	/// </summary>
	public abstract class ModifierValues : ISaveData, IContent
	{
		/// <summary>
		/// The modifier id.
		/// </summary>
		public abstract int ID { get; }
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public abstract string GetName();
		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public abstract string GetShortName();
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public abstract string GetDescription();
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public abstract Sprite GetIconSprite();
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public abstract Texture GetIconTexture();
		/// <summary>
		/// Gets the text code of the icon content.
		/// </summary>
		/// <returns>The text code.</returns>
		public abstract string GetIconTextCode();
		/// <summary>
		/// Gets the custom content with the specified content key.
		/// </summary>
		/// <param name="contentKey">The content key / guid for the custom language content.</param>
		/// <returns>The custom content object.</returns>
		public abstract string GetCustomContent(string contentKey);
		/// <summary>
		/// Gets the preview value at the specified index.
		/// </summary>
		/// <returns>The preview value.</returns>
		/// <param name="index">The index.</param>
		public abstract float GetPreviewValue(int index);

		/// <summary>
		/// Notifies when the current value of this modifier changed.
		/// </summary>
		public event NotifyCombatantInt2Float Changed
		{
			add { this.changedHandler += value; }
			remove { this.changedHandler -= value; }
		}
		protected NotifyCombatantInt2Float changedHandler = null;
		/// <summary>
		/// Notifies when the current value of this modifier changed.
		/// </summary>
		public event Notify SimpleChanged
		{
			add { this.simpleChangedHandler += value; }
			remove { this.simpleChangedHandler -= value; }
		}
		protected Notify simpleChangedHandler = null;

		/// <summary>
		/// The base modifier values.
		/// </summary>
		protected float[] baseValue = new float[0];
		/// <summary>
		/// The current modifier values with bonuses applied.
		/// </summary>
		protected float[] currentValue = new float[0];
		/// <summary>
		/// The current values before the latest change.
		/// Used to determine if a value changed.
		/// </summary>
		protected float[] lastCurrentValue = new float[0];
		/// <summary>
		/// The factor applied to the start values to get the base ones.
		/// </summary>
		protected float factionFactor = 1.0f;
		/// <summary>
		/// The owner of this instance.
		/// </summary>
		protected Combatant owner = null;
		/// <summary>
		/// The minimum value.
		/// </summary>
		protected float minValue = -500;
		/// <summary>
		/// The maximum value.
		/// </summary>
		protected float maxValue = 500;

		/// <summary>
		/// Gets the count of values.
		/// </summary>
		/// <value>The count.</value>
		public virtual int Count
		{
			get
			{
				return this.baseValue.Length;
			}
		}

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Changes the count of values to the specified length.
		/// </summary>
		/// <param name="length">The new length.</param>
		public virtual void CheckLength(int length)
		{
			if (this.baseValue.Length != length)
			{
				// The old arrays are kept aside so existing entries survive the resize; only
				// indices past the old length get fresh start values.
				float[] oldBase = this.baseValue;
				float[] oldCurrent = this.currentValue;
				float[] oldlastCurrent = this.lastCurrentValue;

				this.baseValue = new float[length];
				this.currentValue = new float[length];
				this.lastCurrentValue = new float[length];

				// Shrinking drops the trailing entries; growing fills new ones from the start
				// value times the faction factor, with current and last current equal so no change
				// is reported for them.
				for (int n = 0; n < this.baseValue.Length; n++)
				{
					if (n < oldBase.Length)
					{
						this.baseValue[n] = oldBase[n];
						this.currentValue[n] = oldCurrent[n];
						this.lastCurrentValue[n] = oldlastCurrent[n];
					}
					else
					{
						this.baseValue[n] = this.GetStartValue(n) * this.factionFactor;
						this.currentValue[n] = this.baseValue[n];
						this.lastCurrentValue[n] = this.baseValue[n];
					}
				}
			}
		}

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		/// <returns>The minimum value.</returns>
		public virtual float GetMinValue()
		{
			return this.minValue;
		}

		/// <summary>
		/// Gets the maximum value.
		/// </summary>
		/// <returns>The maximum value.</returns>
		public virtual float GetMaxValue()
		{
			return this.maxValue;
		}
		
		/// <summary>
		/// Notify a value change.
		/// </summary>
		protected virtual void FireValueChanged()
		{
			// Each index whose current value differs from its last current value raises Changed
			// with the difference, e.g. last 100 and current 80 report -20.
			bool changed = false;
			
			for (int n = 0; n < this.currentValue.Length; n++)
			{
				if (this.currentValue[n] != this.lastCurrentValue[n])
				{
					if (this.changedHandler != null)
					{
						this.changedHandler(this.owner, this.ID, n, this.currentValue[n] - this.lastCurrentValue[n]);
					}
					
					// Last current is synced per index so the same change is never reported twice.
					this.lastCurrentValue[n] = this.currentValue[n];
					changed = true;
				}
			}
			
			// SimpleChanged and the owner's change notice fire once per call, no matter how many
			// indices changed.
			if (changed == true)
			{
				if (this.simpleChangedHandler != null)
				{
					this.simpleChangedHandler();
				}

				// Assumes an owner is set; the owner is only given in the derived constructor.
				this.owner.FireChanged();
			}
		}
		#region Get + Set

		/// <summary>
		/// Gets the value at the specified index.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="index">The index.</param>
		public virtual float GetValue(int index)
		{
			return this.currentValue[index];
		}

		/// <summary>
		/// Gets the base value at the specified index.
		/// </summary>
		/// <returns>The base value.</returns>
		/// <param name="index">The index.</param>
		public virtual float GetBaseValue(int index)
		{
			return this.baseValue[index];
		}

		/// <summary>
		/// Gets all base values.
		/// </summary>
		/// <returns>All base values.</returns>
		public virtual float[] GetBaseValues()
		{
			return this.baseValue;
		}

		/// <summary>
		/// Gets the start value at the specified index.
		/// </summary>
		/// <returns>The start value.</returns>
		/// <param name="index">The index.</param>
		public abstract float GetStartValue(int index);

		/// <summary>
		/// Gets the type value.
		/// </summary>
		/// <returns>The type value.</returns>
		/// <param name="index">Index.</param>
		/// <param name="getType">The type of value.</param>
		public virtual float GetTypeValue(int index, ModifierGetValue getType)
		{
			if (getType == ModifierGetValue.CurrentValue)
			{
				return this.GetValue(index);
			}
			else if (ModifierGetValue.BaseValue == getType)
			{
				return this.GetBaseValue(index);
			}
			else if (ModifierGetValue.MinValue == getType)
			{
				return this.GetMinValue();
			}
			else if (ModifierGetValue.MaxValue == getType)
			{
				return this.GetMaxValue();
			}
			else if (ModifierGetValue.StartValue == getType)
			{
				// The start value is scaled by the faction factor here, matching how base values
				// are first built.
				return this.GetStartValue(index) * this.factionFactor;
			}
			else if (ModifierGetValue.PreviewValue == getType)
			{
				return this.GetPreviewValue(index);
			}
			
			// Any other get type yields 0.
			return 0.0f;
		}

		/// <summary>
		/// Gets the traits.
		/// </summary>
		/// <param name="traits">The traits the values are added to.</param>
		public abstract void GetTraits(ref ModifierTraits traits);

		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <param name="baseValue">Base value.</param>
		/// <param name="currentValue">Current value.</param>
		public virtual void Set(float[] baseValue, float[] currentValue)
		{
			// The arrays are stored as given, so their lengths become the new count.
			this.baseValue = baseValue;
			this.currentValue = currentValue;

			// The change event compares against last current values, which are resized to match;
			// new entries start equal to their current values.
			if (this.lastCurrentValue.Length != this.currentValue.Length)
			{
				int oldLength = this.lastCurrentValue.Length;
				Array.Resize(ref this.lastCurrentValue, this.currentValue.Length);
				for (int n = oldLength; n < this.currentValue.Length; n++)
				{
					this.lastCurrentValue[n] = this.currentValue[n];
				}
			}
			this.FireValueChanged();
		}

		/// <summary>
		/// Resets the values.
		/// </summary>
		public virtual void ResetValues(ModifierChangeInstance change)
		{
			if (change == null)
			{
				// Without a change instance, current values simply go back to the base values.
				Array.Copy(this.baseValue, this.currentValue, this.currentValue.Length);
			}
			else
			{
				for (int n = 0; n < this.currentValue.Length; n++)
				{
					// With a change instance, base values are rebuilt from start values, then
					// bonus and factor apply: base 100, bonus 20 and factor 0.5 give 60, clamped
					// to min and max.
					this.baseValue[n] = this.GetStartValue(n) * this.factionFactor;
					this.currentValue[n] = (this.baseValue[n] + change.bonus[n]) * change.factor[n];
					ValueHelper.Limit(ref this.currentValue[n], this.minValue, this.maxValue);
				}
			}

			this.FireValueChanged();
		}
		#endregion

		#region Save + Load

		/// <summary>
		/// Saves the game.
		/// </summary>
		/// <returns>The game.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject dataObject = new DataObject();
			dataObject.Set("b", this.baseValue);
			dataObject.Set("c", this.currentValue);
			dataObject.Set("l", this.lastCurrentValue);
			
			return dataObject;
		}

		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				// The same keys b, c and l written by SaveGame are read back here.
				data.Get ("b", out this.baseValue);
				data.Get ("c", out this.currentValue);
				data.Get("l", out this.lastCurrentValue);
			}
		}
		#endregion
	}
}
