using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant battle: the battle state of a combatant (in battle, turn, action bar, action and delay time,
	/// grid move range), its battle menu, targets, attackers, steal states and reuse blocks of abilities and items.
	/// </summary>
	public class CombatantBattle
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// True while the combatant is in battle.
		/// </summary>
		protected bool inBattle = false;

		/// <summary>
		/// The battle menu, created by InitBattleMenu.
		/// </summary>
		protected ActiveBattleMenu battleMenu;

		/// <summary>
		/// The use blocks (reuse times) of abilities and items.
		/// </summary>
		protected List<UseBlock> useBlock = new List<UseBlock>();

		/// <summary>
		/// The start values (maximum reuse times) of the use blocks.
		/// </summary>
		protected Dictionary<UseBlock, float> useBlockMax = new Dictionary<UseBlock, float>();

		/// <summary>
		/// The targets of the last action.
		/// </summary>
		protected List<Combatant> lastTargets = new List<Combatant>();

		/// <summary>
		/// The combatants that attacked this combatant.
		/// </summary>
		protected List<Combatant> attackedBy = new List<Combatant>();

		/// <summary>
		/// The combatants this combatant attacked.
		/// </summary>
		protected List<Combatant> attacked = new List<Combatant>();

		/// <summary>
		/// The combatant links, created on first use.
		/// </summary>
		protected CombatantLinks combatantLinks;

		/// <summary>
		/// The battle statistic.
		/// </summary>
		protected BattleStatistic statistic = new BattleStatistic();

		/// <summary>
		/// The action bar (turn based: actions per turn, active time: the time bar).
		/// </summary>
		protected float actionBar = 0;

		/// <summary>
		/// The used action bar.
		/// </summary>
		protected float usedActionBar = 0;

		/// <summary>
		/// The action time (real time: the time until the next action).
		/// </summary>
		protected float actionTime = 0;

		/// <summary>
		/// The maximum action time.
		/// </summary>
		protected float actionTimeMax = 0;

		/// <summary>
		/// The delay time after an action.
		/// </summary>
		protected float delayTime = 0;

		/// <summary>
		/// The maximum delay time.
		/// </summary>
		protected float delayTimeMax = 0;

		/// <summary>
		/// The remaining grid move range.
		/// </summary>
		protected float gridMoveRange = 0;

		/// <summary>
		/// The maximum grid move range.
		/// </summary>
		protected float gridMoveRangeMax = 0;

		/// <summary>
		/// The turn value (the turn order value in turn based battles).
		/// </summary>
		protected float turnValue = 0;

		/// <summary>
		/// The turn number.
		/// </summary>
		protected int turn = 0;

		/// <summary>
		/// The turn state.
		/// </summary>
		protected CombatantTurnState turnState = CombatantTurnState.BeforeTurn;

		/// <summary>
		/// True while defending.
		/// </summary>
		protected bool defending = false;

		/// <summary>
		/// Creates the battle handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantBattle(Combatant owner)
		{
			this.owner = owner;
		}

		#region Properties
		/// <summary>
		/// True while the combatant is in battle.
		/// </summary>
		public virtual bool InBattle
		{
			get { return this.inBattle; }
		}

		/// <summary>
		/// Gets the battle menu.
		/// </summary>
		public virtual ActiveBattleMenu BattleMenu
		{
			get { return this.battleMenu; }
		}

		/// <summary>
		/// Gets the battle statistic.
		/// </summary>
		public virtual BattleStatistic Statistic
		{
			get { return this.statistic; }
		}

		/// <summary>
		/// The combatant that killed this combatant, null if none.
		/// </summary>
		public virtual Combatant KilledBy
		{
			get;
			set;
		}

		/// <summary>
		/// The index of the combatant in its battle group (e.g. for battle spots).
		/// </summary>
		public virtual int BattleGroupIndex
		{
			get;
			set;
		}

		/// <summary>
		/// True if an item was stolen from the combatant.
		/// </summary>
		public virtual bool ItemStolen
		{
			get;
			set;
		}

		/// <summary>
		/// True if currency was stolen from the combatant.
		/// </summary>
		public virtual bool CurrencyStolen
		{
			get;
			set;
		}

		/// <summary>
		/// True if the combatant attacks automatically (real time battles).
		/// </summary>
		public virtual bool EnableAutoAttack
		{
			get;
			set;
		}

		/// <summary>
		/// True while the combatant's action time runs.
		/// </summary>
		public virtual bool ActionTimeRunning
		{
			get;
			set;
		}

		/// <summary>
		/// True while the combatant's time bar fills (active time battles).
		/// </summary>
		public virtual bool TimeBarRunning
		{
			get { return this.inBattle && !this.owner.Status.IsDead && !this.owner.Actions.IsCasting; }
		}

		/// <summary>
		/// The grid move state of the combatant's turn.
		/// </summary>
		public virtual GridMoveState GridMoveState
		{
			get;
			set;
		}

		/// <summary>
		/// The turn value used to preview the turn order.
		/// </summary>
		public virtual float TurnValueDummy
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the action bar.
		/// </summary>
		public virtual float ActionBar
		{
			get { return this.actionBar; }
			set
			{
				if (this.actionBar != value)
				{
					this.actionBar = value;
					this.owner.Events.FireActionBarChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the used action bar.
		/// </summary>
		public virtual float UsedActionBar
		{
			get { return this.usedActionBar; }
			set
			{
				if (this.usedActionBar != value)
				{
					this.usedActionBar = value;
					this.owner.Events.FireActionBarChanged();
				}
			}
		}

		/// <summary>
		/// Gets the maximum action bar (the battle system's time bar or actions per turn).
		/// </summary>
		public virtual float MaxActionBar
		{
			get { return this.actionBar > this.usedActionBar ? this.actionBar : this.usedActionBar; }
		}

		/// <summary>
		/// Gets or sets the action time.
		/// </summary>
		public virtual float ActionTime
		{
			get { return this.actionTime; }
			set
			{
				this.actionTime = value;
				if (this.actionTime > this.actionTimeMax)
				{
					this.actionTimeMax = this.actionTime;
				}
				this.owner.Events.FireActionTimeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the maximum action time (the action time is lowered to it if above).
		/// </summary>
		public virtual float ActionTimeMax
		{
			get { return this.actionTimeMax; }
			set
			{
				this.actionTimeMax = value;
				if (this.actionTime > this.actionTimeMax)
				{
					this.actionTime = this.actionTimeMax;
				}
				this.owner.Events.FireActionTimeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the delay time.
		/// </summary>
		public virtual float DelayTime
		{
			get { return this.delayTime; }
			set
			{
				this.delayTime = value < 0 ? 0 : value;
				this.delayTimeMax = this.delayTime;
				this.owner.Events.FireDelayTimeChanged();
			}
		}

		/// <summary>
		/// Gets the maximum delay time (the last set delay time).
		/// </summary>
		public virtual float DelayTimeMax
		{
			get { return this.delayTimeMax; }
		}

		/// <summary>
		/// Gets or sets the remaining grid move range.
		/// </summary>
		public virtual float GridMoveRange
		{
			get { return this.gridMoveRange; }
			set
			{
				this.gridMoveRange = value < 0 ? 0 : value;
				this.owner.Events.FireGridMoveRangeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the maximum grid move range (set at each turn start, see ResetGridMove).
		/// </summary>
		public virtual float GridMoveRangeMax
		{
			get { return this.gridMoveRangeMax; }
			set
			{
				this.gridMoveRangeMax = value < 0 ? 0 : value;
				this.owner.Events.FireGridMoveRangeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the turn value.
		/// </summary>
		public virtual float TurnValue
		{
			get { return this.turnValue; }
			set
			{
				this.turnValue = value;
				this.owner.Events.FireTurnValueChanged();
			}
		}

		/// <summary>
		/// Gets or sets the turn number.
		/// </summary>
		public virtual int Turn
		{
			get { return this.turn; }
			set { this.turn = value; }
		}

		/// <summary>
		/// Gets or sets the turn state.
		/// </summary>
		public virtual CombatantTurnState TurnState
		{
			get { return this.turnState; }
			set
			{
				if (this.turnState != value)
				{
					this.turnState = value;
					this.owner.Events.FireTurnStateChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets if the combatant is defending.
		/// </summary>
		public virtual bool Defending
		{
			get { return this.defending; }
			set
			{
				if (this.defending != value)
				{
					this.defending = value;
					this.owner.Events.FireDefendingStateChanged();
				}
			}
		}
		#endregion

		#region Start and end
		/// <summary>
		/// Creates the battle menu of the combatant.
		/// </summary>
		public virtual void InitBattleMenu()
		{
			if (this.battleMenu != null)
			{
				this.battleMenu.Close();
			}
			this.battleMenu = new ActiveBattleMenu(this.owner);
		}

		/// <summary>
		/// Closes the battle menu.
		/// </summary>
		/// <param name="clearActions">True, if the chosen actions are cleared.</param>
		public virtual void EndBattleMenu(bool clearActions)
		{
			if (this.battleMenu != null)
			{
				this.battleMenu.Close();
			}
			if (clearActions)
			{
				this.owner.Actions.ClearNextActions();
			}
		}

		/// <summary>
		/// The combatant starts a battle: turn, action bar, targets and steal states are reset.
		/// </summary>
		public virtual void StartBattle()
		{
			this.inBattle = true;
			this.turn = 0;
			this.turnState = CombatantTurnState.BeforeTurn;
			this.actionBar = 0;
			this.usedActionBar = 0;
			this.actionTime = 0;
			this.delayTime = 0;
			this.defending = false;
			this.ItemStolen = false;
			this.CurrencyStolen = false;
			this.KilledBy = null;
			this.ResetGridMove();
			this.lastTargets.Clear();
			this.attackedBy.Clear();
			this.attacked.Clear();
			this.RemoveBattleStartBlocks();
			this.owner.Events.FireBattleStateChanged();
		}

		/// <summary>
		/// The combatant can move on the grid again (at battle start and each turn start): its move
		/// range is the move command's move range plus its grid move range bonuses.
		/// </summary>
		public virtual void ResetGridMove()
		{
			this.GridMoveState = GridMoveState.Available;
			this.gridMoveRangeMax = ORK.BattleGridSettings.moveCommand.moveRange.GetValue(this.owner.Call) +
				this.owner.Status.GetGridMoveRangeBonus();
			this.gridMoveRange = this.gridMoveRangeMax;
			this.owner.Events.FireGridMoveRangeChanged();
		}

		/// <summary>
		/// The combatant ends the battle: the battle menu is closed, battle-only use blocks are removed.
		/// </summary>
		public virtual void EndBattle()
		{
			this.inBattle = false;
			this.defending = false;
			this.EndBattleMenu(true);
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (this.useBlock[i].removeOnBattleEnd)
				{
					this.RemoveBlockAt(i);
				}
			}
			this.owner.Events.FireBattleStateChanged();
		}

		/// <summary>
		/// The combatant escapes from the battle.
		/// </summary>
		public virtual void Escape()
		{
			if (this.inBattle)
			{
				ORK.Battle.RemoveCombatant(this.owner, true, true);
				this.EndBattle();
				ORK.Battle.CheckBattleEnd();
			}
		}

		/// <summary>
		/// Ends the combatant's turn by choosing no action.
		/// </summary>
		/// <param name="animate">True, if the none action is animated.</param>
		public virtual void EndTurnCommand(bool animate)
		{
			this.EndBattleMenu(false);
			this.owner.Actions.AddAccess(new NoneAction(this.owner, animate), false);
		}

		/// <summary>
		/// Starts choosing the grid orientation of the combatant in its battle menu; the notify is called
		/// when the battle menu closed. Not player controlled combatants or combatants without a grid cell
		/// keep their orientation and the notify is called at once.
		/// </summary>
		/// <param name="finished">Called when the orientation was chosen.</param>
		/// <param name="reopen">True, if the battle menu is reopened after the selection.</param>
		public virtual void ChooseGridOrientation(Notify finished, bool reopen)
		{
			if (this.owner.IsPlayerControlled() && !this.owner.IsAIControlled() && this.owner.Grid.Cell != null)
			{
				if (this.battleMenu == null)
				{
					this.InitBattleMenu();
				}
				Notify closed = null;
				closed = delegate()
				{
					this.owner.Events.BattleMenuClosedSimple -= closed;
					if (finished != null)
					{
						finished();
					}
				};
				this.owner.Events.BattleMenuClosedSimple += closed;
				this.battleMenu.StartGridOrientationSelection(this.owner.Shortcuts.GridOrientationShortcut, reopen);
			}
			else if (finished != null)
			{
				finished();
			}
		}
		#endregion

		#region Action costs
		/// <summary>
		/// True if the action cost fits in the remaining action bar.
		/// </summary>
		/// <param name="cost">The action cost.</param>
		public virtual bool CheckActionCost(float cost)
		{
			return this.usedActionBar + cost <= this.actionBar;
		}

		/// <summary>
		/// True if the action cost (calculated for the combatant) fits in the remaining action bar.
		/// </summary>
		/// <param name="cost">The action cost, null costs nothing.</param>
		public virtual bool CheckActionCost(ActionCost cost)
		{
			return this.CheckActionCost(cost != null ? cost.GetCost(this.owner) : 0);
		}

		/// <summary>
		/// True if an action with the cost can be used (outside of battle always).
		/// </summary>
		/// <param name="cost">The action cost.</param>
		public virtual bool CanUse(float cost)
		{
			return !this.inBattle || !ORK.Battle.IsBattleRunning() || this.CheckActionCost(cost);
		}
		#endregion

		#region Targets and attackers
		/// <summary>
		/// Gets the targets of the last action.
		/// </summary>
		public virtual List<Combatant> LastTargets
		{
			get { return this.lastTargets; }
		}

		/// <summary>
		/// Adds a target of the last action.
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void AddToLastTargets(Combatant target)
		{
			if (target != null && !this.lastTargets.Contains(target))
			{
				this.lastTargets.Add(target);
				this.owner.Events.FireLastTargetsChanged();
			}
		}

		/// <summary>
		/// Removes a target of the last action.
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void RemoveFromLastTargets(Combatant target)
		{
			if (this.lastTargets.Remove(target))
			{
				this.owner.Events.FireLastTargetsChanged();
			}
		}

		/// <summary>
		/// Clears the targets of the last action.
		/// </summary>
		public virtual void ClearLastTargets()
		{
			if (this.lastTargets.Count > 0)
			{
				this.lastTargets.Clear();
				this.owner.Events.FireLastTargetsChanged();
			}
		}

		/// <summary>
		/// Gets the combatants that attacked this combatant.
		/// </summary>
		public virtual List<Combatant> AttackedBy
		{
			get { return this.attackedBy; }
		}

		/// <summary>
		/// Gets the combatants this combatant attacked.
		/// </summary>
		public virtual List<Combatant> Attacked
		{
			get { return this.attacked; }
		}

		/// <summary>
		/// Stores that an attacker attacked this combatant (and that the attacker attacked it).
		/// </summary>
		/// <param name="attacker">The attacker.</param>
		public virtual void SetAttackedBy(Combatant attacker)
		{
			if (attacker != null && attacker != this.owner)
			{
				if (!this.attackedBy.Contains(attacker))
				{
					this.attackedBy.Add(attacker);
				}
				if (!attacker.Battle.attacked.Contains(this.owner))
				{
					attacker.Battle.attacked.Add(this.owner);
				}
				this.owner.Events.FireAttackedBy(attacker);
			}
		}

		/// <summary>
		/// Removes an attacker.
		/// </summary>
		/// <param name="attacker">The attacker.</param>
		/// <param name="notify">True, if the attacked by event is fired.</param>
		public virtual void RemoveAttackedBy(Combatant attacker, bool notify)
		{
			if (attacker != null && this.attackedBy.Remove(attacker))
			{
				attacker.Battle.attacked.Remove(this.owner);
				if (notify)
				{
					this.owner.Events.FireAttackedBy(attacker);
				}
			}
		}

		/// <summary>
		/// Clears the attackers.
		/// </summary>
		public virtual void ClearAttackedBy()
		{
			for (int i = 0; i < this.attackedBy.Count; i++)
			{
				this.attackedBy[i].Battle.attacked.Remove(this.owner);
			}
			this.attackedBy.Clear();
			this.owner.Events.FireAttackedBy(null);
		}

		/// <summary>
		/// True if a combatant of the faction attacked this combatant.
		/// </summary>
		/// <param name="faction">The faction.</param>
		public virtual bool CheckAttackedByFaction(FactionSetting faction)
		{
			for (int i = 0; i < this.attackedBy.Count; i++)
			{
				if (this.attackedBy[i].Group.Faction == faction)
				{
					return true;
				}
			}
			return this.KilledBy != null && this.KilledBy.Group.Faction == faction;
		}

		/// <summary>
		/// True if the combatant has combatant links.
		/// </summary>
		public virtual bool HasCombatantLinks
		{
			get { return this.combatantLinks != null && this.combatantLinks.Has; }
		}

		/// <summary>
		/// Gets the combatant links.
		/// </summary>
		public virtual CombatantLinks CombatantLinks
		{
			get
			{
				if (this.combatantLinks == null)
				{
					this.combatantLinks = new CombatantLinks();
				}
				return this.combatantLinks;
			}
		}
		#endregion

		#region Use blocks
		/// <summary>
		/// Adds a use block (reuse time) of an ability or item.
		/// </summary>
		/// <param name="block">The use block.</param>
		public virtual void AddUseBlock(UseBlock block)
		{
			this.useBlock.Add(block);
			this.useBlockMax[block] = block.remaining;
			this.owner.Events.FireReuseTimeChanged();
		}

		/// <summary>
		/// Removes the use block at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		protected virtual void RemoveBlockAt(int index)
		{
			this.useBlockMax.Remove(this.useBlock[index]);
			this.useBlock.RemoveAt(index);
			this.owner.Events.FireReuseTimeChanged();
		}

		/// <summary>
		/// Removes the use blocks of a type with the ID.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="id">The ability or item ID.</param>
		public virtual void RemoveUseBlock(UseBlockType type, int id)
		{
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (this.useBlock[i].type == type && this.useBlock[i].id == id)
				{
					this.RemoveBlockAt(i);
				}
			}
		}

		/// <summary>
		/// Removes all use blocks of a type.
		/// </summary>
		/// <param name="type">The type.</param>
		public virtual void ClearUseBlock(UseBlockType type)
		{
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (this.useBlock[i].type == type)
				{
					this.RemoveBlockAt(i);
				}
			}
		}

		/// <summary>
		/// Removes the use blocks that end at the start of a battle.
		/// </summary>
		protected virtual void RemoveBattleStartBlocks()
		{
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (ReuseType.BattleStart == this.useBlock[i].reuseType)
				{
					this.RemoveBlockAt(i);
				}
			}
		}

		/// <summary>
		/// True if the block blocks the ability or item (by its ID, type, root type, all or the reuse key).
		/// </summary>
		protected virtual bool IsBlocking(UseBlock block, UseBlockType type, int id, int typeID, int rootTypeID, string key)
		{
			if (block.type != type)
			{
				return false;
			}
			if (UseBlockScope.Single == block.scope)
			{
				return block.id == id;
			}
			else if (UseBlockScope.Type == block.scope)
			{
				return block.id == typeID;
			}
			else if (UseBlockScope.RootType == block.scope)
			{
				return block.id == rootTypeID;
			}
			else if (UseBlockScope.Custom == block.scope)
			{
				return block.key == key;
			}
			return true;
		}

		/// <summary>
		/// Gets the first block of the ability or item, or null.
		/// </summary>
		protected virtual UseBlock GetBlock(UseBlockType type, int id, int typeID, int rootTypeID, string key)
		{
			for (int i = 0; i < this.useBlock.Count; i++)
			{
				if (this.IsBlocking(this.useBlock[i], type, id, typeID, rootTypeID, key))
				{
					return this.useBlock[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the block of an item shortcut, or null.
		/// </summary>
		protected virtual UseBlock GetBlock(ItemShortcut item)
		{
			ItemType type = item.Setting.TypeData;
			ItemType root = type;
			while (root != null && root.ParentType != null)
			{
				root = root.ParentType;
			}
			ReuseTime reuse = item.GetReuseTimeSetting(this.owner);
			return this.GetBlock(UseBlockType.Item, item.Setting.ID,
				type != null ? type.ID : -1, root != null ? root.ID : -1,
				reuse != null ? reuse.reuse.key : "");
		}

		/// <summary>
		/// Gets the block of an ability shortcut, or null.
		/// </summary>
		protected virtual UseBlock GetBlock(AbilityShortcut ability)
		{
			AbilityType type = ability.Setting.TypeData;
			AbilityType root = type;
			while (root != null && root.ParentType != null)
			{
				root = root.ParentType;
			}
			ReuseTime reuse = ability.GetReuseTimeSetting(this.owner);
			return this.GetBlock(UseBlockType.Ability, ability.Setting.ID,
				type != null ? type.ID : -1, root != null ? root.ID : -1,
				reuse != null ? reuse.reuse.key : "");
		}

		/// <summary>
		/// True if the item is blocked by a reuse time.
		/// </summary>
		/// <param name="item">The item.</param>
		public virtual bool IsReuseBlocked(ItemShortcut item)
		{
			return this.GetBlock(item) != null;
		}

		/// <summary>
		/// True if the ability is blocked by a reuse time.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual bool IsReuseBlocked(AbilityShortcut ability)
		{
			return this.GetBlock(ability) != null;
		}

		/// <summary>
		/// Gets the remaining reuse time (turns or seconds) of the item.
		/// </summary>
		/// <param name="item">The item.</param>
		public virtual float GetReuseTime(ItemShortcut item)
		{
			UseBlock block = this.GetBlock(item);
			return block != null ? block.remaining : 0;
		}

		/// <summary>
		/// Gets the remaining reuse time (turns or seconds) of the ability.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual float GetReuseTime(AbilityShortcut ability)
		{
			UseBlock block = this.GetBlock(ability);
			return block != null ? block.remaining : 0;
		}

		/// <summary>
		/// Gets the full reuse time of the ability's or item's block.
		/// </summary>
		/// <param name="shortcut">The ability or item.</param>
		public virtual float GetMaxReuseTime<T>(T shortcut) where T : IShortcut
		{
			UseBlock block = null;
			if (shortcut is ItemShortcut)
			{
				block = this.GetBlock(shortcut as ItemShortcut);
			}
			else if (shortcut is AbilityShortcut)
			{
				block = this.GetBlock(shortcut as AbilityShortcut);
			}
			float max = 0;
			return block != null && this.useBlockMax.TryGetValue(block, out max) ? max : 0;
		}

		/// <summary>
		/// Gets the text of the remaining reuse time of the item (empty if not blocked).
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="decimals">The decimals of times.</param>
		public virtual string GetReuseTimeText(ItemShortcut item, int decimals)
		{
			return this.GetReuseTimeText(this.GetBlock(item), decimals);
		}

		/// <summary>
		/// Gets the text of the remaining reuse time of the ability (empty if not blocked).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="decimals">The decimals of times.</param>
		public virtual string GetReuseTimeText(AbilityShortcut ability, int decimals)
		{
			return this.GetReuseTimeText(this.GetBlock(ability), decimals);
		}

		/// <summary>
		/// Gets the text of a block's remaining time: turns as whole numbers, times with the decimals.
		/// </summary>
		protected virtual string GetReuseTimeText(UseBlock block, int decimals)
		{
			if (block == null || block.remaining < 0)
			{
				return "";
			}
			if (ReuseType.Time == block.reuseType)
			{
				return block.remaining.ToString("F" + (decimals < 0 ? 0 : decimals));
			}
			return ((int)System.Math.Ceiling(block.remaining)).ToString();
		}

		/// <summary>
		/// Changes the remaining reuse time of the item's block.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="change">The change.</param>
		/// <param name="op">The operator.</param>
		public virtual void ChangeReuse(ItemShortcut item, float change, FloatOperator op)
		{
			this.ChangeBlock(this.GetBlock(item), change, op);
		}

		/// <summary>
		/// Changes the remaining reuse time of the ability's block.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="change">The change.</param>
		/// <param name="op">The operator.</param>
		public virtual void ChangeReuse(AbilityShortcut ability, float change, FloatOperator op)
		{
			this.ChangeBlock(this.GetBlock(ability), change, op);
		}

		/// <summary>
		/// Changes the remaining reuse times of the blocks of a type and scope.
		/// </summary>
		/// <param name="type">The block type.</param>
		/// <param name="scope">The block scope.</param>
		/// <param name="id">The ability or item ID (single scope).</param>
		/// <param name="typeID">The type ID (type and root type scope).</param>
		/// <param name="key">The reuse key (custom scope).</param>
		/// <param name="change">The change.</param>
		/// <param name="op">The operator.</param>
		public virtual void ChangeReuse(UseBlockType type, UseBlockScope scope, int id, int typeID, string key,
			float change, FloatOperator op)
		{
			for (int i = 0; i < this.useBlock.Count; i++)
			{
				UseBlock block = this.useBlock[i];
				if (block.type == type && block.scope == scope &&
					(UseBlockScope.All == scope ||
					(UseBlockScope.Single == scope && block.id == id) ||
					((UseBlockScope.Type == scope || UseBlockScope.RootType == scope) && block.id == typeID) ||
					(UseBlockScope.Custom == scope && block.key == key)))
				{
					this.ChangeBlock(block, change, op);
				}
			}
		}

		/// <summary>
		/// Changes a block's remaining time, the block is removed when it reaches 0.
		/// </summary>
		protected virtual void ChangeBlock(UseBlock block, float change, FloatOperator op)
		{
			if (block != null)
			{
				op.Use(ref block.remaining, change);
				if (block.remaining <= 0 && (ReuseType.Turn == block.reuseType || ReuseType.Time == block.reuseType))
				{
					this.RemoveBlockAt(this.useBlock.IndexOf(block));
				}
				else
				{
					this.owner.Events.FireReuseTimeChanged();
				}
			}
		}

		/// <summary>
		/// The combatant's turn ends (after turn state): the turn reuse times count down.
		/// </summary>
		public virtual void TurnEnded()
		{
			this.TurnState = CombatantTurnState.AfterTurn;
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (ReuseType.Turn == this.useBlock[i].reuseType)
				{
					this.useBlock[i].remaining--;
					if (this.useBlock[i].remaining <= 0)
					{
						this.RemoveBlockAt(i);
					}
				}
			}
			this.owner.Events.FireReuseTimeChanged();
		}
		#endregion

		#region Tick
		/// <summary>
		/// Counts down the time reuse times and the delay time.
		/// </summary>
		/// <param name="time">The battle time since the last tick.</param>
		/// <returns>True, if the delay time ended (the combatant can act again).</returns>
		public virtual bool Tick(float time)
		{
			for (int i = this.useBlock.Count - 1; i >= 0; i--)
			{
				if (ReuseType.Time == this.useBlock[i].reuseType)
				{
					this.useBlock[i].remaining -= time;
					if (this.useBlock[i].remaining <= 0)
					{
						this.RemoveBlockAt(i);
					}
				}
			}
			if (this.delayTime > 0)
			{
				this.delayTime -= time;
				this.owner.Events.FireDelayTimeChanged();
				if (this.delayTime <= 0)
				{
					this.delayTime = 0;
					return true;
				}
			}
			this.TickActionTime();
			return false;
		}

		/// <summary>
		/// Counts down the running action time.
		/// </summary>
		public virtual void TickActionTime()
		{
			if (this.ActionTimeRunning && this.actionTime > 0)
			{
				this.actionTime -= Maki.Game.DeltaTime;
				if (this.actionTime < 0)
				{
					this.actionTime = 0;
				}
				this.owner.Events.FireActionTimeChanged();
			}
		}
		#endregion
	}
}
