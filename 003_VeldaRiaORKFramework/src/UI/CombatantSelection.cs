/*
 * Holds the editor settings for a combatant choice menu and opens it: each Show method builds a
 * CombatantSelectionControl from this settings object plus the caller's context. GetGroup decides
 * which group members are offered, and onlyBattle takes precedence over battleSorted. The
 * Combatant-based ShowSelect feeds that list onward. The shorter ShowSelect overloads pass null
 * for the callbacks they omit and all end in the five-argument overload. Only the longest overload
 * forwards the external cancel checks.
 */
using System.Collections.Generic;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
public class CombatantSelection : BaseIndexData
{
	[EditorHelp ("Name", "The name of this combatant selection.", "")]
	[EditorFoldout ("Base Settings", "Set the name and base settings of this combatant selection.", "")]
	[EditorWidth (true)]
	public string name = "";
	
	[EditorHelp ("UI Box", "The UI box used to display the combatant coice.", "")]
	public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection ();
	
	/// <summary>
	/// When true, GetGroup returns just the battle group and battleSorted is never consulted.
	/// </summary>
	[EditorHelp ("Only Battle Group", "Only the battle group is available for selection.", "")]
	[EditorSeparator]
	public bool onlyBattle = true;
	
	[EditorHelp ("Only Available", "Only valid targets are displayed.\nIf disabled, all group members are displayed, the buttons of those who can't be selected are inactive.", "")]
	public bool onlyAvailable = false;
	
	/// <summary>
	/// Only read by GetGroup when onlyBattle is false.
	/// </summary>
	[EditorHelp ("Battle Sorted", "When not displaying only the battle group, the group members are displayed battle sorted.\nI.e. first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
	public bool battleSorted = false;
	
	[EditorHelp ("Show Hidden Members", "Hidden group members will be displayed.", "")]
	public bool showHiddenMembers = false;
	
	[EditorHelp ("Remember Selection", "Remember the last selection.", "")]
	public bool rememberSelection = false;
	
	[EditorHelp ("Auto Accept One", "If only one combatant is displayed, it'll automatically be used without displaying the combatant selection.","")]
	public bool autoAcceptOne = false;
	
	[EditorSeparator]
	[EditorTitleLabel ("Back Button")]
	public AddBackButton backButton = new AddBackButton ();
	
	[EditorHelp ("Own Layout", "Override the default combatant choice layout (UI > Text Display Settings).", "")]
	[EditorFoldout ("Combatant Choice Layout", "A battle menu can override the default default layout for combatant choices.", "")]
	public bool ownCombatantChoice = false;
	
	/// <summary>
	/// No field initializer creates this, and the editor attributes tie its display to
	/// ownCombatantChoice.
	/// </summary>
	[EditorEndFoldout (2)]
	[EditorSeparator]
	[EditorCondition ("ownCombatantChoice", true)]
	[EditorEndCondition]
	[EditorAutoInit]
	public CombatantChoiceLayout combatantChoice;
	
	[EditorFoldout ("Content Settings", "Set the content of this combatant selection.", "")]
	[EditorEndFoldout]
	public ChoiceMessageWithUIKeyHUD message = new ChoiceMessageWithUIKeyHUD ();
	
	public CombatantSelection()
		: base()
	{}	
	/// <summary>
	/// The name goes both to the base and to the name field, which EditorName reads and writes.
	/// </summary>
	public CombatantSelection(string name)
		: base(name)
	{
		this.name = name;
	}
	
	public override string EditorName {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}
	/// <summary>
	/// True only when both this selection's own flag and the game-wide RememberSelections setting
	/// are on.
	/// </summary>
	public bool RememberSelection {
		get {
			return this.rememberSelection && ORK.Game.RememberSelections;
		}
	}

	/// <summary>
	/// The onlyBattle and full-group branches wrap the result in a new List that the caller owns.
	/// The sorted branch returns GetBattleSorted's list as it comes. For example, onlyBattle true
	/// with battleSorted true still yields only battle members.
	/// </summary>
	public virtual List<Combatant> GetGroup (Combatant combatant) {
		if (this.onlyBattle == true) {
			return new List<Combatant>(combatant.Group.GetBattle());
		} else if (this.battleSorted) {
			return combatant.Group.GetBattleSorted();
		} else {
			return new List<Combatant>(combatant.Group.GetGroup());
		}
	}
	
	public virtual CombatantSelectionControl ShowMenu (MenuScreen callScreen, ICombatantSelectionOrigin menuOrigin) {
		return new CombatantSelectionControl(this, callScreen, menuOrigin);
	}
	public virtual CombatantSelectionControl ShowUse (IShortcut shortcut, ICombatantSelectionOrigin menuOrigin, bool useAction, bool keepOpen) {
		return new CombatantSelectionControl(this, shortcut, menuOrigin, useAction, keepOpen);
	}
	public virtual CombatantSelectionControl ShowGive (IShortcut shortcut, ICombatantSelectionOrigin menuOrigin, QuantityCall giveCall, bool canCancel) {
		return new CombatantSelectionControl(this, shortcut, menuOrigin, giveCall, canCancel);
	}
	
	/// <summary>
	/// Offers whatever GetGroup picks for the user, with no selection-changed or usability check.
	/// </summary>
	public virtual CombatantSelectionControl ShowSelect (Combatant user, NotifyCombatant callback, bool canCancel) {
		return this.ShowSelect(this.GetGroup(user), callback, null, null, canCancel);
	}
	public virtual CombatantSelectionControl ShowSelect (List<Combatant> combatants, NotifyCombatant callback, bool canCancel) {
		return this.ShowSelect(combatants, callback, null, null, canCancel);
	}
	public virtual CombatantSelectionControl ShowSelect (List<Combatant> combatants, NotifyCombatant callback, NotifyCombatant selectionChangedCallback, bool canCancel) {
		return this.ShowSelect(combatants, callback, selectionChangedCallback, null, canCancel);
	}
	public virtual CombatantSelectionControl ShowSelect (List<Combatant> combatants, NotifyCombatant callback, NotifyCombatant selectionChangedCallback, CheckCombatant checkCanUse, bool canCancel) {
		return new CombatantSelectionControl(this, combatants, callback, selectionChangedCallback, checkCanUse, canCancel);
	}
	/// <summary>
	/// Uses the control's longer constructor so cancel availability and cancel handling can be
	/// decided outside the menu.
	/// </summary>
	public virtual CombatantSelectionControl ShowSelect (List<Combatant> combatants, NotifyCombatant callback, NotifyCombatant 
		selectionChangedCallback, CheckCombatant checkCanUse, bool canCancel, NotifyCheck externalCanCancel, NotifyCheck externalDoCancel) {
		return new CombatantSelectionControl(this, combatants, callback, selectionChangedCallback, checkCanUse, canCancel, externalCanCancel, externalDoCancel);
	}
}
}
