using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Menu screen battle menu item. Closes the battle menu and shows a custom menu screen, when pressed.
	/// </summary>
	public class MenuScreenBMItem : BMItem
	{
		/// <summary>
		/// The parent.
		/// </summary>
		MenuScreenBattleMenuItem parent = null;


		/// <summary>
		/// Creates the custom command instance.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public MenuScreenBMItem(UIButtonInputContent content, MenuScreenBattleMenuItem parent, BattleMenuItem settings)
		{
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		/// <summary>
		/// Checks the active state of the entry.
		/// </summary>
		/// <returns><c>true</c>, if active entry is active, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			// The previous state is kept to report only changes, not the state itself.
			var oldActive = this.content.IsActive;
			// Both the item's use conditions and the parent's requirements must hold for the entry
			// to be active.
			this.content.IsActive = this.CheckUseConditions(owner) && this.parent.CheckRequirements();
			// Returns true only when the active state flipped, so callers can refresh just on
			// change.
			return !(oldActive == this.content.IsActive);
		}

		/// <summary>
		/// Accepted this instance.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			// A missing menu screen asset passes null settings on; the battle menu close and reset
			// flags come from the parent item.
			owner.Battle.BattleMenu.ShowMenuScreen(
				this.parent.menuScreen.StoredAsset != null 
					? this.parent.menuScreen.StoredAsset.Settings 
					: null, 
				this.parent.closeBattleMenu,
				this.parent.resetBattleMenu);
			return true;
		}
	}
}
