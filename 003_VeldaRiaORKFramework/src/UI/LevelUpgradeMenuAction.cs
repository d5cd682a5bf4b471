/*
 * Menu action that raises the level of an upgradable shortcut for the screen's combatant. CanUse
 * requires the base checks, an ILevelUpgrade shortcut, and CanUpgradeLevel for that combatant. Use
 * repeats that check and performs one upgrade; with upgradeToMaxLevel set, it calls itself again
 * until CanUse or CanUpgradeLevel fails. An unequipped equipment stack only upgrades a single
 * piece.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Level upgrade menu action.
	/// </summary>
	[EditorSettingInfo("Level Upgrade",
		"Increases the level of abilities/equipment using level upgrade settings " +
		"or learns an equipment ability.")]
	public class LevelUpgradeMenuAction : BaseMenuAction
	{
		[EditorHelp("Upgrade To Max Level",
			"The ability/equipment will upgrade to the highest level possible " +
			"(depending on upgrade costs).\n" +
			"If disabled, the ability/equipment will upgrade one level.\n" +
			"This is not used when learning an equipment ability.")]
		public bool upgradeToMaxLevel = false;

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Level Upgrade";
		}
		#endregion
		#region implemented abstract members of BaseMenuAction
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			if(base.CanUse(shortcut, parent))
			{
				if(shortcut is ILevelUpgrade && 
					((ILevelUpgrade)shortcut).CanUpgradeLevel(parent.Screen.Combatant))
				{
					return true;
				}
			}

			return false;
		}
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, 
			bool useAction)
		{
			if(this.CanUse(shortcut, parent))
			{
				if(shortcut is EquipShortcut)
				{
					EquipShortcut equip = shortcut as EquipShortcut;
					if(equip.EquippedOn != null) //Already equipped
					{
						equip.BeforeLevelUp();
						ORK.Access.Action.LevelUpgrade(parent.Screen.Combatant, equip, true, true);
						equip.AfterLevelUp();
					}
					else //Not equipped yet
					{
						// An unequipped stack is split first. A copy is made with Quantity - 1
						// passed in (4 for a stack of 5), the original is cut to 1, only that
						// single piece is upgraded, and the copy is added back to the inventory.
						if(equip.Quantity > 1)
						{
							EquipShortcut other = equip.GetCopy(equip.Quantity - 1) as EquipShortcut;
							equip.Quantity = 1;
							ORK.Access.Action.LevelUpgrade(parent.Screen.Combatant, 
								equip, true, true);
							parent.Screen.Combatant.Inventory.AddAccess(other, false, false, false);
						}
						else if(equip.Quantity == 1)
						{
							ORK.Access.Action.LevelUpgrade(parent.Screen.Combatant, 
								equip, true, true);
						}
					}

					// Recursion ends once the upgraded piece can no longer level, and each nested
					// call rechecks CanUse.
					if(this.upgradeToMaxLevel && equip.CanUpgradeLevel(parent.Screen.Combatant))
					{
						this.Use(equip, parent, subMenu, useAction);
					}
				}
				else if(shortcut is ILevelUpgrade)
				{
					ILevelUpgrade upgrade = (ILevelUpgrade)shortcut;
					ORK.Access.Action.LevelUpgrade(parent.Screen.Combatant, upgrade, true, true);

					if(this.upgradeToMaxLevel && upgrade.CanUpgradeLevel(parent.Screen.Combatant))
					{
						this.Use(shortcut, parent, subMenu, useAction);
					}
				}

				// True whenever CanUse passed, even when a quantity below 1 meant no upgrade was
				// made.
				return true;
			}

			return false;
		}
		public override UIButtonInputContent GetSubMenuButton(BaseMenuPart parent, 
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			UIButtonInputContent content = item.ownContent ? item.button.GetContent() : ORK.UISettings.defaultButtons.levelUpButton.GetContent();
			// IsActive mirrors CanUse, so the button's state follows whether an upgrade is
			// possible right now.
			content.IsActive = CanUse(shortcut, parent);
			return content;
		}
		#endregion
	}
}
