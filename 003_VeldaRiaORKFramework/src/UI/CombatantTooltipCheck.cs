using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Combatant", "Tooltips from combatants will be displayed.")]
	public class CombatantTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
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
			// Drag is unwrapped before shop, so a shop wrapper inside a drag wrapper resolves.
			if (content is DragShortcutWrapper) {
				content = (content as DragShortcutWrapper).Shortcut;
			}
			if (content is ShopWrapperShortcut) {
				content = (content as ShopWrapperShortcut).Shortcut;
			}

			// A bare combatant and a combatant shortcut both pass.
			return content is Combatant || content is CombatantShortcut;
		}
	}
}
