/*
 * Holds the settings of the timebar HUD. These cover layout, per-group combatant HUD settings for
 * player, ally and enemy, display conditions, and a settings object from the current UI system.
 * SetData loads the values, then CheckUIData rebuilds that object through UISystemChanged when its
 * type doesn't fit the current system, keeping its data. Creation is passed on to that object, and
 * GetHUDFor picks which group's settings apply to a given combatant.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Timebar HUD setting.
	/// This class is here for settings purposes only.
	/// </summary>
	[EditorSettingInfo("Timebar",
		"Displays a timebar with individual HUDs for each combatant, " +
		"moving along the timebar to represent their current timebar value. " +
		"The HUD will only be displayed in running 'Active Time' battles.")]
	public class TimebarHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		#region Settings
		
		#region Layout

		[EditorFoldout("Timebar Settings", "Define the settings for this 'Timebar' HUD.", "")]
		public UILayoutSelection layout = new UILayoutSelection();

		#endregion

		#region Combatant HUDs

		/// <summary>
		/// Settings for player-controlled combatants. Its enabled flag decides whether GetHUDFor
		/// returns them.
		/// </summary>
		[EditorFoldout("Player Combatants",
			"Define if player combatants are displayed and which HUD will be used.", "")]
		[EditorEndFoldout]
		public TimebarCombatantSettings playerCombatants = new TimebarCombatantSettings();

		[EditorFoldout("Ally Combatants",
			"Define if ally combatants are displayed and which HUD will be used.", "")]
		[EditorEndFoldout]
		public TimebarCombatantSettings allyCombatants = new TimebarCombatantSettings();

		[EditorFoldout("Enemy Combatants",
			"Define if enemy combatants are displayed and which HUD will be used.", "")]
		[EditorEndFoldout(2)]
		public TimebarCombatantSettings enemyCombatants = new TimebarCombatantSettings();
		
		#endregion

		#region Conditions

		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new []{"Game State Condition", "Check for defined game state conditions.", ""})]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();
		
		#endregion
		
		#region ORK Framework 3 UI Settings

		/// <summary>
		/// Settings object of the current UI system, rebuilt by UISystemChanged when its type no
		/// longer fits.
		/// </summary>
		public BaseUITimebarHUDSettings settings = Maki.UISystem.settings.Create<BaseUITimebarHUDSettings>();

		#endregion
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="TimebarHUDSetting"/>.
		/// </summary>
		public TimebarHUDSetting()
		{
		}
		
		#endregion
		
		#region Upgrade Data

		public override void SetData(DataObject data)
		{
			// Base loading comes first, so the type check sees the loaded settings object.
			base.SetData(data);
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUITimebarHUDSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}
		
		#endregion
		
		#region IUISystemChanged

		/// <summary>
		/// The UI system has been changed.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The old object's data is read before it is replaced and then written into the new
			// one.
			var newData = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUITimebarHUDSettings>();
			this.settings.SetData(newData);
		}
		
		#endregion
		
		#region HUD Creation
		
		/// <summary>
		/// Creates the hud instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="settings">Settings.</param>
		public override HUDInstance CreateInstance(HUDSetting settings)
		{
			// Instance creation is left to the UI system's settings object.
			return this.settings.CreateInstance(settings, this);
		}

		/// <summary>
		/// Creates the HUD as a game object.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="settings">Settings.</param>
		public override IUIBase CreateHUD(HUDSetting settings)
		{
			return this.settings.CreateHUD(settings);
		}
		
		/// <summary>
		/// Creates the HUD with the specific class.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="parent">Parent.</param>
		public override object CreateHUD(object parent)
		{
			return this.settings.CreateHUD(parent);
		}

		#endregion

		#region Check

		/// <summary>
		/// The combatant must not be null, since it is used without a check. Player control is
		/// tested first, then hostility to the active group's leader, and any other combatant
		/// counts as an ally.
		/// </summary>
		public virtual TimebarCombatantSettings GetHUDFor(Combatant combatant)
		{
			if (combatant.IsPlayerControlled())
			{
				// A disabled player group returns null rather than falling through to the ally
				// settings. For example, a player-controlled combatant gets null when
				// playerCombatants.enabled is false, even if ally combatants are enabled.
				if (this.playerCombatants.enabled)
					return this.playerCombatants;
			}
			else if (combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				if (this.enemyCombatants.enabled)
					return this.enemyCombatants;
			}
			else if (this.allyCombatants.enabled)
				return this.allyCombatants;

			// Reached when the settings of the combatant's matching group are disabled.
			return null;
		}

		#endregion
	}
}
