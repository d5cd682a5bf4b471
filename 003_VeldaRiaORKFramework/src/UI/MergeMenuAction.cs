/*
 * Menu action that starts a two-step merge of inventory stacks. Use only runs when the part
 * implements IMergeableMenu and the shortcut is an inventory shortcut; it then hands itself and
 * the chosen shortcut to the part's StartMerge, and it always returns false. CanMerge and Merge
 * then test and carry out the join of the two stacks through the combatant's inventory.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Merge menu action.
	/// </summary>
	[EditorSettingInfo("Merge", "Merges a stack of items/equipment/etc. with an afterwards selected stack.\n" +
		"Use 'Accept' key to merge and 'Cancel' key to cancel out of the merge selection.")]
	public class MergeMenuAction : BaseMenuAction
	{
		[EditorHelp("Highlight Input", "Highlight the merging content's input with a defined color.")]
		public bool highlightInput = false;
		[EditorHelp("Color", "Select the color used to highlight the merging content's input.")]
		[EditorIndent]
		[EditorCondition("highlightInput", true)]
		[EditorEndCondition]
		public UnityEngine.Color highlightColor = UnityEngine.Color.white;
		[EditorHelp("Use Merge Question", "Display a question dialogue before merging.")]
		[EditorSeparator]
		public bool useMergeQuestion = false;
		[EditorCondition("useMergeQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DoubleContentQuestionControl mergeQuestion;

		#region implemented abstract members of BaseMenuAction

		public override string ToString()
		{
			return "Merge";
		}

		public override bool EditorNeedButton { get   {
				return true;
			}
		}
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			if((parent is IMergeableMenu) && shortcut is IInventoryShortcut)
			{
				return base.CanUse(shortcut, parent);
			}

			return false;
		}

		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, 
			bool useAction)
		{
			if(this.CanUse(shortcut, parent))
			{
				((IMergeableMenu)parent).StartMerge(this, shortcut);
			}

			return false;
		}
		#endregion
		public virtual bool CanMerge(IInventoryShortcut shortcut, IInventoryShortcut shortcut2)
		{
			// Both must be non-null and different instances (a reference comparison, since
			// interfaces cannot overload !=). They must also be equal by IsEqual, and the first
			// must not already be a full stack.
			return shortcut != null && shortcut2 != null &&
				shortcut != shortcut2 &&
				shortcut.IsEqual(shortcut2) && !shortcut.IsFullStack;
		}
		public virtual bool Merge(BaseMenuPart parent, IInventoryShortcut shortcut, 
			IInventoryShortcut shortcut2)
		{
			// With the question on, true is returned at once and MergeAccess only runs later,
			// inside the callback, if the question is accepted; the return value then does not
			// report the merge result.
			if(useMergeQuestion)
			{
				mergeQuestion.Show(shortcut, shortcut2, delegate(bool accepted) {
					if(accepted)
					{
						parent.Screen.Combatant.Inventory.MergeAccess(shortcut, shortcut2);
					}
				}, parent.Screen.Combatant);
				return true;
			}

			return parent.Screen.Combatant.Inventory.MergeAccess(shortcut, shortcut2);
		}
	}
}
