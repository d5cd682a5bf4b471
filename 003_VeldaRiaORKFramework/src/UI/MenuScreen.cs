using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A menu screen: a set of menu parts (e.g. inventory, equipment, description) shown for a user (combatant).
	/// Menu screens are opened by call keys, menu items, HUD clicks or schematics and managed by the menu handler.
	/// </summary>
	public class MenuScreen : UIBaseLayout
	{
		/// <summary>
		/// The name of the menu screen.
		/// </summary>
		[EditorHelp("Name", "The name of the menu screen.", "")]
		public string name = "";

		/// <summary>
		/// The game is paused while the menu screen is opened.
		/// </summary>
		[EditorHelp("Pause Game", "The game is paused while the menu screen is opened.", "")]
		[EditorFoldout("Base Settings", "Base settings of the menu screen.", "")]
		public bool pauseGame = true;

		/// <summary>
		/// The menu screen is the only opened menu screen.
		/// </summary>
		[EditorHelp("Single Screen", "Other menu screens are closed when this menu screen is opened.", "")]
		public bool singleScreen = false;

		/// <summary>
		/// The menu screen can be called while other menu screens are opened.
		/// </summary>
		[EditorHelp("Allow In Menu Call", "The menu screen can be called by its call key while other menu screens are opened.", "")]
		public bool allowInMenuCall = false;

		/// <summary>
		/// Remember the selections when reopening the menu screen.
		/// </summary>
		[EditorHelp("Remember Selection", "The selections of the menu parts are remembered when the menu screen is opened again.", "")]
		public bool rememberSelection = true;

		/// <summary>
		/// Only a living combatant becomes the user of the menu screen.
		/// </summary>
		[EditorHelp("Alive User", "Only a combatant that isn't dead can be the user of the menu screen, " +
			"dead combatants are skipped when the user is set.", "")]
		public bool aliveUser = true;

		/// <summary>
		/// The menu screen plays its own music.
		/// </summary>
		[EditorHelp("Own Music", "The menu screen plays its own music.\n" +
			"Menu screens called from this menu screen won't resume the previous music.", "")]
		public bool ownMusic = false;

		/// <summary>
		/// Use a call key to open the menu screen.
		/// </summary>
		[EditorHelp("Use Call Key", "The menu screen is opened by a call key.", "")]
		[EditorSeparator]
		public bool useCallKey = false;

		/// <summary>
		/// The call key of the menu screen.
		/// </summary>
		[EditorCondition("useCallKey", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public AudioInputSelection callKey;

		/// <summary>
		/// The sorting options of the menu screen.
		/// </summary>
		[EditorFoldout("Sorting Options", "Optionally use sorting options to sort the content of the menu screen.", "")]
		[EditorEndFoldout]
		public SortingOptionSettings sorting = new SortingOptionSettings();

		/// <summary>
		/// The menu parts of the menu screen.
		/// </summary>
		[EditorArray("Add Menu Part", "Adds a menu part.", "",
			"Remove", "Removes this menu part.", "", isCopy = true, isMove = true)]
		public BaseMenuPart[] part = new BaseMenuPart[0];


		// runtime
		/// <summary>
		/// The user of the menu screen.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// The open status of the menu screen.
		/// </summary>
		protected MenuStatus status = MenuStatus.Closed;

		/// <summary>
		/// The menu screen that opened this menu screen (shown again when this one closes).
		/// </summary>
		protected MenuScreen parentScreen;

		/// <summary>
		/// Used when the menu screen closed (e.g. to show another menu screen).
		/// </summary>
		protected IMenuCallOnClose callOnClose;

		/// <summary>
		/// The schematic waiting for the menu screen to close.
		/// </summary>
		protected Schematic schematic;

		/// <summary>
		/// The starter notified when the menu screen closes (e.g. the shop that called an inventory exchange).
		/// </summary>
		protected ISchematicStarter starter;

		/// <summary>
		/// The index of the current sorting option.
		/// </summary>
		protected int sortingIndex = 0;

		/// <summary>
		/// The current sorting is inverted.
		/// </summary>
		protected bool invertSorting = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public MenuScreen() : base()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="name">The name of the menu screen.</param>
		public MenuScreen(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/
		/// <summary>
		/// Gets or sets the user of the menu screen.
		/// Changing the user of an opened menu screen updates its menu parts.
		/// </summary>
		public virtual Combatant Combatant
		{
			get
			{
				return this.combatant;
			}
			set
			{
				if (this.combatant != value)
				{
					Combatant old = this.combatant;
					this.combatant = value;
					if (MenuStatus.Closed != this.status)
					{
						for (int i = 0; i < this.part.Length; i++)
						{
							this.part[i].ChangeCombatant(old);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the open status of the menu screen.
		/// </summary>
		public virtual MenuStatus Status
		{
			get
			{
				return this.status;
			}
		}

		/// <summary>
		/// Gets the menu screen that opened this menu screen.
		/// </summary>
		public virtual MenuScreen ParentScreen
		{
			get
			{
				return this.parentScreen;
			}
		}

		/// <summary>
		/// Gets the input ID of the menu screen (the one of its user).
		/// </summary>
		public virtual int InputID
		{
			get
			{
				return this.combatant != null ? this.combatant.InputID : Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Gets if the selections are remembered when reopening the menu screen.
		/// </summary>
		public virtual bool RememberSelection
		{
			get
			{
				return this.rememberSelection;
			}
		}


		/*
		============================================================================
		Show and close
		============================================================================
		*/
		/// <summary>
		/// Shows the menu screen.
		/// </summary>
		public virtual void Show()
		{
			if (MenuStatus.Closed == this.status &&
				ORK.Menu.CheckSingleScreen(this))
			{
				if (this.combatant == null)
				{
					this.combatant = ORK.Game.ActiveGroup.Leader;
				}
				ORK.Menu.AddScreen(this);
				this.status = MenuStatus.Opening;
				for (int i = 0; i < this.part.Length; i++)
				{
					this.part[i].Show(this);
				}
				this.status = MenuStatus.Opened;
				this.FocusFirst();
			}
		}

		/// <summary>
		/// Shows the menu screen, called from another menu screen (shown again when this one closes).
		/// </summary>
		/// <param name="origin">The menu screen calling this menu screen.</param>
		public virtual void Show(MenuScreen origin)
		{
			if (origin != this)
			{
				this.parentScreen = origin;
			}
			this.Show();
		}

		/// <summary>
		/// Shows the menu screen, the schematic continues when it closes.
		/// </summary>
		/// <param name="schematic">The waiting schematic.</param>
		public virtual void Show(Schematic schematic)
		{
			this.schematic = schematic;
			this.Show();
		}

		/// <summary>
		/// Shows the menu screen.
		/// </summary>
		/// <param name="keepSchematic">Keep a schematic waiting for the menu screen, else nothing waits for it.</param>
		public virtual void Show(bool keepSchematic)
		{
			if (!keepSchematic)
			{
				this.schematic = null;
			}
			this.Show();
		}

		/// <summary>
		/// Shows the menu screen with inventory exchange parts between two inventories.
		/// </summary>
		/// <param name="starter">Notified (or continued, for a schematic) when the menu screen closes.</param>
		/// <param name="inventory">The first inventory.</param>
		/// <param name="inventory2">The second inventory.</param>
		public virtual void ShowInventoryExchange(object starter, IInventoryExchange inventory, IInventoryExchange inventory2)
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i] is InventoryExchangeMenuPart)
				{
					((InventoryExchangeMenuPart)this.part[i]).Init(inventory, inventory2);
				}
			}
			if (starter is Schematic)
			{
				this.schematic = (Schematic)starter;
			}
			else
			{
				this.starter = starter as ISchematicStarter;
			}
			this.Show();
		}

		/// <summary>
		/// Closes the menu screen.
		/// </summary>
		public virtual void Close()
		{
			this.Close(false);
		}

		/// <summary>
		/// Closes the menu screen and uses something after closing (e.g. shows another menu screen).
		/// </summary>
		/// <param name="callOnClose">Used after closing.</param>
		public virtual void Close(IMenuCallOnClose callOnClose)
		{
			this.callOnClose = callOnClose;
			this.Close(false);
		}

		/// <summary>
		/// Closes the menu screen immediately.
		/// </summary>
		public virtual void CloseImmediate()
		{
			this.Close(true);
		}

		/// <summary>
		/// Closes the menu screen.
		/// Afterwards, the close call, the parent menu screen, the waiting schematic and the starter are used.
		/// </summary>
		/// <param name="immediately">Close the UI boxes immediately.</param>
		protected virtual void Close(bool immediately)
		{
			if (MenuStatus.Closed != this.status)
			{
				for (int i = 0; i < this.part.Length; i++)
				{
					this.part[i].Close(immediately);
				}
				this.status = MenuStatus.Closed;
				ORK.Menu.RemoveScreen(this);
				ORK.Menu.AllClosedSelectionReset();

				IMenuCallOnClose tmpCall = this.callOnClose;
				MenuScreen tmpParent = this.parentScreen;
				Schematic tmpSchematic = this.schematic;
				ISchematicStarter tmpStarter = this.starter;
				this.callOnClose = null;
				this.parentScreen = null;
				this.schematic = null;
				this.starter = null;

				if (tmpCall != null)
				{
					tmpCall.Use(this);
				}
				else if (tmpParent != null)
				{
					tmpParent.Show();
				}
				if (tmpSchematic != null)
				{
					tmpSchematic.Continue();
				}
				if (tmpStarter != null)
				{
					tmpStarter.SchematicFinished(null);
				}
			}
		}

		/// <summary>
		/// Closes the menu screen outside of play mode (no calls after closing).
		/// </summary>
		public virtual void EditorClose()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				this.part[i].Close(true);
			}
			this.status = MenuStatus.Closed;
			this.Clear(true);
		}

		/// <summary>
		/// Clears what is used after closing (close call and parent menu screen),
		/// so closing doesn't go back to the menu screen that opened it.
		/// </summary>
		public virtual void Clear()
		{
			this.Clear(false);
		}

		/// <summary>
		/// Clears what is used after closing (close call, parent menu screen and optionally the waiting schematic).
		/// </summary>
		/// <param name="clearSchematic">Also clear the waiting schematic and starter.</param>
		public virtual void Clear(bool clearSchematic)
		{
			this.callOnClose = null;
			this.parentScreen = null;
			if (clearSchematic)
			{
				this.schematic = null;
				this.starter = null;
			}
		}

		/// <summary>
		/// Closes other menu screens that are still opening, before this menu screen opens.
		/// </summary>
		public virtual void CloseScreensOpening()
		{
			for (int i = 0; i < ORK.MenuScreens.Count; i++)
			{
				MenuScreen screen = ORK.MenuScreens.Get(i);
				if (screen != this && MenuStatus.Opening == screen.Status)
				{
					screen.CloseImmediate();
				}
			}
		}

		/// <summary>
		/// Resets the selections of the menu parts when all menu screens are closed and selections aren't remembered.
		/// </summary>
		public virtual void AllClosedResetSelections()
		{
			if (!this.rememberSelection)
			{
				for (int i = 0; i < this.part.Length; i++)
				{
					this.part[i].ResetSelection();
				}
			}
		}


		/*
		============================================================================
		Tick and focus
		============================================================================
		*/
		/// <summary>
		/// Ticks the menu screen: a closed menu screen checks its call key, an opened one refreshes its marked menu parts.
		/// </summary>
		public virtual void Tick()
		{
			if (MenuStatus.Closed == this.status)
			{
				if (this.useCallKey && this.callKey != null &&
					this.callKey.GetButton(this.InputID))
				{
					this.Show();
				}
			}
			else if (MenuStatus.Opened == this.status)
			{
				if (this.sorting.ChangeSorting(this.InputID, ref this.sortingIndex))
				{
					this.SortingChanged();
				}
				for (int i = 0; i < this.part.Length; i++)
				{
					if (this.part[i].IsMarkedRefresh)
					{
						this.part[i].Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Checks if a menu part of the menu screen is focused.
		/// </summary>
		/// <returns><c>true</c> if focused.</returns>
		public virtual bool IsFocused()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i].IsFocused())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a menu part of the menu screen can be controlled.
		/// </summary>
		/// <returns><c>true</c> if controlable.</returns>
		public virtual bool IsControlable()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i].Controlable)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Focuses the first menu part that can be focused.
		/// </summary>
		/// <returns><c>true</c> if a menu part was focused.</returns>
		public virtual bool FocusFirst()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i].FocusFirst())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Marks all menu parts to be refreshed.
		/// </summary>
		public virtual void MarkRefresh()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				this.part[i].MarkRefresh();
			}
		}


		/*
		============================================================================
		Content
		============================================================================
		*/
		/// <summary>
		/// Replaces the user text codes of a content with the menu screen's user.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns>The content.</returns>
		public virtual UIContent GetUserContent(UIContent content)
		{
			if (content != null && this.combatant != null)
			{
				content.ReplaceContent(this.combatant, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
					"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			}
			return content;
		}

		/// <summary>
		/// Shows a description in the description menu parts.
		/// </summary>
		/// <param name="button">The selected button (or <c>null</c>).</param>
		/// <param name="content">The selected content (or <c>null</c>).</param>
		/// <param name="source">The UI box of the selection (or <c>null</c>).</param>
		public virtual void ShowDescription(UIInputContent button, IContent content, IUIBox source)
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i] is DescriptionMenuPart)
				{
					((DescriptionMenuPart)this.part[i]).Show(button, content, source);
				}
			}
		}

		/// <summary>
		/// Shows a comparison in the comparison menu parts.
		/// </summary>
		/// <param name="currentContent">The current content (e.g. the equipped equipment).</param>
		/// <param name="selectedContent">The selected content.</param>
		public virtual void ShowComparison(IContent currentContent, IContent selectedContent)
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i] is ComparisonMenuPart)
				{
					((ComparisonMenuPart)this.part[i]).Show(currentContent, selectedContent);
				}
			}
		}

		/// <summary>
		/// Gets the combatant menu part used to select combatants.
		/// </summary>
		/// <param name="checkOtherScreens">Also check the other opened menu screens.</param>
		/// <returns>The combatant menu part, or <c>null</c>.</returns>
		public virtual CombatantMenuPart GetCombatantSelectionPart(bool checkOtherScreens)
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				if (this.part[i] is CombatantMenuPart)
				{
					return (CombatantMenuPart)this.part[i];
				}
			}
			return checkOtherScreens ? ORK.Menu.GetCombatantSelectionPart(this) : null;
		}


		/*
		============================================================================
		Sorting
		============================================================================
		*/
		/// <summary>
		/// Gets the current sorting option, or <c>null</c>.
		/// </summary>
		/// <returns>The sorting option.</returns>
		public virtual SortOption GetCurrentSorting()
		{
			if (this.sortingIndex >= 0 && this.sortingIndex < this.sorting.sortOption.Length)
			{
				return this.sorting.sortOption[this.sortingIndex];
			}
			return null;
		}

		/// <summary>
		/// Sorts a list with the current sorting option, or the sorter of the menu part if the default option is used.
		/// </summary>
		/// <typeparam name="T">The type of the listed content.</typeparam>
		/// <param name="sorter">The sorter of the menu part (or <c>null</c>).</param>
		/// <param name="list">The list.</param>
		public virtual void Sort<T>(AdvancedContentSorter sorter, ref List<T> list) where T : IContent
		{
			SortOption option = this.GetCurrentSorting();
			if (option != null && !option.isDefault && option.sorter != null)
			{
				option.sorter.Sort(this.combatant, ref list, this.invertSorting);
			}
			else if (sorter != null)
			{
				sorter.Sort(this.combatant, ref list, this.invertSorting);
			}
		}

		/// <summary>
		/// Called when the sorting changed, the menu parts are informed.
		/// </summary>
		public virtual void SortingChanged()
		{
			for (int i = 0; i < this.part.Length; i++)
			{
				this.part[i].SortingChanged();
			}
		}
	}

	/// <summary>
	/// The open status of a menu screen.
	/// </summary>
	public enum MenuStatus
	{
		/// The menu screen is closed.
		Closed,
		/// The menu screen is opening.
		Opening,
		/// The menu screen is opened.
		Opened
	}
}
