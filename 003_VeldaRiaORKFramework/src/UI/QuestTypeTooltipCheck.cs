using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quest type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Quest Type", "Tooltips from quest types will be displayed.")]
	public class QuestTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct quest type passes; nothing is unwrapped.
			return content is QuestType;
		}
	}
}
