/*
 * A HUD condition that checks whether the HUD user can be sold. A shortcut that carries a price
 * decides first, and the combatant's price settings are the fallback.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Sellable", "Checks if the HUD user is something that can be sold.")]
	public class SellableHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is Sellable", "Select the required sellable state:\n" +
		                          "- Yes: The HUD user is a sellable content.\n" +
		                          "- No: The HUD user isn't a sellable content.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isSellable = Consider.Ignore;

		public SellableHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Sellable";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isSellable)
			{
			    // A shortcut implementing IPriceShortcut decides alone; the combatant isn't
			    // consulted even when one exists.
			    if (ORKComponentHelper.ToShortcut(call.User) is IPriceShortcut priceShortcut)
				{
					return priceShortcut.Sellable;
				}

			    var combatant = ORKComponentHelper.ToCombatant(call.User);
				return combatant != null && combatant.Setting.price.sellable;
            }
			else if (Consider.No == this.isSellable)
			{
                if (ORKComponentHelper.ToShortcut(call.User) is IPriceShortcut priceShortcut)
				{
					return !priceShortcut.Sellable;
				}

                var combatant = ORKComponentHelper.ToCombatant(call.User);
				// Unlike Yes, No also passes users that resolve to neither a price shortcut nor a
				// combatant.
				return combatant == null || !combatant.Setting.price.sellable;
			}
			else
			{
				return true;
			}
		}
	}
}
