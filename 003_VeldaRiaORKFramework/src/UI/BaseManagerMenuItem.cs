using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base manager menu item.
	/// </summary>
	public abstract class BaseManagerMenuItem : BaseTypeData
	{
		/// <summary>
		/// Creates the button.
		/// </summary>
		/// <returns>The button.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="assignedLayout">Assigned layout.</param>
		public abstract UIButtonInputContent CreateButton(BaseMenuPart origin, 
			ORKButtonContentLayout assignedLayout);

		/// <summary>
		/// Selected the specified origin and isAccepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="isAccepted">If set to <c>true</c> is accepted.</param>
		public abstract void Selected(BaseMenuPart origin, bool isAccepted);

		/// <summary>
		/// Gets a value indicating whether to use selection.
		/// </summary>
		/// <value><c>true</c> if use selection; otherwise, <c>false</c>.</value>
		public virtual bool UseOnSelection { get   {
				// By default, actions run only when the choice is accepted, not when it is
				// highlighted.
				return false;
			}
		}
		/// <summary>
		/// Gets the slot shortcut.
		/// </summary>
		/// <returns>The slot shortcut.</returns>
		/// <param name="origin">Origin.</param>
		public virtual IShortcut GetSlotShortcut(BaseMenuPart origin)
		{
			// Null means this item is not tied to a shortcut slot. Only slot items return one.
			return null;
		}

		/// <summary>
		/// Drops received.
		/// </summary>
		/// <returns><c>true</c>, if received was dropped, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="wrapper">Wrapper.</param>
		public virtual bool DropReceived(BaseMenuPart origin, DragShortcutWrapper wrapper)
		{
			// Returning false rejects drag-and-drop onto this item. Override this only where a
			// drop can be stored.
			return false;
		}
	}
}
