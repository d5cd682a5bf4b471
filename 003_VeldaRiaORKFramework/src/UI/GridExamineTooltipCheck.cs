using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Grid examine wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Grid Examine", "Tooltips from the grid examine command will be displayed.")]
	public class GridExamineTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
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
			// Drag, then shop unwrapping, so nested wrappers in that order resolve.
			if (content is DragShortcutWrapper) {
				content = (content as DragShortcutWrapper).Shortcut;
			}
			if (content is ShopWrapperShortcut) {
				content = (content as ShopWrapperShortcut).Shortcut;
			}

			// Only the grid examine shortcut passes.
			return content is GridExamineShortcut;
		}
	}
}
