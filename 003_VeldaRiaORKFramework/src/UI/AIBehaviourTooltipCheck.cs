using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI Behaviour wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("AI Behaviour", "Tooltips from AI behaviours will be displayed.")]
	public class AIBehaviourTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// A non-tooltip preview becomes null, so the check fails for it.
			if (content is PreviewSelection) {
				var srcWrapper = content as PreviewSelection;
				if (!srcWrapper.IsTooltip) {
					content = null;
				} else {
					content = (content as PreviewSelection).Content;
				}
			}
			// Drag and shop wrappers are unpacked in this order; a drag wrapper holding a shop
			// wrapper is unpacked twice.
			if (content is DragShortcutWrapper) {
				content = (content as DragShortcutWrapper).Shortcut;
			}
			if (content is ShopWrapperShortcut) {
				content = (content as ShopWrapperShortcut).Shortcut;
			}

			// Only a shortcut matches, not a bare behaviour.
			return content is AIBehaviourShortcut;
		}
	}
}
