using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class slot wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Class Slot", "Tooltips from class slots will be displayed.")]
	public class ClassSlotTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Both the slot setting and a live slot pass; wrapped slots do not.
			return content is ClassSlotSetting || content is ClassSlot;
		}
	}
}
