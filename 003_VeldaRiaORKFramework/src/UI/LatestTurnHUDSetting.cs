/*
 * Stores the settings of a HUD that shows the combatant with the latest turn, and decides which
 * combatants it may show. The UI-specific part lives in settings, an object created by the current
 * UI system. SetData loads the saved values, then CheckUIData replaces that object with one of the
 * current system's type, carrying its data across through UISystemChanged. HUD and instance
 * creation are passed on to settings, while CheckCombatant and CheckFaction filter combatants by
 * group and by status.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Latest Turn HUD setting.
	/// </summary>
	[EditorSettingInfo("Latest Turn",
		"Displays the combatant that has the latest turn until the next combatant's turn comes up. " +
		"The HUD will only be displayed in running battles.")]
	public class LatestTurnHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		#region Settings
		
		#region Drop
		
		/// <summary>
		/// When true, dropping a dragged action on the HUD uses it on the HUD's combatant.
		/// </summary>
		[EditorHelp("Enable Drop", "This HUD will receive drag and drop actions.\n" +
			"Dropping a drag (e.g. an ability or item) will use the action on the combatant " +
			"the HUD belongs to.\n" +
			"'Shortcut' HUD elements don't require this option to be enabled to change " +
			"shortcuts using drag+drop.", "")]
		[EditorFoldout("Latest Turn Settings", "Define the settings for this 'Latest Turn' HUD.", "")]
		public bool enableDrop = false;

		#endregion
		
		#region Layout

		public UILayoutSelection layout = new UILayoutSelection();

		#endregion
		
		#region Displayed Groups

		[EditorHelp("Player", "Members of the active player group will be displayed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Displayed Groups")]
		public bool player = false;

		[EditorHelp("Ally", "Members of ally groups will be displayed.", "")]
		public bool ally = false;

		[EditorHelp("Enemy", "Members of enemy groups will be displayed.", "")]
		public bool enemy = false;

		/// <summary>
		/// When true, the last matching combatant stays shown. When false, the HUD is removed once
		/// a combatant of a non-displayed group takes the turn.
		/// </summary>
		[EditorHelp("Keep Last Match", "Keep the last combatant that matched the " +
			"displayed groups.\nIf disabled, the HUD will be removed when a combatant " +
			"of a non-displayed group gets the turn.", "")]
		[EditorEndFoldout]
		public bool keepLastMatch = true;

		#endregion

		#region Conditions

		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new []{"Game State Condition", "Check for defined game state conditions.", ""})]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorFoldout("Status Conditions", "Check for status conditions and other " +
			"combatant related conditions.", "")]
		[EditorEndFoldout]
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();

		#endregion
		
		#region ORK Framework 3 UI Settings

		/// <summary>
		/// Created at construction from the active UI system. CheckUIData replaces it when its type
		/// doesn't suit the current system.
		/// </summary>
		public BaseUILatestTurnHUDSettings settings = Maki.UISystem.settings.Create<BaseUILatestTurnHUDSettings>();

		#endregion
		
		#endregion
		
		#region Constructors & Destructors

		/// <summary>
		/// Creates a new instance of <see cref="LatestTurnHUDSetting"/>.
		/// </summary>
		public LatestTurnHUDSetting()
		{
		}
		
		#endregion
		
		#region Upgrade Data

		public override void SetData(DataObject data)
		{
			// Base loading runs first, so CheckUIData inspects the settings object as it was
			// loaded.
			base.SetData(data);
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			// Only a type mismatch triggers the rebuild; a matching object is left as it is.
			if (!Maki.UISystem.settings.CheckType<BaseUILatestTurnHUDSettings>(this.settings))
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
			// Reads the data out of the old object before replacing it, so its values carry into
			// the new object of the current system's type.
			var newData = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUILatestTurnHUDSettings>();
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
			// Creation is passed on to settings, so each UI system builds its own instance.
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
		/// Returns false for null. Otherwise the group's faction must belong to a displayed group
		/// and statusConditions must pass, checked in that order.
		/// </summary>
		public bool CheckCombatant(Combatant combatant)
		{
			return combatant != null && CheckFaction(combatant.Group.Faction)
			                         && statusConditions.Check(combatant);
		}

		public bool CheckFaction(FactionSetting faction)
		{
			// The active player group's faction picks the player flag. A faction hostile to it
			// picks enemy, and any other faction falls through to ally, for example a third
			// faction that isn't hostile to the player group.
			if (faction == ORK.Game.ActiveGroup.Faction)
				return this.player;

			if (ORK.Game.Faction.IsEnemy(faction, ORK.Game.ActiveGroup.Faction))
				return this.enemy;

			return this.ally;
		}

		#endregion
	}
}
