/*
 * Battle menu entry that, when accepted, makes the owner's battle menu show the stored battle menu
 * and reports true.
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class BattleMenuBMItem : BMItem
	{
		private BattleMenu battleMenu;

		public BattleMenuBMItem(UIButtonInputContent content, BattleMenu battleMenu, BattleMenuItem settings)
		{
			this.content = content;
			this.battleMenu = battleMenu;
			this.settings = settings;
		}
		
		public override bool Accepted(Combatant owner)
		{
			owner.Battle.BattleMenu.ShowOther(this.battleMenu);
			return true;
		}
	}
}
