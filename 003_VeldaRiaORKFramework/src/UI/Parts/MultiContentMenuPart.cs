/*
 * Runs a menu screen part that lists a combatant's content, such as inventory and abilities, in a
 * type box (`box`) and a list box (`box2`), and acts as the `Control` of both boxes.
 * `Show(MenuScreen)` builds the type list and subscribes to inventory changes. `Show()` then opens
 * either the type box through `ShowTypes` or only the list through `ShowItems`. Choosing a type
 * updates `currentType` and rebuilds the list. Accepting an entry starts a merge, a sub menu or
 * the default action, and the display mode decides whether the two boxes are separate, shown in
 * turn or one box swapped between both roles. Drag-and-drop callbacks give, drop, split, merge or
 * move inventory content between combatants, and `Close` removes the event subscriptions again.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Each box callback receives the box that raised it, and the methods compare it with `box` and
	/// `box2` to decide which role to play. Because the Same display mode swaps one box between
	/// both fields, the checks are by field and not by layout.
	/// </summary>
	[EditorSettingInfo("Multi Content", "Displays the inventory, abilities and special actions of a combatant.\nThe content can be separated by item types and ability types.")]
	/// <summary>
	/// Multi content menu part.
	/// </summary>
	public class MultiContentMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, IUIBoxDrop, IDragOrigin, ISortableMenu, IMergeableMenu
	{
		/// <summary>
		/// Used by `ShowTypes` only when `useTypeTitle` is set. It is passed through
		/// `screen.GetUserContent` so the user placeholders are filled in.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorAutoInit]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;

		/// <summary>
		/// Used by `ShowItems` when `useTitle` is set. After the user placeholders are filled, the
		/// type placeholders are filled with `CurrentType`, with the all-type button content, or
		/// with nothing in the Merged display.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorAutoInit]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Quantity dialogue opened by `DroppedOnObject` when inventory content is given to another
		/// combatant.
		/// </summary>
		[EditorAutoInit]
		[EditorCondition("dropGive", true)]
		[EditorEndCondition]
		public QuantityCall giveQuantity;

		/// <summary>
		/// Quantity dialogue opened by `DroppedToWorld`. It runs in Drop or Remove mode depending
		/// on `dropRemove`.
		/// </summary>
		[EditorAutoInit]
		[EditorEndCondition]
		public QuantityCall dropQuantity;

		/// <summary>
		/// Read in `DropReceived` only when `dropSplitHoldKey` is set. Otherwise a split happens
		/// only on a drop with index -1.
		/// </summary>
		[EditorAutoInit]
		[EditorIndent]
		[EditorHelp("Split Input Key", "Select the input key that must have input when dropping to split the item stack.")]
		[EditorCondition("dropSplitHoldKey", true)]
		[EditorEndCondition]
		public AssetSelection<InputKeyAsset> dropSplitKey;

		/// <summary>
		/// Quantity dialogue for splitting a stack. Its upper limit is the stack's quantity minus
		/// one, so at least one item stays in the original stack.
		/// </summary>
		[EditorAutoInit]
		[EditorEndCondition]
		public QuantityCall splitQuantity;

		/// <summary>
		/// Read in `DropReceived` only when `dropMergeHoldKey` is set. Without the hold key, any
		/// matching drop merges.
		/// </summary>
		[EditorAutoInit]
		[EditorIndent]
		[EditorHelp("Merge Input Key", "Select the input key that must have input when dropping to merge the items.")]
		[EditorCondition("dropMergeHoldKey", true)]
		[EditorEndCondition]
		public AssetSelection<InputKeyAsset> dropMergeKey;

		/// <summary>
		/// Shown by `DropReceived` before a drop merge when `useMergeQuestion` is set. The merge
		/// runs only in its accept callback.
		/// </summary>
		[EditorAutoInit]
		[EditorFoldout("Merge Question", "Define the question dialogue that will be displayed before merging items.")]
		[EditorEndFoldout(2)]
		[EditorCondition("useMergeQuestion", true)]
		[EditorEndCondition(2)]
		public DoubleContentQuestionControl mergeQuestion;

		/// <summary>
		/// Opened three ways: by its own key in `Tick`, by accepting a list entry when
		/// `AcceptCallsSubMenu` is true, or by `ShowAlwaysOpenSubMenu` following the selection.
		/// </summary>
		[EditorAutoInit]
		[EditorEndFoldout]
		[EditorCondition("useSubMenu", true)]
		[EditorEndCondition]
		public SubMenu subMenu;

		/// <summary>
		/// The open type box, or null. `BoxClosed` and an immediate `Close` set it to null. In the
		/// Same display, `InputAccepted` moves it into `box2` and `Cancel` moves it back.
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// The open list box, or null. It is created by `ShowItems` from `uiBox2`.
		/// </summary>
		protected IUIBox box2;

		// Type choices.
		protected List<UIButtonInputContent> typeChoice;
		/// <summary>
		/// Index-aligned with `typeChoice`: `CreateTypeChoices` removes any type that produced no
		/// button, and the back button is added to both lists together.
		/// </summary>
		protected List<BaseLanguageData> types = new List<BaseLanguageData>();
		/// <summary>
		/// The type whose sub types are listed in the type box. Null means the top level.
		/// `InputAccepted` descends into it and `Cancel` walks back up through `ParentType`.
		/// </summary>
		protected BaseLanguageData currentParentType;
		/// <summary>
		/// Compared by reference in `IsAllType`. It is assigned through the `ref` argument of
		/// `contentSettings.CreateTypeList`.
		/// </summary>
		protected BaseLanguageData allTypeDummy;

		/// <summary>
		/// Remembers the selected type index for each parent type. `InputSelected` writes it, and
		/// entering or leaving sub types reads it. A missing key falls back to index 0.
		/// </summary>
		protected Dictionary<BaseLanguageData, int> lastTypeSelection = new Dictionary<BaseLanguageData, int>();

		// Item choices.
		protected List<UIButtonInputContent> itemChoice;
		/// <summary>
		/// Index-aligned with `itemChoice` for the entries that get buttons. A null entry is
		/// treated as cancel in `InputAccepted` and ignored by the sub menu checks.
		/// </summary>
		protected List<IShortcut> items = new List<IShortcut>();
		/// <summary>
		/// When set by `SortContent`, it replaces the configured `contentSorter` in
		/// `CreateItemChoices`. `SortingChanged` sets it back to null.
		/// </summary>
		protected AdvancedContentSorter overrideSort;

		// Merging.
		protected IInventoryShortcut actionShortcut;
		protected BaseMenuAction actionMenu;

		/// <summary>
		/// `CloseAfterUse` reads the three close flags as a chain. `closeAfterNoReturn` matters
		/// only with `closeAfter`, and `closeAfterAll` only with both.
		/// </summary>
		[EditorHelp("Close After Use", "Close this menu screen after using an item or ability.", "")]
		public bool closeAfter = false;
		[EditorHelp("Don't Return", "Don't return to previously opened menu screens when closing the screen after using.", "")]
		[EditorCondition("closeAfter", true)]
		public bool closeAfterNoReturn = false;
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;

		/// <summary>
		/// Returned unchanged by the `TargetRange` override.
		/// </summary>
		[EditorHelp("Target Range", "Select which targets can be used by the content:\n" +
			"- Combatant: The item/ability will automatically be used on the menu user.\n" +
			"- Group: Select a target from the menu user's group (supports not spawned combatants).\n" +
			"- All: Select a target from the available targets based on the item's or ability's setup (only supports spawned combatants, e.g. within use range)")]
		/// <summary>
		/// The target range of the content.
		/// </summary>
		public MenuTargetRange targetRange = MenuTargetRange.Group;

		/// <summary>
		/// Passed as the animate flag to every use in this part: the default action, sub menu
		/// items, sub menu display and drops on combatants.
		/// </summary>
		[EditorHelp("Animate Use", "Using an item/ability will be animated, i.e. it's battle animations (schematics) will be performed if set up for the current game mode.", "")]
		public bool animateUse = true;


		/// <summary>
		/// Runs when a list entry is accepted and no merge or sub menu takes precedence. It also
		/// helps decide each list button's active state.
		/// </summary>
		[EditorFoldout("Default Action", "Define the default action that will be used when accepting a selected item/ability.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The default action when using a menu item.
		/// </summary>
		public MenuActionSetting defaultAction = new MenuActionSetting();

		/// <summary>
		/// Supplies the type list, the list content and the empty/new-type checks used while
		/// building both boxes.
		/// </summary>
		[EditorFoldout("Available Content", "Define the content and types that will be displayed in this menu screen.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The content settings.
		/// </summary>
		public MultiContentMenuSettings contentSettings = new MultiContentMenuSettings();

		/// <summary>
		/// Only the UIBox value opens a separate type box in `Show`. All other values open the list
		/// directly, and Tabs also puts `typeChoice` onto the list box as tab buttons.
		/// </summary>
		[EditorFoldout("Type Box Settings", "Define the content and layout of the type box.", "")]
		[EditorHelp("Type Display", "Select how the types will be displayed:\n" +
			"- None: The types won't be displayed, they can be changed using the type change keys.\n" +
			"- UI Box: The types are displayed in their own UI box.\n" +
			"- Merged: The types are merged together, i.e. no type separation.\n" +
			"- Tabs: The types are displayed as tabs in the list box.", "")]
		/// <summary>
		/// How the types will be displayed.
		/// </summary>
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;

		/// <summary>
		/// Decides how accept and cancel move between the boxes. Same swaps one box between roles,
		/// One closes one box to open the other, Multi only moves focus, and Sequence opens the
		/// list on accept and closes it on cancel.
		/// </summary>
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorHelp("Box Display", "Select the box display mode:\n" +
			"- Same: Types and list use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. Types and list use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. Types and list use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the list will only be displayed when a type was selected.", "")]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		/// <summary>
		/// How multiple boxes are displayed.
		/// </summary>
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;

		/// <summary>
		/// For the Same display, `Show(MenuScreen)` replaces this selection with `uiBox2`, so both
		/// roles use one layout.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the types.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		/// <summary>
		/// The UI box used to display the types.
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Added to the type choices only in the UIBox display.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();

		/// <summary>
		/// Controls whether `typeTitle` is passed to the type box. When false, the box gets a null
		/// title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		/// <summary>
		/// Filled with the user's content through `screen.GetUserContent` on every `ShowTypes`.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		/// <summary>
		/// The content displayed in the type box.
		/// </summary>
		public Content typeMessage = new Content();

		/// <summary>
		/// When set, `CreateTypeChoices` gives each type with new content the
		/// `newTypeContentLayout`. The all-type button uses it whenever any type has new content.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
		public bool useNewTypeContentLayout = false;
		/// <summary>
		/// Default layout for type buttons, and for all type buttons when new-content marking is
		/// off or finds nothing new.
		/// </summary>
		[EditorFoldout("Type Content Layout", "Define the layout of the type buttons.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The content layout of the type buttons.
		/// </summary>
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		/// <summary>
		/// Alternate layout that `CreateTypeChoices` chooses per type when that type reports new
		/// content.
		/// </summary>
		[EditorFoldout("New Type Content Layout", "Define the layout of the type buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		/// <summary>
		/// The new content layout of the type buttons.
		/// </summary>
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();

		/// <summary>
		/// Header content set on the type box in `ShowTypes`.
		/// </summary>
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();

		/// <summary>
		/// Gates both change keys in `UseTypeChangeKeys`. When false, the keys are never read.
		/// </summary>
		[EditorHelp("Use Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
		[EditorFoldout("Type Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
		/// <summary>
		/// Use type change keys.
		/// </summary>
		public bool useTypeKeys = false;
		/// <summary>
		/// Checked before `prevTypeKey`, so pressing both counts as next.
		/// </summary>
		[EditorFoldout("Next Type", "Select the key used to select the next type.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTypeKeys", true)]
		/// <summary>
		/// The next type key.
		/// </summary>
		public AudioInputSelection nextTypeKey = new AudioInputSelection(UIBoxAudioType.Input);
		/// <summary>
		/// Checked only when the next key had no input in the same tick.
		/// </summary>
		[EditorFoldout("Previous Type", "Select the key used to select the previous type.", "")]
		[EditorEndFoldout(3)]
		[EditorEndCondition]
		/// <summary>
		/// The previous type key.
		/// </summary>
		public AudioInputSelection prevTypeKey = new AudioInputSelection(UIBoxAudioType.Input);

		/// <summary>
		/// Its accept key is compared with the sub menu key in `AcceptCallsSubMenu`. `ShowItems`
		/// creates `box2` from it.
		/// </summary>
		[EditorFoldout("List Box Settings", "Define the content and layout of the list box.", "")]
		[EditorHelp("List Box", "Select the UI box used to display the items, currency, equipment, abilities, etc.\nIf 'Same' box display is selected, this box will also display the types.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The item/ability/etc. of an input button will be available as selected data via the selected key 'action'.", "")]
		/// <summary>
		/// The UI box used to display the items.
		/// </summary>
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();

		/// <summary>
		/// Read by `Show` and `FocusFirst`. It applies only when the list box already exists at
		/// that point.
		/// </summary>
		[EditorHelp("Start Focused", "The list box will be focused when opening the menu screen (if displayed).\nIf disabled, the type box will be focused (if displayed).", "")]
		public bool startFocused = false;

		/// <summary>
		/// Sets a portrait on each list button and on the list box itself.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection listPortrait = new MenuPortraitTypeSelection();

		/// <summary>
		/// Used through `screen.Sort` unless `overrideSort` is set.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		/// <summary>
		/// Added to the item choices on every rebuild, even when there are no items.
		/// </summary>
		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();

		/// <summary>
		/// Controls whether `title` is passed to the list box. When false, `ShowItems` passes a
		/// null title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used list UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// Filled with user content, then with type content (or the all-type button's name), in
		/// `ShowItems`.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		/// <summary>
		/// The content displayed in the list box.
		/// </summary>
		public Content message = new Content();

		/// <summary>
		/// When set, each list entry that reports new content gets `newContentLayout`.
		/// </summary>
		[EditorHelp("Mark New Content", "Use a different content layout for new content.", "")]
		[EditorSeparator]
		public bool useNewContentLayout = false;
		/// <summary>
		/// Default list button layout. `CreateItemChoices` also checks it for reuse-time content to
		/// decide whether to follow reuse changes.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the buttons.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The content layout of the buttons.
		/// </summary>
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		/// <summary>
		/// Alternate list button layout for entries that report new content. It is also checked for
		/// reuse-time content.
		/// </summary>
		[EditorFoldout("New Content Layout", "Define the layout of the new buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		/// <summary>
		/// The new content layout of the buttons.
		/// </summary>
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		/// <summary>
		/// Applied to every list button through `drag.Use`. Its `enableTooltip` flag is passed into
		/// each preview selection.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Items, equipment, abilities, etc. can be used, dropped, equipped or assigned to shortcut slots using dragging or click-dragging.", "")]
		/// <summary>
		/// Drag and drop settings.
		/// </summary>
		public DragSettings drag = new DragSettings();
		/// <summary>
		/// When set, a drop on another combatant opens the give dialogue instead of using the
		/// content on that combatant.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Drop Give")]
		[EditorHelp("Give On Drop", "Inventory content is given to a combatant, instead of using them on the combatant.", "")]
		/// <summary>
		/// Drop the item onto the other character to give it.
		/// </summary>
		public bool dropGive = false;
		/// <summary>
		/// Enables `DroppedToWorld`. When false, a drop into the world is reported as not handled.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("World Drop")]
		[EditorHelp("Drop To World", "Inventory content will be dropped into the game world if they aren't dropped on a combatant or interaction.", "")]
		/// <summary>
		/// Drop the item to the world.
		/// </summary>
		public bool dropToWorld = false;
		/// <summary>
		/// Switches the world drop to the inventory's remove access and the Remove quantity mode.
		/// </summary>
		[EditorCondition("dropToWorld", true)]
		[EditorHelp("Remove On Drop", "The inventory content will be removed, not dropped.\nThis prevents spawning item prefabs in your scene.", "")]
		/// <summary>
		/// Remove instead of dropping the item.
		/// </summary>
		public bool dropRemove = false;
		/// <summary>
		/// Applies only to drops that start and end in this list box. Without a hold key, only a
		/// drop with index -1 splits, so a drop onto an entry goes on to the merge check.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Drop Split")]
		[EditorHelp("Split On Drop", "Split item stacks when dropping them on the list box (coming from the list box).\nNot used when dropped on another item.", "")]
		/// <summary>
		/// Split the item when drop it.
		/// </summary>
		public bool dropSplit = false;
		/// <summary>
		/// When set, the split key's input replaces the index -1 condition for splitting.
		/// </summary>
		[EditorHelp("Hold Input Key", "Splitting on drop is only used if an input key is receiving input when dropping.")]
		[EditorCondition("dropSplit", true)]
		/// <summary>
		/// The split item stack on drop requires an input key to receive input.
		/// </summary>
		public bool dropSplitHoldKey = false;
		/// <summary>
		/// Merges only when the drop comes from this list box onto a different entry that `IsEqual`
		/// reports as the same kind.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Drop Merge")]
		[EditorHelp("Merge On Drop", "Dropping an item on the same kind of item will merge it to a single stack (if possible).\n" +
			"Only used when the items come from the same inventory.")]
		/// <summary>
		/// Merge items on drop.
		/// </summary>
		public bool dropMerge = false;
		/// <summary>
		/// When set, a merge on drop also needs input on `dropMergeKey`.
		/// </summary>
		[EditorHelp("Hold Input Key", "Merting on drop is only used if an input key is receiving input when dropping.")]
		[EditorCondition("dropMerge", true)]
		/// <summary>
		/// The merge on drop requires an input key to receive input.
		/// </summary>
		public bool dropMergeHoldKey = false;
		/// <summary>
		/// Routes a drop merge through `mergeQuestion` instead of merging at once.
		/// </summary>
		[EditorHelp("Use Merge Question", "Display a question dialogue before merging.")]
		/// <summary>
		/// Displayes a question before merging items.
		/// </summary>
		public bool useMergeQuestion = false;

		/// <summary>
		/// Header content set on the list box in `ShowItems`.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		public Headers headers = new Headers();

		/// <summary>
		/// Gates every sub menu path: `Tick`, `InputAccepted`, `AcceptCallsSubMenu`,
		/// `ShowAlwaysOpenSubMenu` and closing in `Close`.
		/// </summary>
		[EditorFoldout("Sub Menu Settings", "A sub menu can be displayed for a selected menu item (item, equipment, ability, etc.), the sub menu can display different choices (e.g. use/equip, remove, etc.).\n" +
			"The sub menu is called by using an input key, if you use the same key as you've used for the 'Accept' key, the sub menu will be dispalyed instead of using the selected menu item.", "")]
		[EditorHelp("Use Sub Menu", "A sub menu can be displayed for a selected menu item (item, equipment, ability, etc.), the sub menu can display different choices (e.g. use/equip, remove, etc.).\n" +
			"The sub menu is called by using an input key, if you use the same key as you've used for the 'Accept' key, the sub menu will be dispalyed instead of using the selected menu item.", "")]
		/// <summary>
		/// Use content sub menu.
		/// </summary>
		public bool useSubMenu = false;

		/// <summary>
		/// Index into `types` and `typeChoice`, and the selected tab in the Tabs display.
		/// `ShowTypes` clamps it to the range of the choices.
		/// </summary>
		protected int currentType = 0;
		/// <summary>
		/// Index into `items` and `itemChoice`. `ShowItems` clamps it to the range of the choices.
		/// </summary>
		protected int current2 = 0;

		/// <summary>
		/// True while the combatant's action state was not Available at the last tick. Each change
		/// between Available and not Available triggers exactly one refresh, because button active
		/// states depend on that state.
		/// </summary>
		protected bool inActionRefresh = false;

		/// <summary>
		/// Gets the target range.
		/// </summary>
		public override MenuTargetRange TargetRange
		{
			get
			{
				return targetRange;
			}
		}

		/// <summary>
		/// Gets whether this menu is open.
		/// </summary>
		public override bool IsOpened
		{
			get
			{
				// A box that is closing but not yet reported through `BoxClosed` is still
				// referenced, so `IsOpened` and `IsClosed` can both be false for a while.
				return (box != null && box.IsOpen) || (box2 != null && box2.IsOpen);
			}
		}

		/// <summary>
		/// Gets whether this menu is closed.
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				// Both fields become null only after `BoxClosed` or an immediate `Close`.
				return (box == null && box2 == null);
			}
		}

		/// <summary>
		/// Gets or sets whether the menu contains controlable content.
		/// </summary>
		public override bool Controlable
		{
			get
			{
				// Reading reports whether any box is open. Writing applies the flag to each box
				// that exists.
				return IsOpened;
			}
			set
			{
				if (box != null)
				{
					box.IsControlable = value;
				}
				if (box2 != null)
				{
					box2.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Gets the available types.
		/// </summary>
		public virtual List<BaseLanguageData> Types
		{
			get
			{
				return types;
			}
			set
			{
				types = value;
			}
		}

		/// <summary>
		/// Gets the current type.
		/// </summary>
		public virtual BaseLanguageData CurrentType
		{
			get
			{
				// Returns null for an index outside `types` and for a null entry. `InputAccepted`
				// treats a null result as cancel.
				return (types != null && currentType >= 0 && currentType < types.Count ? types[currentType] : null);
			}
		}

		/// <summary>
		/// Gets the current parent type.
		/// </summary>
		public virtual BaseLanguageData CurrentParentType
		{
			get
			{
				return currentParentType;
			}
			set
			{
				currentParentType = value;
			}
		}

		/// <summary>
		/// Gets or sets the dummy for the all category.
		/// </summary>
		public virtual BaseLanguageData AllTypeDummy
		{
			get
			{
				return allTypeDummy;
			}
			set
			{
				allTypeDummy = value;
			}
		}

		/// <summary>
		/// Gets whether the specified type is the all type dummy.
		/// </summary>
		/// <param name="type">Type.</param>
		public virtual bool IsAllType(BaseLanguageData type)
		{
			// Casting both sides to `object` forces a reference comparison even if `==` is
			// overloaded for these types. A null dummy never matches, so a null entry is not the
			// all type.
			return allTypeDummy != null && (object)allTypeDummy == (object)type;
		}

		/// <summary>
		/// Gets a type description.
		/// </summary>
		public virtual BaseLanguageData GetDescriptionContent(int index)
		{
			// This returns the type data for real types. The "all" entry passes null.
			return types[index] != null && !IsAllType(types[index]) ? types[index] : null;
		}

		/// <summary>
		/// Called when the box is ticking or updating.
		/// </summary>
		public virtual bool Tick(IUIBox origin)
		{
			// Example: the combatant starts an action, so the state leaves Available, one refresh
			// is flagged and `inActionRefresh` becomes true. Later ticks do nothing until the
			// state is Available again, which flags a second refresh.
			if (screen.Combatant.Actions.ActionState != CombatantActionState.Available)
			{
				if (!inActionRefresh)
				{
					inActionRefresh = true;
					MarkRefresh();
				}
			}
			else if (inActionRefresh)
			{
				inActionRefresh = false;
				MarkRefresh();
			}
			// The type change keys win over sub menu keys. A handled change ends the tick so the
			// box does no further input handling.
			if (CheckChangeTypeKeys(origin) == true)
			{
				return true;
			}
			// Sub menu keys apply only in the list box, only outside merge mode and only for a
			// non-null entry within range.
			if (box2 == origin)
			{
				if (useSubMenu && actionMenu == null && current2 >= 0 && current2 < itemChoice.Count && items[current2] != null)
				{
					// `canUse` is computed before any key is read, so a pressed key with an
					// unusable sub menu plays the fail sound and still consumes the input.
					var canUse = subMenu.CanUseSubMenu(items[current2], this);
					if (InputKey.GetButton(subMenu.key.StoredAsset, InputID))
					{
						// When the sub menu key equals the list box's accept key, input is reset
						// before showing the sub menu, so one press is not handled both as opening
						// and as accepting.
						if (AcceptCallsSubMenu)
						{
							Maki.InputKeys.ResetInputAxes(origin.BoxSettings.resetUnityInput);
						}
						// Plays accept only when the sub menu could be used and `Show` reports
						// success. Otherwise it plays fail.
						if (canUse && subMenu.Show(items[current2], this, box2, animateUse, box2.GetInputBounds(current2)))
						{
							origin.BoxSettings.Audio.PlayAccept();
						}
						else
						{
							origin.BoxSettings.Audio.PlayFail();
						}
						return true;
					}
					else
					{
						// Each sub menu item can carry its own key, which runs that item's action
						// directly without opening the sub menu. The first item whose key has
						// input is used, and a success may close the screen through
						// `CloseAfterUse`.
						for (int i = 0; i < subMenu.item.Length; i++)
						{
							if (subMenu.item[i].CheckKey(InputID))
							{
								if (canUse && subMenu.item[i].action.settings.Use(items[current2], this, null, animateUse))
								{
									origin.BoxSettings.Audio.PlayAccept();
									CloseAfterUse();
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
			// Returning false lets the box run its normal input handling.
			return false;
		}

		/// <summary>
		/// Called when the box is ticking while not focused.
		/// </summary>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Called when the box is ticking while not controlable.
		/// </summary>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Checks whether any of the change type keys is pressed.
		/// </summary>
		/// <returns>1 for the next type, -1 for the previous type; 0, if nothing was pressed.</returns>
		/// <param name="origin">Origin.</param>
		protected virtual int UseTypeChangeKeys(IUIBox origin)
		{
			// Returns the step to add to the current type index.
			if (useTypeKeys)
			{
				if (nextTypeKey.GetButton(origin, InputID))
				{
					return 1;
				}
				if (prevTypeKey.GetButton(origin, InputID))
				{
					return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Checks whether any of the change type keys is pressed.
		/// </summary>
		/// <returns>Whether the type changed or not; False, if nothing was pressed.</returns>
		/// <param name="origin">Origin.</param>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			// In the UIBox display, the step moves the type box's selection with wrap-around
			// instead of assigning `currentType` here. Example: with 4 choices and `currentType`
			// 3, next gives 4 and wraps to 0. Previous from 0 gives -1 and wraps to 3.
			int change = UseTypeChangeKeys(origin);
			if (change != 0)
			{
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					int nextType = currentType + change;
					if (nextType < 0)
					{
						nextType = typeChoice.Count - 1;
					}
					else if (nextType >= typeChoice.Count)
					{
						nextType = 0;
					}
					if (box != null)
					{
						box.SelectedIndex = nextType;
					}
					// When the key was pressed in the list box, the list is rebuilt for the new
					// type without taking focus.
					if (box2 == origin)
					{
						ShowItems(false);
					}
				}
				else if (box2 == origin)
				{
					// Other displays change types only from the list box. The type list is rebuilt
					// first so the wrap uses the current count. Example: 3 types at index 0 with
					// previous gives -1, which wraps to 2.
					CreateTypeList();
					currentType = currentType + change;
					if (currentType < 0)
					{
						currentType = types.Count - 1;
					}
					else if (currentType >= types.Count)
					{
						currentType = 0;
					}
					ShowItems(false);
				}
				// Any key press is reported as handled, even when neither branch changed anything,
				// such as a non-UIBox display with the type box as origin.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when a UI box got opened.
		/// </summary>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Closes the screen after use, if enabled.
		/// </summary>
		public void CloseAfterUse()
		{
			// Without `closeAfterNoReturn`, only this screen closes, with normal return behaviour.
			// With it, the screen is cleared before closing, or every menu is closed when
			// `closeAfterAll` is also set.
			if (closeAfter)
			{
				if (closeAfterNoReturn)
				{
					if (closeAfterAll)
					{
						ORK.Menu.CloseAllMenus(true);
					}
					else
					{
						screen.Clear();
						screen.Close();
					}
				}
				else
				{
					screen.Close();
				}
			}
		}

		/// <summary>
		/// Close the menu.
		/// </summary>
		/// <param name="closeImmediately">Close the menu immediately.</param>
		public override void Close(bool closeImmediately)
		{
			// Undoes the subscriptions added in `Show(MenuScreen)`, `ChangeCombatant` and
			// `CreateItemChoices`. This must happen before the boxes go away, while the screen's
			// combatant is still reachable.
			if (screen != null && screen.Combatant != null)
			{
				screen.Combatant.Inventory.Changed -= MarkRefresh;
				screen.Combatant.Events.ReuseTimeChanged -= MarkRefresh;
			}

			if (useSubMenu)
			{
				subMenu.Close(closeImmediately);
			}

			if (UIBoxSetting.IsActive(box))
			{
				if (closeImmediately)
				{
					// For an immediate close, `Control` is detached and the field is cleared here.
					// A normal close uses the Exit closing info, and `BoxClosed` clears the field
					// later.
					box.Control = null;
					box.CloseImmediately();
					box = null;
				}
				else
				{
					box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if (UIBoxSetting.IsActive(box2))
			{
				if (closeImmediately)
				{
					box2.Control = null;
					box2.CloseImmediately();
					box2 = null;
				}
				else
				{
					box2.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			// Merge state is cleared here only for an immediate close. The deferred path clears it
			// in `BoxClosed` when the Exit info arrives.
			if (closeImmediately)
			{
				actionShortcut = null;
				actionMenu = null;
			}
		}

		/// <summary>
		/// Called when the UI box closed.
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit means the whole part is closing, so only references and merge state are
			// cleared. Any other closing info comes from moving between boxes, and in the One
			// display each box's closing opens the other.
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (box == origin)
				{
					box = null;
				}
				else if (box2 == origin)
				{
					box2 = null;
				}
				actionShortcut = null;
				actionMenu = null;
			}
			else
			{
				if (box == origin)
				{
					box = null;

					// One display: the type box closed after a type was accepted, so the list
					// opens focused.
					if (MenuBoxDisplay.One == display)
					{
						ShowItems(true);
					}
				}
				else if (box2 == origin)
				{
					box2 = null;

					// One display: the list closed on cancel, so the type box is shown again.
					if (MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.One == display)
					{
						ShowTypes();
					}
				}
			}
		}

		/// <summary>
		/// Called when the UI box gained the focus.
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
			// `CheckDataChanged` is skipped while `Show()` runs, because `blockMarkRefresh` is
			// true for that whole call.
			if (!blockMarkRefresh && screen != null && screen.Combatant != null)
			{
				contentSettings.CheckDataChanged(this);
			}

			if (box == origin && UIBoxSetting.IsActive(box))
			{
				if (typeChoice != null && currentType >= 0 && currentType < typeChoice.Count)
				{
					ShowDescription(origin);
				}

				// Sequence display: returning focus to the type box hides the list until a type is
				// accepted again.
				if (UIBoxSetting.IsActive(box2) && MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.Sequence == display)
				{
					box2.Close();
				}
			}
			else if (box2 == origin && UIBoxSetting.IsActive(box2))
			{
				// Focusing the list marks every listed entry as viewed, marks the selected one as
				// selected and makes it the preview.
				if (itemChoice != null && current2 >= 0 && current2 < itemChoice.Count)
				{
					ShowDescription(origin);

					UnmarkView();
					UnmarkSelection();

					ORK.Game.Previews.Preview = new PreviewSelection(screen.Combatant, null, items[current2], drag.enableTooltip, box2);
				}
			}
		}

		/// <summary>
		/// Called when the UI box lost the focus.
		/// </summary>
		public virtual void FocusLost(IUIBox origin)
		{
			// Losing list focus clears the preview and ends merge mode. A refresh is flagged only
			// if merge mode was active, so the list buttons leave their merge-only states.
			if (box2 == origin)
			{
				ORK.Game.Previews.Preview = null;

				if (actionMenu != null)
				{
					MarkRefresh();
				}
				actionShortcut = null;
				actionMenu = null;
			}
		}

		/// <summary>
		/// Sets focus.
		/// </summary>
		/// <returns></returns>
		public override bool FocusFirst()
		{
			// Order: the list box when `startFocused` is set, then the type box, then the list
			// box. Returns false only when neither box exists.
			if (startFocused && box2 != null)
			{
				box2.RequestFocus();
				return true;
			}
			else if (box != null)
			{
				box.RequestFocus();
				return true;
			}
			else if (box2 != null)
			{
				box2.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets whether the menu is focused.
		/// </summary>
		/// <returns><c>true</c>, if focused was ised, <c>false</c> otherwise.</returns>
		public override bool IsFocused()
		{
			return (box != null && box.IsFocused) || (box2 != null && box2.IsFocused);
		}

		/// <summary>
		/// Called when ui box was clicked outside of it.
		/// </summary>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Gets whether the ok button should be visible.
		/// </summary>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets whether the ok button is active.
		/// </summary>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when the OK button was accepted.
		/// </summary>
		public virtual void Accepted(IUIBox origin)
		{
			// The box's current selection is treated exactly like an accepted input button.
			InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets whether a click or acceptance of a content is calling the submenu or and ORK-default action.
		/// </summary>
		/// <value><c>true</c> if accept calls submenu; <c>false</c> otherwise.</value>
		public virtual bool AcceptCallsSubMenu
		{
			get
			{
				// True only when sub menus are enabled, a list box asset is set and the sub menu
				// key is that box's accept key. In that case accepting an entry opens the sub menu
				// instead of running `defaultAction`.
				if (useSubMenu && uiBox2.box.StoredAsset != null)
				{
					return subMenu.key.Is(uiBox2.box.StoredAsset.Settings.Controls.acceptKey.StoredAsset);
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether the cancel button should be visible.
		/// </summary>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets whether the cancel button is active.
		/// </summary>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when the cancel button was accepted.
		/// </summary>
		public virtual void Canceled(IUIBox origin)
		{
			// In merge mode, cancel only ends merge mode and refreshes. Otherwise the box-specific
			// `Cancel` runs.
			origin.BoxSettings.Audio.PlayCancel();
			if (actionMenu != null)
			{
				actionShortcut = null;
				actionMenu = null;
				MarkRefresh();
			}
			else
			{
				Cancel(origin);
			}
		}

		protected virtual void Cancel(IUIBox origin)
		{
			// In the type box at the top level, the screen closes. Inside sub types, cancel moves
			// up one level. Example: leaving a sub type whose parent has index 2 stored in
			// `lastTypeSelection` shows the parent's list with index 2 selected, and a parent with
			// no entry starts at 0.
			contentSettings.CheckDataChanged(this);
			if (box == origin)
			{
				if (currentParentType == null)
				{
					screen.Close();
				}
				else
				{
					if (currentParentType is ItemType)
					{
						currentParentType = ((ItemType)currentParentType).ParentType;
					}
					else if (currentParentType is AbilityType)
					{
						currentParentType = ((AbilityType)currentParentType).ParentType;
					}
					else
					{
						// A parent type that is neither an item type nor an ability type has no
						// parent, so cancel returns to the top level.
						currentParentType = null;
					}
					if (currentParentType != null && lastTypeSelection.ContainsKey(currentParentType))
					{
						currentType = lastTypeSelection[currentParentType];
					}
					else
					{
						currentType = 0;
					}
					ShowTypes();
				}
			}
			else if (box2 == origin)
			{
				// In the list box, cancel goes back to the types according to the box display
				// mode.
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{  
					if (display == MenuBoxDisplay.Same)
					{
						// Same display: the single box returns to the type role and is refilled
						// with type choices.
						box = box2;
						box2 = null;

						ShowTypes();
					}
					else if (MenuBoxDisplay.One == display)
					{
						// One display: closing the list makes `BoxClosed` reopen the type box.
						box2.Close();
					}
					else if (MenuBoxDisplay.Multi == display)
					{
						box.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == display)
					{
						box2.Close();
						box.RequestFocus();
					}
				}
				else
				{
					// Without a separate type box there is nowhere to go back to, so cancel in the
					// list closes the screen.
					screen.Close();
				}
			}
		}

		/// <summary>
		/// Called when an input button got accepted.
		/// </summary>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Accepting a type that was not selected runs `InputSelected` first, so the
			// description, `lastTypeSelection` and a Multi list follow the new index.
			if (box == origin && typeChoice != null && index >= 0 && index < typeChoice.Count)
			{
				if (currentType != index)
				{
					InputSelected(origin, index);
				}
				currentType = index;
				if (CurrentType == null)
				{
					// A null current type, such as the back button entry, acts as cancel in the
					// type box.
					Cancel(box);
				}
				else
				{
					// `tType` is null when sub types are merged or the all type is chosen, so
					// neither case descends. Otherwise, a type with sub types that is not already
					// the parent becomes the new parent. Its remembered index, or 0, is selected,
					// and the type box is refilled.
					var tType = !contentSettings.mergeSubTypes && !IsAllType(CurrentType) ? CurrentType : null;
					if (tType != currentParentType && ((tType is ItemType && ((ItemType)tType).HasSubTypes()) || (tType is AbilityType && ((AbilityType)tType).HasSubTypes())))
					{
						currentParentType = tType;
						if (currentParentType != null && lastTypeSelection.ContainsKey(currentParentType))
						{
							currentType = lastTypeSelection[currentParentType];
						}
						else
						{
							currentType = 0;
						}
						ShowTypes();
					}
					else
					{
						// A type without sub types opens its list. Same swaps the box into the
						// list role, One closes the type box so `BoxClosed` opens the list, Multi
						// only moves focus, and Sequence opens the list focused.
						if (display == MenuBoxDisplay.Same)
						{
							box2 = box;
							box = null;
							ShowItems(true);
						}
						else if (MenuBoxDisplay.One == display)
						{
							box.Close();
						}
						else if (MenuBoxDisplay.Multi == display)
						{
							box2.RequestFocus();
						}
						else if (MenuBoxDisplay.Sequence == display)
						{
							ShowItems(true);
						}
					}
				}
			}
			else if (box2 == origin && itemChoice != null && index >= 0 && index < itemChoice.Count)
			{
				// In merge mode, accepting a non-inventory entry just ends merge mode. An
				// inventory entry ends it only if `CanMerge` and `Merge` both succeed, so a failed
				// merge keeps merge mode active.
				current2 = index;

				if (actionMenu is MergeMenuAction)
				{
					var tmpShortcut = items[current2] as IInventoryShortcut;
					var mergeAction = (MergeMenuAction)actionMenu;
					if (tmpShortcut == null || (mergeAction.CanMerge(tmpShortcut, actionShortcut) && mergeAction.Merge(this, tmpShortcut, actionShortcut)))
					{
						actionShortcut = null;
						actionMenu = null;
						MarkRefresh();
					}
				}
				else if (items[current2] == null)
				{
					// A null entry acts as the back button.
					Cancel(box2);
				}
				else if (AcceptCallsSubMenu && subMenu.CanUseSubMenu(items[current2], this))
				{
					subMenu.Show(items[current2], this, box2, animateUse, box2.GetInputBounds(current2));
				}
				else if (defaultAction.settings.Use(items[index], this, null, animateUse))
				{
					if (closeAfter)
					{
						CloseAfterUse();
					}
					else
					{
						MarkRefresh();
					}
				}
			}
		}

		/// <summary>
		/// Called when an input button got selected.
		/// </summary>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			// The description is shown only for a focused type box. The selection is remembered
			// under the current parent, and top-level selections are not stored because the parent
			// is null.
			if (box == origin)
			{
				currentType = index;
				if (origin.IsFocused)
				{
					ShowDescription(origin);
				}
				if (currentParentType != null)
				{
					lastTypeSelection[currentParentType] = currentType;
				}
				// Multi always rebuilds the list for the new type. Sequence rebuilds it only if
				// the list is already open, so browsing types does not open it.
				if (MenuBoxDisplay.Multi == display)
				{
					ShowItems(false);
				}
				else if (MenuBoxDisplay.Sequence == display && UIBoxSetting.IsActive(box2))
				{
					ShowItems(false);
				}
			}
			else if (box2 == origin)
			{
				// The preview follows the selected entry only while the list has focus, and it is
				// cleared for an index outside the choices.
				current2 = index;
				if (origin.IsFocused)
				{
					ShowDescription(origin);

					UnmarkSelection();

					if (itemChoice != null && current2 >= 0 && current2 < itemChoice.Count)
					{
						ORK.Game.Previews.Preview = new PreviewSelection(screen.Combatant, null, items[current2], drag.enableTooltip, box2);
					}
					else
					{
						ORK.Game.Previews.Preview = null;
					}
				}
				// An always-open sub menu is moved to the newly selected entry on every selection,
				// focused or not.
				ShowAlwaysOpenSubMenu();
			}
		}

		/// <summary>
		/// Called when a tab button got accepted.
		/// </summary>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// Tab indices are type indices, so a tab switch sets `currentType` and rebuilds the
			// list in place.
			if (box2 == origin)
			{
				currentType = index;
				ShowItems(false);
			}
		}

		/// <summary>
		/// Called when content was dropped onto an object.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			// Only drops of shortcut wrappers onto something convertible to a combatant are
			// handled. Giving takes precedence over using when `dropGive` is set and the target
			// can receive gifts.
			var tmpCombatant = target.ToCombatant();
			if (tmpCombatant != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				var tmpWrapper = (DragShortcutWrapper)drag.Content;
				if (dropGive && tmpWrapper.Shortcut is IInventoryShortcut && ORK.UISettings.CanGive(tmpCombatant))
				{
					// The give dialogue opens only for a different combatant whose allowed count
					// for the content is non-zero. The drop is still reported as handled when the
					// dialogue is skipped.
					if (tmpWrapper.User != tmpCombatant && tmpCombatant.Inventory.GetAllowedCount(tmpWrapper.Shortcut) != 0)
					{
						// The currency at index 0 is passed along with the target's amount of it.
						// The quantity data carries the target's allowed quantity and the stack's
						// quantity, with the target's add access and the giver's remove access.
						Currency currency = ORK.Currencies.Get(0);
						giveQuantity.Call(new QuantityData(screen.Combatant, screen.pauseGame, null, tmpWrapper.Shortcut,
							tmpCombatant.Inventory.GetAllowedQuantity(tmpWrapper.Shortcut), tmpWrapper.Shortcut.Quantity,
							currency, tmpCombatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Give, tmpCombatant.Inventory.AddAccess, tmpWrapper.User.Inventory.RemoveAccess, null));
					}
					return true;
				}
				else if (tmpWrapper.UseOn(tmpCombatant, animateUse))
				{
					CloseAfterUse();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called when the content was dropped to the world.
		/// </summary>
		/// <param name="position">World position.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			// Only dropable content is sent to the world. Content that is not dropable, and a
			// disabled world drop, return false.
			if (dropToWorld && drag != null && drag.Content is DragShortcutWrapper)
			{
				var tmpWrapper = (DragShortcutWrapper)drag.Content;
				if (tmpWrapper.Shortcut != null && tmpWrapper.Shortcut.IsDropable())
				{
					// Dropping defaults to the owner's drop access, and `dropRemove` swaps in
					// remove access so nothing is placed in the scene.
					RemoveQuantity removeAccess = new RemoveQuantity(tmpWrapper.User.Inventory.DropAccess);
					if (dropRemove)
					{
						removeAccess = new RemoveQuantity(tmpWrapper.User.Inventory.RemoveAccess);
					}
					Currency currency = ORK.Currencies.Get(0);
					dropQuantity.Call(new QuantityData(screen.Combatant, screen.pauseGame, null, tmpWrapper.Shortcut,
						tmpWrapper.Shortcut.Quantity, tmpWrapper.Shortcut.Quantity,
						currency, screen.Combatant.Inventory.GetCurrency(currency), dropRemove ? QuantitySelectionMode.Remove : QuantitySelectionMode.Drop,
						null, removeAccess, null));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called when content was dropped onto this box.
		/// </summary>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			// Only inventory shortcut wrappers dropped on the list box are handled.
			if (box2 == origin && drag != null && drag.Content is DragShortcutWrapper)
			{
				var wrapper = (DragShortcutWrapper)drag.Content;
				if (ShortcutHelper.IsInventoryShortcut(wrapper.Shortcut))
				{
					// Content without a user is handed back to the drag's origin as a drop onto
					// this screen's combatant.
					if (wrapper.User == null)
					{
						if (drag.Origin != null)
						{
							drag.Origin.DroppedOnObject(screen.Combatant, drag);
							return true;
						}
					}
					else
					{
						// A drop coming from this same list box either splits or merges. Example:
						// without hold keys, a drop on empty space (index -1) splits, while a drop
						// on entry 3 skips the split and is checked for a merge with `items[3]`.
						if (box2 == drag.UIOrigin)
						{
							if (dropSplit && (dropSplitHoldKey ? InputKey.GetButton(dropSplitKey.StoredAsset, InputID) : index == -1))
							{
								if (screen.Combatant.Inventory.CanSplit(wrapper.Shortcut as IInventoryShortcut))
								{
									Currency currency = ORK.Currencies.Get(0);
									// The dialogue's maximum is the stack's quantity minus one, so
									// a stack of 5 can split off at most 4. The callback splits
									// only when more than zero was chosen.
									splitQuantity.Call(new QuantityData(screen.Combatant, screen.pauseGame, delegate (IShortcut tmpShortcut, int quantity, QuantitySelectionMode mode)
									{
										if (quantity > 0)
										{
											screen.Combatant.Inventory.SplitAccess(tmpShortcut, quantity);
										}
									}, wrapper.Shortcut, wrapper.Shortcut.Quantity - 1, wrapper.Shortcut.Quantity,
									currency, screen.Combatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Give,
									null, null, null));
									return true;
								}
							}
							else if (dropMerge && (!dropMergeHoldKey || InputKey.GetButton(dropMergeKey.StoredAsset, InputID))
								&& (index >= 0 && index < items.Count && items[index] != null && items[index] != wrapper.Shortcut)
								&& items[index].IsEqual(wrapper.Shortcut))
							{
								if (useMergeQuestion)
								{
									// With the question, the merge runs later in the callback,
									// which reuses the captured index. The drop counts as handled
									// right away.
									mergeQuestion.Show(items[index], wrapper.Shortcut, delegate (Boolean accepted)
									{
										if (accepted)
										{
											screen.Combatant.Inventory.MergeAccess(items[index], wrapper.Shortcut);
										}
									}, screen.Combatant);
									return true;
								}
								else
								{
									return screen.Combatant.Inventory.MergeAccess(items[index], wrapper.Shortcut);
								}
							}
						}
						else
						{
							// A drop from another box moves the content to this screen's
							// combatant. Equipment is unequipped first, and the content is moved
							// only between different inventories, with the add result returned.
							if (wrapper.Shortcut is EquipShortcut)
							{
								wrapper.User.Equipment.UnequipAccess(wrapper.Shortcut as EquipShortcut, wrapper.User);
							}
							if (wrapper.User.Inventory != screen.Combatant.Inventory)
							{
								wrapper.User.Inventory.RemoveAccess(wrapper.Shortcut, -1, true, true);
								return screen.Combatant.Inventory.AddAccess(wrapper.Shortcut, true, true, true);
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Tells the part that the sorting changed.
		/// </summary>
		public override void SortingChanged()
		{
			// After the sorting changes, the configured sorter is used again on the next rebuild.
			overrideSort = null;
		}

		/// <summary>
		/// Sorts the content with the given sorter.
		/// </summary>
		public virtual void SortContent(AdvancedContentSorter sorter)
		{
			// The chosen sorter stays active for later rebuilds until `SortingChanged` clears it.
			overrideSort = sorter;
			RefreshMode();
		}

		/// <summary>
		/// Shows icons for mergeable content.
		/// </summary>
		/// <param name="action">Action.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual void StartMerge(MergeMenuAction action, IShortcut shortcut)
		{
			// Only inventory shortcuts can start merge mode. Any other shortcut leaves
			// `actionMenu` unchanged and flags no refresh.
			actionShortcut = shortcut as IInventoryShortcut;
			if (actionShortcut != null)
			{
				actionMenu = action;
				MarkRefresh();
			}
		}

		/// <summary>
		/// Creates the available type list, using the current category.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			// The flag tells the settings whether a separate type box is used. The parent type and
			// the all-type dummy may be replaced through the `ref` arguments.
			types = contentSettings.CreateTypeList(this, MenuTypeDisplay.UIBox == typeDisplay, ref currentParentType, ref allTypeDummy);
		}

		/// <summary>
		/// Create the choices for the types.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			// The type list is rebuilt only when there is a combatant. Without one, `typeChoice`
			// ends up empty while `types` keeps its previous contents.
			typeChoice = new List<UIButtonInputContent>();

			if (screen.Combatant != null)
			{
				CreateTypeList();
				// Computed once per rebuild, so the all-type button gets the new layout whenever
				// any type has new content.
				bool hasNewTypes = useNewTypeContentLayout && contentSettings.HasNewTypes(this, types);
				for (int i = 0; i < types.Count; i++)
				{
					UIButtonInputContent tButton = null;
					if (IsAllType(types[i]))
					{
						if (useNewTypeContentLayout && hasNewTypes)
						{
							tButton = newTypeContentLayout.GetContent(contentSettings.allTypeButton.GetContent());
						}
						else
						{
							tButton = typeContentLayout.GetContent(contentSettings.allTypeButton.GetContent());
						}
						// With empty types shown but not active, the all-type button is inactive
						// exactly when the inventory is empty.
						if (contentSettings.showEmptyTypes && contentSettings.activeEmptyTypes == false)
						{
							tButton.IsActive = !screen.Combatant.Inventory.IsEmpty;
						}
					}
					else
					{
						if (types[i] is ItemType)
						{
							var tmpType = (ItemType)types[i];
							// The new layout is chosen per item type only when that type itself
							// has new content. Sub types count when a type box is used or sub
							// types are merged.
							if (useNewTypeContentLayout && hasNewTypes && contentSettings.inventoryAccess.HasItemType(screen.Combatant.Inventory, MenuTypeDisplay.UIBox == typeDisplay 
									|| contentSettings.mergeSubTypes, tmpType, false, true))
								tButton = newTypeContentLayout.GetContent(types[i]);
							else
							{
								tButton = typeContentLayout.GetContent(types[i]);
							}
							// Empty item types are shown but made inactive when the settings ask
							// for that.
							if (contentSettings.showEmptyTypes && !contentSettings.activeEmptyTypes)
							{
								tButton.IsActive = contentSettings.inventoryAccess.HasItemType(screen.Combatant.Inventory, 
									MenuTypeDisplay.UIBox == typeDisplay || contentSettings.mergeSubTypes, tmpType, false, false);
							}
						}
						else if (types[i] is AbilityType)
						{
							var tmpType = (AbilityType)types[i];
							// Same rules as for item types, using the settings' ability check.
							if (useNewTypeContentLayout && hasNewTypes && contentSettings.HasAbilityType(this, MenuTypeDisplay.UIBox == typeDisplay 
									|| contentSettings.mergeSubTypes, tmpType, true))
								tButton = newTypeContentLayout.GetContent(types[i]);
							else
							{
								tButton = typeContentLayout.GetContent(types[i]);
							}
							if (contentSettings.showEmptyTypes && !contentSettings.activeEmptyTypes)
							{
								tButton.IsActive = contentSettings.HasAbilityType(this, MenuTypeDisplay.UIBox == typeDisplay 
									|| contentSettings.mergeSubTypes, tmpType, false);
							}
						}
					}
					// A type that is neither the all type nor an item or ability type gets no
					// button and is removed. `i--` re-checks the same index, so the next type is
					// not skipped. Example: removing index 2 of 5 makes the old index 3 the new
					// index 2.
					if (tButton != null)
					{
						if (contentSettings.enableTypeTooltip)
						{
							tButton.Tooltip = types[i];
						}
						typeChoice.Add(tButton);
					}
					else
					{
						types.RemoveAt(i--);
					}
				}
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					typeBackButton.AddButton(typeChoice, types);
				}
			}
		}

		/// <summary>
		/// Create the choices for the items.
		/// </summary>
		protected virtual void CreateItemChoices()
		{
			// `items` is cleared and `itemChoice` replaced on every rebuild. In the Tabs display,
			// the type choices are rebuilt too, so the tab buttons match the content.
			items.Clear();
			itemChoice = new List<UIButtonInputContent>();
			if (screen.Combatant != null)
			{
				if (MenuTypeDisplay.Tabs == typeDisplay)
				{
					CreateTypeChoices();
				}
				// Content is gathered across all types for the Merged display, or when the all
				// type is chosen in the UIBox, Tabs or None display. Otherwise only `CurrentType`
				// is used.
				contentSettings.GetContent(this, MenuTypeDisplay.Merged == typeDisplay
					|| (IsAllType(CurrentType) && (MenuTypeDisplay.UIBox == typeDisplay || MenuTypeDisplay.Tabs == typeDisplay
					|| typeDisplay == MenuTypeDisplay.None)), types, CurrentType, items);
				ShortcutHelper.RemoveHidden(items);
				if (items.Count > 0)
				{
					if (overrideSort != null)
					{
						overrideSort.Sort(screen.Combatant, ref items);
					}
					else
					{
						screen.Sort(contentSorter, ref items);
					}
					// The reuse subscription is removed first so repeated rebuilds never stack
					// handlers. It is added back only if a shown entry has a reuse time setting.
					// Example: one ability with a cooldown keeps the list refreshing on reuse
					// changes, and with none it stops.
					bool reuseUpdate = contentLayout.ContainsReuseTime() || (useNewContentLayout && newContentLayout.ContainsReuseTime());
					bool updateRegistered = false;
					if (reuseUpdate)
					{
						screen.Combatant.Events.ReuseTimeChanged -= MarkRefresh;
					}
					for (int i = 0; i < items.Count; i++)
					{
						if (items[i] != null)
						{
							//Hide items with hide property
							if (items[i] is ItemShortcut && ((ItemShortcut)items[i]).Setting.hidden)
							{
								// Hidden item settings are dropped here too. `i--` keeps the loop
								// on the shifted next entry, and no button is created, so `items`
								// and `itemChoice` stay paired.
								items.RemoveAt(i--);
								continue;
							}

							var wrapper = items[i].GetDrag(screen.Combatant);
							var tButton = useNewContentLayout && items[i] is IMarkNewContent && ((IMarkNewContent)items[i]).IsNewContent ? newContentLayout.GetContent(items[i], screen.Combatant, wrapper) : contentLayout.GetContent(items[i], screen.Combatant, wrapper);
							if (reuseUpdate)
							{
								var reuse = items[i] as IReuseTime;
								if (reuse != null && reuse.GetReuseTimeSetting(screen.Combatant) != null)
								{
									updateRegistered = true;
								}
							}
							var selection = TargetSelectionSettings.Get(items[i]);
							// An entry is active if its sub menu can be opened through accept, or
							// if the default action can use it. When that action is a use, the
							// entry must also be useable in the field, must not target enemies,
							// and the combatant must have its action state Available.
							tButton.IsActive = (AcceptCallsSubMenu && subMenu.CanUseSubMenu(items[i], this))
								|| ((!defaultAction.settings.IsUse || (items[i].IsUseable(UseableIn.Field) && (selection == null || !selection.TargetEnemy()) && screen.Combatant.Actions.ActionState == CombatantActionState.Available)) && defaultAction.settings.CanUse(items[i], this));
							listPortrait.SetButtonPortrait(tButton, items[i], screen.Combatant);
							drag.Use(tButton, wrapper);
							tButton.SchematicContext = items[i];

							//Merge action
							if (actionMenu is MergeMenuAction)
							{
								// Merge mode overrides the rules above: only entries mergeable
								// with `actionShortcut` are active, and dragging is turned off.
								tButton.IsActive = ((MergeMenuAction)actionMenu).CanMerge(items[i] as IInventoryShortcut, actionShortcut);
								tButton.IsDragable = false;
							}
							itemChoice.Add(tButton);
						}
					}
					if (updateRegistered)
					{
						screen.Combatant.Events.ReuseTimeChanged += MarkRefresh;
					}
				}
				backButton.AddButton(itemChoice, items);
			}
		}

		/// <summary>
		/// Displays the description box for a box.
		/// </summary>
		protected virtual void ShowDescription(IUIBox origin)
		{
			// The type box passes `GetDescriptionContent`, so the all type shows its button
			// without type data. An index outside the choices clears the description.
			if (box == origin)
			{
				if (typeChoice != null && currentType >= 0 && currentType < typeChoice.Count)
				{
					screen.ShowDescription(typeChoice[currentType], GetDescriptionContent(currentType), box);
				}
				else
				{
					screen.ShowDescription(null, null, null);
				}
			}
			else if (box2 == origin)
			{
				if (itemChoice != null && current2 >= 0 && current2 < itemChoice.Count)
				{
					screen.ShowDescription(itemChoice[current2], items[current2], box2);
				}
				else
				{
					screen.ShowDescription(null, null, null);
				}
			}
		}

		/// <summary>
		/// Called when the screen should show the first description it finds.
		/// </summary>
		/// <returns><c>true</c>, if a description was shown, <c>false</c> otherwise.</returns>
		public override bool ShowFirstDescription()
		{
			// The focused type box is checked first. Returns false when no focused box has a
			// selection within range.
			if (box != null && box.IsFocused && typeChoice != null && currentType >= 0 && currentType < typeChoice.Count)
			{
				ShowDescription(box);
				return true;
			}
			else if (box2 != null && box2.IsFocused && itemChoice != null && current2 >= 0 && current2 < itemChoice.Count)
			{
				ShowDescription(box2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refresh the menu screen part.
		/// </summary>
		public override void Refresh()
		{
			// The refresh flag is cleared before rebuilding. Type choices are rebuilt even without
			// an open type box, so tabs and type keys see current counts, while the list is
			// rebuilt only if it is open.
			markRefresh = false;
			if (UIBoxSetting.IsActive(box))
			{
				ShowTypes();
			}
			else
			{
				CreateTypeChoices();
			}

			if (UIBoxSetting.IsActive(box2))
			{
				ShowItems(false);
			}
		}

		/// <summary>
		/// Shows the menu part.
		/// </summary>
		/// <param name="s">Menu Screen.</param>
		public override void Show(MenuScreen s)
		{
			// The type list is built before `Show()` so the initial type indices refer to current
			// types. The Same display shares the list box layout for both roles.
			screen = s;
			CreateTypeList();
			if (MenuTypeDisplay.UIBox == typeDisplay && display == MenuBoxDisplay.Same)
			{
				uiBox = uiBox2;
			}
			screen.Combatant.Inventory.Changed += MarkRefresh;
			Show();
		}

		/// <summary>
		/// Changes the menu screen combatant.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			// Subscriptions move from the old combatant to the new one. The reuse-time
			// subscription is added again by `CreateItemChoices` only when needed.
			old.Inventory.Changed -= MarkRefresh;
			old.Events.ReuseTimeChanged -= MarkRefresh;
			screen.Combatant.Inventory.Changed += MarkRefresh;
			MarkRefresh();
		}
		/// <summary>
		/// Resets the current selection of the menu screen part, to remember it the next time you open it.
		/// </summary>
		public override void ResetSelection()
		{
			// The remembered type and list positions, including per-parent selections, go back to
			// the start.
			currentType = 0;
			current2 = 0;
			lastTypeSelection.Clear();
		}

		/// <summary>
		/// Shows the content.
		/// </summary>
		public virtual void Show()
		{
			// `blockMarkRefresh` stays true while the boxes open, so `FocusGained` skips the
			// data-change check during opening. Selections reset unless the screen remembers them,
			// and merge mode is always cleared.
			blockMarkRefresh = true;
			if (!screen.RememberSelection)
			{
				currentType = 0;
				current2 = 0;
				lastTypeSelection.Clear();
			}
			actionShortcut = null;
			actionMenu = null;
			if (MenuTypeDisplay.UIBox == typeDisplay)
			{
				ShowTypes();
				// `box2` exists here only if it was already open, because `ShowTypes` opens just
				// the type box except where `InputSelected` opens the list.
				if (startFocused && box2 != null)
				{
					box2.RequestFocus();
				}
				else if (box != null)
				{
					box.RequestFocus();
				}
			}
			else
			{
				ShowItems(true);
			}
			blockMarkRefresh = false;
		}

		/// <summary>
		/// Open and fills the type box.
		/// </summary>
		protected virtual void ShowTypes()
		{
			// A box is created only when none exists or the old one is closing, so an open box is
			// refilled in place. Example: with 5 choices and `currentType` 7, the index is clamped
			// to 4.
			CreateTypeChoices();
			if (box == null || box.IsClosingOrClosed)
			{
				box = uiBox.Create();
				if (box != null)
				{
					box.Control = this;
					box.InPause = screen.pauseGame;
				}
			}
			if (box != null)
			{
				ValueHelper.Limit(ref currentType, 0, typeChoice.Count - 1);

				box.SchematicContext = screen.Combatant;
				box.SetContent(useTypeTitle ? screen.GetUserContent(this.typeTitle.GetContent()) : null, screen.GetUserContent(typeMessage.GetContent()));
				box.SetHeaderContent(this.typeHeaders.GetContent());
				box.SetInputs(typeChoice);
				box.SelectInput(currentType, false);
				box.Open();
				// Runs the selection callback directly after opening, so the description,
				// `lastTypeSelection` and the Multi list match the restored index.
				InputSelected(box, currentType);
			}
		}

		/// <summary>
		/// Open and fills the item box.
		/// </summary>
		/// <param name="openFocused">Whether the open box should be focused.</param>
		protected virtual void ShowItems(bool openFocused)
		{
			// `FocusOnOpen` is set only on a newly created list box. An existing box keeps its
			// focus state when refilled.
			CreateItemChoices();
			if (box2 == null || box2.IsClosingOrClosed)
			{
				box2 = uiBox2.Create();
				if (box2 != null)
				{
					box2.Control = this;
					box2.InPause = screen.pauseGame;
					box2.FocusOnOpen = openFocused;
				}
			}
			if (box2 != null)
			{
				// The index is clamped to the rebuilt choices. Example: 3 entries with `current2`
				// 5 gives 2.
				if (itemChoice == null)
				{
					current2 = 0;
				}
				else
				{
					ValueHelper.Limit(ref current2, 0, itemChoice.Count - 1);
				}
				UIContent boxTitle = useTitle ? screen.GetUserContent(this.title.GetContent()) : null;
				UIContent boxMessage = screen.GetUserContent(this.message.GetContent());
				// The Merged display fills the type placeholders with nothing. The all type puts
				// the all-type button content into `<name>` and empties the remaining type
				// placeholders. Any other type fills them from `tType`.
				if (MenuTypeDisplay.Merged == typeDisplay)
				{
					if (boxTitle != null)
					{
						boxTitle.ReplaceContent(null);
					}
					boxMessage.ReplaceContent(null);
				}
				else
				{
					var tType = CurrentType;
					if (IsAllType(tType))
					{
						if (boxTitle != null)
						{
							boxTitle.Replace("<name>", contentSettings.allTypeButton.GetContent());
							boxTitle.ReplaceContent(null);
						}
						boxMessage.Replace("<name>", contentSettings.allTypeButton.GetContent());
						boxMessage.ReplaceContent(null);
					}
					else
					{
						if (boxTitle != null)
						{
							boxTitle.ReplaceContent(tType);
						}
						boxMessage.ReplaceContent(tType);
					}
				}

				box2.SchematicContext = screen.Combatant;
				box2.SetContent(boxTitle, boxMessage);
				box2.SetHeaderContent(this.headers.GetContent());

				listPortrait.SetBoxPortrait(box2, screen.Combatant);

				box2.SetInputs(itemChoice);
				box2.SelectInput(current2, false);

				//Highlight item-input
				if (actionMenu is MergeMenuAction)
				{
					var mergeAction = (MergeMenuAction)actionMenu;
					if (mergeAction.highlightInput)
					{
						for (int i = 0; i < items.Count; i++)
						{
							if (items[i] == actionShortcut)
							{
								box2.HighlightInput(i, true, mergeAction.highlightColor);
								break;
							}
						}
					}
				}

				// In the Tabs display, the type choices rebuilt in `CreateItemChoices` become the
				// list box's tabs.
				if (MenuTypeDisplay.Tabs == typeDisplay)
				{
					box2.SetTabButtons(typeChoice);
					box2.SelectTab(currentType, false);
				}

				box2.Open();
				// When the list opens focused, every listed entry is marked as viewed.
				if (box2.IsFocused)
				{
					UnmarkView();
				}
				// Syncs the description, preview and always-open sub menu with the clamped
				// selection.
				InputSelected(box2, current2);
				ShowAlwaysOpenSubMenu();
			}
		}

		/// <summary>
		/// For an always-open sub menu, follows the selected entry: it is shown for an entry that
		/// can use it and closed otherwise.
		/// </summary>
		protected virtual void ShowAlwaysOpenSubMenu()
		{
			if (useSubMenu && subMenu.alwaysOpen)
			{
				if (items != null && current2 >= 0 && current2 < items.Count && subMenu.CanUseSubMenu(items[current2], this))
				{
					subMenu.Show(items[current2], this, box2, animateUse, box2.GetInputBounds(current2), true);
				}
				else
				{
					subMenu.Close(false);
				}
			}
		}

		/// <summary>
		/// Called when a combatant choice was closed, can be canceled.
		/// </summary>
		public override void CombatantChoiceClosed(Boolean canceled)
		{
			// The list is always refreshed after a target choice. A confirmed choice may close the
			// screen, and otherwise focus returns to the list box.
			MarkRefresh();
			if (!canceled)
			{
				if (closeAfter)
				{
					CloseAfterUse();
				}
				else if (box2 != null)
				{
					box2.RequestFocus();
				}
			}
			else if (box2 != null)
			{
				box2.RequestFocus();
			}
		}

		/// <summary>
		/// Called when a sub menu was closed, can be canceled and the box which called the submenu is delivered.
		/// </summary>
		public override void SubMenuClosed(Boolean canceled, IUIBox calledByBox)
		{
			// Same handling as for target choices, except that focus returns to whichever box
			// opened the sub menu, and only if that box is still active.
			MarkRefresh();
			if (!canceled)
			{
				if (closeAfter)
				{
					CloseAfterUse();
				}
				else if (UIBoxSetting.IsActive(calledByBox))
				{
					calledByBox.RequestFocus();
				}
			}
			else if (UIBoxSetting.IsActive(calledByBox))
			{
				calledByBox.RequestFocus();
			}
		}

		/// <summary>
		/// Unmarks the view of the shortcuts in the menus.
		/// </summary>
		protected virtual void UnmarkView()
		{
			// Marks every non-null listed entry as viewed through its own new-content marker, if
			// it has one.
			if (screen != null && screen.Combatant != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i] != null)
					{
						var tMark = MarkNewContent.GetForShortcut(items[i]);
						if (tMark != null)
						{
							tMark.UnmarkView(items[i] as IMarkNewContent, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unmarks the selection of a selected shortcut in the menus.
		/// </summary>
		protected virtual void UnmarkSelection()
		{
			// Marks only the selected entry, and only when it lies within range and is not null.
			if (screen != null && screen.Combatant != null && items != null && current2 >= 0 && current2 < items.Count && items[current2] != null)
			{
				var tMark = MarkNewContent.GetForShortcut(items[current2]);
				if (tMark != null)
				{
					tMark.UnmarkSelection(items[current2] as IMarkNewContent, null);
				}
			}
		}
	}
}
