using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Area type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Area Type", "Tooltips from area types will be displayed.")]
	public class AreaTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct area type passes; no wrapper is unpacked.
			return content is AreaType;
		}
	}
}
