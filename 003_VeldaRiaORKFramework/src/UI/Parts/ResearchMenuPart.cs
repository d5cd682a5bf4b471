using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	#if UNITY_EDITOR
	[EditorSettingInfo("Research (List View)", "Displays research trees, optionally separated by research types.")]
	#endif
	/// <summary>
	/// Research menu screen part.
	/// </summary>
	public class ResearchMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab,
		ISubTypeHandler<ResearchTypeAsset, ResearchType>
	{
		#region inspector

		// general

		#if UNITY_EDITOR
		[EditorHelp("Limit Allowed User", "Only combatants that have research "+
			"content available (based on this part's settings) can be users of "+
			"this menu screen.")]
		#endif
		public bool limitAllowedUser = false;
		#if UNITY_EDITOR
		[EditorHelp("Close After Start", "Close this menu screen "+
			"after starting research.", "")]
		#endif
		public bool closeAfterStart = false;
		#if UNITY_EDITOR
		[EditorHelp("Close After Stop", "Close this menu screen "+
			"after stopping research.", "")]
		#endif
		public bool closeAfterStop = false;
		#if UNITY_EDITOR
		[EditorHelp("Don't Return", "Don't return to previously opened menu "+
			"screens when closing the screen after use.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("closeAfterStart", true)]
		[EditorCondition("closeAfterStop", true)]
		#endif
		public bool closeAfterNoReturn = false;
		#if UNITY_EDITOR
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		#endif
		public bool closeAfterAll = false;

		// types

		#if UNITY_EDITOR
		[EditorFoldout("Available Research Types",
			"Define what research types will be displayed in this menu screen.", "")]
		[EditorEndFoldout]
		#endif
		public MenuTypeSettings<ResearchTypeAsset, ResearchType> typeSettings =
			new MenuTypeSettings<ResearchTypeAsset,ResearchType>();

		#if UNITY_EDITOR
		[EditorHelp("Type Display", "Select how the research types will be displayed:\n"+
			"- None: The types won't be displayed, they can be changed using the "+
			"type change keys.\n"+
			"- UI Box: The types are displayed in their own UI box.\n"+
			"- Merged: The types are merged together, i.e. no type separation.\n"+
			"- Tabs: The types are displayed as tabs in the research tree box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Type Box Settings",
			"Define the content and layout of the research type box.", "")]
		#endif
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;

		#if UNITY_EDITOR
		[EditorHelp("Display Type>Tree", "Select the box display mode "+
			"(Research Type to Research Tree):\n"+
			"- Same: Types and trees use the same UI box.\n"+
			"- One: Only one box will be displayed at a time. "+
			"Types and trees use different UI boxes.\n"+
			"- Multi: Multiple boxes are displayed at the same time. "+
			"Types and trees use different UI boxes.\n"+
			"- Sequence: Same as 'Multi', but the trees will only be displayed "+
			"when a type was selected.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		#endif
		public MenuBoxDisplay displayTree = MenuBoxDisplay.Multi;

		#if UNITY_EDITOR
		[EditorHelp("Type Box", "Select the UI box used to display the research types.\n\n"+
			"UI box schematics will use the user (combatant) of the menu screen "+
			"as 'Starting Object'.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayTree", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		#endif
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		public AddBackButton typeBackButton = new AddBackButton();

		#if UNITY_EDITOR
		[EditorHelp("Show Title", "Display a title in the name box of the used "+
			"type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		#endif
		public bool useTypeTitle = false;
		#if UNITY_EDITOR
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		#endif
		public Content typeTitle;
		#if UNITY_EDITOR
		[EditorHelp("Message Content", "The content displayed in the box.")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Message Content", "The content displayed in the box.",
			initialState=false)]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorLabel("User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		#endif
		#if UNITY_EDITOR
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		#endif
		public Content typeMessage = new Content();
		#if UNITY_EDITOR
		[EditorHelp("Mark New Types", "Use a different content layout for types "+
			"that have new content.", "")]
		[EditorSeparator]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		#endif
		public bool useNewTypeContentLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Type Content Layout",
			"Define the layout of the research type buttons.", "")]
		[EditorEndFoldout]
		#endif
		public ORKButtonContentLayout typeContentLayout =
			new ORKButtonContentLayout();
		#if UNITY_EDITOR
		[EditorFoldout("New Type Content Layout",
			"Define the layout of the research type buttons with new content.", "")]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		#endif
		public ORKButtonContentLayout newTypeContentLayout =
			new ORKButtonContentLayout();
		#if UNITY_EDITOR
		[EditorFoldout("Type Header Texts",
			"The header texts displayed above the choices.", "", initialState=false)]
		[EditorEndFoldout(2)]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		#endif
		public Headers typeHeaders = new Headers();

		// tree

		#if UNITY_EDITOR
		[EditorHelp("Tree Display", "Select how the research trees will be displayed:\n"+
			"- None: The trees won't be displayed, they can be changed using the "+
			"tree change keys.\n"+
			"- UI Box: The trees are displayed in their own UI box.\n"+
			"- Merged: The trees are merged together, i.e. no tree separation.\n"+
			"- Tabs: The trees are displayed as tabs in the research item box. "+
			"Can't be used together with type tabs.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Research Tree Box Settings",
			"Define the content and layout of the research tree box.", "")]
		#endif
		public MenuTypeDisplay treeDisplay = MenuTypeDisplay.UIBox;

		#if UNITY_EDITOR
		[EditorHelp("Display Tree>Items", "Select the box display mode "+
			"(Research Tree to Research Item):\n"+
			"- Same: Trees and items use the same UI box.\n"+
			"- One: Only one box will be displayed at a time. "+
			"Trees and items use different UI boxes.\n"+
			"- Multi: Multiple boxes are displayed at the same time. "+
			"Trees and items use different UI boxes.\n"+
			"- Sequence: Same as 'Multi', but the items will only be displayed "+
			"when a tree was selected.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		#endif
		public MenuBoxDisplay displayItems = MenuBoxDisplay.Multi;

		#if UNITY_EDITOR
		[EditorHelp("Research Tree Box", "Select the UI box used to display "+
			"the research trees.\nIf 'Same' box display is selected, this box will also "+
			"display the resarch types.\n\n"+
			"UI box schematics will use the user (combatant) of the menu screen "+
			"as 'Starting Object'.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayItems", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		#endif
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();

		#if UNITY_EDITOR
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse "+
			"position is over a research tree menu item.", "")]
		#endif
		public bool enableTreeTooltip = false;
		#if UNITY_EDITOR
		[EditorSeparator]
		[EditorEndCondition]
		#endif
		public MenuPortraitTypeSelection treePortrait = new MenuPortraitTypeSelection();
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.Merged)]
		[EditorElseCondition]
		[EditorEndCondition]
		#endif
		public ContentSorter treeSorter = new ContentSorter();
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		#endif
		public AddBackButton treeBackButton = new AddBackButton();

		#if UNITY_EDITOR
		[EditorHelp("Show Title", "Display a title in the name box of the used "+
			"research tree UI box.", "")]
		[EditorSeparator]
		#endif
		public bool useTitleTree = false;
		#if UNITY_EDITOR
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleTree", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TreeTitle")]
		#endif
		public Content titleTree;
		#if UNITY_EDITOR
		[EditorHelp("Message Content", "The content displayed in the box.")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Message Content", "The content displayed in the box.",
			initialState=false)]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorLabel("Type Content:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		#endif
		#if UNITY_EDITOR
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		#endif
		public Content treeMessage = new Content();
		#if UNITY_EDITOR
		[EditorHelp("Mark New Trees", "Use a different content layout for trees "+
			"that have new content.", "")]
		[EditorSeparator]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("treeDisplay", MenuTypeDisplay.Tabs)]
		#endif
		public bool useNewTreeContentLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Tree Content Layout",
			"Define the layout of the research tree buttons.", "")]
		[EditorEndFoldout]
		#endif
		public ORKButtonContentLayout treeContentLayout =
			new ORKButtonContentLayout();
		#if UNITY_EDITOR
		[EditorFoldout("New Tree Content Layout",
			"Define the layout of the research tree buttons with new content.", "")]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("useNewTreeContentLayout", true)]
		[EditorEndCondition(2)]
		#endif
		public ORKButtonContentLayout newTreeContentLayout =
			new ORKButtonContentLayout();
		#if UNITY_EDITOR
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.",
			"", initialState=false)]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		#endif
		public Headers treeHeaders = new Headers();

		// tree change keys

		#if UNITY_EDITOR
		[EditorHelp("Use Change Keys", "The research trees can be changed "+
			"by input keys.\n"+
			"Not used when trees are merged.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Tree Change Keys", "The research trees can be changed "+
			"by input keys.\nNot used when trees are merged.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("treeDisplay", MenuTypeDisplay.Merged)]
		[EditorElseCondition]
		#endif
		public bool useTreeKeys = false;
		#if UNITY_EDITOR
		[EditorFoldout("Next Tree", "Select the key used to select the next tree.", "")]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("useTreeKeys", true)]
		#endif
		public AudioInputSelection nextTreeKey = new AudioInputSelection(UIBoxAudioType.Selection);
		#if UNITY_EDITOR
		[EditorFoldout("Previous Tree", "Select the key used to select the previous tree.",
			"")]
		[EditorEndFoldout(3)]
		[EditorEndCondition(2)]
		#endif
		public AudioInputSelection prevTreeKey = new AudioInputSelection(UIBoxAudioType.Selection);

		// items

		#if UNITY_EDITOR
		[EditorHelp("Display Item>Details", "Select the box display mode "+
			"(Research Item to Details):\n"+
			"- Same: Item and details use the same UI box.\n"+
			"- One: Only one box will be displayed at a time. "+
			"Item and details use different UI boxes.\n"+
			"- Multi: Multiple boxes are displayed at the same time. "+
			"Item and details use different UI boxes.\n"+
			"- Sequence: Same as 'Multi', but the entries will only be displayed "+
			"when an item was selected.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Research Item Box Settings",
			"Define the content and layout of the research item list box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.None)]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.HUD)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		#endif
		public MenuBoxDisplay displayDetails = MenuBoxDisplay.Multi;

		#if UNITY_EDITOR
		[EditorHelp("Research Item Box", "Select the UI box used to display "+
			"the research item list.\n"+
			"If 'Same' box display is selected, this box will also "+
			"display the details.\n\n"+
			"UI box schematics will use the user (combatant) of the menu screen "+
			"as 'Starting Object'.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayDetails", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		#endif
		public UIBoxLayoutSelection uiBox3 = new UIBoxLayoutSelection();

		#if UNITY_EDITOR
		[EditorHelp("Close Type Box", "Close the type box when displaying "+
			"the item box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayItems", MenuBoxDisplay.Same)]
		[EditorCondition("displayItems", MenuBoxDisplay.One)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		#endif
		public bool itemCloseTypeBox = false;
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		public MenuPortraitTypeSelection itemPortrait = new MenuPortraitTypeSelection();
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		public ContentSorter itemSorter = new ContentSorter();
		#if UNITY_EDITOR
		[EditorHelp("Researchable", "Show research items that can be researched.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Research Item Display")]
		#endif
		public bool addResearchable = true;
		#if UNITY_EDITOR
		[EditorHelp("Research Limit", "Show research items that can't be researched "+
			"due to the research limit (but with valid costs and requirements).", "")]
		#endif
		public bool addNotResearchableLimit = false;
		#if UNITY_EDITOR
		[EditorHelp("Costs Fail", "Show research items that can't be researched "+
			"due to costs (but with valid requirements).", "")]
		#endif
		public bool addNotResearchableCosts = false;
		#if UNITY_EDITOR
		[EditorHelp("Requirements Fail", "Show research items that can't be researched "+
			"due to requirements.", "")]
		#endif
		public bool addNotResearchableRequirements = false;
		#if UNITY_EDITOR
		[EditorHelp("In Research", "Show research items that are currently being "+
			"researched.", "")]
		#endif
		public bool addInResearch = true;
		#if UNITY_EDITOR
		[EditorHelp("Complete", "Show research items that are fully researched.", "")]
		#endif
		public bool addComplete = false;
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		public AddBackButton itemBackButton = new AddBackButton();

		#if UNITY_EDITOR
		[EditorHelp("Show Title", "Display a title in the name box of the used "+
			"research item UI box.", "")]
		[EditorSeparator]
		#endif
		public bool useTitleItem = false;
		#if UNITY_EDITOR
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Tree:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleItem", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ItemTitle")]
		#endif
		public Content titleItem;
		#if UNITY_EDITOR
		[EditorHelp("Message Content", "The content displayed in the box.")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Message Content", "The content displayed in the box.",
			initialState=false)]
		[EditorEndFoldout]
		#endif
		#if UNITY_EDITOR
		[EditorLabel("Research Tree:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		#endif
		#if UNITY_EDITOR
		[EditorLanguageExport("Message")]
		#endif
		public Content itemMessage = new Content();
		#if UNITY_EDITOR
		[EditorHelp("Mark New Items", "Use a different content layout for items "+
			"that have new content.", "")]
		[EditorSeparator]
		#endif
		public bool useNewItemContentLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Drag and Drop", "The researched content of research items "+
			"can be assigned to shortcut slots by dragging or click-dragging.\n"+
			"This'll only work on research items that represent things already "+
			"known or owned by the combatant, e.g. an already researched ability.", "")]
		[EditorEndFoldout]
		#endif
		public DragSettings drag = new DragSettings();
		#if UNITY_EDITOR
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.",
			"", initialState=false)]
		[EditorEndFoldout]
		#endif
		public Headers itemHeaders = new Headers();

		#if UNITY_EDITOR
		[EditorFoldout("Item Content Layout", "Define the layout of the research "+
			"item buttons.", "", new string[]{
			"Default Layout", "The layout used for all research item buttons that don't use "+
			"a special layout.",""
		})]
		[EditorEndFoldout]
		#endif
		public ORKButtonContentLayout itemContentLayout =
			new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		#if UNITY_EDITOR
		[EditorFoldout("Default New Layout", "Define the layout of the research "+
			"item buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use Researchable Layout", "Use a different content layout for "+
			"research items that can be researched.", "")]
		[EditorFoldout("Researchable Layout", "Define the layout for research items "+
			"that can be researched.", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addResearchable", true)]
		#endif
		public bool useResearchableLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the researchable "+
			"item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useResearchableLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemResearchableContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the researchable "+
			"item buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemResearchableContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use Research Limit Layout", "Use a different content layout for "+
			"research items that can't be researched due to the research limit.", "")]
		[EditorFoldout("Research Limit Layout", "Define the layout for for "+
			"research items that can't be researched due to the research limit.", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addNotResearchableLimit", true)]
		#endif
		public bool useNotResearchableLimitLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the not researchable "+
			"(limit) item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNotResearchableLimitLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemNotResearchableLimitContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the not researchable "+
			"(limit) item buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemNotResearchableLimitContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use Costs Fail Layout", "Use a different content layout for "+
			"research items that can't be researched due to costs.", "")]
		[EditorFoldout("Costs Fail Layout", "Define the layout for research items that "+
			"can't be researched due to costs.", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addNotResearchableCosts", true)]
		#endif
		public bool useNotResearchableCostsLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the not researchable "+
			"(costs) item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNotResearchableCostsLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemNotResearchableCostsContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the not researchable "+
			"(costs) item buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemNotResearchableCostsContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use Requirements Fail Layout", "Use a different content layout for "+
			"research items that can't be researched due to requirements.", "")]
		[EditorFoldout("Requirements Fail Layout", "Define the layout for research items "+
			"that can't be researched due to requirements", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addNotResearchableRequirements", true)]
		#endif
		public bool useNotResearchableRequirementsLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the not researchable "+
			"(requirements) item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNotResearchableRequirementsLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemNotResearchableRequirementsContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the not researchable "+
			"(requirements) item buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemNotResearchableRequirementsContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use In Research Layout", "Use a different content layout for "+
			"research items that are currently being researched.", "")]
		[EditorFoldout("In Research Layout", "Define the layout for research items "+
			"that are currently being researched", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addInResearch", true)]
		#endif
		public bool useInResearchLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the in research "+
			"item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useInResearchLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemInResearchContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the in research "+
			"item buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemInResearchContentLayout;
		#if UNITY_EDITOR
		[EditorHelp("Use Complete Layout", "Use a different content layout for "+
			"research items that are fully researched.", "")]
		[EditorFoldout("Complete Layout", "Define the layout for research items that "+
			"are fully researched.", "")]
		[EditorLabel("<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("addComplete", true)]
		#endif
		public bool useCompleteLayout = false;
		#if UNITY_EDITOR
		[EditorFoldout("Content Layout", "Define the layout of the completed research "+
			"item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useCompleteLayout", true)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout itemCompleteContentLayout;
		#if UNITY_EDITOR
		[EditorFoldout("New Content Layout", "Define the layout of the completed research "+
			"item buttons with new content.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("useNewItemContentLayout", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ORKButtonContentLayout newItemCompleteContentLayout;

		// details

		#if UNITY_EDITOR
		[EditorHelp("Details Box Mode", "Select how the details box is used:\n"+
			"- None: Doesn't display the details box, research is "+
			"started/stopped by accepting a research item in the "+
			"research item box.\n"+
			"- Use: Shows details of the research item and allows "+
			"starting/stopping the research.\n"+
			"- Info: Only displays the details of the research item "+
			"(no starting/stopping possible).\n"+
			"- HUD: Only displays the details of the research item, "+
			"research is started/stopped by accepting a research "+
			"item in the research item box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorFoldout("Details Box Settings", "Define the content and layout of the "+
			"details box.", "")]
		#endif
		public MenuDetailsBoxMode detailsBoxMode = MenuDetailsBoxMode.None;

		#if UNITY_EDITOR
		[EditorHelp("Details Box", "Select the UI box used to display "+
			"details of the a selected research item.\n"+
			"If 'Same' box display is selected, this box will also "+
			"display the research item list.\n\n"+
			"UI box schematics will use the user (combatant) of the menu screen "+
			"as 'Starting Object'.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.None)]
		[EditorElseCondition]
		#endif
		public UIBoxLayoutSelection uiBox4 = new UIBoxLayoutSelection();

		#if UNITY_EDITOR
		[EditorHelp("Block Focus", "Block the focus while displaying the details box.\n"+
			"No other UI box can be selected/clicked while the focus is blocked.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayDetails", MenuBoxDisplay.Sequence)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		#endif
		public bool detailsBlockFocus = false;
		#if UNITY_EDITOR
		[EditorHelp("Close Type Box", "Close the type box when displaying "+
			"the details box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("displayDetails", MenuBoxDisplay.Same)]
		[EditorCondition("displayDetails", MenuBoxDisplay.One)]
		[EditorDefaultValue(false)]
		#endif
		public bool detailsCloseTypeBox = false;
		#if UNITY_EDITOR
		[EditorHelp("Close Tree Box", "Close the tree box when displaying "+
			"the details box.", "")]
		#endif
		#if UNITY_EDITOR
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		#endif
		public bool detailsCloseTreeBox = false;
		#if UNITY_EDITOR
		[EditorHelp("Show All Buttons", "Show start and cancel button, even if they're "+
			"not available.", "")]
		#endif
		public bool detailsShowAllButtons = false;
		#if UNITY_EDITOR
		[EditorHelp("Hide For Completed", "The start and cancel buttons will be hidden for "+
			"completed research items.")]
		#endif
		#if UNITY_EDITOR
		[EditorIndent]
		[EditorCondition("detailsShowAllButtons", true)]
		[EditorEndCondition]
		#endif
		public bool detailsHideButtonsCompleted = false;
		#if UNITY_EDITOR
		[EditorHelp("Cancel First", "The cancel button will be displayed before "+
			"the start button.\nIf disabled, the start button will be displayed "+
			"before the cancel button.", "")]
		#endif
		public bool detailsCancelFirst = false;
		#if UNITY_EDITOR
		[EditorHelp("Back After Start", "Return to the research item box "+
			"after starting research.")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		#endif
		#if UNITY_EDITOR
		[EditorEndCondition]
		#endif
		public bool detailsBackAfterStart = false;
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		public MenuPortraitTypeSelection detailsPortrait = new MenuPortraitTypeSelection();
		#if UNITY_EDITOR
		[EditorHelp("Show Title", "Display a title in the name box of the used "+
			"details UI box.", "")]
		[EditorSeparator]
		#endif
		public bool useTitleDetails = false;
		#if UNITY_EDITOR
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Item:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitleDetails", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("DetailsTitle")]
		#endif
		public Content titleDetails;
		#if UNITY_EDITOR
		[EditorHelp("Content", "The content that will be displayed.", "")]
		[EditorFoldout("Content", "The content that will be displayed.", "")]
		[EditorEndFoldout]
		[EditorLabel("Research Item:\n"+
			"<name> = name, <shortname> = short name, "+
			"<description> = description, <icon> = icon, "+
			"<customcontent=KEY> = custom content 'KEY'\n"+
			"<typename> = type name, <typeshortname> = type short name, "+
			"<typedescription> = type description, <typeicon> = type icon, "+
			"<typecustomcontent=KEY> = type custom content 'KEY'\n"+
			"<progress> = progress (0), "+
			"<progress1> = progress (0.0), <progress2> = progress (0.00)\n"+
			"<progressmax> = max progress (0), <progressmax1> = max progress (0.0), "+
			"<progressmax2> = max progress (0.00)\n"+
			"<researchcount> = research count, "+
			"<researchcountmax> = max research count (limit)\n"+
			"<quantity> = research item quantity, <costs> = costs\n"+
			"User (Combatant):\n"+
			"<username> = name, <usershortname> = short name, "+
			"<userdescription> = description, <usericon> = icon, "+
			"<usercustomcontent=KEY> = custom content 'KEY'\n"+
			"<usertypename> = type name, <usertypeshortname> = type short name, "+
			"<usertypedescription> = type description, <usertypeicon> = type icon, "+
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		#endif
		public ContentWithHUD detailsText;
		#if UNITY_EDITOR
		[EditorSeparator]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Info)]
		[EditorEndCondition]
		#endif
		public AddBackButton detailsBackButton = new AddBackButton();
		#if UNITY_EDITOR
		[EditorHelp("Show Start Research Button", "Show the start research button, "+
			"used to start researching.\nIf disabled, the start research button will "+
			"not be displayed and research can't be started.")]
		#endif
		#if UNITY_EDITOR
		[EditorCondition("detailsBoxMode", MenuDetailsBoxMode.Use)]
		#endif
		public bool showStartResearchButton = true;
		#if UNITY_EDITOR
		[EditorHelp("Show Cancel Research Button", "Show the cancel research button, "+
			"used to cancel researching.\nIf disabled, the cancel research button will "+
			"not be displayed and research can't be canceled.")]
		#endif
		public bool showCancelResearchButton = true;
		#if UNITY_EDITOR
		[EditorFoldout("Start Research Button", "Define the name, description and icon "+
			"of the button used to start researching.", "")]
		[EditorEndFoldout]
		[EditorCondition("showStartResearchButton", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endif
		public ContentInputCustom startResearchButton;
		#if UNITY_EDITOR
		[EditorFoldout("Cancel Research Button", "Define the name, description and icon "+
			"of the button used to cancel researching.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("showCancelResearchButton", true)]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		#endif
		public ContentInputCustom cancelResearchButton;
		#if UNITY_EDITOR
		[EditorHelp("Show Start Question", "Show a question dialogue before "+
			"starting research of a research item.", "")]
		[EditorFoldout("Start Question Dialogue", "You can display a question dialogue to "+
			"confirm starting research of a research item.", "")]
		#endif
		public bool showStartQuestion = false;
		#if UNITY_EDITOR
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("showStartQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endif
		public ResearchItemQuestionControl startQuestion;
		#if UNITY_EDITOR
		[EditorHelp("Show Cancel Question", "Show a question dialogue before "+
			"canceling research of a research item.", "")]
		[EditorFoldout("Cancel Question Dialogue", "You can display a question dialogue "+
			"to confirm canceling research of a research item.", "")]
		#endif
		public bool showCancelQuestion = false;
		#if UNITY_EDITOR
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("showCancelQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endif
		public ResearchItemQuestionControl cancelQuestion;

		#endregion

		#region runtime

		/// <summary>
		/// The UI box for types or trees.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// The UI box for trees or items.
		/// </summary>
		protected IUIBox box2;

		/// <summary>
		/// The UI box for items or details.
		/// </summary>
		protected IUIBox box3;

		/// <summary>
		/// The UI box for details.
		/// </summary>
		protected IUIBox box4;

		/// <summary>
		/// The research type choices.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice;

		/// <summary>
		/// The research tree choices.
		/// </summary>
		protected List<UIButtonInputContent> treeChoice;

		/// <summary>
		/// The research item choices.
		/// </summary>
		protected List<UIButtonInputContent> itemChoice;

		/// <summary>
		/// The items of the current tree.
		/// </summary>
		protected List<ResearchItem> items;

		/// <summary>
		/// The details choices.
		/// </summary>
		protected List<UIButtonInputContent> detailsChoice;

		/// <summary>
		/// The details choice actions.
		/// 0 = start research, 1 = cancel research
		/// </summary>
		protected List<int> detailsAction;

		/// <summary>
		/// The current tree selection index.
		/// </summary>
		protected int current2 = 0;

		/// <summary>
		/// The current items selection index.
		/// </summary>
		protected int current3 = 0;

		/// <summary>
		/// The current details selection index.
		/// </summary>
		protected int current4 = 0;

		/// <summary>
		/// Last type selection index for each parent type.
		/// </summary>
		protected Dictionary<ResearchType, int> lastTypeSelection =
			new Dictionary<ResearchType, int>();

		/// <summary>
		/// The list of trees.
		/// </summary>
		protected List<ResearchTree> trees = new List<ResearchTree>();

		#endregion

		#region initialize

		/// <summary>
		/// Sets the UIBox behaviors.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<bool>("enableItemTooltip"))
			{
				data.Get("enableItemTooltip", ref this.drag.enableTooltip);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:VeldaRia.ORKFramework.UI.Parts.ResearchMenuPart"/>
		/// can only get opened by users that have research content available.
		/// </summary>
		/// <value><c>true</c> if limit allowed user; otherwise, <c>false</c>.</value>
		public override bool LimitAllowedUser
		{
			get
			{
				return this.limitAllowedUser;
			}
		}

		/// <summary>
		/// Checks if the combatant is a valid user for this menu die.
		/// </summary>
		/// <returns><c>true</c>, if user allowed was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			if(this.typeSettings.allTypes)
			{
				return combatant.Research.HasTypes(
					this.addResearchable,
					this.addNotResearchableLimit,
					this.addNotResearchableCosts,
					this.addNotResearchableRequirements,
					this.addInResearch,
					this.addComplete);
			}
			else
			{
				bool checkParent = ((MenuTypeDisplay.UIBox == this.typeDisplay)
					|| this.typeSettings.mergeSubTypes);
				for(int i = 0; i < this.typeSettings.availableType.Length; i++)
				{
					if(this.typeSettings.availableType[i].StoredAsset != null
						&& combatant.Research.HasType(checkParent,
					    	this.typeSettings.availableType[i].StoredAsset.Settings,
					    	this.addResearchable,
					    	this.addNotResearchableLimit,
					    	this.addNotResearchableCosts,
					    	this.addNotResearchableRequirements,
					    	this.addInResearch,
					    	this.addComplete))
					{
						return true;
					}
				}
				return false;
			}
		}

		#endregion

		#region IMenu implementation

		/// <summary>
		/// Determines whether this instance is the specified sub type.
		/// </summary>
		/// <returns><c>true</c> if this instance is the specified sub type; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public override bool IsType(object value)
		{
			return typeof(ResearchTypeAsset).Equals(value);
		}

		/// <summary>
		/// Determines whether this instance is controlable.
		/// </summary>
		/// <returns><c>true</c> if this instance is controlable; otherwise, <c>false</c>.</returns>
		public override bool Controlable
		{
			get
			{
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
				if(this.box4 != null)
				{
					this.box4.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is opened.
		/// </summary>
		/// <returns><c>true</c> if this instance is opened; otherwise, <c>false</c>.</returns>
		public override bool IsOpened
		{
			get
			{
				return	((this.box != null && this.box.IsOpen)
					|| (this.box2 != null && this.box2.IsOpen)
					|| (this.box3 != null && this.box3.IsOpen)
					|| (this.box4 != null && this.box4.IsOpen));
			}
		}

		/// <summary>
		/// Determines whether this instance is closed.
		/// </summary>
		/// <returns><c>true</c> if this instance is closed; otherwise, <c>false</c>.</returns>
		public override bool IsClosed
		{
			get
			{
				return (this.box == null && this.box2 == null
					&& this.box3 == null && this.box4 == null);
			}
		}

		/// <summary>
		/// Ticks this instance.
		/// Call this method once per frame.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			if(this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			else if(this.CheckChangeTreeKeys(origin))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ticks this instance when it's unfocused.
		/// Call this method once per frame.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Ticks this instance when it's not controlable.
		/// Call this method once per frame.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Checks the keys for changing the research types.
		/// </summary>
		/// <returns><c>true</c>, if change type keys was checked, <c>false</c> otherwise.</returns>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			int change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if(change != 0)
			{
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					int index = this.typeSettings.CurrentIndex+change;
					if(index < 0)
					{
						index = this.typeChoice.Count-1;
					}
					else if(index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if(this.box != null)
					{
						this.box.SelectedIndex = index;
					}
					if(this.box2 == origin)
					{
						this.ShowTrees(false);
					}
				}
				else if((MenuTypeDisplay.UIBox == this.treeDisplay
					? this.box2 : this.box3) == origin)
				{
					this.CreateTypeList();
					this.typeSettings.CurrentIndex += change;
					if(this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = this.typeSettings.Types.Count-1;
					}
					else if(this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					if(MenuTypeDisplay.UIBox == this.treeDisplay)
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
		/// Checks the keys for changing the research trees.
		/// </summary>
		/// <returns><c>true</c>, if change tree keys was checked, <c>false</c> otherwise.</returns>
		protected virtual bool CheckChangeTreeKeys(IUIBox origin)
		{
			int change = 0;
			if(this.useTreeKeys)
			{
				if(this.nextTreeKey.GetButton(origin, this.InputID))
				{
					change = 1;
				}
				else if(this.prevTreeKey.GetButton(origin, this.InputID))
				{
					change = -1;
				}
			}
			if(change != 0)
			{
				if(MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					int index = this.current2+change;
					if(index < 0)
					{
						index = this.treeChoice.Count-1;
					}
					else if(index >= this.treeChoice.Count)
					{
						index = 0;
					}
					if(this.box2 != null)
					{
						this.box2.SelectedIndex = index;
					}
					if(this.box3 == origin)
					{
						this.ShowItems(false);
					}
				}
				else if(this.box3 == origin)
				{
					this.CreateTypeList();
					this.current2 += change;
					if(this.current2 < 0)
					{
						this.current2 = this.trees.Count-1;
					}
					else if(this.current2 >= this.trees.Count)
					{
						this.current2 = 0;
					}
					if(this.current2 >= 0 && this.current2 < this.trees.Count
						&& this.trees[this.current2] == null)
					{
						this.current2 += change;
						if(this.current2 < 0)
						{
							this.current2 = this.trees.Count-1;
						}
						else if(this.current2 >= this.trees.Count)
						{
							this.current2 = 0;
						}
					}
					this.ShowItems(false);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A UIBox has been opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Closes the menu screen after use.
		/// </summary>
		protected void CloseAfterUse()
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

		/// <summary>
		/// Closes the menu screen.
		/// </summary>
		/// <param name="closeImmediately">If set to <c>true</c> closes immediately.</param>
		public override void Close(bool closeImmediately)
		{
			if(this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.Changed -= new NotifyCombatant(this.ResearchChanged);
				this.screen.Combatant.Research.Changed -= new NotifyCombatant(this.ResearchChanged);
				this.screen.Combatant.Research.StateChanged -= new Notify(this.ProgressChanged);
			}
			if(UIBoxSetting.IsActive(this.box))
			{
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
			if(UIBoxSetting.IsActive(this.box4))
			{
				if(closeImmediately)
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

		/// <summary>
		/// A UIBox has been closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if(this.box4 == origin && MenuBoxDisplay.Sequence == this.displayDetails
				&& this.detailsBlockFocus)
			{
				Maki.UI.FocusBlocked = false;
			}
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
				else if(this.box4 == origin)
				{
					this.box4 = null;
				}
			}
			else
			{
				if(this.box == origin)
				{
					this.box = null;
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if(MenuTypeDisplay.UIBox == this.treeDisplay)
						{
							if(MenuBoxDisplay.One == this.displayTree)
							{
								this.ShowTrees(true);
								this.box2.RequestFocus();
								this.InputSelected(this.box2, this.current2);
							}
						}
						else if(MenuBoxDisplay.One == this.displayTree)
						{
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
					}
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayItems)
					{
						this.ShowItems(true);
					}
					else if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
						&& MenuTypeDisplay.UIBox == this.typeDisplay
						&& MenuBoxDisplay.One == this.displayTree)
					{
						this.ShowTypes();
					}

				}
				else if(this.box3 == origin)
				{
					this.box3 = null;
					if(MenuDetailsBoxMode.None != this.detailsBoxMode
						&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
						&& MenuScreen.ClosingInfo.Default == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayDetails)
					{
						this.ShowDetails();
					}
					else if(MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuScreen.ClosingInfo.Root == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTrees(false);
							if(this.box != null)
							{
								this.box.RequestFocus();
							}
						}
					}
					else
					{
						if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayTree)
						{
							this.ShowTypes();
							this.box.RequestFocus();
							this.InputSelected(this.box, this.typeSettings.CurrentIndex);
						}
						else if(MenuScreen.ClosingInfo.Root == origin.ClosingInfo
							&& MenuBoxDisplay.One == this.displayItems)
						{
							this.ShowTypes();
							if(this.box != null)
							{
								this.box.RequestFocus();
							}
						}
					}
				}
				else if(this.box4 == origin)
				{
					this.box4 = null;
					if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo
						&& MenuBoxDisplay.One == this.displayDetails)
					{
						this.ShowItems(true);
						this.box3.RequestFocus();
						this.InputSelected(this.box3, this.current3);
					}
				}
			}
		}

		/// <summary>
		/// A UIBox gained the focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// will refresh new content
			if(!this.blockMarkRefresh && this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Research.CheckDataChanged();
			}

			if(this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				this.ShowDescription(origin);
				if(MenuBoxDisplay.Sequence == this.displayTree)
				{
					if(UIBoxSetting.IsActive(this.box2))
					{
						this.box2.Close(MenuScreen.ClosingInfo.None);
					}
					if(UIBoxSetting.IsActive(this.box3))
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
					if(UIBoxSetting.IsActive(this.box4))
					{
						this.box4.Close(MenuScreen.ClosingInfo.None);
					}
				}
				if(UIBoxSetting.IsActive(this.box3))
				{
					if(MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						if(MenuBoxDisplay.Same == this.displayItems)
						{
							this.box2 = this.box3;
							this.box3 = null;
							this.ShowTrees(false);
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if(MenuBoxDisplay.Sequence == this.displayItems)
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if(MenuBoxDisplay.One == this.displayItems)
						{
							this.box3.Close(MenuScreen.ClosingInfo.Root);
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
					}
					else
					{
						if(MenuBoxDisplay.Same == this.displayTree)
						{
							this.box = this.box3;
							this.box3 = null;
							this.ShowTypes();
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if(MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
						else if(MenuBoxDisplay.One == this.displayTree)
						{
							this.box3.Close(MenuScreen.ClosingInfo.Root);
							if(UIBoxSetting.IsActive(this.box4))
							{
								this.box4.Close(MenuScreen.ClosingInfo.None);
								this.box4 = null;
							}
						}
					}
				}
				if(MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if(this.box2 == origin && UIBoxSetting.IsActive(this.box2))
			{
				this.ShowDescription(origin);
				this.UnmarkViewTree();
				this.UnmarkSelectionTree();
				// close lower boxes if sequence mode
				if(MenuBoxDisplay.Sequence == this.displayItems)
				{
					if(UIBoxSetting.IsActive(this.box3))
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
					}
					if(UIBoxSetting.IsActive(this.box4))
					{
						this.box4.Close(MenuScreen.ClosingInfo.None);
					}
				}
				if(MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if(this.box3 == origin && UIBoxSetting.IsActive(this.box3))
			{
				this.ShowDescription(origin);
				this.UnmarkViewItem();
				this.UnmarkSelectionItem();
				this.ShowSelectedPreview();
				// close lower boxes if sequence mode
				if(MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
					&& MenuBoxDisplay.Sequence == this.displayDetails
					&& UIBoxSetting.IsActive(this.box4))
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if(this.box4 == origin && UIBoxSetting.IsActive(this.box4))
			{
				this.ShowDescription(origin);
			}
		}

		/// <summary>
		/// A UIBox lost the focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if(this.box3 == origin)
			{
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Focuses the most node UIBox.
		/// </summary>
		public override bool FocusFirst()
		{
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
			else if(this.box4 != null)
			{
				this.box4.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether one of the UIBoxes has the focus.
		/// </summary>
		/// <returns><c>true</c>, if focused was ised,
		/// <c>false</c> otherwise.</returns>
		public override bool IsFocused()
		{
			return (	(this.box != null && this.box.IsFocused)
			        ||	(this.box2 != null && this.box2.IsFocused)
			        ||	(this.box3 != null && this.box3.IsFocused)
			        ||	(this.box4 != null && this.box4.IsFocused));
		}

		#endregion

		#region IUIBoxControl implementation

		/// <summary>
		/// The OUT OF BOX input was clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Determines whether the OK Button is visible.
		/// </summary>
		/// <returns><c>true</c>, if ok button visible, <c>false</c> otherwise.</returns>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the OK Button is active.
		/// </summary>
		/// <returns><c>true</c>, if ok button active, <c>false</c> otherwise.</returns>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Accepted the box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Determines whether the cancel button visible.
		/// </summary>
		/// <returns><c>true</c>, if cancel button visible, <c>false</c> otherwise.</returns>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return this.box4 == origin
				? (MenuDetailsBoxMode.Info == this.detailsBoxMode
					&& this.detailsBackButton.None)
				: true;
		}

		/// <summary>
		/// Determines whether the cancel button is active.
		/// </summary>
		/// <returns><c>true</c>, if cancel button active, <c>false</c> otherwise.</returns>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Canceled the box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}

		/// <summary>
		/// Cancels the specified box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected void Cancel(IUIBox origin)
		{
			// will refresh new content if canceled
			this.screen.Combatant.Research.CheckDataChanged();
			// will show previous box
			if(this.box == origin)
			{
				if(this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
				{
					this.screen.Close();
				}
				else
				{
					this.typeSettings.CurrentParentType =
						this.typeSettings.CurrentParentType.ParentType;
					if(this.typeSettings.CurrentParentType != null
					   && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
					{
						this.typeSettings.CurrentIndex =
							this.lastTypeSelection[this.typeSettings.CurrentParentType];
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
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if(MenuBoxDisplay.Same == this.displayTree)
					{
						this.box = this.box2;
						this.box2 = null;
						this.ShowTypes();
						if(UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.One == this.displayTree)
					{
						this.box2.Close(MenuScreen.ClosingInfo.Cancel);
						if(UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayTree)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayTree)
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
			else if(this.box3 == origin)
			{
				if(MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					if(MenuBoxDisplay.Same == this.displayItems)
					{
						this.box2 = this.box3;
						this.box3 = null;
						this.ShowTrees(true);
					}
					else if(MenuBoxDisplay.One == this.displayItems)
					{
						this.box3.Close(MenuScreen.ClosingInfo.Cancel);
						if(UIBoxSetting.IsActive(this.box4))
						{
							this.box4.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayItems)
					{
						this.box2.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayItems)
					{
						this.box3.Close(MenuScreen.ClosingInfo.None);
						this.box2.RequestFocus();
					}
				}
				else if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if(MenuBoxDisplay.Same == this.displayTree)
					{
						this.box = this.box3;
						this.box3 = null;
						this.ShowTypes();
					}
					else if(MenuBoxDisplay.One == this.displayTree)
					{
						this.box3.Close(MenuScreen.ClosingInfo.Cancel);
						if(UIBoxSetting.IsActive(this.box4))
						{
							this.box4.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayTree)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayTree)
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
			else if(this.box4 == origin)
			{
				if(MenuBoxDisplay.Same == this.displayDetails)
				{
					this.box3 = this.box4;
					this.box4 = null;
					this.ShowItems(true);
				}
				else if(MenuBoxDisplay.One == this.displayDetails)
				{
					this.box4.Close(MenuScreen.ClosingInfo.Cancel);
				}
				else if(MenuBoxDisplay.Multi == this.displayDetails)
				{
					this.box3.RequestFocus();
				}
				else if(MenuBoxDisplay.Sequence == this.displayDetails)
				{
					this.box4.Close(MenuScreen.ClosingInfo.None);
					this.box3.RequestFocus();
				}
			}
		}

		#endregion

		#region IUIBoxInput implemenetation

		/// <summary>
		/// A Box input was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin && this.typeChoice != null
				&& index >= 0 && index < this.typeChoice.Count)
			{
				if(this.typeSettings.CurrentIndex != index)
				{
					this.InputSelected(origin, index);
				}
				this.typeSettings.CurrentIndex = index;
				if(this.typeSettings.CurrentType == null)
				{
					// back button selected
					this.Cancel(this.box);
				}
				else
				{
					ResearchType type = ((this.typeSettings.mergeSubTypes
						|| this.typeSettings.IsAllType(this.typeSettings.CurrentType))
							? null : this.typeSettings.CurrentType);

					if(type != null && type != this.typeSettings.CurrentParentType
						&& type.HasSubTypes())
					{
						this.typeSettings.CurrentParentType = type;
						if(this.typeSettings.CurrentParentType != null
						   && this.lastTypeSelection.ContainsKey(
								this.typeSettings.CurrentParentType))
						{
							this.typeSettings.CurrentIndex = this.lastTypeSelection[
								this.typeSettings.CurrentParentType];
						}
						else
						{
							this.typeSettings.CurrentIndex = 0;
						}
						this.ShowTypes();
					}
					else if(MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						if(MenuBoxDisplay.Same == this.displayTree)
						{
							this.box2 = this.box;
							this.box = null;
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.One == this.displayTree)
						{
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi == this.displayTree)
						{
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.ShowTrees(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
					else
					{
						if(MenuBoxDisplay.Same == this.displayTree)
						{
							this.box3 = this.box;
							this.box = null;
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
						else if(MenuBoxDisplay.One == this.displayTree)
						{
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi == this.displayTree)
						{
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
						else if(MenuBoxDisplay.Sequence == this.displayTree)
						{
							this.ShowItems(true);
							this.box3.RequestFocus();
							this.InputSelected(this.box3, this.current3);
						}
					}
				}
			}
			else if(this.box2 == origin && this.treeChoice != null
			        && index >= 0 && index < this.treeChoice.Count)
			{
				this.current2 = index;
				if(this.trees[this.current2] == null)
				{
					// back button selected
					this.Cancel(this.box2);
				}
				else
				{
					if(MenuBoxDisplay.Same == this.displayItems)
					{
						this.box3 = this.box2;
						this.box2 = null;
						this.ShowItems(true);
					}
					else if(MenuBoxDisplay.One == this.displayItems)
					{
						this.box2.Close();
						if(this.itemCloseTypeBox && UIBoxSetting.IsActive(this.box))
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayItems)
					{
						this.box3.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayItems)
					{
						this.ShowItems(true);
					}
				}
			}
			else if(this.box3 == origin && this.itemChoice != null
			        && index >= 0 && index < this.itemChoice.Count)
			{
				this.current3 = index;
				if(this.items[this.current3] == null)
				{
					// back button selected
					this.Cancel(this.box3);
				}
				else if(MenuDetailsBoxMode.Use == this.detailsBoxMode
					|| MenuDetailsBoxMode.Info == this.detailsBoxMode)
				{
					if(MenuBoxDisplay.Same == this.displayDetails)
					{
						this.box4 = this.box3;
						this.box3 = null;
						this.ShowDetails();
					}
					else if(MenuBoxDisplay.One == this.displayDetails)
					{
						this.box3.Close();
						if(this.detailsCloseTypeBox && UIBoxSetting.IsActive(this.box))
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}
						if(this.detailsCloseTreeBox && UIBoxSetting.IsActive(this.box2))
						{
							this.box2.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayDetails)
					{
						this.box4.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayDetails)
					{
						this.ShowDetails();
					}
				}
				else if(this.items[this.current3].CanResearch())
				{
					this.StartResearch();
				}
				else if(this.items[this.current3].CanCancel())
				{
					this.CancelResearch();
				}
			}
			else if(this.box4 == origin)
			{
				this.current4 = index;
				if(this.detailsAction != null
					&& this.current4 >= 0 && this.current4 < this.detailsAction.Count)
				{
					if(MenuDetailsBoxMode.Use == this.detailsBoxMode)
					{
						if(this.detailsAction[this.current4] == -1)
						{
							this.Cancel(this.box4);
						}
						else if(this.detailsAction[this.current4] == 0)
						{
							this.StartResearch();
						}
						else if(this.detailsAction[this.current4] == 1)
						{
							this.CancelResearch();
						}
					}
					else if(MenuDetailsBoxMode.Info == this.detailsBoxMode)
					{
						if(this.detailsAction[this.current4] == -1)
						{
							this.Cancel(this.box4);
						}
					}
				}
			}
		}

		/// <summary>
		/// A box input has been selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				this.typeSettings.CurrentIndex = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				if(this.typeSettings.CurrentParentType != null)
				{
					this.lastTypeSelection[this.typeSettings.CurrentParentType] =
						this.typeSettings.CurrentIndex;
				}
				if(MenuTypeDisplay.UIBox == this.treeDisplay)
				{
					if(MenuBoxDisplay.Multi == this.displayTree)
					{
						this.ShowTrees(false);
					}
					else if(MenuBoxDisplay.Sequence == this.displayTree
						       && UIBoxSetting.IsActive(this.box2))
					{
						this.ShowTrees(false);
					}
				}
				else
				{
					if(MenuBoxDisplay.Multi == this.displayTree)
					{
						this.ShowItems(false);
					}
					else if(MenuBoxDisplay.Sequence == this.displayTree
						       && UIBoxSetting.IsActive(this.box3))
					{
						this.ShowItems(false);
					}
				}
			}
			else if(this.box2 == origin)
			{
				this.current2 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelectionTree();
				}
				if(MenuBoxDisplay.Multi == this.displayItems)
				{
					this.ShowItems(false);
				}
				else if(MenuBoxDisplay.Sequence == this.displayItems
					       && UIBoxSetting.IsActive(this.box3))
				{
					this.ShowItems(false);
				}
			}
			else if(this.box3 == origin)
			{
				this.current3 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.ShowSelectedPreview();
					this.UnmarkSelectionItem();
				}
				if(MenuDetailsBoxMode.None != this.detailsBoxMode)
				{
					if(MenuBoxDisplay.Multi == this.displayDetails)
					{
						this.ShowDetails();
					}
					else if(MenuBoxDisplay.Sequence == this.displayDetails
						       && UIBoxSetting.IsActive(this.box4))
					{
						this.ShowDetails();
					}
				}
			}
			else if(this.box4 == origin)
			{
				this.current4 = index;
			}
		}

		#endregion

		#region IUIBoxTab implementation

		/// <summary>
		/// A tab input was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if(this.box2 == origin)
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowTrees(false);
			}
			else if(this.box3 == origin)
			{
				if(MenuTypeDisplay.Tabs == this.treeDisplay)
				{
					this.current2 = index;
				}
				if(MenuTypeDisplay.UIBox != this.treeDisplay
					&& MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.typeSettings.CurrentIndex = index;
				}
				this.ShowItems(false);
			}
		}

		#endregion

		#region model access

		/// <summary>
		/// Gets the research types for this instance.
		/// </summary>
		/// <returns>The types.</returns>
		public virtual List<ResearchType> GetTypes()
		{
			return this.screen.Combatant.Research.GetTypes(
				this.addResearchable,
				this.addNotResearchableLimit,
				this.addNotResearchableCosts,
				this.addNotResearchableRequirements,
				this.addInResearch,
				this.addComplete);
		}

		/// <summary>
		/// Gets the research types for this instance.
		/// </summary>
		/// <returns>The types.</returns>
		/// <param name="parentType">If set to <c>true</c> parent type.</param>
		public virtual List<ResearchType> GetTypes(ResearchType parentType)
		{
			return this.screen.Combatant.Research.GetTypes(parentType,
				this.addResearchable,
				this.addNotResearchableLimit,
				this.addNotResearchableCosts,
				this.addNotResearchableRequirements,
				this.addInResearch,
				this.addComplete);
		}

		/// <summary>
		/// Checks if the this instance has the type.
		/// </summary>
		/// <returns><c>true</c>, if type, <c>false</c> otherwise.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent.</param>
		/// <param name="type">Type.</param>
		/// <param name="checkNewContent">If set to <c>true</c> check new content.</param>
		public virtual bool HasType(bool checkParent, ResearchType type, bool checkNewContent)
		{
			return this.screen.Combatant.Research.HasType(checkParent, type,
				this.addResearchable,
				this.addNotResearchableLimit,
				this.addNotResearchableCosts,
				this.addNotResearchableRequirements,
				this.addInResearch,
				this.addComplete);
		}

		#endregion

		#region create

		/// <summary>
		/// Creates the type list.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay,
				this, ORK.ResearchTypes);
		}

		/// <summary>
		/// Creates the type choices.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			// create the choices
			this.typeChoice = new List<UIButtonInputContent>();
			this.CreateTypeList();
			for(int i = 0; i < this.typeSettings.Types.Count; i++)
			{
				UIButtonInputContent choice = null;
				if(this.typeSettings.IsAllType(this.typeSettings.Types[i]))
				{
					if(this.useNewTypeContentLayout
						&& this.screen.Combatant.Research.HasNewTypes(
							true, this.typeSettings.Types))
					{
						choice = this.newTypeContentLayout.GetContent(
							this.typeSettings.allTypeButton.GetContent());
					}
					else
					{
						choice = this.typeContentLayout.GetContent(
							this.typeSettings.allTypeButton.GetContent());
					}
					if(this.typeSettings.showEmptyTypes
						&& !this.typeSettings.activeEmptyTypes)
					{
						choice.IsActive = this.screen.Combatant.Research.HasTypes(
							this.addResearchable,
							this.addNotResearchableLimit,
							this.addNotResearchableCosts,
							this.addNotResearchableRequirements,
							this.addInResearch,
							this.addComplete);
					}
				}
				else
				{
					if(this.useNewTypeContentLayout
						&& this.screen.Combatant.Research.IsNewType(true, this.typeSettings.Types[i]))
					{
						choice = this.newTypeContentLayout.GetContent(
							this.typeSettings.Types[i]);
					}
					else
					{
						choice = this.typeContentLayout.GetContent(
							this.typeSettings.Types[i]);
					}
					if(this.typeSettings.showEmptyTypes
						&& !this.typeSettings.activeEmptyTypes)
					{
						choice.IsActive = this.screen.Combatant.Research.HasType((
								MenuTypeDisplay.UIBox == this.typeDisplay
								|| this.typeSettings.mergeSubTypes),
							this.typeSettings.Types[i],
							this.addResearchable,
							this.addNotResearchableLimit,
							this.addNotResearchableCosts,
							this.addNotResearchableRequirements,
							this.addInResearch,
							this.addComplete);
					}
					if(this.typeSettings.enableTypeTooltip)
					{
						choice.Tooltip = this.typeSettings.Types[i];
					}
				}
				this.typeChoice.Add(choice);
			}
			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.typeBackButton.AddButton(this.typeChoice,
					this.typeSettings.Types);
			}
		}

		/// <summary>
		/// Creates the tree choices.
		/// </summary>
		protected virtual void CreateTreeChoices()
		{
			this.trees.Clear();
			// create the choices
			this.treeChoice = new List<UIButtonInputContent>();
			if(MenuTypeDisplay.Tabs == this.typeDisplay)
			{
				this.CreateTypeChoices();
			}
			if(MenuTypeDisplay.Merged == this.typeDisplay
			   || (this.typeSettings.IsAllType(this.typeSettings.CurrentType)
			   	&& (MenuTypeDisplay.UIBox == this.typeDisplay
			   	|| MenuTypeDisplay.Tabs == this.typeDisplay
			   	|| typeDisplay == MenuTypeDisplay.None)))
			{
				// all or merged types
				if(this.typeSettings.allTypes)
				{
					this.screen.Combatant.Research.GetTreesByType(
						this.typeSettings.CurrentParentType,
						this.typeSettings.mergeSubTypes,
						this.addResearchable,
						this.addNotResearchableLimit,
						this.addNotResearchableCosts,
						this.addNotResearchableRequirements,
						this.addInResearch,
						this.addComplete,
						ref this.trees); // get all types
				}
				else if(this.typeSettings.Types != null)
				{
					for(int i = 0; i < this.typeSettings.Types.Count; i++)
					{
						this.screen.Combatant.Research.GetTreesByType(
							this.typeSettings.Types[i],
							this.typeSettings.mergeSubTypes,
							this.addResearchable,
							this.addNotResearchableLimit,
							this.addNotResearchableCosts,
							this.addNotResearchableRequirements,
							this.addInResearch,
							this.addComplete,
							ref this.trees);
					}
				}
			}
			else if(this.typeSettings.CurrentType != null)
			{
				// separate types
				this.screen.Combatant.Research.GetTreesByType(
					this.typeSettings.CurrentType,
					this.typeSettings.mergeSubTypes,
					this.addResearchable,
					this.addNotResearchableLimit,
					this.addNotResearchableCosts,
					this.addNotResearchableRequirements,
					this.addInResearch,
					this.addComplete,
					ref this.trees);
			}
			if(this.trees.Count > 0)
			{
				this.treeSorter.Sort(ref this.trees);
				for(int i = 0; i < this.trees.Count; i++)
				{
					if(this.trees[i] != null)
					{
						UIButtonInputContent choice = ((this.useNewTreeContentLayout
								&& this.trees[i].IsNewContent)
							? this.newTreeContentLayout.GetContent(this.trees[i])
							: this.treeContentLayout.GetContent(this.trees[i]));
						this.treePortrait.SetButtonPortrait(
							choice, this.trees[i].Setting, this.screen.Combatant);
						if(this.enableTreeTooltip)
						{
							choice.Tooltip = this.trees[i];
						}
						choice.SchematicContext = this.trees[i];
						this.treeChoice.Add(choice);
					}
				}
			}
			if(MenuTypeDisplay.UIBox == this.treeDisplay)
			{
				this.treeBackButton.AddButton(this.treeChoice, this.trees);
			}
		}

		/// <summary>
		/// Creates the item choices.
		/// </summary>
		protected virtual void CreateItemChoices()
		{
			this.items = new List<ResearchItem>();
			// create the choices
			this.itemChoice = new List<UIButtonInputContent>();
			if(MenuTypeDisplay.Tabs == this.treeDisplay
			   || this.treeDisplay == MenuTypeDisplay.None)
			{
				this.CreateTreeChoices();
			}
			else if(MenuTypeDisplay.Merged == this.treeDisplay
				&& MenuTypeDisplay.Tabs == this.typeDisplay)
			{
				this.CreateTypeChoices();
			}
			if((MenuTypeDisplay.UIBox == this.treeDisplay
			   || MenuTypeDisplay.Tabs == this.treeDisplay
			   || this.treeDisplay == MenuTypeDisplay.None)
				&& this.trees.Count > 0 && this.current2 >= 0 && this.current2 < this.trees.Count
				&& this.trees[this.current2] != null)
			{
				this.trees[this.current2].GetItems(ref this.items,
					this.addResearchable,
					this.addNotResearchableLimit,
					this.addNotResearchableCosts,
					this.addNotResearchableRequirements,
					this.addInResearch,
					this.addComplete);
			}
			else if(MenuTypeDisplay.Merged == this.treeDisplay)
			{
				if(MenuTypeDisplay.Merged == this.typeDisplay
				   || (this.typeSettings.IsAllType(this.typeSettings.CurrentType)
				    && (MenuTypeDisplay.UIBox == this.typeDisplay
				    || MenuTypeDisplay.Tabs == this.typeDisplay
				    || typeDisplay == MenuTypeDisplay.None)))
				{
					// all or merged types
					if(this.typeSettings.allTypes)
					{
						this.screen.Combatant.Research.GetItemsByType(null,
							this.typeSettings.mergeSubTypes,
							this.addResearchable,
							this.addNotResearchableLimit,
							this.addNotResearchableCosts,
							this.addNotResearchableRequirements,
							this.addInResearch,
							this.addComplete, ref this.items);
					}
					else if(this.typeSettings.Types != null)
					{
						for(int i = 0; i < this.typeSettings.Types.Count; i++)
						{
							if(this.typeSettings.Types[i] != null
								&& !this.typeSettings.IsAllType(this.typeSettings.Types[i]))
							{
								this.screen.Combatant.Research.GetItemsByType(this.typeSettings.Types[i],
									this.typeSettings.mergeSubTypes,
									this.addResearchable,
									this.addNotResearchableLimit,
									this.addNotResearchableCosts,
									this.addNotResearchableRequirements,
									this.addInResearch,
									this.addComplete, ref this.items);
							}
						}
					}
				}
				else if(this.typeSettings.CurrentType != null)
				{
					// separate types and all selected
					this.screen.Combatant.Research.GetItemsByType(this.typeSettings.CurrentType,
						this.typeSettings.mergeSubTypes,
						this.addResearchable,
						this.addNotResearchableLimit,
						this.addNotResearchableCosts,
						this.addNotResearchableRequirements,
						this.addInResearch,
						this.addComplete, ref this.items);
				}
			}
			if(this.items != null)
			{
				this.itemSorter.Sort(ref this.items);
				for(int i = 0; i < this.items.Count; i++)
				{
					if(this.items[i] != null)
					{
						bool add = false;
						UIButtonInputContent choice = null;
						ORKButtonContentLayout layout = ((this.useNewItemContentLayout
								&& this.items[i].IsNewContent)
							? this.newItemContentLayout : this.itemContentLayout);

						ResearchDisplayType displayType =
							this.items[i].GetResearchDisplayType();
						if(this.addResearchable
							&& displayType == ResearchDisplayType.Researchable)
						{
							add = true;
							if(this.useResearchableLayout)
							{
								layout = ((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemResearchableContentLayout : this.itemResearchableContentLayout);
							}
						}
						else if(this.addNotResearchableLimit
							&& ResearchDisplayType.LimitFail == displayType)
						{
							add = true;
							if(this.useNotResearchableLimitLayout)
							{
								layout = ((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemNotResearchableLimitContentLayout
									: this.itemNotResearchableLimitContentLayout);
							}
						}
						else if(this.addNotResearchableCosts
							&& ResearchDisplayType.CostsFail == displayType)
						{
							add = true;
							if(this.useNotResearchableCostsLayout)
							{
								layout = ((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemNotResearchableCostsContentLayout
									: this.itemNotResearchableCostsContentLayout);
							}
						}
						else if(this.addNotResearchableRequirements
							&& ResearchDisplayType.RequirementsFail == displayType)
						{
							add = true;
							if(this.useNotResearchableRequirementsLayout)
							{
								layout = ((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemNotResearchableRequirementsContentLayout
									: this.itemNotResearchableRequirementsContentLayout);
							}
						}
						else if(this.addInResearch
							&& ResearchDisplayType.InResearch == displayType)
						{
							add = true;
							if(this.useInResearchLayout)
							{
								layout =((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemInResearchContentLayout : this.itemInResearchContentLayout);
							}
						}
						else if(this.addComplete
							&& ResearchDisplayType.Complete == displayType)
						{
							add = true;
							if(this.useCompleteLayout)
							{
								layout = ((this.useNewItemContentLayout
										&& this.items[i].IsNewContent)
									? this.newItemCompleteContentLayout : this.itemCompleteContentLayout);
							}
						}
						if(add)
						{
							choice = layout.GetContent(this.items[i], this.screen.Combatant);
							this.items[i].ReplaceProgressCounts(choice);
							this.itemPortrait.SetButtonPortrait(
								choice, this.items[i].Setting, this.screen.Combatant);
							if(MenuDetailsBoxMode.None == this.detailsBoxMode
								|| MenuDetailsBoxMode.HUD == this.detailsBoxMode)
							{
								choice.IsActive = (displayType == ResearchDisplayType.None
									|| (displayType == ResearchDisplayType.InResearch
									&& this.items[i].CanCancel()));
							}
							IShortcut shortcut =
								this.items[i].Setting.settings.GetShortcutFromUser(this.screen.Combatant);
							if(shortcut != null)
							{
								DragShortcutWrapper drag = shortcut.GetDrag(this.screen.Combatant);
								this.drag.Use(choice, drag);
							}
							else if(this.drag.enableTooltip)
							{
								choice.Tooltip = this.items[i];
							}
							choice.SchematicContext = this.items[i];
							this.itemChoice.Add(choice);
						}
						else
						{
							this.items.RemoveAt(i--);
						}
					}
				}
				this.itemBackButton.AddButton(this.itemChoice, this.items);
			}
		}

		/// <summary>
		/// Creates the details choices.
		/// </summary>
		protected virtual void CreateDetailsChoices()
		{
			this.detailsAction = new List<int>();
			// create the choices
			this.detailsChoice = new List<UIButtonInputContent>();
			if(this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
				&& this.items[this.current3] != null)
			{
				// -1 = cancel, 0 = start research, 1 = cancel research
				this.detailsAction = new List<int>();
				if(MenuDetailsBoxMode.Use == this.detailsBoxMode)
				{
					ResearchDisplayType type =
						this.items[this.current3].GetResearchDisplayType();
					bool canResearch = this.items[this.current3].CanResearch();
					bool canCancel = this.items[this.current3].CanCancel();
					if(this.showStartResearchButton && (detailsShowAllButtons
						? (!this.detailsHideButtonsCompleted || ResearchDisplayType.Complete != type)
						: canResearch))
					{
						UIButtonInputContent button = this.startResearchButton.GetContent();
						button.IsActive = canResearch;
						this.detailsChoice.Add(button);
						this.detailsAction.Add(0); // start research
					}
					if(this.showCancelResearchButton && (detailsShowAllButtons
						? (!this.detailsHideButtonsCompleted || ResearchDisplayType.Complete != type)
						: canCancel))
					{
						UIButtonInputContent button = this.cancelResearchButton.GetContent();
						button.IsActive = canCancel;
						if(this.detailsCancelFirst)
						{
							this.detailsChoice.Insert(0, button);
							this.detailsAction.Insert(0, 1); // cancel research
						}
						else
						{
							this.detailsChoice.Add(button);
							this.detailsAction.Add(1); // cancel research
						}
					}
				}
				if(MenuDetailsBoxMode.Use == this.detailsBoxMode
					|| MenuDetailsBoxMode.Info == this.detailsBoxMode)
				{
					this.detailsBackButton.AddButton(this.detailsChoice,
						this.detailsAction);
				}
			}
		}

		/// <summary>
		/// Shows the description.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if(this.box == origin)
			{
				if(this.typeChoice != null && this.typeSettings.CurrentIndex >= 0
					&& this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex],
						this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if(this.box2 == origin)
			{
				if(this.treeChoice != null && this.current2 >= 0 && this.current2 < this.treeChoice.Count)
				{
					this.screen.ShowDescription(this.treeChoice[this.current2],
						this.trees[this.current2], this.box2);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if(this.box3 == origin)
			{
				if(this.itemChoice != null && this.current3 >= 0 && this.current3 < this.itemChoice.Count)
				{
					this.screen.ShowDescription(this.itemChoice[this.current3],
						this.items[this.current3], this.box3);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if(this.box4 == origin)
			{
				if(this.itemChoice != null && this.current3 >= 0 && this.current3 < this.itemChoice.Count)
				{
					this.screen.ShowDescription(this.itemChoice[this.current3],
						this.items[this.current3], this.box4);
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
		public override bool ShowFirstDescription()
		{
			if(this.box != null && this.box.IsFocused && this.typeChoice != null
				&& this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2 != null && this.box2.IsFocused && this.treeChoice != null
				&& this.current2 >= 0 && this.current2 < this.treeChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			else if(((this.box3 != null && this.box3.IsFocused)
				|| (this.box4 != null && this.box4.IsFocused))
				&& (this.itemChoice != null && this.current3 >= 0)
				&& this.current3 < this.itemChoice.Count)
			{
				this.ShowDescription(this.box3 != null ? this.box3 : this.box4);
				return true;
			}
			return false;
		}

		#endregion

		#region update

		/// <summary>
		/// Called when research has changed for the currently shown combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void ResearchChanged(Combatant combatant)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Called when research progress has changed for the currently shown combatant.
		/// </summary>
		public virtual void ProgressChanged()
		{
			if(UIBoxSetting.IsActive(this.box4))
			{
				this.ShowDetails();
			}
		}

		/// <summary>
		/// Refreshes the screen content.
		/// </summary>
		public override void Refresh()
		{
			this.markRefresh = false;
			if(UIBoxSetting.IsActive(this.box))
			{
				// refreshes everything
				this.ShowTypes();
			}
			else
			{
				this.CreateTypeChoices();
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				this.ShowTrees(false);
			}
			else
			{
				this.CreateTreeChoices();
			}
			if(UIBoxSetting.IsActive(this.box3))
			{
				this.ShowItems(false);
			}
			else
			{
				this.CreateItemChoices();
			}
			if(UIBoxSetting.IsActive(this.box4))
			{
				this.ShowDetails();
			}
		}

		#endregion

		#region UI creation

		/// <summary>
		/// Show the specified s.
		/// </summary>
		/// <param name="s">S.</param>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			this.typeSettings.SetStartParentType();
			this.CreateTypeList();
			if(MenuDetailsBoxMode.None != this.detailsBoxMode
				&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
				&& MenuBoxDisplay.Same == this.displayDetails)
			{
				// same menu box setting as items
				this.uiBox3 = this.uiBox4;
			}
			if(MenuBoxDisplay.Same == this.displayItems)
			{
				// same menu box setting as trees
				this.uiBox2 = this.uiBox3;
			}
			if(MenuTypeDisplay.UIBox == this.typeDisplay
			   && MenuBoxDisplay.Same == this.displayTree)
			{
				// same menu box setting as types
				this.uiBox = this.uiBox2;
			}
			// add listeners
			this.screen.Combatant.Events.Changed += new NotifyCombatant(this.ResearchChanged);
			this.screen.Combatant.Research.Changed += new NotifyCombatant(this.ResearchChanged);
			this.screen.Combatant.Research.StateChanged += new Notify(this.ProgressChanged);
			this.Show();
		}

		/// <summary>
		/// Resets the selection.
		/// </summary>
		public override void ResetSelection()
		{
			this.typeSettings.CurrentIndex = 0;
			this.current2 = 0;
			this.current3 = 0;
			this.current4 = 0;
			this.lastTypeSelection.Clear();
		}

		/// <summary>
		/// Shows this instance.
		/// </summary>
		public virtual void Show()
		{
			this.blockMarkRefresh = true;
			if(!this.screen.RememberSelection)
			{
				this.typeSettings.CurrentIndex = 0;
				this.current2 = 0;
				this.current3 = 0;
				this.current4 = 0;
				this.lastTypeSelection.Clear();
			}

			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				// show type box
				this.ShowTypes();
			}
			else if(MenuTypeDisplay.UIBox == this.treeDisplay)
			{
				// show tree box
				this.ShowTrees(true);
			}
			else
			{
				// show item box
				this.ShowItems(true);
			}
			this.blockMarkRefresh = false;
		}

		/// <summary>
		/// Shows the types.
		/// </summary>
		protected virtual void ShowTypes()
		{
			this.CreateTypeChoices();
			// create the box if needed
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
				// more ui box initialize
				this.typeSettings.LimitIndex(this.typeChoice.Count-1);
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent((this.useTypeTitle
					? this.screen.GetUserContent(this.typeTitle.GetContent()) : null),
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				this.box.SetInputs(this.typeChoice);
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				this.box.SetPortrait(null);
				this.box.Open();
				if(this.box.IsFocused)
				{
					if(MenuTypeDisplay.UIBox == this.treeDisplay)
					{
						if(this.box2 != null && !this.box2.IsClosingOrClosed)
						{
							if(this.displayTree == MenuBoxDisplay.Same)
							{
								this.box = this.box2;
								this.box2 = null;
							}
							else if(MenuBoxDisplay.Sequence == this.displayTree
								|| MenuBoxDisplay.One == this.displayTree)
							{
								this.box2.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
					else
					{
						if(this.box3 != null && !this.box3.IsClosingOrClosed)
						{
							if(this.displayTree == MenuBoxDisplay.Same)
							{
								this.box = this.box3;
								this.box3 = null;
							}
							else if(MenuBoxDisplay.Sequence == this.displayTree
								|| MenuBoxDisplay.One == this.displayTree)
							{
								this.box3.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
				}
				this.InputSelected(this.box, this.typeSettings.CurrentIndex);
			}
		}

		/// <summary>
		/// Shows the trees.
		/// </summary>
		protected virtual void ShowTrees(bool openFocused)
		{
			// create the choices
			// currently needed cause items are filtered by type
			this.CreateTreeChoices();
			// create the box if needed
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
				// more ui box initialize
				if(this.treeChoice == null)
				{
					this.current2 = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.current2, 0, this.treeChoice.Count-1);
				}
				UIContent title = (this.useTitleTree
					? this.screen.GetUserContent(this.titleTree.GetContent()) : null);
				UIContent message = this.screen.GetUserContent(this.treeMessage.GetContent());
				// replace type stuff
				this.typeSettings.ReplaceTypeContent(
					MenuTypeDisplay.Merged == this.typeDisplay, title, message);
				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(title, message);
				this.box2.SetHeaderContent(this.treeHeaders.GetContent());
				this.treePortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				this.box2.SetInputs(this.treeChoice);
				this.box2.SelectInput(this.current2, false);
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box2.SetTabButtons(this.typeChoice);
					this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box2.Open();
				if(this.displayItems == MenuBoxDisplay.Multi
					&& (!(MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuBoxDisplay.Multi != this.displayDetails
					&& this.box4 != null) || this.box4.IsClosingOrClosed))
				{
					this.ShowItems(false);
				}
				if(this.box2.IsFocused)
				{
					this.UnmarkViewTree();
					if(MenuTypeDisplay.UIBox == this.typeDisplay
						&& !UIBoxSetting.IsActive(this.box)
						&& (MenuBoxDisplay.Multi == this.displayTree
						|| MenuBoxDisplay.Sequence == this.displayTree))
					{
						this.ShowTypes();
					}
					if(UIBoxSetting.IsActive(this.box3))
					{
						if(this.displayItems == MenuBoxDisplay.Same)
						{
							this.box2 = this.box3;
							this.box3 = null;
						}
						else if(MenuBoxDisplay.Sequence == this.displayItems
							|| MenuBoxDisplay.One == this.displayItems)
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
						// else: keep under trees
					}
				}
				this.InputSelected(this.box2, this.current2);
			}
		}

		/// <summary>
		/// Shows the items.
		/// </summary>
		protected virtual void ShowItems(bool openFocused)
		{
			// create the choices
			this.CreateItemChoices();
			// create the box if needed
			if(this.box3 == null || this.box3.IsClosingOrClosed)
			{
				this.box3 = this.uiBox3.Create();
				if(this.box3 != null)
				{
					this.box3.Control = this;
					this.box3.InPause = this.screen.pauseGame;
					this.box3.FocusOnOpen = openFocused;
				}
			}
			if(this.box3 != null)
			{
				// more ui box initialize
				if(this.itemChoice == null)
				{
					this.current3 = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.current3, 0, this.itemChoice.Count-1);
				}
				UIContent title = (this.useTitleItem
					? this.screen.GetUserContent(this.titleItem.GetContent()) : null);
				UIContent message = this.screen.GetUserContent(this.itemMessage.GetContent());
				if(this.treeChoice != null
					&& this.current2 >= 0 && this.current2 < this.treeChoice.Count
					&& this.treeChoice[this.current2] != null)
				{
					// replace tree stuff
					if(this.useTitleItem)
					{
						title.ReplaceContent(this.trees[this.current2]);
					}
					message.ReplaceContent(this.trees[this.current2]);
				}
				else
				{
					// null tree stuff
					if(this.useTitleItem)
					{
						title.ReplaceContent(null);
					}
					message.ReplaceContent(null);
				}
				this.box3.SchematicContext = this.screen.Combatant;
				this.box3.SetContent(title, message);
				this.box3.SetHeaderContent(this.itemHeaders.GetContent());
				this.itemPortrait.SetBoxPortrait(this.box3, this.screen.Combatant);
				this.box3.SetInputs(this.itemChoice);
				this.box3.SelectInput(this.current3, false);
				if(MenuTypeDisplay.Tabs == this.treeDisplay)
				{
					this.box3.SetTabButtons(this.treeChoice);
					this.box3.SelectTab(this.current2, false);
				}
				else if(MenuTypeDisplay.UIBox != this.treeDisplay
					&& MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box3.SetTabButtons(this.typeChoice);
					this.box3.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box3.Open();
				if((MenuDetailsBoxMode.None != this.detailsBoxMode
					&& MenuBoxDisplay.Multi == this.displayDetails))
				{
					if(!UIBoxSetting.IsActive(this.box4))
					{
						this.ShowDetails();
						this.box3.RequestFocus();
					}
				}
				if(this.box3.IsFocused)
				{
					this.UnmarkViewItem();
					if(MenuTypeDisplay.UIBox == this.treeDisplay
						&& !UIBoxSetting.IsActive(this.box2)
						&& (MenuBoxDisplay.Multi == this.displayItems
						|| MenuBoxDisplay.Sequence == this.displayItems))
					{
						this.ShowTrees(false);
					}
					else
					{
						this.CreateTreeChoices();
					}
					if(MenuDetailsBoxMode.None != this.detailsBoxMode
						&& MenuDetailsBoxMode.HUD != this.detailsBoxMode
						&& UIBoxSetting.IsActive(this.box4))
					{
						if(this.displayDetails == MenuBoxDisplay.Same)
						{
							// hacky, but making details the same as the item box is just confusing
							this.box3 = this.box4;
							this.box4 = null;
						}
						else if((MenuBoxDisplay.Sequence == this.displayDetails && openFocused)
						    || MenuBoxDisplay.One == this.displayDetails)
						{
							this.box4.Close(MenuScreen.ClosingInfo.None);
						}
					}
					// currently is in focus
					if(UIBoxSetting.IsActive(this.box) && this.itemCloseTypeBox)
					{
						// close type box
						this.box.Close(MenuScreen.ClosingInfo.None);
					}
				}
				this.InputSelected(this.box3, this.current3);
			}
		}

		/// <summary>
		/// Shows the details.
		/// </summary>
		protected virtual void ShowDetails()
		{
			if(MenuDetailsBoxMode.None != this.detailsBoxMode)
			{
				// create the choices
				this.CreateDetailsChoices();
				// create the box if needed
				if(this.box4 == null || this.box4.IsClosingOrClosed)
				{
					this.box4 = this.uiBox4.Create();
					if(this.box4 != null)
					{
						this.box4.Control = this;
						this.box4.InPause = this.screen.pauseGame;
						this.box4.IsControlable = !(MenuDetailsBoxMode.HUD == this.detailsBoxMode);
					}
				}
				if(this.box4 != null)
				{
					UIContent message = null;
					UIPortrait portrait = null;
					if(this.items != null
						&& this.current3 >= 0 && this.current3 < this.items.Count
						&& this.items[this.current3] != null)
					{
						message = this.screen.GetUserContent(
							this.detailsText.GetContent(this.items[this.current3]));
						message.ReplaceContent(this.items[this.current3]);
						message.Replace("<quantity>",
							this.items[this.current3].Setting.GetItemQuantityText(
								this.screen.Combatant));
						message.Replace("<costs>",
							this.items[this.current3].Setting.GetCostString(
								this.screen.Combatant));
						this.items[this.current3].ReplaceProgressCounts(message);
						portrait = this.detailsPortrait.GetPortrait(
							this.items[this.current3].Setting, this.screen.Combatant);
					}
					UIContent title = null;
					if(this.useTitleDetails)
					{
						title = this.screen.GetUserContent(this.titleDetails.GetContent());
						if(this.itemChoice != null
							&& this.current3 >= 0 && this.current3 < this.itemChoice.Count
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
					this.box4.SetContent(title, message);
					this.box4.SetHeaderContent(null);
					if(this.detailsChoice == null || this.detailsChoice.Count == 0)
					{
						this.box4.ClearInputs();
					}
					else
					{
						this.box4.SetInputs(this.detailsChoice);
						this.box4.SelectedIndex = this.current4;
					}
					if(portrait != null)
					{
						this.box4.SetPortrait(portrait);
					}
					this.box4.Open();
					if(this.box4.IsFocused)
					{
						if(UIBoxSetting.IsActive(this.box) && this.detailsCloseTypeBox)
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}
						if(UIBoxSetting.IsActive(this.box2) && this.detailsCloseTreeBox)
						{
							this.box2.Close(MenuScreen.ClosingInfo.None);
						}
					}
					if(MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
					{
						// block the focus after opening
						Maki.UI.FocusBlocked = true;
					}
				}
			}
		}

		#endregion

		#region screen access

		/// <summary>
		/// Called when the combatant choice was closed.
		/// </summary>
		/// <param name="canceled">If set to <c>true</c> choice was canceled.</param>
		public override void CombatantChoiceClosed(bool canceled)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Called after changing the combatant.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// old combatant
			old.Events.Changed -= new NotifyCombatant(this.ResearchChanged);
			old.Research.Changed -= new NotifyCombatant(this.ResearchChanged);
			old.Research.StateChanged -= new Notify(this.ProgressChanged);
			// new combatant
			this.screen.Combatant.Events.Changed +=	new NotifyCombatant(this.ResearchChanged);
			this.screen.Combatant.Research.Changed += new NotifyCombatant(this.ResearchChanged);
			this.screen.Combatant.Research.StateChanged += new Notify(this.ProgressChanged);
			this.MarkRefresh();
		}

		#endregion

		#region interaction

		/// <summary>
		/// Shows the selected preview.
		/// </summary>
		public virtual void ShowSelectedPreview()
		{
			if(this.items != null && this.current3 >= 0 && this.current3 < this.items.Count)
			{
				if(this.items[this.current3] != null)
				{
					ORK.Game.Previews.Preview = new PreviewSelection(
						this.screen.Combatant, null, this.items[this.current3],
						this.drag.enableTooltip, this.box3);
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

		/// <summary>
		/// Starts the research.
		/// </summary>
		protected virtual void StartResearch()
		{
			if(this.showStartQuestion
				&& this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
				&& this.items[this.current3] != null)
			{
				if(this.box4 != null && MenuBoxDisplay.Sequence == this.displayDetails
					&& this.detailsBlockFocus)
				{
					// disable the focus block while asking the question
					Maki.UI.FocusBlocked = false;
				}
				this.startQuestion.Show(this.items[this.current3],
					new QuestionClosed(this.StartQuestionClosed), this.screen.Combatant);
				this.ShowSelectedPreview();
			}
			else
			{
				this.StartQuestionClosed(true);
			}
		}

		/// <summary>
		/// Cancels the research.
		/// </summary>
		protected virtual void CancelResearch()
		{
			if(this.showCancelQuestion
				&& this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
				&& this.items[this.current3] != null)
			{
				if(this.box4 != null && MenuBoxDisplay.Sequence == this.displayDetails
					&& this.detailsBlockFocus)
				{
					// disable the focus block while asking the question
					Maki.UI.FocusBlocked = false;
				}
				this.cancelQuestion.Show(this.items[this.current3],
					new QuestionClosed(this.CancelQuestionClosed), this.screen.Combatant);
				this.ShowSelectedPreview();
			}
			else
			{
				this.CancelQuestionClosed(true);
			}
		}

		/// <summary>
		/// The start question closed.
		/// </summary>
		/// <param name="accepted">If set to <c>true</c> accepted.</param>
		protected virtual void StartQuestionClosed(bool accepted)
		{
			// make sure focus is okay
			if(this.detailsBoxMode != MenuDetailsBoxMode.HUD && this.box4 != null)
			{
				if(this.detailsBackAfterStart
					&& MenuDetailsBoxMode.Use == this.detailsBoxMode)
				{
					this.Cancel(this.box4);
				}
				else
				{
					this.box4.RequestFocus();
					if(MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
					{
						// block the focus after opening
						Maki.UI.FocusBlocked = true;
					}
				}
			}
			else if(this.box3 != null)
			{
				this.box3.RequestFocus();
			}
			// question results
			if(accepted)
			{
				// inside question accepted cause might be canceled from the outside
				if(this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
					&& this.items[this.current3] != null)
				{
					ORK.Access.Combatant.StartResearch(this.items[this.current3]);
					if(this.closeAfterStart)
					{
						this.CloseAfterUse();
					}
				}
			}
		}

		/// <summary>
		/// The cancel question closed.
		/// </summary>
		/// <param name="accepted">If set to <c>true</c> accepted.</param>
		protected virtual void CancelQuestionClosed(bool accepted)
		{
			// make sure focus is okay
			if(this.detailsBoxMode != MenuDetailsBoxMode.HUD && this.box4 != null)
			{
				this.box4.RequestFocus();
				if(MenuBoxDisplay.Sequence == this.displayDetails && this.detailsBlockFocus)
				{
					// block the focus after opening
					Maki.UI.FocusBlocked = true;
				}
			}
			else if(this.box3 != null)
			{
				this.box3.RequestFocus();
			}
			// question results
			if(accepted)
			{
				// inside question accepted cause might be canceled from the outside
				if(this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
					&& this.items[this.current3] != null)
				{
					ORK.Access.Combatant.CancelResearch(this.items[this.current3]);
					if(this.closeAfterStop)
					{
						this.CloseAfterUse();
					}
				}
			}
		}

		/// <summary>
		/// Unmarkes the view tree.
		/// </summary>
		protected virtual void UnmarkViewTree()
		{
			if(MarkNewContent.ResearchTree.IsUnmarkView)
			{
				for(int i = 0; i < this.trees.Count; i++)
				{
					if(this.trees[i] != null && this.trees[i].IsNewContent)
					{
						MarkNewContent.ResearchTree.UnmarkView(this.trees[i], null);
					}
				}
			}
		}

		/// <summary>
		/// Unmarkes the selected view tree.
		/// </summary>
		protected virtual void UnmarkSelectionTree()
		{
			if(this.trees != null && this.current2 >= 0 && this.current2 < this.trees.Count
				&& this.trees[this.current2] != null
				&& MarkNewContent.ResearchTree.UnmarkSelection(this.trees[this.current2], null))
			{
				this.screen.Combatant.Research.MarkDataChanged(true, false);
			}
		}

		/// <summary>
		/// Unmarkes the view item.
		/// </summary>
		protected virtual void UnmarkViewItem()
		{
			if(MarkNewContent.ResearchTree.IsUnmarkView)
			{
				for(int i = 0; i < this.items.Count; i++)
				{
					if(this.items[i] != null && this.items[i].IsNewContent)
					{
						MarkNewContent.ResearchTree.UnmarkView(this.items[i], null);
					}
				}
			}
		}

		/// <summary>
		/// Unmarkes the selected view item.
		/// </summary>
		protected virtual void UnmarkSelectionItem()
		{
			if(this.items != null && this.current3 >= 0 && this.current3 < this.items.Count
				&& this.items[this.current3] != null
				&& MarkNewContent.ResearchTree.UnmarkSelection(this.items[this.current3], null))
			{
				this.screen.Combatant.Research.MarkDataChanged(true, false);
			}
		}

		#endregion
	}
}
