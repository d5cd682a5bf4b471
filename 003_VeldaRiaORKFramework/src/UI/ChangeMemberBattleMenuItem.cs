/*
 * Defines the battle menu setting for the 'Change Member' command. AddToMenu builds one button
 * from its content through the battle menu's layout, applies the inherited custom input and adds a
 * ChangeMemberBMItem that holds this setting. The combatant choice layout is only its own when
 * ownCombatantChoice is set, and it is created automatically by the editor.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Change Member", "Lists the combatant group's non-battle members and allows changing the combatant.")]
	public class ChangeMemberBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Own Layout",
					"Override the default combatant choice layout (UI > Text Display Settings) and this battle menu's override.", "")]
		[EditorFoldout("Combatant Choice Layout", "The change member command can override the default layout for combatant choices.", "")]
		public bool ownCombatantChoice = false;
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownCombatantChoice", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantChoiceLayout combatantChoice;
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorLanguageExport("ChangeMemberButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput("Change Member");

		public ChangeMemberBattleMenuItem()
		{
		}

		public override string ToString()
		{
			return "Change Member";
		}

		/// <summary>
		/// This always returns true, whatever the settings, so this command is always allowed its
		/// own target menu.
		/// </summary>
		public override bool AllowOwnTargetMenu
		{
			get
			{
				return true;
			}
		}

		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			var bc = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(bc);

			// The setting itself is passed to the entry, so it can reach ownCombatantChoice and
			// combatantChoice.
			list.Add(new ChangeMemberBMItem(bc, this, parent));
		}
	}
}
