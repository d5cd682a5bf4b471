using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI;
using UnityEngine;
using UI = VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability Shortcut.
	/// </summary>
	public class AbilityShortcut : IPriceShortcut, IShortcut, IContent, ISaveData, IPreviewable,
		IPortraitContent, ITypeContent, IContentCombatantInfo, IGUID, IMarkNewContent, ITargetRange,
		ICastTime, IRenameable, IVariableSource, IVariableInit, IUseCostDisplay, IReuseTime, ITimestamp,
		IUIShortcut, ICallCombatantSelection,
		ILevelUpSpend, ILevelUpCostText, ILevelUpgrade, IKeySchematicStarter, ICustomSettings,
		ILevel, IStatusBonus, IAddRandomStatusBonus
	{
#region Fields & Properties

		//key ability
		protected Ability ability;

		//guid
		protected string guid = "";

		// variables
		protected VariableHandler variableHandler;

		// instanced status bonus
		protected StatusBonusInstance statusBonus;

		// level
		protected int level = 1;

		// used level
		protected int useLevel = 1;

		// level points
		protected int lvlPoints = 0;

		//ability state
		protected AbilityState state = AbilityState.None;

		// custom settings
		protected Dictionary<string, ICustomSettingsInstance> customSettings;

		// timestamp
		protected float timestamp = 0;

		// current uses
		protected int useCount = -1;

		// max uses
		protected int maxUseCount = -1;

		// passive enabled
		protected bool isPassiveEnabled = true;

		// is new
		protected bool isNewContent = false;

		// owner
		protected Combatant owner;

		// custom name
		protected string name = "";

		// custom description
		private string description = "";

		/// <summary>
		/// Handlers are kept in plain delegate fields and fired with a null check where the change
		/// happens. LevelChanged fires per level-up and also on use level changes.
		/// </summary>
		protected Notify levelPointsChangedHandler;
		public event Notify LevelPointsChanged
		{
			add
			{
				this.levelPointsChangedHandler = (Notify)Delegate.Combine(this.levelPointsChangedHandler, value);
			}
			remove
			{
				this.levelPointsChangedHandler = (Notify)Delegate.Remove(this.levelPointsChangedHandler, value);
			}
		}
		protected Notify useCountChangedHandler;
		public event Notify UseCountChanged
		{
			add
			{
				this.useCountChangedHandler = (Notify)Delegate.Combine(this.useCountChangedHandler, value);
			}
			remove
			{
				this.useCountChangedHandler = (Notify)Delegate.Remove(this.useCountChangedHandler, value);
			}
		}
		protected Notify levelChangedHandler;
		public event Notify LevelChanged
		{
			add
			{
				this.levelChangedHandler = (Notify)Delegate.Combine(this.levelChangedHandler, value);
			}
			remove
			{
				this.levelChangedHandler = (Notify)Delegate.Remove(this.levelChangedHandler, value);
			}
		}
		protected Notify passiveStateChangedHandler;
		public event Notify PassiveStateChanged
		{
			add
			{
				passiveStateChangedHandler = (Notify)Delegate.Combine(passiveStateChangedHandler, value);
			}
			remove
			{
				passiveStateChangedHandler = (Notify)Delegate.Remove(passiveStateChangedHandler, value);
			}
		}

		#endregion

#region Constructors

		/// <summary>
		/// Leaves the ability unset. LoadGame fills it in, as GetCopy does.
		/// </summary>
		public AbilityShortcut ()
		{
		}

		/// <summary>
		/// Level is 1-based, and entry level-1 of ability.level holds its settings. A level above
		/// the number of defined levels is clamped to the last one.
		/// </summary>
		public AbilityShortcut (Ability ability, int level, AbilityState state)
		{
			this.ability = ability;
			this.level = level;
			this.state = state;

			//null safe
			if (this.ability != null)
			{
				if (this.level > this.ability.level.Length)
				{
					this.level = this.ability.level.Length;
				}

				// lvl points
				this.lvlPoints = this.ability.level[this.level-1].lvlPoints;

				// custom settings
				this.customSettings = this.ability.level[this.level-1].customSettings.CreateInstances(this);

				//init variables with level 1 changes
				this.InitVariables(null);
				// Registered after InitVariables, so the level's update changes are not re-run by
				// the initial variable writes if those writes raise Changed.
				this.RegisterUpdateVariables();

				// No owner is known during construction, so use counts are first evaluated for the
				// active group's leader.
				this.ResetUseCount(ORK.Game.ActiveGroup.Leader,
					VeldaRia.ORKFramework.UseCountResetType.All);

				//only use passive where
				if (this.ability.IsUseable(UseableIn.None))
				{
					//passive enabled
					this.isPassiveEnabled = (PassiveAbilityStateType.StartDisabled
						!= this.ability.passiveStateType);

					//instance for status bonus
					this.statusBonus = new StatusBonusInstance();

					// if add previous is disabled, no need to add them all
					if (ability.level[this.level-1].passive != null
						&& !ability.level[this.level-1].passive.randomBonusAddPrevious)
					{
						// With add-previous disabled, only the current level's random bonus is
						// rolled. Otherwise every level up to the current one contributes, in
						// level order.
						ability.level[this.level-1].passive.randomBonus.GetBonus(
							this.statusBonus);
					}
					else
					{
						for (int i = 0; i < this.level; i++)
						{
							if (i < ability.level.Length)
							{
								ability.level[i].passive.randomBonus.GetBonus(
									this.statusBonus);
							}
						}
					}

					//null if empty
					if (!this.statusBonus.HasAny())
					{
						// An empty instance is dropped so that null always means no instanced
						// bonus. IsEqual, SaveGame and the bonus getters rely on that.
						this.statusBonus = null;
					}
				}
			}

			// The use level always starts at the owned level, also when no ability is set.
			this.useLevel = this.level;
		}

		/// <summary>
		/// Gets the ability shortcut.
		/// </summary>
		/// <returns>The ability shortcut.</returns>
		/// <param name="value">Value.</param>
		public static AbilityShortcut GetAbilityShortcut(object value)
		{
			// Unwraps link, shop, shop wrapper and upgrade shortcuts to the ability shortcut they
			// hold. Any other content, or a shop wrapper around something other than an ability,
			// yields null.
			IShortcut item = ORKComponentHelper.ToShortcut(value);

			if (item is AbilityShortcut)
			{
				return (AbilityShortcut)item;
			}
			else if (item is AbilityLinkShortcut)
			{
				return ((AbilityLinkShortcut)item).Shortcut;
			}
			else if (item is ShopAbilityShortcut)
			{
				return ((ShopAbilityShortcut)item).Shortcut;
			}
			else if (item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
				if (item is ShopAbilityShortcut)
				{
					return ((ShopAbilityShortcut)item).Shortcut;
				}
			}
			else if (item is UpgradeShortcut<AbilityShortcut>)
			{
				return ((UpgradeShortcut<AbilityShortcut>)item).Shortcut;
			}
			return null;
		}

		#endregion

#region IShortcut

		/// <summary>
		/// Gets or sets the GUID.
		/// </summary>
		/// <value>The GUID.</value>
		public virtual string GUID
		{
			get {return guid;}
			set {guid = value;}
		}

		/// <summary>
		/// Gets or sets the owner of this object, if available.
		/// </summary>
		/// <value>The owner.</value>
		public Combatant Owner
		{
			get {return owner;}
			set {owner = value;}
		}

		public IShortcut GetCopy(int quantity)
		{
			AbilityShortcut copy = new AbilityShortcut();
			// Copies through the save data, so the copy carries the same GUID, state, level,
			// points, use counts and custom settings.
			copy.LoadGame(SaveGame());

			// copy changed variables
			if (this.variableHandler != null)
			{
				// Variables are copied separately because SaveGame only writes them when the
				// level's variableSave is enabled. The handler is replaced here, so update changes
				// are registered again afterwards on the new handler.
				copy.variableHandler = new VariableHandler();
				copy.variableHandler.LoadGame(this.variableHandler.GetCopyData());
			}
			
			// update variables
			copy.RegisterUpdateVariables();

			return copy;
		}

		/// <summary>
		/// Determines whether this instance is equal the specified shortcut.
		/// </summary>
		/// <returns><c>true</c> if this instance is an equal to the specified
		/// ability shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Ability shortcut.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			AbilityShortcut a = shortcut as AbilityShortcut;
			// Owner, GUID, use counts, timestamp and passive state are not compared.
			if (a != null && this.ability == a.ability && this.state == a.state
				&& this.level == a.level && this.lvlPoints == a.lvlPoints
				&& this.useLevel == a.useLevel && this.name == a.name
				&& this.description == a.description)
			{
				if (this.statusBonus != null)
				{
					if (a.statusBonus == null || !this.statusBonus.IsEqual(a.statusBonus))
					{
						return false;
					}
				}
				else if (a.statusBonus != null)
				{
					return false;
				}
				// A missing handler and an empty one count as equal. Otherwise both handlers must
				// exist and compare equal.
				return ((this.variableHandler == null || this.variableHandler.IsEmpty)
					&& (a.variableHandler == null || a.variableHandler.IsEmpty))
					|| (this.variableHandler != null && a.variableHandler != null
					&& this.variableHandler.IsEqual(a.variableHandler));
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity
		{
			// Abilities are not stacked: quantity always reads 0 and writes are ignored.
			get {return 0;}
			set {}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is temporary.
		/// </summary>
		/// <value><c>true</c> if this instance is temporary; otherwise, <c>false</c>.</value>
		public bool IsTemporary
		{
			get {return AbilityState.Temporary == this.state;}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is hidden.
		/// </summary>
		/// <value><c>true</c> if this instance is hidden; otherwise, <c>false</c>.</value>
		public bool IsHidden
		{
			get
			{
				return this.ability.hidden
					|| (this.ability.TypeData != null && this.ability.TypeData.hidden);
			}
		}

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		public AbilityState State
		{
			get {return state;}
			set {state = value;}
		}

		/// <summary>
		/// Gets or sets the quantity formatted.
		/// </summary>
		/// <value>The quantity formatted.</value>
		public string QuantityFormatted {get {return FormatQuantity(Quantity);}}

		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="quantity">Quantity.</param>
		public string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}

		/// <summary>
		/// Gets or sets the level.
		/// </summary>
		/// <value>The level.</value>
		public int Level
		{
			get {return level;}
			set
			{
				if (this.level != value)
				{
					// Setting Level directly clamps it to the last defined level. It resets the
					// points to that level's threshold and the use level to the new level. It does
					// not remove or reapply passive effects, run the level-up schematic, roll
					// random bonuses or carry custom settings the way LevelUp does.
					this.level = value;

					//null safe
					if (this.ability != null)
					{
						if (this.level > this.ability.level.Length)
						{
							this.level = this.ability.level.Length;
						}

						// update level points
						this.lvlPoints = this.ability.level[this.level-1].lvlPoints;

						//update variables
						this.InitVariables(owner);
					}
					this.useLevel = this.level;

					// fire event
					if (this.levelChangedHandler != null)
					{
						this.levelChangedHandler();
					}
				}
			}
		}

		/// <summary>
		/// Gets the max level.
		/// </summary>
		/// <value>The max level.</value>
		public int MaxLevel {get {return ability.level.Length;}}

		/// <summary>
		/// Gets the level formatted.
		/// </summary>
		/// <value>The level formatted.</value>
		public string LevelFormatted
		{
			get
			{
				// Falls back to the global ability level format when no ability is set.
				if (this.ability != null)
				{
					return this.ability.FormatLevel(this.level);
				}
				else
				{
					return ORK.TextDisplaySettings.numberFormatting.abilityLevelFormat.FormatInt(this.level);
				}
			}
		}

		/// <summary>
		/// Gets the max level formatted.
		/// </summary>
		/// <value>The max level formatted.</value>
		public string MaxLevelFormatted {get {return ability.FormatLevel(this.MaxLevel);}}

		/// <summary>
		/// Gets the used level formatted.
		/// </summary>
		/// <value>The used level formatted.</value>
		public string UseLevelFormatted
		{
			get
			{
				if (this.ability != null)
				{
					return this.ability.FormatLevel(this.useLevel);
				}
				else
				{
					return ORK.TextDisplaySettings.numberFormatting.abilityLevelFormat.FormatInt(this.useLevel);
				}
			}
		}

		/// <summary>
		/// Formats the level points.
		/// </summary>
		/// <returns>The formatted level points.</returns>
		/// <param name="value">Value.</param>
		public string FormatLevelPoints(int value)
		{
			return (this.ability != null)
				? this.ability.FormatLevelPoints(value)
				: value.ToString();
		}

		/// <summary>
		/// Gets or sets values of the level points.
		/// </summary>
		/// <value>The level points.</value>
		public virtual int LevelPoints
		{
			get {return this.lvlPoints;}
			set
			{
				// Stores the value as is, without checking for a level-up. CheckLevelUp adds
				// experience and levels up.
				this.lvlPoints = value;
				if (this.levelPointsChangedHandler != null)
				{
					this.levelPointsChangedHandler();
				}
			}
		}

		/// <summary>
		/// Gets the min level points for the next level.
		/// </summary>
		/// <value>The min level points.</value>
		public virtual int MinLevelPoints
		{
			get
			{
				// Threshold of the current level. With thresholds 0, 100, 250 at level 2 this is
				// 100, and MaxLevelPoints is 250. Both read 0 when no further level-up is
				// possible.
				if (CanLevelUp())
				{
					return this.ability.level[this.level-1].lvlPoints;
				}
				return 0;
			}
		}

		/// <summary>
		/// Gets the max level points for the next level.
		/// </summary>
		/// <value>The max level points.</value>
		public virtual int MaxLevelPoints
		{
			get
			{
				if (CanLevelUp())
				{
					return this.ability.level[this.level].lvlPoints;
				}
				return 0;
			}
		}

		/// <summary>
		/// Gets the setting of the shortcut.
		/// </summary>
		/// <value>The setting.</value>
		public Ability Setting {get {return ability;}}

		/// <summary>
		/// Gets the selected data handler for the shortcut.
		/// </summary>
		/// <returns>The selected data.</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
		}

		#endregion

#region Ability

		/// <summary>
		/// Gets a value indicating whether this instance is a base attack.
		/// </summary>
		/// <value><c>true</c> if this instance is a base attack; otherwise, <c>false</c>.</value>
		public bool IsBaseAttack
		{
			get {return AbilityState.BaseAttack == state;}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is a counter attack.
		/// </summary>
		/// <value><c>true</c> if this instance is a counter attack; otherwise, <c>false</c>.</value>
		public bool IsCounterAttack
		{
			get {return AbilityState.CounterAttack == this.state;}
		}

		/// <summary>
		/// Gets a value indicating whether this instance can be used within an battle action.
		/// </summary>
		/// <value><c>true</c> if this instance is ability; otherwise, <c>false</c>.</value>
		public bool IsAbility
		{
			get
			{
				// Everything except base and counter attacks counts, including temporary and group
				// abilities.
				return AbilityState.BaseAttack != this.state
					&& !(AbilityState.CounterAttack == this.state);
			}
		}

		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>The timestamp.</value>
		public float Timestamp
		{
			get {return timestamp;}
			set {timestamp = value;}
		}

		/// <summary>
		/// Starts the key schematic.
		/// </summary>
		/// <param name="callKey">Call key.</param>
		/// <param name="finishedCallback">Finished callback.</param>
		/// <param name="machineObject">object to use machine as</param>
		/// <param name="startingObject">object for schematic start</param>
		/// <param name="localVariables">schematic specific variables</param>
		public void StartKeySchematic(string callKey, object machineObject,
			object startingObject, VariableHandler localVariables, Notify finishedCallback)
		{
			KeySchematicSetting key = this.ability.GetCustomSchematic(callKey);
			if (key != null)
			{
				key.StartSchematic(machineObject, startingObject, this.GetSelectedData(),
					localVariables, finishedCallback);
			}
			else if (finishedCallback != null)
			{
				// The callback still runs when the key has no schematic, so callers waiting on it
				// continue.
				finishedCallback();
			}
		}

		#endregion

#region Custom Content

		public virtual ORKFramework.UI.UIShortcutSettings GetUISettings()
		{
			// UI settings order: the ability's own, then its type's, then the global ability UI,
			// then the default UI.
			if (this.ability.ownShortcutUI)
			{
				return this.ability.shortcutUI;
			}
			else if (this.ability.TypeData != null && this.ability.TypeData.ownShortcutUI)
			{
				return this.ability.TypeData.shortcutUI;
			}
			else if (ORK.ShortcutSettings.ownAbilityUI)
			{
				return ORK.ShortcutSettings.abilityUI;
			}
			return ORK.ShortcutSettings.defaultUI;
		}

		#endregion

#region Prices / Selling

		/// <summary>
		/// Gets a value indicating whether this instance can be sold.
		/// </summary>
		/// <value><c>true</c> if this instance can be sold; otherwise, <c>false</c>.</value>
		public virtual bool Sellable
		{
			get {return false;}
		}

		/// <summary>
		/// Gets the buy price settings.
		/// </summary>
		/// <value>The price settings.</value>
		protected virtual BuyPriceSettings GetPriceSettings()
		{
			// The buy price follows the entry picked by GetLevel, which is the use level for
			// active abilities.
			AbilityLevel level = GetAbilityLevel();
			if (level != null)
			{
				return level.buyPrice;
			}
			return null;
		}

		/// <summary>
		/// Determines whether this instance can buy using the specified currency, combatant, quantity and price modifier.
		/// </summary>
		/// <returns><c>true</c> if this instance can buy the specified currency combatant quantity priceModifier; otherwise, <c>false</c>.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual bool CanBuy(Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				return settings.CanBuy(currency, combatant,
					this.HasVariables ? this.Variables : null, GetSelectedData(), quantity, priceModifier);
			}
			return false;
		}

		/// <summary>
		/// Gets the buy price text.
		/// </summary>
		/// <returns>The buy price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				return settings.GetBuyPriceText(currency, combatant,
					this.HasVariables ? this.Variables : null, GetSelectedData(), quantity, priceModifier);
			}
			return "";
		}

		/// <summary>
		/// Gets the hUD buy price cost.
		/// </summary>
		/// <returns>The hUD buy price cost.</returns>
		/// <param name="list">List.</param>		
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list,
			Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				settings.GetHUDBuyPriceCost(list, currency, combatant,
					this.HasVariables ? this.Variables : null, GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the buy price shortcuts.
		/// </summary>
		/// <returns>The buy price shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(
			Currency currency, Combatant combatant)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				return settings.GetBuyPriceShortcuts(currency, combatant,
					this.HasVariables ? this.Variables : null, GetSelectedData());
			}
			return null;
		}

		/// <summary>
		/// Buy the specified currency, combatant, quantity and priceModifier.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				settings.UseBuyPrice(currency, combatant, 
					this.HasVariables ? this.Variables : null, GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the buy price sorting.
		/// </summary>
		/// <returns>The buy price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				return settings.GetBuyPriceSorting(combatant,
					this.HasVariables ? this.Variables : null, GetSelectedData(), quantity);
			}
			return 0;
		}

		/// <summary>
		/// Combines the buy price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineBuyPrice(List<CostCombined> list,
			Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			BuyPriceSettings settings = GetPriceSettings();
			if (settings != null)
			{
				// allow combine
				settings.CombineBuyPrice(list, currency, combatant,
					null, GetSelectedData(), quantity, priceModifier);
			}
		}

		/// <summary>
		/// Gets the max buy quantity, -1 for no limitations.
		/// </summary>
		/// <returns>The max buy quantity.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant,
			GetModifiedPrice priceModifier)
		{
			// An ability is bought once, so at most 1.
			return 1;
		}

		/// <summary>
		/// Determines whether this instance can sell using the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance can sell the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanSell(Combatant combatant)
		{
			return false;
		}

		/// <summary>
		/// Gets the sell price text.
		/// </summary>
		/// <returns>The sell price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			return "";
		}

		/// <summary>
		/// Gets the hUD sell price cost.
		/// </summary>
		/// <returns>The hUD sell price cost.</returns>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
		}

		/// <summary>
		/// Gets the sell price shortcuts.
		/// </summary>
		/// <returns>The sell price shortcuts.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency,
			Combatant combatant)
		{
			return null;
		}

		/// <summary>
		/// Use sell price.
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
		}

		/// <summary>
		/// Gets the sell price sorting.
		/// </summary>
		/// <returns>The sell price sorting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return 0;
		}

		/// <summary>
		/// Combines the sell price.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void CombineSellPrice(List<CostCombined> list,
			Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
		}

		#endregion

