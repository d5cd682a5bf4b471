/*
 * A menu action that raises the level of abilities or equipment by spending experience, or starts
 * ability research when spending isn't possible. CanUse accepts a shortcut that can level up by
 * spending, otherwise an ability that can be researched. Use then spends experience on equipment,
 * on other spendable shortcuts, or runs the research.
 */
#pragma warning disable 1591

using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Level Up", "Increases the level of abilities/equipment with level up type 'Spend' (if enough experience is available).\nStarts research of abilities if the next level is avaialble and researchable in the combatant's research trees.")]
	public class LevelUpMenuAction : BaseMenuAction
	{
		public LevelUpMenuAction()
		{
		}

		public override string ToString()
		{
			return "Level Up";
		}

		public override bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			if (base.CanUse(shortcut, parent))
			{
				if (shortcut is ILevelUpSpend &&
					((ILevelUpSpend)shortcut).CanLevelUpSpend(parent.Screen.Combatant))
				{
					return true;
				}
				else if (shortcut is AbilityShortcut)
				{
					return (shortcut as AbilityShortcut).CanResearch(parent.Screen.Combatant);
				}
			}
			return false;
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			if (this.CanUse(shortcut, parent))
			{
				if (shortcut is EquipShortcut)
				{
					EquipShortcut eShortcut = shortcut as EquipShortcut;
					// Equipment worn by a combatant is levelled in place, bracketed by its
					// BeforeLevelUp and AfterLevelUp calls.
					if (eShortcut.EquippedOn!=null)
					{
						eShortcut.BeforeLevelUp();
						ORK.Access.Action.SpendExperience(parent.Screen.Combatant, eShortcut);
						eShortcut.AfterLevelUp();
					}
					else
					{
						// A stack in the inventory is split so only one piece is levelled: with a
						// quantity of 3, a copy with 2 is made, the original is cut to 1 and
						// levelled, and the copy with 2 is added back to the inventory.
						if (eShortcut.Quantity>1)
						{
							EquipShortcut listShortcut = eShortcut.GetCopy(eShortcut.Quantity-1) as EquipShortcut;
							eShortcut.Quantity = 1;
							ORK.Access.Action.SpendExperience(parent.Screen.Combatant, eShortcut);
							parent.Screen.Combatant.Inventory.AddAccess(listShortcut, false, false, false);
						}
						else if (eShortcut.Quantity==1)
						{
							ORK.Access.Action.SpendExperience(parent.Screen.Combatant, eShortcut);
						}
					}
				}
				else if (shortcut is ILevelUpSpend &&
					((ILevelUpSpend)shortcut).CanLevelUpSpend(parent.Screen.Combatant))
				{
					ORK.Access.Action.SpendExperience(parent.Screen.Combatant, (ILevelUpSpend)shortcut);
				}
				else if (shortcut is AbilityShortcut)
				{
					// Only the research branch reports its own result; every spending branch
					// returns true.
					return	(shortcut as AbilityShortcut).Research(parent.Screen.Combatant);
				}
				return true;
			}
			return false;
		}

		public override UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			UIButtonInputContent result = item.ownContent ?
				item.button.GetContent() :
				ORK.UISettings.defaultButtons.levelUpButton.GetContent();
			// Inactive when neither spending nor research is possible for the menu screen's
			// combatant.
			result.IsActive = this.CanUse(shortcut, parent);
			return result;
		}
	}
}
