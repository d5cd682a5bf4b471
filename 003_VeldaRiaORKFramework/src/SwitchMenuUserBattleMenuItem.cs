/*
 * Editor-configured battle menu item that adds a switch-user button. It passes its next flag to a
 * SwitchMenuUserBMItem, which steps +1 when the flag is true and -1 when it is false.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Switch Menu User", "Changes the menu user to the next/previous combatant that can show the battle menu. Only available in 'Active Time' and 'Real Time' battles.")]
	public class SwitchMenuUserBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Next/Previous", "If enabled, the next menu user is used.\nIf disabled, the previous menu user is used.", "")]
		public bool next = true;

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("SwitchUserButton")]
		public ContentInput button = new ContentInput("Switch");

		public SwitchMenuUserBattleMenuItem()
		{}

		public override string ToString()
		{
			return "Switch Menu User";
		}

		/// <summary>
		/// No precondition is checked here, so the button is always added. Its active state comes
		/// from SwitchMenuUserBMItem.ActiveCheck instead.
		/// </summary>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			var content = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(content);

			list.Add(new SwitchMenuUserBMItem(content, this.next, parent));
		}
	}
}
