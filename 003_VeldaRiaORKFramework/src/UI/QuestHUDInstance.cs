using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Keeps track and updates the Quest HUD.
	/// </summary>
	public class QuestHUDInstance : HUDInstance
	{
		protected QuestHUDSetting typeSettings;
		
		/// <summary>
		/// The HUD instance.
		/// </summary>
		protected IHUD hud;
		
		/// <summary>
		/// The screenlayout explicit setting.
		/// </summary>
		protected UIBaseLayout layout;
		
		/// <summary>
		/// The has quests flag.
		/// </summary>
		protected bool hasQuests = false;
		
		/// <summary>
		/// Initializes a instance of the QuestHUDInstance.
		/// </summary>
		public QuestHUDInstance(HUDSetting settings, QuestHUDSetting typeSettings)
		{
			this.settings = settings;
			this.typeSettings = typeSettings;
			
			this.layout = this.typeSettings.layout.GetScreen();
			
			this.isCalled = true;
			
			this.hud = this.CreateHUD();
			
			this.Register();
			
			// The first evaluation is done here, since no Changed event may fire before the HUD is
			// first checked.
			this.QuestsChanged();
		}
		
		/// <summary>
		/// Registers all events.
		/// </summary>
		public override void Register()
		{
			if (this.isRegistered == false)
			{
				this.isRegistered = true;
				
				ORK.Game.Quests.Changed += this.QuestsChanged;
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
				
				ORK.Game.Quests.Changed -= this.QuestsChanged;
			}
		}
		
		/// <summary>
		/// Determines whether something has changed about quests.
		/// </summary>
		public virtual void QuestsChanged()
		{
			// Runs on every quest change; IsVisible then reads only the cached flag.
			this.hasQuests = typeSettings.questCondition.Check();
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
				hud.Layout = this.layout;
				hud.Init(null, this.settings.inputID.GetInputID());
				if (this.isOpen)
				{
					hud.Open();
				}
			}
			return hud;
		}
		
		/// <summary>
		/// Checks if the HUD is visible.
		/// </summary>
		/// <returns><c>true</c>, if visible was ised, <c>false</c> otherwise.</returns>
		protected override bool IsVisible()
		{
			if (Maki.Game.Running == true && this.hud != null && this.typeSettings.gameState.Check() == true && 
			    this.typeSettings.variableCondition.CheckVariables(this.call) == true && this.hasQuests == true)
			{
				return true;
			}
			return false;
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
