/*
 * Runs a shop session: the constructor resolves currency, layout, price modifiers and stock (saved
 * scene data or a fresh list), applies control, AI and time blocks, then shows either an
 * inventory-exchange menu or its own UI boxes. Box callbacks drive a chain from buy/sell choice to
 * type list, item list and quantity selection, with an optional cart that batches deals until
 * ConfirmCart. Buying calls a Buy method and RemoveAccess on itemList; selling calls AddAccess,
 * which may copy the entry into stock as buyback. Closing waits until BoxClosed has cleared every
 * box field, then DoCloseShop saves stock, undoes blocks and notifies the caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Acts as the control for every box it opens, so each callback first works out which box field
	/// the origin matches and branches on it. Through IInventoryExchange it is also the shop-side
	/// inventory: AddAccess, RemoveAccess, CheckSpace and the item-type queries all work on
	/// itemList, while the currency and count queries report nothing held.
	/// </summary>
	public class ShopScreen : IUIBoxControl, IUIBoxInput, IUIBoxTab, IUIBoxDrop, IDragOrigin, IInventoryExchange, ISchematicStarter, ICombatantSelectionOrigin, IUIBoxSortable
	{
		/// <summary>
		/// Key for the saved stock in scene data; with an empty ID the stock is neither loaded in
		/// the constructor nor stored in DoCloseShop, even when saveShop is set.
		/// </summary>
		protected string shopID = "";
		
		/// <summary>
		/// Owner object of the shop, handed to every schematic this class plays and searched for a
		/// MoveAIComponent to block; DoCloseShop sets it back to null after restoring that
		/// component.
		/// </summary>
		protected GameObject shopObject;
		/// <summary>
		/// Caller's close notification. It gets false when the constructor rejects the setup,
		/// otherwise transactionHappened once in DoCloseShop, which clears the field before
		/// invoking it so a second close cannot notify again.
		/// </summary>
		protected NotifyBool notifyClosed;
		
		/// <summary>
		/// While true, Tick only updates the description position and returns true, and Canceled,
		/// InputAccepted and InputSelected return without doing anything.
		/// </summary>
		protected bool locked = false;
		
		protected Combatant combatant;
		protected Currency currency;
		
		protected ShopSetting setting;
		protected ShopLayout layout;
		
		/// <summary>
		/// Faction price factors, 1 when no faction is given. GetModifiedBuyPrice and
		/// GetModifiedSellPrice use them only when the setting's own buy or sell price modifier is
		/// switched off.
		/// </summary>
		protected float buyMod = 1.0f;
		protected float sellMod = 1.0f;
		
		/// <summary>
		/// Buy mode sorts itemList only while this is false, so repeated refreshes keep the order;
		/// AddToList and SortingChanged reset it so the next ShowItems sorts again. Sell lists are
		/// rebuilt and sorted on every ShowItems.
		/// </summary>
		protected bool itemListSorted = false;
		/// <summary>
		/// Index shared by buySellChoices and layout.buySellPart.button; InputAccepted and
		/// BoxClosed read the button type at this index to choose Exit or a shop mode.
		/// </summary>
		protected int currentBS = 0;
		/// <summary>
		/// Current mode; ShowMode changes it, and a change there also rebuilds the shopping cart.
		/// Price text, quantity data, cart buttons and ConfirmCart all branch on it.
		/// </summary>
		protected ShopMode mode = ShopMode.Buy;
		/// <summary>
		/// Set when the whole shop closes. BoxClosed then only clears the closed box's field and
		/// calls CloseShop once every box field is null; ShowDescription and QuantityCallback skip
		/// their work while it is set.
		/// </summary>
		protected bool closeFlag = false;
		/// <summary>
		/// Set by CloseItemSelection while the type, list and cart boxes close. BoxClosed does not
		/// reopen boxes while it is set, and once those boxes are all gone it clears the flag and
		/// returns to the buy/sell box or closes the shop.
		/// </summary>
		protected bool closeItemSel = false;
		
		/// <summary>
		/// Only set when the setting uses the inventory exchange menu; Close then closes that menu
		/// instead of the shop's own boxes.
		/// </summary>
		protected MenuScreen menuScreen;
		
		/// <summary>
		/// Created at most once by ShowBackground while null, and closed but not cleared by
		/// CloseBackground.
		/// </summary>
		protected UIBackgroundSettings.Instances uiBackground;
		
		/// <summary>
		/// Box fields. BoxClosed sets the matching field to null, and both the full close and the
		/// end of item selection test these fields for null to decide that every box is gone, so a
		/// new box field must be handled there too.
		/// </summary>
		protected IUIBox nameBox;
		protected IUIBox buySellBox;
		protected List<UIButtonInputContent> buySellChoices;
		protected IUIBox typeBox;
		protected IUIBox listBox;
		protected IUIBox descriptionBox;
		/// <summary>
		/// Box whose selected input the description box follows when descPart.atInputPosition is
		/// set; ShowDescription stores the calling box here.
		/// </summary>
		protected IUIBox descriptionSource;
		protected IUIBox infoBox;
		protected IUIBox userInfoBox;
		protected IUIBox buyCombatantInfoBox;
		protected IUIBox cartBox;
		
		/// <summary>
		/// Quantity selection kept open beside the list when quantity details are used, reused
		/// while its settings object stays the same; openQuantitySelection below is the popup
		/// opened on accept. Both are closed with CloseSilent and nulled before a replacement
		/// opens.
		/// </summary>
		protected QuantitySelectionControl quantityDetails;
		
		/// <summary>
		/// Saved or newly built stock record; its Items are replaced by itemList in DoCloseShop
		/// before it is stored under shopID.
		/// </summary>
		protected ShopData shopData;
		
		/// <summary>
		/// Stock offered in buy mode and the target of AddAccess and RemoveAccess; each entry has
		/// this screen set as its shop until DoCloseShop detaches it.
		/// </summary>
		protected List<ShopWrapperShortcut> itemList;
		
		protected int currentType = 0;
		protected int currentItem = 0;
		protected int currentCart = 0;
		
		/// <summary>
		/// Cache of what the user can sell, built by GetSellable; null means rebuild on the next
		/// call. ShowMode and AddAccess null it so sold entries drop out.
		/// </summary>
		protected List<ShopWrapperShortcut> sellItemList;
		/// <summary>
		/// Item types the setting lets the shop take from the player; CanCollect treats a null list
		/// as no restriction.
		/// </summary>
		protected List<ItemType> sellItemTypes;
		/// <summary>
		/// Parallel with itemTypes: entry i of typeChoice is the button for itemTypes[i], and the
		/// back button adds a null type, which InputAccepted treats as cancel.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice;
		protected List<ItemType> itemTypes;
		/// <summary>
		/// Parallel with items: entry i of itemChoice is the button for items[i]. A null in items
		/// marks the back button added by listPart.backButton.
		/// </summary>
		protected List<UIButtonInputContent> itemChoice;
		protected List<ShopWrapperShortcut> items;
		
		/// <summary>
		/// Space used by the stock and its limit, in the units GetOccupiedSpace returns. totalSpace
		/// stays 0 unless useSpaceLimit is set.
		/// </summary>
		protected float occupiedSpace = 0.0f;
		protected float totalSpace = 0.0f;
		
		/// <summary>
		/// Current page of each info box; the Change*Page methods wrap them around the page count.
		/// </summary>
		protected int infoPage = 0;
		protected int userInfoPage = 0;
		protected int buyCombatantInfoPage = 0;
		
		/// <summary>
		/// Cart for the current mode, created in ShowMode when the layout enables one and null
		/// otherwise; many branches test it for null to choose between cart and direct trading.
		/// </summary>
		protected ShoppingCartShortcut shoppingCart;
		/// <summary>
		/// Parallel lists built by CreateCartChoices. Action buttons have a null item and their
		/// index into shoppingCart.Settings.button; cart entries have their item and -1.
		/// </summary>
		protected List<UIButtonInputContent> cartChoice;
		protected List<ShopWrapperShortcut> cartItems;
		protected List<int> cartButtonIndex;
		
		protected QuantitySelectionControl openQuantitySelection;
		
		/// <summary>
		/// Set by AddAccess and RemoveAccess and passed to notifyClosed, so the caller learns
		/// whether anything was bought or sold.
		/// </summary>
		protected bool transactionHappened = false;
		
		/// <summary>
		/// Last timestamp handed out by SetTimestamp; starting at -1 lets the first call use the
		/// game time unchanged.
		/// </summary>
		protected float lastTimestamp = -1.0f;
		
		#region Constructors
		/// <summary>
		/// Builds and opens the shop in order: settings, user and inventory listener, price
		/// modifiers, stock and space, blocks, time handling, then the opening schematic or Show. A
		/// missing layout ends it right after the first settings step.
		/// </summary>
		public ShopScreen(GameObject shopObject, NotifyBool notifyClosed, ShopSetting setting, string shopID, FactionSetting faction, Combatant user)
		{
			this.setting = setting;
			// The setting's own currency, otherwise the one ORK.Currencies.Get(0) returns.
			this.currency = (this.setting.currency.StoredAsset != null) ? this.setting.currency.StoredAsset.Settings : ORK.Currencies.Get(0);
			// A layout is only read when the shop uses its own boxes; with the exchange menu it
			// stays null.
			this.layout = (!this.setting.useInventoryExchangeMenu && this.setting.layout.StoredAsset != null) ? this.setting.layout.StoredAsset.Settings : null;
			this.sellItemTypes = this.setting.GetSellableItemTypes();
			
			//wrong setup, using both versions
			if(!this.setting.useInventoryExchangeMenu && this.layout == null)
			{
				//stop again
				if(notifyClosed != null)
				{
					// Nothing has been registered or blocked at this point, so the caller is told
					// false and the object is left unused with the remaining fields unset.
					notifyClosed(false);
				}
				return;
			}
			
			this.shopObject = shopObject;
			this.notifyClosed = notifyClosed;
			this.shopID = shopID;
			
			//remove user
			if(this.combatant != null)
			{
				this.Unregister();
			}
			// Default user is the active group's leader. Register hooks Refresh to that user's
			// inventory, so every inventory change redraws the open boxes.
			this.combatant = (user != null) ? user : ORK.Game.ActiveGroup.Leader;
			this.Register();
			
			//select modifiers
			if(faction != null)
			{
				// Faction modifiers are written by ref into sellMod and buyMod, relative to the
				// active group's faction.
				ORK.Game.Faction.GetPriceModifiers(faction, ORK.Game.ActiveGroup.Faction, ref this.sellMod, ref this.buyMod);
			}
			else
			{
				this.buyMod = 1.0f;
				this.sellMod = 1.0f;
			}
			
			//create item list
			this.itemList = new List<ShopWrapperShortcut>();
			
			//get saved shop
			if(this.setting.saveShop && this.shopID != "")
			{
				// Saved stock only loads with saveShop and a non-empty ID; if nothing was saved,
				// shopData stays null and a new stock is built below.
				this.shopData = ORK.Game.Scene.GetShop(this.shopID);
			}
			//new shop
			if(this.shopData == null)
			{
				// Fresh stock from the setting. Each entry is marked new and timestamped in list
				// order, so entries added in the same frame still get rising timestamps 0.01
				// apart.
				List<ShopWrapperShortcut> items = new List<ShopWrapperShortcut>();
				this.setting.GetItemList(ref items);
				for(int i = 0; i < items.Count; i++)
				{
					items[i].MarkFirstAdd();
					this.SetTimestamp(items[i]);
				}
				// The limit is frozen into ShopData only when it is not recalculated; with
				// recalculateLimit a new shop stores 0 and the limit is evaluated on every open.
				this.shopData = new ShopData((this.setting.useSpaceLimit && !this.setting.recalculateLimit) ? this.setting.spaceLimit.GetValue(this.combatant.Call) : 0.0f, items);
			}
			
			//set space limit
			if(this.setting.useSpaceLimit)
			{
				// With recalculateLimit the stored value is added to a fresh evaluation: a new
				// shop stored 0, so a limit evaluating to 40 gives totalSpace 40. Otherwise the
				// stored value is used as is.
				this.totalSpace = (this.setting.recalculateLimit) ? this.setting.spaceLimit.GetValue(this.combatant.Call) + this.shopData.SpaceLimit : this.shopData.SpaceLimit;
			}
			//add fixed items
			for(int i = 0; i < this.shopData.Items.Count; i++)
			{
				// Every stock entry goes through AddToList, so entries that do not fit in the
				// remaining space are left out of itemList, and DoCloseShop saves only what was
				// kept.
				this.AddToList(this.shopData.Items[i]);
			}
			
			//block stuff
			if(this.setting.blockControl)
			{
				// Blocks are counted: each +1 here is matched by a -1 in DoCloseShop under the
				// same setting flags, so these flags must not change while the shop is open.
				ORK.Control.SetShopBlock(1);
			}
			if(this.setting.blockMoveAI)
			{
				ORK.Control.SetBlockMoveAI(1);
			}
			else if(this.setting.blockOwnerMoveAI && this.shopObject != null)
			{
				MoveAIComponent moveAI = this.shopObject.GetComponentInChildren<MoveAIComponent>();
				if(moveAI != null)
				{
					moveAI.Blocked = true;
				}
			}
			if(this.setting.blockControlMaps)
			{
				ORK.Control.SetBlockControlMaps(1);
			}
			
			//pause game
			if(this.setting.pauseGame)
			{
				// Pausing and setting a time scale exclude each other; DoCloseShop undoes
				// whichever branch ran here.
				Maki.Game.PauseGame(true, this.setting.pauseTime, this.setting.freezePause);
			}
			//timescale
			else if(this.setting.setTimeScale)
			{
				if(this.setting.setMakinomScale)
				{
					Maki.Game.TimeScale = this.setting.timeScale;
				}
				else
				{
					Maki.Game.UnityTimeScale = this.setting.timeScale;
				}
			}
			
			//open schematic
			MakinomSchematicAsset openSchematic = this.setting.openSchematicAsset.StoredAsset;
			if(openSchematic != null)
			{
				// With openWaitForSchematic the lambda runs Show once the schematic ends;
				// otherwise no callback is given and Show runs immediately below.
				Schematic.Play(openSchematic, this, null, this.shopObject, this.combatant, true, null, null,
				(this.setting.openWaitForSchematic ? () => {Show();} : (Notify)null));
				
				//no wait, show right away
				if(!this.setting.openWaitForSchematic)
				{
					this.Show();
				}
			}
			//no schematic, show right away
			else
			{
				this.Show();
			}
		}
		#endregion

		#region Properties
		public virtual Currency Currency
		{
			get
			{
				return this.currency;
			}
		}
		public virtual bool Locked
		{
			get
			{
				return this.locked;
			}
			set
			{
				this.locked = value;
			}
		}
		public virtual Combatant User
		{
			get
			{
				return this.combatant;
			}
			set
			{
				// Switching user moves the inventory listener to the new combatant and redraws;
				// setting the same combatant does nothing. Tick uses this for the previous and
				// next user keys.
				if(this.combatant != value)
				{
					this.Unregister();
					this.combatant = value;
					this.Register();
					this.Refresh();
				}
			}
		}
		public virtual ShopMode Mode
		{
			get
			{
				return this.mode;
			}
		}
		#endregion

		#region Register and Unregister
		protected virtual void Register()
		{
			// Register and Unregister must be called in pairs on the same combatant, otherwise
			// Refresh stays attached to an old inventory.
			this.combatant.Inventory.Changed += this.Refresh;
		}
		protected virtual void Unregister()
		{
			this.combatant.Inventory.Changed -= this.Refresh;
		}
		#endregion

		#region Setting and Layout
		public virtual ShopSetting Setting
		{
			get
			{
				return this.setting;
			}
		}
		public virtual ShopLayout Layout
		{
			get
			{
				return this.layout;
			}
		}
		
		public virtual bool IsBuyAll
		{
			get
			{
				// True when the layout trades the whole stack at once without a details box;
				// CreateItemChoices then shows the price for the full stock quantity instead of
				// one piece.
				return !this.layout.buyQuantityDetails.useQuantityDetails && QuantityType.All == this.layout.buyQuantity.type;
			}
		}
		public virtual bool IsSellAll
		{
			get
			{
				return !this.layout.sellQuantityDetails.useQuantityDetails && QuantityType.All == this.layout.sellQuantity.type;
			}
		}
		
		public virtual int GetModifiedBuyPrice(Currency currency, int quantity)
		{
			if(currency != null)
			{
				// Multiplies quantity by the active factor, converts the product into the given
				// currency through the setting, then rounds with buyPriceRounding. Example: 75
				// with factor 1.2 gives 90 before conversion and rounding; without a currency the
				// product is rounded directly.
				return (int)ValueHelper.GetRounded(this.setting.ExchangeCurrency(currency, quantity * (this.setting.useBuyPriceModifier ? this.setting.buyPriceModifier.GetValue(this.combatant.Call) : this.buyMod)), this.setting.buyPriceRounding);
			}
			return (int)ValueHelper.GetRounded(quantity * (this.setting.useBuyPriceModifier ? this.setting.buyPriceModifier.GetValue(this.combatant.Call) : this.buyMod), this.setting.buyPriceRounding);
		}
		public virtual int GetModifiedSellPrice(Currency currency, int quantity)
		{
			if(currency != null)
			{
				// Same as the buy price but with the sell factor and sellPriceRounding.
				return (int)ValueHelper.GetRounded(this.setting.ExchangeCurrency(currency, quantity * (this.setting.useSellPriceModifier ? this.setting.sellPriceModifier.GetValue(this.combatant.Call) : this.sellMod)), this.setting.sellPriceRounding);
			}
			return (int)ValueHelper.GetRounded(quantity * (this.setting.useSellPriceModifier ? this.setting.sellPriceModifier.GetValue(this.combatant.Call) : this.sellMod), this.setting.sellPriceRounding);
		}
		
		public virtual void SetItemShop(List<ShopWrapperShortcut> list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				// Points each entry at this screen; GetSellable uses it to link freshly collected
				// sell entries.
				list[i].SetShop(this);
			}
		}
		#endregion
		
		#region Timestamp
		public float LastTimestamp
		{
			get
			{
				return this.lastTimestamp;
			}
			set
			{
				this.lastTimestamp = value;
			}
		}
		
		public void SetTimestamp(ITimestamp shortcut)
		{
			// Keeps timestamps strictly rising: if game time has not moved past the last stamp,
			// the last stamp plus 0.01 is used. Example: two calls at game time 12.0 give 12.0 and
			// 12.01.
			float timestamp = Maki.Game.GameTime;
			if(timestamp <= this.lastTimestamp)
			{
				timestamp = this.lastTimestamp + 0.01f;
			}
			this.lastTimestamp = timestamp;
			shortcut.Timestamp = timestamp;
		}
		#endregion

		#region IUIBoxControl Implementation
		public virtual int InputID
		{
			get
			{
				// Uses the user's input ID, falling back to the global one when no user is set.
				return (this.combatant != null) ? this.combatant.InputID : Maki.Control.InputID;
			}
		}
		
		public virtual bool Tick(IUIBox origin)
		{
			if(this.descriptionBox == origin)
			{
				// The description follows its source box on every tick, before the lock check, so
				// it keeps its place even while locked.
				this.UpdateDescriptionPosition();
			}
			if(this.locked)
			{
				return true;
			}
			//close from everywhere
			if(this.layout.useCloseKey && this.layout.closeKey.GetButton(origin, this.InputID))
			{
				// The close key is checked for whichever box ticks, so it closes the shop from any
				// of them; its input is reset before Close runs.
				this.layout.closeKey.ResetInput();
				this.Close();
				return true;
			}
			//info
			if(this.infoBox == origin)
			{
				this.layout.infoPart.CheckAutoUpdate(this.infoPage, this.infoBox, null);
			}
			//commands
			if(this.typeBox == origin || this.listBox == origin)
			{
				// Sorting and info page keys only work while the type or item list ticks; each
				// handled key returns true at once, so at most one of them acts per tick, tried in
				// this order.
				if(this.layout.sorting.ChangeSorting(this.InputID, ref this.sortingIndex))
				{
					this.SortingChanged();
					return true;
				}
				//info
				if(this.layout.showInfo && this.layout.infoPart.pageKeys.UsePageKeys(this.InputID, origin, this.layout.infoPart.page.Length, this.ChangeInfoPage))
				{
					return true;
				}
				//info - user
				if(this.layout.showComInfo && this.layout.comInfoPart.pageKeys.UsePageKeys(this.InputID, origin, this.layout.comInfoPart.page.Length, this.ChangeUserInfoPage))
				{
					return true;
				}
				//info - buy combatant
				if(this.layout.showBuyCombatantInfo && this.layout.buyCombatantInfo.pageKeys.UsePageKeys(this.InputID, origin, this.layout.buyCombatantInfo.page.Length, this.ChangeBuyCombatantInfoPage))
				{
					return true;
				}
				//cart
				if(this.shoppingCart != null && InputKey.GetButton(this.shoppingCart.Settings.openCartKey.StoredAsset))
				{
					// The cart key focuses an always-shown cart, otherwise opens the cart focused.
					if(this.shoppingCart.Settings.alwaysDisplay && this.cartBox != null)
					{
						this.cartBox.RequestFocus();
					}
					else
					{
						this.ShowCart(true);
					}
				}
			}
			//close own box
			else if(this.cartBox == origin)
			{
				// From the cart the same key returns focus to the list when the cart is always
				// shown, or cancels the cart, which closes it and redraws the list.
				if(this.shoppingCart != null && this.shoppingCart.Settings.keyClosesCart && InputKey.GetButton(this.shoppingCart.Settings.openCartKey.StoredAsset))
				{
					if(this.shoppingCart.Settings.alwaysDisplay)
					{
						if(this.listBox != null)
						{
							this.listBox.RequestFocus();
						}
					}
					else
					{
						this.Cancel(this.cartBox);
					}
				}
			}
			//change user
			if(this.layout.allowComChange)
			{
				if(this.layout.prevKey.GetButton(origin, this.InputID))
				{
					// Scope for the user change: battle party only, sorted battle group, or the
					// whole group; GetOffset steps by -1 or 1 within it and the User setter
					// redraws.
					MenuCombatantScope scope = this.layout.changeOnlyBattle ? MenuCombatantScope.BattleParty : this.layout.changeBattleSorted ? MenuCombatantScope.BattleAllSorted : MenuCombatantScope.Group;
					this.User = ORK.Game.ActiveGroup.GetOffset(this.combatant, -1, scope);
				}
				else if(this.layout.nextKey.GetButton(origin, this.InputID))
				{
					MenuCombatantScope scope = this.layout.changeOnlyBattle ? MenuCombatantScope.BattleParty : this.layout.changeBattleSorted ? MenuCombatantScope.BattleAllSorted : MenuCombatantScope.Group;
					this.User = ORK.Game.ActiveGroup.GetOffset(this.combatant, 1, scope);
				}
			}
			// Returns true only where a key was handled above.
			return false;
		}
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			// Unfocused boxes still keep the description position and the info box auto-update
			// current; NotControlableTick below does the same.
			if(this.descriptionBox == origin)
			{
				this.UpdateDescriptionPosition();
			}
			//info
			if(this.infoBox == origin)
			{
				this.layout.infoPart.CheckAutoUpdate(this.infoPage, this.infoBox, null);
			}
			return false;
		}
		public virtual bool NotControlableTick(IUIBox origin)
		{
			if(this.descriptionBox == origin)
			{
				this.UpdateDescriptionPosition();
			}
			//info
			if(this.infoBox == origin)
			{
				this.layout.infoPart.CheckAutoUpdate(this.infoPage, this.infoBox, null);
			}
			return false;
		}
		
		protected virtual void ChangeInfoPage(int change)
		{
			if(this.infoBox != null)
			{
				// Page numbers wrap: with 3 pages, page 2 plus 1 gives 0 and page 0 minus 1 gives
				// 2.
				this.infoPage += change;
				if(this.infoPage < 0)
				{
					this.infoPage = this.layout.infoPart.page.Length - 1;
				}
				else if(this.infoPage >= this.layout.infoPart.page.Length)
				{
					this.infoPage = 0;
				}
				this.infoBox.Control = this;
				this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
			}
		}
		protected virtual void ChangeUserInfoPage(int change)
		{
			if(this.userInfoBox != null)
			{
				this.userInfoPage += change;
				if(this.userInfoPage < 0)
				{
					this.userInfoPage = this.layout.comInfoPart.page.Length - 1;
				}
				else if(this.userInfoPage >= this.layout.comInfoPart.page.Length)
				{
					this.userInfoPage = 0;
				}
				this.layout.comInfoPart.SetContent(this.userInfoBox, this.combatant, this.userInfoPage);
			}
		}
		protected virtual void ChangeBuyCombatantInfoPage(int change)
		{
			if(this.buyCombatantInfoBox != null)
			{
				this.buyCombatantInfoPage += change;
				if(this.buyCombatantInfoPage < 0)
				{
					this.buyCombatantInfoPage = this.layout.buyCombatantInfo.page.Length - 1;
				}
				else if(this.buyCombatantInfoPage >= this.layout.buyCombatantInfo.page.Length)
				{
					this.buyCombatantInfoPage = 0;
				}
				// The page is drawn by ShowBuyCombatantInfo, which also closes the box if the
				// selection is no longer a combatant.
				this.ShowBuyCombatantInfo();
			}
		}
		
		public virtual void BoxOpened(IUIBox origin)
		{
			
		}
		/// <summary>
		/// Called for each box that closes, in two modes. While closeFlag is set it only clears
		/// fields, and the last one triggers CloseShop. Otherwise a closed box may trigger the next
		/// step, such as opening a mode after the buy/sell box closes or the list after the type
		/// box closes in the One display, and the end of item selection is detected here.
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
			//box has closed
			if(this.closeFlag)
			{
				//whole shop gets closed
				if(this.buySellBox == origin)
				{
					this.buySellBox = null;
				}
				else if(this.nameBox == origin)
				{
					this.nameBox = null;
				}
				else if(this.descriptionBox == origin)
				{
					this.descriptionBox = null;
					this.descriptionSource = null;
				}
				else if(this.typeBox == origin)
				{
					this.typeBox = null;
				}
				else if(this.listBox == origin)
				{
					this.listBox = null;
				}
				else if(this.cartBox == origin)
				{
					this.cartBox = null;
				}
				else if(this.infoBox == origin)
				{
					// Info boxes drop their change listeners when closed; ShowMode registers them
					// again on the next open.
					this.layout.infoPart.updateSettings.UnregisterChanges();
					this.infoBox = null;
				}
				else if(this.userInfoBox == origin)
				{
					this.layout.comInfoPart.updateSettings.UnregisterChanges();
					this.userInfoBox = null;
				}
				else if(this.buyCombatantInfoBox == origin)
				{
					this.buyCombatantInfoBox = null;
				}
				
				//all closed
				if(this.buySellBox == null && this.nameBox == null && this.descriptionBox == null && this.typeBox == null && this.listBox == null && this.cartBox == null && this.infoBox == null && this.userInfoBox == null && this.buyCombatantInfoBox == null)
				{
					// Only when all nine box fields are null does the shop finish closing; the
					// flag is reset before CloseShop runs.
					this.closeFlag = false;
					this.CloseShop();
				}
			}
			//open again, something has changed
			else
			{
				if(origin != null)
				{
					//reopen buy sell
					if(this.buySellBox == origin)
					{
						this.buySellBox = null;
						// Closing the buy/sell box without closeFlag is how a mode is entered when
						// the box is not kept open, so the mode of the current button opens here,
						// focused.
						this.ShowMode(this.layout.buySellPart.button[this.currentBS].type, true);
					}
					//reopen list, something new bought for example
					else if(this.typeBox == origin)
					{
						this.typeBox = null;
						//not for close, and just type selection opened (not list)
						if(!closeItemSel && MenuBoxDisplay.One == this.layout.displayList)
						{
							this.typeBox = null;
							// In the One display the type and item lists take turns: closing the
							// type box opens the item list, unless item selection is ending.
							this.ShowItems(true);
						}
					}
					else if(this.listBox == origin)
					{
						this.listBox = null;
						//not for close, and just type selection opened (not list)
						if(!closeItemSel && (ShopTypeDisplay.UIBox == this.layout.typePart.typeDisplay) && MenuBoxDisplay.One == this.layout.displayList)
						{
							this.listBox = null;
							// Likewise closing the item list reopens the type box when types are
							// shown as a box in the One display.
							this.ShowTypes(true);
						}
					}
					else if(this.cartBox == origin)
					{
						this.cartBox = null;
						//not for close
						if(!closeItemSel)
						{
							// A closed cart redraws and focuses the item list, unless item
							// selection is ending.
							this.ShowItems(true);
						}
					}
					else if(this.infoBox == origin)
					{
						this.layout.infoPart.updateSettings.UnregisterChanges();
						this.infoBox = null;
					}
					else if(this.userInfoBox == origin)
					{
						this.layout.comInfoPart.updateSettings.UnregisterChanges();
						this.userInfoBox = null;
					}
					else if(this.buyCombatantInfoBox == origin)
					{
						this.buyCombatantInfoBox = null;
					}
					else if(this.nameBox == origin)
					{
						this.nameBox = null;
					}
					else if(this.descriptionBox == origin)
					{
						this.descriptionBox = null;
						this.descriptionSource = null;
					}
				}
				//all box in item selection closed, close that too
				if(this.closeItemSel && this.typeBox == null && this.listBox == null && this.cartBox == null && this.infoBox == null && this.userInfoBox == null && this.buyCombatantInfoBox == null
				&& (this.layout.showBuySell || this.nameBox == null))
				{
					// Item selection is over when every box it uses is closed, and, without a
					// buy/sell box, the name box too. The description is closed here because it
					// belongs to no single step; then the buy/sell box returns or, without one,
					// the shop closes.
					if(this.descriptionBox != null)
					{
						this.descriptionBox.Control = null;
						this.descriptionBox.Close();
						this.descriptionBox = null;
						this.descriptionSource = null;
					}
					this.closeItemSel = false;
					if(this.layout.showBuySell)
					{
						if(this.buySellBox == null)
						{
							this.ShowBuySell();
						}
					}
					else
					{
						this.CloseShop();
					}
				}
			}
		}
		/// <summary>
		/// Refreshes the selection and description of the box that gained focus, using the
		/// remembered index for that box.
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
			//buy sell
			if(this.buySellBox == origin)
			{
				//make sure item selection is completly closed
				if(this.layout.buySellPart.keepOpen && !this.layout.buySellPart.showOnSelection)
				{
					// A kept-open buy/sell box that does not show modes on selection needs the
					// mode's boxes gone once it is focused again.
					this.CloseItemSelection(true);
				}
				this.InputSelected(this.buySellBox, this.currentBS);
			}
			//type
			else if(this.typeBox == origin)
			{
				if(!this.typeBox.IsClosingOrClosed)
				{
					this.InputSelected(this.typeBox, this.currentType);
					//close item list because of type selection, re-open once an item is selected
					if(this.listBox != null && !this.listBox.IsClosingOrClosed && MenuBoxDisplay.Sequence == this.layout.displayList)
					{
						// In the Sequence display focus back on the type box closes the item list
						// and its quantity details; accepting a type opens the list again.
						this.listBox.Close();
						//quantity list
						if(this.quantityDetails != null)
						{
							this.quantityDetails.CloseSilent();
							this.quantityDetails = null;
						}
					}
				}
			}
			//list
			else if(this.listBox == origin)
			{
				//reset marked item
				this.UnmarkView();
				// New-content view marks on the listed entries are cleared on focus, then the
				// current entry's selection mark.
				this.UnmarkSelection();
				
				if(!this.listBox.IsClosingOrClosed)
				{
					this.InputSelected(this.listBox, this.currentItem);
				}
			}
			//cart
			else if(this.cartBox == origin)
			{
				if(!this.cartBox.IsClosingOrClosed)
				{
					this.InputSelected(this.cartBox, this.currentCart);
				}
			}
		}
		public virtual void FocusLost(IUIBox origin)
		{
			//list
			if(this.listBox == origin)
			{
				// Leaving the list or cart clears the item preview set by InputSelected.
				ORK.Game.Previews.Preview = null;
			}
			
			//cart
			else if(this.cartBox == origin)
			{
				ORK.Game.Previews.Preview = null;
				if(this.shoppingCart != null && !this.shoppingCart.Settings.alwaysDisplay && UIBoxSetting.IsActive(this.cartBox))
				{
					// A cart that is not always displayed closes as soon as it loses focus.
					this.cartBox.Close();
				}
			}
		}
		public virtual bool IsFocused()
		{
			// The description, info and user info boxes are left out, so focus on them does not
			// count.
			return (this.nameBox != null && this.nameBox.IsFocused) || (this.buySellBox != null && this.buySellBox.IsFocused) || (this.typeBox != null && this.typeBox.IsFocused) || (this.listBox != null && this.listBox.IsFocused) || (this.cartBox != null && this.cartBox.IsFocused) || (this.buyCombatantInfoBox != null && this.buyCombatantInfoBox.IsFocused);
		}
		
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Description and name boxes never show an OK button; the info boxes follow layout flags
		/// and the buy combatant info shows one only as a dialogue.
		/// </summary>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			if(this.descriptionBox == origin || this.nameBox == origin)
			{
				return false;
			}
			if(this.buyCombatantInfoBox == origin)
			{
				//ok button only when buy combatant info is opened as dialogue
				return this.layout.buyCombatantInfo.asDialogue;
			}
			if(this.infoBox == origin)
			{
				return this.layout.infoShowOkButton;
			}
			if(this.userInfoBox == origin)
			{
				return this.layout.comInfoShowOkButton;
			}
			return true;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		/// <summary>
		/// OK on the buy combatant info dialogue opens the buy quantity popup for the selected
		/// combatant, replacing any open one; InputAccepted does the same for that box.
		/// </summary>
		public virtual void Accepted(IUIBox origin)
		{
			//buy combatant info
			if(this.buyCombatantInfoBox == origin)
			{
				//open quantity selection
				if(this.items[this.currentItem].IsCombatant)
				{
					if(this.openQuantitySelection != null)
					{
						this.openQuantitySelection.CloseSilent();
						this.openQuantitySelection = null;
					}
					QuantityData quantityData = this.GetQuantityData(this.items[this.currentItem]);
					if(quantityData != null)
					{
						this.openQuantitySelection = this.layout.buyQuantity.Call(quantityData);
					}
				}
			}
		}
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			if(this.descriptionBox == origin || this.nameBox == origin || this.infoBox == origin || this.userInfoBox == origin)
			{
				return false;
			}
			if(this.buyCombatantInfoBox == origin)
			{
				//cancel button only when buy combatant info is opened as dialogue
				return this.layout.buyCombatantInfo.asDialogue;
			}
			return true;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		public virtual void Canceled(IUIBox origin)
		{
			if(this.locked)
			{
				return;
			}
			// The cancel sound plays from the box's own audio settings before the cancel is
			// handled.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}
		/// <summary>
		/// Steps back one level from the given box: buy/sell closes the shop, the type box ends
		/// item selection, the list returns to the types or the buy/sell box, and the cart and buy
		/// combatant info return to the list. Tick also calls it for the cart key.
		/// </summary>
		protected virtual void Cancel(IUIBox origin)
		{
			//close shop
			if(this.buySellBox == origin)
			{
				//needed if close selection, and closes the shop, when descriptions gets closed
				this.closeFlag = true;
				
				//close open selection
				if(this.layout.buySellPart.keepOpen)
				{
					this.CloseItemSelection(true);
				}
				
				// Closing these boxes with closeFlag set makes BoxClosed finish the shop once the
				// last one is gone.
				this.buySellBox.Close();
				if(this.nameBox != null)
				{
					this.nameBox.Close();
				}
				if(this.descriptionBox != null)
				{
					this.descriptionBox.Close();
				}
				// Not yet final: CloseShop closes the background again with true when the last box
				// is gone.
				this.CloseBackground(false);
			}
			//close item selection, back to buy sell
			else if(this.typeBox == origin)
			{
				//close it, resets all
				this.CloseItemSelection(false);
			}
			else if(this.listBox == origin)
			{
				//back to type box
				if(this.layout.typePart.typeDisplay == ShopTypeDisplay.UIBox)
				{
					if(this.layout.displayList == MenuBoxDisplay.Same)
					{
						// The Same display shares one box: the list box becomes the type box again
						// by swapping content and inputs, so no box closes and BoxClosed is not
						// involved.
						this.typeBox = this.listBox;
						this.typeBox.SetContent(this.layout.typePart.GetTitle((this.layout.showBuySell ? this.layout.buySellPart.GetName(this.mode) : ""), this.setting), null);
						this.typeBox.SetInputs(this.typeChoice);
						this.typeBox.SetHeaderContent(this.layout.typePart.headers.GetContent());
						this.listBox = null;
					}
					else if(this.layout.displayList == MenuBoxDisplay.One)
					{
						// In the One display closing the list makes BoxClosed open the type box.
						this.listBox.Close();
						//quantity list
						if(this.quantityDetails != null)
						{
							this.quantityDetails.CloseSilent();
							this.quantityDetails = null;
						}
					}
					else if(this.layout.displayList == MenuBoxDisplay.Multi)
					{
						// The Multi display keeps both boxes open, so only focus moves.
						this.typeBox.RequestFocus();
					}
					else if(this.layout.displayList == MenuBoxDisplay.Sequence)
					{
						this.listBox.Close();
						//quantity list
						if(this.quantityDetails != null)
						{
							this.quantityDetails.CloseSilent();
							this.quantityDetails = null;
						}
						this.typeBox.RequestFocus();
					}
				}
				//back to buy sell, focus it
				else
				{
					// Without a type box, leaving the list ends item selection.
					this.CloseItemSelection(false);
				}
			}
			//close cart
			else if(this.cartBox == origin)
			{
				if(!this.shoppingCart.Settings.alwaysDisplay)
				{
					// An always-shown cart stays open; either way the list is redrawn, which also
					// redraws an always-shown cart.
					this.cartBox.Close();
				}
				//reset items
				this.ShowItems(true);
				//focus list
				this.listBox.RequestFocus();
			}
			//close buy combatant info
			else if(this.buyCombatantInfoBox == origin)
			{
				this.buyCombatantInfoBox.Close();
				//reset items
				this.ShowItems(true);
				//focus list
				this.listBox.RequestFocus();
			}
		}

		/// <summary>
		/// Acts on a confirmed input. When the confirmed index differs from the remembered one,
		/// InputSelected runs first so the current index, description and preview match the
		/// accepted entry.
		/// </summary>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.locked)
			{
				return;
			}
			//buySell, select input, like input selected
			if(this.buySellBox == origin)
			{
				//if index is not current selection fire input selected first
				if(this.currentBS != index)
				{
					this.InputSelected(origin, index);
				}
				//do what's needed, exit or back to buy/sell
				if(ShopMode.Exit == this.layout.buySellPart.button[this.currentBS].type)
				{
					// An Exit button cancels the buy/sell box, which closes the shop.
					this.Cancel(this.buySellBox);
				}
				//mode selection
				else if(this.layout.buySellPart.keepOpen)
				{
					// A kept-open buy/sell box stays and the mode opens focused beside it.
					this.ShowMode(this.layout.buySellPart.button[currentBS].type, true);
				}
				else
				{
					// Otherwise the box closes and BoxClosed opens the mode.
					this.buySellBox.Close();
				}
			}
			//taking the current item as type selection
			else if(this.typeBox == origin)
			{
				if(this.currentType != index)
				{
					this.InputSelected(origin, index);
				}
				// The range check drops indexes outside the current buttons; a null type is the
				// back button.
				if(this.currentType >= 0 && this.currentType < this.itemTypes.Count)
				{
					//back
					if(this.itemTypes[this.currentType] == null)
					{
						this.Cancel(this.typeBox);
					}
					//item type selected
					else
					{
						//replace typeBox with listBox
						if(this.layout.displayList == MenuBoxDisplay.Same)
						{
							// Same display: the type box becomes the list box, so ShowItems fills
							// the existing box.
							this.listBox = this.typeBox;
							this.typeBox = null;
							
							this.ShowItems(true);
						}
						//close type box
						else if(this.layout.displayList == MenuBoxDisplay.One)
						{
							// One display: closing the type box makes BoxClosed open the item
							// list.
							this.typeBox.Close();
						}
						//go to item list
						else if(this.layout.displayList == MenuBoxDisplay.Multi)
						{
							this.listBox.RequestFocus();
						}
						//close item and focus it again
						else if(this.layout.displayList == MenuBoxDisplay.Sequence)
						{
							// Sequence display: ShowItems reopens the list that focus on the type
							// box closed.
							this.ShowItems(true);
						}
					}
				}
			}
			//selecting item
			else if(this.listBox == origin)
			{
				//if index is not current selection fire input selected first
				if(this.currentItem != index)
				{
					this.InputSelected(origin, index);
				}
				//xecute command if valid index
				if(this.currentItem >= 0 && this.currentItem < this.items.Count)
				{
					//back
					if(this.items[this.currentItem] == null)
					{
						// A null entry is the back button.
						this.Cancel(this.listBox);
					}
					//item selected
					else
					{
						this.ListItemAccepted(this.items[this.currentItem]);
					}
				}
			}
			//selecting an command in the cart menu
			else if(this.cartBox == origin)
			{
				//if index is not current selection fire input selected first
				if(this.currentCart != index)
				{
					this.InputSelected(origin, index);
				}
				//xecute command if valid index
				if(this.currentCart >= 0 && this.currentCart < this.cartItems.Count)
				{
					//back or button
					if(this.cartItems[this.currentCart] == null)
					{
						//cancel
						if(ShoppingCartButton.Type.Cancel == this.shoppingCart.Settings.button[this.cartButtonIndex[this.currentCart]].type)
						{
							// Cart action buttons are recognized by a null item and found through
							// cartButtonIndex.
							this.Cancel(this.cartBox);
						}
						else if(ShoppingCartButton.Type.AddAll == this.shoppingCart.Settings.button[this.cartButtonIndex[this.currentCart]].type)
						{
							// Adds every active, visible list entry to the cart, either its full
							// addable quantity or one piece, depending on the button. The boxes
							// only redraw when at least one add succeeded.
							bool added = false;
							
							for(int i = 0; i < this.itemChoice.Count; i++)
							{
								if(this.items[i] != null && this.itemChoice[i].IsActive && !this.itemChoice[i].IsHidden)
								{
									// Zero means nothing more of this entry fits in the cart, so
									// it is skipped.
									int maxQuantity = this.shoppingCart.GetMaxAddQuantity(this.items[i]);
									if(maxQuantity == 0)
									{
										continue;
									}
									if(this.shoppingCart.Add(this.items[i],
									this.shoppingCart.Settings.button[this.cartButtonIndex[this.currentCart]].addMaxQuantity ? maxQuantity : 1))
									{
										added = true;
									}
								}
							}
							
							if(added)
							{
								this.ShowItems(false);
								if(!this.shoppingCart.Settings.alwaysDisplay)
								{
									this.ShowCart(false);
								}
							}
						}
						else if(ShoppingCartButton.Type.RemoveAll == this.shoppingCart.Settings.button[this.cartButtonIndex[this.currentCart]].type)
						{
							// Empties the cart and redraws the list and, unless always shown, the
							// cart; an always-shown cart is redrawn by ShowItems.
							this.shoppingCart.Clear();
							this.ShowItems(false);
							if(!this.shoppingCart.Settings.alwaysDisplay)
							{
								this.ShowCart(false);
							}
						}
						else if(this.shoppingCart.Settings.button[this.cartButtonIndex[this.currentCart]].type == ShoppingCartButton.Type.Confirm)
						{
							this.ConfirmCart();
						}
					}
					//item
					else
					{
						// An item entry opens the remove quantity selection.
						this.CartItemAccepted(this.cartItems[this.currentCart]);
					}
				}
			}
			//buy combatant info
			else if(this.buyCombatantInfoBox == origin)
			{
				//open quantity selection
				if(this.items[this.currentItem].IsCombatant)
				{
					if(this.openQuantitySelection != null)
					{
						this.openQuantitySelection.CloseSilent();
						this.openQuantitySelection = null;
					}
					QuantityData quantityData = this.GetQuantityData(this.items[this.currentItem]);
					if(quantityData != null)
					{
						this.openQuantitySelection = this.layout.buyQuantity.Call(quantityData);
					}
				}
			}
		}
		
		/// <summary>
		/// Stores the new index for the box and updates what depends on it: description, item
		/// preview, buy combatant info and quantity details. The info box is redrawn at the end
		/// whichever box fired.
		/// </summary>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.locked)
			{
				return;
			}
			//buy sell
			if(this.buySellBox == origin)
			{
				this.currentBS = index;
				this.ShowDescription(this.buySellChoices[this.currentBS], null, origin);
				if(this.layout.buySellPart.keepOpen && this.layout.buySellPart.showOnSelection)
				{
					// With modes shown on selection, moving over a buy/sell button opens that mode
					// unfocused, so its list is visible before the button is accepted.
					this.ShowMode(this.layout.buySellPart.button[currentBS].type, false);
				}
			}
			else if(this.typeBox == origin)
			{
				this.currentType = index;
				if(this.currentType >= 0 && this.currentType < this.typeChoice.Count)
				{
					this.ShowDescription(this.typeChoice[this.currentType], this.itemTypes[this.currentType], origin);
				}
				else
				{
					this.ShowDescription(null, null, origin);
				}
				//list merged with item list, refresh it
				//even for empty list, because back/cancel gets selected
				if(this.layout.displayList == MenuBoxDisplay.Multi)
				{
					// In the Multi display the item list sits beside the types and is redrawn on
					// every type change.
					this.ShowItems(false);
				}
			}
			//get item description
			else if(this.listBox == origin)
			{
				this.currentItem = index;
				if(this.currentItem >= 0 && this.currentItem < this.itemChoice.Count)
				{
					this.ShowDescription(this.itemChoice[this.currentItem], this.items[this.currentItem], origin);
					// Previews a one-piece copy of the entry for the user; the back entry clears
					// the preview.
					ORK.Game.Previews.Preview = (this.items[this.currentItem] != null) ? new PreviewSelection(this.combatant, null, this.items[this.currentItem].GetCopy(1), false, this.listBox) : null;
					
					//close marked items, if entry not focused
					this.UnmarkSelection();
					
					//show buy combatant info
					if(this.layout.showBuyCombatantInfo && !this.layout.buyCombatantInfo.asDialogue)
					{
						// The non-dialogue info follows the selection; as a dialogue it opens only
						// when a combatant is accepted.
						this.ShowBuyCombatantInfo();
					}
					
					//show selection details
					this.ShowQuantityDetails(false);
				}
				else
				{
					this.ShowDescription(null, null, origin);
					ORK.Game.Previews.Preview = null;
				}
			}
			else if(this.cartBox == origin)
			{
				this.currentCart = index;
				if(this.currentCart >= 0 && this.currentCart < this.cartChoice.Count)
				{
					this.ShowDescription(this.cartChoice[this.currentCart], this.cartItems[this.currentCart], origin);
					ORK.Game.Previews.Preview = (this.cartItems[this.currentCart] != null) ? new PreviewSelection(this.combatant, null, this.cartItems[this.currentCart].GetCopy(1), false, this.cartBox) : null;
				}
				else
				{
					this.ShowDescription(null, null, origin);
					ORK.Game.Previews.Preview = null;
				}
			}
			
			//info page
			if(this.infoBox != null)
			{
				// Info pages can depend on the selection, so the page is redrawn after any change.
				this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
			}
		}
		
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			//item selection when tab selection
			if(this.listBox == origin)
			{
				// With tab display the type tabs sit on the list box, so a tab sets the type and
				// redraws the list.
				this.currentType = index;
				this.ShowItems(false);
			}
		}
		
		/// <summary>
		/// Handles accepting a list entry. A cart that removes on second add takes the entry back
		/// out if it is already in. Otherwise buy or sell runs: with quantity details the details
		/// box gets focus, or, if trading one piece is possible, quantity data is built and either
		/// executed at once or shown as a popup.
		/// </summary>
		protected virtual void ListItemAccepted(ShopWrapperShortcut shortcut)
		{
			if(shortcut != null)
			{
				//hide quantity window if open
				if(this.openQuantitySelection != null)
				{
					// Any open quantity popup is closed before a new action starts.
					this.openQuantitySelection.CloseSilent();
					this.openQuantitySelection = null;
				}
				//remove instead of buy
				if(this.shoppingCart != null && this.shoppingCart.Settings.remove2ndAdd && this.shoppingCart.Contains(shortcut))
				{
					//remove orignal instead of copy
					this.shoppingCart.RemoveOriginal(shortcut);
					
					//update cart menu, if shop cart
					if(this.cartBox != null)
					{
						this.ShowCart(false);
					}
				}
				//buy
				else if(this.mode == ShopMode.Buy)
				{
					//instead of directly executing, open purchase selction
					if(this.layout.buyQuantityDetails.useQuantityDetails)
					{
						// Quantity details replace the popup, so the quantity is chosen in the box
						// kept beside the list.
						this.ShowQuantityDetails(true);
					}
					//open quantity window, because buying is possible
					else if(shortcut.CanBuy(this.currency, this.combatant, 1))
					{
						//create data, to open the selection window
						QuantityData quantityData = this.GetQuantityData(shortcut);
						if(quantityData != null)
						{
							//ability
							if(shortcut.IsAbility)
							{
								// Abilities, classes and quests are executed directly with their
								// fixed quantity of 1.
								quantityData.Execute();
							}
							//combatant
							else if(shortcut.IsCombatant)
							{
								if(this.layout.showBuyCombatantInfo && this.layout.buyCombatantInfo.asDialogue)
								{
									// A combatant with dialogue info opens the info first; OK
									// there opens the popup through Accepted or InputAccepted.
									this.ShowBuyCombatantInfo();
								}
								else
								{
									this.openQuantitySelection = this.layout.buyQuantity.Call(quantityData);
								}
							}
							//class
							else if(shortcut.IsClass)
							{
								quantityData.Execute();
							}
							//quest
							else if(shortcut.IsQuest)
							{
								quantityData.Execute();
							}
							//item or equipment
							else
							{
								//only "1" can be bought at once, no need for window
								if(shortcut.IsSingleQuantity())
								{
									// Entries that can only be traded one at a time skip the popup
									// with quantity 1.
									quantityData.quantity = 1;
									quantityData.Execute();
								}
								//open quantity window
								else
								{
									this.openQuantitySelection = this.layout.buyQuantity.Call(quantityData);
								}
							}
						}
					}
				}
				//sell
				else if(ShopMode.Sell == this.mode)
				{
					//instead of directly executing, open purchase selection
					if(this.layout.sellQuantityDetails.useQuantityDetails)
					{
						this.ShowQuantityDetails(true);
					}
					//open quantity window, because selling is possible
					else if(shortcut.CanSell(this.combatant))
					{
						//create data, to open the selection window
						QuantityData quantityData = this.GetQuantityData(shortcut);
						if(quantityData != null)
						{
							//update buyback price
							if(this.setting.buybackPrice)
							{
								// With buyback prices the entry records its current sell price as
								// its buyback price before the sale.
								shortcut.SetBuybackPrice(shortcut.GetSellPriceShortcuts(this.currency, this.combatant));
							}
							//only "1" can be bought at once, no need for window
							if(shortcut.IsSingleQuantity())
							{
								quantityData.quantity = 1;
								quantityData.Execute();
							}
							//open quantity window
							else
							{
								this.openQuantitySelection = this.layout.sellQuantity.Call(quantityData);
							}
						}
					}
				}
			}
		}
		
		protected virtual void CartItemAccepted(ShopWrapperShortcut shortcut)
		{
			//open quantity selection for the remove from cart purchase
			if(shortcut != null)
			{
				// Opens the remove selection with the entry's cart quantity given as both quantity
				// numbers; the result goes to CartRemoveQuantityCallback.
				this.shoppingCart.Settings.removeQuantity.Call(new QuantityData(this.combatant, this.setting.pauseGame, this.CartRemoveQuantityCallback, shortcut, shortcut.Quantity, shortcut.Quantity, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Remove, null, null, null));
			}
		}
		protected virtual void CartRemoveQuantityCallback(IShortcut shortcut, int quantity, QuantitySelectionMode mode)
		{
			//remove quantity from card
			if(quantity > 0)
			{
				// Zero or negative quantities change nothing; the boxes redraw only when Remove
				// succeeds.
				ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
				if(item != null && this.shoppingCart.Remove(item, quantity))
				{
					this.ShowItems(false);
					if(!this.shoppingCart.Settings.alwaysDisplay)
					{
						this.ShowCart(false);
					}
				}
			}
		}
		#endregion

		#region Control
		/// <summary>
		/// Ends item selection. Without ignoreKeepOpen and with a kept-open buy/sell box that shows
		/// modes on selection, focus just returns to that box and the mode's boxes stay visible.
		/// Otherwise closeItemSel is set and all mode boxes close; BoxClosed finishes the step when
		/// the last one is gone.
		/// </summary>
		protected virtual void CloseItemSelection(bool ignoreKeepOpen)
		{
			//go to buy sell selection
			if(!ignoreKeepOpen && this.layout.showBuySell && this.layout.buySellPart.keepOpen && this.layout.buySellPart.showOnSelection && UIBoxSetting.IsActive(this.buySellBox))
			{
				this.buySellBox.RequestFocus();
			}
			else
			{
				// Set before closing so BoxClosed does not reopen the boxes closed here.
				this.closeItemSel = true;
				if(this.typeBox != null)
				{
					this.typeBox.Close();
				}
				if(this.listBox != null)
				{
					this.listBox.Close();
				}
				if(this.cartBox != null)
				{
					this.cartBox.Close();
				}
				if(this.infoBox != null)
				{
					this.infoBox.Close();
				}
				if(this.userInfoBox != null)
				{
					this.userInfoBox.Close();
				}
				if(this.buyCombatantInfoBox != null)
				{
					this.buyCombatantInfoBox.Close();
				}
				
				if(this.quantityDetails != null)
				{
					// Quantity boxes are not among the box fields BoxClosed checks, so they are
					// closed and nulled directly.
					this.quantityDetails.CloseSilent();
					this.quantityDetails = null;
				}
				
				if(this.openQuantitySelection != null)
				{
					this.openQuantitySelection.CloseSilent();
					this.openQuantitySelection = null;
				}
				
				//without buySell everything gets closed, the other boxes removed because they are only affected from "buySell"
				if(!this.layout.showBuySell)
				{
					// Without a buy/sell box there is nothing to return to, so the description,
					// name box and background close as well, and BoxClosed then closes the shop.
					if(this.descriptionBox != null)
					{
						this.descriptionBox.Close();
					}
					if(this.nameBox != null)
					{
						this.nameBox.Close();
					}
					this.CloseBackground(false);
				}
				else
				{
					// A name box that belongs to the buy/sell step stays open.
					if(this.nameBox != null && !this.layout.namePart.inBuySell)
					{
						this.nameBox.Close();
					}
				}
			}
		}
		
		/// <summary>
		/// Builds the data for the quantity selection of the current mode, or null when the current
		/// index is out of range or the shortcut is null. In buy mode the add callback is the Buy
		/// method for the entry's kind and the remove callback is this shop's RemoveAccess; in sell
		/// mode the add callback is this shop's AddAccess and the remove callback takes the entry
		/// from the user.
		/// </summary>
		protected virtual QuantityData GetQuantityData(ShopWrapperShortcut shortcut)
		{
			QuantityData quantityData = null;
			if(this.currentItem >= 0 && this.currentItem < this.items.Count && shortcut != null)
			{
				//buy mode
				if(this.mode == ShopMode.Buy)
				{
					// The cart's addable quantity when a cart is used, else the entry's maximum
					// buy quantity for this currency and user.
					int maxQuantity = (this.shoppingCart != null) ? this.shoppingCart.GetMaxAddQuantity(shortcut) : shortcut.GetMaxBuyQuantity(this.currency, this.combatant);
					//ability
					if(shortcut.IsAbility)
					{
						// Abilities, and below them classes and quests, are bought with a fixed
						// quantity of 1.
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, 1, 1, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Buy, this.BuyAbility, this.RemoveAccess, this.layout.showBuyQuestion ? this.layout.buyQuestion : null);
					}
					//combatant
					else if(shortcut.IsCombatant)
					{
						// Combatant limit: a stock of -1 takes the maximum as is, otherwise the
						// smaller of stock and maximum, so stock 5 with maximum 3 allows 3.
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, (shortcut.Quantity == -1) ? maxQuantity : Mathf.Min(shortcut.Quantity, maxQuantity), 0, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Buy, this.BuyCombatant, this.RemoveAccess, this.layout.showBuyQuestion ? this.layout.buyQuestion : null);
					}
					//class
					else if(shortcut.IsClass)
					{
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, 1, 1, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Buy, this.BuyClass, this.RemoveAccess, this.layout.showBuyQuestion ? this.layout.buyQuestion : null);
					}
					//quest
					else if(shortcut.IsQuest)
					{
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, 1, 1, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Buy, this.BuyQuest, this.RemoveAccess, this.layout.showBuyQuestion ? this.layout.buyQuestion : null);
					}
					//item or equipment
					else
					{
						// Items and equipment are also limited by what the user's inventory
						// accepts, and the user's current count is passed along.
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, this.combatant.Inventory.GetAllowedQuantity(shortcut, (shortcut.Quantity == -1) ? maxQuantity : Mathf.Min(shortcut.Quantity, maxQuantity)), this.combatant.Inventory.GetCount(shortcut), this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Buy, this.BuyItem, this.RemoveAccess, this.layout.showBuyQuestion ? this.layout.buyQuestion : null);
					}
				}
				//sell mode
				else if(ShopMode.Sell == this.mode)
				{
					//update buyback price
					if(this.setting.buybackPrice)
					{
						shortcut.SetBuybackPrice(shortcut.GetSellPriceShortcuts(this.currency, this.combatant));
					}
					//combatant
					if(shortcut.IsCombatant)
					{
						// Combatants are sold one at a time.
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, 1, 1, this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Sell, this.AddAccess, this.SellCombatant, this.layout.showSellQuestion ? this.layout.sellQuestion : null);
					}
					else
					{
						// Sold entries leave the user's inventory by default; equipped equipment
						// goes through SellEquippedEquipment.
						RemoveQuantity itemRemove = new RemoveQuantity(this.combatant.Inventory.RemoveAccess);
						//equipped equipment
						if(shortcut.IsEquippedEquipment)
						{
							itemRemove = this.SellEquippedEquipment;
						}
						// The sell limit is the cart's addable quantity or what the shop's free
						// space allows for the whole stack, since -1 stands for the entry's
						// quantity in GetAllowedQuantity.
						quantityData = new QuantityData(this.combatant, this.setting.pauseGame, this.QuantityCallback, shortcut, (this.shoppingCart != null) ? this.shoppingCart.GetMaxAddQuantity(shortcut) : this.GetAllowedQuantity(shortcut, -1), this.combatant.Inventory.GetCount(shortcut), this.currency, this.combatant.Inventory.GetCurrency(this.currency), QuantitySelectionMode.Sell, this.AddAccess, itemRemove, this.layout.showSellQuestion ? this.layout.sellQuestion : null);
					}
				}
			}
			//shopping cart, overwrite default callback
			if(this.shoppingCart != null && quantityData != null)
			{
				// With a cart only the result callback is swapped, so the chosen quantity is
				// handed to CartQuantityCallback, which adds it to the cart.
				quantityData.SetCallbackOnly(this.CartQuantityCallback);
			}
			return quantityData;
		}
		
		/// <summary>
		/// Closes the cart box, empties the cart and drops all cart lists; ShowMode calls it before
		/// building the cart for a new mode.
		/// </summary>
		public virtual void ClearCartData()
		{
			if(this.cartBox != null)
			{
				this.cartBox.Close();
			}
			if(this.shoppingCart != null)
			{
				this.shoppingCart.Clear();
			}
			this.shoppingCart = null;
			this.cartChoice = null;
			this.cartItems = null;
			this.cartButtonIndex = null;
		}
		
		/// <summary>
		/// Adds a confirmed quantity to the cart. The boxes only redraw when the add succeeds and a
		/// cart box exists.
		/// </summary>
		public virtual void CartQuantityCallback(IShortcut shortcut, int quantity, QuantitySelectionMode mode)
		{
			//add to cart
			if(quantity > 0)
			{
				ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
				if(item != null && this.shoppingCart.Add(item, quantity) && this.cartBox != null)
				{
					this.ShowItems(false);
					if(!this.shoppingCart.Settings.alwaysDisplay)
					{
						this.ShowCart(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Trades every cart entry in the current mode, then empties the cart and redraws the cart
		/// box. An entry that fails its checks is not traded but is still removed by the final
		/// Clear.
		/// </summary>
		public virtual void ConfirmCart()
		{
			if(this.shoppingCart != null)
			{
				for(int i = 0; i < this.shoppingCart.Count; i++)
				{
					ShopWrapperShortcut item = this.shoppingCart.GetItem(i);
					if(item != null)
					{
						//buy mode
						if(this.mode == ShopMode.Buy)
						{
							//buy || give
							if(item.CanBuy(this.currency, this.combatant, item.Quantity))
							{
								//ability
								if(item.IsAbility)
								{
									// Buy order per entry: deliver to the user, pay the price for
									// the entry's full quantity, then take that quantity out of
									// the shop's stock; payment only happens when delivery
									// succeeded.
									if(this.BuyAbility(item, true, true, true))
									{
										item.UseBuyPrice(this.currency, this.combatant, item.Quantity);
										this.RemoveAccess(item, item.Quantity, true, true);
									}
								}
								//combatant
								else if(item.IsCombatant)
								{
									if(this.BuyCombatant(item, true, true, true))
									{
										item.UseBuyPrice(this.currency, this.combatant, item.Quantity);
										this.RemoveAccess(item, item.Quantity, true, true);
									}
								}
								//class
								else if(item.IsClass)
								{
									if(this.BuyClass(item, true, true, true))
									{
										item.UseBuyPrice(this.currency, this.combatant, item.Quantity);
										this.RemoveAccess(item, item.Quantity, true, true);
									}
								}
								//quest
								else if(item.IsQuest)
								{
									if(this.BuyQuest(item, true, true, true))
									{
										item.UseBuyPrice(this.currency, this.combatant, item.Quantity);
										this.RemoveAccess(item, item.Quantity, true, true);
									}
								}
								//item or equipment
								else
								{
									if(this.BuyItem(item, true, true, true))
									{
										item.UseBuyPrice(this.currency, this.combatant, item.Quantity);
										this.RemoveAccess(item, item.Quantity, true, true);
									}
								}
							}
						}
						//sell mode
						else if(ShopMode.Sell == this.mode)
						{
							//check sell, always other combatant, don't need to check it
							if(item.CanSell(this.combatant))
							{
								// In sell mode the cart holds copies, so the user's own entry is
								// fetched to remove it from the group, equipment or inventory.
								ShopWrapperShortcut original = this.shoppingCart.GetOriginalItem(i);
								//combatant
								if(item.IsCombatant)
								{
									// The copy goes into the shop first; the sale price is paid
									// and the original removed only when the shop accepted it.
									if(this.AddAccess(item, true, true, true))
									{
										item.UseSellPrice(this.currency, this.combatant, item.Quantity);
										this.SellCombatant(original, item.Quantity, true, true);
									}
								}
								else
								{
									if(this.AddAccess(item, true, true, true))
									{
										item.UseSellPrice(this.currency, this.combatant, item.Quantity);
										//equipped equipment
										if(original.IsEquippedEquipment)
										{
											this.SellEquippedEquipment(original, item.Quantity, true, true);
										}
										else
										{
											this.combatant.Inventory.RemoveAccess(original, item.Quantity, true, true);
										}
									}
								}
							}
						}
					}
				}
				// Cleared after the loop so the cart indexes stay valid while trading.
				this.shoppingCart.Clear();
				
				this.ShowCart(false);
			}
		}
		#endregion

		#region Show Elements
		/// <summary>
		/// Opens the general shop background and, once per session, a UI background: the setting's
		/// own, else the layout's own, else the default when neither defines its own.
		/// </summary>
		protected virtual void ShowBackground()
		{
			//show general bg
			ORK.Menu.ShowGeneralShopBG();
			
			if(this.uiBackground == null)
			{
				//own ui background defined shopsetting
				if(this.setting.ownBG && this.setting.background != null && this.setting.background.Length > 0)
				{
					this.uiBackground = new UIBackgroundSettings.Instances(this.setting.background);
					this.uiBackground.Open();
				}
				//own ui background defined shoplayout
				else if(this.layout.ownBG && this.layout.background != null && this.layout.background.Length > 0)
				{
					this.uiBackground = new UIBackgroundSettings.Instances(this.layout.background);
					this.uiBackground.Open();
				}
				//default ui background, no ownself
				else if(!this.setting.ownBG && !this.layout.ownBG && ORK.ShopLayouts.defaultShopBG.Length > 0)
				{
					this.uiBackground = new UIBackgroundSettings.Instances(ORK.ShopLayouts.defaultShopBG);
					this.uiBackground.Open();
				}
			}
		}
		
		/// <summary>
		/// Passes isClosed on to both the own and the general background; the shop uses false while
		/// boxes are still closing and true once it is finished.
		/// </summary>
		protected virtual void CloseBackground(bool isClosed)
		{
			if(this.uiBackground != null)
			{
				this.uiBackground.Close(isClosed);
			}
			
			//close general bg
			ORK.Menu.CloseGeneralShopBG(isClosed);
		}
		#endregion

		#region Show Boxes
		/// <summary>
		/// Entry point after the opening schematic: pauses notifications, stores the playing music
		/// under musicStoreID before playing the shop's, registers with the menu, then opens either
		/// the inventory exchange menu or the shop boxes.
		/// </summary>
		public virtual void Show()
		{
			//pause notifications
			if(this.setting.pauseNotifications)
			{
				Maki.UI.NotificationsPaused = true;
			}
			
			//music
			if(this.setting.ownMusic)
			{
				// The current music is stored first so DoCloseShop can play it back.
				Maki.Audio.GetMusicChannel(this.setting.playMusic.channel).StoreCurrent(this.setting.musicStoreID);
				this.setting.playMusic.Play();
			}
			
			//ADD SHOP
			ORK.Menu.AddShop(this);
			
			//use input exchange instead
			if(this.setting.useInventoryExchangeMenu && this.setting.menuScreen.StoredAsset != null)
			{
				// The exchange menu uses this screen as the shop side and the user's inventory as
				// the other side.
				this.menuScreen = this.setting.menuScreen.StoredAsset.Settings;
				//set default combatant stored in menu
				this.menuScreen.Combatant = this.combatant;
				//show inventory exchange
				this.menuScreen.ShowInventoryExchange(this, this.combatant.Inventory, this);
			}
			//using normal ui size screen
			else
			{
				this.ShowBuySell();
			}
		}
		/// <summary>
		/// Redraws open boxes after inventory, user or sorting changes. While the buy/sell box
		/// exists only it is updated and reselected; otherwise, unless item selection is closing,
		/// info, user info, buy combatant info, types, list and cart are redrawn in that order.
		/// </summary>
		public virtual void Refresh()
		{
			if(this.buySellBox != null)
			{
				this.layout.buySellPart.UpdateContent(this.buySellBox, this, this.setting, ref this.buySellChoices, this.currentBS);
				this.InputSelected(this.buySellBox, this.currentBS);
			}
			else if(!this.closeItemSel)
			{
				//info page, needed to change it based on items
				if(this.infoBox != null)
				{
					this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
				}
				if(this.userInfoBox != null)
				{
					this.layout.comInfoPart.SetContent(this.userInfoBox, this.combatant, this.userInfoPage);
				}
				//refresh info buy combatant (if data did change by buying)
				if(this.buyCombatantInfoBox != null && !this.buyCombatantInfoBox.IsClosingOrClosed)
				{
					this.ShowBuyCombatantInfo();
				}
				if(this.typeBox != null)
				{
					this.ShowTypes(false);
				}
				if(this.listBox != null)
				{
					this.ShowItems(false);
				}
				if(this.cartBox != null)
				{
					this.ShowCart(false);
				}
			}
		}
		/// <summary>
		/// Change listener registered in ShowMode; draws the current info page again.
		/// </summary>
		public virtual void RefreshInfo()
		{
			if(this.infoBox != null)
			{
				this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
			}
		}
		public virtual void RefreshUserInfo()
		{
			if(this.userInfoBox != null)
			{
				this.layout.comInfoPart.SetContent(this.userInfoBox, this.combatant, this.userInfoPage);
			}
		}
		
		/// <summary>
		/// Closes the backgrounds for good, then plays the close schematic; DoCloseShop runs after
		/// it when closeWaitForSchematic is set, otherwise immediately.
		/// </summary>
		protected virtual void CloseShop()
		{
			this.CloseBackground(true);
			
			//close schematic
			MakinomSchematicAsset closeSchematic = this.setting.closeSchematicAsset.StoredAsset;
			if(closeSchematic != null)
			{
				Schematic.Play(closeSchematic, this, null, this.shopObject, this.combatant, true, null, null,
				(this.setting.closeWaitForSchematic) ? () => {DoCloseShop();} : (Notify)null);
				//no wait
				if(!this.setting.closeWaitForSchematic)
				{
					this.DoCloseShop();
				}
			}
			//no schematic asset
			else
			{
				this.DoCloseShop();
			}
		}
		/// <summary>
		/// Reverses what the constructor and Show set up: inventory listener, menu registration,
		/// cart and shop links of each stock entry, music, saved stock, blocks, pause or time
		/// scale, and paused notifications. The caller is notified between saving and unblocking.
		/// </summary>
		protected virtual void DoCloseShop()
		{
			this.Unregister();
			
			ORK.Menu.RemoveShop(this);
			
			for(int i = 0; i < this.itemList.Count; i++)
			{
				// Stock entries are detached from the cart and this screen before the stock is
				// stored.
				this.itemList[i].IsInCart = false;
				this.itemList[i].SetShop(null);
			}
			
			//play stored music
			if(this.setting.ownMusic)
			{
				this.setting.playStored.Play();
			}
			if(this.setting.saveShop && this.shopID != "")
			{
				//remove buyback items (not sold by player), and reset price for sold items
				if(this.setting.saveSold && this.setting.buybackPrice && this.setting.buybackReset)
				{
					// With saveSold and buyback reset, every entry's buyback price is reset before
					// saving.
					for(int i = 0; i < this.itemList.Count; i++)
					{
						this.itemList[i].ResetBuybackPrice();
					}
				}
				//remove buyback items
				else if(!this.setting.saveSold && this.setting.buybackPrice)
				{
					for(int i = 0; i < this.itemList.Count; i++)
					{
						if(this.itemList[i].IsBuyback)
						{
							// Without saveSold, entries flagged as buyback are not kept; i-- keeps
							// the index on the element that moved into place.
							this.itemList.RemoveAt(i--);
						}
					}
				}
				this.shopData.Items = this.itemList;
				ORK.Game.Scene.SetShop(this.shopID, this.shopData);
			}
			if(this.notifyClosed != null)
			{
				// Copied and cleared before the call so a nested close cannot notify twice.
				NotifyBool notify = this.notifyClosed;
				this.notifyClosed = null;
				notify(this.transactionHappened);
			}
			//unblock
			if(this.setting.blockControl)
			{
				// Each -1 matches a +1 from the constructor.
				ORK.Control.SetShopBlock(-1);
			}
			if(this.setting.blockMoveAI)
			{
				ORK.Control.SetBlockMoveAI(-1);
			}
			else if(this.setting.blockOwnerMoveAI && this.shopObject != null)
			{
				MoveAIComponent moveAI = this.shopObject.GetComponentInChildren<MoveAIComponent>();
				if(moveAI != null)
				{
					moveAI.Blocked = false;
				}
			}
			if(this.setting.blockControlMaps)
			{
				ORK.Control.SetBlockControlMaps(-1);
			}
			if(this.setting.pauseGame)
			{
				Maki.Game.PauseGame(false, this.setting.pauseTime, this.setting.freezePause);
			}
			else if(this.setting.setTimeScale)
			{
				if(this.setting.setMakinomScale)
				{
					Maki.Game.ResetTimeScale();
				}
				else
				{
					Maki.Game.ResetUnityTimeScale();
				}
			}
			this.shopObject = null;
			//un-pause notifications
			if(this.setting.pauseNotifications)
			{
				Maki.UI.NotificationsPaused = false;
			}
		}
		
		/// <summary>
		/// Opens the name box only when the layout shows one and it is not already active.
		/// </summary>
		protected virtual void ShowNameBox()
		{
			if(this.layout.showName && !UIBoxSetting.IsActive(this.nameBox))
			{
				this.nameBox = this.layout.namePart.GetBox(this, this.setting);
			}
		}
		/// <summary>
		/// Starts the shop boxes: with a buy/sell box, its background choice, the name box if it
		/// belongs there and the box itself at currentBS; without one, goes straight to the
		/// layout's start mode, focused.
		/// </summary>
		protected virtual void ShowBuySell()
		{
			//show buySell selection
			if(this.layout.showBuySell)
			{
				//background
				if(this.layout.buySellPart.showBackgrounds)
				{
					this.ShowBackground();
				}
				//no background
				else
				{
					// No background for this step: both calls close them, with isClosed false and
					// then true.
					this.CloseBackground(false);
					this.CloseBackground(true);
				}
				
				//name
				if(this.layout.showName && this.layout.namePart.inBuySell)
				{
					this.ShowNameBox();
				}
				
				//buy sell box
				this.buySellBox = this.layout.buySellPart.GetBox(this, this.setting, ref this.buySellChoices, this.currentBS);
				this.buySellBox.SelectedIndex = this.currentBS;
				
				//open mode selection
				if(this.layout.buySellPart.keepOpen && this.layout.buySellPart.showOnSelection)
				{
					// With modes shown on selection the current mode opens unfocused next to the
					// buy/sell box.
					this.ShowMode(this.layout.buySellPart.button[this.currentBS].type, false);
				}
			}
			//start with buy or sell
			else
			{
				this.ShowMode((this.layout.useSellMode ? ShopMode.Sell : ShopMode.Buy), true);
			}
		}
		
		/// <summary>
		/// Opens a mode in this order: background, mode switch with the sell cache and quantity
		/// windows closed, cart recreation, name and info boxes, then the type or item list.
		/// Finally InputSelected runs for the opening box to draw its description and preview.
		/// </summary>
		protected virtual void ShowMode(ShopMode mode, bool openFocused)
		{
			//show a background, because all gets closed after buy/sell mode
			this.ShowBackground();
			
			//close list, selection changed
			ShopMode oldMode = this.mode;
			this.mode = mode;
			
			//close previous sell list
			this.sellItemList = null;
			
			//close quantity list
			if(this.quantityDetails != null)
			{
				//close without event handling
				if((ShopMode.Buy == this.mode && !this.layout.buyQuantityDetails.useQuantityDetails) || ShopMode.Sell == this.mode && !this.layout.sellQuantityDetails.useQuantityDetails)
				{
					// Open quantity details are closed when the new mode does not use them.
					this.quantityDetails.CloseSilent();
				}
			}
			//close open quantity selection
			if(this.openQuantitySelection != null)
			{
				this.openQuantitySelection.CloseSilent();
				this.openQuantitySelection = null;
			}
			
			//close old shopping cart, create new one for new purchase mode, this must happen before show items/tpyes
			if(this.mode != oldMode || this.shoppingCart == null)
			{
				// The cart is rebuilt only on a mode change or when none exists, so its contents
				// stay when the same mode opens again.
				this.ClearCartData();
				
				if(this.mode == ShopMode.Buy)
				{
					//create shopping cart
					if(this.layout.buyShoppingCart.useShoppingCart)
					{
						this.shoppingCart = new ShoppingCartShortcut(this, this.layout.buyShoppingCart, false);
					}
				}
				else if(ShopMode.Sell == this.mode)
				{
					//create shopping cart
					if(this.layout.sellShoppingCart.useShoppingCart)
					{
						this.shoppingCart = new ShoppingCartShortcut(this, this.layout.sellShoppingCart, true);
					}
				}
			}
			//name without buySell, only when not a type selection enabled
			//because it's needed before it in that case
			if(this.layout.showName && !this.layout.namePart.inBuySell)
			{
				this.ShowNameBox();
			}
			//info window
			if(this.layout.showInfo)
			{
				if(this.infoBox == null || this.infoBox.IsClosingOrClosed)
				{
					// Info boxes are created if missing or closing, are not controllable and
					// follow the pause setting; their pages redraw through RefreshInfo and
					// RefreshUserInfo on registered changes.
					this.infoBox = this.layout.infoPart.uiBox.Create();
					if(this.infoBox != null)
					{
						this.infoBox.Control = this;
						this.infoBox.IsControlable = false;
						this.infoBox.InPause = this.setting.pauseGame;
					}
				}
				if(this.infoBox != null)
				{
					this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
					this.infoBox.Open();
					//update on change
					this.layout.infoPart.updateSettings.RegisterChanges(this.RefreshInfo);
				}
			}
			//user info window
			if(this.layout.showComInfo)
			{
				if(this.userInfoBox == null || this.userInfoBox.IsClosingOrClosed)
				{
					this.userInfoBox = this.layout.comInfoPart.uiBox.Create();
					if(this.userInfoBox != null)
					{
						this.userInfoBox.Control = this;
						this.userInfoBox.IsControlable = false;
						this.userInfoBox.InPause = this.setting.pauseGame;
					}
				}
				if(this.userInfoBox != null)
				{
					this.layout.comInfoPart.SetContent(this.userInfoBox, this.combatant, this.userInfoPage);
					this.userInfoBox.Open();
					//update on change
					this.layout.comInfoPart.updateSettings.RegisterChanges(this.RefreshUserInfo);
				}
			}
			
			//show type list
			if(this.layout.typePart.typeDisplay == ShopTypeDisplay.UIBox)
			{
				// In the Multi display both lists open together; only the type box is focused.
				this.ShowTypes(openFocused);
				//show item list next to it, no opening selection
				if(this.layout.displayList == MenuBoxDisplay.Multi)
				{
					this.ShowItems(openFocused);
				}
				//focus type box
				if(openFocused)
				{
					this.typeBox.RequestFocus();
				}
				
				//set current index
				this.InputSelected(this.typeBox, this.currentType);
			}
			//show item list
			else
			{
				// Without a type box the item list opens alone, with type tabs on it when tabs are
				// used.
				this.ShowItems(openFocused);
				//focus item list
				if(openFocused)
				{
					this.listBox.RequestFocus();
				}
				
				//set current index
				this.InputSelected(this.listBox, this.currentItem);
			}
		}
		
		/// <summary>
		/// Rebuilds type buttons from the stock in buy mode or the sellable list in sell mode,
		/// creates the box if needed and opens it at currentType. Auto-select moves off the back
		/// button when the box is new, so a shop with one type opens on that type.
		/// </summary>
		protected virtual void ShowTypes(bool openFocused)
		{
			//create type buttons
			if(this.mode == ShopMode.Buy)
			{
				this.CreateTypeChoices(this.itemList);
			}
			else if(ShopMode.Sell == this.mode)
			{
				// Sell types come from GetSellable, so only types the user can sell get a button.
				this.CreateTypeChoices(this.GetSellable());
			}
			
			if(!UIBoxSetting.IsActive(this.typeBox))
			{
				//new box, not a replaced one
				if(this.layout.displayList == MenuBoxDisplay.Same)
				{
					this.typeBox = this.layout.listPart.uiBox.Create();
				}
				//new box, opens items after selection
				else
				{
					this.typeBox = this.layout.typeBox.Create();
				}
				if(this.typeBox != null)
				{
					this.typeBox.Control = this;
					this.typeBox.InPause = this.setting.pauseGame;
					this.typeBox.SetHeaderContent(this.layout.typePart.headers.GetContent());
					this.typeBox.FocusOnOpen = openFocused;
				}
				//maximum two types, no need to select back, auto-select other one
				if(this.layout.typePart.autoSelectType)
				{
					//2 types, cancel is on "0" as first button
					//select other instead
					if(AddButtonType.Cancel == this.layout.typePart.backButton.type)
					{
						// The cancel button sits at index 0: with buttons [Cancel, Potions],
						// currentType 0 becomes 1.
						if(this.currentType == 0 && this.typeChoice.Count > 1)
						{
							this.currentType = 1;
						}
					}
					//2 types, back is on last button
					//select other instead
					else if(AddButtonType.Back == this.layout.typePart.backButton.type)
					{
						// The back button is last: with [Potions, Back], currentType 1 becomes 0.
						if(this.currentType == this.typeChoice.Count - 1 && this.typeChoice.Count > 1)
						{
							this.currentType = 0;
						}
					}
				}
			}
			
			if(this.typeBox != null)
			{
				this.typeBox.SetContent(this.layout.typePart.GetTitle((this.layout.showBuySell ? this.layout.buySellPart.GetName(this.mode) : ""), this.setting), null);
				this.typeBox.SetInputs(this.typeChoice);
				
				//select current (back option or last type)
				this.typeBox.SelectInput(this.currentType, false);
				this.typeBox.Open();
				//need to manually select it again, because "MenuBoxDisplay.Multi" has set selection after input selected
				if(this.typeBox.IsFocused)
				{
					// Opening may have changed the selection, so the current type is selected
					// again while focused to update the description and the Multi list.
					this.InputSelected(this.typeBox, this.currentType);
				}
				
				//cart
				if(this.shoppingCart != null && this.shoppingCart.Settings.alwaysDisplay)
				{
					// An always-shown cart is drawn along with the types.
					this.ShowCart(false);
				}
			}
		}
		/// <summary>
		/// Rebuilds item buttons for the current mode and type, clamps currentItem, creates the box
		/// if needed and opens it at the current item.
		/// </summary>
		protected virtual void ShowItems(bool openFocused)
		{
			//create item buttons
			if(this.mode == ShopMode.Buy)
			{
				if(ShopTypeDisplay.Tabs == this.layout.typePart.typeDisplay)
				{
					this.CreateTypeChoices(this.itemList);
				}
				// The flag is set after the first sort, so later calls keep the order until
				// AddToList or a sorting change resets it.
				this.CreateItemChoices(this.itemList, !this.itemListSorted);
				this.itemListSorted = true;
			}
			//create item buttons
			else if(ShopMode.Sell == this.mode)
			{
				List<ShopWrapperShortcut> list = this.GetSellable();
				//only refresh tabs
				if(ShopTypeDisplay.Tabs == this.layout.typePart.typeDisplay)
				{
					this.CreateTypeChoices(list);
				}
				// The sell list is freshly collected, so it is sorted every time.
				this.CreateItemChoices(list, true);
			}
			if(this.itemChoice == null)
			{
				this.currentItem = 0;
			}
			else
			{
				// Clamps the remembered item to the new buttons: with 4 buttons left, a remembered
				// index 5 becomes 3.
				ValueHelper.Limit(ref this.currentItem, 0, this.itemChoice.Count - 1);
			}
			//create item ui-box
			if(!UIBoxSetting.IsActive(this.listBox))
			{
				this.listBox = this.layout.listPart.uiBox.Create();
				if(this.listBox != null)
				{
					this.listBox.Control = this;
					this.listBox.InPause = this.setting.pauseGame;
					this.listBox.SetHeaderContent(this.layout.listPart.headers.GetContent());
					this.listBox.FocusOnOpen = openFocused;
				}
			}
			//maximum two items, empty string and select other, no point in having it
			//only if there is no cancel available
			if(this.layout.listPart.autoSelectItem && this.itemChoice != null)
			{
				//2 types, back on top,
				//select other instead
				if(AddButtonType.Cancel == this.layout.listPart.backButton.type)
				{
					// With a cancel button first, index 0 moves to 1 so the back button is not
					// preselected.
					if(this.currentItem == 0 && this.itemChoice.Count > 1)
					{
						this.currentItem = 1;
					}
				}
				//2 types, back is on last button
				//select other instead
				else if(AddButtonType.Back == this.layout.listPart.backButton.type)
				{
					if(this.currentItem == this.itemChoice.Count - 1 && this.itemChoice.Count > 1)
					{
						this.currentItem = 0;
					}
				}
			}
			
			if(this.listBox != null)
			{
				// The title uses the current type, or null when there are no types or the index is
				// outside them.
				this.listBox.SetContent(this.layout.listPart.GetTitle(((this.itemTypes == null || this.currentType < 0 || this.currentType >= this.itemTypes.Count)) ? null : this.itemTypes[this.currentType], this.setting), null);
				this.listBox.SetInputs(this.itemChoice);
				
				//select current (back option or last item)
				this.listBox.SelectInput(this.currentItem, false);
				//tab
				if(ShopTypeDisplay.Tabs == this.layout.typePart.typeDisplay)
				{
					this.listBox.SetTabButtons(this.typeChoice);
					//select current (back option or last type)
					this.listBox.SelectTab(this.currentType, false);
				}
				this.listBox.Open();	
				//need to manually select it again, because it's set multiple times while showing it
				if(this.listBox.IsFocused)
				{
					//unmark, but select input gets set, so reset again
					this.UnmarkView();
					this.InputSelected(this.listBox, this.currentItem);
				}
				
				//cart
				if(this.shoppingCart != null && this.shoppingCart.Settings.alwaysDisplay)
				{
					this.ShowCart(false);
				}
			}
		}
		
		/// <summary>
		/// Shows the quantity details for the current entry when the mode uses them. An open
		/// details box with the same settings is updated with the new data; a different one is
		/// closed and replaced.
		/// </summary>
		protected virtual void ShowQuantityDetails(bool openFocused)
		{
			if(this.currentItem >= 0 && this.currentItem < this.items.Count && this.items[this.currentItem] != null)
			{
				QuantitySelection selection = null;
				if(ShopMode.Buy == this.mode && this.layout.buyQuantityDetails.useQuantityDetails)
				{
					selection = this.layout.buyQuantityDetails.GetQuantitySelection(this.items[this.currentItem]);
				}
				else if(ShopMode.Sell == this.mode && this.layout.sellQuantityDetails.useQuantityDetails)
				{
					selection = this.layout.sellQuantityDetails.GetQuantitySelection(this.items[this.currentItem]);
				}
				//quantity details should be used
				if(selection != null)
				{
					QuantityData quantityData = this.GetQuantityData(this.items[this.currentItem]);
					quantityData.keepOpen = true;
					quantityData.openFocused = openFocused;
					
					//close old, reopen with new selected item
					if(this.quantityDetails != null)
					{
						//same selection, just update data
						if(this.quantityDetails.Settings == selection)
						{
							this.quantityDetails.Show(quantityData);
							if(openFocused)
							{
								this.quantityDetails.RequestFocus();
							}
						}
						//hide old on
						else
						{
							this.quantityDetails.CloseSilent();
							this.quantityDetails = null;
						}
					}
					if(this.quantityDetails == null)
					{
						this.quantityDetails = selection.Show(quantityData);
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds cart buttons, clamps currentCart, creates the cart box if needed and opens it
		/// with the cart's title and message. Does nothing without a cart.
		/// </summary>
		protected virtual void ShowCart(bool openFocused)
		{
			if(this.shoppingCart != null)
			{
				this.CreateCartChoices();
				
				if(this.cartChoice == null)
				{
					this.currentCart = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.currentCart, 0, this.cartChoice.Count - 1);
				}
				//create item ui-box
				if(!UIBoxSetting.IsActive(this.cartBox))
				{
					this.cartBox = this.shoppingCart.Settings.uiBox.Create();
					if(this.cartBox != null)
					{
						this.cartBox.Control = this;
						this.cartBox.InPause = this.setting.pauseGame;
						this.cartBox.SetHeaderContent(this.shoppingCart.Settings.headers.GetContent());
						this.cartBox.FocusOnOpen = openFocused;
					}
				}
				
				if(this.cartBox != null)
				{
					this.cartBox.SetContent(this.shoppingCart.Settings.GetTitle(this.setting), this.shoppingCart.Settings.GetMessage(this, this.shoppingCart));
					this.cartBox.SetInputs(this.cartChoice);
					
					//select current (back option or last item)
					this.cartBox.SelectInput(this.currentCart, false);
					this.cartBox.Open();	
					//need to manually select it again, because it's set multiple times while showing it
					if(this.cartBox.IsFocused)
					{
						this.InputSelected(this.cartBox, this.currentCart);
					}
				}
			}
		}
		
		/// <summary>
		/// Opens or updates the description box for a button and content, or closes it when nothing
		/// is to be shown. It shows when descPart.always is set or the button or content has a
		/// description, and only for boxes enabled in descPart; nothing happens while the shop or
		/// item selection is closing.
		/// </summary>
		protected virtual void ShowDescription(UIButtonInputContent button, IContent content, IUIBox origin)
		{
			if(this.layout.showDesc && !this.closeFlag && !this.closeItemSel)
			{
				if((this.layout.descPart.always || (button != null && button.Description != null && !button.Description.IsEmpty) || (content != null && !string.IsNullOrEmpty(content.GetDescription())))
				&& (this.buySellBox != origin || this.layout.descPart.showInBuySell)
				&& (this.typeBox != origin || this.layout.descPart.showInType)
				&& (this.listBox != origin || this.layout.descPart.showInList)
				&& (this.cartBox != origin || this.layout.descPart.showInCart))
				{
					if(this.descriptionBox == null || this.descriptionBox.IsClosingOrClosed)
					{
						this.descriptionBox = this.layout.descPart.uiBox.Create();
						if(this.descriptionBox != null)
						{
							this.descriptionBox.Control = this;
							this.descriptionBox.IsControlable = false;
							this.descriptionBox.InPause = this.setting.pauseGame;
						}
					}
					if(this.descriptionBox != null)
					{
						// The source is stored before positioning so UpdateDescriptionPosition
						// anchors to this box.
						this.descriptionSource = origin;
						this.layout.descPart.content.GetContent(this.combatant, button, content, out var header, out var body, out var portrait);
						
						this.descriptionBox.SetPortrait(portrait);
						this.descriptionBox.SetContent(body, header);
						
						this.UpdateDescriptionPosition();
						
						this.descriptionBox.Open();
					}
				}
				//nothing to show, close description
				else if(this.descriptionBox != null)
				{
					this.descriptionBox.Close();
				}
			}
		}
		
		/// <summary>
		/// With atInputPosition and not always shown, places the description at the anchor point of
		/// the source's selected input, with the layout offset; Tick calls this each frame so it
		/// follows the selection.
		/// </summary>
		protected virtual void UpdateDescriptionPosition()
		{
			if(!this.layout.descPart.always && this.layout.descPart.atInputPosition && this.descriptionSource != null && this.descriptionBox != null)
			{
				Vector2 point = UIHelper.GetRectAnchor(this.descriptionSource.GetInputBounds(this.descriptionSource.SelectedIndex), this.layout.descPart.inputAnchor);
				this.descriptionBox.SetScreenPosition(point);
				this.descriptionBox.ScreenOffset = this.layout.descPart.inputOffset;
			}
		}
		
		/// <summary>
		/// Shows the info for a selected combatant entry on page buyCombatantInfoPage, creating the
		/// box if needed; any other selection closes an open box.
		/// </summary>
		protected virtual void ShowBuyCombatantInfo()
		{
			//show combatant info window summary, only for combatants
			if(this.layout.showBuyCombatantInfo && this.currentItem >= 0 && this.currentItem < this.items.Count && this.items[this.currentItem] != null && this.items[this.currentItem].IsCombatant)
			{
				if(this.buyCombatantInfoBox == null || this.buyCombatantInfoBox.IsClosingOrClosed)
				{
					this.buyCombatantInfoBox = this.layout.buyCombatantInfo.uiBox.Create();
					if(this.buyCombatantInfoBox != null)
					{
						this.buyCombatantInfoBox.Control = this;
						//note, only gets controlable if asDialogue is true
						if(!this.layout.buyCombatantInfo.asDialogue)
						{
							this.buyCombatantInfoBox.IsControlable = false;
						}
						this.buyCombatantInfoBox.InPause = this.setting.pauseGame;
					}
				}
				if(this.buyCombatantInfoBox != null)
				{
					// Uses buyCombatantInfoPage, not userInfoPage.
					this.layout.buyCombatantInfo.SetContent(this.buyCombatantInfoBox, ((CombatantShortcut)this.items[this.currentItem].Shortcut).Combatant, this.buyCombatantInfoPage);
					this.buyCombatantInfoBox.Open();
				}
			}
			//close the info box, not needed
			else if(this.buyCombatantInfoBox != null && !this.buyCombatantInfoBox.IsClosingOrClosed)
			{
				this.buyCombatantInfoBox.Close();
			}
		}
		
		/// <summary>
		/// Closes everything. With the exchange menu only that menu closes. Otherwise closeFlag is
		/// set, each active box closes, quantity windows close silently and shown questions close;
		/// the last BoxClosed then calls CloseShop.
		/// </summary>
		public virtual void Close()
		{
			if(this.menuScreen != null)
			{
				//close menu screen
				this.menuScreen.Close();
				//all boxes gets closed, removal is done in "CloseShop()"
			}
			else
			{
				//no customer message while closing normal screen
				this.closeFlag = true;
				//close everything
				if(UIBoxSetting.IsActive(this.buySellBox))
				{
					this.buySellBox.Close();
				}
				if(UIBoxSetting.IsActive(this.nameBox))
				{
					this.nameBox.Close();
				}
				if(UIBoxSetting.IsActive(this.descriptionBox))
				{
					this.descriptionBox.Close();
				}
				if(UIBoxSetting.IsActive(this.typeBox))	
				{
					this.typeBox.Close();
				}
				if(UIBoxSetting.IsActive(this.listBox))
				{
					this.listBox.Close();
				}
				if(UIBoxSetting.IsActive(this.cartBox))
				{
					this.cartBox.Close();
				}
				if(UIBoxSetting.IsActive(this.infoBox))
				{
					this.infoBox.Close();
				}
				if(UIBoxSetting.IsActive(this.userInfoBox))
				{
					this.userInfoBox.Close();
				}
				if(UIBoxSetting.IsActive(this.buyCombatantInfoBox))
				{
					this.buyCombatantInfoBox.Close();
				}
				if(this.quantityDetails != null)
				{
					this.quantityDetails.CloseSilent();
					this.quantityDetails = null;
				}
				if(this.layout.showBuyQuestion)
				{
					this.layout.buyQuestion.Close();
				}
				if(this.layout.showSellQuestion)
				{
					this.layout.sellQuestion.Close();
				}
				if(this.openQuantitySelection != null)
				{
					this.openQuantitySelection.CloseSilent();
					this.openQuantitySelection = null;
				}
				this.CloseBackground(true);
				//no customer message needed, shop gets closed after last box gets closed
			}
		}
		#endregion

		#region Create Choices
		/// <summary>
		/// Collects the item types of the list into itemTypes, sorts them, drops hidden ones and
		/// builds one button each, adding the back button for a type box. currentType is clamped to
		/// the new button count.
		/// </summary>
		protected virtual void CreateTypeChoices(List<ShopWrapperShortcut> list)
		{
			this.typeChoice = null;
			this.itemTypes = new List<ItemType>();
			this.typeChoice = new List<UIButtonInputContent>();
			
			//get items
			if(this.layout.typePart.mergeSubTypes)
			{
				List<ItemType> shortcutTypes = new List<ItemType>();
				for(int i = 0; i < list.Count; i++)
				{
					shortcutTypes.Clear();
					list[i].GetItemType(shortcutTypes);
					for(int j = 0; j < shortcutTypes.Count; j++)
					{
						if(!this.itemTypes.Contains(shortcutTypes[j]))
						{
							// Types not yet in the list are added through AddTypeToList with a
							// null parent.
							shortcutTypes[j].AddTypeToList(null, ref this.itemTypes);
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < list.Count; i++)
				{
					// Without merging, each entry appends its own types directly.
					list[i].GetItemType(this.itemTypes);
				}
			}
			//sort item types
			this.layout.typePart.typeSorter.Sort(ref this.itemTypes);
			//create buttons
			for(int i = 0; i < this.itemTypes.Count; i++)
			{
				//don't create hidden types
				if(this.itemTypes[i].hidden)
				{
					// Hidden types are removed, and i-- keeps the index on the next type.
					this.itemTypes.RemoveAt(i--);
					continue;
				}
				// The new content layout is used when the stock has any new-content entry of this
				// type.
				UIButtonInputContent content = (this.layout.typePart.useNewContentLayout && this.HasItemType(true, this.itemTypes[i], false, true, true, true, true, null, true, true, true, true)) ? this.layout.typePart.newContentLayout.GetContent(this.itemTypes[i]) : this.layout.typePart.contentLayout.GetContent(this.itemTypes[i]);
				
				if(this.layout.typePart.enableTooltip)
				{
					content.Tooltip = this.itemTypes[i];
				}
				
				this.typeChoice.Add(content);
			}
			//backButton
			if(ShopTypeDisplay.UIBox == this.layout.typePart.typeDisplay)
			{
				this.layout.typePart.backButton.AddButton(this.typeChoice, this.itemTypes);
			}
			
			ValueHelper.Limit(ref this.currentType, 0, this.typeChoice.Count - 1);
		}
		
		/// <summary>
		/// Builds item buttons and the parallel items list from the given list, filtered to the
		/// current type unless the display is merged. Each button gets a price text, an active
		/// state, drag, tooltip and portrait settings; the back button is added last.
		/// </summary>
		protected virtual void CreateItemChoices(List<ShopWrapperShortcut> list, bool sort)
		{
			this.items = new List<ShopWrapperShortcut>();
			this.itemChoice = new List<UIButtonInputContent>();
			
			//sort list!
			if(sort)
			{
				//apply cool sorting
				if(this.sortingIndex >= 0 && this.sortingIndex < this.layout.sorting.sortOption.Length && !this.layout.sorting.sortOption[this.sortingIndex].isDefault)
				{
					// A valid non-default sort option wins; otherwise the list part's standard
					// sorter is used. Both honour invertSorting.
					this.layout.sorting.sortOption[this.sortingIndex].sorter.Sort(this.combatant, ref list, this.invertSorting);
				}
				//apply standard sorting
				else
				{
					this.layout.listPart.contentSorter.Sort(this.combatant, ref list, this.invertSorting);
				}
			}
			
			for(int i = 0; i < list.Count; i++)
			{
				//filter
				if(list[i] == null || ShopTypeDisplay.Merged != this.layout.typePart.typeDisplay && !list[i].IsItemType(this.itemTypes[this.currentType], this.layout.typePart.mergeSubTypes))
				{
					// Null entries and, unless types are merged, entries not of the current type
					// are skipped.
					continue;
				}
				UIButtonInputContent content = null;
				string priceString = "";
				//price
				bool canBuySell = true;
				
				//buy
				if(this.mode == ShopMode.Buy)
				{
					// Price text is for one piece, or for the whole stack when IsBuyAll is set and
					// the stock is not -1.
					priceString = list[i].GetBuyPriceText(this.currency, this.combatant, (this.IsBuyAll && list[i].Quantity != -1) ? list[i].Quantity : 1);
					//not using quantity details, so it's not able to use it
					if(!this.layout.buyQuantityDetails.useQuantityDetails)
					{
						canBuySell = list[i].CanBuy(this.currency, this.combatant, 1);
					}
				}
				//sell
				else if(ShopMode.Sell == this.mode)
				{
					priceString = list[i].GetSellPriceText(this.currency, this.combatant, (this.IsSellAll && list[i].Quantity != -1) ? list[i].Quantity : 1);
					//limit sellable, because of full shop
					if(this.setting.useSpaceLimit)
					{
						// With a space limit, -1 allows any count and 0 means no room, which
						// disables the entry; kinds other than items, equipment and the sizeless
						// kinds always get 0.
						int allowedCount = this.GetAllowedCount(list[i]);
						//is -1, no limit set, or 0, number of remaining spont, so no place anymore
						canBuySell = (allowedCount == -1 || allowedCount > 0) && (!this.layout.sellQuantityDetails.useQuantityDetails || list[i].CanSell(this.combatant));
					}
					//not using quantity details, so it's not able to use it
					else if(!this.layout.sellQuantityDetails.useQuantityDetails)
					{
						canBuySell = list[i].CanSell(this.combatant);
					}
				}
				//item
				ORKButtonContentLayout layout = (this.layout.listPart.useNewContentLayout && list[i].IsNewContent) ? this.layout.listPart.newContentLayout : this.layout.listPart.contentLayout;
				//combatant
				if(list[i].IsCombatant)
				{
					if(this.layout.listPart.useCombatantLayout)
					{
						//own definition or text display one
						CombatantChoiceLayout choiceLayout = this.layout.listPart.ownCombatantChoice ? this.layout.listPart.combatantChoice : ORK.TextDisplaySettings.combatantChoice;
						// Combatant entries can use a combatant choice layout, from the list part
						// or the global text display settings, with name and price filled in by
						// the button layout.
						content = choiceLayout.GetContent(((CombatantShortcut)list[i].Shortcut).Combatant);
						//setup base combatant ORKButtonContentLayout name/portrait
						layout.UpdateContent(content, list[i], this.combatant, priceString);
					}
					else
					{
						content = layout.GetContent(list[i], this.combatant, list[i].GetDrag(this.combatant), priceString);
					}
				}
				else
				{
					DragShortcutWrapper drag = list[i].GetDrag(this.combatant);
					content = layout.GetContent(list[i], this.combatant, drag, priceString);
					content.IsDragable = this.layout.listPart.enableDrag;
					content.ClickDragCount = this.layout.listPart.enableClick ? this.layout.listPart.clickCount : -1;
					
					if(this.layout.listPart.enableTooltip)
					{
						content.Tooltip = list[i];
					}
					
					if(content.IsDragable || content.ClickDragCount > 0)
					{
						// Drag content is attached only when dragging or click-drag is enabled;
						// DropReceived reads it to move entries between list and cart.
						content.DragContent = drag;
					}
				}
				
				if(content != null)
				{
					//set the schematic context, needed for quest updates
					content.SchematicContext = list[i];
					// Active only when trading is possible and, with a cart, the entry still fits
					// in it, unless the cart removes on second add.
					content.IsActive = canBuySell && (this.shoppingCart == null || this.shoppingCart.Settings.remove2ndAdd || this.shoppingCart.GetMaxAddQuantity(list[i]) != 0);
					
					//portrait
					if(this.layout.listPart.showPortraits)
					{
						IPortrait portrait = list[i].GetPortrait(this.layout.listPart.portraitType.StoredAsset);
						if(portrait != null)
						{
							content.Portrait = new UIPortrait(portrait);
						}
					}
					// Buttons and entries are added together so their indexes match.
					this.itemChoice.Add(content);
					this.items.Add(list[i]);
				}
			}
			//last button
			this.layout.listPart.backButton.AddButton(this.itemChoice, this.items);
		}
		
		/// <summary>
		/// Builds the cart list: buttons not flagged afterItems, then one button per cart entry
		/// priced for its quantity, then the afterItems buttons.
		/// </summary>
		protected virtual void CreateCartChoices()
		{
			this.cartItems = new List<ShopWrapperShortcut>();
			this.cartChoice = new List<UIButtonInputContent>();
			this.cartButtonIndex = new List<int>();
			
			//create buttons with actions
			for(int i = 0; i < this.shoppingCart.Settings.button.Length; i++)
			{
				//add in front of items
				if(this.shoppingCart.Settings.button[i].afterItems)
				{
					continue;
				}
				
				//create content
				UIButtonInputContent content = this.shoppingCart.Settings.button[i].button.GetContent();
				
				//define active state
				if(this.shoppingCart.Settings.button[i].type == ShoppingCartButton.Type.Confirm)
				{
					if(ShopMode.Buy == this.mode)
					{
						// Confirm's active state comes from the cart's own buy or sell check.
						content.IsActive = this.shoppingCart.CanBuy(this.currency, this.combatant, 1);
					}
					else if(ShopMode.Sell == this.mode)
					{
						content.IsActive = this.shoppingCart.CanSell(this.combatant);
					}
				}
				else if(ShoppingCartButton.Type.RemoveAll == this.shoppingCart.Settings.button[i].type)
				{
					// Remove all is only active with something in the cart.
					content.IsActive = (this.shoppingCart.Count > 0);
				}
				
				this.cartChoice.Add(content);
				this.cartItems.Add(null);
				this.cartButtonIndex.Add(i);
			}
			
			//create items in cart
			for(int i = 0; i < this.shoppingCart.Count; i++)
			{
				ShopWrapperShortcut item = this.shoppingCart.GetItem(i);
				if(item != null)
				{
					UIButtonInputContent content = null;
					string priceString = "";
					if(ShopMode.Buy == this.mode)
					{
						// Cart prices are for the entry's whole quantity, or one piece when it is
						// -1.
						priceString = item.GetBuyPriceText(this.currency, this.combatant, (item.Quantity != -1) ? item.Quantity : 1);
					}
					else if(ShopMode.Sell == this.mode)
					{
						priceString = item.GetSellPriceText(this.currency, this.combatant, (item.Quantity != -1) ? item.Quantity : 1);
					}
					
					ORKButtonContentLayout layout = this.shoppingCart.Settings.contentLayout;
					
					//create content for ui box
					//combatant
					if(item.IsCombatant)
					{
						if(this.shoppingCart.Settings.useCombatantLayout)
						{
							//own definition or text display one
							CombatantChoiceLayout choiceLayout = this.shoppingCart.Settings.ownCombatantChoice ? this.shoppingCart.Settings.combatantChoice : ORK.TextDisplaySettings.combatantChoice;
							content = choiceLayout.GetContent(((CombatantShortcut)item.Shortcut).Combatant);
							//setup base combatant ORKButtonContentLayout name/portrait
							layout.UpdateContent(content, item, this.combatant, priceString);
						}
						else
						{
							content = layout.GetContent(item, this.combatant, item.GetDrag(this.combatant), priceString);
						}
					}
					else
					{
						DragShortcutWrapper drag = item.GetDrag(this.combatant);
						content = layout.GetContent(item, this.combatant, drag, priceString);
						content.IsDragable = this.shoppingCart.Settings.enableDrag;
						content.ClickDragCount = this.shoppingCart.Settings.enableClick ? this.shoppingCart.Settings.clickCount : -1;
						
						if(this.shoppingCart.Settings.enableTooltip)
						{
							content.Tooltip = item;
						}
						
						if(content.IsDragable || content.ClickDragCount > 0)
						{
							content.DragContent = drag;
						}
					}
					
					if(content != null)
					{
						//set the schematic context, needed for quest updates
						content.SchematicContext = item;
						
						//portrait
						if(this.shoppingCart.Settings.showPortraits)
						{
							IPortrait portrait = item.GetPortrait(this.shoppingCart.Settings.portraitType.StoredAsset);
							if(portrait != null)
							{
								content.Portrait = new UIPortrait(portrait);
							}
						}
						this.cartChoice.Add(content);
						this.cartItems.Add(item);
						// -1 marks an entry rather than a button.
						this.cartButtonIndex.Add(-1);
					}
				}
			}
			
			//buttons
			for(int i = 0; i < this.shoppingCart.Settings.button.Length; i++)
			{
				//add after items
				if(!this.shoppingCart.Settings.button[i].afterItems)
				{
					continue;
				}
				
				//create content
				UIButtonInputContent content = this.shoppingCart.Settings.button[i].button.GetContent();
				
				//define active state
				if(this.shoppingCart.Settings.button[i].type == ShoppingCartButton.Type.Confirm)
				{
					if(ShopMode.Buy == this.mode)
					{
						content.IsActive = this.shoppingCart.CanBuy(this.currency, this.combatant, 1);
					}
					else if(ShopMode.Sell == this.mode)
					{
						content.IsActive = this.shoppingCart.CanSell(this.combatant);
					}
				}
				else if(ShoppingCartButton.Type.RemoveAll == this.shoppingCart.Settings.button[i].type)
				{
					content.IsActive = (this.shoppingCart.Count > 0);
				}
				
				this.cartChoice.Add(content);
				this.cartItems.Add(null);
				this.cartButtonIndex.Add(i);
			}
		}
		#endregion

		#region Drag and Drop Control
		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			return false;
		}
		
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			return false;
		}
		
		/// <summary>
		/// Drag between list and cart: dropping a cart entry on the list opens the remove
		/// selection, dropping a list entry on the cart acts like accepting it in the list. Other
		/// drops return false.
		/// </summary>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			//cart
			if(this.shoppingCart != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper shortcutInfo = (DragShortcutWrapper)drag.Content;
				if(shortcutInfo.Shortcut is ShopWrapperShortcut)
				{
					ShopWrapperShortcut shortcut = (ShopWrapperShortcut)shortcutInfo.Shortcut;
					if(this.listBox == origin && this.cartBox == drag.UIOrigin)
					{
						//use same callback as double click OR default quantity selection
						this.CartItemAccepted(shortcut);
						return true;
					}
					else if(this.cartBox == origin && this.listBox == drag.UIOrigin)
					{
						//use same callback as double click OR default quantity selection
						this.ListItemAccepted(shortcut);
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Logic
		//callback from quantity menu, reopen ui or close all
		public virtual void QuantityCallback(IShortcut shortcut, int quantity, QuantitySelectionMode mode)
		{
			//open selection window gets closed
			this.openQuantitySelection = null;
			
			//the shop gets closed, but data confirmed first
			if(!this.closeFlag)
			{
				//close shop, no more items, for "buying/selling"
				if((ShopMode.Buy == this.mode && this.layout.buyAutoClose && !this.HasBuyable()) || ShopMode.Sell == this.mode && this.layout.sellAutoClose && !this.HasSellable())
				{
					// After a trade the item selection closes when auto-close is on and nothing is
					// left to buy or sell.
					this.CloseItemSelection(false);
				}
				//reopen
				else
				{
					//reopen type list, might has changed
					if(this.typeBox != null)
					{
						this.ShowTypes(false);
					}
					//reopen item list
					if(this.listBox != null)
					{
						this.ShowItems(false);
						//do not need to check if canceled etc.
						if(quantity < 0)
						{
							// Negative quantities just return focus to the list.
							this.listBox.RequestFocus();
						}
						//open quantity details again
						else if((ShopMode.Buy == this.mode && this.layout.buyQuantityDetails.keepFocusedAfter) || ShopMode.Sell == this.mode && this.layout.sellQuantityDetails.keepFocusedAfter)
						{
							// With keepFocusedAfter the quantity details take focus again instead
							// of the list.
							this.ShowQuantityDetails(true);
						}
						//focus the listBox, except one purchase selection with manual buy
						else
						{
							// After a buy whose purchase selection is BuyAndUse, the list is not
							// refocused; sells and other cases focus it.
							ShopPurchaseSelection selection = this.layout.GetPurchaseSelection(shortcut as ShopWrapperShortcut);
							if(!(selection != null && quantity > 0 && ShopPurchaseMode.BuyAndUse == selection.mode) || ShopMode.Sell == this.mode)
							{
								this.listBox.RequestFocus();
							}
						}
					}
					//reset combatant info buy combatant
					if(this.layout.showBuyCombatantInfo && this.layout.buyCombatantInfo.asDialogue && this.buyCombatantInfoBox != null)
					{
						//not canceld, close it
						if(quantity > 0)
						{
							if(!this.buyCombatantInfoBox.IsClosingOrClosed)
							{
								// A confirmed dialogue buy closes the info; any other result gives
								// it focus again.
								this.buyCombatantInfoBox.Close();
							}
						}
						//focus on cancel, reopen dialog window
						else
						{
							this.buyCombatantInfoBox.RequestFocus();
						}
					}
					if(this.infoBox != null)
					{
						this.layout.infoPart.page[this.infoPage].SetContent(this.infoBox, null);
					}
				}
			}
		}
		
		//custom buy method
		public virtual bool BuyItem(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			// Buys an item or equipment: the buy schematic gets the inner shortcut, then a
			// purchase selection from the layout handles it, or the inner shortcut is added to the
			// user's inventory. Non-wrapper shortcuts return false.
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			
			//wrapper shortcut
			if(item != null)
			{
				ShopPurchaseSelection selection = (this.layout != null) ? this.layout.GetPurchaseSelection(item) : null;
				//get shortcut
				IShortcut inner = item.Shortcut;
				//send schematic active shortcut not wrapper
				this.StartBuySchematic(inner);
				
				//execute buy stuff
				if(selection != null)
				{
					return selection.Use(this, inner, showNotification, showConsole, markNewContent);
				}
				return this.combatant.Inventory.AddAccess(inner, showNotification, showConsole, markNewContent);
			}
			return false;
		}
		
		/// <summary>
		/// Equipped equipment is unequipped from its wearer; any other entry is removed from the
		/// user's inventory instead.
		/// </summary>
		public virtual void SellEquippedEquipment(IShortcut shortcut, int quantity, bool showNotification, bool showConsole)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			//wrapper shortcut
			if(item != null)
			{
				EquipShortcut equip = item.Shortcut as EquipShortcut;
				if(equip != null && equip.EquippedOn != null)
				{
					equip.EquippedOn.Unequip();
				}
				else
				{
					this.combatant.Inventory.RemoveAccess(shortcut, quantity, showNotification, showConsole);
				}
			}
		}
		
		/// <summary>
		/// Teaches a one-piece copy of the ability, as a group ability if the entry is one, and
		/// reports success for any ability entry.
		/// </summary>
		public virtual bool BuyAbility(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			if(item != null && item.IsAbility)
			{
				ShopAbilityShortcut carry = (ShopAbilityShortcut)item.Shortcut;
				//copy for combatants to learn
				AbilityShortcut ability = (AbilityShortcut)carry.Shortcut.GetCopy(1);
				//send schematic active shortcut not wrapper
				this.StartBuySchematic(ability);
				ORK.Access.Combatant.LearnAbility(this.combatant, carry.IsGroupAbility, ability, showNotification, showConsole);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Creates one new combatant per unit of the entry's quantity from the template's save
		/// data, each in a new group, then joins them to the user's group. Quantity 2 gives two
		/// separate combatants.
		/// </summary>
		public virtual bool BuyCombatant(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			if(item != null && item.IsCombatant)
			{
				CombatantShortcut carry = (CombatantShortcut)item.Shortcut;
				for(int i = 0; i < carry.Quantity; i++)
				{
					Combatant combatant = new Combatant(carry.Combatant.SaveGame(), false, new Group());
					//send schematic active shortcut not wrapper	
					this.StartBuySchematic(combatant);
					ORK.Access.Group.Join(this.combatant.Group, combatant, showNotification, showConsole);
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Removes the listed combatant from the user's group; the quantity is not used.
		/// </summary>
		public virtual void SellCombatant(IShortcut shortcut, int quantity, bool showNotification, bool showConsole)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			if(item != null && item.IsCombatant)
			{
				//remove it
				ORK.Access.Group.Remove(this.combatant.Group, ((CombatantShortcut)item.Shortcut).Combatant, true, true, true, true);
			}
		}
		
		/// <summary>
		/// Grants access to the class at the entry's level.
		/// </summary>
		public virtual bool BuyClass(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			if(item != null && item.IsClass)
			{
				ShopClassShortcut carry = (ShopClassShortcut)item.Shortcut;
				//send schematic active shortcut not wrapper
				this.StartBuySchematic(carry);
				this.combatant.Class.AddClassAccess(carry.Settings, carry.Level, showNotification, showConsole);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Adds the quest, honouring the entry's ignore-conditions flag.
		/// </summary>
		public virtual bool BuyQuest(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
			if(item != null && item.IsQuest)
			{
				QuestShortcut carry = (QuestShortcut)item.Shortcut;
				//send schematic active shortcut not wrapper
				this.StartBuySchematic(carry);
				ORK.Game.Quests.AddQuest(carry.Setting, carry.IgnoreConditions, showNotification, showConsole);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Marks a sold copy: if the stock already has an entry of the same type and ID it is
		/// marked as a repeated add, otherwise as a first add.
		/// </summary>
		protected virtual void MarkNewContent(ShopWrapperShortcut shortcut)
		{
			for(int i = 0; i < this.itemList.Count; i++)
			{
				//is same
				if(this.itemList[i].IsSameType(shortcut) && this.itemList[i].ID == shortcut.ID)
				{
					//add to each item spot
					shortcut.MarkEachAdd();
					return;
				}
			}
			//new item, mark it first
			shortcut.MarkFirstAdd();
		}
		
		/// <summary>
		/// Clears the new-content view marks of all listed entries for the user.
		/// </summary>
		protected virtual void UnmarkView()
		{
			if(this.combatant != null)
			{
				for(int i = 0; i < this.items.Count; i++)
				{
					if(this.items[i] != null)
					{
						this.items[i].UnmarkView(this.combatant);
					}
				}
			}
		}
		/// <summary>
		/// Clears only the current entry's selection mark.
		/// </summary>
		protected virtual void UnmarkSelection()
		{
			if(this.combatant != null && this.items != null && this.currentItem >= 0 && this.currentItem < this.items.Count && this.items[this.currentItem] != null)
			{
				this.items[this.currentItem].UnmarkSelection(this.combatant);
			}
		}
		
		/// <summary>
		/// Plays the buy schematic with the traded object as selected data; the sell variant below
		/// does the same for sales.
		/// </summary>
		protected virtual void StartBuySchematic(object item)
		{
			MakinomSchematicAsset buySchematic = this.setting.buySchematicAsset.StoredAsset;
			if(buySchematic != null)
			{
				Schematic.Play(buySchematic, this, null, this.shopObject, this.combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, item));
			}
		}
		protected virtual void StartSellSchematic(object item)
		{
			MakinomSchematicAsset sellSchematic = this.setting.sellSchematicAsset.StoredAsset;
			if(sellSchematic != null)
			{
				Schematic.Play(sellSchematic, this, null, this.shopObject, this.combatant, true, null, SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, item));
			}
		}
		#endregion

		#region Sorting
		/// <summary>
		/// Read by CreateItemChoices; the setter only acts on a real change.
		/// </summary>
		protected bool invertSorting = false;
		/// <summary>
		/// Gets or sets the sorting inverted
		/// </summary>
		/// <value><c>true</c> if inverted; otherwise, <c>false</c>.</value>
		public virtual bool InvertSorting
		{
			get
			{
				return this.invertSorting;				
			}
			set
			{
				if(this.invertSorting != value)
				{
					this.invertSorting = value;
					this.SortingChanged();
				}
			}
		}
		
		/// <summary>
		/// Index into layout.sorting.sortOption; out-of-range or default options fall back to the
		/// standard sorter.
		/// </summary>
		protected int sortingIndex = 0;
		/// <summary>
		/// Gets or sets the sorting index.
		/// </summary>
		/// <value>The sorting index.</value>
		public virtual int SortingIndex
		{
			get
			{
				return this.sortingIndex;
			}
			set
			{
				if(this.sortingIndex != value)
				{
					this.sortingIndex = value;
					this.SortingChanged();
				}
			}
		}
		/// <summary>
		/// Gets the number of all sorting options available.
		/// </summary>
		/// <value>The sorting option count.</value>
		public virtual int SortOptionCount
		{
			get
			{
				return this.layout.sorting.sortOption.Length;
			}
		}
		
		/// <summary>
		/// Gets the sorter, based on the current sorting index.
		/// </summary>
		/// <returns>The current sorting.</returns>
		public virtual SortOption GetCurrentSorting()
		{
			if(this.sortingIndex >= 0 && this.sortingIndex < this.layout.sorting.sortOption.Length)
			{
				return this.layout.sorting.sortOption[this.sortingIndex];
			}
			return null;
		}
		
		/// <summary>
		/// Gets all sort options.
		/// </summary>
		/// <returns>The sort options.</returns>
		public virtual SortOption[] GetSortOptions()
		{
			return this.layout.sorting.sortOption;
		}
		
		/// <summary>
		/// Backing delegate of SortingHasChanged; SortingChanged invokes it after the redraw.
		/// </summary>
		private Notify sortingChangedHandler;
		public event Notify SortingHasChanged
		{
			add
			{
				this.sortingChangedHandler += value;
			}
			remove
			{
				this.sortingChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// The sorting has changed, update list.
		/// </summary>
		public virtual void SortingChanged()
		{
			//setup again, to apply sorting stuff (done in "CreateItemChoices(...)")
			this.itemListSorted = false;
			// Resetting itemListSorted makes the next ShowItems sort the buy list again.
			this.Refresh();
			//fire sorting changed event
			if(this.sortingChangedHandler != null)
			{
				this.sortingChangedHandler();
			}
		}
		#endregion
		
		#region ICombatantSelectionOrigin Implementation
		public virtual Combatant SelectionUser
		{
			get
			{
				return this.combatant;
			}
		}
		
		/// <summary>
		/// Always the user; the setter ignores assignments.
		/// </summary>
		public virtual Combatant SelectedCombatant
		{
			get
			{
				return this.combatant;
			}
			set
			{
			}
		}
		
		public virtual MenuTargetRange TargetRange
		{
			get
			{
				//nice default for way more stuff
				return MenuTargetRange.Group;
			}
		}
		
		/// <summary>
		/// Boxes and quantity windows follow the shop's pause setting.
		/// </summary>
		public virtual bool InPause
		{
			get
			{
				return this.setting.pauseGame;
			}
		}
		
		public virtual void CombatantChoiceClosed(bool canceled)
		{
		}
		#endregion

		#region Buy Functions
		/// <summary>
		/// Collects sellable entries once per cache: inventory, then equipped equipment of the user
		/// or the whole group when enabled, then group combatants, all limited to sellItemTypes,
		/// and links them to this shop.
		/// </summary>
		public virtual List<ShopWrapperShortcut> GetSellable()
		{
			if(this.sellItemList == null)
			{
				this.sellItemList = new List<ShopWrapperShortcut>();
				//get own inventory
				this.combatant.Inventory.GetSellable(ref this.sellItemList, true, true, true, true, true, this.sellItemTypes);
				
				//also add equipped equipment
				if(this.setting.sellEquippedEquipment)
				{
					//everybody of the group
					if(this.setting.sellEquippedGroup)
					{
						List<Combatant> list = this.combatant.Group.GetGroup();
						for(int i = 0; i < list.Count; i++)
						{
							list[i].Equipment.GetSellable(ref this.sellItemList, this.sellItemTypes, true);
						}
					}
					//only the active user
					else
					{
						this.combatant.Equipment.GetSellable(ref this.sellItemList, this.sellItemTypes, true);
					}
				}
				//also add combatants
				this.combatant.Group.GetSellable(ref this.sellItemList, this.sellItemTypes, false);
				//set this as shop
				this.SetItemShop(this.sellItemList);
			}
			return this.sellItemList;
		}
		
		public virtual bool HasSellable()
		{
			return (this.GetSellable().Count > 0);
		}
		
		/// <summary>
		/// Buy stock counts entries, whatever their quantity.
		/// </summary>
		public virtual bool HasBuyable()
		{
			return (this.itemList.Count > 0);
		}
		#endregion

		#region Inventory Exchange Interface
		/// <summary>
		/// The shop has no owning combatant, and its content is the shop setting.
		/// </summary>
		public virtual Combatant GetOwner()
		{
			return null;
		}
		
		public virtual IContent GetContent()
		{
			return this.setting;
		}
		
		public virtual void CheckDataChanged(bool checkCurrency, bool checkItems, bool checkEquipment, bool checkAIBehaviours, bool checkAIRulesets, bool checkCraftingRecipes)
		{
		}
		
		public virtual bool IsEmpty
		{
			get
			{
				return this.itemList.Count == 0;
			}
		}
		
		protected Notify changedHandler;
		public event Notify Changed
		{
			add
			{
				this.changedHandler += value;
			}
			remove
			{
				this.changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Tells exchange listeners that the stock list changed.
		/// </summary>
		public virtual void FireChanged()
		{
			if(this.changedHandler != null)
			{
				this.changedHandler();
			}
		}
		
		public float Space
		{
			get
			{
				return this.occupiedSpace;
			}
		}
		
		public float TotalSpace
		{
			get
			{
				return this.totalSpace;
			}
		}
		
		/// <summary>
		/// Checks whether space fits and, with add set, applies it. Example: limit 10, used 8:
		/// space 3 fails, space 2 passes and gives 10. A negative space always passes, so used 12
		/// (possible after RecalculateSpace) with -1 gives 11. Without a limit every check passes.
		/// Used space never drops below 0.
		/// </summary>
		public virtual bool CheckSpace(float space, bool add)
		{
			bool hasSpace = true;
			//size limit
			if(this.setting.useSpaceLimit)
			{
				//dont set space
				if(this.occupiedSpace + space > this.totalSpace)
				{
					hasSpace = (space <= 0.0f);
				}
				//add/remove space
				if(hasSpace && add)
				{
					this.occupiedSpace += space;
				}
			}
			//without limit add
			else if(add)
			{
				this.occupiedSpace += space;
			}
			//never be negative
			if(this.occupiedSpace < 0.0f)
			{
				this.occupiedSpace = 0.0f;
			}
			return hasSpace;
		}
		
		/// <summary>
		/// Sums the space of every stock entry for its quantity, replacing the running total kept
		/// by CheckSpace.
		/// </summary>
		protected virtual void RecalculateSpace()
		{
			this.occupiedSpace = 0.0f;
			for(int i = 0; i < this.itemList.Count; i++)
			{
				if(this.itemList[i] != null)
				{
					this.occupiedSpace += this.itemList[i].GetOccupiedSpace(this.itemList[i].Quantity);
				}
			}
		}
		
		/// <summary>
		/// Item types of stock entries that pass the kind flags; abilities, combatants, classes and
		/// quests pass regardless of the flags.
		/// </summary>
		public virtual List<ItemType> GetItemTypes(bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			List<ItemType> list = new List<ItemType>();
			for(int i = 0; i < this.itemList.Count; i++)
			{
				if((addItems && this.itemList[i].IsItem) || (addEquipment && this.itemList[i].IsEquipment && (equipmentLevelCheck == null || equipmentLevelCheck.Check(((EquipShortcut)this.itemList[i].Shortcut).Level))) || (addAIBehaviours && this.itemList[i].IsAIBehaviour) || (addAIRulesets && this.itemList[i].IsAIRuleset) || (addCraftingRecipes && this.itemList[i].IsCraftingRecipe) || this.itemList[i].IsAbility || this.itemList[i].IsCombatant || this.itemList[i].IsClass || this.itemList[i].IsQuest)
				{
					this.itemList[i].GetItemType(list);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Same filter, but each type goes through AddTypeToList with parentType, skipping types
		/// already in the result.
		/// </summary>
		public virtual List<ItemType> GetItemTypes(ItemType parentType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			List<ItemType> list = new List<ItemType>();
			List<ItemType> list2 = new List<ItemType>();
			for(int i = 0; i < this.itemList.Count; i++)
			{
				if((addItems && this.itemList[i].IsItem) || (addEquipment && this.itemList[i].IsEquipment && (equipmentLevelCheck == null || equipmentLevelCheck.Check(((EquipShortcut)this.itemList[i].Shortcut).Level))) || (addAIBehaviours && this.itemList[i].IsAIBehaviour) || (addAIRulesets && this.itemList[i].IsAIRuleset) || (addCraftingRecipes && this.itemList[i].IsCraftingRecipe) || this.itemList[i].IsAbility || this.itemList[i].IsCombatant || this.itemList[i].IsClass || this.itemList[i].IsQuest)
				{
					list.Clear();
					this.itemList[i].GetItemType(list);
					for(int j = 0; j < list.Count; j++)
					{
						if(!list2.Contains(list[j]))
						{
							list[j].AddTypeToList(parentType, ref list2);
						}
					}
				}
			}
			return list2;
		}
		
		/// <summary>
		/// True if any of the types has a new-content stock entry.
		/// </summary>
		public virtual bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			for(int i = 0; i < types.Count; i++)
			{
				if(this.HasItemType(checkParent, types[i], onlySellable, false, false, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes, true))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// True if a stock entry passes the kind flags and matches itemType, with checkParent
		/// passed on; a null itemType matches all, and checkNewContent requires the entry to be new
		/// content.
		/// </summary>
		public virtual bool HasItemType(bool checkParent, ItemType itemType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, bool checkNewContent)
		{
			//all items
			for(int i = 0; i < this.itemList.Count; i++)
			{
				if((!checkNewContent || this.itemList[i].IsNewContent) && (((addItems && this.itemList[i].IsItem) || (addEquipment && this.itemList[i].IsEquipment && (equipmentLevelCheck == null || equipmentLevelCheck.Check(((EquipShortcut)this.itemList[i].Shortcut).Level))) || (addAIBehaviours && this.itemList[i].IsAIBehaviour) || (addAIRulesets && this.itemList[i].IsAIRuleset) || (addCraftingRecipes && this.itemList[i].IsCraftingRecipe) || this.itemList[i].IsAbility || this.itemList[i].IsCombatant || this.itemList[i].IsClass || this.itemList[i].IsQuest)) && (itemType == null || this.itemList[i].IsItemType(itemType, checkParent)))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds each matching stock entry to the caller's list without clearing it first.
		/// </summary>
		public virtual void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent, ref List<IInventoryShortcut> list)
		{
			//all items
			for(int i = 0; i < this.itemList.Count; i++)
			{
				if(((addItems && this.itemList[i].IsItem) || (addEquipment && this.itemList[i].IsEquipment && (equipmentLevelCheck == null || equipmentLevelCheck.Check(((EquipShortcut)this.itemList[i].Shortcut).Level))) || (addAIBehaviours && this.itemList[i].IsAIBehaviour) || (addAIRulesets && this.itemList[i].IsAIRuleset) || (addCraftingRecipes && this.itemList[i].IsCraftingRecipe) || this.itemList[i].IsAbility || this.itemList[i].IsCombatant || this.itemList[i].IsClass || this.itemList[i].IsQuest) && (itemType == null || this.itemList[i].IsItemType(itemType, checkParent)))
				{
					list.Add(this.itemList[i]);
				}
			}
		}
		
		/// <summary>
		/// Adds an entry if its space fits, linking it to this shop. ShortcutHelper.Add places it
		/// according to useInventoryAddType; space is then recalculated and the buy list marked for
		/// sorting.
		/// </summary>
		protected virtual bool AddToList(ShopWrapperShortcut item)
		{
			if(item != null && this.CheckSpace(item.GetOccupiedSpace(item.Quantity), true))
			{
				item.SetShop(this);
				ShortcutHelper.Add(this.itemList, item, this.setting.useInventoryAddType, this);
				//sort items again
				this.itemListSorted = false;
				//recalculate space
				this.RecalculateSpace();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Receives a sold entry. The sell cache is dropped and the sell schematic plays; with
		/// saveSold or buyback prices a marked, timestamped copy joins the stock and the sale fails
		/// if it does not fit, otherwise the sale counts without keeping stock.
		/// </summary>
		public virtual bool AddAccess(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			if(shortcut is ShopWrapperShortcut)
			{
				//update sell list, needs to be recreated (no more need for item not sold)
				this.sellItemList = null;
				this.StartSellSchematic(((ShopWrapperShortcut)shortcut).Shortcut);
				if(this.setting.saveSold || this.setting.buybackPrice)
				{
					ShopWrapperShortcut copy = (ShopWrapperShortcut)shortcut.GetCopy(shortcut.Quantity);
					//mark it as fresh fish
					this.MarkNewContent(copy);
					//setup order timestamp
					this.SetTimestamp(copy);
					if(this.AddToList(copy))
					{
						this.transactionHappened = true;
						this.FireChanged();
						return true;
					}
				}
				else
				{
					this.transactionHappened = true;
					this.FireChanged();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Takes quantity out of a stock entry, capped at its stock: stock 3 with quantity 5
		/// removes 3 and drops the entry. An entry with a stock of 0 or less, such as -1, is not
		/// reduced, though the transaction still counts.
		/// </summary>
		public virtual void RemoveAccess(IShortcut shortcut, int quantity, bool showNotification, bool showConsole)
		{
			if(quantity > 0 && shortcut is ShopWrapperShortcut)
			{
				this.transactionHappened = true;
				if(shortcut.Quantity > 0)
				{
					if(quantity > shortcut.Quantity)
					{
						quantity = shortcut.Quantity;
					}
					ShopWrapperShortcut item = (ShopWrapperShortcut)shortcut;
					this.CheckSpace(-item.GetOccupiedSpace(quantity), true);
					//decrement its quantity
					shortcut.Quantity -= quantity;
					//0 quantity, remove it
					if(!(shortcut.Quantity > 0))
					{
						item.SetShop(null);
						this.itemList.Remove(item);
						//recalculate space
						this.RecalculateSpace();
						//fire change event, list layout has changed
						this.FireChanged();
					}
					//recalculate space
					else
					{
						this.RecalculateSpace();
					}
				}
			}
		}
		
		/// <summary>
		/// Does nothing for the shop side.
		/// </summary>
		public virtual void DropAccess(IShortcut shortcut, int quantity, bool showNotification, bool showConsole)
		{
		}
		
		/// <summary>
		/// True if the item matches any sell type, ignoring parent types.
		/// </summary>
		protected virtual bool CheckSellTypes(IInventoryShortcut item)
		{
			if(item != null)
			{
				for(int i = 0; i < this.sellItemTypes.Count; i++)
				{
					if(item.IsItemType(this.sellItemTypes[i], false))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Decides whether the shop takes a quantity of a shortcut, where -1 means its whole stack.
		/// Types outside sellItemTypes are refused; currency, AI, recipe and combatant shortcuts
		/// are always taken; items and equipment must fit in space and in the allowed count;
		/// anything else is refused.
		/// </summary>
		public virtual bool CanCollect(IShortcut item, int quantity)
		{
			if(item != null && (this.sellItemTypes == null || this.CheckSellTypes(item as IInventoryShortcut)))
			{
				if(quantity == -1)
				{
					quantity = item.Quantity;
				}
				//check for shortcuts instead of real items
				if(item is ShopWrapperShortcut)
				{
					item = ((ShopWrapperShortcut)item).Shortcut;
				}
				//no size and not allowed only, always to able to be added
				if(item is CurrencyShortcut || item is AIBehaviourShortcut || item is AIRulesetShortcut || item is CraftingRecipeShortcut || item is CombatantShortcut)
				{
					return true;
				}
				else if(item is ItemShortcut)
				{
					return this.CheckSpace(((ItemShortcut)item).GetOccupiedSpace(quantity), false) && !(this.GetAllowedQuantity(item, quantity) < quantity);
				}
				else if(item is EquipShortcut)
				{
					EquipShortcut equip = (EquipShortcut)item;
					return this.CheckSpace(equip.GetOccupiedSpace(quantity), false) && !(this.GetAllowedQuantity(item, quantity) < quantity);
				}
			}
			return false;
		}
		/// <summary>
		/// Caps quantity at GetAllowedCount unless that is -1; a quantity of -1 means the
		/// shortcut's own. Example: allowed 4 and quantity 6 gives 4.
		/// </summary>
		public virtual int GetAllowedQuantity(IShortcut shortcut, int quantity)
		{
			if(quantity == -1 && shortcut != null)
			{		
				quantity = shortcut.Quantity;
			}
			int count = this.GetAllowedCount(shortcut);
			if(count >= 0 && quantity > count)
			{
				return count;
			}
			return quantity;
		}
		/// <summary>
		/// Pieces that still fit: -1 for no limit, for items and equipment what fits in the free
		/// space, and 0 for other types.
		/// </summary>
		protected virtual int GetAllowedCount(IShortcut shortcut)
		{
			if(shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
			}
			//no size and not allowed only, always to able to be added
			if(shortcut is CurrencyShortcut || shortcut is AIBehaviourShortcut || shortcut is AIRulesetShortcut || shortcut is CraftingRecipeShortcut || shortcut is CombatantShortcut)
			{
				return -1;
			}
			else if(shortcut is ItemShortcut)
			{
				ItemShortcut item = (ItemShortcut)shortcut;
				int allowed = this.setting.useSpaceLimit ? item.GetQuantityForSpace(this.totalSpace - this.occupiedSpace) : -1;
				return (allowed < 0) ? -1 : allowed;
			}
			else if(shortcut is EquipShortcut)
			{
				EquipShortcut equip = (EquipShortcut)shortcut;
				int allowed = this.setting.useSpaceLimit ? equip.GetQuantityForSpace(this.totalSpace - this.occupiedSpace) : -1;
				return (allowed < 0) ? -1 : allowed;
			}
			return 0;
		}
		
		/// <summary>
		/// The shop side holds no counted inventory or currency for the exchange, so count and
		/// currency are 0 and every currency check passes.
		/// </summary>
		public virtual int GetCount(IShortcut shortcut)
		{
			return 0;
		}
		
		//can't have certain currency for action
		public virtual bool HasEnoughCurrency(Currency currency, int quantity)
		{
			return true;
		}
		
		public virtual int GetCurrency(Currency currency)
		{
			return 0;
		}
		#endregion

		#region ISchematicStarter Implementation
		/// <summary>
		/// Runs the normal close and then drops the menu screen reference.
		/// </summary>
		public virtual void SchematicFinished(Schematic schematic)
		{
			//run normal close (end of schematic is, for sure after close shop, fired)
			this.CloseShop();
			//close this, no need for it anymore
			this.menuScreen = null;
		}
		#endregion
	}
}
