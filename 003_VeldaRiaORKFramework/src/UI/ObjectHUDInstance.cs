using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Tracks the object HUD.
	/// </summary>
	public class ObjectHUDInstance : HUDInstance
	{
		protected ObjectHUDSetting typeSettings;
		
		/// <summary>
		/// The HUD instance.
		/// </summary>
		protected IHUD hud;
		
		/// <summary>
		/// The user gameobject.
		/// </summary>
		protected GameObject user;
		
		/// <summary>
		/// Initializes a instance of the ObjectHUDInstance.
		/// </summary>
		public ObjectHUDInstance(HUDSetting settings, ObjectHUDSetting typeSettings)
		{
			this.settings = settings;
			this.typeSettings = typeSettings;
			
			this.isCalled = true;
			
			// Unlike the other panels, the HUD is created up front, so SetUser and Open can use it.
			this.hud = this.CreateHUD();
			
			this.Register();
		}
		
		/// <summary>
		/// Gets the HUD if it is open and the cursor is over the HUD.
		/// </summary>
		/// <returns>The cursor over.</returns>
		public override IUIBase GetCursorOver()
		{
			if (this.hud != null && this.hud.IsCursorOver)
			{
				return this.hud;
			}
			return null;
		}
		
		/// <summary>
		/// Initializes the hud.
		/// </summary>
		/// <returns>The HUD.</returns>
		protected virtual IHUD CreateHUD()
		{
			var hud = this.typeSettings.CreateHUD(this.settings) as IHUD;
			if (hud != null)
			{
				hud.Init(null, this.settings.inputID.GetInputID());
				if (this.isOpen)
				{
					hud.Open();
				}
			}
			return hud;
		}
		
		/// <summary>
		/// Gets if this instance is used by the given User.
		/// </summary>
		/// <returns><c>true</c>, if this instance is used by the given User, <c>false</c> otherwise.</returns>
		/// <param name="check">The check for the user.</param>
		public override bool IsUser(object check)
		{
			// Reference equality: only the exact GameObject set through SetUser counts as the
			// user.
			return (this.user == check);
		}
		
		/// <summary>
		/// Changes the users.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="changeType">The type of the change.</param>
		public override void ChangeUsers(object user, ListChangeType changeType)
		{
			if (user is GameObject)
			{
				// Remove clears the user no matter which GameObject is passed, since this instance
				// holds only one user.
				if (ListChangeType.Remove == changeType)
				{
					this.SetUser(null);
				}
				else if (changeType == ListChangeType.Add ||
				         ListChangeType.Set == changeType)
				{
					this.SetUser((GameObject)user);
				}
			}
		}
		
		/// <summary>
		/// Changes the users.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="changeType">The type of the change.</param>
		public override void ChangeUsers(List<object> list, ListChangeType changeType)
		{
			// Only the first GameObject in the list is used; the rest are ignored and a list
			// without one changes nothing.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] is GameObject)
				{
					this.ChangeUsers(list[i], changeType);
					return;
				}
			}
		}
		
		/// <summary>
		/// Sets the user.
		/// </summary>
		/// <param name="gameObject">The user gameobject.</param>
		public virtual void SetUser(GameObject gameObject)
		{
			// Skipping an unchanged user avoids re-resolving the child object and resetting the
			// offset every call.
			if (this.user != gameObject)
			{
				this.user = gameObject;
				if (this.hud == null)
				{
					return;
				}
				this.hud.User = this.user;
				if (this.user != null)
				{
					// The offset and anchor follow the user; with no user they reset to zero and
					// null so the HUD is not pinned to a stale object.
					this.hud.ScreenOffset = this.typeSettings.offset;
					this.hud.AtGameObject = this.typeSettings.childObject.GetChild(this.user);
				}
				else
				{
					this.hud.ScreenOffset = Vector2.zero;
					this.hud.AtGameObject = null;
				}
			}
		}
		
		/// <summary>
		/// Checks the player in range status.
		/// </summary>
		/// <returns><c>true</c>, if player range status was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckPlayerRangeStatus()
		{
			// Starts true so the check passes whenever range limiting is off.
			var result = true;
			if (this.typeSettings.useRangeLimit == true)
			{
				if (this.user != null)
				{
					if (this.typeSettings.rangeToCamera == true)
					{
						// Without a camera or a group leader the range cannot be measured, so the
						// HUD counts as out of range.
						if (Maki.Game.Camera != null)
						{
							// CheckInRangeStatus writes its answer into result; invertRange flips
							// it to show the HUD only when far away.
							this.typeSettings.rangeLimit.CheckInRangeStatus(this.user.transform.position, Maki.Game.Camera.transform.position, this.typeSettings.invertRange, ref result);
						}
						else
						{
							result = false;
						}
					}
					else if (ORK.Game.ActiveGroup.Leader != null && ORK.Game.ActiveGroup.Leader.GameObject != null)
					{
						this.typeSettings.rangeLimit.CheckInRangeStatus(this.user.transform.position, ORK.Game.ActiveGroup.Leader.GameObject, this.typeSettings.invertRange, ref result);
					}
					else
					{
						result = false;
					}
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Checks if the HUD is visible.
		/// </summary>
		/// <returns><c>true</c>, if visible was ised, <c>false</c> otherwise.</returns>
		protected override bool IsVisible()
		{
			// All conditions must hold; the cursor and range checks run last and only once the
			// cheaper checks pass.
			return (Maki.Game.Running == true && this.hud != null &&
			        this.user != null && this.typeSettings.gameState.Check() == true &&
			        this.typeSettings.variableCondition.CheckVariables(this.call) == true &&
			        this.IsCursorOver() == true && this.CheckPlayerRangeStatus() == true);
		}
		
		/// <summary>
		/// Determines whether the cursor is over the specified user and cursor states.
		/// </summary>
		/// <returns><c>true</c> if the cursor is over the specified user and cursor states; otherwise, <c>false</c>.</returns>
		public virtual bool IsCursorOver()
		{
			if (this.typeSettings.cursorOver == true)
			{
				if (this.typeSettings.cursorOverReverse == true)
				{
					// Reverse mode shows the HUD while the cursor is not on the user: no cursor
					// target, cursor over blocking UI, or a different root object.
					return (this.user != null && 
					        (Maki.UI.CursorTransform == null || (this.typeSettings.cursorOverUIBlocks && Maki.UI.IsCursorOver == true) ||
					         this.user.transform.root != Maki.UI.CursorTransform.root));
				}
				else
				{
					// With cursorOverHUD the HUD stays shown while the cursor is on the HUD
					// itself, not only on the user.
					var overHUD = (this.typeSettings.cursorOverHUD == true && Maki.UI.CursorOverBox != null && Maki.UI.CursorOverBox == this.hud);
					// Blocking UI under the cursor hides the HUD unless that UI is this HUD; hits
					// are compared by transform root, so any child of the user counts.
					return (this.user != null && Maki.UI.CursorTransform != null && 
					        ((this.typeSettings.cursorOverUIBlocks && Maki.UI.IsCursorOver == true) == false || overHUD == true) && 
					        (overHUD || this.user.transform.root == Maki.UI.CursorTransform.root));
				}
			}
			// With cursor checks off the HUD is never hidden by the cursor.
			return true;
		}
		
		/// <summary>
		/// Opens the HUD.
		/// </summary>
		protected override void Open()
		{
			// Offset and anchor are reapplied on open, as the child object under the user may have
			// changed while closed.
			if (this.hud != null)
			{
				if (this.user != null)
				{
					this.hud.ScreenOffset = this.typeSettings.offset;
					this.hud.AtGameObject = this.typeSettings.childObject.GetChild(this.user);
				}
				else
				{
					this.hud.ScreenOffset = Vector2.zero;
					this.hud.AtGameObject = null;
				}
				this.hud.Open();
			}
		}
		
		/// <summary>
		/// Closes the HUD.
		/// </summary>
		protected override void Close()
		{
			if (this.hud != null)
			{
				this.hud.Close();
			}
		}
		
		/// <summary>
		/// Sets the remove after close flag and closes the HUD.
		/// </summary>
		public virtual void Remove()
		{
			if (this.hud != null)
			{
				// Flags the HUD to be destroyed once its close finishes, instead of only hiding
				// it.
				this.hud.SetRemoveAfterClose();
				this.hud.Close();
			}
		}
		
		/// <summary>
		/// Gets the HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		public override IUIBase GetHUD()
		{
			return this.hud;
		}
	}
}
