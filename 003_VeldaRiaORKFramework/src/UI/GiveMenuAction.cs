/*
 * A menu action that hands an inventory item or equipment of the menu screen's combatant to
 * another combatant, offered only with individual inventories. The target selection is chosen in a
 * fixed order: a combatant menu part of the screen when that option is on and one is found, then
 * the action's own combatant selection asset, then the default give target selection. The chosen
 * selection receives the shortcut, parent part and quantity setting and carries out the transfer.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Give", "Gives an item/equipment to another group member (only possible if 'Individual' inventory is used).")]
	public class GiveMenuAction : BaseMenuAction
	{
		[EditorHelp("Use Combatant Part", "Use a combatant menu part as the combatant selection.\nIf no combatant menu part is displayed in the menu screen or it only displays the current combatant, a combatant selection will be used instead.", ""),
		EditorSeparator(),
		EditorTitleLabel("Give Target Selection")]
		public bool useCombatantPart = false;
		[EditorHelp("Own Com. Selection", "Define a combatant selection that will be used.\nIf disabled, the default combatant selection (menu user) will be used.", "")]
		public bool ownSelection = false;

		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.", ""),
		EditorCondition("ownSelection", true),
		EditorEndCondition(),
		EditorAutoInit()]
		public AssetSelection<CombatantSelectionAsset> selection;

		public QuantityCall quantity = new QuantityCall();

		public GiveMenuAction()
		{
		}

		public override string ToString()
		{
			return "Give";
		}

		public override bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			// With any other inventory mode the action is never available, whatever the conditions
			// say.
			return	ORK.InventorySettings.IsIndividual() &&
					ShortcutHelper.IsInventoryShortcut(shortcut) &&
					base.CanUse(shortcut, parent);
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			if (CanUse(shortcut, parent))
			{
				// Without the part option, or when the screen returns no such part, compart stays
				// null and a selection asset is used instead.
				ORKFramework.UI.Parts.CombatantMenuPart compart = this.useCombatantPart ?
					parent.Screen.GetCombatantSelectionPart(true) : null;

				if (compart!=null)
				{
					compart.StartGiveSelection(shortcut, parent, quantity);
				}
				else if (this.ownSelection && this.selection.StoredAsset!=null)
				{
					this.selection.StoredAsset.Settings.ShowGive(shortcut, parent, quantity, true);
				}
				else if (ORK.CombatantSelections.giveTarget.StoredAsset!=null)
				{
					ORK.CombatantSelections.giveTarget.StoredAsset.Settings.ShowGive(shortcut, parent, quantity, true);
				}
			}
			// False is returned in every case, including after a selection was started.
			return false;
		}

		public override UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			UIButtonInputContent result = item.ownContent ?
				item.button.GetContent() :
				ORK.UISettings.defaultButtons.giveButton.GetContent();
			result.IsActive = this.CanUse(shortcut, parent);
			return result;
		}
	}
}
