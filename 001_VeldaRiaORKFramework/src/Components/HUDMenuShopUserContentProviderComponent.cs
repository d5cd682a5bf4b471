/*
 * Supplies a combatant to HUD content without a parent provider. It uses the user of an open menu
 * screen, otherwise that of an open shop, otherwise the active group's leader, and tries each
 * source only when the settings enable it. Start registers for the menu, shop and player events
 * that match those settings and sets the user once. Each event then marks an update, which Update
 * runs in a later frame while the object is active in the hierarchy, or which runs at once when it
 * is not. Settings are kept in serialize_setting through Unity's serialization callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Menu Shop User (Content Provider)")]
	public class HUDMenuShopUserContentProviderComponent : HUDContentProviderComponent, ISerializationCallbackReceiver
	{
		/// <summary>Settings for getting a combatant of an open menu screen or shop.</summary>
		public class Settings : BaseData
		{
			[Makinom.EditorLabel("Requires no other HUD content provider and can be used on it's own.")]
			[Makinom.EditorHelp("Use Menu Screen User", "Use the user of a currently open menu screen.")]
			public bool useMenuScreenUser = true;
			[Makinom.EditorHelp("Use Shop User", "Use the user of a currently open shop.\nWhen also using a menu screen user, the menu screen user will take priority (if one is found).")]
			public bool useShopUser = true;
			[Makinom.EditorHelp("Use Player", "Use the player in case no menu screen or shop user was found.")]
			public bool usePlayer = true;

			public virtual Combatant GetCombatant()
			{
				// Example: with an open menu that gives no user and an open shop that has one, the
				// shop user is returned. With all three options off, null is returned.
				Combatant user = null;
				if (this.useMenuScreenUser)
				{
					user = ORK.Menu.GetMenuUser();
				}
				if (user == null && this.useShopUser)
				{
					user = ORK.Menu.GetShopUser();
				}
				if (user == null && this.usePlayer)
				{
					user = ORK.Game.ActiveGroup.Leader;
				}
				return user;
			}
		}


		/* serialization */

		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting = null;
		
		
		/* public members */

		[NonSerialized]
		public HUDMenuShopUserContentProviderComponent.Settings settings = new HUDMenuShopUserContentProviderComponent.Settings();


		/* protected members */

		protected bool isRegistered = false;
		/// <summary>
		/// Set by MarkUpdateContent and cleared by Update, so several events within one frame lead
		/// to a single content update.
		/// </summary>
		protected bool markUpdateContent = false;
		

		/* implementation */

		protected override void Start()
		{
			base.Start();
			this.Register();
			this.UpdateContent();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.Unregister();
		}

		public virtual void MarkUpdateContent()
		{
			// An inactive object receives no Update calls, so in that case the content is updated
			// immediately instead of through the flag.
			if (this.gameObject.activeInHierarchy)
			{
				this.markUpdateContent = true;
			}
			else
			{
				this.UpdateContent();
			}
		}

		protected virtual void Update()
		{
			if (this.markUpdateContent)
			{
				this.markUpdateContent = false;
				this.UpdateContent();
			}
		}

		public virtual void UpdateContent()
		{
			var user = this.settings.GetCombatant();
			// When no combatant is found Init is not called, so nothing is changed.
			if (user != null)
			{
				this.Init(user, user.InputID);
			}
		}

		protected virtual void PlayerChanged(Combatant newPlayer, Combatant oldPlayer)
		{
			this.MarkUpdateContent();
		}


		/* public members */

#region Registration

		public virtual void Register()
		{
			// The flag keeps the handlers from being added twice when Register is called
			// repeatedly.
			if (!this.isRegistered)
			{
				if (this.settings.useMenuScreenUser)
				{
					ORK.Menu.MenuOpened += this.MarkUpdateContent;
					ORK.Menu.MenuClosed += this.MarkUpdateContent;
				}
				if (this.settings.useShopUser)
				{
					ORK.Menu.ShopOpened += this.MarkUpdateContent;
					ORK.Menu.ShopClosed += this.MarkUpdateContent;
				}
				if (this.settings.usePlayer)
				{
					ORK.Game.PlayerHandler.Changed += this.PlayerChanged;
					ORK.Game.PlayerHandler.GroupChanged += this.MarkUpdateContent;
				}
				this.isRegistered = true;
			}
		}

		public virtual void Unregister()
		{
			if (this.isRegistered)
			{
				if (this.settings.useMenuScreenUser)
				{
					ORK.Menu.MenuOpened -= this.MarkUpdateContent;
					ORK.Menu.MenuClosed -= this.MarkUpdateContent;
				}
				if (this.settings.useShopUser)
				{
					ORK.Menu.ShopOpened -= this.MarkUpdateContent;
					ORK.Menu.ShopClosed -= this.MarkUpdateContent;
				}
				if (this.settings.usePlayer)
				{
					ORK.Game.PlayerHandler.Changed -= this.PlayerChanged;
					ORK.Game.PlayerHandler.GroupChanged -= this.MarkUpdateContent;
				}
				this.isRegistered = false;
			}
		}

#endregion


#region Serialization

		/// <summary>Only used for serialization.</summary>
		public virtual void OnBeforeSerialize()
		{
			// The settings are written into a component data file under the key settings before
			// Unity serializes the component.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}

		/// <summary>Only used for serialization.</summary>
		public virtual void OnAfterDeserialize()
		{
			// After loading, the stored data is applied to the settings and the field is released.
			// When it is null, the default settings remain.
			if (this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				this.serialize_setting = null;
			}
		}

#endregion
	}
}
