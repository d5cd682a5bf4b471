using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Research item wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Research Item", "Tooltips from research items will be displayed.")]
	public class ResearchItemTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct research item passes; nothing is unwrapped.
			return content is ResearchItem;
		}
	}
}
