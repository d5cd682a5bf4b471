using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("AI Type", "Tooltips from AI types will be displayed.")]
	public class AITypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// An exact type test; wrapped content and null both fail.
			return content is AI.AIType;
		}
	}
}
