/*
 * Defines the battle menu setting for the 'Auto' command. AddToMenu builds one button from its
 * content through the battle menu's layout, applies the inherited custom input and adds an
 * AutoBMItem. The groupAuto choice is handed to that entry.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Auto", "Automatically selects a command using the combatant's AI settings.")]
	public class AutoBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Whole Group", "All members of the user's battle group will use the 'Auto' command once.\n" +
								   "If disabled, only the user will use the 'Auto' command.\nThis isn't used in 'Real Time' battles.",
								   "")]
		public bool groupAuto = false;

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorLanguageExport("AutoButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput("Auto");


		public AutoBattleMenuItem()
		{
		}

		public override string ToString()
		{
			return "Auto";
		}

		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			var bc = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(bc);

			// groupAuto is copied into the entry here, so it decides whether the whole group or
			// only the user takes the command.
			list.Add(new AutoBMItem(bc, this.groupAuto, parent));
		}
	}
}
