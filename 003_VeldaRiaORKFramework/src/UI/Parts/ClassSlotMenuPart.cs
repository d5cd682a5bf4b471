/*
 * Lists a combatant's class slots in one UI box and the classes that fit the selected slot in a
 * second box, so the user can equip, unequip or drag classes between slots. Show builds the slot
 * list and opens the slot box, and selecting or accepting a slot then opens or refreshes the class
 * box according to the display mode. classSlots and typeChoice are parallel lists, and so are
 * classes and classChoice. A null entry in classSlots, or in classes, marks a back or unequip
 * button, and current and current2 index these lists. The part subscribes to the combatant's
 * ClassChangedSimple event in Show and ChangeCombatant, and unsubscribes in Close.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	[EditorSettingInfo("Class Slot", "Displays the class slots of a combatant.\n" +
		"The class slots a combatant can access are displayed, classes can be equipped at each class slot.")]
	public class ClassSlotMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxDrop, ISortableMenu
	{
		/// <summary>
		/// Returned by LimitAllowedUser; when set, CheckUserAllowed decides whether a combatant may
		/// use the screen, based on the slot settings below.
		/// </summary>
		[EditorHelp("Limit Allowed User", "Only combatants that have class slots available (based on this part's settings) can be users of this menu screen.")]
		[EditorLabel("Comparison part:\n" +
			"Current content: The selected class slot or it's class (if equipped).\n" +
			"Selected content: The selected class of the class box.")]
		public bool limitAllowedUser = false;

		/// <summary>
		/// When true, CreateTypeList and CheckUserAllowed ignore availableType and use either every
		/// defined class slot or the combatant's available slots.
		/// </summary>
		[EditorHelp("All Class Slots", "All class slots will be displayed.\nIf disabled, you have to select the class slots that will be displayed.",
			"")]
		[EditorFoldout("Available Class Slots", "Define which class slots will be displayed in this menu screen.")]
		public bool allTypes = true;
		/// <summary>
		/// Entries without a stored asset are skipped both by CheckUserAllowed and by
		/// CreateTypeList, so an unassigned entry adds no button.
		/// </summary>
		[EditorHelp("Class Slot", "Select the class slot that will be available.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Class Slot", "Adds a class slot that will be available.", "", "Remove", "Removes this class slot.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[]{"Class Slot", "Select the class slot that will be used.", ""})]
		[EditorCondition("allTypes", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<ClassSlotAsset>[] availableType;

		/// <summary>
		/// Unavailable slots listed this way still get buttons, but those buttons are inactive,
		/// because CreateTypeChoices only activates a slot button when slot.Available is true.
		/// </summary>
		[EditorHelp("Show All Slots", "Class slots not available to the combatant will be displayed (with inactive buttons).\n" +
			"If disabled, only the class slots available to the combatant will be displayed.",
			"")]
		public bool showEmptyTypes = false;

		/// <summary>
		/// Applied to classSlots as the last step of CreateTypeList, before any buttons are built,
		/// so button order follows this sorter.
		/// </summary>
		public TypeSorter typeSorter = new TypeSorter();

		/// <summary>
		/// In Same display mode, Show(MenuScreen) copies this selection into uiBox2, so both lists
		/// are shown with this layout.
		/// </summary>
		[EditorHelp("Class Slot Box", "Select the UI box used to display the class slots.\n" +
			"\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The class equipped on a slot will be available as selected data via the selected key 'action'.",
			"")]
		[EditorFoldout("Slot Box Settings", "Define the content and layout of the class slot box.")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// When set, accepting a slot unequips its class before the class box is handled, so in
		/// Multi mode the class list then shows the slot as empty.
		/// </summary>
		[EditorHelp("Accept Unequips", "Accepting/clicking on a class slot will unequip the currently equipped class.", "")]
		public bool acceptUnequipsSlot = false;

		[EditorSeparator]
		public MenuPortraitTypeSelection typePortrait = new MenuPortraitTypeSelection();

		/// <summary>
		/// Added to the slot list together with classSlots; accepting the slot-list entry whose
		/// classSlots value is null goes through Cancel, which closes the whole screen.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();


		[EditorHelp("Show Title", "Display a title in the name box of the used class slot UI box.", "")]
		[EditorSeparator]
		public bool useTypeTitle = false;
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


		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();

		[EditorFoldout("Slot Content Layout", "Define the layout of the class slot buttons.")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout typeContentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);

		/// <summary>
		/// Only used for slots with nothing equipped; equipped slots always use typeContentLayout.
		/// </summary>
		[EditorHelp("Use Empty Layout", "Use a separate content layout for empty class slots.\n" +
			"If disabled, empty class slots will use the slot content layout.", "")]
		[EditorFoldout("Empty Content Layout", "The empty content layout is used when a class slot isn't equipped with anything.")]
		public bool useEmptyLayout = false;
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout emptyTypeContentLayout;

		/// <summary>
		/// Only consulted when showEmptyTypes is also on, since unavailable slots are otherwise
		/// never listed.
		/// </summary>
		[EditorHelp("Use Unavailable Layout", "Use a separate content layout for unavailable class slots.\n" +
			"If disabled, unavailable class slots will use the slot content layout.", "")]
		[EditorFoldout("Unavailable Content Layout", "The unavailable content layout is used when a class slot isn't available for a combatant.")]
		[EditorCondition("showEmptyTypes", true)]
		public bool useUnavailableLayout = false;
		[EditorEndFoldout]
		[EditorCondition("useUnavailableLayout", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout unavailableTypeContentLayout;


		[EditorFoldout("Slot Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers slotHeaders = new Headers();


		/// <summary>
		/// Attached only to buttons of slots with an equipped class, using that class's drag
		/// wrapper; empty slots have nothing to drag.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Class slots can be unequipped by dragging or click-dragging.", "")]
		public DragSettings dragSlot = new DragSettings();

		/// <summary>
		/// When set, an empty slot button gets its ClassSlotSetting as tooltip; equipped slot
		/// buttons are not affected by this flag.
		/// </summary>
		[EditorHelp("Empty Slot Tooltip", "A tooltip HUD can be displayed for the class slot when the mouse position is over an empty class slot.", "")]
		[EditorEndFoldout(2)]
		public bool enableEmptySlotTooltip = false;


		/// <summary>
		/// When false, accepting a slot never opens the class box, and closing the slot box in One
		/// mode does not open it either.
		/// </summary>
		[EditorHelp("Show Class Box", "A class selection box is displayed.\n" +
			"If disabled, no class selection box is displayed.", "")]
		[EditorFoldout("Class Box Settings", "Define the content and layout of the class box.")]
		public bool showClassBox = true;
		/// <summary>
		/// The mode is read in InputAccepted, Cancel, BoxClosed, InputSelected, FocusGained and
		/// DropReceived to decide which box opens, closes or gets focus.
		/// </summary>
		[EditorHelp("Display Slot>Class", "Select the box display mode:\n" +
			"- Same: Class slots and classes use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. Class slots and classes use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. Class slots and classes use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the classes will only be displayed when a type was selected.", "")]
		[EditorCondition("showClassBox", true)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;

		[EditorHelp("Class Box", "Select the UI box used to display the classes.\n" +
			"If 'Same' box display is selected, this box will also display the class slots.\n" +
			"\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The class of an input button will be available as selected data via the selected key 'action'.",
			"")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();

		/// <summary>
		/// With this on, classes the combatant can't use on the slot stay in the list but their
		/// buttons are inactive; with it off they are removed.
		/// </summary>
		[EditorHelp("All Classes", "All classes available to the combatant that can be equipped on the class slot will be displayed.\n" +
			"Not equipable classes will be inactive.\n" +
			"If disabled, only classes that can be equipped on the class slot will be displayed.", "")]
		[EditorSeparator]
		public bool allClasses = false;

		/// <summary>
		/// The equipped class is only listed when this is set; its position is stored in
		/// equippedIndex, and accepting that entry unequips instead of re-equipping.
		/// </summary>
		[EditorHelp("Add Equipped", "Add the currently equipped class.\n" +
			"The button will be inactive if the slot doesn't allow unequipping.")]
		public bool addEquipped = false;
		[EditorHelp("Highlight Equipped Input", "Highlight the equipped class's input with a defined color.")]
		[EditorCondition("addEquipped", true)]
		public bool highlightEquippedInput = false;
		[EditorHelp("Color", "Select the color used to highlight the equipped class's input.")]
		[EditorIndent]
		[EditorCondition("highlightEquippedInput", true)]
		[EditorEndCondition(2)]
		public Color equippedHighlightColor = Color.white;

		/// <summary>
		/// Both flags make InputAccepted call Cancel after the change, which returns to the slot
		/// list in the way the display mode defines.
		/// </summary>
		[EditorHelp("Back on Equip", "Equipping a class will return to the class slot box.")]
		[EditorSeparator]
		public bool equipBack = true;
		[EditorHelp("Back on Unequip", "Unequipping a class will return to the class slot box.")]
		public bool unequipBack = true;

		[EditorSeparator]
		public MenuPortraitTypeSelection classPortrait = new MenuPortraitTypeSelection();
		
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();

		/// <summary>
		/// The unequip button is built by GetUnequipButton, and its entry in classes is null, so
		/// InputAccepted recognises it through unequipButtonIndex.
		/// </summary>
		[EditorSeparator]
		public AddUnequipButton unequipButton = new AddUnequipButton();

		/// <summary>
		/// Makes GetUnequipButton return null, so no button is added, unless the selected slot has
		/// a class equipped and its settings allow unequipping.
		/// </summary>
		[EditorHelp("Only If Allowed", "The unequip button is only added if unequipping is allowed on the class slot.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool unequipOnlyAllowed = false;
		/// <summary>
		/// Chooses which of the two ordering branches CreateClassChoices uses when it places the
		/// back and unequip buttons.
		/// </summary>
		[EditorHelp("Unequip First", "If both 'Back' and 'Unequip' are displayed first or last in the list, the 'Unequip' button will be added before the 'Back' button.\n" +
			"If disabled, the 'Back' button will be before the 'Unequip' button.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool unequipBeforeBack = false;

		[EditorHelp("Show Title", "Display a title in the name box of the used class UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Class Slot:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Class Slot:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// New classes are those whose IsNewContent is true; they get newContentLayout instead of
		/// contentLayout.
		/// </summary>
		[EditorHelp("Mark New Classes", "Use a different content layout for new classes.", "")]
		[EditorSeparator]
		public bool useNewContentLayout = false;

		[EditorFoldout("Class Content Layout", "Define the layout of the class buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorEndFoldout]
		[EditorFoldout("New Class Content Layout", "Define the layout of the new class buttons.", "")]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);


		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();


		/// <summary>
		/// Its enableTooltip flag is also passed to every PreviewSelection that ShowPreview
		/// creates.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Classes can be equipped using dragging or click-dragging.", "")]
		[EditorEndFoldout(2)]
		public DragSettings dragClass = new DragSettings();

		/// <summary>
		/// box holds the slot box and box2 the class box; each is null while closed. In Same mode
		/// one box instance is moved between the two fields.
		/// </summary>
		protected IUIBox box = null;
		protected IUIBox box2 = null;

		/// <summary>
		/// typeChoice is index-matched with classSlots, and classChoice is index-matched with
		/// classes.
		/// </summary>
		protected System.Collections.Generic.List<UIButtonInputContent> typeChoice = null;
		protected System.Collections.Generic.List<ClassSlotSetting> classSlots = null;
		protected System.Collections.Generic.List<UIButtonInputContent> classChoice = null;
		protected System.Collections.Generic.List<ClassShortcut> classes = null;
		/// <summary>
		/// current indexes typeChoice and classSlots; current2 indexes classChoice and classes.
		/// Both are clamped when their box is rebuilt.
		/// </summary>
		protected int current = 0;
		protected int current2 = 0;
		/// <summary>
		/// Set by SortContent and cleared by SortingChanged; while set, CreateClassChoices sorts
		/// with it instead of going through screen.Sort with contentSorter.
		/// </summary>
		protected AdvancedContentSorter overrideSort = null;

		/// <summary>
		/// Reset by CreateClassChoices and set whenever GetUnequipButton creates a button.
		/// </summary>
		protected bool unequipAdded = false;
		/// <summary>
		/// Both are -1 when absent. They are shifted whenever a button is inserted at the front of
		/// classChoice, so they keep pointing at the right entries.
		/// </summary>
		protected int equippedIndex = -1;
		protected int unequipButtonIndex = -1;


		public override bool LimitAllowedUser
		{
			get
			{
				return this.limitAllowedUser;
			}
		}

		/// <summary>
		/// Without allTypes, this returns true at the first configured slot that is available, or
		/// at the first configured asset at all when showEmptyTypes is set. An empty or fully
		/// unassigned array gives false.
		/// </summary>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			if (this.allTypes)
			{
				return combatant.Class.HasAvailableSlots();
			}
			else
			{
				for (int i = 0; i < this.availableType.Length; i++)
				{
					if (this.availableType[i].StoredAsset != null)
					{
						ClassSlot slot = combatant.Class.GetSlot(this.availableType[i].StoredAsset.Settings);
						if (this.showEmptyTypes || (slot != null && slot.Available))
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Compares the Type object of ClassSlotAsset with value, so this is true only when value
		/// is that Type itself, not an instance of it.
		/// </summary>
		public override bool IsType(object value)
		{
			return typeof(ClassSlotAsset).Equals(value);
		}

		public override MenuTargetRange TargetRange
		{
			get
			{
				return MenuTargetRange.User;
			}
		}

		public override bool IsOpened
		{
			get
			{
				return (this.box != null && this.box.IsOpen) || (this.box2 != null && this.box2.IsOpen);
			}
		}

		/// <summary>
		/// Both fields are cleared only in BoxClosed or on an immediate Close, so an animated close
		/// counts as closed once the box reports back.
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				return this.box == null && this.box2 == null;
			}
		}

		/// <summary>
		/// Setting forwards the flag to whichever boxes exist; getting only reports whether either
		/// box is open.
		/// </summary>
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
				if (this.box2 != null)
				{
					this.box2.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// This and the other Tick callbacks return false and add no per-frame handling for the
		/// boxes.
		/// </summary>
		public virtual bool Tick(IUIBox origin)
		{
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

		public virtual void BoxOpened(IUIBox origin)
		{

		}

		/// <summary>
		/// The event is removed first, so a class change during the closing animation does not mark
		/// this part for refresh. On a non-immediate close the fields stay set until BoxClosed
		/// receives the Exit closing info.
		/// </summary>
		public override void Close(bool closeImmediately)
		{
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.ClassChangedSimple -= MarkRefresh;
			}
			if (UIBoxSetting.IsActive(this.box))
			{
				if (closeImmediately == true)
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
				if (closeImmediately == true)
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
		/// An Exit close only clears the field. Any other close in One mode swaps boxes: closing
		/// the slot box opens the class box focused, and closing the class box reopens the slot
		/// list.
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (this.box == origin)
				{
					this.box = null;
				}
				else
				if (this.box2 == origin)
				{
					this.box2 = null;
				}
			}
			else
			if (this.box == origin)
			{
				this.box = null;
				if (this.showClassBox == true && MenuBoxDisplay.One == this.display)
				{
					ShowClasses(true);
				}
			}
			else
			if (this.box2 == origin)
			{
				this.box2 = null;
				if (MenuBoxDisplay.One == this.display)
				{
					ShowTypes();
				}
			}
		}

		/// <summary>
		/// When the slot box gains focus in Sequence mode, the class box is closed. When the class
		/// box gains focus with a valid selection, the description, new-content marks and preview
		/// are refreshed.
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
			if (this.box == origin)
			{
				if (UIBoxSetting.IsActive(this.box))
				{
					ShowDescription(origin);
					if (UIBoxSetting.IsActive(this.box2) && MenuBoxDisplay.Sequence == this.display)
					{
						this.box2.Close();
					}
				}
			}
			else
			if (this.box2 == origin)
			{
				if (UIBoxSetting.IsActive(this.box2))
				{
					if (this.classChoice != null && this.current2 >= 0 && this.current2 < this.classChoice.Count)
					{
						ShowDescription(origin);
						UnmarkView();
						UnmarkSelection();
						ShowPreview();
					}
				}
			}
		}

		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// The slot box is preferred; the class box only gets focus when no slot box exists.
		/// </summary>
		public override bool FocusFirst()
		{
			if (this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			if (this.box2 != null)
			{
				this.box2.RequestFocus();
				return true;
			}
			return false;
		}

		public override bool IsFocused()
		{
			return (this.box != null && this.box.IsFocused)
				|| (this.box2 != null && this.box2.IsFocused);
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

		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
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
		/// The cancel sound is played from the box that was canceled, before Cancel changes which
		/// boxes exist.
		/// </summary>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			Cancel(origin);
		}

		/// <summary>
		/// Cancel on the slot box closes the screen. On the class box, Same hands the single box
		/// back to the box field and refills it with slots. One closes box2, which BoxClosed then
		/// turns into reopening the slot list. Multi only moves focus and leaves the class list
		/// visible. Sequence closes and refocuses.
		/// </summary>
		protected void Cancel(IUIBox origin)
		{
			if (this.box == origin)
			{
				// close on back button
				this.screen.Close();
			}
			else
			if (this.box2 == origin)
			{
				if (this.display == MenuBoxDisplay.Same)
				{
					this.box = this.box2;
					this.box2 = null;
					ShowTypes();
				}
				else if (MenuBoxDisplay.One == this.display)
				{
					this.box2.Close();
				}
				else if (MenuBoxDisplay.Multi == this.display)
				{
					this.box.RequestFocus();
				}
				else if (MenuBoxDisplay.Sequence == this.display)
				{
					this.box2.Close();
					this.box.RequestFocus();
				}
			}
		}

		/// <summary>
		/// For the slot box, a changed index first goes through InputSelected, so description and
		/// class list match the new slot before it is handled. A null classSlots entry is the back
		/// button.
		/// </summary>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				if (this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
				{
					if (this.current != index)
					{
						InputSelected(origin, index);
					}
					this.current = index;
					if (this.classSlots[this.current] == null)
					{
						Cancel(this.box);
					}
					else
					{
						if (this.acceptUnequipsSlot == true)
						{
							this.screen.Combatant.Class.UnequipAccess(this.classSlots[this.current]);
						}

						if (this.showClassBox == true)
						{
							// In Same mode the open box moves into box2, and ShowClasses refills
							// it in place, because it only creates a box when box2 is null or
							// closing. In One mode closing the box leads to BoxClosed opening the
							// class box.
							if (this.display == MenuBoxDisplay.Same)
							{
								this.box2 = this.box;
								this.box = null;
								ShowClasses(true);
							}
							else if (MenuBoxDisplay.One == this.display)
							{
								this.box.Close();
							}
							else if (MenuBoxDisplay.Multi == this.display)
							{
								this.box2.RequestFocus();
							}
							else if (MenuBoxDisplay.Sequence == this.display)
							{
								ShowClasses(true);
							}
						}
					}
				}
			}
			else
			if (this.box2 == origin)
			{
				// For the class box, a null classes entry is either the unequip button, matched by
				// unequipButtonIndex, or the back button. The equipped entry unequips; any other
				// class is equipped on the selected slot.
				if (this.classChoice != null && index >= 0 && index < this.classChoice.Count)
				{
					this.current2 = index;
					if (this.classes[this.current2] == null)
					{
						if (this.unequipButtonIndex == this.current2)
						{
							this.screen.Combatant.Class.UnequipAccess(this.classSlots[this.current]);

							if (this.unequipBack == true)
							{
								Cancel(origin);
							}
						}
						else
						{
							Cancel(origin);
						}
					}
					else
					{
						if (this.classSlots[this.current] != null)
						{
							if (this.equippedIndex == this.current2)
							{
								this.screen.Combatant.Class.UnequipAccess(this.classSlots[this.current]);

								if (this.unequipBack == true)
								{
									Cancel(origin);
								}
							}
							else
							{
								this.screen.Combatant.Class.EquipAccess(this.classSlots[this.current], this.classes[this.current2].Settings);

								if (this.equipBack == true)
								{
									Cancel(origin);
								}
							}
						}
						else
						{
							Cancel(origin);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Slot box selections are handled even when unfocused, for example the call at the end of
		/// ShowTypes, so the class box in Multi mode follows the slot. Class box selections only
		/// count while it has focus.
		/// </summary>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (origin.IsFocused == true || this.box == origin)
			{
				if (this.box == origin)
				{
					this.current = index;
					if (origin.IsFocused)
					{
						ORK.Game.Previews.Preview = null;
						ShowDescription(origin);
					}

					if (this.showClassBox == true)
					{
						if (MenuBoxDisplay.Multi == this.display)
						{
							// Multi keeps the class box in step with every slot selection without
							// taking focus; Sequence only refreshes it when it is already open.
							ShowClasses(false);
						}
						else if (MenuBoxDisplay.Sequence == this.display)
						{
							if (UIBoxSetting.IsActive(this.box2))
							{
								ShowClasses(false);
							}
						}
					}
				}
				else
				if (this.box2 == origin)
				{
					this.current2 = index;
					if (origin.IsFocused)
					{
						ShowDescription(origin);
						UnmarkSelection();
						ShowPreview();
					}
				}
			}
		}

		/// <summary>
		/// With a valid slot selected, the unequip entry and an active equipped entry preview the
		/// slot with no class, which is the result of unequipping. A class entry previews the slot
		/// with that class. The back entry clears the preview. Without a valid slot, the class
		/// alone is previewed.
		/// </summary>
		protected virtual void ShowPreview()
		{
			if (this.classChoice != null
				&& this.current2 >= 0 && this.current2 < this.classChoice.Count)
			{
				if (this.current >= 0 && this.current < this.typeChoice.Count)
				{
					if (this.unequipButtonIndex == this.current2
						|| (this.equippedIndex == this.current2 && this.classChoice[current2].IsActive))
					{
						ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, 
							new ClassSlotWrapperShortcut(this.classSlots[this.current], null),
							this.dragClass.enableTooltip, this.box2);
					}
					else if (this.classes[this.current2] != null)
					{
						ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, 
							new ClassSlotWrapperShortcut(this.classSlots[this.current], this.classes[this.current2]), 
							this.dragClass.enableTooltip, this.box2);
					}
					else
					{
						ORK.Game.Previews.Preview = null;
					}
				}
				else
				{
					ORK.Game.Previews.Preview = new PreviewSelection(this.screen.Combatant, null, 
						this.classes[this.current2], this.dragClass.enableTooltip, this.box2);
				}
			}
			else
			{
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Only drags of this screen's combatant's own class, or of a class slot wrapper, are
		/// taken. A drop on a slot equips the dragged class there, and a drop on the class box
		/// unequips the dragged class.
		/// </summary>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			if (drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dragWrapper = (drag.Content as DragShortcutWrapper);
				if (dragWrapper.User == this.screen.Combatant
					&& (dragWrapper.Shortcut is ClassShortcut || dragWrapper.Shortcut is ClassSlotWrapperShortcut))
				{
					ClassShortcut classShortcut = null;
					if (dragWrapper.Shortcut is ClassShortcut)
					{
						classShortcut = (ClassShortcut)dragWrapper.Shortcut;
					}
					else if (dragWrapper.Shortcut is ClassSlotWrapperShortcut)
					{
						classShortcut = ((ClassSlotWrapperShortcut)dragWrapper.Shortcut).Class;
					}

					if (this.box == origin && index >= 0 && index < this.classSlots.Count && this.classSlots[index] != null)
					{
						// A class dragged from slot A onto slot B is first unequipped from A. The
						// equip below only runs if IsEquippedOn is then null, so when the unequip
						// fails nothing is equipped and false is returned.
						if (classShortcut.IsEquippedOn != null)
						{
							dragWrapper.User.Class.UnequipAccess(classShortcut.Settings);
						}
						if (classShortcut.IsEquippedOn == null
							&& this.screen.Combatant.Class.EquipAccess(this.classSlots[index], classShortcut.Settings) == true)
						{
							this.box.SelectedIndex = index;
							this.current = index;

							// In Sequence mode the class list of the previous slot would be stale,
							// so it is closed and focus goes to the slot box.
							if (MenuBoxDisplay.Sequence == this.display && this.box2 != null)
							{
								this.box2.Close();
							}

							this.box.RequestFocus();

							return true;
						}
					}
					else if (this.box2 == origin && dragWrapper.User != null)
					{
						dragWrapper.User.Class.UnequipAccess(classShortcut.Settings);

						return true;
					}
				}
			}
			return false;
		}

		public override void SortingChanged()
		{
			this.overrideSort = null;
		}

		/// <summary>
		/// The stored sorter is used by the next CreateClassChoices, which takes it before the
		/// screen's own sort.
		/// </summary>
		public virtual void SortContent(AdvancedContentSorter sorter)
		{
			this.overrideSort = sorter;
			RefreshMode();
		}

		/// <summary>
		/// Builds classSlots only from slot settings; the ClassSlot instances are looked up again
		/// wherever needed. The list comes from every defined slot, from the combatant's available
		/// slots, or from the configured assets, and is then sorted.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			if (this.allTypes)
			{
				if (this.showEmptyTypes)
				{
					this.classSlots = new System.Collections.Generic.List<ClassSlotSetting>();
					for (int i = 0; i < ORK.ClassSlots.Count; i++)
					{
						this.classSlots.Add(ORK.ClassSlots.Get(i));
					}
				}
				else
				{
					this.classSlots = new System.Collections.Generic.List<ClassSlotSetting>();
					System.Collections.Generic.List<ClassSlot> list = this.screen.Combatant.Class.GetAvailableSlots();
					for (int i = 0; i < list.Count; i++)
					{
						this.classSlots.Add(list[i].Settings);
					}
				}
			}
			else
			{
				this.classSlots = new System.Collections.Generic.List<ClassSlotSetting>();
				for (int i = 0; i < this.availableType.Length; i++)
				{
					if (this.availableType[i].StoredAsset != null)
					{
						ClassSlot slot = this.screen.Combatant.Class.GetSlot(this.availableType[i].StoredAsset.Settings);
						if (this.showEmptyTypes || (slot != null && slot.Available))
						{
							this.classSlots.Add(slot.Settings);
						}
					}
				}
			}

			this.typeSorter.Sort(ref this.classSlots);
		}

		/// <summary>
		/// With no combatant the list stays empty. Hidden slots are skipped, and each slot button
		/// takes its content from the equipped class or from the slot's empty or unavailable
		/// content.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			this.typeChoice = new System.Collections.Generic.List<UIButtonInputContent>();
			if (this.screen.Combatant != null)
			{
				CreateTypeList();
				for (int i = 0; i < this.classSlots.Count; i++)
				{
					// Hidden slots get no button and are removed from classSlots, so typeChoice
					// indexes and classSlots indexes stay matched.
					if (this.classSlots[i].hidden == false)
					{
						ClassSlot slot = this.screen.Combatant.Class.GetSlot(this.classSlots[i]);
						UIButtonInputContent button = null;
						if (slot.Equipped == true)
						{
							DragShortcutWrapper dragClass = slot.Class.GetDrag(this.screen.Combatant, slot);
							button = this.typeContentLayout.GetContent(this.classSlots[i], slot.Class, this.screen.Combatant, dragClass);
							dragSlot.Use(button, dragClass);
							button.SchematicContext = slot.Class;

							this.typePortrait.SetButtonPortrait(button, slot.Class, this.screen.Combatant);
						}
						else
						{
							// Layout priority for slots with nothing equipped: the unavailable
							// layout when it applies, then the empty layout, then the normal slot
							// layout with the slot's empty content.
							if (this.showEmptyTypes && this.useUnavailableLayout && slot.Available == false)
							{
								button = this.unavailableTypeContentLayout.GetContent(this.classSlots[i], this.classSlots[i].unavailableContent);
							}
							else if (this.useEmptyLayout == true)
							{
								button = this.emptyTypeContentLayout.GetContent(this.classSlots[i], this.classSlots[i].emptyContent);
							}
							else
							{
								button = this.typeContentLayout.GetContent(this.classSlots[i], this.classSlots[i].emptyContent);
							}
							if (this.enableEmptySlotTooltip)
							{
								button.Tooltip = this.classSlots[i];
							}
						}
						// A status effect that blocks class slot changes deactivates every slot
						// button, equipped or not.
						button.IsActive = slot.Available
							&& this.screen.Combatant.Status.Effects.BlockClassSlotChange == false;

						this.typeChoice.Add(button);
					}
					else
					{
						this.classSlots.RemoveAt(i--);
					}
				}
				this.typeBackButton.AddButton<ClassSlotSetting>(this.typeChoice, this.classSlots);
			}
		}

		/// <summary>
		/// Resets classes, classChoice and both indexes on each call. Without a valid slot, such as
		/// when the back entry is selected, an empty list is still made if a back or unequip button
		/// is configured, so those buttons can show.
		/// </summary>
		protected virtual void CreateClassChoices()
		{
			this.classes = null;
			this.classChoice = new System.Collections.Generic.List<UIButtonInputContent>();
			this.unequipAdded = false;
			this.equippedIndex = -1;
			this.unequipButtonIndex = -1;
			if (this.screen.Combatant != null)
			{
				ClassSlot slot = null;
				if (this.current >= 0 && this.current < this.classSlots.Count
					&& this.classSlots[this.current] != null)
				{
					slot = this.screen.Combatant.Class.GetSlot(this.classSlots[this.current]);
					this.classes = this.screen.Combatant.Class.GetClassesByClassSlot(this.classSlots[this.current]);
				}
				else if (this.backButton.None == false || this.unequipButton.None == false)
				{
					this.classes = new System.Collections.Generic.List<ClassShortcut>();
				}
				if (this.classes != null)
				{
					if (this.overrideSort != null)
					{
						this.overrideSort.Sort(this.screen.Combatant, ref this.classes);
					}
					else
					{
						this.screen.Sort(this.contentSorter, ref this.classes);
					}

					for (int i = 0; i < this.classes.Count; i++)
					{
						// The equipped class is kept only with addEquipped. Others are kept when
						// allClasses is set or they are usable. Removing rejected entries keeps
						// classes and classChoice aligned.
						bool isEquipped = (slot != null && slot.IsEquipped(this.classes[i]));
						if (this.classes[i] != null
							&& (isEquipped == true
								? this.addEquipped
								: (this.allClasses || this.classes[i].CanUse(this.screen.Combatant, false, true))))
						{
							DragShortcutWrapper dragClass = this.classes[i].GetDrag(this.screen.Combatant, slot);
							UIButtonInputContent button = ((this.useNewContentLayout && this.classes[i].IsNewContent)
								? this.newContentLayout.GetContent(this.classes[i], 
									this.screen.Combatant, dragClass)
								: this.contentLayout.GetContent(this.classes[i], 
									this.screen.Combatant, dragClass));
							this.dragClass.Use(button, dragClass);
							button.SchematicContext = this.classes[i];
							if (isEquipped == true)
							{
								// The equipped entry is active only when slot changes aren't
								// blocked and the slot's settings allow unequipping.
								button.IsActive = this.screen.Combatant.Status.Effects.BlockClassSlotChange == false 
									&& slot.Settings.allowUnequip == true;
								button.HighlightColor = this.equippedHighlightColor;
								this.equippedIndex = i;
							}
							else
							{
								button.IsActive = this.screen.Combatant.Status.Effects.BlockClassSlotChange == false 
									&& (this.allClasses == false || this.classes[i].CanUse(this.screen.Combatant, false, true));
							}
							this.classPortrait.SetButtonPortrait(button, this.classes[i], this.screen.Combatant);

							this.classChoice.Add(button);
						}
						else
						{
							this.classes.RemoveAt(i--);
						}
					}
					// Unequip-before-back ordering. Example: classes [A, B] with B equipped
					// (equippedIndex 1) and both buttons first. Back is inserted at 0, giving
					// [Back, A, B] and equippedIndex 2. Then unequip is inserted at 0, giving
					// [Unequip, Back, A, B] with unequipButtonIndex 0 and equippedIndex 3.
					if (this.unequipBeforeBack == true)
					{
						if (this.backButton.First == true)
						{
							this.classChoice.Insert(0, this.backButton.GetButton());
							this.classes.Insert(0, null);
							if (this.equippedIndex >= 0)
							{
								this.equippedIndex++;
							}
						}
						if (this.unequipButton.UnequipFirst == true)
						{
							var button = GetUnequipButton();
							if (button != null)
							{
								this.classChoice.Insert(0, button);
								this.classes.Insert(0, null);
								this.unequipButtonIndex = 0;
								if (this.equippedIndex >= 0)
								{
									this.equippedIndex++;
								}
							}
						}
						if (this.unequipButton.UnequipLast == true)
						{
							var button = GetUnequipButton();
							if (button != null)
							{
								this.classChoice.Add(button);
								this.classes.Add(null);
								this.unequipButtonIndex = this.classes.Count - 1;
							}
						}
						if (this.backButton.Last == true)
						{
							this.classChoice.Add(this.backButton.GetButton());
							this.classes.Add(null);
						}
					}
					else
					{
						// Back-before-unequip ordering. With [A, B] and B equipped: unequip at 0
						// gives [Unequip, A, B], unequipButtonIndex 0 and equippedIndex 2. A front
						// back button then gives [Back, Unequip, A, B], and both indexes move to 1
						// and 3.
						if (this.unequipButton.UnequipFirst == true)
						{
							var button = GetUnequipButton();
							if (button != null)
							{
								this.classChoice.Insert(0, button);
								this.classes.Insert(0, null);
								this.unequipButtonIndex = 0;
								if (this.equippedIndex >= 0)
								{
									this.equippedIndex++;
								}
							}
						}
						// AddButton is handed both lists, so it is expected to keep them aligned.
						// A front insert it makes moves the equipped and unequip entries down one
						// place, so both indexes are adjusted after it.
						this.backButton.AddButton<ClassShortcut>(this.classChoice, this.classes);
						if (this.backButton.First == true)
						{
							if (this.unequipButtonIndex >= 0)
							{
								this.unequipButtonIndex++;
							}
							if (this.equippedIndex >= 0)
							{
								this.equippedIndex++;
							}
						}
						// Appended after any trailing back button, so in this branch a last
						// unequip button follows the back button.
						if (this.unequipButton.UnequipLast == true)
						{
							var button = GetUnequipButton();
							if (button != null)
							{
								this.classChoice.Add(button);
								this.classes.Add(null);
								this.unequipButtonIndex = this.classes.Count - 1;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when there are no slots, or when unequipOnlyAllowed is set and the selected
		/// slot can't be unequipped. Otherwise a button is returned, possibly inactive.
		/// </summary>
		protected virtual UIButtonInputContent GetUnequipButton()
		{
			if (this.classSlots.Count > 0)
			{
				ClassSlot slot = this.screen.Combatant.Class.GetSlot(this.classSlots[this.current]);
				if (this.unequipOnlyAllowed == false
					|| (slot != null && slot.Equipped == true && slot.Settings.allowUnequip == true))
				{
					this.unequipAdded = true;
					UIButtonInputContent button = this.unequipButton.GetButton();
					// This checks the same BlockClassSlotChange flag checked by the other class
					// buttons.
					button.IsActive = slot != null && this.current >= 0 && this.current < this.classSlots.Count
						&& this.classSlots[this.current] != null && this.screen.Combatant.Status.Effects.BlockClassSlotChange == false
						&& slot.Available == true && slot.Equipped == true && slot.Settings.allowUnequip == true;

					return button;
				}
			}
			return null;
		}

		/// <summary>
		/// Gives the equipped class when there is one, otherwise the slot's settings. A null entry
		/// such as the back button gives null.
		/// </summary>
		protected virtual IContent GetSlotContent(int index)
		{
			if (this.classSlots[index] != null)
			{
				ClassSlot slot = this.screen.Combatant.Class.GetSlot(this.classSlots[index]);
				if (slot != null)
				{
					if (slot.Equipped == true)
					{
						return slot.Class;
					}
					return slot.Settings;
				}
			}
			return null;
		}

		/// <summary>
		/// ShowComparison runs after every description update, for either box and even when the
		/// description is cleared.
		/// </summary>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if (this.box == origin)
			{
				if (this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.current], 
						GetSlotContent(this.current), this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.box2 == origin)
			{
				if (this.classChoice != null && this.current2 >= 0 && this.current2 < this.classChoice.Count)
				{
					this.screen.ShowDescription(this.classChoice[this.current2],
						this.classes[this.current2], this.box2);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			ShowComparison();
		}

		public override bool ShowFirstDescription()
		{
			if (this.box != null && this.box.IsFocused && this.typeChoice != null
				&& this.current >= 0 && this.current < this.typeChoice.Count)
			{
				ShowDescription(this.box);
				return true;
			}
			else if (this.box2 != null && this.box2.IsFocused && this.classChoice != null
				&& this.current2 >= 0 && this.current2 < this.classChoice.Count)
			{
				ShowDescription(this.box2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Current content is the empty slot itself, or the drag wrapper of its equipped class.
		/// Selected content is the highlighted class of an open class box; the back and unequip
		/// entries give null.
		/// </summary>
		protected virtual void ShowComparison()
		{
			IContent currentContent = null;
			IContent selectedContent = null;
			if (this.classSlots != null
				&& this.current >= 0 && this.current < this.classSlots.Count)
			{
				ClassSlot slot = this.screen.Combatant.Class.GetSlot(this.classSlots[this.current]);
				currentContent = (slot == null || slot.Equipped == false
					? (IContent)slot
					: slot.Class.GetDrag(this.screen.Combatant));
			}

			if (UIBoxSetting.IsActive(this.box2)
				&& this.classes != null
				&& this.current2 >= 0 && this.current2 < this.classes.Count)
			{
				selectedContent = (this.classes[this.current2] != null)
					? this.classes[this.current2].GetDrag(this.screen.Combatant)
					: null;
			}

			this.screen.ShowComparison(currentContent, selectedContent);
		}

		/// <summary>
		/// Only boxes that are open are rebuilt. The class box is rebuilt without requesting focus.
		/// </summary>
		public override void Refresh()
		{
			this.markRefresh = false;
			if (UIBoxSetting.IsActive(this.box))
			{
				ShowTypes();
			}
			if (UIBoxSetting.IsActive(this.box2))
			{
				ShowClasses(false);
			}
		}

		/// <summary>
		/// Same mode replaces uiBox2 with uiBox, so the class list reuses the slot box layout. The
		/// event subscription made here is removed again in Close.
		/// </summary>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			CreateTypeList();
			if (this.display == MenuBoxDisplay.Same)
			{
				this.uiBox2 = this.uiBox;
			}
			this.screen.Combatant.Events.ClassChangedSimple += MarkRefresh;
			Show();
		}

		/// <summary>
		/// Moves the event subscription to the new combatant and marks the part for refresh.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			old.Events.ClassChangedSimple -= MarkRefresh;
			this.screen.Combatant.Events.ClassChangedSimple += MarkRefresh;

			MarkRefresh();
		}

		public override void ResetSelection()
		{
			this.current = 0;
			this.current2 = 0;
		}

		/// <summary>
		/// blockMarkRefresh is held true while the slot list is built and opened, and reset
		/// afterwards. Without RememberSelection both lists start at their first entry.
		/// </summary>
		public virtual void Show()
		{
			this.blockMarkRefresh = true;
			if (this.screen.RememberSelection == false)
			{
				this.current = 0;
				this.current2 = 0;
			}
			ShowTypes();
			this.blockMarkRefresh = false;
		}

		/// <summary>
		/// Buttons are rebuilt on every call; the box is reused unless it is missing or closing.
		/// Clamping keeps current inside the new list, for example 7 becomes 4 with five buttons.
		/// </summary>
		protected void ShowTypes()
		{
			CreateTypeChoices();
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
				ValueHelper.Limit(ref this.current, 0, this.typeChoice.Count - 1);
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(this.useTypeTitle
					? this.screen.GetUserContent(this.typeTitle.GetContent()) : null,
						this.screen.GetUserContent(this.typeMessage.GetContent()));

				this.box.SetHeaderContent(this.slotHeaders.GetContent());
				
				this.typePortrait.SetBoxPortrait(this.box, this.screen.Combatant);
				this.box.SetInputs(this.typeChoice);
				this.box.SelectInput(this.current, false);
				this.box.Open();

				// The closing InputSelected call updates the description, and in Multi or Sequence
				// mode the class box, for the restored selection.
				InputSelected(this.box, this.current);
			}
		}

		/// <summary>
		/// FocusOnOpen only applies when a new box is created; a reused box keeps its focus state.
		/// </summary>
		protected void ShowClasses(bool openFocused)
		{
			CreateClassChoices();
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
				if (this.classChoice == null)
				{
					this.current2 = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.current2, 0, this.classChoice.Count - 1);
				}

				UIContent title = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
				UIContent message = this.screen.GetUserContent(this.message.GetContent());
				// Title and message are filled from the selected slot's settings, or from null
				// when no valid slot is selected, such as on the back entry.
				if (this.typeChoice != null && this.current >= 0 && this.current < this.typeChoice.Count
					&& this.classSlots[this.current] != null)
				{
					if (this.useTitle == true)
					{
						title.ReplaceContent(this.classSlots[this.current]);
					}
					message.ReplaceContent(this.classSlots[this.current]);
				}
				else
				{
					if (this.useTitle == true)
					{
						title.ReplaceContent(null);
					}
					message.ReplaceContent(null);
				}

				this.box2.SchematicContext = this.screen.Combatant;
				this.box2.SetContent(title, message);
				this.box2.SetHeaderContent(this.headers.GetContent());
				
				this.classPortrait.SetBoxPortrait(this.box2, this.screen.Combatant);
				this.box2.SetInputs(this.classChoice);
				this.box2.SelectInput(this.current2, false);
				this.box2.Open();

				if (this.box2.IsFocused == true)
				{
					UnmarkView();
				}
				InputSelected(this.box2, this.current2);
			}
		}

		/// <summary>
		/// After a combatant choice closes, the part is marked for refresh and focus returns to the
		/// class box if it exists.
		/// </summary>
		public override void CombatantChoiceClosed(bool canceled)
		{
			MarkRefresh();

			if (this.box2 != null)
			{
				this.box2.RequestFocus();
			}
		}

		/// <summary>
		/// When the class new-content marking clears on view, every listed class is unmarked once
		/// the class list is shown focused or gains focus.
		/// </summary>
		protected void UnmarkView()
		{
			if (MarkNewContent.Class.IsUnmarkView == true)
			{
				for (int i = 0; i < this.classes.Count; i++)
				{
					if (this.classes[i] != null)
					{
						MarkNewContent.Class.UnmarkView(this.classes[i], null);
					}
				}
			}
		}

		/// <summary>
		/// When unmarking the selected class changes its state, the part is marked for refresh, so
		/// its button can be rebuilt without the new-content layout.
		/// </summary>
		protected void UnmarkSelection()
		{
			if (this.classes != null && this.current2 >= 0 && this.current2 < this.classes.Count
				&& this.classes[this.current2] != null)
			{
				if (MarkNewContent.Class.UnmarkSelection(this.classes[this.current2], null) == true)
				{
					MarkRefresh();
				}
			}
		}
	}
}
