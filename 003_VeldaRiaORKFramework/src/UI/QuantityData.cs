/*
 * Carries one quantity request: shortcut, combatant, currency, limits, mode and optional add,
 * remove, question and callback delegates. A selector sets quantity and calls Execute, which
 * either shows the question and waits for QuestionClosed or runs DoExecute directly. DoExecute
 * adds a copy, applies the buy or sell price, removes, then reports the final quantity to the
 * callback, while Cancel reports -1. ReplaceContent fills text tags from the current fields, so it
 * shows the quantity chosen so far.
 */
using System;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{

public class QuantityData
{
	public Combatant combatant;
	public IShortcut shortcut;
	public Currency currency;
	public QuantitySelectionMode mode;
	public GetModifiedPrice priceModifier;
	
	protected AddQuantity add;
	protected RemoveQuantity remove;
	protected QuantityCallback callback;
	protected QuantityQuestionControl question;
	
	public bool inPause = false;
	public bool keepOpen = false;
	public bool openFocused = true;
	public bool isCallbackOnly = false;
	
	public int quantity = 1;
	public int maxQuantity = -1;
	public int availableQuantity = 0;
	public int availableCurrency = 0;
	
	public QuantityData(Combatant combatant, bool inPause, QuantityCallback callback, IShortcut shortcut, int maxQuantity, int availableQuantity, Currency currency, int availableCurrency, QuantitySelectionMode mode, AddQuantity add = null, RemoveQuantity remove = null, QuantityQuestionControl question = null) {
		this.combatant = combatant;
		this.inPause = inPause;
		this.callback = callback;
		this.shortcut = shortcut;
		this.maxQuantity = maxQuantity;
		this.availableQuantity = availableQuantity;
		this.currency = currency;
		this.availableCurrency = availableCurrency;
		this.mode = mode;
		this.add = add;
		this.remove = remove;
		this.question = question;
		// Starts at 1 when anything can be chosen, otherwise 0; for example maxQuantity 5 gives 1,
		// and 0 or -1 gives 0.
		quantity = (this.maxQuantity <= 0 ? 0 : 1);
	}
	
	/// <summary>
	/// Besides dropping add and remove, the flag makes DoExecute skip all inventory and price steps
	/// so only the callback runs.
	/// </summary>
	public void SetCallbackOnly (QuantityCallback callback) {
		this.add = null;
		this.remove = null;
		this.callback = callback;
		this.isCallbackOnly = true;
	}
	
	/// <summary>
	/// Buy checks affordability for at least one item, even while quantity is 0. Sell checks only
	/// whether the combatant may sell and ignores quantity. Other modes and non-price shortcuts
	/// pass.
	/// </summary>
	public bool CanExecute () {
		if (this.shortcut is IPriceShortcut) {
			IPriceShortcut priceShortcut = ((IPriceShortcut)shortcut);
			if (QuantitySelectionMode.Buy == this.mode) {
				return priceShortcut.CanBuy(this.currency, this.combatant, Mathf.Max(1, this.quantity), null);
			} else if (QuantitySelectionMode.Sell == this.mode) {
				return priceShortcut.CanSell(this.combatant);
			}
		}
		return true;
	}
	
	public void Execute () {
		if (this.question != null) {
			this.question.Show(this, this.QuestionClosed);
		} else {
			this.DoExecute();
		}
	}
	/// <summary>
	/// Accepting executes the request, and declining reports -1 through Cancel.
	/// </summary>
	public void QuestionClosed (bool accepted) {
		if (accepted == true) {
			this.DoExecute();
		} else {
			this.Cancel();
		}
	}
	
	/// <summary>
	/// Runs add, then price, then remove, each gated on the add having succeeded.
	/// </summary>
	void DoExecute () {
		if (this.quantity > 0 && this.isCallbackOnly == false) {
			bool ok = true;
			if (this.add != null) {
				ok = add(this.shortcut.GetCopy(this.quantity), true, true, true);
				// A failed add zeroes the quantity, so no price is charged, nothing is removed and
				// the callback reports 0.
				if (ok == false) {
					this.quantity = 0;
				}
			}
			if (ok == true && this.shortcut is IPriceShortcut) {
				IPriceShortcut priceShortcut = ((IPriceShortcut)shortcut);
				if (QuantitySelectionMode.Buy == this.mode) {
					priceShortcut.UseBuyPrice(this.currency, this.combatant, this.quantity, null);
				} else if (QuantitySelectionMode.Sell == this.mode) {
					priceShortcut.UseSellPrice(this.currency, this.combatant, this.quantity, this.priceModifier);
				}
			}
			if (this.remove != null && ok == true) {
				this.remove(this.shortcut, this.quantity, true, true);
			}
		}
		// Runs in every case, including callback-only mode and quantity 0.
		if (this.callback != null) {
			this.callback(this.shortcut, this.quantity, this.mode);
		}
	}
	
	/// <summary>
	/// Reports -1, which stays distinct from the 0 that a failed or empty execution reports.
	/// </summary>
	public void Cancel () {
		if (this.callback != null) {
			this.callback(this.shortcut, -1, this.mode);
		}
	}
	
	public virtual void ReplaceContent (UIContent content) {
		content.ReplaceContent(((IContent)this.shortcut));
		content.ReplaceContent(
			((IContent)this.currency), 
			"<currencyname>",
			"<currencyshortname>",
			"<currencydescription>",
			"<currencyicon>",
			"<currencycustomcontent=",
			"<currencytypename>",
			"<currencytypeshortname>",
			"<currencytypedescription>",
			"<currencytypeicon>",
			"<currencytypecustomcontent="
		);
		content.Replace("<currencyinventory>", this.currency.FormatQuantity(this.availableCurrency));
		// Previews stock after the choice; for example availableQuantity 10 with quantity 3 gives
		// 7 for sub and 13 for add.
		content.Replace("<quantityinventorysub>", this.shortcut.FormatQuantity(this.availableQuantity - this.quantity));
		content.Replace("<quantityinventoryadd>", this.shortcut.FormatQuantity(this.availableQuantity + this.quantity));
		content.Replace("<quantityinventory>", this.shortcut.FormatQuantity(this.availableQuantity));
		content.Replace("<quantitymax>", this.shortcut.FormatQuantity(this.maxQuantity));
		content.Replace("<quantity>", this.shortcut.FormatQuantity(this.quantity));
		IPriceShortcut priceShortcut = (this.shortcut as IPriceShortcut);
		if (priceShortcut != null) {
			// <price> is the cost of one item and <pricetotal> the cost of the current quantity.
			// Only the sell price receives priceModifier.
			if (QuantitySelectionMode.Sell == this.mode) {
				content.Replace("<price>", priceShortcut.GetSellPriceText(this.currency, this.combatant, 1, this.priceModifier));
				content.Replace("<pricetotal>", priceShortcut.GetSellPriceText(this.currency, this.combatant, this.quantity, this.priceModifier));
			} else {
				content.Replace("<price>", priceShortcut.GetBuyPriceText(this.currency, this.combatant, 1, null));
				content.Replace("<pricetotal>", priceShortcut.GetBuyPriceText(this.currency, this.combatant, this.quantity, null));
			}
		} else {
			// Non-price shortcuts still have both price tags replaced.
			content.Replace("<price>", "");
			content.Replace("<pricetotal>", "");
		}
	}
}
}
