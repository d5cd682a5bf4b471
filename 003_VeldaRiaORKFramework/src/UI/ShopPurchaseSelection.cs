using UnityEngine.EventSystems;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings used for purchase selections.
	/// </summary>
	public class ShopPurchaseSelection : BaseData
	{
		/// <summary>
		/// Purchase mode.
		/// </summary>
		[EditorHelp("Purchase Mode", "Select how purchasing is handled:\n- Buy: The content is purchased and added to the inventory.\n- Buy And Use: Like 'Buy', but immediately opens a combatant selection to select a target and use the content (e.g. using the item or equipping the equipment).\n- Buy On Use: Opens a combatant selection to select a target. The content is purchased (quantity of 1) and used when a target was selected (e.g. using the item or equipping the equipment).")]
		public ShopPurchaseMode
			mode = ShopPurchaseMode.Buy;

		/// <summary>
		/// The selection to use.
		/// </summary>
		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.")]
		[EditorCondition("mode", ShopPurchaseMode.BuyAndUse)]
		[EditorAutoInit]
		public AssetSelection<CombatantSelectionAsset>
			combatantSelection;
		/// <summary>
		/// Animate battle result.
		/// </summary>
		[EditorHelp("Animate Use", "Using the purchased content will be animated (when it's an item), i.e. it's battle animations (schematics) will be performed if set up for the current game mode.", "")]
		[EditorEndCondition]
		public bool
			animateUse = true;

		/// <summary>
		/// Creates an instance of 'ShopPurchaseSelection'.
		/// </summary>
		public ShopPurchaseSelection()
			: base()
		{
		}

		/// <summary>
		/// Uses the selection for the content.
		/// </summary>
		/// <param name="origin">The origin of the combatant selection.</param>
		/// <param name="shortcut">The content (shortcut) to use.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		/// <param name="markNewContent">If set to <c>true</c> mark the item as new content.</param>
		public virtual bool Use(
			ICombatantSelectionOrigin origin,
			IShortcut shortcut,
			bool showNotification,
			bool showConsole,
			bool markNewContent)
		{
			// Only Buy And Use with a selected combatant selection adds the content and then opens
			// the use selection; every other case just adds the content.
			if(ShopPurchaseMode.BuyAndUse == this.mode
			   && this.combatantSelection.StoredAsset != null) {
				// The shop wrapper is removed so the inventory and the use selection get the
				// actual content.
				if(shortcut is ShopWrapperShortcut) {
					shortcut = ((ShopWrapperShortcut) shortcut).Shortcut;
				}

				if(origin.SelectionUser.Inventory.AddAccess(
					shortcut,
					showNotification,
					showConsole,
					markNewContent)) {

					// The selection is only shown after the add succeeded, so nothing is used that
					// wasn't purchased.
					this.combatantSelection.StoredAsset.Settings
						.ShowUse(
							shortcut,
							origin,
							this.animateUse,
							true);

					return true;
				}
			}
			else {
				return origin.SelectionUser.Inventory.AddAccess(
					shortcut,
					showNotification,
					showConsole,
					markNewContent);
			}

			// Reached only when Buy And Use failed to add the content.
			return false;
		}
	}
}
