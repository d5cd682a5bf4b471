using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Status effect wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Status Effect", "Tooltips from status effects will be displayed.")]
	public class StatusEffectTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct status effect passes; nothing is unwrapped.
			return content is StatusEffect;
		}
	}
}
