/*
 * Drives an active-time battle timebar made of one main bar HUD, built in the constructor, plus
 * one small HUD per non-passive combatant, held in hudList. The battle events hooked in Register
 * add combatant HUDs when a battle starts or a combatant joins, and remove them when one leaves or
 * the battle ends. Each UpdateHUD event moves every combatant HUD to its spot along the bar. Those
 * spots come from the main HUD cast to ITimebarPositions. Open and Close act on the main bar and
 * every combatant HUD together, while TickVisible tints only the combatant HUDs.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Tracks the timebar HUD.
	/// </summary>
	public class TimebarHUDInstance : HUDInstance
	{
		protected TimebarHUDSetting typeSettings;
		
		/// <summary>
		/// The HUD instance.
		/// </summary>
		protected IHUD hud;
		
		/// <summary>
		/// The timebar.
		/// </summary>
		protected ITimebarPositions timebar;
		
		/// <summary>
		/// The screenlayout explicit setting.
		/// </summary>
		protected UIBaseLayout layout;
		
		/// <summary>
		/// The combatant hud list.
		/// </summary>
		protected List<IHUD> hudList = new List<IHUD>();
		
		/// <summary>
		/// Initializes a instance of the TimebarHUDInstance.
		/// </summary>
		public TimebarHUDInstance(HUDSetting settings, TimebarHUDSetting typeSettings)
		{
			this.settings = settings;
			this.typeSettings = typeSettings;
			
			this.layout = this.typeSettings.layout.GetScreen();
			
			this.isCalled = true;
			
			// The main bar is built before Register hooks any battle event, so timebar is already
			// set when the first combatant HUD needs a position.
			this.hud = this.CreateHUD();
			
			this.Register();
		}
		
		/// <summary>
		/// Gets the HUD if it is open and the cursor is over the HUD.
		/// </summary>
		/// <returns>The cursor over.</returns>
		public override IUIBase GetCursorOver()
		{
			// Combatant HUDs are checked before the main bar, so a marker drawn over the bar is
			// returned when the cursor is over both.
			for (int i = 0; i < this.hudList.Count; i++)
			{
				if (this.hudList[i].IsCursorOver == true)
				{
					return this.hudList[i];
				}
			}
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
				hud.Layout = this.layout;
				hud.Init(null, this.settings.inputID.GetInputID());
				if (this.isOpen)
				{
					hud.Open();
				}
				// If the created HUD does not implement ITimebarPositions, timebar is null and
				// SetTimebarPosition leaves every combatant HUD where it is.
				this.timebar = hud as ITimebarPositions;
			}
			return hud;
		}
		
		/// <summary>
		/// Creates a subwindow HUD for the given combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		protected virtual void CreateCombatantHUD(Combatant combatant)
		{
			// A null or passive combatant gets no marker, and neither does one whose HUD setting
			// is missing or disabled or has no stored asset.
			if (combatant != null && combatant.IsPassive == false)
			{
				var hudsetting = this.typeSettings.GetHUDFor(combatant);
				if (hudsetting != null && hudsetting.enabled == true && hudsetting.hud.StoredAsset != null)
				{
					var hud = hudsetting.hud.StoredAsset.Settings.settings.CreateHUD(hudsetting.hud.StoredAsset.Settings) as IHUD;
					if (hud != null)
					{
						hud.BaseOffset = hudsetting.offset;
						// The combatant becomes the HUD's User, which SetTimebarPosition,
						// RemoveCombatant and TickVisible read back later.
						hud.Init(combatant, this.settings.inputID.GetInputID(combatant, combatant));
						if (this.isOpen)
						{
							hud.Open();
							// Only an open instance places the marker at once; otherwise its
							// position is first set by the next UpdateTimebar call.
							this.SetTimebarPosition(hud);
						}
						// The HUD is kept even while closed, so a later Open can show it together
						// with the main bar.
						this.hudList.Add(hud);
					}
				}
			}
		}
		
		/// <summary>
		/// Sets the timebar position.
		/// </summary>
		/// <param name="hud">The HUD.</param>
		protected virtual void SetTimebarPosition(IHUD hud)
		{
			if (hud != null && this.timebar != null)
			{
				var combatant = hud.User as Combatant;
				if (combatant != null)
				{
					var position = Vector2.zero;
					// With cast time shown, a casting combatant moves from the empty cast spot
					// toward the full cast spot. For example, at CastTime 1.5 of CastTimeMax 3,
					// the marker is midway if GetPercent yields 0.5 for that case.
					if (this.timebar.UseCastTime == true)
					{
						if (combatant.Actions.IsCasting == true)
						{
							position = Vector2.Lerp(this.timebar.EmptyCastPosition, this.timebar.FullCastPosition, 
							                        ValueHelper.GetPercent(combatant.Actions.CastTime, 0, combatant.Actions.CastTimeMax));
						}
						else if (combatant.Actions.ActionState != CombatantActionState.Available && combatant.Status.IsDead == false)
						{
							// A living combatant that is not casting but is not Available either
							// sits at the full cast spot; dead or available combatants fall
							// through to the action bar value.
							position = this.timebar.FullCastPosition;
						}
						else
						{
							this.GetTimebarPosition(combatant, ref position);
						}
					}
					else
					{
						this.GetTimebarPosition(combatant, ref position);
					}
					hud.ScreenOffset = position;
					// The offset just computed is applied relative to the main bar's upper-left
					// corner, so all markers follow the bar when it moves.
					hud.SetRelativeTo(this.hud, TextAnchor.UpperLeft);
				}
			}
		}
		
		/// <summary>
		/// Gets the timebar position.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="position">Reference to the position.</param>
		protected virtual void GetTimebarPosition(Combatant combatant, ref Vector2 position)
		{
			// With both borders on, the bar is split into three segments at the menu and action
			// borders, and their order depends on which border is lower. For example, with menu
			// border 40 and action border 60, an ActionBar of 20 takes the first segment and gets
			// GetPercent(20, 0, 40) between the empty spot and the menu border spot.
			if (this.timebar != null && this.timebar.UseMenuBorder == true && this.timebar.UseActionBorder == true)
			{
				
				if (ORK.Battle.System.settings.TimebarMenuBorder < ORK.Battle.System.settings.TimebarActionBorder)
				{
					if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarMenuBorder)
					{							
						position = Vector2.Lerp(this.timebar.EmptyTimebarPosition, this.timebar.MenuBorderPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar, 0, ORK.Battle.System.settings.TimebarMenuBorder));
					}
					else if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarActionBorder)
					{
						position = Vector2.Lerp(this.timebar.MenuBorderPosition, this.timebar.ActionBorderPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarMenuBorder, ORK.Battle.System.settings.TimebarMenuBorder, ORK.Battle.System.settings.TimebarActionBorder));
					}
					else
					{
						position = Vector2.Lerp(this.timebar.ActionBorderPosition, this.timebar.MaxTimebarPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarActionBorder, ORK.Battle.System.settings.TimebarActionBorder, ORK.Battle.System.settings.TimebarMax));
					}
				}
				else
				{
					// This is the same three-segment split with the action border first. If the
					// two borders are equal, the middle test can never pass, so values at or above
					// them go straight to the last segment.
					if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarActionBorder)
					{							
						position = Vector2.Lerp(this.timebar.EmptyTimebarPosition, this.timebar.ActionBorderPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar, 0, ORK.Battle.System.settings.TimebarActionBorder));
					}
					else if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarMenuBorder)
					{
						position = Vector2.Lerp(this.timebar.ActionBorderPosition, this.timebar.MenuBorderPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarActionBorder, ORK.Battle.System.settings.TimebarActionBorder, ORK.Battle.System.settings.TimebarMenuBorder));
					}
					else
					{
						position = Vector2.Lerp(this.timebar.MenuBorderPosition, this.timebar.MaxTimebarPosition, 
						                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarMenuBorder, ORK.Battle.System.settings.TimebarMenuBorder, ORK.Battle.System.settings.TimebarMax));
					}
				}
			}
			else if (this.timebar.UseMenuBorder == true)
			{
				// With only the menu border, the bar has two segments: empty to menu border, then
				// menu border to max.
				if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarMenuBorder)
				{							
					position = Vector2.Lerp(this.timebar.EmptyTimebarPosition, this.timebar.MenuBorderPosition, 
					                        ValueHelper.GetPercent(combatant.Battle.ActionBar, 0, ORK.Battle.System.settings.TimebarMenuBorder));
				}
				else
				{
					position = Vector2.Lerp(this.timebar.MenuBorderPosition, this.timebar.MaxTimebarPosition, 
					                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarMenuBorder, 
					                        ORK.Battle.System.settings.TimebarMenuBorder, ORK.Battle.System.settings.TimebarMax));
				}
			}
			else if (this.timebar.UseActionBorder == true)
			{
				// With only the action border, the bar splits the same way at that border.
				if (combatant.Battle.ActionBar < ORK.Battle.System.settings.TimebarActionBorder)
				{							
					position = Vector2.Lerp(this.timebar.EmptyTimebarPosition, this.timebar.ActionBorderPosition, 
					                        ValueHelper.GetPercent(combatant.Battle.ActionBar, 0, ORK.Battle.System.settings.TimebarActionBorder));
				}
				else
				{
					position = Vector2.Lerp(this.timebar.ActionBorderPosition, this.timebar.MaxTimebarPosition, 
					                        ValueHelper.GetPercent(combatant.Battle.ActionBar - ORK.Battle.System.settings.TimebarActionBorder, 
					                        ORK.Battle.System.settings.TimebarActionBorder, ORK.Battle.System.settings.TimebarMax));
				}
			}
			else
			{
				// With no borders, the marker moves straight from the empty spot to the max spot
				// over the range 0 to TimebarMax.
				position = Vector2.Lerp(this.timebar.EmptyTimebarPosition, this.timebar.MaxTimebarPosition, 
				                        ValueHelper.GetPercent(combatant.Battle.ActionBar, 0, ORK.Battle.System.settings.TimebarMax));
			}
		}
		
		/// <summary>
		/// Registers all events.
		/// </summary>
		public override void Register()
		{
			// The flag stops a second Register from adding every handler again, which would run
			// each event twice and create duplicate combatant HUDs.
			if (this.isRegistered == false)
			{
				this.isRegistered = true;
				
				ORK.Battle.BattleStarted += this.BattleStarted;
				ORK.Battle.SystemChanged += this.SystemChanged;
				ORK.Battle.BattleEnded += this.BattleEnded;
				ORK.Battle.CombatantJoined += this.AddCombatant;
				ORK.Battle.CombatantRemoved += this.RemoveCombatant;
				// UpdateHUD is what moves the markers; without it they stay where
				// CreateCombatantHUD first put them.
				ORK.Battle.UpdateHUD += this.UpdateTimebar;
			}
		}
		
		/// <summary>
		/// Unregisters all events.
		/// </summary>
		public override void Unregister()
		{
			if (this.isRegistered == true)
			{
				this.isRegistered = false;
				
				ORK.Battle.BattleStarted -= this.BattleStarted;
				ORK.Battle.SystemChanged -= this.SystemChanged;
				ORK.Battle.BattleEnded -= this.BattleEnded;
				ORK.Battle.CombatantJoined -= this.AddCombatant;
				ORK.Battle.CombatantRemoved -= this.RemoveCombatant;
				ORK.Battle.UpdateHUD -= this.UpdateTimebar;
			}
		}
		
		/// <summary>
		/// Called when battle started.
		/// </summary>
		public virtual void BattleStarted()
		{
			// Markers are only made in active-time battles, one for each non-null combatant that
			// GetInBattle returns.
			if (ORK.Battle.IsActiveTime() == true)
			{
				var combatants = ORK.Game.Combatants.GetInBattle();
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						this.CreateCombatantHUD(combatants[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Called when the battle system has changed.
		/// </summary>
		public virtual void SystemChanged()
		{
			// Switching to active time builds markers for combatants already in battle, and
			// switching away tears them down the same way a battle end does.
			if (ORK.Battle.IsActiveTime() == true)
			{
				this.BattleStarted();
			}
			else
			{
				this.BattleEnded();
			}
		}
		
		/// <summary>
		/// Called when battle has ended.
		/// </summary>
		public virtual void BattleEnded()
		{
			// The main bar is closed only if this instance is open, but every combatant HUD is
			// flagged for removal and closed, and the list is then emptied.
			if (this.isOpen == true)
			{
				if (this.hud != null)
				{
					this.hud.Close();
				}
			}
			for (int i = 0; i < this.hudList.Count; i++)
			{
				this.hudList[i].SetRemoveAfterClose();
				this.hudList[i].Close();
			}
			this.hudList.Clear();
		}
		
		/// <summary>
		/// Updates the timebar.
		/// </summary>
		public virtual void UpdateTimebar()
		{
			// This runs on every UpdateHUD event, whether or not the instance is open.
			for (int i = 0; i < this.hudList.Count; i++)
			{
				this.SetTimebarPosition(this.hudList[i]);
			}
		}
		
		/// <summary>
		/// Adds a combatant.
		/// </summary>
		/// <param name="combatant">The combatant to add.</param>
		public virtual void AddCombatant(Combatant combatant)
		{
			if (ORK.Battle.IsActiveTime() == true)
			{
				this.CreateCombatantHUD(combatant);
			}
		}
		
		/// <summary>
		/// Removes the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void RemoveCombatant(Combatant combatant)
		{
			// Outside active time nothing is removed. The break stops after the first HUD whose
			// User matches, which also keeps the index loop valid after RemoveAt.
			if (ORK.Battle.IsActiveTime() == true)
			{
				for (int i = 0; i < this.hudList.Count; i++)
				{
					if (this.hudList[i].User == combatant)
					{
						this.hudList[i].SetRemoveAfterClose();
						this.hudList[i].Close();
						this.hudList.RemoveAt(i);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Checks if the HUD is visible.
		/// </summary>
		/// <returns><c>true</c>, if visible was ised, <c>false</c> otherwise.</returns>
		protected override bool IsVisible()
		{
			// The bar shows only when the game is running, the battle is both active-time and
			// running, and both conditions pass.
			return (this.hud != null && Maki.Game.Running == true && 
			        ORK.Battle.IsActiveTime() == true && ORK.Battle.IsBattleRunning() == true && 
			        this.typeSettings.gameState.Check() == true && this.typeSettings.variableCondition.CheckVariables(this.call) == true);
		}
		
		/// <summary>
		/// Updates the color each tick, if the HUD is visible and the target combatant exists.
		/// </summary>
		protected override void TickVisible()
		{
			// Each marker takes its combatant's UI colour every visible tick; the main bar is
			// never tinted here.
			for (int i = 0; i < this.hudList.Count; i++)
			{
				var combatant = this.hudList[i].User as Combatant;
				if (combatant != null)
				{
					var hudcolor = this.hudList[i] as IColorFadeable;
					hudcolor.TintColor = combatant.UI.Color;
				}
			}
		}
		
		/// <summary>
		/// Opens the HUD.
		/// </summary>
		protected override void Open()
		{
			if (this.hud != null)
			{
				// The layout is set again before every open, matching what CreateHUD does.
				this.hud.Layout = this.layout;
				this.hud.Open();
			}
			for (int i = 0; i < this.hudList.Count; i++)
			{
				this.hudList[i].Open();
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
			for (int i = 0; i < this.hudList.Count; i++)
			{
				this.hudList[i].Close();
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
		
		/// <summary>
		/// Gets all HUDs.
		/// </summary>
		/// <returns>The HUDs.</returns>
		public override List<IUIBase> GetHUDs()
		{
			var list = new List<IUIBase>();
			
			// The main bar comes first, followed by the combatant HUDs in the order they joined;
			// it is added even if CreateHUD returned null.
			list.Add(this.hud);
			list.AddRange(this.hudList);
			
			return list;
		}
	}
}
