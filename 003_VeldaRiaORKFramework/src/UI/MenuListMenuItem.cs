/*
 * Describes an entry in a menu list that opens a selected menu screen, with button content and
 * optional visibility rules. CheckRequirements combines the optional menu requirement with
 * combatant conditions on the user. The other methods show, close or query the screen and do
 * nothing when no screen asset is set.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework.UI
{
	public class MenuListMenuItem : BaseData, IFoldoutInfo
	{
        [EditorHelp("Menu Requirement", "Select the menu requirement that must be valid.")]
        [EditorCondition("useRequirement", true)]
        [EditorEndCondition]
		[EditorAutoInit]
        public AssetSelection<MenuRequirementAsset> requirement;
		[EditorHelp("Menu Screen", "Select the menu screen that will be called.")]
        public AssetSelection<MenuScreenAsset> screen = new AssetSelection<MenuScreenAsset>();
        [EditorFoldout("Button Content", "Define the content of the button.")]
        [EditorEndFoldout]
        public ContentInputCustom button = new ContentInputCustom();
        [EditorHelp("Hide", "The button won't be displayed if the requirements are invalid.\n" +
            "If disabled, the button will only be deactivated.")]
        [EditorFoldout("Requirements", "Optionally only display this menu item when defined requirements are valid.\n" +
            "Using status conditions or object variables will check the current user of the menu.")]
        public bool reqHide = false;
        [EditorHelp("Use Menu Requirement", "A defined menu requirement must be valid to display this menu item.")]
        public bool useRequirement = false;
        [EditorSeparator]
        [EditorEndFoldout]
        public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();


		public MenuListMenuItem()
		{
		}


        public virtual string GetFoldoutInfo()
        {
            return this.screen.ToString();
        }

		/// <summary>
		/// Both parts must pass. The menu requirement counts only when useRequirement is set, and a
		/// missing asset then fails. The general conditions are always checked against user.
		/// </summary>
		public virtual bool CheckRequirements(Combatant user)
		{
            return ((!this.useRequirement ||
                (null != this.requirement.StoredAsset && this.requirement.StoredAsset.Settings.Check()))
                    && this.conditions.Check(user)
                );
        }


        /// <summary>
        /// Returns null when no screen asset is selected, so callers must check for it.
        /// </summary>
        public virtual MenuScreen GetScreen()
		{
            if (null != this.screen.StoredAsset)
            {
                return this.screen.StoredAsset.Settings;
            }
            return null;
        }

		/// <summary>
		/// Open and Close do nothing when no screen asset is selected.
		/// </summary>
		public virtual void Open()
        {
            if (null != this.screen.StoredAsset)
            {
                this.screen.StoredAsset.Settings.Show();
            }
        }

		public virtual void Close()
        {
            if (null != this.screen.StoredAsset)
            {
                this.screen.StoredAsset.Settings.Close();
            }
        }

		/// <summary>
		/// Counts a screen as open while it is still opening as well as once it is opened. With no
		/// asset selected, the screen counts as not open.
		/// </summary>
		public virtual bool IsOpen()
		{
            if (null != this.screen.StoredAsset)
            {
                MenuScreen menuScreen = this.screen.StoredAsset.Settings;
                return (MenuStatus.Opening == menuScreen.Status ||
                    MenuStatus.Opened == menuScreen.Status);
            }
			return false;
		}
    }
}
