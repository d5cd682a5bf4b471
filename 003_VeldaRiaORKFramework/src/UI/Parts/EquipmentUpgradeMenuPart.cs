/*
 * Runs a menu screen part that lists equipment and raises its level through up to three UI boxes:
 * an item type box, an equipment box and an upgrade box. Show builds the type list and then opens
 * the type box or the equipment box. ShowTypes, ShowEquipment and ShowDetails each rebuild their
 * choices, fill a box and call InputSelected so the selection state matches the box. The box
 * callbacks (InputAccepted, Cancel, BoxClosed and FocusGained) move focus between the boxes by the
 * two display modes, and a box object is handed to another stage when both stages share one box.
 * Upgrades either run the level upgrade action at once or first build previewed level copies in
 * upgradeLevels, which UseUpgrade writes back into the real equipment. Inventory and equipment
 * change events call MarkRefresh, and Refresh rebuilds every open box.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI.Parts
{
    /// <summary>
    ///     <para>An equipment upgrade menu screen part that allows upgrading equipment's level.</para>
    /// </summary>
    [EditorSettingInfo(name: "Equipment Upgrade", text: "Displays upgradeable equipment (i.e. using upgrade settings for" +
        " level ups).\nThe equipment can be separated by item type.")]
    public class EquipmentUpgradeMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, ISubTypeHandler<ItemTypeAsset, ItemType>
    {
        #region editor
        /// <summary>
        ///     <para>Set the type settings.</para>
        /// </summary>
        [EditorFoldout("Available Item Types", "Define what item types will be displayed in this menu screen.")]
        [EditorEndFoldout]
        public MenuTypeSettings<ItemTypeAsset, ItemType> typeSettings = new MenuTypeSettings<ItemTypeAsset, ItemType>();
        /// <summary>
        ///     <para>Select type display mode.</para>
        /// </summary>
        [EditorHelp("Type Display", "Select how the item types will be displayed:\n" +
            "- None: The types won't be displayed, they can be changed using the type change keys.\n" +
            "- UI Box: The types are displayed in their own UI box.\n" +
            "- Merged: The types are merged together, i.e. no type separation.\n" +
            "- Tabs: The types are displayed as tabs in the equipment box.", "")]
        [EditorFoldout("Type Box Settings", "Define the content and layout of the item type box.")]
        public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
        /// <summary>
        ///     <para>Select display mode.</para>
        /// </summary>
        [EditorHelp("Display Type>Equipment", "Select the box display mode (Type to Equipment):\n" +
            "- Same: Types and equipment use the same UI box.\n" +
            "- One: Only one box will be displayed at a time. Types and equipment use different UI boxes.\n" +
            "- Multi: Multiple boxes are displayed at the same time. Types and equipment use different UI boxes.\n" +
            "- Sequence: Same as 'Multi', but the equipment will only be displayed when a type was selected.", "")]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorDefaultValue(MenuBoxDisplay.Multi)]
        public MenuBoxDisplay display = MenuBoxDisplay.Multi;
        /// <summary>
        ///     <para>Select the ui box to display the type box.</para>
        ///     <para>The user (combatant) of the screen will be the starting object of the box schematic.</para>
        /// </summary>
        [EditorHelp("Type Box", "Select the UI box used to display the item types.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
        [EditorCondition("display", MenuBoxDisplay.Same)]
        [EditorElseCondition]
        [EditorEndCondition]
        public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
        /// <summary>
        ///     <para>Allow going up a type using a back button.</para>
        /// </summary>
        [EditorSeparator]
        public AddBackButton typeBackButton = new AddBackButton();
        /// <summary>
        ///     <para>Show the title in the name box of the used type Ui box.</para>
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
        [EditorSeparator]
        [EditorDefaultValue(false)]
        public bool useTypeTitle = false;
        /// <summary>
        ///     <para>Set the content of the type box's title.</para>
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("useTypeTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("TypeTitle")]
        public Content typeTitle;
        /// <summary>
        ///     <para>Set the content of the title box.</para>
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorEndCondition]
        [EditorLanguageExport("Message")]
        public Content typeMessage = new Content();
        /// <summary>
        ///     <para>Use a different content layout for new item types.</para>
        /// </summary>
        [EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
        [EditorSeparator]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
        public bool useNewTypeContentLayout = false;
        /// <summary>
        ///     <para>Select how the types are displayed.</para>
        /// </summary>
        [EditorFoldout("Type Content Layout", "Define the layout for item type buttons.")]
        [EditorEndFoldout]
        public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
        /// <summary>
        /// Button layout used in place of typeContentLayout for types that have new content.
        /// CreateTypeChoices picks it only when useNewTypeContentLayout is enabled and the
        /// inventory reports new content for that type, or for any listed type in the case of the
        /// all-types entry.
        /// </summary>
        [EditorFoldout("New Type Content Layout", "Define the layout for item type buttons with new content.")]
        [EditorEndFoldout]
        [EditorCondition("useNewTypeContentLayout", true)]
        [EditorEndCondition(2)]
        public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();
        /// <summary>
        ///     <para>Define the headers above the types.</para>
        /// </summary>
        [EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", initialState = false)]
        [EditorEndFoldout(2)]
        [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
        [EditorEndCondition]
        public Headers typeHeaders = new Headers();
        /// <summary>
        ///     <para>Select details display mode.</para>
        /// </summary>
        [EditorHelp("Display Equipment>Upgrade", "Select the box display mode (Equipment to Upgrade):\n" +
            "- Same: Equipment and upgrade infos use the same UI box.\n" +
            "- One: Only one box will be displayed at a time. Equipment and upgrade infos use different UI boxes.\n" +
            "- Multi: Multiple boxes are displayed at the same time. Equipment and upgrade infos use different UI boxes.\n" +
            "- Sequence: Same as 'Multi', but the upgrade infos will only be displayed when a equipment was selected.", "")]
        [EditorFoldout("Equipment Box Settings", "Define the content and layout of the equipment box.")]
        [EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.None)]
        [EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.HUD)]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorDefaultValue(MenuBoxDisplay.Multi)]
        public MenuBoxDisplay displayText = MenuBoxDisplay.Multi;
        /// <summary>
        ///     <para>Select the ui box to display the equipment box.</para>
        ///     <para>The user (combatant) of the screen will be the starting object of the box schematic.</para>
        /// </summary>
        [EditorHelp("Equipment Box", "Select the UI box used to display the equipment.\n" +
            "If 'Same' box display is selected, this box will also display the item types.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
            "The equipment of an input button will be available as selected data via the selected key 'action'.", "")]
        [EditorCondition("displayText", MenuBoxDisplay.Same)]
        [EditorElseCondition]
        [EditorEndCondition]
        public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
        /// <summary>
        ///     <para>Enable a tooltip HUD when selecting an item.</para>
        /// </summary>
        [EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over an equipment menu item.", "")]
        public bool enableEquipmentTooltip = false;
        /// <summary>
        ///     <para>Only show equipment that has an upgrade available (ignoring levelable upgrades).</para>
        /// </summary>
        [EditorHelp("Only Has Upgrade", "Only display equipment that have an upgrade available.")]
        [EditorSeparator]
        public bool onlyHasUpgrade = false;
        /// <summary>
        ///     <para>Add equipment from the user's inventory.</para>
        /// </summary>
        [EditorHelp("Add Inventory", "Add equipment from the user's inventory.")]
        public bool addInventory = true;
        /// <summary>
        ///     <para>Add equipment equipped by the user.</para>
        /// </summary>
        [EditorHelp("Add Equipped", "Add equipment currently equipped by the user.")]
        public bool addEquipped = true;
        /// <summary>
        ///     <para>Add equipment from all group members.</para>
        /// </summary>
        [EditorHelp("Add Equipped Group", "Add equipment currently equipped by the group.")]
        [EditorIndent]
        [EditorCondition("addEquipped", true)]
        [EditorEndCondition]
        public bool addEquippedGroup = true;
        /// <summary>
        ///     <para>Select the portrait type of the equipment ui boxes.</para>
        /// </summary>
        [EditorSeparator]
        public MenuPortraitTypeSelection equipPortrait = new MenuPortraitTypeSelection();
        /// <summary>
        ///     <para>Specify how the equipment needs to be sorted.</para>
        /// </summary>
        [EditorSeparator]
        public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
        /// <summary>
        ///     <para>Allow going up a type using a back button.</para>
        /// </summary>
        [EditorSeparator]
        public AddBackButton backButton = new AddBackButton();
        /// <summary>
        ///     <para>Show the title in the name box of the used equipment Ui box.</para>
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the name box of the used equipment UI box.", "")]
        [EditorSeparator]
        public bool useTitle = false;
        /// <summary>
        ///     <para>Set the content of the equipment box's title.</para>
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("Type Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Title")]
        public Content title;
        /// <summary>
        ///     <para>Set the content of the title box.</para>
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("Type Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("Message")]
        public Content message = new Content();
        /// <summary>
        ///     <para>Use a different content layout for new equipment.</para>
        /// </summary>
        [EditorHelp("Mark New Equipment", "Use a different content layout for new equipment.", "")]
        [EditorSeparator]
        public bool useNewContentLayout = false;
        /// <summary>
        ///     <para>Select how the equipment is displayed.</para>
        /// </summary>
        [EditorFoldout("Content Layout", "Define the layout for equipment buttons.")]
        [EditorEndFoldout]
        public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
        /// <summary>
        /// Button layout used in place of contentLayout for equipment flagged as new content.
        /// CreateEquipChoices picks it only when useNewContentLayout is enabled, so toggling that
        /// flag off makes this layout unused without clearing it.
        /// </summary>
        [EditorFoldout("New Content Layout", "Define the layout for new equipment buttons.")]
        [EditorEndFoldout]
        [EditorCondition("useNewContentLayout", true)]
        [EditorEndCondition]
        public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
        /// <summary>
        ///     <para>Define the headers above the equipment.</para>
        /// </summary>
        [EditorFoldout("Equipment Header Texts", "The header texts displayed above the choices.", initialState = false)]
        [EditorEndFoldout(2)]
        public Headers equipHeaders = new Headers();
        /// <summary>
        ///     <para>Select the upgrade box display mode.</para>
        /// </summary>
        [EditorHelp("Upgrade Box Mode", "Select how the upgrade box is used:\n" +
            "- None: Doesn't display the upgrade box, upgrading is done by accepting an equipment in the equipment box.\n" +
            "- Use: Allows using upgrades.\n" +
            "- Info: Only displays the upgrades's infos (no upgrading possible).\n" +
            "- HUD: Only displays the upgrades's infos, upgrading is done by accepting an equipment in the equipment box.", "")]
        [EditorFoldout("Upgrade Box Settings", "Define the content and layout of the upgrade box.")]
        public MenuDetailsBoxMode upgradeBoxMode = MenuDetailsBoxMode.Use;
        /// <summary>
        ///     <para>Select the ui box to display the selected upgrade's text.</para>
        ///     <para>The user (combatant) of the screen will be the starting object of the box schematic.</para>
        /// </summary>
        [EditorHelp("Upgrade Box", "Select the UI box used to display the a selected upgrade's text.\n" +
            "If 'Same' box display is selected, this box will also display the equipment.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
        [EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.None)]
        [EditorElseCondition]
        public UIBoxLayoutSelection uiBox3 = new UIBoxLayoutSelection();
        /// <summary>
        ///     <para>Close the type box when displaying the upgrade box.</para>
        /// </summary>
        [EditorHelp("Close Type Box", "Close the type box when displaying the upgrade box.", "")]
        [EditorCondition("displayText", MenuBoxDisplay.Same)]
        [EditorCondition("displayText", MenuBoxDisplay.One)]
        [EditorEndCondition]
        [EditorDefaultValue(false)]
        public bool closeTypeBox = false;
        /// <summary>
        ///     <para>Select the portrait type of the upgrade ui box.</para>
        /// </summary>
        [EditorSeparator]
        public MenuPortraitTypeSelection upgradePortrait = new MenuPortraitTypeSelection();
        /// <summary>
        ///     <para>Show the title in the name box of the used equipment Ui box.</para>
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the name box of the used equipment UI box.", "")]
        [EditorSeparator]
        public bool upgradeUseTitle = false;
        /// <summary>
        ///     <para>Set the content of the upgrade box's title.</para>
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("Type Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("upgradeUseTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("UpgradeTitle")]
        public Content upgradeTitle;
        /// <summary>
        ///     <para>Set the content of the text box.</para>
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("Equipment Content:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "User (Combatant):\n" +
            "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
            "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("UpgradeMessage")]
        public ContentWithUIKeyHUD upgradeMessage = new ContentWithUIKeyHUD();
        /// <summary>
        ///     <para>Create a choice when using an upgrade.</para>
        /// </summary>
        [EditorHelp("Use Choice", "Use a choice to upgrade the equipment (or cancel).\n" +
            "If disabled, the 'Ok' and 'Cancel' buttons of the UI box will be used.", "")]
        [EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.Use)]
        public bool useChoice = false;
        /// <summary>
        ///     <para>Allow cancelling the upgrade menu while using upgrade choices.</para>
        /// </summary>
        [EditorSeparator]
        [EditorCondition("useChoice", true)]
        public AddBackButton textBackButton = new AddBackButton();
        /// <summary>
        ///     <para>Enables the level change buttons when using an upgrade.</para>
        /// </summary>
        [EditorHelp("Use Level Change", "Add buttons to change the level of the equipment to preview the changes.\n" +
            "The upgrade will only be finalized when using the upgrade button or the UI box's ok button.\n" +
            "The upgrade display will start at the current level of the equipment.")]
        [EditorSeparator]
        public bool useLevelChangeButtons = false;
        /// <summary>
        ///     <para>If upgrade is available, the user will receive maximum level at once.</para>
        ///     <para>If enabled, the upgrade button will skip all the intermediate level.</para>
        /// </summary>
        [EditorHelp("Upgrade To Max Level", "The equipment will upgrade to the highest level possible " +
            "(depending on upgrade costs).\nIf disabled, the equipment will upgrade one level.")]
        [EditorCondition("useLevelChangeButtons", false)]
        [EditorEndCondition]
        public bool upgradeToMaxLevel = false;
        /// <summary>
        ///     <para>Allow going to the maximum level with the level change buttons.</para>
        /// </summary>
        [EditorHelp("Allow Maximum Level", "Allow changing up to the maximum level, even if the upgrade costs can't be paid.\n" +
            "The upgrade can still only be done for a level the costs can be paid.\n" +
            "If disabled, you can only change to a level the upgrade costs are available for.")]
        [EditorCondition("useLevelChangeButtons", true)]
        public bool levelChangeAllowMaximum = false;
        /// <summary>
        ///     <para>Set the content of the button to decrease the level.</para>
        /// </summary>
        [EditorFoldout("Level Down Button", "Define the name, description and icon of the button used to change the level down by one.\n" +
            "Please note that you can't reduce the level further than the current level.")]
        [EditorEndFoldout]
        [EditorAutoInit]
        public ContentInputCustom levelDownButton;
        /// <summary>
        ///     <para>Set the content of the button to increase the level.</para>
        /// </summary>
        [EditorFoldout("Level Up Button", "Define the name, description and icon of the button used to change the level down by one.\n" +
            "Please note that you can't reduce the level further than the current level.")]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit]
        public ContentInputCustom levelUpButton;
        /// <summary>
        ///     <para>Set the content of the button to upgrade an equipment.</para>
        /// </summary>
        [EditorFoldout("Upgrade Button", "Define the name, description and icon of the button used to upgrade an equipment.")]
        [EditorEndFoldout(2)]
        [EditorAutoInit]
        [EditorEndCondition(3)]
        public ContentInputCustom upgradeButton;
        #endregion

        /// <summary>
        ///     <para>The equipment type box.</para>
        /// </summary>
        protected IUIBox box = null;
        /// <summary>
        ///     <para>The equipment box.</para>
        /// </summary>
        protected IUIBox box2 = null;
        /// <summary>
        ///     <para>The equipment details box.</para>
        /// </summary>
        protected IUIBox box3 = null;

        /// <summary>
        ///     <para>The equipment type choices.</para>
        /// </summary>
        protected List<UIButtonInputContent> typeChoice = null;
        /// <summary>
        ///     <para>The equipment choices.</para>
        /// </summary>
        protected List<UIButtonInputContent> equipChoice = null;
        /// <summary>
        ///     <para>The found equipment.</para>
        /// </summary>
        protected EquipShortcut findEquip = null;
        /// <summary>
        ///     <para>The selected equipment index.</para>
        /// </summary>
        protected int current2 = 0;
        /// <summary>
        ///     <para>The selected upgrade box input index.</para>
        /// </summary>
        protected int current3 = 0;
        /// <summary>
        ///     <para>The last selected type indices per parent type.</para>
        /// </summary>
        protected Dictionary<ItemType, int> lastTypeSelection = new Dictionary<ItemType, int>();
        /// <summary>
        ///     <para>The equipments to be used in the ui box.</para>
        /// </summary>
        protected List<EquipShortcut> equips = new List<EquipShortcut>();
        /// <summary>
        ///     <para>The upgradeable equipment list.</para>
        /// </summary>
        protected List<EquipShortcut> upgradeableEquips = new List<EquipShortcut>();
        /// <summary>
        ///     <para>Update the upgradeable list.</para>
        /// </summary>
        protected bool updateUpgradeableList = true;

        /// <summary>
        ///     <para>The equipment upgrade levels.</para>
        /// </summary>
        protected List<UpgradeShortcut<EquipShortcut>> upgradeLevels = new List<UpgradeShortcut<EquipShortcut>>();
        /// <summary>
        ///     <para>The selected upgrade.</para>
        /// </summary>
        protected int currentUpgrade = 0;
        /// <summary>
        ///     <para>The equipment to be used in the upgrade box.</para>
        /// </summary>
        protected EquipShortcut upgradeEquip = null;
        /// <summary>
        ///     <para>Create a new <see cref="EquipmentUpgradeMenuPart"/> instance.</para>
        /// </summary>
        public EquipmentUpgradeMenuPart()
        {
        }

        /// <summary>
        ///     <para>Checks if a value has the specific type.</para>
        /// </summary>
        /// <param name="value">The value to be checked.</param>
        /// <returns>Returns <c>true</c> if the object is of the specific type, otherwise <c>false</c>.</returns>
        public override bool IsType(object value)
        {
            return typeof(ItemTypeAsset).Equals(value);
        }

        /// <summary>
        ///     <para>Gets if the part is opened.</para>
        /// </summary>
        public override bool IsOpened
        {
            get
            {
                // The part counts as opened while any one of its three boxes is open. A null box
                // adds false, so the part can be opened with only the equipment box, for example
                // when types are shown as tabs.
                return (null != this.box && this.box.IsOpen) || (null != this.box2 && this.box2.IsOpen) || (null != this.box3 && this.box3.IsOpen);
            }
        }
        /// <summary>
        ///     <para>Gets if the part is closed.</para>
        /// </summary>
        public override bool IsClosed
        {
            get
            {
                // Closed means all three references are null, not merely closed. After
                // Close(false) the boxes close with Exit and BoxClosed clears each reference, so
                // until every box has reported back the part is neither opened nor closed.
                return null == this.box && null == this.box2 && null == this.box3;
            }
        }
        /// <summary>
        ///     <para>Gets or sets if the player can control this part.</para>
        /// </summary>
        public override bool Controlable
        {
            get
            {
                // Control is reported from the open state alone. The value set below is passed to
                // the boxes but not stored, so reading it back does not return what was assigned.
                return this.IsOpened;
            }
            set
            {
                // The value goes only to boxes that exist now. A box created later keeps the flag
                // it was created with, and ShowDetails sets the upgrade box to not controlable in
                // HUD mode.
                if (null != this.box)
                {
                    this.box.IsControlable = value;
                }
                if (null != this.box2)
                {
                    this.box2.IsControlable = value;
                }
                if (null != this.box3)
                {
                    this.box3.IsControlable = value;
                }
            }
        }

        /// <summary>
        ///     <para>Called when the box is in control.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if the box tick was exclusive, otherwise <c>false</c>.</returns>
        public virtual bool Tick(IUIBox origin)
        {
            // Type change keys are the only input handled per tick. When they changed the type,
            // the tick is reported as exclusive to the calling box.
            if (this.CheckChangeTypeKeys(origin))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     <para>Called when a box of the part is no longer in focus.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if the box tick was exclusive, otherwise <c>false</c>.</returns>
        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        ///     <para>Called when the box is inactive or not in control.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if the box tick was exclusive, otherwise <c>false</c>.</returns>
        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     <para>Checks if the type change keys were used.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if the value was changed, otherwise <c>false</c>.</returns>
        protected virtual bool CheckChangeTypeKeys(IUIBox origin)
        {
            // UseTypeChangeKeys returns a signed step for the current input ID, with zero meaning
            // no key was used. The sign sets the direction through the type list.
            int value = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
            if (0 != value)
            {
                if (MenuTypeDisplay.UIBox == this.typeDisplay)
                {
                    // The index wraps at both ends. With 4 type choices, index 3 stepping +1 gives
                    // 4, which wraps to 0, and index 0 stepping -1 gives -1, which wraps to 3. The
                    // new index is written to the type box's selection instead of to typeSettings
                    // directly.
                    int index = this.typeSettings.CurrentIndex + value;
                    if (0 > index)
                    {
                        index = this.typeChoice.Count - 1;
                    }
                    else if (index >= this.typeChoice.Count)
                    {
                        index = 0;
                    }
                    if (null != this.box)
                    {
                        this.box.SelectedIndex = index;
                    }
                    // The equipment list is rebuilt here only when the keys were pressed in the
                    // equipment box. Pressed in the type box, only that box's selection changes.
                    if (this.box2 == origin)
                    {
                        this.ShowEquipment(false);
                    }
                }
                else if (this.box2 == origin)
                {
                    // Without a type box there are no type choices to count, so the type list is
                    // rebuilt first and the wrap uses Types.Count. With 3 types, index 2 stepping
                    // +1 gives 3 and wraps to 0.
                    this.CreateTypeList();
                    this.typeSettings.CurrentIndex += value;
                    if (0 > this.typeSettings.CurrentIndex)
                    {
                        this.typeSettings.CurrentIndex = this.typeSettings.Types.Count - 1;
                    }
                    else if (this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
                    {
                        this.typeSettings.CurrentIndex = 0;
                    }
                    // The list for the new type is shown without forcing focus, so the equipment
                    // box keeps the focus it already has.
                    this.ShowEquipment(false);
                }
                // Any nonzero step consumes the tick, including the case where nothing above
                // matched because the origin was not the equipment box.
                return true;
            }
            return false;
        }

        /// <summary>
        ///     <para>Called when the box has opened.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
        }
        /// <summary>
        ///     <para>Called when the box has closed.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
            // Exit closings come from Close(false) when the whole part shuts down. Only the
            // matching reference is cleared, and the return skips the hand-over logic below so no
            // other box is opened during shutdown.
            if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
            {
                if (this.box == origin)
                {
                    this.box = null;
                }
                else if (this.box2 == origin)
                {
                    this.box2 = null;
                }
                else if (this.box3 == origin)
                {
                    this.box3 = null;
                }
                return;
            }
            // For every other closing the reference is cleared first, so the following Show calls
            // find the slot empty and create a new box.
            if (this.box == origin)
            {
                this.box = null;
                // Under One display the type box closes with Default when a type is accepted. The
                // equipment box then opens focused, and InputSelected applies the remembered
                // current2 to descriptions and details.
                if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
                {
                    if (MenuBoxDisplay.One == this.display)
                    {
                        this.ShowEquipment(true);
                        this.box2.RequestFocus();
                        this.InputSelected(this.box2, this.current2);
                    }
                }
            }
            else if (this.box2 == origin)
            {
                this.box2 = null;
                if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
                {
                    // Under One display for equipment to upgrade, closing the equipment box by
                    // accepting an item opens the upgrade box. This happens only when the upgrade
                    // mode is neither zero nor HUD, the modes in which the upgrade box takes
                    // input.
                    if (MenuBoxDisplay.One == this.displayText && 0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
                    {
                        this.ShowDetails(true);
                    }
                }
                else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
                {
                    // A Cancel closing of the equipment box comes from Cancel() under One display.
                    // The type box is reopened in its place, so the user steps back one stage.
                    if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.display)
                    {
                        this.ShowTypes();
                    }
                }
            }
            else if (this.box3 == origin)
            {
                this.box3 = null;
                // Closing the upgrade box always drops the previewed levels. The next ShowDetails
                // then sees no upgradeEquip and rebuilds the preview from the current equipment.
                this.ClearUpgrade();
                if (MenuBoxDisplay.One == this.displayText && 0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
                {
                    // A Root closing comes from FocusGained when the type box takes focus while
                    // the upgrade box is open. The equipment list is shown unfocused behind it and
                    // focus returns to the type box.
                    if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
                    {
                        this.ShowEquipment(false);
                        if (null != this.box)
                        {
                            this.box.RequestFocus();
                        }
                    }
                    else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
                    {
                        // A Cancel closing of the upgrade box comes from Cancel(). The equipment
                        // box comes back focused and InputSelected reselects the equipment that
                        // was open.
                        this.ShowEquipment(true);
                        this.box2.RequestFocus();
                        this.InputSelected(this.box2, this.current2);
                    }
                }
            }
        }
        /// <summary>
        ///     <para>Called when the box has gained focus.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void FocusGained(IUIBox origin)
        {
            // Each focus change rechecks the inventory's changed flags, except while Show() builds
            // the boxes. Show() sets blockMarkRefresh for that time, so its own box openings don't
            // trigger the check.
            if (!this.blockMarkRefresh && null != this.screen && null != this.screen.Combatant)
            {
                this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false, false, false);
            }
            if (this.box == origin && UIBoxSetting.IsActive(this.box))
            {
                this.ShowDescription(origin);
                // In Sequence display a later box only appears after a choice in the earlier one.
                // Focusing the type box therefore closes the equipment and upgrade boxes without
                // further hand-over.
                if (MenuBoxDisplay.Sequence == this.display)
                {
                    if (UIBoxSetting.IsActive(this.box2))
                    {
                        this.box2.Close(MenuScreen.ClosingInfo.None);
                    }
                    if (UIBoxSetting.IsActive(this.box3))
                    {
                        this.box3.Close(MenuScreen.ClosingInfo.None);
                    }
                }
                // An interactive upgrade box that is still open when the type box gets focus is
                // taken down by displayText. Under Same the shared box object becomes the
                // equipment box again, Sequence closes it silently, and One closes it with Root so
                // BoxClosed reshows the equipment behind the type box.
                if (UIBoxSetting.IsActive(this.box3) && 0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
                {
                    if (this.displayText == MenuBoxDisplay.Same)
                    {
                        // The swap moves the one box object between the slots instead of closing
                        // it. The upgrade box slot must be cleared so the same box isn't treated
                        // as both boxes.
                        this.box2 = this.box3;
                        this.box3 = null;
                        this.ShowEquipment(false);
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayText)
                    {
                        this.box3.Close(MenuScreen.ClosingInfo.None);
                    }
                    else if (MenuBoxDisplay.One == this.displayText)
                    {
                        this.box3.Close(MenuScreen.ClosingInfo.Root);
                    }
                }
            }
            else if (this.box2 == origin && UIBoxSetting.IsActive(this.box2))
            {
                // When the equipment box gets focus, the new-content marks of all listed equipment
                // and of the selected one are cleared. Both methods report changes to the
                // inventory, which updates the marked layouts on the next refresh.
                this.ShowDescription(origin);
                this.UnmarkView();
                this.UnmarkSelection();
                // Under Sequence the upgrade box belongs to an accepted equipment, so returning
                // focus to the list closes it.
                if (MenuBoxDisplay.Sequence == this.displayText && UIBoxSetting.IsActive(this.box3) && 0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
                {
                    this.box3.Close(MenuScreen.ClosingInfo.None);
                }
            }
        }
        /// <summary>
        ///     <para>Called when the box has lost focus.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void FocusLost(IUIBox origin)
        {
        }

        /// <summary>
        ///     <para>Requests the focus of the part.</para>
        /// </summary>
        /// <returns>Returns <c>true</c> if a box was focused, otherwise <c>false</c>.</returns>
        public override bool FocusFirst()
        {
            // Focus goes to the first box that exists, in the order type box, equipment box,
            // upgrade box. The result is false only when all three are null.
            if (null != this.box)
            {
                this.box.RequestFocus();
                return true;
            }
            else if (null != this.box2)
            {
                this.box2.RequestFocus();
                return true;
            }
            else if (null != this.box3)
            {
                this.box3.RequestFocus();
                return true;
            }
            return false;
        }
        /// <summary>
        ///     <para>Checks if the part is in focus.</para>
        /// </summary>
        /// <returns>Returns <c>true</c> if a box was in focus, otherwise <c>false</c>.</returns>
        public override bool IsFocused()
        {
            // Focused when any existing box reports focus. Null boxes count as unfocused.
            return (null != this.box && this.box.IsFocused) || (null != this.box2 && this.box2.IsFocused) || (null != this.box3 && this.box3.IsFocused);
        }

        /// <summary>
        ///     <para>Called when a click was done outside of the box.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }

        /// <summary>
        ///     <para>Checks if the ok button should be displayed on the UI box.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if it should be visible, otherwise <c>false</c>.</returns>
        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            // The upgrade box shows its ok button only in Use mode, because Info and HUD modes
            // only display data. The type and equipment boxes always show theirs.
            if (this.box3 == origin)
            {
                return (MenuDetailsBoxMode.Use == this.upgradeBoxMode);
            }
            return true;
        }
        /// <summary>
        ///     <para>Checks if the ok button should be enabled on the UI box.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns true if it should be enabled, otherwise false.</returns>
        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            // The ok button is enabled only on the upgrade box in Use mode, and only when current2
            // indexes a non-null entry of equips that the screen's combatant can upgrade. For the
            // type and equipment boxes this returns false while IsOkButtonVisible returns true.
            return this.box3 == origin && MenuDetailsBoxMode.Use == this.upgradeBoxMode && 0 <= this.current2 && this.current2 < this.equips.Count && null != this.equips[this.current2] && this.equips[this.current2].CanUpgradeLevel(this.screen.Combatant);
        }
        /// <summary>
        ///     <para>Called when the accept button or key was used.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void Accepted(IUIBox origin)
        {
            // The range and null checks guard against an empty list or a current2 that refers to
            // an entry that is no longer present after a rebuild.
            if (this.box3 == origin && 0 < this.equips.Count && 0 <= this.current2 && this.current2 < this.equips.Count && null != this.equips[this.current2])
            {
                // In Use mode without choice buttons, the box's ok button is the only way to
                // upgrade, so the upgrade runs here instead of going through InputAccepted.
                if (MenuDetailsBoxMode.Use == this.upgradeBoxMode && !this.useChoice)
                {
                    // After a successful upgrade the preview is cleared and the box is rebuilt
                    // focused, so the levels are computed again from the upgraded equipment. On
                    // failure only the fail sound plays and the preview stays as it was.
                    if (this.UseUpgrade())
                    {
                        this.ClearUpgrade();
                        this.ShowDetails(true);
                    }
                    else
                    {
                        origin.BoxSettings.Audio.PlayFail();
                    }
                    return;
                }
            }
            // Every other box and mode is handled like accepting the input that is currently
            // selected in that box.
            this.InputAccepted(origin, origin.SelectedIndex);
        }
        /// <summary>
        ///     <para>Checks if the cancel button should be displayed on the UI box.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if it should be visible, otherwise <c>false</c>.</returns>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            if (this.box3 == origin)
            {
                // The upgrade box offers cancel only when it takes input, that is when the mode is
                // neither zero nor HUD. The other boxes always show cancel.
                return (0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode);
            }
            return true;
        }
        /// <summary>
        ///     <para>Checks if the cancel button should be enabled on the UI box.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <returns>Returns <c>true</c> if it should be enabled, otherwise <c>false</c>.</returns>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            // Cancel is never disabled. Where a box can't go back, Cancel closes the whole screen.
            return true;
        }
        /// <summary>
        ///     <para>Called when the cancel button or key was used.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        public virtual void Canceled(IUIBox origin)
        {
            // The cancel sound is played only here. InputAccepted calls Cancel directly for back
            // buttons and empty entries, so those paths play no cancel sound from this part.
            origin.BoxSettings.Audio.PlayCancel();
            this.Cancel(origin);
        }
        /// <summary>
        ///     <para>Handles cancelling in a box.</para>
        /// </summary>
        protected void Cancel(IUIBox origin)
        {
            // The inventory's changed flags are rechecked before moving back, as FocusGained does,
            // so new-content marks cleared in this stage are applied.
            this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false, false, false);
            if (this.box == origin)
            {
                // At the parent type the screen started with there is nothing above, so cancelling
                // the type box closes the whole menu screen.
                if (this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
                {
                    this.screen.Close();
                }
                else
                {
                    // Otherwise the part moves one level up and restores the index last
                    // highlighted under that parent. A parent with no recorded index, or a null
                    // parent at the top, falls back to index 0. For example, going up from Swords
                    // to Weapons restores 2 if Axes at index 2 was last highlighted there.
                    this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
                    if (null != this.typeSettings.CurrentParentType && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
                    {
                        this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
                    }
                    else
                    {
                        this.typeSettings.CurrentIndex = 0;
                    }
                    this.ShowTypes();
                }
            }
            else if (this.box2 == origin)
            {
                // Going back from the equipment box follows the type-to-equipment display. Same
                // reuses the box object for types, One closes with Cancel so BoxClosed reopens the
                // types, Multi only moves focus, and Sequence closes the equipment box first.
                if (MenuTypeDisplay.UIBox == this.typeDisplay)
                {
                    if (this.display == MenuBoxDisplay.Same)
                    {
                        // The box object moves to the type slot before ShowTypes, so ShowTypes
                        // fills the same on-screen box with type choices instead of creating
                        // another one.
                        this.box = this.box2;
                        this.box2 = null;
                        this.ShowTypes();
                        // An open upgrade box is closed silently, since its equipment list is no
                        // longer shown.
                        if (UIBoxSetting.IsActive(this.box3))
                        {
                            this.box3.Close(MenuScreen.ClosingInfo.None);
                        }
                    }
                    else if (MenuBoxDisplay.One == this.display)
                    {
                        this.box2.Close(MenuScreen.ClosingInfo.Cancel);
                        if (UIBoxSetting.IsActive(this.box3))
                        {
                            this.box3.Close(MenuScreen.ClosingInfo.None);
                        }
                    }
                    else if (MenuBoxDisplay.Multi == this.display)
                    {
                        this.box.RequestFocus();
                    }
                    else if (MenuBoxDisplay.Sequence == this.display)
                    {
                        this.box2.Close(MenuScreen.ClosingInfo.None);
                        this.box.RequestFocus();
                    }
                }
                else
                {
                    // Without a type box there is no level above the equipment list, so cancelling
                    // it closes the whole screen.
                    this.screen.Close();
                }
            }
            else if (this.box3 == origin && 0 != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
            {
                // The upgrade box goes back the same way. Under Same its box object becomes the
                // equipment box again and is refilled focused, and under One the Cancel closing
                // lets BoxClosed bring the equipment box back.
                if (this.displayText == MenuBoxDisplay.Same)
                {
                    this.box2 = this.box3;
                    this.box3 = null;
                    this.ShowEquipment(true);
                }
                else if (MenuBoxDisplay.One == this.displayText)
                {
                    this.box3.Close(MenuScreen.ClosingInfo.Cancel);
                }
                else if (MenuBoxDisplay.Multi == this.displayText)
                {
                    this.box2.RequestFocus();
                }
                else if (MenuBoxDisplay.Sequence == this.displayText)
                {
                    // Under Sequence the upgrade box closes silently and focus returns to the
                    // equipment box that stayed open.
                    this.box3.Close(MenuScreen.ClosingInfo.None);
                    this.box2.RequestFocus();
                }
            }
        }
        /// <summary>
        ///     <para>Called when an ui button was used.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <param name="index">The choices current selected index.</param>
        public virtual void InputAccepted(IUIBox origin, int index)
        {
            // The type branch needs a built choice list and an index inside it. The return at its
            // end keeps the equipment branch from also running for the same call.
            if (this.box == origin && null != this.typeChoice && 0 <= index && index < this.typeChoice.Count)
            {
                // When the accepted index differs from the stored one, InputSelected runs first.
                // This updates the description, the remembered index and, under Multi, the
                // equipment list before the accept logic continues.
                if (!(this.typeSettings.CurrentIndex == index))
                {
                    this.InputSelected(origin, index);
                }
                this.typeSettings.CurrentIndex = index;
                // An accepted index that has no type is handled exactly like cancelling the type
                // box.
                if (null == this.typeSettings.CurrentType)
                {
                    this.Cancel(this.box);
                    return;
                }
                ItemType newType = null;
                // Sub types are only browsed when they aren't merged into their parent and the
                // entry isn't the all-types entry. In all other cases newType stays null and the
                // accept opens the equipment list.
                if (!this.typeSettings.mergeSubTypes && !this.typeSettings.IsAllType(this.typeSettings.CurrentType))
                {
                    newType = this.typeSettings.CurrentType;
                }
                // A type with sub types that isn't already the current parent opens one level
                // deeper. The index last highlighted at that level is restored, or 0 if there is
                // none, and the type box is refilled.
                if (null != newType && newType != this.typeSettings.CurrentParentType && newType.HasSubTypes())
                {
                    this.typeSettings.CurrentParentType = newType;
                    if (null != this.typeSettings.CurrentParentType && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
                    {
                        this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
                    }
                    else
                    {
                        this.typeSettings.CurrentIndex = 0;
                    }
                    this.ShowTypes();
                }
                else
                {
                    // A type without sub types opens its equipment by display mode. Same turns the
                    // type box object into the equipment box, and One closes the type box with
                    // Default so BoxClosed opens the equipment box. Multi only moves focus to the
                    // list that is already shown, and Sequence builds and opens the list first.
                    if (this.display == MenuBoxDisplay.Same)
                    {
                        this.box2 = this.box;
                        this.box = null;
                        this.ShowEquipment(true);
                        this.box2.RequestFocus();
                        // Each path that focuses the equipment box calls InputSelected with the
                        // remembered current2, so its description and detail box match the
                        // highlight.
                        this.InputSelected(this.box2, this.current2);
                    }
                    else if (MenuBoxDisplay.One == this.display)
                    {
                        this.box.Close();
                    }
                    else if (MenuBoxDisplay.Multi == this.display)
                    {
                        this.box2.RequestFocus();
                        this.InputSelected(this.box2, this.current2);
                    }
                    else if (MenuBoxDisplay.Sequence == this.display)
                    {
                        this.ShowEquipment(true);
                        this.box2.RequestFocus();
                        this.InputSelected(this.box2, this.current2);
                    }
                }
                return;
            }
            if (this.box2 == origin && null != this.equipChoice && 0 <= index && index < this.equipChoice.Count)
            {
                // Accepting equipment stores the index first. A null entry at that index is
                // handled like cancelling the equipment box.
                this.current2 = index;
                if (null == this.equips[this.current2])
                {
                    this.Cancel(this.box2);
                }
                else if (0 == this.upgradeBoxMode || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
                {
                    // With a zero or HUD upgrade mode the upgrade box takes no input, so accepting
                    // equipment upgrades it one step at once. Equipment that can't be upgraded is
                    // skipped, and CreateEquipChoices has already made its button inactive.
                    if (this.equips[this.current2].CanUpgradeLevel(this.screen.Combatant))
                    {
                        this.Upgrade(this.equips[this.current2]);
                    }
                }
                else
                {
                    // Otherwise the upgrade box is reached by displayText. Same reuses the
                    // equipment box object, One closes it with Default so BoxClosed opens the
                    // details, and can also close the type box. Multi focuses the upgrade box that
                    // is already shown, and Sequence opens it focused now.
                    if (this.displayText == MenuBoxDisplay.Same)
                    {
                        this.box3 = this.box2;
                        this.box2 = null;
                        this.ShowDetails(true);
                    }
                    else if (MenuBoxDisplay.One == this.displayText)
                    {
                        this.box2.Close();
                        if (this.closeTypeBox && UIBoxSetting.IsActive(this.box))
                        {
                            this.box.Close(MenuScreen.ClosingInfo.None);
                        }
                    }
                    else if (MenuBoxDisplay.Multi == this.displayText)
                    {
                        this.box3.RequestFocus();
                    }
                    else if (MenuBoxDisplay.Sequence == this.displayText)
                    {
                        this.ShowDetails(true);
                    }
                }
            }
            else if (this.box3 == origin && null != this.upgradeEquip)
            {
                // Upgrade box inputs are handled only while an equipment is loaded for preview,
                // and only in Use mode with choice buttons. The Use mode without choices is
                // handled in Accepted, and the other modes have no inputs.
                this.current3 = index;
                if (MenuDetailsBoxMode.Use == this.upgradeBoxMode)
                {
                    if (this.useChoice)
                    {
                        if (this.useLevelChangeButtons)
                        {
                            // The index layout matches the buttons ShowDetails builds (level down,
                            // level up, upgrade) with the back button before or after them. With
                            // the back button first the indices are 0 back, 1 down, 2 up, 3
                            // upgrade, and with it last they are 0 down, 1 up, 2 upgrade, 3 back.
                            if ((this.textBackButton.First && 0 == this.current3) || (this.textBackButton.Last && 3 == this.current3))
                            {
                                this.Cancel(origin);
                            }
                            else if (this.current3 == (this.textBackButton.First ? 1 : 0))
                            {
                                // Level down stops at 0, the entry for the unchanged current
                                // level, so the preview can't go below the equipment's real level.
                                // For example, index 0 minus 1 is clamped back to 0.
                                this.currentUpgrade--;
                                if (0 > this.currentUpgrade)
                                {
                                    this.currentUpgrade = 0;
                                }
                                this.ShowDetails(true);
                            }
                            else if (this.current3 == (this.textBackButton.First ? 2 : 1))
                            {
                                // Level up stops at the last previewed level. With 3 entries,
                                // index 2 plus 1 gives 3 and is clamped back to 2.
                                this.currentUpgrade++;
                                if (this.currentUpgrade >= this.upgradeLevels.Count)
                                {
                                    this.currentUpgrade = this.upgradeLevels.Count - 1;
                                }
                                this.ShowDetails(true);
                            }
                            else if (this.current3 == (this.textBackButton.First ? 3 : 2))
                            {
                                // After the upgrade attempt the preview is cleared and rebuilt, so
                                // the box shows levels computed from the equipment's new state,
                                // starting again at entry 0.
                                this.UseUpgrade();
                                this.ClearUpgrade();
                                this.ShowDetails(true);
                            }
                        }
                        else
                        {
                            // Without level buttons there are two inputs. With the back button
                            // first, 0 is back and 1 is upgrade, and with it last, 0 is upgrade
                            // and 1 is back.
                            if ((this.textBackButton.First && 0 == this.current3) || (this.textBackButton.Last && 1 == this.current3))
                            {
                                this.Cancel(origin);
                            }
                            else
                            {
                                // On success the preview is rebuilt for the next level. On failure
                                // the fail sound plays and the box is left unchanged.
                                if (this.UseUpgrade())
                                {
                                    this.ClearUpgrade();
                                    this.ShowDetails(true);
                                }
                                else
                                {
                                    origin.BoxSettings.Audio.PlayFail();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        ///     <para>Called when an input was selected.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <param name="index">The choices current selected index.</param>
        public virtual void InputSelected(IUIBox origin, int index)
        {
            if (this.box == origin)
            {
                // The highlighted type is stored straight away, so later code such as
                // CreateEquipChoices or Cancel reads the type the user is on.
                this.typeSettings.CurrentIndex = index;
                // Descriptions are only shown for the focused box. This keeps boxes that are
                // updated in the background from replacing the description of the box in use.
                if (origin.IsFocused)
                {
                    this.ShowDescription(origin);
                }
                if (null != this.typeSettings.CurrentParentType)
                {
                    // The index is remembered per parent type, and Cancel and sub type navigation
                    // restore it when that level is shown again.
                    this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
                }
                // Under Multi the equipment list follows the highlighted type without taking
                // focus. The other displays change the list only on accept.
                if (MenuBoxDisplay.Multi == this.display)
                {
                    this.ShowEquipment(false);
                }
            }
            else if (this.box2 == origin)
            {
                this.current2 = index;
                if (origin.IsFocused)
                {
                    this.ShowDescription(origin);
                    // Highlighting equipment in the focused list clears that item's new-content
                    // mark.
                    this.UnmarkSelection();
                }
                // Under Multi the upgrade box follows the highlighted equipment. Under Sequence it
                // is updated only if it is already open, so highlighting alone doesn't open it.
                if (MenuBoxDisplay.Multi == this.displayText)
                {
                    this.ShowDetails(false);
                }
                else if (MenuBoxDisplay.Sequence == this.displayText && UIBoxSetting.IsActive(this.box3))
                {
                    this.ShowDetails(false);
                }
            }
            else if (this.box3 == origin)
            {
                // The upgrade box only records the highlighted input. InputAccepted reads current3
                // to decide which button was used.
                this.current3 = index;
            }
        }
        /// <summary>
        ///     <para>Called when a tab was selected.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        /// <param name="index">The tabs current selected index.</param>
        public virtual void TabAccepted(IUIBox origin, int index)
        {
            // Tabs appear only on the equipment box, and their indices are type indices because
            // ShowEquipment passes typeChoice as the tab buttons. Tab selections from any other
            // box are ignored.
            if (this.box2 == origin)
            {
                this.typeSettings.CurrentIndex = index;
                this.ShowEquipment(false);
                return;
            }
        }

        /// <summary>
        ///     <para>Update the upgradeable equipment list.</para>
        /// </summary>
        protected virtual void UpdateUpgradeableEquipment()
        {
            // The upgradeable cache is used only with onlyHasUpgrade. It is rebuilt only when
            // updateUpgradeableList is set, which Refresh does, so the many GetTypes and HasType
            // calls made while the type list is built share one scan.
            if (this.onlyHasUpgrade)
            {
                if (this.updateUpgradeableList)
                {
                    this.upgradeableEquips.Clear();
                    if (this.addInventory)
                    {
                        // Equipment is gathered from the inventory and, per settings, from what
                        // the user or each group member has equipped. All of it is appended into
                        // the one list through the ref argument.
                        this.upgradeableEquips.AddRange(this.screen.Combatant.Inventory.Equipment.GetAll());
                    }
                    if (this.addEquipped)
                    {
                        if (this.addEquippedGroup)
                        {
                            List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                            for (int i = 0; i < group.Count; i++)
                            {
                                group[i].Equipment.GetByItemType(null, true, ref this.upgradeableEquips);
                            }
                        }
                        else
                        {
                            this.screen.Combatant.Equipment.GetByItemType(null, true, ref this.upgradeableEquips);
                        }
                    }
                    // Entries without a level upgrade are removed in place. The i-- makes the loop
                    // check again the index the next entry moved into: removing B from [A, B, C]
                    // at i 1 sets i to 0, the loop raises it to 1, and C is checked there.
                    for (int i = 0; i < this.upgradeableEquips.Count; i++)
                    {
                        if (!this.upgradeableEquips[i].HasLevelUpgrade())
                        {
                            this.upgradeableEquips.RemoveAt(i--);
                        }
                    }
                    // The flag is cleared so later calls reuse the list until the next Refresh
                    // marks it stale.
                    this.updateUpgradeableList = false;
                }
            }
        }

        /// <summary>
        ///     <para>Gets the types to be used in the ui box.</para>
        /// </summary>
        /// <returns>Returns the equipment types.</returns>
        public virtual List<ItemType> GetTypes()
        {
            // With onlyHasUpgrade the types come only from equipment in the cache, so a type
            // appears only if something under it can be upgraded.
            if (this.onlyHasUpgrade)
            {
                this.UpdateUpgradeableEquipment();
                List<ItemType> types = new List<ItemType>();
                for (int i = 0; i < this.upgradeableEquips.Count; i++)
                {
                    this.upgradeableEquips[i].GetItemType(types);
                }
                return types;
            }
            // Otherwise the list starts from the inventory's equipment types, or empty when
            // inventory equipment is excluded, and then equipped equipment appends its own types.
            List<ItemType> equipmentTypes = this.addInventory ? this.screen.Combatant.Inventory.Equipment.ItemTypes.GetTypes() : new List<ItemType>();
            if (this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        group[i].Equipment.GetItemTypes(equipmentTypes);
                    }
                }
                else
                {
                    this.screen.Combatant.Equipment.GetItemTypes(equipmentTypes);
                }
            }
            return equipmentTypes;
        }
        /// <summary>
        ///     <para>Gets the types to be used in the ui box.</para>
        /// </summary>
        /// <param name="parentType">The equipment parent type.</param>
        /// <returns>Returns the equipment types.</returns>
        public virtual List<ItemType> GetTypes(ItemType parentType)
        {
            // For a parent type, each upgradeable item's types are passed through AddTypeToList
            // with that parent, which decides what is added to the result at that level.
            if (this.onlyHasUpgrade)
            {
                this.UpdateUpgradeableEquipment();
                List<ItemType> types = new List<ItemType>();
                for (int i = 0; i < this.upgradeableEquips.Count; i++)
                {
                    // A new list per item keeps each item's types apart before they are merged
                    // into types through AddTypeToList.
                    List<ItemType> upTypes = new List<ItemType>();
                    this.upgradeableEquips[i].GetItemType(upTypes);
                    for (int j = 0; j < upTypes.Count; j++)
                    {
                        upTypes[j].AddTypeToList(parentType, ref types);
                    }
                }
                return types;
            }
            // The inventory side asks for the types under parentType directly, while equipped
            // equipment goes through AddTypeToList one type at a time, as in the cached branch.
            List<ItemType> equipmentTypes = this.addInventory ? this.screen.Combatant.Inventory.Equipment.ItemTypes.GetTypes(parentType) : new List<ItemType>();
            if (this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        List<ItemType> groupTypes = new List<ItemType>();
                        group[i].Equipment.GetItemTypes(groupTypes);
                        for (int j = 0; j < groupTypes.Count; j++)
                        {
                            groupTypes[j].AddTypeToList(parentType, ref equipmentTypes);
                        }
                    }
                }
                else
                {
                    List<ItemType> equippedTypes = new List<ItemType>();
                    this.screen.Combatant.Equipment.GetItemTypes(equippedTypes);
                    for (int j = 0; j < equippedTypes.Count; j++)
                    {
                        equippedTypes[j].AddTypeToList(parentType, ref equipmentTypes);
                    }
                }
            }
            return equipmentTypes;
        }
        /// <summary>
        ///     <para>Checks if the type is in a type list.</para>
        /// </summary>
        /// <param name="checkParent">Check parent types.</param>
        /// <param name="type">The type to be checked.</param>
        /// <param name="checkNewContent">Check new content.</param>
        /// <returns>Returns <c>true</c> if the type is in the list, otherwise <c>false</c>.</returns>
        public virtual bool HasType(bool checkParent, ItemType type, bool checkNewContent)
        {
            // With onlyHasUpgrade the type counts as present when some cached equipment matches
            // it, with parents included if checkParent is set. When checkNewContent is set, that
            // equipment must also be flagged as new.
            if (this.onlyHasUpgrade)
            {
                UpdateUpgradeableEquipment();
                for (int i = 0; i < this.upgradeableEquips.Count; i++)
                {
                    if (this.upgradeableEquips[i].IsItemType(type, checkParent) && (!checkNewContent || this.upgradeableEquips[i].IsNewContent))
                    {
                        return true;
                    }
                }
                return false;
            }
            // The inventory is checked first and decides the answer if it holds the type.
            if (this.addInventory && this.screen.Combatant.Inventory.Equipment.ItemTypes.HasType(checkParent, type, checkNewContent))
            {
                return true;
            }
            // Equipped equipment is consulted only when new content isn't asked for, so
            // new-content marks on types come from the inventory and from the upgradeable cache.
            if (!checkNewContent && this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        if (group[i].Equipment.IsTypeEquipped(checkParent, type, null))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // For a single combatant the equip check is the final answer. For a group the
                    // loop stops at the first member that has the type equipped.
                    return this.screen.Combatant.Equipment.IsTypeEquipped(checkParent, type, null);
                }
            }
            return false;
        }

        /// <summary>
        ///     <para>Creates the type list.</para>
        /// </summary>
        protected void CreateTypeList()
        {
            // The type list is built with this part passed as the sub type handler. The first
            // argument tells whether the types are shown in their own box.
            this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay, this, ORK.ItemTypes, null);
        }
        /// <summary>
        ///     <para>Creates the type choices.</para>
        /// </summary>
        protected void CreateTypeChoices()
        {
            // A new list is created on every call, so with no combatant the type choices are left
            // empty instead of stale.
            this.typeChoice = new List<UIButtonInputContent>();
            if (null != this.screen.Combatant)
            {
                this.CreateTypeList();
                for (int i = 0; i < this.typeSettings.Types.Count; i++)
                {
                    UIButtonInputContent choice = null;
                    // The all-types entry uses the new layout when any listed type has new
                    // content. When empty types are shown but not active, it is made inactive if
                    // the inventory holds no equipment.
                    if (this.typeSettings.IsAllType(this.typeSettings.Types[i]))
                    {
                        if (this.useNewTypeContentLayout && this.screen.Combatant.Inventory.Equipment.ItemTypes.HasNewTypes(true, this.typeSettings.Types))
                        {
                            choice = this.newTypeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
                        }
                        else
                        {
                            choice = this.typeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
                        }
                        if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
                        {
                            choice.IsActive = !this.screen.Combatant.Inventory.Equipment.IsEmpty;
                        }
                    }
                    else
                    {
                        // A specific type uses the new layout when the inventory, with parents
                        // checked, has new content under it.
                        if (this.useNewTypeContentLayout && this.screen.Combatant.Inventory.Equipment.ItemTypes.HasType(true, this.typeSettings.Types[i], true))
                        {
                            choice = this.newTypeContentLayout.GetContent(this.typeSettings.Types[i]);
                        }
                        else
                        {
                            choice = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
                        }
                        if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
                        {
                            // When empty types are shown but not active, a type button is active
                            // only if the inventory holds the type. Sub types count when types
                            // have their own box or sub types are merged.
                            choice.IsActive = this.screen.Combatant.Inventory.Equipment.ItemTypes.HasType(MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes, this.typeSettings.Types[i], false);
                        }
                        if (this.typeSettings.enableTypeTooltip)
                        {
                            choice.Tooltip = this.typeSettings.Types[i];
                        }
                    }
                    this.typeChoice.Add(choice);
                }
                // A back button is added only for the type box display, not for tab buttons. It
                // goes into both the choices and the type list so their indices stay aligned.
                if (MenuTypeDisplay.UIBox == this.typeDisplay)
                {
                    this.typeBackButton.AddButton(this.typeChoice, this.typeSettings.Types);
                }
            }
        }
        /// <summary>
        ///     <para>Creates the equipment choices.</para>
        /// </summary>
        protected void CreateEquipChoices()
        {
            // equips is cleared but current2 is kept, so the selection is clamped and reapplied
            // later in ShowEquipment.
            this.equips.Clear();
            this.equipChoice = new List<UIButtonInputContent>();
            if (null != this.screen.Combatant)
            {
                // Tabs need current type choices for the tab buttons, so they are rebuilt on every
                // equipment rebuild.
                if (MenuTypeDisplay.Tabs == this.typeDisplay)
                {
                    this.CreateTypeChoices();
                }
                // The combined collection runs for the Merged display, or when the all-types entry
                // is selected in the other displays. Otherwise only the selected type is collected
                // further down.
                if (MenuTypeDisplay.Merged == this.typeDisplay || (this.typeSettings.IsAllType(this.typeSettings.CurrentType) && (MenuTypeDisplay.UIBox == this.typeDisplay || MenuTypeDisplay.Tabs == this.typeDisplay || MenuTypeDisplay.None == this.typeDisplay)))
                {
                    // With allTypes everything under the current parent type is taken. Without it,
                    // the equipment of each configured type is collected one after another.
                    if (this.typeSettings.allTypes)
                    {
                        if (this.onlyHasUpgrade)
                        {
                            // The cache is read here without being refreshed. It holds what the
                            // last UpdateUpgradeableEquipment run found.
                            for (int i = 0; i < this.upgradeableEquips.Count; i++)
                            {
                                if (this.upgradeableEquips[i].IsItemType(this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes))
                                {
                                    this.equips.Add(this.upgradeableEquips[i]);
                                }
                            }
                        }
                        else
                        {
                            if (this.addInventory)
                            {
                                this.screen.Combatant.Inventory.Equipment.GetByItemType(this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes, ref this.equips);
                            }
                            if (this.addEquipped)
                            {
                                if (this.addEquippedGroup)
                                {
                                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                                    for (int i = 0; i < group.Count; i++)
                                    {
                                        group[i].Equipment.GetByItemType(this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes, ref this.equips);
                                    }
                                }
                                else
                                {
                                    this.screen.Combatant.Equipment.GetByItemType(this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes, ref this.equips);
                                }
                            }
                        }
                    }
                    else if (null != this.typeSettings.Types)
                    {
                        // The all-types entry itself is skipped, so only real types are collected.
                        for (int i = 0; i < this.typeSettings.Types.Count; i++)
                        {
                            if (null != this.typeSettings.Types[i] && !this.typeSettings.IsAllType(this.typeSettings.Types[i]))
                            {
                                if (this.onlyHasUpgrade)
                                {
                                    for (int j = 0; j < this.upgradeableEquips.Count; j++)
                                    {
                                        if (this.upgradeableEquips[j].IsItemType(this.typeSettings.Types[i], this.typeSettings.mergeSubTypes))
                                        {
                                            this.equips.Add(this.upgradeableEquips[j]);
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.addInventory)
                                    {
                                        this.screen.Combatant.Inventory.Equipment.GetByItemType(this.typeSettings.Types[i], this.typeSettings.mergeSubTypes, ref this.equips);
                                    }
                                    if (this.addEquipped)
                                    {
                                        if (this.addEquippedGroup)
                                        {
                                            List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                                            for (int j = 0; j < group.Count; j++)
                                            {
                                                group[j].Equipment.GetByItemType(this.typeSettings.Types[i], this.typeSettings.mergeSubTypes, ref this.equips);
                                            }
                                        }
                                        else
                                        {
                                            this.screen.Combatant.Equipment.GetByItemType(this.typeSettings.Types[i], this.typeSettings.mergeSubTypes, ref this.equips);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (null != this.typeSettings.CurrentType)
                {
                    // A specific type collects only equipment of that type, with sub types
                    // included when mergeSubTypes is set.
                    if (this.onlyHasUpgrade)
                    {
                        for (int i = 0; i < this.upgradeableEquips.Count; i++)
                        {
                            if (this.upgradeableEquips[i].IsItemType(this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes))
                            {
                                this.equips.Add(this.upgradeableEquips[i]);
                            }
                        }
                    }
                    else
                    {
                        if (this.addInventory)
                        {
                            this.screen.Combatant.Inventory.Equipment.GetByItemType(this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes, ref this.equips);
                        }
                        if (this.addEquipped)
                        {
                            if (this.addEquippedGroup)
                            {
                                List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                                for (int i = 0; i < group.Count; i++)
                                {
                                    group[i].Equipment.GetByItemType(this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes, ref this.equips);
                                }
                            }
                            else
                            {
                                this.screen.Combatant.Equipment.GetByItemType(this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes, ref this.equips);
                            }
                        }
                    }
                }
                if (0 < this.equips.Count)
                {
                    // The collected equipment is sorted before buttons are built, so button index
                    // i and equips index i refer to the same item.
                    Screen.Sort(this.contentSorter, ref this.equips);
                    for (int i = 0; i < this.equips.Count; i++)
                    {
                        if (null != this.equips[i])
                        {
                            // One drag wrapper per item serves as both the layout source and the
                            // tooltip content.
                            DragShortcutWrapper drag = this.equips[i].GetDrag(this.screen.Combatant);
                            UIButtonInputContent choice = null;
                            if (this.useNewContentLayout && this.equips[i].IsNewContent)
                            {
                                choice = this.newContentLayout.GetContent(this.equips[i], this.screen.Combatant, drag);
                            }
                            else
                            {
                                choice = this.contentLayout.GetContent(this.equips[i], this.screen.Combatant, drag);
                            }
                            // Each button carries its equipment as schematic context, which box
                            // schematics read for that input.
                            choice.SchematicContext = this.equips[i];
                            this.equipPortrait.SetButtonPortrait(choice, this.equips[i], this.screen.Combatant);
                            if (this.enableEquipmentTooltip)
                            {
                                choice.Tooltip = drag;
                            }
                            // In zero or HUD mode accepting a button upgrades the item at once, so
                            // a button is active only when the combatant can pay for the upgrade.
                            if (0 == this.upgradeBoxMode || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
                            {
                                choice.IsActive = this.equips[i].CanUpgradeLevel(this.screen.Combatant);
                            }
                            this.equipChoice.Add(choice);
                        }
                    }
                }
                // The equipment back button is added after the list is built, alongside equips, so
                // it takes the index after the last item.
                this.backButton.AddButton(this.equipChoice, this.equips);
                // After an upgrade, findEquip points at the upgraded item, which may have moved
                // when the list was sorted again. For example, if it moved from index 2 to 0,
                // current2 becomes 0. The reference is then cleared so later rebuilds keep the
                // user's own selection.
                if (null != this.findEquip)
                {
                    for (int i = 0; i < this.equips.Count; i++)
                    {
                        if (this.findEquip == this.equips[i])
                        {
                            this.current2 = i;
                            break;
                        }
                    }
                    this.findEquip = null;
                }
            }
        }
        /// <summary>
        ///     <para>Shows the description next to the boxes.</para>
        /// </summary>
        /// <param name="origin">The ui box instance.</param>
        protected void ShowDescription(IUIBox origin)
        {
            if (this.box == origin)
            {
                // The type description uses the type button and the description content for the
                // same index. An index out of range clears the shared description.
                if (null != this.typeChoice && 0 <= this.typeSettings.CurrentIndex && this.typeSettings.CurrentIndex < this.typeChoice.Count)
                {
                    this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex], this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.box);
                }
                else
                {
                    this.screen.ShowDescription(null, null, null);
                }
            }
            else if (this.box2 == origin)
            {
                if (null != this.equipChoice && 0 <= this.current2 && this.current2 < this.equipChoice.Count)
                {
                    // The equipment description pairs the button with the matching equips entry,
                    // which relies on the two lists sharing indices.
                    this.screen.ShowDescription(this.equipChoice[this.current2], this.equips[this.current2], this.box2);
                }
                else
                {
                    this.screen.ShowDescription(null, null, null);
                }
            }
        }
        /// <summary>
        ///     <para>Shows the first description.</para>
        /// </summary>
        /// <returns>Return <c>true</c> if the description was shown, otherwise <c>false</c>.</returns>
        public override bool ShowFirstDescription()
        {
            // Only the focused box with a valid selection gets a description. The type box is
            // checked before the equipment box, and false means nothing was shown.
            if (null != this.box && this.box.IsFocused && null != typeChoice && 0 <= this.typeSettings.CurrentIndex && this.typeSettings.CurrentIndex < this.typeChoice.Count)
            {
                this.ShowDescription(this.box);
                return true;
            }
            else if (null != this.box2 && this.box2.IsFocused && null != this.equipChoice && 0 <= this.current2 && this.current2 < this.equipChoice.Count)
            {
                this.ShowDescription(this.box2);
                return true;
            }
            return false;
        }

        /// <summary>
        ///     <para>Called on every update if this part is currently shown.</para>
        /// </summary>
        public override void Refresh()
        {
            // The pending refresh flag is cleared and the upgradeable cache is marked stale, so
            // the rebuild below reads current inventory and equipment.
            this.markRefresh = false;
            this.updateUpgradeableList = true;
            if (UIBoxSetting.IsActive(this.box))
            {
                // The type choices are always rebuilt, even when the type box is closed, because
                // tabs and the type change keys use them.
                this.ShowTypes();
            }
            else
            {
                this.CreateTypeChoices();
            }
            if (UIBoxSetting.IsActive(this.box2))
            {
                this.ShowEquipment(false);
            }
            // The upgrade box is rebuilt last, so it reads the equips and current2 that
            // ShowEquipment has just refreshed.
            if (UIBoxSetting.IsActive(this.box3))
            {
                this.ShowDetails(false);
            }
        }
        /// <summary>
        ///     <para>Shows this part.</para>
        /// </summary>
        /// <param name="screen">The menu screen used to show this part.</param>
        public override void Show(MenuScreen screen)
        {
            this.screen = screen;
            // The start parent type is set before the type list is built, and Cancel compares
            // against it to decide when to close the screen.
            this.typeSettings.SetStartParentType();
            this.CreateTypeList();
            // In Same display the stages share a box layout by copying the selection field over.
            // uiBox2 is assigned before uiBox, so when both modes are Same all three boxes end up
            // with uiBox3.
            if (this.displayText == MenuBoxDisplay.Same)
            {
                this.uiBox2 = this.uiBox3;
            }
            if (MenuTypeDisplay.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
            {
                this.uiBox = this.uiBox2;
            }
            // MarkRefresh is subscribed to the sources the list draws from: inventory changes, and
            // equipment changes on the user or on every group member. ChangeCombatant and Close
            // remove these subscriptions.
            if (this.addInventory)
            {
                this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
            }
            if (this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        group[i].Events.EquipmentChangedSimple += this.MarkRefresh;
                    }
                }
                else
                {
                    this.screen.Combatant.Events.EquipmentChangedSimple += this.MarkRefresh;
                }
            }
            this.Show();
        }
        /// <summary>
        ///     <para>Called when the combatant has changed.</para>
        /// </summary>
        /// <param name="old">The previous combatant.</param>
        public override void ChangeCombatant(Combatant old)
        {
            // The handlers are removed from the previous combatant with the same flags used when
            // they were added, then added to the new combatant. The final MarkRefresh requests a
            // rebuild for the new combatant.
            if (this.addInventory)
            {
                old.Inventory.Changed -= this.MarkRefresh;
            }
            if (this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = old.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        group[i].Events.EquipmentChangedSimple -= this.MarkRefresh;
                    }
                }
                else
                {
                    old.Events.EquipmentChangedSimple -= this.MarkRefresh;
                }
            }
            if (this.addInventory)
            {
                this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
            }
            if (this.addEquipped)
            {
                if (this.addEquippedGroup)
                {
                    List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                    for (int i = 0; i < group.Count; i++)
                    {
                        group[i].Events.EquipmentChangedSimple += this.MarkRefresh;
                    }
                }
                else
                {
                    this.screen.Combatant.Events.EquipmentChangedSimple += this.MarkRefresh;
                }
            }
            this.MarkRefresh();
        }
        /// <summary>
        ///     <para>Closes this part.</para>
        /// </summary>
        /// <param name="closeImmediately">Close the part immediately or using any settings?</param>
        public override void Close(bool closeImmediately)
        {
            if (null != this.screen && null != this.screen.Combatant)
            {
                // The handlers added in Show are removed from the combatants here.
                this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
                if (this.addEquipped)
                {
                    if (this.addEquippedGroup)
                    {
                        List<Combatant> group = this.screen.Combatant.Group.GetGroup();
                        for (int i = 0; i < group.Count; i++)
                        {
                            group[i].Events.EquipmentChangedSimple -= this.MarkRefresh;
                        }
                    }
                    else
                    {
                        this.screen.Combatant.Events.EquipmentChangedSimple -= this.MarkRefresh;
                    }
                }
            }
            // An immediate close detaches the part as controller first, so the box reports no
            // callbacks during the close, and clears the reference at once. A normal close uses
            // Exit, and BoxClosed then only clears the reference.
            if (UIBoxSetting.IsActive(this.box))
            {
                if (closeImmediately)
                {
                    this.box.Control = null;
                    this.box.CloseImmediately();
                    this.box = null;
                }
                else
                {
                    this.box.Close(MenuScreen.ClosingInfo.Exit);
                }
            }
            if (UIBoxSetting.IsActive(this.box2))
            {
                if (closeImmediately)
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
            if (UIBoxSetting.IsActive(this.box3))
            {
                if (closeImmediately)
                {
                    this.box3.Control = null;
                    this.box3.CloseImmediately();
                    this.box3 = null;
                }
                else
                {
                    this.box3.Close(MenuScreen.ClosingInfo.Exit);
                }
            }
        }

        /// <summary>
        ///     <para>Resets the selections of the menu part.</para>
        /// </summary>
        public override void ResetSelection()
        {
            // Resetting puts all indices back to the start, drops the remembered per-parent
            // indices and the pending reselection, and clears the upgrade preview.
            this.typeSettings.CurrentIndex = 0;
            this.current2 = 0;
            this.current3 = 0;
            this.lastTypeSelection.Clear();
            this.findEquip = null;
            this.ClearUpgrade();
        }

        #region function
        /// <summary>
        ///     <para>Shows the equipment box.</para>
        /// </summary>
        public void Show()
        {
            // blockMarkRefresh suppresses the inventory check in FocusGained while the boxes are
            // being opened. It is released at the end of this method.
            this.blockMarkRefresh = true;
            // Without remembered selection, every index restarts at 0 and the per-parent memory is
            // cleared. The reselection target and the preview are cleared in both cases.
            if (!this.screen.RememberSelection)
            {
                this.typeSettings.CurrentIndex = 0;
                this.current2 = 0;
                this.current3 = 0;
                this.lastTypeSelection.Clear();
            }
            this.findEquip = null;
            this.ClearUpgrade();
            // With a type box the flow starts at the types. Otherwise the equipment box opens
            // focused straight away.
            if (MenuTypeDisplay.UIBox == this.typeDisplay)
            {
                this.ShowTypes();
            }
            else
            {
                // skip type box
                this.ShowEquipment(true);
            }
            this.blockMarkRefresh = false;
        }
        /// <summary>
        ///     <para>Show the equipment type box.</para>
        /// </summary>
        protected void ShowTypes()
        {
            // The choices are rebuilt first, so the box below always receives current buttons. A
            // new box is created only when none exists or the old one is closing.
            this.CreateTypeChoices();
            if (null == this.box || this.box.IsClosingOrClosed)
            {
                this.box = this.uiBox.Create();
                if (null != this.box)
                {
                    this.box.Control = this;
                    this.box.InPause = this.screen.pauseGame;
                }
            }
            if (null != this.box)
            {
                // The stored type index is clamped to the choice range before it is selected. For
                // example, with 3 choices a remembered index of 5 becomes 2.
                this.typeSettings.LimitIndex(this.typeChoice.Count - 1);
                this.box.SchematicContext = this.screen.Combatant;
                this.box.SetContent(this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null, this.screen.GetUserContent(this.typeMessage.GetContent()));
                this.box.SetHeaderContent(this.typeHeaders.GetContent());
                this.box.SetInputs(this.typeChoice);
                this.box.SelectInput(this.typeSettings.CurrentIndex, false);
                // The box is opened after its content and selection are set. InputSelected then
                // applies the selected type to the description, the remembered index and, under
                // Multi, the equipment list.
                this.box.Open();
                this.InputSelected(this.box, this.typeSettings.CurrentIndex);
            }
        }
        /// <summary>
        ///     <para>Show the equipment box.</para>
        /// </summary>
        /// <param name="openFocused">Open the ui box focused?</param>
        protected void ShowEquipment(bool openFocused)
        {
            // The equipment is rebuilt before the type box check, so a type box opened here under
            // Multi shows its types while the list is already current.
            this.CreateEquipChoices();
            // Under Multi and Sequence the type box stays visible beside the list, so it is
            // reopened if it is not active.
            if (MenuTypeDisplay.UIBox == this.typeDisplay && !UIBoxSetting.IsActive(this.box) && (MenuBoxDisplay.Multi == this.display || MenuBoxDisplay.Sequence == this.display))
            {
                this.ShowTypes();
            }
            if (null == this.box2 || this.box2.IsClosingOrClosed)
            {
                this.box2 = this.uiBox2.Create();
                if (null != this.box2)
                {
                    this.box2.Control = this;
                    this.box2.InPause = this.screen.pauseGame;
                    // FocusOnOpen is set only on a newly created box. Reusing an open box keeps
                    // its current focus whatever openFocused says.
                    this.box2.FocusOnOpen = openFocused;
                }
            }
            if (null != this.box2)
            {
                // current2 is clamped to the current button count, so a shorter list after a
                // rebuild doesn't leave the selection past its end.
                if (null == this.equipChoice)
                {
                    this.current2 = 0;
                }
                else
                {
                    ValueHelper.Limit(ref this.current2, 0, this.equipChoice.Count - 1);
                }
                UIContent title = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
                UIContent text = this.screen.GetUserContent(this.message.GetContent());
                // Type placeholders in the title and message are filled for the current type. The
                // first argument tells it when types are merged.
                this.typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.typeDisplay, title, text);
                this.box2.SchematicContext = this.screen.Combatant;
                this.box2.SetContent(title, text);
                this.box2.SetHeaderContent(this.equipHeaders.GetContent());
                this.equipPortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
                this.box2.SetInputs(this.equipChoice);
                this.box2.SelectInput(this.current2, false);
                // In the Tabs display the type choices appear as tabs on this box, with the
                // current type selected.
                if (MenuTypeDisplay.Tabs == this.typeDisplay)
                {
                    this.box2.SetTabButtons(this.typeChoice);
                    this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
                }
                this.box2.Open();
                // Under Multi, or in HUD mode, the upgrade box is shown beside the list at once,
                // without focus.
                if (MenuBoxDisplay.Multi == this.displayText || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
                {
                    this.ShowDetails(false);
                }
                if (this.box2.IsFocused)
                {
                    this.UnmarkView();
                }
                // InputSelected runs last, after the box is open, so description, new marks and
                // details follow the clamped current2.
                this.InputSelected(this.box2, this.current2);
            }
        }
        /// <summary>
        ///     <para>Show the equipment details box.</para>
        /// </summary>
        /// <param name="openFocused">Open the ui box focused?</param>
        protected void ShowDetails(bool openFocused)
        {
            // A zero upgrade mode never creates the upgrade box, and the ok and cancel checks
            // treat that mode the same way.
            if (0 != this.upgradeBoxMode)
            {
                // With closeTypeBox set, the type box is closed silently whenever details are
                // shown, to make room for the upgrade box.
                if (UIBoxSetting.IsActive(this.box) && this.closeTypeBox)
                {
                    this.box.Close(MenuScreen.ClosingInfo.None);
                }
                if (null == this.box3 || this.box3.IsClosingOrClosed)
                {
                    this.box3 = this.uiBox3.Create();
                    if (null != this.box3)
                    {
                        this.box3.Control = this;
                        this.box3.InPause = this.screen.pauseGame;
                        // In HUD mode the box only displays information, so it is created as not
                        // controlable.
                        this.box3.IsControlable = !(MenuDetailsBoxMode.HUD == this.upgradeBoxMode);
                        this.box3.FocusOnOpen = openFocused;
                    }
                }
                if (null != this.box3)
                {
                    List<UIButtonInputContent> choices = new List<UIButtonInputContent>();
                    UIContent title = null;
                    UIContent text = null;
                    UIPortrait portrait = null;
                    // Content is filled only for a valid, non-null selection. Otherwise the box
                    // opens with empty text and no inputs.
                    if (this.equips.Count > 0 && this.current2 >= 0 && this.current2 < this.equips.Count && null != this.equips[this.current2])
                    {
                        // The preview is rebuilt only when the selected equipment changed. Level
                        // buttons and redraws for the same item keep the existing upgradeLevels
                        // and currentUpgrade. ClearUpgrade forces a rebuild by clearing
                        // upgradeEquip.
                        if (this.upgradeEquip != this.equips[this.current2])
                        {
                            this.upgradeEquip = this.equips[this.current2];
                            this.currentUpgrade = 0;
                            this.upgradeLevels.Clear();
                            // Previews are computed only for Use mode with choice buttons. In the
                            // other modes upgradeLevels stays empty and the text falls back to the
                            // equipment itself.
                            if (this.useChoice && MenuDetailsBoxMode.Use == this.upgradeBoxMode)
                            {
                                if (this.useLevelChangeButtons)
                                {
                                    // Entry 0 is always the unchanged equipment with empty costs,
                                    // so level down can't go below the real level.
                                    EquipShortcut copy = this.upgradeEquip;
                                    List<CostCombined> totalCost = new List<CostCombined>();
                                    this.upgradeLevels.Add(new UpgradeShortcut<EquipShortcut>(copy, this.upgradeEquip, totalCost));
                                    // Each step copies the previous copy, raises it one level and
                                    // adds that level's costs to totalCost, so every entry shows
                                    // the total cost from the real level. With level 2 and max 5
                                    // the loop runs for 2, 3 and 4, giving previews of levels 3, 4
                                    // and 5.
                                    for (int i = this.upgradeEquip.Level; i < this.upgradeEquip.MaxLevel; i++)
                                    {
                                        if (copy.HasLevelUpgrade())
                                        {
                                            copy = (EquipShortcut)copy.GetCopy(1);
                                            copy.UpgradeLevel(this.screen.Combatant, false, false);
                                            EquipmentLevel level = copy.GetEquipmentLevel();
                                            level.upgradeSettings.CombineCost(totalCost, this.screen.Combatant);
                                            UpgradeShortcut<EquipShortcut> shortcut = new UpgradeShortcut<EquipShortcut>(copy, this.upgradeEquip, totalCost);
                                            // Without levelChangeAllowMaximum only levels the
                                            // combatant can pay for are listed. With it, every
                                            // level up to the maximum is shown and the upgrade
                                            // button stays inactive for levels that can't be paid.
                                            if (this.levelChangeAllowMaximum || shortcut.CanUpgradeLevel(this.screen.Combatant))
                                            {
                                                this.upgradeLevels.Add(shortcut);
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                else if (this.upgradeToMaxLevel)
                                {
                                    // The max level mode walks the levels like the loop above but
                                    // keeps only the last one it reaches. It stops at the first
                                    // level that can't be paid, except the first step, which is
                                    // kept even when it can't be paid.
                                    EquipShortcut copy = this.upgradeEquip;
                                    List<CostCombined> totalCost = new List<CostCombined>();
                                    this.upgradeLevels.Add(new UpgradeShortcut<EquipShortcut>(copy, this.upgradeEquip, totalCost));
                                    UpgradeShortcut<EquipShortcut> last = null;
                                    for (int i = this.upgradeEquip.Level; i < this.upgradeEquip.MaxLevel; i++)
                                    {
                                        if (copy.HasLevelUpgrade())
                                        {
                                            copy = (EquipShortcut)copy.GetCopy(1);
                                            copy.UpgradeLevel(this.screen.Combatant, false, false);
                                            EquipmentLevel level = copy.GetEquipmentLevel();
                                            level.upgradeSettings.CombineCost(totalCost, this.screen.Combatant);
                                            UpgradeShortcut<EquipShortcut> shortcut = new UpgradeShortcut<EquipShortcut>(copy, this.upgradeEquip, totalCost);
                                            // For example, with level 2, max 5, and costs payable
                                            // up to level 4: i 2 keeps level 3, i 3 keeps level 4,
                                            // and i 4 can't pay for level 5 and stops. The list
                                            // becomes [current, level 4] with index 1 selected.
                                            if (i == this.upgradeEquip.Level || shortcut.CanUpgradeLevel(this.screen.Combatant))
                                            {
                                                last = shortcut;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    // If no step was made, the list is emptied and index 0 stays.
                                    // The upgrade button then checks the equipment itself through
                                    // the else branch of its active check.
                                    if (null != last)
                                    {
                                        this.upgradeLevels.Add(last);
                                        this.currentUpgrade = this.upgradeLevels.Count - 1;
                                    }
                                    else
                                    {
                                        this.upgradeLevels.Clear();
                                        this.currentUpgrade = 0;
                                    }
                                }
                                else if (this.upgradeEquip.HasLevelUpgrade())
                                {
                                    // The single-step mode previews one level: entry 0 is the
                                    // current equipment and entry 1 is a copy raised by one level
                                    // with that level's costs, preselected as index 1.
                                    List<CostCombined> totalCost = new List<CostCombined>();
                                    this.upgradeLevels.Add(new UpgradeShortcut<EquipShortcut>(this.upgradeEquip, this.upgradeEquip, totalCost));
                                    EquipShortcut copy = (EquipShortcut)this.upgradeEquip.GetCopy(1);
                                    copy.UpgradeLevel(this.screen.Combatant, false, false);
                                    EquipmentLevel level = copy.GetEquipmentLevel();
                                    level.upgradeSettings.CombineCost(totalCost, this.screen.Combatant);
                                    this.upgradeLevels.Add(new UpgradeShortcut<EquipShortcut>(copy, this.upgradeEquip, totalCost));
                                    this.currentUpgrade = this.upgradeLevels.Count - 1;
                                }
                            }
                        }
                        if (MenuDetailsBoxMode.Use == this.upgradeBoxMode && this.useChoice)
                        {
                            if (this.useLevelChangeButtons)
                            {
                                // Level down is active above entry 0, and level up below the last
                                // entry. Upgrade needs a level above the current one whose total
                                // cost the combatant can pay.
                                UIButtonInputContent choice = this.levelDownButton.GetContent();
                                choice.IsActive = this.currentUpgrade > 0;
                                choices.Add(choice);
                                choice = this.levelUpButton.GetContent();
                                choice.IsActive = this.currentUpgrade < this.upgradeLevels.Count - 1;
                                choices.Add(choice);
                                choice = this.upgradeButton.GetContent();
                                choice.IsActive = this.currentUpgrade > 0 && this.upgradeLevels[this.currentUpgrade].CanUpgradeLevel(this.screen.Combatant);
                                choices.Add(choice);
                            }
                            else
                            {
                                UIButtonInputContent choice = this.upgradeButton.GetContent();
                                // Without level buttons the upgrade button checks the selected
                                // preview when there is one. With an empty preview list it checks
                                // whether the equipment itself can be upgraded.
                                choice.IsActive = (0 <= this.currentUpgrade && this.currentUpgrade < this.upgradeLevels.Count) ? this.upgradeLevels[this.currentUpgrade].CanUpgradeLevel(this.screen.Combatant) : this.upgradeEquip.CanUpgradeLevel(this.screen.Combatant);
                                choices.Add(choice);
                            }
                            // The back button is added last, and its place, first or last, sets
                            // the index layout that InputAccepted decodes.
                            this.textBackButton.AddButton(choices);
                        }

                        DragShortcutWrapper drag = null;
                        // The shown data comes from the selected preview level, so the text shows
                        // the stats and costs of that level. Without a preview it comes from the
                        // current equipment.
                        if (0 <= this.currentUpgrade && this.currentUpgrade < this.upgradeLevels.Count)
                        {
                            drag = this.upgradeLevels[this.currentUpgrade].GetDrag(this.screen.Combatant);
                        }
                        else
                        {
                            drag = this.upgradeEquip.GetDrag(this.screen.Combatant);
                        }
                        title = this.upgradeUseTitle ? this.screen.GetUserContent(this.upgradeTitle.GetContent()) : null;
                        if (null != title)
                        {
                            title.ReplaceContent(this.upgradeEquip);
                        }
                        // The message gets the drag wrapper for both of its arguments. Title and
                        // text placeholders are then filled from the real equipment, not from the
                        // preview copy.
                        text = this.screen.GetUserContent(this.upgradeMessage.GetContent(drag, drag));
                        if (null != text)
                        {
                            text.ReplaceContent(this.upgradeEquip);
                        }
                        portrait = this.upgradePortrait.GetPortrait(this.upgradeEquip, this.screen.Combatant);
                    }
                    this.box3.SchematicContext = this.screen.Combatant;
                    this.box3.SetContent(title, text);
                    if (null != portrait)
                    {
                        this.box3.SetPortrait(portrait);
                    }
                    this.box3.SetHeaderContent(null);
                    // Inputs are set every time, possibly to an empty list. Selecting current3
                    // restores the highlighted button after a redraw from the level buttons.
                    this.box3.SetInputs(choices);
                    this.box3.SelectedIndex = this.current3;
                    this.box3.Open();
                }
            }
        }
        #endregion

        #region action
        /// <summary>
        ///     <para>Called when a choice menu was closed.</para>
        /// </summary>
        /// <param name="canceled">Was the choice menu canceled?</param>
        public override void CombatantChoiceClosed(bool canceled)
        {
            // Closing a combatant choice may have changed what the combatant holds, so a refresh
            // is requested whether or not the choice was cancelled.
            this.MarkRefresh();
        }

        /// <summary>
        ///     <para>Upgrades an equipment.</para>
        /// </summary>
        /// <returns>Returns <c>true</c> if the equipment was upgraded, otherwise <c>false</c>.</returns>
        protected virtual bool UseUpgrade()
        {
            if (null != this.upgradeEquip)
            {
                // A preview above entry 0 is applied by paying its combined costs first. If they
                // can't be paid, the fallback below tries a plain one-level upgrade of the
                // selected equipment.
                if (this.currentUpgrade > 0 && this.currentUpgrade < this.upgradeLevels.Count && this.upgradeLevels[this.currentUpgrade].ConsumeUpgradeCosts(this.screen.Combatant))
                {
                    this.upgradeEquip.BeforeLevelUp();
                    // Equipped equipment takes the preview copy's saved state directly, so the
                    // item stays where it is equipped.
                    if (this.upgradeEquip.EquippedOn != null)
                    {
                        this.upgradeEquip.LoadGame(this.upgradeLevels[this.currentUpgrade].Shortcut.SaveGame());
                    }
                    else
                    {
                        // A stack is split so only one item is upgraded. With quantity 3, a copy
                        // holding 2 goes back to the inventory and the remaining single item takes
                        // the preview's saved state.
                        if (this.upgradeEquip.Quantity > 1)
                        {
                            EquipShortcut newEquip = this.upgradeEquip.GetCopy(this.upgradeEquip.Quantity - 1) as EquipShortcut;
                            this.upgradeEquip.Quantity = 1;
                            this.upgradeEquip.LoadGame(this.upgradeLevels[this.currentUpgrade].Shortcut.SaveGame());
                            this.screen.Combatant.Inventory.AddAccess(newEquip, false, false, false);
                        }
                        else if (this.upgradeEquip.Quantity == 1)
                        {
                            this.upgradeEquip.LoadGame(this.upgradeLevels[this.currentUpgrade].Shortcut.SaveGame());
                        }
                    }
                    this.upgradeEquip.AfterLevelUp();
                    // The upgraded item is remembered so CreateEquipChoices can select it again
                    // after the list is rebuilt and sorted.
                    this.findEquip = this.upgradeEquip;
                    return true;
                }
                else if (0 <= this.current2 && this.current2 < this.equips.Count && this.equips[this.current2].CanUpgradeLevel(this.screen.Combatant))
                {
                    // Without a usable preview, the selected equipment is upgraded one step
                    // through the level upgrade action, if the combatant can pay.
                    this.Upgrade(this.equips[this.current2]);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        ///     <para>Upgrades an equipment.</para>
        /// </summary>
        protected virtual void Upgrade(EquipShortcut equip)
        {
            // The direct upgrade raises the equipment one level through the level upgrade action
            // for the screen's combatant. Before and after level up hooks run around it only for
            // equipped equipment.
            if (null != equip)
            {
                if (equip.EquippedOn != null)
                {
                    equip.BeforeLevelUp();
                    ORK.Access.Action.LevelUpgrade(this.screen.Combatant, equip, true, true);
                    equip.AfterLevelUp();
                }
                else if (equip.Quantity > 1)
                {
                    // A stack is split before upgrading, as in UseUpgrade. With quantity 4, a copy
                    // of 3 returns to the inventory and only the remaining single item gains the
                    // level.
                    EquipShortcut newEquip = equip.GetCopy(equip.Quantity - 1) as EquipShortcut;
                    equip.Quantity = 1;
                    ORK.Access.Action.LevelUpgrade(this.screen.Combatant, equip, true, true);
                    this.screen.Combatant.Inventory.AddAccess(newEquip, false, false, false);
                }
                else if(equip.Quantity == 1)
                {
                    ORK.Access.Action.LevelUpgrade(this.screen.Combatant, equip, true, true);
                }
                // The equipment is remembered for reselection even when its quantity was zero or
                // below and nothing was upgraded.
                this.findEquip = equip;
            }
        }
        /// <summary>
        ///     <para>Clears the upgrade details.</para>
        /// </summary>
        protected virtual void ClearUpgrade()
        {
            // Clearing upgradeEquip makes ShowDetails's changed-equipment check succeed, so the
            // next display rebuilds the preview list from scratch.
            this.upgradeEquip = null;
            this.currentUpgrade = 0;
            this.upgradeLevels.Clear();
        }
        #endregion

        /// <summary>
        ///     <para>Unmarks all new equipment used in the view.</para>
        /// </summary>
        protected void UnmarkView()
        {
            // New-content marks are cleared only when the equipment mark settings clear on view.
            // Each item that was unmarked reports a change to the inventory equipment.
            if (MarkNewContent.Equipment.IsUnmarkView)
            {
                for (int i = 0; i < this.equips.Count; i++)
                {
                    if (this.equips[i] != null && MarkNewContent.Equipment.UnmarkView(this.equips[i], null))
                    {
                        this.screen.Combatant.Inventory.Equipment.MarkDataChanged(false);
                    }
                }
            }
        }
        /// <summary>
        ///     <para>Unmarks the selected equipment used in the view.</para>
        /// </summary>
        protected void UnmarkSelection()
        {
            // Only the highlighted equipment is unmarked, with a bounds and null check, and the
            // change is reported with true, unlike the false that UnmarkView passes.
            if (null != this.equips && 0 <= this.current2 && this.current2 < this.equips.Count && this.equips[this.current2] != null && MarkNewContent.Equipment.UnmarkSelection(this.equips[this.current2], null))
            {
                this.screen.Combatant.Inventory.Equipment.MarkDataChanged(true);
            }
        }
    }
}
