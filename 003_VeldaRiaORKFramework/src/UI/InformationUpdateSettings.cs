/*
 * Subscribes one Notify callback to the game change events chosen by the update flags: the group
 * leader's inventory, the global variables and the active group. The is...Registered flags record
 * which subscriptions were made, so UnregisterChanges detaches only those. RegisterChanges first
 * unregisters any previous callback. A player change moves the inventory subscription from the old
 * player to the new one.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class InformationUpdateSettings : BaseData
	{
		[EditorHelp("Update By Inventory", "Changes in the player's inventory will update the content.", "")]
		public bool updateByInventory = false;

		[EditorHelp("Update By Variables", "Changes in the global game variables will update the content.", "")]
		public bool updateByVariables = false;

		[EditorHelp("Update By Group", "Changes in the player group will update the content.", "")]
		public bool updateByGroup = false;

		protected bool isInventoryRegistered = false;
		protected bool isGroupRegistered = false;
		protected bool isPlayerChangeRegistered = false;
		protected bool isVariableRegistered = false;
		/// <summary>
		/// The callback added to each event; null means nothing is registered, and
		/// UnregisterChanges checks this first.
		/// </summary>
		protected Notify notify = null;

		public InformationUpdateSettings()
		{}

		public virtual void RegisterChanges(Notify notify)
		{
			// Registering with a new callback first detaches the old one, so the events stop
			// calling it.
			if(this.notify != null)
			{
				this.UnregisterChanges();
			}

			this.notify = notify;

			if(this.updateByInventory)
			{
				// Inventory updates also follow player changes, so the inventory handler can move
				// to a new player.
				if(!this.isPlayerChangeRegistered)
				{
					this.isPlayerChangeRegistered = true;
					ORK.Game.PlayerHandler.Changed += this.PlayerChanged;
				}

				// With no group leader yet, the inventory subscription waits until PlayerChanged
				// supplies a player.
				if(!this.isInventoryRegistered && ORK.Game.ActiveGroup.Leader != null)
				{
					this.isInventoryRegistered = true;
					ORK.Game.ActiveGroup.Leader.Inventory.Changed += this.notify;
				}
			}

			if(this.updateByVariables && !this.isVariableRegistered)
			{
				this.isVariableRegistered = true;
				Maki.Game.Variables.Changed += this.notify;
			}

			if(this.updateByGroup && !this.isGroupRegistered)
			{
				this.isGroupRegistered = true;
				ORK.Game.ActiveGroup.Changed += this.GroupChanged;
			}
		}

		public virtual void UnregisterChanges()
		{
			if(this.notify != null)
			{
				if(this.isPlayerChangeRegistered)
				{
					this.isPlayerChangeRegistered = false;
					ORK.Game.PlayerHandler.Changed -= this.PlayerChanged;
				}
				if(this.isInventoryRegistered)
				{
					if(ORK.Game.ActiveGroup.Leader != null)
					{
						this.isInventoryRegistered = false;
						ORK.Game.ActiveGroup.Leader.Inventory.Changed -= this.notify;
					}
				}
				if(this.isVariableRegistered)
				{
					this.isVariableRegistered = false;
					Maki.Game.Variables.Changed -= this.notify;
				}
				if(this.isGroupRegistered)
				{
					this.isGroupRegistered = false;
					ORK.Game.ActiveGroup.Changed -= this.GroupChanged;
				}

				this.notify = null;
			}
		}

		public virtual void PlayerChanged(Combatant newPlayer, Combatant oldPlayer)
		{
			if(this.updateByInventory)
			{
				if(this.isInventoryRegistered && oldPlayer != null)
				{
					this.isInventoryRegistered = false;
					oldPlayer.Inventory.Changed -= this.notify;
				}

				if(newPlayer != null)
				{
					this.isInventoryRegistered = true;
					newPlayer.Inventory.Changed += this.notify;
				}
			}
		}

		public virtual void GroupChanged(Group group)
		{
			if(this.updateByGroup)
			{
				this.notify.Invoke();
			}
		}
	}
}
