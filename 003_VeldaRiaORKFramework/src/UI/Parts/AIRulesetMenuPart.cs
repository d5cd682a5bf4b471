/*
 * Runs a menu screen part that lets the screen's combatant equip and unequip AI rulesets on its AI
 * ruleset slots, using up to three UI boxes: slots, AI types and rulesets. Show subscribes to the
 * combatant's events and builds the slot box. Accepting a slot opens the type box, or the ruleset
 * box when typeDisplay is not UIBox; accepting a type opens its rulesets; accepting a ruleset
 * equips or unequips it on the slot found through slotAction[currentSlot]. The Same display modes
 * reuse one box object by moving it between the slotBox, typeBox and rulesetBox fields. One, Multi
 * and Sequence use separate boxes, and BoxClosed and Cancel pick the next box from the
 * ClosingInfo. Each choice list is rebuilt together with parallel action lists whose indices must
 * stay aligned.
 */
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The part implements the box control, input, tab and drop interfaces itself, and every box it
	/// creates gets Control = this, so all box events for slots, types and rulesets come back to
	/// this one instance and are told apart by comparing origin with the three box fields.
	/// </summary>
	[EditorSettingInfo("AI Ruleset", "Displays the AI rulesets of a combatant.\nThe AI ruleset slots of a combatant are displayed, AI rulesets can be equipped on each slot.")]
	public class AIRulesetMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxTab, IUIBoxDrop, IDragOrigin
	{
		/// <summary>
		/// Returned through LimitAllowedUser; the check it enables is CheckUserAllowed, which
		/// rejects combatants whose AI ruleset slot array is empty.
		/// </summary>
		[EditorHelp("Limit Allowed User", "Only combatants that have AI ruleset slots.")]
		[EditorLabel("Comparison part:\nCurrent content: The selected AI ruleset slot or it's AI ruleset (if equipped).\nSelected content: The selected AI ruleset of the AI ruleset box.")]
		public bool limitAllowedUser = false;

		/// <summary>
		/// Holds the type list, the current type index, the current and start parent types and the
		/// type-change keys. CreateTypeList refills it from the combatant's AI ruleset inventory,
		/// and CurrentIndex is shared by the type box, the tabs and the change keys.
		/// </summary>
		[EditorFoldout ("Available AI Types", "Define the AI types that will be displayed in this menu screen.", "")]
		[EditorEndFoldout]
		public MenuTypeSettings<AITypeAsset, AIType> typeSettings = new MenuTypeSettings<AITypeAsset, AIType>();

		/// <summary>
		/// Controls the step after a slot is accepted: Same hands the slot box object over to
		/// typeBox or rulesetBox, One closes the slot box so BoxClosed opens the next box, Multi
		/// only moves focus to the already shown box, and Sequence opens the next box on accept.
		/// </summary>
		[EditorHelp("Display Slot>Type", "Select the box display mode (AI ruleset slot to AI type/ruleset):\n- Same: Slots and types/rulesets use the same UI box.\n- One: Only one box will be displayed at a time. Slots and types/rulesets use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Slots and types/rulesets use different UI boxes.\n- Sequence: Same as 'Multi', but the types/rulesets will only be displayed when a slot was selected.", "")]
		[EditorFoldout ("Slot Box Settings", "Define the content and layout of the AI rulesets slot box.", "")]
		public MenuBoxDisplay displayType = MenuBoxDisplay.Multi;
		/// <summary>
		/// Show overwrites this with typeUIBox when displayType is Same, so in that mode the layout
		/// selected here is not used.
		/// </summary>
		[EditorHelp("Slot Box", "Select the UI box used to display the AI ruleset slots.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\nThe AI ruleset equipped on a slot will be available as selected data via the selected key 'action'.", "")]
		[EditorCondition("displayType", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection slotUIBox = new UIBoxLayoutSelection();

		[EditorSeparator]
		public MenuPortraitTypeSelection slotPortrait = new MenuPortraitTypeSelection();

		[EditorSeparator]
		public AddBackButton slotBackButton = new AddBackButton();

		/// <summary>
		/// When false, ShowSlots passes a null title to SetContent and only the message is shown.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used slot UI box.", "")]
		[EditorSeparator]
		public bool useSlotTitle = false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useSlotTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("SlotTitle")]
		public Content slotTitle;
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState=false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content slotMessage = new Content();
		/// <summary>
		/// Used in CreateSlotChoices for equipped slots, and also for empty slots unless
		/// useEmptyLayout is set.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the slot buttons.", "")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout slotContentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);
		/// <summary>
		/// Only affects slots that have no ruleset equipped; their buttons get the AI ruleset
		/// settings' empty content instead of a ruleset.
		/// </summary>
		[EditorHelp("Use Empty Layout", "Use a different content layout for empty slot buttons.")]
		[EditorFoldout("Empty Content Layout", "Define the layout of the empty slot buttons.", "")]
		public bool useEmptyLayout = false;
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout emptySlotContentLayout;
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)][EditorEndFoldout]
		public Headers slotHeaders = new Headers();
		/// <summary>
		/// Attached only to equipped slot buttons. Their drag wrapper carries the slot index in
		/// AISlot, and DropReceived uses it to unequip the ruleset from that source slot.
		/// </summary>
		[EditorFoldout ("Drag and Drop", "AI ruleset slots can be unequipped by dragging or click-dragging.", "")]
		[EditorEndFoldout(2)]
		public DragSettings dragSlot = new DragSettings();

		/// <summary>
		/// Any value other than UIBox makes an accepted slot go straight to the ruleset box. With
		/// Tabs, CreateRulesetChoices rebuilds typeChoice so ShowRulesets can draw it as tab
		/// buttons. With None, types can only be changed with the type-change keys in the ruleset
		/// box.
		/// </summary>
		[EditorHelp("Type Display", "Select how the AI types will be displayed:\n- None: The types won't be displayed, they can be changed using the type change keys.\n- UI box: The types are displayed in their own UI box.\n- Merged: The types are merged together, i.e. no type separation.\n- Tabs: The types are displayed as tabs in the AI ruleset box.", "")]
		[EditorFoldout("Type Box Settings", "Define the content and layout of the AI type box.", "")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// Plays the role of displayType one step later. Same moves the type box object into
		/// rulesetBox, One closes the type box so BoxClosed opens the rulesets, Multi focuses the
		/// ruleset box that is already shown, and Sequence opens it on accept.
		/// </summary>
		[EditorHelp("Display Type>Ruleset", "Select the box display mode (AI type to AI ruleset):\n- Same: Types and rulesets use the same UI box.\n- One: Only one box will be displayed at a time. Types and rulesets use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Types and rulesets use different UI boxes.\n- Sequence: Same as 'Multi', but the rulesets will only be displayed when a type was selected.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayRuleset = MenuBoxDisplay.Multi;
		/// <summary>
		/// Show replaces this with rulesetUIBox when typeDisplay is UIBox and displayRuleset is
		/// Same. That assignment runs before the slot one, so with both modes set to Same all three
		/// boxes use rulesetUIBox.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the AI types.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("displayRuleset", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection typeUIBox = new UIBoxLayoutSelection();

		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();

		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("AI Ruleset Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("AI Ruleset Slot:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();
		/// <summary>
		/// With this set, the all-types button uses the new layout when any listed type has new
		/// rulesets, and a single type uses it when that type has new ones.
		/// </summary>
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout;
		[EditorFoldout ("Content Layout", "Define the layout of the AI type buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();

		[EditorFoldout("New Type Content Layout", "Define the layout of the AI type buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();

		[EditorFoldout ("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();

		/// <summary>
		/// Also shows the types when displayRuleset is Same, because the type box object is then
		/// moved into rulesetBox.
		/// </summary>
		[EditorHelp("AI Ruleset Box", "Select the UI box used to display the AI rulesets.\nIf 'Same' box display is selected, this box will also display the AI types.", "")]
		[EditorFoldout ("AI Ruleset Box Settings", "Define the content and layout of the AI ruleset box.\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\nThe AI ruleset of an input button will be available as selected data via the selected key 'action'.", "")]
		public UIBoxLayoutSelection rulesetUIBox = new UIBoxLayoutSelection();

		/// <summary>
		/// When set, CreateRulesetChoices appends the slot's equipped ruleset if the inventory
		/// query did not return it. Its position is recorded in equippedIndex, so accepting that
		/// entry unequips it instead of equipping it again.
		/// </summary>
		[EditorHelp("Add Equipped", "Add the currently equipped AI ruleset.")]
		[EditorSeparator]
		public bool addEquipped = false;
		/// <summary>
		/// The highlighted entry is the one at equippedIndex. It also skips the CanUse check, so it
		/// stays active even if it could not be equipped now.
		/// </summary>
		[EditorHelp("Highlight Equipped Input", "Highlight the equipped AI ruleset's input with a defined color.")]
		[EditorCondition("addEquipped", true)]
		public bool highlightEquippedInput = false;
		[EditorHelp("Color", "Select the color used to highlight the equipped AI ruleset's input.")]
		[EditorIndent]
		[EditorCondition("highlightEquippedInput", true)]
		[EditorEndCondition(2)]
		public Color equippedHighlightColor = Color.white;

		/// <summary>
		/// When true, InputAccepted sets wasEquipped after EquipAIRulesetAccess is called. It then
		/// collapses the type and ruleset boxes, rebuilds the slot box and focuses it.
		/// </summary>
		[EditorHelp("Back on Equip", "Equipping a class will return to the class slot box.")]
		[EditorSeparator]
		public bool equipBack = true;
		/// <summary>
		/// Applies to both unequip paths in InputAccepted: the unequip button (action -2) and
		/// accepting the currently equipped entry.
		/// </summary>
		[EditorHelp("Back on Unequip", "Unequipping a class will return to the class slot box.")]
		public bool unequipBack = true;
		[EditorSeparator]
		public MenuPortraitTypeSelection rulesetPortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// Applied to the ruleset list before any button is built and before the back and unequip
		/// entries are inserted, so sorting never moves those entries away from the ends chosen by
		/// their settings.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
		[EditorSeparator]
		public AddBackButton rulesetBackButton = new AddBackButton();
		/// <summary>
		/// UnequipFirst and UnequipLast add an entry with action -2 and a null ruleset.
		/// GetUnequipButton makes it inactive when the current slot has nothing equipped.
		/// </summary>
		[EditorSeparator]
		public AddUnequipButton unequipButton = new AddUnequipButton();

		/// <summary>
		/// This only changes insertion order. With both buttons first, Back is inserted at index 0
		/// and then Unequip at index 0, so Unequip ends up before Back. With both last, Unequip is
		/// added before Back. The else branch reverses both orders.
		/// </summary>
		[EditorHelp("Unequip First", "If both 'Back' and 'Unequip' are displayed first or last in the list, the 'Unequip' button will be added before the 'Back' button.\nIf disabled, the 'Back' button will be before the 'Unequip' button.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool unequipBeforeBack;
		
		/// <summary>
		/// When false, ShowRulesets passes a null title, so ReplaceTypeContent only has the message
		/// to fill.
		/// </summary>
		[EditorHelp ("Show Title", "Display a title in the name box of the used AI ruleset UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		[EditorHelp ("Message Content", "The content displayed in the box.")]
		[EditorFoldout ("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// A ruleset uses newContentLayout only when this is set and its IsNewContent is true. The
		/// mark is cleared through UnmarkView and UnmarkSelection once the ruleset box has focus.
		/// </summary>
		[EditorHelp ("Mark New Behaviours", "Use a different content layout for new AI rulesets.", "")]
		[EditorSeparator]
		public bool useNewContentLayout;
		[EditorFoldout ("Content Layout", "Define the layout of the AI ruleset buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		[EditorFoldout("New Content Layout", "Define the layout of the new AI ruleset buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		[EditorFoldout ("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();

		/// <summary>
		/// The drag for ruleset list buttons is made with GetDrag(null), unlike slot buttons which
		/// pass the combatant. This is how DropReceived tells a list drag from a slot drag by
		/// wrapper.User.
		/// </summary>
		[EditorFoldout ("Drag and Drop", "AI rulesets can be equipped using dragging or click-dragging.", "")]
		[EditorEndFoldout(2)]
		public DragSettings dragRuleset = new DragSettings();

		/// <summary>
		/// The three box fields are also the part's view state: null means that box is not shown.
		/// In the Same modes one box object is moved between them, with the old field set to null,
		/// instead of creating another box.
		/// </summary>
		protected IUIBox slotBox = null;
		protected IUIBox typeBox = null;
		protected IUIBox rulesetBox = null;
		/// <summary>
		/// Index into slotChoice and slotAction, not a slot number; slotAction maps it to the
		/// combatant's slot index.
		/// </summary>
		protected int currentSlot = 0;
		/// <summary>
		/// Index into rulesetChoice, rulesetAction and rulesets, which CreateRulesetChoices keeps
		/// the same length and in the same order.
		/// </summary>
		protected int currentRuleset = 0;
		/// <summary>
		/// Remembers the selected type index for each parent type, so entering or leaving a subtype
		/// level restores the earlier selection there. It is cleared when the screen does not
		/// remember selections and in ResetSelection.
		/// </summary>
		protected Dictionary<AIType, int> lastTypeSelection = new Dictionary<AIType, int>();
		protected List<UIButtonInputContent> slotChoice = null;
		/// <summary>
		/// Parallel to slotChoice. It stays null until CreateSlotChoices runs. ShowTypes,
		/// CreateRulesetChoices, GetSlotRuleset and ShowComparison index it directly, so the slot
		/// list has to be built first; Show ensures this by starting with ShowSlots.
		/// </summary>
		protected List<int> slotAction;
		protected List<UIButtonInputContent> typeChoice = null;
		protected List<UIButtonInputContent> rulesetChoice = null;
		/// <summary>
		/// Parallel to rulesetChoice. Null entries stand for the back and unequip buttons, and
		/// rulesetAction tells which is which.
		/// </summary>
		protected List<AIRulesetShortcut> rulesets = new List<AIRulesetShortcut>();
		/// <summary>
		/// Holds the ruleset ID for real entries, -1 for the back button and -2 for the unequip
		/// button. InputAccepted only tests the negative values; equipping reads the ruleset from
		/// rulesets.
		/// </summary>
		protected List<int> rulesetAction = null;
		/// <summary>
		/// Position of the slot's equipped ruleset in rulesets, or -1 when addEquipped did not find
		/// it. Each entry inserted at the front shifts it. For example, an equipped entry at 2 with
		/// Back and Unequip both placed first ends at 4.
		/// </summary>
		protected int equippedIndex = -1;

		public override bool LimitAllowedUser
		{
			get
			{
				return this.limitAllowedUser;
			}
		}

		
		/// <summary>
		/// A combatant with at least one AI ruleset slot is allowed; a zero-length slot array gives
		/// nothing to equip.
		/// </summary>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			return combatant.AI.AIRulesetSlot.Length != 0;
		}

		/// <summary>
		/// This compares Type objects, so it is true only when value is the AITypeAsset Type
		/// itself, not an instance of it.
		/// </summary>
		public override bool IsType(object value)
		{
			return typeof(AITypeAsset).Equals(value);
		}

		// Base class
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
				// The part counts as opened while any one of its boxes is open. IsClosed below
				// needs all three references cleared, which happens in BoxClosed, in Close(true)
				// or when a box object is handed to another field.
				return this.slotBox != null && this.slotBox.IsOpen || this.typeBox != null && this.typeBox.IsOpen || this.rulesetBox != null && this.rulesetBox.IsOpen;
			}
		}

		public override bool IsClosed
		{
			get
			{
				return this.slotBox == null && this.typeBox == null && this.rulesetBox == null;
			}
		}

		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			// The setter passes the flag to every box that exists. Handed-over boxes are only
			// reached under the field they currently sit in.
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
				if (this.rulesetBox != null)
				{
					this.rulesetBox.IsControlable = value;
				}
			}
		}


		// IUIBoxControl
		public virtual bool Tick(IUIBox origin)
		{
			// Each tick of a controlled box only checks the type-change keys and reports whether a
			// type change was handled.
			if (this.CheckChangeTypeKeys(origin))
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


		protected bool CheckChangeTypeKeys(IUIBox origin)
		{
			// The keys give a nonzero step when pressed. The new index wraps around: with 4 types,
			// index 0 plus a step of -1 becomes 3, and index 3 plus 1 becomes 0.
			int change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if (change != 0)
			{
				// With a type box, the wrapped index is written to the type box's SelectedIndex
				// rather than to CurrentIndex. The ruleset list is rebuilt here only when the keys
				// came from the ruleset box.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					int index = this.typeSettings.CurrentIndex + change;
					if (index < 0)
					{
						index = this.typeChoice.Count - 1;
					}
					else if (index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if (this.typeBox != null)
					{
						this.typeBox.SelectedIndex = index;
					}
					if (this.rulesetBox == origin)
					{
						this.ShowRulesets(false);
					}
				}
				else if (this.rulesetBox == origin)
				{
					// Without a type box, types are changed only from the ruleset box. The type
					// list is rebuilt first so Types.Count is current, then CurrentIndex wraps the
					// same way before the rulesets for the new type are built.
					this.CreateTypeList();
					this.typeSettings.CurrentIndex += change;
					if (this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = this.typeSettings.Types.Count - 1;
					}
					else if (this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					this.ShowRulesets(false);
				}
				return true;
			}
			return false;
		}

		public virtual void BoxOpened(IUIBox origin)
		{

		}

		/// <summary>
		/// Unsubscribes the three combatant handlers that Show or ChangeCombatant added before
		/// touching the boxes.
		/// </summary>
		public override void Close(bool closeImmediately)
		{
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.Changed -= this.CombatantChanged;
				this.screen.Combatant.Events.AIChanged -= this.CombatantChanged;
				this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
			}

			if (UIBoxSetting.IsActive(this.slotBox))
			{
				// The immediate path clears Control before closing and nulls the field here. The
				// delayed path closes with Exit, and the Exit branch of BoxClosed only clears the
				// matching field without opening another box.
				if (closeImmediately == true)
				{
					this.slotBox.Control = null;
					this.slotBox.CloseImmediately();
					this.slotBox = null;
				}
				else
				{
					this.slotBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			
			if (UIBoxSetting.IsActive(this.typeBox))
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
			
			if (UIBoxSetting.IsActive(this.rulesetBox))
			{
				if (closeImmediately == true)
				{
					this.rulesetBox.Control = null;
					this.rulesetBox.CloseImmediately();
					this.rulesetBox = null;
				}
				else
				{
					this.rulesetBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
		}
		
		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit closes, from Close, only drop the reference. Every other ClosingInfo may open a
			// follow-up box, chosen by which box closed and by the display modes.
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (this.slotBox == origin)
				{
					this.slotBox = null;
				}
				else if (this.typeBox == origin)
				{
					this.typeBox = null;
				}
				else if (this.rulesetBox == origin)
				{
					this.rulesetBox = null;
				}
			}
			else
			{
				if (this.slotBox == origin)
				{
					// The field is cleared before any reopen, so ShowTypes, ShowRulesets or
					// ShowSlots create a new box from their layout instead of reusing the closed
					// one.
					this.slotBox = null;
					// Default on the slot box is the forward step of One mode. The type box opens
					// when types use a box, otherwise the ruleset box opens, both focused.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == this.typeDisplay)
						{
							if (MenuBoxDisplay.One == this.displayType)
							{
								this.ShowTypes(true);
							}
						}
						else
						{
							if (MenuBoxDisplay.One == this.displayType)
							{
								this.ShowRulesets(true);
							}
						}
					}
				}
				else if (this.typeBox == origin)
				{
					this.typeBox = null;
					// Default on the type box moves forward to the rulesets in One mode. Cancel
					// moves back to the slots when the slot box is also in One mode.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuBoxDisplay.One == this.displayRuleset)
						{
							this.ShowRulesets(true);
						}
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						if (MenuBoxDisplay.One == this.displayType)
						{
							this.ShowSlots();
						}
					}
				}
				else if (this.rulesetBox == origin)
				{
					this.rulesetBox = null;
					// Root is sent by FocusGained when the slot box regains focus while a One-mode
					// ruleset box is open. The type box is reshown unfocused for the current slot
					// and focus is handed back to the slot box.
					if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.One == this.displayRuleset)
						{
							this.ShowTypes(false);
							if (this.slotBox != null)
							{
								this.slotBox.RequestFocus();
							}
						}
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						// Cancel from the ruleset box goes back to the type box when types use a
						// box, otherwise to the slot box, each only in One mode. In the other
						// modes the previous box was never closed.
						if (MenuTypeDisplay.UIBox == this.typeDisplay)
						{
							if (MenuBoxDisplay.One == this.displayRuleset)
							{
								this.ShowTypes(true);
							}
						}
						else
						{
							if (MenuBoxDisplay.One == this.displayType)
							{
								this.ShowSlots();
							}
						}
					}
				}
			}
		}
		
		public virtual void FocusGained(IUIBox origin)
		{
			// Runs the inventory's AI ruleset data change check on every focus gain, except while
			// Show is building the boxes with blockMarkRefresh set.
			if (!this.blockMarkRefresh)
			{
				if (this.screen != null && this.screen.Combatant != null)
				{
					this.screen.Combatant.Inventory.AIRulesets.CheckDataChanged();
				}
			}
			if (this.slotBox == origin && UIBoxSetting.IsActive(this.slotBox))
			{
				// description
				if (this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
				{
					this.ShowDescription(origin);
				}
				// In Sequence mode, returning to the slot box closes every box that follows it, so
				// they reappear only after a new accept.
				if (MenuBoxDisplay.Sequence == this.displayType)
				{
					if (UIBoxSetting.IsActive(this.typeBox))
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.None);
					}
					if (UIBoxSetting.IsActive(this.rulesetBox))
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
				// A ruleset box still open behind the slot box is folded back. In Same mode the
				// shared object becomes the type box again and is redrawn with types. Sequence
				// simply closes it, and One closes it with Root so BoxClosed reshows the type box.
				if (UIBoxSetting.IsActive(this.rulesetBox))
				{
					if (MenuBoxDisplay.Same == this.displayRuleset && MenuTypeDisplay.UIBox == this.typeDisplay)
					{
						this.typeBox = this.rulesetBox;
						this.rulesetBox = null;
						this.ShowTypes(false);
					}
					else if (MenuBoxDisplay.Sequence == this.displayRuleset)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
					}
					else if (MenuBoxDisplay.One == this.displayRuleset)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.Root);
					}
				}
			}
			else if (this.typeBox == origin && UIBoxSetting.IsActive(this.typeBox))
			{
				// description
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					this.ShowDescription(origin);
					if (MenuBoxDisplay.Sequence == this.displayRuleset && UIBoxSetting.IsActive(this.rulesetBox))
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
			}
			else if (this.rulesetBox == origin && UIBoxSetting.IsActive(this.rulesetBox))
			{
				// description
				if (this.rulesetChoice != null && this.currentRuleset >= 0 && this.currentRuleset < this.rulesetChoice.Count)
				{
					this.ShowDescription(origin);
					this.UnmarkView();
					this.UnmarkSelection();
				}
			}
		}
		
		public virtual void FocusLost(IUIBox origin)
		{
			
		}

		
		// IUIBoxInput
		
		public override bool FocusFirst()
		{
			// Focus goes to the earliest box in the slot, type, ruleset chain that exists. False
			// means no box is available.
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
			else if (this.rulesetBox != null)
			{
				this.rulesetBox.RequestFocus();
				return true;
			}
			return false;
		}

		public override bool IsFocused()
		{
			return this.slotBox != null && this.slotBox.IsFocused || this.typeBox != null && this.typeBox.IsFocused || this.rulesetBox != null && this.rulesetBox.IsFocused;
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
			// The box's OK input is passed on as an accept of its currently selected index, so
			// keyboard accept and button clicks share InputAccepted.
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
		
		public virtual void Canceled(IUIBox origin)
		{
			// Plays the cancel sound from the box's own settings. Back buttons reach Cancel
			// directly from InputAccepted and play no sound here.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}

		protected virtual void Cancel(IUIBox origin)
		{
			// Runs the data change check first, as FocusGained does, before any box is closed or
			// handed over.
			this.screen.Combatant.Inventory.AIRulesets.CheckDataChanged();
			if (this.slotBox == origin)
			{
				// Cancelling the first box leaves the menu by closing the whole screen.
				this.screen.Close();
			}
			else if (this.typeBox == origin)
			{
				// Only at the start parent type does cancelling leave the type box. Deeper subtype
				// levels climb to their parent first, further down.
				if (this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
				{
					// Same hands the type box object back to slotBox and redraws it with slots.
					// One closes it with Cancel so BoxClosed reopens the slots, and in Multi
					// ruleset mode also closes the ruleset box shown next to it. Multi and
					// Sequence just refocus the slot box, Sequence closing the type box first.
					if (this.displayType == MenuBoxDisplay.Same)
					{
						this.slotBox = this.typeBox;
						this.typeBox = null;
						this.ShowSlots();
					}
					else if (MenuBoxDisplay.One == this.displayType)
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.Cancel);
						if (MenuBoxDisplay.Multi == this.displayRuleset)
						{
							this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
						}
					}
					else if (MenuBoxDisplay.Multi == this.displayType)
					{
						this.slotBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayType)
					{
						this.typeBox.Close(MenuScreen.ClosingInfo.None);
						this.slotBox.RequestFocus();
					}
				}
				else
				{
					// Climbing one level restores that level's remembered index. When the parent
					// is null or has no entry yet, the index resets to 0.
					this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
					if (this.typeSettings.CurrentParentType != null && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
					{
						this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
					}
					else
					{
						this.typeSettings.CurrentIndex = 0;
					}
					this.ShowTypes(true);
				}
			}
			else if (this.rulesetBox == origin)
			{
				// This mirrors the accept paths. With a type box, going back targets the types
				// using displayRuleset; without one it goes back to the slots using displayType.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					if (this.displayRuleset == MenuBoxDisplay.Same)
					{
						this.typeBox = this.rulesetBox;
						this.rulesetBox = null;
						this.ShowTypes(true);
					}
					else if (MenuBoxDisplay.One == this.displayRuleset)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.Cancel);
					}
					else if (MenuBoxDisplay.Multi == this.displayRuleset)
					{
						this.typeBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayRuleset)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
						this.typeBox.RequestFocus();
					}
				}
				else
				{
					if (this.displayType == MenuBoxDisplay.Same)
					{
						this.slotBox = this.rulesetBox;
						this.rulesetBox = null;
						this.ShowSlots();
					}
					else if (MenuBoxDisplay.One == this.displayType)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.Cancel);
					}
					else if (MenuBoxDisplay.Multi == this.displayType)
					{
						this.slotBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayType)
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
						this.slotBox.RequestFocus();
					}
				}
			}
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.slotBox == origin)
			{
				// Accepting a button other than the current one first runs InputSelected, so
				// description and follow-up boxes match the accepted slot.
				if (this.slotChoice != null && index >= 0 && index < this.slotChoice.Count)
				{
					if (this.currentSlot != index)
					{
						this.InputSelected(origin, index);
					}
					this.currentSlot = index;
					// -1 is the back button entry of slotAction, which cancels out of the slot
					// box.
					if (this.slotAction[this.currentSlot] == -1)
					{
						this.Cancel(this.slotBox);
					}
					else
					{
						// Same hands the slot box object to the next field and redraws it. One
						// closes the slot box and lets BoxClosed open the next box. Multi only
						// focuses the box that InputSelected already shows, and Sequence opens it
						// focused.
						if (MenuTypeDisplay.UIBox == this.typeDisplay)
						{
							if (MenuBoxDisplay.Same == this.displayType)
							{
								this.typeBox = this.slotBox;
								this.slotBox = null;
								this.ShowTypes(true);
							}
							else if (MenuBoxDisplay.One == this.displayType)
							{
								this.slotBox.Close();
							}
							else if (MenuBoxDisplay.Multi == this.displayType)
							{
								this.typeBox.RequestFocus();
							}
							else if (MenuBoxDisplay.Sequence == this.displayType)
							{
								this.ShowTypes(true);
							}
						}
						else
						{
							if (MenuBoxDisplay.Same == this.displayType)
							{
								this.rulesetBox = this.slotBox;
								this.slotBox = null;
								this.ShowRulesets(true);
							}
							else if (MenuBoxDisplay.One == this.displayType)
							{
								this.slotBox.Close();
							}
							else if (MenuBoxDisplay.Multi == this.displayType)
							{
								this.rulesetBox.RequestFocus();
							}
							else if (MenuBoxDisplay.Sequence == this.displayType)
							{
								this.ShowRulesets(true);
							}
						}
					}
				}
			}
			else if (this.typeBox == origin)
			{
				if (this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
				{
					if (this.typeSettings.CurrentIndex != index)
					{
						this.InputSelected(origin, index);
					}
					this.typeSettings.CurrentIndex = index;
					// A null current type is the back button entry and acts as cancel.
					if (this.typeSettings.CurrentType == null)
					{
						this.Cancel(this.typeBox);
					}
					else
					{
						// A type with subtypes is entered as a new level instead of opening
						// rulesets, unless subtypes are merged or it is the all-types entry. The
						// check against CurrentParentType keeps an already entered level from
						// being entered again.
						AIType subType = this.typeSettings.mergeSubTypes || this.typeSettings.IsAllType(this.typeSettings.CurrentType) ? null : typeSettings.CurrentType;
						if (subType != null && subType != this.typeSettings.CurrentParentType && subType.HasSubTypes())
						{
							this.typeSettings.CurrentParentType = subType;
							if (this.typeSettings.CurrentParentType != null && this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
							{
								this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
							}
							else
							{
								this.typeSettings.CurrentIndex = 0;
							}
							this.ShowTypes(true);
						}
						else
						{
							// Same hands the type box object over to rulesetBox. One closes the
							// type box so BoxClosed opens the rulesets, Multi focuses the ruleset
							// box already shown, and Sequence opens it focused.
							if (this.displayRuleset == MenuBoxDisplay.Same)
							{
								this.rulesetBox = this.typeBox;
								this.typeBox = null;
								this.ShowRulesets(true);
							}
							else if (MenuBoxDisplay.One == this.displayRuleset)
							{
								this.typeBox.Close();
							}
							else if (MenuBoxDisplay.Multi == this.displayRuleset)
							{
								this.rulesetBox.RequestFocus();
							}
							else if (MenuBoxDisplay.Sequence == this.displayRuleset)
							{
								this.ShowRulesets(true);
							}
						}
					}
				}
			}
			else if (this.rulesetBox == origin)
			{
				if (this.rulesetChoice != null && index >= 0 && index < this.rulesetChoice.Count)
				{
					this.currentRuleset = index;
					bool wasEquipped = false;
					// Null entries are the buttons added by CreateRulesetChoices: -1 goes back,
					// and -2 unequips the slot mapped by slotAction[currentSlot].
					if (this.rulesets[this.currentRuleset] == null)
					{
						if (this.rulesetAction[this.currentRuleset] == -1)
						{
							this.Cancel(this.rulesetBox);
						}
						else if (this.rulesetAction[this.currentRuleset] == -2)
						{
							this.screen.Combatant.AI.UnequipAIRulesetSlotAccess(this.slotAction[this.currentSlot], this.screen.Combatant.IsPlayerControlled(), true);
							if (this.unequipBack)
							{
								wasEquipped = true;
							}
						}
					}
					else if (this.rulesets[this.currentRuleset] != null)
					{
						// Accepting the entry at equippedIndex (only set with addEquipped)
						// unequips the slot instead of equipping the same ruleset again.
						if (this.equippedIndex == this.currentRuleset)
						{
							this.screen.Combatant.AI.UnequipAIRulesetSlotAccess(this.slotAction[this.currentSlot], this.screen.Combatant.IsPlayerControlled(), true);
							if (this.unequipBack)
							{
								wasEquipped = true;
							}
						}
						else
						{
							// Any other ruleset is equipped into the slot mapped by
							// slotAction[currentSlot], using the ruleset's Setting cast to
							// AIRulesetSetting.
							this.screen.Combatant.AI.EquipAIRulesetAccess((AIRulesetSetting)this.rulesets[this.currentRuleset].Setting, this.slotAction[this.currentSlot],
							                                              this.screen.Combatant.IsPlayerControlled(), this.screen.Combatant.IsPlayerControlled(), true);
							if (this.equipBack)
							{
								wasEquipped = true;
							}
						}
					}
					// wasEquipped only means the Back on Equip or Back on Unequip option applies.
					// The type and ruleset boxes are collapsed or handed back so that ShowSlots
					// can rebuild the slot list with the changed ruleset and take focus.
					if (wasEquipped)
					{
						if (MenuTypeDisplay.UIBox == this.typeDisplay)
						{
							// When both modes are Same, the single shared box goes back to slotBox
							// and ShowSlots below redraws it with slots.
							if (MenuBoxDisplay.Same == this.displayType && MenuBoxDisplay.Same == this.displayRuleset)
							{
								this.slotBox = this.rulesetBox;
								this.rulesetBox = null;
							}
							else if (MenuBoxDisplay.Multi == this.displayType)
							{
								// With the slot box in Multi mode the type box stays beside it. A
								// shared ruleset box becomes the type box again, One mode reshows
								// the types that were closed, and Sequence closes the ruleset box.
								if (this.displayRuleset == MenuBoxDisplay.Same)
								{
									this.typeBox = this.rulesetBox;
									this.rulesetBox = null;
									this.ShowTypes(true);
								}
								else if (MenuBoxDisplay.One == this.displayRuleset)
								{
									this.ShowTypes(true);
								}
								else if (MenuBoxDisplay.Sequence == this.displayRuleset)
								{
									this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
								}
							}
							else
							{
								// In the remaining modes every box after the slot box is closed,
								// except a Multi ruleset box, which is left open.
								if (MenuBoxDisplay.Multi != this.displayRuleset && UIBoxSetting.IsActive(this.rulesetBox))
								{
									this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
								}
								if (UIBoxSetting.IsActive(this.typeBox))
								{
									this.typeBox.Close(MenuScreen.ClosingInfo.None);
								}
							}
						}
						else
						{
							// Without a type box, a shared box returns to slotBox, and a separate
							// ruleset box is closed unless the slot mode is Multi.
							if (MenuBoxDisplay.Same == this.displayType)
							{
								this.slotBox = this.rulesetBox;
								this.rulesetBox = null;
							}
							else if (MenuBoxDisplay.Multi != this.displayType && UIBoxSetting.IsActive(this.rulesetBox))
							{
								this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
							}
						}
						this.ShowSlots();
						this.slotBox.RequestFocus();
					}
				}
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.slotBox == origin)
			{
				// Selecting a slot redraws the next box at once in Multi mode. In Sequence mode it
				// is redrawn only if it is already open, so highlighting alone never opens it.
				this.currentSlot = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				if (MenuBoxDisplay.Multi == this.displayType)
				{
					if (MenuTypeDisplay.UIBox == this.typeDisplay)
					{
						this.ShowTypes(false);
					}
					else
					{
						this.ShowRulesets(false);
					}
				}
				else if (MenuBoxDisplay.Sequence == this.displayType &&
					(MenuTypeDisplay.UIBox == this.typeDisplay ? UIBoxSetting.IsActive(this.typeBox) : UIBoxSetting.IsActive(this.rulesetBox)))
				{
					if (MenuTypeDisplay.UIBox == this.typeDisplay)
					{
						this.ShowTypes(false);
					}
					else
					{
						this.ShowRulesets(false);
					}
				}
			}
			else if (this.typeBox == origin)
			{
				this.typeSettings.CurrentIndex = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				// The selection is remembered under the current parent type, which is what Cancel
				// and entering a subtype level restore from.
				if (this.typeSettings.CurrentParentType != null)
				{
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
				}
				if (MenuBoxDisplay.Multi == this.displayRuleset)
				{
					this.ShowRulesets(false);
				}
				else if (MenuBoxDisplay.Sequence == this.displayRuleset && UIBoxSetting.IsActive(this.rulesetBox))
				{
					this.ShowRulesets(false);
				}
			}
			else if (this.rulesetBox == origin)
			{
				this.currentRuleset = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
				}
			}
		}
		
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			// Tabs only exist on the ruleset box in Tabs mode, where the tab index is a type
			// index.
			if (this.rulesetBox == origin)
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowRulesets(false);
			}
		}


		public bool DroppedOnObject(object target, DragInfo drag)
		{
			// A drag released over a world object is handed to the wrapper's UseOn when the object
			// resolves to a combatant. Any other target or content is rejected with false.
			Combatant combatant = ORKComponentHelper.ToCombatant(target);
			if (combatant != null && drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				if (wrapper.UseOn(combatant, true))
				{
					return true;
				}
			}
			return false;
		}

		public bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			return false;
		}

		public bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			if (drag != null && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				if (wrapper.Shortcut is AIRulesetShortcut)
				{
					// Only a slot button that maps to a real slot takes the drop, so the back
					// button entry (-1) rejects it. A drag from a slot carries a User and is first
					// unequipped from its source slot, then equipped on the target slot.
					if (this.slotBox == origin && index >= 0 && index < this.slotAction.Count && this.slotAction[index] >= 0 && this.slotAction[index] < this.screen.Combatant.AI.AIRulesetSlot.Length)
					{
						if (wrapper.User != null)
						{
							wrapper.User.AI.UnequipAIRulesetSlotAccess(wrapper.AISlot, true, true);
						}
						this.screen.Combatant.AI.EquipAIRulesetAccess((AIRulesetSetting)((AIRulesetShortcut)wrapper.Shortcut).Setting, this.slotAction[index], true, true, true);

						// The target slot becomes the current one, and in Sequence modes the boxes
						// after it are closed, as when the slot box regains focus.
						this.slotBox.SelectedIndex = index;
						this.currentSlot = index;
						if (MenuBoxDisplay.Sequence == this.displayType)
						{
							if (UIBoxSetting.IsActive(this.typeBox))
							{
								this.typeBox.Close(MenuScreen.ClosingInfo.None);
							}
							if (UIBoxSetting.IsActive(this.rulesetBox))
							{
								this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
							}
						}
						if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.Sequence == this.displayRuleset && UIBoxSetting.IsActive(this.rulesetBox))
						{
							this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
						}
						this.slotBox.RequestFocus();
						return true;
					}
					else if (wrapper.User != null && (this.typeBox == origin || this.rulesetBox == origin))
					{
						wrapper.User.AI.UnequipAIRulesetSlotAccess(wrapper.AISlot, true, true);
						return true;
					}
				}
			}
			return false;
		}
		

		protected void CreateSlotChoices()
		{
			// Both lists are replaced, not cleared, so each rebuild starts from empty. With no
			// combatant they stay empty.
			this.slotChoice = new List<UIButtonInputContent>();
			this.slotAction = new List<int>();
			if (this.screen.Combatant != null)
			{
				UIButtonInputContent content;
				// One button per combatant slot in slot order. Before the back button,
				// slotAction[i] equals i. For example, 3 slots with Back placed first give actions
				// -1, 0, 1, 2, which is why other code maps through slotAction instead of using
				// currentSlot as a slot index.
				for (int i = 0; i < this.screen.Combatant.AI.AIRulesetSlot.Length; i++)
				{
					content = null;
					// Equipped slots get a drag wrapper tagged with the slot index, and the
					// ruleset becomes the button's schematic context and portrait source.
					if (this.screen.Combatant.AI.AIRulesetSlot[i].Equipped)
					{
						DragShortcutWrapper drag = this.screen.Combatant.AI.AIRulesetSlot[i].AIRuleset.GetDrag(this.screen.Combatant);
						drag.AISlot = i;
						content = this.slotContentLayout.GetContent(ORK.AIRulesets.GetSlotContent(i), this.screen.Combatant.AI.AIRulesetSlot[i].AIRuleset, this.screen.Combatant, drag);
						this.dragSlot.Use(content, drag);
						content.SchematicContext = this.screen.Combatant.AI.AIRulesetSlot[i].AIRuleset;
						this.slotPortrait.SetButtonPortrait(content, this.screen.Combatant.AI.AIRulesetSlot[i].AIRuleset, this.screen.Combatant);
					}
					else
					{
						if (this.useEmptyLayout)
						{
							content = this.emptySlotContentLayout.GetContent(ORK.AIRulesets.GetSlotContent(i), ORK.AIRulesets.emptyContent);
						}
						else
						{
							content = this.slotContentLayout.GetContent(ORK.AIRulesets.GetSlotContent(i), ORK.AIRulesets.emptyContent);
						}
					}
					// The <slotindex> placeholder is replaced in every slot button, empty or not.
					content.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(i));
					// Blocked slots still get a button and an action, but the button is inactive.
					content.IsActive = !this.screen.Combatant.AI.AIRulesetSlot[i].Blocked;
					this.slotChoice.Add(content);
					this.slotAction.Add(i);
				}
				this.slotBackButton.AddButton(this.slotChoice, this.slotAction);
			}
		}
		
		protected void CreateTypeList()
		{
			// The first argument tells the type settings whether types are shown in their own box.
			this.typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == this.typeDisplay, this.screen.Combatant.Inventory.AIRulesets.AITypes, ORK.AITypes);
		}

		protected void CreateTypeChoices()
		{
			this.typeChoice = new List<UIButtonInputContent>();
			if (this.screen.Combatant != null)
			{
				this.CreateTypeList();
				UIButtonInputContent content;
				for (int i = 0; i < this.typeSettings.Types.Count; i++)
				{
					content = null;
					// The all-types entry uses allTypeButton content. When empty types are shown
					// but not kept active, it is active only if the inventory is not empty.
					if (this.typeSettings.IsAllType(this.typeSettings.Types[i]))
					{
						if (this.useNewTypeContentLayout && this.screen.Combatant.Inventory.AIRulesets.AITypes.HasNewTypes(true, this.typeSettings.Types))
						{
							content = this.newTypeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							content = this.typeContentLayout.GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = !this.screen.Combatant.Inventory.IsEmpty;
						}
					}
					else
					{
						if (this.useNewTypeContentLayout && this.screen.Combatant.Inventory.AIRulesets.AITypes.HasType(true, this.typeSettings.Types[i], true))
						{
							content = this.newTypeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						else
						{
							content = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						// Type buttons change their active state only when empty types are shown
						// but not kept active. Otherwise they keep what the layout produced.
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = this.screen.Combatant.Inventory.AIRulesets.AITypes.HasType(MenuTypeDisplay.UIBox == this.typeDisplay || this.typeSettings.mergeSubTypes, this.typeSettings.Types[i], false);
						}
						if (this.typeSettings.enableTypeTooltip)
						{
							content.Tooltip = this.typeSettings.Types[i];
						}
					}
					this.typeChoice.Add(content);
				}
				// Only a type box gets a back button, added to both typeChoice and Types so
				// indices stay aligned; tabs have none.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					this.typeBackButton.AddButton<AIType>(this.typeChoice, this.typeSettings.Types);
				}
			}
		}

		protected void CreateRulesetChoices()
		{
			// rulesets is cleared here because the inventory queries below append to it through
			// the ref argument.
			this.rulesets.Clear();
			this.rulesetChoice = new List<UIButtonInputContent>();
			this.rulesetAction = new List<int>();
			this.equippedIndex = -1;
			if (this.screen.Combatant != null)
			{
				// In Tabs mode typeChoice is rebuilt on every ruleset rebuild, because
				// ShowRulesets draws the tabs from it.
				if (MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.CreateTypeChoices();
				}
				// The all-types path runs in Merged mode or when the current type is the all-types
				// entry. With allTypes set it lists by the current parent type; otherwise it
				// appends each real type in Types in turn, skipping null and all-types entries.
				if (MenuTypeDisplay.Merged == this.typeDisplay || (this.typeSettings.IsAllType(this.typeSettings.CurrentType) && (MenuTypeDisplay.UIBox == this.typeDisplay || MenuTypeDisplay.Tabs == this.typeDisplay || this.typeDisplay == MenuTypeDisplay.None)))
				{
					if (this.typeSettings.allTypes == true)
					{
						this.screen.Combatant.Inventory.AIRulesets.GetByAIType(this.typeSettings.CurrentParentType, this.typeSettings.mergeSubTypes, ref this.rulesets);
					}
					else if (this.typeSettings.Types != null)
					{
						for (int i = 0; i < this.typeSettings.Types.Count; i++)
						{
							if (this.typeSettings.Types[i] != null && this.typeSettings.IsAllType(this.typeSettings.Types[i]) == false)
							{
								this.screen.Combatant.Inventory.AIRulesets.GetByAIType(this.typeSettings.Types[i], this.typeSettings.mergeSubTypes, ref this.rulesets);
							}
						}
					}
				}
				else if (this.typeSettings.CurrentType != null)
				{
					this.screen.Combatant.Inventory.AIRulesets.GetByAIType(this.typeSettings.CurrentType, this.typeSettings.mergeSubTypes, ref this.rulesets);
				}

				if (this.rulesets.Count > 0)
				{
					// slotAction is indexed by currentSlot, so the slot list must have been built
					// before rulesets are listed; a back button entry in slotAction holds -1 and
					// gives no slot here.
					AIRulesetSlot slot = this.slotAction[this.currentSlot] >= 0 ?
						this.screen.Combatant.AI.AIRulesetSlot[this.slotAction[this.currentSlot]] : null;
					// The equipped ruleset is added only when the list is not empty, so a type
					// with no rulesets never shows it.
					if (this.addEquipped && slot != null && slot.AIRuleset != null && this.rulesets.Contains(slot.AIRuleset) == false)
					{
						this.rulesets.Add(slot.AIRuleset);
					}

					// Sorting happens before buttons are built, so equippedIndex is measured in
					// sorted order.
					Screen.Sort(this.contentSorter, ref this.rulesets);
					for (int i = 0; i < this.rulesets.Count; i++)
					{
						if (this.rulesets[i] != null)
						{
							DragShortcutWrapper drag = this.rulesets[i].GetDrag(null);
							UIButtonInputContent content = this.useNewContentLayout && this.rulesets[i].IsNewContent ? 
								this.newContentLayout.GetContent(rulesets[i], this.screen.Combatant, drag) : this.contentLayout.GetContent(rulesets[i], this.screen.Combatant, drag);
							UIButtonInputContent choice = content;
							choice = content;
							// The equipped entry is exempt from the CanUse check. Every other
							// ruleset is active only if the combatant can use it now.
							if (this.addEquipped && slot != null && slot.AIRuleset == this.rulesets[i])
							{
								this.equippedIndex = i;
								if (this.highlightEquippedInput)
								{
									choice.HighlightColor = this.equippedHighlightColor;
								}
							}
							else
							{
								choice.IsActive = rulesets[i].CanUse(this.screen.Combatant, false, false);
							}
							this.dragRuleset.Use(choice, drag);
							choice.SchematicContext = this.rulesets[i];
							this.rulesetPortrait.SetButtonPortrait(choice, this.rulesets[i], this.screen.Combatant);
							this.rulesetChoice.Add(choice);
							this.rulesetAction.Add(this.rulesets[i].ID);
						}
					}
				}

				// After this block, entries added at the front have shifted any equippedIndex by
				// one each. Entries added at the end leave it unchanged.
				if (this.unequipBeforeBack)
				{
					if (this.rulesetBackButton.First)
					{
						this.rulesetChoice.Insert(0, this.rulesetBackButton.GetButton());
						this.rulesetAction.Insert(0, -1);
						this.rulesets.Insert(0, null);
						// Equip index adjustment
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.unequipButton.UnequipFirst)
					{
						this.rulesetChoice.Insert(0, this.GetUnequipButton());
						this.rulesetAction.Insert(0, -2);
						this.rulesets.Insert(0, null);
						// Equip index adjustment
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.unequipButton.UnequipLast)
					{
						this.rulesetChoice.Add(this.GetUnequipButton());
						this.rulesetAction.Add(-2);
						this.rulesets.Add(null);
					}
					if (this.rulesetBackButton.Last)
					{
						this.rulesetChoice.Add(this.rulesetBackButton.GetButton());
						this.rulesetAction.Add(-1);
						this.rulesets.Add(null);
					}
				}
				else
				{
					if (this.unequipButton.UnequipFirst)
					{
						this.rulesetChoice.Insert(0, this.GetUnequipButton());
						this.rulesetAction.Insert(0, -2);
						this.rulesets.Insert(0, null);
						// Equip index adjustment
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.rulesetBackButton.First)
					{
						this.rulesetChoice.Insert(0, this.rulesetBackButton.GetButton());
						this.rulesetAction.Insert(0, -1);
						this.rulesets.Insert(0, null);
						// Equip index adjustment
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					if (this.rulesetBackButton.Last)
					{
						this.rulesetChoice.Add(this.rulesetBackButton.GetButton());
						this.rulesetAction.Add(-1);
						this.rulesets.Add(null);
					}
					if (this.unequipButton.UnequipLast)
					{
						this.rulesetChoice.Add(this.GetUnequipButton());
						this.rulesetAction.Add(-2);
						this.rulesets.Add(null);
					}
				}
			}
		}

		
		protected UIButtonInputContent GetUnequipButton()
		{
			// The unequip button is inactive when the current slot has no ruleset equipped.
			UIButtonInputContent content = this.unequipButton.GetButton();
			content.IsActive = this.GetSlotRuleset() != null;
			return content;
		}
		
		protected AIRulesetShortcut GetSlotRuleset()
		{
			// Returns null for the back button, an index outside slotAction or the slot array, or
			// an empty slot.
			if (this.currentSlot >= 0 && this.currentSlot < this.slotAction.Count &&
				this.slotAction[this.currentSlot] >= 0 && this.slotAction[this.currentSlot] < this.screen.Combatant.AI.AIRulesetSlot.Length)
			{
				return this.screen.Combatant.AI.AIRulesetSlot[this.slotAction[this.currentSlot]].AIRuleset;
			}
			return null;
		}
		

		protected void ShowDescription(IUIBox origin)
		{
			// Each box passes its selected button and a matching content: the slot's equipped
			// ruleset, the type's description content, or the ruleset entry, which is null for
			// back and unequip. Out-of-range indices clear the description.
			if (this.slotBox == origin)
			{
				if (this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
				{
					this.screen.ShowDescription(this.slotChoice[this.currentSlot], this.GetSlotRuleset(), this.slotBox);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.typeBox == origin)
			{
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex], this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.typeBox);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.rulesetBox == origin)
			{
				if (this.rulesetChoice != null && this.currentRuleset >= 0 && this.currentRuleset < this.rulesetChoice.Count)
				{
					this.screen.ShowDescription(this.rulesetChoice[this.currentRuleset], this.rulesets[this.currentRuleset], this.rulesetBox);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			// The comparison is refreshed after every description change, whichever box caused it.
			this.ShowComparison();
		}
		
		public override bool ShowFirstDescription()
		{
			// Only the focused box shows a description, checked in slot, type, ruleset order.
			// False means no focused box has a valid selection.
			if (this.slotBox != null && this.slotBox.IsFocused && this.slotChoice != null && this.currentSlot >= 0 && this.currentSlot < this.slotChoice.Count)
			{
				this.ShowDescription(this.slotBox);
				return true;
			}
			else if (this.typeBox != null && this.typeBox.IsFocused && this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.typeBox);
				return true;
			}
			else if (this.rulesetBox != null && this.rulesetBox.IsFocused && this.rulesetChoice != null && this.currentRuleset >= 0 && this.currentRuleset < this.rulesetChoice.Count)
			{
				this.ShowDescription(this.rulesetBox);
				return true;
			}
			return false;
		}
		
		protected virtual void ShowComparison()
		{
			IContent currentContent = null;
			IContent selectedContent = null;
			// The current side is the slot itself when it is empty, otherwise the equipped
			// ruleset's drag content for the combatant.
			if (this.currentSlot >= 0 && this.currentSlot < this.slotAction.Count &&
			    this.slotAction[this.currentSlot] >= 0 && this.slotAction[this.currentSlot] < this.screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = this.screen.Combatant.AI.AIRulesetSlot[this.slotAction[this.currentSlot]];
				currentContent = slot == null || slot.Equipped == false ? slot : (IContent)slot.AIRuleset.GetDrag(this.screen.Combatant);
			}
			// The selected side is filled only while the ruleset box is active. Back and unequip
			// entries give null.
			if (UIBoxSetting.IsActive(this.rulesetBox) && this.rulesets != null && this.currentRuleset >= 0 && this.currentRuleset < this.rulesets.Count)
			{
				selectedContent = this.rulesets[this.currentRuleset] != null && this.rulesets[this.currentRuleset].Setting != null ? this.rulesets[this.currentRuleset].GetDrag(this.screen.Combatant) : null;
			}
			this.screen.ShowComparison(currentContent, selectedContent);
		}
		
		
		public override void Refresh()
		{
			// in case this blocks refreshing somehow
			this.markRefresh = false;

			// Only open boxes are rebuilt. typeChoice is still rebuilt when no type box is open,
			// and the rulesets come last so they use the updated type list.
			if (UIBoxSetting.IsActive(this.slotBox))
			{
				this.ShowSlots();
			}
			if (UIBoxSetting.IsActive(this.typeBox))
			{
				this.ShowTypes(false);
			}
			else
			{
				this.CreateTypeChoices();
			}
			if (UIBoxSetting.IsActive(this.rulesetBox))
			{
				this.ShowRulesets(false);
			}
		}

		
		public override void Show(MenuScreen s)
		{
			// The start parent type and type list are set up before any box is built, since the
			// slot box may open follow-up boxes at once.
			this.screen = s;
			
			this.typeSettings.SetStartParentType();
			this.CreateTypeList();
			
			// The Same layout copies run ruleset-to-type first, then type-to-slot, so one layout
			// can flow through all three box fields.
			if (MenuTypeDisplay.UIBox == this.typeDisplay && this.displayRuleset == MenuBoxDisplay.Same)
			{
				this.typeUIBox = this.rulesetUIBox;
			}
			if (this.displayType == MenuBoxDisplay.Same)
			{
				this.slotUIBox = this.typeUIBox;
			}
			// Close and ChangeCombatant remove these same handlers, so each Show needs a matching
			// Close before the next Show to avoid duplicate subscriptions.
			this.screen.Combatant.Events.Changed += this.CombatantChanged;
			this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			
			this.Show();
		}

		public override void ChangeCombatant(Combatant old)
		{
			// The handlers move from the old combatant to the screen's current one. The boxes are
			// not rebuilt here; MarkRefresh is called instead.
			old.Events.Changed -= this.CombatantChanged;
			old.Events.AIChanged -= this.CombatantChanged;
			old.Inventory.Changed -= this.MarkRefresh;

			this.screen.Combatant.Events.Changed += this.CombatantChanged;
			this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;

			this.MarkRefresh();
		}

		public void CombatantChanged(Combatant c)
		{
			// Shared handler for the combatant's Changed and AIChanged events; both only mark a
			// refresh.
			this.MarkRefresh();
		}

		public override void ResetSelection()
		{
			this.currentSlot = 0;
			this.typeSettings.CurrentIndex = 0;
			this.currentRuleset = 0;
			this.lastTypeSelection.Clear();
		}

		public void Show()
		{
			// blockMarkRefresh stays set while the slot box and any boxes its selection opens are
			// built, so FocusGained skips the data change check during this setup.
			this.blockMarkRefresh = true;
			if (this.screen.RememberSelection == false)
			{
				this.currentSlot = 0;
				this.typeSettings.CurrentIndex = 0;
				this.currentRuleset = 0;
				this.lastTypeSelection.Clear();
			}
			this.ShowSlots();
			this.blockMarkRefresh = false;
		}
		
		protected void ShowSlots()
		{
			this.CreateSlotChoices();
			// The existing slot box is reused unless it is missing or closing. A new box gets this
			// part as control and the screen's pause setting.
			if (this.slotBox == null || this.slotBox.IsClosingOrClosed)
			{
				this.slotBox = this.slotUIBox.Create();
				if (this.slotBox != null)
				{
					this.slotBox.Control = this;
					this.slotBox.InPause = this.screen.pauseGame;
				}
			}
			if (this.slotBox != null)
			{
				// currentSlot is clamped to the rebuilt list. For example, going from 4 buttons to
				// 2 moves index 3 to 1.
				ValueHelper.Limit(ref this.currentSlot, 0, this.slotChoice.Count - 1);
				this.slotBox.SchematicContext = this.screen.Combatant;
				this.slotBox.SetContent(this.useSlotTitle ? this.screen.GetUserContent(this.slotTitle.GetContent()) : null, this.screen.GetUserContent(this.slotMessage.GetContent()));
				this.slotBox.SetHeaderContent(this.slotHeaders.GetContent());
				this.slotPortrait.SetBoxPortrait(this.slotBox, this.screen.Combatant);
				this.slotBox.SetInputs<UIButtonInputContent>(this.slotChoice);
				this.slotBox.SelectInput(this.currentSlot, false);
				this.slotBox.Open();
				// When the reopened slot box has focus, Sequence modes close the boxes after it,
				// as FocusGained does.
				if (this.slotBox.IsFocused)
				{
					if (MenuBoxDisplay.Sequence == this.displayType)
					{
						if (UIBoxSetting.IsActive(this.typeBox))
						{
							this.typeBox.Close(MenuScreen.ClosingInfo.None);
						}
						if (UIBoxSetting.IsActive(this.rulesetBox))
						{
							this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
						}
					}
					if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.Sequence == this.displayRuleset && UIBoxSetting.IsActive(this.rulesetBox))
					{
						this.rulesetBox.Close(MenuScreen.ClosingInfo.None);
					}
				}
				// Running InputSelected last updates the description and, in Multi or Sequence
				// mode, the boxes after the slot box.
				this.InputSelected(this.slotBox, this.currentSlot);
			}
		}
		
		protected void ShowTypes(bool openFocused)
		{
			this.CreateTypeChoices();
			if (this.typeBox == null || this.typeBox.IsClosingOrClosed)
			{
				this.typeBox = this.typeUIBox.Create();
				if (this.typeBox != null)
				{
					this.typeBox.Control = this;
					this.typeBox.InPause = this.screen.pauseGame;
					// FocusOnOpen is only set on a newly created box. A reused box keeps the value
					// it was given before.
					this.typeBox.FocusOnOpen = openFocused;
				}
			}
			if (this.typeBox != null)
			{
				// The type index is clamped to the rebuilt type list before it is selected.
				this.typeSettings.LimitIndex(this.typeChoice.Count - 1);
				this.typeBox.SchematicContext = this.screen.Combatant;
				UIContent title = this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null;
				UIContent message = this.screen.GetUserContent(this.typeMessage.GetContent());
				// For a valid slot, its content and formatted index fill the title and message.
				// The back button or an invalid index puts null content in their place.
				if (this.currentSlot >= 0 && this.currentSlot < this.slotAction.Count &&
				    this.slotAction[this.currentSlot] >= 0 && this.slotAction[this.currentSlot] < this.screen.Combatant.AI.AIRulesetSlot.Length)
				{
					if (title != null)
					{
						title.ReplaceContent(ORK.AIRulesets.GetSlotContent(this.slotAction[this.currentSlot]));
						title.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(this.slotAction[this.currentSlot]));
					}
					message.ReplaceContent(ORK.AIRulesets.GetSlotContent(this.slotAction[this.currentSlot]));
					message.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(this.slotAction[this.currentSlot]));
				}
				else
				{
					if (title != null)
					{
						title.ReplaceContent(null);
					}
					message.ReplaceContent(null);
				}
				this.typeBox.SetContent(title, message);
				this.typeBox.SetHeaderContent(this.typeHeaders.GetContent());
				this.typeBox.SetInputs<UIButtonInputContent>(this.typeChoice);
				this.typeBox.SelectInput(this.typeSettings.CurrentIndex, false);
				this.typeBox.Open();
				this.InputSelected(this.typeBox, this.typeSettings.CurrentIndex);
			}
		}

		protected void ShowRulesets(bool openFocused)
		{
			this.CreateRulesetChoices();
			if (this.rulesetBox == null || this.rulesetBox.IsClosingOrClosed)
			{
				this.rulesetBox = this.rulesetUIBox.Create();
				if (this.rulesetBox != null)
				{
					this.rulesetBox.Control = this;
					this.rulesetBox.InPause = this.screen.pauseGame;
					this.rulesetBox.FocusOnOpen = openFocused;
				}
			}
			if (this.rulesetBox != null)
			{
				// An empty list keeps index 0; otherwise the index is clamped to the rebuilt list.
				if (this.rulesetChoice == null)
				{
					// no more in list
					this.currentRuleset = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.currentRuleset, 0, this.rulesetChoice.Count - 1);
				}
				UIContent title = this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null;
				UIContent message = this.screen.GetUserContent(this.message.GetContent());
				// The current type's content is put into the title and message. The first argument
				// says whether types are merged.
				this.typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.typeDisplay, title, message);
				this.rulesetBox.SchematicContext = this.screen.Combatant;
				this.rulesetBox.SetContent(title, message);
				this.rulesetBox.SetHeaderContent(this.headers.GetContent());
				this.rulesetPortrait.SetBoxPortrait(this.rulesetBox, this.screen.Combatant);
				this.rulesetBox.SetInputs<UIButtonInputContent>(this.rulesetChoice);
				this.rulesetBox.SelectInput(this.currentRuleset, false);
				// In Tabs mode the types become tab buttons on the ruleset box, with the current
				// type index as the selected tab.
				if (MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.rulesetBox.SetTabButtons<UIButtonInputContent>(this.typeChoice);
					this.rulesetBox.SelectTab(this.typeSettings.CurrentIndex, false);
				}
				this.rulesetBox.Open();
				if (this.rulesetBox.IsFocused)
				{
					this.UnmarkView();
				}
				// InputSelected is called with the clamped index so description and selection
				// marks follow the shown list.
				this.InputSelected(this.rulesetBox, this.currentRuleset);
			}
		}

		
		protected void UnmarkView()
		{
			// Each ruleset whose view mark is cleared signals a data change on the inventory, with
			// false. Null entries for back and unequip are skipped.
			if (MarkNewContent.AIRuleset.IsUnmarkView)
			{
				for (int i = 0; i < this.rulesets.Count; i++)
				{
					if (this.rulesets[i] != null && MarkNewContent.AIRuleset.UnmarkView(this.rulesets[i], null))
					{
						this.screen.Combatant.Inventory.AIRulesets.MarkDataChanged(false);
					}
				}
			}
		}
		
		protected void UnmarkSelection()
		{
			// Only a real ruleset at the current index is unmarked. Clearing its selection mark
			// signals a data change with true.
			if (this.rulesets != null && this.currentRuleset >= 0 && this.currentRuleset < this.rulesets.Count && this.rulesets[this.currentRuleset] != null)
			{
				if (MarkNewContent.AIRuleset.UnmarkSelection(this.rulesets[this.currentRuleset], null))
				{
					this.screen.Combatant.Inventory.AIRulesets.MarkDataChanged(true);
				}
			}
		}
	}
}
