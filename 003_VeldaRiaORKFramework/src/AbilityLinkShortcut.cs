using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut with a tied condition, so that the shortcut will always be in sync with the combatant.
	/// </summary>
	public class AbilityLinkShortcut : IShortcut, IPortraitContent, ITypeContent, IContentCombatantInfo, IUseCostDisplay, IReuseTime, ILevelUpCostText, IUIShortcut
	{
		/// <summary>
		/// This is the resolved ability, not saved; LoadGame restores only type and index, so
		/// UpdateAbility must run before any forwarding member is used.
		/// </summary>
		private AbilityShortcut shortcut;
		private ShortcutAbilityLinkType type = ShortcutAbilityLinkType.BaseAttack;
		/// <summary>
		/// For a base attack, -1 means the combatant's current base attack; other values select a
		/// fixed base attack.
		/// </summary>
		private int index = 0;
		
		/// <summary>
		/// AbilityLinkShortcut constructor
		/// </summary>
		public AbilityLinkShortcut()
		{
		}
		
		/// <summary>
		/// AbilityLinkShortcut constructor
		/// </summary>
		public AbilityLinkShortcut(Combatant combatant, ShortcutAbilityLinkType type, int index)
		{
			this.type = type;
			this.index = index;
			// The link is resolved at construction, so the shortcut follows the combatant only
			// when UpdateAbility is called again.
			this.UpdateAbility(combatant);
		}
		
		/// <summary>
		/// Updates the linked ability.
		/// </summary>
		public void UpdateAbility(Combatant combatant)
		{
			if(this.type == ShortcutAbilityLinkType.BaseAttack)
			{
				// An index of -1 follows whichever base attack is current, so it can change
				// between UpdateAbility calls.
				this.shortcut = this.index == -1 ? combatant.Abilities.GetCurrentBaseAttack() : combatant.Abilities.GetBaseAttack(this.index);
			}
			else if(ShortcutAbilityLinkType.CounterAttack == this.type)
			{
				// A counter attack ignores the index, so two counter-attack links compare equal
				// regardless of index.
				shortcut = combatant.Abilities.GetCounterAttack();
			}
		}

		/// <summary>
		/// Returns the linked ability.
		/// </summary>
		public AbilityShortcut Shortcut
		{
			get
			{
				return this.shortcut;
			}
		}
		
		/// <summary>
		/// Returns the type of the linked ability.
		/// </summary>
		public ShortcutAbilityLinkType LinkType
		{
			get
			{
				return this.type;
			}
		}
#region implemented abstract members of IShortcut
		
		/// <summary>
		/// Gets a copy of the shortcut.
		/// </summary>
		/// <returns>The shortcut copy.</returns>
		/// <param name="quantity">The quantity.</param>
		public IShortcut GetCopy(int quantity)
		{
			// The quantity argument is ignored; the copy shares the same ability object instead of
			// cloning it.
			AbilityLinkShortcut link = new AbilityLinkShortcut();
			link.type = this.type;
			link.index = this.index;
			link.shortcut = this.shortcut;
			return link;
		}
		
		/// <summary>
		/// Determines whether the shortcut is equal to the given shortcut.
		/// </summary>
		/// <returns><c>true</c> if equal; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">The shortcut.</param>
		public bool IsEqual(IShortcut shortcut)
		{
			if(shortcut is AbilityLinkShortcut)
			{
				AbilityLinkShortcut link = (AbilityLinkShortcut)shortcut;
				// The index matters only for base attacks, and the resolved ability must be the
				// same reference.
				return (link.type == this.type && (this.type != ShortcutAbilityLinkType.BaseAttack ||
				         link.index == this.index) && link.shortcut == this.shortcut);
			}
			return false;
		}
		
		/// <summary>
		/// Gets the ID of the shortcut.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			get
			{
				// Every member below reads through the resolved ability and throws if it is null,
				// for example after LoadGame and before UpdateAbility.
				return this.shortcut.ID;
			}
		}
		
		/// <summary>
		/// Returns the type content of the shortcut.
		/// </summary>
		public IContent GetTypeContent()
		{
			return this.shortcut.GetTypeContent();
		}
		
		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public int Quantity {
			get
			{
				return this.shortcut.Quantity;
			}
			set
			{
				// Setting the quantity changes the linked ability, which other holders of it may
				// share.
				this.shortcut.Quantity = value;
			}
		}
		
		/// <summary>
		/// Gets the formatted quantity.
		/// </summary>
		/// <value>The formatted quantity.</value>
		public string QuantityFormatted {
			get
			{
				return this.FormatQuantity(this.Quantity);
			}
		}
		
		/// <summary>
		/// Format the quantity with the text settings format.
		/// </summary>
		/// <param name="quantity"></param>
		/// <returns></returns>
		public string FormatQuantity(int quantity)
		{
			return this.shortcut.FormatQuantity(quantity);
		}
		
		
		/// <summary>
		/// Returns the ui settings.
		/// </summary>
		public virtual UIShortcutSettings GetUISettings()
		{
			return this.shortcut.GetUISettings();
		}
		
		/// <summary>
		/// Gets the formatted buy price text.
		/// </summary>
		/// <returns>The price text.</returns>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetBuyPriceText(currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the buy price cost.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">Currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.GetHUDBuyPriceCost(list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Payment by item.
		/// </summary>
		/// <param name="currency">used currency.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.UseBuyPrice(currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Returns the sorting index by the buy price.
		/// </summary>
		/// <returns>The sorting index.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return this.shortcut.GetBuyPriceSorting(combatant, quantity);
		}
		
		/// <summary>
		/// Returns the max buy quantity.
		/// </summary>
		/// <returns>The max buy quantity.</returns>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="priceModifier">The price modifier.</param>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetMaxBuyQuantity(currency, combatant, priceModifier);
		}
		
		/// <summary>
		/// Gets the formatted sell price text.
		/// </summary>
		/// <returns>Price text.</returns>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			return this.shortcut.GetSellPriceText(currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the sell price as a cost.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.GetHUDSellPriceCost(list, currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Sell the shortcut.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="priceModifier">Price modifier.</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.shortcut.UseSellPrice(currency, combatant, quantity, priceModifier);
		}
		
		/// <summary>
		/// Returns the sorting index by the sell price.
		/// </summary>
		/// <returns>The sorting index.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="quantity">Quantity.</param>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.shortcut.GetSellPriceSorting(combatant, quantity);
		}
		
		/// <summary>
		/// Returns the name.
		/// </summary>
		public string GetName ()
		{
			return this.shortcut.GetName();
		}

		/// <summary>
		/// Returns the short name.
		/// </summary>
		public string GetShortName ()
		{
			return this.shortcut.GetShortName();
		}
		
		/// <summary>
		/// Returns the description.
		/// </summary>
		public string GetDescription ()
		{
			return this.shortcut.GetDescription();
		}

		/// <summary>
		/// Returns the icon text code.
		/// </summary>
		public string GetIconTextCode ()
		{
			return this.shortcut.GetIconTextCode();
		}
		
		/// <summary>
		/// Returns the icon texture.
		/// </summary>
		public Texture GetIconTexture ()
		{
			return this.shortcut.GetIconTexture();
		}
		
		/// <summary>
		/// Returns the icon/portrait sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.shortcut.GetIconSprite();
		}
		
		/// <summary>
		/// Returns the content value of the custom key.
		/// </summary>
		/// <returns>The content value or empty string if not existing.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.shortcut.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Returns the shortcut info.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="combatant">The combatant.</param>
		public string GetInfo(Combatant combatant)
		{
			return this.shortcut.GetInfo(combatant);
		}
		
		/// <summary>
		/// Gets the use cost text.
		/// </summary>
		/// <returns>The use cost text.</returns>
		/// <param name="user">The combatant using the shortcut.</param>
		public string GetUseCostText(Combatant user)
		{
			return this.shortcut.GetUseCostText(user);
		}
		
		/// <summary>
		/// Gets the action cost of the shortcut.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">The user.</param>
		public float GetActionCost(Combatant user)
		{
			return this.shortcut.GetActionCost(user);
		}
		
		/// <summary>
		/// Gets the shortcut drag.
		/// </summary>
		/// <returns>The drag.</returns>
		/// <param name="user">User.</param>
		public DragShortcutWrapper GetDrag (Combatant user)
		{
			return this.shortcut.GetDrag(user);
		}
		
		/// <summary>
		/// Returns the level up cost as a formatted string.
		/// </summary>
		/// <returns>The cost value.</returns>
		/// <param name="combatant">The combatant.</param>
		public string GetLevelUpCostString(Combatant combatant)
		{
			return this.shortcut.GetLevelUpCostString(combatant);
		}
		
		/// <summary>
		/// Checks if the command is useable in the specific place.
		/// </summary>
		/// <returns>true if useable</returns>
		/// <param name="useIn">Use in.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return this.shortcut.IsUseable(useIn);
		}
		
		/// <summary>
		/// Checks if a combatant can use the shortcut.
		/// </summary>
		/// <returns>true, if use is possible</returns>
		/// <param name="c">The combatant</param>
		/// <param name="checkTime">Checks the time (battle)</param>
		/// <param name="checkUseCosts">true to check use costs</param>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return this.shortcut.CanUse(c, checkTime, checkUseCosts);
		}
		
		/// <summary>
		/// Check if the command is dropable.
		/// </summary>
		/// <returns>true, if is dropable</returns>
		public bool IsDropable()
		{
			return this.shortcut.IsDropable();
		}
		
		/// <summary>
		/// Use the shortcut.
		/// </summary>
		/// <param name="user">The user of the shortcut.</param>
		/// <param name="targets">The targets.</param>
		/// <param name="useAction">True, if to use action and decrease quantity/price, otherwise false.</param>
		/// <returns>true on success.</returns>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			// Using the link runs the linked ability, so costs, targets and reuse times are the
			// ability's own.
			return this.shortcut.Use(user, targets, useAction);
		}
		
		/// <summary>
		/// Returns the reuse time setting.
		/// </summary>
		/// <returns>The setting.</returns>
		/// <param name="user">The combatant.</param>
		public ReuseTime GetReuseTimeSetting(Combatant user)
		{
			return this.shortcut.GetReuseTimeSetting(user);
		}
				
		/// <summary>
		/// Checks if the reuse is blocked.
		/// </summary>
		/// <returns>The reuse block.</returns>
		/// <param name="user">The combatant.</param>
		public bool IsReuseBlocked(Combatant user)
		{
			return this.shortcut.IsReuseBlocked(user);
		}
		
		/// <summary>
		/// Gets the reuse time text.
		/// </summary>
		/// <returns>The reuse time text.</returns>
		/// <param name="user">The combatant.</param>
		/// <param name="decimals">The decimal count.</param>
		public string GetReuseTimeText(Combatant user, int decimals)
		{
			return this.shortcut.GetReuseTimeText(user, decimals);
		}
		
		/// <summary>
		/// Returns the reuse time value as formatted text.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="seconds">The seconds.</param>
		public string GetReuseTimeFormatted(float seconds)
		{
			return this.shortcut.GetReuseTimeFormatted(seconds);
		}
		
		/// <summary>
		/// Returns the current reuse time.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="user">The combatant.</param>
		public float GetReuseTime(Combatant user)
		{
			return this.shortcut.GetReuseTime(user);
		}
		
		/// <summary>
		/// Returns the max reuse time.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="user">The combatant.</param>
		public float GetMaxReuseTime(Combatant user)
		{
			return this.shortcut.GetMaxReuseTime(user);
		}

		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">The user.</param>
		/// <param name="available">All available targets.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return this.shortcut.GetPossibleTargets(user, available);
		}
		
		/// <summary>
		/// Checks if the user can target the target combatant.
		/// </summary>
		/// <returns><c>true</c> if the user can target the combatant; otherwise, <c>false</c>.</returns>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return this.shortcut.CanTarget(user, target);
		}
		
		/// <summary>
		/// Returns the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">The linked portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.shortcut.GetPortrait(portraitType);
		}

		/// <summary>
		/// Gets the status preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The selected preview.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return this.shortcut.GetPreview(combatant, selectedPreview);
		}
		
		/// <summary>
		/// Saves state to save file.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			// Only the link description is saved; the ability is resolved again from the combatant
			// after loading.
			data.SetEnum("type", this.type);
			data.Set("index", this.index);
			// The type name lets the loader create the right shortcut class before LoadGame is
			// called.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			return data;
		}
		
		/// <summary>
		/// Loads the state from the saved savefile.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(data != null)
			{
				// Missing keys leave the current values, which are BaseAttack and 0 for a new
				// instance.
				data.Get("type", ref this.type);
				data.Get("index", ref this.index);
			}
		}
#endregion
	}
}
