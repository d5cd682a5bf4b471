using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The slot equip menu part class.
	/// <para>This menu part displays a list of content for a defined equipment slot.
	/// The currently equipped content can be added and highlighted.</para>
	/// </summary>
	[EditorSettingInfo("Single Slot", "Displays a list of content for a defined equipment slot, " +
		"class slot, AI behaviour slot, AI ruleset slot or shortcut slot of a combatant.\n" +
		"The currently equipped content can be added and highlighted.")]
	public class SingleSlotMenuPart : UI.Parts.BaseSimpleTypeMenuPart, 
		IUIBoxControl, IUIBoxInput, IUIBoxTab, IDragOrigin
	{
		/// <summary>
		/// The title content of the type box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Slot:\n" +
			"<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, " +
			"<usershortname> = short name, " +
			"<userdescription> = description, " +
			"<usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, " +
			"<usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, <usertypeicon> = type icon, " +
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		/// <summary>
		/// The title content of the list box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Slot:\n" +
			"<name> = name, " +
			"<shortname> = short name, " +
			"<description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"Type Content:\n" +
			"<typename> = type name, " +
			"<typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, " +
			"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, " +
			"<usershortname> = short name, " +
			"<userdescription> = description, " +
			"<usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, " +
			"<usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, <usertypeicon> = type icon, " +
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// The type UI box [AUTOMATIC].
		/// </summary>
		protected IUIBox typeBox;
		/// <summary>
		/// The list UI box [AUTOMATIC].
		/// </summary>
		protected IUIBox listBox;
		/// <summary>
		/// The type choices [AUTOMATIC].
		/// </summary>
		protected List<UIButtonInputContent> typeChoice;
		/// <summary>
		/// The list choices [AUTOMATIC].
		/// </summary>
		protected List<UIButtonInputContent> listChoice;
		/// <summary>
		/// The list content action [AUTOMATIC].
		/// </summary>
		protected List<int> listAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="SingleSlotMenuPart"/> class.
		/// </summary>
		public SingleSlotMenuPart()
		{
			this.limitAllowedUser = false;
			this.slotSettings = new MultiSlotMenuItem();
			this.typeDisplay = MenuTypeDisplay.UIBox;
			this.displayList = MenuBoxDisplay.Multi;
			this.typeUIBox = new UIBoxLayoutSelection();
			this.typeBackButton = new AddBackButton();
			this.useTypeTitle = false;
			this.typeMessage = new Content();
			this.useNewTypeContentLayout = false;
			this.typeContentLayout = new ORKButtonContentLayout();
			this.newTypeContentLayout = new ORKButtonContentLayout();
			this.typeHeaders = new Headers();
			this.useTypeKeys = false;
			this.nextTypeKey = new AudioInputSelection(UIBoxAudioType.Input);
			this.prevTypeKey = new AudioInputSelection(UIBoxAudioType.Input);
			this.listUIBox = new UIBoxLayoutSelection();
			this.addEquipped = false;
			this.highlightEquippedInput = false;
			this.equippedHighlightColor = Color.white;
			this.equipBack = true;
			this.unequipBack = true;
			this.listPortrait = new MenuPortraitTypeSelection();
			this.contentSorter = new AdvancedContentSorter();
			this.listBackButton = new AddBackButton();
			this.unequipButton = new AddUnequipButton();
			this.unequipBeforeBack = false;
			this.useTitle = false;
			this.message = new Content();
			this.useNewContentLayout = false;
			this.contentLayout = new ORKButtonContentLayout("info",
				ORKContentLayoutType.Info);
			this.newContentLayout = new ORKButtonContentLayout("info",
				ORKContentLayoutType.Info);
			this.headers = new Headers();
			this.dragListContent = new DragSettings();
			this.dragListDropOnCurrentSlot = true;
			this.currentListContent = 0;
			this.lastTypeSelection = new Dictionary<BaseLanguageData, int>();
			this.listItems = new List<IShortcut>();
			this.equippedIndex = -1;
		}
		#region Menu Data

		/// <summary>
		/// Limits the allowed user to only combatant that has the defined
		/// slot defined in this part.
		/// </summary>
		[EditorHelp("Limit Allowed User", "Only combatants that have the defined slot " +
			"(based on this part's settings) can be users of this menu screen.")]
		[EditorLabel("Comparison part:\n" +
			"Current content: The defined slot or it's assigned/equipped content.\n" +
			"Selected content: The selected content of the list box.")]
		public bool limitAllowedUser;
		/// <summary>
		/// The slot settings.
		/// </summary>
		[EditorFoldout("Slot Settings", "Define the slot that will be used.")]
		[EditorEndFoldout]
		public MultiSlotMenuItem slotSettings;

		/// <summary>
		/// The type display mode.
		/// </summary>
		[EditorHelp("Type Display", "Select how the types will be displayed (if available):\n" +
			"- None: The types won't be displayed, they can be changed " +
			"using the type change keys.\n" +
			"- UI Box: The types are displayed in their own UI box.\n" +
			"- Merged: The types are merged together, i.e. no type separation.\n" +
			"- Tabs: The types are displayed as tabs in the content box.", "")]
		[EditorFoldout("Type Box Settings", "Define the content and layout " +
			"of the type box.", "")]
		public MenuTypeDisplay typeDisplay;
		/// <summary>
		/// The display mode of the type box and list box.
		/// </summary>
		[EditorHelp("Display Type>Content", "Select the box display mode (type to list):\n" +
			"- Same: Types and list use the same UI box.\n" +
			"- One: Only one box will be displayed at a time. " +
			"Types and list use different UI boxes.\n" +
			"- Multi: Multiple boxes are displayed at the same time. " +
			"Types and list use different UI boxes.\n" +
			"- Sequence: Same as 'Multi', but the list will only be displayed " +
			"when a type was selected.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay displayList;
		/// <summary>
		/// The type UI box.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the types.\n" +
			"\nUI box schematics will use the user (combatant) of the menu screen " +
			"as 'Starting Object'.", "")]
		[EditorCondition("displayList", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection typeUIBox;
		/// <summary>
		/// The back option settings for the type UI box.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton;
		/// <summary>
		/// Should the type box have a title?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle;
		/// <summary>
		/// The message displayed in the type box.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", 
			initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Slot:\n" +
			"<name> = name, " +
			"<shortname> = short name, " +
			"<description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, " +
			"<usershortname> = short name, " +
			"<userdescription> = description, " +
			"<usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, " +
			"<usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, <usertypeicon> = type icon, " +
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage;
		/// <summary>
		/// Should new types use a different content layout?
		/// </summary>
		[EditorHelp("Mark New Types", "Use a different content layout for types " +
			"that have new content.", "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout;
		/// <summary>
		/// The type content layout.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the type buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout;
		/// <summary>
		/// The new type content layout.
		/// </summary>
		[EditorFoldout("New Type Content Layout", "Define the layout " +
			"of the type buttons with new content.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout;
		/// <summary>
		/// The header texts displayed above the choices.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "",
			initialState = false)]
		[EditorEndFoldout]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders;

		/// <summary>
		/// Should the type be changeable by input keys?
		/// </summary>
		[EditorHelp("Use Change Keys", "The type can be changed by input keys.\n" +
			"Not used when types are merged.", "")]
		[EditorFoldout("Type Change Keys", "The type can be changed by input keys.\n" +
			"Not used when types are merged.", "")]
		public bool useTypeKeys;
		/// <summary>
		/// The next type input key.
		/// </summary>
		[EditorFoldout("Next Type", "Select the key used to select the next type.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTypeKeys", true)]
		public AudioInputSelection nextTypeKey;
		/// <summary>
		/// The previous type input key.
		/// </summary>
		[EditorFoldout("Previous Type", "Select the key used to select the previous type.", "")]
		[EditorEndFoldout(3)]
		[EditorEndCondition]
		public AudioInputSelection prevTypeKey;

		/// <summary>
		/// The list UI box.
		/// </summary>
		[EditorHelp("List Box", "Select the UI box used to display the list.\n" +
			"If 'Same' box display is selected, " +
			"this box will also display the types." +
			"\n\nUI box schematics will use the user (combatant) of the menu screen " +
			"as 'Starting Object'.\n" +
			"The content of an input button will be available as selected data " +
			"via the selected key 'action'.", "")]
		[EditorFoldout("List Box Settings", "Define the content and layout " +
			"of the list box.\nThe list box lists the content that can be equipped/assigned " +
			"on the selected slot (e.g. items, abilities, equipment, etc.).", "")]
		public UIBoxLayoutSelection listUIBox;
		/// <summary>
		/// Add the currently equipped/assigned content?
		/// </summary>
		[EditorHelp("Add Equipped", "Add the currently equipped/assigned content.")]
		[EditorSeparator]
		public bool addEquipped;
		/// <summary>
		/// Should the equipped item be highlighted?
		/// </summary>
		[EditorHelp("Highlight Equipped Input", "Highlight the equipped/assigned " +
			"content's input with a defined color.")]
		[EditorCondition("addEquipped", true)]
		public bool highlightEquippedInput;
		/// <summary>
		/// The color of the input of the equipped/assigned content.
		/// </summary>
		[EditorHelp("Color", "Select the color used to highlight the " +
			"equipped/assigned content's input.")]
		[EditorIndent]
		[EditorCondition("highlightEquippedInput", true)]
		[EditorEndCondition(2)]
		public Color equippedHighlightColor;
		/// <summary>
		/// Go back to the type box when equipping.
		/// </summary>
		[EditorHelp("Back on Equip", "Equipping something will return to the type " +
			"box or close the menu screen.")]
		[EditorSeparator]
		public bool equipBack;
		/// <summary>
		/// Go back to the type box when unequipping.
		/// </summary>
		[EditorHelp("Back on Unequip", "Unequipping something will return to the type " +
			"box or close the menu screen.")]
		public bool unequipBack;
		/// <summary>
		/// The portrait mode of the list box.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection listPortrait;
		/// <summary>
		/// The sorting options.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter;
		/// <summary>
		/// The back option settings for the list UI box.
		/// </summary>
		[EditorSeparator]
		public AddBackButton listBackButton;
		/// <summary>
		/// The unequip button settings.
		/// </summary>
		[EditorSeparator]
		public AddUnequipButton unequipButton;
		/// <summary>
		/// The back button and the unequip button are on the same side.
		/// </summary>
		[EditorHelp("Unequip First", "If both 'Back' and 'Unequip' are displayed " +
			"first or last in the list, the 'Unequip' button will be added " +
			"before the 'Back' button.\n" +
			"If disabled, the 'Back' button will be before the 'Unequip' button.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool unequipBeforeBack;
		/// <summary>
		/// Should the list box have a title?
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used list UI box.", "")]
		[EditorSeparator]
		public bool useTitle;
		/// <summary>
		/// The message displayed in the list box.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", 
			initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("Slot:\n" +
			"<name> = name, " +
			"<shortname> = short name, " +
			"<description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"Type Content:\n" +
			"<typename> = type name, " +
			"<typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, " +
			"<typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"User (Combatant):\n" +
			"<username> = name, " +
			"<usershortname> = short name, " +
			"<userdescription> = description, " +
			"<usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, " +
			"<usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, <usertypeicon> = type icon, " +
			"<usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message;
		/// <summary>
		/// Should new content use a different content layout?
		/// </summary>
		[EditorHelp("Mark New Content", "Use a different content layout for new content.", "")]
		[EditorSeparator]
		public bool useNewContentLayout;
		/// <summary>
		/// The content layout.
		/// </summary>
		[EditorFoldout("Content Layout", "Define the layout of the content buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout;
		/// <summary>
		/// The new content layout.
		/// </summary>
		[EditorFoldout("New Content Layout", "Define the layout of the new content buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout;
		/// <summary>
		/// The header texts displayed above the choices.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "",
			initialState = false)]
		[EditorEndFoldout]
		public Headers headers;

		/// <summary>
		/// Drag and drop settings.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Content can be equipped/assigned " +
			"using dragging or click-dragging.", "")]
		public DragSettings dragListContent;
		/// <summary>
		/// Drop dragged content only on slots with the same type as the dragged content.
		/// </summary>
		[EditorHelp("Drop On Current Slot Only", "Dragged content can only be dropped " +
			"on the current slot.\nThis can be used to prevent dragging something on a " +
			"slot that should be limited to e.g. defined item types.")]
		[EditorEndFoldout(2)]
		[EditorCondition("dragListContent.enableDrag", true)]
		[EditorCondition("dragListContent.enableClick", true)]
		[EditorEndCondition]
		public bool dragListDropOnCurrentSlot;
		
		#endregion

		/// <summary>
		/// The current selected list content item in the list box.
		/// </summary>
		protected int currentListContent;
		/// <summary>
		/// The last selection of an ORK type.
		/// </summary>
		protected Dictionary<BaseLanguageData, int> lastTypeSelection;
		/// <summary>
		/// The list items.
		/// </summary>
		protected List<IShortcut> listItems;
		/// <summary>
		/// The index of the equipped content.
		/// </summary>
		protected int equippedIndex;

		/// <summary>
		/// Returns the value of limitAllowedUser. (ReadOnly)
		/// </summary>
		public override bool LimitAllowedUser
		{
			get
			{
				return this.limitAllowedUser;
			}
		}

		/// <summary>
		/// Checks if the combatant is an allowed user.
		/// </summary>
		/// <returns><c>true</c>if the combatant is an allowed user, <c>false</c> otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public override bool CheckUserAllowed(Combatant combatant)
		{
			return this.slotSettings.settings.IsAllowedUser(combatant);
		}

		/// <summary>
		/// Returns the target range. (ReadOnly)
		/// </summary>
		public override MenuTargetRange TargetRange
		{
			get
			{
				return MenuTargetRange.User;
			}
		}

		/// <summary>
		/// Gets or sets the controlable.
		/// </summary>
		/// <value>The controlable.</value>
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				if (this.typeBox != null)
				{
					this.typeBox.IsControlable = value;
				}
				if (this.listBox != null)
				{
					this.listBox.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Returns the value of IsOpened. (ReadOnly)
		/// </summary>
		public override bool IsOpened
		{
			get
			{
				return (this.typeBox != null && this.typeBox.IsOpen) ||
					(this.listBox != null && this.listBox.IsOpen);
			}
		}

		/// <summary>
		/// Returns the value of IsClosed. (ReadOnly)
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				return this.typeBox == null && this.listBox == null;
			}
		}
		
		/// <summary>
		/// Update this instance for the focused box.
		/// </summary>
		/// <returns><c>true</c>, if tick was consumed, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box the tick is coming from.</param>
		public virtual bool Tick(IUIBox origin)
		{
			//change type key test
			if (this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Update this instance for the unfocused box.
		/// </summary>
		/// <returns><c>true</c>, if tick was consumed, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box the tick is coming from.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			//nothing
			return false;
		}

		/// <summary>
		/// Update this instance for the not controlable box.
		/// </summary>
		/// <returns><c>true</c>, if tick was consumed, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box the tick is coming from.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			//nothing
			return false;
		}

		/// <summary>
		/// Updates the type change keys.
		/// </summary>
		/// <returns>1: next, -1: prev type, 0: none.</returns>
		/// <param name="origin">The UI box that was clicked over.</param>
		protected virtual int UseTypeChangeKeys(IUIBox origin)
		{
			if (this.useTypeKeys)
			{
				if (this.nextTypeKey.GetButton(origin, this.InputID))
				{
					return 1;
				}
				if (this.prevTypeKey.GetButton(origin, this.InputID))
				{
					return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Checks the type change keys.
		/// </summary>
		/// <returns><c>true</c>, if a key was checkd, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box that was clicked over.</param>
		protected bool CheckChangeTypeKeys(IUIBox origin)
		{
			if (this.types != null && this.types.Count > 0)
			{
				int change = this.UseTypeChangeKeys(origin);
				if (change != 0)
				{
					if (MenuTypeDisplay.UIBox == this.typeDisplay)
					{
						// Wraps around: stepping back from 0 goes to the last type button, and
						// stepping past the end goes to 0. For example, with 4 choices, 0 - 1
						// becomes 3. Counting typeChoice includes an added back button.
						int index = this.currentType + change;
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
						// Setting SelectedIndex on the type box refreshes the list through
						// InputSelected. The list is only rebuilt directly when the key was
						// pressed while the list box had focus.
						if (this.listBox == origin)
						{
							this.ShowList(false);
						}
					}
					else if (this.listBox == origin)
					{
						// The type list is rebuilt first so that Types.Count reflects the current
						// state before wrapping.
						this.CreateTypeList();
						if (MenuTypeDisplay.Tabs == this.typeDisplay)
						{
							this.currentType += change;
							if (this.currentType < 0)
							{
								this.currentType = this.Types.Count - 1;
							}
							else if (this.currentType >= this.Types.Count)
							{
								this.currentType = 0;
							}
						}
						else
						{
							// In Merged or None display, currentType may not match a list
							// position, so the current type is located by reference. If it isn't
							// found, i starts at 0.
							int i = 0;
							for (int n = 0; n < this.Types.Count; n++)
							{
								if (this.Types[n] == this.CurrentType)
								{
									i = n;
									break;
								}
							}
							i += change;
							if (i < 0)
							{
								i = this.Types.Count - 1;
							}
							else if (i >= this.Types.Count)
							{
								i = 0;
							}
							// This check looks redundant after the wrap above, but it also guards
							// an empty Types list, where the wrapped value of -1 would otherwise
							// remain.
							this.currentType = i < this.Types.Count ? i : 0;
						}
						this.ShowList(false);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called when a box was opened.
		/// </summary>
		/// <param name="origin">The UI box that was opened.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
			//nothing
		}

		/// <summary>
		/// Close the specified closeImmediately.
		/// </summary>
		/// <param name="closeImmediately">Close immediately.</param>
		public override void Close(bool closeImmediately)
		{
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.Changed -= this.CombatantChanged;
				this.screen.Combatant.Events.AIChanged -= this.CombatantChanged;
				this.screen.Combatant.Events.EquipmentChanged -= this.CombatantChanged;
				this.screen.Combatant.Events.ClassChangedSimple -= this.MarkRefresh;
				this.screen.Combatant.Events.AbilitiesChangedSimple -= this.MarkRefresh;
				this.screen.Combatant.Inventory.Changed -= this.MarkRefresh;
			}
			if (UIBoxSetting.IsActive(this.typeBox))
			{
				if (closeImmediately)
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
			if (UIBoxSetting.IsActive(this.listBox))
			{
				if (closeImmediately)
				{
					this.listBox.Control = null;
					this.listBox.CloseImmediately();
					this.listBox = null;
				}
				else
				{
					this.listBox.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
		}

		/// <summary>
		/// Called when a box was closed.
		/// </summary>
		/// <param name="origin">The UI box that was closed.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit closes come from closing the screen, so the references are only cleared and no
			// box is reopened.
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (this.typeBox == origin)
				{
					this.typeBox = null;
				}
				else if (this.listBox == origin)
				{
					this.listBox = null;
				}
			}
			else
			{
				if (this.typeBox == origin)
				{
					this.typeBox = null;
					// Only a normal close in 'One' mode moves on to the list. Cancel closes of the
					// type box go through Cancel instead.
					if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo)
					{
						if (MenuBoxDisplay.One == this.displayList)
						{
							this.ShowList(true);
						}
					}
				}
				else if (this.listBox == origin)
				{
					this.listBox = null;
					// In 'One' mode, Root and Cancel closes of the list reopen the type box. Root
					// reopens it unfocused, Cancel reopens it focused.
					if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == this.typeDisplay &&
						    MenuBoxDisplay.One == this.displayList)
						{
							this.ShowTypes(false);
						}
					}
					else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo)
					{
						if (MenuTypeDisplay.UIBox == this.typeDisplay)
						{
							if (MenuBoxDisplay.One == this.displayList)
							{
								this.ShowTypes(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when the box got the focus.
		/// </summary>
		/// <param name="origin">The UI box that has got the focus.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// blockMarkRefresh is set during Show, so regaining focus while boxes are being built
			// doesn't trigger another refresh.
			if (!this.blockMarkRefresh && this.screen != null && 
			    this.screen.Combatant != null)
			{
				this.screen.Combatant.Inventory.CheckDataChanged(true, true, 
					true, true, true, true);
				if (this.screen.Combatant.Abilities.CheckDataChanged())
				{
					this.MarkRefresh();
				}
			}
			if (this.typeBox == origin && UIBoxSetting.IsActive(this.typeBox))
			{
				if (this.typeChoice != null && this.currentType >= 0 && 
				    this.currentType < this.typeChoice.Count)
				{
					this.ShowDescription(origin);
				}
				if (MenuBoxDisplay.Sequence == this.displayList && 
				    UIBoxSetting.IsActive(this.listBox))
				{
					//close the list if it is still open
					this.listBox.Close(MenuScreen.ClosingInfo.None);
				}
			}
			else if (this.listBox == origin && UIBoxSetting.IsActive(this.listBox))
			{
				if (this.listChoice != null && this.currentListContent >= 0 && 
				    this.currentListContent < this.listChoice.Count)
				{
					this.ShowDescription(origin);
					this.UnmarkView();
					this.UnmarkSelection();
					this.ShowPreview();
				}
			}
		}

		/// <summary>
		/// Called when the box lost the focus.
		/// </summary>
		/// <param name="origin">The UI box that has lost the focus.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			if (this.listBox == origin)
			{
				// The preview belongs to the list selection, so it is cleared whenever the list
				// loses focus.
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Sets the focus on the first available UI box.
		/// </summary>
		/// <returns><c>true</c>, if the focus could be set, <c>false</c> otherwise.</returns>
		public override bool FocusFirst()
		{
			if (this.typeBox != null)
			{
				this.typeBox.RequestFocus();
				return true;
			}
			if (this.listBox != null)
			{
				this.listBox.RequestFocus();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check if box had the has focus.
		/// </summary>
		/// <returns><c>true</c> if this box has focus, <c>false</c> otherwise.</returns>
		public override bool IsFocused()
		{
			return (this.typeBox != null && this.typeBox.IsFocused) ||
				(this.listBox != null && this.listBox.IsFocused);
		}

		/// <summary>
		/// Called when the mouse leaves the box, but the left button was not released.
		/// </summary>
		/// <param name="origin">The UI box that was clicked.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			//nothing
		}

		/// <summary>
		/// Gets a value indicating whether the button is visible.
		/// </summary>
		/// <returns><c>true</c>, if the button is visible, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box that is checking this.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the button is active.
		/// </summary>
		/// <returns><c>true</c>, if the button is active, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box that is checking this.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when the UI box was accepted.
		/// </summary>
		/// <param name="origin">The UI box that was accepted.</param>
		public virtual void Accepted(IUIBox origin)
		{
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <summary>
		/// Gets a value indicating whether the button is visible.
		/// </summary>
		/// <returns><c>true</c>, if the button is visible, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box that is checking this.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the button is active.
		/// </summary>
		/// <returns><c>true</c>, if the button is active, <c>false</c> otherwise.</returns>
		/// <param name="origin">The UI box that is checking this.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Called when the UI box was cancelled.
		/// </summary>
		/// <param name="origin">The UI box that was cancelled.</param>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}

		/// <summary>
		/// Cancel the specified origin.
		/// </summary>
		/// <param name="origin">The UI box.</param>
		protected void Cancel(IUIBox origin)
		{
			// Pending new or changed inventory and ability data are checked before leaving, so
			// markers and refresh state are current for the next box. Unlike FocusGained, there is
			// no null check here, so screen and Combatant must be set.
			this.screen.Combatant.Inventory.CheckDataChanged(true, true, 
				true, true, true, true);
			if (this.screen.Combatant.Abilities.CheckDataChanged())
			{
				this.MarkRefresh();
			}
			if (this.typeBox == origin)
			{
				//back
				if (this.CurrentParentType == this.StartParentType)
				{
					this.screen.Close();
				}
				else
				{
					this.CurrentParentType = 
						this.slotSettings.settings.GetParentType(this.CurrentParentType);
					if (this.CurrentParentType != null && 
					    this.lastTypeSelection.ContainsKey(this.CurrentParentType))
					{
						this.currentType = this.lastTypeSelection[this.CurrentParentType];
					}
					else
					{
						this.currentType = 0;
					}
					this.ShowTypes(true);
				}
			}
			else if (this.listBox == origin)
			{
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					//back
					if (this.displayList == MenuBoxDisplay.Same)
					{
						// 'Same' mode returns to the types by giving the shared box back to
						// typeBox.
						this.typeBox = this.listBox;
						this.listBox = null;
						this.ShowTypes(true);
					}
					else if (MenuBoxDisplay.One == this.displayList)
					{
						this.listBox.Close(MenuScreen.ClosingInfo.Cancel);
					}
					else if (MenuBoxDisplay.Multi == this.displayList)
					{
						this.typeBox.RequestFocus();
					}
					else if (MenuBoxDisplay.Sequence == this.displayList)
					{
						// 'Sequence' closes the list with ClosingInfo None so BoxClosed takes no
						// further action, then focuses the types.
						this.listBox.Close(MenuScreen.ClosingInfo.None);
						this.typeBox.RequestFocus();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
		}

		/// <summary>
		/// Called when an input was accepted.
		/// </summary>
		/// <param name="origin">The UI box that contains the input.</param>
		/// <param name="index">Index of the input.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			//type choice
			if (this.typeBox == origin && this.typeChoice != null && 
			    index >= 0 && index < this.typeChoice.Count)
			{
				// InputSelected runs only when the index changes, so the description and
				// lastTypeSelection update without reloading the list for the same type.
				if (this.currentType != index)
				{
					this.InputSelected(origin, index);
				}
				this.currentType = index;
				// A null type entry is the back button added by typeBackButton, so accepting it
				// behaves like cancel.
				if (this.Types[this.currentType] == null)
				{
					this.Cancel(this.typeBox);
				}
				else
				{
					// When sub types are shown, the selected type becomes a parent level and the
					// type box is rebuilt for it. The stored last selection for that parent is
					// restored, or the first entry is used.
					if (this.slotSettings.settings.CheckShowSubTypes(this))
					{
						if (this.CurrentParentType != null && 
						    this.lastTypeSelection.ContainsKey(this.CurrentParentType))
						{
							this.currentType = this.lastTypeSelection[this.CurrentParentType];
						}
						else
						{
							this.currentType = 0;
						}
						this.ShowTypes(true);
					}
					else
					{
						if (this.displayList == MenuBoxDisplay.Same)
						{
							// In 'Same' mode one box serves both roles, so the reference moves
							// from typeBox to listBox instead of a new box being created.
							this.listBox = this.typeBox;
							this.typeBox = null;
							this.ShowList(true);
						}
						else if (MenuBoxDisplay.One == this.displayList)
						{
							// In 'One' mode closing the type box with the default closing info
							// makes BoxClosed open the list.
							this.typeBox.Close();
						}
						else if (MenuBoxDisplay.Multi == this.displayList)
						{
							this.listBox.RequestFocus();
						}
						else if (MenuBoxDisplay.Sequence == this.displayList)
						{
							this.ShowList(true);
						}
					}
				}
			}
			else if (this.listBox == origin && this.listChoice != null && 
			         index >= 0 && index < this.listChoice.Count)
			{
				//list choice
				this.currentListContent = index;
				bool hide = false;
				// A null item marks a generated button (back or unequip), not slot content, so its
				// action code decides what happens.
				if (this.listItems[this.currentListContent] == null)
				{
					//nothing or back
					if (this.listAction[this.currentListContent] == -1)
					{
						this.Cancel(this.listBox);
					}
					else if (this.listAction[this.currentListContent] == -2)
					{
						this.slotSettings.settings.Unequip(this);
						if (this.unequipBack)
						{
							hide = true;
						}
					}
				}
				else if (this.listItems[this.currentListContent] != null)
				{
					//equip
					if (this.equippedIndex == this.currentListContent)
					{
						//unequip
						this.slotSettings.settings.Unequip(this);
						if (this.unequipBack)
						{
							hide = true;
						}
					}
					else
					{
						this.slotSettings.settings.Equip(this, 
							this.listItems[this.currentListContent]);
						if (this.equipBack)
						{
							hide = true;
						}
					}
				}
				//hide listbox
				if (hide)
				{
					// Cancel on the list box either returns to the type box, depending on
					// displayList, or closes the screen when types are not shown in their own box.
					this.Cancel(this.listBox);
				}
			}
		}

		/// <summary>
		/// Called when an input was selected (hover or keyboard/gamepad).
		/// </summary>
		/// <param name="origin">The UI box that contains the input.</param>
		/// <param name="index">Index of the input.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			//type
			if (this.typeBox == origin)
			{
				this.currentType = index;
				// Description and preview only follow selection while the box has focus, so a
				// background refresh doesn't overwrite what a focused box shows.
				if (origin.IsFocused)
				{
					ORK.Game.Previews.Preview = null;
					this.ShowDescription(origin);
				}
				if (this.CurrentParentType != null)
				{
					// Remembers the selection per parent type, so going back a level or reopening
					// a sub level restores it.
					this.lastTypeSelection[this.CurrentParentType] = this.currentType;
				}
				// 'Multi' always shows the list for the highlighted type. 'Sequence' only updates
				// it while it is already open.
				if (MenuBoxDisplay.Multi == this.displayList)
				{
					//update the list
					this.ShowList(false);
				}
				else if (MenuBoxDisplay.Sequence == this.displayList && 
				         UIBoxSetting.IsActive(this.listBox))
				{
					//update the list
					this.ShowList(false);
				}
			}
			//list content
			else if (this.listBox == origin)
			{
				this.currentListContent = index;
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
					this.UnmarkSelection();
					this.ShowPreview();
				}
			}
		}

		/// <summary>
		/// Called when an UI box tab was accepted.
		/// </summary>
		/// <param name="origin">The UI box that containes the tab.</param>
		/// <param name="index">Index of the tab.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if (this.listBox == origin)
			{
				this.currentType = index;
				this.ShowList(false);
			}
		}

		/// <summary>
		/// Shows the preview according to the current states.
		/// </summary>
		protected virtual void ShowPreview()
		{
			if (this.listItems != null && this.currentListContent >= 0 && 
			    this.currentListContent < this.listItems.Count)
			{
				ORK.Game.Previews.Preview = this.slotSettings.settings.GetPreview(this,
					this.listBox, this.listItems[this.currentListContent], 
					(this.equippedIndex == this.currentListContent && 
					this.listChoice[this.currentListContent].IsActive) ||
					this.listAction[this.currentListContent] == -2,
					this.dragListContent.enableTooltip);
			}
			else
			{
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Call when a drag object was dropped onto provided object.
		/// </summary>
		/// <param name="target">The target object.</param>
		/// <param name="drag">The drag information.</param>
		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			// Only drops onto a combatant are handled. The shortcut is used on it, and false lets
			// other handlers try.
			Combatant combatant = ORKComponentHelper.ToCombatant(target);
			if (combatant != null)
			{
				if (drag != null && drag.Content is DragShortcutWrapper)
				{
					DragShortcutWrapper dragShortcut = (DragShortcutWrapper)drag.Content;
					if (dragShortcut.UseOn(combatant, true))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Call when a drag object was dropped to the world in given position.
		/// </summary>
		/// <param name="position">The position in world space.</param>
		/// <param name="drag">The drag information.</param>
		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			//nothing to do here...
			return false;
		}

		/// <summary>
		/// Shows the selected description.
		/// </summary>
		/// <param name="origin">The UI box the description belongs to.</param>
		protected virtual void ShowDescription(IUIBox origin)
		{
			if (this.typeBox == origin)
			{
				if (this.typeChoice != null && this.currentType >= 0 && 
				    this.currentType < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.currentType], 
						this.GetDescriptionContent(this.currentType), this.typeBox);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			else if (this.listBox == origin)
			{
				if (this.listChoice != null && this.currentListContent >= 0 && 
				    this.currentListContent < this.listChoice.Count)
				{
					this.screen.ShowDescription(this.listChoice[this.currentListContent],
						this.listItems[this.currentListContent], this.listBox);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			//show comparison
			this.ShowComparison();
		}

		/// <summary>
		/// Displays the first description.
		/// </summary>
		/// <returns><c>true</c>, if description was shown, <c>false</c> otherwise.</returns>
		public override bool ShowFirstDescription()
		{
			if (this.typeBox != null && this.typeBox.IsFocused && 
			    this.typeChoice != null && this.currentType >= 0 && 
			    this.currentType < this.typeChoice.Count)
			{
				this.ShowDescription(this.typeBox);
				return true;
			}
			else if (this.listBox != null && this.listBox.IsFocused && 
			         this.listChoice != null && this.currentListContent >= 0 && 
			         this.currentListContent < this.listChoice.Count)
			{
				this.ShowDescription(this.listBox);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Shows the selected comparison content.
		/// </summary>
		protected virtual void ShowComparison()
		{
			IContent currentContent = this.slotSettings.settings.GetComparisonContent(this);
			IContent selectedContent = null;
			if (UIBoxSetting.IsActive(this.listBox) && 
			    this.listItems != null && this.currentListContent >= 0 && 
			    this.currentListContent < this.listItems.Count)
			{
				// Button entries have a null item, so their comparison side is null, and the
				// comparison shows only the slot's current content.
				selectedContent = (this.listItems[this.currentListContent] != null) ? 
					this.listItems[this.currentListContent].GetDrag(
						this.screen.Combatant) : null;
			}
			this.screen.ShowComparison(currentContent, selectedContent);
		}
		
		/// <summary>
		/// Creates the ORK type list.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			this.slotSettings.settings.CreateTypeList(this, 
				MenuTypeDisplay.UIBox == this.typeDisplay);
		}

		/// <summary>
		/// Creates the type choices.
		/// </summary>
		protected virtual void CreateTypeChoices()
		{
			this.typeChoice = new List<UIButtonInputContent>();
			if (this.screen.Combatant != null)
			{
				//get ORK types
				this.CreateTypeList();
				this.slotSettings.GetTypeContent(this,
					this.typeChoice,
					this.typeContentLayout,
					this.useNewTypeContentLayout,
					this.useNewTypeContentLayout ? this.newTypeContentLayout :
						this.typeContentLayout,
					this.typeDisplay);
				// Back buttons are only added when types have their own box. Tabs and merged modes
				// use the list's back button.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					this.typeBackButton.AddButton(this.typeChoice, this.Types);
				}
			}
		}

		/// <summary>
		/// Creates the list choices.
		/// </summary>
		protected virtual void CreateListChoices()
		{
			this.listItems.Clear();
			this.listChoice = new List<UIButtonInputContent>();
			this.listAction = new List<int>();
			// Reset to -1 before GetListContent fills it by ref. If no equipped entry is added, it
			// stays -1 and no list index matches it.
			this.equippedIndex = -1;
			if (this.screen.Combatant != null)
			{
				//refresh tabs
				if (MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					// Tabs are drawn in the list box, so the type choices are rebuilt with each
					// list refresh to keep tab new-markers and counts current.
					this.CreateTypeChoices();
				}
				this.slotSettings.GetListContent(this, 
					this.listChoice, this.listItems, this.listAction,
					this.contentLayout,
					this.useNewContentLayout ? this.newContentLayout : this.contentLayout,
					this.dragListContent,
					this.listPortrait,
					this.typeDisplay,
					this.contentSorter,
					this.addEquipped,
					this.equippedHighlightColor,
					ref this.equippedIndex);
				if (this.unequipBeforeBack)
				{
					//first options on first
					if (this.listBackButton.First)
					{
						this.listChoice.Insert(0, this.listBackButton.GetButton());
						// Parallel lists: listChoice, listAction and listItems must stay
						// index-aligned, so every insert or add touches all three. Action -1 marks
						// a back button, -2 an unequip button, and both carry a null list item.
						this.listAction.Insert(0, -1);
						this.listItems.Insert(0, null);
						// Inserting at index 0 shifts every existing entry down by one, so a found
						// equipped index must follow it. For example, equipped at 2 becomes 3
						// after the back button is inserted, and 4 after the unequip button. A
						// value of -1 means nothing is equipped and is left alone.
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					
					// The unequip button is inserted at 0 after the back button, so it ends up
					// above it. This gives the 'Unequip First' order: Unequip, Back, content.
					if (this.unequipButton.UnequipFirst)
					{
						this.listChoice.Insert(0, this.GetUnequipButton());
						this.listAction.Insert(0, -2);
						this.listItems.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					//last options on top
					if (this.unequipButton.UnequipLast)
					{
						this.listChoice.Add(this.GetUnequipButton());
						this.listAction.Add(-2);
						this.listItems.Add(null);
					}
					
					if (this.listBackButton.Last)
					{
						this.listChoice.Add(this.listBackButton.GetButton());
						this.listAction.Add(-1);
						this.listItems.Add(null);
					}
				}
				else
				{
					// With unequipBeforeBack off, unequip is inserted first and back second, so
					// Back ends up at index 0, above Unequip.
					if (this.unequipButton.UnequipFirst)
					{
						this.listChoice.Insert(0, this.GetUnequipButton());
						this.listAction.Insert(0, -2);
						this.listItems.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					
					//first options on first
					if (this.listBackButton.First)
					{
						this.listChoice.Insert(0, this.listBackButton.GetButton());
						this.listAction.Insert(0, -1);
						this.listItems.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					//last options on top
					if (this.listBackButton.Last)
					{
						this.listChoice.Add(this.listBackButton.GetButton());
						this.listAction.Add(-1);
						this.listItems.Add(null);
					}
					
					// Here Back is appended before Unequip, so Unequip is the last entry.
					if (this.unequipButton.UnequipLast)
					{
						this.listChoice.Add(this.GetUnequipButton());
						this.listAction.Add(-2);
						this.listItems.Add(null);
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
			UIButtonInputContent button = this.unequipButton.GetButton();
			// The unequip button is only active when something is in the slot, so an empty slot
			// can't be unequipped.
			button.IsActive = this.GetSlotEquippedShortcut() != null;
			return button;
		}

		/// <summary>
		/// Gets the slot equipped shortcut.
		/// </summary>
		/// <returns>The slot equipped shortcut.</returns>
		protected virtual IShortcut GetSlotEquippedShortcut()
		{
			return this.slotSettings.settings.GetEquipped(this);
		}

		/// <summary>
		/// Refresh this instance.
		/// </summary>
		public override void Refresh()
		{
			// The flag is cleared first, so marks raised during rebuilding schedule another
			// refresh rather than being lost.
			this.markRefresh = false;
			if (UIBoxSetting.IsActive(this.typeBox))
			{
				this.ShowTypes(false);
			}
			else
			{
				// When the type box is closed, types are still rebuilt, because tabs and change
				// keys depend on typeChoice and Types.
				this.CreateTypeChoices();
			}
			
			if (UIBoxSetting.IsActive(this.listBox))
			{
				this.ShowList(false);
			}
		}

		/// <summary>
		/// Show the part.
		/// </summary>
		/// <param name="s">The used menu screen.</param>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			if (MenuTypeDisplay.UIBox == this.typeDisplay && 
			    this.displayList == MenuBoxDisplay.Same)
			{
				// In 'Same' mode both roles must create the same box layout, so the type layout is
				// taken from the list layout.
				this.typeUIBox = this.listUIBox;
			}
			// Subscriptions are removed in Close and ChangeCombatant. Each Show must be paired
			// with one of them, or handlers stay attached to the combatant.
			this.screen.Combatant.Events.Changed += this.CombatantChanged;
			this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
			this.screen.Combatant.Events.EquipmentChanged += this.CombatantChanged;
			this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
			this.screen.Combatant.Events.AbilitiesChangedSimple += this.MarkRefresh;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			this.Show();
		}
		
		/// <summary>
		/// Change the selected combatant.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// Handlers move from the old combatant to the new one, so events from the old
			// combatant no longer refresh this part.
			old.Events.Changed -= this.CombatantChanged;
			old.Events.AIChanged -= this.CombatantChanged;
			old.Events.EquipmentChanged -= this.CombatantChanged;
			old.Events.ClassChangedSimple -= this.MarkRefresh;
			old.Events.AbilitiesChangedSimple -= this.MarkRefresh;
			old.Inventory.Changed -= this.MarkRefresh;
			this.screen.Combatant.Events.Changed += this.CombatantChanged;
			this.screen.Combatant.Events.AIChanged += this.CombatantChanged;
			this.screen.Combatant.Events.EquipmentChanged += this.CombatantChanged;
			this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
			this.screen.Combatant.Events.AbilitiesChangedSimple += this.MarkRefresh;
			this.screen.Combatant.Inventory.Changed += this.MarkRefresh;
			this.MarkRefresh();
		}

		/// <summary>
		/// Called when combatant related data had changed.
		/// </summary>
		/// <param name="c">The affected combatant.</param>
		public virtual void CombatantChanged(Combatant c)
		{
			this.MarkRefresh();
		}

		/// <summary>
		/// Reset the current choices to default.
		/// </summary>
		public override void ResetSelection()
		{
			this.currentType = 0;
			this.currentListContent = 0;
			this.lastTypeSelection.Clear();
		}
		
		/// <summary>
		/// Show the elements of the menu part.
		/// </summary>
		public void Show()
		{
			// Blocks FocusGained's data-change check while the boxes open, because opening them
			// focuses boxes during setup.
			this.blockMarkRefresh = true;
			if (!this.screen.RememberSelection)
			{
				this.currentType = 0;
				this.currentListContent = 0;
				this.lastTypeSelection.Clear();
			}
			if (MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				this.ShowTypes(true);
			}
			else
			{
				this.ShowList(true);
			}
			this.blockMarkRefresh = false;
		}
		
		/// <summary>
		/// Shows the type box.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open focused.</param>
		protected void ShowTypes(bool openFocused)
		{
			//refresh content
			this.CreateTypeChoices();
			//open box
			if (this.typeBox == null || this.typeBox.IsClosingOrClosed)
			{
				this.typeBox = this.typeUIBox.Create();
				if (this.typeBox != null)
				{
					this.typeBox.Control = this;
					this.typeBox.InPause = this.screen.pauseGame;
					this.typeBox.FocusOnOpen = openFocused;
				}
			}
			//set content and update
			if (this.typeBox != null)
			{
				// Clamps a remembered selection into the current range. For example, 5 with 3
				// choices becomes 2. With zero choices the upper bound is -1.
				ValueHelper.Limit(ref this.currentType, 0, this.typeChoice.Count - 1);
				this.typeBox.SchematicContext = this.screen.Combatant;
				UIContent title = this.useTypeTitle ? this.screen.GetUserContent(
					this.typeTitle.GetContent()) : null;
				UIContent msg = this.screen.GetUserContent(this.typeMessage.GetContent());
				// Slot placeholders are replaced before SetContent. Title is null when
				// useTypeTitle is off.
				this.slotSettings.settings.ReplaceSlotContent(title, msg);
				this.typeBox.SetContent(title, msg);
				this.typeBox.SetHeaderContent(this.typeHeaders.GetContent());
				this.typeBox.SetInputs(this.typeChoice);
				this.typeBox.SelectInput(this.currentType, false);
				this.typeBox.Open();
				// Selecting explicitly runs the description, lastTypeSelection and list update for
				// the restored index, since SelectInput passes false.
				this.InputSelected(this.typeBox, this.currentType);
			}
		}
		
		/// <summary>
		/// Shows the list box.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open focused.</param>
		protected void ShowList(bool openFocused)
		{
			//refresh content
			this.CreateListChoices();
			//open box
			if (this.listBox == null || this.listBox.IsClosingOrClosed)
			{
				this.listBox = this.listUIBox.Create();
				if (this.listBox != null)
				{
					this.listBox.Control = this;
					this.listBox.InPause = this.screen.pauseGame;
					this.listBox.FocusOnOpen = openFocused;
				}
			}
			//set content and update
			if (this.listBox != null)
			{
				if (this.listChoice == null)
				{
					this.currentListContent = 0;
				}
				else
				{
					ValueHelper.Limit(ref this.currentListContent, 0, this.listChoice.Count - 1);
				}
				UIContent title = this.useTitle ? this.screen.GetUserContent(
					this.title.GetContent()) : null;
				UIContent msg = this.screen.GetUserContent(this.message.GetContent());
				// Without a current type, or when types are merged, the slot and type placeholders
				// are cleared instead of being left as raw tags. Title is only touched when
				// useTitle made it non-null.
				if (this.CurrentType != null && 
				    !(MenuTypeDisplay.Merged == this.typeDisplay))
				{
					this.slotSettings.settings.ReplaceSlotContent(title, msg);
					this.slotSettings.settings.ReplaceTypeContent(this, title, msg);
				}
				else
				{
					if (this.useTitle)
					{
						title.ReplaceContent(null, 
							"<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
							"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>",
							"<typecustomcontent=");
					}
					msg.ReplaceContent(null, 
						"<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
						"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>",
						"<typecustomcontent=");
				}
				this.listBox.SchematicContext = this.screen.Combatant;
				this.listBox.SetContent(title, msg);
				this.listBox.SetHeaderContent(this.headers.GetContent());
				this.listPortrait.SetBoxPortrait(this.listBox, this.screen.Combatant);
				this.listBox.SetInputs(this.listChoice);
				this.listBox.SelectInput(this.currentListContent, false);
				if (MenuTypeDisplay.Tabs == this.typeDisplay)
				{
					this.listBox.SetTabButtons(this.typeChoice);
					this.listBox.SelectTab(this.currentType, false);
				}
				this.listBox.Open();
				if (this.listBox.IsFocused)
				{
					// Opening focused counts as viewing the list, so every listed item loses its
					// 'new' view marker.
					this.UnmarkView();
				}
				this.InputSelected(this.listBox, this.currentListContent);
			}
		}

		/// <summary>
		/// Unmarks the view.
		/// </summary>
		protected void UnmarkView()
		{
			bool has = false;
			for (int n = 0; n < this.listItems.Count; n++)
			{
				MarkNewContent mark = MarkNewContent.GetForShortcut(this.listItems[n]);
				// Each shortcut may have its own marker store. A null mark means it isn't tracked.
				// Data is flagged as changed only once, after the loop.
				if (mark != null && mark.UnmarkView(this.listItems[n] as IMarkNewContent, null))
				{
					has = true;
				}
			}
			if (has)
			{
				this.slotSettings.settings.MarkDataChanged(this, false);
			}
		}

		/// <summary>
		/// Unmarks the selection.
		/// </summary>
		protected void UnmarkSelection()
		{
			if (this.listItems != null && this.currentListContent >= 0 && 
			    this.currentListContent < this.listItems.Count && 
			    this.listItems[this.currentListContent] != null)
			{
				MarkNewContent mark =
					MarkNewContent.GetForShortcut(this.listItems[this.currentListContent]);
				if (mark != null && 
				    mark.UnmarkSelection(this.listItems[this.currentListContent] as 
				    IMarkNewContent, null))
				{
					// The true flag tells the settings this change came from selecting one item,
					// as opposed to viewing the list in UnmarkView.
					this.slotSettings.settings.MarkDataChanged(this, true);
				}
			}
		}
	}
}
