using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Ability Type", "Tooltips from ability types will be displayed.")]
	public class AbilityTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only the ability type itself is matched; wrapped content is not unpacked here.
			return content is AbilityType;
		}
	}
}
