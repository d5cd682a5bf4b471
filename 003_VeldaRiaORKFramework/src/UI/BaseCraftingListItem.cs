using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base crafting list item.
	/// </summary>
	public abstract class BaseCraftingListItem : BaseTypeData
	{
		/// <summary>
		/// Gets the crafting list item's content.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="actions">Actions.</param>
		public abstract void GetContent(CraftingListMenuPart parent, List<UIButtonInputContent> choices, 
			List<int> actions);
	}
}
