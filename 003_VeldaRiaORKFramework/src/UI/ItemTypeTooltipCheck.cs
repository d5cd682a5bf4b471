using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Item type wrapper tooltip check.
	/// </summary>
	[EditorSettingInfo ("Item Type", "Tooltips from item types will be displayed.")]
	public class ItemTypeTooltipCheck : VeldaRia.Makinom.UI.BaseTooltipCheck
	{
		/// <summary>
		/// Tests if the this tooltip check is valid.
		/// </summary>
		/// <returns><c>true</c>, if tooltip was checked, <c>false</c> otherwise.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip (object content)
		{
			// Only a direct item type passes; nothing is unwrapped.
			return content is ItemType;
		}
	}
}
