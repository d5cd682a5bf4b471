using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Active time battle system.
	/// </summary>
	[EditorSettingInfo("Active Time", "Combatants perform actions when their timebar is filled.")]
	public class ActiveTimeBattleSystem : BaseBattleSystem
	{
		[EditorHelp("Cancel Key", "Select the input key that will be used to cancel/close the battle menu.")]
		[EditorIndent]
		[EditorCondition("battleMenuOwnCancelKey", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public AssetSelection<InputKeyAsset> battleMenuCancelKey;

		[EditorFoldout("Default Ability Timebar Cost", "The default timebar cost for using an ability.\nThis can be overridden by the individual abilities.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownAbilityTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost defaultAbilityTimebarCost;

		[EditorFoldout("Default Item Timebar Cost", "The default timebar cost for using an item.\nThis can be overridden by the individual abilities.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownItemTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost defaultItemTimebarCost;

		[EditorFoldout("Defend Timebar Cost", "The timebar cost for using the defend command.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownDefendTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost defendTimebarCost;

		[EditorFoldout("Escape Timebar Cost", "The timebar cost for using the escape command.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownEscapeTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost escapeTimebarCost;

		[EditorFoldout("None Timebar Cost", "The timebar cost for using the none command.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownNoneTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost noneTimebarCost;

		[EditorFoldout("Change Member Timebar Cost", "The timebar cost for using the change member command.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownChangeMemberTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost changeMemberTimebarCost;

		[EditorFoldout("Grid Move Timebar Cost", "The timebar cost for using the grid move command.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownGridMoveTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost gridMoveTimebarCost;

		[EditorHelp("Use Dynamic Combat",
			"Multiple actions are allowed at the same time.\nCombatants will attack as soon as they can and won't wait for the last action to finish.\nPlease note that only camera changes from the latest battle action (battle animation) will be performed.",
			"")]
		[EditorFoldout(
			"Active Time Settings",
			"Settings for the active time battle system.\nA combatant will perform actions when his timebar is filled.",
			"",
			"Battle Mode", "Define the mode this active time battle system will use.", "")]
		public bool dynamicCombat = false;

		[EditorHelp("Time Between Actions (s)", "The minimum time in seconds between two battle actions.", "")]
		[EditorCondition("dynamicCombat", true)]
		[EditorEndCondition]
		[EditorLimit(0)]
		public float minTimeBetween = 0;

		[EditorHelp("Use Multi Choice",
			"The combatants can select multiple actions before using them.",
			"")]
		[EditorSeparator]
		public bool multiChoice = false;

		[EditorHelp("Use All Actions",
			"All selected battle actions of a combatant will be used consecutively.\nA combatant can only select new actions after all previous actions have been used.",
			"")]
		[EditorCondition("multiChoice", true)]
		public bool useAllActions = false;

		[EditorHelp("Use Actions",
			"Select when the battle actions of a combatant are performed:" + 
			"\n- Action Border: The actions will be performed when the combatant's timebar reaches the action border." +
			"\n- Max Timebar: The actions will be performed when the combatants timebar reaches the timebar maximum." +
			"\n- End Turn: The actions will be performed when the combatant ends his turn.",
			"")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public UseTimebarAction useTimebarAction = UseTimebarAction.ActionBorder;

		[EditorHelp("Time Calculation", "Define the value that is added to the timebar every tick (e.g. using a formula).\nIt determines how quickly the timebar of a combatant is filled.", "")]
		[EditorFoldout("Time Settings", "Define how the timebar will be filled and the borders at which menu or actions can be used.")]
		public FloatValue<GameObjectSelection> timeValue = new FloatValue<GameObjectSelection>();

		[EditorHelp("Time Skip",
			"Skip time until the next combatant selects or performs an action, filling timebars immediately.\nPlease note that this only skips filling the timebar and doesn't affect any other times (e.g. status effect durations or cast times).",
			"")]
		public bool timeSkip = false;

		[EditorHelp("Start Calculation", "Define the value used as a combatant's timebar value at the start of a battle (e.g. using a formula).", "")]
		[EditorSeparator]
		public FloatValue<GameObjectSelection> startValue = new FloatValue<GameObjectSelection>();

		[EditorHelp("Menu Border",
			"The value the timebar must reach to show the battle menu of a combatant.\nOnce the timebar reaches this value, the battle menu is called (player controlled combatants only).",
			"")]
		[EditorSeparator]
		[EditorTitleLabel("Timebar Settings")]
		[EditorLimit(0)]
		public float menuBorder = 1000;

		[EditorHelp("Action Border", "The value the timebar must reach to allow performing battle actions.\nAI controlled combatants select actions at this point.", "")]
		[EditorLimit(0)]
		public float actionBorder = 1000;

		[EditorHelp("Maximum Timebar", "The maximum value the timebar can reach.", "")]
		[EditorLimit(0)]
		public float maxTimebar = 1000;

		[EditorHelp("Tick Interval (s)", "The time in seconds between two ticks.\nThe timebar is filled using the time calculation value each tick.", "")]
		[EditorLimit(0)]
		public float tickInterval = 0.05f;

		[EditorHelp("Separate Ticks",
			"Increasing the timebar and starting actions are in separate ticks, i.e. the timebar will fill every 2nd tick interval.\nIf disabled, increasing timebar and starting actions happens in the same tick.",
			"")]
		public bool separateTicks = true;

		[EditorHelp("Pause On Menu",
			"The battle time (filling the timebar) is paused while displaying the battle menu (i.e. the battle pauses while you select your actions).",
			"")]
		[EditorSeparator]
		public bool menuPause = true;

		[EditorHelp("Pause In Root",
			"The battle pauses while the root of the battle menu is open (i.e. the main battle menu option selection).",
			"")]
		[EditorIndent]
		[EditorCondition("menuPause", true)]
		public bool menuPauseInRoot = true;

		[EditorHelp("Pause In Sub",
			"The battle pauses while a sub menu is open (i.e. not in root or target selections).",
			"")]
		[EditorIndent]
		public bool menuPauseInSub = true;

		[EditorHelp("Pause In Target Selections",
			"The battle pauses while a target selection is used (includes grid examine/move/orientation).",
			"")]
		[EditorIndent]
		public bool menuPauseInTargetSelections = true;

		[EditorHelp("Pause Cast Time",
			"Pausing the battle while displaying the battle menu will also pause the cast time of actions.",
			"")]
		[EditorIndent]
		[EditorEndCondition]
		public bool menuPauseCastTime = false;

		[EditorHelp("Pause On Choosing",
			"The battle time (filling the timebar) is paused while a combatant chooses actions (i.e. the battle pauses while any combatant is selecting an action, e.g. AI decision timeout, turn start schematics, etc.).",
			"")]
		public bool choosingPause = false;

		[EditorHelp("Pause Cast Time",
			"Pausing the battle while a combatant chooses actions will also pause the cast time of actions.",
			"")]
		[EditorIndent]
		[EditorCondition("choosingPause", true)]
		[EditorEndCondition]
		public bool choosingPauseCastTime = false;

		[EditorHelp("Pause On Action",
			"The battle time (filling the timebar) is paused while actions are performed (i.e. the battle pauses while combatant's attack, use abilities, etc.).",
			"")]
		public bool actionPause = false;

		[EditorHelp("Pause Cast Time",
			"Pausing the battle while actions are performed will also pause the cast time of actions.",
			"")]
		[EditorIndent]
		[EditorCondition("actionPause", true)]
		[EditorEndCondition]
		public bool actionPauseCastTime = false;

		[EditorHelp("Single Choosing",
			"Only one combatant will choose an action at a time.\nIf disabled, combatants can choose actions regardless of other combatants currently choosing actions.")]
		[EditorSeparator]
		public bool singleChoosing = false;

		[EditorHelp("Action Blocks Choosing",
			"Performing actions will not allow a combatant to start choosing actions.\nThis doesn't prevent a combatant already choosing actions from continuing to do so.\nIf disabled, combatants can choose actions while actions are already performed.")]
		[EditorEndFoldout]
		public bool actionBlocksChoosing = false;

		[EditorHelp("Selecting Control Map",
			"The control map of the currently selecting player group member is used (and only while selecting).\nIf disabled, the control map of the player is used at all times.",
			"")]
		[EditorFoldout("Other Options", "Define other battle system related settings.")]
		public bool selectingControlMap = false;

		[EditorHelp("Can Auto Attack", "Combatants can perform auto attacks.", "")]
		public bool canAutoAttack = true;

		[EditorHelp("Menu Block Auto Atk",
			"A combatant's auto attack is blocked while his battle menu is opened.\nAnother combatant's menu won't block auto attacks.",
			"")]
		[EditorIndent]
		[EditorEndFoldout]
		[EditorCondition("canAutoAttack", true)]
		[EditorEndCondition]
		public bool blockAutoAttackMenu = false;

		[EditorHelp("Auto Call Menu",
			"Automatically call the battle menu when a player controlled combatant's turn starts.\nIf disabled, the battle menu can be called through an input key during the combatant's turn, or rely on other methods to select battle actions (e.g. control maps or shortcut HUDs).",
			"")]
		[EditorFoldout(
			"Battle Menu Call",
			"Define how the battle menu will opened.")]
		public bool autoCallBattleMenu = true;

		[EditorFoldout("Battle Menu Key", "Key to call the battle menu.\nThe key is only used in 'Real Time' type battles.", "")]
		[EditorEndFoldout]
		[EditorCondition("autoCallBattleMenu", false)]
		public AudioInputSelection battleMenuKey = new AudioInputSelection();

		[EditorHelp("Cancel Closes", "Using the cancel key will close the battle menu.", "")]
		public bool battleMenuCancelCloses = false;

		[EditorHelp("Own Cancel Key",
			"Define an input key that can be used to close the battle menu.\nIf disabled, the default cancel key (defined in 'UI > UI Boxes > General Settings') will be used.")]
		[EditorIndent]
		[EditorCondition("battleMenuCancelCloses", true)]
		public bool battleMenuOwnCancelKey = false;

		[EditorHelp("2nd Press Closes", "A second press on the battle menu key closes the battle menu.", "")]
		public bool battleMenuKeyCloses = false;

		[EditorHelp("Close Ends Turn", "Closing the battle menu with the 2nd key press ends the combatant's turn.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("battleMenuKeyCloses", true)]
		[EditorEndCondition(2)]
		public bool battleMenuKeyEndsTurn = false;

		[EditorFoldout(
			"Action Settings",
			"Define battle action related settings.",
			"",
			"Timebar Use Settings", "Actions can either end the combatant's turn or only use a part of the timebar.", "",
			"Default Timebar Cost", "The default timebar cost of an action (e.g. using an ability/item, defend, etc.).\nThis can be overridden by the individual actions.", "")]
		[EditorEndFoldout]
		public TimebarCost defaultTimebarCost = new TimebarCost();

		[EditorHelp("Own Ability Timebar Cost",
			"Abilities use their own timebar cost, overriding the default timebar cost.\nIndividual abilities can also override the default/ability timebar cost.",
			"")]
		public bool ownAbilityTimebarCost = false;

		[EditorHelp("Own Item Timebar Cost",
			"Abilities use their own timebar cost, overriding the default timebar cost.\nIndividual abilities can also override the default/item timebar cost.",
			"")]
		public bool ownItemTimebarCost = false;

		[EditorHelp(
			"Own Defend Timebar Cost",
			"The defend command uses its own timebar cost, overriding the default timebar cost.",
			"")]
		public bool ownDefendTimebarCost = false;

		[EditorHelp(
			"Own Escape Timebar Cost",
			"The escape command uses its own timebar cost, overriding the default timebar cost.",
			"")]
		public bool ownEscapeTimebarCost = false;

		[EditorHelp(
			"Own None Timebar Cost",
			"A 'None' action (end turn) uses its own timebar cost, overriding the default timebar cost.\nPlease note that a 'None' actions ends the turn of the combatant in any case.",
			"")]
		public bool ownNoneTimebarCost = false;

		[EditorHelp(
			"Own Change Member Timebar Cost",
			"The change member command uses its own timebar cost, overriding the default timebar cost.",
			"")]
		public bool ownChangeMemberTimebarCost = false;

		[EditorHelp(
			"Own Grid Move Timebar Cost",
			"The grid move command uses its own timebar cost, overriding the default timebar cost.",
			"")]
		public bool ownGridMoveTimebarCost = false;

		[EditorFoldout("Action Time Settings", "Optionally use action time, allowing a combatant to select actions only for a defined amount of time.", "")]
		[EditorEndFoldout(2)]
		public ActionTimeSettings actionTime = new ActionTimeSettings();

		protected float time = 0;
		protected int currentTick = 0;

		protected bool timeRunning = false;
		protected bool performingActions = false;
		protected bool blockChoosing = false;

		protected List<Combatant> selectingCombatant = new List<Combatant>();
		protected Queue<Combatant> choosingCombatants = new Queue<Combatant>();
		// Combatants that can still use an action this turn
		protected HashSet<Combatant> turnCombatants = new HashSet<Combatant>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ActiveTimeBattleSystem"/> class.
		/// </summary>
		public ActiveTimeBattleSystem()
		{
		}

		#region BaseBattleSystem members

		/// <summary>
		/// Type of this battle system.
		/// </summary>
		/// <value>The type.</value>
		public override BattleSystemType Type
		{
			get
			{
				return BattleSystemType.ActiveTime;
			}
		}

		/// <summary>
		/// The selecting combatant.
		/// </summary>
		/// <value>The selecting combatant.</value>
		public override Combatant SelectingCombatant
		{
			get
			{
				// The list is only cleaned when it is not empty, and the first entry is read only
				// after that cleaning, so a dead or no longer choosing combatant is never
				// returned.
				if (this.selectingCombatant.Count > 0)
				{
					this.SelectingCombatantCheck();
					if (this.selectingCombatant.Count > 0)
					{
						return this.selectingCombatant[0];
					}
				}
				return null;
			}
			set
			{
				// Moving a combatant to the front makes it the one Tick and UseControlMap treat as
				// selecting; a combatant not in the list is ignored.
				if (this.selectingCombatant.Contains(value))
				{
					this.selectingCombatant.Remove(value);
					this.selectingCombatant.Insert(0, value);
				}
			}
		}

		/// <summary>
		/// Calculates the start value of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CalculateStartValue(Combatant combatant)
		{
			// The start value is capped at the maximum but not at zero, so a formula below zero
			// still gives a negative starting bar.
			combatant.Battle.ActionBar = this.startValue.GetValue(combatant.Call);
			if (combatant.Battle.ActionBar > this.maxTimebar)
			{
				combatant.Battle.ActionBar = this.maxTimebar;
			}
		}

		/// <summary>
		/// The borer that must be reached to use battle menus.
		/// </summary>
		/// <value>The action bar borer.</value>
		public override float TimebarMenuBorder
		{
			get
			{
				return this.menuBorder;
			}
		}

		/// <summary>
		/// The borer that must be reached to use battle actions.
		/// </summary>
		/// <value>The action bar borer.</value>
		public override float TimebarActionBorder
		{
			get
			{
				return this.actionBorder;
			}
		}

		/// <summary>
		/// The maximum value of the timebar.
		/// </summary>
		/// <value>The max timebar value.</value>
		public override float TimebarMax
		{
			get
			{
				return this.maxTimebar;
			}
		}

		/// <summary>
		/// Using dynamic combat.
		/// </summary>
		/// <value><c>true</c> if is dynamic combat; otherwise, <c>false</c>.</value>
		public override bool IsDynamicCombat
		{
			get
			{
				return this.dynamicCombat;
			}
		}

		/// <summary>
		/// Using action times.
		/// </summary>
		/// <value>Whether to use action times.</value>
		public override bool UseActionTime
		{
			get
			{
				return this.actionTime.useActionTime;
			}
		}

		/// <summary>
		/// Checks if a combatant can select battle actions.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if the combatant can choose actions; otherwise <c>false</c>.</returns>
		public override bool CanChoose(Combatant combatant)
		{
			// Without multi choice, a combatant with a waiting action cannot choose again; with
			// action time on, choosing also needs time left above 0.
			return (this.multiChoice || !combatant.Actions.IsWaiting) && !combatant.Actions.FinishAttackQueue &&
				combatant.Battle.UsedActionBar < this.maxTimebar &&
				(!this.actionTime.useActionTime || combatant.Battle.ActionTime > 0);
		}

		/// <summary>
		/// Checks whether a combatant can decrease its action time.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <returns><c>true</c> if the combatant can decrease its action time; otherwise <c>false</c>.</returns>
		public override bool CanDecreaseActionTime(Combatant combatant)
		{
			return this.actionTime.CanDecrease(combatant);
		}

		/// <summary>
		/// Is the open battle menu of a combatant blocking his auto attacks.
		/// </summary>
		/// <value><c>true</c> if the battle menu blocks auto attack; otherwise <c>false</c>.</value>
		public override bool MenuBlockAutoAttack
		{
			get
			{
				return this.blockAutoAttackMenu;
			}
		}

		/// <summary>
		/// Can auto attack.
		/// </summary>
		/// <value><c>true</c> if can auto attack; otherwise, <c>false</c>.</value>
		public override bool CanAutoAttack
		{
			get
			{
				return this.canAutoAttack;
			}
		}

		/// <summary>
		/// Checks if a cast time tick should be executed.
		/// </summary>
		/// <value>Whether to execute a cast time tick.</value>
		public override bool IsCastTimeTick
		{
			get
			{
				// Battle tick blocked
				return !ORK.Battle.BlockTick &&
					// Menu does pause battle and Menu pauses cast time
					!(this.menuPause && this.menuPauseCastTime && ORK.Battle.CheckMenuPause(this.menuPauseInRoot, this.menuPauseInSub, this.menuPauseInTargetSelections)) &&
					// Combatant chooses pauses battle and choosing pauses cast time
					!(this.choosingPause && this.choosingPauseCastTime && ORK.Battle.HasChoosingCombatants) &&
					// Action pause pauses battle and action pauses cast time
					!(this.actionPause && this.actionPauseCastTime && ORK.Battle.Actions.HasActive());
			}
		}

		/// <summary>
		/// Checks if a combatant should perform an action.
		/// </summary>
		/// <returns><c>true</c>, if the action is allowed to be performed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="isAutoAttack">Checks for auto attack.</param>
		public override bool AllowPerformingAction(Combatant combatant, bool isAutoAttack)
		{
			// Performing needs the bar to cover what is already reserved in UsedActionBar; queued
			// remaining actions and auto attacks skip the border rule.
			return combatant.Battle.ActionBar >= combatant.Battle.UsedActionBar &&
				(combatant.Actions.FinishAttackQueue || isAutoAttack ||
					this.useTimebarAction == UseTimebarAction.ActionBorder && combatant.Battle.ActionBar >= this.actionBorder ||
					this.useTimebarAction == UseTimebarAction.MaxTimebar && combatant.Battle.ActionBar >= this.maxTimebar ||
					this.useTimebarAction == UseTimebarAction.EndTurn && combatant.Actions.FinishedChoosing);
		}

		/// <summary>
		/// Gets the defend action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetDefendActionCost(Combatant user)
		{
			if (this.ownDefendTimebarCost)
			{
				// Every cost is computed against the action border, so a cost given relative to
				// the border scales with it.
				return this.defendTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the escape action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetEscapeActionCost(Combatant user)
		{
			if (this.ownEscapeTimebarCost)
			{
				return this.escapeTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the none action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetNoneActionCost(Combatant user)
		{
			if (this.ownNoneTimebarCost)
			{
				return this.noneTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the change member action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetChangeMemberActionCost(Combatant user)
		{
			if (this.ownChangeMemberTimebarCost)
			{
				return this.changeMemberTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the grid move action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetGridMoveActionCost(Combatant user)
		{
			if (this.ownGridMoveTimebarCost)
			{
				return this.gridMoveTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the ability action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables of the origin.</param>
		/// <param name="selectedData">Selected data of the origin.</param>
		public override float GetAbilityActionCost(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			ActiveAbility active = ability.GetActiveLevel();
			// Cost priority is the ability level's own cost, then the system ability cost, then
			// the default cost.
			if (active.ownTimebarCost)
			{
				return active.timebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
			}
			if (this.ownAbilityTimebarCost)
			{
				return this.defaultAbilityTimebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
		}

		/// <summary>
		/// Gets the default item action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		public override float GetDefaultItemActionCost(Combatant user)
		{
			if (this.ownItemTimebarCost)
			{
				return this.defaultItemTimebarCost.GetCost(user, this.actionBorder);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder);
		}

		/// <summary>
		/// Gets the item action cost.
		/// </summary>
		/// <returns>The action cost.</returns>
		/// <param name="user">User.</param>
		/// <param name="item">Item.</param>
		/// <param name="localVariables">Local variables of the origin.</param>
		/// <param name="selectedData">Selected data of the origin.</param>
		public override float GetItemActionCost(Combatant user, ItemShortcut item, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// Same order for items: the item's own cost, then the system item cost, then the
			// default cost.
			if (item.Setting.ownTimebarCost)
			{
				return item.Setting.timebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
			}
			if (this.ownItemTimebarCost)
			{
				return this.defaultItemTimebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
			}
			return this.defaultTimebarCost.GetCost(user, this.actionBorder, localVariables, selectedData);
		}

		/// <summary>
		/// Checks whether a combatant has enough timebar left to use an action.
		/// </summary>
		/// <returns><c>true</c> if the combatant can use the action; otherwise <c>false</c>.</returns>
		/// <param name="user">Combatant to check.</param>
		/// <param name="action">Battle action.</param>
		public override bool CheckActionCost(Combatant user, BaseAction action)
		{
			// Uses less-or-equal, so an action that fills the bar exactly to the maximum is
			// allowed, e.g. 600 used plus 400 cost with max 1000.
			return user.Battle.UsedActionBar + action.ActionCost <= this.maxTimebar;
		}

		/// <summary>
		/// Starts the battle.
		/// </summary>
		/// <param name="changed">Battle settings changed.</param>
		public override void StartBattle(bool changed)
		{
			base.StartBattle(changed);
			this.performingActions = false;
			this.selectingCombatant.Clear();
			this.timeRunning = true;
			// The first battle turn starts with the battle
			this.NextBattleTurn();
			// The round set is built after the battle starts, so only combatants in battle at that
			// point count toward the first round.
			this.SetBattleTurnCheck();
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// Starts a new battle turn when all combatant's used their action.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void CheckBattleTurn(Combatant combatant)
		{
			this.turnCombatants.Remove(combatant);
			// The turn counter only advances once every combatant counted for this round has ended
			// its turn or left; removing one not in the set changes nothing.
			if (this.turnCombatants.Count == 0)
			{
				this.NextBattleTurn();
				this.SetBattleTurnCheck();
			}
		}

		/// <summary>
		/// Sets the battle turn for all combatants used.
		/// </summary>
		public virtual void SetBattleTurnCheck()
		{
			this.turnCombatants.Clear();
			List<Combatant> 
			allactiveCombatants = ORK.Game.Combatants.GetInBattle();
			for (int i = 0; i < allactiveCombatants.Count; i++)
			{
				// Uses the same filters as TickGroup so that the round set and the ticked
				// combatants agree.
				if (!this.turnCombatants.Contains(allactiveCombatants[i]) && 
					!allactiveCombatants[i].Status.IsDead && 
					!allactiveCombatants[i].IsPassive && 
					!allactiveCombatants[i].Status.Effects.BlockAllActions &&
					!allactiveCombatants[i].Actions.FinishAttackQueue)
				{
					this.turnCombatants.Add(allactiveCombatants[i]);
				}
			}
		}

		/// <summary>
		/// Limits a combatant's timebar to the maximum.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void LimitActionBar(Combatant combatant)
		{
			if (combatant.Battle.ActionBar > this.maxTimebar)
			{
				combatant.Battle.ActionBar = this.maxTimebar;
			}
		}

		/// <summary>
		/// Prepares a combatant leaving the battle.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CombatantRemovedFromBattle(Combatant combatant)
		{
			base.CombatantRemovedFromBattle(combatant);
			if (this.selectingCombatant != null)
			{
				this.selectingCombatant.Remove(combatant);
			}
		}

		/// <summary>
		/// Removes selecting combatants that are no longer available.
		/// </summary>
		protected virtual void SelectingCombatantCheck()
		{
			for (int i = 0; i < this.selectingCombatant.Count; i++)
			{
				if (this.selectingCombatant[i] == null ||
					this.selectingCombatant[i].Status.IsDead ||
					(!this.selectingCombatant[i].Actions.IsPreChoosing && !this.selectingCombatant[i].Actions.IsChoosing) ||
					!this.selectingCombatant[i].IsPlayerControlled() ||
					this.selectingCombatant[i].IsAIControlled())
				{
					// Steps the index back after removing, so the entry that moved into this slot
					// is checked too.
					this.selectingCombatant.RemoveAt(i--);
				}
			}
		}

		/// <summary>
		/// A combatant has been removed from the battle.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CombatantRemoved(Combatant combatant)
		{
			base.CombatantRemoved(combatant);
			this.CheckBattleTurn(combatant);
		}

		/// <summary>
		/// The turn of a combatant has ended.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void CombatantTurnEnded(Combatant combatant)
		{
			base.CombatantTurnEnded(combatant);
			this.CheckBattleTurn(combatant);
		}

		/// <summary>
		/// Gets whether the timebars can run.
		/// </summary>
		/// <value>Whether the timebars can run.</value>
		protected virtual bool CanTick
		{
			get
			{
				// Battle tick blocked
				return !ORK.Battle.BlockTick &&
					// Menu does pause battle and Menu pauses battle
					!(this.menuPause && ORK.Battle.CheckMenuPause(this.menuPauseInRoot, this.menuPauseInSub, this.menuPauseInTargetSelections)) &&
					// Combatant chooses pauses battle and any combatant is choosing an action
					!(this.choosingPause && ORK.Battle.HasChoosingCombatants) &&
					// Action pause pauses battle and any action is being performed (but not DoT, end of turn, etc.)
					!(this.actionPause && ORK.Battle.Actions.HasActive());
			}
		}

		/// <summary>
		/// Ticks this battle system.
		/// </summary>
		public override void Tick()
		{
			// Menu key handling only applies when the menu is not opened automatically and someone
			// is selecting; the key is read from the first selecting combatant's input.
			if (!this.autoCallBattleMenu && this.selectingCombatant.Count > 0)
			{
				if (this.battleMenuKey.GetButton(this.selectingCombatant[0].InputID))
				{
					this.SelectingCombatantCheck();
					if (this.selectingCombatant.Count > 0 && this.selectingCombatant[0].Actions.IsChoosing)
					{
						if (!this.selectingCombatant[0].Battle.BattleMenu.IsOpen)
						{
							this.selectingCombatant[0].Actions.ChooseAccess(false, true);
						}
						else if (this.battleMenuKeyCloses)
						{
							if (this.battleMenuKeyEndsTurn)
							{
								this.selectingCombatant[0].Battle.EndTurnCommand(false);
								// The combatant is dropped right away after ending its turn, so
								// the next selecting combatant becomes first.
								this.selectingCombatant.RemoveAt(0);
							}
							else
							{
								this.selectingCombatant[0].Battle.EndBattleMenu(false);
							}
						}
					}
				}
				else if (this.battleMenuCancelCloses && 
					InputKey.GetButton(this.battleMenuOwnCancelKey ?
						this.battleMenuCancelKey.StoredAsset :
						Maki.UIBoxes.controls.cancelKey.StoredAsset,
					this.selectingCombatant[0].InputID))
				{
					this.SelectingCombatantCheck();
					if (this.selectingCombatant.Count > 0 && this.selectingCombatant[0].Actions.IsChoosing)
					{
						// The cancel key only closes a menu shown as a list, so cancel inside
						// other menu modes keeps working as back.
						if (this.selectingCombatant[0].Battle.BattleMenu.IsOpen &&
							this.selectingCombatant[0].Battle.BattleMenu.Mode == BattleMenuMode.List)
						{
							if (this.battleMenuKeyEndsTurn)
							{
								this.selectingCombatant[0].Battle.EndTurnCommand(false);
								this.selectingCombatant.RemoveAt(0);
							}
							else
							{
								this.selectingCombatant[0].Battle.EndBattleMenu(false);
							}
						}
					}
				}
			}

			if (this.timeRunning && this.CanTick)
			{
				// Battle time
				this.time += ORK.Game.DeltaBattleTime;
				// At most one tick runs per frame even if DeltaBattleTime covers several
				// intervals; the remainder carries over, e.g. interval 0.05 and delta 0.12 leaves
				// 0.07, which runs one more tick next frame.
				if (this.time > this.tickInterval)
				{
					this.time -= this.tickInterval;
					// With separate ticks, timebars and actions alternate, so each runs only every
					// second interval: with 0.05 s, timebars fill every 0.1 s.
					if (this.separateTicks)
					{
						if (this.currentTick == 0)
						{
							// Timebars
							this.TimeTick();
						}
						else if (this.currentTick == 1)
						{
							// Actions
							this.ActionTick();
						}
						this.currentTick++;
						if (this.currentTick > 1)
						{
							this.currentTick = 0;
						}
					}
					else
					{
						// Timebars
						this.TimeTick();
						// CanTick is checked again because TimeTick may have started a menu or a
						// choosing combatant that pauses the battle before actions start.
						if (this.CanTick)
						{
							// Actions
							this.ActionTick();
						}
					}
				}
			}
			ORK.Battle.FireHUDUpdate();
		}

		/// <summary>
		/// Is battle menu back allowed to be used.
		/// </summary>
		/// <value><c>true</c> if allow back; otherwise, <c>false</c>.</value>
		public override bool IsMenuBackAllowed
		{
			get
			{
				// Menu back is only allowed when the default cancel key closes the menu, because
				// an own key is handled in Tick instead.
				return !this.autoCallBattleMenu && this.battleMenuCancelCloses && !this.battleMenuOwnCancelKey;
			}
		}

		/// <summary>
		/// Allow the battle menu back to end the turn.
		/// </summary>
		/// <value><c>true</c> if allowed to be used; otherwise, <c>false</c>.</value>
		public override bool MenuBackEndsTurn
		{
			get
			{
				return this.autoCallBattleMenu;
			}
		}

		/// <summary>
		/// Uses the control map of the player.
		/// </summary>
		/// <returns>Whether control map should be used.</returns>
		public override bool UseControlMap()
		{
			if (this.selectingControlMap)
			{
				this.SelectingCombatantCheck();
				if (this.selectingCombatant.Count > 0 &&
					this.selectingCombatant[0].IsPlayerControlled() &&
					!this.selectingCombatant[0].IsAIControlled())
				{
					this.selectingCombatant[0].ControlMapTick();
				}
				// Returns true whenever selecting control maps are on, even when no player is
				// selecting, so the player's control map is not used then.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if a combatant should tick.
		/// </summary>
		/// <returns>Whether the combatant tick.</returns>
		public override bool CanCombatantTick()
		{
			// Combatants stop ticking while a running battle is paused, keeping them in step with
			// the timebars.
			if (this.timeRunning && !this.CanTick)
			{
				return false;
			}
			return base.CanCombatantTick();
		}

		/// <summary>
		/// The time tick.
		/// </summary>
		protected virtual void TimeTick()
		{
			// Battle not ended (also not in an event)
			if (!ORK.Battle.BattleEnd && !ORK.Battle.WaitForLastAction)
			{
				this.TickGroup(ORK.Game.Combatants.GetInBattle());
			}
		}

		/// <summary>
		/// Ticks a combatant group.
		/// </summary>
		/// <param name="group">Combatant group.</param>
		protected virtual void TickGroup(List<Combatant> group)
		{
			bool increasedTime = false;
			bool choosing = false;
			for (int i = 0; i < group.Count; i++)
			{
				// Check death
				group[i].Status.CheckDeath();
				// Check if combatant can choose
				if (!group[i].Status.IsDead && !group[i].IsPassive &&
					!group[i].Status.Effects.BlockAllActions && 
					!group[i].Actions.FinishAttackQueue)
				{
					// Time bar running
					if (group[i].Battle.TimeBarRunning && group[i].Battle.ActionBar < this.maxTimebar)
					{
						// Captured before the increase so action time is set only on the tick that
						// crosses the menu border, not on every tick after it.
						bool addActionTime = group[i].Battle.ActionBar < this.menuBorder;

						// Increase timebar value
						float increase = this.timeValue.GetValue(group[i].Call);
						group[i].Battle.ActionBar += increase;

						if (increase != 0)
						{
							increasedTime  = true;
						}

						// Add action time
						if (addActionTime && group[i].Battle.ActionBar >= this.menuBorder)
						{
							// The action time is set once on crossing the menu border, e.g. a bar
							// going 950 to 1010 with border 1000 sets it, and a later tick going
							// 1010 to 1070 does not.
							this.actionTime.SetActionTime(group[i]);
						}
					}
					// Limit
					if (group[i].Battle.ActionBar > this.maxTimebar)
					{
						group[i].Battle.ActionBar = this.maxTimebar;
					}
					// Checks if combatant can be choosing
					if (
						((group[i].IsPlayerControlled() && !group[i].IsAIControlled()) ?
							group[i].Battle.ActionBar >= this.menuBorder :
							group[i].Battle.ActionBar >= this.actionBorder) &&
						group[i].Actions.CanChoose)
					{
						// Choosing
						choosing = true;
						// Add the choosing combatant to the queue
						if (!this.choosingCombatants.Contains(group[i]))
						{
							this.choosingCombatants.Enqueue(group[i]);
						}
					}
					// Already choosing
					else if (group[i].Actions.IsChoosing)
					{
						choosing = true;
					}

					else if (group[i].Battle.UsedActionBar >= this.maxTimebar)
					{
						// Choosing
						choosing = true;
						// Add the choosing combatant to the queue
						if (!this.choosingCombatants.Contains(group[i]))
						{
							this.choosingCombatants.Enqueue(group[i]);
						}
					}
				}
				else
				{
					// Dead, passive, blocked or finishing combatants no longer count toward the
					// current round, so they cannot hold back the turn counter.
					this.turnCombatants.Remove(group[i]);
				}
			}
			// Drains the queue only while nothing blocks choosing; combatants left in the queue
			// stay queued for a later tick, and the queue never holds a combatant twice because
			// enqueueing checks Contains first.
			while (this.choosingCombatants.Count > 0 &&// Any combatant that can choose
				!this.blockChoosing && (!this.actionBlocksChoosing || !ORK.Battle.Actions.HasActive()) &&// No blocking action
				(!this.singleChoosing || !ORK.Battle.HasChoosingCombatants))// Only one combat at a time
			{
				// If the combat can still choose				
				Combatant combatant = this.choosingCombatants.Dequeue();
				// State is checked again because the combatant may have died, left the battle or
				// become blocked since it was queued on an earlier tick.
				if (!combatant.Status.IsDead && combatant.Battle.InBattle &&
					!combatant.Status.Effects.BlockAllActions &&
					!combatant.Actions.FinishAttackQueue)
				{
					bool playerControlled = combatant.IsPlayerControlled() && !combatant.IsAIControlled();
					if (((playerControlled) ?
						combatant.Battle.ActionBar >= this.menuBorder :
						combatant.Battle.ActionBar >= this.actionBorder) &&
						combatant.Actions.CanChoose)
					{
						choosing = true;
						// The first choice of a turn starts the combatant's turn
						if (!combatant.Actions.Fired)
						{
							this.CombatantTurnStarted(combatant);
						}
						if (ORK.Battle.IsGroupAuto(combatant))
						{
							// Actions.Fired is false for the first choice of a turn, so only that
							// choice is passed true.
							combatant.Actions.ChooseAutoAccess(!combatant.Actions.Fired);
						}
						else
						{
							if (playerControlled && !this.selectingCombatant.Contains(combatant))
							{
								this.selectingCombatant.Add(combatant);
							}
							// Own action selection
							combatant.Actions.ChooseAccess(!combatant.Actions.Fired, this.autoCallBattleMenu);
						}
						// With single choosing stop checking as soon as
						// a combatant can select an action
						if (this.singleChoosing)
						{
							break;
						}
					}
					// If the combatant did not yet choose battle actions
					else if (combatant.Actions.IsChoosing)
					{
						// Choosing
						choosing = true;
					}
					else if (combatant.Battle.UsedActionBar >= this.maxTimebar)
					{
						//Choosing
						choosing = true;
						// Finished choosing 
						if (!combatant.Actions.FinishedChoosing)
						{	
							// Use none to indicate that the turn ended	
							combatant.Battle.EndTurnCommand(true);
						}
						// Still has battle actions left but cannot be used anymore
						else if (combatant.Actions.Count > 0 && !combatant.Actions.Fired)
						{
							// Can occur with more than one battle action left
							// The next action might still have enough timebar left to use
							combatant.Actions.DequeueAction();
						}
						// With single choosing stop checking as soon as
						// a combatant can select an action
						if (this.singleChoosing)
						{
							break;
						}
					}
				}
			}
			// The block set by ActionAdded lasts for exactly one choosing pass; it is cleared here
			// so the next tick can let combatants choose again.
			this.blockChoosing = false;

			// Skip time
			if (this.timeSkip && increasedTime && !choosing &&
				this.selectingCombatant.Count == 0 &&
				!ORK.Battle.Actions.Has() &&
				!ORK.Battle.Actions.HasCasting() &&
				!ORK.Battle.Actions.HasActive())
			{
				// With time skip, the group is ticked again right away until someone starts
				// choosing or an action exists, so the recursion depth grows with how many ticks
				// the timebars need; a time value of 0 stops it because increasedTime stays false.
				this.TickGroup(group);
			}
		}

		/// <summary>
		/// The action tick.
		/// </summary>
		protected virtual void ActionTick()
		{
			// Battle not ended (also not in an event)
			if (!ORK.Battle.BattleEnd)
			{
				ORK.Battle.Actions.StartCasting();
				// Check waiting actions
				if (this.dynamicCombat || !this.performingActions)
				{
					this.DoPerformNextAction();
				}
			}
		}

		public override void ActionAdded(BaseAction action)
		{
			if (action != null && this.actionBlocksChoosing)
			{
				// Setting the flag on every added action stops the next choosing pass in TickGroup
				// from starting new choices in the same tick.
				this.blockChoosing = true;
			}
		}

		/// <summary>
		/// Performs the next ready action.
		/// </summary>
		protected override void DoPerformNextAction()
		{
			if (!ORK.Battle.BattleEnd)
			{
				if (ORK.Battle.Actions.Has())
				{
					// Marked as performing before looking for a performable action; each branch
					// below either performs or calls ActionFinished, which clears the mark again.
					this.performingActions = true;
					BaseAction action = ORK.Battle.Actions.NextPerformable();
					if (action != null)
					{
						// Multichoice and Use all actions
						if (this.multiChoice && this.useAllActions &&
							// Not Death and Counter actions
							!action.IsType(ActionType.Death) && !action.IsType(ActionType.CounterAttack))
						{
							// Prevent selecting new battle actions
							action.User.Actions.FinishAttackQueue = true;
						}
						if (!action.IsCasting())
						{
							this.PerformAction(action);
						}
						else if (this.dynamicCombat)
						{
							this.PerformingAction(action);
						}
						else
						{
							// Without dynamic combat a casting action is skipped by finishing at
							// once, so the queue does not stall while it casts.
							this.ActionFinished(null);
						}
					}
					else
					{
						this.ActionFinished(null);
					}
				}
			}
		}

		/// <summary>
		/// Notifies the battle system that an action is performed.
		/// </summary>
		/// <param name="action">Performed action.</param>
		public override void PerformingAction(BaseAction action)
		{
			// 'action == null' is explicitly allowed here
			// Used the wait commands 'performingfinish' and 'performingnofinish'
			// These "actions" aren't notified as finished until their command has finished
			if (this.dynamicCombat && (action == null || !action.isPerforming))
			{
				// Don't allow to call more than once (e.g. after each action command)
				if (action != null)
				{
					action.isPerforming = true;
				}
				// Use borders
				if (this.minTimeBetween > 0)
				{
					// With a minimum time between actions, the next action is held back by that
					// many seconds through a coroutine.
					Maki.StartCoroutine(this.ActionFinishedDelay(action));
				}
				else
				{
					this.ActionFinished(action);
				}
			}
		}

		/// <summary>
		/// Action finished delay.
		/// </summary>
		/// <returns>The wait on enumerator.</returns>
		/// <param name="action">Action to finish.</param>
		protected virtual IEnumerator ActionFinishedDelay(BaseAction action)
		{
			yield return new WaitForSeconds(this.minTimeBetween);
			this.ActionFinished(action);
		}

		/// <summary>
		/// Notifies the battle system that an action has finished.
		/// </summary>
		/// <param name="action">Finished action.</param>
		public override void ActionFinished(BaseAction action)
		{
			// Already finished by something else
			if (!ORK.Battle.BattleEnd && (!(action != null && action.notifiedFinished) || ORK.Battle.WaitForLastAction))
			{
				// Don't allow to call more than once (e.g. after each action command)
				if (action != null)
				{
					action.notifiedFinished = true;
				}
				// Perform next actions
				this.performingActions = false;
				ORK.Battle.CheckBattleEnd();
				if (ORK.Battle.Actions.Has())
				{
					this.PerformNextAction();
				}
			}
		}

		/// <summary>
		/// Adds a battle action of a combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="action">Battle action.</param>
		public override void AddCombatantAction(Combatant combatant, BaseAction action)
		{
			bool check = true;
			// CounterAttack and AutoAttack don't consume action bar
			// Also skip death animation potentially added to the queue twice, i.e. when using retaliation
			if (!combatant.Status.IsDead && !action.IsType(ActionType.CounterAttack) && !action.autoAttackFlag)
			{
				// No multichoice and no usedbar
				if ((!this.multiChoice && combatant.Battle.UsedActionBar == 0) ||
					(this.multiChoice && combatant.Battle.UsedActionBar + action.ActionCost <= this.maxTimebar))
				{
					// Used action cost
					combatant.Battle.UsedActionBar += action.ActionCost;
				}
				else
				{
					check = false;
					ORK.Battle.Actions.AddAccess(new NoneAction(combatant, false));
				}
			}

			// If the action can be added for some other reason
			if (check)
			{
				// Grid move secondary action
				if (action is GridMoveAction)
				{
					combatant.Battle.GridMoveState = GridMoveState.Selected;
				}
				// If the action border isn't reached or actions are already stored
				// Or the fired flag is set (i.e. not the first action from this turn)
				if ((combatant.Battle.ActionBar < this.actionBorder || combatant.Actions.Count > 0) || 
					combatant.Actions.Fired)
				{
					// Queue action for execution
					combatant.Actions.EnqueueAction(action);
				}
				else
				{
					combatant.Actions.Fired = true;
					ORK.Battle.Actions.AddAccess(action);
				}
			}
		}

		/// <summary>
		/// The end of an action.
		/// </summary>
		/// <param name="action">Battle action used.</param>
		public override void EndCombatantAction(BaseAction action)
		{
			if (action != null)
			{
				// Reset used action bar
				action.User.Battle.UsedActionBar -= action.OriginalActionCost;
				// No (negative) costs and consume time
				if (action.ActionCost > 0 && action.ConsumeTime)
				{
					// Remove used action cost from the action bar
					action.User.Battle.ActionBar -= action.ActionCost;
					// This cap only matters when the bar is still above the maximum after the cost
					// is taken off; a bar going below zero is left as it is.
					if (action.User.Battle.ActionBar >= this.maxTimebar)
					{
						action.User.Battle.ActionBar = this.maxTimebar;
					}
				}
				this.CheckActionEffects(action, false);
				// The turn ends when the actions the combatant chose are done
				if (action.User.Actions.Count == 0 &&
					!action.IsType(ActionType.CounterAttack) && !action.autoAttackFlag)
				{
					this.CombatantTurnEnded(action.User);
				}
			}
		}

		/// <summary>
		/// Ends this battle system.
		/// </summary>
		public override void EndBattle()
		{
			this.timeRunning = false;
		}

		#endregion
	}
}
