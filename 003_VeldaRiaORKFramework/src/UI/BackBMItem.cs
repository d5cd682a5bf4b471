using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Back command item for battle menus.
	/// </summary>
	public class BackBMItem : BMItem
	{
		/// <summary>
		/// Creates an instance of <see cref="BackBMItem"/>.
		/// </summary>
		/// <param name="content">The <see cref="UIButtonInputContent"/> of the item.</param>
		public BackBMItem(UIButtonInputContent content)
		{
			this.content = content;
		}

		/// <summary>
		/// Goes back in the owner's battle menu.
		/// </summary>
		/// <param name="owner">The combatant owning the battle menu.</param>
		/// <returns><c>true</c> if the owner has a battle menu.</returns>
		public override bool Accepted(Combatant owner)
		{
			if(owner.Battle.BattleMenu != null)
			{
				owner.Battle.BattleMenu.Back();
				return true;
			}
			return false;
		}
	}
}
