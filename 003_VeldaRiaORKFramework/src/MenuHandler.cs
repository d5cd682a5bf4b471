using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Handles opened menu screens and shops.
	/// Callable with [code]ORK.Game.MenuHandler[/code].
	/// </summary>
	public class MenuHandler
	{
		//Singleton
		protected static MenuHandler instance;

		//call screen after all close
		protected UI.MenuScreen callAfterClose;

		//handlers
		protected Notify menuOpenedHandler;
		protected Notify menuClosedHandler;

		//general menu bg
		protected UIBackgroundSettings.Instances menuBackgrounds;

		//shop openend
		protected Notify shopOpenedHandler;
		protected Notify shopClosedHandler;

		//general shop bg
		protected UIBackgroundSettings.Instances shopBackgrounds;

		//All calledScreens
		protected List<UI.MenuScreen> calledScreens = new List<UI.MenuScreen>();
		//All calledShops
		protected List<UI.ShopScreen> calledShops = new List<UI.ShopScreen>();


		/// <summary>
		/// Any menu was opened
		/// </summary>
		public event Notify MenuOpened
		{
			add
			{
				this.menuOpenedHandler += value;
			}
			remove
			{
				this.menuOpenedHandler -= value;
			}
		}

		/// <summary>
		/// All menus were closed
		/// </summary>
		public event Notify MenuClosed
		{
			add
			{
				this.menuClosedHandler += value;
			}
			remove
			{
				this.menuClosedHandler -= value;
			}
		}

		/// <summary>
		/// Any shop was opened
		/// </summary>
		public event Notify ShopOpened
		{
			add
			{
				this.shopOpenedHandler += value;
			}
			remove
			{
				this.shopOpenedHandler -= value;
			}
		}

		/// <summary>
		/// All shops were closed
		/// </summary>
		public event Notify ShopClosed
		{
			add
			{
				this.shopClosedHandler += value;
			}
			remove
			{
				this.shopClosedHandler -= value;
			}
		}

		/// <summary>
		/// Gets the current sort option.
		/// </summary>
		/// <returns>The current sort option.</returns>
		public virtual SortOption GetCurrentSortOption()
		{
			// Priority order: a focused screen, then a focused shop, then any screen with a
			// sorting, then any shop with a sorting. A null result means no open screen or shop
			// has a sorting.
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				if(this.calledScreens[i].IsFocused())
				{
					return this.calledScreens[i].GetCurrentSorting();
				}
			}
			for(int i=0;i<this.calledShops.Count;i++)
			{
				if(this.calledShops[i].IsFocused())
				{
					return this.calledShops[i].GetCurrentSorting();
				}
			}
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				SortOption option = this.calledScreens[i].GetCurrentSorting();
				if(option != null)
				{
					return option;
				}
			}
			for(int i=0;i<this.calledShops.Count;i++)
			{
				SortOption option = this.calledShops[i].GetCurrentSorting();
				if(option != null)
				{
					return option;
				}
			}
			return null;
		}

		#region Main

		private MenuHandler()
		{
			// A second construction only logs an error. The first instance stays the singleton.
			if(instance != null)
			{
				Debug.LogError("You can't create two instances of MenuHandler!");
				return;
			}
			instance = this;
		}

		/// <summary>
		/// Instance this singleton.
		/// </summary>
		/// <returns>The instance.</returns>
		public static MenuHandler Instance()
		{
			if(instance == null)
			{
				new MenuHandler();
			}
			return instance;
		}

		/// <summary>
		/// Init screans and close
		/// -> called from clear
		/// </summary>
		public virtual void ClearInit()
		{
			// Screen data is cleared before Clear runs, so Clear works on screens that have
			// already been reset.
			for(int i=0;i<ORK.MenuScreens.Count;i++)
			{
				ORK.MenuScreens.GetAsset(i).ClearData();
			}
			this.Clear();
		}

		/// <summary>
		/// Clear all screans and close
		/// </summary>
		public virtual void Clear()
		{
			if(Application.isPlaying)
			{
				// The closed event fires once for the whole batch, and only if something was open.
				// Outside play mode screens close through EditorClose and no event is raised.
				if(this.calledScreens.Count > 0)
				{
					for(int i=0;i<this.calledScreens.Count;i++)
					{
						this.calledScreens[i].CloseImmediate();
					}
					//fire event
					if(this.menuClosedHandler != null)
					{
						this.menuClosedHandler();
					}
				}
			}
			else
			{
				for(int i=0;i<this.calledScreens.Count;i++)
				{
					this.calledScreens[i].EditorClose();
				}
			}
			// The lists are emptied directly rather than through RemoveScreen and RemoveShop. That
			// way a queued screen is not shown and no further events fire.
			this.calledShops.Clear();
			this.calledScreens.Clear();
			this.callAfterClose = null;
			//reset combatants
			for(int i=0;i<ORK.MenuScreens.Count;i++)
			{
				ORK.MenuScreens.Get(i).Combatant = null;
			}
			//ignore closing bg if not playing
			if(Application.isPlaying)
			{
				//close menu bg if exists
				this.CloseGeneralMenuBG(false);
				this.CloseGeneralMenuBG(true);
			}
			else
			{
				// Outside play mode the background instances are dropped instead of closed. The
				// next Show call then creates them again.
				this.menuBackgrounds			= null;
				this.shopBackgrounds			= null;
			}
		}
		#endregion
	
		#region Main Menu
		/// <summary>
		/// Check if there remaining menus and queue this for opening.
		/// </summary>
		/// <returns><c>true</c>, if single screen, <c>false</c> otherwise.</returns>
		public virtual bool CheckSingleScreen(UI.MenuScreen screen)
		{
			//already queued
			if(this.callAfterClose != null)
			{
				// While a screen is queued, only that same screen may open. Any other screen gets
				// false.
				return this.callAfterClose == screen;
			}
			//calledScreens else or calledScreens this, but single screen?
			if(this.calledScreens.Count > 0 && screen.singleScreen
				|| this.calledScreens.Count == 1 && this.calledScreens[0].singleScreen)
			{
				this.callAfterClose = screen;
				this.CloseAllMenus(true, false);
				return false;
			}
			//close menus already opening
			screen.CloseScreensOpening();
			return true;
		}

		/// <summary>
		/// adds the screen to the list.
		/// </summary>
		/// <param name="screen">The screen to add.</param>
		public virtual void AddScreen(UI.MenuScreen screen)
		{
			// The opened event fires only for the first screen in an empty list. Screens already
			// listed are not added twice.
			if(this.calledScreens.Count == 0)
			{
				this.calledScreens.Add(screen);
				//fire event
				if(this.menuOpenedHandler != null)
				{
					this.menuOpenedHandler();
				}
			}
			else if(!this.calledScreens.Contains(screen))
			{
				this.calledScreens.Add(screen);
			}
		}

		/// <summary>
		/// Removes the screen from the list
		/// </summary>
		/// <param name="screen">The screen to remove.</param>
		public virtual void RemoveScreen(UI.MenuScreen screen)
		{
			// The queued screen is shown before the closed check. If Show adds it back to the
			// list, the count is no longer zero and the closed event is not raised.
			this.calledScreens.Remove(screen);
			//open calls after close
			if(this.calledScreens.Count == 0 && this.callAfterClose != null)
			{
				this.callAfterClose.Show();
				this.callAfterClose = null;
			}
			//fire event
			if(this.calledScreens.Count == 0 && this.menuClosedHandler != null)
			{
				this.menuClosedHandler();
			}
		}

		/// <summary>
		/// Any menu is open?
		/// </summary>
		public virtual bool AnyMenu
		{
			get
			{
				return this.calledScreens.Count > 0;
			}
		}

		/// <summary>
		/// Is this menu open?
		/// </summary>
		/// <param name="screen">Menu screen.</param>
		public virtual bool IsMenuOpen(UI.MenuScreen screen)
		{
			return this.calledScreens.Contains(screen);
		}

		/// <summary>
		/// Call a menu when all are closed?
		/// </summary>
		/// <value><c>true</c> if call menu after close; otherwise, <c>false</c>.</value>
		public virtual bool CallMenuAfterClose
		{
			get
			{
				return this.callAfterClose != null;
			}
		}

		/// <summary>
		/// Reset all menu selections, when all menus are closed
		/// </summary>
		public virtual void AllClosedSelectionReset()
		{
			//before enabling event call
			if(this.calledScreens.Count == 0)
			{
				// Selections are reset only when no screen is listed.
				for(int k = 0; k < ORK.MenuScreens.Count; k++)
				{
					ORK.MenuScreens.Get(k).AllClosedResetSelections();
				}
			}
		}

		/// <summary>
		/// Close all menus.
		/// </summary>
		/// <param name="clear">clears and closing menus as well, if <c>true</c>.</param>
		public virtual void CloseAllMenus(bool clear)
		{
			this.CloseAllMenus(clear, false);
		}

		/// <summary>
		/// Close all menus.
		/// </summary>
		/// <param name="clear">clears and closing menus as well, if <c>true</c>.</param>
		/// <param name="clearSchematic">clears the schematic, if <c>true</c>.</param>
		public virtual void CloseAllMenus(bool clear, bool clearSchematic)
		{
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				if(clear)
				{
					// Clear is run before Close on each screen.
					this.calledScreens[i].Clear(clearSchematic);
				}
				this.calledScreens[i].Close();
			}
		}

		/// <summary>
		/// Refresh all opened menus
		/// </summary>
		public virtual void RefreshAllMenus()
		{
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				this.calledScreens[i].MarkRefresh();
			}
		}

		/// <summary>
		/// Gets the currently focused menu screen.
		/// </summary>
		/// <returns>The current menu screen.</returns>
		public virtual UI.MenuScreen GetCurrentMenuScreen()
		{
			// A focused screen wins. Otherwise the first screen with status Opened is returned.
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				if(this.calledScreens[i].IsFocused())
				{
					return this.calledScreens[i];
				}
			}
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				if(UI.MenuStatus.Opened == this.calledScreens[i].Status)
				{
					return this.calledScreens[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the current primary menu screen.
		/// This means sub menu screens returns their parents.
		/// </summary>
		/// <returns>The current primary menu screen.</returns>
		public virtual UI.MenuScreen GetCurrentPrimaryMenuScreen()
		{
			UI.MenuScreen screen = this.GetCurrentMenuScreen();
			// Only one parent level is followed. A parent's own parent is not returned.
			if(screen != null && screen.ParentScreen != null)
			{
				return screen.ParentScreen;
			}
			return screen;
		}
		#endregion

		#region Shop
		/// <summary>
		/// Adds the shop to the list.
		/// </summary>
		/// <param name="shop">The shop to add.</param>
		public virtual void AddShop(UI.ShopScreen shop)
		{
			// The opened event fires only for the first shop. Unlike AddScreen there is no
			// Contains check, so each call appends an entry. RemoveShop takes out one entry per
			// call.
			if(this.calledShops.Count == 0)
			{
				this.calledShops.Add(shop);
				//fire event
				if(this.shopOpenedHandler != null)
				{
					this.shopOpenedHandler();
				}
			}
			else
			{
				this.calledShops.Add(shop);
			}
		}

		/// <summary>
		/// Removes the shop from the list.
		/// </summary>
		/// <param name="shop">The shop to remove.</param>
		public virtual void RemoveShop(UI.ShopScreen shop)
		{
			this.calledShops.Remove(shop);
			//fire event
			if(this.calledShops.Count == 0 && this.shopClosedHandler != null)
			{
				this.shopClosedHandler();
			}
		}

		/// <summary>
		/// Any shop is open?
		/// </summary>
		public virtual bool AnyShop
		{
			get
			{
				return this.calledShops.Count > 0;
			}
		}

		/// <summary>
		/// Is the shop open ?
		/// </summary>
		/// <param name="shop">The shop setting.</param>
		public virtual bool IsShopOpen(UI.ShopSetting shop)
		{
			for(int i=0;i<this.calledShops.Count;i++)
			{
				// Shops match by setting, not by screen instance, so every shop opened from the
				// same setting counts.
				if(this.calledShops[i].Setting == shop)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Close the specified shop.
		/// </summary>
		/// <param name="shop">The shop to close.</param>
		public virtual void CloseShop(UI.ShopSetting shop)
		{
			for(int i=0;i<this.calledShops.Count;i++)
			{
				if(this.calledShops[i].Setting == shop)
				{
					// Every open shop using this setting is closed, not only the first.
					this.calledShops[i].Close();
				}
			}
		}

		/// <summary>
		/// Closes all shops.
		/// </summary>
		public virtual void CloseAllShops()
		{
			for(int i=0;i<this.calledShops.Count;i++)
			{
				this.calledShops[i].Close();
			}
		}
		#endregion

		#region Background
		/// <summary>
		/// show the general menu background
		/// </summary>
		public virtual void ShowGeneralMenuBG()
		{
			if(this.menuBackgrounds == null)
			{
				//create on runtime only
				this.menuBackgrounds = new UIBackgroundSettings.Instances(ORK.MenuScreens.generalMenuBG);
			}
			//show obj
			this.menuBackgrounds.Open();
		}

		/// <summary>
		/// hide the general menu background
		/// </summary>
		public virtual void CloseGeneralMenuBG(bool isClosed)
		{
			//close obj
			if(this.menuBackgrounds != null)
			{
				this.menuBackgrounds.Close(isClosed);
			}
		}

		/// <summary>
		/// show the general shop background
		/// </summary>
		public virtual void ShowGeneralShopBG()
		{
			if(this.shopBackgrounds == null)
			{
				this.shopBackgrounds = new UIBackgroundSettings.Instances(ORK.ShopLayouts.generalShopBG);
			}
			this.shopBackgrounds.Open();
		}

		/// <summary>
		/// hide the general shop background
		/// </summary>
		public virtual void CloseGeneralShopBG(bool isClosed)
		{
			if(this.shopBackgrounds != null)
			{
				this.shopBackgrounds.Close(isClosed);
			}
		}
		#endregion

		#region Basic
		/// <summary>
		/// update all screans
		/// </summary>
		public virtual void Tick()
		{
			// The fired changes run every frame while the game is running, whether or not any menu
			// is open.
			if(Maki.Game.Running)
			{
				//force updates
				ORK.Game.Bestiary.FireChanged();
				ORK.Game.Quests.FireChanged();
				ORK.Game.Logs.FireChanged();

				//menu blocked?
				if(ORK.Control.MenuBlocked)
				{
					//tick all curently opened menus
					for(int i=0;i<this.calledScreens.Count;i++)
					{
						//only if not paused or menu pauses the game
						if(Maki.Game.Paused == false || calledScreens[i].pauseGame)
						{
							this.calledScreens[i].Tick();
						}
					}
					if(this.calledScreens.Count > 0)
					{
						//check custom menus
						for(int i=0;i<ORK.MenuScreens.Count;i++)
						{
							//get menu
							UI.MenuScreen menu = ORK.MenuScreens.Get(i);
							//only closed and allowed menus
							if(UI.MenuStatus.Closed == menu.Status && menu.allowInMenuCall)
							{
								//update menu
								menu.Tick();
							}
						}
					}
				}
				else
				{
					//get all menus
					for(int i=0;i<ORK.MenuScreens.Count;i++)
					{
						//get menu
						UI.MenuScreen menu = ORK.MenuScreens.Get(i);
						//only if not paused or menu pauses the game
						if(Maki.Game.Paused == false || menu.pauseGame)
						{
							//update all calledScreens and closed ones
							menu.Tick();
						}
					}
				}

				//menu change
				if(ORK.MenuScreens.allowMenuChange && this.calledScreens.Count > 0)
				{
					//change prev?
					if(ORK.MenuScreens.previousMenuKey.GetButton())
					{
						// The input is reset before switching, so the same press is not read
						// again. The previous key is checked first and wins if both are held.
						ORK.MenuScreens.previousMenuKey.ResetInput();
						this.ChangeActiveMenu(-1);
					}
					//change next?
					else if(ORK.MenuScreens.nextMenuKey.GetButton())
					{
						ORK.MenuScreens.nextMenuKey.ResetInput();
						this.ChangeActiveMenu(1);
					}
				}

				//close general menu bg if set and no opened screens
				if(this.menuBackgrounds != null && this.calledScreens.Count == 0 && this.callAfterClose == null)
				{
					this.CloseGeneralMenuBG(false);
					this.CloseGeneralMenuBG(true);
				}
			}
			else
			{
				//in editor menus can be opened
				for(int i=0;i<this.calledScreens.Count;i++)
				{
					//only if not paused or menu pauses the game
					if(Maki.Game.Paused == false || calledScreens[i].pauseGame)
					{
						this.calledScreens[i].Tick();
					}
				}
				//close general menu bg if set and no opened screens
				if(this.menuBackgrounds != null && this.calledScreens.Count == 0 && this.callAfterClose == null)
				{
					this.CloseGeneralMenuBG(false);
					this.CloseGeneralMenuBG(true);
				}
			}
		}

		/// <summary>
		/// Changes the active menu.
		/// </summary>
		/// <param name="change">Change value.</param>
		public virtual void ChangeActiveMenu(int change)
		{
			// With no focused screen, focus goes to the first controllable screen in list order.
			int current = -1;
			//get current
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				if(this.calledScreens[i].IsFocused())
				{
					current = i;
					break;
				}
			}
			if(current != -1)
			{
				int index = current;
				// The index steps in the given direction and wraps at both ends. With 3 screens
				// and focus on 0, a change of -1 gives 2, and a change of 1 from 2 gives 0.
				do
				{
					//change index
					index += change;
					//underflow
					if(index < 0)
					{
						index = this.calledScreens.Count - 1;
					}
					//overflow
					else if(index >= this.calledScreens.Count)
					{
						index = 0;
					}
					// Finding a controllable screen sets current to that index, which ends the
					// loop. If none is controllable, the loop stops once it wraps back to the
					// starting screen, and focus does not change.
					if(calledScreens[index].IsControlable())
					{
						calledScreens[index].FocusFirst();
						current = index;
					}
				}
				while(index != current);
			}
			else if(this.calledScreens.Count > 0)
			{
				for(int i=0;i<this.calledScreens.Count;i++)
				{

					if(calledScreens[i].IsControlable())
					{
						calledScreens[i].FocusFirst();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gets the combatant selection part.
		/// </summary>
		/// <returns>The combatant selection part.</returns>
		/// <param name="current">Current menu reference.</param>
		public virtual UI.Parts.CombatantMenuPart GetCombatantSelectionPart(UI.MenuScreen current)
		{
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				// The passed screen is skipped, so the part always comes from another open screen.
				if(this.calledScreens[i] != current)
				{
					UI.Parts.CombatantMenuPart part = this.calledScreens[i].GetCombatantSelectionPart(false);
					if(part != null)
					{
						return part;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Get the user of the first opened default user menu screen.
		/// </summary>
		/// <returns>The menu user.</returns>
		public virtual Combatant GetMenuUser()
		{
			if(this.calledScreens.Count > 0)
			{
				// Screens are appended as they open, so index 0 is the earliest screen still open.
				return this.calledScreens[0].Combatant;
			}
			return null;
		}

		/// <summary>
		/// Get the user of the first opened shop screen
		/// </summary>
		/// <returns>The shop user.</returns>
		public virtual Combatant GetShopUser()
		{
			if(this.calledShops.Count > 0)
			{
				// Shops are appended as they open, so index 0 is the earliest shop still open.
				return this.calledShops[0].User;
			}
			return null;
		}

		/// <summary>
		/// Changes the user.
		/// </summary>
		/// <param name="user">The new menu and shop user.</param>
		/// <param name="menus">Change menu user, if <c>true</c>.</param>
		/// <param name="shops">Change shop user, if <c>true</c>.</param>
		public virtual void ChangeUser(Combatant user, bool menus, bool shops)
		{
			//all calledScreens
			if(menus)
			{
				for(int i=0;i<this.calledScreens.Count;i++)
				{
					this.calledScreens[i].Combatant = user;
				}
			}
			//all calledShops
			if(shops)
			{
				for(int i=0;i<this.calledShops.Count;i++)
				{
					this.calledShops[i].User = user;
				}
			}
		}

		/// <summary>
		/// Is this user a menu and/or shop user?
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="menus">considering the menu user, if set to <c>true</c>.</param>
		/// <param name="shops">considering the shop user, if set to <c>true</c>.</param>
		public virtual bool IsUser(Combatant user, Consider menus, Consider shops)
		{
			// Ignore skips a check. Yes requires the user to be a menu or shop user, and No
			// requires it not to be. Both checks must pass to return true.
			if(Consider.Ignore != menus)
			{
				bool isMenu = this.IsMenuUser(user);
				if((Consider.Yes == menus && !isMenu) || (Consider.No == menus && isMenu))
				{
					return false;
				}
			}
			if(Consider.Ignore != shops)
			{
				bool isShop = this.IsShopUser(user);
				if((Consider.Yes == shops && !isShop) || (Consider.No == shops && isShop))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines whether user is a menu user.
		/// </summary>
		/// <returns><c>true</c> if is menu user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public virtual bool IsMenuUser(Combatant user)
		{
			for(int i=0;i<this.calledScreens.Count;i++)
			{
				// The match is on any listed screen, not only the focused one.
				if(this.calledScreens[i].Combatant == user)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether user is a shop user.
		/// </summary>
		/// <returns><c>true</c> if is shop user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public virtual bool IsShopUser(Combatant user)
		{
			for(int i=0;i<this.calledShops.Count;i++)
			{
				if(this.calledShops[i].User == user)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets any open shop screen's currency.
		/// </summary>
		/// <returns>The used currency.</returns>
		public virtual Currency GetOpenShopCurrency()
		{
			for(int i=0;i<this.calledShops.Count;i++)
			{
				// The first shop with a currency set wins. With no shop open, or none setting a
				// currency, the currency at index 0 is the default.
				if(this.calledShops[i].Currency != null)
				{
					return this.calledShops[i].Currency;
				}
			}
			//use first one as default
			return ORK.Currencies.Get(0);
		}
		#endregion
	}
}
