/*
 * Holds the editor options for a HUD that shows combatants. The options cover which groups appear
 * and how much of the player group, list order, offset and limit, drop handling, limited-time
 * display, and targeting and status requirements. As with the other HUD settings, UI-specific work
 * is delegated to a settings object created through Maki.UISystem.settings. SetData loads the
 * data, translates an older boolean entry into playerGroupScope, and then lets CheckUIData rebuild
 * that object when its type does not match the current UI system. The create methods forward to
 * that object. CheckCombatant is the per-combatant filter: it rejects null, applies
 * CheckTargetState only when isTargeted is set, and then requires the status conditions.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant HUD setting.
	/// </summary>
	[EditorSettingInfo("Combatant", "Displays information about combatants.")]
    public class CombatantHUDSetting : BaseHUDSetting, IUISystemChanged
	{	
		/// <summary>
		/// Stored only; nothing in this class reads enableDrop.
		/// </summary>
		[EditorFoldout("Combatant Settings", "Define the settings for this 'Combatant' HUD.", "")]
		[EditorHelp("Enable Drop", "This HUD will receive drag and drop actions.\nDropping a drag (e.g. an ability or item) will use the action on the combatant the HUD belongs to.\n"
			+"'Shortcut' HUD elements don't require this option to be enabled to change shortcuts using drag+drop.", "")]
		public bool enableDrop = false;
		/// <summary>
		/// The editor shows playerGroupScope only for the combination of onlyLeader and player
		/// given in its condition.
		/// </summary>
		[EditorTitleLabel("Displayed Groups")]
		[EditorSeparator]
        [EditorHelp("Only Leaders", "Only the leaders of the groups will be displayed.", "")]
        public bool onlyLeader = false;
		[EditorHelp("Player", "Members of the active player group will be displayed.", "")]
		public bool player = false;
		/// <summary>
		/// Defaults to Battle. SetData overwrites it when the data still carries the
		/// 'playerBattleGroup' entry.
		/// </summary>
		[EditorHelp("Player Group Scope", "Select which part of the player group will be displayed:\n"
			+ "- Current: Only the player.\n"
			+ "- Battle: The members of the player's battle group.\n"
			+ "- Group: All members of the player's group (in the order they joined).\n"
			+ "- Non Battle: The members not in the player's battle group.\n"
			+ "- Battle Reserve: The members in the player group's battle reserve.\n"
			+ "- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n"
			+ "- Group Battle Sorted: All members of the player's group, but first listing battle members, followed by battle reserve and finally the rest of the members.")]
		[EditorIndent]
        [EditorCondition(new string[] { "onlyLeader", "player" }, false, true)]
        [EditorEndCondition]
		public MenuCombatantScope playerGroupScope = MenuCombatantScope.Battle;
        /// <summary>
        /// Shown in the editor only while player is enabled.
        /// </summary>
        [EditorHelp("Other Player Groups", "Include all player groups (via player 'Group ID') instead of only the active player group.")]
		[EditorIndent]
        [EditorCondition("player", true)]
        [EditorEndCondition]
        public bool playerOtherGroups = false;
		[EditorHelp("Ally", "Members of ally groups will be displayed.", "")]
        public bool ally = false;
		[EditorHelp("Enemy", "Members of enemy groups will be displayed.", "")]
		public bool enemy = false;
		[EditorHelp("Invert Order", "Invert the order when displaying the combatants.\n"
			+ "The last combatant will be displayed first, the first will be displayed last.\n"
			+ "If disabled, the combatants will be displayed in normal order.", "")]
		[EditorSeparator]
		public bool invertGroup = false;
		/// <summary>
		/// The editor limit keeps the offset at 0 or above.
		/// </summary>
		[EditorHelp("Start Index Offset", "Define which combatant will be the first in the list.\n"
			+ "You can use this settings to skip a defined quantity of combatants at the start of the list.", "")]
		[EditorLimit(0)]
		public int groupStartOffset = 0;
		[EditorHelp("Limit List Length", "Limit the quantity of displayed combatants in the combatant list.\nIf disabled, all combatants will be displayed.", "")]
		public bool groupLimitDisplay = false;
		/// <summary>
		/// Shown only while groupLimitDisplay is true. The minimum is 1 and the default shows at
		/// most 3 combatants.
		/// </summary>
		[EditorHelp("Maximum Length", "The maximum displayed combatants in the combatant list.", "")]
        [EditorCondition("groupLimitDisplay", true)]
        [EditorEndCondition]
        [EditorLimit(1)]
		public int groupMaximumLength = 3;
		[EditorSeparator]
		[EditorEndFoldout]
		public MultiBoxLayoutSettings layout = new MultiBoxLayoutSettings();		
		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			"Limited Time Display", "Optionally only display the HUD for a defined time after getting notified by a status change of the combatant.\nE.g. display the HUD for 5 seconds after the combatant's experience status value increases.", "")]
		[EditorHelp("Use Limited Time Display", "Only display the HUD for a defined time after getting notified by a status change of the combatant.\n"
			+ "The other display conditions are still used to determine if the HUD will be displayed.")]
        [EditorEndFoldout]
        public CombatantHUDLimitedDisplayTime limitedTimeDisplay = new CombatantHUDLimitedDisplayTime();
		[EditorFoldout("Game State Condition", "Check for defined game state conditions.", "")]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();
		/// <summary>
		/// isTargeted gates the five target flags below, which are only evaluated in
		/// CheckTargetState when it is true. With the defaults, turning on isTargeted alone
		/// requires the combatant to be highlighted, because only isSelectedTarget starts as true.
		/// </summary>
		[EditorFoldout("Combatant Requirements", "Check for status conditions and other combatant related conditions.", "")]
		[EditorHelp("Is Targeted", "The combatant must be a selected target of the player.", "")]
		public bool isTargeted = false;
		/// <summary>
		/// The only target flag that defaults to true.
		/// </summary>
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
		[EditorHelp("Is Individual Target", "The combatant is currently selected as an individual target of the player combatant (i.e. player group leader).", "")]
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
        public BaseUICombatantHUDSettings settings = Maki.UISystem.settings.Create <BaseUICombatantHUDSettings>();
		
        /// <summary>
        /// Sets the data of the object.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
		{
			base.SetData(data);
			// The 'playerBattleGroup' entry is translated after the base load, so it wins over any
			// scope loaded there: true becomes Battle and false becomes Group. Without the entry,
			// the loaded scope stays as it is.
			if (data.Contains <bool> ("playerBattleGroup"))
			{
				// The initial true only matters if Get leaves the value untouched, and then it
				// yields Battle.
				bool set = true;
				data.Get("playerBattleGroup", ref set);
				this.playerGroupScope = set ? MenuCombatantScope.Battle : MenuCombatantScope.Group;
			}
			// Runs last, after all field data is in place.
			this.CheckUIData();
		}
		
		/// <summary>
        /// Checks the UI data.
        /// </summary>
		public virtual void CheckUIData()
		{
			// Rebuilds only on a type mismatch, so a settings object that fits the current UI
			// system is kept.
			if (!Maki.UISystem.settings.CheckType<BaseUICombatantHUDSettings>(this.settings))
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
			this.settings = Maki.UISystem.settings.Create <BaseUICombatantHUDSettings>();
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
			// Null is rejected first, so the later checks never see it. When isTargeted is false,
			// target state is skipped and only status conditions decide. Example: with isTargeted
			// and isSelectedTarget on, a combatant that is not highlighted fails whatever its
			// status.
			return combatant != null && (!this.isTargeted || this.CheckTargetState(combatant)) && this.statusConditions.Check(combatant);
		}
		
		/// <summary>
		/// Checks the state of the target.
		/// </summary>
		/// <returns><c>true</c>, if target state was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CheckTargetState(Combatant combatant)
		{
			// Any one enabled flag whose test matches is enough. If isTargeted is on but all five
			// flags are off, this returns false and every combatant is filtered out. The group
			// test reads the active group's selected targets, while the individual test reads
			// those of that group's leader.
			return (this.isSelectedTarget && TargetHelper.IsHighlighted(combatant))
				|| (this.isAffectedTarget && TargetHelper.IsAffected(combatant))
				|| (this.isAvailableTarget && TargetHelper.IsAvailable(combatant))
				|| (this.isGroupTarget && ORK.Game.ActiveGroup.SelectedTargets.IsTarget(combatant))
				|| (this.isIndividualTarget && ORK.Game.ActiveGroup.Leader.SelectedTargets.IsTarget(combatant))
				;
		}
	}
}
