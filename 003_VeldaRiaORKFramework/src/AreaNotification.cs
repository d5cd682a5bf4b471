/*
 * Shows an area notification. Nothing happens if notifications are blocked or the area is null.
 * Otherwise the audio plays, and if show is set, the message and optional title are filled with
 * the area's text codes and the box is queued in the area notification queue.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{	
	public class AreaNotification : BaseNotification
	{
		public AreaNotification() {}
		
		public void Show(Area area)
		{
			if (!Maki.UI.NotificationsBlocked && area != null)
			{
				this.PlayAudio();
				// The audio has already played at this point, so it plays even when show is off.
				if (this.show)
				{
					#region message
					UIContent content = this.message.GetContent();
					content.ReplaceContent(area);
					UIContent title = null;
					if (this.useTitle)
					{
						title = this.title.GetContent();
						title.ReplaceContent(area);
					}
					this.UseContentIcon(area, content, title);
					
					// The box is queued under NotificationKeys.Area. The portrait is looked up
					// only when showPortrait is set.
					ORK.AreaSettings.notifications.queueAreaNotifications.AddNotification(
						NotificationKeys.Area,
						this.CreateBox(content, title,
						               this.showPortrait ? area.GetPortrait(this.portraitType) : null,
						               null, Vector2.zero));
					#endregion
				}
			}
		}
	}
}
