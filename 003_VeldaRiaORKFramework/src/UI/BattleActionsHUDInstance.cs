using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle actions HUD instance.
	/// </summary>
	public class BattleActionsHUDInstance : HUDInstance
	{
		protected BattleActionsHUDSetting typeSettings;
		protected UIBaseLayout layout;
		
		protected List<BaseAction> tmpActions = new List<BaseAction>();
		protected List<IHUD> hudList = new List<IHUD>();
		
		/// <summary>
		/// Starts true so the first visibility check builds the list before any change event
		/// arrives.
		/// </summary>
		protected bool changed = true;
				
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.BattleActionsHUDInstance"/> class.
		/// </summary>
		/// <param name="settings">Setting.</param>
		/// <param name="typeSettings">Type setting.</param>
		public BattleActionsHUDInstance(HUDSetting settings, BattleActionsHUDSetting typeSettings) : base()
		{
			this.settings = settings;
			this.typeSettings = typeSettings;
			
			this.layout = this.typeSettings.layout.GetLayout();
			
			this.isCalled = true;
			
			// The isRegistered flag in Register and Unregister keeps at most one handler
			// subscribed. A second subscription would rebuild twice per change and leave one
			// handler behind after Unregister.
			this.Register();
		}

		/// <summary>
		/// Gets the cursor over element of the UI.
		/// </summary>
		/// <returns>The cursor over.</returns>
		public override IUIBase GetCursorOver()
		{
			// Returns the first HUD in list order that is under the cursor.
			for(int n = 0; n < this.hudList.Count; n++)
			{
				if(this.hudList[n].IsCursorOver)
				{
					return this.hudList[n];
				}
			}
			return null;
		}
		
		/// <summary>
		/// Creates a new HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="user">User.</param>
		protected virtual IHUD CreateHUD(object user)
		{
			IHUD hud = this.typeSettings.CreateHUD(this.settings) as IHUD;
			if(hud != null)
			{
				hud.Layout = this.layout;
				hud.Init(user, user != null ? this.settings.inputID.GetInputID(user, user) : this.settings.inputID.GetInputID());
				// A HUD created while this instance is open is opened at once. Otherwise Open
				// opens it later.
				if(this.isOpen)
				{
					hud.Open();
				}
			}
			return hud;
		}
		
		/// <summary>
		/// Registers this instance for action changes.
		/// </summary>
		public override void Register()
		{
			if(!this.isRegistered)
			{
				this.isRegistered = true;
				ORK.Battle.Actions.Changed += this.MarkUpdateActions;
			}
		}
		/// <summary>
		/// Unregisters this instance from action changes.
		/// </summary>
		public override void Unregister()
		{
			if(this.isRegistered)
			{
				this.isRegistered = false;
				ORK.Battle.Actions.Changed -= this.MarkUpdateActions;
			}
		}	


		/// <summary>
		/// Marks this HUD for updating the action list.
		/// </summary>
		public virtual void MarkUpdateActions()
		{
			// Only sets a flag. The rebuild waits for the next IsVisible call, so several changes
			// before then cause a single rebuild.
			this.changed = true;
		}
		
		/// <summary>
		/// Updates the actions.
		/// </summary>
		public virtual void UpdateActions()
		{
			this.changed = false;
			
			this.tmpActions.Clear();
			// The limit includes startOffset because the offset entries are dropped afterwards.
			// For example, offset 2 and limit 3 fetch 5 actions and show the last 3. -1 means no
			// limit.
			ORK.Battle.Actions.GetActions(ref this.tmpActions, 
				this.typeSettings.showScheduled,
				this.typeSettings.showCasting, 
				this.typeSettings.showActive,
				this.typeSettings.addSubActions,
				
				this.typeSettings.limitList ? this.typeSettings.startOffset+this.typeSettings.listLimit : -1,
				this.typeSettings.actionCheck.Length != 0 ? this.typeSettings.CheckAction : null, 
				this.typeSettings.CheckUser);
			
			#region build list
			if(this.typeSettings.startOffset > 0)
			{
				// An offset at or beyond the count leaves nothing to show. RemoveRange would throw
				// when the offset exceeds the count.
				if(this.typeSettings.startOffset < this.tmpActions.Count)
				{
					this.tmpActions.RemoveRange(0, this.typeSettings.startOffset);
				}
				else
				{
					this.tmpActions.Clear();
				}
			}

			if(this.typeSettings.invertOrder)
			{
				// Reversing after the offset means the offset always counts from the front of the
				// original order.
				this.tmpActions.Reverse();
			}
			
			this.SetActions(this.tmpActions);
			// Cleared so the reused buffer holds no action references between updates.
			this.tmpActions.Clear();
			#endregion
		}
		/// <summary>
		/// Sets the actions.
		/// </summary>
        /// <param name="list">List.</param>
		public virtual void SetActions(List<BaseAction> list)
		{
			if(list.Count == 0)
			{
				for(int n = 0; n < this.hudList.Count; n++)
				{
					this.hudList[n].SetRemoveAfterClose();
					if(this.isOpen)
					{
						this.hudList[n].Close();
					}
					// n-- keeps the index at 0 while removing, so every HUD is closed and dropped.
					this.hudList.RemoveAt(n--);
				}
			}
			else
			{
				for(int n = 0; n < list.Count; n++)
				{
					IHUD hud = null;
					var add = false;
					// hudList is kept aligned with list by index. Entries before n are already
					// matched, so only later entries are searched. Users are compared by
					// reference.
					for(int n2 = n; n2 < this.hudList.Count; n2++)
					{
						if(this.hudList[n2].User == list[n])
						{
							hud = this.hudList[n2];
							if(this.isOpen && !hud.IsOpen)
							{
								hud.Layout = this.layout;
								hud.Open();
							}
							if(n != n2)
							{
								// A match found further down is moved up to position n.
								this.hudList.RemoveAt(n2);
								add = true;
							}
							break;
						}
					}
					
					if(hud == null)
					{
						hud = this.CreateHUD(list[n]);
						add = true;
					}
					
					if(hud != null)
					{
						if(add)
						{
							this.hudList.Insert(n, hud);
						}
						
						if(hud.User != list[n])
						{
							hud.User = list[n];
						}
						
						// Without a layout, each box offset depends on the previous HUD. Positions
						// must therefore be set in ascending order.
						if(this.layout != null)
						{
							this.layout.Reorder(hud, n);
						}
						else
						{
							this.typeSettings.layout.SetBoxOffset(n, hud, n > 0 ? this.hudList[n-1] : null);
						}
					}
				}
				
				// remove old huds
				if(list.Count < this.hudList.Count)
				{
					// HUDs past the end of the new list have no action left. They are removed from
					// the back.
					for(int n = this.hudList.Count-1; n > list.Count-1; n--)
					{
						this.hudList[n].SetRemoveAfterClose();
						if(this.isOpen)
						{
							this.hudList[n].Close();
						}
						this.hudList.RemoveAt(n);
					}
				}
				
				if(this.layout != null)
				{
					this.layout.ContentChanged();
				}
			}
		}
		
		/// <summary>
		/// True if the HUD is allowed to be visible.
		/// </summary>
		/// <returns>The visible.</returns>
		protected override bool IsVisible()
		{
			// The rebuild runs even if the HUD then turns out not to be visible, so the list is
			// current whenever it shows.
			if(this.changed)
			{
				this.UpdateActions();
			}
			
			return Maki.Game.Running &&
				this.typeSettings.gameState.Check() &&
				this.typeSettings.variableCondition.CheckVariables(this.call);
		}		
		/// <summary>
		/// Open this instance.
		/// </summary>
		protected override void Open()
		{
			for(int n = 0; n < this.hudList.Count; n++)
			{
				this.hudList[n].Layout = this.layout;
				this.hudList[n].Open();
				if(this.layout == null)
				{
					// Offsets are reapplied because opening may reposition the boxes.
					this.typeSettings.layout.SetBoxOffset(n, this.hudList[n], n > 0 ? this.hudList[n-1] : null);
				}
			}
		}
		/// <summary>
		/// Close this instance.
		/// </summary>
		protected override void Close()
		{
			for(int n = 0; n < this.hudList.Count; n++)
			{
				this.hudList[n].SetRemoveAfterClose();
				this.hudList[n].Close();
			}
			this.hudList.Clear();
			this.changed = true;
		}
		
		/// <summary>
		/// Gets the HUD object.
		/// </summary>
		/// <returns>The HUD.</returns>
		public override IUIBase GetHUD()
		{
			return this.hudList.Count > 0 ? this.hudList[0] : null;
		}
		/// <summary>
		/// Gets the HUD objects.
		/// </summary>
		/// <returns>The HUDs.</returns>
		public override List<IUIBase> GetHUDs()
		{
			// Returns a copy, so callers cannot change hudList.
			List<IUIBase> huds = new List<IUIBase>();
			huds.AddRange(this.hudList);
			return huds;
		}
	}
}
