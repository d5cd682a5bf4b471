using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Equipment, single slot menu part.
	/// </summary>
	[EditorSettingInfo("Equipment (Single Slot)",
		"Displays a list of equipment that can be equipped on a single, defined equipment slot.\n"
			+ "The currently equipped equipment can be added and highlighted.")]
	public class EquipmentSingleSlotMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, ISortableMenu, IMergeableMenu
	{
		#region Variables

		[EditorHelp("Limit Allowed User",
			"Only combatants that have the defined equipment slot available (based on this part's settings) can be users of this menu screen.")]
		[EditorLabel("Comparison part:\nCurrent content: The defined equipment slot or it's equipment (if equipped).\nSelected content: The selected equipment of the equipment box.")]
		public bool limitAllowedUser = false;

		[EditorHelp("Equipment Slot",
			"Select the equipment slot that will be available.", "")]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();

		[EditorHelp("Equipment Box",
			"Select the UI box used to display the equipment.\n"
				+ "If 'Same' box display is selected, this box will also display the equipment slots."
				+ "\n\n"
				+ "UI box schematics will use the user (combatant) of the menu screen "
				+ "as 'Starting Object'.\n"
				+ "The equipment of an input button will be available as selected data "
				+ "via the selected key 'action'.",
			"")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		[EditorHelp("All Equipment",
			"All equipment in the combatant's inventory will be displayed.\n"
				+ "Unequipable equipment will be inactive.\n"
				+ "If disabled, only equipment that can be equipped by the "
				+ "combatant will be displayed.",
			"")]
		[EditorSeparator]
		public bool allEquipment = false;

		[EditorHelp("Add Equipped",
			"Add the currently equipped equipment.\n"
			+ "The button will be inactive if the slot doesn't allow unequipping.")]
		public bool addEquipped = false;

		[EditorHelp("Add Equipped Group",
			"Add equipment currently equipped by the group (on the same equipment slot).")]
		[EditorIndent]
		[EditorCondition("addEquipped", true)]
		public bool addEquippedGroup = false;

		[EditorHelp("Highlight Equipped Input",
			"Highlight the equipped equipment's input with a defined color.\n"
				+ "Please note that this only highlights the menu user's equipment, not equipment from the group.")]
		public bool highlightEquippedInput = false;

		[EditorHelp("Color",
			"Select the color used to highlight the equipped equipment's input.")]
		[EditorIndent]
		[EditorCondition("highlightEquippedInput", true)]
		[EditorEndCondition(2)]
		public Color equippedHighlightColor = Color.white;

		[EditorHelp("Back on Equip",
			"Equipping an equipment will close the menu.")]
		[EditorSeparator]
		public bool equipBack = true;

		[EditorHelp("Back on Unequip",
			"Unequipping an equipment will close the menu.")]
		public bool unequipBack = true;

		[EditorHelp("Enable Tooltip",
			"A tooltip HUD can be displayed when the mouse position is over a button.",
			"")]
		public bool enableTooltip = false;

		[EditorSeparator]
		public MenuPortraitTypeSelection equipPortrait = new MenuPortraitTypeSelection();

		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();

		[EditorSeparator]
		public AddUnequipButton unequipButton = new AddUnequipButton();

		[EditorHelp("Only If Allowed",
			"The unequip button is only added if unequipping is allowed on the "
				+ "equipment slot.",
			"")]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool unequipOnlyAllowed = false;

		[EditorHelp("Unequip First",
			"If both 'Back' and 'Unequip' are displayed first or last in the list, "
				+ "the 'Unequip' button will be added before the 'Back' button.\n"
				+ "If disabled, the 'Back' button will be before the 'Unequip' button.",
			"")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool unequipBeforeBack = false;

		[EditorHelp("Show Title",
			"Display a title in the name box of the used equipment UI box.",
			"")]
		[EditorSeparator]
		public bool useTitle = false;

		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Equipment Slot:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, "
			+ "<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "User (Combatant):\n"
			+ "<username> = name, <usershortname> = short name, "
			+ "<userdescription> = description, <usericon> = icon, "
			+ "<usercustomcontent=KEY> = custom content 'KEY'\n"
			+ "<usertypename> = type name, <usertypeshortname> = type short name, "
			+ "<usertypedescription> = type description, "
			+ "<usertypeicon> = type icon, "
			+ "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		[EditorHelp("Message Content",
			"The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.",
			initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Equipment Slot:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, "
			+ "<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "User (Combatant):\n"
			+ "<username> = name, <usershortname> = short name, "
			+ "<userdescription> = description, <usericon> = icon, "
			+ "<usercustomcontent=KEY> = custom content 'KEY'\n"
			+ "<usertypename> = type name, <usertypeshortname> = type short name, "
			+ "<usertypedescription> = type description, "
			+ "<usertypeicon> = type icon, "
			+ "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();

		[EditorHelp("Mark New Equipment",
			"Use a different content layout for new equipment.",
			"")]
		[EditorSeparator]
		public bool useNewContentLayout = false;

		[EditorFoldout("Equipment Content Layout",
			"Define the layout of the equipment buttons.",
			"")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info",
			ORKContentLayoutType.Info);

		[EditorFoldout("New Item Content Layout",
			"Define the layout of the new equipment buttons.",
			"")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info",
			ORKContentLayoutType.Info);

		[EditorFoldout("Header Texts",
			"The header texts displayed above the choices.",
			"", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();

		[EditorHelp("Use Sub Menu",
			"A sub menu can be displayed for a selected equipment, the sub menu can "
				+ "display different choices (e.g. equip, remove, etc.).\n"
				+ "The sub menu is called by using an input key, if you use the same key as you've "
				+ "used for the 'Accept' key, the sub menu will be dispalyed instead of "
				+ "equipping the selected equipment.",
			"")]
		[EditorFoldout("Sub Menu Settings",
			"A sub menu can be displayed for a selected equipment, the sub menu can "
				+ "display different choices (e.g. equip, remove, etc.).\n"
				+ "The sub menu is called by using an input key, if you use the same key as you've "
				+ "used for the 'Accept' key, the sub menu will be dispalyed instead of "
				+ "equipping the selected equipment.",
			"")]
		public bool useSubMenu = false;

		[EditorEndFoldout]
		[EditorCondition("useSubMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SubMenu subMenu;

		// UI box
		protected IUIBox box;
		
		// UI box choices
		protected List<UIButtonInputContent> equipChoice;
		
		// Equipments
		protected List<EquipShortcut> equips;
		
		// Current selected index by box
		protected int current = 0;

		// Gets whether unequipping has been added or not
		protected bool unequipAdded = false;

		// Gets the current index of the equipned equipment, only valid if unequipping is not added
		protected int equippedIndex = -1;

		// Sorting data, overrides menu sorting
		protected AdvancedContentSorter overrideSort;

		// Merge menu action shortcut
		protected IInventoryShortcut actionShortcut;

		// Merge menu action
		protected BaseMenuAction actionMenu;

		#endregion
		#region Setup

		/// <summary>
		/// Sets the data to the object.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("message"))
			{
				messageHUD = new ContentWithUIKeyHUD();
				messageHUD.UpgradeFromContent(data.GetFile("message"));
			}
		}

		#endregion
		#region BaseMenuPart Members - Characteristics

		/// <summary>
		/// Gets whether to restrict the users in this menu.
		/// </summary>
		/// <value><c>true</c> if limitting users; else <c>false</c>.</value>
		public override bool LimitAllowedUser
		{
			get
			{
				return this.limitAllowedUser;
			}
		}

		/// <summary>
		/// Checks whether a combatant is allowed based on the restriction settings.
		/// Only has an effect if <see cref="LimitAllowedUser"/> is true.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c>, if user allowed, <c>false</c> otherwise.</returns>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			// Without a configured slot, no user is allowed.
			if (this.equipmentSlot.StoredAsset != null)
			{
				var slot = combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset
					.Settings);
				return slot != null && slot.Available;
			}
			return false;
		}

		/// <summary>
		/// Determines whether a menu item is of the specified type.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>Whether the item is of the type, takes type assets.</returns>
		public override bool IsType(object value)
		{
			// This compares against the type object itself, so only typeof(EquipmentSlotAsset)
			// passed as the value matches.
			return typeof(EquipmentSlotAsset).Equals(value);
		}

		/// <summary>
		/// Gets the target range of the menu part.
		/// </summary>
		/// <value>The target range.</value>
		public override MenuTargetRange TargetRange
		{
			get { return MenuTargetRange.User; }
		}

		/// <summary>
		/// Gets whether the menu is open or opening.
		/// </summary>
		/// <value><c>true</c> if opened; else <c>false</c>.</value>
		public override bool IsOpened
		{
			get
			{
				return this.box != null && this.box.IsOpen;
			}
		}

		/// <summary>
		/// Gets whether the menu is fully closed.
		/// </summary>
		/// <value><c>true</c> if closed; else <c>false</c>.</value>
		public override bool IsClosed
		{
			get
			{
				return this.box == null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="BaseMenuPart"/> is 
		/// controllable.
		/// </summary>
		/// <value><c>true</c> if controllable; else, <c>false</c>.</value>
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
		}

		#endregion
		#region BaseMenuPart Members - Control

		/// <summary>
		/// Ticks when the menu is open and has focus.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c>, if a tick-action could be made,
		/// <c>false</c> otherwise.</returns>
		public virtual bool Tick(IUIBox origin)
		{
			// if same box and it can use input
			if (this.box == origin)
			{
				// Sub menu keys are only checked for a real item under the cursor and while no
				// merge is pending.
				if (this.useSubMenu == true && this.actionMenu == null
					&& this.equipChoice != null
					&& this.current >= 0 && this.current < this.equipChoice.Count
					&& this.equips[this.current] != null
					&& this.equips[this.current].Setting != null)
				{
					bool canUseSubMenu = this.subMenu.CanUseSubMenu(this.equips[this.current], this);
					if (InputKey.GetButton(this.subMenu.key.StoredAsset, this.InputID))
					{
						// accept, use sub menu
						if (this.AcceptCallsSubMenu == true)
						{
							// When the sub menu key is also the accept key, input axes are reset
							// so the same press does not also trigger the box accept.
							Maki.InputKeys.ResetInputAxes(origin.BoxSettings.resetUnityInput);
						}
			
						if (canUseSubMenu && this.subMenu.Show(this.equips[this.current], this,
								this.box, true, this.box.GetInputBounds(this.current)))
						{
							origin.BoxSettings.Audio.PlayAccept();
						}
						else
						{
							origin.BoxSettings.Audio.PlayFail();
						}
						return true;
					}

					// Each sub menu item can have its own direct key that runs its action without
					// opening the sub menu. The first matching key handles the tick.
					for (int i = 0; i < this.subMenu.item.Length; i++)
					{
						if (this.subMenu.item[i].CheckKey(this.InputID))
						{
							// accept, use sub menu action
							if (canUseSubMenu && this.subMenu.item[i].action.settings
									.Use(this.equips[this.current], this, null, true))
							{
								origin.BoxSettings.Audio.PlayAccept();
							}
							else
							{
								origin.BoxSettings.Audio.PlayFail();
							}
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Ticks when the menu is open but does not have focus.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c>, if a tick-action could be made,
		/// <c>false</c> otherwise.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks when the menu is open but is not controllable.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c>, if a tick-action could be made,
		/// <c>false</c> otherwise.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when a box has been opened.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Closes the menu.
		/// </summary>
		/// <param name="closeImmediately">If set to <c>true</c> close immediately.</param>
		public override void Close(bool closeImmediately)
		{
			// Event handlers added in Show and ChangeCombatant are removed here so a closed part
			// no longer refreshes on inventory or equipment changes.
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.ContentChanged
					-= this.InventoryChanged;
				this.screen.Combatant.Events.EquipmentChanged -= this.EquipmentChanged;
			}

			if (this.useSubMenu == true)
			{
				this.subMenu.Close(closeImmediately);
			}

			if (UIBoxSetting.IsActive(this.box))
			{
				if (closeImmediately == true)
				{
					// The control is detached before closing immediately so the box does not call
					// back into this part. The box is released at once instead of waiting for
					// BoxClosed.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}

			if (closeImmediately == true)
			{
				this.actionShortcut = null;
				this.actionMenu = null;
			}
		}
		
		/// <summary>
		/// Called when a box has been closed.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			this.box = null;
			this.actionShortcut = null;
			this.actionMenu = null;
		}
		
		/// <summary>
		/// Called when a box gains focus.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			if (this.blockMarkRefresh == false
				&& this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false);
			}
			if (this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				if (this.equipChoice != null
					&& this.current >= 0 && this.current < this.equipChoice.Count)
				{
					this.ShowDescription(origin);
					this.UnmarkView();
					this.UnmarkSelection();
					
					// Set preview
					if (this.equipmentSlot.StoredAsset != null)
					{
						ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant,
							null, new EquipSlotWrapperShortcut(
							this.equipmentSlot.StoredAsset.Settings, this.equips[this.current]),
							this.enableTooltip, this.box);
					}
				}
			}
		}
		
		/// <summary>
		/// Called when a box loses focus.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if (this.box == origin)
			{
				ORK.Game.Previews.Preview = null;

				// Losing focus during a merge drops it, and the list is refreshed so the merge
				// activity and highlights are cleared.
				if (this.actionMenu != null)
				{
					this.MarkRefresh();
				}
				this.actionShortcut = null;
				this.actionMenu = null;
			}
		}
		
		/// <summary>
		/// Focus first box.
		/// </summary>
		public override bool FocusFirst()
		{
			if (this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether the part is focused.
		/// </summary>
		/// <returns><c>true</c>, is focused, <c>false</c> otherwise.</returns>
		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused;
		}

		/// <summary>
		/// Called when the mouse clicked outside any box.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Determines whether the ok button is visible.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c> if is ok button visible; otherwise, <c>false</c>.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Determines whether the ok button is active.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c> if is ok button active; otherwise, <c>false</c>.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when the origin box/ok button got pressed.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets whether an accept input should call the sub menu (if used).
		/// </summary>
		/// <value><c>true</c> if accepting input calls the sub menu; else, <c>false</c>.</value>
		public virtual bool AcceptCallsSubMenu
		{
			get
			{
				if (this.useSubMenu == true && this.uiBox.box.StoredAsset != null)
				{
					// use sub menu
					return this.subMenu.key.Is(
						this.uiBox.box.StoredAsset.Settings.Controls.acceptKey.StoredAsset);
				}
				return false;
			}
		}

		/// <summary>
		/// Determines whether the cancel button is visible.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c> if is cancel button visible; otherwise, <c>false</c>.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Determines whether the cancel button is active.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <returns><c>true</c> if is cancel button active; otherwise, <c>false</c>.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Called when the origin box/cancel button got pressed.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// play cancel sound
			origin.BoxSettings.Audio.PlayCancel();

			// called by action
			if (this.actionMenu != null)
			{
				this.actionShortcut = null;
				this.actionMenu = null;

				// refresh (merge action reset)
				this.MarkRefresh();
			}
			else
			{
				this.Cancel(origin);
			}
		}

		/// <summary>
		/// Cancels the return from the menu.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		protected void Cancel(IUIBox origin)
		{
			// The inventory data is checked for changes before the screen closes, using the same
			// flags as FocusGained.
			this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false);
			if (this.box == origin)
			{
				this.screen.Close();
			}
		}
		
		/// <summary>
		/// Called when an input has been accepted.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <param name="index">Index of the selected input.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin
				&& this.equipChoice != null && index >= 0 && index < this.equipChoice.Count)
			{
				this.current = index;
			
				// added action
				if (this.actionMenu is MergeMenuAction)
				{
					var mergeAction = (MergeMenuAction)this.actionMenu;
					// While a merge is pending, accept only merges. Picking a button entry (no
					// setting) or finishing a merge clears the pending merge. A failed merge keeps
					// it active so another target can be chosen.
					if (this.equips[this.current] == null
							|| this.equips[this.current].Setting == null
							|| (mergeAction.CanMerge(this.equips[this.current], this.actionShortcut) == true
						&& mergeAction.Merge(this, this.equips[this.current], this.actionShortcut) == true))
					{
						this.actionShortcut = null;
						this.actionMenu = null;
					
						this.MarkRefresh();
					}
					return;
				}

				if (this.equips[this.current] == null || this.equips[this.current].Setting == null)
				{
					// A slot entry with no setting is either the back button (null) or the unequip
					// button (an empty EquipShortcut). Which one is chosen is worked out from the
					// button positions: unequip sits at 0 or 1 when placed first, and at Count-1
					// or Count-2 when placed last, depending on unequipBeforeBack. Any other null
					// entry is treated as back and cancels.
					if (this.unequipAdded == true
						&& this.equipmentSlot.StoredAsset != null
						&& ((this.current == 0 && this.unequipButton.UnequipFirst == true
							&& (this.backButton.First == false || this.unequipBeforeBack == true))
						|| (this.current == 1 && this.backButton.First == true
							&& this.unequipButton.UnequipFirst == true
							&& this.unequipBeforeBack == false)
						|| (this.current == this.equipChoice.Count - 2
							&& this.backButton.Last == true
							&& this.unequipButton.UnequipLast == true
							&& this.unequipBeforeBack == true)
						|| (this.current == this.equipChoice.Count - 1
							&& this.unequipButton.UnequipLast == true
							&& (this.backButton.Last == false || this.unequipBeforeBack == false))))
					{
						this.screen.Combatant.Equipment.UnequipAccess(
							this.equipmentSlot.StoredAsset.Settings, this.screen.Combatant, true);
						if (this.unequipBack == true)
						{
							this.Cancel(origin);
						}
					}
					else
					{
						this.Cancel(origin);
					}
				}
				// use sub menu, if possible and allowed
				else if (this.AcceptCallsSubMenu == true
					&& this.equips[this.current] != null
					&& this.equips[this.current].Setting != null
					&& this.subMenu.CanUseSubMenu(this.equips[this.current], this))
				{
					this.subMenu.Show(this.equips[this.current], this, this.box, true,
						this.box.GetInputBounds(this.current));
				}
				else
				{
					// equip
					if (this.equipmentSlot.StoredAsset != null)
					{
						// When equippedIndex matches, the selected entry is the worn item, so
						// accepting it unequips instead of equipping. It stays -1 when nothing
						// worn was added.
						if (this.equippedIndex == this.current)
						{
							this.screen.Combatant.Equipment.UnequipAccess(
								this.equipmentSlot.StoredAsset.Settings, this.screen.Combatant, true);
							if (this.unequipBack == true)
							{
								this.Cancel(origin);
							}
						}
						else
						{
							this.screen.Combatant.Equipment.EquipAccess(
								this.equipmentSlot.StoredAsset.Settings, this.equips[this.current], 
								this.screen.Combatant, this.screen.Combatant, true);
							if (this.equipBack == true)
							{
								this.Cancel(origin);
							}
						}
					}
					else
					{
						this.Cancel(origin);
					}
				}
			}
		}
		
		/// <summary>
		/// Called when an input gets selected.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		/// <param name="index">Index of the selected input.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
					
					// Set preview
					if (this.equipChoice != null
						&& this.current >= 0 && this.current < this.equipChoice.Count)
					{
						if (this.equipmentSlot.StoredAsset != null)
						{
							ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant,
								null, new EquipSlotWrapperShortcut(
								this.equipmentSlot.StoredAsset.Settings, this.equips[this.current]),
								this.enableTooltip, this.box);
						}
						else
						{
							ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant,
								null, this.equips[this.current],
								this.enableTooltip, this.box);
						}
					}
					else
					{
						ORK.Game.Previews.Preview = null;
					}
				}
				this.ShowAlwaysOpenSubMenu();
			}
		}
		
		#endregion
		#region ISortableMenu implementation

		/// <summary>
		/// Resets the override sorting settings.
		/// </summary>
		public override void SortingChanged()
		{
			// override settings no longer valid
			this.overrideSort = null;
		}
		
		/// <summary>
		/// Sorts the content.
		/// </summary>
		/// <param name="sorter">Sorting settings to use.</param>
		/// <remarks>Will override the current sorting settings until
		/// <see cref="BaseMenuPart.SortingChanged"/> is called (e.g. sort position item in top).</remarks>
		public virtual void SortContent(AdvancedContentSorter sorter)
		{
			// override sorting, reset on Close()
			this.overrideSort = sorter;
			
			// The override sort stays in place until SortingChanged clears it.
			this.RefreshMode();
		}

		#endregion
		#region IMergeableMenu implementation

		/// <summary>
		/// Starts the merge action.
		/// </summary>
		/// <param name="action">Action to use.</param>
		/// <param name="shortcut">Shortcut with data.</param>
		public virtual void StartMerge(MergeMenuAction action, IShortcut shortcut)
		{
			// only change actions with inventory items
			if ((this.actionShortcut = shortcut as IInventoryShortcut) != null)
			{
				this.actionMenu = action;
				this.MarkRefresh();
			}
		}

		#endregion
		#region Open/Close, Refresh Box

		/// <summary>
		/// Create the list of equip choices.
		/// </summary>
		protected virtual void CreateEquipChoices()
		{
			this.equips = null;
			
			// Reset
			this.equipChoice = new List<UIButtonInputContent>();
			this.unequipAdded = false;
			this.equippedIndex = -1;
			
			if (this.screen.Combatant != null)
			{
				EquipmentSlot equippedSlot = null;
				if (this.equipmentSlot.StoredAsset != null)
				{
					// get equipment slot data
					equippedSlot = this.screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);

					// get all equipment in the slot
					this.equips = this.screen.Combatant.Inventory.Equipment.GetByEquipmentSlot(
						this.equipmentSlot.StoredAsset.Settings);

					// add equipped items
					if (this.addEquipped == true)
					{
						if (this.addEquippedGroup == true)
						{
							// group
							List<Combatant> group = this.screen.Combatant.Group.GetGroup();
							for (int i = 0; i < group.Count; i++)
							{
								EquipmentSlot eSlot = group[i].Equipment.GetSlot(
									this.equipmentSlot.StoredAsset.Settings);
								if (eSlot != null && eSlot.Equipped == true)
								{
									// Group members are looped over as well, so the user's own
									// worn item is added here too. Items worn by the group are
									// appended after the inventory items and before sorting.
									this.equips.Add(eSlot.Equipment);
								}
							}
						}
						else if (equippedSlot != null && equippedSlot.Equipped == true)
						{
							// self
							this.equips.Add(equippedSlot.Equipment);
						}
					}
				}
				else if (this.backButton.None == false || this.unequipButton.None == false)
				{
					// no slot, for back/unequip only
					this.equips = new List<EquipShortcut>();
				}

				if (this.equips != null)
				{
					if (this.overrideSort != null)
					{
						this.overrideSort.Sort(this.screen.Combatant, ref this.equips);
					}
					else
					{
						this.screen.Sort(this.contentSorter, ref this.equips);
					}

					// create list of equipment
					for (int i = 0; i < this.equips.Count; i++)
					{
						bool isEquipped = equippedSlot != null
							&& equippedSlot.IsEquipped(this.equips[i]);

						// add check that equipment is in the slot
						if (this.equips[i] != null
							&& (isEquipped ? this.addEquipped // add equipped
							: (this.allEquipment // all equipement without restrictions
								|| this.equips[i].CanUse(this.screen.Combatant, false, true)))) // just can use
						{
							DragShortcutWrapper drag = this.equips[i].GetDrag(this.screen.Combatant);

							var content = this.useNewContentLayout && this.equips[i].IsNewContent ?
								newContentLayout.GetContent(this.equips[i], this.screen.Combatant, drag)
								: contentLayout.GetContent(this.equips[i], this.screen.Combatant, drag);

							if (this.enableTooltip == true)
							{
								content.Tooltip = drag;
							}
							content.SchematicContext = this.equips[i];
							if (isEquipped == true)
							{
								content.IsActive = equippedSlot.CanUnequip();
								content.HighlightColor = this.equippedHighlightColor;
								this.equippedIndex = i;
							}
							else
							{
								// When accept opens the sub menu and the sub menu can take this
								// item, the button stays active regardless of equip rules.
								// Otherwise it needs the item to be usable, no status effect
								// blocking equipment changes, and, if the item is worn elsewhere,
								// that slot must allow unequipping.
								content.IsActive = this.AcceptCallsSubMenu == true && this.subMenu.CanUseSubMenu(this.equips[i], this)
									? true : ((this.allEquipment == false || this.equips[i].CanUse(this.screen.Combatant, false, true))
										&& this.screen.Combatant.Status.Effects.BlockEquipmentChange == false
										&& (this.equips[i].EquippedOn == null || this.equips[i].EquippedOn.CanUnequip()));
							}

							// MERGE
							if (this.actionMenu is MergeMenuAction)
							{
								// The merge check replaces the equip activity above, and dragging
								// is turned off while merging.
								content.IsActive = ((MergeMenuAction)this.actionMenu).CanMerge(
									this.equips[i], this.actionShortcut);
								content.IsDragable = false;
							}

							this.equipPortrait.SetButtonPortrait(content, this.equips[i],
								this.screen.Combatant);
							this.equipChoice.Add(content);
						}
						else
						{
							// Entries that are null, or that fail the equipped or usable check,
							// are dropped from equips too, so equips and equipChoice stay the same
							// length and share indices. The index is stepped back so the element
							// that shifts into this slot is checked next.
							this.equips.RemoveAt(i--);
						}
					}

					if (this.unequipBeforeBack == true)
					{
						// back button first
						if (this.backButton.First == true)
						{
							this.equipChoice.Insert(0, this.backButton.GetButton());
							// The back button is paired with a null entry. Every later lookup of
							// equips[current] checks for null before using it.
							this.equips.Insert(0, null);

							if (this.equippedIndex >= 0)
							{
								// Inserting at index 0 shifts every equipment entry down by one,
								// so the remembered equipped index has to follow. For example,
								// equipped at 2 with back and unequip both first ends up at 4.
								this.equippedIndex++;
							}
						}

						// unequip button first
						if (this.unequipButton.UnequipFirst == true)
						{
							var button = this.GetUnequipButton();
							if (button != null)
							{
								this.equipChoice.Insert(0, button);
								// The unequip button is paired with an empty EquipShortcut, not
								// null, so the two buttons can be told apart by slot entry. Both
								// still have no Setting, though, so description, comparison and
								// sub menu skip them.
								this.equips.Insert(0, new EquipShortcut());
								if (this.equippedIndex >= 0)
								{
									this.equippedIndex++;
								}
							}
						}

						// unequip button last if first not
						if (this.unequipButton.UnequipLast == true)
						{
							var button = this.GetUnequipButton();
							if (button != null)
							{
								this.equipChoice.Add(button);
								this.equips.Add(new EquipShortcut());
							}
						}

						// back button last if first not
						if (this.backButton.Last == true)
						{
							this.equipChoice.Add(this.backButton.GetButton());
							this.equips.Add(null);
						}
					}
					else
					{
						// unequip button first
						if (this.unequipButton.UnequipFirst == true)
						{
							var button = this.GetUnequipButton();
							if (button != null)
							{
								this.equipChoice.Insert(0, button);
								this.equips.Insert(0, new EquipShortcut());
								if (this.equippedIndex >= 0)
								{
									this.equippedIndex++;
								}
							}
						}

						// back button
						this.backButton.AddButton(this.equipChoice, this.equips);
						if (this.backButton.First == true && this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
						
						// unequip button last if first not
						if (this.unequipButton.UnequipLast == true)
						{
							var button = this.GetUnequipButton();
							if (button != null)
							{
								this.equipChoice.Add(button);
								this.equips.Add(new EquipShortcut());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the unequip button, null if not allowed.
		/// </summary>
		/// <returns>The unequip button.</returns>
		protected virtual UIButtonInputContent GetUnequipButton()
		{
			if (this.equipmentSlot.StoredAsset != null)
			{
				var slot = this.screen.Combatant.Equipment.GetSlot(
					this.equipmentSlot.StoredAsset.Settings);
				var realSlot = slot != null ? slot.GetRealSlot(this.screen.Combatant) : null;
				
				// add button
				if (this.unequipOnlyAllowed == false
					|| (realSlot != null && (realSlot.Equipped == true
						? realSlot.CheckAllowUnequip() : realSlot.Settings.allowUnequip)))
				{
					// This is set as soon as any unequip button is created, even an inactive one.
					// InputAccepted relies on it to recognise the unequip entry.
					this.unequipAdded = true;
					var content =  this.unequipButton.GetButton();
					// The button can be added yet still inactive. It needs a real slot that is
					// available and unlocked, that holds equipment or is linked, that allows this
					// combatant to unequip, and no effect blocking equipment changes.
					content.IsActive = realSlot != null
						&& slot.Available && slot.Locked == false && (slot.Equipped || slot.IsLinked)
						&& (realSlot.Equipped == false || realSlot.CheckAllowUnequip(this.screen.Combatant))
						&& this.screen.Combatant.Status.Effects.BlockEquipmentChange == false;
					return content;
				}
			}
			return null;
		}

		/// <summary>
		/// Shows the description of the item under the cursor.
		/// </summary>
		/// <param name="origin">Origin box.</param>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if (this.box == origin)
			{
				if (this.equipChoice != null
					&& this.current >= 0 && this.current < this.equipChoice.Count)
				{
					this.screen.ShowDescription(this.equipChoice[this.current],
						this.equips[this.current] != null
						&& this.equips[this.current].Setting != null
						? this.equips[this.current] : null,
						this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}

			this.ShowComparison();
		}

		/// <summary>
		/// Show the description if currently available/focused.
		/// </summary>
		public override bool ShowFirstDescription()
		{
			if (this.box != null && this.box.IsFocused && this.equipChoice != null
				&& this.current >= 0 && this.current < this.equipChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			return false;
		}

		protected virtual void ShowComparison()
		{
			IContent currentContent = null;
			if (this.equipmentSlot.StoredAsset != null)
			{
				EquipmentSlot slot = this.screen.Combatant.Equipment.GetSlot(
					this.equipmentSlot.StoredAsset.Settings);
				// With nothing worn, the comparison shows the slot itself. Otherwise it shows the
				// worn equipment.
				if (slot == null || slot.Equipped == false)
				{
					currentContent = slot;
				}
				else
				{
					currentContent = slot.Equipment.GetDrag(this.screen.Combatant);
				}
			}

			IContent selectedContent = null;
			if (UIBoxSetting.IsActive(this.box) && this.equips != null
				&& this.current >= 0 && this.current < this.equips.Count)
			{
				selectedContent = this.equips[this.current] != null 
					&& this.equips[this.current].Setting != null 
					? this.equips[this.current].GetDrag(this.screen.Combatant) : null;
			}
			this.screen.ShowComparison(currentContent, selectedContent);
		}

		/// <summary>
		/// Refreshs the menu.
		/// </summary>
		public override void Refresh()
		{
			this.markRefresh = false;
			
			// box still active
			if (UIBoxSetting.IsActive(this.box))
			{
				this.ShowEquips();
			}
		}

		/// <summary>
		/// Shows the menu element.
		/// </summary>
		/// <param name="s">Menu screen.</param>
		public override void Show(MenuScreen s)
		{
			// MENU SCREEN
			this.screen = s;

			// EVENTS
			this.screen.Combatant.Inventory.ContentChanged += this.InventoryChanged;
			this.screen.Combatant.Events.EquipmentChanged += this.EquipmentChanged;

			// SHOW
			this.Show();
		}

		/// <summary>
		/// Changes the combatant.
		/// </summary>
		/// <param name="old">Old.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// EVENTS
			old.Inventory.ContentChanged -= this.InventoryChanged;
			// Handlers move from the old combatant to the new one. Otherwise changes to the
			// previous user would keep refreshing this menu.
			old.Events.EquipmentChanged -= this.EquipmentChanged;
			this.screen.Combatant.Inventory.ContentChanged += this.InventoryChanged;
			this.screen.Combatant.Events.EquipmentChanged += this.EquipmentChanged;

			// REFRESH
			this.MarkRefresh();
		}
		
		/// <summary>
		/// Called when equipment on a combatant changes.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void EquipmentChanged(Combatant combatant)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Called when the inventory content has changed.
		/// </summary>
		/// <param name="inventory">Inventory.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		public virtual void InventoryChanged(Inventory inventory, int quantity, IInventoryShortcut shortcut,
			bool showNotification, bool showConsole)
		{
			// Only equipment changes trigger a refresh, and only while the box is active.
			if (shortcut is EquipShortcut && UIBoxSetting.IsActive(this.box))
			{
				this.MarkRefresh();
			}
		}

		/// <summary>
		/// Resets the menu item selection.
		/// </summary>
		public override void ResetSelection()
		{
			this.current = 0;
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public virtual void Show()
		{
			// This blocks the inventory new-mark refresh in FocusGained while the box opens during
			// Show.
			this.blockMarkRefresh = true;
			if (this.screen.RememberSelection == false)
			{
				this.current = 0;
			}

			this.actionShortcut = null;
			this.actionMenu = null;

			// SHOW
			this.ShowEquips();

			this.blockMarkRefresh = false;
		}
		
		/// <summary>
		/// Shows the equips.
		/// </summary>
		protected void ShowEquips()
		{
			this.CreateEquipChoices();

			// Box
			if (this.box == null || this.box.IsClosingOrClosed == true)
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
				if (this.equipChoice == null)
				{
					this.current = 0;
				}
				else
				{
					// This clamps a remembered or stale selection into the new list. For example,
					// current 7 with 5 choices becomes 4. An empty list gives Limit(0, -1).
					ValueHelper.Limit(ref this.current, 0, this.equipChoice.Count - 1);
				}

				// Schematic title
				var title = this.useTitle == true ? this.screen.GetUserContent(
					this.title.GetContent()) : null;

				// Message
				UIContent message = null;
				if (this.equipmentSlot.StoredAsset != null)
				{
					if (title != null)
					{
						title.ReplaceContent(this.equipmentSlot.StoredAsset.Settings);
					}

					var slot = this.screen.Combatant.Equipment.GetSlot(
						this.equipmentSlot.StoredAsset.Settings);
					message = this.screen.GetUserContent(this.messageHUD.GetContent(slot, slot));
					message.ReplaceContent(this.equipmentSlot.StoredAsset.Settings);
				}
				else
				{
					if (title != null)
					{
						title.ReplaceContent(null);
					}
					message = this.screen.GetUserContent(this.messageHUD.GetContent());
					message.ReplaceContent(null);
				}
				
				this.box.SchematicContext = this.screen.Combatant;
				
				// Schematic
				this.box.SetContent(title, message);

				// Headers
				this.box.SetHeaderContent(this.headers.GetContent());

				// Portrait
				this.equipPortrait.SetBoxPortrait(this.box, this.screen.Combatant);
				
				// Input
				this.box.SetInputs(this.equipChoice);
				this.box.SelectInput(this.current, false);
				
				// MERGE
				if (this.actionMenu is MergeMenuAction)
				{
					var mergeAction = (MergeMenuAction)this.actionMenu;
					if (mergeAction.highlightInput == true)
					{
						for (int i = 0; i < this.equips.Count; i++)
						{
							// The pending merge source is found by reference among the listed
							// entries. Only the first match is highlighted.
							if (this.equips[i] == this.actionShortcut)
							{
								this.box.HighlightInput(i, true,
									mergeAction.highlightColor);
								break;
							}
						}
					}
				}
				
				// OPEN
				this.box.Open();
				if (this.box.IsFocused)
				{
					this.UnmarkView();
				}
				
				// Input and Preview
				this.InputSelected(this.box, this.current);

				this.ShowAlwaysOpenSubMenu();
			}
		}

		/// <summary>
		/// Shows the always open sub menu.
		/// </summary>
		protected virtual void ShowAlwaysOpenSubMenu()
		{
			if (this.useSubMenu == true && this.subMenu.alwaysOpen == true)
			{
				if (this.equips != null && this.current >= 0 && this.current < this.equips.Count
						&& this.subMenu.CanUseSubMenu(this.equips[this.current], this))
				{
					this.subMenu.Show(this.equips[this.current], this, this.box, true,
						this.box.GetInputBounds(this.current), true);
				}
				else
				{
					this.subMenu.Close(false);
				}
			}
		}

		/// <summary>
		/// Called when the combatant choice is closed.
		/// </summary>
		/// <param name="canceled">If set to <c>true</c> canceled.</param>
		public override void CombatantChoiceClosed(bool canceled)
		{
			// REFRESH
			this.MarkRefresh();

			// BOX
			if (this.box != null)
			{
				this.box.RequestFocus();
			}
		}

		/// <summary>
		/// Called when the sub menu gets closed.
		/// </summary>
		/// <param name="canceled">If set to <c>true</c> it got canceled.</param>
		/// <param name="calledByBox">The box calling the sub menu.</param>
		public override void SubMenuClosed(bool canceled, IUIBox calledByBox)
		{
			// REFRESH
			this.MarkRefresh();
			
			// BOX
			if (UIBoxSetting.IsActive(calledByBox))
			{
				calledByBox.RequestFocus();
			}
		}

		#endregion
		#region Helper Methods

		protected void UnmarkView()
		{
			if (this.screen != null && this.screen.Combatant != null && this.equips != null)
			{
				for (int i = 0; i < this.equips.Count; i++)
				{
					if (this.equips[i] != null)
					{
						this.equips[i].UnmarkView(this.screen.Combatant);
					}
				}
			}
		}

		protected void UnmarkSelection()
		{
			if (this.screen != null && this.screen.Combatant != null && this.equips != null
				&& this.current >= 0 && this.current < this.equips.Count
				&& this.equips[this.current] != null)
			{
				this.equips[this.current].UnmarkSelection(this.screen.Combatant);
			}
		}
		
		#endregion
	}
}
