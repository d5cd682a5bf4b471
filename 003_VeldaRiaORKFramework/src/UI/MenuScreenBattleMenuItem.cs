using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle menu settings for menu screens.
	/// </summary>
	[EditorSettingInfo("Menu Screen", "Shows a menu screen.")]
	public class MenuScreenBattleMenuItem : BaseBattleMenuItem
	{
		/// <summary>
		/// The menu screen.
		/// </summary>
		[EditorHelp("Menu Screen", "Select the menu screen that will be used.\nOnly available if the call requirements are valid.", "")]
		public AssetSelection<MenuScreenAsset>
			menuScreen = new AssetSelection<MenuScreenAsset>();
		/// <summary>
		/// Close the battle menu when the menu screen is called (i.e. turn ends).
		/// </summary>
		[EditorHelp("Close Battle Menu", "Close the battle menu while displaying the menu screen.\nThe battle menu will be called again when closing the menu screen.")]
		public bool
			closeBattleMenu = false;
		/// <summary>
		/// Reset the battle menu (start from root).
		/// </summary>
		[EditorHelp("Reset Battle Menu", "The battle menu will reset when opening again (i.e. starting from it's root menu).\nIf disabled, the battle menu will restore the previously opened menu.")]
		[EditorCondition("closeBattleMenu", true)]
		[EditorEndCondition]
		public bool
			resetBattleMenu = false;

		/// <summary>
		/// A menu screen button is only shown when the requirement holds, per the help text;
		/// CheckRequirements is the test.
		/// </summary>
		[EditorSeparator]
		/// <summary>
		/// Use a menu requirement.
		/// </summary>
		[EditorHelp("Use Menu Requirement", "A defined menu requirement must be valid to call the menu screen.", "")]
		public bool
			useRequirement = false;
		/// <summary>
		/// The menu requirement.
		/// </summary>
		[EditorCondition("useRequirement", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorHelp("Menu Requirement", "Select the menu requirement that must be valid.", "")]
		public AssetSelection<MenuRequirementAsset> requirement;

		/// <summary>
		/// The button.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("BattleMenuButton")]
		public ContentInput button = new ContentInput("Sub Menu");

		/// <summary>
		/// Creates an instance of 'MenuScreenBattleMenuItem'.
		/// </summary>
		public MenuScreenBattleMenuItem()
			: base()
		{
		}
		/// <summary>
		/// Returns the item's editor name.
		/// </summary>
		/// <returns>
		/// The name.
		/// </returns>
		public override string ToString()
		{
			// The selected menu screen is included in the editor name to tell several menu screen
			// items apart.
			return "Menu Screen (" + this.menuScreen.ToString() + ")";
		}

		/// <summary>
		/// Checks the requirements.
		/// </summary>
		/// <returns>
		/// True on valid.
		/// </returns>
		public virtual bool CheckRequirements()
		{
			// With a requirement enabled but no asset selected, the check fails and the menu
			// screen cannot be called.
			return !this.useRequirement
				|| (this.requirement.StoredAsset != null
				    && this.requirement.StoredAsset.Settings.Check());
		}

		/// <summary>
		/// Adds the item to the list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="owner">Combatant.</param>
		/// <param name="bm">Battle menu.</param>
		/// <param name="parent">Parent (from a battle event, when the battle menu was called by one).</param>
		public override void AddToMenu(
			ref List<BMItem> list,
			Combatant owner,
			BattleMenu bm,
			BattleMenuItem parent)
		{
			// Without a selected menu screen no button is added.
			if(this.menuScreen.StoredAsset != null) {
				var content = bm.contentLayout.GetContent(this.button.GetContent());
				this.customInput.Use(content);
				list.Add(new MenuScreenBMItem(content, this, parent));
			}
		}
	}
}
