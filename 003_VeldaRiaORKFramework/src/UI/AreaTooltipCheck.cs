using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Area wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Area", "Tooltips from areas will be displayed.")]
	public class AreaTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct area passes; nothing is unwrapped.
			return content is Area;
		}
	}
}
