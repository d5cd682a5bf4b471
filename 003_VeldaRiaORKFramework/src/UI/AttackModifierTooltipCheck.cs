using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Attack modifier wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Attack Modifier", "Tooltips from attack modifiers will be displayed.")]
	public class AttackModifierTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Settings and the HUD attribute wrapper are accepted directly, without unwrapping
			// anything.
			return content is AttackModifierSetting || content is AttackModifierAttributeSetting ||
					content is HUDAttackModifierAttributeWrapper;
		}
	}
}
