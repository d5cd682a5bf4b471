using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Research type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Research Type", "Tooltips from research types will be displayed.")]
	public class ResearchTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct research type passes; nothing is unwrapped.
			return content is ResearchType;
		}
	}
}
