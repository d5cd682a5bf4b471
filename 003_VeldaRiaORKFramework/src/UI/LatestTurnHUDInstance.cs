using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Keeps track and updates the LatestTurn HUD.
	/// </summary>
	public class LatestTurnHUDInstance : HUDInstance, IHUDDrop
	{
		/// <summary>
		/// Per-type settings; the base class keeps the general HUD settings in this.settings.
		/// </summary>
		protected LatestTurnHUDSetting typeSettings;
		
		/// <summary>
		/// The latest turn combatant.
		/// </summary>
		protected Combatant combatant;
		/// <summary>
		/// The HUD instance.
		/// </summary>
		protected IHUD hud;
		
		/// <summary>
		/// The screenlayout explicit setting.
		/// </summary>
		protected UIBaseLayout layout;
		
		/// <summary>
		/// Initializes a instance of the LatestTurnHUDInstance.
		/// </summary>
		public LatestTurnHUDInstance(HUDSetting settings, LatestTurnHUDSetting typeSettings)
		{
			this.settings = settings;
			this.typeSettings = typeSettings;
			
			// The screen layout is resolved once here and reapplied on every Open and HUD
			// creation.
			layout = this.typeSettings.layout.GetScreen();
			
			this.isCalled = true;
			
			// Registering last means no battle event can reach this instance before typeSettings
			// and layout are set.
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
			// The HUD is only created lazily on the first matching latest turn, so hud stays null
			// until then.
			var hud = this.typeSettings.CreateHUD(this.settings) as IHUD;
			if (hud != null)
			{
				hud.Layout = this.layout;
				hud.Init(null, this.settings.inputID.GetInputID());
				// A HUD created while this instance is already open has to be opened here, because
				// Open only ran before it existed.
				if (this.isOpen)
				{
					hud.Open();
				}
			}
			return hud;
		}
		
		/// <summary>
		/// Registers all events.
		/// </summary>
		public override void Register()
		{
			if (this.isRegistered == false)
			{
				this.isRegistered = true;
				
				ORK.Battle.BattleStarted += this.BattleStarted;
				ORK.Battle.LatestTurn += this.UpdateLatestTurn;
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
				ORK.Battle.LatestTurn -= this.UpdateLatestTurn;
			}
		}
		
		/// <summary>
		/// Called when the battle started.
		/// </summary>
		public virtual void BattleStarted()
		{
			// A new battle drops the previous panel, so the last acting combatant of an earlier
			// battle is not shown.
			if (this.hud != null)
			{
				this.hud.Close();
				this.hud = null;
			}
		}
		
		/// <summary>
		/// Updates the latest turn combatant.
		/// </summary>
		/// <param name="combatant">The new combatant.</param>
		public virtual void UpdateLatestTurn(Combatant combatant)
		{
			// Cleared first so a non-matching combatant stops the tint in TickVisible even when
			// keepLastMatch keeps the HUD.
			this.combatant = null;
			
			if (this.typeSettings.CheckCombatant(combatant))
			{
				if (this.hud == null)
				{
					this.hud = this.CreateHUD();
				}
				// If CreateHUD returned null this line throws, so the settings must produce an
				// IHUD.
				this.hud.User = combatant;
				this.combatant = combatant;
			}
			else if (this.typeSettings.keepLastMatch == false)
			{
				if (this.hud != null)
				{
					// Close is only called while open; the HUD is dropped either way and recreated
					// on the next match.
					if (this.isOpen)
					{
						this.hud.Close();
					}
					this.hud = null;
				}
			}
		}
		
		/// <summary>
		/// Called when something has been dropped on a HUD.
		/// </summary>
		/// <returns><c>true</c>, if the process is completed, <c>false</c> otherwise.</returns>
		/// <param name="origin">The origin HUD.</param>
		/// <param name="drag">The drag information.</param>
		public virtual bool DropReceived(IHUD origin, DragInfo drag)
		{
			// Only drops on this instance's own HUD are handled; the dropped item goes to the
			// shown combatant.
			if (this.hud == origin && this.typeSettings.enableDrop == true && drag.Origin != null)
			{
				return drag.Origin.DroppedOnObject(this.hud.User, drag);
			}
			return false;
		}
		
		/// <summary>
		/// Checks if the HUD is visible.
		/// </summary>
		/// <returns><c>true</c>, if visible was ised, <c>false</c> otherwise.</returns>
		protected override bool IsVisible()
		{
			// Visible only during a running battle, so the panel hides between battles even while
			// hud is kept.
			if (this.hud != null && 
			    Maki.Game.Running == true && ORK.Battle.IsBattleRunning() == true && 
			    this.typeSettings.gameState.Check() == true && this.typeSettings.variableCondition.CheckVariables(this.call) == true)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Updates the color each tick, if the HUD is visible and the latest turn combatant exists.
		/// </summary>
		protected override void TickVisible()
		{
			if (this.hud != null && this.combatant != null)
			{
				// The cast assumes the created HUD implements IColorFadeable; otherwise hudcolor
				// is null and the assignment throws.
				var hudcolor = this.hud as IColorFadeable;
				hudcolor.TintColor = this.combatant.UI.Color;
			}
		}
		
		/// <summary>
		/// Opens the HUD.
		/// </summary>
		protected override void Open()
		{
			if (this.hud != null)
			{
				this.hud.Layout = this.layout;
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
		/// Gets the HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		public override IUIBase GetHUD()
		{
			return this.hud;
		}
	}
}
