using System;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Callback used when the content of an inventory changed.
	/// </summary>
	/// <param name="inventory">The inventory that changed.</param>
	/// <param name="quantity">The changed quantity (negative when removed).</param>
	/// <param name="shortcut">The shortcut that was added or removed.</param>
	/// <param name="showNotification">Should a notification be shown?</param>
	/// <param name="showConsole">Should a console message appear?</param>
	public delegate void InventoryChanged(Inventory inventory, int quantity, IInventoryShortcut shortcut,
		bool showNotification, bool showConsole);

	/// <summary>
	/// Callback used when a shortcut is added to an inventory.
	/// </summary>
	/// <param name="inventory">The inventory.</param>
	/// <param name="shortcut">The added shortcut.</param>
	/// <param name="quantity">The added quantity.</param>
	/// <param name="showNotification">Should a notification be shown?</param>
	/// <param name="showConsole">Should a console message appear?</param>
	/// <param name="markNewContent">Should the content be marked as new?</param>
	public delegate void InventoryAdded(Inventory inventory, IInventoryShortcut shortcut, int quantity,
		bool showNotification, bool showConsole, bool markNewContent);

	/// <summary>
	/// Callback used when a shortcut is added to or removed from an inventory's item list.
	/// </summary>
	/// <param name="item">The shortcut.</param>
	public delegate void ItemListChange(IInventoryShortcut item);

	/// <summary>
	/// Callback used to notify about a changed shortcut.
	/// </summary>
	/// <param name="shortcut">The shortcut.</param>
	public delegate void NotifyShortcut(IShortcut shortcut);

	/// <summary>
	/// Callback used when a quest task is finished.
	/// </summary>
	/// <param name="task">The finished task.</param>
	public delegate void QuestTaskFinished(QuestTaskSetting task);

	/// <summary>
	/// Callback used to check a quest task's requirements automatically.
	/// </summary>
	/// <param name="showNotification">Should a notification be shown?</param>
	/// <param name="showConsole">Should a console message appear?</param>
	public delegate void QuestAutoCheck(bool showNotification, bool showConsole);

	/// <summary>
	/// Callback used when an equipment slot of a combatant changed.
	/// </summary>
	/// <param name="combatant">The combatant.</param>
	/// <param name="slot">The changed slot.</param>
	public delegate void EquipmentSlotChanged(Combatant combatant, EquipmentSlot slot);

	/// <summary>
	/// Callback used to add a shortcut (e.g. to an inventory or by buying it).
	/// </summary>
	/// <param name="shortcut">The shortcut with the quantity to add.</param>
	/// <param name="showNotification">Should a notification be shown?</param>
	/// <param name="showConsole">Should a console message appear?</param>
	/// <param name="markNewContent">Should the content be marked as new?</param>
	/// <returns><c>true</c> if it was added.</returns>
	public delegate bool AddQuantity(IShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent);

	/// <summary>
	/// Callback used to remove a quantity of a shortcut (e.g. from an inventory).
	/// </summary>
	/// <param name="shortcut">The shortcut.</param>
	/// <param name="quantity">The quantity to remove.</param>
	/// <param name="showNotification">Should a notification be shown?</param>
	/// <param name="showConsole">Should a console message appear?</param>
	public delegate void RemoveQuantity(IShortcut shortcut, int quantity, bool showNotification, bool showConsole);

	/// <summary>
	/// Callback used when a quantity selection is done.
	/// </summary>
	/// <param name="shortcut">The shortcut.</param>
	/// <param name="quantity">The selected quantity (-1 when canceled).</param>
	/// <param name="mode">The mode of the quantity selection.</param>
	public delegate void QuantityCallback(IShortcut shortcut, int quantity, QuantitySelectionMode mode);
}
