/*
 * Holds the editor options for a HUD drawn at a combatant's game object. The options cover
 * displayed groups, cursor-over rules, the child object and offset used for positioning, display
 * range, limited-time display, and targeting and status requirements. UI-specific work is
 * delegated to a settings object created through Maki.UISystem.settings, and CheckUIData replaces
 * that object through UISystemChanged when its type does not fit the current UI system. SetData
 * also moves range data and child-object data from older entries into the nested settings.
 * UseAutoCreate is fixed to false. Filtering is split in two: CheckFaction maps a faction to the
 * player, enemy or ally flag, and CheckCombatant applies the null, target and status checks.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant object HUD setting.
	/// </summary>
	[EditorSettingInfo("Combatant Object", "Displays information about combatant at the position of the combatant's game object.")]
    public class CombatantObjectHUDSetting : BaseHUDSetting, IUISystemChanged
    {
        /// <summary>
        /// Stored only; nothing in this class reads enableDrop.
        /// </summary>
        [EditorFoldout("Combatant Settings", "Define the settings for this 'Combatant' HUD.", "")]
        [EditorHelp("Enable Drop", "This HUD will receive drag and drop actions.\nDropping a drag (e.g. an ability or item) will use the action on the combatant the HUD belongs to.\n"
                   + "'Shortcut' HUD elements don't require this option to be enabled to change shortcuts using drag+drop.", "")]
        public bool enableDrop = false;
		[EditorTitleLabel("Displayed Groups")]
		[EditorSeparator]
        [EditorHelp("Player", "Members of the active player group will be displayed.", "")]
        public bool player = false;
		[EditorHelp("Ally", "Members of ally groups will be displayed.", "")]
        public bool ally = false;
		[EditorHelp("Enemy", "Members of enemy groups will be displayed.", "")]
		public bool enemy = false;
        /// <summary>
        /// The cursor flags are only stored here. In the editor, cursorOverReverse,
        /// cursorOverUIBlocks, cursorOverHUD and cursorOverCell appear only while cursorOver is on.
        /// cursorOverHUD additionally appears only while cursorOverReverse is off.
        /// </summary>
        [EditorHelp("Cursor Over", "The HUD is only displayed when the cursor is over the combatant.", "")]
        [EditorSeparator]
        public bool cursorOver = false;
        [EditorHelp("Reverse Cursor Over", "Reverses the cursor over behaviour, i.e. the HUD is only displayed when the cursor is not over the combatant.", "")]
        [EditorCondition("cursorOver", true)]
        public bool cursorOverReverse = false;
        [EditorHelp("UI Blocks Cursor", "If a UI box is between cursor and combatant, it'll be treated as not cursor over.", "")]
        public bool cursorOverUIBlocks = false;
        [EditorHelp("Cursor Over HUD", "The cursor being within the HUD's UI box also counts as being over the combatant.", "")]
        [EditorCondition("cursorOverReverse", false)]
        [EditorEndCondition]
        public bool cursorOverHUD = false;
        [EditorHelp("Cursor Over Cell", "The combatant's cell (during grid battles) will also be counted as the cursor being over the combatant.", "")]
        [EditorEndCondition]
        public bool cursorOverCell = false;
        /// <summary>
        /// childObject also receives older 'childName' data in SetData.
        /// </summary>
        [EditorHelp("Child Object", "Use a child object of the combatant to position the HUD.", "")]
        public ChildObjectSettings childObject = new ChildObjectSettings();
		/// <summary>
		/// Defaults to no offset.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the HUD position.", "")]
        public Vector2 offset = Vector2.zero;
		/// <summary>
		/// SetData may fill displayRange from top-level data as well as from its own nested entry.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		public UIDisplayRangeSettings displayRange = new UIDisplayRangeSettings();		
		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			"Limited Time Display", "Optionally only display the HUD for a defined time after getting notified by a status change of the combatant.\nE.g. display the HUD for 5 seconds after the combatant's experience status value increases.", "")]
		[EditorEndFoldout]
		public CombatantHUDLimitedDisplayTime limitedTimeDisplay = new CombatantHUDLimitedDisplayTime();
		[EditorFoldout("Game State Condition", "Check for defined game state conditions.", "")]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();
		[EditorFoldout("Combatant Requirements", "Check for status conditions and other combatant related conditions.", "")]
		[EditorHelp("Is Targeted", "The combatant must be a selected target of the player.", "")]
		public bool isTargeted = false;
		[EditorHelp("Is Selected Target", "The combatant is currently highlighted/selected by the regular target selection (e.g. via battle menu).", "")]
		[EditorIndent]
		[EditorCondition("isTargeted", true)]
		public bool isSelectedTarget = true;
		[EditorHelp("Is Affected Target", "The combatant is currently highlighted as an affected target by the regular target selection (e.g. via battle menu).", "")]
		[EditorIndent]
		public bool isAffectedTarget = false;
		[EditorHelp("Is Available Target", "The combatant is currently available as a target by the regular target selection (e.g. via battle menu).\n"
			+ "This is also true when it's the currently selected target.", "")]
		[EditorIndent]
		public bool isAvailableTarget = false;
		[EditorHelp("Is Group Target", "The combatant is currently selected as a group target of the player group.", "")]
		[EditorIndent]
		public bool isGroupTarget = false;
		[EditorHelp("Is Individual Target", "The combatant is currently selected as an idividual target of the player combatant (i.e. player group leader).", "")]
		[EditorIndent]
		[EditorEndCondition]
		public bool isIndividualTarget = false;
		[EditorSeparator]
		[EditorTitleLabel("Status Conditions")]
		[EditorEndFoldout]
		public StatusConditionSettings statusConditions = new StatusConditionSettings();
		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
        [EditorEndFoldout(2)]
        public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

		/// <summary>
		/// The UI settings.
		/// </summary>
        public BaseUICombatantObjectHUDSettings settings = Maki.UISystem.settings.Create <BaseUICombatantObjectHUDSettings>();
		
        /// <summary>
        /// Sets the data of the object.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
		{
			base.SetData(data);
			// When the data carries a top-level 'useRangeLimit' entry, the whole data object is
			// also passed to displayRange. That way range values stored beside this setting's own
			// fields end up in the nested settings.
			if (data.Contains <bool>("useRangeLimit"))
			{
				this.displayRange.SetData(data);
			}
            // Runs after the base load and before CheckUIData, handing the data and the
            // 'childName' key to the child object settings.
            this.childObject.Upgrade(data, "childName");
			this.CheckUIData();
		}
		
        /// <summary>
        /// Gets a value indicating whether this HUD uses auto create.
        /// </summary>
        /// <value><c>true</c> if use auto create; otherwise, <c>false</c>.</value>
        public override bool UseAutoCreate
		{
			// Always returns false, whatever the configuration.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Checks the UI data.
		/// </summary>
		public virtual void CheckUIData()
		{
			// Rebuilds only on a type mismatch, so a settings object that fits the current UI
			// system is kept.
			if (!Maki.UISystem.settings.CheckType<BaseUICombatantObjectHUDSettings>(this.settings))
			{
				this.UISystemChanged();
			}			
		}
		
		/// <summary>
		/// Tells that the UI system has changed.
		/// </summary>
        public virtual void UISystemChanged()
		{
			// Reads the old object's data before replacing the field, so the new UI-specific
			// object starts with the same values.
			var data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create <BaseUICombatantObjectHUDSettings>();
			this.settings.SetData(data);			
		}
		
		/// <summary>
        /// Returns the HUD instance.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
		{
			// Hands this setting to the UI settings object along with the HUD setting.
			return this.settings.CreateInstance(settings, this);
		}

        /// <summary>
        /// Creates the HUD.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="settings">Settings.</param>
        public override IUIBase CreateHUD(HUDSetting settings)
        {
            return this.settings.CreateHUD(settings);
        }

        /// <summary>
        /// Creates a new HUD instance, reuses the object from the parent, if it exists.
        /// </summary>
        /// <returns>The HUD.</returns>
        /// <param name="parent">Parent.</param>
        public override object CreateHUD(object parent)
		{
			return this.settings.CreateHUD(parent);
		}
		
		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckCombatant(Combatant combatant)
		{
			// Checks run in order: null is rejected first, the target state only when isTargeted
			// is set, then the status conditions. Group membership is not checked here;
			// CheckFaction covers that separately.
			return combatant != null
				&& (!this.isTargeted || this.CheckTargetState(combatant))
				&& this.statusConditions.Check(combatant);
		}
		
		/// <summary>
		/// Checks the state of the target.
		/// </summary>
		/// <returns><c>true</c>, if target state was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckTargetState(Combatant combatant)
		{
			// Any one enabled flag whose test matches is enough. With isTargeted on and all five
			// flags off, the result is false for every combatant. The individual test reads the
			// active group leader's targets, and the group test reads the group's targets.
			return (this.isSelectedTarget && TargetHelper.IsHighlighted(combatant))
				|| (this.isAffectedTarget && TargetHelper.IsAffected(combatant))
				|| (this.isAvailableTarget && TargetHelper.IsAvailable(combatant))
				|| (this.isGroupTarget && ORK.Game.ActiveGroup.SelectedTargets.IsTarget(combatant))
				|| (this.isIndividualTarget && ORK.Game.ActiveGroup.Leader.SelectedTargets.IsTarget(combatant))
				;
		}
		
		/// <summary>
		/// Checks the faction.
		/// </summary>
		/// <returns><c>true</c>, if faction was checked, <c>false</c> otherwise.</returns>
		/// <param name="faction">Faction.</param>
		public virtual bool CheckFaction(FactionSetting faction)
		{
			// Compares factions, not groups. Any faction equal to the active group's faction uses
			// the player flag, even for a different group. Otherwise a faction hostile to the
			// player's uses the enemy flag.
			if (faction == ORK.Game.ActiveGroup.Faction)
			{
				return this.player;
			}
			else if (ORK.Game.Faction.IsEnemy(faction, ORK.Game.ActiveGroup.Faction))
			{
				return this.enemy;
			}
			// Reached only for factions that differ from the player's and are not its enemies.
			return this.ally;
		}
	}
}
