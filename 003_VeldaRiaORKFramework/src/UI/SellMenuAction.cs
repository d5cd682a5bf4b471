using UnityEngine;

using VeldaRia.Makinom;
using System.Linq;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Called via an input action.
	/// Sells an item/equipment/etc, the combatant receives currencies and the item is removed from the inventory.
	/// </summary>
    [EditorSettingInfo("Sell", "Sells an item/equipment/etc, the combatant receives currencies and the item is removed from the inventory.")]
	public class SellMenuAction : BaseMenuAction
	{
		//=========================================================================================
		// properties
		//=========================================================================================
		/// <summary>
		/// Gets the string that should be used in the selection box for this menu action.
		/// </summary>
		public override string ToString()
		{
			return "Sell";
		}
		
		/// <summary>
		/// Gets a value indicating whether this action is possible (to have in the action setting) to be called via a button.
		/// </summary>
		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this action should be used for usable shortcuts.
		/// </summary>
		public override bool IsUse
		{
			get
			{
				return true;
			}
		}

		//=========================================================================================
		// functions
		//=========================================================================================
		/// <summary>
		/// Checks whether this menu action can be used on the given shortcut and parent.
		/// </summary>
		/// <param name="shortcut">The shortcut to use.</param>
		/// <param name="parent">The parent menu part to use.</param>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			IInventoryShortcut item = shortcut as IInventoryShortcut;
			// Sellable is a static property of the content, while CanSell is checked against the
			// screen's combatant. The cast to IPriceShortcut assumes every inventory shortcut also
			// implements it.
			return item != null && ((IPriceShortcut)item).Sellable && ((IPriceShortcut)item).CanSell(parent.Screen.Combatant) && base.CanUse(shortcut, parent);
		}

		/// <summary>
		/// Gets an exchanged currency value.
		/// </summary>
		/// <param name="currency">The currency to exchange to.</param>
		/// <param name="quantity">The quantity of the default currency to exchange from.</param>
		/// <returns>The exchanged value.</returns>
		protected virtual float ExchangeCurrency(Currency currency, float quantity)
		{
			if (this.setExchangeRate)
			{
				// With a set rate, the default-currency amount is first divided by that currency's
				// own rate and then multiplied by the configured rate. With a default rate of 2
				// and a configured rate of 0.5, 100 becomes 100 / 2 * 0.5 = 25. The currency
				// argument is not used on this path.
				return quantity / ORK.Game.GetExchangeRate(ORK.Currencies.Get(0)) * this.exchangeRate;
			}
			else
			{
				// Without a set rate, the game's current exchange rates convert from the default
				// currency to the target currency.
				return ORK.Game.ExchangeCurrency(ORK.Currencies.Get(0), quantity, currency);
			}
		}

		/// <summary>
		/// Returns whether the item should use a single quantity or a quantity question.
		/// </summary>
		/// <param name="item">The item to check.</param>
		protected virtual bool IsSingleQuantity(IInventoryShortcut item)
		{
			if (item is AIBehaviourShortcut)
			{
				// AI behaviours and rulesets that do not count quantities are sold one at a time,
				// so no quantity selection is shown.
				return !((AIBehaviourShortcut)item).Setting.useQuantity;
			}
			if (item is AIRulesetShortcut)
			{
				return !((AIRulesetShortcut)item).Setting.useQuantity;
			}
			if (item is CraftingRecipeShortcut)
			{
				// A recipe that is not consumed is treated as a single unit.
				return !((CraftingRecipeShortcut)item).Setting.consume;
			}
			// Every other inventory type goes through the quantity selection.
			return false;
		}

		/// <summary>
		/// Called to execute this action.
		/// </summary>
		/// <param name="shortcut">The shortcut from which the action was called.</param>
		/// <param name="parent">The parent menu part from which the action was called.</param>
		/// <param name="subMenu">The submenu that called this action (null if not called via submenu).</param>
		/// <param name="useAction">True if this action was called via an action button.</param>
		/// <returns>False if the action did start some asynchronous action (would stop normal input and mode transition).</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if (this.CanUse(shortcut, parent))
			{
				IInventoryShortcut item = shortcut as IInventoryShortcut;
				if (item != null)
				{
					// If no currency asset is selected, the first currency (index 0) is used; this
					// is the same default currency that ExchangeCurrency converts from.
					Currency currency = this.currency.StoredAsset != null ? this.currency.StoredAsset.Settings : ORK.Currencies.Get(0);
					float priceModifier = 1;
					// A custom modifier takes precedence, so the faction is only consulted when no
					// custom modifier is set. With neither, the modifier stays at 1 and leaves the
					// price unchanged.
					if (this.usePriceModifier)
					{
						priceModifier = this.priceModifier.GetValue(parent.Screen.Combatant.Call);
					}
					else if (this.faction.StoredAsset != null)
					{
						// The faction lookup fills a second modifier as well, but only the first
						// one (priceModifier) is kept here.
						float buyModifier = 1;
						ORK.Game.Faction.GetPriceModifiers(this.faction.StoredAsset.Settings, parent.Screen.Combatant.Faction, ref priceModifier, ref buyModifier);
					}
					// The question control is passed only when it is enabled; null means no
					// confirmation is shown. The combatant's owned count and currency are captured
					// at this point so the selection can be bounded.
					QuantityData quantity = new QuantityData(parent.Screen.Combatant, parent.Screen.pauseGame, null, shortcut, shortcut.Quantity, parent.Screen.Combatant.Inventory.GetCount(shortcut), currency, parent.Screen.Combatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Sell, null, new RemoveQuantity(parent.Screen.Combatant.Inventory.RemoveAccess), this.showSellQuestion ? this.sellQuestion : null);
					// The price is scaled by the modifier, exchanged (when a currency is given) and rounded.
					quantity.priceModifier = (currency2, price) =>
					{
						if (currency2 != null)
						{
							return (int)ValueHelper.GetRounded(this.ExchangeCurrency(currency2, price * priceModifier), this.priceRounding);
						}
						return (int)ValueHelper.GetRounded(price * priceModifier, this.priceRounding);
					};
					if (this.IsSingleQuantity(item))
					{
						// The quantity is forced to 1 and executed immediately, skipping both the
						// custom and the default quantity selection.
						quantity.quantity = 1;
						quantity.Execute();
					}
					else if (this.quantity != null)
					{
						this.quantity.Call(quantity);
					}
					else
					{
						QuantityCall.CallDefault(quantity);
					}
				}
			}
			// Always false, since selling may wait on quantity input or a question dialogue.
			return false;
		}

		//=========================================================================================
		// variables
		//=========================================================================================
		/// <summary>
		/// Defines the currency that will be given.
		/// </summary>
		[EditorHelp("Currency", "Select the currency the content will be sold for.")]
		[EditorSeparator]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();

		/// <summary>
		/// Defines the rounding used for the sell price.
		/// </summary>
		[EditorHelp("Price Rounding", "Sell prices are used as whole numbers (integers), using exchange rates and modifiers can result in decimal values (which would be cut off).\nDefine how the sell prices should be rounded:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The price will be rounded up (e.g. 14.2 will become 15).\n- Floor: The price will be rounded down (e.g. 14.8 will become 14).\n- Round: The price will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding priceRounding = Rounding.Default;
		/// <summary>
		/// True to use a price modifier for the sell price.
		/// </summary>
		[EditorHelp("Use Price Modifier", "Use a modifier for the sell price.", "")]
		[EditorSeparator]
		public bool usePriceModifier = false;
		/// <summary>
		/// Defines the modifier used for the sell price.
		/// </summary>
		[EditorHelp("Price Modifier", "The sell price modifier that will be used.")]
		[EditorCondition("usePriceModifier", true)]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> priceModifier;
		/// <summary>
		/// Defines the faction the content will be sold to (to use price modifiers).
		/// </summary>
		[EditorHelp("Sell To Faction", "Select a faction to sell to.\nThe faction's price modifiers will be used (based on the sympathy/faction benefits).\nSelect the 'None' faction to not use a faction.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		/// <summary>
		/// True to set the exchange rate for the currency.
		/// </summary>
		[EditorHelp("Set Exchange Rate", "Set the exchange rate for the currency.\nIf disabled, the current exchange rate of the currency will be used.", "")]
		[EditorSeparator]
		public bool setExchangeRate = false;
		/// <summary>
		/// Defines the rate to sell for.
		/// </summary>
		[EditorHelp("Exchange Rate", "Define the exchange rate used for the currency.", "")]
		[EditorLimit(0.0001f, false)]
		[EditorCondition("setExchangeRate", true)]
		[EditorEndCondition]
		public float exchangeRate = 1f;

		/// <summary>
		/// True to show a question when selling something.
		/// </summary>
		[EditorHelp("Show Sell Question", "Show a question dialogue before selling something.\nThe question dialogue will be displayed after the quantity selection.", "")]
		[EditorFoldout("Sell Question", "Optionally display a question dialogue to confirm selling an item.", "")]
		public bool showSellQuestion = false;
		/// <summary>
		/// Defines the question control to use when 'showSellQuestion' is true.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("showSellQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityQuestionControl sellQuestion;

		/// <summary>
		/// The quantity selection used before selling.
		/// </summary>
		public QuantityCall quantity = new QuantityCall();
	}
}
