/*
 * A HUD condition that passes or fails depending on whether the HUD user is a cost wrapper whose
 * needed quantity fits within its available quantity. Check reads the canConsume setting. Ignore
 * always passes. Yes and No both fail for any user that isn't a HUDBaseCostWrapper, so the
 * condition never treats a non-cost user as consumable or as unconsumable.
 */
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A HUD condition to check if a HUD user is a cost that can be consumed.
	/// </summary>
	[EditorSettingInfo("Can Consume Cost", "Checks if the HUD user is a cost (e.g. price cost, use cost, upgrade cost, research cost) that can be consumed (i.e. cost doesn't exceed available quantity).")]
	public class CanConsumeCostHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// Checks if the HUD user can be consumed.
		/// </summary>
		[EditorHelp("Can Consume", "Select if the HUD user has to be a cost that can be consumed " +
			"(i.e. cost doesn't exceed available quantity):\n" +
			"- Yes: The HUD user is a cost that can be consumed.\n" +
			"- No: The HUD user is a cost that can't be consumed.\n" +
			"- Ignore: Ignores this condition.")]
		public Consider canConsume = Consider.Ignore;

		public override string ToString()
		{
			return "Can Consume Cost";
		}

		public override bool Check(DataCall call)
		{
			HUDBaseCostWrapper costWrapper;
			if (this.canConsume == Consider.Yes)
			{
				costWrapper = call.User as HUDBaseCostWrapper;
				if (costWrapper != null)
				{
					// Equality counts as consumable, so needing 5 with 5 available returns true.
					return costWrapper.NeededQuantity <= costWrapper.AvailableQuantity;
				}
				return false;
			}
			else if (Consider.No == this.canConsume)
			{
				costWrapper = call.User as HUDBaseCostWrapper;
				if (costWrapper != null)
				{
					// This is the strict inverse of the Yes case, so needing 5 with 5 available
					// returns false here.
					return costWrapper.NeededQuantity > costWrapper.AvailableQuantity;
				}
				return false;
			}
			// Reached for Ignore or any other Consider value, which always passes.
			return true;
		}
	}
}
