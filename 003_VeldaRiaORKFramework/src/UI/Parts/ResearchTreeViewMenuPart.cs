/*
 * Runs a research menu part that spreads its content over up to four UI boxes: research types
 * (box), research trees (box2), a tree view of the chosen tree through a research tree UI
 * extension (box3), and details of the chosen research item (box4). Settings decide for each level
 * whether it has its own box or is merged, tabbed or hidden, and whether neighbouring levels share
 * one box or show one at a time, side by side or in sequence. Selection flows from
 * typeSettings.CurrentIndex to current2, current3 and current4. Box callbacks redraw, open, close
 * or hand over boxes, and finally start or cancel research for the menu user.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Menu part: Research (tree view).
	/// Displays one or multiple research trees in a tree view.
	/// </summary>
	[EditorSettingInfo("Research (Tree View)",
		"Displays research trees in a tree view, optionally separated by research types.\nUses 'Research Tree UI' setups of the research tree to display individual, single trees.\nUsing 'Merged' tree display, uses the menu user's 'Research Tree UI' to display the merged trees.")]
	public class ResearchTreeViewMenuPart : BaseMenuPart, IUIBoxControl,
		IUIBoxInput, IUIBoxTab, ISubTypeHandler<ResearchTypeAsset, ResearchType>, IUIResearchTreeSource
	{
		/* members */
		#region --- override members ---

		#region -- Limit Allowed User --
		/// <summary>
		/// Should only combatants with available research be allowed?
		/// </summary>
		[EditorHelp("Limit Allowed User", "Only combatants that have research content available (based on this part's settings) can be users of this menu screen.")]
		public bool limitAllowedUser = false;
		#endregion
		#endregion

		#region -- After Use --
		/// <summary>
		/// Close menu after starting research?
		/// </summary>
		[EditorHelp("Close After Start", "Close this menu screen after starting research.", "")]
		public bool closeAfterStart = false;
		/// <summary>
		/// Close menu after stopping research?
		/// </summary>
		[EditorHelp("Close After Stop", "Close this menu screen after stopping research.", "")]
		public bool closeAfterStop = false;
		/// <summary>
		/// Don't return to other menu screens when using closeAfterStart/Stop?
		/// </summary>
		[EditorHelp("Don't Return", "Don't return to previously opened menu screens when closing the screen after use.", "")]
		[EditorCondition("closeAfterStart", true)]
		[EditorCondition("closeAfterStop", true)]
		public bool closeAfterNoReturn = false;
		/// <summary>
		/// Close all menu screens?
		/// </summary>
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;
		#endregion

		#region — Types —

		#region -- Types --
		/// <summary>
		/// The research types that are allowed to be displayed.
		/// </summary>
		[EditorFoldout("Available Research Types", "Define what research types will be displayed in this menu screen.", "")]
		[EditorEndFoldout]
		public MenuTypeSettings<ResearchTypeAsset, ResearchType> typeSettings = new MenuTypeSettings<ResearchTypeAsset, ResearchType>();
		#endregion

		#region -- Type Display --
		/// <summary>
		/// How should the research type UI boxes be displayed?
		/// </summary>
		[EditorHelp("Type Display", "Select how the research types will be displayed:\n- None: The types won't be displayed, they can be changed using the type change keys.\n- UI Box: The types are displayed in their own UI box.\n- Merged: The types are merged together, i.e. no type separation.\n- Tabs: The types are displayed as tabs in the research tree box.", "")]
		[EditorFoldout("Type Box Settings", "Define the content and layout of the research type box.", "")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// How should the type and tree UI boxes be displayed?
		/// </summary>
		[EditorHelp("Display Type>Tree", "Select the box display mode (Research Type to Research Tree):\n- Same: Types and trees use the same UI box.\n- One: Only one box will be displayed at a time. Types and trees use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Types and trees use different UI boxes.\n- Sequence: Same as 'Multi', but the trees will only be displayed when a type was selected.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayTree = MenuBoxDisplay.Multi;
		/// <summary>
		/// The UI box used to display the research types.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the research types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("displayTree", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		#endregion

		#region -- Type Back Button --
		/// <summary>
		/// The type's back button.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();
		#endregion

		#region -- Display Type --

		#region -- Title Content --
		/// <summary>
		/// Should the title content be displayed?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		#endregion

		#region -- Message Content --
		/// <summary>
		/// The content that will be displayed as message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		#endregion

		#region -- Mark New Types --
		/// <summary>
		/// Different content layout for new research type content.
		/// </summary>
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout = false;
		#endregion

		#region -- Type Content Layout --
		/// <summary>
		/// The layout of the research type buttons
		/// </summary>
		[EditorFoldout("Type Content Layout", "Define the layout of the research type buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		#endregion

		#region -- New Type Content Layout --
		/// <summary>
		/// The layout of the research type buttons with new content.
		/// </summary>
		[EditorFoldout("New Type Content Layout", "Define the layout of the research type buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();
		#endregion

		#region -- Type Headers --
		/// <summary>
		/// The header texts.
		/// </summary>
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();
		#endregion

		#endregion

		#endregion

		#region — Trees —

		#region -- Tree Display --
		/// <summary>
		/// Display of the research trees.
		/// </summary>
		[EditorHelp("Tree Display", "Select how the research trees will be displayed:\n- None: The trees won't be displayed, they can be changed using the tree change keys.\n- UI Box: The trees are displayed in their own UI box.\n- Merged: The trees are merged together, i.e. no tree separation.\n- Tabs: The trees are displayed as tabs in the tree view box. Can't be used together with type tabs.", "")]
		[EditorFoldout("Research Tree Box Settings", "Define the content and layout of the research tree box.", "")]
		public MenuTypeDisplay treeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// How should the tree and item UI boxes be displayed?
		/// </summary>
		[EditorHelp("Display Tree>Items", "Select the box display mode (Research Tree to Research Item):\n- Same: Trees and items use the same UI box.\n- One: Only one box will be displayed at a time. Trees and items use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Trees and items use different UI boxes.\n- Sequence: Same as 'Multi', but the items will only be displayed when a tree was selected.", "")]
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayItems = MenuBoxDisplay.Multi;
		/// <summary>
		/// The UI box used to display the research trees.
		/// </summary>
		[EditorHelp("Research Tree Box", "Select the UI box used to display the research trees.\nIf 'Same' box display is selected, this box will also display the resarch types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("displayItems", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
		#endregion

		#region -- Tree Content --

		#region -- Enable Tooltip --
		/// <summary>
		/// A tooltip may be displayed when mouse position is over a research tree menu item?
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a research tree menu item.", "")]
		public bool enableTreeTooltip = false;
		#endregion

		#region -- Tree Portrait --
		/// <summary>
		/// Tree portrait settings.
		/// The portrait source and size settings.
		/// </summary>
		[EditorSeparator]
		[EditorEndCondition]
		public MenuPortraitTypeSelection treePortrait = new MenuPortraitTypeSelection();
		#endregion

		#region -- Tree Sorter --
		/// <summary>
		/// The sorting settings for the research trees.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("treeDisplay", MenuTypeDisplay.Merged)]
		[EditorElseCondition]
		[EditorEndCondition]
		public ContentSorter treeSorter = new ContentSorter();
		#endregion

		#region -- Tree Back Button --
		/// <summary>
		/// The tree's back button.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		public AddBackButton treeBackButton = new AddBackButton();
		#endregion

		#region -- Display Tree --

		#region -- Title Content --
		/// <summary>
		/// Should the title content be displayed?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used research tree UI box.", "")]
		[EditorSeparator]
		public bool useTitleTree = false;
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleTree", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TreeTitle")]
		public Content titleTree;
		#endregion

		#region -- Message Content --
		/// <summary>
		/// The content that will be displayed as message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content treeMessage = new Content();
		#endregion

		#region -- Mark New Trees --
		/// <summary>
		/// Different content layout for new research trees content.
		/// </summary>
		[EditorHelp("Mark New Trees", "Use a different content layout for trees that have new content.", "")]
		[EditorSeparator]
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("treeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTreeContentLayout = false;
		#endregion

		#region -- Tree Content Layout --
		/// <summary>
		/// The layout of the research trees buttons
		/// </summary>
		[EditorFoldout("Tree Content Layout", "Define the layout of the research tree buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout treeContentLayout = new ORKButtonContentLayout();
		#endregion

		#region -- New Tree Content Layout --
		/// <summary>
		/// The layout of the research tree buttons with new content.
		/// </summary>
		[EditorFoldout("New Tree Content Layout", "Define the layout of the research tree buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewTreeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTreeContentLayout = new ORKButtonContentLayout();
		#endregion

		#region -- Tree Header Texts --
		/// <summary>
		/// The header texts.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers treeHeaders = new Headers();
		#endregion

		#region -- Use Tree Keys --

		/// <summary>
		/// Should a tree change key be used?
		/// </summary>
		[EditorHelp("Use Change Keys", "The research trees can be changed by input keys.\nNot used when trees are merged.", "")]
		[EditorFoldout("Tree Change Keys", "The research trees can be changed by input keys.\nNot used when trees are merged.", "")]
		[EditorCondition("treeDisplay", MenuTypeDisplay.Merged)]
		[EditorElseCondition]
		public bool useTreeKeys = false;
		/// <summary>
		/// The input for the next tree.
		/// </summary>
		[EditorFoldout("Next Tree", "Select the key used to select the next tree.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTreeKeys", true)]
		public AudioInputSelection nextTreeKey = new AudioInputSelection(UIBoxAudioType.Cursor);
		/// <summary>
		/// The input for the previous tree.
		/// </summary>
		[EditorFoldout("Previous Tree", "Select the key used to select the previous tree.", "")]
		[EditorEndFoldout(3)]
		[EditorEndCondition(2)]
		public AudioInputSelection prevTreeKey = new AudioInputSelection(UIBoxAudioType.Cursor);
		#endregion

		#endregion

		#endregion

		#endregion

		#region — Items —

		#region -- Display Mode --
		/// <summary>
		/// How should the item and details UI boxes be displayed?
		/// </summary>
		[EditorHelp("Display Item>Details", "Select the box display mode (Research Item to Details):\n- Same: Item and details use the same UI box.\n- One: Only one box will be displayed at a time. Item and details use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Item and details use different UI boxes.\n- Sequence: Same as 'Multi', but the entries will only be displayed when an item was selected.", "")]
		[EditorFoldout("Tree View Box Settings", "Define the content and layout of the research tree view box.\nThis displays the 'Research Tree UI' of the research tree.", "")]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.None)]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.HUD)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayDetails = MenuBoxDisplay.Multi;
		/// <summary>
		/// The UI box used to display item list.
		/// </summary>
		[EditorHelp("Tree View Box", "Select the UI box used to display the research tree UI.\nIf 'Same' box display is selected, this box will also display the details.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("displayDetails", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox3 = new UIBoxLayoutSelection();
		/// <summary>
		/// Should the type app be closed before displaying the trees?
		/// </summary>
		[EditorHelp("Close Type Box", "Close the type box when displaying the tree view box.", "")]
		[EditorCondition("displayItems", MenuBoxDisplay.Same)]
		[EditorCondition("displayItems", MenuBoxDisplay.One)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool itemCloseTypeBox = false;
		#endregion

		#region -- Item Portrait --
		/// <summary>
		/// Item portrait settings.
		/// The portrait source and size settings.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection itemPortrait = new MenuPortraitTypeSelection();
		#endregion

		#region -- Display Item --

		#region -- Type Display --

		#region -- Researchable --
		/// <summary>
		/// Should items that can be researched be displayed?
		/// </summary>
		[EditorHelp("Researchable", "Show research items that can be researched.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Research Item Display")]
		public bool addResearchable = true;
		#endregion

		#region -- Not Researchable --
		/// <summary>
		/// Should items that can't be researched due to the research limit be displayed?
		/// </summary>
		[EditorHelp("Research Limit", "Show research items that can't be researched due to the research limit (but with valid costs and requirements).", "")]
		public bool addNotResearchableLimit = false;
		/// <summary>
		/// Should items that can't be researched due to costs be displayed?
		/// </summary>
		[EditorHelp("Costs Fail", "Show research items that can't be researched due to costs (but with valid requirements).", "")]
		public bool addNotResearchableCosts = false;
		/// <summary>
		/// Should items that can't be researched due to costs be displayed?
		/// </summary>
		[EditorHelp("Requirements Fail", "Show research items that can't be researched due to requirements.", "")]
		public bool addNotResearchableRequirements = false;
		#endregion

		#region -- In Research --
		/// <summary>
		/// Should items that are currently researched be displayed?
		/// </summary>
		[EditorHelp("In Research", "Show research items that are currently being researched.", "")]
		public bool addInResearch = true;
		#endregion

		#region -- Complete --
		/// <summary>
		/// Should completed items be displayed?
		/// </summary>
		[EditorHelp("Complete", "Show research items that are fully researched.", "")]
		public bool addComplete = false;
		#endregion

		#endregion

		#region -- Title Content --
		/// <summary>
		/// Should the title content be displayed?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used research item UI box.", "")]
		[EditorSeparator]
		public bool useTitleItem = false;
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Tree:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleItem", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ItemTitle")]
		public Content titleItem;
		#endregion

		#region -- Message Content --
		/// <summary>
		/// The content that will be displayed as message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Research Tree:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content itemMessage = new Content();
		#endregion

		#region -- Drag and Drop --
		/// <summary>
		/// Settings for drag and drop feature of research items.
		/// </summary>
		[EditorFoldout("Drag and Drop", "The researched content of research items can be assigned to shortcut slots by dragging or click-dragging.\nThis'll only work on research items that represent things already known or owned by the combatant, e.g. an already researched ability.", "")]
		[EditorEndFoldout(2)]
		public DragSettings drag = new DragSettings();
		#endregion

		#region -- Content Details --

		#region -- Mode --
		/// <summary>
		/// How should the details box be used?
		/// </summary>
		[EditorHelp("Details Box Mode", "Select how the details box is used:\n- None: Doesn't display the details box, research is started/stopped by accepting a research item in the tree view box.\n- Use: Shows details of the research item and allows starting/stopping the research.\n- Info: Only displays the details of the research item (no starting/stopping possible).\n- HUD: Only displays the details of the research item, research is started/stopped by accepting a research item in the tree view box", "")]
		[EditorFoldout("Details Box Settings", "Define the content and layout of the details box.", "")]
		public MenuDetailsBoxMode detailsBoxMode = MenuDetailsBoxMode.None;
		/// <summary>
		/// The UI box used to display the details of an item.
		/// </summary>
		[EditorHelp("Details Box", "Select the UI box used to display details of the a selected research item.\nIf 'Same' box display is selected, this box will also display the research item list.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.None)]
		[EditorElseCondition]
		public UIBoxLayoutSelection uiBox4 = new UIBoxLayoutSelection();
		/// <summary>
		/// Should the focus blocked when displaying the details box?
		/// </summary>
		[EditorHelp("Block Focus", "Block the focus while displaying the details box.\nNo other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorCondition("displayDetails", MenuBoxDisplay.Sequence)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool detailsBlockFocus = false;
		/// <summary>
		/// Close the type box when displaying the details box?
		/// </summary>
		[EditorHelp("Close Type Box", "Close the type box when displaying the details box.", "")]
		[EditorCondition("displayDetails", MenuBoxDisplay.Same)]
		[EditorCondition("displayDetails", MenuBoxDisplay.One)]
		[EditorDefaultValue(false)]
		public bool detailsCloseTypeBox = false;
		/// <summary>
		/// Close the tree box when displaying the details box?
		/// </summary>
		[EditorHelp("Close Tree Box", "Close the tree box when displaying the details box.", "")]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool detailsCloseTreeBox = false;
		/// <summary>
		/// Should all buttons be always shown?
		/// </summary>
		[EditorHelp("Show All Buttons", "Show start and cancel button, even if they're not available.", "")]
		public bool detailsShowAllButtons = false;
		/// <summary>
		/// Hide buttons for completed items?
		/// </summary>
		[EditorHelp("Hide For Completed", "The start and cancel buttons will be hidden for completed research items.")]
		[EditorIndent]
		[EditorCondition("detailsShowAllButtons", true)]
		[EditorEndCondition]
		public bool detailsHideButtonsCompleted = false;
		/// <summary>
		/// Should cancel button be first?
		/// </summary>
		[EditorHelp("Cancel First", "The cancel button will be displayed before the start button.\nIf disabled, the start button will be displayed before the cancel button.", "")]
		public bool detailsCancelFirst = false;
		#endregion

		#region -- Back After Start --
		/// <summary>
		/// Should back to /close the box after starting research?
		/// </summary>
		[EditorHelp("Back After Start", "Return to the tree view box after starting research.")]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		[EditorEndCondition]
		public bool detailsBackAfterStart = false;
		#endregion

		#region -- Portrait --
		/// <summary>
		/// Details portrait settings.
		/// The portrait source and size settings.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection detailsPortrait = new MenuPortraitTypeSelection();
		#endregion

		#region -- Title Content --
		/// <summary>
		/// Should the title content be displayed?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used details UI box.", "")]
		[EditorSeparator]
		public bool useTitleDetails = false;
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleDetails", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("DetailsTitle")]
		public Content titleDetails;
		#endregion

		#region -- Back Button --
		/// <summary>
		/// The details' back button.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Info)]
		[EditorEndCondition]
		public AddBackButton detailsBackButton = new AddBackButton();
		#endregion

		#region -- Message Content --
		/// <summary>
		/// The content that will be displayed as message.
		/// </summary>
		[EditorHelp("Content", "The content that will be displayed.", "")]
		[EditorFoldout("Content", "The content that will be displayed.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n<researchcount> = research count, <researchcountmax> = max research count (limit)\n<quantity> = research item quantity, <costs> = costs\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public ContentWithHUD detailsText;
		#endregion

		#region -- Action Buttons --

		#region -- Enable Start --
		/// <summary>
		/// Should the start research button be enabled?
		/// </summary>
		[EditorHelp("Show Start Research Button", "Show the start research button, used to start researching.\nIf disabled, the start research button will not be displayed and research can't be started.")]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		public bool showStartResearchButton = true;
		#endregion

		#region -- Start Button --
		/// <summary>
		/// The default start research button.
		/// Inactive button if research can't be started currently.
		/// </summary>
		[EditorFoldout("Start Research Button", "Define the name, description and icon of the button used to start researching.", "")]
		[EditorEndFoldout]
		[EditorCondition("showStartResearchButton", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ContentInputCustom startResearchButton;
		#endregion

		#region -- Enable Cancel --
		/// <summary>
		/// Should the cancel research button be enabled?
		/// </summary>
		[EditorHelp("Show Cancel Research Button", "Show the cancel research button, used to cancel researching.\nIf disabled, the cancel research button will not be displayed and research can't be canceled.")]
		public bool showCancelResearchButton = true;
		#endregion

		#region -- Cancel Button --
		/// <summary>
		/// The cancel research button.
		/// Inactive button if research can't be canceled for the selected item, e.g. not in research.
		/// </summary>
		[EditorFoldout("Cancel Research Button", "Define the name, description and icon of the button used to cancel researching.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("showCancelResearchButton", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		public ContentInputCustom cancelResearchButton;
		#endregion

		#region -- Start Confirm --
		/// <summary>
		/// Should the start researching be confirmed through question dialogue?
		/// </summary>
		[EditorHelp("Show Start Question", "Show a question dialogue before starting research of a research item.", "")]
		[EditorFoldout("Start Question Dialogue", "You can display a question dialogue to confirm starting research of a research item.", "")]
		public bool showStartQuestion = false;
		/// <summary>
		/// The question dialogue used to confirm starting research.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("showStartQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ResearchItemQuestionControl startQuestion;
		#endregion

		#region -- Cancel Confirm --
		/// <summary>
		/// Should the cancel researching be confirmed through question dialogue?
		/// </summary>
		[EditorHelp("Show Cancel Question", "Show a question dialogue before canceling research of a research item.", "")]
		[EditorFoldout("Cancel Question Dialogue", "You can display a question dialogue to confirm canceling research of a research item.", "")]
		public bool showCancelQuestion = false;
		/// <summary>
		/// The question dialogue used to confirm canceling research.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("showCancelQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ResearchItemQuestionControl cancelQuestion;
		#endregion

		#endregion

		#endregion

		#endregion

		#endregion

		/* internal members */
		#region --- internal members ---
		#region -- ui boxes --

		/// <summary>
		/// The types ui box
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// The trees ui box
		/// </summary>
		protected IUIBox box2;
		/// <summary>
		/// The items ui box
		/// </summary>
		protected IUIBox box3;
		/// <summary>
		/// The ui box id 4
		/// </summary>
		protected IUIBox box4;
		#endregion

		#region -- choices --
		/// <summary>
		/// List of all types.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice;
		/// <summary>
		/// List of all trees.
		/// </summary>
		protected List<UIButtonInputContent> treeChoice;
		/// <summary>
		/// List of all items.
		/// </summary>
		protected List<UIButtonInputContent> itemChoice;
		/// <summary>
		/// List of all items.
		/// </summary>
		protected List<ResearchItem> items;
		/// <summary>
		/// List of all details.
		/// </summary>
		protected List<UIButtonInputContent> detailsChoice;
		/// <summary>
		/// List of the different actions.
		/// </summary>
		protected List<int> detailsAction;
		#endregion

		/// <summary>
		/// The index 2 when there are multiple ui boxes.
		/// </summary>
		protected int current2 = 0;
		/// <summary>
		/// The index 3 when there are multiple ui boxes.
		/// </summary>
		protected int current3 = 0;
		/// <summary>
		/// The index 4 when there are multiple ui boxes.
		/// </summary>
		protected int current4 = 0;
		/// <summary>
		/// Dictionary of the last input index for each type.
		/// </summary>
		protected Dictionary<ResearchType, int> lastTypeSelection = new Dictionary<ResearchType, int>();
		/// <summary>
		/// List of the research trees per current type and/or tab.
		/// </summary>
		protected List<ResearchTree> trees = new List<ResearchTree>();
		#endregion

		/* constructors */
		#region --- constructors ---

		/// <summary>
		/// Changed member variable names.
		/// </summary>
		public override void SetData(DataObject data)
		{
			// The base data is loaded first. The key check below only adds one value on top of it,
			// for the drag settings' tooltip flag.
			base.SetData(data);

			// A bool stored under "enableItemTooltip" is copied into drag.enableTooltip only when
			// the data contains it; otherwise drag.enableTooltip keeps the value it already has.
			if (data.Contains<bool>("enableItemTooltip"))
			{
				data.Get("enableItemTooltip", ref this.drag.enableTooltip);
			}
		}
		#endregion

		/* properties */
		#region --- properties ---
		#region -- override --

		#region -- Limit Allowed User --
		/// <summary>
		/// Should only combatants with available research be allowed?
		/// </summary>
		public override bool LimitAllowedUser
		{
			get
			{
				// Returns the serialized limitAllowedUser flag unchanged. CheckUserAllowed in this
				// class holds the matching content test for a combatant.
				return this.limitAllowedUser;
			}
		}
		#endregion
		#endregion

		#endregion

		/* functions */
		#region --- functions ---
		#region -- override --

		#region -- Combatant check --
		/// <summary>
		/// Checks whether the specified combatant has usable content.
		/// Which content depends on the settings of this part.
		/// <para />
		/// Used for automatic combatant check before displaying the menu.
		/// </summary>
		/// <param name="combatant">The combatant to check.</param>
		/// <returns>true if the combatant is allowed to use this menu part, otherwise false.</returns>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			// With allTypes set, one query over all research types decides. It uses the same six
			// add flags that GetItemButtonContent applies to single items, so the user is allowed
			// only if at least one item would be listed.
			if (this.typeSettings.allTypes)
			{
				return combatant.Research.HasTypes(this.addResearchable, this.addNotResearchableLimit,
					this.addNotResearchableCosts, this.addNotResearchableRequirements, this.addInResearch,
					this.addComplete);
			}
			else
			{
				// checkParent is true when types are shown in their own UI box or sub types are
				// merged. For example, Tabs type display without mergeSubTypes passes false to
				// HasType.
				var checkParent = MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes;
				// Each configured type is tested in order, and the first one with matching
				// research returns true. Entries whose StoredAsset is null are skipped. An empty
				// availableType array falls through to false, so no combatant is allowed in that
				// case.
				for (var n = 0; n < this.typeSettings.availableType.Length; n++)
				{
					if (this.typeSettings.availableType[n].StoredAsset != null
						&& combatant.Research.HasType(checkParent, this.typeSettings.availableType[n].StoredAsset.Settings,
							this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
							this.addNotResearchableRequirements, this.addInResearch, this.addComplete))
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion

		#region -- Type check --
		/// <summary>
		/// Checks if the specified type can be linked.
		/// </summary>
		/// <returns><c>true</c> if this instance is type the specified value; otherwise, <c>false</c>.</returns>
		/// <param name="value">The type.</param>
		public override bool IsType(object value)
		{
			// Compares the Type object of ResearchTypeAsset with value. Only the exact System.Type
			// for ResearchTypeAsset gives true; an asset instance, a subclass type or null gives
			// false.
			return typeof(ResearchTypeAsset).Equals(value);
		}
		#endregion

		#region -- Properties --
		#region -- Controlable --
		/// <summary>
		/// Gets or sets whether the menu part is controlable.
		/// </summary>
		/// <value><c>true</c> if controlable; otherwise, <c>false</c>.</value>
		public override bool Controlable
		{
			get
			{
				// Reads as true whenever any of the four boxes is open, regardless of the value
				// last assigned through the setter.
				return this.IsOpened;
			}
			set
			{
				// The setter forwards the flag to every box that exists at this moment. Boxes
				// created afterwards by the Show methods are not affected by this assignment;
				// ShowDetails sets the flag of a new details box itself.
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
				if (this.box2 != null)
				{
					this.box2.IsControlable = value;
				}
				if (this.box3 != null)
				{
					this.box3.IsControlable = value;
				}
				if (this.box4 != null)
				{
					this.box4.IsControlable = value;
				}
			}
		}
		#endregion

		#region -- IsOpened --
		/// <summary>
		/// Gets whether the menu part is open.
		/// </summary>
		/// <value><c>true</c> if this instance is opened; otherwise, <c>false</c>.</value>
		public override bool IsOpened
		{
			get
			{
				// The part counts as open if at least one of the four fields references a box
				// whose IsOpen is true. A box that is still referenced while closing counts only
				// if its own IsOpen says so.
				return
					(this.box != null && this.box.IsOpen)
					|| (this.box2 != null && this.box2.IsOpen)
					|| (this.box3 != null && this.box3.IsOpen)
					|| (this.box4 != null && this.box4.IsOpen);
			}
		}
		#endregion

		#region -- IsClosed --
		/// <summary>
		/// Gets whether the menu part id closed.
		/// </summary>
		/// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
		public override bool IsClosed
		{
			get
			{
				// The part counts as closed only once all four fields are null. After Close(false)
				// this stays false until the boxes report back through BoxClosed, which clears the
				// matching field for every closing info. Close(true) clears the fields directly.
				return this.box == null && this.box2 == null && this.box3 == null && this.box4 == null;
			}
		}
		#endregion
		#endregion
		#endregion

		#region -- IUIBoxControl --
		#region -- Tick --
		/// <summary>
		/// Called every frame.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <returns>true if a value or permission was changed, otherwise false.</returns>
		public virtual bool Tick(IUIBox origin)
		{
			// Type change keys are checked first. When they cause a change, the tree change keys
			// are not read in the same frame, so at most one level changes per tick.
			if (this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			else if (this.CheckChangeTreeKeys(origin))
			{
				return true;
			}
			return false;
		}
		#endregion

		#region -- Unfocused Tick --
		/// <summary>
		/// Called every frame when the ui box isn't focused.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <returns>true if a value or permission was changed, otherwise false.</returns>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			// Nothing reacts while a box is unfocused, so no change is ever reported from here.
			return false;
		}
		#endregion

		#region -- Not Controlable Tick --
		/// <summary>
		/// Called every frame if not controlable (changes possible, e.g. dialogue windows are open)
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <returns>true if a value or permission was changed, otherwise false.</returns>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			// Ticks without control, for example while a question dialogue is open, report no
			// change either.
			return false;
		}
		#endregion

		#region -- support --
		/// <summary>
		/// Checks the change type keys.
		/// </summary>
		/// <returns><c>true</c>, if change type keys was checked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			// The change is the direction from the type change keys: non-zero when pressed, 0 otherwise.
			int change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			// A non-zero change is reported as handled even when none of the branches below
			// applies to origin. Tick then stops before looking at the tree keys.
			if (change != 0)
			{
				// When types have their own box, the new index is written to the type box's
				// SelectedIndex instead of to typeSettings directly.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					// The new type index wraps around the ends. For example, with 4 type choices,
					// index 0 with change = -1 becomes 3. The count includes a possible back button
					// entry.
					int index = this.typeSettings.CurrentIndex + change;
					if (index < 0)
					{
						index = this.typeChoice.Count - 1;
					}
					else if (index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if (this.box != null)
					{
						this.box.SelectedIndex = index;
					}
					// The trees are redrawn unfocused here only when the key was pressed while the
					// tree box was the origin.
					if (this.box2 == origin)
					{
						this.ShowTrees(false);
					}
				}
				else if (MenuTypeDisplay.UIBox == this.treeDisplay ? this.box2 == origin : this.box3 == origin)
				{
					// Without a type box, the keys work only from the box that shows the next
					// level: box2 when trees have their own box, otherwise box3. The type list is
					// rebuilt first so that Types.Count is current before the index is moved.
					this.CreateTypeList();
					this.typeSettings.CurrentIndex += change;
					// The index wraps around. With 3 types, CurrentIndex 2 plus 1 becomes 0, and 0
					// minus 1 becomes 2.
					if (this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = this.typeSettings.Types.Count - 1;
					}
					else if (this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					// The level that shows the type's content is redrawn unfocused: the tree box
					// when trees have their own box, otherwise the tree view box.
					if (MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						this.ShowTrees(false);
					}
					else
					{
						this.ShowItems(false);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the change tree keys.
		/// </summary>
		/// <returns><c>true</c>, if change tree keys was checked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		protected virtual bool CheckChangeTreeKeys(IUIBox origin)
		{
			// change stays 0 unless tree keys are enabled. The next key wins when both keys report
			// a press in the same frame.
			var change = 0;
			if (this.useTreeKeys)
			{
				if (this.nextTreeKey.GetButton(origin, this.InputID))
				{
					change = 1;
				}
				else if (this.prevTreeKey.GetButton(origin, this.InputID))
				{
					change = -1;
				}
			}
			if (change != 0)
			{
				// With a tree box, only its selection moves. The tree view is redrawn only when
				// the key came from box3. The wrap uses treeChoice.Count, which can include an
				// entry added by the tree back button.
				if (MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					// With 3 tree choices, index 2 with change = 1 wraps to 0.
					int index = this.current2 + change;
					if (index < 0)
					{
						index = this.treeChoice.Count - 1;
					}
					else if (index >= this.treeChoice.Count)
					{
						index = 0;
					}
					if (box2 != null)
					{
						box2.SelectedIndex = index;
					}
					if (this.box3 == origin)
					{
						this.ShowItems(false);
					}
				}
				else if (this.box3 == origin)
					// origin == box3 && active == box3
				{
					// Without a tree box, the keys cycle current2 through trees directly, and only
					// when the press came from the tree view box. The type list is rebuilt first,
					// as in the type key handling.
					this.CreateTypeList();
					this.current2 += change;
					if (this.current2 < 0)
					{
						this.current2 = this.trees.Count - 1;
					}
					else if (this.current2 >= this.trees.Count)
					{
						this.current2 = 0;
					}
					// A null entry in trees is stepped over once in the same direction. For
					// example, with trees [A, null, B] and current2 0, pressing next gives 1,
					// which holds null, so current2 moves on to 2.
					if (current2 >= 0 && current2 < this.trees.Count && this.trees[this.current2] == null)
					{
						this.current2 += change;
						if (this.current2 < 0)
						{
							this.current2 = this.trees.Count - 1;
						}
						else if (this.current2 >= this.trees.Count)
						{
							this.current2 = 0;
						}
					}
					// The tree view box is redrawn unfocused for the newly selected tree.
					this.ShowItems(false);
				}
				return true;
			}
			return false;
		}
		#endregion

		#region -- Opened --
		/// <summary>
		/// Called when ui box was opened.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		#endregion

		#region -- support --
		/// <summary>
		/// Closes the menu after an action.
		/// </summary>
		protected void CloseAfterUse()
		{
			// Without closeAfterNoReturn, only this screen is closed.
			if (this.closeAfterNoReturn)
			{
				if (this.closeAfterAll)
				{
					// closeAfterAll closes every open menu screen through ORK.Menu.
					ORK.Menu.CloseAllMenus(true);
				}
				else
				{
					// This branch covers closeAfterNoReturn without closeAfterAll: the screen is
					// cleared before it is closed.
					this.screen.Clear();
					this.screen.Close();
				}
			}
			else
			{
				this.screen.Close();
			}
		}
		#endregion

		#region -- Close --
		/// <summary>
		/// Closes this menu part.
		/// </summary>
		/// <param name="closeImmediately">If set to <c>true</c> the boxes are closed immediately.</param>
		public override void Close(bool closeImmediately)
		{
			// Event handlers are removed first, so later changes to the user's research no longer
			// reach ResearchChanged or ProgressChanged. Show(MenuScreen) and ChangeCombatant
			// subscribe the same three events.
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.Changed -= this.ResearchChanged;
				this.screen.Combatant.Research.Changed -= this.ResearchChanged;
				this.screen.Combatant.Research.StateChanged -= this.ProgressChanged;
			}

			// Each box is handled the same way. Closing immediately detaches this part as the
			// box's control, closes the box and nulls the field right here. Otherwise the box
			// closes with Exit info, and BoxClosed clears the field without reopening anything.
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
			if (UIBoxSetting.IsActive(this.box4))
			{
				if (closeImmediately)
				{
					this.box4.Control = null;
					this.box4.CloseImmediately();
					this.box4 = null;
				}
				else
				{
					this.box4.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
		}
		#endregion

		#region -- Closed --
		/// <summary>
		/// Called when ui box was closed.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// The focus block that ShowDetails sets for a blocking 'Sequence' details box is
			// lifted as soon as that box closes, whatever the closing info.
			if (this.box4 == origin
				&& MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
			{
				Maki.UI.FocusBlocked = false;
			}

			// Exit closings only forget the box. No neighbouring box is reopened, so closing the
			// whole part does not navigate.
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
				else if (this.box4 == origin)
				{
					this.box4 = null;
				}
			}
			else
			{
				// For every other closing info the field is cleared first. The 'One' display modes
				// then open the next or previous level, because only one box of the pair is
				// visible at a time.
				if (this.box == origin)
					// origin == box
				{
					this.box = null;
					// Default info moves forward. The tree box opens focused on current2, or the
					// tree view box opens focused on current3 when trees have no box of their own.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == this.treeDisplay)
						{
							if (MenuBoxDisplay.One == this.displayTree)
							{
								this.ShowTrees(true);
								this.box2.RequestFocus();
								this.InputSelected(this.box2, this.current2);
							}
						}
						else if (MenuBoxDisplay.One == this.displayTree)
						{
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
					}
				}
				else if (this.box2 == origin)
					// origin == box2
				{
					this.box2 = null;
					// Moving forward from the tree box in 'One' item display opens the tree view
					// box. A Cancel from the tree box, with types in their own box and 'One' tree
					// display, reopens the type box.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayItems)
					{
						this.ShowItems(true);
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
						&& MenuTypeDisplay.UIBox == this.typeDisplay
						&& MenuBoxDisplay.One == this.displayTree)
					{
						this.ShowTypes();
					}
				}
				else if (this.box3 == origin)
					// origin == box3
				{
					this.box3 = null;
					// Moving forward from the tree view box opens the details box only in 'One'
					// details display and only for a details box that takes input (Use or Info
					// mode).
					if (MenuDetailsBoxMode.None != this.detailsBoxMode
						&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
						&& MenuScreen.ClosingInfo.Default == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayDetails)
					{
						this.ShowDetails();
					}
					else if (MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						// Cancel goes back to the tree box and focuses it on current2. Root, which
						// FocusGained sends when the type box takes focus, reopens the tree box
						// unfocused and gives focus back to the type box.
						if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTrees(false);
							if (this.box != null)
							{
								this.box.RequestFocus();
							}
						}
					}
					else
					{
						// Without a tree box, going back from the tree view box lands on the type
						// box, which gets focus and reselects the current type index.
						if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayTree)
						{
							this.ShowTypes();
							this.box.RequestFocus();
							this.InputSelected(this.box, this.typeSettings.CurrentIndex);
						}
						else if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTypes();
							if (this.box != null)
							{
								this.box.RequestFocus();
							}
						}
					}
				}
				else if (this.box4 == origin)
					// origin == box4
				{
					// A Cancel from a 'One' details box reopens the tree view box focused on
					// current3.
					this.box4 = null;
					if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayDetails)
					{
						this.ShowItems(true);
						this.box3.RequestFocus();
						this.InputSelected(this.box3, this.current3);
					}
				}
			}
		}
		#endregion

		#region -- Focus Gained --
		/// <summary>
		/// Called when ui box was focused.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Pending research data changes are checked whenever a box gains focus, except while
			// Show() builds the boxes with blockMarkRefresh set.
			if (!this.blockMarkRefresh && this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Research.CheckDataChanged();
			}

			if (this.box == origin && UIBoxSetting.IsActive(this.box))
				// origin == box1 && active == box1
			{
				// Type box focused: in 'Sequence' tree display the tree, tree view and details
				// boxes close without navigation, because that mode only shows trees after a type
				// is accepted.
				this.ShowDescription(origin);
				if (MenuBoxDisplay.Sequence == this.displayTree)
				{
					if (UIBoxSetting.IsActive(this.box2))
					{
						this.box2.Close(MenuScreen.ClosingInfo.None);
					}
					if (UIBoxSetting.IsActive(this.box3))
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
					if (UIBoxSetting.IsActive(this.box4))
					{
						this.box4.Close(MenuScreen.ClosingInfo.None);
					}
				}
				// A tree view box that is still open is folded back according to the display mode
				// of the level directly above it.
				if (UIBoxSetting.IsActive(this.box3))
				{
					if (MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						// In 'Same' item display, box3 is the box that box2 handed over, so the
						// reference goes back to box2 and the tree list is shown in it again. Any
						// details box is closed.
						if (this.displayItems == MenuBoxDisplay.Same)
						{
							this.box2 = this.box3;
							this.box3 = null;
							this.ShowTrees(false);
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if (MenuBoxDisplay.Sequence == this.displayItems)
						{
							// In 'Sequence' display the tree view box is closed without
							// navigation. In 'One' display the Root info makes BoxClosed reopen the
							// parent level unfocused.
							this.box3.Close(MenuScreen.ClosingInfo.None);
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if (MenuBoxDisplay.One == this.displayItems)
						{
							// 'One' display closes with Root info. BoxClosed answers this by
							// reopening the tree box unfocused and refocusing the type box.
							this.box3.Close(MenuScreen.ClosingInfo.Root);
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
					}
					else
					{
						// Without a tree box the same rules use displayTree, because the type box
						// then sits directly above the tree view box.
						if (this.displayTree == MenuBoxDisplay.Same)
						{
							this.box = this.box3;
							this.box3 = null;
							this.ShowTypes();
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if (MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if (MenuBoxDisplay.One == this.displayTree)
						{
							this.box3.Close(MenuScreen.ClosingInfo.Root);
							if (UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
					}
				}
				// A 'Sequence' details box belongs to a focused tree view box, so it closes when
				// focus moves to the type box.
				if (MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if (this.box2 == origin && UIBoxSetting.IsActive(this.box2))
				// origin == box2 && active == box2
			{
				// Tree box focused: the description is shown, the listed trees are unmarked as
				// viewed, and the selected tree is unmarked as selected.
				this.ShowDescription(origin);
				this.UnmarkViewTree();
				this.UnmarkSelectionTree();
				// 'Sequence' item display closes the tree view and details boxes when focus
				// returns to the tree list.
				if (MenuBoxDisplay.Sequence == this.displayItems)
				{
					if (UIBoxSetting.IsActive(this.box3))
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
					if (UIBoxSetting.IsActive(this.box4))
					{
						this.box4.Close(MenuScreen.ClosingInfo.None);
					}
				}
				if (MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if (this.box3 == origin && UIBoxSetting.IsActive(this.box3))
				// origin == box3 && active == box3
			{
				// Tree view box focused: besides the description and unmarking, the preview for
				// the selected item is shown. FocusLost clears the preview again for this box.
				this.ShowDescription(origin);
				this.UnmarkViewItem();
				this.UnmarkSelectionItem();
				this.ShowSelectedPreview();
				if (MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if (this.box4 == origin && UIBoxSetting.IsActive(this.box4))
				// origin == box4 && active == box4
			{
				this.ShowDescription(origin);
			}
		}
		#endregion

		#region -- Focus Lost --
		/// <summary>
		/// Called when ui box lost focus.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if (this.box3 == origin)
			{
				// Only the tree view box sets the preview through ShowSelectedPreview, so the
				// preview is removed when that box loses focus.
				ORK.Game.Previews.Preview = null;
			}
		}
		#endregion

		#region -- Focus First --
		/// <summary>
		/// Should the first box request focus?
		/// </summary>
		/// <returns><c>true</c>if the first box requests focus.</returns>
		public override bool FocusFirst()
		{
			// Focus goes to the first existing box in level order: types, trees, tree view,
			// details. true tells the caller that a box took the request.
			if (box != null)
			{
				box.RequestFocus();
				return true;
			}
			else if (box2 != null)
			{
				box2.RequestFocus();
				return true;
			}
			else if (box3 != null)
			{
				box3.RequestFocus();
				return true;
			}
			else if (box4 != null)
			{
				box4.RequestFocus();
				return true;
			}
			return false;
		}
		#endregion

		#region -- Is Focused --
		/// <summary>
		/// Returns whether any of the boxes are focused.
		/// </summary>
		/// <returns><c>true</c> if any of the boxes are focused; otherwise, <c>false</c>.</returns>
		public override bool IsFocused()
		{
			// True when any existing box has focus; a null field simply counts as unfocused.
			return
				(box != null && box.IsFocused)
				|| (box2 != null && box2.IsFocused)
				|| (box3 != null && box3.IsFocused)
				|| (box4 != null && box4.IsFocused);
		}
		#endregion

		#region -- Out Of Box Clicked --
		/// <summary>
		/// Called when user clicked outside of the box. Can result in an (input/accept) event.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		#endregion
		#endregion

		#region -- IUIBoxInput --

		#region -- Is Ok Visible --
		/// <summary>
		/// Should the ok button be displayed?
		/// </summary>
		/// <returns>true if visible, otherwise false.</returns>
		/// <param name="origin">Ui box.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}
		#endregion

		#region -- Is Ok Active --
		/// <summary>
		/// Should the ok button able to be clicked?
		/// </summary>
		/// <returns>true if active, false otherwise.</returns>
		/// <param name="origin">Ui box.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		#endregion

		#region -- Accepted --
		/// <summary>
		/// Called when input got accepted/clicked
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Accept uses the box's current selection. InputAccepted ignores indexes outside the
			// matching choice list.
			this.InputAccepted(origin, origin.SelectedIndex);
		}
		#endregion

		#region -- Is Cancel Visible --
		/// <summary>
		/// Should the cancel button be displayed?
		/// </summary>
		/// <returns>true if visible, otherwise false.</returns>
		/// <param name="origin">Ui box.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			// For the details box, the cancel button is shown only in Info mode and only when no
			// details back button is configured. Every other box always shows it.
			return (this.box4 == origin) ? (this.detailsBoxMode == MenuDetailsBoxMode.Info && this.detailsBackButton.None) : true;
		}
		#endregion

		#region -- Is Cancel Active --
		/// <summary>
		/// Should the ok button able to be clicked?
		/// </summary>
		/// <returns>true if active, false otherwise.</returns>
		/// <param name="origin">Ui box.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		#endregion

		#region -- Canceled --
		/// <summary>
		/// Called when cancel got accepted/clicked.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// The cancel sound plays before the navigation in Cancel. InputAccepted and
			// StartQuestionClosed call Cancel directly, without this sound.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}
		#region -- support --
		/// <summary>
		/// Executes the cancel action on the origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected void Cancel(IUIBox origin)
		{
			// Pending research data changes are checked before any navigation.
			this.screen.Combatant.Research.CheckDataChanged();
			if (this.box == origin)
				// origin == box1
			{
				// Backing out of the type box closes the whole screen when the current parent type
				// is the start parent type. Below that level, the parent's parent becomes current,
				// and its remembered index is restored (0 if none is remembered) before the type
				// list is redrawn.
				if (this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
				{
					this.screen.Close();
				}
				else
				{
					this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
					if (this.typeSettings.CurrentParentType != null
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
			else if (this.box2 == origin)
				// origin == box2
			{
				// From the tree box, the step back depends on how types and trees share boxes.
				// Without a type box there is no level above, so the screen closes.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					// 'Same' hands the shared box back to box. 'One' closes with Cancel so that
					// BoxClosed reopens the types. 'Multi' only moves focus. 'Sequence' closes the
					// tree box and focuses the types.
					if (this.displayTree == MenuBoxDisplay.Same)
					{
						this.box = this.box2;
						this.box2 = null;
						this.ShowTypes();
						if (UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.One == this.displayTree)
					{
						this.box2.Close(MenuScreen.ClosingInfo.Cancel);
						if (UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayTree)
					{
						this.box.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayTree)
					{
						this.box2.Close(MenuScreen.ClosingInfo.None);
						this.box.RequestFocus();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
			else if (this.box3 == origin)
				// origin == box3
			{
				// From the tree view box, the parent is the tree box when trees have their own
				// box. Otherwise it is the type box when types have one. Otherwise there is no
				// parent and the screen closes.
				if (MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					if (this.displayItems == MenuBoxDisplay.Same)
					{
						this.box2 = this.box3;
						this.box3 = null;
						this.ShowTrees(true);
					}
					else if (MenuBoxDisplay.One == this.displayItems)
					{
						this.box3.Close(MenuScreen.ClosingInfo.Cancel);
						if (UIBoxSetting.IsActive(this.box4))
						{
							this.box4.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayItems)
					{
						this.box2.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayItems)
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
						this.box2.RequestFocus();
					}
				}
				else if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if (this.displayTree == MenuBoxDisplay.Same)
					{
						this.box = this.box3;
						this.box3 = null;
						this.ShowTypes();
					}
					else if (MenuBoxDisplay.One == this.displayTree)
					{
						this.box3.Close(MenuScreen.ClosingInfo.Cancel);
						if (UIBoxSetting.IsActive(this.box4))
						{
							this.box4.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayTree)
					{
						this.box.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayTree)
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
						this.box.RequestFocus();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
			else if (this.box4 == origin)
				// origin == box4
			{
				// From the details box, the same four display modes step back to the tree view
				// box. 'Same' hands the shared box back to box3 and redraws the items focused.
				if (this.displayDetails == MenuBoxDisplay.Same)
				{
					this.box3 = this.box4;
					this.box4 = null;
					this.ShowItems(true);
				}
				else if (MenuBoxDisplay.One == this.displayDetails)
				{
					this.box4.Close(MenuScreen.ClosingInfo.Cancel);
				}
				else if (MenuBoxDisplay.Multi == this.displayDetails)
				{
					this.box3.RequestFocus();
				}
				else if (MenuBoxDisplay.Sequence == this.displayDetails)
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
					this.box3.RequestFocus();
				}
			}
		}
		#endregion

		#endregion

		#region -- Input Accepted --
		/// <summary>
		/// Called when input at index got accepted/clicked.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <param name="index">Input index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Each branch acts only when origin is that level's box and index lies inside its
			// choice list. Out-of-range indexes do nothing.
			if (this.box == origin && this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
			{
				if (this.typeSettings.CurrentIndex != index)
				{
					// if force using input select
					this.InputSelected(origin, index);
				}
				this.typeSettings.CurrentIndex = index;
				// A null current type is handled as a cancel on the type box.
				if (this.typeSettings.CurrentType == null)
				{
					// all types button
					this.Cancel(this.box);
				}
				else
				{
					// t is the type to descend into. It is null when sub types are merged or the
					// all type is selected. A type other than the current parent that has sub
					// types becomes the new parent, and the type list is redrawn with its children
					// instead of moving on to trees.
					var t = this.typeSettings.mergeSubTypes || this.typeSettings.IsAllType(this.typeSettings.CurrentType)
						? null : this.typeSettings.CurrentType;
					if (t != null && t != this.typeSettings.CurrentParentType && t.HasSubTypes())
					{
						this.typeSettings.CurrentParentType = t;
						if (this.typeSettings.CurrentParentType != null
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
					else if (MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						// Moving on to trees uses the display modes of Cancel in reverse. 'Same'
						// moves the box reference to box2, 'One' closes the type box so BoxClosed
						// opens the trees, 'Multi' only moves focus, and 'Sequence' opens the tree
						// box first.
						if (this.displayTree == MenuBoxDisplay.Same)
						{
							this.box2 = this.box;
							this.box = null;
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if (MenuBoxDisplay.One == this.displayTree)
						{
							this.box.Close();
						}
						else if (MenuBoxDisplay.Multi == this.displayTree)
						{
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if (MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
					else
					{
						// Without a tree box, the type box leads straight to the tree view box,
						// using the same four modes.
						if (this.displayTree == MenuBoxDisplay.Same)
						{
							this.box3 = this.box;
							this.box = null;
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
						else if (MenuBoxDisplay.One == this.displayTree)
						{
							this.box.Close();
						}
						else if (MenuBoxDisplay.Multi == this.displayTree)
						{
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
						else if (MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
					}
				}
			}
			else if (this.box2 == origin && this.treeChoice != null && index >= 0 && index < this.treeChoice.Count)
			{
				// current2 indexes trees as well as treeChoice. A null tree at the accepted index
				// is handled as a cancel on the tree box.
				this.current2 = index;
				if (this.trees[this.current2] == null)
				{
					// used for merged tree display
					this.Cancel(this.box2);
				}
				else
				{
					// Trees to items: 'Same' reuses the box, 'One' closes the tree box (and the
					// type box when itemCloseTypeBox is set), 'Multi' focuses the items already
					// shown, and 'Sequence' opens them.
					if (this.displayItems == MenuBoxDisplay.Same)
					{
						this.box3 = this.box2;
						this.box2 = null;
						this.ShowItems(true);
					}
					else if (MenuBoxDisplay.One == this.displayItems)
					{
						this.box2.Close();
						if (this.itemCloseTypeBox)
						{
							if (UIBoxSetting.IsActive(this.box))
							{
								this.box.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayItems)
					{
						this.box3.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayItems)
					{
						this.ShowItems(true);
					}
				}
			}
			else if (this.box3 == origin && this.itemChoice != null && index >= 0 && index < this.itemChoice.Count)
			{
				this.current3 = index;
				// current3 indexes items, which GetItemButtonContent fills in step with
				// itemChoice. A null item is handled as a cancel on the tree view box.
				if (this.items[this.current3] == null)
				{
					this.Cancel(this.box3);
				}
				else if (MenuDetailsBoxMode.Use == this.detailsBoxMode || MenuDetailsBoxMode.Info == this.detailsBoxMode)
				{
					// With a details box that takes input, accepting opens or focuses the details
					// according to displayDetails. 'One' can also close the type and tree boxes,
					// as configured.
					if (this.displayDetails == MenuBoxDisplay.Same)
					{
						this.box4 = this.box3;
						this.box3 = null;
						this.ShowDetails();
					}
					else if (MenuBoxDisplay.One == this.displayDetails)
					{
						this.box3.Close();
						if (this.detailsCloseTypeBox)
						{
							if (UIBoxSetting.IsActive(this.box))
							{
								this.box.Close(MenuScreen.ClosingInfo.None);
							}
						}
						if (this.detailsCloseTreeBox)
						{
							if (UIBoxSetting.IsActive(this.box2))
							{
								this.box2.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayDetails)
					{
						this.box4.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayDetails)
					{
						this.ShowDetails();
					}
				}
				else
				{
					// In None and HUD mode, accepting acts directly. Research starts when the item
					// can be researched; otherwise it is canceled when that is possible. If
					// neither holds, nothing happens.
					if (this.items[this.current3].CanResearch())
					{
						this.StartResearch();
					}
					else if (this.items[this.current3].CanCancel())
					{
						this.CancelResearch();
					}
				}
			}
			else if (this.box4 == origin)
			{
				// detailsAction is aligned with detailsChoice: 0 starts and 1 cancels research.
				// This class adds only 0 and 1 itself; a -1 is handled as going back, and the only
				// other writer of the list here is detailsBackButton.AddButton.
				this.current4 = index;
				if (this.detailsAction != null && this.current4 >= 0 && this.current4 < this.detailsAction.Count)
				{
					if (MenuDetailsBoxMode.Use == this.detailsBoxMode)
					{
						if (this.detailsAction[this.current4] == -1)
						{
							this.Cancel(this.box4);
						}
						else if (this.detailsAction[this.current4] == 0)
						{
							this.StartResearch();
						}
						else if (this.detailsAction[this.current4] == 1)
						{
							this.CancelResearch();
						}
					}
					else if (MenuDetailsBoxMode.Info == this.detailsBoxMode)
					{
						// Info mode ignores 0 and 1, so only a -1 entry has an effect.
						if (this.detailsAction[this.current4] == -1)
						{
							this.Cancel(this.box4);
						}
					}
				}
			}
		}
		#region -- support --

		#region -- UnmarkViewTree --
		/// <summary>
		/// Unmarks as viewed all new research trees.
		/// </summary>
		protected virtual void UnmarkViewTree()
		{
			// Runs only when research tree new-content marking unmarks on view. Every listed tree
			// that is still flagged as new is unmarked, and null entries are skipped.
			if (MarkNewContent.ResearchTree.IsUnmarkView)
			{
				for (var n = 0; n < this.trees.Count; n++)
				{
					if (this.trees[n] != null && this.trees[n].IsNewContent)
					{
						MarkNewContent.ResearchTree.UnmarkView(this.trees[n]);
					}
				}
			}
		}
		#endregion

		#region -- UnmarkSelectionTree --
		/// <summary>
		/// Unmarks the selected research tree.
		/// </summary>
		protected virtual void UnmarkSelectionTree()
		{
			if (this.trees != null && this.current2 >= 0 && this.current2 < this.trees.Count
				&& this.trees[this.current2] != null)
			{
				// When unmarking the selected tree reports a change, the user's research data is
				// marked as changed.
				if (MarkNewContent.ResearchTree.UnmarkSelection(this.trees[this.current2]))
				{
					this.screen.Combatant.Research.MarkDataChanged(true, false);
				}
			}
		}
		#endregion

		#region -- UnmarkViewItem --
		/// <summary>
		/// Unmarks as viewed all new research items.
		/// </summary>
		protected virtual void UnmarkViewItem()
		{
			// Same as UnmarkViewTree, but over the items listed in the tree view.
			if (MarkNewContent.ResearchTree.IsUnmarkView)
			{
				for (var n = 0; n < this.items.Count; n++)
				{
					if (this.items[n] != null && this.items[n].IsNewContent)
					{
						MarkNewContent.ResearchTree.UnmarkView(this.items[n]);
					}
				}
			}
		}
		#endregion

		#region -- UnmarkSelectionItem --
		/// <summary>
		/// Unmarks the selected research item.
		/// </summary>
		protected virtual void UnmarkSelectionItem()
		{
			if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
				&& this.items[this.current3] != null)
			{
				// Mirrors UnmarkSelectionTree for the item at current3.
				if (MarkNewContent.ResearchTree.UnmarkSelection(this.items[this.current3]))
				{
					this.screen.Combatant.Research.MarkDataChanged(true, false);
				}
			}
		}
		#endregion
		#endregion

		#endregion

		#endregion

		#region -- IUIBoxAccessor --

		#region -- Input Selected --
		/// <summary>
		/// Called when input at index got selected.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <param name="index">Input index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			// A selection change only records the index and redraws dependent boxes. Moving focus
			// is left to InputAccepted.
			if (this.box == origin)
				// origin = type 
			{
				this.typeSettings.CurrentIndex = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				// The index is remembered for each current parent type. Cancel and descending into
				// sub types read it back later.
				if (this.typeSettings.CurrentParentType != null)
				{
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
				}
				// Dependent boxes are redrawn unfocused for the new selection: always in 'Multi',
				// and in 'Sequence' only while the dependent box is already open.
				if (MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					if (MenuBoxDisplay.Multi == this.displayTree)
					{
						this.ShowTrees(false);
					}
					else if (MenuBoxDisplay.Sequence == this.displayTree && UIBoxSetting.IsActive(this.box2))
					{
						this.ShowTrees(false);
					}
				}
				else
				{
					if (MenuBoxDisplay.Multi == this.displayTree)
					{
						this.ShowItems(false);
					}
					else if (MenuBoxDisplay.Sequence == this.displayTree && UIBoxSetting.IsActive(this.box3))
					{
						this.ShowItems(false);
					}
				}
			}
			else if (this.box2 == origin)
				// origin = tree
			{
				// Tree selection: the description and selection unmarking happen only while the
				// tree box has focus, so redraws of an unfocused box leave the marks untouched.
				this.current2 = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelectionTree();
				}
				if (MenuBoxDisplay.Multi == this.displayItems)
				{
					this.ShowItems(false);
				}
				else if (MenuBoxDisplay.Sequence == this.displayItems && UIBoxSetting.IsActive(this.box3))
				{
					this.ShowItems(false);
				}
			}
			else if (this.box3 == origin)
				// origin = item
			{
				// Item selection also updates the preview while the box is focused. It redraws the
				// details in 'Multi' display, or in an already open 'Sequence' details box; HUD
				// mode passes this check too.
				this.current3 = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.ShowSelectedPreview();
					this.UnmarkSelectionItem();
				}
				if (MenuDetailsBoxMode.None != this.detailsBoxMode)
				{
					if (MenuBoxDisplay.Multi == this.displayDetails)
					{
						this.ShowDetails();
					}
					else if (MenuBoxDisplay.Sequence == this.displayDetails && UIBoxSetting.IsActive(this.box4))
					{
						this.ShowDetails();
					}
				}
			}
			else if (this.box4 == origin)
				// origin = details
			{
				// In the details box only current4 is stored. ShowDetails uses it to reselect the
				// same button after a redraw.
				this.current4 = index;
			}
		}
		#endregion

		#endregion

		#region -- IUIBoxTab --

		#region -- Tab Accepted --
		/// <summary>
		/// Called when tab input at index got accepted/clicked.
		/// </summary>
		/// <param name="origin">Ui box.</param>
		/// <param name="index">Tab input index.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// Tabs in the tree box are type tabs, set up in ShowTrees, so the tab index is a type
			// index.
			if (this.box2 == origin)
				// types
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowTrees(false);
			}
			else if (this.box3 == origin)
				// tree / items
			{
				// Tabs in the tree view box are tree tabs when trees are shown as tabs, and type
				// tabs when trees have no box of their own and types are shown as tabs. The
				// matching index is updated before the tree view is redrawn.
				if (MenuTypeDisplay.Tabs == this.treeDisplay)
				{
					this.current2 = index;
				}
				if (MenuTypeDisplay.UIBox != this.treeDisplay && MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.typeSettings.CurrentIndex = index;
				}
				this.ShowItems(false);
			}
		}
		#endregion
		#endregion

		#region -- ResearchType Menu --
		/// <summary>
		/// Gets all currently available types.
		/// </summary>
		/// <returns>The types.</returns>
		public virtual List<ResearchType> GetTypes()
		{
			// Forwards to the user's research with this part's six add flags, so the list holds
			// only types with research that this part would show.
			return this.screen.Combatant.Research.GetTypes(this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
				this.addNotResearchableRequirements, this.addInResearch, this.addComplete);
		}
		/// <summary>
		/// Gets the sub types for the specified parent type.
		/// </summary>
		/// <returns>The types.</returns>
		/// <param name="parentType">Parent type.</param>
		public virtual List<ResearchType> GetTypes(ResearchType parentType)
		{
			return this.screen.Combatant.Research.GetTypes(parentType, this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
				this.addNotResearchableRequirements, this.addInResearch, this.addComplete);
		}

		/// <summary>
		/// Returns whether the specified researcher can research this.
		/// </summary>
		/// <returns><c>true</c> if this instance has type the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="checkParent">If set to <c>true</c> uses the parent type.</param>
		/// <param name="type">Type.</param>
		/// <param name="checkNewContent">If set to <c>true</c> check new content.</param>
		public virtual bool HasType(bool checkParent, ResearchType type, bool checkNewContent)
		{
			// Also forwards with the six add flags; checkNewContent is not passed on.
			return this.screen.Combatant.Research.HasType(checkParent, type, this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
				this.addNotResearchableRequirements, this.addInResearch, this.addComplete);
		}

		/// <summary>
		/// Creates the type list.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			// Rebuilds typeSettings.Types. The first argument tells it whether types are shown in
			// their own UI box, and this part is passed as the sub type handler that answers
			// GetTypes and HasType.
			this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay, this, ORK.ResearchTypes);
		}
		/// <summary>
		/// Creates the type choices.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			// typeChoice is rebuilt from scratch with one button for each entry in
			// typeSettings.Types, so button indexes match typeSettings.CurrentIndex.
			this.typeChoice = new List<UIButtonInputContent>();
			this.CreateTypeList();
			for (var n = 0; n < this.typeSettings.Types.Count; n++)
			{
				// The 'all types' entry uses the all-type button content. Like each real type, it
				// is active only when there is matching research.
				UIButtonInputContent uiInputContent = null;
				if (this.typeSettings.IsAllType(this.typeSettings.Types[n]))
				{
					// The new-content layout is used for the all-type button when any listed type
					// holds new research.
					if (this.useNewTypeContentLayout && this.screen.Combatant.Research.HasNewTypes(true, this.typeSettings.Types))
					{
						uiInputContent = this.newTypeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
					}
					else
					{
						uiInputContent = this.typeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
					}

					// The active state is computed only when empty types are shown but should not
					// be selectable. Otherwise the button keeps the state the content layout gave
					// it.
					if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
					{
						uiInputContent.IsActive = this.screen.Combatant.Research.HasTypes(this.addResearchable,
							this.addNotResearchableLimit, this.addNotResearchableCosts,
							this.addNotResearchableRequirements, this.addInResearch, this.addComplete);
					}
				}
				else
				{
					if (this.useNewTypeContentLayout && this.screen.Combatant.Research.IsNewType(
						true, this.typeSettings.Types[n]))
					{
						uiInputContent = this.newTypeContentLayout.GetContent(this.typeSettings.Types[n]);
					}
					else
					{
						uiInputContent = this.typeContentLayout.GetContent(this.typeSettings.Types[n]);
					}

					if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
					{
						// Each single type uses the same checkParent rule as CheckUserAllowed.
						uiInputContent.IsActive = this.screen.Combatant.Research.HasType(
							MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes,
							this.typeSettings.Types[n], this.addResearchable,
							this.addNotResearchableLimit, this.addNotResearchableCosts,
							this.addNotResearchableRequirements, this.addInResearch, this.addComplete);
					}
					if (typeSettings.enableTypeTooltip)
					{
						uiInputContent.Tooltip = this.typeSettings.Types[n];
					}
				}
				this.typeChoice.Add(uiInputContent);
			}
			// A back button is added only when types have their own box. With tab display, the
			// list stays one entry for each type.
			if (MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.typeBackButton.AddButton<ResearchType>(this.typeChoice, this.typeSettings.Types);
			}
		}
		/// <summary>
		/// Creates the tree choices.
		/// </summary>
		protected virtual void CreateTreeChoices()
		{
			// trees is cleared and refilled on every call, and treeChoice is a new list. ShowItems
			// and the tab code read current2 against both lists.
			this.trees.Clear();
			this.treeChoice = new List<UIButtonInputContent>();
			// With type tabs, the tab buttons are rebuilt here, because ShowTrees sets typeChoice
			// as the tree box's tab buttons.
			if (MenuTypeDisplay.Tabs == this.typeDisplay)
			{
				this.CreateTypeChoices();
			}
			// Trees are collected across types when types are merged, or when the all-type entry
			// is selected in UIBox, Tabs or None display; otherwise only the current type's trees
			// are collected. For example, Merged type display with allTypes false appends the
			// trees of each listed type in list order.
			if (MenuTypeDisplay.Merged == this.typeDisplay || (
				this.typeSettings.IsAllType(this.typeSettings.CurrentType)
					&& (MenuTypeDisplay.UIBox == this.typeDisplay || MenuTypeDisplay.Tabs == this.typeDisplay || this.typeDisplay == MenuTypeDisplay.None)))
			{
				// With allTypes, the query starts from the current parent type. Otherwise each
				// listed type except the all type is queried and appended to trees.
				if (this.typeSettings.allTypes)
				{
					this.screen.Combatant.Research.GetTreesByType(this.typeSettings.CurrentParentType,
						this.typeSettings.mergeSubTypes,
						this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
						this.addNotResearchableRequirements, this.addInResearch, this.addComplete, ref this.trees);
				}
				else if (this.typeSettings.Types != null)
				{
					for (var n = 0; n < this.typeSettings.Types.Count; n++)
					{
						if (this.typeSettings.Types[n] != null && !this.typeSettings.IsAllType(this.typeSettings.Types[n]))
						{
							this.screen.Combatant.Research.GetTreesByType(this.typeSettings.Types[n],
								this.typeSettings.mergeSubTypes,
								this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
								this.addNotResearchableRequirements, this.addInResearch, this.addComplete, ref this.trees);
						}
					}
				}
			}
			else if (this.typeSettings.CurrentType != null)
			{
				this.screen.Combatant.Research.GetTreesByType(this.typeSettings.CurrentType,
					this.typeSettings.mergeSubTypes,
					this.addResearchable, this.addNotResearchableLimit, this.addNotResearchableCosts,
					this.addNotResearchableRequirements, this.addInResearch, this.addComplete, ref this.trees);
			}
			// Trees are sorted before the buttons are made, so treeChoice follows the sorted
			// order. Null entries in trees get no button.
			if (trees.Count > 0)
			{
				this.treeSorter.Sort<ResearchTree>(ref this.trees);
				for (var n = 0; n < this.trees.Count; n++)
				{
					if (this.trees[n] != null)
					{
						var uiInputContent = (this.useNewTreeContentLayout && this.trees[n].IsNewContent) ?
							this.newTreeContentLayout.GetContent(this.trees[n])
							: this.treeContentLayout.GetContent(this.trees[n]);

						this.treePortrait.SetButtonPortrait(uiInputContent, this.trees[n].Setting, this.screen.Combatant);

						if (this.enableTreeTooltip)
						{
							uiInputContent.Tooltip = this.trees[n];
						}
						this.treeChoice.Add(uiInputContent);
					}
				}
			}
			// A back button is added only when trees have their own UI box, mirroring the type
			// list.
			if (MenuTypeDisplay.UIBox == this.treeDisplay)
			{
				this.treeBackButton.AddButton<ResearchTree>(this.treeChoice, this.trees);
			}
		}
		/// <summary>
		/// Creates the item choices.
		/// </summary>
		protected virtual void CreateItemChoices()
		{
			// items and itemChoice start empty on every call. GetItemButtonContent is the only
			// method here that adds to them.
			this.items = new List<ResearchItem>();
			this.itemChoice = new List<UIButtonInputContent>();
			// When trees have no box of their own (tabs or none), the tree list is rebuilt here so
			// that trees and current2 match the current type. With merged trees under type tabs,
			// the type tabs are rebuilt instead.
			if (MenuTypeDisplay.Tabs == this.treeDisplay || this.treeDisplay == MenuTypeDisplay.None)
			{
				this.CreateTreeChoices();
			}
			else if (MenuTypeDisplay.Merged == this.treeDisplay && MenuTypeDisplay.Tabs == this.typeDisplay)
			{
				this.CreateTypeChoices();
			}
		}

		/// <summary>
		/// Gets the button content for the specified item.
		/// </summary>
		/// <returns>The item button content.</returns>
		/// <param name="item">Item.</param>
		public virtual UIButtonInputContent GetItemButtonContent(ResearchItem item)
		{
			if (item != null)
			{
				// An item is listed only when its display type is enabled by the matching add
				// flag. Otherwise null is returned and neither list grows. For example, with
				// addComplete false, a complete item returns null.
				var displayType = item.GetResearchDisplayType();
				if ((this.addResearchable && ResearchDisplayType.Normal == displayType)
				|| (this.addNotResearchableLimit && ResearchDisplayType.LimitFail == displayType)
				|| (this.addNotResearchableCosts && ResearchDisplayType.CostsFail == displayType)
				|| (this.addNotResearchableRequirements && ResearchDisplayType.RequirementsFail == displayType)
				|| (this.addInResearch && ResearchDisplayType.InResearch == displayType)
				|| (this.addComplete && ResearchDisplayType.Complete == displayType))
				{
					var uiInputContent = new UIButtonInputContent();

					this.itemPortrait.SetButtonPortrait(uiInputContent, item.Setting, this.screen.Combatant);

					// Without a details box that starts or stops research, the button is active
					// only for items that accepting can act on. These are researchable items, or
					// items in research that can be canceled, since && binds tighter than ||.
					if (this.detailsBoxMode == MenuDetailsBoxMode.None || this.detailsBoxMode == MenuDetailsBoxMode.HUD)
					{
						uiInputContent.IsActive = ResearchDisplayType.Normal == displayType || ResearchDisplayType.InResearch == displayType && item.CanCancel();
					}

					// An item with a shortcut for the user gets its drag settings from that
					// shortcut. An item without one gets itself as tooltip, and only when the drag
					// settings enable tooltips.
					var shortcut = item.Setting.settings.GetShortcutFromUser(this.screen.Combatant);
					if (shortcut != null)
					{
						var drag = shortcut.GetDrag(this.screen.Combatant);
						this.drag.Use(uiInputContent, drag);
					}
					else if (this.drag.enableTooltip)
					{
						uiInputContent.Tooltip = item;
					}

					// Both lists are appended together, so indexes in itemChoice and items match
					// current3.
					uiInputContent.SchematicContext = item;
					this.itemChoice.Add(uiInputContent);
					this.items.Add(item);
					return uiInputContent;
				}
			}
			return null;
		}
		/// <summary>
		/// Creates the details choices.
		/// </summary>
		protected virtual void CreateDetailsChoices()
		{
			// detailsAction and detailsChoice are rebuilt together; detailsAction holds the action
			// for the button at the same index.
			this.detailsAction = new List<int>();
			this.detailsChoice = new List<UIButtonInputContent>();
			if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count && this.items[this.current3] != null)
			{
				this.detailsAction = new List<int>();
				if (MenuDetailsBoxMode.Use == this.detailsBoxMode)
				{
					var type = this.items[this.current3].GetResearchDisplayType();
					var canResearch = this.items[this.current3].CanResearch();
					var canCancel = this.items[this.current3].CanCancel();
					// With detailsShowAllButtons off, each button is added only when its action is
					// possible. With it on, both buttons are added and made inactive when not
					// possible, but detailsHideButtonsCompleted drops both for complete items.
					// Example: show all on, hide on, an item in research that can be canceled
					// gives start inactive and cancel active.
					if (this.showStartResearchButton && (this.detailsShowAllButtons ? (
							!this.detailsHideButtonsCompleted || !(ResearchDisplayType.Complete == type)
						) : canResearch))
					{
						var uiInputContent = this.startResearchButton.GetContent();
						uiInputContent.IsActive = canResearch;
						this.detailsChoice.Add(uiInputContent);
						this.detailsAction.Add(0);
					}
					if (this.showCancelResearchButton && (this.detailsShowAllButtons ? (
							!this.detailsHideButtonsCompleted || !(ResearchDisplayType.Complete == type)
						) : canCancel))
					{
						var uiInputContent = this.cancelResearchButton.GetContent();
						uiInputContent.IsActive = canCancel;
						// detailsCancelFirst inserts the cancel button and its action 1 at index
						// 0. With both buttons present this gives [cancel, start] and actions [1,
						// 0].
						if (this.detailsCancelFirst)
						{
							this.detailsChoice.Insert(0, uiInputContent);
							this.detailsAction.Insert(0, 1);
						}
						else
						{
							this.detailsChoice.Add(uiInputContent);
							this.detailsAction.Add(1);
						}
					}
				}

				// The back button is added in Use and Info mode; HUD details get none.
				if (MenuDetailsBoxMode.Use == this.detailsBoxMode || MenuDetailsBoxMode.Info == this.detailsBoxMode)
				{
					this.detailsBackButton.AddButton(this.detailsChoice, this.detailsAction);
				}
			}
		}
		#endregion
		#region -- support --
		/// <summary>
		/// Pushes the description of the selected entry at origin's level to the screen. When that
		/// level's index is out of range, the description is cleared with nulls.
		/// </summary>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if (this.box == origin)
			{
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					// Type descriptions come from typeSettings for the current index. Trees and
					// items pass the entry of trees or items at the same index as the button.
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex], 
						this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.box2 == origin)
			{
				if (this.treeChoice != null && this.current2 >= 0 && this.current2 < this.treeChoice.Count)
				{
					this.screen.ShowDescription(this.treeChoice[this.current2], this.trees[this.current2], this.box2);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.box3 == origin)
			{
				if (this.itemChoice != null && current3 >= 0 && this.current3 < this.itemChoice.Count)
				{
					this.screen.ShowDescription(this.itemChoice[this.current3], this.items[this.current3], this.box3);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.box4 == origin)
			{
				// The details box describes the item selected in the tree view, through current3.
				if (this.itemChoice != null && current3 >= 0 && this.current3 < this.itemChoice.Count)
				{
					this.screen.ShowDescription(this.itemChoice[this.current3], this.items[this.current3], this.box4);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
		}
		#endregion

		#region -- ShowFirstDescription --
		/// <summary>
		/// Shows the description of the first focused box with a valid selection, checking types,
		/// then trees, then the tree view or details. Returns false when none applies.
		/// </summary>
		public override bool ShowFirstDescription()
		{
			if (this.box != null && this.box.IsFocused
				&& this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if (this.box2 != null && this.box2.IsFocused
				&& this.treeChoice != null && this.current2 >= 0 && this.current2 < this.treeChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			else if (((this.box3 != null && this.box3.IsFocused) || (this.box4 != null && this.box4.IsFocused))
				&& (this.itemChoice != null && this.current3 >= 0)
				&& this.current3 < this.itemChoice.Count)
			{
				// When both box3 and box4 exist, box3 is used as origin, so the description is
				// tied to the tree view box.
				this.ShowDescription(this.box3 != null ? this.box3 : this.box4);
				return true;
			}
			return false;
		}
		#endregion

		#region -- IDynamicMenuPartData --
		/// <summary>
		/// Research or combatant changes only mark the part for refresh; Refresh rebuilds the lists
		/// later.
		/// </summary>
		public virtual void ResearchChanged(Combatant combatant)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Progress changes redraw only an active details box, so progress values there stay
		/// current without rebuilding the other lists.
		/// </summary>
		public virtual void ProgressChanged()
		{
			if (UIBoxSetting.IsActive(this.box4))
			{
				this.ShowDetails();
			}
		}
		#endregion

		#region -- Refresh --
		/// <summary>
		/// Refreshes this menu part.
		/// </summary>
		public override void Refresh()
		{
			// The refresh mark is cleared first. Each level is redrawn if its box is active, and
			// otherwise only its choice lists are rebuilt. The order is types, trees, tree view,
			// so later levels see current types and trees.
			this.markRefresh = false;

			if (UIBoxSetting.IsActive(this.box))
			{
				this.ShowTypes();
			}
			else
			{
				this.CreateTypeChoices();
			}
			if (UIBoxSetting.IsActive(this.box2))
			{
				this.ShowTrees(false);
			}
			else
			{
				this.CreateTreeChoices();
			}
			if (UIBoxSetting.IsActive(this.box3))
			{
				this.ShowItems(false);
			}
			else
			{
				this.CreateItemChoices();
			}
			// Details have no choice rebuild while closed; ShowDetails builds them when the box
			// opens.
			if (UIBoxSetting.IsActive(this.box4))
			{
				this.ShowDetails();
			}
		}
		#endregion

		#region -- Show --
		/// <summary>
		/// Show the specified this.menu.
		/// </summary>
		/// <param name="s">Menu screen.</param>
		public override void Show(MenuScreen s)
		{
			// typeSettings resets its start parent type and its type list before any box is
			// created.
			this.screen = s;
			this.typeSettings.SetStartParentType();

			this.CreateTypeList();
			
			// make sure box displays object same as other boxes
			if (MenuDetailsBoxMode.None != this.detailsBoxMode
				&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
				&& this.displayDetails == MenuBoxDisplay.Same)
			{
				// Box layouts are shared for 'Same' modes: uiBox3 takes uiBox4's layout, then
				// uiBox2 takes uiBox3's, then uiBox takes uiBox2's. This order carries one layout
				// down through all shared levels, and the assignments replace this part's stored
				// layout fields.
				this.uiBox3 = this.uiBox4;
			}
			if (this.displayItems == MenuBoxDisplay.Same)
			{
				this.uiBox2 = this.uiBox3;
			}
			if (MenuTypeDisplay.UIBox == this.typeDisplay && this.displayTree == MenuBoxDisplay.Same)
			{
				this.uiBox = this.uiBox2;
			}

			// auto refresh on changes
			this.screen.Combatant.Events.Changed += this.ResearchChanged;
			// Close and ChangeCombatant remove these same three handlers again.
			this.screen.Combatant.Research.Changed += this.ResearchChanged;
			this.screen.Combatant.Research.StateChanged += this.ProgressChanged;
			// show
			this.Show();
		}
		/// <summary>
		/// Resets the selection of this instance.
		/// </summary>
		public override void ResetSelection()
		{
			// Selection state for all four levels, and the remembered index for each parent type,
			// go back to the start.
			this.typeSettings.CurrentIndex = 0;
			this.current2 = 0;
			this.current3 = 0;
			this.current4 = 0;
			this.lastTypeSelection.Clear();
		}
		/// <summary>
		/// Show this research menu part.
		/// </summary>
		public virtual void Show()
		{
			// blockMarkRefresh stops FocusGained from checking data changes while the boxes are
			// built.
			this.blockMarkRefresh = true;
			// Without RememberSelection every index is reset, in the same way as ResetSelection.
			if (!this.screen.RememberSelection)
			{
				this.typeSettings.CurrentIndex = 0;
				this.current2 = 0;
				this.current3 = 0;
				this.current4 = 0;
				this.lastTypeSelection.Clear();
			}
			// The first level with a box of its own opens first: types, else trees, else the tree
			// view. Each of these opens deeper levels as their display modes need.
			if (MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.ShowTypes();
			}
			else if (MenuTypeDisplay.UIBox == this.treeDisplay)
			{
				this.ShowTrees(true);
			}
			else
			{
				this.ShowItems(true);
			}
			// The block is lifted once the first level has been shown.
			this.blockMarkRefresh = false;
		}
		/// <summary>
		/// Shows the types.
		/// </summary>
		protected virtual void ShowTypes()
		{
			// Choices are rebuilt before the box is touched, so the clamp and SetInputs see the
			// new list.
			this.CreateTypeChoices();
			// A missing box, or one that is closing or closed, is replaced by a new one from
			// uiBox. In 'Same' modes the field may already hold a box handed over from another
			// level, and that box is reused.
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
				// CurrentIndex is limited to the last choice, so the selection stays in range
				// after the list shrinks.
				this.typeSettings.LimitIndex(this.typeChoice.Count - 1);
				this.box.SchematicContext = this.screen.Combatant;
				// The title (only with useTypeTitle) and the message get the user's content
				// replaced in through the screen.
				this.box.SetContent((
					this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null),
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());

				this.box.SetExtension(null);

				this.box.SetInputs(this.typeChoice);
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				this.box.SetPortrait(null);

				this.box.Open();

				// Once the type box is focused, a deeper box that shared or followed it is folded
				// back. In 'Same' the reference from box2 or box3 is taken over into box; in
				// 'Sequence' and 'One' the deeper box closes without navigation.
				if (this.box.IsFocused)
				{
					if (MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						if (this.box2 != null && !this.box2.IsClosingOrClosed)
						{
							if (this.displayTree == MenuBoxDisplay.Same)
							{
								this.box = this.box2;
								this.box2 = null;
							}
							else if (MenuBoxDisplay.Sequence == this.displayTree || MenuBoxDisplay.One == this.displayTree)
							{
								this.box2.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
					else
					{
						if (this.box3 != null && !this.box3.IsClosingOrClosed)
						{
							if (this.displayTree == MenuBoxDisplay.Same)
								// box3 = tree + display type
							{
								this.box = this.box3;
								this.box3 = null;
							}
							else if (MenuBoxDisplay.Sequence == this.displayTree || MenuBoxDisplay.One == this.displayTree)
							{
								this.box3.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
				}
				// select again for description (e.g. all types button)
				this.InputSelected(this.box, this.typeSettings.CurrentIndex);
			}
		}
		/// <summary>
		/// Shows the trees.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open focused.</param>
		protected virtual void ShowTrees(bool openFocused)
		{
			// Tree choices are rebuilt first. current2 is then kept within the new list, and is
			// set to 0 when there is no list.
			this.CreateTreeChoices();
			if (this.box2 == null || this.box2.IsClosingOrClosed)
			{
				this.box2 = this.uiBox2.Create();
				if (this.box2 != null)
				{
					this.box2.Control = this;
					this.box2.InPause = this.screen.pauseGame;
					this.box2.FocusOnOpen = openFocused;
				}
			}
			if (this.box2 != null)
			{
				if (this.treeChoice == null)
				{
					this.current2 = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.current2, 0, this.treeChoice.Count - 1);
				}

				var titleContent = (this.useTitleTree
					? this.screen.GetUserContent(this.titleTree.GetContent()) : null);
				var messageContent = this.screen.GetUserContent(this.treeMessage.GetContent());
				// The title and message get type content replaced in. The first argument tells
				// typeSettings whether types are merged.
				typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.typeDisplay, titleContent, messageContent);

				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(titleContent, messageContent);
				this.box2.SetHeaderContent(this.treeHeaders.GetContent());
				this.box2.SetExtension(null);

				this.treePortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				this.box2.SetInputs(this.treeChoice);
				this.box2.SelectInput(this.current2, false);
				// With type tabs, the tree box shows typeChoice as tabs with the current type
				// selected; TabAccepted handles these tabs.
				if (MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box2.SetTabButtons(this.typeChoice);
					this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box2.Open();

				// In 'Multi' item display the tree view is drawn unfocused beside the trees. This
				// is skipped only while a details box in a display mode other than 'Multi' exists
				// and is not closing or closed.
				if (MenuBoxDisplay.Multi == this.displayItems && (
					(!(MenuDetailsBoxMode.None != this.detailsBoxMode && MenuBoxDisplay.Multi != this.displayDetails && this.box4 != null))
					|| this.box4.IsClosingOrClosed))
				{
					this.ShowItems(false);
				}

				// Focused tree box: in 'Multi' or 'Sequence' tree display, the type box is
				// reopened if it is missing. A tree view box left open is folded back in the same
				// way ShowTypes folds its deeper box, and the listed trees are then unmarked as
				// viewed.
				if (this.box2.IsFocused)
				{
					// box2 = tree
					if (MenuTypeDisplay.UIBox == this.typeDisplay
						&& !UIBoxSetting.IsActive(this.box)
						&& (MenuBoxDisplay.Multi == this.displayTree || MenuBoxDisplay.Sequence == this.displayTree))
					{
						this.ShowTypes();
					}
					if (UIBoxSetting.IsActive(this.box3))
					{
						if (this.displayItems == MenuBoxDisplay.Same)
						{
							this.box2 = this.box3;
							this.box3 = null;
						}
						else if (MenuBoxDisplay.Sequence == this.displayItems || MenuBoxDisplay.One == this.displayItems)
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					this.UnmarkViewTree();
				}
				// select again for description (e.g. all types button)
				this.InputSelected(this.box2, this.current2);
			}
		}
		/// <summary>
		/// Shows the items.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open focused.</param>
		protected virtual void ShowItems(bool openFocused)
		{
			// Item choices are reset first. For tabbed or hidden trees this also rebuilds trees,
			// so current2 points into a current list.
			this.CreateItemChoices();

			// The tree box is reopened unfocused when 'Multi' or 'Sequence' item display needs it
			// beside the tree view. In all other cases the tree list is rebuilt without a box, so
			// trees is filled for the extension below.
			if (MenuTypeDisplay.UIBox == this.treeDisplay && !UIBoxSetting.IsActive(this.box2)
				&& (MenuBoxDisplay.Multi == this.displayItems || MenuBoxDisplay.Sequence == this.displayItems))
			{
				this.ShowTrees(false);
			}
			else
			{
				this.CreateTreeChoices();
			}

			// An open details box that takes input follows the tree view. In 'Same' its reference
			// moves back to box3, 'One' always closes it, and 'Sequence' closes it only when the
			// tree view opens focused.
			if (MenuDetailsBoxMode.None != this.detailsBoxMode
				&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
				&& UIBoxSetting.IsActive(this.box4))
			{
				if (this.displayDetails == MenuBoxDisplay.Same)
				{
					this.box3 = this.box4;
					this.box4 = null;
				}
				else if ((MenuBoxDisplay.Sequence == this.displayDetails & openFocused) || MenuBoxDisplay.One == this.displayDetails)
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			// itemCloseTypeBox closes the type box whenever the tree view is shown.
			if (UIBoxSetting.IsActive(this.box) && this.itemCloseTypeBox)
			{
				this.box.Close(MenuScreen.ClosingInfo.None);
			}
			if (this.box3 == null || this.box3.IsClosingOrClosed)
			{
				this.box3 = this.uiBox3.Create();
				if (this.box3 != null)
				{
					this.box3.Control = this;
					this.box3.InPause = this.screen.pauseGame;
					this.box3.FocusOnOpen = openFocused;
				}
			}
			if (this.box3 != null)
			{
				var titleContent = (this.useTitleItem
					? this.screen.GetUserContent(this.titleItem.GetContent()) : null);
				var messageContent = this.screen.GetUserContent(this.itemMessage.GetContent());
				// The title and message get the selected tree's content replaced in, or null when
				// no valid tree button is selected.
				if (this.treeChoice != null && this.current2 >= 0 && this.current2 < this.treeChoice.Count
					&& this.treeChoice[this.current2] != null)
				{
					if (this.useTitleItem)
					{
						titleContent.ReplaceContent(this.trees[this.current2]);
					}
					messageContent.ReplaceContent(this.trees[this.current2]);
				}
				else
				{
					if (this.useTitleItem)
					{
						titleContent.ReplaceContent(null);
					}
					messageContent.ReplaceContent(null);
				}

				this.box3.SchematicContext = this.screen.Combatant;
				this.box3.SetContent(titleContent, messageContent);
				this.box3.SetHeaderContent(null);
				// Inputs are cleared before the extension is set. A research tree UI extension
				// receives this part as its source, together with the tree or trees to show.
				this.box3.ClearInputs();

				// set extension
				if (MenuTypeDisplay.Merged == this.treeDisplay)
				{
					// Merged trees use the user's own research tree UI with the whole trees list.
					// Otherwise the selected tree's configured UI shows that one tree, and with no
					// valid tree the box has no extension.
					this.box3.SetExtension(this.screen.Combatant.Setting.GetResearchTreeUI());
					var cs = this.box3.Extension as IUIResearchTree;
					if (cs != null)
					{
						cs.SetSource(this);
						cs.SetResearchTrees(this.trees);
					}
				}
				else if (this.current2 >= 0 && this.current2 < trees.Count && this.trees[this.current2] != null)
				{
					this.box3.SetExtension(this.trees[this.current2].Setting.researchTreeUI.settings.Get());
					var cs = this.box3.Extension as IUIResearchTree;
					if (cs != null)
					{
						cs.SetSource(this);
						cs.SetResearchTree(this.trees[this.current2]);
					}
				}
				else
				{
					this.box3.SetExtension(null);
				}

				// This clamp runs after the extension is set, so it uses whatever itemChoice holds
				// at that point. With no list, current3 becomes 0.
				if (this.itemChoice == null)
				{
					this.current3 = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.current3, 0, this.itemChoice.Count - 1);
				}

				this.itemPortrait.SetBoxPortrait(this.box3, this.screen.Combatant);

				this.box3.SelectInput(this.current3, false);
				// Tab buttons follow the same rule that TabAccepted reads: tree tabs when trees
				// are tabs, and type tabs when trees have no box of their own and types are tabs.
				if (MenuTypeDisplay.Tabs == this.treeDisplay)
				{
					this.box3.SetTabButtons(this.treeChoice);
					box3.SelectTab(this.current2, false);
				}
				else if (MenuTypeDisplay.UIBox != this.treeDisplay && MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box3.SetTabButtons(this.typeChoice);
					this.box3.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box3.Open();
				// In 'Multi' details display, a closed details box is opened next to the tree
				// view, and focus is then requested back for box3.
				if (MenuDetailsBoxMode.None != this.detailsBoxMode && MenuBoxDisplay.Multi == this.displayDetails)
				{
					if (!UIBoxSetting.IsActive(this.box4))
					{
						this.ShowDetails();
						this.box3.RequestFocus();
					}
				}
				// Items are unmarked as viewed only when the tree view actually has focus.
				if (this.box3.IsFocused)
				{
					this.UnmarkViewItem();
				}
				// select again for description
				this.InputSelected(this.box3, this.current3);
			}
		}
		/// <summary>
		/// Shows the details.
		/// </summary>
		protected virtual void ShowDetails()
		{
			// Details are built only when a details box mode is set. In HUD mode a new box is
			// created as not controllable.
			if (MenuDetailsBoxMode.None != this.detailsBoxMode)
			{
				this.CreateDetailsChoices();
				if (this.box4 == null  || this.box4.IsClosingOrClosed)
				{
					this.box4 = this.uiBox4.Create();
					if (this.box4 != null)
					{
						this.box4.Control = this;
						this.box4.InPause = this.screen.pauseGame;
						this.box4.IsControlable = !(this.detailsBoxMode == MenuDetailsBoxMode.HUD);
					}
				}
				if (this.box4 != null)
				{
					UIContent content = null;
					UIPortrait portrait = null;
					// Text and portrait are built only for a valid selected item; otherwise the
					// content stays null. The text gets the item's content, its quantity and cost
					// strings for the user, and its progress counts.
					if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count && this.items[this.current3] != null)
					{
						content = this.screen.GetUserContent(this.detailsText.GetContent(this.items[this.current3]));
						content.ReplaceContent(this.items[this.current3]);

						content.Replace("<quantity>", this.items[this.current3].Setting.GetItemQuantityText(this.screen.Combatant));
						content.Replace("<costs>", this.items[this.current3].Setting.GetCostString(this.screen.Combatant));

						this.items[this.current3].ReplaceProgressCounts(content);

						portrait = this.detailsPortrait.GetPortrait(this.items[this.current3].Setting, this.screen.Combatant);
					}

					UIContent title = null;
					if (this.useTitleDetails)
					{
						// The title uses the selected item when that item's button exists;
						// otherwise the title's content is replaced with null.
						title = this.screen.GetUserContent(this.titleDetails.GetContent());
						if (this.itemChoice != null && this.current3 >= 0 && this.current3 < this.itemChoice.Count
							&& this.itemChoice[this.current3] != null)
						{
							title.ReplaceContent(this.items[this.current3]);
						}
						else
						{
							title.ReplaceContent(null);
						}
					}

					this.box4.SchematicContext = this.screen.Combatant;
					this.box4.SetContent(title, content);
					this.box4.SetHeaderContent(null);
					this.box4.SetExtension(null);

					// An empty details list clears the inputs. Otherwise the previous current4 is
					// reselected.
					if (this.detailsChoice == null || this.detailsChoice.Count == 0)
					{
						this.box4.ClearInputs();
					}
					else
					{
						this.box4.SetInputs(this.detailsChoice);
						this.box4.SelectedIndex = this.current4;
					}
					if (portrait != null)
					{
						this.box4.SetPortrait(portrait);
					}
					this.box4.Open();
					// When the details box opens with focus, the type and tree boxes close as
					// configured by detailsCloseTypeBox and detailsCloseTreeBox.
					if (this.box4.IsFocused)
					{
						if (UIBoxSetting.IsActive(this.box) && this.detailsCloseTypeBox)
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}

						if (UIBoxSetting.IsActive(this.box2) && this.detailsCloseTreeBox)
						{
							this.box2.Close(MenuScreen.ClosingInfo.None);
						}
					}

					// A 'Sequence' details box with detailsBlockFocus blocks focus for other
					// boxes. BoxClosed, StartResearch and CancelResearch lift the block.
					if (this.displayDetails == MenuBoxDisplay.Sequence && this.detailsBlockFocus)
					{
						Maki.UI.FocusBlocked = true;
					}
				}
			}
		}
		#endregion

		#region -- Combatant Changed --
		/// <summary>
		/// A combatant choice menu window was closed.
		/// </summary>
		/// <param name="canceled">If set to <c>true</c> canceled.</param>
		public override void CombatantChoiceClosed(bool canceled)
		{
			// Closing a combatant choice only marks the part for refresh.
			this.MarkRefresh();
		}
		/// <summary>
		/// The player changed the current combatant.
		/// </summary>
		/// <param name="old">The old, previously active combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// Handlers move from the old combatant to the screen's current one, matching the three
			// subscriptions in Show(MenuScreen). The part is then marked for refresh.
			old.Events.Changed -= this.ResearchChanged;
			old.Research.Changed -= this.ResearchChanged;
			old.Research.StateChanged -= this.ProgressChanged;
			// auto refresh on changes
			this.screen.Combatant.Events.Changed += this.ResearchChanged;
			this.screen.Combatant.Research.Changed += this.ResearchChanged;
			this.screen.Combatant.Research.StateChanged += this.ProgressChanged;

			this.MarkRefresh();
		}
		#endregion

		#region -- Preview --
		/// <summary>
		/// Show the preview for the selected research item if there is one available.
		/// </summary>
		public virtual void ShowSelectedPreview()
		{
			// The preview shows the selected item for the user, with the tooltip flag from the
			// drag settings and box3 as the box. An invalid index or a null item clears it.
			if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count)
			{
				if (this.items[this.current3] != null)
				{
					ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, this.items[this.current3], this.drag.enableTooltip, this.box3);
				}
				else
				{
					ORK.Game.Previews.Preview = null;
				}
			}
			else
			{
				ORK.Game.Previews.Preview = null;
			}
		}
		#endregion

		#region -- Research --
		#region -- research handling --
		/// <summary>
		/// Starts researching for the selected item.
		/// </summary>
		protected virtual void StartResearch()
		{
			// The start question appears only for a valid selected item when showStartQuestion is
			// set. Otherwise StartQuestionClosed runs at once with true, so research starts
			// without asking.
			if (this.showStartQuestion && this.items != null && this.current3 >= 0
				&& this.current3 < this.items.Count && this.items[this.current3] != null)
			{
				// The details focus block is lifted while the question is shown.
				// StartQuestionClosed sets it again when the details box gets focus back.
				if (box4 != null && MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
				{
					Maki.UI.FocusBlocked = false;
				}
				this.startQuestion.Show(this.items[this.current3], new QuestionClosed(this.StartQuestionClosed), this.screen.Combatant);
				this.ShowSelectedPreview();
			}
			else
			{
				this.StartQuestionClosed(true);
			}
		}
		/// <summary>
		/// Cancels the researching for the selected item.
		/// </summary>
		protected virtual void CancelResearch()
		{
			// Mirrors StartResearch for canceling, using cancelQuestion and CancelQuestionClosed.
			if (this.showCancelQuestion && this.items != null && this.current3 >= 0
				&& this.current3 < this.items.Count && this.items[this.current3] != null)
			{
				if (box4 != null && MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
				{
					Maki.UI.FocusBlocked = false;
				}
				this.cancelQuestion.Show(this.items[this.current3], new QuestionClosed(this.CancelQuestionClosed), this.screen.Combatant);
				this.ShowSelectedPreview();
			}
			else
			{
				this.CancelQuestionClosed(true);
			}
		}
		#endregion

		#region -- question returns --
		/// <summary>
		/// Handles the start question result.
		/// </summary>
		/// <param name="accepted">If set to <c>true</c> accepted.</param>
		protected virtual void StartQuestionClosed(bool accepted)
		{
			// Focus returns first: to the details box, or to the tree view in HUD mode or when
			// there is no box4. In Use mode, detailsBackAfterStart steps back from the details box
			// through Cancel instead. This happens even when the question was declined.
			if (MenuDetailsBoxMode.HUD != this.detailsBoxMode && this.box4 != null)
			{
				if (this.detailsBackAfterStart && MenuDetailsBoxMode.Use == this.detailsBoxMode)
				{
					this.Cancel(this.box4);
				}
				else
				{
					this.box4.RequestFocus();
					if (this.displayDetails == MenuBoxDisplay.Sequence && this.detailsBlockFocus)
					{
						Maki.UI.FocusBlocked = true;
					}
				}
			}
			else if (this.box3 != null)
			{
				this.box3.RequestFocus();
			}

			// Only an accepted question starts research on the item still selected, through
			// ORK.Access.Combatant. closeAfterStart then closes the screen through CloseAfterUse.
			if (accepted)
			{
				if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
					&& this.items[this.current3] != null)
				{
					ORK.Access.Combatant.StartResearch(this.items[this.current3]);
					if (this.closeAfterStart)
					{
						this.CloseAfterUse();
					}
				}
			}
		}
		/// <summary>
		/// Handles the cancel question result.
		/// </summary>
		/// <param name="accepted">If set to <c>true</c> accepted.</param>
		protected virtual void CancelQuestionClosed(bool accepted)
		{
			// Focus returns in the same way as in StartQuestionClosed, without a back-after
			// option.
			if (MenuDetailsBoxMode.HUD != this.detailsBoxMode && this.box4 != null)
			{
				this.box4.RequestFocus();
				if (this.displayDetails == MenuBoxDisplay.Sequence && this.detailsBlockFocus)
				{
					Maki.UI.FocusBlocked = true;
				}
			}
			else if (this.box3 != null)
			{
				this.box3.RequestFocus();
			}

			// An accepted cancel question stops research on the selected item. closeAfterStop then
			// closes the screen through CloseAfterUse.
			if (accepted)
			{
				if (this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
					&& this.items[this.current3] != null)
				{
					ORK.Access.Combatant.CancelResearch(this.items[this.current3]);
					if (this.closeAfterStop)
					{
						this.CloseAfterUse();
					}
				}
			}
		}
		#endregion
		#endregion

		#endregion
	}
}
