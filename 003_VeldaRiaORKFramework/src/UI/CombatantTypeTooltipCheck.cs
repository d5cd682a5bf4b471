using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Combatant Type", "Tooltips from combatant types will be displayed.")]
	public class CombatantTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// A direct type test; null and wrapped content fail.
			return content is CombatantType;
		}
	}
}
