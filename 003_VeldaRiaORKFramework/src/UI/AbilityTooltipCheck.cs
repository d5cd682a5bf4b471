using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Ability", "Tooltips from abilities will be displayed.")]
	public class AbilityTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// A preview that is not a tooltip becomes null, so none of the type tests below can
			// match it.
			if (content is PreviewSelection) {
				var srcWrapper = content as PreviewSelection;
				if (!srcWrapper.IsTooltip) {
					content = null;
				} else {
					content = (content as PreviewSelection).Content;
				}
			}
			// Wrappers are peeled in a fixed order: preview, drag, shop, then ability link.
			if (content is DragShortcutWrapper) {
				content = (content as DragShortcutWrapper).Shortcut;
			}
			if (content is ShopWrapperShortcut) {
				content = (content as ShopWrapperShortcut).Shortcut;
			}
			if (content is AbilityLinkShortcut) {
				content = (content as AbilityLinkShortcut).Shortcut;
			}

			// An ability link holding no ability shortcut is still accepted by its own type test.
			return content is AbilityShortcut || content is AbilityLinkShortcut || content is ShopAbilityShortcut;
		}
	}
}
