using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Durability notification.
	/// </summary>
	public class DurabilityNotification : BaseNotification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DurabilityNotification"/> class.
		/// </summary>
		public DurabilityNotification ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DurabilityNotification"/> class.
		/// </summary>
		/// <param name='message'>
		/// Message.
		/// </param>
		public DurabilityNotification (string message)
		{
			this.message = new Content (message);
		}

		#region Protected
		
		/// <summary>
		/// Updates the content.
		/// </summary>
		/// <param name='user'>
		/// User.
		/// </param>
		/// <param name='equip'>
		/// Equip.
		/// </param>
		/// <param name='change'>
		/// Change.
		/// </param>
		/// <param name='content'>
		/// Content.
		/// </param>
		protected virtual void UpdateContent (Combatant user, EquipShortcut equip, float change, UIContent content)
		{
			// Equipment placeholders are replaced first. The user is then replaced with
			// user-prefixed tag names so they don't clash with the equipment's tags.
			content.ReplaceContent (equip);
			content.ReplaceContent (user,
				"<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=",
				"<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
			// Three precisions per value. For example, 7.26 gives "7.26", "7.3" and "7".
			content.Replace ("<durabilitymax2>", equip.MaxDurability.ToString ("0.00"));
			content.Replace ("<durabilitymax1>", equip.MaxDurability.ToString ("0.0"));
			content.Replace ("<durabilitymax>", equip.MaxDurability.ToString ("0"));	
			content.Replace ("<durability2>", equip.Durability.ToString ("0.00"));
			content.Replace ("<durability1>", equip.Durability.ToString ("0.0"));
			content.Replace ("<durability>", equip.Durability.ToString ("0"));		

			content.Replace ("<durabilitychange2>", change.ToString ("0.00"));
			content.Replace ("<durabilitychange1>", change.ToString ("0.0"));
			content.Replace ("<durabilitychange>", change.ToString ("0"));
		}

		#endregion
		
		#region Public
		
		/// <summary>
		/// Show the specified user, equip and change.
		/// </summary>
		/// <param name='user'>
		/// User.
		/// </param>
		/// <param name='equip'>
		/// Equip.
		/// </param>
		/// <param name='change'>
		/// Change.
		/// </param>
		public void Show (Combatant user, EquipShortcut equip, float change)
		{
			// Only player-controlled combatants get the notice. The audio plays even when the box
			// itself is hidden.
			if (Maki.UI.NotificationsBlocked == false &&
				equip != null &&
				user.IsPlayerControlled () == true)
			{
				this.PlayAudio ();
				if (this.show == true)
				{
					UIContent mcontent = this.message.GetContent ();
					this.UpdateContent (user, equip, change, mcontent);
					// The title stays null unless useTitle is set, and the box is built without
					// it.
					UIContent tcontent = null;
					if (this.useTitle == true)
					{
						tcontent = this.title.GetContent ();
						this.UpdateContent (user, equip, change, tcontent);
					}
					this.UseContentIcon (equip, mcontent, tcontent);
					// Queued under the inventory notification key.
					ORK.InventorySettings.notifications.queue.AddNotification (NotificationKeys.Inventory,
						this.CreateBox (mcontent, tcontent,
							(this.showPortrait ? equip.GetPortrait (this.portraitType.StoredAsset) : null), null, Vector2.zero));
				}
			}
		}
		
		#endregion
	}
}
