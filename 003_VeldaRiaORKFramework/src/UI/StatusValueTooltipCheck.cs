using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Status value wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Status Value", "Tooltips from status values will be displayed.")]
	public class StatusValueTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Both a live value and its setting pass; wrapped content does not.
			return content is StatusValue || content is StatusValueSetting;
		}
	}
}
