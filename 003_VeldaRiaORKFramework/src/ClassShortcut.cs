using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class instance.
	/// </summary>
	public class ClassShortcut : IPriceShortcut, IPortraitContent, IMarkNewContent, ILevel, IStatusBonus, IUIShortcut, ITypeContent, IAddRandomStatusBonus, ICustomSettings
	{
		protected Combatant owner;
		protected Class settings;
		/// <summary>
		/// The equip where this class is used.
		/// null if currently the <see cref="Combatant"/>'s class.
		/// </summary>
		protected ClassSlot isEquippedOn;
		protected int currentLevel = 1;
		protected bool isNewContent = false;
		/// <summary>
		/// The experience.
		/// </summary>
		protected StatusValue experience;
		/// <summary>
		/// The status value.
		/// </summary>
		protected Dictionary<int, StatusDevelopmentRecord> devSV;
		/// <summary>
		/// The added status value.
		/// Current values on this equipments effect.
		/// </summary>
		protected int[] addedStatusValue;
		/// <summary>
		/// The status bonus.
		/// Additional bonuses to apply on this class.
		/// </summary>
		protected StatusBonusInstance statusBonus;
		protected Dictionary<string, ICustomSettingsInstance> customSettings;

		/// <summary>
		/// The class' <see cref="AbilityShortcut"/>.
		/// </summary>
		protected AbilityShortcut classAbility;
		/// <summary>
		/// The learned <see cref="AbilityShortcut"/>.
		/// </summary>
		protected List<ClassInstanceAbility> abilities;
		/// <summary>
		/// The shortcut list.
		/// </summary>
		protected CombatantShortcutList[] shortcutList;
		
		public ClassShortcut()
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Combatant Owner.</param>
		/// <param name="settings">Class' settings.</param>
		public ClassShortcut(Combatant owner, Class settings)
		{
			this.owner = owner;
			this.settings = settings;

			if (this.settings.HasStatusDevelopment)
			{
				StatusValueSetting expSetting = ORK.StatusValues.GetClassLevel();
				if (expSetting != null)
				{
					// Experience is only tracked when the class has status development and a class
					// level status value exists; BlockClassExpForward stops this value from
					// forwarding experience to other classes.
					this.experience = new StatusValue(expSetting, this.owner);
					this.experience.ClassLevelClass = this;
					this.experience.BlockClassExpForward = true;
				}
			}

			if (this.settings.randomBonus.Has)
			{
				this.statusBonus = new StatusBonusInstance();
				this.settings.randomBonus.GetBonus(this.statusBonus);
				// A random roll that produced no bonus leaves statusBonus null, matching the rule
				// that it is only kept when non-empty.
				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}
			}

			this.customSettings = this.settings.customSettings.CreateInstances(this);
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		/// <remarks>
		/// Resets all to default.
		/// </remarks>
		public virtual void Clear()
		{
			this.currentLevel = 1;
			this.isNewContent = false;
			this.isEquippedOn = null;

			this.classAbility = null;
			this.addedStatusValue = null;
			this.statusBonus = null;

			if (this.experience != null)
			{
				this.experience.InitValue(0);
			}

			if (this.devSV != null)
			{
				this.devSV.Clear();
			}

			if (this.abilities != null)
			{
				this.abilities.Clear();
			}
			if (this.shortcutList != null)
			{
				for (int i = 0; i < this.shortcutList.Length; ++i)
				{
					this.shortcutList[i].Clear();
				}
			}
		}

		/// <summary>
		/// Get the copy of this object.
		/// </summary>
		/// <param name="quantity">Quantity.</param>
		public IShortcut GetCopy(int quantity)
		{
			// Copies through a save and load round trip, so the copy has the same level, abilities
			// and bonuses but shares owner and settings.
			ClassShortcut copy = new ClassShortcut(this.owner, this.settings);
			copy.LoadGame(this.SaveGame());
			return copy;
		}
		public bool IsEqual(IShortcut shortcut)
		{
			if (shortcut is ClassShortcut)
			{
				ClassShortcut otherShortcut = (ClassShortcut)shortcut;
				// Equality ignores learned abilities and bonuses; two instances at the same level
				// of the same class for the same owner compare equal.
				return this.owner == otherShortcut.owner &&
					this.settings == otherShortcut.settings &&
					this.currentLevel == otherShortcut.currentLevel;
			}

			return false;
		}
		
		/// <summary>
		/// Gets the owning <see cref="Combatant"/>.
		/// </summary>
		/// <value>The owning <see cref="Combatant"/>.</value>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}
		/// <summary>
		/// Gets the associated <see cref="Class"/> settings.
		/// </summary>
		/// <value>The class settings.</value>
		public virtual Class Settings
		{
			get
			{
				return this.settings;
			}
		}
		
		/// <summary>
		/// Gets or sets the equipment that the class is using.
		/// </summary>
		/// <value>The <see cref="ClassSlot"/>.</value>
		public virtual ClassSlot IsEquippedOn
		{
			get
			{
				return this.isEquippedOn;
			}
			set
			{
				this.isEquippedOn = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this class is currently used as <see cref="Combatant"/>'s class.
		/// </summary>
		/// <value>True, is currently the <see cref="Combatant"/>'s class.</value>
		public virtual bool IsCurrentSingleClass
		{
			get
			{
				return this.owner.Class.Current == this;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the class is currently in use.
		/// Like being the <see cref="Combatant"/>'s class or equipped somewhere.
		/// </summary>
		/// <value><c>true</c> if this instance is currently used; otherwise, <c>false</c>.</value>
		public virtual bool IsUsed
		{
			get
			{
				return this.IsCurrentSingleClass ||
					this.isEquippedOn != null;
			}
		}
		
		#region IShortcut implementation

		/// <summary>
		/// The number of this class.
		/// </summary>
		/// <value>Is always 1.</value>
		public virtual int Quantity
		{
			get
			{
				return 1;
			}
			set
			{
			}
		}
		/// <summary>
		/// The formatted quantity.
		/// </summary>
		/// <value>For display.</value>
		public virtual string QuantityFormatted
		{
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}
		/// <summary>
		/// Format the quantity, like crop to 999+.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public virtual string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}

		/// <summary>
		/// Gets the selected data handler.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
		}

		public virtual bool Sellable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Determines whether this instance can buy.
		/// </summary>
		/// <returns><c>true</c> if this instance can buy the specified currency combatant quantity priceModifier; otherwise, <c>false</c>.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.settings != null)
			{
				return this.settings.buyPrice.CanBuy(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
			}
			return false;
		}
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.settings != null)
			{
				return this.settings.buyPrice.GetBuyPriceText(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
			}
			return "";
		}
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.settings != null)
			{
				this.settings.buyPrice.GetHUDBuyPriceCost(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
			}
		}
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			if(this.settings != null)
			{
				return this.settings.buyPrice.GetBuyPriceShortcuts(currency, combatant, null, this.GetSelectedData());
			}
			return null;
		}
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.settings != null)
			{
				this.settings.buyPrice.UseBuyPrice(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
			}
		}
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			if(this.settings != null)
			{
				return this.settings.buyPrice.GetBuyPriceSorting(combatant, null, this.GetSelectedData(), quantity);
			}
			return 0;
		}
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			if(this.settings != null)
			{
				this.settings.buyPrice.CombineBuyPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
			}
		}
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return 0;
		}
		
		public virtual bool CanSell(Combatant combatant)
		{
			return false;
		}
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return "";
		}
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
		}
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return null;
		}
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
		}
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return 0;
		}
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
		}
		#endregion

		#region Equip

		/// <summary>
		/// Called on equipping this class.
		/// </summary>
		public virtual void Equipped()
		{
			// really on equip
			if(this.isEquippedOn != null)
			{
				// apply statuses
				if(this.isEquippedOn.Settings.useStatusDevelopment)
				{
					this.AddStatusDevelopment(false);
				}

				// learn class ability
				// learn ability at level
				this.AddEquippedAbilities(false);

				// run schematic
				if (Application.isPlaying == true)
				{
					MakinomSchematicAsset schematicAsset = this.settings.equipSchematicAsset.StoredAsset;
					if (schematicAsset != null)
					{
						Schematic.Play(schematicAsset,
							this,
							null,
							this.owner,
							this.owner,
							true,
							null,
							this.GetSelectedData());
					}
				}
			}
		}
		/// <summary>
		/// Callen on unequipping this class.
		/// </summary>
		public virtual void Unequipped()
		{
			// really on unequip
			if(this.isEquippedOn != null)
			{
				// remove statuses
				this.RemoveStatusDevelopment(false);

				// forget class ability
				// forget ability at level
				this.RemoveEquippedAbilities(false);

				// run schematic
				if (Application.isPlaying == true)
				{
					MakinomSchematicAsset schematicAsset = this.settings.unequipSchematicAsset.StoredAsset;
					if (schematicAsset != null)
					{
						Schematic.Play(schematicAsset,
							this,
							null,
							this.owner,
							this.owner,
							true,
							null,
							this.GetSelectedData());
					}
				}
			}
		}

		/// <summary>
		/// Add onequip abilities.
		/// </summary>
		/// <param name="isPreview">If preview.</param>
		public virtual void AddEquippedAbilities(bool isPreview)
		{
			// really on equip
			if (this.isEquippedOn != null)
			{
				// Both development levels are clamped to at least 1, so abilities set for level 1
				// are always granted when the slot uses ability development.
				int abilityDevLevel = this.isEquippedOn.Settings.GetAbilityDevelopmentLevel(this.owner, this);
				if(abilityDevLevel < 1)
				{
					abilityDevLevel = 1;
				}
				int abilityDevClassLevel = this.isEquippedOn.Settings.GetAbilityDevelopmentClassLevel(this.owner, this);
				if(abilityDevClassLevel < 1)
				{
					abilityDevClassLevel = 1;
				}

				// learn class ability
				if (this.isEquippedOn.Settings.useClassAbility == true && this.ClassAbility != null)
				{
					if(isPreview == true)
					{
						this.owner.Abilities.AddPreview(this.classAbility);
					}
					else
					{
						this.owner.Abilities.AddClassAbility(this.classAbility);
					}
				}

				// learn ability at level
				if (this.abilities != null && this.isEquippedOn.Settings.useAbilityDevelopment == true)
				{
					for (int i = 0; i < this.abilities.Count; i++)
					{
						// Each ability compares against the class level limit or the other level
						// depending on its ClassLevel flag.
						if (this.abilities[i].ClassLevel ? this.abilities[i].AtLevel <= abilityDevClassLevel : this.abilities[i].AtLevel <= abilityDevLevel)
						{
							this.abilities[i].Add(this.owner, isPreview);
						}
					}
				}
			}
		}
		/// <summary>
		/// Remove onunequip abilities.
		/// </summary>
		/// <param name="isPreview">If preview.</param>
		public virtual void RemoveEquippedAbilities(bool isPreview)
		{
			// really on unequip
			if (this.isEquippedOn != null)
			{
				// forget class ability
				if (this.isEquippedOn.Settings.useClassAbility == true && this.classAbility != null)
				{
					if(isPreview == true)
					{
						this.owner.Abilities.RemovePreview(this.classAbility);
					}
					else
					{
						this.owner.Abilities.RemoveClassAbility(this.classAbility);
					}
				}

				// forget ability at level
				if (this.abilities != null && this.isEquippedOn.Settings.useAbilityDevelopment == true)
				{
					for (int i = 0; i < this.abilities.Count; i++)
					{
						// Removal does not check the level, so every ability that could have been
						// added is removed.
						this.abilities[i].Remove(this.owner, isPreview);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the equipped abilities.
		/// </summary>
		/// <returns>The equipped abilities.</returns>
		/// <param name="slot">Slot.</param>
		public virtual List<AbilityShortcut> GetEquippedAbilities(ClassSlotSetting slot)
		{
			List<AbilityShortcut> list = new List<AbilityShortcut>();
			if (slot != null)
			{
				int abilityDevLevel = slot.GetAbilityDevelopmentLevel(this.owner, this);
				if(abilityDevLevel < 1)
				{
					abilityDevLevel = 1;
				}
				int abilityDevClassLevel = slot.GetAbilityDevelopmentClassLevel(this.owner, this);
				if(abilityDevClassLevel < 1)
				{
					abilityDevClassLevel = 1;
				}

				// learn class ability
				if (slot.useClassAbility == true && this.ClassAbility != null)
				{
					list.Add(this.ClassAbility);
				}

				// learn ability at level
				if (this.abilities != null && slot.useAbilityDevelopment == true)
				{
					for (int i = 0; i < this.abilities.Count; i++)
					{
						if(this.abilities[i].ClassLevel ? this.abilities[i].AtLevel <= abilityDevClassLevel : this.abilities[i].AtLevel <= abilityDevLevel)
						{
							list.Add(this.abilities[i].Ability);
						}
					}
				}
			}
			else
			{
				// learn class ability
				if (this.ClassAbility != null)
				{
					list.Add(this.ClassAbility);
				}
				
				// learn ability at level
				if (this.abilities != null)
				{
					for (int i = 0; i < this.abilities.Count; i++)
					{
						list.Add(this.abilities[i].Ability);
					}
				}
			}
			return list;
		}
		
		#endregion

		#region IContent implementation

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public virtual int ID
		{
			get
			{
				return this.settings.ID;
			}
		}
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.settings.GetName();
		}
		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.settings.GetShortName();
		}
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			string desc = this.settings.GetDescription();
			// The bonus text is built only when the description contains the <bonus> placeholder.
			if (desc.Contains("<bonus>"))
			{
				StatusPreviewInformation info = this.GetStatusBonus();
				desc = info.GetBonusTexts(desc);
			}
			return desc;
		}
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.settings.GetIconSprite();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.settings.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon text code
		/// </summary>
		/// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.settings.GetIconTextCode();
		}
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			string desc = this.settings.GetCustomContentNoReplace(contentKey);
			if (desc.Contains("<bonus>"))
			{
				StatusPreviewInformation info = this.GetStatusBonus();
				desc = info.GetBonusTexts(desc);
			}
			return desc;
		}
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.settings.GetPortrait(portraitType);
		}
		
		/// <summary>
		/// Gets the type associated content.
		/// </summary>
		/// <returns>The <see cref="IContent"/>.</returns>
		public IContent GetTypeContent()
		{
			return this.ItemType;
		}
		
		#endregion
		
		#region Getters

		/// <summary>
		/// Gets the associated item type.
		/// </summary>
		/// <value>The item type.</value>
		public ItemType ItemType
		{
			get
			{
				return this.settings.ItemType;
			}
		}
		
		/// <summary>
		/// Get drag handler.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		public virtual DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		/// <summary>
		/// Get drag.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		/// <param name="slot">Equipment Slot.</param>
		public virtual DragShortcutWrapper GetDrag(Combatant user, ClassSlot slot)
		{
			if(slot != null)
			{
				return new DragShortcutWrapper(new ClassSlotWrapperShortcut(slot.Settings, this), user);
			}
			return new DragShortcutWrapper(this, user);
		}
		/// <summary>
		/// Get shortcut UI settings
		/// </summary>
		/// <returns>The UI settings.</returns>
		public virtual UIShortcutSettings GetUISettings()
		{
			if (this.settings.ownShortcutUI == true)
			{
				return this.settings.shortcutUI;
			}
			else if (ORK.ShortcutSettings.ownClassUI == true)
			{
				return ORK.ShortcutSettings.classUI;
			}
			else
			{
				return ORK.ShortcutSettings.defaultUI;
			}
		}
		/// <summary>
		/// Gets the bonus text.
		/// </summary>
		/// <returns>The bonus text.</returns>
		public virtual string GetBonusText()
		{
			return ORK.TextDisplaySettings.bonusDisplay.GetText(this.GetStatusBonus());
		}
		
		#endregion
		
		#region ILevel

		/// <summary>
		/// Inits the level.
		/// </summary>
		/// <param name="level">Level.</param>
		/// <remarks>
		/// Calling the initial development before related user events are set.
		/// </remarks>
		public virtual void InitLevel(int level)
		{
			this.Level = level;

			// dev
			StatusDevelopment development = this.settings.Development;
			if (development != null)
			{
				// Development is applied for every level from 1 up to the start level, so a class
				// created at level 5 gets the same gains as one that levelled up four times.
				for(int i = 1; i <= currentLevel; ++i)
				{
					development.SetClassDevelopment(this, i);
				}

				if (this.experience != null)
				{
					// With expFromMinimum experience counts from 0 per class; otherwise it is
					// raised to at least the threshold of the start level, never lowered.
					if (this.experience.Setting.expFromMinimum == true)
					{
						this.experience.InitValue(0);
					}
					else
					{
						int points = development.GetValueAtLevel(this.owner, this.experience.Setting, this.currentLevel, false, false);
						if (this.experience.RealValue < points)
						{
							this.experience.InitValue(points);
						}
					}
				}
			}

			// abilities
			// learn ability at init
			this.settings.abilityDevelopment.Init(this);

			// run schematic
			if (Application.isPlaying == true)
			{
				MakinomSchematicAsset schematicAsset = this.settings.initSchematicAsset.StoredAsset;
				if (schematicAsset != null)
				{
					Schematic.Play(schematicAsset,
						this,
						null,
						this.owner,
						this.owner,
						true,
						null,
						this.GetSelectedData());
				}
			}
		}

		/// <summary>
		/// Uses the add schematic.
		/// </summary>
		public virtual void UseAddSchematic()
		{
			// run schematic
			if (Application.isPlaying == true)
			{
				MakinomSchematicAsset schematicAsset = this.settings.addSchematicAsset.StoredAsset;
				if (schematicAsset != null)
				{
					Schematic.Play(schematicAsset,
						this,
						null,
						this.owner,
						this.owner,
						true,
						null,
						this.GetSelectedData());
				}
			}
		}
		/// <summary>
		/// Uses the remove schematic.
		/// </summary>
		public virtual void UseRemoveSchematic()
		{
			// run schematic
			if (Application.isPlaying == true)
			{
				MakinomSchematicAsset schematicAsset = this.settings.removeSchematicAsset.StoredAsset;
				if (schematicAsset != null)
				{
					Schematic.Play(schematicAsset,
						this,
						null,
						this.owner,
						this.owner,
						true,
						null,
						this.GetSelectedData());
				}
			}
		}

		/// <summary>
		/// Gets or sets the level.
		/// </summary>
		/// <value>The level.</value>
		public virtual int Level
		{
			get
			{
				return this.currentLevel;
			}
			set
			{
				// Values above MaxLevel are clamped; values below 1 are not.
				if (this.currentLevel != value)
				{
					this.currentLevel = value;
					if (this.currentLevel > this.MaxLevel)
					{
						this.currentLevel = this.MaxLevel;
					}
				}
			}
		}
		/// <summary>
		/// Gets the experience.
		/// </summary>
		/// <value>The experience.</value>
		public virtual StatusValue Experience
		{
			get
			{
				return this.experience;
			}
		}
		/// <summary>
		/// Gets a value indicating whether to receive experience.
		/// </summary>
		/// <value><c>true</c> if receive experience; otherwise, <c>false</c>.</value>
		public virtual bool ReceiveExperience
		{
			get
			{
				return this.owner.Setting.canLevelUpClass == true &&
					this.experience != null &&
					(
						this.IsCurrentSingleClass == true ||
						(
							this.isEquippedOn != null &&
							this.isEquippedOn.Settings.receiveExperience == true
						)
					);
			}
		}

		/// <summary>
		/// Gets the formatted level.
		/// </summary>
		/// <value>The level formatted for display.</value>
		/// <remarks>Example for format: LVL</remarks>
		public virtual string LevelFormatted
		{
			get
			{
				return this.owner.Setting.FormatClassLevel(this.currentLevel);
			}
		}
		/// <summary>
		/// Gets the formatted max level.
		/// </summary>
		/// <value>The max level formatted.</value>
		/// <remarks>Example for format: LVL</remarks>
		public virtual string MaxLevelFormatted
		{
			get
			{
				return this.owner.Setting.FormatClassLevel(this.MaxLevel);
			}
		}
		/// <summary>
		/// Gets the max level.
		/// </summary>
		/// <value>The max level.</value>
		public virtual int MaxLevel
		{
			get
			{
				if (this.settings.HasStatusDevelopment == true)
				{
					return this.settings.Development.GetMaxLevel(this.owner);
				}
				else
				{
					// Without status development the max level is whatever the current level is,
					// so IsMaxLevel is then always true and LevelUp does nothing.
					return this.currentLevel;
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance is at max level.
		/// </summary>
		/// <value><c>true</c> if this instance is max level; otherwise, <c>false</c>.</value>
		public virtual bool IsMaxLevel
		{
			get
			{
				return this.currentLevel == this.MaxLevel;
			}
		}
		/// <summary>
		/// Check the max level, decrease level if higher.
		/// </summary>
		public virtual void CheckMaxLevel()
		{
			int max = this.MaxLevel;
			if (this.currentLevel > max)
			{
				this.currentLevel = max;
			}
		}

		/// <summary>
		/// Checks the level up.
		/// </summary>
		/// <returns><c>true</c>, if level up was checked, <c>false</c> otherwise.</returns>
		/// <param name="classStatus">Class status.</param>
		public virtual bool CheckLevelUp(StatusValueSetting classStatus)
		{
			bool lvlup = false;
			if (this.ReceiveExperience == true && this.experience != null)
			{
				StatusDevelopment development = this.settings.Development;
				if (development != null)
				{
					int max = development.GetMaxLevel(this.owner);
					// Loops so that a large experience gain can raise several levels in one call,
					// e.g. level 3 with enough experience for level 6 runs LevelUp three times;
					// max stops the loop when the table ends.
					while (this.currentLevel < max &&
						this.experience.GetValue() >= development.GetValueAtLevel(this.owner, classStatus, this.currentLevel + 1, false, true)
					)
					{
						lvlup = true;
						this.LevelUp();
					}
				}
			}
			return lvlup;
		}
		/// <summary>
		/// Checks the level up with content.
		/// </summary>
		/// <param name="classStatus">Class status.</param>
		public virtual void CheckLevelUpContent(StatusValueSetting classStatus, ref List<UIContent> levelUp)
		{
			if (this.ReceiveExperience == true && this.experience != null)
			{
				StatusDevelopment development = this.settings.Development;
				if (development != null)
				{
					int max = development.GetMaxLevel(this.owner);
					// Same multi-level loop as CheckLevelUp, collecting one UI content per level
					// that produced any text.
					while (this.currentLevel < max &&
						this.experience.GetValue() >= development.GetValueAtLevel(this.owner, classStatus, this.currentLevel + 1, false, true)
					)
					{
						UIContent uiContent = this.LevelUp();
						if (uiContent != null &&
							uiContent.IsEmpty == false)
						{
							if (levelUp == null)
							{
								levelUp = new List<UIContent>();
							}
							// With combined level-ups, every later level's text is appended to the
							// first entry with a separator instead of adding a new entry.
							if (ORK.BattleEnd.levelUp.combineLevelUps == true &&
								levelUp.Count > 0
							)
							{
								levelUp[0].Add(uiContent, ORK.BattleEnd.levelUp.GetLevelUpSeparatorText(this.owner));
							}
							else
							{
								levelUp.Add(uiContent);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Force level up.
		/// </summary>
		/// <returns>The level up content, or null.</returns>
		public virtual UIContent ForceLevelUp()
		{
			UIContent uiContent = null;
			if (this.owner.Setting.canLevelUpClass == true && this.experience != null)
			{
				StatusDevelopment development = this.settings.Development;
				if (development != null)
				{
					// Experience is lifted to the threshold of the next level first, so the forced
					// level matches the experience value and CheckLevelUp stays consistent.
					if (this.experience.IsClassLevel() == true)
					{
						this.experience.SetValueAccess(development.GetValueAtLevel(this.owner, this.experience.Setting, this.Level + 1, false, false),
							false, false, false, false, false, null);
					}

					uiContent = this.LevelUp();
				}
			}
			return uiContent;
		}

		/// <summary>
		/// Level up.
		/// </summary>
		public virtual UIContent LevelUp()
		{
			UIContent uiContent = null;
			if (this.owner.Setting.canLevelUpClass == true)
			{
				StatusDevelopment development = this.settings.Development;
				if (development != null &&
					this.IsMaxLevel == false)
				{
					int level = this.Level;
					// Goes through the Level setter, so the value is clamped to MaxLevel.
					this.Level = level + 1;

					MarkNewContent.Class.MarkEachChange(this);

					if (this.owner.Setting.blockFlyingTextsLevelUp == false)
					{
						ORK.Access.Battle.ShowClassLevelUpFlyingText(this.LevelFormatted, this.owner, null);
					}

					
					// level up content:
					string levelUpText = ORK.BattleEnd.levelUp.GetClassLevelUpText(this.owner, this.settings, this.currentLevel);
					// Status increases and learned abilities are applied for the new level, after
					// currentLevel has been raised.
					string classDevText = development.IncreaseStatusClass(this, this.currentLevel);
					
					string abilityText = this.settings.abilityDevelopment.Learn(this);
					uiContent = ORK.BattleEnd.levelUp.GetLevelText(
						this.owner,
						levelUpText,
						classDevText,
						abilityText);
					// show console
					if (ORK.ConsoleSettings.displayLevelUp == true)
					{
						if (this.owner.Setting.ownConsoleLevelUpClass == true)
						{
							this.owner.Setting.consoleLevelUpClass.Print(this.owner, this, this.LevelFormatted);
						}
						else
						{
							ORK.ConsoleSettings.levelUpClass.Print(this.owner, this, this.LevelFormatted);
						}
					}

					if (this.settings.ownLevelUp == true)
					{
						this.settings.levelUp.LevelUp(this.owner);
					}
					else
					{
						ORK.Combatants.classLevelUp.LevelUp(this.owner);
					}

					// The event and status reset come last, after status values and abilities for
					// the new level are in place.
					this.owner.Events.FireClassLevelChanged(this);

					this.owner.Status.MarkResetStatus();
				}
			}
			return uiContent;
		}
		/// <summary>
		/// Levels down.
		/// </summary>
		/// <param name="decreaseStatusValues">If set to <c>true</c> decrease status values.</param>
		/// <param name="forgetAbilities">If set to <c>true</c> forget abilities.</param>
		public virtual void LevelDown(bool decreaseStatusValues, bool forgetAbilities)
		{
			// Level 1 is the floor; calling this at level 1 does nothing and fires no event.
			if (this.currentLevel > 1)
			{
				// status dev
				if (decreaseStatusValues == true)
				{
					StatusDevelopmentRecord record = null;
					// Only the record stored for the current level is undone; levels with no
					// record lose no status values, and the record is dropped so a later
					// level-down cannot subtract it twice.
					if (this.devSV != null &&
						this.devSV.TryGetValue(this.currentLevel, out record) &&
						record != null)
					{
						// Status values are only reverted on the owner when this is the current
						// class; an equipped class keeps its bonus in addedStatusValue, which is
						// rebuilt from devSV on the next AddStatusDevelopment.
						if (this.IsCurrentSingleClass == true)
						{
							StatusDevelopment development = this.settings.Development;
							for (int i = 0; i < ORK.StatusValues.Count; ++i)
							{
								StatusValue stat = this.owner.Status[i];
								// The class level status value is set back to the experience
								// needed for the previous level (or 0 with expFromMinimum) so
								// CheckLevelUp does not raise the level again at once.
								if (stat.IsClassLevel() == true)
								{
									this.experience.SetValueAccess(
										this.experience.Setting.expFromMinimum == false && development != null ?
											development.GetValueAtLevel(this.owner, this.experience.Setting, this.currentLevel - 1, false, false) : 
											0,
										false, false, false, false, false, null);
								}
								else if (record.statusValue[i] != 0)
								{
									// Both base and current value are reduced by the amount this
									// level added, e.g. a record of +5 takes a stat from 40 to 35
									// in both.
									stat.AddBaseValueAccess(-record.statusValue[i]);
									stat.AddValueAccess(-record.statusValue[i],
										false, true, false, true, true, true, true, null);
								}
							}
						}
						this.devSV.Remove(this.currentLevel);
					}
				}
				if (forgetAbilities == true)
				{
					this.settings.abilityDevelopment.ForgetCurrentLevel(this);
				}
				
				// The level is decreased after the record lookup and ability forgetting, since
				// both are keyed on the level being left.
				--this.currentLevel;

				this.owner.Events.FireClassLevelChanged(this);

				this.owner.Status.MarkResetStatus();
			}
		}
		
		/// <summary>
		/// Learns the abilities base level up, without status development.
		/// </summary>
		/// <param name="abilityText">Ability text.</param>
		public virtual void LearnAbilitiesBaseLevelUp(ref string abilityText)
		{
			// learn ability at level
			if(this.settings.HasStatusDevelopment == false)
			{
				string text = this.settings.abilityDevelopment.Learn(this);
				if ("" != text)
				{
					abilityText += text;
				}
			}
		}
		/// <summary>
		/// Forgets the abilities base level down, without status development.
		/// </summary>
		public virtual void ForgetAbilitiesBaseLevelDown()
		{
			// forget ability at level
			if(this.settings.HasStatusDevelopment == false)
			{
				this.settings.abilityDevelopment.ForgetCurrentLevel(this);
			}
		}
		#endregion
		
		#region IStatusBonus
		
		/// <summary>
		/// Gets the status changes.
		/// </summary>
		/// <returns>The status changes.</returns>
		/// <param name="info">Info.</param>
		public virtual void GetStatusChanges(ref StatusPreviewInformation info)
		{
			if (this.isEquippedOn != null)
			{
				if(this.isEquippedOn.Settings.useStatusDevelopment)
				{
					// This rebuilds addedStatusValue each time status changes are requested, so
					// the result follows the current level and devSV.
					this.AddStatusDevelopment(false);
					if(this.addedStatusValue != null)
					{
						for(int i = 0; i < info.statusValue.Length; ++i)
						{
							// Guards against addedStatusValue being shorter than the preview
							// array, e.g. when loaded from an older save with fewer status values.
							if(i < this.addedStatusValue.Length)
							{
								info.statusValue[i].value += this.addedStatusValue[i];
							}
						}
					}
				}
				
				if (this.isEquippedOn.Settings.useStatusBonuses == true)
				{
					if(this.isEquippedOn.Settings.useStatusBonusFactor == true)
					{
						this.settings.bonus.GetBonus(ref info, this.isEquippedOn.Settings.statusBonusFactor.GetFactors(this.owner));
					}
					else
					{
						this.settings.bonus.GetBonus(ref info);
					}
				}
			}
		}
		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			StatusPreviewInformation info = new StatusPreviewInformation(null);
			this.GetStatusBonus(ref info);
			return info;
		}
		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		/// <param name="info">Info.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			if (this.isEquippedOn != null)
			{
				if (this.isEquippedOn.Settings.useStatusBonuses == true)
				{
					if(this.isEquippedOn.Settings.useStatusBonusFactor == true)
					{
						this.settings.bonus.GetBonus(ref info, this.isEquippedOn.Settings.statusBonusFactor.GetFactors(this.owner));
					}
					else
					{
						this.settings.bonus.GetBonus(ref info);
					}
				}
			}
			else
			{
				this.settings.bonus.GetBonus(ref info);
			}
			
			// additional status bonus
			if(this.statusBonus != null)
			{
				this.statusBonus.GetBonus(info);
			}
		}
		/// <summary>
		/// Adds the random status bonus.
		/// </summary>
		/// <param name="settings">Randombonus settings.</param>
		public virtual void AddRandomStatusBonus(RandomStatusBonusSettings settings)
		{
			if (settings.Has)
			{
				if (this.statusBonus == null)
				{
					this.statusBonus = new StatusBonusInstance();
				}
				settings.GetBonus(this.statusBonus);

				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}
			}
		}
		/// <summary>
		/// Removes all status bonuses.
		/// </summary>
		/// <remarks>
		/// Removes additional status bonuses. Random bonuses gained by AddRandomStatusBonus.
		/// Not those of the settings.
		/// </remarks>
		public virtual void RemoveAllStatusBonuses()
		{
			if (this.statusBonus != null)
			{
				this.statusBonus = null;
			}
		}

		/// <summary>
		/// Adds the status development.
		/// Current status increasement on this equipment equip.
		/// </summary>
		public virtual void AddStatusDevelopment(bool markResetStatus)
		{
			// Previous values are discarded first, so calling this again replaces rather than
			// stacks the bonus.
			this.RemoveStatusDevelopment(false);

			if (this.isEquippedOn != null)
			{
				StatusDevelopment development = this.settings.Development;
				if (development != null)
				{
					int level = this.currentLevel;
					if (this.isEquippedOn.Settings.useStatusDevelopmentClassLevelLimit)
					{
						// The slot's limit caps the class level, and values below 1 are raised to 1.
						level = Mathf.Min(level, (int)this.isEquippedOn.Settings.statusDevelopmentClassLevelLimit.GetValue(this.owner.Call));
					}
					if (level < 1)
					{
						level = 1;
					}

					float statusDevelopmentFactor = 1.0f;
					if (this.isEquippedOn.Settings.useStatusDevelopmentFactor)
					{
						statusDevelopmentFactor = this.isEquippedOn.Settings.statusDevelopmentFactor.GetBaseFactor(this.owner);
					}

					int expressionDevelopmentValue = development.GetValueAtLevel(this.owner, null, level, false, false);
					
					// Only normal status values get entries; all others stay 0 in
					// addedStatusValue.
					int[] bonusSV=new int[ORK.StatusValues.Count];
					this.addedStatusValue = new int[bonusSV.Length];
					for (int i = 0; i < ORK.StatusValues.Count; ++i)
					{
						if (this.owner.Status[i].IsNormal() == true)
						{
							int devSV = 0;
							// Recorded development from devSV is used when there is any; the
							// development table is only asked when no records exist.
							if(this.GetDevelopmentBonus(ref devSV, level, this.owner.Status[i].Setting) == false)
							{
								devSV = development.GetValueAtLevel(this.owner, this.owner.Status[i].Setting, level, false, false);
							}
							if (this.statusBonus != null && this.statusBonus.statusValue != null)
							{
								devSV += this.statusBonus.statusValue[i].value;
							}
							
							if (devSV != 0)
							{
								// bonusSV keeps the unscaled value but is not read afterwards;
								// only addedStatusValue feeds the status.
								bonusSV[i] = devSV;

								if(this.isEquippedOn.Settings.useStatusDevelopmentFactor)
								{
									// The factor is applied after the random bonus is added and
									// truncated toward zero, e.g. 7 * 0.5 gives 3.
									devSV = (int)(devSV * this.isEquippedOn.Settings.statusDevelopmentFactor.GetFactor(this.owner, this.owner.Status[i].Setting, statusDevelopmentFactor));
								}

								this.addedStatusValue[i] = devSV;
							}
						}
					}
				}
			}

			if (markResetStatus)
			{
				this.owner.Status.MarkResetStatus();
			}
		}
		/// <summary>
		/// Removes the status development.
		/// Current status increasement on this equipment equip.
		/// </summary>
		public virtual void RemoveStatusDevelopment(bool markResetStatus)
		{
			this.addedStatusValue = null;

			if (markResetStatus)
			{
				this.owner.Status.MarkResetStatus();
			}
		}
		
		/// <summary>
		/// Adds the status value bonus.
		/// </summary>
		/// <param name="statusID">Status ID.</param>
		/// <param name="value">Value.</param>
		public virtual void AddStatusValueBonus(int statusID, int value)
		{
			if (value != 0)
			{
				if (this.statusBonus == null)
				{
					this.statusBonus = new StatusBonusInstance();
				}
				// InitStatusValues is called each time so the array exists before indexing;
				// statusID must be a valid status value index.
				this.statusBonus.InitStatusValues();
				this.statusBonus.statusValue[statusID].value += value;
				
				// A bonus that sums back to zero is dropped, so statusBonus is never kept when
				// empty.
				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}

				this.owner.Status.MarkResetStatus();
			}
		}
		/// <summary>
		/// Sets the status value bonus.
		/// </summary>
		/// <param name="statusID">Status ID.</param>
		/// <param name="value">Value.</param>
		public virtual void SetStatusValueBonus(int statusID, int value)
		{
			// Nothing changes and no status reset happens when the value is already set.
			if (value != this.GetStatusValueBonus(statusID))
			{
				if (this.statusBonus == null)
				{
					this.statusBonus = new StatusBonusInstance();
				}
				this.statusBonus.InitStatusValues();
				this.statusBonus.statusValue[statusID].value = value;

				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}

				this.owner.Status.MarkResetStatus();
			}
		}
		/// <summary>
		/// Gets the status value bonus.
		/// </summary>
		/// <returns>The status value bonus.</returns>
		/// <param name="statusID">Status ID.</param>
		public virtual int GetStatusValueBonus(int statusID)
		{
			if (this.statusBonus != null && this.statusBonus.statusValue != null)
			{
				return this.statusBonus.statusValue[statusID].value;
			}
			return 0;
		}
		#endregion

		#region Development
		/// <summary>
		/// Sets the development at level.
		/// </summary>
		/// <param name="level">Level.</param>
		/// <param name="percentPoints">Percent points.</param>
		/// <param name="statusValues">Status values.</param>
		public virtual void SetDevelopmentAtLevel(int level, int percentPoints, int[] statusValues)
		{
			this.SetDevelopmentAtLevel(level, new StatusDevelopmentRecord(percentPoints, statusValues));
		}
		/// <summary>
		/// Sets the development at level.
		/// </summary>
		/// <param name="level">Level.</param>
		/// <param name="record">Record.</param>
		public virtual void SetDevelopmentAtLevel(int level, StatusDevelopmentRecord record)
		{
			if (this.devSV == null)
			{
				this.devSV = new Dictionary<int, StatusDevelopmentRecord>();
			}

			this.devSV[level] = record;
		}
		/// <summary>
		/// Gets the development at level.
		/// </summary>
		/// <returns><c>true</c>, if development at level was gotten, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		/// <param name="level">Level.</param>
		/// <param name="status">Status.</param>
		public virtual bool GetDevelopmentAtLevel(ref int value, int level, StatusValueSetting status)
		{
			if (this.devSV != null)
			{
				StatusDevelopmentRecord record=null;
				if (this.devSV.TryGetValue(level, out record))
				{
					// A null status is looked up with ID -1.
					return record.GetValue(status != null ? status.ID : -1, ref value);
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the development up to level.
		/// </summary>
		/// <returns><c>true</c>, if development at level was gotten, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		/// <param name="level">Level.</param>
		/// <param name="status">Status.</param>
		public virtual bool GetDevelopmentBonus(ref int value, int level, StatusValueSetting status)
		{
			if (status != null && this.devSV != null)
			{
				foreach(KeyValuePair<int, StatusDevelopmentRecord> pair in devSV)
				{
					// Sums the records of all levels up to and including the given level; returns
					// true whenever devSV exists, even if nothing matched, so the table is then
					// never consulted.
					if(pair.Key<=level &&
						status.ID < pair.Value.statusValue.Length)
					{
						value += pair.Value.statusValue[status.ID];
					}
				}
				return true;
			}
			return false;
		}

		#endregion
		
		#region Abilities

		/// <summary>
		/// Gets a value indicating whether this instance has class ability.
		/// </summary>
		/// <value><c>true</c> if this instance has class ability; otherwise, <c>false</c>.</value>
		/// <remarks>Returns true by settings, not existing class ability.</remarks>
		public virtual bool HasClassAbility
		{
			get
			{
				return this.settings.useClassAbility;
			}
		}
		/// <summary>
		/// Gets or sets the class ability.
		/// </summary>
		/// <value>The class ability.</value>
		/// <remarks>
		/// Created on access if it does not exist.
		/// </remarks>
		public virtual AbilityShortcut ClassAbility
		{
			get
			{
				// The class ability is created lazily with its use counts reset; the field itself
				// may still be null until this getter runs.
				if (this.classAbility == null && this.settings.useClassAbility == true)
				{
					this.classAbility = this.settings.classAbility.CreateShortcut(AbilityState.Class);
					this.classAbility.ResetUseCount(this.owner, UseCountResetType.All);
				}
				return this.classAbility;
			}
			set
			{
				this.classAbility = value;
			}
		}
		
		/// <summary>
		/// Learns the ability.
		/// </summary>
		/// <returns>The ability.</returns>
		/// <param name="ability">Ability.</param>
		/// <param name="level">Ability level.</param>
		/// <param name="atLevel">At level.</param>
		/// <param name="classLevel">If class level.</param>
		/// <param name="isGroupAbility">If group ability.</param>
		/// <param name="showNotification">If set, show notification.</param>
		/// <param name="showConsole">If set, show console.</param>
		public virtual AbilityShortcut LearnAbility(Ability ability, int level, int atLevel, bool classLevel, bool isGroupAbility, bool showNotification, bool showConsole)
		{
			if (!this.HasLearnedAbility(ability, level, atLevel, classLevel, isGroupAbility))
			{
				if (this.abilities == null)
				{
					this.abilities = new List<ClassInstanceAbility>();
				}
				ClassInstanceAbility instanceAbility = new ClassInstanceAbility(
					new AbilityShortcut(ability, level, isGroupAbility ? AbilityState.Group : AbilityState.Class),
					atLevel,
					classLevel);
				this.abilities.Add(instanceAbility);
				if (isGroupAbility == true)
				{
					this.owner.Group.Abilities.ShowLearnNotifications(
						instanceAbility.Ability,
						showNotification,
						showConsole);
				}
				else
				{
					this.owner.Abilities.ShowLearnNotifications(
						instanceAbility.Ability,
						showNotification,
						showConsole);
				}
				
				// A newly learned ability is applied at once only when the class is in use, as
				// current class or equipped; otherwise it is only stored.
				if (this.owner.Class.Current == this)
				{
					instanceAbility.Learn(this.owner);
				}
				else if (this.isEquippedOn != null)
				{
					instanceAbility.Add(this.owner, false);
				}

				return instanceAbility.Ability;
			}
			return null;
		}
		/// <summary>
		/// Forgets the ability.
		/// </summary>
		/// <param name="ability">Ability.</param>
		/// <param name="level">Ability level.</param>
		/// <param name="atLevel">At level.</param>
		/// <param name="classLevel">If class level.</param>
		/// <param name="isGroupAbility">If group ability.</param>
		/// <param name="showNotification">If set, show notification.</param>
		/// <param name="showConsole">If set, show console.</param>
		public virtual void ForgetAbility(Ability ability, int level, int atLevel, bool classLevel, bool isGroupAbility, bool showNotification, bool showConsole)
		{
			if (this.abilities == null)
			{
				return;
			}
			for (int i = 0; i < this.abilities.Count; ++i)
			{
				if (this.abilities[i].Is(ability, level, atLevel, classLevel, isGroupAbility))
				{
					ClassInstanceAbility instanceAbility = this.abilities[i];
					// Only the first match is removed; the method returns right after, so
					// duplicates need several calls.
					this.abilities.RemoveAt(i);
					
					if (isGroupAbility == true)
					{
						this.owner.Group.Abilities.ShowForgetNotifications(
							instanceAbility.Ability,
							showNotification,
							showConsole);
					}
					else
					{
						this.owner.Abilities.ShowForgetNotifications(
							instanceAbility.Ability,
							showNotification,
							showConsole);
					}
					
					if (this.owner.Class.Current == this)
					{
						instanceAbility.Forget(this.owner);
					}
					else if (this.isEquippedOn != null)
					{
						instanceAbility.Remove(this.owner, false);
					}
					return;
				}
			}
		}
		/// <summary>
		/// Determines whether this instance has learned ability at the specified ability atLevel classLevel isGroupAbility lvl.
		/// </summary>
		/// <returns><c>true</c> if this instance has learned ability the specified ability atLevel classLevel isGroupAbility lvl; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		/// <param name="level">Ability level.</param>
		/// <param name="atLevel">At level.</param>
		/// <param name="classLevel">If class level.</param>
		/// <param name="isGroupAbility">If group ability.</param>
		public virtual bool HasLearnedAbility(Ability ability, int level, int atLevel, bool classLevel, bool isGroupAbility)
		{
			if (abilities != null)
			{
				for (int i = 0; i < this.abilities.Count; ++i)
				{
					if (this.abilities[i].Is(ability, level, atLevel, classLevel, isGroupAbility))
					{
						return true;
					}
				}
			}
			return false;
		}
		public virtual bool HasLearnedAbility(Ability ability, int level, bool isGroupAbility)
		{
			if (abilities != null)
			{
				for (int i = 0; i < this.abilities.Count; ++i)
				{
					if (this.abilities[i].Is(ability, level, isGroupAbility))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the learned ability.
		/// </summary>
		/// <returns>The learned ability.</returns>
		/// <param name="ability">Ability.</param>
		public virtual AbilityShortcut GetLearned(Ability ability)
		{
			if (this.abilities != null)
			{
				// Searches from the end, so the most recently learned entry of an ability wins.
				for(int i = this.abilities.Count - 1; i >= 0; --i)
				{
					if(this.abilities[i].Ability.Setting == ability)
					{
						return this.abilities[i].Ability;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Adds the non learned abilities.
		/// </summary>
		/// <remarks>
		/// Adds only not learned <see cref="ClassInstanceAbility"/>.
		/// </remarks>
		public virtual void AddNonLearnedAbilities()
		{
			if (this.abilities != null)
			{
				for (int i = 0; i < this.abilities.Count; ++i)
				{
					// Only entries with AtLevel 0 or less are treated as not level-bound.
					if (this.abilities[i].AtLevel <= 0)
					{
						this.abilities[i].Learn(this.owner);
					}
				}
			}
		}
		/// <summary>
		/// Removes the non learned abilities.
		/// </summary>
		/// <remarks>
		/// Removes only not learned <see cref="ClassInstanceAbility"/>.
		/// </remarks>
		public virtual void RemoveNonLearnedAbilities()
		{
			if (this.abilities != null)
			{
				for (int i = 0; i < this.abilities.Count; ++i)
				{
					if (this.abilities[i].AtLevel <= 0)
					{
						this.abilities[i].Forget(this.owner);
					}
				}
			}
		}
		#endregion
		
		#region Shortcutabilities

		/// <summary>
		/// Gets or sets the shortcut list.
		/// </summary>
		/// <value>The shortcut list.</value>
		public virtual CombatantShortcutList[] ShortcutList
		{
			get
			{
				return this.shortcutList;
			}
			set
			{
				this.shortcutList = value;
			}
		}
		
		/// <summary>
		/// Determines whether this instance can equip the specified combatant with settings.
		/// </summary>
		/// <remarks>
		/// Equippable by ClassManagement.
		/// </remarks>
		/// <returns><c>true</c> if this instance can equip the specified combatant settings; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanEquip(Combatant combatant)
		{
			return this.owner == combatant && combatant.Class.CanEquip(this.settings) == true;
		}
		#endregion

		#region ShortcutAbility

		/// <summary>
		/// Determines whether this instance is useable in the specified useIn.
		/// </summary>
		/// <returns><c>true</c> if this instance is useable in the specified useIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Use in.</param>
		public virtual bool IsUseable(UseableIn useIn)
		{
			return true;
		}

		/// <summary>
		/// Determines whether this instance can use the specified combatant checkTime checkUseCosts.
		/// </summary>
		/// <returns><c>true</c> if this instance can use the specified combatant checkTime checkUseCosts; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="checkTime">If true, check times.</param>
		/// <param name="checkUseCosts">If true, check costs.</param>
		public virtual bool CanUse(Combatant combatant, bool checkTime, bool checkUseCosts)
		{
			return this.CanEquip(combatant);
		}

		/// <summary>
		/// Determines whether this instance is dropable.
		/// </summary>
		/// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
		public virtual bool IsDropable()
		{
			return false;
		}

		/// <summary>
		/// Use the specified user, target and useAction.
		/// </summary>
		/// <returns><c>true</c>, if use was successful, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="targets">Target.</param>
		/// <param name="useAction">If true, use action.</param>
		public virtual bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			if (targets.Count > 0 && targets[0]!=null && this.CanEquip(targets[0]))
			{
				// Only the first target is used; others in the list are ignored.
				targets[0].Class.EquipAccess(this.settings);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public virtual List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> possibleTargets = new List<Combatant>();
			if (available == null)
			{
				// A null list means only the owner is offered, without checking CanEquip.
				possibleTargets.Add(this.owner);
			}
			else
			{
				for (int i=0;i<available.Count;++i)
				{
					if (this.CanEquip(available[i]))
					{
						possibleTargets.Add(available[i]);
					}
				}
			}
			return possibleTargets;
		}
		/// <summary>
		/// Determines whether this instance can target the specified user target.
		/// </summary>
		/// <returns><c>true</c> if this instance can target the specified user target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public virtual bool CanTarget(Combatant user, Combatant target)
		{
			return this.CanEquip(target);
		}
		
		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public virtual StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return combatant.Status.GetPreviewChanges(
				combatant.Status.GetStatusChanges(
					combatant.Class.GetFakeEquip(null, this.settings, false)));
		}
		#endregion
		#region Unmark

		/// <summary>
		/// Unmark new content.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <remarks>
		/// Not used.
		/// </remarks>
		public virtual void UnmarkNewContent(object value)
		{
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is new content.
		/// </summary>
		/// <value><c>true</c> if this instance is new content; otherwise, <c>false</c>.</value>
		public virtual bool IsNewContent
		{
			get
			{
				return this.isNewContent;
			}
			set
			{
				if (this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
		}
		/// <summary>
		/// Unmark New Content if viewed.
		/// </summary>
		/// <returns><c>true</c>, if mark was unmarked, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="value">Value.</param>
		public virtual bool UnmarkView(Combatant owner, object value)
		{
			if(MarkNewContent.Class.UnmarkView(this, value))
			{
				owner.Inventory.Equipment.MarkDataChanged(false);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Unmark New Content if selected.
		/// </summary>
		/// <returns><c>true</c>, if mark was unmarked, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="value">Value.</param>
		public virtual bool UnmarkSelection(Combatant owner, object value)
		{
			if(MarkNewContent.Class.UnmarkSelection(this, value))
			{
				owner.Inventory.Equipment.MarkDataChanged(true);
				return true;
			}
			return false;
		}
		#endregion

		#region CustomSettings
		/// <summary>
		/// Uses the custom settings.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="info">Info.</param>
		/// <param name="variables">Variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public virtual void UseCustomSettings(string key, object user, object target, string info, VariableHandler variables, SelectedDataHandler selectedData)
		{
			CustomSettings.Use(this, key, user, target, info, variables, selectedData, this.customSettings);
		}
		public virtual ICustomSettingsInstance GetCustomSettingsInstance(string key)
		{
			return CustomSettings.GetInstance(key, this.customSettings);
		}
		#endregion

		#region Save & Load

		/// <summary>
		/// Save game data.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();

			data.Set("level", this.currentLevel);
			data.Set("isNewContent", this.isNewContent);

			if(this.experience != null)
			{
				data.Set("experience", this.experience.SaveGame());
			}

			if (this.devSV != null &&
				this.devSV.Count > 0)
			{
				DataObject devSVData = new DataObject();
				foreach (KeyValuePair<int, StatusDevelopmentRecord> pair in this.devSV)
				{
					devSVData.Set(pair.Key.ToString(), pair.Value.SaveGame());
				}
				data.Set("devSV", devSVData);

				// addedStatusValue is saved only together with devSV, so with no development
				// records it is not stored.
				if (this.addedStatusValue != null)
				{
					data.Set("addedStatusValue", this.addedStatusValue);
				}
			}

			// bonus
			if (this.statusBonus != null)
			{
				data.Set("statusBonus", this.statusBonus.SaveGame());
			}

			// class ability
			if (this.classAbility != null)
			{
				data.Set("classAbility", this.classAbility.SaveGame());
			}

			// abilities
			if (this.abilities != null && this.abilities.Count > 0)
			{
				DataObject[] abilityData = new DataObject[this.abilities.Count];
				for (int i = 0; i < this.abilities.Count; ++i)
				{
					abilityData[i] = this.abilities[i].SaveGame();
				}
				data.Set("abilities", abilityData);
			}

			// shortcutabilities
			if (this.shortcutList != null)
			{
				DataObject[] shortcutData = new DataObject[this.shortcutList.Length];
				for (int i = 0; i < this.shortcutList.Length; ++i)
				{
					shortcutData[i] = this.shortcutList[i].SaveGame();
				}
				data.Set("shortcutList", shortcutData);
			}

			this.settings.customSettings.SaveGame(data, this.customSettings);
			
			return data;
		}
		/// <summary>
		/// Load game data.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void LoadGame(DataObject data)
		{
			// Clear runs first so fields absent from the data fall back to defaults instead of
			// keeping old values.
			this.Clear();

			if (data != null)
			{
				data.Get("level", ref this.currentLevel);
				data.Get("isNewContent", ref this.isNewContent);

				if(this.experience != null)
				{
					var experienceData = data.GetFile("experience");
					if(experienceData != null)
					{
						this.experience.LoadGame(experienceData);
					}
				}

				var devSVData = data.GetFile("devSV");
				if (devSVData != null)
				{
					// The array is read from the top level data, not from devSV, matching where
					// SaveGame writes it.
					if (data.ContainsArray<int>("addedStatusValue"))
					{
						data.Get("addedStatusValue", out this.addedStatusValue);
					}
					
					this.devSV = new Dictionary<int, StatusDevelopmentRecord>();
					var subDataDictionary = devSVData.GetData<DataObject>(typeof(DataObject));
					if(subDataDictionary!=null &&
						subDataDictionary.Count > 0)
					{
						foreach(var pair in subDataDictionary)
						{
							int atLevel=0;
							// Keys that do not parse as integers are skipped.
							if(int.TryParse(pair.Key, out atLevel))
							{
								this.devSV.Add(atLevel, new StatusDevelopmentRecord(pair.Value));
							}
						}
					}
				}
				
				// bonus
				var bonusData = data.GetFile("statusBonus");
				if (bonusData != null)
				{
					this.statusBonus = new StatusBonusInstance();
					this.statusBonus.LoadGame(bonusData);
				}
				else
				{
					// Without a statusBonus entry, a statusValue block keyed by status value GUID
					// is read instead, so older save data still gives a bonus.
					var svDat = data.GetFile("statusValue");
					if (svDat != null)
					{
						this.statusBonus = new StatusBonusInstance();
						this.statusBonus.InitStatusValues();
						for (int i = 0; i < ORK.StatusValues.Count; ++i)
						{
							svDat.Get(ORK.StatusValues.Get(i).GUID, ref this.statusBonus.statusValue[i].value);
						}
					}
				}

				// class ability
				var classAbilityData = data.GetFile("classAbility");
				if (classAbilityData != null)
				{
					AbilityShortcut ability = new AbilityShortcut();
					ability.LoadGame(classAbilityData);

					// A class ability whose setting cannot be resolved is dropped, leaving the
					// lazy getter to create a new one.
					if(ability.Setting != null)
					{
						this.classAbility = ability;
					}
				}

				// abilities
				var abilityData = data.GetFileArray("abilities");
				if (abilityData != null)
				{
					this.abilities = new List<ClassInstanceAbility>();
					for (int i = 0; i < abilityData.Length; ++i)
					{
						ClassInstanceAbility ca = new ClassInstanceAbility();
						ca.LoadGame(abilityData[i]);
						this.abilities.Add(ca);
					}
				}
				
				// shortcutabilities
				var shortcutData = data.GetFileArray("shortcutList");
				if (shortcutData != null)
				{
					this.shortcutList = new CombatantShortcutList[shortcutData.Length];
					for (int i = 0; i < shortcutData.Length; ++i)
					{
						// Always true, since the array is sized to the data length.
						if (i < this.shortcutList.Length)
						{
							this.shortcutList[i] = new CombatantShortcutList(this.owner);
							this.shortcutList[i].LoadGame(shortcutData[i]);
						}
					}
				}

				this.customSettings = this.settings.customSettings.LoadGame(this, data);
			}
		}

		#endregion
	}
}
