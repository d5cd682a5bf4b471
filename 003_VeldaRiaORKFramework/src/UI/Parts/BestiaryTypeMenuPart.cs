/*
 * Runs a bestiary menu part that uses up to three UI boxes: a list of combatant types, a list of
 * bestiary entries for the chosen type, and an information view of one entry. Selection moves
 * forward from type to list to entry through InputSelected and InputAccepted, and Cancel and
 * BoxClosed move it back. The display modes decide whether each step reuses one box by swapping
 * references, closes a box, or only moves focus. The type index in typeSettings, current2 for the
 * list and current3 for the entry page are shared by all these steps, and each box field is
 * cleared when its box reports closing. Show(MenuScreen) must run first because it sets the
 * screen, swaps the box layouts for the Same modes and subscribes to bestiary changes, which Close
 * unsubscribes.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{

using UI = VeldaRia.Makinom.UI;

/// <summary>
/// UI class for bestiary menu parts: type
/// </summary>
[EditorSettingInfo("Bestiary (Type)", "Displays bestiary entries separated by combatant types.")]
public class BestiaryTypeMenuPart : BaseMenuPart, UI.IUIBoxControl, UI.IUIBoxInput, UI.IUIBoxTab
{
    /// <summary>
    /// Title of the type box. ShowTypes reads it only when useTypeTitle is set and passes it
    /// through screen.GetUserContent, so the user placeholders resolve against the menu's
    /// combatant.
    /// </summary>
    [EditorHelp("Title Content", "The title content of the box.", "")]
    [EditorFoldout("Title Content", "The title content of the box.", ""), EditorEndFoldout]
    [EditorLabel("User (Combatant):\n" +
                 "<username> = name, " +
                 "<usershortname> = short name, " +
                 "<userdescription> = description, " +
                 "<usericon> = icon, " +
                 "<usercustomcontent=KEY> = custom content 'KEY'\n" +
                 "<usertypename> = type name, " +
                 "<usertypeshortname> = type short name, " +
                 "<usertypedescription> = type description, " +
                 "<usertypeicon> = type icon, " +
                 "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
    [EditorCondition("useTypeTitle", true), EditorEndCondition, EditorAutoInit()]
    [EditorLanguageExport("TypeTitle")]
    public UI.Content typeTitle;
    
    /// <summary>
    /// Title of the bestiary box. ShowBestiary uses it only when useTitle is set. It is first
    /// resolved for the user and then passed to typeSettings.ReplaceTypeContent, which fills in the
    /// type placeholders.
    /// </summary>
    [EditorHelp("Title Content", "The title content of the box.", "")]
    [EditorFoldout("Title Content", "The title content of the box.", ""), EditorEndFoldout]
    [EditorLabel("Type Content:\n" +
                 "<name> = name, " +
                 "<shortname> = short name, " +
                 "<description> = description, " +
                 "<icon> = icon, " +
                 "<customcontent=KEY> = custom content 'KEY'\n" +
                 "<typename> = type name, " +
                 "<typeshortname> = type short name, " +
                 "<typedescription> = type description, " +
                 "<typeicon> = type icon, " +
                 "<typecustomcontent=KEY> = type custom content 'KEY'\n" +
                 "User (Combatant):\n" +
                 "<username> = name, " +
                 "<usershortname> = short name, " +
                 "<userdescription> = description, " +
                 "<usericon> = icon, " +
                 "<usercustomcontent=KEY> = custom content 'KEY'\n" +
                 "<usertypename> = type name, " +
                 "<usertypeshortname> = type short name, " +
                 "<usertypedescription> = type description, " +
                 "<usertypeicon> = type icon, " +
                 "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
    [EditorCondition("useTitle", true), EditorEndCondition, EditorAutoInit()]
    [EditorLanguageExport("Title")]
    public UI.Content title;

    #region Types

    /// <summary>
    /// Type box. In the Same display modes one UI box is moved between box, box2 and box3 by
    /// swapping references, and the field it leaves is set to null.
    /// </summary>
    protected UI.IUIBox box;
    /// <summary>
    /// Bestiary list box. When typeDisplay is Tabs it also shows the type tabs, so TabAccepted
    /// reads type indices from it.
    /// </summary>
    protected UI.IUIBox box2;
    /// <summary>
    /// Entry information box. current3 selects the page it shows.
    /// </summary>
    protected UI.IUIBox box3;

    #region Types (Settings)

    /// <summary>
    /// Holds the current type index, the current and starting parent types and the built type list,
    /// which every method here reads or writes.
    /// </summary>
    [EditorFoldout("Available Combatant Types", "Define the combatant types that will be displayed in this menu screen."), EditorEndFoldout]
    public MenuTypeSettings<CombatantTypeAsset, CombatantType> typeSettings = new();

    #endregion

    #region Types (Display)

    /// <summary>
    /// UIBox is the only mode that creates a separate type box. With None and Merged, Show opens
    /// the bestiary directly, and with Tabs the type choices are drawn as tabs on box2.
    /// </summary>
    [EditorHelp("Type Display", "Select how the combatant types will be displayed:\n" +
            "- None: The types won't be displayed, they can be changed using the type change keys.\n" +
            "- UI Box: The types are displayed in their own UI box.\n" +
            "- Merged: The types are merged together, i.e. no type separation.\n" +
            "- Tabs: The types are displayed as tabs in the bestiary box.", "")]
    [EditorFoldout("Type Box Settings", "Define the content and layout of the combatant type box.", "")]
    public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;

    /// <summary>
    /// Controls the step from types to bestiary. Same hands the type box over to box2, One closes
    /// the type box so BoxClosed opens the list, Multi only moves focus, and Sequence opens the
    /// list when a type is accepted.
    /// </summary>
    [EditorHelp("Display Type>Bestiary", "Select the box display mode (Type to Bestiary):\n" +
            "- Same: Types and bestiary use the same UI box.\n" +
            "- One: Only one box will be displayed at a time. Types and bestiary use different UI boxes.\n" +
            "- Multi: Multiple boxes are displayed at the same time. Types and bestiary use different UI boxes.\n" +
            "- Sequence: Same as 'Multi', but the bestiary will only be displayed when a type was selected.", "")]
    [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox), EditorDefaultValue(MenuBoxDisplay.Multi)]
    public MenuBoxDisplay display = MenuBoxDisplay.Multi;

    /// <summary>
    /// When types and bestiary share a box, Show replaces this with uiBox2.
    /// </summary>
    [EditorHelp("Type Box", "Select the UI box used to display the combatant types.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
    [EditorCondition("display", MenuBoxDisplay.Same), EditorElseCondition, EditorEndCondition]
    public UIBoxLayoutSelection uiBox = new();

    /// <summary>
    /// Back choice for the type list. CreateTypeChoices adds it only in UIBox type display, so tabs
    /// never get it.
    /// </summary>
    [EditorSeparator]
    public AddBackButton typeBackButton = new();
    
    /// <summary>
    /// Controls whether ShowTypes passes typeTitle or a null title to the type box.
    /// </summary>
    [EditorHelp("Show Title", "Display a title in the name box of the used type UI box.", "")]
    [EditorSeparator]
    [EditorDefaultValue(false)]
    public bool useTypeTitle = false;

    [EditorHelp("Message Content", "The content displayed in the box.")]
    [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false), EditorEndFoldout]
    [EditorLabel("User (Combatant):\n" +
                 "<username> = name, " +
                 "<usershortname> = short name, " +
                 "<userdescription> = description, " +
                 "<usericon> = icon, " +
                 "<usercustomcontent=KEY> = custom content 'KEY'\n" +
                 "<usertypename> = type name, " +
                 "<usertypeshortname> = type short name, " +
                 "<usertypedescription> = type description, " +
                 "<usertypeicon> = type icon, " +
                 "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
    [EditorEndCondition, EditorLanguageExport("Message")]
    public UI.Content typeMessage = new();

    /// <summary>
    /// Applies when there is a type box or type tabs. It switches individual type buttons to
    /// newTypeContentLayout.
    /// </summary>
    [EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
    [EditorSeparator]
    [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
    [EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
    public bool useNewTypeContentLayout = false;

    [EditorFoldout("Type Content Layout", "Define the layout of the combatant type buttons."), EditorEndFoldout]
    public ORKButtonContentLayout typeContentLayout = new();

    /// <summary>
    /// CreateTypeChoices uses this instead of typeContentLayout for a type the bestiary reports as
    /// holding new content. For the all-types button it checks whether any listed type is new.
    /// </summary>
    [EditorFoldout("New Type Content Layout", "Define the layout of the combatant type buttons with new content."), EditorEndFoldout]
    [EditorCondition("useNewTypeContentLayout", true), EditorEndCondition(2)]
    public ORKButtonContentLayout newTypeContentLayout = new();

    [EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", "", initialState = false), EditorEndFoldout(2)]
    [EditorCondition("typeDisplay", MenuTypeDisplay.UIBox), EditorEndCondition]
    public UI.Headers typeHeaders = new();

    #endregion

    #endregion

    #region Bestiary

    /// <summary>
    /// Controls the step from bestiary list to entry box in the same way that display controls the
    /// step from types to bestiary.
    /// </summary>
    [EditorHelp("Display Bestiary>Entry", "Select the box display mode (Bestiary to Entry):\n" +
            "- Same: Bestiary and entries use the same UI box.\n" +
            "- One: Only one box will be displayed at a time. Bestiary and entries use different UI boxes.\n" +
            "- Multi: Multiple boxes are displayed at the same time. Bestiary and entries use different UI boxes.\n" +
            "- Sequence: Same as 'Multi', but the entries will only be displayed when an area was selected.", "")]
    [EditorFoldout("Bestiary Box Settings", "Define the content and layout of the bestiary list box.", "")]
    public MenuBoxDisplay displayText = MenuBoxDisplay.Multi;

    /// <summary>
    /// When displayText is Same, Show replaces this with uiBox3, so the list and the entry view are
    /// created from the same layout.
    /// </summary>
    [EditorHelp("Bestiary Box", "Select the UI box used to display the bestiary list.\n" +
            "If 'Same' box display is selected, this box will also display the combatant types.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
    [EditorCondition("displayText", MenuBoxDisplay.Same), EditorElseCondition, EditorEndCondition]
    public UIBoxLayoutSelection uiBox2 = new();

    [EditorSeparator]
    public MenuPortraitTypeSelection bestiaryPortrait = new();
    
    /// <summary>
    /// CreateBestiaryChoices sorts entries with this before building the buttons, so the buttons
    /// follow the sorted order.
    /// </summary>
    [EditorSeparator]
    public ContentSorter bestiarySorter = new();

    /// <summary>
    /// Back choice for the entry list. InputAccepted treats any accepted index whose entries slot
    /// is null as a cancel.
    /// </summary>
    [EditorSeparator]
    public AddBackButton backButton = new();
    
    [EditorHelp("Show Title", "Display a title in the name box of the used bestiary UI box.", "")]
    [EditorSeparator]
    public bool useTitle = false;
    
    [EditorHelp("Message Content", "The content displayed in the box.")]
    [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false), EditorEndFoldout]
    [EditorLabel("Type Content:\n" +
                 "<name> = name, " +
                 "<shortname> = short name, " +
                 "<description> = description, " +
                 "<icon> = icon, " +
                 "<customcontent=KEY> = custom content 'KEY'\n" +
                 "<typename> = type name, " +
                 "<typeshortname> = type short name, " +
                 "<typedescription> = type description, " +
                 "<typeicon> = type icon, " +
                 "<typecustomcontent=KEY> = type custom content 'KEY'\n" +
                 "User (Combatant):\n" +
                 "<username> = name, " +
                 "<usershortname> = short name, " +
                 "<userdescription> = description, " +
                 "<usericon> = icon, " +
                 "<usercustomcontent=KEY> = custom content 'KEY'\n" +
                 "<usertypename> = type name, " +
                 "<usertypeshortname> = type short name, " +
                 "<usertypedescription> = type description, " +
                 "<usertypeicon> = type icon, " +
                 "<usertypecustomcontent=KEY> = type custom content 'KEY'")]
    [EditorLanguageExport("Message")]
    public UI.Content message = new();
    
    /// <summary>
    /// A button uses newEntryContentLayout only when its entry is both IsNewContent and
    /// statusChanged.
    /// </summary>
    [EditorHelp("Mark New Entries", "Use a different content layout for bestiary entries that have new content.", "")]
    [EditorSeparator]
    public bool useNewEntryContentLayout = false;

    [EditorFoldout("Bestiary Content Layout", "Define the layout of the bestiary enty buttons."), EditorEndFoldout]
    public ORKButtonContentLayout bestiaryContentLayout = new();

    [EditorFoldout("New Entry Content Layout", "Define the layout of the bestiary entry buttons with new content."), EditorEndFoldout]
    [EditorCondition("useNewEntryContentLayout", true), EditorEndCondition]
    public ORKButtonContentLayout newEntryContentLayout = new();

    [EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false), EditorEndFoldout(2)]
    public UI.Headers headers = new();
    
    #region Entry

    [EditorHelp("Entry Box", "Select the UI box used to display the a selected bestiary entry's information.\n" +
            "If 'Same' box display is selected, this box will also display the bestiary list.\n\n" +
            "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
    [EditorFoldout("Entry Box Settings", "Define the content and layout of the bestiary entry box.", "")]
    public UIBoxLayoutSelection uiBox3 = new();

    /// <summary>
    /// Read in ShowEntry and in the One branch of InputAccepted. Both close the type box with
    /// ClosingInfo.None, which BoxClosed does not handle as a step back.
    /// </summary>
    [EditorHelp("Close Type Box", "Close the type box when displaying the entry box.", "")]
    [EditorCondition("displayText", MenuBoxDisplay.Same), EditorCondition("displayText", MenuBoxDisplay.One), EditorEndCondition]
    [EditorDefaultValue(false)]
    public bool closeTypeBox = false;

    /// <summary>
    /// Applies only to the entry box. IsOkButtonVisible returns true for the type and bestiary
    /// boxes.
    /// </summary>
    [EditorHelp("Show OK Button", "Show the 'Ok' button of the UI box.\nWhen using 'Accept Next Page', this will toggle to the next combatant page.", "")]
    public bool showOkButton = false;

    /// <summary>
    /// Applies only to the entry box. IsCancelButtonVisible returns true for the other boxes.
    /// </summary>
    [EditorHelp("Show Cancel Button", "Show the 'Cancel' button of the UI box.\nThis will close the entry box.", "")]
    public bool showCancelButton = false;
    
    [EditorSeparator]
    public MenuPortraitTypeSelection entryPortrait = new();

    public BaseCombatantInformationDisplay entryInfo = new();
    
    /// <summary>
    /// Tick checks these keys only when the entry box is the ticking box and there are at least two
    /// entries.
    /// </summary>
    [EditorHelp("Use Entry Keys", "The bestiary entries can be navigated by input keys.", "")]
    [EditorFoldout("Entry Navigation Keys", "The bestiary entries can be navigated by input keys.", "")]
    public bool useEntryNavigationKeys = false;

    /// <summary>
    /// When false, ChangeEntryKey resets current3 so each newly shown entry starts on its first
    /// page.
    /// </summary>
    [EditorHelp("Keep Page", "Keep the current page of the bestiary entry display.\nIf disabled, the page display will be reset to the first page.", "")]
    [EditorCondition("useEntryNavigationKeys", true)]
    public bool entryNavigationKeepPage = true;

    [EditorFoldout("Next Entry Key", "Select the key used to display the next bestiary entry."), EditorEndFoldout]
    public AudioInputSelection nextEntryKey = new(UI.UIBoxAudioType.Move);
    
    [EditorFoldout("Previous Entry Key", "Select the key used to select the previous bestiary entry."), EditorEndFoldout(3), EditorEndCondition]
    public AudioInputSelection prevEntryKey = new(UI.UIBoxAudioType.Move);

    #endregion

    #endregion

    /// <summary>
    /// Index of the selected bestiary entry, used for both entries and entryChoice. ShowBestiary
    /// limits it to the range of entryChoice.
    /// </summary>
    protected int current2 = 0;
    /// <summary>
    /// Page index of the entry box. ChangeEntryPage wraps it, and ShowEntry passes it to
    /// entryInfo.SetContent.
    /// </summary>
    protected int current3 = 0;
    /// <summary>
    /// Type buttons built by CreateTypeChoices. It is null until first built and stays empty when
    /// the screen has no combatant.
    /// </summary>
    protected List<UI.UIButtonInputContent> typeChoice;
    /// <summary>
    /// Entry buttons built by CreateBestiaryChoices, followed by the back button if one is added.
    /// </summary>
    protected List<UI.UIButtonInputContent> entryChoice;
    /// <summary>
    /// Last type index selected under each parent type. When the menu goes down into sub types and
    /// back up, the earlier position is restored from here. Reset and non-remembering Show calls
    /// clear it.
    /// </summary>
    protected Dictionary<CombatantType, int> lastTypeSelection = new();
    /// <summary>
    /// Entries for the current type or types, refilled by CreateBestiaryChoices. Tick and
    /// ChangeEntryKey use its count for entry navigation.
    /// </summary>
    protected List<BestiaryEntry> entries = new();
    
    public override bool IsType(object value)
    {
        // Compares against the Type object itself, so this is true only when value is the
        // CombatantTypeAsset type, not an instance of it.
        return typeof(CombatantTypeAsset).Equals(value);
    }

    public override bool IsOpened
    {
        get
        {
            return ((box != null && box.IsOpen) || (box2 != null && box2.IsOpen) || (box3 != null && box3.IsOpen));
        }
    }

    public override bool IsClosed
    {
        get
        {
            // Checks only the references. A box that is still closing keeps the part from counting
            // as closed until BoxClosed or an immediate Close clears its field.
            return (box == null && box2 == null && box3 == null);
        }
    }

    public override bool Controlable
    {
        get
        {
            // The getter reports whether any box is open rather than a stored flag. The setter
            // passes the value to each box that currently exists.
            return (IsOpened);
        }
        set
        {
            if (box != null) {
                box.IsControlable = value;
            }
            if (box2 != null) {
                box2.IsControlable = value;
            }
            if (box3 != null) {
                box3.IsControlable = value;
            }
        }
    }

    /// <summary>
    /// Ticks this instance.
    /// </summary>
    /// <returns><c>true</c>, if tick was handled, <c>false</c> otherwise.</returns>
    public virtual bool Tick(UI.IUIBox origin)
    {
        // Type change keys are checked first for whichever box is ticking, so in the same tick
        // they take priority over entry navigation and page keys.
        if (CheckChangeTypeKeys(origin)) {
            return true;
        }
        if (box3 == origin) {
            // With one entry or none, the navigation keys are ignored because there is nothing to
            // switch to.
            if (useEntryNavigationKeys && entries.Count > 1) {
                if (nextEntryKey.GetButton(origin, InputID)) {
                    ChangeEntryKey(+1, origin);
                    return true;
                } else if (prevEntryKey.GetButton(origin, InputID)) {
                    ChangeEntryKey(-1, origin);
                    return true;
                }
            }
            // The page keys receive the page count and ChangeEntryPage as the callback, and a true
            // result means they used the input.
            if (entryInfo.pageKeys.UsePageKeys(InputID, origin, entryInfo.page.Length, ChangeEntryPage)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unfocused ticks this instance.
    /// </summary>
    /// <returns><c>true</c>, if tick was handled, <c>false</c> otherwise.</returns>
    public virtual bool UnfocusedTick(UI.IUIBox origin)
    {
        return false;
    }

    /// <summary>
    /// Not controlable ticks this instance.
    /// </summary>
    /// <returns><c>true</c>, if tick was handled, <c>false</c> otherwise.</returns>
    public virtual bool NotControlableTick(UI.IUIBox origin)
    {
        return false;
    }

    /// <summary>
    /// Checks to change the combatant type.
    /// </summary>
    /// <param name="origin">Origin.</param>
    protected virtual bool CheckChangeTypeKeys(UI.IUIBox origin)
    {
        // A non-zero result is a step through the type list, for example -1 for the previous type.
        int change = typeSettings.UseTypeChangeKeys(origin, InputID);
        if(change != 0) {
            if(MenuTypeDisplay.UIBox == typeDisplay) {
                // Example: with CurrentIndex 0, change -1 and four type choices, the choice wraps
                // to 3, and stepping past the last choice wraps to 0. Only the type box selection
                // is set here. The bestiary is rebuilt directly only when the key came from the
                // bestiary box.
                var choice = typeSettings.CurrentIndex + change;
                if(choice < 0) {
                    choice = typeChoice.Count - 1;
                } else if(choice >= typeChoice.Count) {
                    choice = 0;
                }
                if(box != null) {
                    box.SelectedIndex = choice;
                }
                if(box2 == origin) {
                    ShowBestiary(false);
                }
            } else {
                // Without a type box the keys work only from the bestiary box. The type list is
                // rebuilt first so Types.Count is current, then the index wraps over that count
                // and the list is redrawn.
                if(box2 == origin) {
                    CreateTypeList();
                    typeSettings.CurrentIndex += change;
                    if(typeSettings.CurrentIndex < 0) {
                        typeSettings.CurrentIndex = typeSettings.Types.Count - 1;
                    } else if(typeSettings.CurrentIndex >= typeSettings.Types.Count) {
                        typeSettings.CurrentIndex = 0;
                    }
                    ShowBestiary(false);
                }
            }
            // Any non-zero change counts as handled, even when the origin matched no branch.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Changes to the selected bestiary entry.
    /// </summary>
    /// <param name="change">The entry change.</param>
    /// <param name="origin">Origin.</param>
    protected virtual void ChangeEntryKey(int change, UI.IUIBox origin)
    {
        // Example: with 5 entries, current2 0 and change -1, the index wraps to 4. A null slot is
        // skipped by calling again with the same change, so the step keeps going in the same
        // direction.
        if (entries.Count > 1) {
            if (!entryNavigationKeepPage) {
                current3 = 0;
            }
            current2 += change;
            if (current2 < 0) {
                current2 = entries.Count - 1;
            } else if (current2 >= entries.Count) {
                current2 = 0;
            }
            if (entries[current2] == null) {
                ChangeEntryKey(change, origin);
            } else {
                ShowEntry(false);
            }
        }
    }
    
    /// <summary>
    /// Changes to the selected entry page.
    /// </summary>
    /// <param name="change">The page change.</param>
    protected virtual void ChangeEntryPage(int change)
    {
        // Example with three pages: from page 2 a +1 wraps to 0, and from page 0 a -1 wraps to 2.
        current3 += change;
        if (current3 < 0) {
            current3 = entryInfo.page.Length - 1;
        } else if (current3 >= entryInfo.page.Length) {
            current3 = 0;
        }
        ShowEntry(false);
    }

    /// <summary>
    /// Boxs the opened.
    /// </summary>
    public virtual void BoxOpened(UI.IUIBox origin)
    {
    }

    /// <summary>
    /// Boxs the closed.
    /// </summary>
    public virtual void BoxClosed(UI.IUIBox origin)
    {
        // An Exit close comes from Close(false) on the whole part, so only the reference is
        // cleared and no follow-up box is opened.
        if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo) {
            if (box == origin) {
                box = null;
            } else if (box2 == origin) {
                box2 = null;
            } else if (box3 == origin) {
                box3 = null;
            }
            return;
        }
        // When the type box closes, only a Default close in One mode continues to the bestiary,
        // which then takes focus and reselects current2.
        if (box == origin) {
            box = null;
            if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo) {
                if (MenuBoxDisplay.One == display) {
                    ShowBestiary(true);
                    box2.RequestFocus();
                    InputSelected(box2, current2);
                }
            }
            return;
        }
        // In One mode a Default close of the list opens the entry box. A Cancel close with a type
        // box in One mode reopens the types.
        if (box2 == origin) {
            box2 = null;
            if (MenuScreen.ClosingInfo.Default == origin.ClosingInfo) {
                if (MenuBoxDisplay.One == displayText) {
                    ShowEntry(true);
                }
            } else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo) {
                if (MenuTypeDisplay.UIBox == typeDisplay && MenuBoxDisplay.One == display) {
                    ShowTypes();
                }
            }
            return;
        }
        if (box3 == origin) {
            box3 = null;
            if (MenuBoxDisplay.One == displayText) {
                // A 'Root' close redraws the bestiary list and returns focus to the type box, if
                // still open; a cancel returns to the bestiary list.
                if (MenuScreen.ClosingInfo.Root == origin.ClosingInfo) {
                    ShowBestiary(false);
                    if (box != null) {
                        box.RequestFocus();
                    }
                } else if (MenuScreen.ClosingInfo.Cancel == origin.ClosingInfo) {
                    ShowBestiary(true);
                    box2.RequestFocus();
                    InputSelected(box2, current2);
                }
            }
            return;
        }
    }
    
    /// <summary>
    /// The box focus is gained.
    /// </summary>
    public virtual void FocusGained(UI.IUIBox origin)
    {
        // Skipped while Show is building the boxes, because blockMarkRefresh is set during that
        // call.
        if (!blockMarkRefresh) {
            ORK.Game.Bestiary.CheckDataChanged();
        }
        // When the type box regains focus, the deeper boxes are dealt with by mode. Sequence
        // closes the list and the entry box. Same moves the shared box from box3 back to box2 and
        // redraws the list. One closes the entry box with Root, so BoxClosed redraws the list.
        if (box == origin && UIBoxSetting.IsActive(box)) {
            ShowDescription(origin);
            if (MenuBoxDisplay.Sequence == display) {
                if (UIBoxSetting.IsActive(box2)) {
                    box2.Close(MenuScreen.ClosingInfo.None);
                }
                if (UIBoxSetting.IsActive(box3)) {
                    box3.Close(MenuScreen.ClosingInfo.None);
                }
            }
            if (UIBoxSetting.IsActive(box3)) {
                if (displayText == MenuBoxDisplay.Same) {
                    box2 = box3;
                    box3 = null;
                    ShowBestiary(false);
                } else if (MenuBoxDisplay.Sequence == displayText) {
                    box3.Close(MenuScreen.ClosingInfo.None);
                } else if (MenuBoxDisplay.One == displayText) {
                    box3.Close(MenuScreen.ClosingInfo.Root);
                }
            }
            return;
        }
        // When the list gains focus, the new-content marks are cleared for the shown entries and
        // for the selected entry. In Sequence mode the entry box is also closed.
        if (box2 == origin && UIBoxSetting.IsActive(box2)) {
            ShowDescription(origin);
            UnmarkView();
            UnmarkSelection();
            if (MenuBoxDisplay.Sequence == displayText && UIBoxSetting.IsActive(box3)) {
                box3.Close(MenuScreen.ClosingInfo.None);
            }
        }
    }
    
    /// <summary>
    /// The box focus is lost.
    /// </summary>
    public virtual void FocusLost(UI.IUIBox origin)
    {
    }
    
    /// <summary>
    /// Gets the first focus.
    /// </summary>
    public override bool FocusFirst()
    {
        // Focus goes to the type box first, then the list, then the entry box, whichever exists
        // first.
        if (box != null) {
            box.RequestFocus();
            return true;
        } else if (box2 != null) {
            box2.RequestFocus();
            return true;
        } else if (box3 != null) {
            box3.RequestFocus();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether this box is focused.
    /// </summary>
    /// <returns><c>true</c> if this instance is focused; otherwise, <c>false</c>.</returns>
    public override bool IsFocused()
    {
        return (
            (box != null && box.IsFocused)
            || (box2 != null && box2.IsFocused)
            || (box3 != null && box3.IsFocused)
        );
    }

    /// <summary>
    /// The Click is caught by a out of box collider.
    /// </summary>
    public virtual void OutOfBoxClicked(UI.IUIBox origin)
    {
    }

    /// <summary>
    /// Determines whether the Ok button is visible.
    /// </summary>
    /// <returns><c>true</c>, if the Ok button is visible, <c>false</c> otherwise.</returns>
    public virtual bool IsOkButtonVisible(UI.IUIBox origin)
    {
        return (box3 == origin ? showOkButton : true);
    }
    
    /// <summary>
    /// Determines whether the Ok Button is active.
    /// </summary>
    /// <returns><c>true</c>, if the Ok Button is active, <c>false</c> otherwise.</returns>
    public virtual bool IsOkButtonActive(UI.IUIBox origin)
    {
        return true;
    }
    
    /// <summary>
    /// Accepted the selected index input.
    /// </summary>
    public virtual void Accepted(UI.IUIBox origin)
    {
        if (box3 == origin) {
            // On the entry box, Ok turns to the next page only when acceptNext is set, and
            // otherwise does nothing.
            if (entryInfo.pageKeys.acceptNext) {
                ChangeEntryPage(1);
            }
        } else {
            // For the type and list boxes, Ok accepts the box's current selection.
            InputAccepted(origin, origin.SelectedIndex);
        }
    }
    
    /// <summary>
    /// Determines whether the Cancel button is visible.
    /// </summary>
    /// <returns><c>true</c>, if the Cancel button is visible, <c>false</c> otherwise.</returns>
    public virtual bool IsCancelButtonVisible(UI.IUIBox origin)
    {
        return (box3 == origin ? showCancelButton : true);
    }
    
    /// <summary>
    /// Determines whether the Cancel button is active.
    /// </summary>
    /// <returns><c>true</c>, if the Cancel button is active, <c>false</c> otherwise.</returns>
    public virtual bool IsCancelButtonActive(UI.IUIBox origin)
    {
        return true;
    }
    
    /// <summary>
    /// Canceled the selection using the cancel button.
    /// </summary>
    public virtual void Canceled(UI.IUIBox origin)
    {
        // Only the button path plays the cancel sound. The calls to Cancel from InputAccepted make
        // no sound.
        origin.BoxSettings.Audio.PlayCancel();
        Cancel(origin);
    }
    
    protected void Cancel(UI.IUIBox origin)
    {
        ORK.Game.Bestiary.CheckDataChanged();
        if (box == origin) {
            // At the starting parent level, cancelling on the type box closes the whole screen.
            // Below that level it moves up one parent type and restores the index remembered in
            // lastTypeSelection, or uses 0.
            if (typeSettings.CurrentParentType == typeSettings.StartParentType) {
                screen.Close();
            } else {
                typeSettings.CurrentParentType = typeSettings.CurrentParentType.ParentType;
                if (typeSettings.CurrentParentType != null && lastTypeSelection.ContainsKey(typeSettings.CurrentParentType)) {
                    typeSettings.CurrentIndex = lastTypeSelection[typeSettings.CurrentParentType];
                } else {
                    typeSettings.CurrentIndex = 0;
                }
                ShowTypes();
            }
        } else if (box2 == origin) {
            // With a type box, going back from the list follows display. Same hands the box back
            // to box and redraws the types. One closes the list with Cancel so BoxClosed reopens
            // the types. Multi only moves focus. Sequence closes the list. Without a type box,
            // going back from the list closes the screen.
            if (MenuTypeDisplay.UIBox == typeDisplay) {
                if (display == MenuBoxDisplay.Same) {
                    box = box2;
                    box2 = null;
                    ShowTypes();
                    if (UIBoxSetting.IsActive(box3)) {
                        box3.Close(MenuScreen.ClosingInfo.None);
                    }
                } else if (MenuBoxDisplay.One == display) {
                    box2.Close(MenuScreen.ClosingInfo.Cancel);
                    if (UIBoxSetting.IsActive(box3)) {
                        box3.Close(MenuScreen.ClosingInfo.None);
                    }
                } else if (MenuBoxDisplay.Multi == display) {
                    box.RequestFocus();
                } else if (MenuBoxDisplay.Sequence == display) {
                    box2.Close(MenuScreen.ClosingInfo.None);
                    box.RequestFocus();
                }
            } else {
                screen.Close();
            }
        } else if (box3 == origin) {
            // Going back from the entry box follows the same pattern one level deeper. In Same
            // mode the shared box returns to box2 and the list is redrawn with focus.
            if (displayText == MenuBoxDisplay.Same) {
                box2 = box3;
                box3 = null;
                ShowBestiary(true);
            } else if (MenuBoxDisplay.One == displayText) {
                box3.Close(MenuScreen.ClosingInfo.Cancel);
            } else if (MenuBoxDisplay.Multi == displayText) {
                box2.RequestFocus();
            } else if (MenuBoxDisplay.Sequence == displayText) {
                box3.Close(MenuScreen.ClosingInfo.None);
                box2.RequestFocus();
            }
        }
    }

    /// <summary>
    /// The input was accepted.
    /// </summary>
    public virtual void InputAccepted(UI.IUIBox origin, int index)
    {
        if (box == origin) {
            // An index outside the type choices is ignored.
            if (typeChoice != null && index >= 0 && index < typeChoice.Count) {
                // When the index differs from the current one, selecting it first updates the
                // description, the parent memory and a Multi bestiary before the type is accepted.
                if (typeSettings.CurrentIndex != index) {
                    InputSelected(origin, index);
                }
                typeSettings.CurrentIndex = index;
                // A null current type is handled as a step back through Cancel.
                if (typeSettings.CurrentType == null) {
                    Cancel(box);
                    return;
                }
                // Example: with mergeSubTypes off, accepting a type that has sub types and is not
                // the current parent goes down into it and redraws the types. The all-types choice
                // never goes down.
                var open = (!typeSettings.mergeSubTypes && !typeSettings.IsAllType(typeSettings.CurrentType) ? typeSettings.CurrentType : null);
                if (open != null && open != typeSettings.CurrentParentType && open.HasSubTypes()) {
                    typeSettings.CurrentParentType = open;
                    if (typeSettings.CurrentParentType != null && lastTypeSelection.ContainsKey(typeSettings.CurrentParentType)) {
                        typeSettings.CurrentIndex = lastTypeSelection[typeSettings.CurrentParentType];
                    } else {
                        typeSettings.CurrentIndex = 0;
                    }
                    ShowTypes();
                    return;
                }
                // In Same mode the box is handed to box2 before ShowBestiary runs, so the list is
                // drawn into the existing box instead of a new one.
                if (display == MenuBoxDisplay.Same) {
                    box2 = box;
                    box = null;
                    ShowBestiary(true);
                    box2.RequestFocus();
                    InputSelected(box2, current2);
                } else if (MenuBoxDisplay.One == display) {
                    // In One mode the list is then opened by BoxClosed when this close is reported
                    // as Default.
                    box.Close();
                } else if (MenuBoxDisplay.Multi == display) {
                    box2.RequestFocus();
                    InputSelected(box2, current2);
                } else if (MenuBoxDisplay.Sequence == display) {
                    ShowBestiary(true);
                    box2.RequestFocus();
                    InputSelected(box2, current2);
                }
            }
        } else if (box2 == origin) {
            if (entryChoice != null && index >= 0 && index < entryChoice.Count) {
                current2 = index;
                // A null entry at the accepted index goes back to the types.
                if (entries[current2] == null) {
                    Cancel(box2);
                    return;
                }
                if (displayText == MenuBoxDisplay.Same) {
                    box3 = box2;
                    box2 = null;
                    ShowEntry(true);
                } else if (MenuBoxDisplay.One == displayText) {
                    // In One mode the entry box opens from BoxClosed. When closeTypeBox is set,
                    // the type box is also closed with None.
                    box2.Close();
                    if (closeTypeBox && UIBoxSetting.IsActive(box)) {
                        box.Close(MenuScreen.ClosingInfo.None);
                    }
                } else if (MenuBoxDisplay.Multi == displayText) {
                    // In Multi mode the entry box already shows the selection through
                    // InputSelected, so only focus moves.
                    box3.RequestFocus();
                } else if (MenuBoxDisplay.Sequence == displayText) {
                    ShowEntry(true);
                }
            }
        }
    }
    
    /// <summary>
    /// An input was selected.
    /// </summary>
    public virtual void InputSelected(UI.IUIBox origin, int index)
    {
        // Every selection in the type box writes CurrentIndex and stores it under the current
        // parent type in lastTypeSelection.
        if (box == origin) {
            typeSettings.CurrentIndex = index;
            if (origin.IsFocused) {
                ShowDescription(origin);
            }
            if (typeSettings.CurrentParentType != null) {
                lastTypeSelection[typeSettings.CurrentParentType] = typeSettings.CurrentIndex;
            }
            // In Multi mode every move in the type list redraws the bestiary. In Sequence mode it
            // is redrawn only when the list is already open.
            if (MenuBoxDisplay.Multi == display) {
                ShowBestiary(false);
                return;
            }
            if (MenuBoxDisplay.Sequence == display && UIBoxSetting.IsActive(box2)) {
                ShowBestiary(false);
                return;
            }
        } else if (box2 == origin) {
            // In Multi mode moving through the list redraws the entry box for the new current2.
            current2 = index;
            if (origin.IsFocused) {
                ShowDescription(origin);
                UnmarkSelection();
            }
            if (MenuBoxDisplay.Multi == displayText) {
                ShowEntry(false);
                return;
            }
        }
    }
    
    /// <summary>
    /// A tab changed.
    /// </summary>
    public virtual void TabAccepted(UI.IUIBox origin, int index)
    {
        // The tabs are on box2, so the tab index is the type index.
        if (box2 == origin) {
            typeSettings.CurrentIndex = index;
            ShowBestiary(false);
        }
    }

    /// <summary>
    /// Creates the type list.
    /// </summary>
    protected void CreateTypeList()
    {
        // The first argument tells the type list whether it is being built for a separate type
        // box.
        typeSettings.CreateTypeList(MenuTypeDisplay.UIBox == typeDisplay, ORK.Game.Bestiary.CombatantTypes, ORK.CombatantTypes);
    }
    
    /// <summary>
    /// Creates the type content with all selections.
    /// </summary>
    protected void CreateTypeChoices()
    {
        // The list is replaced on every call. Without a combatant it stays empty.
        typeChoice = new List<UI.UIButtonInputContent>();
        if (screen.Combatant != null) {
            CreateTypeList();
            for (var i = 0; i < typeSettings.Types.Count; i++) {
                UI.UIButtonInputContent content = null;
                // The all-types choice uses allTypeButton's content. When empty types are shown
                // inactive, it is active only if the bestiary is not empty.
                if (typeSettings.IsAllType(typeSettings.Types[i])) {
                    if (useNewTypeContentLayout && ORK.Game.Bestiary.CombatantTypes.HasNewTypes(true, typeSettings.Types)) {
                        content = newTypeContentLayout.GetContent(typeSettings.allTypeButton.GetContent());
                    } else {
                        content = typeContentLayout.GetContent(typeSettings.allTypeButton.GetContent());
                    }
                    if (typeSettings.showEmptyTypes && !typeSettings.activeEmptyTypes) {
                        content.IsActive = !ORK.Game.Bestiary.IsEmpty;
                    }
                } else {
                    if (useNewTypeContentLayout && ORK.Game.Bestiary.CombatantTypes.HasType(true, typeSettings.Types[i], true)) {
                        content = newTypeContentLayout.GetContent(typeSettings.Types[i]);
                    } else {
                        content = typeContentLayout.GetContent(typeSettings.Types[i]);
                    }
                    // A regular type is active only if the bestiary holds it. The first argument
                    // is true when there is a type box or sub types are merged.
                    if (typeSettings.showEmptyTypes && !typeSettings.activeEmptyTypes) {
                        content.IsActive = ORK.Game.Bestiary.CombatantTypes.HasType(MenuTypeDisplay.UIBox == typeDisplay || typeSettings.mergeSubTypes, typeSettings.Types[i], false);
                    }
                    if (typeSettings.enableTypeTooltip) {
                        content.Tooltip = typeSettings.Types[i];
                    }
                }
                typeChoice.Add(content);
            }
            if (MenuTypeDisplay.UIBox == typeDisplay) {
                typeBackButton.AddButton(typeChoice, typeSettings.Types);
            }
        }
    }
    
    /// <summary>
    /// Creates the bestiary content with all selections.
    /// </summary>
    protected void CreateBestiaryChoices()
    {
        // Tabs are rebuilt along with the entries so the tab buttons set in ShowBestiary match the
        // current type state.
        entries.Clear();
        entryChoice = new List<UI.UIButtonInputContent>();
        if (MenuTypeDisplay.Tabs == typeDisplay) {
            CreateTypeChoices();
        }
        // The condition reduces to Merged display, or the all-types choice being current in UIBox,
        // Tabs or None display. In that case entries come either for CurrentParentType when
        // allTypes is set, or from each listed type except the all type. Otherwise they come from
        // the current type only.
        if (MenuTypeDisplay.Merged == typeDisplay || (typeSettings.IsAllType(typeSettings.CurrentType) &&
                (!(MenuTypeDisplay.UIBox != typeDisplay && MenuTypeDisplay.Tabs != typeDisplay) ||
                    typeDisplay == MenuTypeDisplay.None)
        )) {
            if (typeSettings.allTypes) {
                ORK.Game.Bestiary.GetEntriesByType(typeSettings.mergeSubTypes, typeSettings.CurrentParentType, ref entries);
            } else if (typeSettings.Types != null) {
                for (var i = 0; i < typeSettings.Types.Count; i++) {
                    if (typeSettings.Types[i] != null &&
                        !typeSettings.IsAllType(typeSettings.Types[i])) {
                        ORK.Game.Bestiary.GetEntriesByType(typeSettings.mergeSubTypes, typeSettings.Types[i], ref entries);
                    }
                }
            }
        } else if (typeSettings.CurrentType != null) {
            ORK.Game.Bestiary.GetEntriesByType(typeSettings.mergeSubTypes, typeSettings.CurrentType, ref entries);
        }
        // Null entries get no button.
        if (entries.Count > 0) {
            bestiarySorter.Sort(ref entries);
            for (var i = 0; i < entries.Count; i++) {
                if (entries[i] != null) {
                    var button = (useNewEntryContentLayout && entries[i].IsNewContent && entries[i].statusChanged ? newEntryContentLayout.GetContent(entries[i]) : bestiaryContentLayout.GetContent(entries[i]));
                    bestiaryPortrait.SetButtonPortrait(button, entries[i], screen.Combatant);
                    entryChoice.Add(button);
                }
            }
        }
        // Called even when no entries were found, so an empty list can still receive its back
        // choice.
        backButton.AddButton(entryChoice, entries);
    }

    /// <summary>
    /// Shows the description.
    /// </summary>
    /// <param name="origin">Origin.</param>
    protected void ShowDescription(UI.IUIBox origin)
    {
        if (box == origin) {
            if (typeChoice != null && typeSettings.CurrentIndex >= 0 && typeSettings.CurrentIndex < typeChoice.Count) {
                // The type box description takes its content from typeSettings at the same index.
                // An out-of-range index clears the description.
                screen.ShowDescription(typeChoice[typeSettings.CurrentIndex], typeSettings.GetDescriptionContent(typeSettings.CurrentIndex), box);
                return;
            }
            screen.ShowDescription(null, null, null);
        } else if (box2 == origin) {
            if (entryChoice != null && current2 >= 0 && current2 < entryChoice.Count) {
                screen.ShowDescription(entryChoice[current2], entries[current2], box2);
                return;
            }
            screen.ShowDescription(null, null, null);
        }
    }

    /// <summary>
    /// Shows the first description.
    /// </summary>
    public override bool ShowFirstDescription()
    {
        // Only a focused box with a valid selection gives a description.
        if (box != null && box.IsFocused &&
            typeChoice != null && typeSettings.CurrentIndex >= 0 && typeSettings.CurrentIndex < typeChoice.Count) {
            ShowDescription(box);
            return true;
        } else if (box2 != null && box2.IsFocused &&
            entryChoice != null && current2 >= 0 && current2 < entryChoice.Count) {
            ShowDescription(box2);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refreshes the part.
    /// </summary>
    public override void Refresh()
    {
        // The pending refresh flag is cleared first. When there is no open type box, the type
        // choices are still rebuilt so the tabs have current data.
        markRefresh = false;
        if (UIBoxSetting.IsActive(box)) {
            ShowTypes();
        } else {
            CreateTypeChoices();
        }
        if (UIBoxSetting.IsActive(box2)) {
            ShowBestiary(false);
        }
        if (UIBoxSetting.IsActive(box3)) {
            ShowEntry(false);
        }
    }

    /// <summary>
    /// Show the specified screen.
    /// </summary>
    /// <param name="s">Screen.</param>
    public override void Show(MenuScreen s)
    {
        screen = s;
        // The starting parent type is set before the type list is built from it.
        typeSettings.SetStartParentType();
        CreateTypeList();
        // The layouts are swapped before any box is created. displayText is checked first, so when
        // both modes are Same all three levels share uiBox3.
        if (displayText == MenuBoxDisplay.Same) {
            uiBox2 = uiBox3;
        }
        if (MenuTypeDisplay.UIBox == typeDisplay && display == MenuBoxDisplay.Same) {
            uiBox = uiBox2;
        }
        // Paired with the unsubscription at the start of Close.
        ORK.Game.Bestiary.Changed += MarkRefresh;
        Show();
    }

    /// <summary>
    /// Closes this part.
    /// </summary>
    /// <param name="closeImmediately">If set to <c>true</c>, close immediately.</param>
    public override void Close(bool closeImmediately)
    {
        ORK.Game.Bestiary.Changed -= MarkRefresh;
        if (UIBoxSetting.IsActive(box)) {
            if (closeImmediately) {
                // Control is cleared before CloseImmediately, and the field is set to null here
                // instead of waiting for BoxClosed.
                box.Control = null;
                box.CloseImmediately();
                box = null;
            } else {
                // With an Exit close, BoxClosed only clears the reference.
                box.Close(MenuScreen.ClosingInfo.Exit);
            }
        }
        if (UIBoxSetting.IsActive(box2)) {
            if (closeImmediately) {
                box2.Control = null;
                box2.CloseImmediately();
                box2 = null;
            } else {
                box2.Close(MenuScreen.ClosingInfo.Exit);
            }
        }
        if (UIBoxSetting.IsActive(box3)) {
            if (closeImmediately) {
                box3.Control = null;
                box3.CloseImmediately();
                box3 = null;
            } else {
                box3.Close(MenuScreen.ClosingInfo.Exit);
            }
        }
    }

    /// <summary>
    /// Resets the selection.
    /// </summary>
    public override void ResetSelection()
    {
        typeSettings.CurrentIndex = 0;
        current2 = 0;
        current3 = 0;
        lastTypeSelection.Clear();
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        // blockMarkRefresh stops FocusGained from calling CheckDataChanged while boxes open during
        // this call.
        blockMarkRefresh = true;
        if (!screen.RememberSelection) {
            typeSettings.CurrentIndex = 0;
            current2 = 0;
            current3 = 0;
            lastTypeSelection.Clear();
        }
        // UIBox type display starts at the types. The other modes open the bestiary with focus.
        if (MenuTypeDisplay.UIBox == typeDisplay) {
            ShowTypes();
        } else {
            ShowBestiary(true);
        }
        blockMarkRefresh = false;
    }

    /// <summary>
    /// Show types box.
    /// </summary>
    protected void ShowTypes()
    {
        CreateTypeChoices();
        // An open box is reused. A missing box or one that is closing gets a new box from uiBox.
        if (box == null || box.IsClosingOrClosed) {
            box = uiBox.Create();
            if (box != null) {
                box.Control = this;
                box.InPause = screen.pauseGame;
            }
        }
        if (box != null) {
            // The last valid choice index is passed so the stored type index fits the rebuilt list
            // before it is selected.
            typeSettings.LimitIndex(typeChoice.Count - 1);
            box.SchematicContext = screen.Combatant;
            box.SetContent(useTypeTitle ? screen.GetUserContent(typeTitle.GetContent()) : null, screen.GetUserContent(typeMessage.GetContent()));
            box.SetHeaderContent(typeHeaders.GetContent());
            box.SetInputs(typeChoice);
            box.SelectInput(typeSettings.CurrentIndex, false);
            box.Open();
            // Calling InputSelected after Open updates the description, the parent memory and a
            // Multi bestiary for the restored index.
            InputSelected(box, typeSettings.CurrentIndex);
        }
    }
    
    /// <summary>
    /// Shows the bestiary box.
    /// </summary>
    protected void ShowBestiary(bool openFocused)
    {
        CreateBestiaryChoices();
        // In Multi and Sequence modes the type box is opened if missing. ShowTypes ends with
        // InputSelected, which in Multi mode redraws the bestiary itself before this call
        // continues.
        if (MenuTypeDisplay.UIBox == typeDisplay && !UIBoxSetting.IsActive(box) && (MenuBoxDisplay.Multi == display || MenuBoxDisplay.Sequence == display)) {
            ShowTypes();
        }
        if (box2 == null || box2.IsClosingOrClosed) {
            box2 = uiBox2.Create();
            if (box2 != null) {
                box2.Control = this;
                box2.InPause = screen.pauseGame;
                // FocusOnOpen is set only on a newly created box. A reused box keeps its focus
                // state.
                box2.FocusOnOpen = openFocused;
            }
        }
        if (box2 != null) {
            if (entryChoice == null) {
                current2 = 0;
            } else {
                // current2 is limited to the range 0 to Count-1. For example, with three entry
                // choices the limits are 0 and 2.
                ValueHelper.Limit(ref current2, 0, entryChoice.Count - 1);
            }
            var title = (useTitle ? screen.GetUserContent(this.title.GetContent()) : null);
            var msg = screen.GetUserContent(message.GetContent());
            typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == typeDisplay, title, msg);
            box2.SchematicContext = screen.Combatant;
            box2.SetContent(title, msg);
            box2.SetHeaderContent(headers.GetContent());
            bestiaryPortrait.SetBoxPortrait(box2, screen.Combatant);
            box2.SetInputs(entryChoice);
            box2.SelectInput(current2, false);
            // In Tabs mode the tab buttons come from typeChoice, which CreateBestiaryChoices has
            // just rebuilt.
            if (MenuTypeDisplay.Tabs == typeDisplay) {
                box2.SetTabButtons(typeChoice);
                box2.SelectTab(typeSettings.CurrentIndex, false);
            }
            box2.Open();
            // In Multi mode the entry box is redrawn together with the list.
            if (MenuBoxDisplay.Multi == displayText) {
                ShowEntry(false);
            }
            // The viewed-content marks are cleared only when the list actually has focus.
            if (box2.IsFocused) {
                UnmarkView();
            }
            // The final InputSelected updates the description, clears the selection mark and
            // redraws a Multi entry box.
            InputSelected(box2, current2);
        }
    }
    
    /// <summary>
    /// Shows the entry box.
    /// </summary>
    protected void ShowEntry(bool openFocused)
    {
        // Each time the entry is shown with closeTypeBox set, an active type box is closed with
        // None, which BoxClosed does not handle as a step back.
        if (UIBoxSetting.IsActive(box) && closeTypeBox) {
            box.Close(MenuScreen.ClosingInfo.None);
        }
        if (box3 == null || box3.IsClosingOrClosed) {
            box3 = uiBox3.Create();
            if (box3 != null) {
                box3.Control = this;
                box3.InPause = screen.pauseGame;
                box3.FocusOnOpen = openFocused;
            }
        }
        if (box3 != null) {
            Combatant data = null;
            // With no valid selection, data stays null and entryInfo is still called with it.
            if (entries.Count > 0 && current2 >= 0 && current2 < entries.Count && entries[current2] != null) {
                data = entries[current2].GetCombatant();
            }
            box3.SchematicContext = screen.Combatant;
            entryInfo.SetContent(box3, data, entryPortrait.GetPortrait(data, screen.Combatant), current3);
            box3.Open();
        }
    }

    /// <summary>
    /// A combatant choice was closed.
    /// </summary>
    /// <param name="canceled">If set to <c>true</c> canceled.</param>
    public override void CombatantChoiceClosed(bool canceled)
    {
        // Any closed combatant choice, cancelled or not, marks the part for refresh.
        MarkRefresh();
    }

    /// <summary>
    /// The combatant was changed.
    /// </summary>
    /// <param name="old">Old.</param>
    public override void ChangeCombatant(Combatant old)
    {
    }
    
    protected void UnmarkView()
    {
        // Runs only when bestiary marks are cleared on view. Each entry that is both IsNewContent
        // and statusChanged is unmarked.
        if (MarkNewContent.Bestiary.IsUnmarkView) {
            for (var i = 0; i < entries.Count; i++) {
                if (entries[i] != null && entries[i].IsNewContent && entries[i].statusChanged) {
                    MarkNewContent.Bestiary.UnmarkView(entries[i]);
                }
            }
        }
    }

    protected void UnmarkSelection()
    {
        if (entries != null && current2 >= 0 && current2 < entries.Count && entries[current2] != null) {
            // MarkDataChanged is called only when unmarking the selected entry reports a change.
            if (MarkNewContent.Bestiary.UnmarkSelection(entries[current2])) {
                ORK.Game.Bestiary.MarkDataChanged(true);
            }
        }
    }
}
}
