/*
 * Battle menu entry that, when accepted, switches the menu user by +1 (next) or -1 (previous).
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class SwitchMenuUserBMItem : BMItem
	{
		private bool next = false;

		public SwitchMenuUserBMItem(UIButtonInputContent content, bool next, BattleMenuItem settings)
		{
			this.content = content;
			this.next = next;
			this.settings = settings;
		}

		public override bool ActiveCheck(Combatant owner)
		{
			// Active only with a menu count above 1 and passing use conditions. Returns whether
			// that state changed; a count of 1 makes an active button inactive and returns true.
			var act = this.content.IsActive;
			this.content.IsActive = ORK.Battle.MenuCount > 1 && this.CheckUseConditions(owner);
			return act != this.content.IsActive;
		}
		
		public override bool Accepted(Combatant owner)
		{
			ORK.Control.SwitchBattleMenu(this.next ? 1 : -1, owner, true, true, false);
			return true;
		}
	}
}
