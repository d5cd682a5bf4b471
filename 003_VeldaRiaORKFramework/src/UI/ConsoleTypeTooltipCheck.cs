using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Console type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Console Type", "Tooltips from console types will be displayed.")]
	public class ConsoleTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct console type passes; nothing is unwrapped.
			return content is ConsoleType;
		}
	}
}
