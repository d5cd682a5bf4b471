/*
 * Runs a menu screen part that lists teleport destinations, optionally grouped by area type, in up
 * to two UI boxes: box holds the area type buttons and box2 holds the teleport buttons. Show
 * builds the type list and then opens the type box or the teleport box, depending on typeDisplay.
 * After that, the boxes call back through the control methods (InputSelected, InputAccepted,
 * Canceled, BoxClosed, FocusGained), which pass selection and focus between the two boxes
 * according to display. typeSettings holds the current type index and parent type that these steps
 * share, current2 holds the teleport index, and teleports holds the Teleport objects behind the
 * teleport buttons. Accepting a teleport uses it either directly or after a confirmation question,
 * then either closes the screen or marks a refresh; combatant change events also mark a refresh.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;
namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The box control, input and tab interfaces let both boxes report back to this part, and
	/// CreateTypeList hands this instance to typeSettings as the area type handler.
	/// </summary>
	[EditorSettingInfo("Teleport", "Displays available teleport locations.\nThe teleports can be separated by area type.")]
	public class TeleportMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, ISubTypeHandler<AreaTypeAsset, AreaType>
	{
		/// <summary>
		/// Title of the type box, used only when useTypeTitle is true; ShowTypes passes it through
		/// screen.GetUserContent before setting it.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
        [EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit()][EditorLanguageExport("TypeTitle")]
        public Content typeTitle;

		/// <summary>
		/// Title of the teleport box, used only when useTitle is true; ShowTeleports passes it
		/// through screen.GetUserContent and then typeSettings.ReplaceTypeContent.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
        [EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit()][EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Question shown before a teleport is used, only when useConfirmation and useTeleport are
		/// both true; the answer comes back in QuestionClosed.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useConfirmation",true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public ContentQuestionControl confirmation;

		/// <summary>
		/// The area type box, or null when none is shown; in Same display the one box instance is
		/// moved between this field and box2.
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// The teleport box, which in Tabs type display also carries the type buttons as tabs.
		/// </summary>
		protected IUIBox box2;
		
		/// <summary>
		/// Type buttons in the order of typeSettings.Types, possibly followed by a back button in
		/// UIBox type display; CreateTypeChoices replaces the list each time.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice;
		/// <summary>
		/// Teleport buttons built from the sorted teleports list, with an optional back button
		/// added at the end.
		/// </summary>
		protected List<UIButtonInputContent> teleportChoice;

		/// <summary>
		/// Read by InputAccepted and QuestionClosed after a teleport is accepted; when false, the
		/// menu marks a refresh instead of closing.
		/// </summary>
		[EditorHelp("Close After Use", "Close this menu screen after using a teleport.", "")]
		public bool closeAfter = false;

		/// <summary>
		/// Only read inside CloseAfterUse, and only once closeAfter is true.
		/// </summary>
		[EditorHelp("Don't Return", "Don't return to previously opened menu screens when closing the screen after using a teleport.", "")]
		[EditorCondition("closeAfter", true)]
		public bool closeAfterNoReturn = false;

		/// <summary>
		/// Only read when closeAfterNoReturn is true; it then closes every menu through ORK.Menu
		/// instead of just this screen.
		/// </summary>
		[EditorHelp("Close All", "Close all currently opened menu screens.", "")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;

		/// <summary>
		/// Shared type state: the Types list, CurrentIndex, CurrentParentType, StartParentType and
		/// flags such as mergeSubTypes, allTypes and showEmptyTypes, which type and teleport
		/// building both read.
		/// </summary>
		[EditorFoldout("Available Area Types", "Define what area types will be displayed in this menu screen.")]
		[EditorEndFoldout]
		public MenuTypeSettings<AreaTypeAsset,AreaType> typeSettings = new MenuTypeSettings<AreaTypeAsset,AreaType>();

		/// <summary>
		/// UIBox is the only mode in which Show opens the separate type box; in every other mode
		/// Show opens only the teleport box.
		/// </summary>
		[EditorHelp("Type Display", "Select how the area types will be displayed:"
			+"\n- None: The types won't be displayed, they can be changed using the type change keys."
			+"\n- UI Box: The types are displayed in their own UI box."
			+"\n- Merged: The types are merged together, i.e. no type separation."
			+"\n- Tabs: The types are displayed as tabs in the teleport box.", "")]
		[EditorFoldout("Type Box Settings", "Define the content and layout of the area type box.")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;

		/// <summary>
		/// Decides how the type and teleport boxes hand over to each other in InputAccepted,
		/// InputSelected, Cancel and BoxClosed.
		/// </summary>
		[EditorHelp("Display Type>Teleports", "Select the box display mode:"
			+"\n- Same: Types and teleports use the same UI box."
			+"\n- One: Only one box will be displayed at a time. Types and teleports use different UI boxes."
			+"\n- Multi: Multiple boxes are displayed at the same time. Types and teleports use different UI boxes."
			+"\n- Sequence: Same as 'Multi', but the teleports will only be displayed when a type was selected."
			, "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;

		/// <summary>
		/// In UIBox type display with Same box display, Show overwrites this with uiBox2, so both
		/// boxes are created from one layout.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the area types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Back button appended to the type buttons, only in UIBox type display.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();
		
		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator()]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;

		/// <summary>
		/// Message of the type box; ShowTypes always passes it through screen.GetUserContent.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();

		/// <summary>
		/// Builds one button per area type, and builds the 'all' entry from
		/// typeSettings.allTypeButton content.
		/// </summary>
		[EditorFoldout("Type Content Layout", "Define the layout for area type buttons.")]
		[EditorEndFoldout]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		[EditorEndCondition]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition()]
		public Headers typeHeaders = new Headers();

		/// <summary>
		/// Layout for the teleport box; in Same display it also becomes the type box layout.
		/// </summary>
		[EditorHelp("Teleport Box", "Select the UI box used to display the teleports."
			+"\nIf 'Same' box display is selected, this box will also display the area types."
			+"\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'."
			+"\nThe teleport of an input button will be available as selected data via the selected key 'action'.", "")]
		[EditorFoldout("Teleport Box Settings", "Define the content and layout of the teleport box.")]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();

		/// <summary>
		/// Checked in Show and FocusFirst, and only takes effect when box2 exists; otherwise the
		/// type box gets focus.
		/// </summary>
		[EditorHelp("Start Focused", "The teleport box will be focused when opening the menu screen (if displayed)."
			+"\nIf disabled, the type box will be focused (if displayed).", "")]
		public bool startFocused = false;

		/// <summary>
		/// Passed to every ORK.Teleports query. When true, each teleport button's IsActive is set
		/// from that teleport's Available().
		/// </summary>
		[EditorHelp("Show Unavailable", "Show teleports that are currently unavailable due to their conditions."
			+"\nUnavailable teleports are not usable, their choice buttons inactive.", "")]
		[EditorSeparator()]
		public bool showUnavailableTeleports = false;

		/// <summary>
		/// When false, accepting an available teleport skips Use() but still runs the close or
		/// refresh step; it also turns off the confirmation.
		/// </summary>
		[EditorHelp("Use Teleport", "Use an accepted teleport."
			+"\nIf disabled, using the accept key will not teleport to the location, e.g. use a UI box schematic (accept) to animate teleporting.")]
		public bool useTeleport = true;

		/// <summary>
		/// Sets a portrait on each teleport button and on the teleport box for the screen's
		/// combatant.
		/// </summary>
		[EditorSeparator()]
		public MenuPortraitTypeSelection teleportPortrait = new MenuPortraitTypeSelection();

		/// <summary>
		/// Reorders the collected teleports before buttons are built, so button order follows the
		/// sort.
		/// </summary>
		[EditorSeparator()]
		public ContentSorter contentSorter = new ContentSorter();

		/// <summary>
		/// Back button appended to the teleport buttons in CreateTeleportChoices, even when no
		/// teleports were found.
		/// </summary>
		[EditorSeparator()]
		public AddBackButton backButton = new AddBackButton();

		[EditorHelp("Show Title", "Display a title in the name box of the used teleport UI box.", "")]
		[EditorSeparator()]
		public bool useTitle = false;

		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// Builds the teleport buttons, set up with the "info" key and Info layout type.
		/// </summary>
		[EditorFoldout("Teleport Content Layout", "Define the layout for teleport buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info",ORKContentLayoutType.Info);
		
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		public Headers headers = new Headers();
		
		/// <summary>
		/// Only takes effect together with useTeleport; InputAccepted checks both.
		/// </summary>
		[EditorHelp("Use Confirmation Dialogue", "Use a confirmation dialogue before using a teleport.", "")]
		[EditorFoldout("Confirmation Dialogue", "Optionally show a confirmation dialogue before using a teleport.")]
		[EditorCondition("useTeleport",true)]
		public bool useConfirmation = false;

		/// <summary>
		/// Selected index in the teleport box. ShowTeleports limits it to the button range, and it
		/// is reset to 0 when the screen does not remember selections.
		/// </summary>
		protected int current2 = 0;
		/// <summary>
		/// Last selected type index for each parent type, written in InputSelected. Entering or
		/// leaving a sub-type level restores it, or falls back to 0 when no entry exists.
		/// </summary>
		protected Dictionary<AreaType,int> lastTypeSelection = new Dictionary<AreaType, int>();
		/// <summary>
		/// Teleports collected by CreateTeleportChoices; InputAccepted, ShowDescription and
		/// QuestionClosed index it with current2.
		/// </summary>
		protected List<Teleport> teleports = new List<Teleport>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.Parts.TeleportMenuPart"/> class.
		/// </summary>
		public TeleportMenuPart()
		{}

		/// <summary>
		/// Returns true, if the source value is the asset type defined by this menu part.
		/// </summary>
		public override bool IsType(object value)
		{
			// True only when value is the Type object of AreaTypeAsset itself; an AreaTypeAsset
			// instance or a derived type gives false.
			return typeof(AreaTypeAsset).Equals(value);
		}

		public override bool Controlable
		{
			get
			{
				// Counts as controllable while any box is open; the setter forwards the flag to
				// each box that exists.
				return this.IsOpened;
			}
			set
			{
				if(this.box!=null)
				{
					this.box.IsControlable = value;
				}
				if(this.box2!=null)
				{
					this.box2.IsControlable = value;
				}
			}
		}

		public override bool IsOpened
		{
			get
			{
				// Open while at least one of the two boxes reports IsOpen.
				return (this.box!=null && this.box.IsOpen) || (this.box2!=null && this.box2.IsOpen);
			}
		}

		public override bool IsClosed
		{
			get
			{
				// Closed only once both fields are null, which happens in BoxClosed or in Close
				// with closeImmediately; a box that is still closing keeps this false.
				return this.box==null && this.box2==null;
			}
		}

		public virtual bool Tick(IUIBox origin)
		{
			// Change type keys are the only per-frame input handled here; returning true tells the
			// caller the input was used.
			if(this.CheckChangeTypeKeys(origin) == true)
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

		/// <summary>
		/// Checks the change type keys.
		/// </summary>
		protected virtual bool CheckChangeTypeKeys(IUIBox origin)
		{
			// Returns a non-zero step when a change type key was used; the step is added to the
			// current type index below.
			int change = typeSettings.UseTypeChangeKeys(origin,InputID);
			if(change!=0)
			{
				if(MenuTypeDisplay.UIBox==typeDisplay)
				{
					// Wraps around the type buttons. For example, with 4 buttons and index 0, a
					// step of -1 gives -1, which becomes 3; index 4 becomes 0.
					int index = typeSettings.CurrentIndex+change;
					if(index<0)
					{
						index = this.typeChoice.Count-1;
					}
					else if(index>=this.typeChoice.Count)
					{
						index = 0;
					}
					if(this.box!=null)
					{
						// Only the box selection is moved in this branch;
						// typeSettings.CurrentIndex is not written here.
						this.box.SelectedIndex = index;
					}
					// When the keys were pressed in the teleport box, its list is rebuilt for the
					// new type without taking focus.
					if(this.box2==origin)
					{
						this.ShowTeleports(false);
					}
				}
				else if(origin==box2)
				{
					// With no type box, the type list is rebuilt first so that Types.Count is
					// current before CurrentIndex wraps over it.
					this.CreateTypeList();
					typeSettings.CurrentIndex += change;
					if(typeSettings.CurrentIndex<0)
					{
						typeSettings.CurrentIndex = typeSettings.Types.Count-1;
					}
					else if(typeSettings.CurrentIndex>=typeSettings.Types.Count)
					{
						typeSettings.CurrentIndex = 0;
					}
					this.ShowTeleports(false);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when a box has been opened.
		/// </summary>
		public virtual void BoxOpened(IUIBox origin)
		{}

		/// <summary>
		/// Closes the Screen after the teleport was used.
		/// </summary>
		public void CloseAfterUse()
		{
			// Three outcomes: close every menu, clear and close this screen, or simply close this
			// screen; nothing happens when closeAfter is false.
			if(this.closeAfter==true)
			{
				if(this.closeAfterNoReturn==true)
				{
					if(this.closeAfterAll==true)
					{
						ORK.Menu.CloseAllMenus(true);
					}
					else
					{
						// Clearing before Close is the step taken when the help text's 'Don't
						// Return' option is set.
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

		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit closing comes from Close(false) in this part, so the field is only cleared and
			// no other box is opened.
			if(MenuScreen.ClosingInfo.Exit==origin.ClosingInfo)
			{
				if(this.box==origin)
				{
					this.box = null;
				}
				else if(this.box2==origin)
				{
					this.box2 = null;
				}
			}
			else
			{
				if(this.box==origin)
				{
					this.box = null;
					// In One display, InputAccepted closes the type box; this close is what opens
					// the teleport box, focused.
					if(MenuBoxDisplay.One == this.display)
					{
						this.ShowTeleports(true);
					}
				}
				else if(this.box2==origin)
				{
					this.box2 = null;
					// In One display, Cancel closes the teleport box; this close reopens the type
					// box.
					if(MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.display)
					{
						this.ShowTypes();
					}
				}
			}
		}

		public virtual void FocusGained(IUIBox origin)
		{
			// Shows the description for the focused box. In Sequence display, returning focus to
			// the type box closes the teleport box until a type is accepted again.
			if(this.box==origin && UIBoxSetting.IsActive(this.box))
			{
				this.ShowDescription(origin);
				if(UIBoxSetting.IsActive(this.box2) && MenuBoxDisplay.Sequence==this.display)
				{
					this.box2.Close();
				}
			}
			else if(this.box2==origin && UIBoxSetting.IsActive(this.box2))
			{
				this.ShowDescription(origin);
			}
		}

		public virtual void FocusLost(IUIBox origin)
		{
			if(this.box2==origin)
			{
				// Leaving the teleport box clears the game's preview.
				ORK.Game.Previews.Preview = null;
			}
		}

		public override bool FocusFirst()
		{
			// Priority order: the teleport box if startFocused is set, then the type box, then the
			// teleport box; false when neither exists.
			if(this.startFocused==true && this.box2!=null)
			{
				this.box2.RequestFocus();
				return true;
			}
			if(this.box!=null)
			{
				this.box.RequestFocus();
				return true;
			}
			if(this.box2!=null)
			{
				this.box2.RequestFocus();
				return true;
			}
			return false;
		}

		public override bool IsFocused()
		{
			return (this.box!=null && this.box.IsFocused)
				|| (this.box2!=null && box2.IsFocused);
		}

		public virtual void OutOfBoxClicked(IUIBox origin)
		{}

		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		
		public virtual void Accepted(IUIBox origin)
		{
			// Treats the box's current selection as an accepted input.
			this.InputAccepted(origin,origin.SelectedIndex);
		}
		
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		public virtual void Canceled(IUIBox origin)
		{
			// Plays the cancel sound of the box that was canceled, then handles it in Cancel.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}
		
		protected virtual void Cancel(IUIBox origin)
		{
			if(this.box==origin)
			{
				// On the type box: at the starting parent level, cancel closes the screen; deeper
				// down, it climbs one parent level and rebuilds the type box.
				if(this.typeSettings.CurrentParentType==this.typeSettings.StartParentType)
				{
					this.screen.Close();
				}
				else
				{
					// For example, after entering sub-types of B under start parent A, cancel sets
					// the parent back to A and restores the index stored for A.
					this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
					if(this.typeSettings.CurrentParentType!=null && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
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
			else if(this.box2==origin)
			{
				// On the teleport box, the response depends on the box display; without a separate
				// type box, the screen closes.
				if(MenuTypeDisplay.UIBox==this.typeDisplay)
				{
					if(this.display == MenuBoxDisplay.Same)
					{
						// Same display: the single box instance moves back into box and ShowTypes
						// refills it, since ShowTypes reuses a box that is not closing.
						this.box = this.box2;
						this.box2 = null;
						this.ShowTypes();
					}
					else if(MenuBoxDisplay.One==this.display)
					{
						// One display: BoxClosed reacts to this close by reopening the type box.
						this.box2.Close();
					}
					else if(MenuBoxDisplay.Multi==this.display)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence==this.display)
					{
						// Sequence display: the teleport box is closed and focus returns to the
						// type box.
						this.box2.Close();
						this.box.RequestFocus();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// Accepting a type: the index must fall inside typeChoice.
			if(this.box==origin && this.typeChoice!=null
			   && index>=0 && index<this.typeChoice.Count)
			{
				// Runs InputSelected first when the selection changed, so the description,
				// lastTypeSelection and the Multi teleport list follow it.
				if(this.typeSettings.CurrentIndex != index)
				{
					this.InputSelected(origin,index);
				}
				this.typeSettings.CurrentIndex = index;
				// A null current type is handled as the back entry.
				if(this.typeSettings.CurrentType==null)
				{
					this.Cancel(this.box);
				}
				else
				{
					// A type is only descended into when sub-types are not merged and it is not
					// the 'all' type.
					AreaType parentType = (!this.typeSettings.mergeSubTypes && !typeSettings.IsAllType(typeSettings.CurrentType))?this.typeSettings.CurrentType:null;
					// Descending also requires sub-types and a type other than the current parent;
					// otherwise the type's teleports are shown.
					if(parentType!=null && parentType!=this.typeSettings.CurrentParentType && parentType.HasSubTypes())
					{
						this.typeSettings.CurrentParentType = parentType;
						if(this.typeSettings.CurrentParentType!=null && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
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
						if(this.display == MenuBoxDisplay.Same)
						{
							// Same display: the type box instance becomes the teleport box and
							// ShowTeleports refills it.
							this.box2 = this.box;
							this.box = null;
							this.ShowTeleports(true);
						}
						else if(MenuBoxDisplay.One==this.display)
						{
							// One display: BoxClosed opens the teleport box once this box closes.
							this.box.Close();
						}
						else if(MenuBoxDisplay.Multi==this.display)
						{
							// Multi display: InputSelected already keeps the teleport box up to
							// date, so it only receives focus.
							this.box2.RequestFocus();
						}
						else if(MenuBoxDisplay.Sequence==this.display)
						{
							this.ShowTeleports(true);
						}
					}
				}
			}
			else if(this.box2==origin && this.teleportChoice!=null
			         && index>=0 && index<this.teleportChoice.Count)
			{
				// Stored before use so that QuestionClosed uses the same teleport after
				// confirmation.
				this.current2 = index;
				// A null entry at the accepted index is handled as a back request.
				if(this.teleports[current2]==null)
				{
					this.Cancel(this.box2);
				}
				else if(this.teleports[current2].Available())
				{
					// Accepting a teleport whose Available() is false does nothing.
					if(this.useConfirmation==true && this.useTeleport==true)
					{
						// The use is deferred; QuestionClosed receives the answer.
						this.confirmation.Show(this.teleports[current2],this.QuestionClosed,this.screen.Combatant);
					}
					else
					{
						if(this.useTeleport==true)
						{
							this.teleports[current2].Use();
						}
						if(this.closeAfter==true)
						{
							this.CloseAfterUse();
						}
						else
						{
							// Without closing, a refresh is marked so the lists are rebuilt, for
							// example when availability changed.
							this.MarkRefresh();
						}
					}
				}
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box==origin)
			{
				// Selecting a type updates CurrentIndex and records it under the current parent in
				// lastTypeSelection.
				this.typeSettings.CurrentIndex = index;
				if(origin.IsFocused==true)
				{
					this.ShowDescription(origin);
				}
				if(this.typeSettings.CurrentParentType!=null)
				{
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
				}
				// Multi display rebuilds the teleport list on each type selection; Sequence
				// display does so only while the teleport box is active.
				if(MenuBoxDisplay.Multi==this.display)
				{
					this.ShowTeleports(false);
				}
				else if(MenuBoxDisplay.Sequence == display && UIBoxSetting.IsActive(this.box2))
				{
					this.ShowTeleports(false);
				}
			}
			else if(this.box2==origin)
			{
				// Only the index is tracked; the description is shown only while the teleport box
				// has focus.
				this.current2 = index;
				if(origin.IsFocused==true)
				{
					this.ShowDescription(origin);
				}
			}
		}

		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// Tabs exist only on the teleport box; switching a tab changes the type and rebuilds
			// the teleports.
			if(this.box2==origin)
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowTeleports(false);
			}
		}

		/// <summary>
		/// Returns a list of available area types.
		/// </summary>
		public virtual List<AreaType> GetTypes()
		{
			// Forwards showUnavailableTeleports, so types that only have unavailable teleports can
			// be listed.
			return ORK.Teleports.GetAreaTypes(this.showUnavailableTeleports);
		}
		
		/// <summary>
		/// Returns a list of available area types that are sub-types of the parent type.
		/// </summary>
		public virtual List<AreaType> GetTypes(AreaType parentType)
		{
			return ORK.Teleports.GetAreaTypes(parentType,this.showUnavailableTeleports);
		}

		/// <summary>
		/// Checks, if there is an available area type.
		/// </summary>
		public virtual bool HasType(bool checkParent, AreaType type, bool checkNewContent)
		{
			// Forwards checkParent, the type and showUnavailableTeleports to ORK.Teleports.
			return ORK.Teleports.HasAreaType(checkParent,type,this.showUnavailableTeleports);
		}
		
		/// <summary>
		/// Creates the area type choices.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			// The first argument tells typeSettings whether a separate type box is used; this part
			// serves as the type handler.
			this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay,this,ORK.AreaTypes,null);
		}
		
		/// <summary>
		/// Creates the area type choice buttons.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			// Always replaced with a new list, which stays empty when the screen has no combatant.
			this.typeChoice = new List<UIButtonInputContent>();
			if(this.screen.Combatant!=null)
			{
				this.CreateTypeList();
				for(int i=0;i<this.typeSettings.Types.Count;i++)
				{
					UIButtonInputContent button = null;
					if(typeSettings.IsAllType(typeSettings.Types[i]))
					{
						button = this.typeContentLayout.GetContent(typeSettings.allTypeButton.GetContent());
						// IsActive is only computed when empty types are shown but must be
						// inactive; otherwise the layout's button state stays.
						if(this.typeSettings.showEmptyTypes==true && this.typeSettings.activeEmptyTypes==false)
						{
							button.IsActive = ORK.Teleports.HasAnyAreaType(this.showUnavailableTeleports);
						}
					}
					else
					{
						button = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
						if(this.typeSettings.showEmptyTypes==true && this.typeSettings.activeEmptyTypes==false)
						{
							// Sub-types are also checked in UIBox type display or when sub-types
							// are merged.
							button.IsActive = ORK.Teleports.HasAreaType(MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes,this.typeSettings.Types[i],this.showUnavailableTeleports);
						}
						if(typeSettings.enableTypeTooltip == true)
						{
							button.Tooltip = this.typeSettings.Types[i];
						}
					}
					typeChoice.Add(button);
				}
				if(MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					// Back button only in UIBox type display, since tabs and merged display have
					// no type box to go back from.
					this.typeBackButton.AddButton<AreaType>(typeChoice,this.typeSettings.Types);
				}
			}
		}
		
		/// <summary>
		/// Creates the teleport choices.
		/// </summary>
		protected virtual void CreateTeleportChoices()
		{
			// teleports is cleared in place, but teleportChoice is a new list.
			this.teleports.Clear();
			this.teleportChoice = new List<UIButtonInputContent>();
			
			if(this.screen.Combatant!=null)
			{
				// In Tabs display the type buttons are tab buttons of this box, so they are
				// rebuilt together with the teleports.
				if(MenuTypeDisplay.Tabs==this.typeDisplay)
				{
					this.CreateTypeChoices();
				}
				// All teleports are collected at once when the types are merged, or when the 'all'
				// type is current.
				if(MenuTypeDisplay.Merged == this.typeDisplay || typeSettings.IsAllType(typeSettings.CurrentType))
				{
					// With allTypes, one query covers the current parent; otherwise each listed
					// type is queried, skipping null entries and the 'all' entry.
					if(typeSettings.allTypes==true)
					{
						ORK.Teleports.GetTeleports(typeSettings.mergeSubTypes,typeSettings.CurrentParentType,showUnavailableTeleports,ref teleports);
					}
					else if(typeSettings.Types!=null)
					{
						for(int i=0;i<this.typeSettings.Types.Count;i++)
						{
							if(typeSettings.Types[i]!=null && typeSettings.IsAllType(typeSettings.Types[i])==false)
							{
								ORK.Teleports.GetTeleports(typeSettings.mergeSubTypes,typeSettings.Types[i],showUnavailableTeleports,ref teleports);
							}
						}
					}
				}
				else if(typeSettings.CurrentType!=null)
				{
					// A single type is queried, with sub-types merged if configured.
					ORK.Teleports.GetTeleports(typeSettings.mergeSubTypes,typeSettings.CurrentType,showUnavailableTeleports,ref teleports);
				}
				
				if(this.teleports.Count > 0)
				{
					this.contentSorter.Sort<Teleport>(ref this.teleports);
					
					for(int i=0;i<this.teleports.Count;i++)
					{
						if(this.teleports[i]!=null)
						{
							UIButtonInputContent button = this.contentLayout.GetContent(this.teleports[i]);
							if(this.showUnavailableTeleports==true)
							{
								// IsActive is only set from Available() when unavailable teleports
								// are listed.
								button.IsActive = this.teleports[i].Available();
							}
							this.teleportPortrait.SetButtonPortrait(button,this.teleports[i],this.screen.Combatant);
							// Gives box schematics the teleport of this button as their context.
							button.SchematicContext = this.teleports[i];
							this.teleportChoice.Add(button);
						}
					}
				}
				this.backButton.AddButton<Teleport>(teleportChoice,teleports);
			}
		}
		
		/// <summary>
		/// Shows the description of the selected button in the box passed in, or clears the
		/// description when the index is out of range.
		/// </summary>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if(this.box==origin)
			{
				if(this.typeChoice!=null && this.typeSettings.CurrentIndex>=0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					// Type descriptions come from typeSettings by index, and teleport descriptions
					// from the Teleport itself.
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex],this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex),this.box);
				}
				else
				{
					this.screen.ShowDescription(null,null,null);
				}
			}
			else if(this.box2==origin)
			{
				if(this.teleportChoice!=null && this.current2>=0 && this.current2 < this.teleportChoice.Count)
				{
					this.screen.ShowDescription(this.teleportChoice[this.current2],this.teleports[this.current2],this.box2);
				}
				else
				{
					this.screen.ShowDescription(null,null,null);
				}
			}
		}
		
		public override bool ShowFirstDescription()
		{
			// Shows a description only for a focused box with a valid selection; returns false
			// otherwise.
			if(this.box!=null && this.box.IsFocused && typeChoice!=null && this.typeSettings.CurrentIndex>=0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2!=null && box2.IsFocused && this.teleportChoice!=null && this.current2>=0 && this.current2 < this.teleportChoice.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			return false;
		}
		
		public override void Refresh()
		{
			// The refresh flag is cleared first, then each active box is rebuilt. Without an
			// active type box, only the type buttons are rebuilt, which Tabs display needs.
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
				// Rebuilt without focus so that focus stays where it was.
				this.ShowTeleports(false);
			}
		}
		
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			// The start parent is set before the type list is built, because Cancel compares
			// against it to decide when to close the screen.
			this.typeSettings.SetStartParentType();
			this.CreateTypeList();
			if(MenuTypeDisplay.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
			{
				// Makes the type box use the teleport box layout, since in Same display they are
				// the same box.
				this.uiBox = this.uiBox2;
			}
			// Unsubscribed again in Close and moved to the new combatant in ChangeCombatant.
			this.screen.Combatant.Events.Changed += CombatantChanged;
			this.Show();
		}

		/// <summary>
		/// Changes the combatant.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			// Both handlers are removed from the old combatant, Changed is attached to the new
			// one, and a refresh is marked.
			old.Events.Changed -= CombatantChanged;
			old.Events.ReuseTimeChanged -= MarkRefresh;
			this.screen.Combatant.Events.Changed += CombatantChanged;
			this.MarkRefresh();
		}
		
		public override void Close(bool closeImmediately)
		{
			// Event handlers are removed before the boxes close.
			if(this.screen!=null && this.screen.Combatant!=null)
			{
				this.screen.Combatant.Events.Changed -= CombatantChanged;
				this.screen.Combatant.Events.ReuseTimeChanged -= MarkRefresh;
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately==true)
				{
					// Control is detached first, so the box no longer points back to this part,
					// and the field is cleared right away.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					// Exit closing info makes BoxClosed only clear the field, without opening the
					// other box.
					this.box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				if(closeImmediately==true)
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
		}
		
		/// <summary>
		/// This method is called when an event is fired.
		/// </summary>
		public virtual void CombatantChanged(Combatant c)
		{
			this.MarkRefresh();
		}

		public override void ResetSelection()
		{
			// Resets both indices and forgets all per-parent selections.
			this.typeSettings.CurrentIndex = 0;
			this.current2 = 0;
			lastTypeSelection.Clear();
		}
		
		public virtual void Show()
		{
			// Without remembered selection, each show starts at the first type and teleport with
			// no per-parent history.
			if(this.screen.RememberSelection==false)
			{
				this.typeSettings.CurrentIndex = 0;
				this.current2 = 0;
				this.lastTypeSelection.Clear();
			}
			// In UIBox type display the type box opens first; in other modes the teleport box
			// opens focused.
			if(MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.ShowTypes();
				if(this.startFocused==true && this.box2!=null)
				{
					this.box2.RequestFocus();
				}
				else if(this.box!=null)
				{
					this.box.RequestFocus();
				}
			}
			else
			{
				this.ShowTeleports(true);
			}
		}
		
		protected virtual void ShowTypes()
		{
			this.CreateTypeChoices();
			// Reuses an open box, so Same display can refill the instance passed over from box2; a
			// new box is created if it is closing or closed.
			if(this.box==null || this.box.IsClosingOrClosed==true)
			{
				this.box = this.uiBox.Create();
				if(this.box!=null)
				{
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if(this.box!=null)
			{
				// Keeps CurrentIndex at or below the last type button index.
				this.typeSettings.LimitIndex(this.typeChoice.Count-1);
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(this.useTypeTitle?this.screen.GetUserContent(this.typeTitle.GetContent()):null,this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				this.box.SetInputs<UIButtonInputContent>(this.typeChoice);
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				this.box.Open();
				// Called explicitly so the description and, in Multi display, the teleport box
				// match the starting selection.
				this.InputSelected(this.box,this.typeSettings.CurrentIndex);
			}
		}
		
		protected virtual void ShowTeleports(bool openFocused)
		{
			this.CreateTeleportChoices();
			if(this.box2==null || this.box2.IsClosingOrClosed==true)
			{
				this.box2 = this.uiBox2.Create();
				if(this.box2!=null)
				{
					this.box2.Control = this;
					this.box2.InPause = this.screen.pauseGame;
					// FocusOnOpen is only set on a newly created box; a reused box keeps its
					// setting.
					this.box2.FocusOnOpen = openFocused;
				}
			}
			if(this.box2!=null)
			{
				if(this.teleportChoice==null)
				{
					this.current2 = 0;
				}
				else
				{
					// current2 is kept within 0 and the last button index; for example, with 3
					// buttons a stored 7 becomes 2.
					ValueHelper.Limit(ref this.current2,0,this.teleportChoice.Count-1);
				}
				UIContent title = this.useTitle?this.screen.GetUserContent(this.title.GetContent()):null;
				UIContent message = this.screen.GetUserContent(this.message.GetContent());
				// Type placeholders in the title and message are filled from the current type; the
				// flag tells typeSettings whether types are merged.
				typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged==this.typeDisplay,title,message);
				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(title,message);
				this.box2.SetHeaderContent(this.headers.GetContent());
				this.teleportPortrait.SetBoxPortrait(this.box2,this.screen.Combatant);
				this.box2.SetInputs<UIButtonInputContent>(this.teleportChoice);
				this.box2.SelectInput(this.current2, false);
				if(MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					// In Tabs display the type buttons go on as tabs, with the tab selected at the
					// current type index.
					this.box2.SetTabButtons<UIButtonInputContent>(this.typeChoice);
					this.box2.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.box2.Open();
				// Syncs the description with the selected teleport after opening.
				this.InputSelected(this.box2,this.current2);
			}
		}

		public override void CombatantChoiceClosed(bool canceled)
		{
			// A refresh is marked after the combatant choice closes.
			this.MarkRefresh();
		}

		public virtual void QuestionClosed(bool accepted)
		{
			if(this.box2!=null)
			{
				// Focus returns to the teleport box whatever the answer was.
				this.box2.RequestFocus();
			}
			if(accepted==true)
			{
				// Uses the teleport at current2, set in InputAccepted before the question was
				// shown.
				this.teleports[this.current2].Use();
				if(this.closeAfter==true)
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
