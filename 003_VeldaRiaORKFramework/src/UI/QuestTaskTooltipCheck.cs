using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quest task wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Quest Task", "Tooltips from quest tasks will be displayed.")]
	public class QuestTaskTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct quest task passes; nothing is unwrapped.
			return content is QuestTask;
		}
	}
}
