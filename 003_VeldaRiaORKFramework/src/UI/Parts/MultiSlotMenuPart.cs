/*
 * Runs a three-layer menu for one combatant: a slot box lists the configured slots, an optional
 * type box lists content categories for the selected slot, and a list box lists content that can
 * be equipped or assigned to that slot. Building buttons, equipping, unequipping, previews and
 * comparisons are handed to each MultiSlotMenuItem and its settings. This class decides which box
 * is created, reused, focused or closed as the player selects, accepts, cancels, switches types or
 * drags. The boxes call back through InputSelected, InputAccepted, Canceled, FocusGained,
 * BoxClosed and DropReceived, which share the current slot, type and list indices and the action
 * lists that map button positions to slots or to back and unequip buttons. Show(MenuScreen) must
 * run first: it sets the screen, resolves shared box layouts and subscribes to the combatant's
 * change events, which Close and ChangeCombatant later remove.
 */
namespace VeldaRia.ORKFramework.UI.Parts
{
    using System.Collections.Generic;
    using UnityEngine;

    using UI;

    using Makinom;
    using Makinom.UI;
    
    /// <summary>
    /// Menu screen part that allows equipping/unequipping equipment, assigning classes, AI behaviours, AI rulesets and shortcuts.
    /// </summary>
    [EditorSettingInfo("Multi Slot", "Displays defined equipment slots, class slots, AI behaviour slots, AI ruleset slots and shortcut slots of a combatant.\nSelecting a slot shows all content that can be equipped/assigned to it (e.g. equipment for equipment slots, items, abilities, etc. for shortcut slots, etc.).")]
    public class MultiSlotMenuPart : BaseSimpleTypeMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxDrop, IUIBoxTab, IDragOrigin
    {
        #region General
        /// <summary>
        /// Don't show if there isn't at least one slot allowed for the combatant.
        /// </summary>
        [EditorHelp("Limit Allowed User",
                    "Only combatants that have at least one of the defined slots (based on this part's settings) can be users of this menu screen.")]
        [EditorLabel("Comparison part:\n"
                     + "Current content: The selected slot or it's assigned/equipped content.\n"
                     + "Selected content: The selected content of the list box.")]
        public bool limitAllowedUser = false;

        // slot box
        [EditorHelp("Display Slot>Type", "Select the box display mode (slot to type/list):\n- Same: Slots and types/list use the same UI box.\n- One: Only one box will be displayed at a time. Slots and types/list use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Slots and types/list use different UI boxes.\n- Sequence: Same as 'Multi', but the types/list will only be displayed when a slot was selected.", "")]
        [EditorFoldout("Slot Box Settings", "Define the slots and layout of the slot box.", "")]
        public MenuBoxDisplay displayType = MenuBoxDisplay.Multi;

        /// <summary>
        /// Not used as its own layout in Same display mode: Show overwrites this field with the
        /// type box layout. Slots and types then share one box instance, which is passed between
        /// the slotBox and typeBox fields as the player moves between layers.
        /// </summary>
        [EditorHelp("Slot Box", "Select the UI box used to display the slots.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\nThe content equipped/assigned on a slot will be available as selected data via the selected key 'action'.", "")]
        [EditorCondition("displayType", MenuBoxDisplay.Same)]
        [EditorElseCondition]
        [EditorEndCondition]
        public UIBoxLayoutSelection slotUIBox = new UIBoxLayoutSelection();

        /// <summary>
        /// Portrait shown on the slot box for the menu user. CreateSlotChoices also passes it to
        /// every slot item while the slot buttons are built.
        /// </summary>
        [EditorSeparator]
        public MenuPortraitTypeSelection slotPortrait = new MenuPortraitTypeSelection();

        /// <summary>
        /// Adds a back button to the slot choices. Its entry in slotAction is -1, which
        /// InputAccepted handles as back: it cancels the slot box, and that closes the whole
        /// screen.
        /// </summary>
        [EditorSeparator]
        public AddBackButton slotBackButton = new AddBackButton();

        /// <summary>
        /// Only when this is enabled does ShowSlots pass a title to the slot box; otherwise the
        /// title argument is null.
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the name box of the used slot UI box.", "")]
        [EditorSeparator]
        public bool useSlotTitle = false;

        /// <summary>
        /// Passed through the screen's user content before it is set on the slot box, so the user
        /// placeholders listed in the label are filled with the current combatant.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("useSlotTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("SlotTitle")]
        public Content slotTitle;

        /// <summary>
        /// Unlike the title, the message is always set on the slot box, filled the same way with
        /// the user's data.
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("Message")]
        public Content slotMessage = new Content();

