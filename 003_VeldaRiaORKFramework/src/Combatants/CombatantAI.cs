using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant AI: the AI control and block state, the decision time and the AI behaviour and AI ruleset
	/// slots of a combatant, and the actions its battle AIs choose.
	/// </summary>
	public class CombatantAI
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The AI behaviour slots.
		/// </summary>
		protected AIBehaviourSlot[] aiBehaviourSlot = new AIBehaviourSlot[0];

		/// <summary>
		/// The AI ruleset slots.
		/// </summary>
		protected AIRulesetSlot[] aiRulesetSlot = new AIRulesetSlot[0];

		/// <summary>
		/// The actions the AI chose and that are used next (peeked by HUDs).
		/// </summary>
		protected List<BaseAction> queuedActions = new List<BaseAction>();

		/// <summary>
		/// True if the combatant is AI controlled.
		/// </summary>
		protected bool aiControlled = false;

		/// <summary>
		/// True if the AI is blocked.
		/// </summary>
		protected bool blocked = false;

		/// <summary>
		/// The remaining decision time.
		/// </summary>
		protected float decisionTime = 0;

		/// <summary>
		/// Creates the AI handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantAI(Combatant owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Initializes the AI from the combatant's AI settings.
		/// </summary>
		public virtual void Init()
		{
			this.aiControlled = this.owner.Setting.AI.aiControlled;
			this.blocked = this.owner.Setting.AI.aiStartBlocked;
			this.ResetDecisionTime();
		}

		/// <summary>
		/// Sets a new decision time (the combatant's own or the battle system's).
		/// </summary>
		protected virtual void ResetDecisionTime()
		{
			if (ORK.Battle.System != null)
			{
				ORK.Battle.System.SetDecisionTime(this.owner);
			}
			else if (this.owner.Setting.AI.ownAIDecisionTime)
			{
				this.decisionTime = this.owner.Setting.AI.aiDecisionTime.GetTime(this.owner);
			}
		}

		#region States
		/// <summary>
		/// Gets or sets if the combatant is AI controlled (player controlled combatants only with 'AI Controlled Player').
		/// </summary>
		public virtual bool AIControlled
		{
			get
			{
				return this.aiControlled &&
					(!this.owner.IsPlayerControlled() || this.owner.Setting.AI.aiControlledPlayer);
			}
			set
			{
				if (this.aiControlled != value)
				{
					this.aiControlled = value;
					this.owner.Events.FireAIChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets if the AI is blocked.
		/// </summary>
		public virtual bool Blocked
		{
			get { return this.blocked; }
			set
			{
				if (this.blocked != value)
				{
					this.blocked = value;
					this.owner.Events.FireAIChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the remaining decision time.
		/// </summary>
		public virtual float DecisionTime
		{
			get { return this.decisionTime; }
			set { this.decisionTime = value; }
		}
		#endregion

		#region Actions
		/// <summary>
		/// Gets the battle AIs of the equipped AI rulesets and AI behaviours.
		/// </summary>
		protected virtual List<BattleAISetting> GetBattleAIs()
		{
			List<BattleAISetting> list = new List<BattleAISetting>();
			for (int i = 0; i < this.aiRulesetSlot.Length; i++)
			{
				if (this.aiRulesetSlot[i].Equipped)
				{
					this.AddBattleAIs(this.aiRulesetSlot[i].AIRuleset.Setting.battleAI, list);
				}
			}
			for (int i = 0; i < this.aiBehaviourSlot.Length; i++)
			{
				if (this.aiBehaviourSlot[i].Equipped)
				{
					this.AddBattleAIs(this.aiBehaviourSlot[i].AIBehaviour.Setting.battleAI, list);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the selected battle AIs to the list.
		/// </summary>
		protected virtual void AddBattleAIs(AssetSelection<BattleAIAsset>[] battleAI, List<BattleAISetting> list)
		{
			for (int i = 0; i < battleAI.Length; i++)
			{
				if (battleAI[i].StoredAsset != null)
				{
					list.Add(battleAI[i].StoredAsset.Settings);
				}
			}
		}

		/// <summary>
		/// Gets the action the combatant's battle AIs choose, null if none chooses an action.
		/// </summary>
		/// <param name="allies">The allies.</param>
		/// <param name="enemies">The enemies.</param>
		/// <param name="checkTime">True, if the user must have the time to use the action.</param>
		/// <param name="checkCanUse">True, if the user must be able to use the action now.</param>
		public virtual BaseAction GetBattleAIOutcome(List<Combatant> allies, List<Combatant> enemies, bool checkTime, bool checkCanUse)
		{
			if (this.blocked)
			{
				return null;
			}
			List<BattleAISetting> battleAI = this.GetBattleAIs();
			BattleAICall call = new BattleAICall(false, this.owner, allies, enemies, checkTime, checkCanUse);
			for (int i = 0; i < battleAI.Count; i++)
			{
				BaseAction action = battleAI[i].GetAction(call);
				if (action != null)
				{
					return action;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the action the combatant uses: the battle AIs' outcome, else its base attack on an enemy
		/// (or no action).
		/// </summary>
		/// <param name="allies">The allies.</param>
		/// <param name="enemies">The enemies.</param>
		/// <param name="checkTime">True, if the user must have the time to use the action.</param>
		/// <param name="checkCanUse">True, if the user must be able to use the action now.</param>
		public virtual BaseAction GetAction(List<Combatant> allies, List<Combatant> enemies, bool checkTime, bool checkCanUse)
		{
			BaseAction action = this.GetBattleAIOutcome(allies, enemies, checkTime, checkCanUse);
			if (action == null && !this.owner.Status.Effects.BlockAttack)
			{
				AbilityShortcut attack = this.owner.Abilities.GetCurrentBaseAttack();
				if (attack != null && attack.CanUse(this.owner, checkTime, checkCanUse))
				{
					action = new AbilityAction(this.owner, attack);
					if (!action.AutoTarget(null, allies, enemies))
					{
						action = null;
					}
				}
			}
			if (action == null)
			{
				action = new NoneAction(this.owner, false);
			}
			return action;
		}

		/// <summary>
		/// Gets the action the combatant uses against the combatants in battle range.
		/// </summary>
		public virtual BaseAction GetAction()
		{
			BaseAction action = this.PeekNextQueuedAction();
			if (action != null)
			{
				this.queuedActions.RemoveAt(0);
				return action;
			}
			List<Combatant> allies = new List<Combatant>();
			List<Combatant> enemies = new List<Combatant>();
			ORK.Game.Combatants.Get(ref allies, ref enemies, this.owner, true, Battle.BattleRange,
				Consider.Ignore, Consider.Ignore, null);
			return this.GetAction(allies, enemies, true, true);
		}

		/// <summary>
		/// Gets the action the AI uses next without removing it, null if none is queued.
		/// </summary>
		public virtual BaseAction PeekNextQueuedAction()
		{
			return this.queuedActions.Count > 0 ? this.queuedActions[0] : null;
		}
		#endregion

		#region Ticks
		/// <summary>
		/// Counts down the decision time; AI controlled combatants in real time battles choose an action
		/// when it ends.
		/// </summary>
		/// <param name="time">The battle time since the last tick.</param>
		public virtual void Tick(float time)
		{
			if (this.TickDecisionTime(time, false) && this.owner.Battle.InBattle &&
				ORK.Battle.IsRealTime() && this.owner.IsAIControlled() && this.owner.Actions.CanChoose)
			{
				this.owner.Actions.ChooseAutoAccess(true);
			}
		}

		/// <summary>
		/// Counts down the decision time.
		/// </summary>
		/// <param name="time">The battle time since the last tick.</param>
		/// <param name="onlyCount">True, if the decision time only counts down (a new one isn't set when it ends).</param>
		/// <returns>True, if the decision time ended.</returns>
		public virtual bool TickDecisionTime(float time, bool onlyCount)
		{
			if (this.blocked)
			{
				return false;
			}
			if (this.decisionTime > 0)
			{
				this.decisionTime -= time;
			}
			if (this.decisionTime <= 0)
			{
				if (!onlyCount)
				{
					this.ResetDecisionTime();
				}
				return true;
			}
			return false;
		}
		#endregion

		#region AI behaviour slots
		/// <summary>
		/// Gets the AI behaviour slots.
		/// </summary>
		public virtual AIBehaviourSlot[] AIBehaviourSlot
		{
			get { return this.aiBehaviourSlot; }
		}

		/// <summary>
		/// Adds AI behaviour slots and uses their settings.
		/// </summary>
		/// <param name="slots">The slot settings.</param>
		public virtual void AddAIBehaviourSlots(AIBehaviourSlotSetting[] slots)
		{
			int start = this.aiBehaviourSlot.Length;
			System.Array.Resize(ref this.aiBehaviourSlot, start + slots.Length);
			for (int i = 0; i < slots.Length; i++)
			{
				this.aiBehaviourSlot[start + i] = new AIBehaviourSlot(this.owner, start + i);
				slots[i].Use(this.owner, start + i, false);
			}
			this.owner.Events.FireAIChanged();
		}

		/// <summary>
		/// Removes an AI behaviour slot, its AI behaviour is unequipped.
		/// </summary>
		/// <param name="index">The slot index.</param>
		/// <param name="collect">True, if the AI behaviour is returned to the inventory.</param>
		public virtual void RemoveAIBehaviourSlot(int index, bool collect)
		{
			if (index >= 0 && index < this.aiBehaviourSlot.Length)
			{
				this.UnequipAIBehaviourSlot(index, collect, false, false);
				List<AIBehaviourSlot> list = new List<AIBehaviourSlot>(this.aiBehaviourSlot);
				list.RemoveAt(index);
				this.aiBehaviourSlot = list.ToArray();
				for (int i = 0; i < this.aiBehaviourSlot.Length; i++)
				{
					this.aiBehaviourSlot[i].Index = i;
				}
				this.owner.Events.FireAIChanged();
			}
		}

		/// <summary>
		/// Removes all AI behaviour slots.
		/// </summary>
		/// <param name="collect">True, if the AI behaviours are returned to the inventory.</param>
		public virtual void RemoveAllAIBehaviourSlots(bool collect)
		{
			for (int i = this.aiBehaviourSlot.Length - 1; i >= 0; i--)
			{
				this.RemoveAIBehaviourSlot(i, collect);
			}
		}

		/// <summary>
		/// True if the AI behaviour is equipped.
		/// </summary>
		/// <param name="setting">The AI behaviour.</param>
		public virtual bool IsAIBehaviourEquipped(AIBehaviour setting)
		{
			for (int i = 0; i < this.aiBehaviourSlot.Length; i++)
			{
				if (this.aiBehaviourSlot[i].Equipped && this.aiBehaviourSlot[i].AIBehaviour.Setting == setting)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Equips an AI behaviour on a slot (-1 for the first free slot), taking it from the inventory.
		/// </summary>
		/// <param name="setting">The AI behaviour.</param>
		/// <param name="slotIndex">The slot index, -1 for the first free slot.</param>
		/// <param name="fromInventory">True, if the AI behaviour is taken from the inventory (it must be in it).</param>
		/// <param name="showNotification">True, if inventory notifications are shown.</param>
		/// <param name="showConsole">True, if inventory console texts are shown.</param>
		/// <returns>True, if it was equipped.</returns>
		public virtual bool EquipAIBehaviourAccess(AIBehaviour setting, int slotIndex, bool fromInventory, bool showNotification, bool showConsole)
		{
			if (setting == null)
			{
				return false;
			}
			if (slotIndex < 0)
			{
				for (int i = 0; i < this.aiBehaviourSlot.Length && slotIndex < 0; i++)
				{
					if (!this.aiBehaviourSlot[i].Equipped && !this.aiBehaviourSlot[i].Blocked)
					{
						slotIndex = i;
					}
				}
			}
			if (slotIndex < 0 || slotIndex >= this.aiBehaviourSlot.Length ||
				this.aiBehaviourSlot[slotIndex].Blocked || !setting.CanEquip(this.owner))
			{
				return false;
			}
			AIBehaviourShortcut shortcut = null;
			if (fromInventory)
			{
				AIBehaviourShortcut stored = this.owner.Inventory.AIBehaviours.Get(setting);
				if (stored == null)
				{
					return false;
				}
				this.owner.Inventory.AIBehaviours.Remove(stored, 1, showNotification, showConsole);
			}
			shortcut = new AIBehaviourShortcut(setting, 1);
			this.UnequipAIBehaviourSlot(slotIndex, fromInventory, showNotification, showConsole);
			this.aiBehaviourSlot[slotIndex].AIBehaviour = shortcut;
			this.owner.Events.FireAIChanged();
			return true;
		}

		/// <summary>
		/// Unequips the AI behaviour of a slot.
		/// </summary>
		/// <param name="slotIndex">The slot index.</param>
		/// <param name="showNotification">True, if inventory notifications are shown.</param>
		/// <param name="showConsole">True, if inventory console texts are shown.</param>
		public virtual void UnequipAIBehaviourSlotAccess(int slotIndex, bool showNotification, bool showConsole)
		{
			this.UnequipAIBehaviourSlot(slotIndex, true, showNotification, showConsole);
		}

		/// <summary>
		/// Unequips the AI behaviour of a slot, optionally returning it to the inventory.
		/// </summary>
		protected virtual void UnequipAIBehaviourSlot(int slotIndex, bool collect, bool showNotification, bool showConsole)
		{
			if (slotIndex >= 0 && slotIndex < this.aiBehaviourSlot.Length && this.aiBehaviourSlot[slotIndex].Equipped)
			{
				AIBehaviourShortcut shortcut = this.aiBehaviourSlot[slotIndex].AIBehaviour;
				this.aiBehaviourSlot[slotIndex].AIBehaviour = null;
				if (collect)
				{
					this.owner.Inventory.AIBehaviours.Add(shortcut, showNotification, showConsole, false);
				}
				this.owner.Events.FireAIChanged();
			}
		}

		/// <summary>
		/// Unequips the AI behaviour from all slots.
		/// </summary>
		/// <param name="setting">The AI behaviour.</param>
		/// <param name="collect">True, if the AI behaviour is returned to the inventory.</param>
		/// <param name="showNotification">True, if inventory notifications and console texts are shown.</param>
		public virtual void UnequipAIBehaviour(AIBehaviour setting, bool collect, bool showNotification)
		{
			for (int i = 0; i < this.aiBehaviourSlot.Length; i++)
			{
				if (this.aiBehaviourSlot[i].Equipped && this.aiBehaviourSlot[i].AIBehaviour.Setting == setting)
				{
					this.UnequipAIBehaviourSlot(i, collect, showNotification, showNotification);
				}
			}
		}

		/// <summary>
		/// Unequips an AI behaviour from the slot it's equipped on.
		/// </summary>
		/// <param name="shortcut">The equipped AI behaviour.</param>
		/// <param name="collect">True, if the AI behaviour is returned to the inventory.</param>
		/// <param name="showNotification">True, if inventory notifications and console texts are shown.</param>
		public virtual void UnequipAIBehaviour(AIBehaviourShortcut shortcut, bool collect, bool showNotification)
		{
			for (int i = 0; i < this.aiBehaviourSlot.Length; i++)
			{
				if (this.aiBehaviourSlot[i].Equipped && this.aiBehaviourSlot[i].AIBehaviour == shortcut)
				{
					this.UnequipAIBehaviourSlot(i, collect, showNotification, showNotification);
					break;
				}
			}
		}
		#endregion

		#region AI ruleset slots
		/// <summary>
		/// Gets the AI ruleset slots.
		/// </summary>
		public virtual AIRulesetSlot[] AIRulesetSlot
		{
			get { return this.aiRulesetSlot; }
		}

		/// <summary>
		/// Adds AI ruleset slots and uses their settings.
		/// </summary>
		/// <param name="slots">The slot settings.</param>
		public virtual void AddAIRulesetSlots(AIRulesetSlotSetting[] slots)
		{
			int start = this.aiRulesetSlot.Length;
			System.Array.Resize(ref this.aiRulesetSlot, start + slots.Length);
			for (int i = 0; i < slots.Length; i++)
			{
				this.aiRulesetSlot[start + i] = new AIRulesetSlot(this.owner, start + i);
				slots[i].Use(this.owner, start + i, false);
			}
			this.owner.Events.FireAIChanged();
		}

		/// <summary>
		/// Removes an AI ruleset slot, its AI ruleset is unequipped.
		/// </summary>
		/// <param name="index">The slot index.</param>
		/// <param name="collect">True, if the AI ruleset is returned to the inventory.</param>
		public virtual void RemoveAIRulesetSlot(int index, bool collect)
		{
			if (index >= 0 && index < this.aiRulesetSlot.Length)
			{
				this.UnequipAIRulesetSlot(index, collect, false, false);
				List<AIRulesetSlot> list = new List<AIRulesetSlot>(this.aiRulesetSlot);
				list.RemoveAt(index);
				this.aiRulesetSlot = list.ToArray();
				for (int i = 0; i < this.aiRulesetSlot.Length; i++)
				{
					this.aiRulesetSlot[i].Index = i;
				}
				this.owner.Events.FireAIChanged();
			}
		}

		/// <summary>
		/// Removes all AI ruleset slots.
		/// </summary>
		/// <param name="collect">True, if the AI rulesets are returned to the inventory.</param>
		public virtual void RemoveAllAIRulesetSlots(bool collect)
		{
			for (int i = this.aiRulesetSlot.Length - 1; i >= 0; i--)
			{
				this.RemoveAIRulesetSlot(i, collect);
			}
		}

		/// <summary>
		/// True if the AI ruleset is equipped.
		/// </summary>
		/// <param name="setting">The AI ruleset.</param>
		public virtual bool IsAIRulesetEquipped(AIRuleset setting)
		{
			for (int i = 0; i < this.aiRulesetSlot.Length; i++)
			{
				if (this.aiRulesetSlot[i].Equipped && this.aiRulesetSlot[i].AIRuleset.Setting == setting)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Equips an AI ruleset on a slot (-1 for the first free slot), taking it from the inventory;
		/// only AI rulesets (not other AI ruleset settings) can be equipped.
		/// </summary>
		/// <param name="setting">The AI ruleset setting.</param>
		/// <param name="slotIndex">The slot index, -1 for the first free slot.</param>
		/// <param name="fromInventory">True, if the AI ruleset is taken from the inventory (it must be in it).</param>
		/// <param name="showNotification">True, if inventory notifications are shown.</param>
		/// <param name="showConsole">True, if inventory console texts are shown.</param>
		/// <returns>True, if it was equipped.</returns>
		public virtual bool EquipAIRulesetAccess(AIRulesetSetting setting, int slotIndex, bool fromInventory, bool showNotification, bool showConsole)
		{
			AIRuleset ruleset = setting as AIRuleset;
			return ruleset != null && this.EquipAIRulesetAccess(ruleset, slotIndex, fromInventory, showNotification, showConsole);
		}

		/// <summary>
		/// Equips an AI ruleset on a slot (-1 for the first free slot), taking it from the inventory.
		/// </summary>
		/// <param name="setting">The AI ruleset.</param>
		/// <param name="slotIndex">The slot index, -1 for the first free slot.</param>
		/// <param name="fromInventory">True, if the AI ruleset is taken from the inventory (it must be in it).</param>
		/// <param name="showNotification">True, if inventory notifications are shown.</param>
		/// <param name="showConsole">True, if inventory console texts are shown.</param>
		/// <returns>True, if it was equipped.</returns>
		public virtual bool EquipAIRulesetAccess(AIRuleset setting, int slotIndex, bool fromInventory, bool showNotification, bool showConsole)
		{
			if (setting == null)
			{
				return false;
			}
			if (slotIndex < 0)
			{
				for (int i = 0; i < this.aiRulesetSlot.Length && slotIndex < 0; i++)
				{
					if (!this.aiRulesetSlot[i].Equipped && !this.aiRulesetSlot[i].Blocked)
					{
						slotIndex = i;
					}
				}
			}
			if (slotIndex < 0 || slotIndex >= this.aiRulesetSlot.Length ||
				this.aiRulesetSlot[slotIndex].Blocked || !setting.CanEquip(this.owner))
			{
				return false;
			}
			if (fromInventory)
			{
				AIRulesetShortcut stored = this.owner.Inventory.AIRulesets.Get(setting);
				if (stored == null)
				{
					return false;
				}
				this.owner.Inventory.AIRulesets.Remove(stored, 1, showNotification, showConsole);
			}
			this.UnequipAIRulesetSlot(slotIndex, fromInventory, showNotification, showConsole);
			this.aiRulesetSlot[slotIndex].AIRuleset = new AIRulesetShortcut(setting, 1);
			this.owner.Events.FireAIChanged();
			return true;
		}

		/// <summary>
		/// Unequips the AI ruleset of a slot.
		/// </summary>
		/// <param name="slotIndex">The slot index.</param>
		/// <param name="showNotification">True, if inventory notifications are shown.</param>
		/// <param name="showConsole">True, if inventory console texts are shown.</param>
		public virtual void UnequipAIRulesetSlotAccess(int slotIndex, bool showNotification, bool showConsole)
		{
			this.UnequipAIRulesetSlot(slotIndex, true, showNotification, showConsole);
		}

		/// <summary>
		/// Unequips the AI ruleset of a slot, optionally returning it to the inventory.
		/// </summary>
		protected virtual void UnequipAIRulesetSlot(int slotIndex, bool collect, bool showNotification, bool showConsole)
		{
			if (slotIndex >= 0 && slotIndex < this.aiRulesetSlot.Length && this.aiRulesetSlot[slotIndex].Equipped)
			{
				AIRulesetShortcut shortcut = this.aiRulesetSlot[slotIndex].AIRuleset;
				this.aiRulesetSlot[slotIndex].AIRuleset = null;
				if (collect)
				{
					this.owner.Inventory.AIRulesets.Add(shortcut, showNotification, showConsole, false);
				}
				this.owner.Events.FireAIChanged();
			}
		}

		/// <summary>
		/// Unequips the AI ruleset from all slots.
		/// </summary>
		/// <param name="setting">The AI ruleset.</param>
		public virtual void UnequipAIRuleset(AIRuleset setting)
		{
			this.UnequipAIRuleset(setting, true, true);
		}

		/// <summary>
		/// Unequips the AI ruleset from all slots.
		/// </summary>
		/// <param name="setting">The AI ruleset.</param>
		/// <param name="collect">True, if the AI ruleset is returned to the inventory.</param>
		/// <param name="showNotification">True, if inventory notifications and console texts are shown.</param>
		public virtual void UnequipAIRuleset(AIRuleset setting, bool collect, bool showNotification)
		{
			for (int i = 0; i < this.aiRulesetSlot.Length; i++)
			{
				if (this.aiRulesetSlot[i].Equipped && this.aiRulesetSlot[i].AIRuleset.Setting == setting)
				{
					this.UnequipAIRulesetSlot(i, collect, showNotification, showNotification);
				}
			}
		}

		/// <summary>
		/// Unequips an AI ruleset from the slot it's equipped on.
		/// </summary>
		/// <param name="shortcut">The equipped AI ruleset.</param>
		/// <param name="collect">True, if the AI ruleset is returned to the inventory.</param>
		/// <param name="showNotification">True, if inventory notifications and console texts are shown.</param>
		public virtual void UnequipAIRuleset(AIRulesetShortcut shortcut, bool collect, bool showNotification)
		{
			for (int i = 0; i < this.aiRulesetSlot.Length; i++)
			{
				if (this.aiRulesetSlot[i].Equipped && this.aiRulesetSlot[i].AIRuleset == shortcut)
				{
					this.UnequipAIRulesetSlot(i, collect, showNotification, showNotification);
					break;
				}
			}
		}
		#endregion
	}
}
