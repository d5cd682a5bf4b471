/*
 * Fills a UI box with one page of combatant information, either for a single combatant or for a
 * list drawn from that combatant's group. The page entries come from the base class. The scope
 * picks the branch: the Current scope passes only the box and combatant. Every other scope also
 * passes the scope, user selection, custom input and filter conditions, and sets drag sorting on
 * the box. The second SetContent overload differs only in passing a menu screen used for sorting,
 * where the override passes null.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant information display.
	/// </summary>
	public class CombatantInformationDisplay : BaseCombatantInformationDisplay
	{
		#region editorfields
		#region information display
		// select box
		[EditorHelp("UI Box", "Select the UI box used to display the combatant information.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		// display settings
		[EditorSeparator]
		public InformationUpdateSettings updateSettings = new InformationUpdateSettings();
		
		// scope
		[EditorSeparator,
		EditorHelp("Combatant Scope", "Select the scope of the combatant info:\n" +
			"- Current: The currently active combatant.\n" +
			"- Battle: The members of the battle group.\n" +
			"- Group: All members of the group (in the order they joined).\n" +
			"- Non Battle: The members not in the battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Group Battle Sorted: All members of the group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		public MenuCombatantScope scope = MenuCombatantScope.Current;
		
		// allow drag sort
		[EditorHelp("Allow Drag Sort", "The group can be sorted by drag and drop controls.\n" +
			"This only sorts the visual representation of the group, not the actual group positions.", ""),
		EditorCondition("scope", MenuCombatantScope.Current), EditorElseCondition]
		public bool allowDragSort = false;
		
		// select user
		[EditorHelp("Select User", "The user's input will be selected.", "")]
		public bool selectUser = false;
		
		// custom input
		[EditorSeparator]
		public UICustomInputSettings customInput = new UICustomInputSettings();
		
		// conditions
		[EditorFoldout("Filter Settings", "Optionally filter the listed combatants by valid conditions, e.g. combatant status or variable conditions."), EditorEndFoldout,
		EditorEndCondition]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		#endregion
		#endregion
		
		#region constructors
		/// <summary>
		/// Initializes a new instance of the CombatantInformationDisplay class.
		/// </summary>
		public CombatantInformationDisplay()
		{
		}
		#endregion
		
		#region properties
		/// <summary>
		/// True when only the single active combatant is shown, which is also the case where the
		/// editor hides the drag sort and filter options.
		/// </summary>
		public virtual bool IsCurrentScope
		{
			get
			{
				return this.scope == MenuCombatantScope.Current;
			}
		}
		#endregion
		
		#region methods
		#region normalmethods
		/// <summary>
		/// pageIndex is not range checked here.
		/// </summary>
		public override void SetContent(IUIBox box, Combatant combatant, int pageIndex)
		{
			// The single-combatant path ignores selectUser, customInput and conditions.
			if(this.scope == MenuCombatantScope.Current)
			{
				this.page[pageIndex].SetContent(box, combatant, null);
			}
			else
			{
				// No sorting screen is supplied on this path.
				this.page[pageIndex].SetContent(null, box, combatant, 
				                                this.scope, this.selectUser, this.customInput, this.conditions);
				// CanDragSort is only written for list scopes. With the Current scope the box
				// keeps its previous value.
				box.CanDragSort = this.allowDragSort;
			}
		}

		/// <summary>
		/// Same branching as the override, but the given screen is forwarded for sorting in list
		/// scopes.
		/// </summary>
		public virtual void SetContent(MenuScreen screenSorting, IUIBox box, Combatant combatant, int pageIndex)
		{
			if(this.scope == MenuCombatantScope.Current)
			{
				this.page[pageIndex].SetContent(box, combatant, null);
			}
			else
			{
				this.page[pageIndex].SetContent(screenSorting, box, combatant, 
				                                this.scope, this.selectUser, this.customInput, this.conditions);
				box.CanDragSort = this.allowDragSort;
			}
		}
		#endregion
		#endregion
	}
}
