/*
 * Base settings for a single shop entry: a sell chance, an optional quantity cap, an optional
 * price override and availability conditions, all checked against the active group's leader.
 * Subclasses override AddShortcut to add their own wrapper to a caller's list. To do that they
 * combine CanSell, the capped quantity and GetOverridePrice. SetData also lets a stored
 * "priceValue" entry feed the nested buy price.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopBaseItem : Makinom.BaseData
	{
		#region SellSettings

		[Makinom.EditorHelpAttribute("Chance (%)", "The chance this item will be sold in this shop.\nThe chance check is true if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this number.", "")]
		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorTitleLabelAttribute("Sell Settings")]
		public Makinom.FloatValue<Makinom.GameObjectSelection> chanceValue = new Makinom.FloatValue<Makinom.GameObjectSelection>(100);

		[Makinom.EditorHelpAttribute("Limit Quantity", "Only a defined quantity of the item will be available in the shop.\nIf disabled, the item's quantity isn't limited (i.e. it can't be sold out).\nNot used for abilities - an ability can only be sold once per combatant (or group, when using group abilities).", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool limitQuantity = false;

		[Makinom.EditorHelpAttribute("Quantity", "The quantity that will be available in the shop.")]
		[Makinom.EditorConditionAttribute("limitQuantity", true)]
		[Makinom.EditorEndConditionAttribute]
		public Makinom.FloatValue<Makinom.GameObjectSelection> quantityValue = new Makinom.FloatValue<Makinom.GameObjectSelection>(1);
		#endregion

		#region OverridePrice

		[Makinom.EditorHelpAttribute("Override Price", "Override the price of the sold item.\nIf disabled, the item's defined price is used.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool overridePrice = false;

		[Makinom.EditorLabelAttribute("Please note that the conditions of the advanced price are not used, use the 'Availability Conditions' below instead.")]
		[Makinom.EditorFoldoutAttribute("New Price", "Define the new buy price of this item.\nNon-advanced price is defined in the base currency (i.e. the first currency, index 0).\nPlease note that the conditions of the advanced price are not used, use the 'Availability Conditions' below instead.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		[Makinom.EditorConditionAttribute("overridePrice", true)]
		[Makinom.EditorEndConditionAttribute]
		public BuyPriceSettings buyPrice = new BuyPriceSettings();
		#endregion

		#region Conditions

		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorTitleLabelAttribute("Availability Conditions")]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		#endregion

		#region Functions

		/// <summary>
		/// Sets the item variable values.
		/// </summary>
		public override void SetData(Makinom.DataObject data)
		{
			// Base loading runs first, so a "priceValue" entry applied below overwrites whatever
			// the base step put into the buy price value.
			base.SetData(data);
			if (data.Contains<Makinom.DataObject>("priceValue") == true)
			{
				this.buyPrice.buyPriceValue.SetData(data.GetFile("priceValue"));
			}
		}

		/// <summary>
		/// Checks, if the item can be sold.
		/// </summary>
		public bool CanSell()
		{
			// Both checks use the active group's leader, so an active group with a leader must
			// exist. The chance roll runs first and && short-circuits, so conditions are only
			// checked after a passing roll. Each call draws a new roll, so two calls can disagree.
			return
				(
					(
						Makinom.Maki.GameSettings.CheckRandom(this.chanceValue.GetValue(ORK.Game.ActiveGroup.Leader.Call))
					)
					&&
					(
						this.conditions.Check(ORK.Game.ActiveGroup.Leader)
					)
				);
		}
		/// <summary>
		/// Does nothing here; subclasses add at most one wrapper to the passed list rather than
		/// replacing it.
		/// </summary>
		public virtual void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
		}
		public virtual List<IShortcut> GetOverridePrice()
		{
			// Returns null when no override is set, and subclasses pass that straight into their
			// wrapper. Otherwise price shortcuts are built in currency 0 for the leader, with the
			// last two arguments null.
			if (this.overridePrice == true)
			{
				return this.buyPrice.GetBuyPriceShortcuts(ORK.Currencies.Get(0), ORK.Game.ActiveGroup.Leader, null, null);
			}
			return null;
		}
		#endregion
	}
}
