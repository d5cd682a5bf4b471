using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A menu action to use an item/ability (using again) or equip something.
	/// </summary>
	[EditorSettingInfo(
		"Use",
		"Uses an item/ability (shows 'Use' button), equips an equipment (shows 'Equip' button).")]
	public class UseMenuAction : BaseMenuAction
	{
		/// <summary>
		/// Use a combatant menu part for the combatant selection.
		/// </summary>
		[EditorHelp("Use Combatant Part",
			"Use a combatant menu part as the combatant selection."
			+ "\nIf no combatant menu part is displayed in the menu screen or it"
			+ " only displays the current combatant,"
			+ " a combatant selection will be used instead.",
			"")]
		public bool useCombatantPart = false;

		/// <summary>
		/// Allows unequipping equipment or AI settings.
		/// </summary>
		[EditorHelp("Allow Unequipping",
			"For equipment, AI behaviours or AI rulesets that are already equipped on the combatant,"
			+ " it'll allow unequipping and show the 'Unequip' button."
			+ "\nIf disabled, the 'Use' action isn't available for equipped things.")]
		public bool allowUnequipping = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public UseMenuAction() : base()
		{
			
		}

		/// <summary>
		/// Gets the name of the type.
		/// </summary>
		/// <returns>The name of the type.</returns>
		public override string ToString()
		{
			return "Use";
		}

		/// <summary>
		/// The action uses the item.
		/// </summary>
		public override bool IsUse
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Can the shortcut be used with this action?
		/// </summary>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <param name="parent">The parent part.</param>
		/// <returns>Returns <c>true</c> if the shortcut can be used with this action, <c>false</c> otherwise.</returns>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			// Usable either when the combatant can use the shortcut, or, with unequipping allowed,
			// when an equipped thing can be taken off.
			return base.CanUse(shortcut, parent)
				&& (shortcut.CanUse(parent.Screen.Combatant, true, true)
				|| (allowUnequipping && this.CanUnequip(shortcut, parent)));
		}

		/// <summary>
		/// Is the shortcut's equipment equipped?
		/// </summary>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <param name="parent">The parent part.</param>
		/// <returns>Returns <c>true</c> if the item is an equipment or AI setting and equipped on the combatant, <c>false</c> otherwise.</returns>
		public virtual bool IsEquipped(IShortcut shortcut, BaseMenuPart parent)
		{
			if(shortcut is EquipShortcut)
			{
				return parent.Screen.Combatant.Equipment.IsEquipped((EquipShortcut)shortcut);
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				return parent.Screen.Combatant.AI.IsAIBehaviourEquipped(
					((AIBehaviourShortcut)shortcut).Setting);
			}
			else if(shortcut is AIRulesetShortcut)
			{
				return parent.Screen.Combatant.AI.IsAIRulesetEquipped(
					((AIRulesetShortcut)shortcut).Setting);
			}
			return false;
		}

		/// <summary>
		/// Can the combatant unequip the shortcut's equipment?
		/// </summary>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <param name="parent">The parent part.</param>
		/// <returns>Returns <c>true</c> if the item is an equipment or AI setting and equipped on the combatant and can be unequipped, <c>false</c> otherwise.</returns>
		public virtual bool CanUnequip(IShortcut shortcut, BaseMenuPart parent)
		{
			if(shortcut is EquipShortcut)
			{
				return parent.Screen.Combatant.Equipment.CanUnequip((EquipShortcut)shortcut);
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				// AI behaviours and rulesets have no separate unequip check here; being equipped
				// is enough to allow unequipping them.
				return parent.Screen.Combatant.AI.IsAIBehaviourEquipped(
					((AIBehaviourShortcut)shortcut).Setting);
			}
			else if(shortcut is AIRulesetShortcut)
			{
				return parent.Screen.Combatant.AI.IsAIRulesetEquipped(
					((AIRulesetShortcut)shortcut).Setting);
			}
			return false;
		}

		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <param name="shortcut">The menu shortcut that is related to the action.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="subMenu">The sub menu for additional settings.</param>
		/// <param name="useAction">The use action set for the quantity call.</param>
		/// <returns>Returns <c>true</c> if the master menu screen should close.</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if(this.CanUse(shortcut, parent) == true)
			{
				// unequipping.
				if(this.allowUnequipping == true && this.CanUnequip(shortcut, parent) == true)
				{
					if(shortcut is EquipShortcut)
					{
						parent.Screen.Combatant.Equipment.UnequipAccess(
							(EquipShortcut)shortcut,
							parent.Screen.Combatant);
						return true;
					}
					else if(shortcut is AIBehaviourShortcut)
					{
						parent.Screen.Combatant.AI.UnequipAIBehaviour(
							(AIBehaviourShortcut)shortcut, true, true);
						return true;
					}
					else if(shortcut is AIRulesetShortcut)
					{
						parent.Screen.Combatant.AI.UnequipAIRuleset(
							(AIRulesetShortcut)shortcut, true, true);
						return true;
					}
				}
				// using / equipping.
				else
				{
					// Targets are chosen without a selection step when the part targets only its
					// own combatant or the shortcut marks itself for the on-screen combatant.
					if(parent.TargetRange == MenuTargetRange.User
						|| MenuTargetSelection.IsOnScreenCombatant(shortcut) == true)
					{
						ITargetRange targetRange = shortcut as ITargetRange;
						// Group targets hit the combatant's whole battle group; everything else
						// targets only the screen's combatant.
						if(targetRange != null && targetRange.IsGroupTarget() == true)
						{
							ORK.Access.Action.UseShortcut(
								shortcut,
								parent.Screen.Combatant,
								parent.Screen.Combatant.Group.GetBattle(),
								useAction);
						}
						else
						{
							List<Combatant> targets = new List<Combatant>();
							targets.Add(parent.Screen.Combatant);

							ORK.Access.Action.UseShortcut(
								shortcut,
								parent.Screen.Combatant,
								targets,
								useAction);
						}

						return true;
					}
					else
					{
						// The combatant part is only looked up when the setting asks for it, so a
						// null part falls through to the shortcut's own selection.
						CombatantMenuPart part = this.useCombatantPart
							? parent.Screen.GetCombatantSelectionPart(true)
							: null;
						if(part != null)
						{
							part.StartUseSelection(
								shortcut,
								parent,
								useAction,
								MenuTargetSelection.IsKeepOpen(shortcut));
						}
						// default combatant selection.
						else if(shortcut is ICallCombatantSelection)
						{
							((ICallCombatantSelection)shortcut).CallCombatantSelection(parent, useAction);
						}
					}
				}
			}

			// Starting a target selection returns false, so the menu stays open while a target is
			// picked.
			return false;
		}

		/// <summary>
		/// Gets the button for the sub menu.
		/// </summary>
		/// <param name="parent">The parent part.</param>
		/// <param name="subMenu">The sub menu.</param>
		/// <param name="item">The divider settings.</param>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <returns>The button content.</returns>
		public override UIButtonInputContent GetSubMenuButton(
			BaseMenuPart parent,
			SubMenu subMenu,
			SubMenuItem item,
			IShortcut shortcut)
		{
			UIButtonInputContent content = null;

			if(shortcut is AbilityShortcut
				|| shortcut is ItemShortcut
				|| shortcut is CraftingRecipeShortcut)
			{
				content = item.ownContent
					? item.button.GetContent()
					: ORK.UISettings.defaultButtons.useButton.GetContent();
				content.IsActive = this.CanUse(shortcut, parent);
			}
			else if(shortcut is EquipShortcut
				|| shortcut is AIBehaviourShortcut
				|| shortcut is AIRulesetShortcut)
			{
				// unequip button.
				if(this.allowUnequipping == true && this.IsEquipped(shortcut, parent) == true)
				{
					content = item.ownContent
						? item.button.GetContent()
						: ORK.UISettings.defaultButtons.unequipButton.GetContent();
					content.IsActive = this.CanUnequip(shortcut, parent);
				}
				// equip button.
				else
				{
					content = item.ownContent
						? item.button.GetContent()
						: ORK.UISettings.defaultButtons.equipButton.GetContent();
					content.IsActive = this.CanUse(shortcut, parent);
				}
			}
			else
			{
				// Unknown shortcut types still get a use button, but it is always inactive.
				content = item.ownContent
					? item.button.GetContent()
					: ORK.UISettings.defaultButtons.useButton.GetContent();
				content.IsActive = false;
			}

			return content;
		}
	}
}
