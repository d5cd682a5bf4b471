using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The battle handler (ORK.Battle): the running battle's system, arena and grid, its state
	/// (turn, outcome, advantage, end), its actions and gains, the battle menus of its combatants,
	/// and its events. The battle system (ORK.Battle.System.settings) runs the battle's turns and
	/// actions; the handler ticks it every frame while the battle runs.
	/// </summary>
	public class Battle
	{
		private BattleSystem system;

		private BattleComponent battleArena;

		private BattleGridComponent grid;

		private BattleLoot loot = new BattleLoot();

		private BattleActions actions = new BattleActions();

		private bool isRunning = false;

		private bool battleEnd = false;

		private bool waitForLastAction = false;

		private bool blockTick = false;

		private bool canEscape = true;

		private bool menuActive = false;

		private int menuUserIndex = 0;

		private int turn = 0;

		private BattleOutcome outcome = BattleOutcome.None;

		private GroupAdvantageType advantage = GroupAdvantageType.None;

		private Combatant selectingCombatant;

		private Combatant cursorOverCombatant;

		private int playerMaxBattleGroupSize = 3;

		private int playerMaxBattleReserveSize = 3;

		private int playerActionsBlock = 0;

		private List<Combatant> choosing = new List<Combatant>();

		private List<Group> autoGroups = new List<Group>();

		private GameObject groupCenter;

		private GameObject groupBaseCenter;

		/// <summary>
		/// Fired when a battle starts.
		/// </summary>
		public event Notify BattleStarted;

		/// <summary>
		/// Fired when a battle ends.
		/// </summary>
		public event Notify BattleEnded;

		/// <summary>
		/// Fired when the battle system changes.
		/// </summary>
		public event Notify SystemChanged;

		/// <summary>
		/// Fired when the turn changes.
		/// </summary>
		public event Notify TurnChanged;

		/// <summary>
		/// Fired when HUDs showing battle information should update.
		/// </summary>
		public event Notify UpdateHUD;

		/// <summary>
		/// Fired with the combatant whose turn is the latest.
		/// </summary>
		public event NotifyCombatant LatestTurn;

		/// <summary>
		/// Fired when a combatant joins the battle.
		/// </summary>
		public event NotifyCombatant CombatantJoined;

		/// <summary>
		/// Fired when a combatant is removed from the battle.
		/// </summary>
		public event NotifyCombatant CombatantRemoved;

		/// <summary>
		/// Fired when an enemy of the player group is defeated.
		/// </summary>
		public event NotifyCombatant EnemyKilled;

		/// <summary>
		/// Fired every frame the battle ticks, with the frame's time.
		/// </summary>
		public event Action<float> BattleTick;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Battle"/> class.
		/// </summary>
		public Battle()
		{

		}

		/// <summary>
		/// Gets the range in which combatants take part in a combatant's battle.
		/// </summary>
		public static IRange BattleRange
		{
			get { return ORK.BattleSettings.battleRange; }
		}

		#region Properties
		/// <summary>
		/// Gets or sets the battle system of the running battle; null if no battle runs.
		/// </summary>
		public BattleSystem System
		{
			get { return this.system; }
			set
			{
				if (this.system != value)
				{
					this.system = value;
					if (this.SystemChanged != null)
					{
						this.SystemChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets the battle arena of the running battle.
		/// </summary>
		public BattleComponent BattleArena
		{
			get { return this.battleArena; }
		}

		/// <summary>
		/// Gets or sets the battle grid of the running battle.
		/// </summary>
		public BattleGridComponent Grid
		{
			get { return this.grid; }
			set { this.grid = value; }
		}

		/// <summary>
		/// Gets the gains of the running battle.
		/// </summary>
		public BattleLoot Loot
		{
			get { return this.loot; }
		}

		/// <summary>
		/// Gets the actions of the running battle.
		/// </summary>
		public BattleActions Actions
		{
			get { return this.actions; }
		}

		/// <summary>
		/// Gets a value indicating whether the battle is ending.
		/// </summary>
		public bool BattleEnd
		{
			get { return this.battleEnd; }
		}

		/// <summary>
		/// Gets a value indicating whether the battle end waits for the last action to finish.
		/// </summary>
		public bool WaitForLastAction
		{
			get { return this.waitForLastAction; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the battle's tick is blocked.
		/// </summary>
		public bool BlockTick
		{
			get { return this.blockTick; }
			set { this.blockTick = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the player can escape the battle.
		/// </summary>
		public bool CanEscape
		{
			get { return this.canEscape; }
			set { this.canEscape = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a battle menu is active.
		/// </summary>
		public bool MenuActive
		{
			get { return this.menuActive; }
			set { this.menuActive = value; }
		}

		/// <summary>
		/// Gets or sets the turn of the running battle.
		/// </summary>
		public int Turn
		{
			get { return this.turn; }
			set
			{
				if (this.turn != value)
				{
					this.turn = value;
					if (this.TurnChanged != null)
					{
						this.TurnChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the outcome of the battle.
		/// </summary>
		public BattleOutcome Outcome
		{
			get { return this.outcome; }
			set { this.outcome = value; }
		}

		/// <summary>
		/// Gets or sets the group advantage of the battle.
		/// </summary>
		public GroupAdvantageType Advantage
		{
			get { return this.advantage; }
			set { this.advantage = value; }
		}

		/// <summary>
		/// Gets or sets the combatant selecting a grid cell or target.
		/// </summary>
		public Combatant SelectingCombatant
		{
			get { return this.selectingCombatant; }
			set { this.selectingCombatant = value; }
		}

		/// <summary>
		/// Gets the combatant the cursor is over.
		/// </summary>
		public Combatant CursorOverCombatant
		{
			get { return this.cursorOverCombatant; }
		}

		/// <summary>
		/// Gets or sets the maximum battle group size of the player group.
		/// </summary>
		public int PlayerMaxBattleGroupSize
		{
			get { return this.playerMaxBattleGroupSize; }
			set { this.playerMaxBattleGroupSize = value; }
		}

		/// <summary>
		/// Gets or sets the maximum battle reserve size of the player group.
		/// </summary>
		public int PlayerMaxBattleReserveSize
		{
			get { return this.playerMaxBattleReserveSize; }
			set { this.playerMaxBattleReserveSize = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the battle system performs actions at the same time.
		/// </summary>
		public bool IsDynamicCombat
		{
			get { return this.system != null && this.system.settings.IsDynamicCombat; }
		}

		/// <summary>
		/// Gets a value indicating whether the battle system uses action times.
		/// </summary>
		public bool UseActionTime
		{
			get { return this.system != null && this.system.settings.UseActionTime; }
		}

		/// <summary>
		/// Gets a value indicating whether combatants are choosing actions.
		/// </summary>
		public bool HasChoosingCombatants
		{
			get { return this.choosing.Count > 0; }
		}

		/// <summary>
		/// Gets a value indicating whether a battle menu selects a target.
		/// </summary>
		public bool IsTargetSelectionActive
		{
			get
			{
				List<Combatant> users = this.GetMenuUsers();
				for (int i = 0; i < users.Count; i++)
				{
					if (BattleMenuMode.Target == users[i].Battle.BattleMenu.Mode)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the number of combatants with an open battle menu.
		/// </summary>
		public int MenuCount
		{
			get { return this.GetMenuUsers().Count; }
		}
		#endregion

		#region Battle state
		/// <summary>
		/// Checks if a battle is running.
		/// </summary>
		public bool IsBattleRunning()
		{
			return this.isRunning && this.system != null;
		}

		/// <summary>
		/// Checks if the running battle is turn based.
		/// </summary>
		public bool IsTurnBased()
		{
			return this.system != null && this.system.settings is TurnBasedBattleSystem;
		}

		/// <summary>
		/// Checks if the running battle is active time.
		/// </summary>
		public bool IsActiveTime()
		{
			return this.system != null && this.system.settings is ActiveTimeBattleSystem;
		}

		/// <summary>
		/// Checks if the running battle is phase based.
		/// </summary>
		public bool IsPhase()
		{
			return this.system != null && this.system.settings is PhaseBattleSystem;
		}

		/// <summary>
		/// Checks if the running battle is real time, i.e. its battle system has no turns, timebars
		/// or phases (none of the turn based, active time and phase systems).
		/// </summary>
		public bool IsRealTime()
		{
			return this.system != null && !this.IsTurnBased() && !this.IsActiveTime() && !this.IsPhase();
		}

		/// <summary>
		/// Checks if a real time battle runs in a battle area, which combatants join as they're added.
		/// </summary>
		public bool IsRealTimeArea()
		{
			return this.IsBattleRunning() && this.IsRealTime() && this.battleArena != null;
		}

		/// <summary>
		/// Checks if combatants' timebars and effects tick.
		/// </summary>
		public bool CanCombatantTick()
		{
			return this.system == null || this.system.settings.CanCombatantTick();
		}

		/// <summary>
		/// Checks if action information texts are shown now, by the action infos of the player.
		/// </summary>
		public bool DisplayInfoTexts()
		{
			ActionInfoNotifications infos = AlliedStateSettings<ActionInfoNotifications>.GetForCombatant(
				ORK.Game.ActiveGroup.Leader, ORK.BattleTexts.actionInfos);
			return infos != null && infos.DisplayInfoTexts();
		}

		/// <summary>
		/// Starts a battle in an arena with a battle system: the gains are cleared, the combatants
		/// in battle join, the battle system starts and the battle started event is fired. The
		/// battle system's start schematic plays before the battle ticks.
		/// </summary>
		/// <param name="arena">The battle arena, or null for a battle without arena.</param>
		/// <param name="battleSystem">The battle system.</param>
		public void StartBattle(BattleComponent arena, BattleSystem battleSystem)
		{
			this.battleArena = arena;
			this.System = battleSystem;
			this.isRunning = true;
			this.battleEnd = false;
			this.waitForLastAction = false;
			this.outcome = BattleOutcome.None;
			this.Turn = 0;
			this.loot.Clear();
			this.actions.ClearStack();
			if (this.IsRealTime() && arena != null)
			{
				ORK.Game.Combatants.StartRealTimeAreaBattle();
			}
			this.system.settings.StartBattle(false);
			if (this.BattleStarted != null)
			{
				this.BattleStarted();
			}
			if (battleSystem.startSchematicAsset.StoredAsset != null)
			{
				this.blockTick = true;
				Schematic.Play(battleSystem.startSchematicAsset.StoredAsset, this, null,
					arena != null ? arena.gameObject : null, ORK.Game.ActiveGroup.Leader, true,
					null, null, () => this.blockTick = false);
			}
		}

		/// <summary>
		/// Changes the battle system of the running battle.
		/// </summary>
		/// <param name="battleSystem">The new battle system.</param>
		/// <param name="clear">If set to <c>true</c> the scheduled actions are removed.</param>
		/// <param name="stop">If set to <c>true</c> the performing actions are stopped.</param>
		public void ChangeType(BattleSystem battleSystem, bool clear, bool stop)
		{
			if (battleSystem != null && battleSystem != this.system)
			{
				if (clear)
				{
					this.actions.RemoveAllScheduledActions();
				}
				if (stop)
				{
					this.actions.StopActiveActions();
				}
				if (this.IsBattleRunning())
				{
					this.system.settings.EndBattle();
					this.System = battleSystem;
					this.system.settings.StartBattle(true);
				}
				else
				{
					this.System = battleSystem;
				}
			}
		}

		/// <summary>
		/// Ticks the running battle: the battle system's tick and the battle tick event; outside
		/// battles the scheduled field actions (e.g. items used in menus) are performed.
		/// Registered to the base framework's tick by ORK.Initialize().
		/// </summary>
		public void Tick()
		{
			if (!this.IsBattleRunning())
			{
				BaseAction action = this.actions.NextPerformable();
				if (action != null)
				{
					action.PerformAction();
				}
			}
			else if (!this.blockTick)
			{
				if (this.waitForLastAction && !this.actions.HasActive())
				{
					this.waitForLastAction = false;
					this.FinishBattle();
				}
				else if (!this.battleEnd)
				{
					ORK.BattleGridSettings.Tick();
					this.system.settings.Tick();
					if (this.BattleTick != null)
					{
						this.BattleTick(Time.deltaTime);
					}
				}
			}
		}

		/// <summary>
		/// Checks if the battle is decided: victory when no living enemy of the player group is
		/// left, defeat when the player group's battle group is dead, escape when no living member
		/// of the player group is left in the battle.
		/// </summary>
		public void CheckBattleEnd()
		{
			if (this.IsBattleRunning() && !this.battleEnd)
			{
				if (ORK.Game.ActiveGroup.AllDeadBattle())
				{
					this.EndBattle(BattleOutcome.Defeat);
				}
				else
				{
					List<Combatant> inBattle = ORK.Game.Combatants.GetInBattle();
					Combatant leader = ORK.Game.ActiveGroup.Leader;
					bool escaped = true;
					for (int i = 0; i < inBattle.Count; i++)
					{
						if (inBattle[i].Group == ORK.Game.ActiveGroup && !inBattle[i].Status.IsDead)
						{
							escaped = false;
						}
					}
					if (escaped)
					{
						this.EndBattle(BattleOutcome.Escape);
						return;
					}
					for (int i = 0; i < inBattle.Count; i++)
					{
						if (inBattle[i].IsEnemy(leader) && !inBattle[i].Status.IsDead)
						{
							return;
						}
					}
					this.EndBattle(BattleOutcome.Victory);
				}
			}
		}

		/// <summary>
		/// Ends the running battle with an outcome; None doesn't end it. The battle finishes when
		/// its performing actions are finished.
		/// </summary>
		/// <param name="battleOutcome">The outcome.</param>
		public void EndBattle(BattleOutcome battleOutcome)
		{
			if (this.IsBattleRunning() && !this.battleEnd && BattleOutcome.None != battleOutcome)
			{
				this.battleEnd = true;
				this.outcome = battleOutcome;
				this.actions.RemoveAllScheduledActions();
				if (this.actions.HasActive())
				{
					this.waitForLastAction = true;
				}
				else
				{
					this.FinishBattle();
				}
			}
		}

		/// <summary>
		/// Cancels the end of the battle, the battle goes on.
		/// </summary>
		public void CancelBattleEnd()
		{
			if (this.battleEnd && this.isRunning)
			{
				this.battleEnd = false;
				this.waitForLastAction = false;
				this.outcome = BattleOutcome.None;
			}
		}

		/// <summary>
		/// Finishes the battle: the battle system ends and the outcome is counted. The battle
		/// system's end schematic of the outcome plays (its collect battle gains node collects the
		/// gains); without one the gains are collected without display. Then the combatants leave
		/// the battle and the battle ended event is fired.
		/// </summary>
		protected void FinishBattle()
		{
			this.system.settings.EndBattle();
			ORK.Statistic.BattleFinished(this.outcome);
			AssetSource<MakinomSchematicAsset> end =
				BattleOutcome.Victory == this.outcome ? this.system.victorySchematicAsset :
				BattleOutcome.Escape == this.outcome ? this.system.escapeSchematicAsset :
				BattleOutcome.Defeat == this.outcome ? this.system.defeatSchematicAsset :
				this.system.leaveArenaSchematicAsset;
			if (end.StoredAsset != null)
			{
				Schematic.Play(end.StoredAsset, this, null,
					this.battleArena != null ? this.battleArena.gameObject : null, ORK.Game.ActiveGroup.Leader, true,
					null, null, this.EndSchematicFinished);
			}
			else
			{
				CollectBattleGainsSettings<GameObjectSelection> collect = new CollectBattleGainsSettings<GameObjectSelection>();
				collect.display = false;
				collect.CollectGains(null, null, false);
				this.EndSchematicFinished();
			}
		}

		/// <summary>
		/// The battle's end schematic finished (or there was none): the combatants leave the
		/// battle and the battle ended event is fired. The gains left stay until they're collected.
		/// </summary>
		protected void EndSchematicFinished()
		{
			ORK.Game.Combatants.EndBattle();
			this.isRunning = false;
			this.battleEnd = false;
			this.ClearState();
			if (this.BattleEnded != null)
			{
				this.BattleEnded();
			}
		}

		/// <summary>
		/// Clears the battle, e.g. when the player group leaves the battle: the battle stops without
		/// an outcome.
		/// </summary>
		public void ClearBattle()
		{
			this.isRunning = false;
			this.battleEnd = false;
			this.waitForLastAction = false;
			this.ClearState();
		}

		/// <summary>
		/// Clears the state of a battle.
		/// </summary>
		protected void ClearState()
		{
			this.actions.ClearStack();
			this.choosing.Clear();
			this.autoGroups.Clear();
			this.battleArena = null;
			this.grid = null;
			this.selectingCombatant = null;
			this.cursorOverCombatant = null;
			this.menuActive = false;
			this.menuUserIndex = 0;
			this.System = null;
		}

		/// <summary>
		/// Clears the battle handler, e.g. for a new game: the battle and its gains.
		/// </summary>
		public void Clear()
		{
			this.ClearBattle();
			this.loot.Clear();
			this.outcome = BattleOutcome.None;
			this.advantage = GroupAdvantageType.None;
			this.canEscape = true;
			this.blockTick = false;
			this.playerActionsBlock = 0;
			this.turn = 0;
		}

		/// <summary>
		/// Fires the HUD update event.
		/// </summary>
		public void FireHUDUpdate()
		{
			if (this.UpdateHUD != null)
			{
				this.UpdateHUD();
			}
		}

		/// <summary>
		/// Fires the latest turn event for a combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose turn started.</param>
		public void FireLatestTurn(Combatant combatant)
		{
			if (this.LatestTurn != null)
			{
				this.LatestTurn(combatant);
			}
		}
		#endregion

		#region Combatants
		/// <summary>
		/// A combatant joins the running battle.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void Join(Combatant combatant)
		{
			if (combatant != null && this.IsBattleRunning() && !combatant.Battle.InBattle)
			{
				combatant.Battle.StartBattle();
				ORK.Game.Combatants.AddInBattle(combatant);
				this.system.settings.CombatantJoinTurnOrder(combatant);
				ORK.Game.Bestiary.Encounter(combatant);
				if (this.CombatantJoined != null)
				{
					this.CombatantJoined(combatant);
				}
			}
		}

		/// <summary>
		/// Adds a new combatant to the running battle, e.g. a body part that is created in battle.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void AddToBattle(Combatant combatant)
		{
			this.Join(combatant);
		}

		/// <summary>
		/// Removes a combatant from the running battle.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="removeActions">If set to <c>true</c> the combatant's scheduled actions are removed.</param>
		/// <param name="checkEnd">If set to <c>true</c> the battle end is checked.</param>
		public void RemoveCombatant(Combatant combatant, bool removeActions, bool checkEnd)
		{
			if (combatant != null)
			{
				if (removeActions)
				{
					this.actions.RemoveFromUser(combatant);
				}
				this.RemoveChoosingCombatant(combatant);
				ORK.Game.Combatants.RemoveInBattle(combatant);
				if (this.system != null)
				{
					this.system.settings.CombatantRemovedFromBattle(combatant);
				}
				if (this.CombatantRemoved != null)
				{
					this.CombatantRemoved(combatant);
				}
				if (checkEnd)
				{
					this.CheckBattleEnd();
				}
			}
		}

		/// <summary>
		/// An enemy of the player group was defeated: it's counted, the enemy killed event is fired
		/// and its loot and experience are added to the battle's gains (dropped and collected at
		/// once if the gains collection says so: the battle system's own, else the battle end settings' default).
		/// </summary>
		/// <param name="combatant">The defeated combatant.</param>
		public void EnemyDefeated(Combatant combatant)
		{
			if (combatant != null)
			{
				ORK.Statistic.EnemyKilled(combatant.Setting.ID);
				if (this.EnemyKilled != null)
				{
					this.EnemyKilled(combatant);
				}
				if (this.IsBattleRunning())
				{
					BattleGainsCollection collection = this.system.ownGainsCollection ? this.system.gainsCollection : ORK.BattleEnd.gainsCollection;
					ORK.Access.Battle.GetGainsFrom(combatant, this.loot.Loot, collection == null || collection.useInventoryAddType);
					if (collection != null && collection.collectImmediately)
					{
						this.DropGains(combatant, collection);
						collection.collectGains.CollectGains(combatant.Call, null, true);
					}
				}
			}
		}

		/// <summary>
		/// Drops the battle's gains into the game world at a defeated combatant, as the gains
		/// collection says for items, AI, recipes and currency; dropped gains leave the battle's gains.
		/// </summary>
		/// <param name="combatant">The defeated combatant.</param>
		/// <param name="collection">The gains collection settings.</param>
		protected void DropGains(Combatant combatant, BattleGainsCollection collection)
		{
			List<IShortcut> gains = this.loot.Loot;
			for (int i = gains.Count - 1; i >= 0; i--)
			{
				if ((collection.dropItems && (gains[i] is ItemShortcut || gains[i] is EquipShortcut)) ||
					(collection.dropAI && (gains[i] is AIBehaviourShortcut || gains[i] is AIRulesetShortcut)) ||
					(collection.dropRecipes && gains[i] is CraftingRecipeShortcut) ||
					(collection.dropCurrency && gains[i] is CurrencyShortcut))
				{
					ORK.Game.Scene.Drop(gains[i], combatant.GameObject, -1);
					gains.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Revives a dead combatant at the end of the battle, if the battle end settings revive.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void ReviveBonus(Combatant combatant)
		{
			if (ORK.BattleEnd.reviveAfterBattle && combatant.Status.IsDead)
			{
				ORK.Access.Combatant.Regenerate(combatant, true);
			}
		}

		/// <summary>
		/// Regenerates a living combatant at the end of the battle, if the battle end settings regenerate.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void EndBonus(Combatant combatant)
		{
			if (ORK.BattleEnd.regenerateAfterBattle && !combatant.Status.IsDead)
			{
				ORK.Access.Combatant.Regenerate(combatant, false);
			}
		}

		/// <summary>
		/// Lets a combatant, or every combatant in battle, look at the center of its enemies.
		/// </summary>
		/// <param name="combatant">The combatant, or null for every combatant in battle.</param>
		public void SetLooks(Combatant combatant)
		{
			List<Combatant> list = combatant != null ?
				new List<Combatant>() { combatant } :
				ORK.Game.Combatants.GetInBattle();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].GameObject != null)
				{
					List<Combatant> enemies = ORK.Game.Combatants.Get(list[i], true, Battle.BattleRange,
						Consider.Yes, Consider.No, Consider.Yes, null);
					GameObject center = this.GetGroupCenter(enemies);
					if (center != null)
					{
						Vector3 position = center.transform.position;
						position.y = list[i].GameObject.transform.position.y;
						list[i].GameObject.transform.LookAt(position);
					}
				}
			}
		}

		/// <summary>
		/// Gets a game object at the center of the combatants' positions.
		/// </summary>
		/// <returns>The center, or null if no combatant is spawned.</returns>
		/// <param name="combatants">The combatants.</param>
		public GameObject GetGroupCenter(List<Combatant> combatants)
		{
			return this.GetCenter(combatants, false, ref this.groupCenter, "_GroupCenter");
		}

		/// <summary>
		/// Gets a game object at the center of the combatants' positions, at the height of the lowest one.
		/// </summary>
		/// <returns>The center, or null if no combatant is spawned.</returns>
		/// <param name="combatants">The combatants.</param>
		public GameObject GetGroupBaseCenter(List<Combatant> combatants)
		{
			return this.GetCenter(combatants, true, ref this.groupBaseCenter, "_GroupBaseCenter");
		}

		private GameObject GetCenter(List<Combatant> combatants, bool atBase, ref GameObject center, string name)
		{
			Vector3 sum = Vector3.zero;
			float lowest = float.MaxValue;
			int count = 0;
			if (combatants != null)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null && combatants[i].GameObject != null)
					{
						Vector3 position = combatants[i].GameObject.transform.position;
						sum += position;
						lowest = Mathf.Min(lowest, position.y);
						count++;
					}
				}
			}
			if (count == 0)
			{
				return null;
			}
			if (center == null)
			{
				center = new GameObject(name);
			}
			Vector3 result = sum / count;
			if (atBase)
			{
				result.y = lowest;
			}
			center.transform.position = result;
			return center;
		}
		#endregion

		#region Auto battle
		/// <summary>
		/// Lets a combatant's whole group battle automatically for the rest of the battle.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void SetGroupAuto(Combatant combatant)
		{
			if (combatant != null && combatant.Group != null && !this.autoGroups.Contains(combatant.Group))
			{
				this.autoGroups.Add(combatant.Group);
			}
		}

		/// <summary>
		/// Checks if a combatant's group battles automatically.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public bool IsGroupAuto(Combatant combatant)
		{
			return combatant != null && combatant.Group != null && this.autoGroups.Contains(combatant.Group);
		}
		#endregion

		#region Battle menus
		/// <summary>
		/// Adds a combatant that chooses its actions.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void AddChoosingCombatant(Combatant combatant)
		{
			if (combatant != null && !this.choosing.Contains(combatant))
			{
				this.choosing.Add(combatant);
			}
		}

		/// <summary>
		/// Removes a combatant that chose its actions (or died).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void RemoveChoosingCombatant(Combatant combatant)
		{
			this.choosing.Remove(combatant);
		}

		/// <summary>
		/// Gets the choosing combatants with an open battle menu.
		/// </summary>
		protected List<Combatant> GetMenuUsers()
		{
			List<Combatant> list = new List<Combatant>();
			for (int i = 0; i < this.choosing.Count; i++)
			{
				if (this.choosing[i].Battle.BattleMenu.IsOpen)
				{
					list.Add(this.choosing[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the combatant whose battle menu is controlled.
		/// </summary>
		/// <returns>The menu user, or null if no battle menu is open.</returns>
		public Combatant GetMenuUser()
		{
			List<Combatant> users = this.GetMenuUsers();
			if (users.Count > 0)
			{
				this.menuUserIndex = Mathf.Clamp(this.menuUserIndex, 0, users.Count - 1);
				return users[this.menuUserIndex];
			}
			return null;
		}

		/// <summary>
		/// Changes which of the open battle menus is controlled.
		/// </summary>
		/// <param name="change">The change of the menu user index, e.g. 1 for the next.</param>
		public void ChangeMenuUserIndex(int change)
		{
			int count = this.GetMenuUsers().Count;
			if (count > 0)
			{
				this.menuUserIndex = ((this.menuUserIndex + change) % count + count) % count;
			}
		}

		/// <summary>
		/// Changes the use level of the abilities listed in the menu user's battle menu.
		/// </summary>
		/// <param name="change">The level change.</param>
		public void ChangeMenuAbilityLevel(int change)
		{
			Combatant user = this.GetMenuUser();
			if (user != null)
			{
				bool changed = false;
				List<BMItem> items = user.Battle.BattleMenu.Items;
				for (int i = 0; i < items.Count; i++)
				{
					AbilityShortcut ability = items[i].DescriptionContent as AbilityShortcut;
					if (ability != null && ability.ChangeUseLevel(change, false))
					{
						changed = true;
					}
				}
				if (changed)
				{
					user.Battle.BattleMenu.Show(false);
				}
			}
		}

		/// <summary>
		/// Checks if an open battle menu pauses the battle.
		/// </summary>
		/// <param name="inRoot">Pause while a menu shows its root list.</param>
		/// <param name="inSub">Pause while a menu shows a sub menu.</param>
		/// <param name="inTargetSelection">Pause while a menu selects a target.</param>
		public bool CheckMenuPause(bool inRoot, bool inSub, bool inTargetSelection)
		{
			List<Combatant> users = this.GetMenuUsers();
			for (int i = 0; i < users.Count; i++)
			{
				BattleMenuMode mode = users[i].Battle.BattleMenu.Mode;
				if ((BattleMenuMode.List == mode && inRoot) ||
					(BattleMenuMode.Target == mode && inTargetSelection) ||
					(BattleMenuMode.List != mode && BattleMenuMode.Target != mode && inSub))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A combatant was clicked: a battle menu selecting targets accepts it as target,
		/// otherwise the battle system is told.
		/// </summary>
		/// <returns><c>true</c> if a battle menu accepted the combatant as target.</returns>
		/// <param name="combatant">The combatant.</param>
		public bool CombatantClicked(Combatant combatant)
		{
			List<Combatant> users = this.GetMenuUsers();
			for (int i = 0; i < users.Count; i++)
			{
				ActiveBattleMenu menu = users[i].Battle.BattleMenu;
				if (BattleMenuMode.Target == menu.Mode && menu.Targets != null)
				{
					int index = menu.Targets.IndexOf(combatant);
					if (index >= 0)
					{
						return menu.AcceptTarget(index);
					}
				}
			}
			if (this.system != null && combatant != null)
			{
				this.system.settings.CombatantClicked(combatant);
			}
			return false;
		}

		/// <summary>
		/// The cursor is over a combatant (null if over none): a battle menu selecting targets selects it.
		/// </summary>
		/// <returns><c>true</c> if a battle menu selected the combatant as target.</returns>
		/// <param name="combatant">The combatant.</param>
		public bool CombatantCursorOver(Combatant combatant)
		{
			if (this.cursorOverCombatant != combatant)
			{
				this.cursorOverCombatant = combatant;
				if (combatant != null)
				{
					List<Combatant> users = this.GetMenuUsers();
					for (int i = 0; i < users.Count; i++)
					{
						ActiveBattleMenu menu = users[i].Battle.BattleMenu;
						if (BattleMenuMode.Target == menu.Mode && menu.Targets != null)
						{
							int index = menu.Targets.IndexOf(combatant);
							if (index >= 0)
							{
								menu.SelectTarget(index);
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Blocks (1) or releases (-1) the player's control while the player is in action, if the
		/// battle system blocks the player's control during player actions.
		/// </summary>
		/// <param name="change">The change.</param>
		public void DoPlayerActionsBlock(int change)
		{
			bool blocked = this.playerActionsBlock > 0;
			this.playerActionsBlock = Mathf.Max(0, this.playerActionsBlock + change);
			if (this.system != null &&
				(BattleControlBlock.PlayerActions == this.system.playerControl ||
					BattleControlBlock.AllActions == this.system.playerControl) &&
				blocked != (this.playerActionsBlock > 0))
			{
				Maki.Control.SetBlockPlayer(this.playerActionsBlock > 0 ? 1 : -1, true);
			}
		}
		#endregion

		#region Action costs
		/// <summary>
		/// Gets the action cost of the defend command.
		/// </summary>
		public float GetDefendActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetDefendActionCost(user) : 0;
		}

		/// <summary>
		/// Gets the action cost of the escape command.
		/// </summary>
		public float GetEscapeActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetEscapeActionCost(user) : 0;
		}

		/// <summary>
		/// Gets the action cost of the none command.
		/// </summary>
		public float GetNoneActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetNoneActionCost(user) : 0;
		}

		/// <summary>
		/// Gets the action cost of changing a member.
		/// </summary>
		public float GetChangeMemberActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetChangeMemberActionCost(user) : 0;
		}

		/// <summary>
		/// Gets the action cost of a grid move.
		/// </summary>
		public float GetGridMoveActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetGridMoveActionCost(user) : 0;
		}

		/// <summary>
		/// Gets the battle system's default action cost settings of items.
		/// </summary>
		/// <returns>The action cost settings, or null if the battle system uses none.</returns>
		public ActionCost GetDefaultItemActionCost(Combatant user)
		{
			return this.system != null ? this.system.settings.GetItemActionCostSettings(null) : null;
		}
		#endregion

		#region Save game
		/// <summary>
		/// Gets the battle handler's save data: the player group's battle group and reserve sizes.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("playerMaxBattleGroupSize", this.playerMaxBattleGroupSize);
			data.Set("playerMaxBattleReserveSize", this.playerMaxBattleReserveSize);
			return data;
		}

		/// <summary>
		/// Loads the battle handler's save data.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				data.Get("playerMaxBattleGroupSize", ref this.playerMaxBattleGroupSize);
				data.Get("playerMaxBattleReserveSize", ref this.playerMaxBattleReserveSize);
			}
		}
		#endregion
	}
}
