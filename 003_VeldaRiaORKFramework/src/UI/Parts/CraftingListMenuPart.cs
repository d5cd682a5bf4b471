using System;
using System.Collections.Generic;

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Box displaying items, equipment and currency stored in a user's (combatant) crafting list.
	/// </summary>
	[EditorSettingInfo("Crafting List", @"Displays the items, equipment and currency added to a combatant's crafting list.
When using the crafting list for crafting, the first crafting recipe that matches the items added to the list will be used.
Either uses only known crafting recipes or checks all recipes and learns unknown recipes upon successful creation.")]
	public class CraftingListMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxDrop
	{
		/// <summary>
		/// The quantity call, defining how the quantity for any added items is selected.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Drop Quantity Selection")]
		[EditorCondition("receiveDrops", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityCall addQuantity;
		/// <summary>
		/// Close this menu screen after crafting.
		/// </summary>
		[EditorHelp("Close After Use", "Close this menu screen after crafting.", "")]
		public bool closeAfter = false;
		/// <summary>
		/// When <see cref="closeAfter"/> is enabled, don't return to earlier screens.
		/// </summary>
		[EditorHelp("Don't Return", "Don't return to previously opened menu screens when closing the screen after creating.", "")]
		[EditorCondition("closeAfter", true)]
		public bool closeAfterNoReturn = false;
		/// <summary>
		/// When <see cref="closeAfter"/> and <see cref="closeAfterNoReturn"/> are enabled, close all menu screens.
		/// </summary>
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;
		/// <summary>
		/// The UI box.
		/// </summary>
		[EditorHelp("UI Box", @"Select the UI box used to display the crafting list.

UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.
The item of an input button will be available as selected data via the selected key 'action'.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// The creation type.
		/// </summary>
		[EditorHelp("Creation Type", @"Select how new items can be created:
- Exact: The items in the crafting list must match the crafting recipe's ingredients and their quantities.
- Exact Order: The items in the crafting list must match the crafting recipe's ingredients in the same order and quantities the ingredients are defined.
- One: Uses the first crafting recipe possible with the added items.
- Multi: Uses as many crafting recipes as possible with the added items.", "")]
		[EditorSeparator]
		public CraftingListCreationType creationType = CraftingListCreationType.Exact;
		/// <summary>
		/// Items not used during creation will be consumed (lost).
		/// </summary>
		[EditorHelp("Consume Unused", @"Items not used by crafting recipes will be consumed (i.e. they're lost).
If disabled, unused items will be returned to the user's inventory.", "")]
		public bool consumeUnused = false;
		/// <summary>
		/// Only crafting recipes that are already known will be checked.
		/// </summary>
		[EditorHelp("Only Known Recipes", @"Only crafting recipes that are already known will be checked.
If disabled, all crafting recipes will be checked. An unknown recipe will be learned when it was used successfully.", "")]
		public bool onlyKnownRecipes = false;
		/// <summary>
		/// Items, equipment and currency can be dropped on the box to add them to the crafting list.
		/// </summary>
		[EditorHelp("Receive Drops", "Items, equipment and currency can be dropped on the crafting list box to add items to the list.", "")]
		public bool receiveDrops = false;
		/// <summary>
		/// Show a title in the name container of the UI box.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// The title content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		/// <summary>
		/// The headers displayed above the choices.
		/// </summary>
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();
		/// <summary>
		/// The buttons to add to the choices.
		/// </summary>
		[EditorArray("Add Menu Item", "Adds a menu item.", "", "Remove", "Removes this menu item.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Menu Item", "Define the content and action of this menu item.", "" })]
		public CraftingListMenuItem[] button = new CraftingListMenuItem[0];

		/// <summary>
		/// A null box means the part is closed. It is set in Show and cleared in BoxClosed or by an
		/// immediate close.
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// The UI box input contents.
		/// </summary>
		protected List<UIButtonInputContent> choices;
		/// <summary>
		/// The actions.
		/// </summary>
		protected List<int> actions;
		/// <summary>
		/// The items.
		/// </summary>
		protected List<IShortcut> items;
		/// <summary>
		/// The currently selected index.
		/// </summary>
		protected int current = 0;

		/// <summary>
		/// Returns if this screen part is opened.
		/// </summary>
		/// <value>If the screen part is opened.</value>
		public override bool IsOpened { get { return this.box != null && this.box.IsOpen; } }
		/// <summary>
		/// Returns if this screen part is closed.
		/// </summary>
		/// <value>If the screen part is closed.</value>
		public override bool IsClosed { get { return this.box == null; } }
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VeldaRia.ORKFramework.UI.Parts.CraftingListMenuPart"/> is controlable.
		/// </summary>
		/// <value><c>true</c> if controlable; otherwise, <c>false</c>.</value>
		public override bool Controlable
		{
			// This reports whether the box is open, not the box's own controllable flag. Setting
			// the value while no box exists does nothing.
			get { return this.IsOpened; }
			set
			{
				if(this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Tick the specified box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			for(int i = 0; i < this.button.Length; i++)
			{
				// Only buttons with a key assigned are checked. The first pressed key wins and
				// consumes the tick.
				if(this.button[i].useKey && this.button[i].key.GetButton(origin, this.InputID))
				{
					// The button's array index is used as the choice index.
					this.InputAccepted(origin, i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tick the specified box, while unfocused.
		/// </summary>
		/// <param name="origin">The origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Tick the specified box, while not controlable.
		/// </summary>
		/// <param name="origin">The origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the box is opened.
		/// </summary>
		/// <param name="origin">The origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Close the screen part.
		/// </summary>
		/// <param name="closeImmediately">Close immediately.</param>
		public override void Close(bool closeImmediately)
		{
			if(this.screen != null && this.screen.Combatant != null)
			{
				// The subscription is removed and the crafting list is cleared, so list contents
				// never outlast the menu.
				this.screen.Combatant.Inventory.Crafting.CraftingListChanged -= this.MarkRefresh;
				ORK.Access.Inventory.ClearCraftingList(this.screen.Combatant);
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					// Detaching control and nulling the box here makes IsClosed true at once. The
					// delayed path below leaves the box set until BoxClosed clears it.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close();
				}
			}
		}

		/// <summary>
		/// Checks if close after use is active and closes the screen accordingly.
		/// </summary>
		public void CloseAfterUse()
		{
			if(this.closeAfter)
			{
				// Clearing the screen before closing it keeps the menu from returning to earlier
				// screens.
				if(this.closeAfterNoReturn)
				{
					if(this.closeAfterAll)
					{
						// This closes every open menu screen, not just this one.
						ORK.Menu.CloseAllMenus(true);
					}
					else
					{
						this.screen.Clear();
						this.screen.Close();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
		}

		/// <summary>
		/// Called from the origin box when it's closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Only the box owned by this part triggers cleanup, so other boxes closing are
			// ignored.
			if(this.box == origin)
			{
				if(this.screen != null && this.screen.Combatant != null)
				{
					// This repeats the cleanup from Close, because the box can close without going
					// through Close. Removing a handler that is not subscribed has no effect.
					this.screen.Combatant.Inventory.Crafting.CraftingListChanged -= this.MarkRefresh;
					ORK.Access.Inventory.ClearCraftingList(this.screen.Combatant);
				}
				this.box = null;
			}
		}

		/// <summary>
		/// Called when the box received focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Focus on another box does not update the description.
			if(this.box == origin)
			{
				this.ShowDescription(origin);
			}
		}

		/// <summary>
		/// Called when the box lost focused.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Focus on first visible element.
		/// </summary>
		/// <returns><c>true</c>, if it's focused, <c>false</c> otherwise.</returns>
		public override bool FocusFirst()
		{
			if(this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if a element has focus.
		/// </summary>
		/// <returns><c>true</c>, if focused, <c>false</c> otherwise.</returns>
		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused;
		}

		/// <summary>
		/// Out of box clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Determines whether the ok button is visible for the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <returns><c>true</c> if ok button is visible for the specified origin; otherwise, <c>false</c>.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether ok button is active for the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <returns><c>true</c> if ok button is active for the specified origin; otherwise, <c>false</c>.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Accepted the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// The box's current selection is treated as the accepted input.
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Determines whether the cancel button is visible for the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <returns><c>true</c> if cancel button is visible for the specified origin; otherwise, <c>false</c>.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether cancel button is active for the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <returns><c>true</c> if cancel button is active for the specified origin; otherwise, <c>false</c>.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Canceled the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if(this.box == origin)
			{
				// The cancel sound plays and the whole screen closes, but only for this part's own
				// box.
				origin.BoxSettings.Audio.PlayCancel();
				this.screen.Close();
			}
		}

		/// <summary>
		/// Inputs the accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Input from other boxes, or an index outside the current choices, is ignored.
			if(this.box == origin && this.choices != null && index >= 0 && index < this.choices.Count)
			{
				this.current = index;
				// The actions list runs parallel to choices, one entry per input. Negative values
				// are commands: -1 closes the screen, -2 crafts from the list and -3 clears it.
				// Values of 0 or more are indexes into items.
				if(this.actions[this.current] == -1)
				{
					this.screen.Close();
				}
				else if(this.actions[this.current] == -2)
				{
					// When the screen will close after crafting, no refresh callback is passed, so
					// a box that is about to close is not rebuilt. Otherwise MarkRefresh rebuilds
					// the list once crafting has changed it.
					ORK.Access.Inventory.CreateFromCraftingList(this.screen.Combatant, this.creationType, this.consumeUnused, this.onlyKnownRecipes, this.closeAfter ? null : this.MarkRefresh);
					// Closing is decided by the close-after settings, and it happens only after
					// crafting has been requested.
					this.CloseAfterUse();
				}
				else if(this.actions[this.current] == -3)
				{
					ORK.Access.Inventory.ClearCraftingList(this.screen.Combatant);
				}
				else if(this.items != null && this.actions[this.current] >= 0 && this.actions[this.current] < this.items.Count)
				{
					ORK.Access.Inventory.RemoveFromCraftingList(this.screen.Combatant, this.items[this.actions[this.current]]);
				}
			}
		}

		/// <summary>
		/// Inputs the selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin && this.choices != null && index >= 0 && index < this.choices.Count)
			{
				this.current = index;
				// The description is updated only while the box has focus, so selecting in an
				// unfocused box just moves the index.
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
			}
		}

		/// <summary>
		/// Drops the received.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			if(this.receiveDrops && this.box == origin && this.screen.Combatant != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				// Only inventory shortcuts are accepted; any other dragged content is declined.
				if(ShortcutHelper.IsInventoryShortcut(wrapper.Shortcut))
				{
					Currency currency = ORK.Currencies.Get(0);
					// The dropped shortcut's own quantity is the starting value, and the user's
					// inventory count is the upper limit. The first currency is passed as the
					// currency context. The chosen amount is handed to the crafting list's add
					// delegate.
					this.addQuantity.Call(new QuantityData(this.screen.Combatant, this.screen.pauseGame, null, wrapper.Shortcut, wrapper.Shortcut.Quantity, wrapper.User.Inventory.GetCount(wrapper.Shortcut), currency, wrapper.User.Inventory.GetCurrency(currency), QuantitySelectionMode.Give, this.screen.Combatant.Inventory.Crafting.AddCraftingItemDelegate, null, null));
					// This returns true once the quantity selection has started, which is before
					// anything is actually added to the list.
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the description.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if(this.box == origin)
			{
				// An out-of-range selection clears the description instead of showing a stale one.
				if(this.choices != null && this.current >= 0 && this.current < this.choices.Count)
				{
					this.screen.ShowDescription(this.choices[this.current], this.GetSelectedItem(), box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
		}

        /// <summary>
        /// Shows the first description.
        /// </summary>
        /// <returns><c>true</c>, if the description was showed, <c>false</c> otherwise.</returns>
        public override bool ShowFirstDescription()
        {
            // A description is shown only while the box is focused and items have been loaded.
            if (this.box != null && this.box.IsFocused && this.items != null && this.current >= 0 && this.current < this.choices.Count)
            {
                this.ShowDescription(this.box);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <returns>The item.</returns>
        protected IShortcut GetSelectedItem()
		{
			// Command buttons have negative actions, so they yield no item and the method returns
			// null.
			if (this.items != null && this.current >= 0 && this.current < this.actions.Count)
			{
				int action = this.actions[this.current];
				if (action >= 0 && action < this.items.Count)
				{
					return this.items[action];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the items of the crafting list.
		/// </summary>
		/// <value>The items.</value>
		public virtual List<IShortcut> Items
		{
			get { return this.items; }
		}

		/// <summary>
		/// Refresh this screen part.
		/// </summary>
		public override void Refresh()
		{
			// The pending refresh flag is cleared before rebuilding.
			this.markRefresh = false;
			this.Show();
		}

		/// <summary>
		/// Show the screen part of the specified screen.
		/// </summary>
		/// <param name="s">S.</param>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			// Each call adds a subscription, which Close, BoxClosed or ChangeCombatant removes
			// again.
			this.screen.Combatant.Inventory.Crafting.CraftingListChanged += this.MarkRefresh;
			// The selection restarts at the first input and the item list is rebuilt, because the
			// combatant may have changed.
			this.current = 0;
			this.items = null;
			this.Show();
		}

		/// <summary>
		/// Shows the box.
		/// </summary>
		public void Show()
		{
			// This flag is raised only while the box is being rebuilt, and it is lowered again at
			// the end of Show.
			this.blockMarkRefresh = true;

			this.choices = new List<UIButtonInputContent>();
			this.actions = new List<int>();
			// The items must be fetched before the buttons build their content, because GetContent
			// receives this part and can read Items.
			this.items = this.screen.Combatant.Inventory.Crafting.GetCraftingItemList();
			// An open box is reused and only its content is replaced. A box that is closing or
			// already closed is dropped, and a new one is created.
			if (this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if (this.box != null)
			{
				for (int i = 0; i < this.button.Length; i++)
				{
					this.button[i].settings.GetContent(this, this.choices, this.actions);
				}
				
				// UI box schematics run with the menu's combatant as their starting object.
				this.box.SchematicContext = screen.Combatant;
				this.box.SetContent(this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null, this.screen.GetUserContent(this.message.GetContent()));
				this.box.SetHeaderContent(this.headers.GetContent());
				this.box.SetInputs<UIButtonInputContent>(this.choices);
				// The previous selection index is kept across rebuilds, for example after removing
				// an entry.
				this.box.SelectedIndex = this.current;
				this.box.Open();
			}

			this.blockMarkRefresh = false;
		}

		/// <summary>
		/// Changes the current combatant.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			if(old != null)
			{
				old.Inventory.Crafting.CraftingListChanged -= this.MarkRefresh;
				// The old combatant stops notifying this part, and its crafting list is emptied.
				ORK.Access.Inventory.ClearCraftingList(old);
			}
			if (this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.Crafting.CraftingListChanged += this.MarkRefresh;
				ORK.Access.Inventory.ClearCraftingList(this.screen.Combatant);
			}
		}
	}
}
