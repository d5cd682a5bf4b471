using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The battle menu of a combatant while it's used: the shown entries, the sub menus opened
	/// on top of each other, target and grid selections and the actions chosen through it. The
	/// entries (or the targets of a target selection) are shown in the battle menu's UI box,
	/// accepting an input of the box accepts its entry (or target).
	/// </summary>
	public class ActiveBattleMenu : IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// The game object of the raycast cursor.
		/// </summary>
		public GameObject raycastCursorInstance;

		/// <summary>
		/// The UI the target selection was started from (e.g. a dragged shortcut).
		/// </summary>
		public IUIBase targetOriginUI;

		/// <summary>
		/// The owner of the battle menu.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The battle menu settings shown by another battle menu entry, <c>null</c> for the
		/// owner's own battle menu.
		/// </summary>
		protected BattleMenu otherSettings;

		/// <summary>
		/// The entries currently shown.
		/// </summary>
		protected List<BMItem> items = new List<BMItem>();

		/// <summary>
		/// The current mode.
		/// </summary>
		protected BattleMenuMode mode = BattleMenuMode.None;

		/// <summary>
		/// The selected entry's index.
		/// </summary>
		protected int index = 0;

		/// <summary>
		/// The battle menu is open.
		/// </summary>
		protected bool isOpen = false;

		/// <summary>
		/// The previous menus (for going back).
		/// </summary>
		protected Stack<StoredMenu> stack = new Stack<StoredMenu>();

		/// <summary>
		/// The action of the current target selection.
		/// </summary>
		protected BaseAction rayAction;

		/// <summary>
		/// The targets of the current target selection.
		/// </summary>
		protected List<Combatant> targets = new List<Combatant>();

		/// <summary>
		/// The cell of a grid examine/move/orientation selection.
		/// </summary>
		protected BattleGridCellComponent selectionCell;

		/// <summary>
		/// The shortcut of a grid move/orientation selection.
		/// </summary>
		protected IShortcut selectionShortcut;

		/// <summary>
		/// The battle menu reopens when a grid selection ends.
		/// </summary>
		protected bool reopenAfterSelection = false;

		/// <summary>
		/// The target highlight of the battle menu.
		/// </summary>
		protected TargetHighlight targetHighlight = new TargetHighlight();

		/// <summary>
		/// The before action settings of the current target selection.
		/// </summary>
		protected BattleMenuTargetBeforeActionSettings beforeActionSettings;

		/// <summary>
		/// The UI box showing the entries or targets, <c>null</c> while none is shown.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// A stored menu (entries, mode and selection).
		/// </summary>
		protected class StoredMenu
		{
			/// <summary>
			/// The entries.
			/// </summary>
			public List<BMItem> items;

			/// <summary>
			/// The mode.
			/// </summary>
			public BattleMenuMode mode;

			/// <summary>
			/// The selected index.
			/// </summary>
			public int index;

			/// <summary>
			/// The parent type (e.g. ability type ID).
			/// </summary>
			public int parentType;

			/// <summary>
			/// Stores a menu.
			/// </summary>
			public StoredMenu(List<BMItem> items, BattleMenuMode mode, int index, int parentType)
			{
				this.items = items;
				this.mode = mode;
				this.index = index;
				this.parentType = parentType;
			}
		}

		/// <summary>
		/// Creates the battle menu of a combatant.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public ActiveBattleMenu(Combatant owner)
		{
			this.owner = owner;
			this.CurrentParentType = -1;
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/

		/// <summary>
		/// The owner of the battle menu.
		/// </summary>
		public Combatant Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// The combatant commanding the owner (the owner's menu is used by another combatant),
		/// <c>null</c> if the owner uses its own menu.
		/// </summary>
		public Combatant CommandedBy
		{
			get;
			set;
		}

		/// <summary>
		/// The ID of the type (e.g. ability or item type) whose sub menu is shown, -1 for none.
		/// </summary>
		public int CurrentParentType
		{
			get;
			set;
		}

		/// <summary>
		/// The battle menu settings used: the owner's class battle menu for the current battle
		/// system, or the battle system's battle menu.
		/// </summary>
		public virtual BattleMenu Settings
		{
			get
			{
				if (this.otherSettings != null)
				{
					return this.otherSettings;
				}
				BattleMenuSelection selection = this.owner.Class.GetBattleMenu();
				if (selection != null)
				{
					for (int i = 0; i < selection.battleSystem.Length; i++)
					{
						if (selection.battleSystem[i].battleSystem.StoredAsset != null &&
							selection.battleSystem[i].battleSystem.StoredAsset.Settings == ORK.Battle.System &&
							selection.battleSystem[i].battleMenu.StoredAsset != null)
						{
							return selection.battleSystem[i].battleMenu.StoredAsset.Settings;
						}
					}
					if (!this.owner.Battle.InBattle && selection.ownFieldMenu &&
						selection.fieldBattleMenu.StoredAsset != null)
					{
						return selection.fieldBattleMenu.StoredAsset.Settings;
					}
					if (selection.ownDefaultMenu && selection.defaultBattleMenu.StoredAsset != null)
					{
						return selection.defaultBattleMenu.StoredAsset.Settings;
					}
				}
				if (ORK.Battle.System != null && ORK.Battle.System.battleMenu != null &&
					ORK.Battle.System.battleMenu.StoredAsset != null)
				{
					return ORK.Battle.System.battleMenu.StoredAsset.Settings;
				}
				return null;
			}
		}

		/// <summary>
		/// The before action settings of the current target selection, <c>null</c> if none.
		/// </summary>
		public BattleMenuTargetBeforeActionSettings BeforeActionSettings
		{
			get { return this.beforeActionSettings; }
			set { this.beforeActionSettings = value; }
		}

		/// <summary>
		/// The target highlight of the battle menu.
		/// </summary>
		public TargetHighlight TargetHighlight
		{
			get { return this.targetHighlight; }
		}

		/// <summary>
		/// The battle menu is open.
		/// </summary>
		public bool IsOpen
		{
			get { return this.isOpen; }
		}

		/// <summary>
		/// The current mode.
		/// </summary>
		public BattleMenuMode Mode
		{
			get { return this.mode; }
		}

		/// <summary>
		/// The entries currently shown.
		/// </summary>
		public List<BMItem> Items
		{
			get { return this.items; }
		}

		/// <summary>
		/// The action of the current target selection (raycast targeting).
		/// </summary>
		public BaseAction RayAction
		{
			get { return this.rayAction; }
		}

		/// <summary>
		/// A selection is running that ticks on its own (target or grid selection).
		/// </summary>
		public bool IsSpecialTick
		{
			get
			{
				return BattleMenuMode.Target == this.mode ||
					BattleMenuMode.GridMove == this.mode ||
					BattleMenuMode.GridOrientation == this.mode ||
					BattleMenuMode.GridExamine == this.mode;
			}
		}


		/*
		============================================================================
		Show
		============================================================================
		*/

		/// <summary>
		/// Shows the battle menu.
		/// </summary>
		/// <param name="reset">Shows the root entries, otherwise the current entries are shown again.</param>
		public virtual void Show(bool reset)
		{
			if (reset || this.items.Count == 0 || BattleMenuMode.None == this.mode)
			{
				this.stack.Clear();
				this.CurrentParentType = -1;
				BattleMenu settings = this.Settings;
				this.items = settings != null ? settings.GetItems(this.owner) : new List<BMItem>();
				this.mode = BattleMenuMode.List;
				this.index = 0;
			}
			this.Open();
		}

		/// <summary>
		/// Shows the root entries of the battle menu again.
		/// </summary>
		public virtual void ShowReset()
		{
			this.otherSettings = null;
			this.Show(true);
		}

		/// <summary>
		/// Shows entries as a sub menu; the current entries are stored for going back.
		/// </summary>
		/// <param name="items">The entries.</param>
		/// <param name="index">The selected index.</param>
		/// <param name="mode">The mode of the sub menu.</param>
		public virtual void Show(List<BMItem> items, int index, BattleMenuMode mode)
		{
			if (this.items.Count > 0 && BattleMenuMode.None != this.mode)
			{
				this.stack.Push(new StoredMenu(this.items, this.mode, this.index, this.CurrentParentType));
			}
			this.items = items;
			this.index = index;
			this.mode = mode;
			this.Open();
		}

		/// <summary>
		/// Shows the root entries of another battle menu.
		/// </summary>
		/// <param name="battleMenu">The battle menu.</param>
		public virtual void ShowOther(BattleMenu battleMenu)
		{
			if (battleMenu != null)
			{
				List<BMItem> list = battleMenu.GetItems(this.owner);
				this.otherSettings = battleMenu;
				this.Show(list, 0, BattleMenuMode.List);
			}
		}

		/// <summary>
		/// Opens the battle menu and checks the entries' active states.
		/// </summary>
		protected virtual void Open()
		{
			this.isOpen = true;
			for (int i = 0; i < this.items.Count; i++)
			{
				this.items[i].InitContent(this.owner);
				this.items[i].ActiveCheck(this.owner);
			}
			if (this.index >= 0 && this.index < this.items.Count)
			{
				this.items[this.index].Selected(this.owner);
			}
			this.ShowBox();
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// Closes the battle menu.
		/// </summary>
		public virtual void Close()
		{
			this.StopTargetSelection();
			this.isOpen = false;
			this.CloseBox();
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// Shows the entries (in a target selection the targets) as the inputs of the battle menu's
		/// UI box, creating and opening the box if none is open.
		/// </summary>
		protected virtual void ShowBox()
		{
			BattleMenu settings = this.Settings;
			if (settings != null)
			{
				List<UIButtonInputContent> inputs = new List<UIButtonInputContent>();
				if (BattleMenuMode.Target == this.mode)
				{
					for (int i = 0; i < this.targets.Count; i++)
					{
						inputs.Add(this.GetCombatantContent(this.targets[i], null));
					}
				}
				else
				{
					for (int i = 0; i < this.items.Count; i++)
					{
						inputs.Add(this.items[i].content);
					}
				}
				if (!UIBoxSetting.IsActive(this.box))
				{
					this.box = settings.uiBox.Create();
					this.box.Control = this;
				}
				this.box.SetInputs(inputs);
				this.box.SelectInput(BattleMenuMode.Target == this.mode ? 0 : this.index, false);
				this.box.Open();
			}
		}

		/// <summary>
		/// Closes the battle menu's UI box.
		/// </summary>
		protected virtual void CloseBox()
		{
			if (this.box != null)
			{
				IUIBox tmpBox = this.box;
				this.box = null;
				tmpBox.Close();
			}
		}

		/// <summary>
		/// Selects an entry.
		/// </summary>
		/// <param name="index">The index of the entry.</param>
		public virtual void Select(int index)
		{
			if (index >= 0 && index < this.items.Count)
			{
				this.index = index;
				this.items[index].Selected(this.owner);
			}
		}

		/// <summary>
		/// Accepts an entry (e.g. clicked button).
		/// </summary>
		/// <param name="index">The index of the entry.</param>
		/// <returns><c>true</c> if the entry was handled.</returns>
		public virtual bool Accept(int index)
		{
			if (this.isOpen && index >= 0 && index < this.items.Count &&
				this.items[index].content.IsActive)
			{
				this.index = index;
				return this.items[index].Accepted(this.owner);
			}
			return false;
		}

		/// <summary>
		/// Checks the active states of entries.
		/// </summary>
		/// <param name="list">The entries, <c>null</c> for the shown entries.</param>
		public virtual void Tick(List<BMItem> list)
		{
			if (list == null)
			{
				list = this.items;
			}
			bool changed = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ActiveCheck(this.owner))
				{
					changed = true;
				}
			}
			if (changed)
			{
				ORK.Battle.FireHUDUpdate();
			}
		}

		/// <summary>
		/// Goes back to the previous menu. In the root, the menu is closed (or the turn ends if
		/// the battle system allows it).
		/// </summary>
		public virtual void Back()
		{
			if (this.IsSpecialTick)
			{
				this.StopTargetSelection();
			}
			else if (this.stack.Count > 0)
			{
				StoredMenu stored = this.stack.Pop();
				this.items = stored.items;
				this.mode = stored.mode;
				this.index = stored.index;
				this.CurrentParentType = stored.parentType;
				if (this.stack.Count == 0)
				{
					this.otherSettings = null;
				}
				this.Open();
			}
			else if (ORK.Battle.System != null && ORK.Battle.System.settings.IsMenuBackAllowed)
			{
				if (ORK.Battle.System.settings.MenuBackEndsTurn)
				{
					this.owner.Battle.EndTurnCommand(false);
				}
				this.Close();
			}
		}

		/// <summary>
		/// Stores the current menu for a selection started from outside the battle menu.
		/// </summary>
		/// <param name="mode">The mode of the selection.</param>
		public virtual void ExternalStoreCurrent(BattleMenuMode mode)
		{
			if (this.items.Count > 0 && BattleMenuMode.None != this.mode)
			{
				this.stack.Push(new StoredMenu(this.items, this.mode, this.index, this.CurrentParentType));
			}
			this.items = new List<BMItem>();
			this.mode = mode;
		}

		/// <summary>
		/// Gets the button content of a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="settings">The battle menu item settings.</param>
		/// <returns>The content.</returns>
		public virtual UIButtonInputContent GetCombatantContent(Combatant combatant, BattleMenuItem settings)
		{
			UIButtonInputContent content = this.Settings.contentLayout.GetContent(combatant, this.owner);
			if (settings != null)
			{
				settings.settings.customInput.Use(content);
			}
			return content;
		}


		/*
		============================================================================
		Actions
		============================================================================
		*/

		/// <summary>
		/// Adds an action chosen through the battle menu; the menu is closed.
		/// </summary>
		/// <param name="action">The action.</param>
		public virtual void AddAction(BaseAction action)
		{
			if (action != null)
			{
				this.rayAction = null;
				this.targets.Clear();
				this.targetHighlight.Clear();
				this.stack.Clear();
				this.items = new List<BMItem>();
				this.mode = BattleMenuMode.None;
				this.isOpen = false;
				this.CloseBox();
				Combatant user = action.User != null ? action.User : this.owner;
				user.Actions.AddAccess(action, false);
				ORK.Battle.FireHUDUpdate();
			}
		}

		/// <summary>
		/// Plays a schematic from the battle menu.
		/// </summary>
		/// <param name="asset">The schematic asset.</param>
		/// <param name="close">The battle menu is closed while the schematic plays.</param>
		/// <param name="reopen">The battle menu is opened again after the schematic.</param>
		/// <param name="reset">The reopened battle menu shows its root entries.</param>
		public virtual void PlaySchematic(MakinomSchematicAsset asset, bool close, bool reopen, bool reset)
		{
			if (asset != null)
			{
				if (close)
				{
					this.isOpen = false;
					this.CloseBox();
				}
				Schematic schematic = new Schematic(asset);
				if (reopen)
				{
					schematic.Notify(delegate ()
					{
						this.Show(reset);
					});
				}
				schematic.PlaySchematic(this, null, this.owner.GameObject, new List<Combatant>() { this.owner },
					true, MachineUpdateType.Update, Maki.Control.InputID);
			}
		}

		/// <summary>
		/// Shows a menu screen from the battle menu.
		/// </summary>
		/// <param name="screen">The menu screen.</param>
		/// <param name="close">The battle menu is closed.</param>
		/// <param name="reset">The battle menu shows its root entries when opened again.</param>
		public virtual void ShowMenuScreen(MenuScreen screen, bool close, bool reset)
		{
			if (screen != null)
			{
				if (close)
				{
					this.isOpen = false;
					this.CloseBox();
				}
				if (reset)
				{
					this.stack.Clear();
					this.mode = BattleMenuMode.None;
				}
				screen.Show();
			}
		}


		/*
		============================================================================
		Target selection
		============================================================================
		*/

		/// <summary>
		/// Starts selecting targets for an ability or item. Shortcuts without targets are
		/// added as action right away.
		/// </summary>
		/// <param name="shortcut">The ability or item.</param>
		/// <param name="reopenOnCancel">The menu opens again when the selection is cancelled.</param>
		/// <returns><c>true</c> if the selection started or the action was added.</returns>
		public virtual bool StartTargetSelection(IShortcut shortcut, bool reopenOnCancel)
		{
			BaseAction action = null;
			List<Combatant> possible = null;
			if (shortcut is AbilityShortcut)
			{
				action = new AbilityAction(this.owner, (AbilityShortcut)shortcut);
				possible = ((AbilityShortcut)shortcut).GetPossibleTargets(this.owner, null);
			}
			else if (shortcut is ItemShortcut)
			{
				action = new ItemAction(this.owner, (ItemShortcut)shortcut);
				possible = ((ItemShortcut)shortcut).GetPossibleTargets(this.owner, null);
			}
			if (action == null)
			{
				return false;
			}
			if (action.TargetNone())
			{
				this.AddAction(action);
				return true;
			}
			if (possible == null || possible.Count == 0)
			{
				return false;
			}
			if (((ITargetRange)shortcut).IsGroupTarget())
			{
				action.SetTargets(possible);
				this.AddAction(action);
				return true;
			}
			this.ExternalStoreCurrent(BattleMenuMode.Target);
			this.reopenAfterSelection = reopenOnCancel;
			this.rayAction = action;
			this.targets = possible;
			this.targetHighlight.SetActiveShortcut(this.owner, shortcut);
			this.SelectTarget(0);
			this.isOpen = true;
			this.ShowBox();
			return true;
		}

		/// <summary>
		/// The possible targets of the current target selection.
		/// </summary>
		public List<Combatant> Targets
		{
			get { return this.targets; }
		}

		/// <summary>
		/// Highlights a target of the current target selection.
		/// </summary>
		/// <param name="targetIndex">The index of the target.</param>
		public virtual void SelectTarget(int targetIndex)
		{
			if (this.rayAction != null && targetIndex >= 0 && targetIndex < this.targets.Count)
			{
				this.targetHighlight.BeforeActionTarget = this.targets[targetIndex];
				this.targetHighlight.SelectTargets(new List<Combatant>() { this.targets[targetIndex] });
			}
		}

		/// <summary>
		/// Accepts a target of the current target selection, the action is added.
		/// </summary>
		/// <param name="targetIndex">The index of the target.</param>
		/// <returns><c>true</c> if the action was added.</returns>
		public virtual bool AcceptTarget(int targetIndex)
		{
			if (this.rayAction != null && targetIndex >= 0 && targetIndex < this.targets.Count)
			{
				BaseAction action = this.rayAction;
				action.SetTarget(this.targets[targetIndex]);
				this.AddAction(action);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the raycast target of the current target selection.
		/// </summary>
		/// <param name="target">The game object hit by the raycast.</param>
		public virtual void SetRayPoint(GameObject target)
		{
			if (this.rayAction != null && target != null)
			{
				this.rayAction.rayTargetSet = true;
				this.rayAction.rayObject = target;
				this.rayAction.rayPoint = target.transform.position;
			}
		}

		/// <summary>
		/// Sets the raycast position of the current target selection (a point without a game object).
		/// </summary>
		/// <param name="point">The position hit by the raycast.</param>
		public virtual void SetRayPoint(Vector3 point)
		{
			if (this.rayAction != null)
			{
				this.rayAction.rayTargetSet = true;
				this.rayAction.rayObject = null;
				this.rayAction.rayPoint = point;
			}
		}

		/// <summary>
		/// Stops the current target or grid selection; the previous menu is shown again (its box
		/// closes, a reopened menu shows its entries in a new one).
		/// </summary>
		public virtual void StopTargetSelection()
		{
			if (this.IsSpecialTick)
			{
				this.CloseBox();
				this.rayAction = null;
				this.targets = new List<Combatant>();
				this.selectionCell = null;
				this.selectionShortcut = null;
				this.targetHighlight.Clear();
				this.mode = BattleMenuMode.None;
				if (this.stack.Count > 0)
				{
					StoredMenu stored = this.stack.Pop();
					this.items = stored.items;
					this.mode = stored.mode;
					this.index = stored.index;
					this.CurrentParentType = stored.parentType;
					if (this.reopenAfterSelection)
					{
						this.Open();
					}
				}
			}
		}


		/*
		============================================================================
		Grid selections
		============================================================================
		*/

		/// <summary>
		/// The cell of the current grid selection.
		/// </summary>
		public BattleGridCellComponent SelectionCell
		{
			get { return this.selectionCell; }
		}

		/// <summary>
		/// Starts examining the battle grid.
		/// </summary>
		/// <param name="cell">The cell examining starts at.</param>
		/// <param name="reopen">The battle menu opens again when examining ends.</param>
		public virtual void StartGridExamine(BattleGridCellComponent cell, bool reopen)
		{
			this.StartGridSelection(BattleMenuMode.GridExamine, null, cell, reopen);
		}

		/// <summary>
		/// Starts selecting a cell to move to: the move command's cell selection over the cells in the
		/// owner's move range; the accepted cell is moved to, canceling goes back to the menu.
		/// </summary>
		/// <param name="shortcut">The grid move shortcut, <c>null</c> for the default move.</param>
		/// <param name="reopen">The battle menu opens again when the selection is cancelled.</param>
		/// <param name="fromMenu">The selection is started from the battle menu.</param>
		public virtual void StartGridMoveSelection(GridMoveShortcut shortcut, bool reopen, bool fromMenu)
		{
			this.StartGridSelection(BattleMenuMode.GridMove, shortcut, this.owner.Grid.Cell, reopen || fromMenu);
			GridPathFinder finder = new GridPathFinder();
			finder.CreateMoveRange(this.owner, shortcut != null ? shortcut.gridMove.moveRangeType : MoveRangeType.Current);
			ORK.BattleGridSettings.moveCommand.Start(this.owner, finder.availableTargets, this.reopenAfterSelection,
				delegate (List<BattleGridCellComponent> cells)
				{
					if (cells == null || !this.AcceptGridMoveCell(cells[0]))
					{
						this.StopTargetSelection();
					}
				});
		}

		/// <summary>
		/// Starts selecting the orientation of the owner on the grid.
		/// </summary>
		/// <param name="shortcut">The grid orientation shortcut, <c>null</c> for the default.</param>
		/// <param name="reopen">The battle menu opens again when the selection is cancelled.</param>
		public virtual void StartGridOrientationSelection(GridOrientationShortcut shortcut, bool reopen)
		{
			this.StartGridSelection(BattleMenuMode.GridOrientation, shortcut, this.owner.Grid.Cell, reopen);
		}

		/// <summary>
		/// Starts a grid selection.
		/// </summary>
		/// <param name="selectionMode">The mode.</param>
		/// <param name="shortcut">The shortcut used.</param>
		/// <param name="cell">The start cell.</param>
		/// <param name="reopen">The battle menu opens again when the selection ends.</param>
		protected virtual void StartGridSelection(BattleMenuMode selectionMode, IShortcut shortcut, BattleGridCellComponent cell, bool reopen)
		{
			if (this.mode != selectionMode)
			{
				this.ExternalStoreCurrent(selectionMode);
			}
			this.selectionShortcut = shortcut;
			this.selectionCell = cell;
			this.reopenAfterSelection = reopen;
			this.isOpen = true;
			this.CloseBox();
		}

		/// <summary>
		/// Accepts a cell of the current grid move selection: the owner moves there along its path,
		/// if the cell is in the owner's move range (of the grid move shortcut's move range type).
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <returns><c>true</c> if the move action was added.</returns>
		public virtual bool AcceptGridMoveCell(BattleGridCellComponent cell)
		{
			if (BattleMenuMode.GridMove == this.mode && cell != null)
			{
				GridMoveShortcut shortcut = this.selectionShortcut as GridMoveShortcut;
				GridPathFinder finder = new GridPathFinder();
				finder.CreateMoveRange(this.owner, shortcut != null ? shortcut.gridMove.moveRangeType : MoveRangeType.Current);
				if (finder.availableTargets.Contains(cell))
				{
					this.AddAction(GridMoveSettings.CreateMoveAction(finder, this.owner, cell));
					return true;
				}
			}
			return false;
		}


		/*
		============================================================================
		UI box control
		============================================================================
		*/

		/// <summary>
		/// Ticks the focused UI box (the battle menu's own Tick checks its entries).
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, the box's own keys are used.</returns>
		bool IUIBoxControl.Tick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks the unfocused UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, nothing is used while unfocused.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks the UI box while it can't be controlled.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>false</c>, nothing is used while not controlable.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the UI box opened.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when the UI box closed.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (this.box == origin)
			{
				this.box = null;
			}
		}

		/// <summary>
		/// Called when the UI box gained focus.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when the UI box lost focus.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Called when clicked outside of the UI box.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Gets if the ok button is visible.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c>.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets if the ok button is active.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if the selected input is active.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			UIInputContent input = origin.GetInput(origin.SelectedIndex);
			return input != null && input.IsActive;
		}

		/// <summary>
		/// Called when the selected input is accepted.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets if the cancel button is visible.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if going back is possible.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.IsCancelButtonActive(origin);
		}

		/// <summary>
		/// Gets if the cancel button is active: a selection or sub menu is left, or the battle
		/// system allows going back in the root.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <returns><c>true</c> if going back is possible.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return this.IsSpecialTick || this.stack.Count > 0 ||
				(ORK.Battle.System != null && ORK.Battle.System.settings.IsMenuBackAllowed);
		}

		/// <summary>
		/// Called when the UI box is canceled: the battle menu goes back.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				this.Back();
			}
		}

		/// <summary>
		/// Called when an input is accepted: its entry (or target) is accepted.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The input index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				if (BattleMenuMode.Target == this.mode)
				{
					this.AcceptTarget(index);
				}
				else
				{
					this.Accept(index);
				}
			}
		}

		/// <summary>
		/// Called when an input is selected: its entry (or target) is selected.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		/// <param name="index">The input index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				if (BattleMenuMode.Target == this.mode)
				{
					this.SelectTarget(index);
				}
				else
				{
					this.Select(index);
				}
			}
		}
	}
}
