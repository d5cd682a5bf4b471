using System;

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds defence modifier values for a combatant.
	/// </summary>
	public class DefenceModifierValues : ModifierValues
	{
		private DefenceModifierSetting setting = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierValues"/> class.
		/// </summary>
		/// <param name="modifier">Modifier ID object.</param>
		/// <param name="owner">Owner.</param>
		/// <param name="factor">Factor.</param>
		public DefenceModifierValues(DefenceModifierSetting modifier, Combatant owner, float factor)
		{
			this.owner = owner;
			this.setting = modifier;
			this.factionFactor = factor;
			this.minValue = modifier.minValue;
			this.maxValue = modifier.maxValue;
			
			// One value per attribute of the setting, each starting at its start value times the
			// faction factor.
			this.baseValue = new float[modifier.attribute.Length];
			this.currentValue = new float[modifier.attribute.Length];
			this.lastCurrentValue = new float[modifier.attribute.Length];
			
			for (int n = 0; n < this.baseValue.Length; n++)
			{
				this.baseValue[n] = this.GetStartValue(n) * this.factionFactor;
				this.currentValue[n] = this.baseValue[n];
				this.lastCurrentValue[n] = this.baseValue[n];
			}
		}

		/// <summary>
		/// Gets the modifier setting.
		/// </summary>
		/// <value>The modifier ID.</value>
		public DefenceModifierSetting Setting
		{
			get
			{
				return this.setting;
			}
		}

		/// <summary>
		/// Gets the id of the modifier.
		/// </summary>
		/// <value>The modifier id.</value>
		public override int ID
		{
			get
			{
				return this.setting.ID;
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName ()
		{
			return this.setting.GetName ();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public override string GetShortName ()
		{
			return this.setting.GetShortName ();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription ()
		{
			return this.setting.GetDescription ();
		}
		
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public override Sprite GetIconSprite ()
		{
			return this.setting.GetIconSprite ();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public override Texture GetIconTexture ()
		{
			return this.setting.GetIconTexture ();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The text code.</returns>
		public override string GetIconTextCode ()
		{
			return this.setting.GetIconTextCode ();
		}
		
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public override string GetCustomContent (string contentKey)
		{
			return this.setting.GetCustomContent (contentKey);
		}
		#region Get + Set
 
		/// <summary>
		/// Gets the preview value at the specified index.
		/// </summary>
		/// <returns>The preview value.</returns>
		/// <param name="index">The index.</param>
		public override float GetPreviewValue(int index)
		{
			if (this.owner.Status.PreviewAvailable == true)
			{
				return this.owner.Status.Preview.defenceModifier[this.setting.ID].GetFactoredBonus(index);
			}
			else
			{
				return this.GetValue(index);
			}
		}

		/// <summary>
		/// Gets the start value.
		/// </summary>
		/// <returns>The start value.</returns>
		/// <param name="index">Index.</param>
		public override float GetStartValue(int index)	
		{
			// A matching combatant start entry wins over the class start value; the first match is
			// used.
			for (int n = 0; n < this.owner.Setting.defenceModifierStart.Length; n++)
			{
				if (this.owner.Setting.defenceModifierStart[n].modifier.Is(this.setting, index) == true)
				{
					return this.owner.Setting.defenceModifierStart[n].startValue;
				}
			}
			
			return this.owner.Class.GetDefenceModifierStartValue(this.setting, index);
		}

		/// <summary>
		/// Gets the traits.
		/// </summary>
		/// <param name="traits">The traits the values are added to.</param>
		public override void GetTraits(ref ModifierTraits traits)
		{
			for (int n = 0; n < this.currentValue.Length; n++)
			{
				// Checks run in order, so 0 is always an immunity and a value is never sorted into
				// two groups.
				if (this.currentValue[n] == 0.0f)
				{
					traits.Immunity.Add(new ModifierTraits.ID(this.setting.ID, n));
				}
				else if (this.currentValue[n] < this.setting.recoveryDisplay)
				{
					traits.Recovery.Add(new ModifierTraits.ID(this.setting.ID, n));
				}
				else if (this.currentValue[n] > this.setting.strengthDisplay)
				{
					traits.Strength.Add(new ModifierTraits.ID(this.setting.ID, n));
				}
				else if (this.currentValue[n] > 0.0f && this.currentValue[n] < this.setting.weaknessDisplay)
				{
					traits.Weakness.Add(new ModifierTraits.ID(this.setting.ID, n));
				}
			}
		}
		#endregion
		#region Save + Load
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void LoadGame(DataObject data)
		{
			base.LoadGame(data);
			
			// After loading, the arrays are resized to the setting's attribute count so saves made
			// with fewer or more attributes still fit.
			if (this.setting != null)
			{
				this.CheckLength(this.setting.attribute.Length);
			}
		}
		#endregion
	}
}
