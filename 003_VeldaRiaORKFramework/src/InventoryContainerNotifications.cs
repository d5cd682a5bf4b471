/*
 * Groups three notifications for an inventory container that is running low on free slots, and
 * picks which one to show. ShowFreeSlots reads the container's FreeSlots and tests zero, then one,
 * then the configured threshold, so at most one notification is shown per call. The chosen
 * notification does its own placeholder replacement and queuing.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory container notifications that store notifications for different inventory container events.
	/// </summary>
	public class InventoryContainerNotifications : BaseData
	{
		/// <summary>
		/// The general notice covers counts from 2 up to this value. With the default of 3, counts
		/// of 3 and 2 show freeSlotsRemaining, 1 and 0 go to their own notifications, and 4 or more
		/// show nothing.
		/// </summary>
		[EditorHelp("Free Slots Remaining", "The number of free slots that have to remain to show this notification.\n"
			+ "Not displayed for 1 or 0 free slots.")]
		[EditorFoldout("Free Slots Remaining", "Displayed if only a defined number or less of free slots remain.\n"
			+ "Is not displayed for 1 or 0 free slots.")]
		[EditorLimit(2)]
		public int remainingFreeSlots = 3;

		/// <summary>
		/// Shown for counts between 2 and remainingFreeSlots. Its default text uses
		/// &lt;freeslots&gt;, which is filled with the count formatted through the text display
		/// settings' number formatting.
		/// </summary>
		[EditorEndFoldout]
		[EditorLabel("Inventory Container:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<freeslots> = number of free slots, <occupiedslots> = number of occupied slots, <totalslots> = number of slots\n"
			+ "User:\n"
			+ "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
			+ "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryContainerNotification freeSlotsRemaining
			= new InventoryContainerNotification("<name> has <freeslots> free slots left.");

		/// <summary>
		/// Used when exactly one slot is free. The default text writes the count as a literal 1
		/// instead of using &lt;freeslots&gt;.
		/// </summary>
		[EditorFoldout("One Free Slot Remaining",
			"Displayed if only one free slot remains.")]
		[EditorEndFoldout]
		[EditorLabel("Inventory Container:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<freeslots> = number of free slots, <occupiedslots> = number of occupied slots, <totalslots> = number of slots\n"
			+ "User:\n"
			+ "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
			+ "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryContainerNotification oneFreeSlotRemaining
			= new InventoryContainerNotification("<name> has 1 free slot left.");

		/// <summary>
		/// Used when FreeSlots is 0. This case is tested first in ShowFreeSlots.
		/// </summary>
		[EditorFoldout("No Slot Remaining", "Displayed if no free slot remains.")]
		[EditorEndFoldout]
		[EditorLabel("Inventory Container:\n"
			+ "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<freeslots> = number of free slots, <occupiedslots> = number of occupied slots, <totalslots> = number of slots\n"
			+ "User:\n"
			+ "<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n"
			+ "<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public InventoryContainerNotification noFreeSlotRemaining
			= new InventoryContainerNotification("<name> has no free slots left.");

		#region NOTIFICATION
		/// <summary>
		/// Shows the notification for the free slots count.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="container">Container.</param>
		public virtual void ShowFreeSlots(Combatant user, InventoryContainer container)
		{
			// The 0 and 1 tests must come before the threshold test. Otherwise a count of 0 or 1
			// would also satisfy FreeSlots <= remainingFreeSlots and get the general text. The
			// container must not be null, because FreeSlots is read here before the notification's
			// own null check runs.
			if (container.FreeSlots == 0)
			{
				this.noFreeSlotRemaining.Show(user, container);
			}
			else if (container.FreeSlots == 1)
			{
				this.oneFreeSlotRemaining.Show(user, container);
			}
			else if (container.FreeSlots <= this.remainingFreeSlots)
			{
				// Example: with remainingFreeSlots at 3 and FreeSlots at 5, every branch fails and
				// no notification is shown.
				this.freeSlotsRemaining.Show(user, container);
			}
		}
		#endregion
	}
}
