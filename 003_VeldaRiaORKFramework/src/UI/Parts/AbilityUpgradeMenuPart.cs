/*
 * Shows a combatant's abilities grouped by ability type, lets the player pick one, and previews or
 * performs a level upgrade that pays the upgrade costs. It uses up to three UI boxes: box for
 * types, box2 for abilities and box3 for upgrade details. The display settings decide whether
 * these boxes share one box object (Same), show one at a time (One), show side by side (Multi), or
 * open only after a selection (Sequence). UI box callbacks such as InputSelected, InputAccepted,
 * Cancel, BoxClosed and FocusGained steer between ShowTypes, ShowAbilities and ShowDetails, which
 * rebuild the button lists from the combatant and then open or refresh their box. The callbacks
 * share state through typeSettings.CurrentIndex, current2, current3, upgradeAbility, upgradeLevels
 * and currentUpgrade. Show(MenuScreen) must run first, because it sets screen and subscribes to
 * combatant events; Refresh later rebuilds whichever boxes are active.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// A menu part that displays upgradeable abilities (i.e. using upgrade settings for level ups 
	/// or equipment abilities that can be learned via upgrades).
	/// The abilities can be separated by ability type.
	/// </summary>
	[EditorSettingInfo("Ability Upgrade", "Displays upgradeable abilities (i.e. using upgrade settings for level ups or equipment abilities that can be learned via upgrades).\nThe abilities can be separated by ability type.")]
	public class AbilityUpgradeMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, ISubTypeHandler<AbilityTypeAsset, AbilityType>
	{
		//#################################
		// - CONTENT 
		//#################################
		#region CONTENT
		// content
		#region TYPE TITLE
		[EditorHelp("Title Content", "The title content of the box.", ""),
		EditorFoldout("Title Content", "The title content of the box.", ""),
		EditorEndFoldout(),
		EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorCondition("useTypeTitle", true),
		EditorEndCondition(),
		EditorAutoInit, EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		#endregion
		#region TYPE MESSAGE
		/// <summary>
		/// Title of the ability box, shown only when useTitle is set. ShowAbilities passes it
		/// through the screen's user content and then through typeSettings.ReplaceTypeContent, so
		/// both the type placeholders and the user placeholders listed below are filled.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", ""),
		EditorFoldout("Title Content", "The title content of the box.", ""),
		EditorEndFoldout(),
		EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorCondition("useTitle", true),
		EditorEndCondition(),
		EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;
		#endregion
		#region MESSAGE
		/// <summary>
		/// Title of the upgrade details box, used only when upgradeUseTitle is set. ShowDetails
		/// fills it with the user content and then calls ReplaceContent with upgradeAbility, so the
		/// name placeholders refer to the ability being upgraded.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", ""),
		EditorFoldout("Title Content", "The title content of the box.", ""),
		EditorEndFoldout(),
		EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorCondition("upgradeUseTitle", true),
		EditorEndCondition(),
		EditorAutoInit, EditorLanguageExport("UpgradeTitle")]
		public Content upgradeTitle;
		#endregion
		// content
		//#################################
		#region LEVEL CHANGE INPUT
		// level change buttons
		#region LEVEL DOWN INPUT
		[EditorFoldout("Level Down Button", "Define the name, description and icon of the button used to change the level down by one.\n" +
			"Please note that you can't reduce the level further than the current level."),
		EditorEndFoldout, EditorAutoInit]
		public ContentInputCustom levelDownButton;
		#endregion
		#region LEVEL UP INPUT
		/// <summary>
		/// Second button of the level change layout. ShowDetails makes it active only while
		/// currentUpgrade is below the last index of upgradeLevels.
		/// </summary>
		[EditorFoldout("Level Up Button", "Define the name, description and icon of the button used to change the level down by one.\n" +
			"Please note that you can't reduce the level further than the current level."),
		EditorEndFoldout, EditorEndCondition, EditorAutoInit]
		public ContentInputCustom levelUpButton;
		#endregion
		// level change Buttons
		#endregion
		#region UPGRADE INPUT
		// ability buttons
		#region ABILITY UPGRADE INPUT
		[EditorFoldout("Upgrade Button", "Define the name, description and icon of the button used to upgrade an ability."),
		EditorEndFoldout, EditorAutoInit]
		public ContentInputCustom upgradeButton;
		#endregion
		#region ABILITY LEARN INPUT
		/// <summary>
		/// When upgradeAbility is an EquipAbilityShortcut, ShowDetails shows this button alone
		/// instead of the level change or upgrade buttons. It is active when the ability's
		/// CanUpgradeLevel check passes for the combatant.
		/// </summary>
		[EditorFoldout("Learn Button", "Define the name, description and icon of the button used to learn an equipment ability.\n" +
			"The learn button is displayed instead of the upgrade button if the ability is an equipment ability."),
		EditorEndFoldout(2), EditorAutoInit, EditorEndCondition(3)]
		public ContentInputCustom learnButton;
		#endregion
		// ability buttons
		#endregion
		#endregion
		//#################################
		//#################################
		// - UIBOX 
		//#################################
		#region UIBOX
		// UI Box
		protected IUIBox box;
		/// <summary>
		/// Ability box. In Same mode it holds the same box object as box or box3, and the code
		/// moves that object between the three fields instead of opening a new box.
		/// </summary>
		protected IUIBox box2;
		/// <summary>
		/// Upgrade details box. ShowDetails creates it as not controllable in HUD mode.
		/// </summary>
		protected IUIBox box3;
		//#################################
		#region UI BOX INPUT
		// UI Box Input
		// Ability Type
		#region TYPE BOX INPUT
		protected List<UIButtonInputContent> typeChoice;
		#endregion
		// Ability
		#region ABILITY BOX INPUT
		protected List<UIButtonInputContent> abilityChoice;
		/// <summary>
		/// Ability to reselect the next time CreateAbilityChoices runs. It is set after an upgrade,
		/// matched by reference, and cleared once the search ends.
		/// </summary>
		protected AbilityShortcut findAbility;
		#endregion
		// Upgrade Input
		#region UPGRADE BOX INPUT
		protected AbilityShortcut upgradeAbility;
		#endregion
		// UI Box Input
		#endregion
		//#################################
		#region TYPE BOX
		// Ability Type Box
		#region DEFINE TYPES
		[EditorFoldout("Available Ability Types", "Define what ability types will be displayed in this menu screen."),
		EditorEndFoldout]
		public MenuTypeSettings<AbilityTypeAsset, AbilityType> typeSettings = new MenuTypeSettings<AbilityTypeAsset, AbilityType>();
		#endregion
		//#################################
		#region TYPE BOX SETTINGS
		// Ability Type Box Settings
		#region TYPE DISPLAY
		[EditorHelp("Type Display", "Select how the ability types will be displayed:\n" +
			"- None: The types won't be displayed, they can be changed using the type change keys.\n" +
			"- UI Box: The types are displayed in their own UI box.\n" +
			"- Merged: The types are merged together, i.e. no type separation.\n" +
			"- Tabs: The types are displayed as tabs in the ability box."),
		EditorFoldout("Type Box Settings", "Define the content and layout of the ability type box.", "")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		#endregion
		#region ABILITY BOX DISPLAY
		/// <summary>
		/// Decides how the type box and the ability box relate. It is read only when types are
		/// shown in their own UI box.
		/// </summary>
		[EditorHelp("Display Type>Abilities", "Select the box display mode (Type to Abilities):\n" +
			"- Same: Types and abilities use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. Types and abilities use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. Types and abilities use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the abilities will only be displayed when a type was selected."),
		EditorCondition("typeDisplay", MenuTypeDisplay.UIBox),
		EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;
		#endregion
		#region TYPE UI BOX
		/// <summary>
		/// Layout for the type box. Show replaces it with uiBox2 when types use a UI box and
		/// display is Same, so types and abilities open in one box.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the ability types.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'."),
		EditorCondition("display", MenuBoxDisplay.Same),
		EditorElseCondition(),
		EditorEndCondition()]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		#endregion
		#region BACK BUTTON
		/// <summary>
		/// CreateTypeChoices appends this back button to typeChoice only when types are displayed
		/// in their own UI box.
		/// </summary>
		[EditorSeparator()]
		public AddBackButton typeBackButton = new AddBackButton();
		#endregion
		#region TITLE USE
		/// <summary>
		/// When false, ShowTypes passes a null title to the type box.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box."),
		EditorSeparator,
		EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		#endregion
		#region MESSAGE
		/// <summary>
		/// Message of the type box. It only gets user (combatant) content replaced, not type
		/// content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box."),
		EditorFoldout("Message Content", "The content displayed in the box.", initialState = false),
		EditorEndFoldout,
		EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorEndCondition(),
		EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		#endregion
		#region CONTENT LAYOUT
		// Ability Type Button
		#region MARK TYPES
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content."),
		EditorSeparator()]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout = false;
		#endregion
		#region TYPE CONTENT LAYOUT
		/// <summary>
		/// Normal layout for type buttons and for the all-type button.
		/// </summary>
		[EditorFoldout("Type Content Layout", "Define the layout for ability type buttons."),
		EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		#endregion
		#region NEW TYPE CONTENT LAYOUT
		/// <summary>
		/// Layout for type buttons whose type holds new content, used only while
		/// useNewTypeContentLayout is set.
		/// </summary>
		[EditorFoldout("New Type Content Layout", "Define the layout for ability type buttons with new content."),
		EditorEndFoldout,
		EditorCondition("useNewTypeContentLayout", true),
		EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();
		#endregion
		#region HEADER TEXTS
		/// <summary>
		/// Header content passed to the type box on each ShowTypes call.
		/// </summary>
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false),
		EditorEndFoldout(2),
		EditorCondition("typeDisplay", MenuTypeDisplay.UIBox),
		EditorEndCondition()]
		public VeldaRia.Makinom.UI.Headers typeHeaders = new VeldaRia.Makinom.UI.Headers();
		#endregion
		// Ability Type Button
		#endregion
		// Ability Type Box Settings
		#endregion
		// Ability Type Box
		#endregion
		#region ABILITIES BOX
		// Ability Box
		#region BOX DISPLAY
		// Ability Box Text
		#region UPGRADE BOX MODE
		[EditorHelp("Display Abilities>Upgrade", "Select the box display mode (Abilities to Upgrade):\n" +
			"- Same: Abilities and upgrade infos use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. Abilities and upgrade infos use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. Abilities and upgrade infos use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the upgrade infos will only be displayed when an ability was selected."),
		EditorFoldout("Ability Box Settings", "Define the content and layout of the ability box.", ""),
		EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.None),
		EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.HUD),
		EditorElseCondition(),
		EditorEndCondition(),
		EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayText = MenuBoxDisplay.Multi;
		#endregion
		#region ABILITY BOX
		/// <summary>
		/// Layout for the ability box. Show overwrites it with uiBox3 when displayText is Same, so
		/// abilities and upgrade details share one layout and one box.
		/// </summary>
		[EditorHelp("Ability Box", "Select the UI box used to display the abilities.\n" +
			"If 'Same' box display is selected, this box will also display the ability types.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The abilities of an input button will be available as selected data via the selected key 'action'."),
		EditorCondition("displayText", MenuBoxDisplay.Same),
		EditorElseCondition(),
		EditorEndCondition()]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
		#endregion
		#region TOOLTIP
		/// <summary>
		/// When set, each ability button gets the ability's drag wrapper as its tooltip.
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over an ability menu item.")]
		public bool enableAbilityTooltip = false;
		#endregion
		#region HAS UPGRADE
		/// <summary>
		/// When set, type and ability queries read the cached upgradeableAbilities list instead of
		/// asking the combatant each time. The cache only holds abilities that have a level
		/// upgrade.
		/// </summary>
		[EditorHelp("Only Has Upgrade", "Only display abilities that have an upgrade available."),
		EditorSeparator()]
		public bool onlyHasUpgrade = false;
		#endregion
		// Ability Box Text
		#endregion
		#region ABILITY TYPES START
		// Ability Types to Start
		#region ADD ATTACKS
		[EditorHelp("Add Attacks", "The combatant's base attacks will be added to the list.")]
		public bool addAttacks = false;
		#endregion
		#region ADD COUNTER
		/// <summary>
		/// Like the other add flags, addTemporary and ignoreAvailability, this is passed unchanged
		/// to every combatant ability query (GetByType, GetTypes, HasType, HasNewTypes). Changing
		/// one therefore changes types, buttons and the upgradeable cache together.
		/// </summary>
		[EditorHelp("Add Counter", "The combatant's counter attack will be added to the list.")]
		public bool addCounter = false;
		#endregion
		#region ADD CLASS
		[EditorHelp("Add Class Ability", "The combatant's class ability will be added to the list.")]
		public bool addClass = false;
		#endregion
		#region ADD ACTIVE ABILITIES
		[EditorHelp("Add Active Abilities", "The combatant's active abilities will be added to the list.")]
		public bool addActive = true;
		#endregion
		#region ADD PASSIVE ABILITIES
		[EditorHelp("Add Passive Abilities", "The combatant's passive abilities will be added to the list.")]
		public bool addPassive = true;
		#endregion
		#region ADD TEMPORARY ABILITIES
		[EditorHelp("Add Temporary Abilities", "Select if temporary abilities will be included (can't be upgraded):\n" +
			"- Yes: Temporary abilities will be included.\n" +
			"- No: Temporary abilities will not be included.\n" +
			"- Only: Only temporary abilities will be displayed.")]
		public IncludeCheckType addTemporary = IncludeCheckType.Yes;
		#endregion
		#region IGNORE AVAILABILITY
		[EditorHelp("Ignore Availability", "Ignore ability availability settings and use all abilities added to the combatant.")]
		public bool ignoreAvailability = false;
		#endregion
		// Ability Types
		#endregion
		#region ABILITY LAYOUT
		// ability layout
		#region PORTRAIT
		[EditorSeparator()]
		public MenuPortraitTypeSelection abilityPortrait = new MenuPortraitTypeSelection();
		#endregion
		#region SORTER
		/// <summary>
		/// Sorts the collected abilities in CreateAbilityChoices before the buttons are built, so
		/// button indices follow the sorted order.
		/// </summary>
		[EditorSeparator()]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
		#endregion
		#region BACK BUTTON
		/// <summary>
		/// Added after the ability buttons in CreateAbilityChoices. InputAccepted treats a chosen
		/// index whose abilities entry is null as going back.
		/// </summary>
		[EditorSeparator()]
		public AddBackButton backButton = new AddBackButton();
		#endregion
		#region TITLE USE
		/// <summary>
		/// When false, the ability box gets a null title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used ability UI box."),
		EditorSeparator]
		public bool useTitle = false;
		#endregion
		#region MESSAGE
		/// <summary>
		/// Message of the ability box. ShowAbilities fills both the user and the type placeholders.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box."),
		EditorFoldout("Message Content", "The content displayed in the box.", initialState = false),
		EditorEndFoldout,
		EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorLanguageExport("Message")]
		public Content message = new Content();
		#endregion
		#region CONTENT LAYOUT
		// Ability Button
		#region MARK ABILITIES
		[EditorHelp("Mark New Abilities", "Use a different content layout for new abilities."),
		EditorSeparator()]
		public bool useNewContentLayout = false;
		#endregion
		#region CONTENT LAYOUT
		/// <summary>
		/// Normal layout for ability buttons. It builds the content from the ability, the combatant
		/// and the ability's drag wrapper.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout for ability buttons."),
		EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		#endregion
		#region NEW CONTENT LAYOUT
		/// <summary>
		/// Used instead of contentLayout for abilities flagged as new content, only while
		/// useNewContentLayout is set.
		/// </summary>
		[EditorFoldout("New Content Layout", "Define the layout for new ability buttons."),
		EditorEndFoldout,
		EditorCondition("useNewContentLayout", true),
		EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		#endregion
		#region HEADER TEXTS
		/// <summary>
		/// Header content set on the ability box in ShowAbilities.
		/// </summary>
		[EditorFoldout("Ability Header Texts", "The header texts displayed above the choices.", "", initialState = false),
		EditorEndFoldout(2)]
		public VeldaRia.Makinom.UI.Headers abilityHeaders = new VeldaRia.Makinom.UI.Headers();
		#endregion
		// Ability Button
		#endregion
		// ability layout
		#endregion
		// Ability Box
		#endregion
		#region UPGRADE BOX
		// Upgrade Box
		#region CONTENT LAYOUT
		// Upgrade Box Text
		#region BOX MODE
		[EditorHelp("Upgrade Box Mode", "Select how the upgrade box is used:\n" +
			"- None: Doesn't display the upgrade box, upgrading is done by accepting an ability in the ability box.\n" +
			"- Use: Allows using upgrades.\n" +
			"- Info: Only displays the upgrades's infos (no upgrading possible).\n" +
			"- HUD: Only displays the upgrades's infos, upgrading is done by accepting an ability in the ability box."),
		EditorFoldout("Upgrade Box Settings", "Define the content and layout of the upgrade box.", "")]
		public MenuDetailsBoxMode upgradeBoxMode = MenuDetailsBoxMode.Use;
		#endregion
		#region UPGRADE BOX
		/// <summary>
		/// Layout for the details box. In Same display mode it is also the layout the ability box
		/// uses, through Show.
		/// </summary>
		[EditorHelp("Upgrade Box", "Select the UI box used to display the a selected upgrade's text.\n" +
			"If 'Same' box display is selected, this box will also display the ability.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'."),
		EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.None),
		EditorElseCondition()]
		public UIBoxLayoutSelection uiBox3 = new UIBoxLayoutSelection();
		#endregion
		#region CLOSE TYPE BOX
		/// <summary>
		/// When set, ShowDetails closes an active type box. In One mode, accepting an ability also
		/// closes it.
		/// </summary>
		[EditorHelp("Close Type Box", "Close the type box when displaying the upgrade box."),
		EditorCondition("displayText", MenuBoxDisplay.Same),
		EditorCondition("displayText", MenuBoxDisplay.One),
		EditorEndCondition(),
		EditorDefaultValue(false)]
		public bool closeTypeBox = false;
		#endregion
		#region PORTRAIT
		/// <summary>
		/// Portrait for the details box, taken from upgradeAbility for the combatant.
		/// </summary>
		[EditorSeparator()]
		public MenuPortraitTypeSelection upgradePortrait = new MenuPortraitTypeSelection();
		#endregion
		#region TITLE USE
		[EditorHelp("Show Title", "Display a title in the name box of the used ability UI box."),
		EditorSeparator]
		public bool upgradeUseTitle = false;
		#endregion
		#region MESSAGE
		/// <summary>
		/// Message of the details box. ShowDetails builds it from the drag wrapper of the previewed
		/// level, so the text can show the upgraded values, and then fills the ability placeholders
		/// from upgradeAbility.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box."),
		EditorFoldout("Message Content", "The content displayed in the box.", initialState = false),
		EditorEndFoldout,
		EditorLabel("Ability Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"),
		EditorLanguageExport("UpgradeMessage")]
		public ContentWithUIKeyHUD upgradeMessage = new ContentWithUIKeyHUD();
		#endregion
		#region USE CHOICE
		/// <summary>
		/// With choice buttons, upgrading happens through InputAccepted on box3. Without them,
		/// Accepted on box3 calls UseUpgrade directly.
		/// </summary>
		[EditorHelp("Use Choice", "Use a choice to upgrade the ability (or cancel).\n" +
			"If disabled, the 'Ok' and 'Cancel' buttons of the UI box will be used."),
		EditorCondition("upgradeBoxMode", MenuDetailsBoxMode.Use)]
		public bool useChoice = false;
		#endregion
		#region BACK BUTTON
		/// <summary>
		/// Its First or Last position shifts the button indices that InputAccepted decodes for the
		/// details box.
		/// </summary>
		[EditorSeparator,
		EditorCondition("useChoice", true)]
		public AddBackButton textBackButton = new AddBackButton();
		#endregion
		#region USE LEVEL CHANGE
		/// <summary>
		/// Lets the details box step through the preview levels in upgradeLevels. Index 0 is the
		/// ability's current level.
		/// </summary>
		[EditorHelp("Use Level Change", "Add buttons to change the level of the ability to preview the changes.\n" +
			"The upgrade will only be finalized when using the upgrade button or the UI box's ok button.\n" +
			"The upgrade display will start at the current level of the ability."),
		EditorSeparator()]
		public bool useLevelChangeButtons = false;
		#endregion
		#region UPGRADE TO MAXIMUM LEVEL
		/// <summary>
		/// Read only when level change buttons are off. ShowDetails then walks upward to the
		/// highest level the combatant can pay for, instead of one level.
		/// </summary>
		[EditorHelp("Upgrade To Max Level", "The ability will upgrade to the highest level possible (depending on upgrade costs).\n" +
			"If disabled, the ability will upgrade one level."),
		EditorCondition("useLevelChangeButtons", false),
		EditorEndCondition()]
		public bool upgradeToMaxLevel = false;
		#endregion
		#region ALLOW MAXIMUM LEVEL
		/// <summary>
		/// When set, ShowDetails adds preview levels even if their combined costs can't be paid.
		/// Paying is still checked by the upgrade button and by UseUpgrade.
		/// </summary>
		[EditorHelp("Allow Maximum Level", "Allow changing up to the maximum level, even if the upgrade costs can't be paid.\n" +
			"The upgrade can still only be done for a level the costs can be paid.\n" +
			"If disabled, you can only change to a level the upgrade costs are available for."),
		EditorCondition("useLevelChangeButtons", true)]
		public bool levelChangeAllowMaximum = false;
		#endregion
		// Upgrade Box Text
		#endregion
		// Upgrade Box
		#endregion
		// UI Box
		#endregion
		//#################################
		//#################################
		// - VARIABLES 
		//#################################
		#region VARIABLES
		// variables
		#region SELECTION
		// save the last choice for every parent type to fix the selection when going back
		// selected ability type button
		protected int current2 = 0;
		// selected ability button
		protected int current3 = 0;
		// last ability type choices
		protected Dictionary<AbilityType, int> lastTypeSelection = new Dictionary<AbilityType, int>();
		#endregion
		// abilities and type from combatant
		protected List<AbilityShortcut> abilities = new List<AbilityShortcut>();
		/// <summary>
		/// Cache filled by UpdateUpgradeableAbilities while onlyHasUpgrade is set. It holds every
		/// included ability of the combatant that has a level upgrade.
		/// </summary>
		protected List<AbilityShortcut> upgradeableAbilities = new List<AbilityShortcut>();
		/// <summary>
		/// Dirty flag for upgradeableAbilities. Refresh sets it, and UpdateUpgradeableAbilities
		/// clears it after reloading.
		/// </summary>
		protected bool updateUpgradeableList = true;
		// upgrades
		protected List<UpgradeShortcut<AbilityShortcut>> upgradeLevels = new List<UpgradeShortcut<AbilityShortcut>>();
		/// <summary>
		/// Index into upgradeLevels. Entry 0 is the unchanged ability, and higher entries are
		/// upgraded copies. UseUpgrade only applies an entry above 0 this way.
		/// </summary>
		protected int currentUpgrade = 0;
		// variables
		#endregion
		//#################################
		//#################################
		// - CONSTRUCTORS 
		//#################################
		#region CONSTRUCTORS
		// constructors
		public AbilityUpgradeMenuPart()
		{}
		// constructors
		#endregion
		//#################################
		//#################################
		// - PROPERTIES : IMENUPART 
		//#################################
		#region IMENUPART
		// IMenuPart
		/**
		 * IType Methods
		 */
		#region IMENUPART / ITYPE
		// IMenuElement > ITYPE
		public override bool IsType(object value)
		{
			// Compares the Type object of AbilityTypeAsset with the argument. It is true only when
			// value is that Type object itself, not an instance.
			return typeof(AbilityTypeAsset).Equals(value);
		}
		#endregion
		/**
		 * UI Box Properties
		 */
		#region IMENUPART / BOXES
		// IMenuElement > BOXES
		public override bool IsOpened
		{
			get
			{
				// Open as long as any one of the three boxes is open.
				return (this.box != null && this.box.IsOpen) 
					|| (this.box2 != null && this.box2.IsOpen) 
					|| (this.box3 != null && this.box3.IsOpen);
			}
		}
		public override bool IsClosed
		{
			get
			{
				// Only null fields count as closed. A box that is still closing keeps its field
				// set until BoxClosed or Close clears it.
				return this.box == null && this.box2 == null && this.box3 == null;
			}
		}
		public override bool Controlable
		{
			get
			{
				// Reports the open state rather than a stored flag. The setter below pushes the
				// value to each existing box.
				return this.IsOpened;
			}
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
				if(this.box3 != null)
				{
					this.box3.IsControlable = value;
				}
			}
		}
		#endregion
		// IMenuPart
		#endregion
		//#################################
		
		
		
		
		
		
		
		//#################################
		//#################################
		// - METHODS : IUIBOXCONTROL 
		//#################################
		#region IUIBOXCONTROL
		// IUIBoxControl
		#region IUIBOXCONTROL / INPUT
		public virtual bool Tick(IUIBox origin)
		{
			// Checks the type change keys first. Returning true tells the box that this tick's
			// input was used.
			if(this.CheckChangeTypeKeys(origin))
			{
				return true;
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
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			// A result of 0 means no type change key was used. Otherwise the result is the step to
			// move the current type by.
			int change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if(change != 0)
			{
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					// Wraps around the type buttons. For example, with 3 entries in typeChoice,
					// index 0 and change -1 give -1, which wraps to 2. Going past the end wraps to
					// 0.
					int index = this.typeSettings.CurrentIndex + change;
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
						// Only the type box's highlight is moved here. The ability box is redrawn
						// below only when the keys came from it.
						this.box.SelectedIndex = index;
					}
					// Type keys pressed in the ability box redraw its abilities for the new type,
					// without taking focus.
					if(this.box2 == origin)
					{
						// abilities of this type
						this.ShowAbilities(false);
					}
				}
				else if(this.box2 == origin)
				{
					// Without a type box, the type list is rebuilt first so Types.Count is current
					// before the index wraps.
					this.CreateTypeList();
					// change current type
					this.typeSettings.CurrentIndex += change;
					// Same wrap as above, but over typeSettings.Types, because no type buttons
					// exist in these modes.
					if(this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = this.typeSettings.Types.Count - 1;
					}
					else if(this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					// show abilities again
					this.ShowAbilities(false);
				}
				// Any nonzero change counts as handled, even when the origin box needed no redraw.
				return true;
			}
			return false;
		}
		#endregion
		#region IUIBOXCONTROL / BOX
		public virtual void BoxOpened(IUIBox origin)
		{}
		public virtual void BoxClosed(IUIBox origin)
		{
			// An Exit closing comes from Close(false) and only drops the reference. No other box
			// is opened.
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
				else if(this.box3 == origin)
				{
					this.box3 = null;
				}
			}
			else
			{
				// For every other closing, the field is cleared first, so the Show methods called
				// next create a new box.
				if(this.box == origin)
				{
					this.box = null;
					// In One mode a Default closing of the type box means a type was accepted, so
					// the ability box opens focused. Cancel, Root and None closings open nothing
					// here.
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if(MenuBoxDisplay.One == this.display)
						{
							// show abilities again
							this.ShowAbilities(true);
							// focus abilities on back
							this.box2.RequestFocus();
							// Reapplies the remembered ability selection, so the description and
							// the details box follow current2.
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
					// In One mode a Default closing of the ability box follows an accepted
					// ability. It opens the details box unless the upgrade box is off or only a
					// HUD.
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						// ability upgrade details
						if(MenuBoxDisplay.One == this.displayText && MenuDetailsBoxMode.None != this.upgradeBoxMode 
							&& MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
						{
							this.ShowDetails(true);
						}
					}
					else if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						// Cancelling the ability box in One mode brings the type box back.
						if(MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.display)
						{
							// show types on back
							this.ShowTypes();
						}
					}
				}
				else if(this.box3 == origin)
				{
					// Clearing the pending upgrade makes the next ShowDetails rebuild
					// upgradeLevels. Otherwise its changed-ability check would keep the old
					// preview.
					this.box3 = null;
					// cancel ability to upgrade
					this.ClearUpgrade();
					// show ability again
					if(MenuBoxDisplay.One == this.displayText && MenuDetailsBoxMode.None != this.upgradeBoxMode 
						&& MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
					{
						// A Root closing comes from the type box regaining focus, so the abilities
						// reopen unfocused and the type box keeps focus. A Cancel closing reopens
						// the abilities focused.
						if(MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
						{
							this.ShowAbilities(false);
							if(this.box != null)
							{
								this.box.RequestFocus();
							}
						}
						else if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
						{
							this.ShowAbilities(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
			}
		}
		public virtual void FocusGained(IUIBox origin)
		{
			// blockMarkRefresh is true while Show() builds the boxes, which keeps this data check
			// from running during setup.
			if(this.blockMarkRefresh == false && this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false, false, false);
			}
			// The type box got focus. In Sequence mode the ability and details boxes close, and
			// any open details box gives way according to displayText.
			if(this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				this.ShowDescription(origin);
				// In Sequence mode, boxes to the right are only shown for a chosen type, so they
				// close when focus returns to the types.
				if(MenuBoxDisplay.Sequence == this.display)
				{
					if(UIBoxSetting.IsActive(this.box2))
					{
						this.box2.Close(MenuScreen.ClosingInfo.None);
					}
					if(UIBoxSetting.IsActive(this.box3))
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
				}
				// A details box that is still open gives way. In Same mode the shared box object
				// moves back to box2 and shows abilities again, Sequence closes it, and One closes
				// it with Root so BoxClosed reopens the abilities.
				if(UIBoxSetting.IsActive(this.box3) && MenuDetailsBoxMode.None != this.upgradeBoxMode 
					&& MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
				{
					if(this.displayText == MenuBoxDisplay.Same)
					{
						// move box 3 to box 2
						this.box2 = this.box3;
						this.box3 = null;
						this.ShowAbilities(false);
					}
					else if(MenuBoxDisplay.Sequence == this.displayText)
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
					else if(MenuBoxDisplay.One == this.displayText)
					{
						this.box3.Close(MenuScreen.ClosingInfo.Root);
					}
				}
			}
			else if(this.box2 == origin && UIBoxSetting.IsActive(this.box2))
			{
				// Focusing the ability box removes the new-content marks for all listed abilities
				// and for the selected one.
				this.ShowDescription(origin);
				this.UnmarkView();
				this.UnmarkSelection();
				// In Sequence mode the details box is shown only after an ability is accepted, so
				// it closes when focus comes back to the abilities.
				if(MenuBoxDisplay.Sequence == this.displayText && UIBoxSetting.IsActive(this.box3) 
					&& MenuDetailsBoxMode.None != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
				{
					this.box3.Close(MenuScreen.ClosingInfo.None);
				}
			}
		}
		public virtual void FocusLost(IUIBox origin)
		{}
		public override bool FocusFirst()
		{
			// Focus goes to the first existing box in the order types, abilities, details.
			if(this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			else if(this.box2 != null)
			{
				this.box2.RequestFocus();
				return true;
			}
			else if(this.box3 != null)
			{
				this.box3.RequestFocus();
				return true;
			}
			return false;
		}
		public override bool IsFocused()
		{
			// True when any existing box has focus.
			return (this.box != null && this.box.IsFocused) 
				|| (this.box2 != null && this.box2.IsFocused) 
				|| (this.box3 != null && this.box3.IsFocused);
		}
		public virtual void OutOfBoxClicked(IUIBox origin)
		{}
		#endregion
		#region IUIBOXCONTROL / CHOICE
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			// In the details box, the Ok button is shown only in Use mode, because Info and HUD
			// can't upgrade. Other boxes always show it.
			return this.box3 == origin ? MenuDetailsBoxMode.Use == this.upgradeBoxMode : true;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			// In the details box, Ok is only active in Use mode when the selected ability can be
			// upgraded. All other boxes always have it active.
			return this.box3 != origin 
				|| (MenuDetailsBoxMode.Use == this.upgradeBoxMode 
				&& this.current2 >= 0 
				&& this.current2 < this.abilities.Count 
				&& this.abilities[this.current2] != null 
				&& this.abilities[this.current2].CanUpgradeLevel(this.screen.Combatant));
		}
		public virtual void Accepted(IUIBox origin)
		{
			// Ok in the details box without choice buttons upgrades directly. On success the
			// pending upgrade is cleared and the details are redrawn from the new level. On
			// failure the fail sound plays.
			if(this.box3 == origin && this.abilities.Count > 0 
				&& this.current2 >= 0 && this.current2 < this.abilities.Count 
				&& this.abilities[this.current2] != null 
				&& MenuDetailsBoxMode.Use == this.upgradeBoxMode && this.useChoice == false)
			{
				if(this.UseUpgrade())
				{
					this.ClearUpgrade();
					this.ShowDetails(true);
				}
				else
				{
					origin.BoxSettings.Audio.PlayFail();
				}
			}
			else
			{
				// Every other Ok goes through the normal input handling with the box's highlighted
				// index.
				this.InputAccepted(origin, origin.SelectedIndex);
			}
		}
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			// The details box has no Cancel button when the upgrade box is off or only a HUD.
			return this.box3 == origin ? MenuDetailsBoxMode.None != this.upgradeBoxMode 
				&& MenuDetailsBoxMode.HUD != this.upgradeBoxMode : true;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		public virtual void Canceled(IUIBox origin)
		{
			// The cancel sound plays here, so Cancel itself can also be called silently from
			// InputAccepted.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}
		protected void Cancel(IUIBox origin)
		{
			// Rechecks the combatant's data before the boxes change.
			this.screen.Combatant.Inventory.CheckDataChanged(false, false, true, false, false, false);
			if(this.box == origin)
			{
				// At the starting parent type, cancelling the types closes the whole screen.
				// Otherwise it climbs one parent level and restores the index remembered for that
				// level, or 0.
				if(this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
				{
					this.screen.Close();
				}
				else
				{
					this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
					if(this.typeSettings.CurrentParentType != null 
						&& this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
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
			else if(this.box2 == origin)
			{
				// How leaving the ability box works depends on the type display and the box mode.
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if(this.display == MenuBoxDisplay.Same)
					{
						// In Same mode the shared box object moves back to box and shows types
						// again. An open details box is closed.
						this.box = this.box2;
						this.box2 = null;
						this.ShowTypes();
						if(UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.One == this.display)
					{
						// In One mode a Cancel closing makes BoxClosed reopen the type box.
						this.box2.Close(MenuScreen.ClosingInfo.Cancel);
						if(UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.display)
					{
						// In Multi mode both boxes stay open and only focus moves back.
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.display)
					{
						// In Sequence mode the ability box closes because it was only shown for
						// the chosen type.
						this.box2.Close(MenuScreen.ClosingInfo.None);
						this.box.RequestFocus();
					}
				}
				else
				{
					// Without a type box there is nothing to go back to, so the screen closes.
					this.screen.Close();
				}
			}
			else if(this.box3 == origin 
				&& MenuDetailsBoxMode.None != this.upgradeBoxMode && MenuDetailsBoxMode.HUD != this.upgradeBoxMode)
			{
				// Leaving the details box. Same moves the shared box object back to box2, One
				// closes it so BoxClosed reopens the abilities, and Multi and Sequence return
				// focus to box2.
				if(this.displayText == MenuBoxDisplay.Same)
				{
					// move box 3 to box 2
					this.box2 = this.box3;
					this.box3 = null;
					this.ShowAbilities(true);
				}
				else if(MenuBoxDisplay.One == this.displayText)
				{
					// The Cancel closing makes BoxClosed reopen the ability box focused and
					// reselect current2.
					this.box3.Close(MenuScreen.ClosingInfo.Cancel);
				}
				else if(MenuBoxDisplay.Multi == this.displayText)
				{
					this.box2.RequestFocus();
				}
				else if(MenuBoxDisplay.Sequence == this.displayText)
				{
					this.box3.Close(MenuScreen.ClosingInfo.None);
					this.box2.RequestFocus();
				}
			}
		}
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Ok on a type button. The index check ignores presses outside the type choices.
			if(this.box == origin && this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
			{
				// A changed index goes through InputSelected first, so the remembered selection
				// and the Multi ability box follow the accepted type.
				if(this.typeSettings.CurrentIndex != index)
				{
					this.InputSelected(origin, index);
				}
				this.typeSettings.CurrentIndex = index;
				// A null current type is the back button entry.
				if(this.typeSettings.CurrentType == null)
				{
					// go to parent box
					this.Cancel(this.box);
				}
				else
				{
					// t is null when sub types are merged or the all-type button was chosen, so
					// the code never descends into sub types in those cases.
					AbilityType t = this.typeSettings.mergeSubTypes 
						|| this.typeSettings.IsAllType(this.typeSettings.CurrentType) 
						? null : this.typeSettings.CurrentType;
					
					// A type with sub types, other than the current parent, becomes the new
					// parent. The type box then lists its sub types and restores that level's
					// remembered index.
					if(t != null && t != this.typeSettings.CurrentParentType && t.HasSubTypes())
					{
						// has subtypes, show them
						
						// remember selection
						this.typeSettings.CurrentParentType = t;
						if(this.typeSettings.CurrentParentType != null 
							&& this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
						{
							this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
						}
						else
						{
							// A parent level visited for the first time starts at its first sub
							// type.
							this.typeSettings.CurrentIndex = 0;
						}
						
						// update types to subtypes
						this.ShowTypes();
					}
					else
					{
						// go to ability box
						if(this.display == MenuBoxDisplay.Same)
						{
							// move box 1 to box 2
							this.box2 = this.box;
							this.box = null;
							// In Same mode the box object just moved from box to box2 is refilled
							// with abilities and keeps focus.
							this.ShowAbilities(true);
							this.box2.RequestFocus();
							
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.One == this.display)
						{
							// In One mode the type box closes with the default closing, and
							// BoxClosed then opens the abilities.
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi == this.display)
						{
							// In Multi mode the ability box is already showing the highlighted
							// type, so only focus moves.
							this.box2.RequestFocus();
							
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.Sequence == this.display)
						{
							// In Sequence mode the ability box opens only now, focused on the
							// remembered ability.
							this.ShowAbilities(true);
							this.box2.RequestFocus();
							
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
			}
			else if(this.box2 == origin && this.abilityChoice != null && index >= 0 && index < this.abilityChoice.Count)
			{
				// Ok on an ability button stores the chosen index before acting on it.
				this.current2 = index;
				// A null entry is the back button.
				if(this.abilities[this.current2] == null)
				{
					this.Cancel(this.box2);
				}
				else if(MenuDetailsBoxMode.None == this.upgradeBoxMode || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
				{
					// upgrade ability
					if(this.abilities[this.current2].CanUpgradeLevel(this.screen.Combatant))
					{
						// When the upgrade box is off or a HUD, accepting upgrades at once if the
						// combatant can pay. If it can't, nothing happens.
						this.Upgrade(this.abilities[this.current2]);
					}
				}
				else
				{
					// show ability details
					if(this.displayText == MenuBoxDisplay.Same)
					{ // move box 2 to box 3
						// In Same mode the box object moves from box2 to box3 and shows the
						// selected ability's upgrade details.
						this.box3 = this.box2;
						this.box2 = null;
						this.ShowDetails(true);
					}
					else if(MenuBoxDisplay.One == this.displayText)
					{
						// In One mode the ability box closes, and BoxClosed opens the details. The
						// type box also closes when closeTypeBox is set.
						this.box2.Close();
						if(this.closeTypeBox && UIBoxSetting.IsActive(this.box))
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayText)
					{
						// In Multi mode the details box already follows the selection, so only
						// focus moves.
						this.box3.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayText)
					{
						// In Sequence mode the details box opens now, focused.
						this.ShowDetails(true);
					}
				}
			}
			else if(this.box3 == origin && this.upgradeAbility != null)
			{
				// Choice buttons in the details box. Only the Use mode with useChoice acts on
				// them.
				this.current3 = index;
				if(MenuDetailsBoxMode.Use == this.upgradeBoxMode)
				{
					if(this.useChoice)
					{
						// Decodes the level change layout. With a first back button the order is 0
						// back, 1 down, 2 up, 3 upgrade. With a last back button it is 0 down, 1
						// up, 2 upgrade, 3 back. Without a back button it is 0 down, 1 up, 2
						// upgrade.
						if(this.useLevelChangeButtons && (this.upgradeAbility is EquipAbilityShortcut) == false)
						{
							if((this.textBackButton.First && this.current3 == 0) 
								|| (this.textBackButton.Last && this.current3 == 3))
							{
								// cancel upgrading
								this.Cancel(origin);
							}
							else if(this.current3 == (this.textBackButton.First ? 1 : 0))
							{
								// level down
								this.currentUpgrade--;
								// Level down stops at entry 0, the current level.
								if(this.currentUpgrade < 0)
								{
									this.currentUpgrade = 0;
								}
								this.ShowDetails(true);
							}
							else if(this.current3 == (this.textBackButton.First ? 2 : 1))
							{
								// level up
								this.currentUpgrade++;
								// Level up stops at the last preview. For example, with 3 entries
								// currentUpgrade stays at 2 or below.
								if(this.currentUpgrade >= this.upgradeLevels.Count)
								{
									this.currentUpgrade = this.upgradeLevels.Count - 1;
								}
								this.ShowDetails(true);
							}
							else if(this.current3 == (this.textBackButton.First ? 3 : 2))
							{
								// upgrade the ability
								this.UseUpgrade();
								// The pending upgrade is cleared whether or not UseUpgrade
								// succeeded, so ShowDetails rebuilds the preview from the
								// ability's real level.
								this.ClearUpgrade();
								this.ShowDetails(true);
							}
						}
						else
						{
							// level up button
							if((this.textBackButton.First && this.current3 == 0) 
								|| (this.textBackButton.Last && this.current3 == 1))
							{ // cancel
								// In the single upgrade or learn layout, a first back button sits
								// at 0 and a last one at 1. Any other index tries the upgrade.
								this.Cancel(origin);
							}
							else if(this.UseUpgrade())
							{ // use
								this.ClearUpgrade();
								this.ShowDetails(true);
							}
							else
							{ // fail
								// The fail sound plays when the upgrade or learn attempt failed.
								origin.BoxSettings.Audio.PlayFail();
							}
						}
					}
				}
			}
		}
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin)
			{ // ability type changed
				// The highlighted type becomes the current type. Its description shows only while
				// the type box has focus.
				this.typeSettings.CurrentIndex = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				// remember selection
				if(this.typeSettings.CurrentParentType != null)
				{
					// The index is remembered per parent type, so going back up a level with
					// Cancel restores it.
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = 
						this.typeSettings.CurrentIndex;
				}
				// show ability content
				if(MenuBoxDisplay.Multi == this.display)
				{
					// In Multi mode the ability box follows the highlighted type at once.
					this.ShowAbilities(false);
				}
			}
			else if(this.box2 == origin)
			{ // ability changed
				// The highlighted ability becomes current2. Its description shows and its new mark
				// is removed only while box2 has focus.
				this.current2 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
				}
				if(MenuBoxDisplay.Multi == this.displayText)
				{ // upgrade details
					// In Multi mode the details follow the highlight. In Sequence mode they follow
					// only if the details box is already open.
					this.ShowDetails(false);
				}
				else if(MenuBoxDisplay.Sequence == this.displayText 
					&& UIBoxSetting.IsActive(this.box3))
				{
					this.ShowDetails(false);
				}
			}
			else if(this.box3 == origin)
			{ // upgrade selection
				// Only the index is stored. Details buttons act in InputAccepted.
				this.current3 = index;
			}
		}
		#endregion
		#region IUIBOXCONTROL / TAB
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if(this.box2 == origin)
			{
				// Each tab is a type button, so choosing a tab sets the current type and redraws
				// the abilities without taking focus.
				this.typeSettings.CurrentIndex = index;
				this.ShowAbilities(false);
			}
		}
		#endregion
		// IUIBoxControl
		#endregion
		//#################################
		
		
		
		
		
		//#################################
		//#################################
		// - METHODS 
		//#################################
		#region METHODS
		// methods
		#region UPGRADES
		protected virtual void UpdateUpgradeableAbilities()
		{
			// Reloads the cache only when onlyHasUpgrade is set and the flag is dirty. It fetches
			// abilities of all types with sub types merged, then drops those without a level
			// upgrade.
			if(this.onlyHasUpgrade && this.updateUpgradeableList)
			{
				// get list
				this.upgradeableAbilities.Clear();
				this.screen.Combatant.Abilities.GetByType
					(	true, 
						null,
						this.addAttacks, 
						this.addCounter, 
						this.addClass,
						this.addActive, 
						this.addPassive,
						this.addTemporary,
						this.ignoreAvailability,
						ref this.upgradeableAbilities);
				// remove abilities with no upgrade settings
				for(int i = 0; i < this.upgradeableAbilities.Count; i++)
				{
					if(this.upgradeableAbilities[i].HasLevelUpgrade() == false)
					{
						// The index is stepped back after removing so the next item isn't skipped.
						// For example, removing index 2 of 5 checks the new item at index 2 next.
						this.upgradeableAbilities.RemoveAt(i--);
					}
				}
				// updated done
				this.updateUpgradeableList = false;
			}
		}
		#endregion
		/**
		 * Abilities
		 */
		#region METHODS / ABILITIES
		public virtual List<AbilityType> GetTypes()
		{
			// With onlyHasUpgrade, the types come from the cached upgradeable abilities and not
			// from the combatant, so types with no upgradeable ability don't appear.
			if(this.onlyHasUpgrade)
			{
				// update only if needed
				this.UpdateUpgradeableAbilities();
				
				List<AbilityType> list = new List<AbilityType>();
				for(int j = 0; j < this.upgradeableAbilities.Count; j++)
				{
					this.upgradeableAbilities[j].Setting.GetType(list);
				}
				return list;
			}
			else
			{
				// Without the filter, the combatant is asked directly, and empty types are
				// included when typeSettings shows them.
				return this.screen.Combatant.Abilities.GetTypes(
					this.typeSettings.showEmptyTypes,
					this.addAttacks,
					this.addCounter,
					this.addClass,
					this.addActive,
					this.addPassive,
					this.addTemporary,
					this.ignoreAvailability);
			}
		}
		/// <summary>
		/// Same as GetTypes, but limited to one parent type. AddTypeToList is given each type of
		/// each cached ability.
		/// </summary>
		public virtual List<AbilityType> GetTypes(AbilityType parentType)
		{
			if(this.onlyHasUpgrade)
			{
				// update only if needed
				this.UpdateUpgradeableAbilities();
				
				List<AbilityType> list = new List<AbilityType>();
				for(int j = 0; j < this.upgradeableAbilities.Count; j++)
				{
					List<AbilityType> ltypes = new List<AbilityType>();
					this.upgradeableAbilities[j].Setting.GetType(ltypes);
					for(int i = 0; i < ltypes.Count; i++)
					{
						ltypes[i].AddTypeToList(parentType, ref list);
					}
				}
				return list;
			}
			else
			{
				return this.screen.Combatant.Abilities.GetTypes(
					parentType,
					this.typeSettings.showEmptyTypes,
					this.addAttacks,
					this.addCounter,
					this.addClass,
					this.addActive,
					this.addPassive,
					this.addTemporary,
					this.ignoreAvailability);
			}
		}
		/// <summary>
		/// With the filter, returns true at the first cached ability of the type. When
		/// checkNewContent is set, that ability must also be flagged as new.
		/// </summary>
		public virtual bool HasType(bool checkParent, AbilityType type, bool checkNewContent)
		{
			if(this.onlyHasUpgrade)
			{
				// update only if needed
				this.UpdateUpgradeableAbilities();
				
				for(int i = 0; i < this.upgradeableAbilities.Count; i++)
				{
					if(this.upgradeableAbilities[i].Setting.IsType(type, checkParent)
						&& (checkNewContent == false || this.upgradeableAbilities[i].IsNewContent))
					{
						return true;
					}
				}
			}
			else
			{
				return this.screen.Combatant.Abilities.HasType(checkParent, type, 
					this.addAttacks,
					this.addCounter,
					this.addClass,
					this.addActive,
					this.addPassive,
					this.addTemporary,
					this.ignoreAvailability,
					checkNewContent);
			}
			// Reached only in the filtered case when no cached ability matched, including when the
			// cache is empty.
			return false;
		}
		#endregion
		/**
		 * Create Menu Items
		 */
		#region METHODS / CREATE MENU ITEMS
		#region TYPES
		protected void CreateTypeList()
		{
			// Passes this part as the sub type handler. The first argument tells typeSettings
			// whether types get their own UI box.
			this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay, this, ORK.AbilityTypes, null);
		}
		protected void CreateTypeChoices()
		{
			// The list is replaced on every call. It stays empty when the screen has no combatant.
			this.typeChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant != null)
			{
				this.CreateTypeList();
				for(int i = 0; i < this.typeSettings.Types.Count; i++)
				{
					UIButtonInputContent input = null;
					// The all-type entry uses the all-type button content. It gets the new-content
					// layout when any listed type holds new abilities.
					if(this.typeSettings.IsAllType(this.typeSettings.Types[i]))
					{
						if(this.useNewTypeContentLayout 
							&& this.screen.Combatant.Abilities.HasNewTypes(true, 
							    this.typeSettings.Types,
								this.addAttacks,
								this.addCounter, 
								this.addClass,
								this.addActive,
								this.addPassive,
								this.addTemporary,
								this.ignoreAvailability))
						{
							input = this.newTypeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							input = this.typeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						// When empty types are listed but must not be selectable, each button is
						// deactivated if its type has no abilities. Sub types count when types use
						// their own box or are merged.
						if(this.typeSettings.showEmptyTypes && this.typeSettings.activeEmptyTypes == false)
						{
							input.IsActive = this.screen.Combatant.Abilities.HasType(
								MenuTypeDisplay.UIBox == this.typeDisplay 
									|| this.typeSettings.mergeSubTypes, 
								null,
								this.addAttacks,
								this.addCounter,
								this.addClass,
								this.addActive,
								this.addPassive,
								this.addTemporary,
								this.ignoreAvailability,
								false);
						}
					}
					else
					{
						// A normal type button uses the new-content layout when the type,
						// including sub types in the same cases as above, holds a new ability.
						if(this.useNewTypeContentLayout 
							&& this.screen.Combatant.Abilities.HasType(
							MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes, 
							this.typeSettings.Types[i],
							this.addAttacks,
							this.addCounter,
							this.addClass,
							this.addActive,
							this.addPassive,
							this.addTemporary,
							this.ignoreAvailability,
							true))
						{
							input = this.newTypeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						else
						{
							input = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						if(this.typeSettings.showEmptyTypes && this.typeSettings.activeEmptyTypes == false)
						{
							input.IsActive = this.screen.Combatant.Abilities.HasType(
								MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes, 
								this.typeSettings.Types[i],
								this.addAttacks,
								this.addCounter,
								this.addClass,
								this.addActive,
								this.addPassive,
								this.addTemporary,
								this.ignoreAvailability,
								false);
						}
						// When enabled, the type itself serves as the button's tooltip.
						if(this.typeSettings.enableTypeTooltip)
						{
							input.Tooltip = this.typeSettings.Types[i];
						}
					}
					this.typeChoice.Add(input);
				}
				// Only a separate type box gets a back button. Tabs and the type change keys
				// don't.
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					this.typeBackButton.AddButton<AbilityType>(this.typeChoice, this.typeSettings.Types);
				}
			}
		}
		#endregion
		#region ABILITIES
		protected void CreateAbilityChoices()
		{
			// The abilities and their buttons are rebuilt from scratch. Both stay empty when there
			// is no combatant.
			this.abilities.Clear();
			this.abilityChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant != null)
			{
				// In tab mode the type buttons are the ability box's tabs, so they are rebuilt
				// together with the abilities.
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{ // tabs
					this.CreateTypeChoices();
				}
				// Abilities from several types are collected when types are merged, or when the
				// all-type entry is current in the UIBox, Tabs or None display.
				if(MenuTypeDisplay.Merged == this.typeDisplay 
					|| (this.typeSettings.IsAllType(this.typeSettings.CurrentType) 
						&& (MenuTypeDisplay.UIBox == this.typeDisplay 
							|| MenuTypeDisplay.Tabs == this.typeDisplay 
							|| this.typeDisplay == MenuTypeDisplay.None)))
				{ // merged or all type
					// allTypes takes everything under the current parent type. Otherwise each type
					// in the current list is queried on its own.
					if(this.typeSettings.allTypes)
					{ // all normal (show all)
						// With onlyHasUpgrade, abilities come from filtering the cache and not
						// from querying the combatant.
						if(this.onlyHasUpgrade)
						{
							for(int i = 0; i < this.upgradeableAbilities.Count; i++)
							{
								if(this.upgradeableAbilities[i].Setting.IsType(this.typeSettings.CurrentParentType, 
									this.typeSettings.mergeSubTypes))
								{
									this.abilities.Add(this.upgradeableAbilities[i]);
								}
							}
						}
						else
						{
							this.screen.Combatant.Abilities.GetByType(
								this.typeSettings.mergeSubTypes,
								this.typeSettings.CurrentParentType,
								this.addAttacks,
								this.addCounter,
								this.addClass,
								this.addActive,
								this.addPassive,
								this.addTemporary,
								this.ignoreAvailability,
								ref this.abilities);
						}
					}
					else if(this.typeSettings.Types != null)
					{ // search "types"
						// Null and all-type entries are skipped, because they aren't real types to
						// query.
						for(int i = 0; i < this.typeSettings.Types.Count; i++)
						{
							if(this.typeSettings.Types[i] != null 
								&& this.typeSettings.IsAllType(this.typeSettings.Types[i]) == false)
							{
								if(this.onlyHasUpgrade)
								{
									for(int j = 0; j < this.upgradeableAbilities.Count; j++)
									{
										if(this.upgradeableAbilities[j].Setting.IsType(this.typeSettings.Types[i], 
											this.typeSettings.mergeSubTypes))
										{
											this.abilities.Add(this.upgradeableAbilities[j]);
										}
									}
								}
								else
								{
									this.screen.Combatant.Abilities.GetByType(
										this.typeSettings.mergeSubTypes,
										this.typeSettings.Types[i],
										this.addAttacks,
										this.addCounter,
										this.addClass,
										this.addActive,
										this.addPassive,
										this.addTemporary,
										this.ignoreAvailability,
										ref this.abilities);
								}
							}
						}
					}
				}
				else if(this.typeSettings.CurrentType != null)
				{ // single type
					// A single selected type. Sub types are included when typeSettings merges
					// them.
					if(this.onlyHasUpgrade)
					{
						for(int j = 0; j < this.upgradeableAbilities.Count; j++)
						{
							if(this.upgradeableAbilities[j].Setting.IsType(this.typeSettings.CurrentType, 
								this.typeSettings.mergeSubTypes))
							{
								this.abilities.Add(this.upgradeableAbilities[j]);
							}
						}
					}
					else
					{
						this.screen.Combatant.Abilities.GetByType(
							this.typeSettings.mergeSubTypes,
							this.typeSettings.CurrentType,
							this.addAttacks,
							this.addCounter,
							this.addClass,
							this.addActive,
							this.addPassive,
							this.addTemporary,
							this.ignoreAvailability,
							ref this.abilities);
					}
				}
				// Buttons are built after sorting, so button index i matches abilities[i] until
				// the back button is added.
				if(this.abilities.Count > 0)
				{
					Screen.Sort(this.contentSorter, ref this.abilities);
					for(int i = 0; i < this.abilities.Count; i++)
					{
						if(this.abilities[i] != null)
						{
							// The drag wrapper feeds both the button content and, when enabled,
							// the tooltip.
							DragShortcutWrapper drag = this.abilities[i].GetDrag(this.screen.Combatant);
							UIButtonInputContent input = this.useNewContentLayout 
								&& this.abilities[i].IsNewContent 
								? this.newContentLayout.GetContent(this.abilities[i], this.screen.Combatant, drag) 
								: this.contentLayout.GetContent(this.abilities[i], this.screen.Combatant, drag);
							
							// Each button carries its ability as schematic context.
							input.SchematicContext = this.abilities[i];
							
							this.abilityPortrait.SetButtonPortrait(input, this.abilities[i], this.screen.Combatant);
							
							if(this.enableAbilityTooltip)
							{
								input.Tooltip = drag;
							}
							// In None and HUD modes accepting an ability upgrades it at once, so
							// abilities the combatant can't upgrade now get inactive buttons.
							if(MenuDetailsBoxMode.None == this.upgradeBoxMode || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
							{
								input.IsActive = this.abilities[i].CanUpgradeLevel(this.screen.Combatant);
							}
							this.abilityChoice.Add(input);
						}
					}
				}
				
				// Added even when no abilities were found, so the box still offers a way back.
				this.backButton.AddButton<AbilityShortcut>(this.abilityChoice, this.abilities);
				
				// find action selection
				if(this.findAbility != null)
				{
					// After an upgrade, the same ability object is found again in the new sorted
					// list and selected.
					for(int i = 0; i < this.abilities.Count; i++)
					{
						if(this.findAbility == this.abilities[i])
						{
							this.current2 = i;
							break;
						}
					}
					// Cleared whether or not it was found, so later rebuilds keep the player's own
					// selection.
					this.findAbility = null;
				}
			}
		}
		#endregion
		#region SELECTION METHODS
		// selection methods
		protected void ShowDescription(IUIBox origin)
		{
			// For the type box, shows the current type button with its description content, or
			// clears the description when the index is out of range.
			if(this.box == origin)
			{
				if(this.typeChoice != null 
					&& this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					// The description content comes from typeSettings for the same index as the
					// button.
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex], 
						this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.box);
				}
				else
				{ // no selection
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if(this.box2 == origin)
			{
				// For the ability box, shows the selected button with its ability. Back button
				// entries pair with a null ability.
				if(this.abilityChoice != null && this.current2 >= 0 && this.current2 < this.abilityChoice.Count)
				{
					this.screen.ShowDescription(this.abilityChoice[this.current2], this.abilities[this.current2], 
						this.box2);
				}
				else
				{ // no selection
					this.screen.ShowDescription(null, null, null);
				}
			}
		}
		public override bool ShowFirstDescription()
		{
			// Shows the description of whichever list box has focus and a valid selection. It
			// returns false so the caller knows nothing was shown.
			if(this.box != null && this.box.IsFocused 
				&& this.typeChoice != null 
				&& this.typeSettings.CurrentIndex >= 0 
				&& this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2 != null && this.box2.IsFocused 
				&& this.abilityChoice != null 
				&& this.current2 >= 0 
				&& this.current2 < this.abilityChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			return false;
		}
		public override void Refresh()
		{
			// Clears the pending refresh mark and marks the upgradeable cache dirty, so the next
			// type or ability query reloads it.
			this.markRefresh = false;
			this.updateUpgradeableList = true;
			if(UIBoxSetting.IsActive(this.box))
			{
				this.ShowTypes();
			}
			else
			{
				// With no type box open, the type buttons are still rebuilt so tabs and type keys
				// work on current types.
				this.CreateTypeChoices();
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				this.ShowAbilities(false);
			}
			if(UIBoxSetting.IsActive(this.box3))
			{
				this.ShowDetails(false);
			}
		}
		#endregion
		#region SHOW MENU ITEMS SEQUENCE
		public override void Show(MenuScreen s)
		{
			// Must be called before any other method here, since they all read screen and its
			// combatant.
			this.screen = s;
			
			// get first parent type
			this.typeSettings.SetStartParentType();
			// Builds the type list before the layouts are linked, using the start parent type set
			// just above.
			this.CreateTypeList();
			
			if(this.displayText == MenuBoxDisplay.Same)
			{
				// In Same mode abilities and details share one box, so the ability layout becomes
				// the details layout.
				this.uiBox2 = this.uiBox3;
			}
			if(MenuTypeDisplay.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
			{ // share ui box
				// When types also share the ability box, all three layouts end up as uiBox3 in
				// Same/Same.
				this.uiBox = this.uiBox2;
			}
			
			// register delegates
			this.screen.Combatant.Events.Changed += new NotifyCombatant(this.CombatantChanged);
			// Combatant changes and ability changes mark this part for refresh. ChangeCombatant
			// moves these subscriptions to a new combatant.
			this.screen.Combatant.Events.AbilitiesChangedSimple += new Notify(this.MarkRefresh);
			
			// Builds and opens the boxes with the selection state rules of Show().
			this.Show();
		}
		public override void ChangeCombatant(Combatant old)
		{
			// Unsubscribes from the previous combatant before subscribing to the current one, so
			// events from the old combatant no longer reach this part.
			old.Events.Changed -= new NotifyCombatant(this.CombatantChanged);
			old.Events.ReuseTimeChanged -= new Notify(this.MarkRefresh);
			old.Events.AbilitiesChangedSimple -= new Notify(this.MarkRefresh);
			
			this.screen.Combatant.Events.Changed += new NotifyCombatant(this.CombatantChanged);
			this.screen.Combatant.Events.AbilitiesChangedSimple += new Notify(this.MarkRefresh);
			
			// The boxes are rebuilt later through the refresh mark, not at once.
			this.MarkRefresh();
		}
		public void CombatantChanged(Combatant c)
		{
			// Any change of the combatant just marks the part for refresh.
			this.MarkRefresh();
		}
		public override void Close(bool closeImmediately)
		{
			// Detaches the inventory handler before the boxes close.
			if(this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.Changed -= new Notify(this.MarkRefresh);
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				// An immediate close detaches this part as controller, closes the box and drops
				// the reference here. A normal close uses Exit, and BoxClosed drops the reference
				// once the box has closed.
				if(closeImmediately)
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
			if(UIBoxSetting.IsActive(this.box3))
			{
				if(closeImmediately)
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
		public override void ResetSelection()
		{
			// Resets all selections, remembered type indices, the pending reselection and the
			// upgrade preview to their start state.
			this.typeSettings.CurrentIndex = 0;
			this.current2 = 0;
			this.current3 = 0;
			this.lastTypeSelection.Clear();
			this.findAbility = null;
			this.ClearUpgrade();
		}
		#endregion
		// selection methods
		#endregion
		#region SHOW MENU ITEMS
		public void Show()
		{
			// Blocks the FocusGained data check while the boxes are being built.
			this.blockMarkRefresh = true;
			
			// When the screen doesn't remember selections, every index and the remembered type
			// indices start over.
			if(this.screen.RememberSelection == false)
			{
				this.typeSettings.CurrentIndex = 0;
				this.current2 = 0;
				this.current3 = 0;
				this.lastTypeSelection.Clear();
			}
			// The pending reselection and the upgrade preview never carry over, even when
			// selections are remembered.
			this.findAbility = null;
			this.ClearUpgrade();
			
			// With a type box the menu starts at the types. Otherwise it goes straight to a
			// focused ability box.
			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.ShowTypes();
			}
			else
			{
				this.ShowAbilities(true);
			}
			
			this.blockMarkRefresh = false;
		}
		protected void ShowTypes()
		{
			// The type buttons are rebuilt first. The current box is reused unless it is gone or
			// closing.
			this.CreateTypeChoices();
			if(this.box == null || this.box.IsClosingOrClosed)
			{
				// Creating the box can return null. Every later step checks for that.
				this.box = this.uiBox.Create();
				if(this.box != null)
				{
					this.box.Control = this;
					// The box follows the screen's pause setting.
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if(this.box != null)
			{
				// Keeps the current type within the buttons. For example, with 4 buttons the index
				// is limited to at most 3.
				this.typeSettings.LimitIndex(this.typeChoice.Count - 1);
				
				this.box.SchematicContext = this.screen.Combatant;
				// Both title and message get the user (combatant) placeholders filled. The title
				// is null unless useTypeTitle is set.
				this.box.SetContent(
					this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null, 
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				
				this.box.SetInputs<UIButtonInputContent>(this.typeChoice);
				// The stored index is selected again after the inputs are replaced.
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				
				// Opening a box that is already open is expected to refresh it, because this
				// method also runs for box updates.
				this.box.Open();
				
				// Calling InputSelected after opening updates the description, the remembered
				// index and, in Multi mode, the ability box.
				this.InputSelected(this.box, this.typeSettings.CurrentIndex);
			}
		}
		protected void ShowAbilities(bool openFocused)
		{
			// The abilities and buttons are rebuilt first, so current2 is limited against the new
			// list below.
			this.CreateAbilityChoices();
			// In Multi and Sequence modes the type box stays visible next to the abilities, so it
			// is reopened if needed.
			if(MenuTypeDisplay.UIBox == this.typeDisplay && UIBoxSetting.IsActive(this.box) == false 
				&& (MenuBoxDisplay.Multi == this.display || MenuBoxDisplay.Sequence == this.display))
			{ // still show type
				this.ShowTypes();
			}
			// A new ability box is created only when none is usable. FocusOnOpen applies only to a
			// new box.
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
				if(this.abilityChoice == null)
				{
					this.current2 = 0;
				}
				else
				{
					// Keeps the selection within the buttons. For example, with 5 buttons and
					// current2 at 7, it becomes 4.
					ValueHelper.Limit(ref this.current2, 0, this.abilityChoice.Count - 1);
				}
				
				UIContent title = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
				UIContent message = this.screen.GetUserContent(this.message.GetContent());
				// Fills the type placeholders of title and message for the current type, or for
				// merged types.
				this.typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.typeDisplay, title, message);
				
				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(title, message);
				this.box2.SetHeaderContent(this.abilityHeaders.GetContent());
				this.abilityPortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				
				this.box2.SetInputs<UIButtonInputContent>(this.abilityChoice);
				this.box2.SelectInput(this.current2, false);
				// In tab mode the type buttons become tabs of this box, with the current type's
				// tab selected.
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box2.SetTabButtons<UIButtonInputContent>(this.typeChoice);
					this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				
				this.box2.Open();
				
				// In Multi mode, and always for a HUD details box, the details are shown next to
				// the abilities without focus.
				if(MenuBoxDisplay.Multi == this.displayText || MenuDetailsBoxMode.HUD == this.upgradeBoxMode)
				{
					this.ShowDetails(false);
				}
				// If the box already has focus, the new marks of the listed abilities are removed
				// now.
				if(this.box2.IsFocused)
				{
					this.UnmarkView();
				}
				// Reselects current2, so the description and the details follow the rebuilt list.
				this.InputSelected(this.box2, this.current2);
			}
		}
		protected void ShowDetails(bool openFocused)
		{
			// With the upgrade box set to None, no details box is ever created.
			if(MenuDetailsBoxMode.None != this.upgradeBoxMode)
			{
				// close type
				if(UIBoxSetting.IsActive(this.box) == true && this.closeTypeBox)
				{
					// An active type box closes quietly when closeTypeBox is set.
					this.box.Close(MenuScreen.ClosingInfo.None);
				}
				// details
				if(this.box3 == null || this.box3.IsClosingOrClosed)
				{
					// A HUD details box can't be controlled, so input stays in the ability box.
					this.box3 = this.uiBox3.Create();
					if(this.box3 != null)
					{
						this.box3.Control = this;
						this.box3.InPause = this.screen.pauseGame;
						this.box3.IsControlable = MenuDetailsBoxMode.HUD != this.upgradeBoxMode;
						this.box3.FocusOnOpen = openFocused;
					}
				}
				// Without a valid ability selection the box still opens, but with no title,
				// message, portrait or buttons.
				if(this.box3 != null)
				{
					// get choice
					List<UIButtonInputContent> bchoice = new List<UIButtonInputContent>();
					UIContent title = null;
					UIContent message = null;
					UIPortrait portrait = null;
					// The selected ability must exist and not be the back button entry.
					if(this.abilities.Count > 0 && this.current2 >= 0 && this.current2 < this.abilities.Count
						&& this.abilities[this.current2] != null)
					{
						// The preview is rebuilt only when the selected ability changed.
						// ClearUpgrade sets upgradeAbility to null, which forces a rebuild.
						if(this.upgradeAbility != this.abilities[this.current2])
						{
							this.upgradeAbility = this.abilities[this.current2];
							this.currentUpgrade = 0;
							this.upgradeLevels.Clear();
							// Preview levels are built only for non-equipment abilities in Use
							// mode with choice buttons. Every other case leaves upgradeLevels
							// empty.
							if(this.useChoice && (this.upgradeAbility is EquipAbilityShortcut) == false 
								&& MenuDetailsBoxMode.Use == this.upgradeBoxMode)
							{
								// Entry 0 is the ability itself with an empty cost list. Each
								// later entry is a copy upgraded one level further.
								if(this.useLevelChangeButtons)
								{ // from current to first up
									AbilityShortcut sc = this.upgradeAbility;
									List<CostCombined> lcost = new List<CostCombined>();
									this.upgradeLevels.Add(new UpgradeShortcut<AbilityShortcut>(sc, 
										this.upgradeAbility, lcost));
								
									// Steps through the levels above the current one. For example,
									// an ability at level 2 of 5 is tried at levels 3, 4 and 5,
									// stopping at the first copy without a level upgrade.
									for(int i = this.upgradeAbility.Level; i < this.upgradeAbility.MaxLevel; i++)
									{
										// add upgrade level
										if(sc.HasLevelUpgrade())
										{
											// Each step copies the previous copy and upgrades it,
											// so the real ability stays unchanged until
											// UseUpgrade.
											sc = (AbilityShortcut)sc.GetCopy(1);
											sc.UpgradeLevel(this.screen.Combatant, false, false);
											
											AbilityLevel al = sc.GetAbilityLevel();
											// Costs are combined into lcost step by step, so each
											// preview's costs cover every level from the current
											// one to that level.
											al.upgradeSettings.CombineCost(lcost, this.screen.Combatant);
											UpgradeShortcut<AbilityShortcut> up = new UpgradeShortcut<AbilityShortcut>(
												sc, this.upgradeAbility, lcost);
											// Levels that can't be paid are left out unless
											// levelChangeAllowMaximum lets the player preview them
											// anyway.
											if(this.levelChangeAllowMaximum || up.CanUpgradeLevel(this.screen.Combatant))
											{
												this.upgradeLevels.Add(up);
											}
										}
										else
										{ // no more levels
											break;
										}
									}
								}
								else if(this.upgradeToMaxLevel)
								{
									// Walks up while the combined costs can be paid, keeping only
									// the highest reachable level. The result is two entries,
									// current and target, with currentUpgrade 1. For example, an
									// ability at level 1 of 4 whose costs cover levels 2 and 3 but
									// not 4 ends with the level 3 copy.
									AbilityShortcut sc = this.upgradeAbility;
									List<CostCombined> lcost = new List<CostCombined>();
									this.upgradeLevels.Add(new UpgradeShortcut<AbilityShortcut>(sc,
										this.upgradeAbility, lcost));
									
									UpgradeShortcut<AbilityShortcut> last = null;
									for(int i = this.upgradeAbility.Level; i < this.upgradeAbility.MaxLevel; i++)
									{
										// add upgrade level
										if(sc.HasLevelUpgrade())
										{
											sc = (AbilityShortcut)sc.GetCopy(1);
											sc.UpgradeLevel(this.screen.Combatant, false, false);
											
											AbilityLevel al = sc.GetAbilityLevel();
											al.upgradeSettings.CombineCost(lcost, this.screen.Combatant);
											UpgradeShortcut<AbilityShortcut> up = new UpgradeShortcut<AbilityShortcut>(
												sc, this.upgradeAbility, lcost);
											// The first step is kept even when it can't be paid,
											// so the upgrade button is shown and stays inactive.
											if(i == this.upgradeAbility.Level 
												|| up.CanUpgradeLevel(this.screen.Combatant))
											{
												last = up;
											}
											else
											{ // no more levels
												break;
											}
										}
										else
										{ // no more levels
											break;
										}
									}
									
									// last is null only when the first step had no level upgrade,
									// and then no preview is kept.
									if(last != null)
									{
										this.upgradeLevels.Add(last);
										this.currentUpgrade = this.upgradeLevels.Count - 1;
									}
									else
									{ // reset on nothing
										this.upgradeLevels.Clear();
										this.currentUpgrade = 0;
									}
								}
								else if(this.upgradeAbility.HasLevelUpgrade())
								{
									// create
									List<CostCombined> lcost = new List<CostCombined>();
									// A single step builds two entries, the current ability and a
									// copy one level up, with the copy selected.
									this.upgradeLevels.Add(new UpgradeShortcut<AbilityShortcut>(this.upgradeAbility,
										this.upgradeAbility, lcost));
									AbilityShortcut sc = (AbilityShortcut)this.upgradeAbility.GetCopy(1);
									sc.UpgradeLevel(this.screen.Combatant, false, false);
									
									AbilityLevel al = sc.GetAbilityLevel();
									al.upgradeSettings.CombineCost(lcost, this.screen.Combatant);
									this.upgradeLevels.Add(new UpgradeShortcut<AbilityShortcut>(sc,
										this.upgradeAbility, lcost));
									this.currentUpgrade = this.upgradeLevels.Count - 1;
								}
							}
						}
						// Builds the choice buttons, only in Use mode with useChoice.
						if(MenuDetailsBoxMode.Use == this.upgradeBoxMode && this.useChoice)
						{
							if((this.upgradeAbility is EquipAbilityShortcut))
							{
								UIButtonInputContent binput = this.learnButton.GetContent();
								binput.IsActive = this.upgradeAbility.CanUpgradeLevel(this.screen.Combatant);
								bchoice.Add(binput);
							}
							else if(this.useLevelChangeButtons)
							{ // level up buttons
								// Level down is active above the current level. Level up is active
								// below the last preview.
								UIButtonInputContent binput = this.levelDownButton.GetContent();
								binput.IsActive = this.currentUpgrade > 0;
								bchoice.Add(binput);
								
								binput = this.levelUpButton.GetContent();
								binput.IsActive = this.currentUpgrade < (this.upgradeLevels.Count - 1);
								bchoice.Add(binput);
								
								// level up button
								binput = this.upgradeButton.GetContent();
								// Upgrade is active only when a level above the current one is
								// previewed and its combined costs can be paid.
								binput.IsActive = this.currentUpgrade > 0 
									&& this.upgradeLevels[this.currentUpgrade]
										.CanUpgradeLevel(this.screen.Combatant);
								bchoice.Add(binput);
							}
							else
							{ // level up button
								// Without any preview entries, the button falls back to the
								// ability's own upgrade check.
								UIButtonInputContent binput = this.upgradeButton.GetContent();
								binput.IsActive = this.currentUpgrade >= 0 && this.currentUpgrade < this.upgradeLevels.Count
									? this.upgradeLevels[this.currentUpgrade].CanUpgradeLevel(this.screen.Combatant)
									: this.upgradeAbility.CanUpgradeLevel(this.screen.Combatant);
								bchoice.Add(binput);
							}
							
							// The back button is added at the position its settings choose.
							this.textBackButton.AddButton(bchoice);
						}
						// The text shows the previewed level when there is one. Equipment
						// abilities and the no-preview case show the ability itself.
						DragShortcutWrapper drag = null;
						if(this.upgradeAbility is EquipAbilityShortcut)
						{
							drag = this.upgradeAbility.GetDrag(this.screen.Combatant);
						}
						else if(this.currentUpgrade >= 0 && this.currentUpgrade < this.upgradeLevels.Count)
						{
							drag = this.upgradeLevels[this.currentUpgrade].GetDrag(this.screen.Combatant);
						}
						else
						{
							drag = this.upgradeAbility.GetDrag(this.screen.Combatant);
						}
						// Title and message get user content first, then the ability placeholders
						// from upgradeAbility.
						title = this.upgradeUseTitle ? this.screen.GetUserContent(this.upgradeTitle.GetContent()) : null;
						if(title != null)
						{
							title.ReplaceContent(this.upgradeAbility);
						}
						message = this.screen.GetUserContent(this.upgradeMessage.GetContent(drag, drag));
						if(message != null)
						{
							message.ReplaceContent(this.upgradeAbility);
						}
						
						portrait = this.upgradePortrait.GetPortrait(this.upgradeAbility, this.screen.Combatant);
					}
					
					// The header is cleared, and current3 is kept as the highlighted button.
					this.box3.SchematicContext = this.screen.Combatant;
					this.box3.SetContent(title, message);
					if(portrait != null)
					{
						this.box3.SetPortrait(portrait);
					}
					this.box3.SetHeaderContent(null);
					this.box3.SetInputs<UIButtonInputContent>(bchoice);
					this.box3.SelectedIndex = this.current3;
					
					// Opening again also updates a box that is already open.
					this.box3.Open();
				}
			}
		}
		#endregion
		// methods
		#endregion
		
		
		
		
		
		
		
		//#################################
		//#################################
		// - METHODS : IMENUPART 
		//#################################
		#region IMENUPART
		// IMenuPart
		public override void CombatantChoiceClosed(bool canceled)
		{
			// refresh display
			this.MarkRefresh();
		}
		#endregion
		//#################################
		
		
		
		
		
		
		
		//#################################
		//#################################
		// - HELPER 
		//#################################
		#region HELPER
		// helper
		protected virtual bool UseUpgrade()
		{
			// Previewed upgrades are applied by copying the chosen level's saved state onto the
			// real ability, after its costs are consumed. Costs are consumed only if the earlier
			// checks in the condition pass.
			if(this.upgradeAbility != null)
			{
				// equipment
				if((this.upgradeAbility is EquipAbilityShortcut) == false 
					&& this.currentUpgrade > 0 && this.currentUpgrade < this.upgradeLevels.Count 
					&& this.upgradeLevels[this.currentUpgrade].ConsumeUpgradeCosts(this.screen.Combatant))
				{
					// remove old values
					this.upgradeAbility.BeforeLevelUp(this.screen.Combatant);
					// replace values
					this.upgradeAbility.LoadGame(this.upgradeLevels[this.currentUpgrade].Shortcut.SaveGame());
					// remove new values
					this.upgradeAbility.AfterLevelUp(this.screen.Combatant);
					
					// The upgraded ability is remembered so the rebuilt list selects it again.
					this.findAbility = this.upgradeAbility;
					return true;
				}
				else if(this.current2 >= 0 && this.current2 < this.abilities.Count 
					&& this.abilities[this.current2].CanUpgradeLevel(this.screen.Combatant))
				{
					// Equipment abilities, and cases without a chosen preview entry, fall back to
					// the direct upgrade of the selected ability when it can be upgraded.
					this.Upgrade(this.abilities[this.current2]);
					return true;
				}
			}
			return false;
		}
		protected virtual void Upgrade(AbilityShortcut ability)
		{
			if(ability != null)
			{
				// The upgrade is handed to the framework's level upgrade action. The ability is
				// remembered for reselection.
				ORK.Access.Action.LevelUpgrade(this.screen.Combatant, ability, true, true);
				this.findAbility = ability;
			}
		}
		protected virtual void ClearUpgrade()
		{
			// Drops the preview, so the next ShowDetails rebuilds it from the ability's current
			// level.
			this.upgradeAbility = null;
			this.currentUpgrade = 0;
			this.upgradeLevels.Clear();
		}
		protected void UnmarkView()
		{
			// Runs only when view-based unmarking is enabled. Each ability that lost its mark
			// flags the equipment data as changed.
			if(MarkNewContent.Equipment.IsUnmarkView)
			{
				for(int i = 0; i < this.abilities.Count; i++)
				{
					if(this.abilities[i] != null)
					{
						if(MarkNewContent.Equipment.UnmarkView(this.abilities[i], null))
						{
							this.screen.Combatant.Inventory.Equipment.MarkDataChanged(false);
						}
					}
				}
			}
		}
		protected void UnmarkSelection()
		{
			if(this.abilities != null && this.current2 >= 0 && this.current2 < this.abilities.Count 
				&& this.abilities[this.current2] != null)
			{
				// Removes the selected ability's new mark. When something was unmarked, the
				// equipment data is flagged as changed.
				if(MarkNewContent.Equipment.UnmarkSelection(this.abilities[this.current2], null))
				{
					this.screen.Combatant.Inventory.Equipment.MarkDataChanged(true);
				}
			}
		}
		// helper
		#endregion
		//#################################
	}
}
