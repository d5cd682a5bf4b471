/*
 * Lets the menu screen's combatant browse its known crafting recipes and craft from them. It uses
 * up to three UI boxes: box for crafting types, box2 for recipes and box3 for the create (details)
 * box. Show(MenuScreen) applies the box settings, subscribes to inventory changes and opens the
 * first box. ShowTypes, ShowRecipes and ShowDetails rebuild the button lists and open or refill
 * the boxes, while the box callbacks (InputSelected, InputAccepted, Canceled, BoxClosed,
 * FocusGained) move the user between them as the display modes decide. All these paths share the
 * selection state in typeSettings.CurrentIndex, current2, current3 and lastTypeSelection, and
 * recipes and recipeChoice are both read with the same index current2.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Crafting menu part.
	/// </summary>
	[EditorSettingInfo("Crafting", "Displays know crafting recipes.\nThe recipes can be separated by crafting type.")]
	public class CraftingMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab
	{
		/// <summary>
		/// Used only when useTypeTitle is set; ShowTypes runs it through screen.GetUserContent
		/// before putting it into the type box's name box.
		/// </summary>
		[EditorHelp("Title Content",
		            "The title content of the box.",
		            "")]
		[EditorFoldout("Title Content",
		            "The title content of the box.",
		            "")][EditorEndFoldout]
		[EditorLabel("User (Combatant):\n"
		+"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
		+"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)][EditorEndCondition]
		[EditorAutoInit][EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		/// <summary>
		/// Recipe box title, used only when useTitle is set; ShowRecipes runs it through
		/// screen.GetUserContent and then through typeSettings.ReplaceTypeContent before setting it
		/// on box2.
		/// </summary>
		[EditorHelp("Title Content",
		            "The title content of the box.",
		            "")]
		[EditorFoldout("Title Content",
		            "The title content of the box.",
		            "")][EditorEndFoldout]
		[EditorLabel("Type Content:\n"
			+"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+"User (Combatant):\n"
			+"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
			+"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)][EditorEndCondition]
		[EditorAutoInit][EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The single button built in ShowDetails when the create box is in 'Use' mode with
		/// useChoice; ShowDetails makes it inactive when the combatant can't use the selected
		/// recipe.
		/// </summary>
		[EditorFoldout("Create Button",
		               "Define the name, description and icon of the button used to create a recipe's outcome.",
		               "")][EditorEndFoldout]
		[EditorAutoInit][EditorEndCondition(2)]
		public ContentInputCustom createButton;
		/// <summary>
		/// Read only by ShowDetails when ownLayout is set. It then takes precedence over the
		/// recipe's own layout, the crafting type's layout and the global crafting layout.
		/// </summary>
		[EditorSeparator][EditorEndFoldout(2)]
		[EditorCondition("ownLayout", true)][EditorEndCondition(2)]
		[EditorAutoInit]
		public CraftingRecipeLayout layout;
		/// <summary>
		/// Holds the type list, the current type index and the current parent type. It is the type
		/// selection state shared by every method here, and CreateTypeList rebuilds its list from
		/// the combatant's known crafting types.
		/// </summary>
		[EditorFoldout("Available Crafting Types",
		               "Define what crafting types will be displayed in this menu screen.",
		               "")][EditorEndFoldout]
		public MenuTypeSettings<CraftingTypeAsset, CraftingType> typeSettings =
			new MenuTypeSettings<CraftingTypeAsset, CraftingType>();
		/// <summary>
		/// Decides where the menu starts. With UIBox, Show opens the type box first. Otherwise Show
		/// opens the recipe box directly, and types are changed through tabs or the type change
		/// keys, or merged into one list.
		/// </summary>
		[EditorHelp("Type Display",
		            "Select how the crafting types will be displayed:\n- None: The types won't be displayed, they can be changed using the type change keys.\n- UI Box: The types are displayed in their own UI box.\n- Merged: The types are merged together, i.e. no type separation.\n- Tabs: The types are displayed as tabs in the recipe box.",
		            "")]
		[EditorFoldout("Type Box Settings",
		            "Define the content and layout of the crafting type box.",
		            "")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// Mode between the type box and the recipe box. InputAccepted, Cancel and BoxClosed read
		/// it to choose whether the recipe box reuses the type box (Same), replaces it (One), is
		/// shown beside it (Multi) or opens after a type is accepted (Sequence).
		/// </summary>
		[EditorHelp("Display Type>Recipe",
		            "Select the box display mode (Type to Recipe):\n- Same: Types and recipes use the same UI box.\n- One: Only one box will be displayed at a time. Types and recipes use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Types and recipes use different UI boxes.\n- Sequence: Same as 'Multi', but the recipes will only be displayed when a type was selected.",
		            "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;
		/// <summary>
		/// When types use a UI box and display is 'Same', Show replaces this selection with uiBox2,
		/// so that both steps create the same kind of box.
		/// </summary>
		[EditorHelp("Type Box",
		            "Select the UI box used to display the crafting types.\n\n"
		            +"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.",
		            "")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition][EditorEndCondition]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Added to the type buttons only when typeDisplay is UIBox (see CreateTypeChoices).
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();
		[EditorHelp("Show Title",
		            "Display a title in the name box of the used type UI box.",
		            "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		[EditorHelp("Message Content",
		            "The content displayed in the box.")]
		[EditorFoldout("Message Content",
		            "The content displayed in the box.",
		            initialState = false)][EditorEndFoldout]
		[EditorLabel("User (Combatant):\n"
		+"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
		+"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		/// <summary>
		/// When set, CreateTypeChoices uses newTypeContentLayout for a type whose content is new.
		/// For the 'all' entry it checks whether any listed type has new content.
		/// </summary>
		[EditorHelp("Mark New Types",
		            "Use a different content layout for types that have new content.",
		            "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout = false;
		[EditorFoldout("Type Content Layout",
		               "Define the layout for crafting type buttons.",
		               "")][EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		[EditorFoldout("New Type Content Layout",
		               "Define the layout for crafting type buttons with new content.",
		               "")][EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)][EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();
		[EditorFoldout("Type Header Texts",
		               "The header texts displayed above the choices.",
		               "", initialState = false)][EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)][EditorEndCondition]
		public Headers typeHeaders = new Headers();
		/// <summary>
		/// Same idea as display, one step further, between the recipe box and the create box.
		/// InputAccepted on a recipe, Cancel on box3, FocusGained on box and BoxClosed all read it.
		/// </summary>
		[EditorHelp("Display Recipe>Create",
		            "Select the box display mode (Recipe to Create):\n- Same: Recipes and create infos use the same UI box.\n- One: Only one box will be displayed at a time. Recipes and create infos use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Recipes and create infos use different UI boxes.\n- Sequence: Same as 'Multi', but the create infos will only be displayed when a recipe was selected.",
		            "")]
		[EditorFoldout("Recipe Box Settings",
		            "Define the content and layout of the recipe box.",
		            "")]
		[EditorCondition("createBoxMode", MenuDetailsBoxMode.None)]
		[EditorCondition("createBoxMode", MenuDetailsBoxMode.HUD)]
		[EditorElseCondition][EditorEndCondition]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayText = MenuBoxDisplay.Multi;
		/// <summary>
		/// Show replaces this with uiBox3 when displayText is 'Same'. That happens before uiBox is
		/// copied from uiBox2, so when both modes are 'Same' all three steps use uiBox3's
		/// selection.
		/// </summary>
		[EditorHelp("Recipe Box",
		            "Select the UI box used to display the recipes.\n"
					+"If 'Same' box display is selected, this box will also display the crafting types.\n\n"
					+"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n"
					+"The crafting recipe of an input button will be available as selected data via the selected key 'action'.",
		            "")]
		[EditorCondition("displayText", MenuBoxDisplay.Same)]
		[EditorElseCondition][EditorEndCondition]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
		/// <summary>
		/// When set, CreateRecipeChoices gives each recipe button the recipe's drag wrapper as its
		/// tooltip.
		/// </summary>
		[EditorHelp("Enable Tooltip",
		            "A tooltip HUD can be displayed when the mouse position is over a recipe menu item.",
		            "")]
		public bool enableRecipeTooltip = false;
		[EditorSeparator]
		public MenuPortraitTypeSelection recipePortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// Sorts the gathered recipes before any button is built. The order of recipeChoice
		/// therefore follows this sorter, not the order in which the crafting types were queried.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
		/// <summary>
		/// Appended after the recipe buttons even when no recipe was found.
		/// </summary>
		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();
		[EditorHelp("Show Title",
		            "Display a title in the name box of the used recipe UI box.",
		            "")]
		[EditorSeparator]
		public bool useTitle = false;
		[EditorHelp("Message Content",
		            "The content displayed in the box.")]
		[EditorFoldout("Message Content",
		            "The content displayed in the box.",
		            initialState = false)][EditorEndFoldout]
		[EditorLabel("Type Content:\n"
			+"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+"User (Combatant):\n"
			+"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
			+"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		[EditorHelp("Mark New Recipes",
		            "Use a different content layout for new crafting recipes.",
		            "")]
		[EditorSeparator]
		public bool useNewContentLayout = false;
		[EditorFoldout("Recipe Content Layout",
		               "Define the layout for recipe buttons.",
		               "")][EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorFoldout("New Content Layout",
		               "Define the layout for new crafting recipe buttons.",
		               "")][EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)][EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorFoldout("Recipe Header Texts",
		               "The header texts displayed above the choices.",
		               "", initialState = false)][EditorEndFoldout(2)]
		public Headers recipeHeaders = new Headers();
		/// <summary>
		/// With None or HUD, accepting a recipe in the recipe box crafts it at once, and recipe
		/// buttons are made inactive when the recipe can't be used. With Use or Info, accepting
		/// opens the create box, but only Use shows 'Ok' and crafts from it. HUD still shows the
		/// create box beside the recipes, as a non-controllable info box.
		/// </summary>
		[EditorHelp("Create Box Mode",
		            "Select how the create box is used:\n- None: Doesn't display the create box, crafting is done by accepting a recipe in the recipe box.\n- Use: Allows using crafting recipes.\n- Info: Only displays the recipe's infos (no crafting possible).\n- HUD: Only displays the recipe's infos, crafting is done by accepting a recipe in the recipe box.",
		            "")]
		[EditorFoldout("Create Box Settings",
		            "Define the content and layout of the create box.",
		            "")]
		public MenuDetailsBoxMode createBoxMode = MenuDetailsBoxMode.Use;
		[EditorHelp("Create Box",
		            "Select the UI box used to display the a selected recipe's text.\n"
					+"If 'Same' box display is selected, this box will also display the recipes.\n\n"
					+"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.",
		            "")]
		[EditorCondition("createBoxMode", MenuDetailsBoxMode.None)]
		[EditorElseCondition]
		public UIBoxLayoutSelection uiBox3 = new UIBoxLayoutSelection();
		/// <summary>
		/// Read by ShowDetails and by InputAccepted in 'One' mode. The type box is closed with
		/// ClosingInfo.None, so BoxClosed only drops the reference and opens nothing else.
		/// </summary>
		[EditorHelp("Close Type Box",
		            "Close the type box when displaying the create box.",
		            "")]
		[EditorCondition("displayText", MenuBoxDisplay.Same)]
		[EditorCondition("displayText", MenuBoxDisplay.One)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool closeTypeBox = false;
		[EditorSeparator]
		public MenuPortraitTypeSelection createPortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// With useChoice, the create box shows a create button plus textBackButton, and crafting
		/// goes through InputAccepted. Without it, the box has no inputs and the box's own 'Ok'
		/// button goes through Accepted.
		/// </summary>
		[EditorHelp("Use Choice",
		            "Use a choice to create (or leave) the recipe.\n"
		            +"If disabled, the 'Ok' and 'Cancel' buttons of the UI box will be used.",
		            "")]
		[EditorCondition("createBoxMode", MenuDetailsBoxMode.Use)]
		public bool useChoice = false;
		[EditorSeparator]
		[EditorCondition("useChoice", true)]
		public AddBackButton textBackButton = new AddBackButton();
		/// <summary>
		/// When set, ShowDetails uses layout instead of the layout chosen through the recipe, its
		/// type or the global crafting settings.
		/// </summary>
		[EditorHelp("Own Layout",
		            "This crafting menu overrides the default recipe layout setting (defined in the inventory settings) and the recipe's individual layouts.",
		            "")]
		[EditorFoldout("Recipe Layout",
		            "A crafting menu can override the default recipe layout setting (found in the inventory settings) and a recipe's individual layout.",
		            "")]
		public bool ownLayout = false;
		
		/// <summary>
		/// Index of the selected recipe, used with both recipes and recipeChoice. ShowRecipes
		/// clamps it, and it is kept across redraws.
		/// </summary>
		protected int current2 = 0;
		/// <summary>
		/// Selected input in the create box; ShowDetails restores it through SelectedIndex.
		/// </summary>
		protected int current3 = 0;
		
		/// <summary>
		/// Type box, or null. In 'Same' display modes, one box object is moved between box, box2
		/// and box3, so a field becoming null does not always mean its box was closed.
		/// </summary>
		protected IUIBox box = null;
		/// <summary>
		/// Recipe box, or null.
		/// </summary>
		protected IUIBox box2 = null;
		/// <summary>
		/// Create (details) box, or null; in HUD mode ShowDetails opens it non-controllable.
		/// </summary>
		protected IUIBox box3 = null;
		
		/// <summary>
		/// Type buttons in the order of typeSettings.Types, followed by the type back button in
		/// UIBox display. Tabs display also uses them as the recipe box's tab buttons.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice = null;
		/// <summary>
		/// Last selected type index per parent type. InputSelected on the type box writes it, and
		/// Cancel and InputAccepted read it when moving back up or down a sub type level, so the
		/// cursor returns to where it was.
		/// </summary>
		protected Dictionary<CraftingType, int> lastTypeSelection = new Dictionary<CraftingType, int>();
		
		/// <summary>
		/// Recipe buttons built by CreateRecipeChoices, plus the recipe back button.
		/// </summary>
		protected List<UIButtonInputContent> recipeChoice = null;
		/// <summary>
		/// Recipes gathered by CreateRecipeChoices and sorted before their buttons are built.
		/// InputAccepted treats a null entry at current2 as a request to go back.
		/// </summary>
		protected List<CraftingRecipeShortcut> recipes = new List<CraftingRecipeShortcut>();
		
		public CraftingMenuPart()
		{
		}
		
		/// <summary>
		/// Determines whether the value is CraftingTypeAsset.
		/// </summary>
		/// <returns><c>true</c> if the value is this type; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		public override bool IsType(object value)
		{
		    // Compares the Type object itself. It is true only when value is
		    // typeof(CraftingTypeAsset), not when value is an instance of that class.
		    return typeof(CraftingTypeAsset).Equals(value);
		}
		
		public override bool IsOpened
		{
			get
			{
				return (this.box != null && this.box.IsOpen)
					|| (this.box2 != null && this.box2.IsOpen)
					|| (this.box3 != null && this.box3.IsOpen);
			}
		}
		
		public override bool IsClosed
		{
			get
			{
				// Checks only the references, which BoxClosed and Close clear, not the boxes' open
				// state. It can therefore differ from !IsOpened.
				return this.box == null && this.box2 == null && this.box3 == null;
			}
		}
		
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				// Applies to every existing box, including a HUD-mode create box that ShowDetails
				// made non-controllable.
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
		
		/// <summary>
		/// Tick when the box is focused.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual bool Tick(IUIBox origin)
		{
			// The type change keys are the only input handled while a box is focused; true reports
			// that the keys were used.
			if(this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// Tick when the box is not focused.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		/// <summary>
		/// Tick when the menu screen is controlled by another combatant,
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Checks the change crafting type keys.
		/// </summary>
		/// <returns>The change crafting type keys.</returns>
		/// <param name="origin">The calling box.</param>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			// value is the step from the type change keys, and 0 when none was pressed. Example
			// with three type buttons: from index 2, value 1 gives 3, which wraps to 0; from index
			// 0, value -1 gives -1, which wraps to 2.
			int value = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if(value != 0)
			{
				// In UIBox display, the step is applied by moving the type box's selection. The
				// recipe box is redrawn here only when the keys were pressed in it.
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					int current = this.typeSettings.CurrentIndex + value;
					if(current < 0)
					{
						current = (this.typeChoice.Count - 1);
					}
					else if(current >= this.typeChoice.Count)
					{
						current = 0;
					}
					if(this.box != null)
					{
						this.box.SelectedIndex = current;
					}
					if(this.box2 == origin)
					{
						this.ShowRecipes(false);
					}
				}
				else if(this.box2 == origin)
				{
					// Without a type box, the list is rebuilt first so that the wrap uses the
					// current type count, and only the recipe box reacts. The keys still count as
					// used when pressed in another box.
					this.CreateTypeList();
					this.typeSettings.CurrentIndex += value;
					if(this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = (this.typeSettings.Types.Count - 1);
					}
					else if(this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					this.ShowRecipes(false);
				}
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Notify when the box was opened.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Notify when the box was closed.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit comes from Close(false). The reference is only dropped, and no other box is
			// opened.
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
				// For every other closing info, the reference is dropped. In 'One' display modes
				// only one box is shown at a time, so the next or previous box is opened from
				// here.
				if(this.box == origin)
				{
					this.box = null;
					// Default comes from the plain box.Close() in InputAccepted. The recipe box
					// opens focused, and its selection is sent again so the description and
					// details follow it.
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if(MenuBoxDisplay.One == this.display)
						{
							ShowRecipes(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
					if(MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						// The recipe box was closed by accepting a recipe in 'One' mode; the
						// create box opens unless its mode is None or HUD.
						if(MenuBoxDisplay.One == this.displayText
							&& MenuDetailsBoxMode.None != this.createBoxMode
							&& MenuDetailsBoxMode.HUD != this.createBoxMode)
						{
							this.ShowDetails(true);
						}
					}
					else if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						// Cancel comes from Cancel on the recipe box, so the type box is reopened.
						if(MenuTypeDisplay.UIBox == this.typeDisplay
							&& MenuBoxDisplay.One == this.display)
						{
							this.ShowTypes();
						}
					}
				}
				else if(this.box3 == origin)
				{
					this.box3 = null;
					if(MenuBoxDisplay.One == this.displayText
						&& MenuDetailsBoxMode.None != this.createBoxMode
						&& MenuDetailsBoxMode.HUD != this.createBoxMode)
					{
						// Root comes from FocusGained on the type box: the recipes are redrawn
						// unfocused and focus returns to the type box. Cancel comes from Cancel on
						// the create box and reopens the recipe box focused.
						if(MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
						{
							this.ShowRecipes(false);
							if(this.box != null)
							{
								this.box.RequestFocus();
							}
						}
						else if(MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
						{
							this.ShowRecipes(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Notify when the box gained focus.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Show sets blockMarkRefresh while it opens the boxes, so the focus gained during that
			// build does not run this data change check.
			if(!this.blockMarkRefresh && this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.Crafting.CheckDataChanged();
			}
			if(this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				this.ShowDescription(origin);
				// In Sequence mode, focusing the type box hides the later boxes with
				// ClosingInfo.None, which BoxClosed handles without opening anything.
				if(MenuBoxDisplay.Sequence == display)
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
				// Returning to the type box while the create box is open. In 'Same' mode the
				// shared box becomes the recipe box again and is redrawn. In 'One' mode, closing
				// with Root lets BoxClosed reopen the recipes.
				if(UIBoxSetting.IsActive(this.box3)
				   && MenuDetailsBoxMode.None != this.createBoxMode
				   && MenuDetailsBoxMode.HUD != this.createBoxMode)
				{
					if(this.displayText == MenuBoxDisplay.Same)
					{
						this.box2 = this.box3;
						this.box3 = null;
						this.ShowRecipes(false);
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
				this.ShowDescription(origin);
				// Focusing the recipe box counts as viewing its recipes and its selected recipe
				// for the new-content marks.
				this.UnmarkView();
				this.UnmarkSelection();
				if(MenuBoxDisplay.Sequence == this.displayText
				   && UIBoxSetting.IsActive(this.box3)
				   && MenuDetailsBoxMode.None != this.createBoxMode
				   && MenuDetailsBoxMode.HUD != this.createBoxMode)
				{
					this.box3.Close(MenuScreen.ClosingInfo.None);
				}
			}
		}
		
		/// <summary>
		/// Notify when the box lost focus.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Focus the first possible ui box.
		/// </summary>
		public override bool FocusFirst()
		{
			// Priority is type box, then recipe box, then create box; returns false when none of
			// them exists.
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
		
		/// <summary>
		/// Determines whether this instance is focused.
		/// </summary>
		/// <returns><c>true</c> if this instance is focused; otherwise, <c>false</c>.</returns>
		public override bool IsFocused()
		{
			return (this.box != null && this.box.IsFocused)
				|| (this.box2 != null && this.box2.IsFocused)
				|| (this.box3 != null && this.box3.IsFocused);
		}
		
		/// <summary>
		/// Notify when the user clicked outside of the box.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Determines whether the 'Ok' button is visible.
		/// </summary>
		/// <returns><c>true</c> if 'Ok' button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The calling box.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			// In the create box, 'Ok' is shown only in 'Use' mode; the type and recipe boxes
			// always show it.
			return this.box3 == origin ? MenuDetailsBoxMode.Use == this.createBoxMode : true;
		}
		
		/// <summary>
		/// Determines whether the 'Ok' button is active.
		/// </summary>
		/// <returns><c>true</c> if 'Ok' button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The calling box.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			// In the create box, 'Ok' is active only in 'Use' mode, for a valid, non-null recipe
			// that the combatant can use right now. All other boxes always have it active.
			return this.box3 != origin
				|| (MenuDetailsBoxMode.Use == this.createBoxMode
				&& this.current2 >= 0 && this.current2 < this.recipes.Count
				&& this.recipes[this.current2] != null
				&& this.recipes[this.current2].CanUse(this.screen.Combatant, false, false));
		}
		
		/// <summary>
		/// Notify when the 'Ok' button was accepted.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// The box's own 'Ok' crafts only in the create box, in 'Use' mode, without useChoice
			// and with a valid recipe selected. Every other accept goes to InputAccepted with the
			// box's selected index.
			if(this.box3 == origin
			   && this.recipes.Count > 0
				&& this.current2 >= 0 && this.current2 < this.recipes.Count
				&& this.recipes[this.current2] != null
				&& MenuDetailsBoxMode.Use == this.createBoxMode
				&& !this.useChoice)
			{
				CraftingRecipeShortcut recipe = this.recipes[this.current2];
				if(recipe.CanUse(this.screen.Combatant, false, false))
				{
					// The create box stays locked until the crafting callback runs. The callback
					// checks box3 for null because the box may have been closed in the meantime.
					this.box3.IsControlable = false;
					ORK.Access.Inventory.UseCraftingRecipe(
						  this.screen.Combatant
						, recipe.Setting
						, delegate(bool created)
						{
							if(this.box3 != null)
							{
								this.box3.IsControlable = true;
							}
						});
				}
				else
				{
					origin.BoxSettings.Audio.PlayFail();
				}
				// If the combatant's crafting list no longer contains the recipe, the create box
				// steps back as though it had been canceled.
				if(!this.screen.Combatant.Inventory.Crafting.Contains(recipe.Setting))
				{
					this.Cancel(this.box3);
				}
			}
			else
			{
				this.InputAccepted(origin, origin.SelectedIndex);
			}
		}
		
		/// <summary>
		/// Determines whether the 'Cancel' button is visible.
		/// </summary>
		/// <returns><c>true</c> if 'Cancel' button is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The calling box.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			// The create box hides 'Cancel' in None and HUD modes, where it only displays
			// information.
			return this.box3 == origin ? MenuDetailsBoxMode.None != this.createBoxMode
				&& MenuDetailsBoxMode.HUD != this.createBoxMode : true;
		}
		
		/// <summary>
		/// Determines whether the 'Cancel' button is active.
		/// </summary>
		/// <returns><c>true</c> if 'Cancel' button is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The calling box.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Notify when the box menu was cancelled.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// The cancel sound plays only here; the internal Cancel calls made from accept paths
			// are silent.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}
		
		/// <summary>
		/// Cancels the input of the calling box and returns to the previous step.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		protected void Cancel(IUIBox origin)
		{
			// Runs the crafting data change check before leaving any box, as FocusGained also
			// does.
			this.screen.Combatant.Inventory.Crafting.CheckDataChanged();
			if(this.box == origin)
			{
				// At the starting parent type, cancel closes the whole menu screen. Below it, the
				// parent moves up one level and the index remembered for that level is restored,
				// or set to 0 if none was stored.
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
				// The recipe box returns to types only when types have their own box. With merged,
				// tab or no type display there is no earlier step, so the screen closes.
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if(this.display == MenuBoxDisplay.Same)
					{
						// 'Same': the shared box is handed back to the box field and redrawn as
						// the type box.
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
						// 'One': ClosingInfo.Cancel makes BoxClosed reopen the type box once this
						// box has closed.
						this.box2.Close(MenuScreen.ClosingInfo.Cancel);
						if(UIBoxSetting.IsActive(this.box3))
						{
							this.box3.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.display)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.display)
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
			else if(this.box3 == origin
				&& MenuDetailsBoxMode.None != this.createBoxMode
				&& MenuDetailsBoxMode.HUD != this.createBoxMode)
			{
				// 'Same' hands the shared box back to box2 and redraws it focused. 'One' relies on
				// BoxClosed reopening the recipes on Cancel. 'Multi' and 'Sequence' return focus
				// to the recipe box, which is still open, and 'Sequence' also hides the create
				// box.
				if(this.displayText == MenuBoxDisplay.Same)
				{
					this.box2 = this.box3;
					this.box3 = null;
					this.ShowRecipes(true);
				}
				else if(MenuBoxDisplay.One == this.displayText)
				{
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
		
		/// <summary>
		/// Notifies when the item at index was accepted.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		/// <param name="index">The selected index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Type box accept. When the index changed, InputSelected runs first, so
			// lastTypeSelection, the description and any 'Multi' recipes follow the new entry
			// before the index is stored.
			if(this.box == origin && this.typeChoice != null
				&& index >= 0 && index < this.typeChoice.Count)
			{
				if(this.typeSettings.CurrentIndex != index)
				{
					this.InputSelected(origin, index);
				}
				this.typeSettings.CurrentIndex = index;
				
				// A null current type is treated as the back button.
				if(this.typeSettings.CurrentType == null)
				{
					this.Cancel(this.box);
				}
				else
				{
					// A type opens a new sub type level only when sub types aren't merged, the
					// entry isn't the 'all' type, it isn't already the current parent and it has
					// sub types. The type box is then redrawn with that level instead of showing
					// recipes.
					CraftingType nextParent = (!this.typeSettings.mergeSubTypes
						&& !this.typeSettings.IsAllType(this.typeSettings.CurrentType))
						? this.typeSettings.CurrentType : null;
					if(nextParent != null && nextParent != this.typeSettings.CurrentParentType
						&& nextParent.HasSubTypes())
					{
						this.typeSettings.CurrentParentType = nextParent;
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
					else
					{
						// Otherwise the recipe box is reached as display decides. In 'One' mode
						// the plain Close uses the default closing info, and BoxClosed then opens
						// the recipes.
						if(this.display == MenuBoxDisplay.Same)
						{
							this.box2 = this.box;
							this.box = null;
							this.ShowRecipes(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.One == this.display)
						{
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi == this.display)
						{
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
						else if(MenuBoxDisplay.Sequence == this.display)
						{
							this.ShowRecipes(true);
							this.box2.RequestFocus();
							this.InputSelected(this.box2, this.current2);
						}
					}
				}
			}
			else if(this.box2 == origin && this.recipeChoice != null
				&& index >= 0 && index < this.recipeChoice.Count)
			{
				// Recipe box accept; the accepted index becomes the selected recipe.
				this.current2 = index;
				if(this.recipes[this.current2] == null)
				{
					this.Cancel(this.box2);
				}
				else if(MenuDetailsBoxMode.None == this.createBoxMode
					|| MenuDetailsBoxMode.HUD == this.createBoxMode)
				{
					if(this.recipes[this.current2].CanUse(this.screen.Combatant, false, false))
					{
						this.box2.IsControlable = false;
						ORK.Access.Inventory.UseCraftingRecipe(
							  this.screen.Combatant
							, this.recipes[this.current2].Setting
							, delegate(bool created)
							{
								if(this.box2 != null)
								{
									this.box2.IsControlable = true;
								}
							});
					}
				}
				else
				{
					// Otherwise the create box is shown as displayText decides. 'Same' hands the
					// box on to box3, and 'One' closes the recipe box with the default info so
					// that BoxClosed opens the details.
					if(this.displayText == MenuBoxDisplay.Same)
					{
						this.box3 = this.box2;
						this.box2 = null;
						this.ShowDetails(true);
					}
					else if(MenuBoxDisplay.One == this.displayText)
					{
						this.box2.Close();
						if(this.closeTypeBox && UIBoxSetting.IsActive(this.box))
						{
							this.box.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if(MenuBoxDisplay.Multi == this.displayText)
					{
						this.box3.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.displayText)
					{
						this.ShowDetails(true);
					}
				}
			}
			else if(this.box3 == origin
				&& this.recipes.Count > 0
				&& this.current2 >= 0 && this.current2 < this.recipes.Count
				&& this.recipes[this.current2] != null)
			{
				// Create box accept, only when a valid recipe is selected.
				this.current3 = index;
				if(MenuDetailsBoxMode.Use == this.createBoxMode)
				{
					CraftingRecipeShortcut recipe = this.recipes[this.current2];
					// The back button is taken to be at index 0 when placed first, or at index 1
					// when placed last, beside the single create button built in ShowDetails.
					if(this.useChoice
						&& ((this.textBackButton.First && index == 0)
							|| (this.textBackButton.Last && index == 1)))
					{
						this.Cancel(origin);
					}
					else if(recipe.CanUse(this.screen.Combatant, false, false))
					{
						this.box3.IsControlable = false;
						ORK.Access.Inventory.UseCraftingRecipe(
							  this.screen.Combatant
							, recipe.Setting
							, delegate(bool created)
							{
								if(this.box3 != null)
								{
									this.box3.IsControlable = true;
								}
							});
					}
					else
					{
						origin.BoxSettings.Audio.PlayFail();
					}
					// As in Accepted, the create box steps back when the combatant's crafting list
					// no longer contains the recipe.
					if(!this.screen.Combatant.Inventory.Crafting.Contains(recipe.Setting))
					{
						this.Cancel(this.box3);
					}
				}
			}
		}
		
		/// <summary>
		/// Notifies when the item at index was selected.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		/// <param name="index">The selected index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			// Type box selection. It updates the shared type index, which CreateRecipeChoices
			// reads.
			if(this.box == origin)
			{
				this.typeSettings.CurrentIndex = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				if(this.typeSettings.CurrentParentType != null)
				{
					// Remembers the index under the current parent type, so that Cancel and sub
					// type entry in InputAccepted can restore it.
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
				}
				// Only 'Multi' redraws the recipes while types are browsed; the other modes wait
				// for an accept.
				if(MenuBoxDisplay.Multi == this.display)
				{
					this.ShowRecipes(false);
				}
			}
			else if(this.box2 == origin)
			{
				this.current2 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
				}
				// The details follow the recipe selection in 'Multi', and in 'Sequence' only once
				// the create box is already open.
				if(MenuBoxDisplay.Multi == this.displayText)
				{
					this.ShowDetails(false);
				}
				else if(MenuBoxDisplay.Sequence == this.displayText
					&& UIBoxSetting.IsActive(this.box3))
				{
					this.ShowDetails(false);
				}
			}
			else if(this.box3 == origin)
			{
				this.current3 = index;
			}
		}
		
		/// <summary>
		/// Notifies when the tab item was accepted.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		/// <param name="index">The selected index.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// Tabs exist only on the recipe box; selecting a tab switches the current type and
			// redraws the recipes.
			if(this.box2 == origin)
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowRecipes(false);
			}
		}
		
		/// <summary>
		/// Creates the type list.
		/// </summary>
		protected void CreateTypeList()
		{
			// The first argument is whether the types are shown in their own UI box.
			this.typeSettings.CreateTypeList(
				MenuTypeDisplay.UIBox == this.typeDisplay,
				this.screen.Combatant.Inventory.Crafting.CraftingTypes,
				ORK.CraftingTypes);
		}
		
		protected void CreateTypeChoices()
		{
			// A new, empty list is created even without a combatant, so typeChoice is never left
			// holding buttons of an earlier combatant.
			this.typeChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant != null)
			{
				this.CreateTypeList();
				for(int i = 0; i < this.typeSettings.Types.Count; ++i)
				{
					UIButtonInputContent choice = null;
					if(this.typeSettings.IsAllType(this.typeSettings.Types[i]))
					{
						// The 'all' entry uses the new layout when any of the listed types has new
						// content, and its content comes from typeSettings.allTypeButton.
						if(this.useNewTypeContentLayout && this.screen.Combatant.Inventory.Crafting.CraftingTypes.HasNewTypes(true, this.typeSettings.Types))
						{
							choice = this.newTypeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							choice = this.typeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						// When empty types are listed but must not be selectable, the 'all' entry
						// is inactive if the combatant knows no recipes at all.
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							choice.IsActive = !this.screen.Combatant.Inventory.Crafting.IsEmpty;
						}
					}
					else
					{
						if(this.useNewTypeContentLayout && this.screen.Combatant.Inventory.Crafting.CraftingTypes.HasType(true, this.typeSettings.Types[i], true))
						{
							choice = this.newTypeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						else
						{
							choice = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						// A type button is inactive when the combatant has no recipe of that type.
						// Sub types are counted in UIBox display or when sub types are merged.
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							choice.IsActive = this.screen.Combatant.Inventory.Crafting.CraftingTypes.HasType(
								MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes,
								this.typeSettings.Types[i], false);
						}
						if(this.typeSettings.enableTypeTooltip)
						{
							choice.Tooltip = this.typeSettings.Types[i];
						}
					}
					
					this.typeChoice.Add(choice);
				}
				
				// Only a separate type box gets a back button; tabs don't.
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					this.typeBackButton.AddButton(this.typeChoice, this.typeSettings.Types);
				}
			}
		}
		
		protected void  CreateRecipeChoices()
		{
			// recipes is cleared and then filled in place through the ref parameter of
			// GetByCraftingType, while recipeChoice gets a new list.
			this.recipes.Clear();
			this.recipeChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant != null)
			{
				// Tabs need fresh type buttons, because ShowRecipes sets them as the recipe box's
				// tab buttons.
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					CreateTypeChoices();
				}
				
				// Recipes from several types are gathered when types are merged, or when the 'all'
				// entry is selected. With allTypes, this is every recipe under the current parent
				// type. Otherwise it is the recipes of each listed type except the 'all' entry. In
				// other cases only the current type's recipes are gathered, and with no current
				// type the list stays empty.
				if(MenuTypeDisplay.Merged == this.typeDisplay
					|| (this.typeSettings.IsAllType(this.typeSettings.CurrentType)
						&& (MenuTypeDisplay.UIBox == this.typeDisplay
							|| MenuTypeDisplay.Tabs == this.typeDisplay
							|| MenuTypeDisplay.None == this.typeDisplay)))
				{
					if(this.typeSettings.allTypes)
					{
						this.screen.Combatant.Inventory.Crafting.GetByCraftingType(
							this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes, ref this.recipes);
					}
					else if(this.typeSettings.Types != null)
					{
						for(int i = 0; i < this.typeSettings.Types.Count; ++i)
						{
							if(this.typeSettings.Types[i] != null
								&& !this.typeSettings.IsAllType(this.typeSettings.Types[i]))
							{
								this.screen.Combatant.Inventory.Crafting.GetByCraftingType(
									this.typeSettings.Types[i], this.typeSettings.mergeSubTypes, ref this.recipes);
							}
						}
					}
				}
				else if(this.typeSettings.CurrentType != null)
				{
					this.screen.Combatant.Inventory.Crafting.GetByCraftingType(
						this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes, ref this.recipes);
				}
				
				if(this.recipes.Count > 0)
				{
					// Sorting happens before the buttons are built, so each button's index matches
					// its recipe's index in recipes.
					Screen.Sort(this.contentSorter, ref this.recipes);
					for(int i = 0; i < this.recipes.Count; ++i)
					{
						if(this.recipes[i] != null)
						{
							DragShortcutWrapper dragWrapper = this.recipes[i].GetDrag(this.screen.Combatant);
							// Each button carries its recipe as schematic context, and the same
							// drag wrapper serves as its tooltip when tooltips are enabled.
							UIButtonInputContent choice = (this.useNewContentLayout && this.recipes[i].IsNewContent)
								? this.newContentLayout.GetContent(this.recipes[i], this.screen.Combatant, dragWrapper)
								: this.contentLayout.GetContent(this.recipes[i], this.screen.Combatant, dragWrapper);
							choice.SchematicContext = this.recipes[i];
							this.recipePortrait.SetButtonPortrait(choice, this.recipes[i], this.screen.Combatant);
							if(this.enableRecipeTooltip)
							{
								choice.Tooltip = dragWrapper;
							}
							// In None and HUD modes accepting crafts directly, so a recipe the
							// combatant can't use gets an inactive button.
							if(MenuDetailsBoxMode.None == this.createBoxMode
								|| MenuDetailsBoxMode.HUD == this.createBoxMode)
							{
								choice.IsActive = this.recipes[i].CanUse(this.screen.Combatant, false, false);
							}
							this.recipeChoice.Add(choice);
						}
					}
				}
				
				// The back button is added even when no recipe was found.
				this.backButton.AddButton(this.recipeChoice, this.recipes);
			}
		}
		
		/// <summary>
		/// Shows the crafting skill description in the hud manager.
		/// </summary>
		/// <param name="origin">The calling box.</param>
		protected void ShowDescription(IUIBox origin)
		{
			// Shows the type or recipe at the shared index; an index out of range clears the
			// description with nulls.
			if(this.box == origin)
			{
				if(this.typeChoice != null
					&& this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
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
				if(this.recipeChoice != null && this.current2 >= 0 && this.current2 < this.recipeChoice.Count)
				{
					this.screen.ShowDescription(this.recipeChoice[this.current2], this.recipes[this.current2], this.box2);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
		}
		
		/// <summary>
		/// Shows the first skill description in the hud manager.
		/// </summary>
		/// <returns><c>true</c> if the description could be shown, <c>false</c> otherwise.</returns>
		public override bool ShowFirstDescription()
		{
			// Only a focused box with a valid selection counts, and the type box is checked first.
			if(this.box != null && this.box.IsFocused && this.typeChoice != null
				&& this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2 != null && this.box2.IsFocused && this.recipeChoice != null
				&& this.current2 >= 0 && this.current2 < this.recipeChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Refreshes the displayed input.
		/// </summary>
		public override void Refresh()
		{
			// Without an active type box, the type buttons are still rebuilt so that typeChoice
			// matches the current type list. The recipe and create boxes are redrawn without
			// taking focus.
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
				this.ShowRecipes(false);
			}
			if(UIBoxSetting.IsActive(this.box3))
			{
				this.ShowDetails(false);
			}
		}
		
		/// <summary>
		/// Shows this part's input on the screen.
		/// </summary>
		/// <param name="s">The calling screen.</param>
		public override void Show(MenuScreen s)
		{
			// Must run before the box is shown, since every later step reads screen.Combatant.
			this.screen = s;
			
			this.typeSettings.SetStartParentType();
			this.CreateTypeList();
			// The order matters: uiBox2 is replaced first, so a 'Same' type box that copies uiBox2
			// gets uiBox3's selection when both modes are 'Same'.
			if(this.displayText == MenuBoxDisplay.Same)
			{
				this.uiBox2 = this.uiBox3;
			}
			if(MenuTypeDisplay.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
			{
				this.uiBox = this.uiBox2;
			}
			// Inventory changes mark the part for refresh. ChangeCombatant and Close remove this
			// subscription.
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			
			this.Show();
		}
		
		/// <summary>
		/// Changes the combatant of inventories.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// Moves the refresh subscription from the old combatant's inventory to the new one and
			// marks for a refresh.
			old.Inventory.Changed -= this.MarkRefresh;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			this.MarkRefresh();
		}
		
		/// <summary>
		/// Closes this part's input on the screen.
		/// </summary>
		/// <param name="closeImmediately">Closes the ui box immediately.</param>
		public override void Close(bool closeImmediately)
		{
			// The inventory subscription is removed first, so later inventory changes no longer
			// mark this part.
			if(this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					// Control is cleared before the immediate close, and the field is nulled right
					// here instead of waiting for BoxClosed as the Exit path does.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					// A normal close uses Exit, so BoxClosed only drops the reference.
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
		
		/// <summary>
		/// Resets the selection to the default state.
		/// </summary>
		public override void ResetSelection()
		{
			// Same reset that Show() performs when the screen doesn't remember selections.
			this.typeSettings.CurrentIndex = 0;
			this.current2 = 0;
			this.current3 = 0;
			this.lastTypeSelection.Clear();
		}
		
		public void Show()
		{
			// blockMarkRefresh suppresses the data change check in FocusGained while the boxes are
			// opened, and it is released at the end.
			this.blockMarkRefresh = true;
			if(!this.screen.RememberSelection)
			{
				this.typeSettings.CurrentIndex = 0;
				this.current2 = 0;
				this.current3 = 0;
				this.lastTypeSelection.Clear();
			}
			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.ShowTypes();
			}
			else
			{
				this.ShowRecipes(true);
			}
			this.blockMarkRefresh = false;
		}
		
		/// <summary>
		/// Rebuilds the type buttons and fills the type box. A box is created only when none exists
		/// or the old one is closing; otherwise the open box is reused and refilled.
		/// </summary>
		protected void ShowTypes()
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
				// Limits the current type index to the last button index, count - 1, because the
				// list may have shrunk since the index was stored.
				this.typeSettings.LimitIndex(this.typeChoice.Count - 1);
		
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null,
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				this.box.SetInputs<UIButtonInputContent>(this.typeChoice);
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				this.box.Open();
				// InputSelected runs after opening, so the description, the remembered index and,
				// in 'Multi', the recipe box follow the restored selection.
				this.InputSelected(this.box, this.typeSettings.CurrentIndex);
			}
		}
		
		/// <summary>
		/// Rebuilds the recipe buttons and fills the recipe box; openFocused decides whether a
		/// newly created box takes focus when it opens.
		/// </summary>
		protected void ShowRecipes(bool openFocused)
		{
			this.CreateRecipeChoices();
			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				// In 'Multi' and 'Sequence' the type box stays beside the recipes, so it is
				// reopened here if it isn't active.
				if(!UIBoxSetting.IsActive(box)
					&& (MenuBoxDisplay.Multi == this.display || MenuBoxDisplay.Sequence == this.display))
				{
					ShowTypes();
				}
			}
			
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
				if(this.recipeChoice == null)
				{
					this.current2 = 0;					
				}
				else
				{
					// Keeps the selection on an existing button. For example, with four buttons
					// and current2 at 6, the index becomes 3.
					ValueHelper.Limit(ref this.current2, 0, this.recipeChoice.Count - 1);
				}
				
				UIContent uiTitle = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
				UIContent uiMessage = this.screen.GetUserContent(this.message.GetContent());
				// Fills the type placeholders in the title and message; the first argument tells
				// it whether types are merged.
				this.typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.typeDisplay, uiTitle, uiMessage);
		
				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(uiTitle, uiMessage);
				this.box2.SetHeaderContent(this.recipeHeaders.GetContent());
				this.recipePortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				this.box2.SetInputs<UIButtonInputContent>(this.recipeChoice);
				this.box2.SelectInput(this.current2, false);
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.box2.SetTabButtons<UIButtonInputContent>(this.typeChoice);
					this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box2.Open();
				
				// The create box follows the recipe box in 'Multi' mode, and in HUD mode it is
				// always shown beside it as an info box.
				if(MenuBoxDisplay.Multi == this.displayText
					|| MenuDetailsBoxMode.HUD == this.createBoxMode)
				{
					this.ShowDetails(false);
				}
				if(this.box2.IsFocused)
				{
					this.UnmarkView();
				}
				// Sends the clamped selection again, so the description, the selection mark and
				// the details follow it.
				this.InputSelected(this.box2, this.current2);
			}
		}
		
		protected void ShowDetails(bool openFocused)
		{
			// Nothing is shown in None mode.
			if(MenuDetailsBoxMode.None != this.createBoxMode)
			{
				if(UIBoxSetting.IsActive(this.box) && this.closeTypeBox)
				{
					this.box.Close(MenuScreen.ClosingInfo.None);
				}
				if(this.box3 == null || this.box3.IsClosingOrClosed)
				{
					this.box3 = this.uiBox3.Create();
					if(this.box3 != null)
					{
						this.box3.Control = this;
						this.box3.InPause = this.screen.pauseGame;
						// In HUD mode the create box only displays information, so it is created
						// non-controllable.
						this.box3.IsControlable = MenuDetailsBoxMode.HUD != this.createBoxMode;
						this.box3.FocusOnOpen = openFocused;
					}
				}
				if(this.box3 != null)
				{
					UIContent uiTitle = null;
					UIContent uiMessage = null;
					List<UIButtonInputContent> detailsChoice = null;
					UIPortrait portrait = null;
					// Without a valid selected recipe the box still opens, with empty content and
					// no inputs.
					if(this.recipes.Count > 0
						&& this.current2 >= 0 && this.current2 < this.recipes.Count
						&& this.recipes[this.current2] != null)
					{
						// Layout precedence is this menu's own layout, then the recipe's own
						// layout, then its crafting type's layout, then the global crafting
						// layout.
						if(this.ownLayout && this.layout != null)
						{
							this.layout.GetContent(this.screen.Combatant,
								this.recipes[this.current2], out uiTitle, out uiMessage);
						}
						else if(this.recipes[this.current2].Setting.ownLayout
							&& this.recipes[this.current2].Setting.layout != null)
						{
							this.recipes[this.current2].Setting.layout.GetContent(this.screen.Combatant,
								this.recipes[this.current2], out uiTitle, out uiMessage);
						}
						else if(this.recipes[this.current2].Setting.TypeData != null
							&& this.recipes[this.current2].Setting.TypeData.ownLayout
							&& this.recipes[this.current2].Setting.TypeData.layout != null)
						{
							this.recipes[this.current2].Setting.TypeData.layout.GetContent(this.screen.Combatant,
								this.recipes[this.current2], out uiTitle, out uiMessage);
						}
						else
						{
							ORK.CraftingSettings.craftingLayout.GetContent(this.screen.Combatant,
								this.recipes[this.current2], out uiTitle, out uiMessage);
						}
						portrait = this.createPortrait.GetPortrait(
							this.recipes[this.current2], this.screen.Combatant);
						// Inputs are built only for 'Use' with a choice: one create button, active
						// only when the recipe is usable, plus textBackButton.
						if(MenuDetailsBoxMode.Use == this.createBoxMode && this.useChoice)
						{
							detailsChoice = new List<UIButtonInputContent>();
							UIButtonInputContent newInput = this.createButton.GetContent();
							newInput.IsActive = this.recipes[this.current2].CanUse(
								this.screen.Combatant, false, false);
							detailsChoice.Add(newInput);
							this.textBackButton.AddButton(detailsChoice);
						}
					}
					
					this.box3.SchematicContext = this.screen.Combatant;
					this.box3.SetContent(uiTitle, uiMessage);
					if(portrait != null)
					{
						this.box3.SetPortrait(portrait);
					}
					this.box3.SetHeaderContent(null);
					this.box3.SetInputs<UIButtonInputContent>(detailsChoice);
					// Restores the create box's last selection after the inputs were replaced.
					this.box3.SelectedIndex = this.current3;
					this.box3.Open();
				}
			}
		}
		
		/// <summary>
		/// Called when the combatant choice menu closed.
		/// </summary>
		/// <param name="canceled">If set to <c>true</c> closed because of a cancel.</param>
		public override void CombatantChoiceClosed(bool canceled)
		{
			// Marks for refresh whether or not the choice was canceled.
			this.MarkRefresh();
		}
		
		/// <summary>
		/// Unmarks the view.
		/// </summary>
		protected void UnmarkView()
		{
			// Applies only when the new-recipe marks are set to clear on view. The crafting data
			// change is marked for each recipe whose mark was removed.
			if(MarkNewContent.CraftingRecipe.IsUnmarkView)
			{
				for(int i = 0; i < this.recipes.Count; ++i)
				{
					if(this.recipes[i] != null && MarkNewContent.CraftingRecipe.UnmarkView(this.recipes[i]))
					{
						this.screen.Combatant.Inventory.Crafting.MarkDataChanged(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Unmarks the selected item.
		/// </summary>
		protected void UnmarkSelection()
		{
			// Clears the new mark of the selected recipe only, and marks the crafting data changed
			// with true, where UnmarkView passes false.
			if(this.recipes != null && this.current2 >= 0 && this.current2 < this.recipes.Count
				&& this.recipes[this.current2] != null
			   && MarkNewContent.CraftingRecipe.UnmarkSelection(this.recipes[this.current2]))
			{
				this.screen.Combatant.Inventory.Crafting.MarkDataChanged(true);
			}
		}
	}
}
