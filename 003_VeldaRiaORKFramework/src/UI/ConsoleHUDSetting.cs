/*
 * Holds the editor settings for a HUD that shows console text inside an ordinary UI box, and
 * builds that HUD. CreateInstance passes the shared HUD settings and this object to a new
 * ConsoleHUDInstance, which does the runtime work. The two CreateHUD overloads build the box from
 * uiBox and mark it non-focusable. Unlike the other HUD settings beside it, it keeps no UI system
 * settings object and has no UI-system-change handling, so the box comes straight from uiBox.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Console HUD setting.
	/// This class is here for settings purposes only.
	/// </summary>
	[EditorSettingInfo("Console",
		"Displays the console. Please note that console HUDs use a regular UI box to display content.")]
	public class ConsoleHUDSetting : BaseHUDSetting
	{
		#region Settings
		
		#region Console
		
		/// <summary>
		/// Console types shown when allConsoleTypes is false. EditorAutoInit(1) gives the array one
		/// entry from the start.
		/// </summary>
		[EditorHelp("Console Type", "Select the console type that will be displayed in this HUD.", "")]
		[EditorArray("Add Console Type", "Adds a console type that will be displayed in this HUD.", "",
			"Remove", "Removes this console type.", "",
			isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] {"Console Type",
			"Select the console type that will be used.", ""})]
		[EditorCondition("allConsoleTypes", false)]
		[EditorAutoInit(1)]
		public AssetSelection<ConsoleTypeAsset>[] consoleType;
		
		/// <summary>
		/// Tab button for the combined 'All Tab'. Its EditorEndCondition closes the allConsoleTypes
		/// condition opened on consoleType, so it is shown under the same rule.
		/// </summary>
		[EditorFoldout("All Tab Button", "Define the tab button used for 'All Tab'.", "")]
		[EditorAutoInit]
		[EditorEndCondition]
		public ContentInputCustom allButton;

		/// <summary>
		/// Title of the box. It applies only when useTitle is true and is exported for translation
		/// under 'Title'.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Source of the box that both CreateHUD overloads build. The console text reaches the box
		/// through the '&lt;content&gt;' code in message.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box that will be used to display the console.\n" +
			"Unlike other HUDs, the console is displayed using a regular UI box.")]
		[EditorFoldout("Console Settings", "Define the settings for this 'Console' HUD.", "")]
		[EditorLabel("Please note that the 'Console' HUD uses a regular UI box instead of " +
			"specialized HUDs.\nThe console text will be displayed using the '<content>' " +
			"text code in the console content.")]
		public UIBoxSelection uiBox = new UIBoxSelection();

		/// <summary>
		/// When true, the newest line comes first. The auto scroll options are offered only while
		/// this stays false.
		/// </summary>
		[EditorHelp("Invert Console", "The displayed console lines will be inverted, " +
			"i.e. the newest line is the first line.\nIf disabled, the newest line is the last line.", "")]
		[EditorSeparator]
		public bool invert = false;
		
		/// <summary>
		/// Scrolls to new entries only when the view is already at the bottom. It also scrolls down
		/// when the console is first shown.
		/// </summary>
		[EditorHelp("Auto Scroll Down", "Automatically scroll down to new entries when already " +
			"fully scrolled down.\nThis will also automatically scroll down when first showing the console.", "")]
		[EditorCondition("invert", false)]
		[EditorDefaultValue(false)]
		public bool autoScrollDown = false;
		
		/// <summary>
		/// Drops the at-the-bottom requirement of autoScrollDown. EditorEndCondition(2) closes both
		/// the invert and autoScrollDown conditions.
		/// </summary>
		[EditorHelp("Always Auto Scroll Down", "Automatically scroll down to new entries when the " +
			"console is updated, regardless of the current scroll position.", "")]
		[EditorCondition("autoScrollDown", true)]
		[EditorEndCondition(2)]
		public bool alwaysAutoScrollDown = false;

		[EditorHelp("Limit Lines", "Use a different maximum number of lines the console HUD will display.\n" +
			"Otherwise the maximum lines defined in 'UI > Console Settings & Types' " +
			"will be used.")]
		public bool limitLines = false;

		/// <summary>
		/// Line cap used only when limitLines is true; otherwise the maximum from the console
		/// settings applies. It defaults to 10.
		/// </summary>
		[EditorHelp("Maximum Lines", "Define the maximum number of lines the console will display.")]
		[EditorIndent]
		[EditorCondition("limitLines", true)]
		[EditorEndCondition]
		public int maxLines = 10;

		#endregion

		#region Layout
		
		[EditorSeparator]
		public UILayoutSelection layout = new UILayoutSelection();

		#endregion

		#region Tabs

		/// <summary>
		/// Defaults to true, so every console type is shown and the consoleType list stays hidden
		/// until this is cleared.
		/// </summary>
		[EditorHelp("All Console Types", "Display the text of all console types.\n" +
			"If disabled, you can select the console types that will be displayed.", "")]
		[EditorSeparator]
		public bool allConsoleTypes = true;

		/// <summary>
		/// Shows one tab per console type in the box. The tooltip, All Tab and tab layout fields
		/// below depend on it.
		/// </summary>
		[EditorHelp("Show Tabs", "Show the different console types in the tabs of the UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool showTabs = false;
		
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse " +
			"position is over a console type tab.", "")]
		[EditorCondition("showTabs", true)]
		public bool enableTypeTooltip = false;

		/// <summary>
		/// Adds a tab that merges all selected types. allTabFirst places it first (the default) or
		/// last.
		/// </summary>
		[EditorHelp("Add All Tab", "Add a combined tab for all selected console types.\n" +
			"If disabled, only the single console types are available.", "")]
		public bool addAllTab = false;
		
		[EditorHelp("All Tab First", "The 'All Tab' will be displayed as the first tab.\n" +
			"If disabled, the 'All Tab' will be the last tab.", "")]
		[EditorCondition("addAllTab", true)]
		public bool allTabFirst = true;
		
		/// <summary>
		/// Button layout for the type tabs. EditorEndFoldout(2) closes this foldout together with
		/// the 'Console Settings' foldout.
		/// </summary>
		[EditorFoldout("Tab Content Layout", "Define the layout of the console type tab buttons.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout();

		#endregion

		#region Title

		/// <summary>
		/// Turns on the title field. While this is false, title is not offered in the editor.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Title Settings")]
		public bool useTitle = false;

		#endregion

		#region Console Content

		/// <summary>
		/// Text template of the console. The default "&lt;content&gt;" shows only the console text
		/// of the displayed type, and codes such as &lt;name&gt; or &lt;icon&gt; can be placed
		/// around it.
		/// </summary>
		[EditorHelp("Console Content", "The content displayed in the console.", "")]
		[EditorFoldout("Console Content", "The content displayed in the console.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("<content> = console content (based on displayed console type)" +
			"Console Type:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content("<content>");

		#endregion

		#region Conditions

		/// <summary>
		/// Game state checks that decide when this HUD is displayed.
		/// </summary>
		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new []{"Game State Condition", "Check for defined game state conditions.", ""})]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();

		#endregion

		#endregion
		
		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="ConsoleHUDSetting"/>.
		/// </summary>
		public ConsoleHUDSetting()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="ConsoleHUDSetting"/>.
		/// </summary>
		/// <param name="data">Data.</param>
		public ConsoleHUDSetting(DataObject data)
		{
			// Loads the saved values into the fields through the inherited SetData.
			this.SetData(data);
		}

		#endregion

		#region HUD Creation
		
		/// <summary>
		/// Creates the hud instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="settings">Settings.</param>
		public override HUDInstance CreateInstance(HUDSetting settings)
		{
			// Runtime behaviour lives in ConsoleHUDInstance, which receives the shared HUD
			// settings and this object.
			return new ConsoleHUDInstance(settings, this);
		}

		/// <summary>
		/// Creates the HUD as a game object.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="settings">Settings.</param>
		public override IUIBase CreateHUD(HUDSetting settings)
		{
			// Builds the box from the selected UI box. A null result skips the focus setting and
			// is returned unchanged.
			var box = this.uiBox.Create();
			if (box != null)
			{
				box.IsFocusable = false;
			}
			return box;
		}
		
		/// <summary>
		/// Creates the HUD with the specific class.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="parent">Parent.</param>
		public override object CreateHUD(object parent)
		{
			// Same as the other overload, but the box is created with the given parent. The null
			// check and non-focusable setting are repeated here.
			var box = this.uiBox.Create(parent);
			if (box != null)
			{
				box.IsFocusable = false;
			}
			return box;
		}

		#endregion
	}
}