        /// <summary>
        /// Default layout for slot buttons. It is also the fallback for empty and unavailable slots
        /// whenever their own layouts are disabled (see CreateSlotChoices).
        /// </summary>
        [EditorFoldout("Content Layout", "Define the layout of the slot buttons.", "")]
        [EditorEndFoldout]
        public ORKSlotButtonContentLayout slotContentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);

        /// <summary>
        /// When false, CreateSlotChoices passes slotContentLayout in place of
        /// emptySlotContentLayout, so the empty layout is never read.
        /// </summary>
        [EditorHelp("Use Empty Layout", "Use a different content layout for empty slot buttons.")]
        [EditorFoldout("Empty Content Layout", "Define the layout of the empty slot buttons.", "")]
        public bool useEmptyLayout = false;

        [EditorEndFoldout]
        [EditorCondition("useEmptyLayout", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public ORKSlotButtonContentLayout emptySlotContentLayout;

        /// <summary>
        /// When false, CreateSlotChoices passes slotContentLayout in place of
        /// unavailableSlotContentLayout for slots the combatant can't use.
        /// </summary>
        [EditorHelp("Use Unavailable Layout", "Use a separate content layout for unavailable slots.\nIf disabled, unavailable slots will use the slot content layout.", "")]
        [EditorFoldout("Unavailable Content Layout", "The unavailable content layout is used when a slot isn't available for a combatant.", "")]
        public bool useUnavailableLayout = false;

        [EditorEndFoldout]
        [EditorCondition("useUnavailableLayout", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public ORKSlotButtonContentLayout unavailableSlotContentLayout;

        [EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
        [EditorEndFoldout]
        public Headers slotHeaders = new Headers();

        /// <summary>
        /// Drag settings for slot buttons. A slot button dragged from the slot box and dropped on
        /// the type or list box unequips that slot in DropReceived.
        /// </summary>
        [EditorFoldout("Drag and Drop", "Slots can be unequipped/unassigned by dragging or click-dragging.", "")]
        [EditorEndFoldout]
        public DragSettings dragSlot = new DragSettings();

        /// <summary>
        /// Configured slots in their defined order. Not every entry becomes a button:
        /// CreateSlotChoices records in slotAction only the indices whose GetSlotContent call added
        /// a button. Button positions and array indices can therefore differ, so code goes through
        /// GetSlot rather than indexing this array with a button position.
        /// </summary>
        [EditorEndFoldout]
        [EditorArray("Add Slot", "Adds a slot that will be available.", "",
            "Remove", "Removes this slot.", "",
            isCopy = true, isMove = true, noRemoveCount = 1,
            foldout = true, foldoutText = new string[] { "Slot", "Define the slot that will be used.", "" })]
        public MultiSlotMenuItem[] slotItem = new MultiSlotMenuItem[0];

        // type box
        [EditorHelp("Type Display", "Select how the types will be displayed (if available):\n- None: The types won't be displayed, they can be changed using the type change keys.\n- UI Box: The types are displayed in their own UI box.\n- Merged: The types are merged together, i.e. no type separation.\n- Tabs: The types are displayed as tabs in the content box.", "")]
        [EditorFoldout("Type Box Settings", "Define the content and layout of the type box.", "")]
        public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;

        /// <summary>
        /// Only has effect in UIBox type display. With Same, Show replaces typeUIBox with
        /// listUIBox, and one box instance alternates between showing types and showing the list.
        /// </summary>
        [EditorHelp("Display Type>Content", "Select the box display mode (type to list):\n- Same: Types and list use the same UI box.\n- One: Only one box will be displayed at a time. Types and list use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Types and list use different UI boxes.\n- Sequence: Same as 'Multi', but the list will only be displayed when a type was selected.", "")]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorDefaultValue(MenuBoxDisplay.Multi)]
        public MenuBoxDisplay displayList = MenuBoxDisplay.Multi;

        /// <summary>
        /// Overwritten in Show when the list shares the type box. If the slot display is Same as
        /// well, the slot box then ends up with the list box layout too, because Show copies
        /// typeUIBox after it was replaced.
        /// </summary>
        [EditorHelp("Type Box", "Select the UI box used to display the types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
        [EditorCondition("displayList", MenuBoxDisplay.Same)]
        [EditorElseCondition]
        [EditorEndCondition]
        public UIBoxLayoutSelection typeUIBox = new UIBoxLayoutSelection();

        /// <summary>
        /// CreateTypeChoices adds this back button only in UIBox mode and passes it the Types list
        /// as well. InputAccepted treats a null entry in Types at the selected index as back.
        /// </summary>
        [EditorSeparator]
        public AddBackButton typeBackButton = new AddBackButton();

        [EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
        [EditorSeparator]
        [EditorDefaultValue(false)]
        public bool useTypeTitle = false;

        /// <summary>
        /// ShowTypes fills the slot placeholders through the current slot's settings. When no slot
        /// is selected, ReplaceContent is called with null content instead.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("useTypeTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("TypeTitle")]
        public Content typeTitle;

        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorEndCondition]
        [EditorLanguageExport("Message")]
        public Content typeMessage = new Content();

        /// <summary>
        /// Passed to each slot's GetTypeContent together with the layout to use for types that have
        /// new content.
        /// </summary>
        [EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
        [EditorSeparator]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
        public bool useNewTypeContentLayout = false;

        [EditorFoldout("Content Layout", "Define the layout of the type buttons.", "")]
        [EditorEndFoldout]
        public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();

        /// <summary>
        /// Only read when useNewTypeContentLayout is true; otherwise CreateTypeChoices passes
        /// typeContentLayout in its place.
        /// </summary>
        [EditorFoldout("New Type Content Layout", "Define the layout of the type buttons with new content.", "")]
        [EditorEndFoldout]
        [EditorCondition("useNewTypeContentLayout", true)]
        [EditorEndCondition(2)]
        public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();

        [EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
        [EditorEndFoldout]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorEndCondition]
        public Headers typeHeaders = new Headers();

        // type change keys
        [EditorHelp("Use Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
        [EditorFoldout("Type Change Keys", "The type can be changed by input keys.\nNot used when types are merged.", "")]
        public bool useTypeKeys = false;

        /// <summary>
        /// Tested before prevTypeKey in UseTypeChangeKeys, so when both keys report pressed in the
        /// same tick the type moves forward.
        /// </summary>
        [EditorFoldout("Next Type", "Select the key used to select the next type.", "")]
        [EditorEndFoldout]
        [EditorCondition("useTypeKeys", true)]
        public AudioInputSelection nextTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);

        /// <summary>
        /// Makes UseTypeChangeKeys return -1. CheckChangeTypeKeys does the wrapping from the first
        /// type to the last.
        /// </summary>
        [EditorFoldout("Previous Type", "Select the key used to select the previous type.", "")]
        [EditorEndFoldout(3)]
        [EditorEndCondition]
        public AudioInputSelection prevTypeKey = new AudioInputSelection(UIBoxAudioType.Cursor);

        // list box
        [EditorHelp("List Box", "Select the UI box used to display the list.\nIf 'Same' box display is selected, this box will also display the types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\nThe content of an input button will be available as selected data via the selected key 'action'.", "")]
        [EditorFoldout("List Box Settings", "Define the content and layout of the list box.\nThe list box lists the content that can be equipped/assigned on the selected slot (e.g. items, abilities, equipment, etc.).", "")]
        public UIBoxLayoutSelection listUIBox = new UIBoxLayoutSelection();

        /// <summary>
        /// Passed to each slot's GetListContent, which can report the row of the equipped content
        /// through equippedIndex. Accepting that row again in InputAccepted unequips instead of
        /// equipping.
        /// </summary>
        [EditorHelp("Add Equipped", "Add the currently equipped/assigned content.")]
        [EditorSeparator]
        public bool addEquipped = false;

        [EditorHelp("Highlight Equipped Input", "Highlight the equipped/assigned content's input with a defined color.")]
        [EditorCondition("addEquipped", true)]
        public bool highlightEquippedInput = false;

        /// <summary>
        /// Passed to GetListContent on every list rebuild together with addEquipped.
        /// </summary>
        [EditorHelp("Color", "Select the color used to highlight the equipped/assigned content's input.")]
        [EditorIndent]
        [EditorCondition("highlightEquippedInput", true)]
        [EditorEndCondition(2)]
        public Color equippedHighlightColor = Color.white;

        /// <summary>
        /// Read in InputAccepted: after an equip it sets hideBoxes, which hands back or closes the
        /// type and list boxes, rebuilds the slots and focuses the slot box.
        /// </summary>
        [EditorHelp("Back on Equip", "Equipping something will return to the slot box.")]
        [EditorSeparator]
        public bool equipBack = true;

        /// <summary>
        /// Same as equipBack, for the unequip button and for accepting the already equipped row.
        /// </summary>
        [EditorHelp("Back on Unequip", "Unequipping something will return to the slot box.")]
        public bool unequipBack = true;

        /// <summary>
        /// Set as the portrait of the list box in ShowList and passed to GetListContent for the
        /// list buttons.
        /// </summary>
        [EditorSeparator]
        public MenuPortraitTypeSelection listPortrait = new MenuPortraitTypeSelection();

        /// <summary>
        /// Passed to GetListContent on every rebuild to order the listed content.
        /// </summary>
        [EditorSeparator]
        public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

        /// <summary>
        /// CreateListChoices inserts this button at the start or appends it at the end, with action
        /// -1 and a null entry in listItems so the three lists stay parallel.
        /// </summary>
        [EditorSeparator]
        public AddBackButton listBackButton = new AddBackButton();

        /// <summary>
        /// Its button gets action -2 and a null listItems entry, and GetUnequipButton marks it
        /// active only while the current slot has something equipped.
        /// </summary>
        [EditorSeparator]
        public AddUnequipButton unequipButton = new AddUnequipButton();

        /// <summary>
        /// Orders the two extra buttons when both sit at the same end. Enabled with both first:
        /// back is inserted at 0, then unequip at 0, giving [Unequip, Back, items]. Disabled gives
        /// [Back, Unequip, items]. Enabled with both last appends Unequip then Back; disabled
        /// appends Back then Unequip.
        /// </summary>
        [EditorHelp("Unequip First", "If both 'Back' and 'Unequip' are displayed first or last in the list, the 'Unequip' button will be added before the 'Back' button.\nIf disabled, the 'Back' button will be before the 'Unequip' button.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorDefaultValue(false)]
        public bool unequipBeforeBack = false;

        /// <summary>
        /// When false, ShowList passes a null title to the list box and skips every title
        /// placeholder replacement.
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the name box of the used list UI box.", "")]
        [EditorSeparator]
        public bool useTitle = false;

        /// <summary>
        /// In ShowList, if there is a current type and types aren't merged, both the slot and the
        /// type placeholders are filled by the slot settings. Otherwise the slot placeholders come
        /// from the slot, and the type placeholders are replaced without any type content.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nType Content:\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Title")]
        public Content title;

        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nType Content:\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("Message")]
        public Content message = new Content();

        /// <summary>
        /// Chooses the layout passed to GetListContent for content that is marked as new.
        /// </summary>
        [EditorHelp("Mark New Content", "Use a different content layout for new content.", "")]
        [EditorSeparator]
        public bool useNewContentLayout = false;

        [EditorFoldout("Content Layout", "Define the layout of the content buttons.", "")]
        [EditorEndFoldout]
        public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

        /// <summary>
        /// Only read when useNewContentLayout is true; otherwise contentLayout is passed for new
        /// content too.
        /// </summary>
        [EditorFoldout("New Content Layout", "Define the layout of the new content buttons.", "")]
        [EditorEndFoldout]
        [EditorCondition("useNewContentLayout", true)]
        [EditorEndCondition]
        public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

        [EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
        [EditorEndFoldout]
        public Headers headers = new Headers();

        /// <summary>
        /// Drag settings for list buttons. Their enableTooltip flag is also passed to GetPreview in
        /// ShowPreview.
        /// </summary>
        [EditorFoldout("Drag and Drop", "Content can be equipped/assigned using dragging or click-dragging.", "")]
        public DragSettings dragListContent = new DragSettings();

        /// <summary>
        /// Checked in DropReceived. When true, content dragged from the list box is only equipped
        /// if it is dropped on the slot button at currentSlot. When false, any slot position that
        /// resolves through GetSlot accepts the drop.
        /// </summary>
        [EditorHelp("Drop On Current Slot Only", "Dragged content can only be dropped on the current slot.\nThis can be used to prevent dragging something on a slot that should be limited to e.g. defined item types.")]
        [EditorEndFoldout(2)]
        [EditorCondition("dragListContent.enableDrag", true)]
        [EditorCondition("dragListContent.enableClick", true)]
        [EditorEndCondition]
        public bool dragListDropOnCurrentSlot = true;

        // in-game
        protected IUIBox slotBox;

        /// <summary>
        /// Can hold the same box instance that was earlier in slotBox or listBox when Same display
        /// moves a box between layers. Every such move nulls the field it came from.
        /// </summary>
        protected IUIBox typeBox;

        /// <summary>
        /// Null when the list isn't shown. ShowList creates it again when it is null or closing.
        /// </summary>
        protected IUIBox listBox;

        /// <summary>
        /// Slot buttons in box order, rebuilt by CreateSlotChoices. Their positions are the indices
        /// used by currentSlot and slotAction.
        /// </summary>
        protected List<UIButtonInputContent> slotChoice;

        /// <summary>
        /// Parallel to slotChoice: each entry is the slotItem index behind that button, or -1 for
        /// back. Example: if slotItem[1] adds no button, the item buttons map to [0, 2], and the
        /// back button adds its -1.
        /// </summary>
        protected List<int> slotAction;

        /// <summary>
        /// Type buttons for the current slot and parent type. In UIBox mode a back button may be
        /// part of this list, matching a null entry in Types.
        /// </summary>
        protected List<UIButtonInputContent> typeChoice;

        /// <summary>
        /// List buttons for the current slot and type, including any back and unequip buttons
        /// inserted by CreateListChoices.
        /// </summary>
        protected List<UIButtonInputContent> listChoice;

        /// <summary>
        /// Parallel to listChoice and listItems: -1 marks the back button and -2 the unequip
        /// button, and those rows hold null in listItems.
        /// </summary>
        protected List<int> listAction;

        /// <summary>
        /// Position in slotChoice, not an index into slotItem; GetSlot translates it.
        /// </summary>
        protected int currentSlot = 0;

        /// <summary>
        /// Position in listChoice, listItems and listAction at once, because the three lists are
        /// built in step.
        /// </summary>
        protected int currentListContent = 0;

        /// <summary>
        /// Remembers the type index last selected under each parent type, so entering or leaving a
        /// sub type layer restores the earlier cursor. ResetSelection clears it, and so does Show()
        /// when the screen doesn't remember selections.
        /// </summary>
        protected Dictionary<BaseLanguageData, int> lastTypeSelection = new Dictionary<BaseLanguageData, int>();

        /// <summary>
        /// Shortcut content for each listChoice row, with null for the back and unequip rows.
        /// Cleared and refilled by CreateListChoices, and extra rows are inserted in step with the
        /// buttons.
        /// </summary>
        protected List<IShortcut> listItems = new List<IShortcut>();

        /// <summary>
        /// Row of the equipped content in listChoice, or -1 for none. GetListContent sets it, and
        /// CreateListChoices shifts it by one for every button inserted in front of it.
        /// </summary>
        protected int equippedIndex = -1;

        /// <summary>
        /// Don't show if there isn't at least one slot allowed for the combatant.
        /// </summary>
        public override bool LimitAllowedUser
        {
            get
            {
                // Returns the configured flag; CheckUserAllowed holds the actual test against the
                // slots.
                return this.limitAllowedUser;
            }
        }

        /// <summary>
        /// Check if a combatant is allowed.
        /// </summary>
        /// <param name="combatant">The combatant.</param>
        /// <returns>Returns true if it is allowed.</returns>
        public override bool CheckUserAllowed(Combatant combatant)
        {
            // A combatant is allowed as soon as one slot's settings accept it. With no slots
            // configured the loop never runs and the result is false.
            for (int i = 0; i < this.slotItem.Length; ++i)
            {
                if (this.slotItem[i].settings.IsAllowedUser(combatant) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Defines the context of this part (often the target for effects).
        /// </summary>
        public override MenuTargetRange TargetRange
        {
            get
            {
                // Fixed to the menu user, whatever the slot settings.
                return MenuTargetRange.User;
            }
        }
        
        /// <summary>
        /// Gets and sets if this part can be controlled by the player (change the input selection).
        /// </summary>
        public override bool Controlable
        {
            get
            {
                // Controllable exactly while at least one of the three boxes is open.
                return this.IsOpened;
            }
            // Applied to every box that exists at the moment. A box created later doesn't get the
            // value from here.
            set
            {
                if (this.slotBox != null)
                {
                    this.slotBox.IsControlable = value;
                }
                if (this.typeBox != null)
                {
                    this.typeBox.IsControlable = value;
                }
                if (this.listBox != null)
                {
                    this.listBox.IsControlable = value;
                }
            }
        }
        
        /// <summary>
        /// Defines and gets if this part is opened and in use.
        /// </summary>
        public override bool IsOpened
        {
            get
            {
                // Open if any one box is open. && binds tighter than ||, so each null check guards
                // only its own box.
                return this.slotBox != null && this.slotBox.IsOpen == true
                    || this.typeBox != null && this.typeBox.IsOpen == true
                        || this.listBox != null && this.listBox.IsOpen == true;
            }
        }

        /// <summary>
        /// Gets if this part is closed (i.e. removed).
        /// </summary>
        public override bool IsClosed
        {
            get
            {
                // Closed only once all three references are cleared, either by Close with
                // closeImmediately or by BoxClosed after an Exit close.
                return this.slotBox == null && this.typeBox == null && this.listBox == null;
            }
        }

        /// <summary>
        /// Get the currently selected slot.
        /// </summary>
        /// <returns>Returns the slot or null.</returns>
        protected virtual MultiSlotMenuItem GetCurrentSlot()
        {
            // currentSlot is a button position, so it goes through GetSlot and slotAction rather
            // than indexing slotItem directly.
            return this.GetSlot(this.currentSlot);
        }

        /// <summary>
        /// Gets the slot at index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the slot or null.</returns>
        protected virtual MultiSlotMenuItem GetSlot(int index)
        {
            // Checks both the button position and the mapped slotItem index. The back button's -1,
            // or a position left over after the slot list shrank, returns null instead of
            // throwing.
            if (this.slotAction != null
                && index >= 0 && index < this.slotAction.Count
                && this.slotAction[index] >= 0 && this.slotAction[index] < this.slotItem.Length)
            {
                return this.slotItem[this.slotAction[index]];
            }
            return null;
        }
        
        /// <summary>
        /// Update the element.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if the input was used.</returns>
        public virtual bool Tick(IUIBox origin)
        {
            // Only the type change keys are handled while a box ticks; true tells the box the
            // input was used.
            if (this.CheckChangeTypeKeys(origin))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Update the element when it isn't focused.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if the input was used.</returns>
        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Update the element when it isn't controlable.
        /// </summary>
        /// <param name="origin">Container.</param>
        /// <returns>Returns true, if the input was used.</returns>
        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }
        
        /// <summary>
        /// Use the type change keys.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns 1, if the next key was pressed. Retuns -1, if the previous key was pressed.</returns>
        protected virtual int UseTypeChangeKeys(IUIBox origin)
        {
            // Returns 0 when change keys are disabled or neither key is pressed, which
            // CheckChangeTypeKeys reads as "nothing to do".
            if (this.useTypeKeys == true)
            {
                if (this.nextTypeKey.GetButton(origin, this.InputID) == true)
                {
                    return 1;
                }
                else if (this.prevTypeKey.GetButton(origin, this.InputID) == true)
                {
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Check the type change keys.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true if the type was changed.</returns>
        protected bool CheckChangeTypeKeys(IUIBox origin)
        {
            // Without any types there's nothing to switch, and the key input stays unused.
            if (this.types != null && this.types.Count > 0)
            {
                int dir = this.UseTypeChangeKeys(origin);
                if (dir != 0)
                {
                    // In UIBox mode the change goes through the type box's cursor. The list is
                    // rebuilt here only when the key was pressed while the list box had control.
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        // Wrap-around example: with 4 type buttons (a back button counts) and
                        // currentType 3, next gives 4 and wraps to 0; previous from 0 gives -1 and
                        // wraps to 3.
                        int sel = this.currentType + dir;
                        if (sel < 0)
                        {
                            sel = this.typeChoice.Count - 1;
                        }
                        else if (sel >= this.typeChoice.Count)
                        {
                            sel = 0;
                        }
                        // The cursor only moves if a type box exists; the wrapped value is
                        // computed either way.
                        if (this.typeBox != null)
                        {
                            this.typeBox.SelectedIndex = sel;
                        }
                        if (this.listBox == origin)
                        {
                            this.ShowList(false);
                        }
                    }
                    else if (this.listBox == origin)
                    {
                        //needed to reset the parent types
                        this.CreateTypeList();

                        // Tabs use currentType as a direct index into Types, so stepping wraps on
                        // Types.Count. Example: with 3 tabs and currentType 2, next gives 3 and
                        // wraps to 0.
                        if (MenuTypeDisplay.Tabs == this.typeDisplay)
                        {
                            //tab type change
                            this.currentType += dir;
                            if (this.currentType < 0)
                            {
                                this.currentType = this.Types.Count - 1;
                            }
                            else if (this.currentType >= this.Types.Count)
                            {
                                this.currentType = 0;
                            }
                        }
                        else
                        {
                            //merged list type change
                            int typeSel = 0;
                            // Here the start position is found by searching Types for CurrentType.
                            // If it isn't found, typeSel stays 0, so next then selects index 1 and
                            // previous the last type.
                            for (int i = 0; i < this.Types.Count; ++i)
                            {
                                if (this.Types[i] == this.CurrentType)
                                {
                                    typeSel = i;
                                    break;
                                }
                            }
                            typeSel += dir;
                            if (typeSel < 0)
                            {
                                typeSel = this.Types.Count - 1;
                            }
                            else if (typeSel >= this.Types.Count)
                            {
                                typeSel = 0;
                            }
                            this.currentType = (typeSel < this.Types.Count ? typeSel : 0);
                        }

                        // Rebuilds the list for the new type without taking focus; in Tabs mode
                        // this also rebuilds the tab buttons.
                        this.ShowList(false);
                    }
                    // Any pressed key counts as used, even outside UIBox mode when origin isn't
                    // the list box and nothing changed.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called when a box was opened.
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
        }
        #endregion
        
        #region Open, Close, Focus
        /// <summary>
        /// Close the element instance.
        /// </summary>
        /// <param name="closeImmediately">Close immediately.</param>
        public override void Close(bool closeImmediately)
        {
            // Removes the same six handlers that Show and ChangeCombatant add, so a closed part
            // stops reacting to changes of the combatant.
            if (this.screen != null && this.screen.Combatant != null)
            {
                this.screen.Combatant.Events.Changed -= this.CombatantChanged;
                this.screen.Combatant.Events.AIChanged -= this.CombatantChanged;
                this.screen.Combatant.Events.EquipmentChanged -= this.CombatantChanged;
                this.screen.Combatant.Events.ClassChangedSimple -= this.MarkRefresh;
                this.screen.Combatant.Events.AbilitiesChangedSimple -= this.MarkRefresh;
                this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
            }

            if (UIBoxSetting.IsActive(this.slotBox) == true)
            {
                // An immediate close detaches this part as the box's control before closing it and
                // clears the field directly.
                if (closeImmediately == true)
                {
                    this.slotBox.Control = null;
                    this.slotBox.CloseImmediately();
                    this.slotBox = null;
                }
                else
                {
                    // A normal close passes Exit. BoxClosed answers that only by clearing the
                    // matching field, without opening another layer.
                    this.slotBox.Close(MenuScreen.ClosingInfo.Exit);
                }
            }
            if (UIBoxSetting.IsActive(this.typeBox) == true)
            {
                if (closeImmediately == true)
                {
                    this.typeBox.Control = null;
                    this.typeBox.CloseImmediately();
                    this.typeBox = null;
                }
                else
                {
                    this.typeBox.Close(MenuScreen.ClosingInfo.Exit);
                }
            }
            if (UIBoxSetting.IsActive(this.listBox) == true)
            {
                if (closeImmediately == true)
                {
                    this.listBox.Control = null;
                    this.listBox.CloseImmediately();
                    this.listBox = null;
                }
                else
                {
                    this.listBox.Close(MenuScreen.ClosingInfo.Exit);
                }
            }
        }

        /// <summary>
        /// Close all boxes this part is writing to (and thus owns).
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
            // Exit closes come from Close: only the stored reference is cleared, and no next layer
            // is opened.
            if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
            {
                //clear stored boxes
                if (this.slotBox == origin)
                {
                    this.slotBox = null;
                }
                else if (this.typeBox == origin)
                {
                    this.typeBox = null;
                }
                else if (this.listBox == origin)
                {
                    this.listBox = null;
                }
                return;
            }

            // For other closes the field is cleared first, so later checks in this method and the
            // Show methods no longer see the closing box.
            if (this.slotBox == origin)
            {
                this.slotBox = null;
                // A Default close of the slot box in One mode moves to the next layer: the type
                // box when types have their own box, otherwise the list box.
                if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
                {
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        if (MenuBoxDisplay.One == this.displayType)
                        {
                            //open type box
                            this.ShowTypes(true);
                        }
                    }
                    else
                    {
                        if (MenuBoxDisplay.One == this.displayType)
                        {
                            //open list box
                            this.ShowList(true);
                        }
                    }
                }
            }
            else if (this.typeBox == origin)
            {
                this.typeBox = null;
                // A Default close of the type box moves on to the list when the list display is
                // One. A Cancel close goes back to the slots when the slot display is One.
                if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
                {
                    if (MenuBoxDisplay.One == this.displayList)
                    {
                        //open next box (list)
                        this.ShowList(true);
                    }
                }
                else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
                {
                    if (MenuBoxDisplay.One == this.displayType)
                    {
                        //go one layer back
                        this.ShowSlots();
                    }
                }
            }
            else if (this.listBox == origin)
            {
                this.listBox = null;
                // Root close is sent by FocusGained when the slot box gains focus in One list
                // mode. Here it reopens the type box unfocused and gives focus back to the slot
                // box.
                if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
                {
                    if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.displayList)
                    {
                        //go back to the first layer
                        this.ShowTypes(false);
                        if (this.slotBox != null)
                        {
                            this.slotBox.RequestFocus();
                        }
                    }
                }
                else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
                {
                    // A Cancel close steps back one layer: to the types when they have their own
                    // box and the list display is One, otherwise to the slots when the slot
                    // display is One.
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        if (MenuBoxDisplay.One == this.displayList)
                        {
                            //go one layer back (type)
                            this.ShowTypes(true);
                        }
                    }
                    else
                    {
                        if (MenuBoxDisplay.One == this.displayType)
                        {
                            //go one layer back (slot)
                            this.ShowSlots();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a box gained focus.
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void FocusGained(IUIBox origin)
        {
            // Show() sets blockMarkRefresh while it first opens the slots, so this data check is
            // skipped during that call. Otherwise inventory changes are checked with every flag
            // set, and an ability change marks the part for refresh.
            if (this.blockMarkRefresh == false && this.screen != null && this.screen.Combatant != null)
            {
                //slot or inventory may have changed
                this.screen.Combatant.Inventory.CheckDataChanged(true, true, true, true, true, true);
                if (this.screen.Combatant.Abilities.CheckDataChanged() == true)
                {
                    this.MarkRefresh();
                }
            }
            // Slot box focus: show its description, then tidy up the other layers according to the
            // display modes.
            if (this.slotBox == origin && UIBoxSetting.IsActive(this.slotBox) == true)
            {
                if (this.slotChoice != null
                    && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
                {
                    this.ShowDescription(origin);

                }
                // In Sequence slot display the later boxes only show after a slot was accepted, so
                // they are closed again (with None, so BoxClosed opens nothing) once focus returns
                // to the slots.
                if (MenuBoxDisplay.Sequence == this.displayType)
                {
                    //close underlying boxes
                    if (UIBoxSetting.IsActive(this.typeBox) == true)
                    {
                        this.typeBox.Close(MenuScreen.ClosingInfo.None);
                    }
                    if (UIBoxSetting.IsActive(this.listBox) == true)
                    {
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                    }
                }

                if (UIBoxSetting.IsActive(this.listBox) == true)
                {
                    // When types and list share one box and that box is still showing the list, it
                    // goes back into typeBox and is refilled with types, unfocused. In Sequence
                    // list mode the list closes instead. In One list mode it closes with Root,
                    // which BoxClosed turns into reopening the types.
                    if (MenuBoxDisplay.Same == this.displayList && MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        //type box will use list box
                        this.typeBox = this.listBox;
                        this.listBox = null;
                        this.ShowTypes(false);
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayList)
                    {
                        //close inactive type/list box
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                    }
                    else if (MenuBoxDisplay.One == this.displayList)
                    {
                        //close next box
                        this.listBox.Close(MenuScreen.ClosingInfo.Root);
                    }
                }
            }
            else if (this.typeBox == origin && UIBoxSetting.IsActive(this.typeBox) == true)
            {
                // Type box focus: show the description. In Sequence list mode an open list box is
                // closed until a type is accepted again.
                if (this.typeChoice != null
                    && this.currentType >= 0 && this.currentType < this.typeChoice.Count)
                {
                    this.ShowDescription(origin);

                    if (MenuBoxDisplay.Sequence == this.displayList
                        && UIBoxSetting.IsActive(this.listBox) == true)
                    {
                        //needed to show next content
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                    }
                }
            }
            else if (this.listBox == origin && UIBoxSetting.IsActive(this.listBox) == true)
            {
                // List box focus: show the description, clear new-content marks for every listed
                // row and for the selected row, then show the preview of the selected row.
                if (this.listChoice != null
                    && this.currentListContent >= 0 && this.currentListContent < this.listChoice.Count)
                {
                    this.ShowDescription(origin);
                    //unmark newly viewed if not disabled
                    this.UnmarkView();
                    //unmark selected newly viewed
                    this.UnmarkSelection();
                    this.ShowPreview();
                }
            }
        }

        /// <summary>
        /// Called when a box lost focus.
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void FocusLost(IUIBox origin)
        {
            // The preview belongs to the selected list row, so it is cleared as soon as the list
            // box loses focus.
            if (this.listBox == origin)
            {
                //clear preview
                ORK.Game.Previews.Preview = null;
            }
        }

        /// <summary>
        /// Request the first focus of this element.
        /// </summary>
        /// <returns>Returns true, if inputs are available.</returns>
        public override bool FocusFirst()
        {
            // Focus goes to the first box that exists, in the order slot, type, list; false means
            // no box exists.
            if (this.slotBox != null)
            {
                this.slotBox.RequestFocus();
                return true;
            }
            else if (this.typeBox != null)
            {
                this.typeBox.RequestFocus();
                return true;
            }
            else if (this.listBox != null)
            {
                this.listBox.RequestFocus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether this element is focused.
        /// </summary>
        /// <returns>Returns true, if this element is focused.</returns>
        public override bool IsFocused()
        {
            // Focused if any one of the three boxes reports focus; each null check guards only its
            // own box.
            return this.slotBox != null && this.slotBox.IsFocused == true
                || this.typeBox != null && this.typeBox.IsFocused == true
                    || this.listBox != null && this.listBox.IsFocused == true;
        }

        /// <summary>
        /// A click outside of a box was detected.
        /// </summary>
        /// <param name="origin"></param>
        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Is the accept button visible.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if the accept button is visible.</returns>
        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            //here we'll always do a accept even on a cancel-button
            return true;
        }

        /// <summary>
        /// Is the accept button active.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if the accept button is active.</returns>
        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            //here we'll always do a accept even on a cancel-button
            return true;
        }

        /// <summary>
        /// An input was accepted.
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void Accepted(IUIBox origin)
        {
            //always accept (see IsOkButtonActive and IsOkButtonVisible)
            this.InputAccepted(origin, origin.SelectedIndex);
        }

        /// <summary>
        /// Is a cancel button visible.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if a cancel button is visible.</returns>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            // Cancel is always offered; what it does depends on the box it comes from (see
            // Cancel).
            return true;
        }

        /// <summary>
        /// Is the cancel button active.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <returns>Returns true, if the cancel button is active.</returns>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// Cancel was called.
        /// </summary>
        /// <param name="origin">Box container.</param>
        public virtual void Canceled(IUIBox origin)
        {
            // The cancel sound is played only here. InputAccepted calls Cancel directly for back
            // buttons.
            origin.BoxSettings.Audio.PlayCancel();
            this.Cancel(origin);
        }

        /// <summary>
        /// Runs the same data change checks as FocusGained, then steps back one layer from origin.
        /// Cancel from the slot box closes the whole menu screen.
        /// </summary>
        protected void Cancel(IUIBox origin)
        {
            //slot or inventory may have changed
            this.screen.Combatant.Inventory.CheckDataChanged(true, true, true, true, true, true);
            if (this.screen.Combatant.Abilities.CheckDataChanged() == true)
            {
                this.MarkRefresh();
            }
            if (this.slotBox == origin)
            {
                this.screen.Close();
            }
            else if (this.typeBox == origin)
            {
                // At the start parent type the type layer is left according to displayType. In a
                // deeper sub type layer, Cancel instead moves to the parent type inside the same
                // box.
                if (this.CurrentParentType == this.StartParentType)
                {
                    //if types are shown in the slot box, move back to it, otherwise go on top level
                    if (MenuBoxDisplay.Same == this.displayType)
                    {
                        //move the box from layer 1 to layer 0
                        this.slotBox = this.typeBox;
                        this.typeBox = null;
                        // The reused box now shows slot buttons; ShowSlots rebuilds them and keeps
                        // the box instance.
                        this.ShowSlots();
                    }
                    else if (MenuBoxDisplay.One == this.displayType)
                    {
                        //move to layer 0
                        this.typeBox.Close(MenuScreen.ClosingInfo.Cancel);
                        // In One slot mode the Cancel close makes BoxClosed reopen the slots. A
                        // list box shown in Multi mode is closed with None, so BoxClosed opens
                        // nothing for it.
                        if (MenuBoxDisplay.Multi == this.displayList)
                        {
                            //layer 2
                            this.listBox.Close(MenuScreen.ClosingInfo.None);
                        }
                    }
                    else if (MenuBoxDisplay.Multi == this.displayType)
                    {
                        //layer 0
                        this.slotBox.RequestFocus();
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayType)
                    {
                        //layer 0
                        this.typeBox.Close(MenuScreen.ClosingInfo.None);
                        // In Sequence mode the type box only shows after a slot was accepted, so
                        // it closes and focus goes back to the slots.
                        this.slotBox.RequestFocus();
                    }
                }
                else
                {
                    //move one common type layer back
                    MultiSlotMenuItem parent = this.GetCurrentSlot();
                    // The slot settings give the parent of the current parent type. With no
                    // current slot it becomes null, and the cursor then restarts at 0 instead of a
                    // remembered index.
                    this.CurrentParentType = parent != null ? parent.settings.GetParentType(this.CurrentParentType) : null;
                    if (this.CurrentParentType != null
                        && this.lastTypeSelection.ContainsKey(this.CurrentParentType) == true)
                    {
                        this.currentType = this.lastTypeSelection[this.CurrentParentType];
                    }
                    else
                    {
                        this.currentType = 0;
                    }
                    // Reopens the types focused, now showing the parent layer.
                    this.ShowTypes(true);
                }
            }
            else if (this.listBox == origin)
            {
                // From the list, back goes to the types when they have their own box, otherwise
                // straight to the slots. Same, One, Multi and Sequence are handled as in the type
                // branch.
                if (MenuTypeDisplay.UIBox == this.typeDisplay)
                {
                    if (MenuBoxDisplay.Same == this.displayList)
                    {
                        //move layer 2 to layer 1
                        this.typeBox = this.listBox;
                        this.listBox = null;
                        // The shared box is refilled with types and opened focused.
                        this.ShowTypes(true);
                    }
                    else if (MenuBoxDisplay.One == this.displayList)
                    {
                        //go to layer 1
                        this.listBox.Close(MenuScreen.ClosingInfo.Cancel);
                    }
                    else if (MenuBoxDisplay.Multi == this.displayList)
                    {
                        //go to layer 1
                        this.typeBox.RequestFocus();
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayList)
                    {
                        //go to layer 1
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                        this.typeBox.RequestFocus();
                    }
                }
                else
                {
                    if (MenuBoxDisplay.Same == this.displayType)
                    {
                        //move the box from layer 2 to layer 0
                        this.slotBox = this.listBox;
                        this.listBox = null;
                        // The shared box moves from the list layer to the slot layer and is
                        // refilled with slot buttons.
                        this.ShowSlots();
                    }
                    else if (MenuBoxDisplay.One == this.displayType)
                    {
                        //go to layer 0
                        this.listBox.Close(MenuScreen.ClosingInfo.Cancel);
                    }
                    else if (MenuBoxDisplay.Multi == this.displayType)
                    {
                        //go to layer 0
                        this.slotBox.RequestFocus();
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayType)
                    {
                        //go to layer 0
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                        this.slotBox.RequestFocus();
                    }
                }
            }
        }

        /// <summary>
        /// An input was accepted.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <param name="index">Index of the input.</param>
        public virtual void InputAccepted(IUIBox origin, int index)
        {
            // Only a valid slot button position is handled; out-of-range accepts fall through to
            // the other boxes' checks.
            if (this.slotBox == origin && this.slotChoice != null && index >= 0 && index < this.slotChoice.Count)
            {
                // Accepting a slot other than the selected one first runs the selection logic, so
                // the parent type and type list are set up for the new slot before moving on.
                if (this.currentSlot != index)
                {
                    //execute the default selected first, then update the scrolling
                    this.InputSelected(origin, index);
                }
                this.currentSlot = index;

                // -1 in slotAction marks the back button; Cancel on the slot box closes the
                // screen.
                if (this.slotAction[this.currentSlot] == -1)
                {
                    //back
                    this.Cancel(this.slotBox);
                }
                else
                {
                    // The next layer is the type box in UIBox type mode, otherwise the list box.
                    // How it is reached depends on displayType.
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        //next is types
                        if (MenuBoxDisplay.Same == this.displayType)
                        {
                            //move slot box to layer 1
                            this.typeBox = this.slotBox;
                            this.slotBox = null;
                            // Same: the slot box instance becomes the type box and is refilled
                            // with types, focused.
                            this.ShowTypes(true);

                        }
                        else if (MenuBoxDisplay.One == this.displayType)
                        {
                            //go to layer 1
                            this.slotBox.Close();
                        }
                        else if (MenuBoxDisplay.Multi == this.displayType)
                        {
                            //go to layer 1
                            this.typeBox.RequestFocus();
                        }
                        else if (MenuBoxDisplay.Sequence == this.displayType)
                        {
                            // Sequence: the type box is created or refreshed now and opened
                            // focused; it was kept closed until this accept.
                            this.ShowTypes(true);
                        }
                    }
                    else
                    {
                        //next is list
                        if (MenuBoxDisplay.Same == this.displayType)
                        {
                            //move the box from layer 0 to layer 1
                            this.listBox = this.slotBox;
                            this.slotBox = null;
                            this.ShowList(true);
                        }
                        else if (MenuBoxDisplay.One == this.displayType)
                        {
                            // One: the slot box closes, and BoxClosed opens the list when the box
                            // reports a Default close.
                            this.slotBox.Close();
                        }
                        else if (MenuBoxDisplay.Multi == this.displayType)
                        {
                            this.listBox.RequestFocus();
                        }
                        else if (MenuBoxDisplay.Sequence == this.displayType)
                        {
                            this.ShowList(true);
                        }
                    }
                }
            }
            else if (this.typeBox == origin && this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
            {
                if (this.currentType != index)
                {
                    //execute the default selected first, then update the scrolling
                    this.InputSelected(origin, index);
                }
                this.currentType = index;

                // A null type at the selected index belongs to the back button added by
                // typeBackButton.
                if (this.Types[this.currentType] == null)
                {
                    //back
                    this.Cancel(this.typeBox);
                }
                else
                {
                    MultiSlotMenuItem slot = this.GetCurrentSlot();
                    // If the slot's settings show sub types for the chosen type, the type box is
                    // refilled with the next layer instead of opening the list. The cursor goes to
                    // the index remembered for the current parent type, otherwise 0.
                    if (slot != null && slot.settings.CheckShowSubTypes(this) == true)
                    {
                        //sub types  
                        if (this.CurrentParentType != null
                            && this.lastTypeSelection.ContainsKey(this.CurrentParentType) == true)
                        {
                            this.currentType = this.lastTypeSelection[this.CurrentParentType];
                        }
                        else
                        {
                            this.currentType = 0;
                        }
                        this.ShowTypes(true);
                    }
                    else
                    {
                        //next is list
                        if (MenuBoxDisplay.Same == this.displayList)
                        {
                            //move the box from layer 1 to layer 2
                            this.listBox = this.typeBox;
                            this.typeBox = null;
                            // Same list display: the type box instance becomes the list box and is
                            // refilled with content, focused.
                            this.ShowList(true);
                        }
                        else if (MenuBoxDisplay.One == this.displayList)
                        {
                            //go to layer 2 
                            this.typeBox.Close();
                        }
                        else if (MenuBoxDisplay.Multi == this.displayList)
                        {
                            //go to layer 2
                            this.listBox.RequestFocus();
                        }
                        else if (MenuBoxDisplay.Sequence == this.displayList)
                        {
                            // Sequence: the list box is created or refreshed now and opened
                            // focused.
                            this.ShowList(true);
                        }
                    }
                }
            }
            else if (this.listBox == origin && this.listChoice != null && index >= 0 && index < this.listChoice.Count)
            {
                // The accepted row leads to back (-1), the unequip button (-2), unequipping the
                // equipped row, or equipping the row's content.
                this.currentListContent = index;
                //next box
                bool hideBoxes = false;

                // Null content marks the back and unequip rows, which listAction tells apart.
                if(this.listItems[this.currentListContent] == null)
                {
                    if(this.listAction[this.currentListContent] == -1)
                    {
                        //back
                        this.Cancel(this.listBox);
                    }
                    else if(this.listAction[this.currentListContent] == -2)
                    {
                        MultiSlotMenuItem slot = this.GetCurrentSlot();
                        if(slot != null)
                        {
                            slot.settings.Unequip(this);
                        }
                        // The unequip button returns to the slots only when unequipBack is set;
                        // otherwise the list stays where it is.
                        if (this.unequipBack == true)
                        {
                            hideBoxes = true;
                        }
                    }
                }
                else if(this.listItems[this.currentListContent] != null)
                {
                    // Accepting the equipped row unequips it, so that row works as a toggle.
                    // Example: with equippedIndex 3, accepting row 3 unequips, and accepting row 4
                    // equips row 4's content.
                    if(this.equippedIndex == this.currentListContent)
                    {
                        MultiSlotMenuItem slot = this.GetCurrentSlot();
                        if(slot != null)
                        {
                            slot.settings.Unequip(this);
                        }
                        if(this.unequipBack == true)
                        {
                            hideBoxes = true;
                        }
                    }
                    else
                    {
                        MultiSlotMenuItem slot = this.GetCurrentSlot();
                        if(slot != null)
                        {
                            slot.settings.Equip(this, this.listItems[this.currentListContent]);
                        }
                        if(this.equipBack == true)
                        {
                            hideBoxes = true;
                        }
                    }
                }

                // Returning to the slot box: the boxes are handed back or closed depending on the
                // modes, then ShowSlots rebuilds the slot buttons so they show the change, and the
                // slot box gets focus.
                if (hideBoxes == true)
                {
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        // With both Same settings all three layers share one box, so it goes
                        // straight back into slotBox.
                        if (MenuBoxDisplay.Same == this.displayType && MenuBoxDisplay.Same == this.displayList)
                        {
                            //back to slot box (same as showing types and new layer contents)
                            this.slotBox = this.listBox;
                            this.listBox = null;
                        }
                        else if (MenuBoxDisplay.Multi == this.displayType)
                        {
                            // Multi slot display with a Same list: the shared box returns to the
                            // type layer and is refilled with types before the slots are focused
                            // below.
                            if (MenuBoxDisplay.Same == this.displayList)
                            {
                                //move the box from layer 2 to layer 1
                                this.typeBox = this.listBox;
                                this.listBox = null;

                                //new layer 2
                                this.ShowTypes(true);
                            }
                            else if (MenuBoxDisplay.One == this.displayList)
                            {
                                //go to layer 1
                                this.ShowTypes(true);
                            }
                            else if (MenuBoxDisplay.Sequence == this.displayList)
                            {
                                // Sequence list: only the list closes; the type box stays open
                                // next to the slots.
                                this.listBox.Close(MenuScreen.ClosingInfo.None);
                            }
                        }
                        else
                        {
                            // Remaining slot modes close the list (unless the list display is
                            // Multi) and the type box with None, so BoxClosed opens no other
                            // layer.
                            if(MenuBoxDisplay.Multi != this.displayList && UIBoxSetting.IsActive(this.listBox) == true)
                            {
                                //go to layer 0
                                this.listBox.Close(MenuScreen.ClosingInfo.None);
                            }

                            if(UIBoxSetting.IsActive(this.typeBox) == true)
                            {
                                //go to layer 0
                                this.typeBox.Close(MenuScreen.ClosingInfo.None);
                            }
                        }
                    }
                    else
                    {
                        // Without a type box, the list either gives its shared box back to the
                        // slot layer or closes, unless the slot display is Multi.
                        if (MenuBoxDisplay.Same == this.displayType)
                        {
                            //back to slot box (same as showing types and new layer contents)
                            this.slotBox = this.listBox;
                            this.listBox = null;
                        }
                        else if (MenuBoxDisplay.Multi != this.displayType && UIBoxSetting.IsActive(this.listBox) == true)
                        {
                            //go to layer 0
                            this.listBox.Close(MenuScreen.ClosingInfo.None);
                        }
                    }

                    // ShowSlots reuses or recreates the slot box and refills it; RequestFocus then
                    // moves focus there.
                    this.ShowSlots();
                    this.slotBox.RequestFocus();
                }
            }
        }

        /// <summary>
        /// An input was selected.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <param name="index">Index of the input.</param>
        public virtual void InputSelected(IUIBox origin, int index)
        {
            if (this.slotBox == origin)
            {
                // Selecting a slot sets the start parent type for its types and builds the type
                // list before the next boxes are refreshed.
                this.currentSlot = index;
                // The description and preview are only reset while this box has focus, so calls
                // from ShowSlots on an unfocused box leave the shown description alone.
                if (origin.IsFocused == true)
                {
                    ORK.Game.Previews.Preview = null;
                    this.ShowDescription(origin);
                }

                MultiSlotMenuItem item = this.GetCurrentSlot();
                if (item != null)
                {
                    item.settings.SetStartParentType(this);
                }
                this.CreateTypeList();

                // Multi shows the next box alongside, unfocused. Sequence only updates a next box
                // that is already open.
                if (MenuBoxDisplay.Multi == this.displayType)
                {
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        this.ShowTypes(false);
                    }
                    else
                    {
                        this.ShowList(false);
                    }
                }
                else if (MenuBoxDisplay.Sequence == this.displayType)
                {
                    if (MenuTypeDisplay.UIBox == this.typeDisplay)
                    {
                        if (UIBoxSetting.IsActive(this.typeBox) == true)
                        {
                            this.ShowTypes(false);
                        }
                    }
                    else
                    {
                        if (UIBoxSetting.IsActive(this.listBox) == true)
                        {
                            this.ShowList(false);
                        }
                    }
                }
            }
            else if (this.typeBox == origin)
            {
                this.currentType = index;
                if (origin.IsFocused == true)
                {
                    ORK.Game.Previews.Preview = null;
                    this.ShowDescription(origin);
                }
                //remember selection
                if (this.CurrentParentType != null)
                {
                    // Stored per parent type so that sub type navigation and Cancel can restore
                    // this index.
                    this.lastTypeSelection[this.CurrentParentType] = this.currentType;
                }

                // Multi rebuilds the list for the selected type right away; Sequence only rebuilds
                // a list box that is already open.
                if (MenuBoxDisplay.Multi == this.displayList)
                {
                    this.ShowList(false);
                }
                else if (MenuBoxDisplay.Sequence == this.displayList)
                {
                    if (UIBoxSetting.IsActive(this.listBox) == true)
                    {
                        this.ShowList(false);
                    }
                }
            }
            else if (this.listBox == origin)
            {
                this.currentListContent = index;
                // The description, new-content mark and preview are updated only while the list
                // box has focus.
                if (origin.IsFocused == true)
                {
                    this.ShowDescription(origin);
                    //unmark selection
                    this.UnmarkSelection();
                    this.ShowPreview();
                }
            }
        }

        /// <summary>
        /// A tab was selected. Also called when accepted.
        /// </summary>
        /// <param name="origin">Box container.</param>
        /// <param name="index">Index of the input.</param>
        public virtual void TabAccepted(IUIBox origin, int index)
        {
            // Tabs live on the list box; the tab index is taken as currentType and the list is
            // rebuilt unfocused.
            if (this.listBox == origin)
            {
                this.currentType = index;
                this.ShowList(false);
            }
        }
        #endregion

        #region Descriptions, Previews, etc.
        /// <summary>
        /// Shows the preview.
        /// </summary>
        protected virtual void ShowPreview()
        {
            // A preview needs both a current slot and a valid row; otherwise any shown preview is
            // cleared.
            MultiSlotMenuItem slot = this.GetCurrentSlot();
            if (slot != null && this.listItems != null
                && this.currentListContent >= 0 && this.currentListContent < this.listItems.Count)
            {
                // A row counts as equipped if it is the equipped row and its button is active, or
                // if it is the unequip button (action -2). Example: with the unequip button first
                // and equippedIndex 2, row 0 always counts and row 2 counts while its button is
                // active.
                bool isEquipped = (this.equippedIndex == this.currentListContent
                                   && this.listChoice[this.currentListContent].IsActive == true)
                    || this.listAction[this.currentListContent] == -2; // unequip button's content

                ORK.Game.Previews.Preview = slot.settings.GetPreview(this, this.listBox,
                                                                     this.listItems[this.currentListContent],
                                                                     isEquipped, this.dragListContent.enableTooltip);
            }
            else
            {
                ORK.Game.Previews.Preview = null;
            }
        }
        
        /// <summary>
        /// Drop content on object/character/etc.
        /// </summary>
        /// <param name="target">The object the drag dropped on.</param>
        /// <param name="drag">The drag information.</param>
        /// <returns>Returns true if drop was usable.</returns>
        public virtual bool DroppedOnObject(object target, DragInfo drag)
        {
            // Only shortcut drags onto something that resolves to a combatant are handled; UseOn
            // decides whether the content applies.
            Combatant combatant = target.ToCombatant();
            //check combatant
            if (combatant != null && drag != null && drag.Content is DragShortcutWrapper)
            {
                DragShortcutWrapper drop = (DragShortcutWrapper)drag.Content;

                if (drop.UseOn(combatant, true) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drop content on world.
        /// </summary>
        /// <param name="position">The position the drag dropped at.</param>
        /// <param name="drag">The drag information.</param>
        /// <returns>Returns true if drop was usable.</returns>
        public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
        {
            // Drops into the world are never used by this part.
            return false;
        }

        /// <summary>
        /// The drop zone received a drop.
        /// </summary>
        /// <param name="origin">The UI box of the drop zone.</param>
        /// <param name="index">The index of the drop zone in the box.</param>
        /// <param name="drag">The drag information.</param>
        /// <returns>Returns true if drop was used.</returns>
        public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
        {
            //check if shortcut
            if (drag != null && drag.Content is DragShortcutWrapper)
            {
                DragShortcutWrapper drop = (DragShortcutWrapper)drag.Content;
                
                // Dragging from the list onto a slot equips the dragged shortcut. By default only
                // the current slot accepts it (see dragListDropOnCurrentSlot).
                if (this.slotBox == origin && drag.UIOrigin == this.listBox
                    && (index == this.currentSlot || this.dragListDropOnCurrentSlot == false))
                {
                    MultiSlotMenuItem slot = this.GetSlot(index);
                    if (slot != null)
                    {
                        // After equipping, the slot box cursor and currentSlot move to the target
                        // slot, Sequence layers close, and focus returns to the slots.
                        slot.settings.Equip(this, drop.Shortcut);
                        //focus box
                        this.slotBox.SelectedIndex = index;
                        this.currentSlot = index;
                        if (MenuBoxDisplay.Sequence == this.displayType)
                        {
                            if (UIBoxSetting.IsActive(this.typeBox) == true)
                            {
                                this.typeBox.Close(MenuScreen.ClosingInfo.None);
                            }
                            if (UIBoxSetting.IsActive(this.listBox) == true)
                            {
                                this.listBox.Close(MenuScreen.ClosingInfo.None);
                            }
                        }

                        // In Sequence list mode an open list box is closed as well, even when the
                        // slot display isn't Sequence.
                        if (MenuTypeDisplay.UIBox == this.typeDisplay
                            && MenuBoxDisplay.Sequence == this.displayList
                            && UIBoxSetting.IsActive(this.listBox) == true)
                        {
                            this.listBox.Close(MenuScreen.ClosingInfo.None);
                        }

                        this.slotBox.RequestFocus();

                        return true;
                    }
                }
                else if (drop.User != null && drag.UIOrigin == this.slotBox
                    && (this.typeBox == origin || this.listBox == origin))
                {
                    // Dragging from the slot box onto the type or list box: drag.Index is the slot
                    // button position the drag started from, and that slot is unequipped.
                    MultiSlotMenuItem slot = this.GetSlot(drag.Index);
                    if (slot != null)
                    {
                        slot.settings.Unequip(this);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Show the description.
        /// </summary>
        /// <param name="origin">Container.</param>
        protected virtual void ShowDescription(IUIBox origin)
        {
            if (this.slotBox == origin)
            {
                if (this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
                {
                    // Slot descriptions combine the slot button with the content equipped in that
                    // slot.
                    this.screen.ShowDescription(this.slotChoice[this.currentSlot],
                                                this.GetSlotEquippedShortcut(), this.slotBox);
                }
                else
                {
                    // An out-of-range slot position clears the description.
                    this.screen.ShowDescription(null, null, null);
                }
            }
            else if (this.typeBox == origin)
            {
                if (this.typeChoice != null && this.currentType >= 0 && this.currentType < this.typeChoice.Count)
                {
                    // Type descriptions use the content that GetDescriptionContent returns for the
                    // index.
                    this.screen.ShowDescription(this.typeChoice[this.currentType],
                                                this.GetDescriptionContent(this.currentType), this.typeBox);
                }
                else
                {
                    this.screen.ShowDescription(null, null, null);
                }
            }
            else if (this.listBox == origin)
            {
                if (this.listChoice != null && this.currentListContent >= 0
                    && this.currentListContent < this.listChoice.Count)
                {
                    // List descriptions use the row's shortcut, which is null for back and unequip
                    // rows.
                    this.screen.ShowDescription(this.listChoice[this.currentListContent],
                                                this.listItems[this.currentListContent], this.listBox);
                }
                else
                {
                    this.screen.ShowDescription(null, null, null);
                }
            }

            // The comparison is refreshed after every description, whichever box asked for it.
            this.ShowComparison();
        }

        /// <summary>
        /// Show the description of the first selection.
        /// </summary>
        /// <returns>Returns false if no description was shown..</returns>
        public override bool ShowFirstDescription()
        {
            // Only the focused box's description is shown, checked in the order slot, type, list.
            if (this.slotBox != null
                && this.slotBox.IsFocused == true
                && this.slotChoice != null
                && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
            {
                this.ShowDescription(this.slotBox);
                return true;
            }
            else if (this.typeBox != null
                && this.typeBox.IsFocused == true
                && this.typeChoice != null
                && this.currentType >= 0 && this.currentType < this.typeChoice.Count)
            {
                this.ShowDescription(this.typeBox);
                return true;
            }
            else if (this.listBox != null
                && this.listBox.IsFocused == true
                && this.listChoice != null
                && this.currentListContent >= 0 && this.currentListContent < this.listChoice.Count)
            {
                this.ShowDescription(this.listBox);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Show the comparison content.
        /// </summary>
        protected virtual void ShowComparison()
        {
            MultiSlotMenuItem slot = this.GetCurrentSlot();
            // Compares the slot's current content with the selected list row. The selected side is
            // only set while the list box is active and the row has content, so back and unequip
            // rows compare against null.
            IContent cmp = slot != null ? slot.settings.GetComparisonContent(this) : null;
            IContent sel = null;
            if (UIBoxSetting.IsActive(this.listBox) == true
                && this.listItems != null
                && this.currentListContent >= 0 && currentListContent < this.listItems.Count)
            {
                sel = this.listItems[this.currentListContent] != null
                    ? this.listItems[this.currentListContent].GetDrag(this.screen.Combatant) : null;
            }
            this.screen.ShowComparison(cmp, sel);
        }
        #endregion

        #region Content update
        /// <summary>
        /// Update the content choices.
        /// </summary>
        protected virtual void CreateSlotChoices()
        {
            this.slotChoice = new List<UIButtonInputContent>();
            this.slotAction = new List<int>();
            
            // Without a combatant both lists stay empty, and no back button is added either.
            if (this.screen.Combatant != null)
            {
                for(int i = 0; i < this.slotItem.Length; ++i)
                {
                    // The empty and unavailable layouts fall back to the default layout when they
                    // aren't enabled.
                    if (this.slotItem[i].GetSlotContent(this, this.slotChoice, this.slotContentLayout,
                                                        this.useEmptyLayout == true ? this.emptySlotContentLayout : this.slotContentLayout,
                                                        this.useUnavailableLayout == true ? this.unavailableSlotContentLayout : this.slotContentLayout,
                                                        this.dragSlot, this.slotPortrait) == true)
                    {
                        // i is added only when a button was added, which keeps slotAction parallel
                        // to slotChoice.
                        this.slotAction.Add(i);
                    }
                }

                this.slotBackButton.AddButton(this.slotChoice, this.slotAction);
            }
        }
        
        /// <summary>
        /// Update the type list content.
        /// </summary>
        protected virtual void CreateTypeList()
        {
            MultiSlotMenuItem slot = this.GetCurrentSlot();
            if (slot != null)
            {
                // The slot builds its own types; the flag tells it whether the types have their
                // own box.
                slot.settings.CreateTypeList(this, MenuTypeDisplay.UIBox == this.typeDisplay);
            }
        }


        /// <summary>
        /// Update the type content choices.
        /// </summary>
        protected virtual void CreateTypeChoices()
        {
            this.typeChoice = new List<UIButtonInputContent>();
            
            if (this.screen.Combatant != null)
            {
                // The type list is rebuilt first, so GetTypeContent and the back button work on
                // the current types.
                this.CreateTypeList();
                
                MultiSlotMenuItem slot = this.GetCurrentSlot();
                if (slot != null)
                {
                    slot.GetTypeContent(this,this.typeChoice, this.typeContentLayout, 
                                        this.useNewTypeContentLayout, 
                                        this.useNewTypeContentLayout == true ? this.newTypeContentLayout : this.typeContentLayout,
                                        this.typeDisplay);
                }

                // Only UIBox mode gets a back button among the types; Tabs and Merged never do.
                if(MenuTypeDisplay.UIBox == this.typeDisplay)
                {
                    this.typeBackButton.AddButton(this.typeChoice, this.Types);
                }
            }
        }

        /// <summary>
        /// Update the list content choices.
        /// </summary>
        protected virtual void CreateListChoices()
        {
            // All list state is reset together, so listChoice, listAction, listItems and
            // equippedIndex never point into an older list.
            this.listItems.Clear();
            this.listChoice = new List<UIButtonInputContent>();
            this.listAction = new List<int>();
            this.equippedIndex = -1;

            if (this.screen.Combatant != null)
            {
                // Tab buttons come from typeChoice, so in Tabs mode the type choices are rebuilt
                // together with the list.
                if (MenuTypeDisplay.Tabs == this.typeDisplay)
                {
                    this.CreateTypeChoices();
                }

                MultiSlotMenuItem slot = this.GetCurrentSlot();
                if (slot != null)
                {
                    // equippedIndex is passed by reference: the slot sets it to the equipped row,
                    // or it stays -1.
                    slot.GetListContent(this, this.listChoice, this.listItems, this.listAction,
                                        this.contentLayout, 
                                        this.useNewContentLayout == true ? this.newContentLayout : this.contentLayout,
                                        this.dragListContent, this.listPortrait, this.typeDisplay, this.contentSorter,
                                        this.addEquipped, this.equippedHighlightColor, ref this.equippedIndex);
                }

                if (this.unequipBeforeBack == true)
                {
                    if (this.listBackButton.First == true)
                    {
                        this.listChoice.Insert(0, this.listBackButton.GetButton());
                        this.listAction.Insert(0, -1);
                        this.listItems.Insert(0, null);

                        // Each insertion at the front shifts the equipped row down by one.
                        // Example: equipped at 2 with back and unequip both first gives 4.
                        // Appended buttons leave it unchanged.
                        if (this.equippedIndex >= 0)
                        {
                            ++this.equippedIndex;
                        }
                    }
                    if (this.unequipButton.UnequipFirst == true)
                    {
                        this.listChoice.Insert(0, this.GetUnequipButton());
                        this.listAction.Insert(0, -2);
                        this.listItems.Insert(0, null);

                        if (this.equippedIndex >= 0)
                        {
                            ++this.equippedIndex;
                        }
                    }
                    if (this.unequipButton.UnequipLast == true)
                    {
                        this.listChoice.Add(this.GetUnequipButton());
                        this.listAction.Add(-2);
                        this.listItems.Add(null);
                    }
                    if (this.listBackButton.Last == true)
                    {
                        this.listChoice.Add(this.listBackButton.GetButton());
                        this.listAction.Add(-1);
                        this.listItems.Add(null);
                    }
                }
                else
                {
                    if (this.unequipButton.UnequipFirst == true)
                    {
                        this.listChoice.Insert(0, this.GetUnequipButton());
                        this.listAction.Insert(0, -2);
                        this.listItems.Insert(0, null);

                        if (this.equippedIndex >= 0)
                        {
                            ++this.equippedIndex;
                        }
                    }
                    if (this.listBackButton.First == true)
                    {
                        this.listChoice.Insert(0, this.listBackButton.GetButton());
                        this.listAction.Insert(0, -1);
                        this.listItems.Insert(0, null);

                        if (this.equippedIndex >= 0)
                        {
                            ++this.equippedIndex;
                        }
                    }
                    if (this.listBackButton.Last == true)
                    {
                        this.listChoice.Add(this.listBackButton.GetButton());
                        this.listAction.Add(-1);
                        this.listItems.Add(null);
                    }
                    if (this.unequipButton.UnequipLast == true)
                    {
                        this.listChoice.Add(this.GetUnequipButton());
                        this.listAction.Add(-2);
                        this.listItems.Add(null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unequip button.
        /// </summary>
        /// <returns>Returns the unequip button.</returns>
        protected virtual UIButtonInputContent GetUnequipButton()
        {
            UIButtonInputContent button = this.unequipButton.GetButton();
            // Active only while the current slot has something equipped.
            button.IsActive = this.GetSlotEquippedShortcut() != null;
            return button;
        }

        /// <summary>
        /// Get the equipped shortcut of the current slot.
        /// </summary>
        /// <returns>Returns the shortcut or null.</returns>
        protected virtual IShortcut GetSlotEquippedShortcut()
        {
            MultiSlotMenuItem slot = this.GetCurrentSlot();
            if (slot != null)
            {
                return slot.settings.GetEquipped(this);
            }
            return null;
        }
        #endregion

        #region Refresh, Show, Events, etc.
        /// <summary>
        /// Refresh the menu part.
        /// </summary>
        public override void Refresh()
        {
            // The pending refresh flag is cleared first, then every active box is rebuilt in place
            // without taking focus.
            this.markRefresh = false;
            if (UIBoxSetting.IsActive(this.slotBox) == true)
            {
                this.ShowSlots();
            }
            if (UIBoxSetting.IsActive(this.typeBox) == true)
            {
                this.ShowTypes(false);
            }
            else
            {
                // Without an open type box the type choices are still rebuilt, so typeChoice and
                // the type list stay current for the type change keys.
                this.CreateTypeChoices();
            }
            if (UIBoxSetting.IsActive(this.listBox) == true)
            {
                this.ShowList(false);
            }
        }

        /// <summary>
        /// Show the element.
        /// </summary>
        /// <param name="s">The screen this part is running on.</param>
        public override void Show(MenuScreen s)
        {
            this.screen = s;
            // Box sharing is resolved once by reassigning the layout fields. With a Same list the
            // type box uses the list layout, and with Same slots the slot box uses the type
            // layout, which may already be the list layout.
            if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.Same == this.displayList)
            {
                //same box (ignore the other setting then)
                this.typeUIBox = this.listUIBox;
            }
            if (MenuBoxDisplay.Same == this.displayType)
            {
                //use the type box
                this.slotUIBox = this.typeUIBox;
            }
            // Six handlers are added here; Close and ChangeCombatant remove exactly these.
            this.screen.Combatant.Events.Changed += this.CombatantChanged;
            this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
            this.screen.Combatant.Events.EquipmentChanged += this.CombatantChanged;
            this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
            this.screen.Combatant.Events.AbilitiesChangedSimple += this.MarkRefresh;
            this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
            this.Show();
        }

        /// <summary>
        /// Combatant was changed for this part.
        /// </summary>
        /// <param name="old">The old combatant instance.</param>
        public override void ChangeCombatant(Combatant old)
        {
            // Moves all six handlers from the old combatant to the current one, then marks the
            // part for refresh so the boxes show the new combatant's slots.
            old.Events.Changed -= this.CombatantChanged;
            old.Events.AIChanged -= this.CombatantChanged;
            old.Events.EquipmentChanged -= this.CombatantChanged;
            old.Events.ClassChangedSimple -= this.MarkRefresh;
            old.Events.AbilitiesChangedSimple -= this.MarkRefresh;
            old.Inventory.Changed -= this.MarkRefresh;
            this.screen.Combatant.Events.Changed += this.CombatantChanged;
            this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
            this.screen.Combatant.Events.EquipmentChanged += this.CombatantChanged;
            this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
            this.screen.Combatant.Events.AbilitiesChangedSimple += this.MarkRefresh;
            this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
            this.MarkRefresh();
        }

        /// <summary>
        /// Combatant data was changed.
        /// </summary>
        /// <param name="c">The combatant that was changed.</param>
        public virtual void CombatantChanged(Combatant c)
        {
            this.MarkRefresh();
        }
                
        /// <summary>
        /// Reset the part's input selections.
        /// </summary>
        public override void ResetSelection()
        {
            //just the first values
            this.currentSlot = 0;
            // Every index goes back to the first entry and the remembered type selections are
            // dropped.
            this.currentType = 0;
            this.currentListContent = 0;
            this.lastTypeSelection.Clear();
        }

        /// <summary>
        /// Show the part (without events etc.).
        /// </summary>
        public void Show()
        {
            // Blocks the data change check in FocusGained while the slots open, and clears the
            // block once ShowSlots returns.
            this.blockMarkRefresh = true;
            //reset sel
            if (this.screen.RememberSelection == false)
            {
                //just the first values
                this.currentSlot = 0;
                // Selections reset only when the screen doesn't remember them.
                this.currentType = 0;
                this.currentListContent = 0;
                this.lastTypeSelection.Clear();
            }

            //show slots
            this.ShowSlots();
            this.blockMarkRefresh = false;
        }

        /// <summary>
        /// Show the equipment slots.
        /// </summary>
        protected void ShowSlots()
        {
            // The slot choices are built before the box is touched, since the index limit and
            // inputs below depend on them.
            this.CreateSlotChoices();

            // A closing or closed box can't be reused, so a new one is created from the slot
            // layout.
            if (this.slotBox == null || this.slotBox.IsClosingOrClosed == true)
            {
                this.slotBox = this.slotUIBox.Create();
                if (this.slotBox != null)
                {
                    // Setting Control routes the box's callbacks to this part.
                    this.slotBox.Control = this;
                    this.slotBox.InPause = this.screen.pauseGame;
                }
            }
            if(this.slotBox != null)
            {
                // Limit is given the range 0 to the last slot button, so a remembered position can
                // follow a shorter slot list.
                this.currentSlot.Limit(0, this.slotChoice.Count - 1);
                this.slotBox.SchematicContext = this.screen.Combatant;
                this.slotBox.SetContent(this.useSlotTitle == true ? this.screen.GetUserContent(this.slotTitle.GetContent()) : null,
                    this.screen.GetUserContent(this.slotMessage.GetContent()));
                this.slotBox.SetHeaderContent(this.slotHeaders.GetContent());
                this.slotPortrait.SetBoxPortrait(this.slotBox, this.screen.Combatant);
                this.slotBox.SetInputs(this.slotChoice);
                //next line
                this.slotBox.SelectInput(this.currentSlot, false);
                this.slotBox.Open();

                // When the slot box has focus right after opening, Sequence layers are closed as
                // in FocusGained. InputSelected then updates the later boxes for the selected
                // slot.
                if (this.slotBox.IsFocused == true)
                {
                    if (MenuBoxDisplay.Sequence == this.displayType)
                    {
                        if (UIBoxSetting.IsActive(this.typeBox) == true)
                        {
                            this.typeBox.Close(MenuScreen.ClosingInfo.None);
                        }
                        if (UIBoxSetting.IsActive(this.listBox) == true)
                        {
                            this.listBox.Close(MenuScreen.ClosingInfo.None);
                        }
                    }
                    // With types in their own box and Sequence list mode, a list left open from
                    // before is closed too.
                    if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.Sequence == this.displayList
                        && UIBoxSetting.IsActive(this.listBox) == true)
                    {
                        this.listBox.Close(MenuScreen.ClosingInfo.None);
                    }
                }

                //update slot box state
                this.InputSelected(this.slotBox, this.currentSlot);
            }
        }

        /// <summary>
        /// Show the types.
        /// </summary>
        /// <param name="openFocused">Open the types focused.</param>
        protected void ShowTypes(bool openFocused)
        {
            this.CreateTypeChoices();

            if (this.typeBox == null || this.typeBox.IsClosingOrClosed == true)
            {
                this.typeBox = this.typeUIBox.Create();
                if (this.typeBox != null)
                {
                    this.typeBox.Control = this;
                    this.typeBox.InPause = this.screen.pauseGame;
                    // FocusOnOpen is only set on a newly created box; a reused box keeps its
                    // earlier setting.
                    this.typeBox.FocusOnOpen = openFocused;
                }
            }
            if (this.typeBox != null)
            {
                // Limit is given the range 0 to the last type button for the new type list.
                this.currentType.Limit(0, this.typeChoice.Count - 1);
                this.typeBox.SchematicContext = this.screen.Combatant;

                UIContent title = this.useTypeTitle == true ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null;
                UIContent message = this.screen.GetUserContent(this.typeMessage.GetContent());
                
                MultiSlotMenuItem slot = this.GetCurrentSlot();
                if(slot != null)
                {
                    // The slot settings fill the slot placeholders in both title and message.
                    // Without a slot, ReplaceContent is called with null content instead.
                    slot.settings.ReplaceSlotContent(title, message);
                }
                else
                {
                    if(title != null)
                    {
                        title.ReplaceContent(null);
                    }
                    message.ReplaceContent(null);
                }

                this.typeBox.SetContent(title, message);
                this.typeBox.SetHeaderContent(this.typeHeaders.GetContent());
                this.typeBox.SetInputs(this.typeChoice);
                //next line
                this.typeBox.SelectInput(this.currentType, false);
                this.typeBox.Open();

                //update type box state
                this.InputSelected(this.typeBox, this.currentType);
            }
        }
        
        /// <summary>
        /// Show the equipment content.
        /// </summary>
        protected void ShowList(bool openFocused)
        {
            this.CreateListChoices();

            if (this.listBox == null || this.listBox.IsClosingOrClosed == true)
            {
                this.listBox = this.listUIBox.Create();
                if (this.listBox != null)
                {
                    this.listBox.Control = this;
                    this.listBox.InPause = this.screen.pauseGame;
                    // As with the type box, FocusOnOpen only applies to a box created here.
                    this.listBox.FocusOnOpen = openFocused;
                }
            }

            if (this.listBox != null)
            {
                if (this.listChoice == null)
                {
                    //fix issue if no items are available in the list (not possible...but being prepared)
                    this.currentListContent = 0;
                }
                else
                {
                    // Limit is given the range 0 to the last list row after the back and unequip
                    // buttons were added.
                    this.currentListContent.Limit(0, this.listChoice.Count - 1);
                }

                UIContent title = this.useTitle == true ? this.screen.GetUserContent(this.title.GetContent()) : null;
                UIContent message = this.screen.GetUserContent(this.message.GetContent());

                // With a current type and no merged display, the slot settings fill both slot and
                // type placeholders.
                if (this.CurrentType != null && !(MenuTypeDisplay.Merged == this.typeDisplay))
                {
                    MultiSlotMenuItem slot = this.GetCurrentSlot();
                    if (slot != null)
                    {
                        slot.settings.ReplaceSlotContent(title, message);
                        slot.settings.ReplaceTypeContent(this, title, message);
                    }
                    else
                    {
                        // Without a slot, all slot and type placeholders in title and message are
                        // replaced with null content.
                        if(this.useTitle == true)
                        {
                            title.ReplaceContent(null, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
                                "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
                        }
                        message.ReplaceContent(null, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
                                "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
                    }
                }
                else
                {
                    // Merged or no current type: slot placeholders come from the slot, and the
                    // type placeholders get no type data.
                    MultiSlotMenuItem slot = this.GetCurrentSlot();
                    if (slot != null)
                    {
                        slot.settings.ReplaceSlotContent(title, message);
                        if (this.useTitle == true)
                        {
                            title.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
                                "", "", "", "", "");
                        }
                        message.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
                                "", "", "", "", "");
                    }
                    else
                    {
                        if (this.useTitle == true)
                        {
                            title.ReplaceContent(null, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
                                "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
                        }
                        message.ReplaceContent(null, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
                                "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
                    }
                }

                this.listBox.SchematicContext = this.screen.Combatant;
                this.listBox.SetContent(title, message);
                this.listBox.SetHeaderContent(this.headers.GetContent());
                this.listPortrait.SetBoxPortrait(this.listBox, this.screen.Combatant);
                this.listBox.SetInputs(this.listChoice);
                //next line
                this.listBox.SelectInput(this.currentListContent, false);

                // In Tabs mode the types become tab buttons on the list box, with the tab at
                // currentType selected.
                if (MenuTypeDisplay.Tabs == this.typeDisplay)
                {
                    this.listBox.SetTabButtons(this.typeChoice);
                    this.listBox.SelectTab(this.currentType, false);
                }

                this.listBox.Open();
                // Opening the list focused clears the new-content marks of every row shown.
                if (this.listBox.IsFocused == true)
                {
                    //unmark on open, i.e. add newly viewed
                    this.UnmarkView();
                }

                //update list box state
                this.InputSelected(this.listBox, this.currentListContent);
            }
        }

        /// <summary>
        /// Unmark the currently seen content on the list.
        /// </summary>
        protected void UnmarkView()
        {
            bool changed = false;
            // Every row is checked, and the slot's data is marked changed only once even if
            // several rows were unmarked.
            for(int i = 0; i < this.listItems.Count; ++i)
            {
                MarkNewContent mark = MarkNewContent.GetForShortcut(this.listItems[i]);
                if(mark != null && mark.UnmarkView(this.listItems[i] as IMarkNewContent, null) == true)
                {
                    changed = true;
                }
            }
            if(changed == true)
            {
                MultiSlotMenuItem slot = this.GetCurrentSlot();
                if(slot != null)
                {
                    // false here against true in UnmarkSelection separates a view unmark from a
                    // selection unmark for the slot settings.
                    slot.settings.MarkDataChanged(this, false);
                }
            }
        }

        /// <summary>
        /// Unmark the currently selected content on the list.
        /// </summary>
        protected void UnmarkSelection()
        {
            MultiSlotMenuItem slot = this.GetCurrentSlot();
            // Back and unequip rows hold null content and are skipped.
            if (slot != null
                && this.listItems != null
                    && this.currentListContent >= 0 && this.currentListContent < this.listItems.Count
                        && this.listItems[this.currentListContent] != null)
            {
                MarkNewContent mark = MarkNewContent.GetForShortcut(this.listItems[this.currentListContent]);
                if (mark != null && mark.UnmarkSelection(this.listItems[this.currentListContent] as IMarkNewContent, null) == true)
                {
                    // The slot's data is marked changed only if the selected row actually lost its
                    // mark.
                    slot.settings.MarkDataChanged(this, true);
                }
            }
        }
        #endregion
    }
}
