/*
 * Presents a combatant's slot-based inventory containers as a menu screen part, with a container
 * list (a UI box, tabs, or change keys only) and a slot list in a second UI box. Show builds the
 * container list from the combatant's inventory, and ShowTypes and ShowItems fill and open the two
 * boxes. The boxes then call back into this part, and those callbacks move selection and focus
 * between the boxes according to typeDisplay and display. The index current selects from
 * containers and typeChoice, while current2 selects from items and itemChoice, which hold one
 * entry per slot. Merge and move are two-step: StartMerge or StartMove records the pending
 * shortcut, and the next accepted slot completes it. Drag and drop handles giving, world drops,
 * splitting, merging and slot swaps, and inventory events call MarkRefresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The instance is assigned as Control of both UI boxes it creates, so the box callbacks below
	/// (Tick, InputAccepted, Canceled, BoxClosed, drop handling and so on) all arrive here.
	/// </summary>
	[EditorSettingInfo("Inventory Container (Slots)", "Displays the slot-based inventory containers of a combatant.")]
	public class InventoryContainerMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, IUIBoxDrop, IDragOrigin, ISortableMenu, IMergeableMenu, IMoveableMenu
	{
		/// <summary>
		/// Read only when allTypes is false: CreateTypeList skips entries whose StoredAsset is null
		/// and looks up the combatant's container by the asset's Settings.ID.
		/// </summary>
		[EditorHelp("Inventory Container", "Select the inventory container that will be available.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Inventory Container", "Adds an inventory container that will be available.", "", "Remove", "Removes this inventory container.", "", 
			foldout = true, foldoutText = new string[]
			{
				"Inventory Container",
				"Select the inventory container that will be used.", 
				""
			}, noRemoveCount = 1, isCopy = true, isMove = true)]
		[EditorCondition("allTypes", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<InventoryContainerAsset>[] availableType;
		
		/// <summary>
		/// Used by ShowTypes only when useTypeTitle is set, after passing through
		/// screen.GetUserContent.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		
		/// <summary>
		/// Used by ShowItems only when useTitle is set; ReplaceContent is then called with the
		/// current container, or with null when no valid container is selected.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Container Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		
		/// <summary>
		/// Quantity dialogue opened by DroppedOnObject when dropGive is enabled and the drop target
		/// can take the item.
		/// </summary>
		[EditorCondition("dropGive", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityCall giveQuantity;
		/// <summary>
		/// Quantity dialogue opened by DroppedToWorld; its mode is Remove or Drop depending on
		/// dropRemove.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityCall dropQuantity;
		
		/// <summary>
		/// Checked in DropReceived only when dropSplitHoldKey is set; otherwise splitting depends
		/// on the drop index.
		/// </summary>
		[EditorHelp("Split Input Key", "Select the input key that must have input when dropping to split the item stack.")]
		[EditorIndent]
		[EditorCondition("dropSplitHoldKey", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<InputKeyAsset> dropSplitKey;
		/// <summary>
		/// Quantity dialogue opened by DropReceived for a split; its callback performs the split.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityCall splitQuantity;
		
		/// <summary>
		/// Checked in DropReceived only when dropMergeHoldKey is set; without it, merging needs no
		/// key.
		/// </summary>
		[EditorHelp("Merge Input Key", "Select the input key that must have input when dropping to merge the items.")]
		[EditorIndent]
		[EditorCondition("dropMergeHoldKey", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<InputKeyAsset> dropMergeKey;
		/// <summary>
		/// Shown by DropMerge when useMergeQuestion is set; the merge then waits for the answer.
		/// </summary>
		[EditorFoldout("Merge Question", "Define the question dialogue that will be displayed before merging items.")]
		[EditorEndFoldout(2)]
		[EditorCondition("useMergeQuestion", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public DoubleContentQuestionControl mergeQuestion;
		
		/// <summary>
		/// Read only when useSubMenu is set; its key, item keys and alwaysOpen flag drive Tick,
		/// InputAccepted and ShowAlwaysOpenSubMenu.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useSubMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SubMenu subMenu;
		
		/// <summary>
		/// Container box, or null when not shown. In Same display, one box instance is handed
		/// between this field and box2, so only one of them holds it at a time.
		/// </summary>
		protected IUIBox box = null;
		/// <summary>
		/// Slot box. It becomes null when closed with Exit, when closed immediately, or when its
		/// instance is handed back to box in Same display.
		/// </summary>
		protected IUIBox box2 = null;
		
		/// <summary>
		/// One button per entry in containers, built by CreateTypeChoices. In UIBox display
		/// typeBackButton.AddButton may extend it, and InputAccepted treats a null container at the
		/// accepted index as cancel.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice = null;
		/// <summary>
		/// Rebuilt from scratch by each CreateTypeList call; may be empty when the combatant has no
		/// containers.
		/// </summary>
		protected List<InventoryContainerSetting> containers = null;
		/// <summary>
		/// Built alongside items by CreateItemChoices, so index i in both lists refers to slot i of
		/// the current container.
		/// </summary>
		protected List<UIButtonInputContent> itemChoice = null;
		
		/// <summary>
		/// When non-null, replaces defaultAction both for accepting a slot and for deciding which
		/// slot buttons are active.
		/// </summary>
		protected MenuActionSetting overrideDefaultAction = null;
		protected List<int> overrideTypes = null;
		/// <summary>
		/// When set, cancelling the top-level box focuses this part instead of closing the screen;
		/// successful uses may also return here (see overrideBackAfterUse).
		/// </summary>
		protected BaseMenuPart overrideBackPart = null;
		
		/// <summary>
		/// Index into containers and typeChoice; in Tabs display it is also the selected tab.
		/// </summary>
		protected int current = 0;
		/// <summary>
		/// Index into items and itemChoice, i.e. the slot index in the current container.
		/// </summary>
		protected int current2 = 0;

		/// <summary>
		/// Holds whether the last Tick saw the combatant's action state as not Available, so
		/// MarkRefresh fires only when that state changes and not on every tick; slot button
		/// activity depends on this state.
		/// </summary>
		protected bool inActionRefresh = false;

		/// <summary>
		/// One entry per slot of the current container, null for an empty slot; cleared and
		/// refilled by CreateItemChoices.
		/// </summary>
		protected List<IInventoryShortcut> items = new List<IInventoryShortcut>();

		/// <summary>
		/// Read by CloseAfterUse, which is called after successful uses from accept, sub menu keys
		/// and drops.
		/// </summary>
		[EditorHelp("Close After Use", "Close this menu screen after using an item or equipping equipment.", "")]
		public bool closeAfter = false;
		[EditorHelp("Don't Return", "Don't return to previously opened menu screens when closing the screen after using an item or equipping equipment.", "")]
		[EditorCondition("closeAfter", true)]
		public bool closeAfterNoReturn = false;
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;

		[EditorHelp("Target Range", "Select which targets can be used by items:\n" +
		            "- Combatant: The item will automatically be used on the menu user.\n" +
		            "- Group: Select a target from the menu user's group (supports not spawned combatants).\n" +
		            "- All: Select a target from the available targets based on the item's setup (only supports spawned combatants, e.g. within use range)")]
		public MenuTargetRange targetRange = MenuTargetRange.Group;
		public override MenuTargetRange TargetRange
		{
			get { return this.targetRange; }
		}
		
		/// <summary>
		/// Passed to every Use, UseOn and sub menu Show call made by this part.
		/// </summary>
		[EditorHelp("Animate Use", "Using an item will be animated, i.e. it's battle animations (schematics) will be performed if set up for the current game mode.", "")]
		public bool animateUse = true;

		/// <summary>
		/// Used for accept and button activity unless overrideDefaultAction is set.
		/// </summary>
		[EditorFoldout("Default Action", "Define the default action that will be used when accepting a selected item.", "")]
		[EditorEndFoldout]
		public MenuActionSetting defaultAction = new MenuActionSetting();

		/// <summary>
		/// With allTypes, CreateTypeList lists either every defined container or the combatant's
		/// non-empty ones; without it, only the availableType selections.
		/// </summary>
		[EditorHelp("All Inventory Containers", "All inventory containers will be displayed.\n" +
		            "If disabled, you have to select the inventory containers that will be displayed.", "")]
		[EditorFoldout("Available Inventory Containers", "Define which inventory containers will be displayed in this menu screen.", "")]
		public bool allTypes = true;
		/// <summary>
		/// With allTypes, enabling this lists every container defined in ORK.InventoryContainers;
		/// otherwise only containers whose TotalSlots is greater than 0 are listed.
		/// </summary>
		[EditorHelp("Show All Containers", "Inventory containers not available to the combatant will be displayed (with inactive buttons).\n" +
		            "If disabled, only the inventory containers available to the combatant will be displayed.\n" +
		            "Inventory containers are not available when they contain no slots.", "")]
		public bool showEmptyTypes = false;
		/// <summary>
		/// When showEmptyTypes is on and this is off, CreateTypeChoices marks buttons of containers
		/// with zero slots inactive.
		/// </summary>
		[EditorHelp("Active Buttons", "Empty inventory containers buttons will be displayed using active buttons (i.e. can be used).", "")]
		[EditorIndent]
		[EditorCondition("showEmptyTypes", true)]
		[EditorEndCondition]
		public bool activeEmptyTypes = false;
		/// <summary>
		/// Sorts containers at the end of CreateTypeList, so current refers to positions in the
		/// sorted order.
		/// </summary>
		public TypeSorter typeSorter = new TypeSorter();

		/// <summary>
		/// Read by UseTypeChangeKeys; when off, the change keys never switch containers.
		/// </summary>
		[EditorHelp("Use Change Keys", "The inventory container can be changed by input keys.", "")]
		[EditorFoldout("Container Change Keys", "The inventory container can be changed by input keys.", "")]
		public bool useTypeKeys = false;
		[EditorFoldout("Next Container", "Select the key used to select the next inventory container.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTypeKeys", true)]
		public AudioInputSelection nextTypeKey = new AudioInputSelection(UIBoxAudioType.ChoiceChar);
		[EditorFoldout("Previous Container", "Select the key used to select the previous inventory container.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public AudioInputSelection prevTypeKey = new AudioInputSelection(UIBoxAudioType.ChoiceChar);

		/// <summary>
		/// UIBox uses box for containers; Tabs puts typeChoice on box2 as tab buttons; None leaves
		/// switching to the change keys, which then act only while the slot box is ticking.
		/// </summary>
		[EditorHelp("Container Display", "Select how the inventory containers will be displayed:\n" +
		            "- None: The containers won't be displayed, they can be changed using the container change keys.\n" +
		            "- UI Box: The containers are displayed in their own UI box.\n" +
		            "- Tabs: The containers are displayed as tabs in the slot box.", "")]
		[EditorFoldout("Container Box Settings", "Define the content and layout of the inventory container box.", "")]
		public MenuTypeDisplayNoMerge typeDisplay = MenuTypeDisplayNoMerge.UIBox;
		/// <summary>
		/// Decides in InputAccepted, Cancel, BoxClosed and FocusGained whether the two boxes are
		/// shared, swapped, shown together, or shown in sequence.
		/// </summary>
		[EditorHelp("Box Display", "Select the box display mode:\n" +
		            "- Same: Inventory containers and slots use the same UI box.\n" +
		            "- One: Only one box will be displayed at a time. Containers and slots use different UI boxes.\n" +
		            "- Multi: Multiple boxes are displayed at the same time. Containers and slots use different UI boxes.\n" +
		            "- Sequence: Same as 'Multi', but the slots will only be displayed when the container was selected.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplayNoMerge.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;
		/// <summary>
		/// In UIBox display with Same, Show overwrites this with uiBox2 so both roles use one
		/// layout.
		/// </summary>
		[EditorHelp("Container Box", "Select the UI box used to display the inventory containers.\n" +
		            "\n" +
		            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Appended to the type choices only in UIBox display.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();
		[EditorHelp("Show Title", "Display a title in the name box of the used container UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;

		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
		             "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		
		[EditorFoldout("Container Content Layout", "Define the layout of the inventory container buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("typeDisplay", MenuTypeDisplayNoMerge.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplayNoMerge.Tabs)]
		[EditorEndCondition]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		[EditorFoldout("Container Header Texts", "The header texts displayed above the choices.", "", 
			initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplayNoMerge.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();

		/// <summary>
		/// Also used for the container box in Same display, because Show copies it into uiBox.
		/// </summary>
		[EditorHelp("Item Box", "Select the UI box used to display the items, currency and equipment.\n" +
		            "If 'Same' box display is selected, this box will also display the item types.\n" +
		            "\n" +
		            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
		            "The item of an input button will be available as selected data via the selected key 'action'.", "")]
		[EditorFoldout("Item Box Settings", "Define the content and layout of the item box.", "")]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
		/// <summary>
		/// Checked by Show and FocusFirst; it has an effect only when the slot box already exists
		/// at that point.
		/// </summary>
		[EditorHelp("Start Focused", "The item box will be focused when opening the menu screen (if displayed).\n" +
		            "If disabled, the type box will be focused (if displayed).", "")]
		public bool startFocused = false;
		[EditorSeparator]
		public MenuPortraitTypeSelection itemPortrait = new MenuPortraitTypeSelection();
		[EditorHelp("Show Title", "Display a title in the name box of the used item/equipment UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Container Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
		             "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		[EditorHelp("Mark New Items", "Use a different content layout for new items.", "")]
		[EditorSeparator]
		public bool useNewContentLayout = false;

		/// <summary>
		/// Sets IsActive on empty slot buttons; pending merge or move actions override it.
		/// </summary>
		[EditorHelp("Active Buttons", "Empty slot buttons will be displayed using active buttons (i.e. can be used).", "")]
		[EditorFoldout("Empty Slot Content", "The content displayed in empty slot buttons.", "")]
		public bool activeEmptySlot = false;
		public UICustomInputSettings emptySlotCustomInput = new UICustomInputSettings();
		/// <summary>
		/// The &lt;slotindex&gt; placeholder is replaced with
		/// ORK.InventoryContainers.FormatSlotIndex of the slot.
		/// </summary>
		[EditorHelp("Empty Slot Content", "The content displayed in empty slot buttons.", "")]
		[EditorEndFoldout]
		[EditorLabel("<slotindex> = slot index")]
		[EditorLanguageExport("EmptySlot")]
		public ContentWithHUD emptySlotContent = new ContentWithHUD("<slotindex>");
		/// <summary>
		/// If this layout (or the new-content layout in use) contains reuse time, CreateItemChoices
		/// may subscribe to ReuseTimeChanged.
		/// </summary>
		[EditorFoldout("Assigned Slot Content Layout", "Define the layout of the assigned slot buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorFoldout("New Content Layout", "Define the layout of the assigned slot buttons with content marked as new.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		/// <summary>
		/// Applied to every filled slot button through drag.Use; its enableTooltip flag is passed
		/// into previews.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Items and equipment can be used, dropped or equipped using dragging or click-dragging.", "")]
		public DragSettings drag = new DragSettings();
		[EditorHelp("Give On Drop", "Items and equipment are given to a combatant, instead of using them on the combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Drop Give")]
		public bool dropGive = false;
		[EditorHelp("Drop To World", "Items and equipment will be dropped into the game world if they aren't dropped on a combatant or interaction.", "")]
		[EditorSeparator]
		[EditorTitleLabel("World Drop")]
		public bool dropToWorld = false;
		[EditorHelp("Remove On Drop", "The items will be removed, not dropped.\nThis prevents spawning item prefabs in your scene.", "")]
		[EditorCondition("dropToWorld", true)]
		public bool dropRemove = false;
		[EditorHelp("Split On Drop", "Split item stacks when dropping them on the item box (coming from the item box).\nNot used when dropped on another item.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Drop Split")]
		public bool dropSplit = false;
		[EditorHelp("Hold Input Key", "Splitting on drop is only used if an input key is receiving input when dropping.")]
		[EditorCondition("dropSplit", true)]
		public bool dropSplitHoldKey = false;
		/// <summary>
		/// Applied in DropReceived to drops onto an equal, non-full stack, within this box or from
		/// another slot container of the same inventory.
		/// </summary>
		[EditorHelp("Merge On Drop", "Dropping an item on the same kind of item will merge it to a single stack (if possible).\n" +
		            "Only used when the items come from the same inventory.")]
		[EditorSeparator]
		[EditorTitleLabel("Drop Merge")]
		public bool dropMerge = false;
		[EditorHelp("Hold Input Key", "Merting on drop is only used if an input key is receiving input when dropping.")]
		[EditorCondition("dropMerge", true)]
		public bool dropMergeHoldKey = false;
		[EditorHelp("Use Merge Question", "Display a question dialogue before merging.")]
		public bool useMergeQuestion = false;

		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", 
			initialState = false)]
		[EditorEndFoldout(2)]
		public Headers headers = new Headers();

		/// <summary>
		/// When the sub menu key equals the slot box's accept key, AcceptCallsSubMenu makes accept
		/// open the sub menu instead of the default action.
		/// </summary>
		[EditorHelp("Use Sub Menu", "A sub menu can be displayed for a selected menu item (item, equipment), the sub menu can display different choices (e.g. use/equip, remove, etc.).\n" +
		            "The sub menu is called by using an input key, if you use the same key as you've used for the 'Accept' key, the sub menu will be dispalyed instead of using the selected menu item.", "")]
		[EditorFoldout("Sub Menu Settings", "A sub menu can be displayed for a selected menu item (item, equipment), the sub menu can display different choices (e.g. use/equip, remove, etc.).\n" +
		            "The sub menu is called by using an input key, if you use the same key as you've used for the 'Accept' key, the sub menu will be dispalyed instead of using the selected menu item.", "")]
		public bool useSubMenu = false;
		
		/// <summary>
		/// True while either box reports IsOpen.
		/// </summary>
		public override bool IsOpened
		{
			get { return (this.box != null && this.box.IsOpen) || (this.box2 != null && this.box2.IsOpen); }
		}
		/// <summary>
		/// Closed only when both box fields are null; a box that is still closing but referenced
		/// keeps this false.
		/// </summary>
		public override bool IsClosed
		{
			get { return this.box == null && this.box2 == null; }
		}
		
		/// <summary>
		/// The getter mirrors IsOpened; the setter forwards the value to whichever boxes exist.
		/// </summary>
		public override bool Controlable
		{
			get { return this.IsOpened; }
			set
			{
				if(this.box != null)
				{
					this.box.IsControlable = value;
				}
				if(this.box2 != null)
				{
					this.box2.IsControlable = value;
				}
			}
		}
		/// <summary>
		/// True only when value is the InventoryContainerAsset Type object itself.
		/// </summary>
		public override bool IsType(object value)
		{
			return typeof(InventoryContainerAsset).Equals(value);
		}

		/// <summary>
		/// Drops all overrides set by SetOverrideType and SetOverrideDefaultAction; the list is
		/// rebuilt only when refresh is true.
		/// </summary>
		public override void ClearOverrides(bool refresh)
		{
			this.overrideBackPart = null;
			this.overrideBackAfterUse = false;
			this.overrideDefaultAction = null;
			this.overrideTypes = null;
			if(refresh)
			{
				this.MarkRefresh();
			}
		}
		/// <summary>
		/// Always returns true; it also clears overrideBackAfterUse, so a later successful use does
		/// not jump back on its own.
		/// </summary>
		public override bool SetOverrideType(BaseMenuPart backPart, List<int> type, bool focus)
		{
			this.overrideBackPart = backPart;
			this.overrideBackAfterUse = false;
			this.overrideTypes = type;
			this.MarkRefresh();
			if(focus)
			{
				this.FocusFirst();
			}
			return true;
		}
		/// <summary>
		/// Used together with overrideDefaultAction and overrideBackPart: when all three are set, a
		/// successful use focuses the back part instead of closing or refreshing.
		/// </summary>
		protected bool overrideBackAfterUse = false;
        /// <summary>
        /// Always returns true; the refresh re-evaluates button activity against the new action.
        /// </summary>
        public override bool SetOverrideDefaultAction(BaseMenuPart backPart, bool backAfterUse, MenuActionSetting defaultAction, bool focus)
		{
			this.overrideBackPart = backPart;
			this.overrideBackAfterUse = backAfterUse;
			this.overrideDefaultAction = defaultAction;
			this.MarkRefresh();
			if(focus)
			{
				this.FocusFirst();
			}
			return true;
		}

		/// <summary>
		/// Per-frame hook for a box. It checks, in order, action state changes, container change
		/// keys, then sub menu keys on the slot box. It returns true when input was consumed, so
		/// the box ignores that frame.
		/// </summary>
		public virtual bool Tick(IUIBox origin)
		{
            // The refresh on each transition makes slot buttons turn inactive while the combatant
            // is busy and active again afterwards.
            if (this.screen.Combatant.Actions.ActionState != CombatantActionState.Available)
            {
                if (!this.inActionRefresh)
                {
                    this.inActionRefresh = true;
                    this.MarkRefresh();
                }
            }
            else if (this.inActionRefresh)
            {
                this.inActionRefresh = false;
                this.MarkRefresh();
            }

			// Change keys win over sub menu keys for the same frame.
			if(this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			if(this.box2 == origin)
			{
				// Sub menu keys are ignored while a merge or move is pending.
				if(useSubMenu && this.actionMenu == null)
				{
					// An empty slot (null item) never opens the sub menu.
					if(this.current2 >= 0 && this.current2 < this.itemChoice.Count && this.items[this.current2] != null)
					{
						bool subMenuPossible = this.subMenu.CanUseSubMenu(this.items[this.current2], this);
						// When accept and sub menu share a key, input axes are reset so the box
						// does not also handle the press as an accept.
						if(InputKey.GetButton(this.subMenu.key.StoredAsset, this.InputID))
						{
							if(this.AcceptCallsSubMenu)
							{
								Maki.InputKeys.ResetInputAxes(origin.BoxSettings.resetUnityInput);
							}
							// Either outcome returns true, so a failed sub menu press is still
							// consumed and the fail sound plays.
							if(subMenuPossible && this.subMenu.Show(this.items[this.current2], this, this.box2, this.animateUse, this.box2.GetInputBounds(this.current2)))
							{
								origin.BoxSettings.Audio.PlayAccept();
							}
							else
							{
								origin.BoxSettings.Audio.PlayFail();
							}
							return true;
						}
						// Each sub menu item can have its own direct key that runs its action on
						// the selected slot without opening the sub menu.
						for(int i = 0; i < this.subMenu.item.Length; i++)
						{
							if(this.subMenu.item[i].CheckKey(this.InputID))
							{
								if(subMenuPossible && this.subMenu.item[i].action.settings.Use(this.items[this.current2], this, null, this.animateUse))
								{
									origin.BoxSettings.Audio.PlayAccept();
									this.CloseAfterUse();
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
			}
			return false;
		}
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Applies a change-key press. In UIBox display the index wraps over typeChoice: with 3
		/// choices and current 0, previous gives -1 and becomes 2. In other displays it acts only
		/// from the slot box, wrapping over containers: with 3 containers and current 2, next gives
		/// 3 and becomes 0.
		/// </summary>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			int change = this.UseTypeChangeKeys(origin);
			if(change != 0)
			{
				if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay)
				{
					// The wrap counts typeChoice, which may include the back button entry.
					int index = this.current + change;
					if(index < 0)
					{
						index = this.typeChoice.Count - 1;
					}
					else if(index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if(this.box != null)
					{
						this.box.SelectedIndex = index;
					}
					// When the press came from the type box, only its selection changes here; the
					// slot list is redrawn only when the slot box was ticking.
					if(this.box2 == origin)
					{
						this.ShowItems(false);
					}
				}
				else if(this.box2 == origin)
				{
					// The list is rebuilt first, so the wrap uses the current container count.
					this.CreateTypeList();
					this.current += change;
					if(this.current < 0)
					{
						this.current = this.containers.Count - 1;
					}
					else if(this.current >= this.containers.Count)
					{
						this.current = 0;
					}
					this.ShowItems(false);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns 1, -1 or 0; next is checked first, so it wins if both keys are pressed.
		/// </summary>
		protected virtual int UseTypeChangeKeys(IUIBox origin)
		{
			if(this.useTypeKeys)
			{
				if(this.nextTypeKey.GetButton(origin, this.InputID))
				{
					return 1;
				}
				if(this.prevTypeKey.GetButton(origin, this.InputID))
				{
					return -1;
				}
			}
			return 0;
		}
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		/// <summary>
		/// Does nothing unless closeAfter is set. With closeAfterNoReturn and closeAfterAll it
		/// closes all menus; with closeAfterNoReturn alone it clears and closes this screen;
		/// otherwise it only closes the screen.
		/// </summary>
		public void CloseAfterUse()
		{
			if(this.closeAfter)
			{
				if(this.closeAfterNoReturn)
				{
					if(this.closeAfterAll)
					{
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
		/// Event handlers are removed first so no refresh is queued while closing. Without
		/// closeImmediately, boxes close with Exit and BoxClosed clears the fields later.
		/// </summary>
		public override void Close(bool closeImmediately)
		{
			if(this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
				this.screen.Combatant.Events.ReuseTimeChanged -= this.MarkRefresh;
			}
			if(this.useSubMenu)
			{
				this.subMenu.Close(closeImmediately);
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					// Control is cleared before closing so this part stops receiving box
					// callbacks, and the field is nulled directly.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				if(closeImmediately)
				{
					this.box2.Control = null;
					this.box2.CloseImmediately();
					this.box2 = null;
				}
				else
				{
					this.box2.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			// A pending merge or move is dropped only on immediate close; the Exit path clears it
			// in BoxClosed.
			if(closeImmediately)
			{
				this.actionShortcut = null;
				this.actionIndex = -1;
                this.actionContainer = null;
				this.actionMenu = null;
			}
		}
		
		/// <summary>
		/// Exit closes forget the box and any pending action. Other closes are box switches: in One
		/// display, closing the type box opens the slot box focused, and closing the slot box
		/// (UIBox display) reopens the type box.
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
			if(MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if(this.box == origin)
				{
					this.box = null;
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
				}
				this.actionShortcut = null;
				this.actionIndex = -1;
				this.actionContainer = null;
				this.actionMenu = null;
			}
			else
			{
				if(this.box == origin)
				{
					this.box = null;
					if(MenuBoxDisplay.One == this.display)
					{
						// InputAccepted in One display closes the type box, and this line is what
						// then brings up the slot list.
						this.ShowItems(true);
					}
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
					if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.display)
					{
						// Cancel in One display closes the slot box, and this line brings the
						// container list back.
						this.ShowTypes();
					}
				}
			}
		}
		
		/// <summary>
		/// When the type box gains focus, it shows its description and, in UIBox Sequence display,
		/// closes the slot box. When the slot box gains focus, it clears new-content marks, shows
		/// the description and sets the preview for the selected slot.
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
			if(this.box == origin)
			{
				if(UIBoxSetting.IsActive(this.box))
				{
					if(this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count)
					{
						this.ShowDescription(origin);
					}
					if(UIBoxSetting.IsActive(this.box2))
					{
						if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay && MenuBoxDisplay.Sequence == this.display)
						{
							this.box2.Close();
						}
					}
				}
			}
			else if(this.box2 == origin)
			{
				if(UIBoxSetting.IsActive(this.box2))
				{
					if(this.itemChoice != null && this.current2 >= 0 && this.current2 < this.itemChoice.Count)
					{
						this.ShowDescription(origin);
						this.UnmarkView();
						this.UnmarkSelection();
						ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, this.items[this.current2], this.drag.enableTooltip, this.box2);
					}
				}
			}
		}
		/// <summary>
		/// Leaving the slot box clears the preview and cancels any pending merge or move; a refresh
		/// is queued only if one was pending, so the buttons drop their pending state.
		/// </summary>
		public virtual void FocusLost(IUIBox origin)
		{
			if(this.box2 == origin)
			{
				ORK.Game.Previews.Preview = null;
				if(this.actionMenu != null)
				{
					this.MarkRefresh();
				}
				this.actionShortcut = null;
				this.actionIndex = -1;
                this.actionContainer = null;
				this.actionMenu = null;
			}
		}
		/// <summary>
		/// With startFocused the slot box is preferred; otherwise the type box, then the slot box.
		/// Returns false when neither box exists.
		/// </summary>
		public override bool FocusFirst()
		{
            if(this.startFocused && this.box2 != null)
            {
                this.box2.RequestFocus();
                return true;
            }
            if(this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
            if(this.box2 != null)
            {
                this.box2.RequestFocus();
                return true;
            }
			return false;
		}

        public override bool IsFocused()
        {
            return (this.box != null && this.box.IsFocused) || (this.box2 != null && this.box2.IsFocused);
        }

        public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		/// <summary>
		/// Forwards to InputAccepted with the box's selected index.
		/// </summary>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}
		/// <summary>
		/// True only when the sub menu is used, the slot box has a UI box asset, and the sub menu
		/// key is the same key as that box's accept key.
		/// </summary>
		public virtual bool AcceptCallsSubMenu
		{
			get
			{
				if(this.useSubMenu && this.uiBox2.box.StoredAsset != null)
				{
					return this.subMenu.key.Is(this.uiBox2.box.StoredAsset.Settings.Controls.acceptKey.StoredAsset);
				}
				return false;
			}
		}

		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		/// <summary>
		/// While a merge or move is pending, cancel only aborts it and stays in the box; otherwise
		/// Cancel handles leaving the box.
		/// </summary>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			if(this.actionMenu != null)
			{
				this.actionShortcut = null;
				this.actionIndex = -1;
                this.actionContainer = null;
				this.actionMenu = null;
				this.MarkRefresh();
			}
			else
			{
				this.Cancel(origin);
			}
		}
		/// <summary>
		/// From the type box, cancel goes to overrideBackPart or closes the screen. From the slot
		/// box in UIBox display, each display mode returns to the containers differently; in Tabs
		/// or None display it behaves like the type box case.
		/// </summary>
		protected virtual void Cancel(IUIBox origin)
		{
			if(this.box == origin)
			{
				if(this.overrideBackPart != null)
				{
					this.overrideBackPart.FocusFirst();
				}
				else
				{
					this.screen.Close();
				}
			}
			else if(this.box2 == origin)
			{
				if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay)
				{
					if(this.display == MenuBoxDisplay.Same)
					{
						// Same display: the shared instance moves back to box and ShowTypes reuses
						// it, because an open box is not recreated.
						this.box = this.box2;
						this.box2 = null;
						this.ShowTypes();
					}
					else if(MenuBoxDisplay.One == this.display)
					{
						// One display: closing triggers BoxClosed, which reopens the type box.
						this.box2.Close();
					}
					else if(MenuBoxDisplay.Multi == this.display)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.display)
					{
						this.box2.Close();
						this.box.RequestFocus();
					}
				}
				else
				{
					if(this.overrideBackPart != null)
					{
						this.overrideBackPart.FocusFirst();
					}
					else
					{
						this.screen.Close();
					}
				}
			}
		}
		
		/// <summary>
		/// From the type box, it accepts a container and moves on to its slots, or cancels on the
		/// null back entry. From the slot box, it completes a pending merge or move, ignores empty
		/// slots, opens the sub menu, or runs the default action.
		/// </summary>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				if(this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
				{
					// InputSelected runs first so the description and, in Multi display, the slot
					// list follow the new choice.
					if(this.current != index)
					{
						this.InputSelected(origin, index);
					}
					this.current = index;
					if(this.containers[this.current] == null)
					{
						this.Cancel(this.box);
					}
					else
					{
						if(this.display == MenuBoxDisplay.Same)
						{
							// Same display: the one box instance becomes the slot box, and
							// ShowItems refills it in place.
							this.box2 = this.box;
							this.box = null;
							this.ShowItems(true);
						}
						else if(MenuBoxDisplay.One == this.display)
						{
							// One display: BoxClosed reacts to this close by opening the slot box
							// focused.
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi == this.display)
						{
							this.box2.RequestFocus();
						}
						else if(MenuBoxDisplay.Sequence == this.display)
						{
							// Sequence display: the slot box is created only now, and opened
							// focused.
							this.ShowItems(true);
						}
					}
				}
			}
			else if(this.box2 == origin)
			{
				if(this.itemChoice != null && index >= 0 && index < this.itemChoice.Count)
				{
					this.current2 = index;
					// A merge completes only if the container allows the pending shortcut and it
					// can merge with the accepted slot; on failure the pending state stays for
					// another try.
					if(this.actionMenu is MergeMenuAction)
					{
						MergeMenuAction action = (MergeMenuAction)this.actionMenu;
						if(this.containers[this.current].IsAllowed(this.actionShortcut) &&
						   action.CanMerge(this.items[this.current2], this.actionShortcut) &&
						   action.Merge(this, this.items[this.current2], this.actionShortcut))
						{
							this.actionShortcut = null;
							this.actionIndex = -1;
                            this.actionContainer = null;
							this.actionMenu = null;
							this.MarkRefresh();
						}
					}
					else if(this.actionMenu is MoveMenuAction)
					{
						MoveMenuAction action = (MoveMenuAction)this.actionMenu;
						// Within one container, the pending slot and the accepted slot swap.
						// Across containers, the current container swaps its accepted slot with
						// the origin slot: moving from slot 4 of container A to slot 1 of B calls
						// B.Swap(1, A, 4). A move requires actionIndex >= 0.
						if(this.actionIndex >= 0 && this.actionContainer != null && this.containers[this.current].IsAllowed(this.actionShortcut) &&
						   ((this.actionContainer == this.containers[this.current] && this.screen.Combatant.Inventory.Container[this.containers[this.current].ID].Swap(this.actionIndex, this.current2)) ||
						   (this.actionContainer != this.containers[this.current] && this.screen.Combatant.Inventory.Container[this.containers[this.current].ID].Swap(index, this.screen.Combatant.Inventory.Container[this.actionContainer.ID], this.actionIndex))))
						{
							this.actionShortcut = null;
							this.actionIndex = -1;
                            this.actionContainer = null;
							this.actionMenu = null;
							this.MarkRefresh();
						}
					}
					else if(this.items[this.current2] == null)
					{
						// no shortcut in slot
					}
					else if(this.AcceptCallsSubMenu && this.subMenu.CanUseSubMenu(this.items[this.current2], this))
					{
						this.subMenu.Show(this.items[this.current2], this, this.box2, this.animateUse, this.box2.GetInputBounds(this.current2));
					}
					else if((this.overrideDefaultAction != null ? this.overrideDefaultAction.settings.Use(this.items[index], this, null, this.animateUse) :
						this.defaultAction.settings.Use(this.items[index], this, null, this.animateUse)))
					{
						// After a successful use: return to the back part only for an override
						// with backAfterUse, else close if configured, else refresh to show the
						// new quantities.
						if(this.overrideDefaultAction != null && this.overrideBackAfterUse && this.overrideBackPart != null)
						{
							this.overrideBackPart.FocusFirst();
						}
						else if(this.closeAfter)
						{
							this.CloseAfterUse();
						}
						else
						{
							this.MarkRefresh();
						}
					}
				}
			}
		}
		/// <summary>
		/// For the type box, this stores the index and shows the description only if focused; it
		/// redraws the slot list in Multi display, and in Sequence display only while the slot box
		/// is open. For the slot box, it updates description, selection mark and preview, then the
		/// always-open sub menu.
		/// </summary>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				this.current = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				if(MenuBoxDisplay.Multi == this.display)
				{
					this.ShowItems(false);
				}
				else if(MenuBoxDisplay.Sequence == this.display && UIBoxSetting.IsActive(this.box2))
				{
					this.ShowItems(false);
				}
			}
			else if(this.box2 == origin)
			{
				this.current2 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
					if(this.itemChoice != null && this.current2 >= 0 && this.current2 < this.itemChoice.Count)
					{
						ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, this.items[this.current2], this.drag.enableTooltip, this.box2);
					}
					else
					{
						ORK.Game.Previews.Preview = null;
					}
				}
				this.ShowAlwaysOpenSubMenu();
			}
		}
		
		/// <summary>
		/// In Tabs display the tab index is the container index, so the slot list is rebuilt for it
		/// without changing focus.
		/// </summary>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if(this.box2 == origin)
			{
				this.current = index;
				this.ShowItems(false);
			}
		}

        /// <summary>
        /// Called when a drag started here ends on an object. If it is a combatant, it either gives
        /// the item through a quantity dialogue or uses it on them, and returns true when the drop
        /// was handled.
        /// </summary>
        public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			Combatant combatant = target.ToCombatant();
			if(combatant != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dsw = (DragShortcutWrapper)drag.Content;
				if(this.dropGive && ORK.UISettings.CanGive(combatant))
				{
					// Giving needs a different combatant that can take some of it (GetAllowedCount
					// not 0). The dialogue gets the allowed and current quantities, and the
					// target's add and the giver's remove accessors.
					if(dsw.User != combatant && combatant.Inventory.GetAllowedCount(dsw.Shortcut) != 0)
					{
						// drop give allowed
						Currency currency = ORK.Currencies.Get(0);
						this.giveQuantity.Call(new QuantityData(this.screen.Combatant, this.screen.pauseGame, null, dsw.Shortcut,
							combatant.Inventory.GetAllowedQuantity(dsw.Shortcut), dsw.Shortcut.Quantity, 
							currency, combatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Give, 
							combatant.Inventory.AddAccess, dsw.User.Inventory.RemoveAccess, null));
					}
					// Returns true even when the give check fails, so UseOn is not tried once
					// giving is enabled for that combatant.
					return true;
				}
				if(dsw.UseOn(combatant, this.animateUse))
				{
					// used on combatant
					this.CloseAfterUse();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Opens a quantity dialogue for droppable shortcuts only, passing the full stack quantity
		/// twice. dropRemove switches the accessor and mode from dropping to removing.
		/// </summary>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			if(this.dropToWorld && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dsw = (DragShortcutWrapper)drag.Content;
				if(dsw.Shortcut != null && dsw.Shortcut.IsDropable())
				{
					RemoveQuantity removeAccess = new RemoveQuantity(dsw.User.Inventory.DropAccess);
					if(this.dropRemove)
					{
						removeAccess = new RemoveQuantity(dsw.User.Inventory.RemoveAccess);
					}
					Currency currency = ORK.Currencies.Get(0);
					this.dropQuantity.Call(new QuantityData(this.screen.Combatant, this.screen.pauseGame, null, dsw.Shortcut,
						dsw.Shortcut.Quantity, dsw.Shortcut.Quantity, 
						currency, this.screen.Combatant.Inventory.GetCurrency(currency), 
						this.dropRemove ? QuantitySelectionMode.Remove : QuantitySelectionMode.Drop, 
						null, removeAccess, null));
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Handles drops onto the slot box. Drags within this box merge, split, or swap slots.
		/// Drags from another slot container merge or swap across containers. Other inventory drags
		/// unequip and/or move between inventories. Drags without a user are passed to their
		/// origin.
		/// </summary>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			if(this.box2 == origin && drag != null && drag.Content is DragShortcutWrapper)
			{
				origin.RequestFocus();
				DragShortcutWrapper dsw = (DragShortcutWrapper)drag.Content;
				if(ShortcutHelper.IsInventoryShortcut(dsw.Shortcut))
				{
					IInventoryShortcut ishortcut = dsw.Shortcut as IInventoryShortcut;
					if(dsw.User != null)
					{
						if(this.box2 == drag.UIOrigin)
						{
							// Merge needs a different shortcut instance that IsEqual to the target
							// slot's stack and a target that is not already a full stack.
							if(this.dropMerge && (!this.dropMergeHoldKey || 
								InputKey.GetButton(this.dropMergeKey.StoredAsset, this.InputID)) &&
								index >= 0 && index < this.items.Count && 
								this.items[index] != null && this.items[index] != ishortcut &&
								this.items[index].IsEqual(ishortcut) &&
								!this.items[index].IsFullStack)
							{
								return this.DropMerge(this.items[index], ishortcut);
							}
							else if(this.dropSplit && (this.dropSplitHoldKey ? 
								InputKey.GetButton(this.dropSplitKey.StoredAsset, this.InputID) : index == -1))
							{
								if(this.screen.Combatant.Inventory.CanSplit(ishortcut))
								{
									Currency currency = ORK.Currencies.Get(0);
									// For a stack of 5, the dialogue gets 4 and 5 as its quantity
									// values. The split runs in the callback, not here.
									this.splitQuantity.Call(new QuantityData(this.screen.Combatant, this.screen.pauseGame, 
										delegate(IShortcut tmpShortcut, int quantity, QuantitySelectionMode mode)
										{
											if(quantity > 0)
											{
												// Dropped onto an empty slot: the new stack is split
												// off, taken out of wherever it landed and set into
												// that slot; otherwise it stays where SplitAccess
												// put it.
												if(this.containers[this.current] != null && 
													index >= 0 && index < this.items.Count && 
													this.items[index] == null)
												{
													// target is empty slot, split there
													IInventoryShortcut isc = this.screen.Combatant.Inventory.SplitAccess(tmpShortcut, quantity) as IInventoryShortcut;
													if(isc != null)
													{
														InventoryContainer container = this.screen.Combatant.Inventory.Container[this.containers[this.current].ID];
														if(container.Remove(isc))
														{
															container.Set(isc, index);
														}
													}
												}
												else
												{
													this.screen.Combatant.Inventory.SplitAccess(tmpShortcut, quantity);
												}
											}
										}, ishortcut, ishortcut.Quantity - 1, ishortcut.Quantity,
											currency, this.screen.Combatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Give, 
											null, null, null));
									return true;
								}
							}
							else if(this.containers[this.current] != null)
							{
								// change drag and drop container
								return this.screen.Combatant.Inventory.Container[this.containers[this.current].ID].Swap(drag.Index, index);
							}
						}
						else
						{
							if(this.containers[this.current] != null && this.containers[this.current].IsAllowed(ishortcut) &&
								dsw.InventoryContainerSlot != null)
							{
								// move to slot-base container
								if(this.dropMerge && (!this.dropMergeHoldKey || 
									InputKey.GetButton(this.dropMergeKey.StoredAsset, this.InputID)) &&
									dsw.User.Inventory == this.screen.Combatant.Inventory &&
									index >= 0 && index < this.items.Count && 
									this.items[index] != null && this.items[index] != ishortcut &&
									this.items[index].IsEqual(ishortcut) &&
									!this.items[index].IsFullStack)
								{
									// merge items instead, if possible & convenient
									return this.DropMerge(this.items[index], ishortcut);
								}
								// Swap across containers: the target slot in the current container
								// exchanges with the origin slot recorded on the drag.
								return this.screen.Combatant.Inventory.Container[this.containers[this.current].ID].Swap(index, dsw.InventoryContainerSlot.Container, dsw.InventoryContainerSlot.SlotIndex);
							}
							// Equipment is unequipped before anything else in this path, even when
							// the later inventory move does not happen.
							if(ishortcut is EquipShortcut)
							{
								// unequip equipment first
								dsw.User.Equipment.UnequipAccess(ishortcut as EquipShortcut, dsw.User);
							}
							// Only a drag from another inventory moves the item; from the same
							// inventory without a container slot, this path returns false.
							if(dsw.User.Inventory != this.screen.Combatant.Inventory)
							{
								// remove from other inventory, so it can be added later
								dsw.User.Inventory.RemoveAccess(ishortcut);
								return this.screen.Combatant.Inventory.AddAccess(ishortcut);
							}
						}
					}
					else if(drag.Origin != null)
					{
						// A drag without a user is treated as being dropped on this menu's
						// combatant by its origin.
						drag.Origin.DroppedOnObject(this.screen.Combatant, drag);
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// With the question enabled, returns true at once and merges only if the player accepts;
		/// otherwise returns MergeAccess's result directly.
		/// </summary>
		protected virtual bool DropMerge(IInventoryShortcut shortcut, IInventoryShortcut droppedShortcut)
		{
			if(this.useMergeQuestion)
			{
				this.mergeQuestion.Show(shortcut, droppedShortcut,
					delegate(bool accepted)
					{
						if(accepted)
						{
							this.screen.Combatant.Inventory.MergeAccess(shortcut, droppedShortcut);
						}
					}, this.screen.Combatant);
				return true;
			}
			return this.screen.Combatant.Inventory.MergeAccess(shortcut, droppedShortcut);
		}

        /// <summary>
        /// Sorts only the currently selected container's slots.
        /// </summary>
        public virtual void SortContent(AdvancedContentSorter sorter)
		{
			if(this.containers[this.current] != null)
			{
				this.screen.Combatant.Inventory.Container[this.containers[this.current].ID].Sort(sorter);
			}
		}

        /// <summary>
        /// Pending merge or move action, set by StartMerge or StartMove and cleared when it
        /// completes, is cancelled, focus leaves the slot box, or the part closes or shows.
        /// </summary>
        protected BaseMenuAction actionMenu = null;
        /// <summary>
        /// The shortcut being merged or moved.
        /// </summary>
        protected IInventoryShortcut actionShortcut = null;
        /// <summary>
        /// Slot the pending shortcut was found in, or -1 if none.
        /// </summary>
        protected int actionIndex = -1;
        /// <summary>
        /// Container that was current when the pending action started; compared with the current
        /// container to choose between the two swap forms.
        /// </summary>
        protected InventoryContainerSetting actionContainer = null;

        /// <summary>
        /// Starts a pending merge; a shortcut that is not an inventory shortcut is ignored. The
        /// slot is found by reference, and if none matches, actionIndex keeps its previous value.
        /// </summary>
        public virtual void StartMerge(MergeMenuAction action, IShortcut shortcut)
		{
			this.actionShortcut = shortcut as IInventoryShortcut;
            if (this.actionShortcut != null)
            {
                this.actionMenu = action;
                this.actionContainer = this.containers[this.current];
                for (int i = 0; i < this.items.Count; i++)
                {
                    if (this.items[i] == this.actionShortcut)
                    {
                        this.actionIndex = i;
                        break;
                    }
                }
                this.MarkRefresh();
            }
		}
        /// <summary>
        /// Starts a pending move the same way as StartMerge; InputAccepted completes it only if
        /// actionIndex was found (&gt;= 0).
        /// </summary>
        public virtual void StartMove(MoveMenuAction action, IShortcut shortcut)
		{
			this.actionShortcut = shortcut as IInventoryShortcut;
            if (this.actionShortcut != null)
            {
                this.actionMenu = action;
                this.actionContainer = this.containers[this.current];
                for (int i = 0; i < this.items.Count; i++)
                {
                    if (this.items[i] == this.actionShortcut)
                    {
                        this.actionIndex = i;
                        break;
                    }
                }
                this.MarkRefresh();
            }
		}
        
		/// <summary>
		/// Produces the container list, empty if the combatant has no containers. It uses all
		/// defined containers, or the combatant's containers with slots, or the selected ones
		/// (optionally only those with slots), then sorts the result.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			this.containers = new List<InventoryContainerSetting>();
			if(this.screen.Combatant.Inventory.HasContainers)
			{
				if(this.allTypes)
				{
					if(this.showEmptyTypes)
					{
						for(int i = 0; i < ORK.InventoryContainers.Count; i++)
						{
							this.containers.Add(ORK.InventoryContainers.Get(i));
						}
					}
					else
					{
						for(int i = 0; i < this.screen.Combatant.Inventory.Container.Length; i++)
						{
							if(this.screen.Combatant.Inventory.Container[i].TotalSlots > 0)
							{
								this.containers.Add(this.screen.Combatant.Inventory.Container[i].Settings);
							}
						}
					}
				}
				else
				{
					for(int i = 0; i < this.availableType.Length; i++)
					{
						if(this.availableType[i].StoredAsset != null)
						{
							if(this.showEmptyTypes || this.screen.Combatant.Inventory.Container[this.availableType[i].StoredAsset.Settings.ID].TotalSlots > 0)
							{
								this.containers.Add(this.availableType[i].StoredAsset.Settings);
							}
						}
					}
				}
				this.typeSorter.Sort<InventoryContainerSetting>(ref this.containers);
			}
		}
        /// <summary>
        /// Builds one button per listed container and leaves an empty list when the screen has no
        /// combatant. The back button is added only in UIBox display.
        /// </summary>
        protected virtual void CreateTypeChoices()
		{
			this.typeChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant != null)
			{
				this.CreateTypeList();
				for(int i = 0; i < this.containers.Count; i++)
				{
					UIButtonInputContent container = this.typeContentLayout.GetContent(this.containers[i]);
					if(this.showEmptyTypes && !this.activeEmptyTypes)
					{
						// Inactive only when empty containers are shown with inactive buttons; a
						// container with at least 1 slot stays active.
						container.IsActive = this.screen.Combatant.Inventory.Container[this.containers[i].ID].TotalSlots > 0;
					}
					this.typeChoice.Add(container);
				}
				if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay)
				{
					this.typeBackButton.AddButton(this.typeChoice, this.containers);
				}
			}
		}
		/// <summary>
		/// Rebuilds items and itemChoice with one entry per slot of the current container. Empty
		/// slots get the empty-slot content; filled slots get layout content, drag data, portrait
		/// and an active state. Pending merge or move actions then override activity and disable
		/// dragging.
		/// </summary>
		protected virtual void CreateItemChoices()
		{
			this.items.Clear();
			this.itemChoice = new List<UIButtonInputContent>();
			if (this.screen.Combatant != null)
            {
				if(MenuTypeDisplayNoMerge.Tabs == this.typeDisplay)
				{
					// Tabs need fresh type choices whenever the slot list is rebuilt, because
					// ShowItems puts them on the same box.
					this.CreateTypeChoices();
				}
				// containers[current] is read only in range, because CreateTypeList can leave the
				// list empty.
				if(this.screen.Combatant.Inventory.HasContainers && this.current >= 0 && this.current < this.containers.Count && this.containers[this.current] != null)
				{
                    InventoryContainer container = this.screen.Combatant.Inventory.Container[this.containers[this.current].ID];
                    if (container.TotalSlots > 0)
                    {
						// Reuse time needs a refresh whenever it changes, but only if a layout
						// shows it.
						bool useReuseTime = this.contentLayout.ContainsReuseTime() || (this.useNewContentLayout && this.newContentLayout.ContainsReuseTime());
						bool hasTargetSelection = false;
						if(useReuseTime)
						{
							// The handler is removed before rebuilding and added again only if
							// some slot has a reuse time setting, so repeated rebuilds never stack
							// subscriptions.
							this.screen.Combatant.Events.ReuseTimeChanged -= this.MarkRefresh;
						}
                        MenuActionSetting setting = this.overrideDefaultAction != null ? this.overrideDefaultAction : this.defaultAction;
                        for (int j = 0; j < container.TotalSlots; j++)
                        {
							UIButtonInputContent content = null;
                            IInventoryShortcut shortcut = container.GetAtSlot(j);
							if(shortcut == null)
                            {
                                // no shortcut in slot
								DragShortcutWrapper dsw2 = new DragShortcutWrapper(null, this.screen.Combatant);
								dsw2.InventoryContainerSlot = new InventoryContainerSlotOrigin(container, j);
								content = this.emptySlotContent.GetContent<UIButtonInputContent>(dsw2);
								// E.g. slot j = 0 shows whatever FormatSlotIndex returns for 0.
								content.Replace("<slotindex>", ORK.InventoryContainers.FormatSlotIndex(j));
								this.emptySlotCustomInput.Use(content);
								content.IsActive = this.activeEmptySlot;
                            }
                            else
                            {
								DragShortcutWrapper dsw = shortcut.GetDrag(this.screen.Combatant);
								dsw.InventoryContainerSlot = new InventoryContainerSlotOrigin(container, j);
								content = (this.useNewContentLayout && shortcut.IsNewContent) ?
									this.newContentLayout.GetContent(shortcut, this.screen.Combatant, dsw) :
									this.contentLayout.GetContent(shortcut, this.screen.Combatant, dsw);
								if(useReuseTime && shortcut is IReuseTime && ((IReuseTime)shortcut).GetReuseTimeSetting(this.screen.Combatant) != null)
								{
									hasTargetSelection = true;
								}
								TargetSelectionSettings target = TargetSelectionSettings.Get(shortcut);
								// Active if accept opens a usable sub menu. Otherwise a use action
								// is blocked when the item is not usable in the field, targets
								// enemies, or the combatant is busy; in every other case, CanUse
								// of the action decides.
								content.IsActive = (this.AcceptCallsSubMenu && this.subMenu.CanUseSubMenu(shortcut, this)) ||
									(!(setting.settings.IsUse && 
										(!shortcut.IsUseable(UseableIn.Field) ||
											(target != null && 
												target.TargetEnemy()) ||
											this.screen.Combatant.Actions.ActionState != CombatantActionState.Available)) &&
										setting.settings.CanUse(shortcut, this));
                                this.itemPortrait.SetButtonPortrait(content, shortcut, this.screen.Combatant);
                                this.drag.Use(content, dsw);
								content.SchematicContext = shortcut;
							}
							if(this.actionMenu != null)
							{
								if(this.actionMenu is MergeMenuAction)
								{
									// During a merge, only slots whose content can merge with the
									// pending shortcut, in a container that allows it, stay
									// active.
									content.IsActive = ((MergeMenuAction)this.actionMenu).CanMerge(shortcut, this.actionShortcut) && 
										this.containers[this.current].IsAllowed(this.actionShortcut);
									content.IsDragable = false;
								}
								else if(this.actionMenu is MoveMenuAction)
								{
									// During a move, every slot is active if the current container
									// allows the pending shortcut.
									content.IsActive = this.containers[this.current].IsAllowed(this.actionShortcut);
									content.IsDragable = false;
								}
							}
							this.itemChoice.Add(content);
                            this.items.Add(shortcut);
                        }
						if(hasTargetSelection)
						{
							this.screen.Combatant.Events.ReuseTimeChanged += this.MarkRefresh;
						}
                    }
                }
            }
		}
		
		/// <summary>
		/// Shows the selected container or slot in the screen's description, or clears it when the
		/// index is out of range.
		/// </summary>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if(this.box == origin)
			{
				if(this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.current],
						this.containers[this.current], this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if(this.box2 == origin)
			{
				if(this.itemChoice != null && this.current2 >= 0 && this.current2 < this.itemChoice.Count)
				{
					this.screen.ShowDescription(this.itemChoice[this.current2], this.items[this.current2], this.box2);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
		}
		/// <summary>
		/// Shows the description of whichever box is focused with a valid selection; returns false
		/// otherwise.
		/// </summary>
		public override bool ShowFirstDescription()
		{
			if(this.box != null && this.box.IsFocused && this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2 != null && this.box2.IsFocused && this.itemChoice != null && this.current2 >= 0 && this.current2 < this.itemChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The flag is cleared first, so a refresh requested during the rebuild is kept. When the
		/// type box is not active, only the type choices are rebuilt, which still updates
		/// containers for Tabs and None display. The slot box is refilled without taking focus.
		/// </summary>
		public override void Refresh()
		{
			this.markRefresh = false;
			
			if(UIBoxSetting.IsActive(this.box))
			{
				this.ShowTypes();
			}
			else
			{
				this.CreateTypeChoices();
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				// refresh item box
				this.ShowItems(false);
			}
		}

        /// <summary>
        /// Entry point from the menu screen: it builds the container list, switches Same display to
        /// the slot box layout, subscribes to inventory changes (removed again in Close or
        /// ChangeCombatant) and opens the boxes.
        /// </summary>
        public override void Show(MenuScreen s)
		{
			this.screen = s;
			this.CreateTypeList();
			if(MenuTypeDisplayNoMerge.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
			{
				this.uiBox = this.uiBox2;
			}
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			this.Show();
		}
		/// <summary>
		/// Moves the inventory subscription from the old combatant to the current one;
		/// ReuseTimeChanged is only removed here, and CreateItemChoices adds it again when needed.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			old.Inventory.Changed -= this.MarkRefresh;
			old.Events.ReuseTimeChanged -= this.MarkRefresh;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			this.MarkRefresh();
		}
		
		/// <summary>
		/// Sets both selections back to the first container and slot.
		/// </summary>
		public override void ResetSelection()
		{
			this.current = 0;
			this.current2 = 0;
		}

		/// <summary>
		/// Unless the screen remembers selections, both indexes restart at 0, and any pending
		/// action is dropped. In UIBox display, ShowTypes may already open the slot box through
		/// InputSelected (Multi display), which is what lets startFocused focus it.
		/// </summary>
		public virtual void Show()
		{
			// blockMarkRefresh is set for the whole build and cleared at the end.
			this.blockMarkRefresh = true;
			if(!this.screen.RememberSelection)
			{
				this.current = 0;
				this.current2 = 0;
			}
			this.actionShortcut = null;
			this.actionIndex = -1;
            this.actionContainer = null;
			this.actionMenu = null;
            if (MenuTypeDisplayNoMerge.UIBox == this.typeDisplay)
            { 
                this.ShowTypes();
                if (this.startFocused && this.box2 != null)
                {
                    // directly open focused item box
                    this.box2.RequestFocus();
                }
                else if (this.box != null)
				{
                    // focus type box
                    this.box.RequestFocus();
                }
            }
			else
			{
				this.ShowItems(true);
			}
			this.blockMarkRefresh = false;
		}
		/// <summary>
		/// Rebuilds type choices and opens the type box, reusing it if open. It clamps current (4
		/// choices and current 6 gives 3) and ends with InputSelected so the description and slot
		/// list match.
		/// </summary>
		protected virtual void ShowTypes()
		{
			this.CreateTypeChoices();
			if(this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if(this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if(this.box != null)
			{
				ValueHelper.Limit(ref this.current, 0, this.typeChoice.Count - 1);
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null, 
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				this.box.SetInputs(this.typeChoice);
				this.box.SelectInput(this.current, false);
				this.box.Open();
				this.InputSelected(this.box, this.current);
			}
		}
		/// <summary>
		/// Rebuilds the slot choices and opens the slot box, reusing it if open; openFocused only
		/// affects a newly created box. Title and message get the current container's content,
		/// pending actions highlight their shortcut, and Tabs display adds the container tabs.
		/// </summary>
		protected virtual void ShowItems(bool openFocused)
		{
			this.CreateItemChoices();
			if(this.box2 == null || this.box2.IsClosingOrClosed)
			{
				this.box2 = this.uiBox2.Create();
				if(this.box2 != null)
				{
					this.box2.Control = this;
					this.box2.InPause = this.screen.pauseGame;
					this.box2.FocusOnOpen = openFocused;
				}
			}
			if(this.box2 != null)
			{
				if(this.itemChoice == null)
				{
					this.current2 = 0;
				}
				else
				{
					// E.g. 6 slots and a remembered current2 of 9 gives 5.
					ValueHelper.Limit(ref this.current2, 0, this.itemChoice.Count - 1);
				}

				UIContent title = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
				UIContent message = this.screen.GetUserContent(this.message.GetContent());
				if((MenuTypeDisplayNoMerge.UIBox == this.typeDisplay ||
					MenuTypeDisplayNoMerge.Tabs == this.typeDisplay) &&
					this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count && this.containers[this.current] != null)
				{
					if(useTitle)
					{
						title.ReplaceContent(this.containers[this.current]);
					}
					message.ReplaceContent(this.containers[this.current]);
				}
                else if (this.typeDisplay == MenuTypeDisplayNoMerge.None &&
                    this.current >= 0 && this.current < this.containers.Count && this.containers[this.current] != null)
                {
                    if (useTitle)
                    {
                        title.ReplaceContent(this.containers[this.current]);
                    }
                    message.ReplaceContent(this.containers[this.current]);
                }
				else
				{
					if(useTitle)
					{
						title.ReplaceContent(null);
					}
					message.ReplaceContent(null);
				}

				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(title, message);
				this.box2.SetHeaderContent(this.headers.GetContent());
				this.itemPortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				this.box2.SetInputs(this.itemChoice);
				this.box2.SelectInput(this.current2, false);
				// Highlights the slot holding the pending shortcut, found by reference, if the
				// action asks for it.
				if(this.actionMenu != null)
				{
					if(this.actionMenu is MergeMenuAction)
					{
						MergeMenuAction action = (MergeMenuAction)this.actionMenu;
						if(action.highlightInput)
						{
							for(int i = 0; i < this.items.Count; i++)
							{
								if(this.items[i] == this.actionShortcut)
								{
									this.box2.HighlightInput(i, true, action.highlightColor);
									break;
								}
							}
						}
					}
					else if(this.actionMenu is MoveMenuAction)
					{
						MoveMenuAction action = (MoveMenuAction)this.actionMenu;
						if(action.highlightInput)
						{
							for(int i = 0; i < this.items.Count; i++)
							{
								if(this.items[i] == this.actionShortcut)
								{
									this.box2.HighlightInput(i, true, action.highlightColor);
									break;
								}
							}
						}
					}
				}
				if(MenuTypeDisplayNoMerge.Tabs == this.typeDisplay)
				{
					this.box2.SetTabButtons(this.typeChoice);
					this.box2.SelectTab(this.current, false);
				}
				this.box2.Open();
				// Clears new-content marks on all listed items only when the box ended up focused.
				if(this.box2.IsFocused)
				{
                    this.UnmarkView();
				}
				// Keeps description, preview and sub menu in step with the clamped slot selection.
				this.InputSelected(this.box2, this.current2);
				this.ShowAlwaysOpenSubMenu();
			}
		}
		/// <summary>
		/// With an always-open sub menu, shows it for the selected slot when possible and closes it
		/// otherwise.
		/// </summary>
		protected virtual void ShowAlwaysOpenSubMenu()
		{
			if(this.useSubMenu && this.subMenu.alwaysOpen)
			{
				if(this.items != null && this.current2 >= 0 && this.current2 < this.items.Count && this.subMenu.CanUseSubMenu(this.items[this.current2], this))
				{
					this.subMenu.Show(this.items[this.current2], this, this.box2, this.animateUse, this.box2.GetInputBounds(this.current2), true);
				}
				else
				{
					this.subMenu.Close(false);
				}
			}
		}
		
		/// <summary>
		/// Called when a target choice for a use ends. It always refreshes. On success it returns
		/// to the back part, closes, or refocuses the slot box, in the same order as after a
		/// default use. On cancel it refocuses the slot box.
		/// </summary>
		public override void CombatantChoiceClosed(bool canceled)
		{
			this.MarkRefresh();
			if(!canceled)
			{
				if(this.overrideDefaultAction != null && this.overrideBackAfterUse && this.overrideBackPart != null)
				{
					this.overrideBackPart.FocusFirst();
				}
				else if(this.closeAfter)
				{
					this.CloseAfterUse();
				}
				else if(this.box2 != null)
				{
					this.box2.RequestFocus();
				}
			}
			else if(this.box2 != null)
			{
				this.box2.RequestFocus();
			}
		}
		/// <summary>
		/// Same outcome rules as CombatantChoiceClosed, but focus returns to the box that opened
		/// the sub menu, and only if that box is still active.
		/// </summary>
		public override void SubMenuClosed(bool canceled, IUIBox calledByBox)
		{
			this.MarkRefresh();
			if(!canceled)
			{
				if(this.overrideDefaultAction != null && this.overrideBackAfterUse && this.overrideBackPart != null)
				{
					this.overrideBackPart.FocusFirst();
				}
				else if(this.closeAfter)
				{
					this.CloseAfterUse();
				}
				else if(UIBoxSetting.IsActive(calledByBox))
				{
					calledByBox.RequestFocus();
				}
			}
			else if(UIBoxSetting.IsActive(calledByBox))
			{
				calledByBox.RequestFocus();
			}
		}

        /// <summary>
        /// Clears the new-content view mark on every filled slot of the current list.
        /// </summary>
        protected virtual void UnmarkView()
        {
            if(this.screen != null && this.screen.Combatant != null)
            {
                for(int i = 0; i < this.items.Count; i++)
                {
                    if(this.items[i] != null)
                    {
                        this.items[i].UnmarkView(this.screen.Combatant);
                    }
                }
            }
        }
        /// <summary>
        /// Clears the selection mark only on the selected slot, when it holds an item.
        /// </summary>
        protected virtual void UnmarkSelection()
        {
            if(this.screen != null && this.screen.Combatant != null)
            {
                if(this.items != null && this.current2 >= 0 && this.current2 < this.items.Count && this.items[this.current2] != null)
                {
                    this.items[this.current2].UnmarkSelection(this.screen.Combatant);
                }
            }
        }
	}
}
