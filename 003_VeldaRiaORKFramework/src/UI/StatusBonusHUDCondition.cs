using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A non-null status bonus object is what counts as having a bonus; it doesn't look at whether
	/// the bonus holds any values.
	/// </summary>
	[EditorSettingInfo("Status Bonus", "Checks if the HUD user is a content with displayable status bonuses (e.g. equipment, class or passive ability).")]
	public class StatusBonusHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// The status bonus.
		/// </summary>
		[EditorHelp("Has Status Bonus", "Select if the user needs to have a status bonus:\n" +
		                                "- Yes: The HUD user is a content with a status bonus.\n" +
		                                "- No: The HUD user isn't a content with a status bonus.\n" +
		                                "- Ignore: Ignores this condition.")]
		public Consider hasStatusPreview = Consider.Ignore;
		
		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Status Bonus";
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
			if (this.hasStatusPreview == Consider.Yes)
			{
				// The user must give status bonus information; null means there is none.
				StatusPreviewInformation information = call.User.GetStatusBonus();

				return information != null;
			}
			else if (Consider.No == this.hasStatusPreview)
			{
				StatusPreviewInformation information = call.User.GetStatusBonus();

				return information == null;
			}

			return true;
		}
	}
}
