/*
 * Lists the AI behaviour slots of the menu screen's combatant and lets AI behaviours from that
 * combatant's inventory be equipped on them or unequipped from them. Up to three UI boxes work
 * together: a slot box, an optional AI type box and a behaviour box. displayType and
 * displayBehaviour decide how two consecutive steps relate. With Same they share one box, and the
 * box reference is handed from one field to the next. With One they replace each other, with Multi
 * they stay open together, and with Sequence the later box opens only on demand. Show builds the
 * slot list, and the boxes' select, accept, cancel, focus and close callbacks move control from
 * slot to type to behaviour and back. Each box's content is rebuilt into index-aligned lists when
 * it is shown, and currentSlot, typeSettings.CurrentIndex and currentBehaviour index into those
 * lists. Combatant and inventory events only mark the part for a later Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The class is set as Control on every box it creates, so the callbacks of the control, input,
	/// drop, tab and drag-origin interfaces below all arrive here, and each handler first works out
	/// which of the three box fields the calling box is.
	/// </summary>
	[EditorSettingInfo("AI Behaviour", "Displays the AI behaviours of a combatant." +
		"\nThe AI behaviour slots of a combatant are displayed, AI behaviours can be equipped on each slot.")]
	public class AIBehaviourMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxDrop, IUIBoxTab, IDragOrigin
	{



		/// <summary>
		/// Returned through LimitAllowedUser; the matching test is CheckUserAllowed, which passes
		/// only combatants that have at least one AI behaviour slot.
		/// </summary>
		[EditorHelp("Limit Allowed User", "Only combatants that have AI behaviour slots.")]
		[EditorLabel("Comparison part:" +
			"\nCurrent content: The selected AI behaviour slot or it's AI behaviour (if equipped)." +
			"\nSelected content: The selected AI behaviour of the AI behaviour box.")]
		public bool limitAllowedUser = false;
		public override bool LimitAllowedUser => limitAllowedUser;

		public override bool CheckUserAllowed(Combatant combatant)
		{
			// A combatant whose slot array has length zero is rejected, because the part would
			// have nothing to list except a back button.
			return combatant.AI.AIBehaviourSlot.Length > 0;
		}

		public override bool IsType(object value)
		{
			// This compares the Type object of AITypeAsset with value, so it is true only when
			// value is that Type itself, not when value is an instance of it.
			return typeof(ORKFramework.AI.AITypeAsset).Equals(value);
		}

		/// <summary>
		/// The menu acts on the screen's own combatant, which every slot, inventory and equip call
		/// below reads through screen.Combatant.
		/// </summary>
		public override MenuTargetRange TargetRange => MenuTargetRange.User;



		/// <summary>
		/// Gets or sets the controlable.
		/// </summary>
		/// <value>The controlable.</value>
		public override bool Controlable
		{
			// Reading the property reports whether any box is open; writing it forwards the flag
			// to the boxes.
			get => IsOpened;
			set
			{
				// Box fields that are null at call time are skipped, so the value reaches only the
				// boxes that exist when it is set.
				if (slotBox != null)
				{
					slotBox.IsControlable = value;
				}
				if (typeBox != null)
				{
					typeBox.IsControlable = value;
				}
				if (behaviourBox != null)
				{
					behaviourBox.IsControlable = value;
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the part is open.
		/// </summary>
		/// <value><c>true</c> if opened; otherwise, <c>false</c>.</value>
		public override bool IsOpened => (slotBox != null && slotBox.IsOpen) || (typeBox != null && typeBox.IsOpen) || (behaviourBox != null && behaviourBox.IsOpen);

		/// <summary>
		/// Gets a value indicating whether the part is closed.
		/// </summary>
		/// <value><c>true</c> if closed; otherwise, <c>false</c>.</value>
		public override bool IsClosed => (slotBox == null && typeBox == null && behaviourBox == null);



		/// <summary>
		/// This holds the type list, the current index, the current parent type and the start
		/// parent type, and these are shared by the type box, the behaviour tabs and the type
		/// change keys.
		/// </summary>
		[EditorFoldout("Available AI Types", "Define the AI types that will be displayed in this menu screen.")]
		[EditorEndFoldout]
		public MenuTypeSettings<ORKFramework.AI.AITypeAsset, ORKFramework.AI.AIType> typeSettings = new MenuTypeSettings<ORKFramework.AI.AITypeAsset, ORKFramework.AI.AIType>();



		/// <summary>
		/// Read by InputAccepted, Cancel, BoxClosed, FocusGained and DropReceived to decide how
		/// leaving the slot box works. When there is no type box, the step after the slot box is
		/// the behaviour box.
		/// </summary>
		[EditorHelp("Display Slot>Type", "Select the box display mode (AI behaviour slot to AI type/behavoiur):" +
			"\n- Same: Slots and types/behaviours use the same UI box." +
			"\n- One: Only one box will be displayed at a time. Slots and types/behaviours use different UI boxes." +
			"\n- Multi: Multiple boxes are displayed at the same time. Slots and types/behaviours use different UI boxes." +
			"\n- Sequence: Same as 'Multi', but the types/behaviours will only be displayed when a slot was selected.")]
		[EditorFoldout("Slot Box Settings", "Define the content and layout of the AI behaviour slot box.")]
		public MenuBoxDisplay displayType = MenuBoxDisplay.Multi;



		/// <summary>
		/// With Same, Show overwrites this field with typeUIBox, so the slot list opens in the same
		/// layout as the following step.
		/// </summary>
		[EditorHelp("Slot Box", "Select the UI box used to display the AI behaviour slots.\n" +
			"\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'." +
			"\nThe AI behaviour equipped on a slot will be available as selected data via the selected key 'action'.")]
		[EditorCondition("displayType", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection slotUIBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Used twice: CreateSlotChoices sets a portrait on each equipped slot button, and
		/// ShowSlots sets the box portrait for the combatant.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection slotPortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// InputAccepted treats an entry whose slotAction value is -1 as this back button and
		/// cancels, which closes the screen.
		/// </summary>
		[EditorSeparator]
		public AddBackButton slotBackButton = new AddBackButton();



		/// <summary>
		/// When false, ShowSlots passes null as the title and never reads slotTitle.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used slot UI box.")]
		[EditorSeparator]
		public bool useSlotTitle = false;
		/// <summary>
		/// It starts as null and is only read when useSlotTitle is set. Its text goes through
		/// screen.GetUserContent, so the user placeholders listed here are the ones that apply.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useSlotTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("SlotTitle")]
		public Content slotTitle = null;
		/// <summary>
		/// Resolved through screen.GetUserContent each time ShowSlots runs, so the message follows
		/// the current user after a combatant change.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content slotMessage = new Content();
		/// <summary>
		/// Used for equipped slots, where it gets the behaviour, the combatant and the drag data.
		/// It is also used for empty slots when useEmptyLayout is off, and then it gets only the
		/// slot content and the shared empty content.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the slot buttons.")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout slotContentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);
		/// <summary>
		/// This only changes which layout draws unequipped slots; equipped slots use
		/// slotContentLayout either way.
		/// </summary>
		[EditorHelp("Use Empty Layout", "Use a different content layout for empty slot buttons.")]
		[EditorFoldout("Empty Content Layout", "Define the layout of the empty slot buttons.")]
		public bool useEmptyLayout = false;
		/// <summary>
		/// Read only when useEmptyLayout is true, so it may stay null otherwise.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout emptySlotContentLayout = null;
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", initialState = false)]
		[EditorEndFoldout]
		public Headers slotHeaders = new Headers();
		/// <summary>
		/// This is applied only to equipped slot buttons. Their drag data carries the slot index in
		/// AISlot, so DropReceived can unequip the source slot when the drag ends on another slot
		/// or on the type or behaviour box.
		/// </summary>
		[EditorFoldout("Drag and Drop", "AI behaviour slots can be unequipped by dragging or click-dragging.")]
		[EditorEndFoldout(2)]
		public DragSettings dragSlot = new DragSettings();



		/// <summary>
		/// This is the main switch of the flow. With UIBox it goes slot, type, behaviour; with any
		/// other value it goes straight from the slot to the behaviour box, and types change
		/// through the change keys (CheckChangeTypeKeys), through tabs (TabAccepted) or are merged.
		/// </summary>
		[EditorHelp("Type Display", "Select how the AI types will be displayed:" +
			"\n- None: The types won't be displayed, they can be changed using the type change keys." +
			"\n- UI Box: The types are displayed in their own UI box." +
			"\n- Merged: The types are merged together, i.e. no type separation." +
			"\n- Tabs: The types are displayed as tabs in the AI behaviour box.")]
		[EditorFoldout("Type Box Settings", "Define the content and layout of the AI type box.")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// Only relevant with a type box. Same makes Show copy behaviourUIBox into typeUIBox, and
		/// the box reference then moves between typeBox and behaviourBox.
		/// </summary>
		[EditorHelp("Display Type>Behaviour", "Select the box display mode (AI type to AI behaviour):" +
			"\n- Same: Types and behaviours use the same UI box." +
			"\n- One: Only one box will be displayed at a time. Types and behaviours use different UI boxes." +
			"\n- Multi: Multiple boxes are displayed at the same time. Types and behaviours use different UI boxes." +
			"\n- Sequence: Same as 'Multi', but the behaviours will only be displayed when a type was selected.")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayBehaviour = MenuBoxDisplay.Multi;



		/// <summary>
		/// Show may overwrite this with behaviourUIBox (UIBox display with Same) and may then copy
		/// it on into slotUIBox (displayType Same). With both set to Same, all three steps
		/// therefore use the behaviour box layout.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the AI types.\n" +
			"\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.")]
		[EditorCondition("displayBehaviour", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection typeUIBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Added only in UIBox type display. When an accepted type entry leaves CurrentType null,
		/// InputAccepted handles it like a cancel.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();



		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		/// <summary>
		/// ShowTypes swaps in the selected slot's content and its &lt;slotindex&gt; text. When the
		/// selection is not a real slot, it replaces the content with null.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("AI Behaviour Slot:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\nUser (Combatant):" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle = null;
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("AI Behaviour Slot:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\nUser (Combatant):" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		/// <summary>
		/// When true, CreateTypeChoices uses newTypeContentLayout for a type the inventory reports
		/// as new. For the all-types button it checks all listed types together.
		/// </summary>
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout = false;
		[EditorFoldout("Content Layout", "Define the layout of the AI type buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		[EditorFoldout("New Type Content Layout", "Define the layout of the AI type buttons with new content.")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();
		/// <summary>
		/// Shown only in the type box display, where a separate type list exists.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();



		[EditorHelp("AI Behaviour Box", "Select the UI box used to display the AI behaviours." +
			"\nIf 'Same' box display is selected, this box will also display the AI types." +
			"\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The AI behaviour of an input button will be available as selected data via the selected key 'action'.")]
		[EditorFoldout("AI Behaviour Box Settings", "Define the content and layout of the AI behaviour box.")]
		public UIBoxLayoutSelection behaviourUIBox = new UIBoxLayoutSelection();



		/// <summary>
		/// When true, CreateBehaviourChoices adds the behaviour of the selected slot to the list if
		/// it is missing, colours it and records its position in equippedIndex. Accepting that
		/// entry then unequips it rather than equipping it.
		/// </summary>
		[EditorHelp("Add Equipped", "Add the currently equipped AI behaviour.")]
		[EditorSeparator]
		public bool addEquipped = false;
		[EditorHelp("Highlight Equipped Input", "Highlight the equipped AI behaviour's input with a defined color.")]
		[EditorCondition("addEquipped", true)]
		public bool highlightEquippedInput = false;
		/// <summary>
		/// Assigned as HighlightColor to the equipped behaviour's button in CreateBehaviourChoices.
		/// </summary>
		[EditorHelp("Color", "Select the color used to highlight the equipped AI behaviour's input.")]
		[EditorIndent]
		[EditorCondition("highlightEquippedInput", true)]
		[EditorEndCondition(2)]
		public UnityEngine.Color equippedHighlightColor = UnityEngine.Color.white;
		/// <summary>
		/// When true, a successful equip in InputAccepted closes or hands back the type and
		/// behaviour boxes, rebuilds the slot list and focuses it.
		/// </summary>
		[EditorHelp("Back on Equip", "Equipping a class will return to the class slot box.")]
		[EditorSeparator]
		public bool equipBack = true;
		/// <summary>
		/// Same return path as equipBack, triggered by the unequip button or by accepting the
		/// equipped entry.
		/// </summary>
		[EditorHelp("Back on Unequip", "Unequipping a class will return to the class slot box.")]
		public bool unequipBack = true;
		[EditorSeparator]
		public MenuPortraitTypeSelection behaviourPortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// Applied after the equipped behaviour has been added, so that entry is sorted in with the
		/// others rather than pinned to the end.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
		/// <summary>
		/// Its entries get action -1 and a null slot in behaviours. InputAccepted turns them into a
		/// Cancel of the behaviour box.
		/// </summary>
		[EditorSeparator]
		public AddBackButton behaviourBackButton = new AddBackButton();
		/// <summary>
		/// Its entries get action -2 and a null slot in behaviours. GetUnequipButton makes them
		/// inactive while the selected slot is empty.
		/// </summary>
		[EditorSeparator]
		public AddUnequipButton unequipButton = new AddUnequipButton();
		/// <summary>
		/// Decides the order in which CreateBehaviourChoices inserts the two buttons; a worked
		/// example is given there.
		/// </summary>
		[EditorHelp("Unequip First", "If both 'Back' and 'Unequip' are displayed first or last in the list, the 'Unequip' button will be added before the 'Back' button." +
			"\nIf disabled, the 'Back' button will be before the 'Unequip' button.")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool unequipBeforeBack = false;
		[EditorHelp("Show Title", "Display a title in the name box of the used AI behaviour UI box.")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// After GetUserContent has filled in the user placeholders, ShowBehaviours lets
		/// typeSettings.ReplaceTypeContent fill the type placeholders with the current type, or
		/// with merged type content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.")]
		[EditorFoldout("Title Content", "The title content of the box.")]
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
		public Content title = null;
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
		/// When true, behaviours whose IsNewContent is set are drawn with newContentLayout rather
		/// than contentLayout.
		/// </summary>
		[EditorHelp("Mark New Behaviours", "Use a different content layout for new AI behaviours.")]
		[EditorSeparator]
		public bool useNewContentLayout = false;
		[EditorFoldout("Content Layout", "Define the layout of the AI behaviour buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorFoldout("New Content Layout", "Define the layout of the new AI behaviour buttons.")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();
		/// <summary>
		/// Every behaviour button gets drag data from GetDrag(null). Without a source user, a drop
		/// on a slot in DropReceived equips the behaviour and unequips nothing.
		/// </summary>
		[EditorFoldout("Drag and Drop", "AI behaviours can be equipped using dragging or click-dragging.")]
		[EditorEndFoldout(2)]
		public DragSettings dragBehaviours = new DragSettings();



		/// <summary>
		/// The equipping slot box
		/// </summary>
		protected IUIBox slotBox = null;
		/// <summary>
		/// The type box
		/// </summary>
		protected IUIBox typeBox = null;
		/// <summary>
		/// The behaviour box
		/// </summary>
		protected IUIBox behaviourBox = null;

		/// <summary>
		/// The slot choice.
		/// </summary>
		protected List<UIButtonInputContent> slotChoice = null;
		/// <summary>
		/// The slot action.
		/// </summary>
		protected List<int> slotAction = null;
		/// <summary>
		/// The slot type choice.
		/// </summary>
		protected List<UIButtonInputContent> typeChoice = null;
		/// <summary>
		/// The behaviour choice.
		/// </summary>
		protected List<UIButtonInputContent> behaviourChoice = null;
		/// <summary>
		/// The behaviour action.
		/// </summary>
		protected List<int> behaviourAction = null;

		/// <summary>
		/// The current slot index.
		/// </summary>
		protected int currentSlot = 0;
		/// <summary>
		/// The current behaviour index.
		/// </summary>
		protected int currentBehaviour = 0;
		/// <summary>
		/// The last type selection.
		/// </summary>
		protected Dictionary<ORKFramework.AI.AIType, int> lastTypeSelection = new Dictionary<ORKFramework.AI.AIType, int>();

		/// <summary>
		/// The available behaviours.
		/// </summary>
		protected List<AIBehaviourShortcut> behaviours = new List<AIBehaviourShortcut>();
		/// <summary>
		/// The index of the equipped behaviour.
		/// </summary>
		protected int equippedIndex = -1;



		/// <summary>
		/// Tick the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			// Returns true only when a type change key was used, so the calling box can treat the
			// input as consumed.
			if (CheckChangeTypeKeys(origin))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ticks the unfocused.
		/// </summary>
		/// <returns><c>true</c>, if unfocused was ticked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			// Boxes that are not focused get no extra handling from this part.
			return false;
		}

		/// <summary>
		/// Ticks the not controlable.
		/// </summary>
		/// <returns><c>true</c>, if controlable was ticked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			// Nothing is handled while a box is not controllable.
			return false;
		}

		/// <summary>
		/// Checks the change type keys.
		/// </summary>
		/// <returns><c>true</c>, if change type keys was checked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		protected bool CheckChangeTypeKeys(IUIBox origin)
		{
			// A non-zero result is the step to move through the type list; its sign gives the
			// direction.
			var change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if (change != 0)
			{
				// With a type box, the new index wraps over typeChoice.Count. For example, with 4
				// type choices and CurrentIndex 0, a step of -1 gives -1 and wraps to 3; from 3, a
				// step of +1 gives 4 and wraps to 0.
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					var index = typeSettings.CurrentIndex + change;
					if (index < 0)
					{
						index = this.typeChoice.Count - 1;
					}
					else if (index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if (typeBox != null)
					{
						typeBox.SelectedIndex = index;
					}
					// A key press inside the behaviour box rebuilds its list for the new type
					// without moving focus, because openFocused is false.
					if (behaviourBox == origin)
					{
						ShowBehaviours(false);
					}
				}
				else if (behaviourBox == origin)
				{
					// Without a type box, nothing else keeps the type list current, so it is
					// rebuilt before the index is moved and wrapped against Types.Count.
					CreateTypeList();
					typeSettings.CurrentIndex += change;
					if (typeSettings.CurrentIndex < 0)
					{
						typeSettings.CurrentIndex = (typeSettings.Types.Count - 1);
					}
					else if (typeSettings.CurrentIndex >= typeSettings.Types.Count)
					{
						typeSettings.CurrentIndex = 0;
					}
					ShowBehaviours(false);
				}
				// True is returned for any non-zero change, including the case where origin
				// matched neither branch and nothing was updated.
				return true;
			}
			return false;
		}



		/// <summary>
		/// Boxes the opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// Close this instance.
		/// </summary>
		/// <param name="closeImmediately">Close immediately.</param>
		public override void Close(bool closeImmediately)
		{
			// Removes the three handlers that Show or ChangeCombatant added, so a closed part no
			// longer marks itself for refresh.
			if (screen != null && screen.Combatant != null)
			{
				screen.Combatant.Events.Changed -= CombatantChanged;
				screen.Combatant.Events.AIChanged -= CombatantChanged;
				screen.Combatant.Inventory.Changed -= MarkRefresh;
			}

			// With closeImmediately, Control is cleared and the field is nulled here. Otherwise
			// the box closes with Exit, and the Exit branch of BoxClosed nulls the field once the
			// box reports that it has closed.
			if (slotBox.IsActive())
			{
				if (closeImmediately)
				{
					slotBox.Control = null;
					slotBox.CloseImmediately();
					slotBox = null;
				}
				else
				{
					slotBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if (typeBox.IsActive())
			{
				if (closeImmediately)
				{
					typeBox.Control = null;
					typeBox.CloseImmediately();
					typeBox = null;
				}
				else
				{
					typeBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if (behaviourBox.IsActive())
			{
				if (closeImmediately)
				{
					behaviourBox.Control = null;
					behaviourBox.CloseImmediately();
					behaviourBox = null;
				}
				else
				{
					behaviourBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
		}

		/// <summary>
		/// Box has been closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// An Exit closing only drops the reference and opens no follow-up box, because the
			// whole part is closing.
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (slotBox == origin)
				{
					slotBox = null;
				}
				else if (typeBox == origin)
				{
					typeBox = null;
				}
				else if (behaviourBox == origin)
				{
					behaviourBox = null;
				}
			}
			else
			{
				// For other closings, the ClosingInfo tells which way the flow moves. Default
				// means forward after an accept in One mode, Cancel means one step back, Root
				// comes from FocusGained, and None reopens nothing.
				if (slotBox == origin)
				{
					slotBox = null;
					// In One mode InputAccepted closes the slot box, and this branch opens
					// whichever box comes next: the type box with UIBox display, otherwise the
					// behaviour box.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == typeDisplay)
						{
							if (MenuBoxDisplay.One == displayType)
							{
								ShowTypes();
							}
						}
						else if (MenuBoxDisplay.One == displayType)
						{
							ShowBehaviours();
						}
					}
				}
				else if (typeBox == origin)
				{
					// A Default closing of the type box in One mode opens the behaviour box; a
					// Cancel closing with a One slot display reopens the slot box.
					typeBox = null;
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuBoxDisplay.One == displayBehaviour)
						{
							ShowBehaviours();
						}
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						if (MenuBoxDisplay.One == displayType)
						{
							ShowSlots();
						}
					}
				}
				else if (behaviourBox == origin)
				{
					behaviourBox = null;
					// Root is sent by FocusGained when the slot box regains focus in One mode. The
					// type box is reopened unfocused so it reflects the slot again, and focus
					// returns to the slot box.
					if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.One == displayBehaviour)
						{
							ShowTypes(false);
							if (this.slotBox != null)
							{
								this.slotBox.RequestFocus();
							}
						}
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == typeDisplay)
						{
							if (MenuBoxDisplay.One == displayBehaviour)
							{
								ShowTypes();
							}
						}
						else if (MenuBoxDisplay.One == displayType)
						{
							ShowSlots();
						}
					}
				}
			}
		}

		/// <summary>
		/// Focus has been gained.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Show sets blockMarkRefresh while it builds, so focus events raised while its boxes
			// open skip this data check.
			if (!this.blockMarkRefresh && screen != null && screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.AIBehaviours.CheckDataChanged();
			}

			if (slotBox == origin && slotBox.IsActive())
			{
				if (this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
				{
					ShowDescription(origin);
				}
				// In Sequence mode, returning to the slot box closes the later boxes, which open
				// again only after the next accept.
				if (MenuBoxDisplay.Sequence == displayType)
				{
					if (this.typeBox.IsActive())
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.None);
					}
					if (this.behaviourBox.IsActive())
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
				if (this.behaviourBox.IsActive())
				{
					// With Same between type and behaviour, the box now showing behaviours is
					// handed back to typeBox and refilled with the type list, unfocused. One
					// closes it with Root so that BoxClosed reopens the type box.
					if ((MenuBoxDisplay.Same) == displayBehaviour && MenuTypeDisplay.UIBox == typeDisplay)
					{
						this.typeBox = this.behaviourBox;
						this.behaviourBox = null;
						this.ShowTypes(false);
					}
					else if (MenuBoxDisplay.Sequence == displayBehaviour)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
					}
					else if (MenuBoxDisplay.One == displayBehaviour)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.Root);
					}
				}
			}
			else if (typeBox == origin && typeBox.IsActive())
			{
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					ShowDescription(origin);
					// Going back to the type box in Sequence mode hides the behaviour list until a
					// type is accepted again.
					if (MenuBoxDisplay.Sequence == displayBehaviour && this.behaviourBox.IsActive())
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
			}
			else if (behaviourBox == origin && behaviourBox.IsActive())
			{
				if (this.behaviourChoice != null && this.currentBehaviour >= 0 && this.currentBehaviour < this.behaviourChoice.Count)
				{
					// Focusing the behaviour box counts as viewing every listed behaviour and
					// selecting the current one, which clears their new-content marks.
					ShowDescription(origin);
					UnmarkView();
					UnmarkSelection();
				}
			}
		}

		/// <summary>
		/// Focus has been lost.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// Request to focus.
		/// </summary>
		public override bool FocusFirst()
		{
			// Focus is given to the first box that exists, checked in the order slot, type,
			// behaviour. The result is false only when no box exists.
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
			else if (this.behaviourBox != null)
			{
				this.behaviourBox.RequestFocus();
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
			return
				(this.slotBox != null && this.slotBox.IsFocused) ||
				(this.typeBox != null && this.typeBox.IsFocused) ||
				(this.behaviourBox != null && this.behaviourBox.IsFocused);
		}

		/// <summary>
		/// Outs the of box clicked.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// Determines whether the accept button on the specified origin is visible.
		/// </summary>
		/// <returns><c>true</c> if the accept button on the specified origin is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the accept button on the specified origin is active.
		/// </summary>
		/// <returns><c>true</c> if the accept button on the specified origin is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Accepted the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// The accept button and a click on an input share one path, which uses the box's
			// selected index.
			InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Determines whether the cancel button on the specified origin is visible.
		/// </summary>
		/// <returns><c>true</c> if the cancel button on the specified origin is visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the cancel button on the specified origin is active.
		/// </summary>
		/// <returns><c>true</c> if the cancel button on the specified origin is active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Canceled the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// Only user cancels play the sound. InputAccepted calls Cancel directly for back
			// entries.
			origin.BoxSettings.Audio.PlayCancel();
			Cancel(origin);
		}

		/// <summary>
		/// Cancel the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected void Cancel(IUIBox origin)
		{
			// Pending data changes are checked before leaving a box, so marks cleared while
			// browsing are applied.
			this.screen.Combatant.Inventory.AIBehaviours.CheckDataChanged();

			// Cancel in the slot box is the top of the flow and closes the entire menu screen.
			if (slotBox == origin)
			{
				this.screen.Close();
			}
			else if (typeBox == origin)
			{
				// At the top type level, leaving the type box depends on displayType: Same hands
				// the box back to slotBox and refills it, One closes it with Cancel so BoxClosed
				// reopens the slots, Multi only moves focus, and Sequence closes it and focuses
				// the slots.
				if (typeSettings.CurrentParentType == typeSettings.StartParentType)
				{
					if (displayType == MenuBoxDisplay.Same)
					{
						this.slotBox = typeBox;
						typeBox = null;
						ShowSlots();
					}
					else if (MenuBoxDisplay.One == displayType)
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.Cancel);
						if (MenuBoxDisplay.Multi == displayBehaviour)
						{
							this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.Multi == displayType)
					{
						this.slotBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == displayType)
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.None);
						this.slotBox.RequestFocus();
					}
				}
				else
				{
					// Inside a sub type, cancel moves up one level and restores the index
					// remembered for that parent. For example, picking index 3 on the top level
					// stores lastTypeSelection[top] = 3, and cancelling from the sub type shows
					// the top level at index 3 again. A null parent skips the dictionary lookup,
					// which would throw on a null key.
					typeSettings.CurrentParentType = typeSettings.CurrentParentType.ParentType;
					if (typeSettings.CurrentParentType != null && this.lastTypeSelection.ContainsKey(typeSettings.CurrentParentType))
					{
						typeSettings.CurrentIndex = this.lastTypeSelection[typeSettings.CurrentParentType];
					}
					else
					{
						typeSettings.CurrentIndex = 0;
					}
					ShowTypes();
				}
			}
			else if (behaviourBox == origin)
			{
				// Leaving the behaviour box goes back to the type box when one is used, otherwise
				// to the slot box. Each display mode handles this the same way as the type box
				// case above.
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					if (displayBehaviour == MenuBoxDisplay.Same)
					{
						this.typeBox = behaviourBox;
						behaviourBox = null;
						this.ShowTypes();
					}
					else if (MenuBoxDisplay.One == displayBehaviour)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.Cancel);
					}
					else if (MenuBoxDisplay.Multi == displayBehaviour)
					{
						this.typeBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == displayBehaviour)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						this.typeBox.RequestFocus();
					}
				}
				else
				{
					if (displayType == MenuBoxDisplay.Same)
					{
						this.slotBox = behaviourBox;
						behaviourBox = null;
						this.ShowSlots();
					}
					else if (MenuBoxDisplay.One == displayType)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.Cancel);
					}
					else if (MenuBoxDisplay.Multi == displayType)
					{
						this.slotBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == displayType)
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						this.slotBox.RequestFocus();
					}
				}
			}
		}

		/// <summary>
		/// Input the accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (slotBox == origin && slotChoice != null && index >= 0 && index < slotChoice.Count)
			{
				// When the accepted entry is not the selected one, InputSelected runs first, so
				// the description and any Multi or Sequence follow-up boxes match the new slot
				// before moving on.
				if (currentSlot != index)
				{
					InputSelected(origin, index);
				}
				currentSlot = index;
				// An action of -1 is the slot back button.
				if (slotAction[currentSlot] == -1)
				{
					Cancel(slotBox);
				}
				else if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					// Moving on from a slot: Same turns the slot box into the type box, One closes
					// the slot box (BoxClosed opens the types), Multi focuses the type box that is
					// already open, and Sequence opens it. The else branch does the same with the
					// behaviour box when there is no type box.
					if (displayType == MenuBoxDisplay.Same)
					{
						this.typeBox = slotBox;
						slotBox = null;
						this.ShowTypes();
					}
					else if (MenuBoxDisplay.One == displayType)
					{
						this.slotBox.Close();
					}
					else if (MenuBoxDisplay.Multi == displayType)
					{
						this.typeBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == displayType)
					{
						this.ShowTypes();
					}
				}
				else
				{
					if (displayType == MenuBoxDisplay.Same)
					{
						this.behaviourBox = slotBox;
						slotBox = null;
						this.ShowBehaviours();
					}
					else if (MenuBoxDisplay.One == displayType)
					{
						this.slotBox.Close();
					}
					else if (MenuBoxDisplay.Multi == displayType)
					{
						this.behaviourBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == displayType)
					{
						this.ShowBehaviours();
					}
				}
			}
			else if (typeBox == origin && typeChoice != null && index >= 0 && index < typeChoice.Count)
			{
				if (typeSettings.CurrentIndex != index)
				{
					InputSelected(origin, index);
				}
				typeSettings.CurrentIndex = index;
				if (typeSettings.CurrentType != null)
				{
					// Descending into a type is possible only when sub types are not merged and
					// the entry is not the all-types entry. A type with sub types then becomes the
					// new parent instead of opening the behaviours.
					ORKFramework.AI.AIType subType = ((!typeSettings.mergeSubTypes && !typeSettings.IsAllType(typeSettings.CurrentType)) ? typeSettings.CurrentType : null);
					if (subType != null && subType != typeSettings.CurrentParentType && subType.HasSubTypes())
					{
						typeSettings.CurrentParentType = subType;
						if (typeSettings.CurrentParentType != null && this.lastTypeSelection.ContainsKey(typeSettings.CurrentParentType))
						{
							typeSettings.CurrentIndex = this.lastTypeSelection[typeSettings.CurrentParentType];
						}
						else
						{
							typeSettings.CurrentIndex = 0;
						}
						ShowTypes();
					}
					else
					{
						if (displayBehaviour == MenuBoxDisplay.Same)
						{
							this.behaviourBox = typeBox;
							typeBox = null;
							this.ShowBehaviours();
						}
						else if (MenuBoxDisplay.One == displayBehaviour)
						{
							this.typeBox.Close();
						}
						else if (MenuBoxDisplay.Multi == displayBehaviour)
						{
							this.behaviourBox.RequestFocus();
						}
						else if (MenuBoxDisplay.Sequence == displayBehaviour)
						{
							this.ShowBehaviours();
						}
					}
				}
				else
				{
					// A null current type, as for the type back entry, is handled as a cancel of
					// the type box.
					Cancel(this.typeBox);
				}
			}
			else if (behaviourBox == origin && behaviourChoice != null && index >= 0 && index < behaviourChoice.Count)
			{
				currentBehaviour = index;
				bool changed = false;
				// Null entries in behaviours are the added buttons, told apart by their action: -1
				// is back and -2 unequips the selected slot.
				if (behaviours[currentBehaviour] == null)
				{
					if (behaviourAction[currentBehaviour] == -1)
					{
						Cancel(behaviourBox);
					}
					else if (behaviourAction[currentBehaviour] == -2)
					{
						this.screen.Combatant.AI.UnequipAIBehaviourSlotAccess(slotAction[currentSlot], screen.Combatant.IsPlayerControlled(), true);
						if (this.unequipBack)
						{
							changed = true;
						}
					}
				}
				else if (behaviours[currentBehaviour] != null)
				{
					// Accepting the equipped behaviour, which is only present with addEquipped,
					// unequips it. Any other behaviour is equipped into the slot given by
					// slotAction[currentSlot].
					if (equippedIndex == currentBehaviour)
					{
						screen.Combatant.AI.UnequipAIBehaviourSlotAccess(slotAction[currentSlot], screen.Combatant.IsPlayerControlled(), true);
						if (this.unequipBack)
						{
							changed = true;
						}
					}
					else
					{
						this.screen.Combatant.AI.EquipAIBehaviourAccess(
							behaviours[currentBehaviour].Setting, slotAction[currentSlot], screen.Combatant.IsPlayerControlled(), screen.Combatant.IsPlayerControlled(), true);
						if (this.equipBack)
						{
							changed = true;
						}
					}
				}
				if (changed)
				{
					// After a change the flow returns to the slot list. Boxes that took over the
					// slot or type role under Same are handed back, and later boxes that should
					// not stay open are closed with None, so that ShowSlots can refill and focus
					// the slot box.
					if (MenuTypeDisplay.UIBox == typeDisplay)
					{
						if (displayType == MenuBoxDisplay.Same && displayBehaviour == MenuBoxDisplay.Same)
						{
							this.slotBox = behaviourBox;
							behaviourBox = null;
						}
						else if (MenuBoxDisplay.Multi == displayType)
						{
							if (displayBehaviour == MenuBoxDisplay.Same)
							{
								this.typeBox = behaviourBox;
								behaviourBox = null;
								ShowTypes();
							}
							else if (MenuBoxDisplay.One == displayBehaviour)
							{
								this.ShowTypes();
							}
							else if (MenuBoxDisplay.Sequence == displayBehaviour)
							{
								this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
							}
						}
						else
						{
							if (MenuBoxDisplay.Multi != displayBehaviour && this.behaviourBox.IsActive())
							{
								this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
							}
							if (this.typeBox.IsActive())
							{
								this.typeBox.Close(MenuScreen.ClosingInfo.None);
							}
						}
					}
					else
					{
						if (displayType == MenuBoxDisplay.Same)
						{
							this.slotBox = behaviourBox;
							behaviourBox = null;
						}
						else if (MenuBoxDisplay.Multi != displayType && this.behaviourBox.IsActive())
						{
							this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						}
					}
					// The slot list is rebuilt so the buttons show the new equipment, then focus
					// returns there.
					ShowSlots();
					slotBox.RequestFocus();
				}
			}
		}

		/// <summary>
		/// Input the selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (slotBox == origin)
			{
				currentSlot = index;
				// Descriptions are only updated from the focused box, so follow-up boxes that are
				// refilled unfocused do not overwrite them.
				if (origin.IsFocused)
				{
					ShowDescription(origin);
				}
				// In 'Multi' mode the next box follows the slot selection live; in 'Sequence' mode
				// only while the next box is already open.
				if (MenuBoxDisplay.Multi == displayType)
				{
					if (MenuTypeDisplay.UIBox == typeDisplay)
					{
						ShowTypes(false);
					}
					else
					{
						ShowBehaviours(false);
					}
				}
				else if (MenuBoxDisplay.Sequence == displayType &&
					(MenuTypeDisplay.UIBox == typeDisplay ? UIBoxSetting.IsActive(typeBox) : UIBoxSetting.IsActive(behaviourBox)))
				{
					if (MenuTypeDisplay.UIBox == typeDisplay)
					{
						ShowTypes(false);
					}
					else
					{
						ShowBehaviours(false);
					}
				}
			}
			else if (typeBox == origin)
			{
				typeSettings.CurrentIndex = index;
				if (origin.IsFocused)
				{
					ShowDescription(origin);
				}
				if (typeSettings.CurrentParentType != null)
				{
					// The index is remembered for the current parent type. Cancel and accept read
					// it back when the user returns to that level.
					lastTypeSelection[typeSettings.CurrentParentType] = typeSettings.CurrentIndex;
				}
				if (MenuBoxDisplay.Multi == displayBehaviour)
				{
					ShowBehaviours(false);
				}
				else if (MenuBoxDisplay.Sequence == displayBehaviour && behaviourBox.IsActive())
				{
					ShowBehaviours(false);
				}
			}
			else if (behaviourBox == origin)
			{
				currentBehaviour = index;
				if (origin.IsFocused)
				{
					// Only the focused behaviour box clears the new-content mark of the selected
					// behaviour.
					ShowDescription(origin);
					UnmarkSelection();
				}
			}
		}

		/// <summary>
		/// Tab accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// The tab buttons are the type choices, so the tab index is used directly as the type
			// index before the behaviour list is rebuilt.
			if (behaviourBox == origin)
			{
				typeSettings.CurrentIndex = index;
				ShowBehaviours(false);
			}
		}

		/// <summary>
		/// Dropped on object.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			// A drop on a world object counts only when it resolves to a combatant and the drag
			// carries a shortcut wrapper; the result is the result of UseOn.
			var cTarget = ORKComponentHelper.ToCombatant(target);
			if (cTarget != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper dswrap = (DragShortcutWrapper)drag.Content;
				if (dswrap.UseOn(cTarget, true))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Dropped to world.
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DroppedToWorld(UnityEngine.Vector3 position, DragInfo drag)
		{
			return false;
		}

		/// <summary>
		/// Drop received.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		/// <param name="drag">Drag.</param>
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			if (drag != null && drag.Content is DragShortcutWrapper)
			{
				var dswrap = (DragShortcutWrapper)drag.Content;
				if (dswrap.Shortcut is AIBehaviourShortcut)
				{
					// A drop on a slot button needs a real slot index, so the back entry is
					// excluded. When the drag came from a slot, its owner's source slot is
					// unequipped first, then the behaviour is equipped into the target slot.
					// Dragging slot 0 onto slot 1 of the same combatant therefore moves the
					// behaviour.
					if (slotBox == origin && index >= 0 && index < slotAction.Count &&
						slotAction[index] >= 0 && slotAction[index] < this.screen.Combatant.AI.AIBehaviourSlot.Length)
					{
						if (dswrap.User != null)
						{
							dswrap.User.AI.UnequipAIBehaviourSlotAccess(dswrap.AISlot, true, true);
						}
						this.screen.Combatant.AI.EquipAIBehaviourAccess(
							(dswrap.Shortcut as AIBehaviourShortcut).Setting, slotAction[index], true, true, true);
						this.slotBox.SelectedIndex = index;
						this.currentSlot = index;
						// The slot selection has moved, so in Sequence mode the later boxes are
						// closed and stay hidden until the next accept.
						if (MenuBoxDisplay.Sequence == displayType)
						{
							if (this.typeBox.IsActive())
							{
								this.typeBox.Close(MenuScreen.ClosingInfo.None);
							}
							if (this.behaviourBox.IsActive())
							{
								this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
							}
						}
						if (MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.Sequence == displayBehaviour && this.behaviourBox.IsActive())
						{
							this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						}
						slotBox.RequestFocus();
						return true;
					}
					else if (dswrap.User != null && (this.typeBox == origin || this.behaviourBox == origin))
					{
						dswrap.User.AI.UnequipAIBehaviourSlotAccess(dswrap.AISlot, true, true);
						return true;
					}
				}
			}
			return false;
		}



		/// <summary>
		/// Shows the description box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected virtual void ShowDescription(IUIBox origin)
		{
			// The slot description uses the behaviour in the selected slot. An index out of range
			// clears the description box by passing nulls.
			if (slotBox == origin)
			{
				if (this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
				{
					screen.ShowDescription(this.slotChoice[this.currentSlot], GetSlotBehaviour(), slotBox);
				}
				else
				{
					screen.ShowDescription(null, null, null);
				}
			}
			else if (typeBox == origin)
			{
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex],
						typeSettings.GetDescriptionContent(typeSettings.CurrentIndex), typeBox);
				}
				else
				{
					screen.ShowDescription(null, null, null);
				}
			}
			else if (behaviourBox == origin)
			{
				if (this.behaviourChoice != null && this.currentBehaviour >= 0 && this.currentBehaviour < this.behaviourChoice.Count)
				{
					screen.ShowDescription(this.behaviourChoice[this.currentBehaviour], this.behaviours[this.currentBehaviour], behaviourBox);
				}
				else
				{
					screen.ShowDescription(null, null, null);
				}
			}
			// The comparison is refreshed after every description change, whichever box caused it.
			this.ShowComparison();
		}

		/// <summary>
		/// Show the first description.
		/// </summary>
		public override bool ShowFirstDescription()
		{
			// The focused box with a valid selection supplies the description, checked in the
			// order slot, type, behaviour. False means no box qualified.
			if (this.slotBox != null && this.slotBox.IsFocused &&
				this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
			{
				ShowDescription(slotBox);
				return true;
			}
			else if (this.typeBox != null && this.typeBox.IsFocused &&
				this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				ShowDescription(typeBox);
				return true;
			}
			else if (this.behaviourBox != null && this.behaviourBox.IsFocused &&
				this.behaviourChoice != null && this.currentBehaviour >= 0 && this.currentBehaviour < this.behaviourChoice.Count)
			{
				ShowDescription(this.behaviourBox);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Shows the comparison.
		/// </summary>
		protected virtual void ShowComparison()
		{
			// The current side is the empty slot itself, or the equipped behaviour's drag data.
			// The selected side is only set while the behaviour box is open and the cursor is on a
			// real behaviour, not on a back or unequip button.
			IContent curContent = null;
			IContent selContent = null;
			if (this.currentSlot >= 0 && this.currentSlot < this.slotAction.Count &&
				this.slotAction[this.currentSlot] >= 0 && this.slotAction[this.currentSlot] < screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				var slot = this.screen.Combatant.AI.AIBehaviourSlot[slotAction[currentSlot]];
				curContent = (slot == null || !slot.Equipped ? (IContent)slot : slot.AIBehaviour.GetDrag(screen.Combatant));
			}
			if (this.behaviourBox.IsActive() && this.behaviours != null && this.currentBehaviour >= 0 && this.currentBehaviour < this.behaviours.Count)
			{
				selContent = (behaviours[this.currentBehaviour] != null && behaviours[this.currentBehaviour].Setting != null ? this.behaviours[this.currentBehaviour].GetDrag(screen.Combatant) : null);
			}
			screen.ShowComparison(curContent, selContent);
		}



		/// <summary>
		/// Creates the slot choices.
		/// </summary>
		protected virtual void CreateSlotChoices()
		{
			// The lists are index-aligned: entry i of slotChoice shows combatant slot
			// slotAction[i]. Any back entry added by slotBackButton comes after the slots.
			this.slotChoice = new List<UIButtonInputContent>();
			this.slotAction = new List<int>();
			if (screen.Combatant != null)
			{
				for (int i = 0; i < screen.Combatant.AI.AIBehaviourSlot.Length; i++)
				{
					UIButtonInputContent content = null;
					if (this.screen.Combatant.AI.AIBehaviourSlot[i].Equipped)
					{
						DragShortcutWrapper dragData = this.screen.Combatant.AI.AIBehaviourSlot[i].AIBehaviour.GetDrag(screen.Combatant);
						// Storing the slot index in the drag data lets DropReceived unequip this
						// slot when the button is dropped elsewhere.
						dragData.AISlot = i;
						content = this.slotContentLayout.GetContent(
							ORK.AIBehaviours.GetSlotContent(i),
							this.screen.Combatant.AI.AIBehaviourSlot[i].AIBehaviour, screen.Combatant, dragData);
						this.dragSlot.Use(content, dragData);
						content.SchematicContext = this.screen.Combatant.AI.AIBehaviourSlot[i].AIBehaviour;
						slotPortrait.SetButtonPortrait(content, this.screen.Combatant.AI.AIBehaviourSlot[i].AIBehaviour, screen.Combatant);
					}
					else if (useEmptyLayout)
					{
						content = this.emptySlotContentLayout.GetContent(
							ORK.AIBehaviours.GetSlotContent(i), ORK.AIBehaviours.emptyContent);
					}
					else
					{
						content = this.slotContentLayout.GetContent(
							ORK.AIBehaviours.GetSlotContent(i), ORK.AIBehaviours.emptyContent);
					}
					content.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(i));
					// Blocked slots are still listed, so list indices keep matching slot indices,
					// but their buttons are inactive.
					content.IsActive = !this.screen.Combatant.AI.AIBehaviourSlot[i].Blocked;
					this.slotChoice.Add(content);
					this.slotAction.Add(i);
				}
				this.slotBackButton.AddButton(this.slotChoice, this.slotAction);
			}
		}

		/// <summary>
		/// Creates the type list.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			// The first argument tells typeSettings whether the type list feeds its own type box.
			typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == typeDisplay, this.screen.Combatant.Inventory.AIBehaviours.AITypes, ORK.AITypes, null);
		}

		/// <summary>
		/// Creates the type choices.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			this.typeChoice = new List<UIButtonInputContent>();
			if (screen.Combatant != null)
			{
				CreateTypeList();
				for (int i = 0; i < typeSettings.Types.Count; i++)
				{
					UIButtonInputContent content = null;
					// The all-types entry has no type of its own. When empty types are shown but
					// not kept active, it is active only while the combatant's inventory is not
					// empty.
					if (typeSettings.IsAllType(typeSettings.Types[i]))
					{
						if (this.useNewTypeContentLayout &&
							this.screen.Combatant.Inventory.AIBehaviours.AITypes.HasNewTypes(true, typeSettings.Types))
						{
							content = this.newTypeContentLayout.GetContent(typeSettings.allTypeButton.GetContent());
						}
						else
						{
							content = this.typeContentLayout.GetContent(typeSettings.allTypeButton.GetContent());
						}
						if (typeSettings.showEmptyTypes && !typeSettings.activeEmptyTypes)
						{
							content.IsActive = !screen.Combatant.Inventory.IsEmpty;
						}
					}
					else
					{
						if (this.useNewTypeContentLayout &&
							this.screen.Combatant.Inventory.AIBehaviours.AITypes.HasType(true, typeSettings.Types[i], true))
						{
							content = this.newTypeContentLayout.GetContent(typeSettings.Types[i]);
						}
						else
						{
							content = this.typeContentLayout.GetContent(typeSettings.Types[i]);
						}
						if (typeSettings.showEmptyTypes && !typeSettings.activeEmptyTypes)
						{
							// A specific type stays active only when the combatant's AI behaviours
							// include it, passing sub-type matching on when a type box is used or
							// sub types are merged.
							content.IsActive = screen.Combatant.Inventory.AIBehaviours.AITypes.HasType(
								(MenuTypeDisplay.UIBox == typeDisplay || typeSettings.mergeSubTypes), typeSettings.Types[i], false);
						}
						if (typeSettings.enableTypeTooltip)
						{
							content.Tooltip = typeSettings.Types[i];
						}
					}
					this.typeChoice.Add(content);
				}
				if (MenuTypeDisplay.UIBox == typeDisplay)
				{
					this.typeBackButton.AddButton<ORKFramework.AI.AIType>(this.typeChoice, this.typeSettings.Types);
				}
			}
		}

		/// <summary>
		/// Creates the behaviour choices.
		/// </summary>
		protected virtual void CreateBehaviourChoices()
		{
			// Three index-aligned lists are rebuilt: behaviours, behaviourChoice and
			// behaviourAction. Added buttons have a null in behaviours and a negative action, and
			// equippedIndex is reset to -1 so that a stale index does not survive the rebuild.
			this.behaviours.Clear();
			this.behaviourChoice = new List<UIButtonInputContent>();
			this.behaviourAction = new List<int>();
			this.equippedIndex = -1;
			if (screen.Combatant != null)
			{
				// Tabs display needs typeChoice, because ShowBehaviours passes it as the tab
				// buttons.
				if (MenuTypeDisplay.Tabs == typeDisplay)
				{
					CreateTypeChoices();
				}

				// Merged display, or the all-types entry, gathers behaviours either from the
				// current parent type or from every listed real type, depending on allTypes.
				// Otherwise only the current type is read.
				if (MenuTypeDisplay.Merged == typeDisplay ||
					(typeSettings.IsAllType(typeSettings.CurrentType) && (MenuTypeDisplay.UIBox == typeDisplay || MenuTypeDisplay.Tabs == typeDisplay || typeDisplay == MenuTypeDisplay.None)))
				{
					if (typeSettings.allTypes)
					{
						screen.Combatant.Inventory.AIBehaviours.GetByAIType(
							typeSettings.CurrentParentType, typeSettings.mergeSubTypes, ref this.behaviours);
					}
					else if (typeSettings.Types != null)
					{
						for (int t = 0; t < typeSettings.Types.Count; t++)
						{
							if (typeSettings.Types[t] != null && !typeSettings.IsAllType(typeSettings.Types[t]))
							{
								screen.Combatant.Inventory.AIBehaviours.GetByAIType(
									typeSettings.Types[t], typeSettings.mergeSubTypes, ref this.behaviours);
							}
						}
					}
				}
				else if (typeSettings.CurrentType != null)
				{
					screen.Combatant.Inventory.AIBehaviours.GetByAIType(typeSettings.CurrentType, typeSettings.mergeSubTypes, ref this.behaviours);
				}

				if (behaviours.Count > 0)
				{
					// The slot index comes from slotAction[currentSlot]; a selected Back entry
					// (-1) has no slot, so no equipped behaviour is used.
					var curSlot = (slotAction[currentSlot] >= 0 ?
						this.screen.Combatant.AI.AIBehaviourSlot[slotAction[currentSlot]] : null);
					// The equipped behaviour may belong to another type, so it is added when
					// missing before sorting.
					if (this.addEquipped && curSlot != null &&
						curSlot.AIBehaviour != null && !this.behaviours.Contains(curSlot.AIBehaviour))
					{
						behaviours.Add(curSlot.AIBehaviour);
					}

					Screen.Sort(this.contentSorter, ref this.behaviours);

					for (int i = 0; i < behaviours.Count; i++)
					{
						if (behaviours[i] != null)
						{
							DragShortcutWrapper dragData = behaviours[i].GetDrag(null);
							UIButtonInputContent behaviourContent =
								(this.useNewContentLayout && behaviours[i].IsNewContent ?
								this.newContentLayout.GetContent(behaviours[i], screen.Combatant, dragData) : this.contentLayout.GetContent(behaviours[i], screen.Combatant, dragData));
							// The equipped entry keeps its default active state so it can be
							// accepted to unequip. Every other entry is active only if CanUse
							// allows it for the combatant.
							if (this.addEquipped && curSlot != null && curSlot.AIBehaviour == behaviours[i])
							{
								this.equippedIndex = i;
								behaviourContent.HighlightColor = this.equippedHighlightColor;
							}
							else
							{
								behaviourContent.IsActive = behaviours[i].CanUse(screen.Combatant, false, false);
							}
							this.dragBehaviours.Use(behaviourContent, dragData);
							behaviourContent.SchematicContext = this.behaviours[i];
							behaviourPortrait.SetButtonPortrait(behaviourContent, behaviours[i], screen.Combatant);
							this.behaviourChoice.Add(behaviourContent);
							this.behaviourAction.Add(behaviours[i].ID);
						}
					}
				}

				// Buttons are inserted after sorting so they stay at the ends. With both buttons
				// first, this branch inserts Back and then Unequip at index 0, giving [Unequip,
				// Back, ...]; the else branch gives [Back, Unequip, ...]. At the end this branch
				// gives [..., Unequip, Back] and the else branch [..., Back, Unequip]. Each front
				// insert shifts equippedIndex, so an equipped entry at 2 becomes 4 after two
				// inserts.
				if (unequipBeforeBack)
				{
					if (this.behaviourBackButton.First)
					{
						this.behaviourChoice.Insert(0, this.behaviourBackButton.GetButton());
						this.behaviourAction.Insert(0, -1);
						this.behaviours.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.unequipButton.UnequipFirst)
					{
						this.behaviourChoice.Insert(0, GetUnequipButton());
						this.behaviourAction.Insert(0, -2);
						this.behaviours.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.unequipButton.UnequipLast)
					{
						this.behaviourChoice.Add(GetUnequipButton());
						this.behaviourAction.Add(-2);
						this.behaviours.Add(null);
					}
					if (this.behaviourBackButton.Last)
					{
						this.behaviourChoice.Add(this.behaviourBackButton.GetButton());
						this.behaviourAction.Add(-1);
						this.behaviours.Add(null);
					}
				}
				else
				{
					// These buttons are added even when no behaviours were found, so an empty type
					// still offers back and unequip.
					if (this.unequipButton.UnequipFirst)
					{
						this.behaviourChoice.Insert(0, GetUnequipButton());
						this.behaviourAction.Insert(0, -2);
						this.behaviours.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.behaviourBackButton.First)
					{
						this.behaviourChoice.Insert(0, this.behaviourBackButton.GetButton());
						this.behaviourAction.Insert(0, -1);
						this.behaviours.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.behaviourBackButton.Last)
					{
						this.behaviourChoice.Add(this.behaviourBackButton.GetButton());
						this.behaviourAction.Add(-1);
						this.behaviours.Add(null);
					}
					if (this.unequipButton.UnequipLast)
					{
						this.behaviourChoice.Add(GetUnequipButton());
						this.behaviourAction.Add(-2);
						this.behaviours.Add(null);
					}
				}
			}
		}

		/// <summary>
		/// Gets the unequip button.
		/// </summary>
		/// <returns>The unequip button.</returns>
		protected virtual UIButtonInputContent GetUnequipButton()
		{
			var content = unequipButton.GetButton();
			// The unequip button is only usable while the selected slot holds a behaviour.
			content.IsActive = GetSlotBehaviour() != null;
			return content;
		}

		/// <summary>
		/// Gets the slot behaviour.
		/// </summary>
		/// <returns>The slot behaviour.</returns>
		protected virtual AIBehaviourShortcut GetSlotBehaviour()
		{
			// Both indices are checked, so a selected back entry, whose action is -1, or an
			// out-of-range slot gives null.
			if (currentSlot >= 0 && currentSlot < slotAction.Count
				&& slotAction[currentSlot] >= 0 && slotAction[currentSlot] < this.screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				return screen.Combatant.AI.AIBehaviourSlot[slotAction[currentSlot]].AIBehaviour;
			}
			return null;
		}



		/// <summary>
		/// Refresh this instance.
		/// </summary>
		public override void Refresh()
		{
			// Clears the mark set by the event handlers, then refills only the open boxes.
			// typeChoice is rebuilt even without a type box so it keeps up with inventory changes.
			this.markRefresh = false;
			if (this.slotBox.IsActive())
			{
				this.ShowSlots();
			}
			if (this.typeBox.IsActive())
			{
				this.ShowTypes(false);
			}
			else
			{
				this.CreateTypeChoices();
			}
			if (this.behaviourBox.IsActive())
			{
				this.ShowBehaviours(false);
			}
		}

		/// <summary>
		/// Show the specified screen.
		/// </summary>
		/// <param name="screen">Screen.</param>
		public override void Show(MenuScreen screen)
		{
			this.screen = screen;
			typeSettings.SetStartParentType();
			CreateTypeList();
			// These assignments overwrite the layout fields themselves, so the replacement stays
			// for later shows. Order matters: behaviour goes into type first, then type into slot,
			// so with both Same all three use behaviourUIBox.
			if (MenuTypeDisplay.UIBox == typeDisplay && displayBehaviour == MenuBoxDisplay.Same)
			{
				this.typeUIBox = this.behaviourUIBox;
			}
			if (displayType == MenuBoxDisplay.Same)
			{
				this.slotUIBox = this.typeUIBox;
			}
			// Combatant changes and AI changes go through CombatantChanged, while inventory
			// changes mark the part directly. Close and ChangeCombatant remove these handlers
			// again.
			screen.Combatant.Events.Changed += CombatantChanged;
			screen.Combatant.Events.AIChanged += CombatantChanged;
			screen.Combatant.Inventory.Changed += MarkRefresh;
			Show();
		}

		/// <summary>
		/// Changes the combatant.
		/// </summary>
		/// <param name="old">Old.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// The handlers move from the old combatant to the new one, and the rebuild is deferred
			// by marking instead of being done at once.
			old.Events.Changed -= CombatantChanged;
			old.Events.AIChanged -= CombatantChanged;
			old.Inventory.Changed -= MarkRefresh;
			screen.Combatant.Events.Changed += CombatantChanged;
			screen.Combatant.Events.AIChanged += CombatantChanged;
			screen.Combatant.Inventory.Changed += MarkRefresh;
			MarkRefresh();
		}

		/// <summary>
		/// Raises the combatant changed event.
		/// </summary>
		/// <param name="c">C.</param>
		public virtual void CombatantChanged(Combatant c)
		{
			// Both the general change event and the AI change event only mark the part; the
			// rebuild happens in Refresh.
			MarkRefresh();
		}



		/// <summary>
		/// Resets the selection.
		/// </summary>
		public override void ResetSelection()
		{
			// Also forgets the remembered index for every parent type.
			this.currentSlot = 0;
			this.typeSettings.CurrentIndex = 0;
			this.currentBehaviour = 0;
			this.lastTypeSelection.Clear();
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public void Show()
		{
			// While this flag is set, FocusGained skips its data check. When the screen does not
			// remember selections, every index and the per-parent memory start from zero.
			this.blockMarkRefresh = true;
			if (!this.screen.RememberSelection)
			{
				this.currentSlot = 0;
				typeSettings.CurrentIndex = 0;
				this.currentBehaviour = 0;
				this.lastTypeSelection.Clear();
			}

			ShowSlots();

			this.blockMarkRefresh = false;
		}

		/// <summary>
		/// Shows the slot boxes.
		/// </summary>
		protected void ShowSlots()
		{
			CreateSlotChoices();
			// An existing box is reused unless it is null or already closing; only a new box gets
			// Control and the pause setting.
			if (slotBox == null || slotBox.IsClosingOrClosed)
			{
				slotBox = this.slotUIBox.Create();
				if (slotBox != null)
				{
					slotBox.Control = this;
					slotBox.InPause = screen.pauseGame;
				}
			}
			if (slotBox != null)
			{
				// The stored index is clamped to the new list, so a removed slot cannot leave the
				// cursor past the end. For example, with 3 slots and a back entry, a stored 7
				// becomes 3.
				ValueHelper.Limit(ref currentSlot, 0, this.slotChoice.Count - 1);
				slotBox.SchematicContext = screen.Combatant;
				slotBox.SetContent(
					(this.useSlotTitle ? screen.GetUserContent(this.slotTitle.GetContent()) : null),
					screen.GetUserContent(this.slotMessage.GetContent()));
				slotBox.SetHeaderContent(this.slotHeaders.GetContent());
				this.slotPortrait.SetBoxPortrait(slotBox, screen.Combatant);
				slotBox.SetInputs(this.slotChoice);
				slotBox.SelectInput(this.currentSlot, false);
				slotBox.Open();
				// When the slot box opens focused in Sequence mode, later boxes left open by an
				// earlier step are closed.
				if (slotBox.IsFocused)
				{
					if (MenuBoxDisplay.Sequence == displayType)
					{
						if (typeBox.IsActive())
						{
							this.typeBox.Close(MenuScreen.ClosingInfo.None);
						}
						if (behaviourBox.IsActive())
						{
							this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
						}
					}
					if (MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.Sequence == displayBehaviour && this.behaviourBox.IsActive())
					{
						this.behaviourBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
				// force choice update for dynamic choice based UI boxes
				InputSelected(slotBox, currentSlot);
			}
		}

		/// <summary>
		/// Shows the type boxes.
		/// </summary>
		protected void ShowTypes(bool openFocused = true)
		{
			CreateTypeChoices();
			// openFocused takes effect only when a new box is created here, because FocusOnOpen is
			// not set on a reused box.
			if (typeBox == null || typeBox.IsClosingOrClosed)
			{
				typeBox = this.typeUIBox.Create();
				if (typeBox != null)
				{
					typeBox.Control = this;
					typeBox.InPause = screen.pauseGame;
					typeBox.FocusOnOpen = openFocused;
				}
			}
			if (typeBox != null)
			{
				// The current type index is clamped to the rebuilt choice count before it is
				// selected.
				typeSettings.LimitIndex(typeChoice.Count - 1);
				typeBox.SchematicContext = screen.Combatant;
				UIContent tTitle = (this.useTypeTitle ? screen.GetUserContent(this.typeTitle.GetContent()) : null);
				UIContent tMessage = screen.GetUserContent(this.typeMessage.GetContent());
				// Slot placeholders in the type title and message are filled from the selected
				// slot. When the selection is not a real slot, the content is replaced with null.
				if (currentSlot >= 0 && currentSlot < slotAction.Count &&
					slotAction[currentSlot] >= 0 && slotAction[currentSlot] < this.screen.Combatant.AI.AIBehaviourSlot.Length)
				{
					if (tTitle != null)
					{
						tTitle.ReplaceContent(ORK.AIBehaviours.GetSlotContent(slotAction[currentSlot]));
						tTitle.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(slotAction[currentSlot]));
					}
					tMessage.ReplaceContent(ORK.AIBehaviours.GetSlotContent(slotAction[currentSlot]));
					tMessage.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(slotAction[currentSlot]));
				}

				else
				{
					if (tTitle != null)
					{
						tTitle.ReplaceContent(null);
					}
					tMessage.ReplaceContent(null);
				}
				typeBox.SetContent(tTitle, tMessage);
				typeBox.SetHeaderContent(this.typeHeaders.GetContent());
				typeBox.SetInputs(this.typeChoice);
				typeBox.SelectInput(typeSettings.CurrentIndex, false);
				typeBox.Open();
				// force choice update for dynamic choice based UI boxes
				InputSelected(typeBox, typeSettings.CurrentIndex);
			}
		}

		/// <summary>
		/// Shows the behaviour boxes.
		/// </summary>
		protected void ShowBehaviours(bool openFocused = true)
		{
			CreateBehaviourChoices();
			if (behaviourBox == null || behaviourBox.IsClosingOrClosed)
			{
				behaviourBox = this.behaviourUIBox.Create();
				if (behaviourBox != null)
				{
					behaviourBox.Control = this;
					behaviourBox.InPause = screen.pauseGame;
					behaviourBox.FocusOnOpen = openFocused;
				}
			}
			if (behaviourBox != null)
			{
				// The behaviour index is clamped in the same way as the slot index, so a shorter
				// list after a type change keeps the cursor on an entry.
				if (behaviourChoice == null)
				{
					currentBehaviour = 0;
				}
				else
				{
					ValueHelper.Limit(ref currentBehaviour, 0, this.behaviourChoice.Count - 1);
				}
				UIContent tTitle = (this.useTitle ? screen.GetUserContent(this.title.GetContent()) : null);
				UIContent tMessage = screen.GetUserContent(this.message.GetContent());
				typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == typeDisplay, tTitle, tMessage);
				behaviourBox.SchematicContext = screen.Combatant;
				behaviourBox.SetContent(tTitle, tMessage);
				behaviourBox.SetHeaderContent(this.headers.GetContent());
				this.behaviourPortrait.SetBoxPortrait(behaviourBox, screen.Combatant);
				behaviourBox.SetInputs(this.behaviourChoice);
				behaviourBox.SelectInput(currentBehaviour, false);
				// In tab display, the type choices become tabs of this box, and the current type
				// tab is selected without raising a tab event.
				if (MenuTypeDisplay.Tabs == typeDisplay)
				{
					behaviourBox.SetTabButtons(this.typeChoice);
					behaviourBox.SelectTab(typeSettings.CurrentIndex, false);
				}
				behaviourBox.Open();
				// Opening the behaviour box with focus counts as viewing every listed behaviour.
				if (behaviourBox.IsFocused)
				{
					UnmarkView();
				}
				// force choice update for dynamic choice based UI boxes
				InputSelected(behaviourBox, currentBehaviour);
			}
		}

		/// <summary>
		/// Unmarks the view.
		/// </summary>
		protected void UnmarkView()
		{
			// Runs only when new-content marking for AI behaviours uses the unmark-on-view
			// setting. Each behaviour whose mark was cleared reports a data change with false.
			if (MarkNewContent.AIBehaviour.IsUnmarkView)
			{
				for (int i = 0; i < this.behaviours.Count; i++)
				{
					if (behaviours[i] != null)
					{
						if (MarkNewContent.AIBehaviour.UnmarkView(behaviours[i], null))
						{
							this.screen.Combatant.Inventory.AIBehaviours.MarkDataChanged(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unmarks the selection.
		/// </summary>
		protected void UnmarkSelection()
		{
			// Only a real behaviour under the cursor is unmarked; a data change is reported with
			// true when its mark was cleared.
			if (behaviours != null && currentBehaviour >= 0 && currentBehaviour < behaviours.Count && behaviours[currentBehaviour] != null)
			{
				if (MarkNewContent.AIBehaviour.UnmarkSelection(behaviours[currentBehaviour], null))
				{
					this.screen.Combatant.Inventory.AIBehaviours.MarkDataChanged(true);
				}
			}
		}
		#region Editor

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public AIBehaviourMenuPart()
		{
		}

		#endregion
	}

}
