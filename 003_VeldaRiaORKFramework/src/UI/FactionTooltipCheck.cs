using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Faction wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Faction", "Tooltips from factions will be displayed.")]
	public class FactionTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a faction setting passes; nothing is unwrapped.
			return content is FactionSetting;
		}
	}
}
