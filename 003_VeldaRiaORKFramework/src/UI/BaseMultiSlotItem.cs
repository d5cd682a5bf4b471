using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Multi slot item base type.
	/// </summary>
	public abstract class BaseMultiSlotItem : BaseTypeData
	{
		#region Methods
		/// <summary>
		/// Checks if the slot data can be used by the combatant.
		/// </summary>
		/// <returns><c>true</c>, if allowed user, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public abstract bool IsAllowedUser(Combatant combatant);
		
		/// <summary>
		/// Marks the item scope data changed.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="fireChanged">If set to <c>true</c> fire changed.</param>
		public abstract void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged);
		
		/// <summary>
		/// Gets the preview.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="parent">Parent.</param>
		/// <param name="origin">Origin.</param>
		/// <param name="content">Content.</param>
		/// <param name="isUnequip">If set to <c>true</c> is unequip.</param>
		/// <param name="enableTooltip">If set to <c>true</c> enable tooltip.</param>
		public virtual PreviewSelection GetPreview(BaseSimpleTypeMenuPart parent, IUIBox origin,
			IShortcut content, bool isUnequip, bool enableTooltip)
		{
			// No preview by default; subclasses return one for content they can show.
			return null;
		}
		
		/// <summary>
		/// Equips the content.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="content">Content.</param>
		public abstract void Equip(BaseSimpleTypeMenuPart parent, IShortcut content);
		
		/// <summary>
		/// Unequips the content.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public abstract void Unequip(BaseSimpleTypeMenuPart parent);
		
		/// <summary>
		/// Gets the equipped.
		/// </summary>
		/// <returns>The equipped.</returns>
		/// <param name="parent">Parent.</param>
		public abstract IShortcut GetEquipped(BaseSimpleTypeMenuPart parent);
		
		/// <summary>
		/// Gets the comparison content.
		/// </summary>
		/// <returns>The comparison content.</returns>
		/// <param name="parent">Parent.</param>
		public abstract IContent GetComparisonContent(BaseSimpleTypeMenuPart parent);
		
		/// <summary>
		/// Replaces the slot content.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		public abstract void ReplaceSlotContent(UIContent title, UIContent message);
		
		/// <summary>
		/// Creates the type list.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="isBoxDisplay">If set to <c>true</c> display on UIBox.</param>
		public abstract void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay);

		/// <summary>
		/// Set the type to the first type.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public abstract void SetStartParentType(BaseSimpleTypeMenuPart parent);
		
		/// <summary>
		/// Checks if to show sub types.
		/// </summary>
		/// <returns>The if to show sub types.</returns>
		/// <param name="parent">Parent.</param>
		public abstract bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent);
		
		/// <summary>
		/// Gets the parent type.
		/// </summary>
		/// <returns>The type.</returns>
		/// <param name="type">Type.</param>
		public abstract BaseLanguageData GetParentType(BaseLanguageData type);
		
		/// <summary>
		/// Replaces the type content.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		public abstract void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message);
		
		/// <summary>
		/// Gets the slot content.
		/// </summary>
		/// <returns><c>true</c>, if slot content was gotten, <c>false</c> otherwise.</returns>
		/// <param name="choices">Choices.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="emptyLayout">Empty display layout.</param>
		/// <param name="unavailableLayout">Unavailable layout.</param>
		/// <param name="dragSettings">Drag data.</param>
		public abstract bool GetSlotContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKSlotButtonContentLayout layout,
			ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings);
		
		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <param name="choices">Choices.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="useNewLayout">If set to <c>true</c> use new layout.</param>
		/// <param name="newLayout">New layout.</param>
		/// <param name="typeDisplay">Type display.</param>
		public abstract void GetTypeContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKButtonContentLayout layout, bool useNewLayout,
			ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay);
		
		/// <summary>
		/// Gets the list content.
		/// </summary>
		/// <param name="choices">Choices.</param>
		/// <param name="items">Items.</param>
		/// <param name="actions">Actions.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="newLayout">New layout.</param>
		/// <param name="dragSettings">Drag settings.</param>
		/// <param name="typeDisplay">Type display.</param>
		public abstract void GetListContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, List<IShortcut> items, List<int> actions,
			ORKButtonContentLayout layout, ORKButtonContentLayout newLayout, DragSettings dragSettings,
			MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay,
			AdvancedContentSorter contentSorter, bool addEquipped, Color equippedHighlightColor, ref int equippedIndex);
		#endregion
	}
}
