using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Log wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Log", "Tooltips from logs will be displayed.")]
	public class LogTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Both a single entry and a whole log pass.
			return content is LogEntry || content is Log;
		}
	}
}
