/*
 * Holds the target selection settings used when a shortcut is used from a menu, and opens the
 * matching combatant selection. Use prefers this object's own selection asset and falls back to a
 * default supplied by the caller. The static helpers find which settings apply to a given
 * shortcut. Equipment and item shortcuts read their setting's menuTargetSelection when
 * ownMenuTargetSelection is on, and otherwise their item type's. Ability and ability-link
 * shortcuts read the ability setting's menuTargetSelection.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class MenuTargetSelection : BaseData
	{
		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.", "")]
		[EditorCondition("useScreenCombatant", false)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public AssetSelection<CombatantSelectionAsset>			selection;
		[EditorHelp("Keep Open", "Keep the target selection open until closing it via canceling the selection.\n" +
			"This allows using multiple times without having to open the target selection again.\n" +
			"If disabled, the target selection is closed after one use.", "")]
		public bool												keepOpen = false;
		[EditorHelp("Own Com. Selection", "Define a combatant selection that will be used.\nIf disabled, the default combatant selection" +
			" (menu user) will be used.", "")]
		public bool												ownSelection = false;
        /// <summary>
        /// Only IsOnScreenCombatant reads this flag, and only together with ownSelection. Use
        /// ignores it.
        /// </summary>
        [EditorHelp("Use Screen Combatant", "Automatically use on the current menu user.", "")]
        [EditorCondition("ownSelection", true)]
		public bool												useScreenCombatant = false;

        public MenuTargetSelection()
		{}


		/// <summary>
		/// If ownSelection is on but no asset is stored, this falls back to defaultSelection. With
		/// neither available nothing opens. keepOpen is passed the same way in both cases.
		/// </summary>
		public virtual void Use(IShortcut shortcut, ICombatantSelectionOrigin parent, bool useAction, CombatantSelectionAsset defaultSelection)
        {
			if (this.ownSelection == true 
				&& this.selection.StoredAsset != null)
            {
				this.selection.StoredAsset.Settings.ShowUse(shortcut, parent, useAction, this.keepOpen);
			}
			else if (defaultSelection != null)
			{
				defaultSelection.Settings.ShowUse(shortcut, parent, useAction, this.keepOpen);
			}
		}

		/// <summary>
		/// Returns false for shortcut types not handled here. It also returns false for equipment
		/// or items that have no own setting and no item type. An ability link is resolved through
		/// the ability shortcut it wraps.
		/// </summary>
		public static bool IsKeepOpen(IShortcut shortcut)
		{
			if (shortcut is EquipShortcut)
			{
				EquipShortcut aS = (EquipShortcut)shortcut;
				if (aS.Setting.ownMenuTargetSelection == true)
				{
					return aS.Setting.menuTargetSelection.keepOpen;
				}
				else if (aS.ItemType != null)
				{
					return aS.ItemType.menuTargetSelection.keepOpen;
				}
			}
			else if (shortcut is ItemShortcut)
			{
				ItemShortcut iS = (ItemShortcut)shortcut;
				if (iS.Setting.ownMenuTargetSelection == true)
				{
					return iS.Setting.menuTargetSelection.keepOpen;
				}
				else if (iS.ItemType != null)
				{
					return iS.ItemType.menuTargetSelection.keepOpen;
				}
			}
			else if (shortcut is AbilityShortcut)
			{
				return ((AbilityShortcut)shortcut).Setting.menuTargetSelection.keepOpen;
			}
			else if (shortcut is AbilityLinkShortcut)
			{
				return ((AbilityLinkShortcut)shortcut).Shortcut.Setting.menuTargetSelection.keepOpen;
			}
			return false;
		}

        /// <summary>
        /// A screen-combatant target needs both ownSelection and useScreenCombatant set on the
        /// settings that apply. A passive ability always counts as on the screen combatant,
        /// whatever its target settings say.
        /// </summary>
        public static bool IsOnScreenCombatant(IShortcut shortcut)
        {
            if (shortcut is EquipShortcut)
            {
                EquipShortcut aS = (EquipShortcut)shortcut;
                if (aS.Setting.ownMenuTargetSelection == true)
                {
                    return (aS.Setting.menuTargetSelection.ownSelection == true && aS.Setting.menuTargetSelection.useScreenCombatant == true);
                }
                else if (aS.ItemType != null)
                {
                    return (aS.ItemType.menuTargetSelection.ownSelection == true && aS.ItemType.menuTargetSelection.useScreenCombatant == true);
                }
            }
            else if (shortcut is ItemShortcut)
            {
                ItemShortcut iS = (ItemShortcut)shortcut;
                if (iS.Setting.ownMenuTargetSelection == true)
                {
                    return (iS.Setting.menuTargetSelection.ownSelection == true && iS.Setting.menuTargetSelection.useScreenCombatant == true);
                }
                else if (iS.ItemType != null)
                {
                    return (iS.ItemType.menuTargetSelection.ownSelection == true && iS.ItemType.menuTargetSelection.useScreenCombatant == true);
                }
            }
            else if (shortcut is AbilityShortcut)
            {
                AbilityShortcut ableS = (AbilityShortcut)shortcut;
                return (ableS.IsPassive == true || (ableS.Setting.menuTargetSelection.ownSelection == true && ableS.Setting.menuTargetSelection.useScreenCombatant == true));
            }
            else if (shortcut is AbilityLinkShortcut)
            {
                AbilityShortcut ableS = ((AbilityLinkShortcut)shortcut).Shortcut;
                return (ableS.IsPassive == true || (ableS.Setting.menuTargetSelection.ownSelection == true && ableS.Setting.menuTargetSelection.useScreenCombatant == true));
            }
            return false;
        }
    }
}
