using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The notification shown when a class is added to or removed from a combatant.
	/// </summary>
	public class ClassNotification : BaseNotification
	{
		/// <summary>
		/// Creates a new class notification.
		/// </summary>
		public ClassNotification()
		{
		}

		/// <summary>
		/// Replaces the class and combatant text codes in the content.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="instance">The class.</param>
		/// <param name="content">The content.</param>
		protected virtual void UpdateContent(Combatant user, ClassShortcut instance, UIContent content)
		{
			content.ReplaceContent(instance);
			content.ReplaceContent(user,
				"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
		}

		/// <summary>
		/// Shows the notification for a player controlled combatant.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="instance">The class.</param>
		public void Show(Combatant user, ClassShortcut instance)
		{
			if (!Maki.UI.NotificationsBlocked && instance != null && user.IsPlayerControlled())
			{
				this.PlayAudio();
				if (this.show)
				{
					UIContent content = this.message.GetContent();
					this.UpdateContent(user, instance, content);
					UIContent title = null;
					if (this.useTitle)
					{
						title = this.title.GetContent();
						this.UpdateContent(user, instance, title);
					}
					this.UseContentIcon(instance, content, title);
					this.CreateBox(content, title,
						this.showPortrait ? user.GetPortrait(this.portraitType.StoredAsset) : null,
						null, Vector2.zero);
				}
			}
		}
	}

	/// <summary>
	/// The notification shown when a class slot is added to or removed from a combatant.
	/// </summary>
	public class ClassSlotNotification : BaseNotification
	{
		/// <summary>
		/// Creates a new class slot notification.
		/// </summary>
		public ClassSlotNotification()
		{
		}

		/// <summary>
		/// Replaces the class slot and combatant text codes in the content.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="slot">The class slot.</param>
		/// <param name="content">The content.</param>
		protected virtual void UpdateContent(Combatant user, ClassSlot slot, UIContent content)
		{
			content.ReplaceContent(slot);
			content.ReplaceContent(user,
				"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
		}

		/// <summary>
		/// Shows the notification for a player controlled combatant.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="slot">The class slot.</param>
		public void Show(Combatant user, ClassSlot slot)
		{
			if (!Maki.UI.NotificationsBlocked && slot != null && user.IsPlayerControlled())
			{
				this.PlayAudio();
				if (this.show)
				{
					UIContent content = this.message.GetContent();
					this.UpdateContent(user, slot, content);
					UIContent title = null;
					if (this.useTitle)
					{
						title = this.title.GetContent();
						this.UpdateContent(user, slot, title);
					}
					this.UseContentIcon(slot, content, title);
					this.CreateBox(content, title,
						this.showPortrait ? user.GetPortrait(this.portraitType.StoredAsset) : null,
						null, Vector2.zero);
				}
			}
		}
	}
}
