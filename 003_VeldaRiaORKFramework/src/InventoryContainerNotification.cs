using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notification for inventory containers.
	/// </summary>
	public class InventoryContainerNotification : BaseNotification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InventoryContainerNotification"/> class.
		/// </summary>
		public InventoryContainerNotification()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="InventoryContainerNotification"/> class.
		/// </summary>
		/// <param name="message">Message.</param>
		public InventoryContainerNotification(string message) : base()
		{
			this.message = new Content(message);
		}
		#region UPDATE
		
		/// <summary>
		/// Updates the notification content.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="container">Container.</param>
		/// <param name="content">Content.</param>
		protected virtual void UpdateContent(Combatant user, InventoryContainer container, UIContent content)
		{
			// Container text codes are replaced first, then the user's codes, which carry a "user"
			// prefix so they don't clash with the container's own <name> and similar codes.
			content.ReplaceContent(container.Settings);
			content.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			// Slot counts go through the global number formatting, so conditional formats and
			// manipulators also apply here.
			content.Replace("<freeslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(container.FreeSlots));
			content.Replace("<occupiedslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(container.OccupiedSlots));
			content.Replace("<totalslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(container.TotalSlots));
		}
		#endregion
		#region NOTIFICATION
		
		/// <summary>
		/// Show the notification.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="container">Container.</param>
		public void Show(Combatant user, InventoryContainer container)
		{
			// A null container or blocked notifications skip both audio and display.
			if (Maki.UI.NotificationsBlocked || container == null)
			{
				return;
			}
			
			// Audio plays before the show check, so a notification set not to show can still play
			// its sound.
			this.PlayAudio();
			
			if (!this.show)
			{
				return;
			}
			
			UIContent msg = this.message.GetContent();
			this.UpdateContent(user, container, msg);
			
			UIContent t = null;
			
			if (this.useTitle)
			{
				t = this.title.GetContent();
				
				this.UpdateContent(user, container, t);
			}
			
			// The content icon is taken from the container settings and applied to the message
			// and, when used, the title.
			this.UseContentIcon(container.Settings, msg, t);

			ORK.InventorySettings.notifications.queue.AddNotification(NotificationKeys.Inventory, 
				this.CreateBox(msg, t,
					this.showPortrait && user != null ?
					user.GetPortrait(this.portraitType) : null, null, Vector2.zero));
		}
		#endregion
	}
}
