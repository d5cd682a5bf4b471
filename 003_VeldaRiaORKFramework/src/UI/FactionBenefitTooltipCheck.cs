using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Faction benefit wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Faction Benefit", "Tooltips from faction benefits will be displayed.")]
	public class FactionBenefitTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct faction benefit passes; nothing is unwrapped.
			return content is FactionBenefit;
		}
	}
}
