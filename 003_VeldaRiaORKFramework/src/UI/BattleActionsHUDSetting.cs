/*
 * Holds the editor options for a HUD that lists battle actions: which action states and which
 * groups to show, list order, offset, length limit, layout and display conditions. The UI-specific
 * part lives in the settings object created through Maki.UISystem.settings, whose concrete type
 * follows the current UI system. SetData loads the stored data, then CheckUIData rebuilds that
 * object through UISystemChanged when its type no longer fits, carrying its data over.
 * CreateInstance and both CreateHUD overloads only forward to that object. CheckAction and
 * CheckUser are the filters: one defers to the configured action checks, the other maps a
 * combatant to the player, enemy or ally flag.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle actions HUD setting.
	/// </summary>
	[EditorSettingInfo("Battle Actions", "Displays the battle actions currently registered with the system in the order they're added.\n"
		+ "A HUD is created for each individual action, using the action as the HUD user.")]
	public class BattleActionsHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		/// <summary>
		/// The three state flags are stored here, but nothing in this class reads them.
		/// </summary>
		[EditorFoldout("Battle Actions Settings", "Define the settings for this 'Battle Actions' HUD.", "")]
		[EditorTitleLabel("Displayed Actions")]
		[EditorHelp("Show Active Actions", "Show actions currently being performed by combatants.\n"
			+ "Actions are displayed in the order 'Active > Casting > Scheduled' (or reversed using 'Invert Order'), i.e. in the order they will be used from first used to last used.")]
		public bool showActive = true;
		[EditorHelp("Show Casting Actions", "Show actions currently being casted by combatants.\n"
			+ "Actions are displayed in the order 'Active > Casting > Scheduled' (or reversed using 'Invert Order'), i.e. in the order they will be used from first used to last used.")]
		public bool showCasting = true;
		[EditorHelp("Show Scheduled Actions", "Show actions that have been selected by combatants and are scheduled for performing.\n"
			+ "Actions are displayed in the order 'Active > Casting > Scheduled' (or reversed using 'Invert Order'), i.e. in the order they will be used from first used to last used.")]
		public bool showScheduled = true;
		/// <summary>
		/// CheckUser reads player, ally and enemy, and exactly one of them decides each combatant.
		/// </summary>
		[EditorHelp("Player", "Actions of the active player group will be displayed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Displayed Groups")]
		public bool player = true;
		[EditorHelp("Ally", "Actions of ally groups will be displayed.", "")]
		public bool ally = true;
		[EditorHelp("Enemy", "Actions of enemy groups will be displayed.", "")]
		public bool enemy = true;
		[EditorHelp("Invert Order", "Invert the order when displaying the actions.\nThe last action will be displayed first, the first will be displayed last.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Layout Settings")]
		public bool invertOrder = false;
		/// <summary>
		/// The editor limit keeps the offset at 0 or above.
		/// </summary>
		[EditorHelp("Start Index Offset", "Define which action will be the first in the list.\n"
			+ "You can use this settings to skip a defined quantity of actions at the start of the list.", "")]
		[EditorLimit(0)]
		public int startOffset = 0;
		[EditorHelp("Limit List Length", "Limit the quantity of displayed actions in the list.\nIf disabled, all actions will be displayed.", "")]
		public bool limitList = false;
		/// <summary>
		/// Shown in the editor only while limitList is true, with a lower bound of 1.
		/// </summary>
		[EditorHelp("Maximum Length", "The maximum displayed actions in the list.", "")]
		[EditorIndent]
        [EditorCondition("limitList", true)]
        [EditorEndCondition]
        [EditorLimit(1)]
		public int listLimit = 10;
		[EditorSeparator]
		[EditorEndFoldout]
		public MultiBoxLayoutSettings layout = new MultiBoxLayoutSettings();		
		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			"Action Checks", "Filter the action list to only display defined actions.", "")]
		[EditorHelp("Add Sub Actions", "Add actions that are added as sub actions to other actions.\nSub actions can be added using 'Use Battle Action' nodes.")]
		public bool addSubActions = false;
		/// <summary>
		/// Defaults to an empty array, and CheckAction passes it to ActionCheck.Check unchanged.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Action Check", "Add an action to check for.", "", "Remove", "Remove this action check.", "", isCopy = true, isMove = true, foldout = true,
		 foldoutText = new string[] { "Action Check", "Define the action that will be checked for.", "" })]
		public ActionCheck[] actionCheck = new ActionCheck[0];
		[EditorFoldout("Game State Condition", "Check for defined game state conditions.", "")]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();
		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
        [EditorEndFoldout(2)]
        public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

		/// <summary>
		/// The UI settings.
		/// </summary>
		public BaseUIBattleActionsHUDSettings settings = Maki.UISystem.settings.Create <BaseUIBattleActionsHUDSettings>();
		
		/// <summary>
		/// Sets the data of the object.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// CheckUIData runs after the base load, so the type check sees whatever settings
			// object is held once loading is done.
			base.SetData(data);
			this.CheckUIData();
		}
		
		/// <summary>
        /// Checks the UI data.
        /// </summary>
		public virtual void CheckUIData()
		{
			// The object is rebuilt only when CheckType reports a mismatch with the current UI
			// system, so a matching object keeps its instance and state.
			if (!Maki.UISystem.settings.CheckType<BaseUIBattleActionsHUDSettings>(this.settings))
			{
				this.UISystemChanged();
			}			
		}
		
		/// <summary>
		/// Tells that the UI system has changed.
		/// </summary>
        public virtual void UISystemChanged()
		{
			// The data must be read from the old object before the field is replaced; reversed,
			// the new object would only get its own defaults back.
			var data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create <BaseUIBattleActionsHUDSettings>();
			this.settings.SetData(data);			
		}
		
		/// <summary>
        /// Returns the HUD instance.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public override HUDInstance CreateInstance(HUDSetting settings)
		{
			// Passes this setting along, so the created instance is built from both the HUD
			// setting and these options.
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
        /// Checks the action.
        /// </summary>
        /// <returns><c>true</c>, if action was checked, <c>false</c> otherwise.</returns>
        /// <param name="action">Action.</param>
        public virtual bool CheckAction(BaseAction action)
        {
            // The result depends entirely on ActionCheck.Check over the configured checks.
            return ActionCheck.Check(this.actionCheck, action);
        }
        
		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <returns><c>true</c>, if user was checked, <c>false</c> otherwise.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CheckUser(Combatant combatant)
		{
			// Group membership is tested before faction. A member of the active group always uses
			// the player flag. A combatant outside it whose faction is an enemy of the active
			// group's faction uses the enemy flag.
			if (combatant.Group == ORK.Game.ActiveGroup)
			{
				return this.player;
			}
			else if (ORK.Game.Faction.IsEnemy(combatant.Faction, ORK.Game.ActiveGroup.Faction))
			{
				return this.enemy;
			}
			// Reached by every combatant that is neither in the active group nor hostile to its
			// faction, for example another group of the player's faction.
			return this.ally;
		}
	}
}
