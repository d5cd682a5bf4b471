using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// No passes for a user that isn't an item shortcut at all, as well as for one without use
	/// count.
	/// </summary>
	[EditorSettingInfo("Item Use Count", "Checks if the HUD user is an item with use count.")]
	public class ItemUseCountHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be an item using use count.
		/// </summary>
		[EditorHelp("Has Item Use Count", "Select if the HUD user has to be an item that uses use count:\n" +
		                                 "- Yes: The HUD user is an item using use count.\n" +
		                                 "- No: The HUD user isn't an item using use count.\n" +
		                                 "- Ignore: Ignores this condition.")]
		public Consider hasItemUseCount = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Item Use Count";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			if (this.hasItemUseCount == Consider.Yes)
			{
				ItemShortcut itemShortcut = ItemShortcut.GetItemShortcut(call.User);

				return itemShortcut != null && itemShortcut.HasUseCount;
			}
			else if (Consider.No == this.hasItemUseCount)
			{
				ItemShortcut itemShortcut = ItemShortcut.GetItemShortcut(call.User);

				// A missing item shortcut counts as not using use count.
				return itemShortcut == null || !itemShortcut.HasUseCount;
			}

			return true;
		}
	}
}
