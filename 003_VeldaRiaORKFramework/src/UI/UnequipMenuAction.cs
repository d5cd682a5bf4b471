using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using System.Linq;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Called via an input action.
	/// Unequips an equipment, AI behaviour or AI ruleset (shows 'Unquip' button).
	/// Only used for already equipped things (if they're listed).
	/// </summary>
    [EditorSettingInfo("Unequip", "Unequips an equipment, AI behaviour or AI ruleset (shows 'Unquip' button).\nOnly used for already equipped things (if they're listed).")]
    public class UnequipMenuAction : BaseMenuAction
    {
		//=========================================================================================
		// properties
		//=========================================================================================
		/// <summary>
		/// Gets the string that should be used in the selection box for this menu action.
		/// </summary>
		public override string ToString()
		{
			return "Unequip";
		}

		/// <summary>
		/// Gets a value indicating whether this action is used for Use buttons (or for Option buttons).
		/// </summary>
		public override bool IsUse
		{
			get
			{
				return true;
			}
		}

		//=========================================================================================
		// functions
		//=========================================================================================
		/// <summary>
		/// Checks whether this menu action can be used on the given shortcut and parent.
		/// </summary>
		/// <param name="shortcut">The shortcut to use.</param>
		/// <param name="parent">The parent menu part to use.</param>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			if(base.CanUse(shortcut, parent))
			{
				// Each type is checked against a different source. Equipment asks whether it can
				// be unequipped, while AI entries only need to be currently equipped.
				if(shortcut is EquipShortcut)
				{
					return parent.Screen.Combatant.Equipment.CanUnequip((EquipShortcut)shortcut);
				}
				if(shortcut is AIBehaviourShortcut)
				{
					return parent.Screen.Combatant.AI.IsAIBehaviourEquipped(((AIBehaviourShortcut)shortcut).Setting);
				}
				if(shortcut is AIRulesetShortcut)
				{
					return parent.Screen.Combatant.AI.IsAIRulesetEquipped(((AIRulesetShortcut)shortcut).Setting);
				}
			}
			// Shortcut types other than these three can never be unequipped.
			return false;
		}

		/// <summary>
		/// Called to execute this action.
		/// </summary>
		/// <param name="shortcut">The shortcut from which the action was called.</param>
		/// <param name="parent">The parent menu part from which the action was called.</param>
		/// <param name="subMenu">The submenu that called this action (null if not called via submenu).</param>
		/// <param name="useAction">True if this action was called via an action button.</param>
		/// <returns>False if the action did start some asynchronous action (would stop normal input and mode transition).</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if(this.CanUse(shortcut, parent))
			{
				if(shortcut is EquipShortcut)
				{
					// True is returned right after unequipping because the action completes
					// immediately; nothing waits on further input.
					parent.Screen.Combatant.Equipment.UnequipAccess((EquipShortcut)shortcut, parent.Screen.Combatant);
					return true;
				}
				if(shortcut is AIBehaviourShortcut)
				{
					// The two true flags are passed unchanged to the AI unequip call, which is
					// also used for rulesets below.
					parent.Screen.Combatant.AI.UnequipAIBehaviour((AIBehaviourShortcut)shortcut, true, true);
					return true;
				}
				if(shortcut is AIRulesetShortcut)
				{
					parent.Screen.Combatant.AI.UnequipAIRuleset((AIRulesetShortcut)shortcut, true, true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called to create a submenu button instance.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="subMenu">The parent submenu.</param>
		/// <param name="item">The submenu item that should be used.</param>
		/// <param name="shortcut">The shortcut this submenu button was created for.</param>
		/// <returns>The submenu button instance.</returns>
		public override UIButtonInputContent GetSubMenuButton(BaseMenuPart parent, SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			// An item with its own content uses its own button; otherwise the global default
			// unequip button is used.
			UIButtonInputContent button = item.ownContent ? item.button.GetContent() : ORK.UISettings.defaultButtons.unequipButton.GetContent();
			// The button is still created when the action is not usable, but it is shown as
			// inactive.
			button.IsActive = this.CanUse(shortcut, parent);
			return button;
		}
    }
}
