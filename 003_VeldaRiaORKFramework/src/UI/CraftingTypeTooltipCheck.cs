using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Crafting type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Crafting Type", "Tooltips from crafting types will be displayed.")]
	public class CraftingTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct crafting type passes; nothing is unwrapped.
			return content is CraftingType;
		}
	}
}