#region Variables

		/// <summary>
		/// Gets a value indicating whether this instance has variables.
		/// </summary>
		/// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
		public bool HasVariables {get {return variableHandler != null;}}

		/// <summary>
		/// Gets the variables.
		/// </summary>
		/// <value>The variables.</value>
		public VariableHandler Variables
		{
			get
			{
				// Created on first access. Code that only reads checks HasVariables first so no
				// empty handler is created; the price methods pass null instead.
				if (variableHandler == null)
				{
					variableHandler = new VariableHandler();
				}
				return variableHandler;
			}
		}

		/// <summary>
		/// inits the variables.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void InitVariables(Combatant combatant)
		{
			// use level variables
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (level != null)
			{
				if (combatant == null)
				{
					// Variable changes are evaluated for the given combatant, else the owner, else
					// the active group's leader.
					combatant = (this.owner != null) ? this.owner : ORK.Game.ActiveGroup.Leader;
				}

				// with variables from previous levels?
				if (level.variableUsePrevious)
				{
					// With variableUsePrevious, every level up to the current one applies its
					// changes in level order, so later levels overwrite values set by earlier
					// ones. Which branch runs follows the setting of the level in use.
					for (int i = 0; i < this.level; i++)
					{
						if (i < this.ability.level.Length)
						{
							// only if available
							if (this.ability.level[i].variableSettings.variableChanges.HasChanges)
							{
								this.ability.level[i].variableSettings.variableChanges.SetVariables(
									new DataCall(combatant, this.Variables, this.GetSelectedData()));
							}
						}
					}
				}
				// just the current level
				else if (level.variableSettings.variableChanges.HasChanges)
				{
					level.variableSettings.variableChanges.SetVariables(
						new DataCall(combatant, this.Variables, this.GetSelectedData()));
				}

				// call once for update changes
				if (level.variableSettings.HasUpdateChanges)
				{
					// Update changes run once here directly. Later runs come from the Changed
					// subscription.
					level.variableSettings.updateVariableChanges.SetVariables(
						new DataCall(combatant, this.Variables, this.GetSelectedData()));
				}
			}
		}

		/// <summary>
		/// registers the update variables.
		/// </summary>
		protected void RegisterUpdateVariables()
		{
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (level != null && level.variableSettings.HasUpdateChanges)
			{
				// Accessing Variables creates the handler if needed. Each call adds another
				// subscription, so call once per handler.
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}

		/// <summary>
		/// Updates the variable changes.
		/// </summary>
		public void UpdateVariableChanges()
		{
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (level != null && level.variableSettings.HasUpdateChanges)
			{
				// update once only
				this.Variables.Changed -= this.UpdateVariableChanges;

				// The handler is unsubscribed just above while the update changes are written, so
				// their own writes do not call back into this method. It is subscribed again
				// below.
				level.variableSettings.updateVariableChanges.SetVariables(
					new DataCall(this.owner != null ? this.owner : ORK.Game.ActiveGroup.Leader,
					this.Variables, this.GetSelectedData()));

				// variable changes from update changes
				this.Variables.Changed += this.UpdateVariableChanges;
			}
		}

		#endregion

#region Level

		/// <summary>
		/// Will be called once provided experience was aquired to check for possible level ups.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="points">Points.</param>
		public virtual void UsesExperience(Combatant combatant, int points)
		{
			// is level by uses? experience is free
			if (!IsTemporary && this.ability != null && this.ability.IsLevelUpUses() == true)
			{
				// Only abilities that level by uses gain points here. CheckLevelUp ignores
				// temporary abilities and maxed levels.
				this.CheckLevelUp(combatant, points);
			}
		}

		/// <summary>
		/// Add provided experience and check for possible level ups.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="points">Points.</param>
		public virtual void CheckLevelUp(Combatant combatant, int points)
		{
			// is max?
			if (!IsTemporary && this.ability != null && this.level < this.ability.level.Length)
			{
				// add experience
				this.lvlPoints += points;

				// level index = (level-1) + 1 (add 1)
				while (this.level < this.ability.level.Length
					&& !(this.lvlPoints < this.ability.level[this.level].lvlPoints))
				{
					// Loops so that one large gain can pass several levels. lvlPoints is a running
					// total compared against each level's absolute threshold. With thresholds 0,
					// 100, 250 and 0 points, adding 300 goes from level 1 to level 3.
					this.LevelUp(combatant);
				}

				// fire event
				if (this.levelPointsChangedHandler != null)
				{
					// Fires once after all level-ups. LevelChanged is fired per level inside
					// LevelUp.
					this.levelPointsChangedHandler();
				}
			}
		}

		/// <summary>
		/// Befores the level up.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void BeforeLevelUp(Combatant combatant)
		{
			if (combatant != null)
			{
				// Without a combatant no effects are removed. AfterLevelUp likewise skips effects
				// and the status reset but still fires LevelChanged.
				RemoveStartEffects(combatant);
			}
		}

		// called after level up
		/// <summary>
		/// Afters the level up.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void AfterLevelUp(Combatant combatant)
		{
			if (combatant != null)
			{
				SetStartEffects(combatant);

				// reset status
				combatant.Status.MarkResetStatus();
			}

			// fire event
			if (this.levelChangedHandler != null)
			{
				this.levelChangedHandler();
			}
		}

		/// <summary>
		/// Levels up.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void LevelUp(Combatant combatant)
		{
			if (this.level < this.ability.level.Length)
			{
				// Effects are removed while level still points at the old level. AfterLevelUp
				// applies them again after the increment, so removal uses the old level's
				// kept-bonus set and application uses the new one. Swapping this order would leave
				// the old level's effects on the combatant.
				BeforeLevelUp(combatant);
				// Custom settings state is saved against the old level's definition and loaded
				// into the new level's definition below. Per-instance values carry across the
				// level change even though each level has its own settings definition.
				DataObject customSettingsData = new DataObject();
				this.ability.level[this.level-1].customSettings.SaveGame(
					customSettingsData, this.customSettings);

				// level
				this.level++;
				this.useLevel = this.level;

				//init variables
				this.InitVariables(combatant);

				// custom settings
				this.customSettings = this.ability.level[this.level-1].customSettings
					.LoadGame(this, customSettingsData);

				// play schematic
				MakinomSchematicAsset schematicAsset
					= this.ability.level[this.level-1].levelUpSchematicAsset.StoredAsset;
				// Schematics only play at runtime, so level-ups made outside play mode skip them.
				if (schematicAsset != null && Application.isPlaying)
				{
					Schematic.Play(schematicAsset, this, null, combatant, 
						combatant, true, null, this.GetSelectedData());
				}

				// console
				if (ORK.ConsoleSettings.displayLevelUp == true)
				{
					// Console text source order: the ability's own level-up text, then its type's,
					// then the global ability level-up text.
					if (this.ability.ownConsoleLevelUp)
					{
						this.ability.consoleLevelUp.Print(
							combatant, this, this.LevelFormatted);
					}
					else if (this.ability.TypeData != null
						&& this.ability.TypeData.ownConsoleLevelUp)
					{
						this.ability.TypeData.consoleLevelUp.Print(
							combatant, this, this.LevelFormatted);
					}
					else
					{
						ORK.ConsoleSettings.levelUpAbility.Print(
							combatant, this, this.LevelFormatted);
					}
				}

				// add randomized status effects
				if (this.ability.IsUseable(UseableIn.None)
					&& this.ability.level[this.level-1].passive.randomBonus.Has)
				{
					// add to instanced status bonus
					if (this.statusBonus == null)
					{
						// The new level's random bonus is added on top of what earlier levels
						// already rolled. An empty result drops the instance back to null.
						this.statusBonus = new StatusBonusInstance();
					}

					// add new status bonus
					this.ability.level[this.level-1].passive.randomBonus.GetBonus(
						this.statusBonus);

					//null if empty
					if (!this.statusBonus.HasAny())
					{
						this.statusBonus = null;
					}
				}

				// At max level the points are pinned to the last threshold, so surplus experience
				// is dropped. Below max they are only raised, never lowered, so surplus counts
				// toward the next level. Example with thresholds 0, 100, 250: reaching level 2
				// with 130 points keeps 130, and reaching level 3 with 300 points sets 250.
				if (this.level == this.ability.level.Length)
				{
					this.lvlPoints = this.ability.level[this.level-1].lvlPoints;
				}
				else if (this.lvlPoints < this.ability.level[this.level-1].lvlPoints)
				{
					this.lvlPoints = this.ability.level[this.level-1].lvlPoints;
				}

				// Reapplies passive effects for the new level, marks the combatant's status for
				// recalculation and fires LevelChanged.
				AfterLevelUp(combatant);
			}
		}

		/// <summary>
		/// Determines whether this instance can level up.
		/// </summary>
		/// <returns><c>true</c> if this instance can level up; otherwise, <c>false</c>.</returns>
		public virtual bool CanLevelUp()
		{
			// Needs a non-temporary state, a level-up mode other than none and a further defined
			// level.
			return !IsTemporary
				&& this.ability.IsLevelUpNone() == false
				&& this.level < this.ability.level.Length;
		}

		/// <summary>
		/// Gets a value indicating researching with forced level up is possible.
		/// </summary>
		/// <returns><c>true</c>, if research was caned, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant used to level up.</param>
		public virtual bool CanResearch(Combatant combatant)
		{
			if (!IsTemporary && this.level < this.ability.level.Length)
			{
				// The check is delegated to the combatant's research, so the combatant must not be
				// null while a further level exists.
				return combatant.Research.CanResearch(this);
			}
			return false;
		}

		/// <summary>
		/// Research the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual bool Research(Combatant combatant)
		{
			if (!IsTemporary && this.level < this.ability.level.Length)
			{
				combatant.Research.Research(this);
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance can level provided spend exp.
		/// </summary>
		/// <returns><c>true</c> if this instance can level spend; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanLevelUpSpend(Combatant combatant)
		{
			// The combatant's experience status value must cover the gap to the next threshold.
			// Example: thresholds 0, 100 with lvlPoints 40 need at least 60 experience.
			return !IsTemporary
				&& this.ability.IsLevelUpSpend() &&
				this.level < this.ability.level.Length &&
				!(combatant.Status[this.ability.exp.StoredAsset.Settings.ID].GetValue()
				< this.ability.level[this.level].lvlPoints - this.lvlPoints);
		}

		/// <summary>
		/// Levels up the provided combatant and use up his exp.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void SpendExperience(Combatant combatant)
		{
			if (this.CanLevelUpSpend(combatant))
			{
				// Adds exactly the gap to the next threshold, so this raises at most one level.
				// The same amount is then subtracted from the combatant's experience status value.
				int exp = this.ability.level[this.level].lvlPoints - this.lvlPoints;
				// lvl up
				this.CheckLevelUp(combatant, exp);
				// remove rest
				combatant.Status[this.ability.exp.StoredAsset.Settings.ID]
					.AddValueAccess(-exp);
			}
		}

		/// <summary>
		/// Gets level up cost.
		/// </summary>
		/// <returns>The level up cost text.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual string GetLevelUpCostString(Combatant combatant)
		{
			// When no regular level-up is possible, the research cost text is returned instead,
			// which needs a combatant.
			if (this.CanLevelUp())
			{
				int exp = this.ability.level[this.level].lvlPoints - this.lvlPoints;
				StringBuilder builder = new StringBuilder();
				// Use-based levels show the points as uses toward MaxLevelPoints. Other modes show
				// the experience status value and the remaining amount.
				if (this.ability.IsLevelUpUses())
				{
					ORK.TextDisplaySettings.useCostDisplay.AddUses(ref builder,
						exp,
						this.lvlPoints, this.MaxLevelPoints);
				}
				else
				{
					ORK.TextDisplaySettings.useCostDisplay.AddStatusValue(ref builder,
						combatant.Status.Get(this.ability.exp.StoredAsset.Settings),
						exp, false);
				}
				return builder.ToString();
			}
			else
			{
				// research string
				return combatant.Research.GetResearchCostString(this);
			}
		}

		/// <summary>
		/// Determines whether this instance has a level upgrade possibility.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance has a level upgrade possibility;
		/// otherwise, <c>false</c>.
		/// </returns>
		public virtual bool HasLevelUpgrade()
		{
			return !IsTemporary
				&& this.level < this.ability.level.Length
				&& this.ability.level[this.level].upgradeSettings.canUpgrade;
		}

		/// <summary>
		/// Determines whether this instance can upgrade.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance can upgrade; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanUpgradeLevel(Combatant combatant)
		{
			return !IsTemporary
				&& this.level < this.ability.level.Length
				&& this.ability.level[this.level].upgradeSettings.CanUpgrade(combatant);
		}

		/// <summary>
		/// Upgrades the shortcut.
		/// </summary>
		/// <returns><c>true</c>, if upgrade was successful, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="checkCosts">Check costs.</param>
		/// <param name="consumeCosts">Consume costs.</param>
		public virtual bool UpgradeLevel(Combatant combatant, bool checkCosts,
			bool consumeCosts)
		{
			// With checkCosts false, neither the costs nor the level bound are checked here. The
			// caller must make sure a further level exists, because its entry is read directly.
			if (!checkCosts || CanUpgradeLevel(combatant))
			{
				if (consumeCosts)
				{
					this.ability.level[this.level].upgradeSettings.ConsumeCosts(combatant);
				}
				// Points are set to the next level's threshold before LevelUp, so the new level
				// and its points agree. Surplus above that threshold is discarded.
				this.lvlPoints = this.ability.level[this.level].lvlPoints;
				this.LevelUp(combatant);

				// fire event
				if (this.levelPointsChangedHandler != null)
				{
					// LevelUp itself does not fire LevelPointsChanged, so it is fired here.
					this.levelPointsChangedHandler();
				}

				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the costs of the upgrade.
		/// </summary>
		/// <returns>The cost HUD.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			if (!IsTemporary && this.level < this.ability.level.Length)
			{
				this.ability.level[this.level].upgradeSettings.GetHUDCost(combatant, list);
			}
		}

		#endregion

#region Effects

		/// <summary>
		/// Use start effects from assigned equipment abilities.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public void SetStartEffects(Combatant owner)
		{
			// Effects come from every level up to the current one whose passive keeps its bonus,
			// plus always the current level. Example: level 3 with keepBonus set only on level 1
			// applies levels 1 and 3. The other effect, block and bonus methods below use the same
			// selection.
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				
				// set effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.ChangeEffects(owner, this,
							this.Variables, handler);
					}
				}
			}
		}

		/// <summary>
		/// Remove start effects from assigned equipment abilities.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public void RemoveStartEffects(Combatant owner)
		{
			// Uses the current level's selection, so it must run before the level changes, as
			// BeforeLevelUp does.
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				
				// remove effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.RemoveEffects(owner, this);
					}
				}
			}
		}

		/// <summary>
		/// Check effects for given combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant can be applied, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="effect">Effect.</param>
		public bool CanApplyEffect(Combatant owner, StatusEffectSetting effect)
		{
			// Every selected level must allow the effect, and the first refusal returns false.
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				
				// check effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (!this.ability.level[i].passive.bonus.CanApplyEffect(owner,
							effect, this.Variables, handler))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks effect for given combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant can be removed, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="effect">Effect.</param>
		public bool CanRemoveEffect(Combatant owner, StatusEffectSetting effect)
		{
			// up to current level
			PassiveAbility level = this.GetPassiveLevel();
			// Every selected level must allow the removal, and the first refusal returns false.
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				
				// remove effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (!this.ability.level[i].passive.bonus.CanRemoveEffect(owner,
							effect, this.Variables, handler))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Use effects caused by attack.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c>, attack is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c>, attack is critical.</param>
		public void UseAttackEffects(Combatant owner, Combatant target, bool isBlocked, bool isCritical)
		{
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();

				// attack effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.UseAttackEffects(owner, target,
							isBlocked, isCritical, this.Variables, handler);
					}
				}
			}
		}

		/// <summary>
		/// Use effects caused by defence.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="target">Target.</param>
		/// <param name="isBlocked">If set to <c>true</c>, defence is blocked.</param>
		/// <param name="isCritical">If set to <c>true</c>, defence is critical.</param>
		public void UseDefenceEffects(Combatant owner, Combatant target, bool isBlocked, bool isCritical)
		{
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();

				// defence effects of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.UseDefenceEffects(owner, target,
							isBlocked, isCritical, this.Variables, handler);
					}
				}
			}
		}

		/// <summary>
		/// Check replacements of effects.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effect">Effect.</param>
		public bool CheckEffectReplacement(Combatant owner, ref StatusEffectSetting effect)
		{
			// The first level that replaces the effect ends the search, and later levels are not
			// asked. effect may hold the replacement on return.
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				SelectedDataHandler handler = this.GetSelectedData();
				
				// replacment of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (this.ability.level[i].passive.bonus.CheckEffectReplacement(owner, ref effect))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Is the given attack blocked?
		/// </summary>
		/// <param name="owner">Owner.</param>
		public bool IsAttackChangesBlocked(Combatant owner)
		{
			// One selected level blocking is enough.
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				// attack blocked of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (this.ability.level[i].passive.bonus.IsAttackChangesBlocked(owner))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Is the given ability blocked?
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="ability">Ability.</param>
		public bool IsAbilityChangesBlocked(Combatant owner, AbilityShortcut ability)
		{
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				// ability blocked of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (this.ability.level[i].passive.bonus.IsAbilityChangesBlocked(owner,
							ability))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Is the given item blocked?
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="item">Item.</param>
		public bool IsItemChangesBlocked(Combatant owner, ItemShortcut item)
		{
			PassiveAbility level = this.GetPassiveLevel();
			if (level != null)
			{
				// item blocked of combined passives
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						if (this.ability.level[i].passive.bonus.IsItemChangesBlocked(owner,
							item))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

#region Passive / Active

		/// <summary>
		/// Gets a value indicating whether this instance is passive.
		/// </summary>
		/// <value><c>true</c> if this instance is passive; otherwise, <c>false</c>.</value>
		public bool IsPassive
		{
			get {return this.ability.IsUseable(UseableIn.None);}
		}

		/// <summary>
		/// Determines whether this instance can be used in the specified useIn.
		/// </summary>
		/// <returns><c>true</c> if this instance is useable in the specified useIn; otherwise, <c>false</c>.</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return this.ability.IsUseable(useIn);
		}

		/// <summary>
		/// Gets the ability level related to the this ability's level.
		/// </summary>
		/// <returns>The ability level.</returns>
		public AbilityLevel GetAbilityLevel()
		{
			return ability.GetLevel(this.GetLevel());
		}

		/// <summary>
		/// Gets the active level of this ability's level.
		/// </summary>
		/// <returns>The active level.</returns>
		public ActiveAbility GetActiveLevel()
		{
			// GetLevel picks the entry, so for active abilities this follows the use level, not
			// the owned level.
			return this.ability.GetLevel(this.GetLevel()).active;
		}

		/// <summary>
		/// Gets the passive level of this ability's level.
		/// </summary>
		/// <returns>The passive level.</returns>
		public PassiveAbility GetPassiveLevel()
		{
			return this.ability.GetLevel(this.GetLevel()).passive;
		}

		/// <summary>
		/// Determines whether this instance is in range of the specified user/target.
		/// </summary>
		/// <returns><c>true</c> if this instance is in range; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool InRange(Combatant user, Combatant target)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				return level.TargetSelection.InUseRange(user, target, this);
			}
			return false;
		}

		/// <summary>
		/// Gets the available time provided to start the ability.
		/// </summary>
		/// <returns>The available time.</returns>
		public float GetAvailableTime()
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				return level.availableTime;
			}
			return 0;
		}

		#endregion

