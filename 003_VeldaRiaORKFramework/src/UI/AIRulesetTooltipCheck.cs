using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI Ruleset wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("AI Ruleset", "Tooltips from AI rulesets will be displayed.")]
	public class AIRulesetTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// A non-tooltip preview becomes null and fails the check.
			if (content is PreviewSelection) {
				var srcWrapper = content as PreviewSelection;
				if (!srcWrapper.IsTooltip) {
					content = null;
				} else {
					content = (content as PreviewSelection).Content;
				}
			}

			// Drag is unpacked before shop, so a shop wrapper inside a drag wrapper is reached as
			// well.
			if (content is DragShortcutWrapper) {
				content = (content as DragShortcutWrapper).Shortcut;
			}
			if (content is ShopWrapperShortcut) {
				content = (content as ShopWrapperShortcut).Shortcut;
			}

			// Only a ruleset shortcut passes.
			return content is AIRulesetShortcut;
		}
	}
}
