/*
 * Editor-configured battle menu item that adds a button opening another battle menu. AddToMenu
 * builds the button content and wraps it, with the selected menu's settings, in a
 * BattleMenuBMItem.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Battle Menu", "Shows another battle menu.")]
	public class BattleMenuBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Battle Menu", "Select the battle menu that will be used.\nIf this battle menu uses multi mode, make sure the called battle menu also uses multi mode.\nPlease note that only the user highlights of the original/root battle menu are used.", "")]
		public AssetSelection<BattleMenuAsset> battleMenu = new AssetSelection<BattleMenuAsset>();

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("BattleMenuButton")]
		public ContentInput button = new ContentInput("Sub Menu");

		public BattleMenuBattleMenuItem()
		{}

		public override string ToString()
		{
			return "Battle Menu (" + this.battleMenu.ToString() + ")";
		}

		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// With no battle menu asset stored, nothing is added, so the button is left out of the
			// list.
			if(this.battleMenu.StoredAsset != null)
			{
				var content = bm.contentLayout.GetContent(this.button.GetContent());
				this.customInput.Use(content);
				
				// The parent item, not this item, is passed as the new entry's settings.
				list.Add(new BattleMenuBMItem(content, this.battleMenu.StoredAsset.Settings, parent));
				
			}
		}
	}
}
