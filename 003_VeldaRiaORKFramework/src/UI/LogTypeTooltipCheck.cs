using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Log type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Log Type", "Tooltips from log types will be displayed.")]
	public class LogTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct log type passes; nothing is unwrapped.
			return content is LogType;
		}
	}
}
