/*
 * Abstract base for actions listed in a sub menu for a shortcut: subclasses implement Use and may
 * narrow CanUse, usually combining their own test with this base check. The optional conditions
 * are checked against the menu screen's combatant. GetSubMenuButton marks the button inactive when
 * CanUse fails, so availability and button state come from the same test.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public abstract class BaseMenuAction : BaseTypeData
	{
		[EditorHelp("Use Conditions", "Use conditions to check the menu screen's user or the menu action's content."),
		EditorSeparator()]
		public bool useConditions = false;

		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this menu action will be available.\nE.g. use combatant status or variable conditions on the menu screen's user."),
		EditorEndFoldout(),
		EditorLabel("The 'Local' origin for variables will refer to the content of the action, e.g. the variables of an item, ability or equipment.\nThe menu screen's user is available as 'User' origin."),
		EditorCondition("useConditions", true),
		EditorEndCondition(),
		EditorAutoInit()]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		protected BaseMenuAction()
		{
		}

		public abstract bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent, 
			SubMenu subMenu, bool useAction);

		public virtual bool EditorNeedButton
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsUse
		{
			get
			{
				return false;
			}
		}
		public virtual bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			return this.CheckConditions(shortcut, parent.Screen.Combatant);
		}

		public virtual UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			UIButtonInputContent result = item.button.GetContent();
			result.IsActive = this.CanUse(shortcut, parent);
			return result;
		}

		public virtual bool CheckConditions(IShortcut shortcut, Combatant user)
		{
			if (this.useConditions)
			{
				// Shortcuts that carry variables supply them as the local origin; otherwise null
				// is passed, so the conditions still run with only the user available.
				IVariableSource vs = shortcut as IVariableSource;
				return this.conditions.Check(new DataCall(user,
					vs!=null && vs.HasVariables ? vs.Variables : null, null));
			}
			// With conditions disabled every shortcut passes this check.
			return true;
		}
	}
}
