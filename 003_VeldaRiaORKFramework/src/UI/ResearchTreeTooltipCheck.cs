using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Research tree wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Research Tree", "Tooltips from research trees will be displayed.")]
	public class ResearchTreeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct research tree passes; nothing is unwrapped.
			return content is ResearchTree;
		}
	}
}
