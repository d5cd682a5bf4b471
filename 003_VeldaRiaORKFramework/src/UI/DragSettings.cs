using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	///Settings for a drag selection button.
	/// </summary>
	public class DragSettings : BaseData
	{
		/// <summary>
		///Show tooltip.
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a button.", "")]
		public bool enableTooltip = false;
		/// <summary>
		///Enable dragging.
		/// </summary>
		[EditorHelp("Enable Dragging", "Content can be dragged.\nDragging it on a combatant will use it on the combatant.", "")]
		public bool enableDrag = false;

		/// <summary>
		/// Enable click-dragging.
		/// </summary>
		[EditorHelp("Enable Click-Drag", "Content can be clicked-dragged.\nClicking on a button the defined amount of times and clicking on a combatant will use the content on the combatant.", "")]
		public bool enableClick = false;

		/// <summary>
		/// Number of clicks.
		/// </summary>
		[EditorHelp("Click Count", "Define the number of clicks needed.", ""), EditorIndent, EditorLimit(1, false)]
		[EditorCondition("enableClick", true), EditorEndCondition()]
		public int clickCount = 2;

		/// <summary>
		/// Inactive buttons can be dragged.
		/// </summary>
		[EditorHelp("Drag Inactive", "Inactive buttons can be dragged/click-dragged.\nIf disabled, inactive buttons can't be dragged or click-dragged.", ""), EditorCondition("enableDrag", true), EditorCondition("enableClick", true), EditorEndCondition()]
		[EditorDefaultValue(false)]
		public bool dragInactive = false;

		/// <summary>
		/// Applies the drag settings.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="drag">Drag content.</param>
		public virtual void Use(UIButtonInputContent content, IContent drag)
		{
			if(this.enableTooltip == true)
			{
				// The tooltip is set only when enabled; when disabled, any tooltip already on the
				// content is left unchanged.
				content.Tooltip = drag;
			}
			content.IsDragable = this.enableDrag;
			// A click count of 0 disables click-dragging; the editor limits clickCount to at least
			// 1 when it is enabled.
			content.ClickDragCount = this.enableClick ? this.clickCount : 0;
			content.DragInactive = this.dragInactive;
			// Drag content is set only when some form of dragging is on, so a non-draggable button
			// carries no drag content.
			if(content.IsDragable == true || content.ClickDragCount > 0)
			{
				content.DragContent = drag;
			}
		}
	}
}
