using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Equipment ability shortcut.
	/// </summary>
	public class EquipAbilityShortcut : AbilityShortcut
	{
		/// <summary>
		/// Learn progress is kept on the equipment's AbilityLearnPoints array at this index, not on
		/// the shortcut, so every read and write goes through the equipment.
		/// </summary>
		private EquipShortcut equipment;
		private EquipmentAbility equipAbility;
		private int index = 0;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.EquipAbilityShortcut"/> class.
		/// </summary>
		public EquipAbilityShortcut()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.EquipAbilityShortcut"/> class.
		/// </summary>
		/// <param name='equipment'>Equipment type.</param>
		/// <param name='equipAbility'>Ability settings.</param>
		/// <param name='index'>Index.</param>
		public EquipAbilityShortcut (EquipShortcut equipment, EquipmentAbility equipAbility, int index)
		{
			this.equipment = equipment;
			this.equipAbility = equipAbility;
			this.index = index;
			
			this.ability = this.equipAbility.ability.ability.StoredAsset.Settings;
			
			this.level = this.equipAbility.ability.level;
			this.useLevel = this.equipAbility.ability.level;
			this.state = AbilityState.Equipment;
			if (this.Setting != null)
			{
				// The configured level is capped at the number of defined levels. For example,
				// level 5 with 3 defined levels becomes 3.
				if (this.level > this.Setting.level.Length)
				{
					this.level = this.Setting.level.Length;
				}
				this.InitVariables (null);
				this.RegisterUpdateVariables ();
				// Use counts are reset against the active group's leader, not against the
				// combatant wearing the equipment.
				this.ResetUseCount (ORK.Game.ActiveGroup.Leader, UseCountResetType.All);
			}
		}
		
		/// <summary>
		/// Gets the level points.
		/// </summary>
		/// <value>
		/// The level points.
		/// </value>
		public override int LevelPoints
		{
			get
			{
				// An index outside the array reports 0 points instead of throwing.
				if (this.index >= 0 && this.index < this.equipment.AbilityLearnPoints.Length)
				{
					return this.equipment.AbilityLearnPoints[this.index];
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Gets the min level points.
		/// </summary>
		/// <value>
		/// The min level points.
		/// </value>
		public override int MinLevelPoints
		{
			get
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Gets the max level points.
		/// </summary>
		/// <value>
		/// The max level points.
		/// </value>
		public override int MaxLevelPoints
		{
			get
			{
				// Learning happens once LevelPoints reaches this value.
				return this.equipAbility.learnPoints;
			}
		}
		
		#region Public
		
		/// <summary>
		/// Gets the equipment.
		/// </summary>
		/// <value>
		/// The equipment.
		/// </value>
		public EquipShortcut Equipment
		{
			get
			{
				return this.equipment;
			}
		}
		
		/// <summary>
		/// Gets the equipment ability (not available on learned abilities).
		/// </summary>
		/// <value>
		/// The equipment ability.
		/// </value>
		public EquipmentAbility EquipmentAbility
		{
			get
			{
				return this.equipAbility;
			}
		}
		
		/// <summary>
		/// Gets the selected data.
		/// </summary>
		/// <returns>
		/// The selected data.
		/// </returns>
		public override SelectedDataHandler GetSelectedData ()
		{
			SelectedDataHandler data = base.GetSelectedData ();
			data.Change ("equipment", this.equipment, ListChangeType.Set);
			return data;
		}
		
		/// <summary>
		/// Uses the experience.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='points'>
		/// Points.
		/// </param>
		public override void UsesExperience (Combatant combatant, int points)
		{
			// Only abilities that level by uses gain points from being used.
			if (this.equipAbility != null && this.equipAbility.IsLevelUpUses () == true)
			{
				this.CheckLevelUp (combatant, points);
			}
		}
		
		/// <summary>
		/// Check force to level up.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='points'>
		/// Points.
		/// </param>
		public override void CheckLevelUp (Combatant combatant, int points)
		{
			// Once the stored points reach the maximum, further points are ignored. Points are
			// added without a cap, so 8 of 10 plus 5 stores 13 and still learns.
			if (this.equipAbility != null &&
				this.LevelPoints < this.MaxLevelPoints)
			{
				if (this.index >= 0 && this.index < this.equipment.AbilityLearnPoints.Length)
				{
					this.equipment.AbilityLearnPoints[this.index] += points;
				}
				if (this.LevelPoints >= this.MaxLevelPoints)
				{
					// Learn runs before the equipment rechecks its abilities.
					this.equipAbility.Learn (combatant);
					this.equipment.CheckAbilities (combatant);
				}
			}
		}

		/// <summary>
		/// Determines whether this instance can level up.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance can level up; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanLevelUp ()
		{
			return this.equipAbility.IsLevelUpNone () == false &&
				this.LevelPoints < this.MaxLevelPoints;
		}

		/// <summary>
		/// Determines whether this instance can level up spend.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance can level up spend; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public override bool CanLevelUpSpend (Combatant combatant)
		{
			// The combatant's experience value must cover the missing points. With learnPoints 10
			// and 4 stored, at least 6 are needed.
			return this.equipAbility.IsLevelUpSpend () &&
				this.LevelPoints < this.MaxLevelPoints &&
				combatant.Status.Get (this.equipAbility.exp.StoredAsset.Settings).GetValue () >=
				this.equipAbility.learnPoints - this.LevelPoints;
		}

		/// <summary>
		/// Spends the experience.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public override void SpendExperience(Combatant combatant)
		{
			if(CanLevelUpSpend(combatant))
			{
				// The cost is taken before CheckLevelUp, because that call raises LevelPoints to
				// the maximum and would make the difference 0.
				int remaining = this.equipAbility.learnPoints - this.LevelPoints;
                this.CheckLevelUp(combatant, remaining);
                // The same amount is deducted from the combatant after learning.
                combatant.Status.Get(this.equipAbility.exp.StoredAsset.Settings).AddValueAccess(-remaining, false, false, false, false, false, false, false, null);
            }
		}

		/// <summary>
		/// Gets the level up cost string.
		/// </summary>
		/// <returns>
		/// The level up cost string.
		/// </returns>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public override string GetLevelUpCostString (Combatant combatant)
		{
			if (this.CanLevelUp () == true)
			{
				int remaining = this.equipAbility.learnPoints - this.LevelPoints;
				StringBuilder sb = new StringBuilder ();
                
                if (this.equipAbility.IsLevelUpUses ())
                {
					ORK.TextDisplaySettings.useCostDisplay.AddUses (ref sb, remaining, this.LevelPoints, this.MaxLevelPoints);
                }
                else
                {
					ORK.TextDisplaySettings.useCostDisplay.AddStatusValue
						(
							ref sb,
							(this.equipAbility.IsLevelUpUses () == false ?
								combatant.Status.Get (this.equipAbility.exp.StoredAsset.Settings) : null),
							remaining,
							false
						);
                }
				return sb.ToString ();
			}
			// Returns an empty string when the ability can't level up.
			return "";
		}

		/// <summary>
		/// Determines whether this instance has level upgrade.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance has level upgrade; otherwise, <c>false</c>.
		/// </returns>
		public override bool HasLevelUpgrade ()
		{
			return this.equipAbility.upgradeSettings.canUpgrade;
		}

		/// <summary>
		/// Determines whether this instance can upgrade level the specified combatant.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance can upgrade level the specified combatant; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public override bool CanUpgradeLevel (Combatant combatant)
		{
			return this.equipAbility.upgradeSettings.CanUpgrade (combatant);
		}

		/// <summary>
		/// Upgrades the level.
		/// </summary>
		/// <returns>
		/// The level.
		/// </returns>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='checkCosts'>
		/// If set to <c>true</c> check costs.
		/// </param>
		/// <param name='consumeCosts'>
		/// If set to <c>true</c> consume costs.
		/// </param>
		public override bool UpgradeLevel (Combatant combatant, bool checkCosts, bool consumeCosts)
		{
			// When checkCosts is false, the upgrade conditions are not checked at all.
			if (checkCosts == false || this.CanUpgradeLevel (combatant))
			{
				if (consumeCosts == true)
				{
					this.equipAbility.upgradeSettings.ConsumeCosts (combatant);
				}
				// An upgrade sets the points straight to the maximum, whatever progress was
				// stored.
				this.equipment.AbilityLearnPoints[this.index] = this.equipAbility.learnPoints;
				this.equipAbility.Learn (combatant);
				this.equipment.CheckAbilities (combatant);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the HUD cost.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		/// <param name='list'>
		/// List.
		/// </param>
		public override void GetHUDCost (Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			this.equipAbility.upgradeSettings.GetHUDCost (combatant, list);
		}

		/// <summary>
		/// Registers the status changes.
		/// </summary>
		/// <param name='c'>
		/// C.
		/// </param>
		public override void RegisterStatusChanges (Combatant c)
		{
			if (this.equipAbility != null)
			{
				// Only auto-leveling abilities listen to the experience value. Unregistering uses
				// the same condition, so the handler is removed only when it was added.
				if (this.equipAbility.IsLevelUpAuto ())
				{
					c.Status.Get (this.equipAbility.exp.StoredAsset.Settings).ValueChanged += StatusValueChanged;
				}
			}
		}

		/// <summary>
		/// Unregisters the status changes.
		/// </summary>
		/// <param name='c'>
		/// C.
		/// </param>
		public override void UnregisterStatusChanges (Combatant c)
		{
			if (this.equipAbility != null)
			{
				if (this.equipAbility.IsLevelUpAuto ())
				{
					c.Status.Get (this.equipAbility.exp.StoredAsset.Settings).ValueChanged -= StatusValueChanged;
				}
			}
		}

		/// <summary>
		/// Status value changed.
		/// </summary>
		/// <param name='c'>
		/// C.
		/// </param>
		/// <param name='statusValue'>
		/// Status value.
		/// </param>
		/// <param name='change'>
		/// Change.
		/// </param>
		public override void StatusValueChanged (Combatant c, StatusValue statusValue, int change)
		{
			// The handler receives changes of any status value, so only the configured experience
			// value counts. A decrease passes a negative change and lowers the stored points.
			if (this.equipAbility != null &&
			    this.equipAbility.IsLevelUpAuto () == true &&
			    this.equipAbility.exp.Is (statusValue.Setting) == true)
			{
				this.CheckLevelUp (c, change);
			}
		}

		#endregion
	}
}