#region Schematics

		/// <summary>
		/// use add schematic for provided Combatant
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void UseAddSchematic(Combatant combatant)
		{
			// schematic
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (level != null)
			{
				MakinomSchematicAsset schematicAsset
					= level.addSchematicAsset.StoredAsset;
				if (schematicAsset != null && Application.isPlaying)
				{
					Schematic.Play(schematicAsset, this, null, combatant, combatant,
						true, null, this.GetSelectedData());
				}
			}
		}

		/// <summary>
		/// use remove schematic for provided Combatant
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void UseRemoveSchematic(Combatant combatant)
		{
			// remove schematic
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (level != null)
			{
				MakinomSchematicAsset schematicAsset
					= level.removeSchematicAsset.StoredAsset;
				if (schematicAsset != null && Application.isPlaying)
				{
					Schematic.Play(schematicAsset, this, null, combatant, combatant,
						true, null, this.GetSelectedData());
				}
			}
		}

		#endregion
		
#region Mechanic

		/// <summary>
		/// Gets the type of the cast time.
		/// </summary>
		/// <returns>The cast time.</returns>
		/// <param name="user">User.</param>
		public CastTime GetCastTimeSetting(Combatant user)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				return level.ownCastTime
					? level.castTime.GetCastTime(user) : ORK.BattleSettings.abilityCastTime.GetCastTime(user);
			}
			return null;
		}

		/// <summary>
		/// Shows the casting console text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="statusChangesTarget">Status changes target.</param>
		public void ShowCastingConsoleText(Combatant user,
			List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			if (this.ability.ownConsoleCast)
			{
				this.ability.consoleCast.Print(user, target, statusChangesTarget, this);
			}
			else if (this.ability.TypeData != null && this.ability.TypeData.ownConsoleCast)
			{
				this.ability.TypeData.consoleCast.Print(user, target, statusChangesTarget, this);
			}
			else
			{
				ORK.ConsoleSettings.actionCast.Print(
					user, target, statusChangesTarget, this);
			}
		}

		/// <summary>
		/// Shows the cancel casting console text.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="statusChangesTarget">Status changes target.</param>
		public void ShowCancelCastingConsoleText(Combatant user,
			List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget)
		{
			if (this.ability.ownConsoleCastCancel)
			{
				this.ability.consoleCastCancel.Print(user, target, statusChangesTarget, this);
			}
			else if (this.ability.TypeData != null && this.ability.TypeData.ownConsoleCastCancel)
			{
				this.ability.TypeData.consoleCastCancel.Print(user, target, statusChangesTarget, this);
			}
			else
			{
				ORK.ConsoleSettings.actionCastCancel.Print(
					user, target, statusChangesTarget, this);
			}
		}

		/// <summary>
		/// Checks targeting between users
		/// </summary>
		/// <param name="user">Used combatant.</param>
		/// <param name="target">Target combatant.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			ActiveAbility a = this.GetActiveLevel();
			if (a != null)
			{
				return a.TargetSelection.CanTarget(user, target);
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance can target toggled the specified user and target.
		/// </summary>
		/// <returns><c>true</c> if this instance can target toggled the specified user and target; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CanTargetToggled(Combatant user, Combatant target)
		{
			ActiveAbility a = this.GetActiveLevel();
			if (a != null)
			{
				// The toggled check is only used while the target type is toggled.
				if (a.TargetSelection.IsTargetTypeToggled() == true)
				{
					return a.TargetSelection.CanTargetToggled(user, target);
				}
				else
				{
					return a.TargetSelection.CanTarget(user, target);
				}
			}
			return false;
		}

		/// <summary>
		/// Determines if there are possible target combatants to use the instance on.
		/// </summary>
		/// <returns><c>true</c> if this instance has possible targets; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public bool HasPossibleTargets(Combatant user, List<Combatant> available)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				return level.TargetSelection.HasPossibleTargets(
					user, available, this);
			}
			return false;
		}

		/// <summary>
		/// Gets all possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">User.</param>
		/// <param name="available">Available.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				return level.TargetSelection.GetPossibleTargets(
					user, available, this);
			}
			return new List<Combatant>();
		}

		/// <summary>
		/// Determines whether this instance is no target
		/// </summary>
		/// <returns><c>true</c> if this instance is none target; otherwise, <c>false</c>.</returns>
		public bool IsNoneTarget()
		{
			ActiveAbility a = this.GetActiveLevel();
			return (a != null && a.TargetSelection.IsNoneTarget());
		}

		/// <summary>
		/// Determines whether this instance is target selectable.
		/// </summary>
		/// <returns><c>true</c> if this instance is target selection; otherwise, <c>false</c>.</returns>
		public bool IsNoneTargetSelection()
		{
			ActiveAbility a = this.GetActiveLevel();
			// && binds tighter than ||. This reads as no target, and either a grid cell is to be
			// picked (grid present and noneSelectGridCell) or the raycast needs interaction.
			return (a != null && a.TargetSelection.IsNoneTarget()
				&& (ORK.Battle.Grid != null && a.TargetSelection.noneSelectGridCell
				|| a.TargetSelection.targetRaycast != null
				&& a.TargetSelection.targetRaycast.NeedInteraction()));
		}

		/// <summary>
		/// Determines whether the ability is single target.
		/// </summary>
		/// <returns><c>true</c> if this instance is single target; otherwise, <c>false</c>.</returns>
		public bool IsSingleTarget()
		{
			ActiveAbility a = this.GetActiveLevel();
			if (a != null)
			{
				// When both the ability and the global target settings enable range toggling,
				// single and group are swapped to reflect the toggled range. IsGroupTarget mirrors
				// this.
				if (a.TargetSelection.targetRangeToggle
					&& ORK.TargetSettings.TargetRangeToggle == true)
				{
					return a.TargetSelection.IsGroupTarget();
				}
				else
				{
					return a.TargetSelection.IsSingleTarget();
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the ability is group target.
		/// </summary>
		/// <returns><c>true</c> if this instance is group target; otherwise, <c>false</c>.</returns>
		public bool IsGroupTarget()
		{
			ActiveAbility a = this.GetActiveLevel();
			if (a != null)
			{
				if (a.TargetSelection.targetRangeToggle
					&& ORK.TargetSettings.TargetRangeToggle == true)
				{
					return a.TargetSelection.IsSingleTarget();
				}
				else
				{
					return a.TargetSelection.IsGroupTarget();
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance can toggle target range.
		/// </summary>
		/// <returns><c>true</c> if this instance can toggle target range; otherwise, <c>false</c>.</returns>
		public bool CanToggleTargetRange()
		{
			ActiveAbility a = this.GetActiveLevel();
			return (a != null && a.TargetSelection.CanToggleTargetRange());
		}

		/// <summary>
		/// Determines whether this instance can toggle target type.
		/// </summary>
		/// <returns><c>true</c> if this instance can toggle target type; otherwise, <c>false</c>.</returns>
		public bool CanToggleTargetType()
		{
			ActiveAbility a = this.GetActiveLevel();
			return (a != null && a.TargetSelection.CanToggleTargetType());
		}

		/// <summary>
		/// Determines whether this instance is self target.
		/// </summary>
		/// <returns><c>true</c> if this instance is self target; otherwise, <c>false</c>.</returns>
		public bool TargetSelf()
		{
			ActiveAbility a = this.GetActiveLevel();
			return (a != null && a.TargetSelection.TargetSelf());
		}

		/// <summary>
		/// Gets the level.
		/// </summary>
		/// <returns>The level.</returns>
		public int GetLevel()
		{
			// Returns a 0-based index into ability.level. Passives always use the owned level.
			// Active abilities use the use level, which may be set lower than the owned level.
			// Example: owned level 3 with use level 2 returns 1 for an active ability.
			if (this.ability.IsUseable(UseableIn.None))
			{
				return this.level-1;
			}
			else
			{
				return this.useLevel-1;
			}
		}

		/// <summary>
		/// Gets or sets the use level.
		/// </summary>
		/// <value>The use level.</value>
		public int UseLevel
		{
			get {return useLevel;}
			set
			{
				// Ignored for passives and for abilities without allowLvlChange. The value is
				// clamped to 1 through the owned level; example: at level 3, setting 5 gives 3.
				if ((useLevel != value) && ability.allowLvlChange
					&& !this.ability.IsUseable(UseableIn.None))
				{
					useLevel = value;
					if (useLevel < 1)
					{
						useLevel = 1;
					}
					else if (useLevel > level)
					{
						useLevel = level;
					}

					// fire event
					if (this.levelChangedHandler != null)
					{
						this.levelChangedHandler();
					}
				}
			}
		}

		/// <summary>
		/// Changes the use level.
		/// </summary>
		/// <returns><c>true</c>, if use level was changed, <c>false</c> otherwise.</returns>
		/// <param name="change">Change.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		public bool ChangeUseLevel(int change, bool loop)
		{
			int oldlevel = useLevel;
			if (ability.allowLvlChange && !this.ability.IsUseable(UseableIn.None))
			{
				this.useLevel = this.useLevel + change;

				// With loop, going past either end jumps to the other end rather than wrapping by
				// the remainder. At level 3, use level 3 plus 2 gives 1, and use level 1 minus 1
				// gives 3.
				if (loop)
				{
					if (this.useLevel < 1)
					{
						this.useLevel = this.level;
					}
					else if (this.useLevel > this.level)
					{
						this.useLevel = 1;
					}
				}
				else
				{
					if (this.useLevel < 1)
					{
						this.useLevel = 1;
					}
					else if (this.useLevel > this.level)
					{
						this.useLevel = this.level;
					}
				}

				// fire event
				if (this.levelChangedHandler != null)
				{
					// Fires even when clamping leaves the value unchanged. The return value tells
					// whether it actually changed.
					this.levelChangedHandler();
				}
			}
			
			return (oldlevel != useLevel);
		}

		/// <summary>
		/// Sets the highest use level which passes all checks beginning at the current level - 1. (for toggle?)
		/// </summary>
		/// <param name="user">User.</param>
		public void SetHighestUseLevel(Combatant user)
		{
			if (this.ability.allowLvlChange && !this.ability.IsUseable(UseableIn.None))
			{
				SelectedDataHandler handler = this.GetSelectedData();

				int level = this.level;
				// Searches downward from the owned level for the first level whose active part can
				// be used now, with time and costs checked. If none can, the use level is set to
				// the owned level.
				for (int i = level; i > 0; i--)
				{
					ActiveAbility a = this.ability.GetLevel(i-1).active;
					if (a != null && a.CanUse(user, true, true, this, null, handler))
					{
						level = i;
						break;
					}
				}
				this.useLevel = level;

				// fire event
				if (this.levelChangedHandler != null)
				{
					this.levelChangedHandler();
				}
			}
		}

		/// <summary>
		/// Gets the identifier from the ability.
		/// </summary>
		/// <value>The identifier.</value>
		public int ID {get {return ability.ID;}}

		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.ability.GetTypeContent();
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			// Without a custom name, the ability's name for the current level is used. A custom
			// name has <level> replaced on every read, so it follows level changes.
			if (string.IsNullOrEmpty(name) == true)
			{
				return this.Setting.GetName(this.GetLevel() + 1);
			}
			return name.Replace("<level>", ability.FormatLevel(this.GetLevel() + 1));
		}

		/// <summary>
		/// <para>Gets or sets the name of the ability.</para>
		/// <para>When the value is set, all occurences of &lt;name&gt; will be replaced with the original name.</para>
		/// </summary>
		/// <value>The name.</value>
		public string RenameableName
		{
			get {return this.name;}
			// <name> is resolved once, when set, against the name at that moment. <level> stays a
			// placeholder and is resolved on read.
			set {this.name = value.Replace("<name>", this.GetName());}
		}

		/// <summary>
		/// <para>Gets or sets the description of the ability.</para>
		/// <para>When the value is set, all occurences of &lt;description&gt; will be replaced with the original description.</para>
		/// </summary>
		/// <value>The description.</value>
		public string RenameableDescription
		{
			get {return this.description;}
			// <description> is resolved once, when set, against the description at that moment.
			set {this.description
				= value.Replace("<description>", this.GetDescription());}
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.Setting.GetShortName(this.GetLevel() + 1);
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			string text = "";
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			// Text order: custom description, then the level's override, then the ability's
			// language text. <bonus> is replaced first, then <level>, then variable specials when
			// the level enables them.
			if (string.IsNullOrEmpty(this.description) == true)
			{
				//level overrides content
				if (level != null && level.overrideContent.ownDescription)
				{
					text = level.overrideContent.description.Current;
				}
				else
				{
					text = this.ability.languageContent.Current.description;
				}
			}
			else
			{
				text = this.description;
			}

			if (text.Contains("<bonus>"))
			{
				StatusPreviewInformation bonus = new StatusPreviewInformation(null);
				this.GetStatusBonus(ref bonus);
				text = bonus.GetBonusTexts(text);
			}
			text = text.Replace("<level>", ability.FormatLevel(this.GetLevel() + 1));
			// variable replacment
			if (level.variableSettings.useVariableDescription)
			{
				text = TextHelper.ReplaceSpecials(text, this.Variables);
			}
			return text;
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			// Name, icon and custom content methods take the 1-based level, hence GetLevel() + 1.
			return this.ability.GetIconTextCode(this.GetLevel() + 1);
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.ability.GetIconTexture(this.GetLevel() + 1);
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.ability.GetIconSprite(this.GetLevel() + 1);
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			// The raw text is read without replacements, so <bonus>, <level> and variables are
			// resolved here in the same order as GetDescription.
			string text
				= this.ability.GetCustomContentNoReplace(contentKey, this.GetLevel() + 1);
			AbilityLevel level = this.ability.GetLevel(this.GetLevel());
			if (text.Contains("<bonus>"))
			{
				StatusPreviewInformation bonus = new StatusPreviewInformation(null);
				GetStatusBonus(ref bonus);
				text = bonus.GetBonusTexts(text);
			}
			text = text.Replace("<level>", ability.FormatLevel(this.GetLevel() + 1));
			// variable replacment
			if (level.variableSettings.useVariableCustomContent)
			{
				text = TextHelper.ReplaceSpecials(text, this.Variables);
			}
			return text;
		}

		/// <summary>
		/// Gets the info.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="combatant">Combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			return GetUseCostText(combatant);
		}

		/// <summary>
		/// Gets the use cost text.
		/// </summary>
		/// <returns>The use cost string.</returns>
		/// <param name="user">User.</param>
		public string GetUseCostText(Combatant user)
		{
			// A toggleable passive shows the cost of the toggle that would happen next: toggle-off
			// while enabled, toggle-on while disabled.
			if (IsPassiveToggleable)
			{
				PassiveAbility passive = GetPassiveLevel();
				if (passive != null)
				{
					SelectedDataHandler handler = GetSelectedData();
					StringBuilder builder = new StringBuilder();
					if (this.isPassiveEnabled)
					{
						passive.toggleOff.useCost.GetCostText(ref builder,
							user, this, 0, null, handler);
					}
					else
					{
						passive.toggleOn.useCost.GetCostText(ref builder,
							user, this, 0, null, handler);
					}
					return builder.ToString();
				}
			}
			else
			{
				ActiveAbility ability = GetActiveLevel();
				if (ability != null)
				{
					SelectedDataHandler handler = GetSelectedData();
					StringBuilder builder = new StringBuilder();
					// The action cost needs a battle system. Outside battle, the one configured
					// for cost display is used. Item costs are appended after the use costs.
					ability.useCost.GetCostText(ref builder,
						user, this, ability.GetActionCost(
							user, this, (ORK.Battle.System != null)
							? ORK.Battle.System
							: ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem(),
							null, handler), null, handler);
					ability.GetItemCostString(ref builder, user);
					return builder.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Gets the HUD use cost.
		/// </summary>
		/// <returns>The HUD use cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		public void GetHUDUseCost(Combatant user, List<HUDBaseCostWrapper> list)
		{
			if (IsPassiveToggleable)
			{
				PassiveAbility passive = GetPassiveLevel();
				if (passive != null)
				{
					SelectedDataHandler handler = GetSelectedData();
					if (this.isPassiveEnabled)
					{
						passive.toggleOff.useCost.GetHUDCost(user, this, 0, list,
							null, handler);
					}
					else
					{
						passive.toggleOn.useCost.GetHUDCost(user, this, 0, list,
							null, handler);
					}
				}
			}
			else
			{
				ActiveAbility ability = GetActiveLevel();
				if (ability != null)
				{
					SelectedDataHandler handler = GetSelectedData();
					ability.useCost.GetHUDCost(user, this, ability.GetActionCost(
						user, this, (ORK.Battle.System != null)
						? ORK.Battle.System
						: ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem(),
						null, handler), list, null, handler);
					ability.GetHUDItemCost(user, list);
				}
			}
		}

		/// <summary>
		/// Gets the action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public float GetActionCost(Combatant user)
		{
			ActiveAbility ability = GetActiveLevel();
			if (ability != null)
			{
				SelectedDataHandler handler = GetSelectedData();
				// Uses the same battle system fallback as the cost texts.
				return ability.GetActionCost(
					user, this, ORK.Battle.System != null ? ORK.Battle.System
					: ORK.TextDisplaySettings.useCostDisplay.actionCostBattleSystem.GetBattleSystem(),
					null, handler);
			}
			return 0;
		}

		/// <summary>
		/// Gets the drag.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}

		#endregion

#region Passive Status Bonus

		/// <summary>
		/// Gets the bonus text.
		/// </summary>
		/// <returns>The bonus text.</returns>
		public virtual string GetBonusText()
		{
			//get complete bonus preview
			StatusPreviewInformation bonus = new StatusPreviewInformation(null);
			// Combines the instanced random bonus with the static bonus of the selected levels.
			// Nothing is added when the level has no passive part.
			PassiveAbility passive = GetPassiveLevel();
			if (passive != null)
			{
				// instanced bonus
				if (this.statusBonus != null)
				{
					this.statusBonus.GetBonus(bonus);
				}

				// combined static bonus
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.GetBonus(ref bonus);
					}
				}
			}

			//get bonus
			return ORK.TextDisplaySettings.bonusDisplay.GetText(bonus);
		}

		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			//get complete bonus preview
			StatusPreviewInformation bonus = new StatusPreviewInformation(null);
			PassiveAbility passive = GetPassiveLevel();
			if (passive != null)
			{
				// instanced bonus
				if (this.statusBonus != null)
				{
					this.statusBonus.GetBonus(bonus);
				}

				// combined static bonus
				for (int i = 0; i < this.level; i++)
				{
					if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
					{
						this.ability.level[i].passive.bonus.GetBonus(ref bonus);
					}
				}
			}

			return bonus;
		}

		/// <summary>
		/// Gets the bonus.
		/// </summary>
		/// <returns>The bonus.</returns>
		/// <param name="info">Info.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			if (info != null)
			{
				// instanced bonus
				if (this.statusBonus != null)
				{
					// Unlike the other bonus getters, the instanced bonus is added even without a
					// passive part. A null info adds nothing.
					this.statusBonus.GetBonus(info);
				}

				PassiveAbility passive = GetPassiveLevel();
				if (passive != null)
				{
					// combined static bonus
					for (int i = 0; i < this.level; i++)
					{
						if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
						{
							this.ability.level[i].passive.bonus.GetBonus(ref info);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets or adds a randomized bonus to this status bonus.
		/// </summary>
		/// <param name="settings">Settings.</param>
		public virtual void AddRandomStatusBonus(RandomStatusBonusSettings settings)
		{
			// Settings without any bonus leave the instance as it is. An empty result drops it to
			// null.
			if (settings.Has)
			{
				// add to instanced status bonus
				if (this.statusBonus == null)
				{
					this.statusBonus = new StatusBonusInstance();
				}

				// add new status bonus
				settings.GetBonus(this.statusBonus);

				//null if empty
				if (!this.statusBonus.HasAny())
				{
					this.statusBonus = null;
				}
			}
		}

		/// <summary>
		/// Removes all status bonuses.
		/// </summary>
		public virtual void RemoveAllStatusBonuses()
		{
			if (this.statusBonus != null)
			{
				this.statusBonus = null;
			}
		}

		#endregion

#region Toggle

		/// <summary>
		/// Gets a value indicating whether this instance is passive enabled.
		/// </summary>
		/// <value><c>true</c> if this instance is passive enabled; otherwise, <c>false</c>.</value>
		public bool IsPassiveEnabled {get {return isPassiveEnabled;}}

		/// <summary>
		/// Gets a value indicating whether this instance is passive toggleable.
		/// </summary>
		/// <value><c>true</c> if this instance is passive toggleable; otherwise, <c>false</c>.</value>
		public bool IsPassiveToggleable
		{
			get
			{
				// Passive and not set to Disabled; any other state type, StartDisabled included,
				// makes it toggleable.
				return this.ability.IsUseable(UseableIn.None)
					&& PassiveAbilityStateType.Disabled != this.ability.passiveStateType;
			}
		}

		/// <summary>
		/// Determines whether this instance can toggle.
		/// </summary>
		/// <returns><c>true</c> if this instance can toggle passive state; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public bool CanPassiveToggle(Combatant user)
		{
			if (IsPassiveToggleable)
			{
				PassiveAbility passive = GetPassiveLevel();
				return passive != null && (isPassiveEnabled
					? passive.toggleOff.CanToggle(user, null, GetSelectedData())
					: passive.toggleOn.CanToggle(user, null, GetSelectedData()));
			}
			return false;
		}

		/// <summary>
		/// Toggle passive state.
		/// </summary>
		/// <returns><c>true</c>, if state was changed, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		public virtual bool TogglePassiveState(Combatant user)
		{
			return SetPassiveState(user, !this.isPassiveEnabled);
		}

		/// <summary>
		/// Sets the passive state.
		/// </summary>
		/// <returns><c>true</c>, if change was successfull, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		public virtual bool SetPassiveState(Combatant user, bool isEnabled)
		{
			if (this.isPassiveEnabled != isEnabled && this.IsPassiveToggleable)
			{
				PassiveAbility passive = GetPassiveLevel();
				// The toggle runs its own checks and use costs. Only when it succeeds does the
				// state flip and the effects get set or removed.
				if (passive != null
					&& (this.isPassiveEnabled
					? passive.toggleOff.Toggle(user, this, null, GetSelectedData())
					: passive.toggleOn.Toggle(user, this, null, GetSelectedData())))
				{
					this.isPassiveEnabled = isEnabled;
					if (this.isPassiveEnabled)
					{
						SetStartEffects(user);
					}
					else
					{
						RemoveStartEffects(user);
					}

					// reset status
					if (AbilityState.Group == this.state)
					{
						// For group abilities the group's status is marked for reset; otherwise
						// only the user's.
						user.Group.MarkResetStatus();
					}
					else
					{
						user.Status.MarkResetStatus();
					}

					// fire event
					if (this.passiveStateChangedHandler != null)
					{
						this.passiveStateChangedHandler();
					}
					return true;
				}
			}
			return false;
		}

		#endregion

#region Use / Choose

		/// <summary>
		/// Determines this instance is dropable.
		/// </summary>
		/// <returns><c>true</c> if this instance is dropable; otherwise, <c>false</c>.</returns>
		public bool IsDropable()
		{
			return false;
		}

		/// <summary>
		/// Determines whether this instance can be used by the specified user.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used the specified user checkTime checkUseCosts; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="checkTime">If set to <c>true</c> check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check use costs.</param>
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts)
		{
			if (this.IsPassiveToggleable)
			{
				return this.CanPassiveToggle(user);
			}
			else
			{
				// Active abilities must be useable in the current context: field outside battle,
				// battle inside it.
				if ((!user.Battle.InBattle && this.ability.IsUseable(UseableIn.Field))
					|| (user.Battle.InBattle && this.ability.IsUseable(UseableIn.Battle)))
				{
					ActiveAbility ability = this.GetActiveLevel();
					// Use counts only block when they are in use and used up. The exception is a
					// count that applies only in battle while the user is outside battle.
					if (ability != null && (!this.HasUseCount || this.useCount > 0
						|| ability.useCount.onlyInBattle && !user.Battle.InBattle))
					{
						return ability.CanUse(user, checkTime, checkUseCosts, this,
							null, this.GetSelectedData());
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance can be chosen by the specified user.
		/// </summary>
		/// <returns><c>true</c> if this instance can be chosen by the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		/// <param name="checkTime">If set to <c>true</c> check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check use costs.</param>
		public bool CanChoose(Combatant user, bool checkTime, bool checkUseCosts)
		{
			if (this.IsPassiveToggleable)
			{
				// Toggleable passives are always choosable; the toggle check runs when used.
				return true;
			}
			else
			{
				if ((!user.Battle.InBattle && this.ability.IsUseable(UseableIn.Field))
					|| (user.Battle.InBattle && this.ability.IsUseable(UseableIn.Battle)))
				{
					ActiveAbility ability = this.GetActiveLevel();
					if (ability != null && (!this.HasUseCount || this.useCount > 0
						|| ability.useCount.onlyInBattle && !user.Battle.InBattle))
					{
						return ability.CanChoose(user, checkTime, checkUseCosts, this,
							null, this.GetSelectedData());
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Calls the combatant selection.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="useAction">If set to <c>true</c> use action.</param>
		public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
		{
			this.ability.menuTargetSelection.Use(this, parent, useAction,
				ORK.CombatantSelections.abilityTarget.StoredAsset);
		}

		/// <summary>
		/// Use the specified ability on the targets.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="useAction">If set to <c>true</c> use action.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			if (this.IsPassiveToggleable)
			{
				this.TogglePassiveState(user);
				return true;
			}
			else
			{
				ActiveAbility ability = GetActiveLevel();
				if (ability != null)
				{
					SelectedDataHandler handler = GetSelectedData();
					if (this.CanUse(user, true, true))
					{
						// CheckTargets may change the target list. An empty result means nothing
						// is used.
						ability.TargetSelection.CheckTargets(user, ref targets, this);
						if(targets.Count > 0)
						{
							// With useAction the ability is queued as an action for the user;
							// otherwise it is used at once.
							if(useAction)
							{
								AbilityAction action = new AbilityAction(user, this);
								GetActiveLevel().TargetSelection.SetTargets(action, user, targets);
								user.Actions.AddAccess(action, false);
							}
							else
							{
								ability.UseAccess(this, user, targets, null,
									false, false, true, 1, 1, null, null, handler,
									null, null);
							}
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Use the specified ability on the targets
		/// selected by the TargetRange.
		/// </summary>
		/// <param name="user">User.</param>
		public bool AutoUse(Combatant user)
		{
			if (this.IsPassiveToggleable)
			{
				this.TogglePassiveState(user);
				return true;
			}
			else
			{
				//active ability
				ActiveAbility ability = this.GetActiveLevel();
				if (ability != null)
				{
					if(CanUse(user, true, true) && HasPossibleTargets(user, null))
					{	
						//topBottom
						AbilityAction action = new AbilityAction(user, this);
						List<Combatant> targets = new List<Combatant>();
						List<Combatant> protect = new List<Combatant>();
						
						// Candidates are all combatants in battle range. The action picks its
						// targets from them and the protect list.
						ORK.Game.Combatants.Get(ref targets, ref protect, user, true,
							Battle.BattleRange, Consider.Ignore, Consider.Ignore);
						action.AutoTarget(null, targets, protect);
						user.Actions.AddAccess(action, false);
						return true;
					}
				}
				return false;
			}
		}

		#endregion

#region Reuse

		/// <summary>
		/// Gets the ability reuse time.
		/// </summary>
		/// <returns>The reuse time.</returns>
		/// <param name="user">User.</param>
		public ReuseTime GetReuseTimeSetting(Combatant user)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				// Uses the level's own reuse time or the global ability reuse time, counted from
				// the action's start.
				return level.ownReuseTime
					? level.reuseTime.GetReuseTime(user,
						ActionReuseStartType.Start, true)
					: ORK.BattleSettings.abilityReuseTime.GetReuseTime(user,
						ActionReuseStartType.Start, true);
			}
			return null;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is blocked.
		/// </summary>
		/// <value><c>true</c> if this instance is blocked; otherwise, <c>false</c>.</value>
		/// <param name="user">User.</param>
		public bool IsReuseBlocked(Combatant user)
		{
			return user.Battle.IsReuseBlocked(this);
		}

		/// <summary>
		/// Gets the text of the Reuse Time
		/// </summary>
		/// <returns>The reuse time text.</returns>
		/// <param name="user">Combatant that uses the shortcut.</param>
		/// <param name="decimals">Number of decimals in the text.</param>
		public string GetReuseTimeText(Combatant user, int decimals)
		{
			// Passives have no reuse time: empty text here, 0 seconds below.
			if (this.IsPassive)
			{
				return "";
			}
			return user.Battle.GetReuseTimeText(this, decimals);
		}
		
		/// <summary>
		/// Formats the given seconds.
		/// </summary>
		/// <returns>The time as string.</returns>
		/// <param name="seconds">Seconds.</param>
		public string GetReuseTimeFormatted(float seconds)
		{
			return (this.Setting.ownTimeFormat
				? this.Setting.timeFormat : ORK.TextDisplaySettings.timeFormatting).Format(seconds);
		}

		/// <summary>
		/// Gets the reusetime of the ability.
		/// </summary>
		/// <returns>The reuse time.</returns>
		/// <param name="user">User.</param>
		public float GetReuseTime(Combatant user)
		{
			if (this.IsPassive)
			{
				return 0;
			}
			return user.Battle.GetReuseTime(this);
		}

		/// <summary>
		/// Gets the max reusetime of the ability.
		/// </summary>
		/// <returns>The max reuse time.</returns>
		/// <param name="user">User.</param>
		public float GetMaxReuseTime(Combatant user)
		{
			if (this.IsPassive)
			{
				return 0;
			}
			return user.Battle.GetMaxReuseTime<AbilityShortcut>(this);
		}
		
		#endregion

#region UseCount

		/// <summary>
		/// Calls the UseCountChanged handler.
		/// </summary>
		public virtual void FireUseCountChanged()
		{
			if (this.useCountChangedHandler != null)
			{
				this.useCountChangedHandler();
			}
		}

		/// <summary>
		/// Sets the use count immediatly.
		/// </summary>
		/// <param name="useCount">Use count.</param>
		/// <param name="maxUseCount">Max use count.</param>
		public virtual void SetUseCount(int useCount, int maxUseCount)
		{
			this.useCount = useCount;
			this.maxUseCount = maxUseCount;

			// Counts below 0 become 0. Counts above the maximum are cut only when the level
			// disallows overcount; example: max 3, overcount off, setting 5 gives 3. Unlike the
			// UseCount setter, this always fires the event.
			if (this.useCount < 0)
			{
				this.useCount = 0;
			}
			else if (this.useCount > this.maxUseCount)
			{
				ActiveAbility level = this.GetActiveLevel();
				if (level != null && !level.useCount.allowOvercount)
				{
					this.useCount = this.maxUseCount;
				}
			}

			this.FireUseCountChanged();
		}

		/// <summary>
		/// Gets or sets the used amount of uses.
		/// </summary>
		/// <value>The uses.</value>
		public virtual int UseCount
		{
			get
			{
				return useCount;
			}
			set
			{
				// Ignored when use counts are off (max below 0) or the value is unchanged. Applies
				// the same clamping as SetUseCount.
				if (this.HasUseCount && useCount != value)
				{
					this.useCount = value;

					if (this.useCount < 0)
					{
						this.useCount = 0;
					}
					else if (this.useCount > this.maxUseCount)
					{
						ActiveAbility level = this.GetActiveLevel();
						if (level != null && !level.useCount.allowOvercount)
						{
							this.useCount = this.maxUseCount;
						}
					}

					this.FireUseCountChanged();
				}
			}
		}

		/// <summary>
		/// Gets the maximum amount of uses (-1 for uses are not available).
		/// </summary>
		/// <value>The maximum uses.</value>
		public virtual int MaxUseCount {get {return this.maxUseCount;}}
		
		/// <summary>
		/// Gets a value indicating whether the number of uses are available.
		/// </summary>
		/// <value><c>true</c> if this instance has multiple uses; otherwise, <c>false</c>.</value>
		public virtual bool HasUseCount {get {return this.maxUseCount >= 0;}}

		/// <summary>
		/// Resets the use count.
		/// </summary>
		/// <param name="user">Combatant.</param>
		/// <param name="resetType">Reset type.</param>
		public virtual void ResetUseCount(Combatant user,
			VeldaRia.ORKFramework.UseCountResetType resetType)
		{
			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				// Both counts are written by reference. Selected data is only built when the max
				// uses need a call. Without an active part nothing changes and no event fires.
				level.useCount.ResetUseCount(user, resetType,
					ref this.useCount, ref this.maxUseCount,
					null, level.useCount.use && level.useCount.maxUses.NeedsCall
					? this.GetSelectedData() : null);
				this.FireUseCountChanged();
			}
		}

		/// <summary>
		/// Changes the use count.
		/// </summary>
		/// <param name="change">Change.</param>
		/// <param name="floatOperator">Float operator.</param>
		public virtual void ChangeUseCount(int change, FloatOperator floatOperator)
		{
			if (this.HasUseCount)
			{
				int temp = this.useCount;
				floatOperator.Use(ref temp, change);
				// Routed through UseCount so clamping and the event apply.
				UseCount = temp;
			}
		}

		#endregion

#region Status
		
		/// <summary>
		/// Register necessary status changes handler.
		/// </summary>
		/// <param name="c">C.</param>
		public virtual void RegisterStatusChanges(Combatant c)
		{
			if(!IsTemporary && ability != null)
			{
				//level up automatically
				if (this.ability.IsLevelUpAuto())
				{
					// Only automatic level-up needs this subscription. Pair each call with
					// UnregisterStatusChanges on the same combatant so the handler does not stay
					// on a combatant without this ability.
					c.Status[ability.exp.StoredAsset.Settings.ID].ValueChanged
						+= StatusValueChanged;
				}
			}
		}
		
		/// <summary>
		/// Unregister all status changes handler.
		/// </summary>
		/// <param name="c">C.</param>
		public virtual void UnregisterStatusChanges(Combatant c)
		{
			if(!IsTemporary && ability != null)
			{
				//level up automatically
				if (this.ability.IsLevelUpAuto())
				{
					c.Status[ability.exp.StoredAsset.Settings.ID].ValueChanged
						-= StatusValueChanged;
				}
			}
		}

		/// <summary>
		/// Value of status value changed handler.
		/// </summary>
		/// <param name="c">C.</param>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public virtual void StatusValueChanged(
			Combatant c, StatusValue statusValue, int change)
		{
			// change by experience?
			if (!IsTemporary && this.ability != null
				&& this.ability.IsLevelUpAuto()
				&& this.ability.exp.Is(statusValue.Setting))
			{
				// The change of the experience status value is added as level points.
				this.CheckLevelUp(c, change);
			}
		}

		#endregion

#region Portrait

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Takes the 0-based index directly, unlike the icon and name methods.
			return this.ability.GetPortrait(portraitType, this.GetLevel());
		}

		#endregion

#region IMarkNewContent

		/// <summary>
		/// Unmarks the new content manually.
		/// </summary>
		public void UnmarkNewContent(object value)
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is new.
		/// </summary>
		/// <value><c>true</c> if this instance is new content; otherwise, <c>false</c>.</value>
		public bool IsNewContent
		{
			get
			{
				return isNewContent;
			}
			set
			{
				if (isNewContent != value)
				{
					isNewContent = value;
				}
			}
		}

		#endregion

#region Preview

		/// <summary>
		/// Gets the preview of the status
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview = null;

			ActiveAbility level = this.GetActiveLevel();
			if (level != null)
			{
				// A combatant counts as target only when selected and targetable, using the
				// toggled check while the target type is toggled.
				bool isTarget = selectedPreview.ContainsTarget(combatant)
					&& (level.TargetSelection.IsTargetTypeToggled()
					? level.TargetSelection.CanTargetToggled(selectedPreview.User, combatant)
					: level.TargetSelection.CanTarget(selectedPreview.User, combatant));

				if ((selectedPreview.User == combatant) || isTarget)
				{
					//create preview
					preview = new StatusPreview(combatant, selectedPreview);
					SelectedDataHandler handler = GetSelectedData();

					//use values
					if (selectedPreview.User == combatant)
					{
						// On the user side, use costs, action cost and user changes are each
						// previewed only when enabled in the preview settings.
						if (ORK.TextDisplaySettings.preview.abilityUseCosts)
						{
							level.useCost.GetChangeInfo(preview.statusChanges,
								selectedPreview.User, selectedPreview.User, 1, null, handler);
						}

						// use action costs
						if (ORK.TextDisplaySettings.preview.abilityActionCost)
						{
							preview.usedActionBar += level.GetActionCost(
								selectedPreview.User, this, null, handler);
						}

						// no user change on critical use
						bool userChange = false;
						if (ORK.TextDisplaySettings.preview.abilityUserChanges)
						{
							userChange = level.userChange.GetChangeInfo(preview.statusChanges,
								selectedPreview.User, selectedPreview.User, 1, null, handler);
						}
						
						//critical change for self
						if(!userChange && ORK.TextDisplaySettings.preview.abilityCriticalChanges && level.criticalChance.hasCritical)
						{
							// Critical user changes are previewed only when no regular user change
							// was found. Regular changes can be reused, scaled by the critical
							// multiplier.
							if(level.userCriticalUseRegular)
							{
								level.userChange.GetChangeInfo(preview.statusChanges,
									selectedPreview.User, selectedPreview.User,
									level.userCriticalDamageMultiplier.GetValue(
									level.userCriticalDamageMultiplier.NeedsCall
									? new DataCall(selectedPreview.User, null, handler) : null
									), null, handler);
							}
							if(level.userCriticalChange != null)
							{
								level.userCriticalChange.GetChangeInfo(preview.statusChanges, 
									selectedPreview.User, selectedPreview.User, 1, null, handler);
							}
						}
					}

					if (isTarget && ORK.TextDisplaySettings.preview.abilityTargetChanges)
					{
						//any changes?
						bool anyChange = false;
	
						//get changes
						for (int i = 0; i < level.targetChange.Length; i++)
						{
							// Target changes count only when usable on this combatant. anyChange
							// decides whether critical changes are shown instead.
							if (level.targetChange[i].CanUse(
								selectedPreview.User, combatant)
								&& level.targetChange[i].GetChangeInfo(preview.statusChanges,
									selectedPreview.User, combatant, 1, null, handler))
							{
								anyChange = true;
							}
						}
	
						//critical change
						if(!anyChange && ORK.TextDisplaySettings.preview.abilityCriticalChanges && level.criticalChance.hasCritical)
						{
							if(level.targetCriticalUseRegular)
							{
								for (int i = 0; i < level.targetChange.Length; i++)
								{
									if (level.targetChange[i].CanUse(
										selectedPreview.User, combatant))
									{
										level.targetChange[i].GetChangeInfo(preview.statusChanges,
											selectedPreview.User, combatant,
											level.targetCriticalDamageMultiplier.GetValue(
												level.targetCriticalDamageMultiplier.NeedsCall
												? new DataCall(selectedPreview.User, combatant, null, handler) : null
											), null, handler);
									}
								}
							}
	
							if(level.targetCriticalChange != null)
							{
								for (int i = 0; i < level.targetCriticalChange.Length; i++)
								{
									if (level.targetCriticalChange[i].CanUse(
										selectedPreview.User, combatant))
									{
										level.targetCriticalChange[i].GetChangeInfo(preview.statusChanges,
											selectedPreview.User, combatant, 1, null, handler);
									}
								}
							}
						}
	
						//hit- or critical chance
						preview.isChanceAvailable = true;
						
						//get hit
						if(level.hitChance.useHitChance)
						{
							preview.useHitChance = true;
							preview.hitChance = level.hitChance.GetChance(selectedPreview.User,
								level.hitChance.NeedsCall
								? new DataCall(selectedPreview.User, combatant) : null);
						}
						//get critical
						if(level.criticalChance.hasCritical)
						{
							preview.hasCritical = true;
							preview.criticalChance
								= (preview.useHitChance && Maki.GameSettings.minRandomRange >= preview.hitChance)
								? Maki.GameSettings.minRandomRange : level.criticalChance.GetChance(selectedPreview.User,
								level.criticalChance.NeedsCall
								? new DataCall(selectedPreview.User, combatant) : null);
						}

						//add status for turn based
						if (selectedPreview.IsSelectedTarget(combatant))
						{
							// Turn order changes are previewed for the selected target only.
							level.turnBasedOrderChanges.Preview(preview,
								selectedPreview.User, combatant, null, handler);
						}
					}
					//apply status changes
					combatant.Status.PreviewCombinedStatusValues(preview);
					preview.statusChanges.CheckStatusValues();
				}
			}
			else
			{
				PassiveAbility passive = GetPassiveLevel();
				// A passive preview is shown only to the user, and only when the user does not
				// already have this ability at this level, so an owned bonus is not counted twice.
				if (passive != null && selectedPreview.User == combatant
					&& !combatant.Abilities.Has(this.ability, this.level, false))
				{
					StatusPreviewInformation bonus = new StatusPreviewInformation(combatant);
					if (this.statusBonus != null)
					{
						this.statusBonus.GetBonus(bonus);
					}
					for (int i = 0; i < this.level; i++)
					{
						if (this.ability.level[i].passive.keepBonus || i == (this.level-1))
						{
							this.ability.level[i].passive.bonus.GetBonus(ref bonus);
						}
					}
					combatant.Status.GetStatusChanges(ref bonus);
					preview = combatant.Status.GetPreviewChanges(bonus);
				}
			}

			//preview as user
			if (preview == null && selectedPreview.User == combatant
				&& selectedPreview.UserValues != null)
			{
				// When nothing else applied, the user still gets a plain preview of its own values
				// if user values exist.
				preview = new StatusPreview(combatant, selectedPreview);
				combatant.Status.PreviewCombinedStatusValues(preview);
				preview.statusChanges.CheckStatusValues();
			}
			return preview;
		}

		#endregion
		
		/// <summary>
		/// Use custom settings for given key
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="info">Info.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public virtual void UseCustomSettings(string key, object user, object target,
			string info, VariableHandler variables, SelectedDataHandler selectedData)
		{
			CustomSettings.Use(
				this, key, user, target, info, variables, selectedData,
				this.customSettings);
		}

		/// <summary>
		/// Gets the custom settings instance for provided key
		/// </summary>
		/// <returns>The custom settings.</returns>
		/// <param name="key">Key.</param>
		public virtual ICustomSettingsInstance GetCustomSettingsInstance(string key)
		{
			return CustomSettings.GetInstance(key, this.customSettings);
		}

#region GameSave

		const string GUIDKEY = "guid";

		const string STATE = "state";
		const string ABILITY = "abilityGUID";
		const string LEVEL = "level";
		const string USELEVEL = "useLevel";
		const string LEVPOINTS = "lvlPoints";
		const string TIMESTAMP = "timestamp";
		const string PASSIVEENABLED = "isPassiveEnabled";
		const string USECOUNT = "useCount";
		const string MAXUSECOUNT = "maxUseCount";
		const string ISNEWCONTENT = "isNewContent";
		const string NAME = "name";
		const string DESCRIPTION = "description";
		const string VARIABLES = "variables";
		const string STATUSBONUS = "statusBonus";

		/// <summary>
		/// Saves the game as data object.
		/// </summary>
		/// <returns>The game.</returns>
		public DataObject SaveGame()
		{
			DataObject d = new DataObject();

			// base
			d.Set(GUIDKEY, guid);

			// state
			d.SetEnum<AbilityState>(STATE, state);

			//save only ability reference and level
			d.Set(ABILITY, ability.GUID);
			// The ability itself is stored by GUID only; its settings are looked up again on load.
			d.Set(LEVEL, level);
			d.Set(USELEVEL, useLevel);
			d.Set(LEVPOINTS, this.lvlPoints);
			d.Set(TIMESTAMP, this.timestamp);

			//passive enabled state
			d.Set(PASSIVEENABLED, this.isPassiveEnabled);

			d.Set(ISNEWCONTENT, isNewContent);

			d.Set(NAME, name);

			d.Set(DESCRIPTION, description);

			// Use counts are written only when in use (max 0 or more).
			if (this.maxUseCount >= 0) // use count is available
			{
				d.Set(USECOUNT, this.useCount);
				d.Set(MAXUSECOUNT, this.maxUseCount);
			}

			// type for loading
			d.Set(DataSerializer.TYPE,
				ReflectionTypeHandler.GetGenericTypeName(this.GetType()));

			// changed variables
			var abilityLevel = ability.GetLevel(this.GetLevel());
			// Variables are written only when the current level saves them. The type name above
			// lets the serializer recreate the concrete shortcut type.
			if (abilityLevel != null && abilityLevel.variableSettings.variableSave)
			{
				if (this.variableHandler != null)
				{
					d.Set(VARIABLES, variableHandler.SaveGame());
				}
			}

			// save instanced status bonus
			if (this.statusBonus != null)
			{
				d.Set(STATUSBONUS, this.statusBonus.SaveGame());
			}

			// custom settings
			if (abilityLevel != null)
			{
				// Custom settings are written into this same data object, so their keys share it
				// with the fields above.
				abilityLevel.customSettings.SaveGame(d, this.customSettings);
			}

			return d;
		}

		/// <summary>
		/// Loads the data object.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				string aguid = "";
				//load save only ability reference and level
				data.Get(ABILITY, ref aguid);
				// Without a matching ability nothing else is loaded, and the other fields keep
				// their previous values.
				ability = ORK.Abilities.Get(aguid);

				if (ability != null)
				{
					// set guid
					data.Get(GUIDKEY, ref this.guid);

					//be safe if this is an old save...
					#pragma warning disable
					if (data.Contains<int>("type"))
					{
						// Older saves stored the state as an action type under "type". It is
						// converted first, then STATE is read.
						AbilityActionType oldState = AbilityActionType.Ability;
						data.Get<AbilityActionType>("type", ref oldState);
						state = AbilityAction.ToState(oldState);
					}
					#pragma warning restore

					// state
					data.Get<AbilityState>(STATE, ref state);

					//level up / use
					data.Get(LEVEL, ref this.level);
					data.Get(USELEVEL, ref useLevel);
					data.Get(LEVPOINTS, ref this.lvlPoints);
					data.Get(TIMESTAMP, ref timestamp);

					//passive enabled state
					data.Get(PASSIVEENABLED, ref this.isPassiveEnabled);

					data.Get(ISNEWCONTENT, ref isNewContent);
					data.Get(NAME, ref this.name);
					data.Get(DESCRIPTION, ref this.description);
					data.Get(USECOUNT, ref this.useCount);
					data.Get(MAXUSECOUNT, ref this.maxUseCount);

					// instanced bonus
					if (this.IsPassive)
					{
						// The instanced bonus is only restored for passive abilities.
						DataObject bonus = data.GetFile(STATUSBONUS);
						if (bonus != null)
						{
							this.statusBonus = new StatusBonusInstance();
							this.statusBonus.LoadGame(bonus);
						}
					}

					// changed variables
					AbilityLevel abilityLevel = ability.GetLevel(this.GetLevel());
					if (abilityLevel != null)
					{
						// load variables
						if (abilityLevel.variableSettings.variableSave)
						{
							// With variableUseWhenLoading, the level's variable changes are
							// applied again on top of the loaded values. Without saved variables,
							// or with saving off, they are rebuilt from the level settings.
							DataObject vardata = data.GetFile(VARIABLES);
							if (vardata != null)
							{
								this.variableHandler = new VariableHandler();
								this.variableHandler.LoadGame(vardata);

								if (abilityLevel.variableSettings.variableUseWhenLoading)
								{
									//init variables
									InitVariables(null);
								}
							}
							else
							{
								//init variables
								InitVariables(null);
							}
						}
						else
						{
							//init variables
							InitVariables(null);
						}

						//register update variable changes
						RegisterUpdateVariables();

						//custom settings
						this.customSettings = abilityLevel.customSettings.LoadGame(this, data);
					}
				}
			}
		}

		#endregion
	}
}
