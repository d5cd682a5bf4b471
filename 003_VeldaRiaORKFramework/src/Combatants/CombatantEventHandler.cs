using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant event handler.
	/// </summary>
	public class CombatantEventHandler
	{
		///
		// owner
		///
		/// <summary>
		/// The owner combatant.
		/// </summary>
		protected Combatant owner;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantEventHandler"/> class.
		/// </summary>
		public CombatantEventHandler(Combatant owner)
		{
			// The owner is not checked for null here. Every NotifyCombatant listener receives it,
			// and several Fire methods read its inventory, settings, equipment, group or UI.
			this.owner = owner;
		}
		
		///
		// Changed
		///
		protected NotifyCombatant combatant_changedHandler;

		/// <summary>
		/// Occurs when combatant changed.
		/// </summary>
		public virtual event NotifyCombatant Changed
		{
			// The accessors are virtual so a subclass can redirect or filter subscriptions. The
			// Fire methods still read the protected fields directly.
			add
			{
				// Adding the same delegate twice makes it run twice per fire. Removing it takes
				// out one occurrence at a time. Adding null leaves the list unchanged.
				this.combatant_changedHandler += value;
			}
			remove
			{
				this.combatant_changedHandler -= value;
			}
		}

		protected Notify combatant_changedSimpleHandler;

		/// <summary>
		/// Occurs when combatant changed.
		/// </summary>
		public virtual event Notify ChangedSimple
		{
			add
			{
				this.combatant_changedSimpleHandler += value;
			}
			remove
			{
				this.combatant_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the changed event.
		/// </summary>
		public virtual void FireCombatantChanged()
		{
			// The null check is needed because invoking a delegate with no subscribers throws a
			// NullReferenceException. The owner-passing handlers run before the simple ones. If a
			// listener throws, the listeners after it and any follow-up steps are skipped.
			if (this.combatant_changedHandler != null)
			{
				this.combatant_changedHandler.Invoke(this.owner);
			}
			if (this.combatant_changedSimpleHandler != null)
			{
				this.combatant_changedSimpleHandler.Invoke();
			}
		}

		///
		// GroupChanged
		///
		protected NotifyCombatant group_changedHandler;

		/// <summary>
		/// Occurs when combatant group changed.
		/// </summary>
		public virtual event NotifyCombatant GroupChanged
		{
			add
			{
				this.group_changedHandler += value;
			}
			remove
			{
				this.group_changedHandler -= value;
			}
		}

		protected Notify group_changedSimpleHandler;

		/// <summary>
		/// Occurs when combatant group changed.
		/// </summary>
		public virtual event Notify GroupChangedSimple
		{
			add
			{
				this.group_changedSimpleHandler += value;
			}
			remove
			{
				this.group_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the GroupChanged event.
		/// </summary>
		public virtual void FireGroupChanged()
		{
			// Group changes raise no follow-up here, unlike the death state change, which notifies
			// the group object itself.
			if (this.group_changedHandler != null)
			{
				this.group_changedHandler.Invoke(this.owner);
			}
			if (this.group_changedSimpleHandler != null)
			{
				this.group_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// InventoryChanged
		///
		protected NotifyCombatant inventory_changedHandler;
		
		/// <summary>
		/// Occurs when inventory changed.
		/// </summary>
		public virtual event NotifyCombatant InventoryChanged
		{
			add
			{
				this.inventory_changedHandler += value;
			}
			remove
			{
				this.inventory_changedHandler -= value;
			}
		}

		protected Notify inventory_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when inventory changed.
		/// </summary>
		public virtual event Notify InventoryChangedSimple
		{
			add
			{
				this.inventory_changedSimpleHandler += value;
			}
			remove
			{
				this.inventory_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the inventory changed event.
		/// </summary>
		public virtual void FireInventoryChanged()
		{
			if (this.inventory_changedHandler != null)
			{
				this.inventory_changedHandler(this.owner);
			}
			if (this.inventory_changedSimpleHandler != null)
			{
				this.inventory_changedSimpleHandler.Invoke();
			}
			// The inventory UI is marked for update after all inventory listeners have run. The
			// mark is set even when no listener is subscribed.
			this.owner.UI.MarkChangeInventory();
		}
		
		///
		// VariablesChanged
		///
		protected NotifyCombatant variables_changedHandler;
		
		/// <summary>
		/// Occurs when variables changed.
		/// </summary>
		public virtual event NotifyCombatant VariablesChanged
		{
			add
			{
				this.variables_changedHandler += value;
			}
			remove
			{
				this.variables_changedHandler -= value;
			}
		}

		protected Notify variables_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when variables changed.
		/// </summary>
		public virtual event Notify VariablesChangedSimple
		{
			add
			{
				this.variables_changedSimpleHandler += value;
			}
			remove
			{
				this.variables_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the variables changed event.
		/// </summary>
		public virtual void FireVariablesChanged()
		{
			if (this.variables_changedHandler != null)
			{
				this.variables_changedHandler(this.owner);
			}
			if (this.variables_changedSimpleHandler != null)
			{
				this.variables_changedSimpleHandler.Invoke();
			}
			// The owner's own changed notification follows only when the object variable settings
			// use variables in the description or custom content. Otherwise a variable change is
			// not treated as a visible change of the combatant.
			if (this.owner.Setting.ObjectVariables.useObjectVariableDescription ||
			    this.owner.Setting.ObjectVariables.useObjectVariableCustomContent)
			{
				this.owner.FireChanged();
			}
			// The inventory size is recalculated only when the inventory settings make size depend
			// on variables. This runs after the variable listeners and after the optional owner
			// notification.
			if (ORK.InventorySettings.sizeUpdateByVariables)
			{
				this.owner.Inventory.UpdateSize();
			}
		}
		
		///
		// AggressionStateChanged
		///
		protected NotifyCombatant aggressionState_changedHandler;
		
		/// <summary>
		/// Occurs when the aggression state changed.
		/// </summary>
		public virtual event NotifyCombatant AggressionStateChanged
		{
			add
			{
				this.aggressionState_changedHandler += value;
			}
			remove
			{
				this.aggressionState_changedHandler -= value;
			}
		}

		protected Notify aggressionState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the aggression state changed.
		/// </summary>
		public virtual event Notify AggressionStateChangedSimple
		{
			add
			{
				this.aggressionState_changedSimpleHandler += value;
			}
			remove
			{
				this.aggressionState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the aggression state changed event.
		/// </summary>
		public virtual void FireAggressionStateChanged()
		{
			if (this.aggressionState_changedHandler != null)
			{
				this.aggressionState_changedHandler.Invoke(this.owner);
			}
			if (this.aggressionState_changedSimpleHandler != null)
			{
				this.aggressionState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// PassiveStateChanged
		///
		protected NotifyCombatant passiveState_changedHandler;
		
		/// <summary>
		/// Occurs when the passive state changed.
		/// </summary>
		public virtual event NotifyCombatant PassiveStateChanged
		{
			add
			{
				this.passiveState_changedHandler += value;
			}
			remove
			{
				this.passiveState_changedHandler -= value;
			}
		}

		protected Notify passiveState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the passive state changed.
		/// </summary>
		public virtual event Notify PassiveStateChangedSimple
		{
			add
			{
				this.passiveState_changedSimpleHandler += value;
			}
			remove
			{
				this.passiveState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the passive state changed event.
		/// </summary>
		public virtual void FirePassiveStateChanged()
		{
			if (this.passiveState_changedHandler != null)
			{
				this.passiveState_changedHandler.Invoke(this.owner);
			}
			if (this.passiveState_changedSimpleHandler != null)
			{
				this.passiveState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// InputIDChanged
		///
		protected NotifyCombatant inputID_changedHandler;

		/// <summary>
		/// Occurs when the input id changed.
		/// </summary>
		public virtual event NotifyCombatant InputIDChanged
		{
			add
			{
				this.inputID_changedHandler += value;
			}
			remove
			{
				this.inputID_changedHandler -= value;
			}
		}

		protected Notify inputID_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the input id changed.
		/// </summary>
		public virtual event Notify InputIDChangedSimple
		{
			add
			{
				this.inputID_changedSimpleHandler += value;
			}
			remove
			{
				this.inputID_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the input id changed event.
		/// </summary>
		public virtual void FireInputIDChanged()
		{
			// Both input id handlers run in the usual order, owner-passing first.
			if (this.inputID_changedHandler != null)
			{
				this.inputID_changedHandler.Invoke(this.owner);
			}
			if (this.inputID_changedSimpleHandler != null)
			{
				this.inputID_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// AbilitiesChanged
		///
		protected NotifyCombatant abilities_changedHandler;

		/// <summary>
		/// Occurs when the abilities changed.
		/// </summary>
		public virtual event NotifyCombatant AbilitiesChanged
		{
			add
			{
				this.abilities_changedHandler += value;
			}
			remove
			{
				this.abilities_changedHandler -= value;
			}
		}

		protected Notify abilities_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the abilities changed.
		/// </summary>
		public virtual event Notify AbilitiesChangedSimple
		{
			add
			{
				this.abilities_changedSimpleHandler += value;
			}
			remove
			{
				this.abilities_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the abilities changed event.
		/// </summary>
		public virtual void FireAbilitiesChanged()
		{
			if (this.abilities_changedHandler != null)
			{
				this.abilities_changedHandler.Invoke(this.owner);
			}
			if (this.abilities_changedSimpleHandler != null)
			{
				this.abilities_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// AbilityAdded
		///
		protected NotifyCombatantAbilityShortcut ability_addedHandler;
		
		/// <summary>
		/// Occurs when an ability has been added.
		/// </summary>
		public virtual event NotifyCombatantAbilityShortcut AbilityAdded
		{
			add
			{
				this.ability_addedHandler += value;
			}
			remove
			{
				this.ability_addedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the ability added event.
		/// </summary>
		/// <param name="ability">Ability.</param>
		public virtual void FireAbilityAdded(AbilityShortcut ability)
		{
			if (this.ability_addedHandler != null)
			{ 
				// The ability is passed on unchecked. There is no simple variant of this event, so
				// only listeners taking the owner and ability are raised.
				this.ability_addedHandler.Invoke(this.owner, ability);
			}
		}
		
		///
		// AbilityRemoved
		///
		protected NotifyCombatantAbilityShortcut ability_removedHandler;
		
		/// <summary>
		/// Occurs when an ability has been removed.
		/// </summary>
		public virtual event NotifyCombatantAbilityShortcut AbilityRemoved
		{
			add
			{
				this.ability_removedHandler += value;
			}
			remove
			{
				this.ability_removedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the ability removed event.
		/// </summary>
		/// <param name="ability">Ability.</param>
		public virtual void FireAbilityRemoved(AbilityShortcut ability)
		{
			if (this.ability_removedHandler != null)
			{ 
				// As with AbilityAdded, only the two-argument listeners exist for removal.
				this.ability_removedHandler.Invoke(this.owner, ability);
			}
		}
		
		///
		// AttackChanged
		///
		protected Notify attack_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the attack ability changed.
		/// </summary>
		public virtual event Notify AttackChangedSimple
		{
			// The attack change has only an argument-less form. Listeners needing the combatant
			// must keep their own reference.
			add
			{
				this.attack_changedSimpleHandler += value;
			}
			remove
			{
				this.attack_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the attack changed event.
		/// </summary>
		public virtual void FireAttackChanged()
		{
			if (this.attack_changedSimpleHandler != null)
			{
				this.attack_changedSimpleHandler.Invoke();
			}
		}

		///
		// counter attack changed
		///
		protected Notify counterAttack_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the counter attack ability changed.
		/// </summary>
		public virtual event Notify CounterAttackChangedSimple
		{
			// Only an argument-less form exists for the counter attack change.
			add
			{
				this.counterAttack_changedSimpleHandler += value;
			}
			remove
			{
				this.counterAttack_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the counter attack changed event.
		/// </summary>
		public virtual void FireCounterAttackChanged()
		{
			if (this.counterAttack_changedSimpleHandler != null)
			{
				this.counterAttack_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// ActionStateChanged
		///
		protected NotifyCombatant actionState_changedHandler;

		/// <summary>
		/// Occurs when the action state changed.
		/// </summary>
		public virtual event NotifyCombatant ActionStateChanged
		{
			add
			{
				this.actionState_changedHandler += value;
			}
			remove
			{
				this.actionState_changedHandler -= value;
			}
		}

		protected Notify actionState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the action state changed.
		/// </summary>
		public virtual event Notify ActionStateChangedSimple
		{
			add
			{
				this.actionState_changedSimpleHandler += value;
			}
			remove
			{
				this.actionState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the action state changed event.
		/// </summary>
		public virtual void FireActionStateChanged()
		{
			if (this.actionState_changedHandler != null)
			{
				this.actionState_changedHandler.Invoke(this.owner);
			}
			if (this.actionState_changedSimpleHandler != null)
			{
				this.actionState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// CastingStateChanged
		///
		protected NotifyCombatant castingState_changedHandler;

		/// <summary>
		/// Occurs when the casting state changed.
		/// </summary>
		public virtual event NotifyCombatant CastingStateChanged
		{
			add
			{
				this.castingState_changedHandler += value;
			}
			remove
			{
				this.castingState_changedHandler -= value;
			}
		}

		protected Notify castingState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the casting state changed.
		/// </summary>
		public virtual event Notify CastingStateChangedSimple
		{
			add
			{
				this.castingState_changedSimpleHandler += value;
			}
			remove
			{
				this.castingState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the casting state changed event.
		/// </summary>
		public virtual void FireCastingStateChanged()
		{
			if (this.castingState_changedHandler != null)
			{
				this.castingState_changedHandler.Invoke(this.owner);
			}
			if (this.castingState_changedSimpleHandler != null)
			{
				this.castingState_changedSimpleHandler.Invoke();
			}
			// A change of casting state always also raises CastingTimeChanged, after both casting
			// state handlers. Listeners of the casting time don't need to subscribe to the state
			// events as well.
			this.FireCastingTimeChanged();
		}

		protected Notify castingTime_changedHandler;
		
		/// <summary>
		/// Occurs when the casting time changed.
		/// </summary>
		public virtual event Notify CastingTimeChanged
		{
			add
			{
				this.castingTime_changedHandler += value;
			}
			remove
			{
				this.castingTime_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the casting the time changed event.
		/// </summary>
		public virtual void FireCastingTimeChanged()
		{
			// This is also called at the end of every FireCastingStateChanged call, so these
			// listeners fire for both state and time changes.
			if (this.castingTime_changedHandler != null)
			{
				this.castingTime_changedHandler.Invoke();
			}
		}

		///
		// ChoosingStateChanged
		///
		protected NotifyCombatant choosingState_changedHandler;
		
		/// <summary>
		/// Occurs when the choosing state changed.
		/// </summary>
		public virtual event NotifyCombatant ChoosingStateChanged
		{
			add
			{
				this.choosingState_changedHandler += value;
			}
			remove
			{
				this.choosingState_changedHandler -= value;
			}
		}

		protected Notify choosingState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the choosing state changed.
		/// </summary>
		public virtual event Notify ChoosingStateChangedSimple
		{
			add
			{
				this.choosingState_changedSimpleHandler += value;
			}
			remove
			{
				this.choosingState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the choosing state changed event.
		/// </summary>
		public virtual void FireChoosingStateChanged()
		{
			if (this.choosingState_changedHandler != null)
			{
				this.choosingState_changedHandler.Invoke(this.owner);
			}
			if (this.choosingState_changedSimpleHandler != null)
			{
				this.choosingState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// NextActionChanged
		///
		protected NotifyCombatant nextAction_changedHandler;

		/// <summary>
		/// Occurs when the next action changed.
		/// </summary>
		public virtual event NotifyCombatant NextActionChanged
		{
			add
			{
				this.nextAction_changedHandler += value;
			}
			remove
			{
				this.nextAction_changedHandler -= value;
			}
		}

		/// <summary>
		/// The simple next action handler field is named differently from the others, but it backs
		/// NextActionChangedSimple.
		/// </summary>
		protected Notify nextActionSimple_changedHandler;

		/// <summary>
		/// Occurs when the next action changed.
		/// </summary>
		public virtual event Notify NextActionChangedSimple
		{
			add
			{
				this.nextActionSimple_changedHandler += value;
			}
			remove
			{
				this.nextActionSimple_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the next action changed event.
		/// </summary>
		public virtual void FireNextActionChanged()
		{
			if (this.nextAction_changedHandler != null)
			{
				this.nextAction_changedHandler.Invoke(this.owner);
			}
			if (this.nextActionSimple_changedHandler != null)
			{
				this.nextActionSimple_changedHandler.Invoke();
			}
		}
		
		///
		// CurrentActionChanged
		///
		protected Notify currentAction_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the current action changed.
		/// </summary>
		public virtual event Notify CurrentActionChangedSimple
		{
			add
			{
				this.currentAction_changedSimpleHandler += value;
			}
			remove
			{
				this.currentAction_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the current action changed event.
		/// </summary>
		public virtual void FireCurrentActionChanged()
		{
			// The current action change has only an argument-less form, unlike NextActionChanged.
			if (this.currentAction_changedSimpleHandler != null)
			{
				this.currentAction_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// AI changed
		///
		protected NotifyCombatant ai_changedHandler;

		/// <summary>
		/// Occurs when the AI changed.
		/// </summary>
		public virtual event NotifyCombatant AIChanged
		{
			add
			{
				this.ai_changedHandler += value;
			}
			remove
			{
				this.ai_changedHandler -= value;
			}
		}

		protected Notify ai_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the AI changed.
		/// </summary>
		public virtual event Notify AIChangedSimple
		{
			add
			{
				this.ai_changedSimpleHandler += value;
			}
			remove
			{
				this.ai_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the AI changed event.
		/// </summary>
		public virtual void FireAIChanged()
		{
			if (this.ai_changedHandler != null)
			{ 
				this.ai_changedHandler.Invoke(this.owner);
			}
			if (this.ai_changedSimpleHandler != null)
			{
				this.ai_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// LastTargetsChanged
		///
		protected Notify lastTarget_changedHandler;

		/// <summary>
		/// Occurs when the last targets changed.
		/// </summary>
		public virtual event Notify LastTargetsChanged
		{
			// The last targets change has only an argument-less form.
			add
			{
				this.lastTarget_changedHandler += value;
			}
			remove
			{
				this.lastTarget_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the last targets changed event.
		/// </summary>
		public virtual void FireLastTargetsChanged()
		{
			if (this.lastTarget_changedHandler != null)
			{
				this.lastTarget_changedHandler.Invoke();
			}
		}
		
		///
		// SelectedTargetsChanged
		///
		protected Notify selectedTarget_changedHandler;

		/// <summary>
		/// Occurs when the selected targets changed.
		/// </summary>
		public virtual event Notify SelectedTargetsChanged
		{
			// The selected targets change has only an argument-less form.
			add
			{
				this.selectedTarget_changedHandler += value;
			}
			remove
			{
				this.selectedTarget_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the selected targets changed event.
		/// </summary>
		public virtual void FireSelectedTargetsChanged()
		{
			if (this.selectedTarget_changedHandler != null)
			{
				this.selectedTarget_changedHandler.Invoke();
			}
		}

		///
		// AttackedByChanged
		///
		protected Notify attackedBy_changedHandler;

		/// <summary>
		/// Occurs when the attacked by targets changed.
		/// </summary>
		public virtual event Notify AttackedByChanged
		{
			add
			{
				this.attackedBy_changedHandler += value;
			}
			remove
			{
				this.attackedBy_changedHandler -= value;
			}
		}

		/// <summary>
		/// Unlike the other NotifyCombatant events, this one passes the attacking combatant instead
		/// of the owner.
		/// </summary>
		protected NotifyCombatant attackedBy_combatantHandler;
		
		/// <summary>
		/// Occurs when the attacked by targets changed.
		/// </summary>
		public virtual event NotifyCombatant AttackedByCombatant
		{
			add
			{
				this.attackedBy_combatantHandler += value;
			}
			remove
			{
				this.attackedBy_combatantHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the attacked by changed event.
		/// </summary>
		public virtual void FireAttackedBy(Combatant attacker)
		{
			// The argument-less event always fires, whether or not an attacker was given.
			if (this.attackedBy_changedHandler != null)
			{
				this.attackedBy_changedHandler.Invoke();
			}
			// AttackedByCombatant listeners receive the attacker, not the owner. When the attacker
			// is null only the argument-less AttackedByChanged listeners are raised.
			if (attacker != null && this.attackedBy_combatantHandler != null)
			{
				this.attackedBy_combatantHandler.Invoke(attacker);
			}
		}
		
		///
		// GridMoveRangeChanged
		///
		protected NotifyCombatant gridMoveRange_changedHandler;

		/// <summary>
		/// Occurs when the grid move range changed.
		/// </summary>
		public virtual event NotifyCombatant GridMoveRangeChanged
		{
			add
			{
				this.gridMoveRange_changedHandler += value;
			}
			remove
			{
				this.gridMoveRange_changedHandler -= value;
			}
		}

		protected Notify gridMoveRange_changedSimpleHandler;

		/// <summary>
		/// Occurs when the grid move range changed.
		/// </summary>
		public virtual event Notify GridMoveRangeChangedSimple
		{
			add
			{
				this.gridMoveRange_changedSimpleHandler += value;
			}
			remove
			{
				this.gridMoveRange_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the grid move range changed event.
		/// </summary>
		public virtual void FireGridMoveRangeChanged()
		{
			if (this.gridMoveRange_changedHandler != null)
			{
				this.gridMoveRange_changedHandler.Invoke(this.owner);
			}
			if (this.gridMoveRange_changedSimpleHandler != null)
			{
				this.gridMoveRange_changedSimpleHandler.Invoke();
			}
		}

		///
		// actionbar changed
		///
		protected NotifyCombatant actionBar_changedHandler;

		/// <summary>
		/// Occurs when the action bar changed.
		/// </summary>
		public virtual event NotifyCombatant ActionBarChanged
		{
			add
			{
				this.actionBar_changedHandler += value;
			}
			remove
			{
				this.actionBar_changedHandler -= value;
			}
		}

		protected Notify actionBar_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the action bar changed.
		/// </summary>
		public virtual event Notify ActionBarChangedSimple
		{
			add
			{
				this.actionBar_changedSimpleHandler += value;
			}
			remove
			{
				this.actionBar_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the action bar changed event.
		/// </summary>
		public virtual void FireActionBarChanged()
		{
			if (this.actionBar_changedHandler != null)
			{
				this.actionBar_changedHandler.Invoke(this.owner);
			}
			if (this.actionBar_changedSimpleHandler != null)
			{
				this.actionBar_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// ActionTimeChanged
		///
		protected Notify actionTime_changedHandler;
		
		/// <summary>
		/// Occurs when the action time changed.
		/// </summary>
		public virtual event Notify ActionTimeChanged
		{
			// The action time change has no owner-passing variant.
			add
			{
				this.actionTime_changedHandler += value;
			}
			remove
			{
				this.actionTime_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the action time changed event.
		/// </summary>
		public virtual void FireActionTimeChanged()
		{
			if (this.actionTime_changedHandler != null)
			{
				this.actionTime_changedHandler.Invoke();
			}
		}
		
		///
		// DelayTimeChanged
		///
		protected Notify delayTime_changedHandler;
		
		/// <summary>
		/// Occurs when the delay time changed.
		/// </summary>
		public virtual event Notify DelayTimeChanged
		{
			// The delay time change has no owner-passing variant.
			add
			{
				this.delayTime_changedHandler += value;
			}
			remove
			{
				this.delayTime_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the delay time changed event.
		/// </summary>
		public virtual void FireDelayTimeChanged()
		{
			if (this.delayTime_changedHandler != null)
			{
				this.delayTime_changedHandler.Invoke();
			}
		}

		///
		// BattleStateChanged
		///
		protected NotifyCombatant battleState_changedHandler;

		/// <summary>
		/// Occurs when the battle state changed.
		/// </summary>
		public virtual event NotifyCombatant BattleStateChanged
		{
			add
			{
				this.battleState_changedHandler += value;
			}
			remove
			{
				this.battleState_changedHandler -= value;
			}
		}

		protected Notify battleState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the battle state changed.
		/// </summary>
		public virtual event Notify BattleStateChangedSimple
		{
			add
			{
				this.battleState_changedSimpleHandler += value;
			}
			remove
			{
				this.battleState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the battle state changed event.
		/// </summary>
		public virtual void FireBattleStateChanged()
		{
			// The battle state listeners are raised with no follow-up notifications.
			if (this.battleState_changedHandler != null)
			{
				this.battleState_changedHandler.Invoke(this.owner);
			}
			if (this.battleState_changedSimpleHandler != null)
			{
				this.battleState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// TurnStateChanged
		///
		protected NotifyCombatant turnState_changedHandler;

		/// <summary>
		/// Occurs when the turn state changed.
		/// </summary>
		public virtual event NotifyCombatant TurnStateChanged
		{
			add
			{
				this.turnState_changedHandler += value;
			}
			remove
			{
				this.turnState_changedHandler -= value;
			}
		}

		protected Notify turnState_changedSimpleHandler;

		/// <summary>
		/// Occurs when the turn state changed.
		/// </summary>
		public virtual event Notify TurnStateChangedSimple
		{
			add
			{
				this.turnState_changedSimpleHandler += value;
			}
			remove
			{
				this.turnState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the turn state changed event.
		/// </summary>
		public virtual void FireTurnStateChanged()
		{
			if (this.turnState_changedHandler != null)
			{
				this.turnState_changedHandler.Invoke(this.owner);
			}
			if (this.turnState_changedSimpleHandler != null)
			{
				this.turnState_changedSimpleHandler.Invoke();
			}
		}
		
		///
		// TurnValueChanged
		///
		protected Notify turnValue_changedHandler;
		
		/// <summary>
		/// Occurs when the turn value changed.
		/// </summary>
		public virtual event Notify TurnValueChanged
		{
			// The turn value change has no owner-passing variant. Turn state changes use
			// TurnStateChanged instead.
			add
			{
				this.turnValue_changedHandler += value;
			}
			remove
			{
				this.turnValue_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the turn value changed event.
		/// </summary>
		public virtual void FireTurnValueChanged()
		{
			if (this.turnValue_changedHandler != null)
			{
				this.turnValue_changedHandler.Invoke();
			}
		}
		
		
		///
		// BattleMenuOpened
		///
		protected NotifyCombatant battleMenu_openedHandler;
		
		/// <summary>
		/// Occurs when the battle menu was opened.
		/// </summary>
		public virtual event NotifyCombatant BattleMenuOpened
		{
			add
			{
				this.battleMenu_openedHandler += value;
			}
			remove
			{
				this.battleMenu_openedHandler -= value;
			}
		}

		protected Notify battleMenu_openedSimpleHandler;
		
		/// <summary>
		/// Occurs when the battle menu was opened.
		/// </summary>
		public virtual event Notify BattleMenuOpenedSimple
		{
			add
			{
				this.battleMenu_openedSimpleHandler += value;
			}
			remove
			{
				this.battleMenu_openedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the battle menu opened event.
		/// </summary>
		public virtual void FireBattleMenuOpened()
		{
			// Opening the menu raises the opened handlers only. The closed handlers are separate
			// and must be fired by the caller.
			if (this.battleMenu_openedHandler != null)
			{
				this.battleMenu_openedHandler.Invoke(this.owner);
			}
			if (this.battleMenu_openedSimpleHandler != null)
			{
				this.battleMenu_openedSimpleHandler.Invoke();
			}
		}
		
		///
		// BattleMenuClosed
		///
		protected NotifyCombatant battleMenu_closedHandler;
		
		/// <summary>
		/// Occurs when the battle menu was closed.
		/// </summary>
		public virtual event NotifyCombatant BattleMenuClosed
		{
			add
			{
				this.battleMenu_closedHandler += value;
			}
			remove
			{
				this.battleMenu_closedHandler -= value;
			}
		}

		protected Notify battleMenu_closedSimpleHandler;
		
		/// <summary>
		/// Occurs when the battle menu was closed.
		/// </summary>
		public virtual event Notify BattleMenuClosedSimple
		{
			add
			{
				this.battleMenu_closedSimpleHandler += value;
			}
			remove
			{
				this.battleMenu_closedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the battle menu closed event.
		/// </summary>
		public virtual void FireBattleMenuClosed()
		{
			if (this.battleMenu_closedHandler != null)
			{
				this.battleMenu_closedHandler.Invoke(this.owner);
			}
			if (this.battleMenu_closedSimpleHandler != null)
			{
				this.battleMenu_closedSimpleHandler.Invoke();
			}
		}
		
		///
		// DefendingStateChanged
		///
		protected NotifyCombatant defendingState_changedHandler;

		/// <summary>
		/// Occurs when the defending state changed.
		/// </summary>
		public virtual event NotifyCombatant DefendingStateChanged
		{
			add
			{
				this.defendingState_changedHandler += value;
			}
			remove
			{
				this.defendingState_changedHandler -= value;
			}
		}

		protected Notify defendingState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the defending state changed.
		/// </summary>
		public virtual event Notify DefendingStateChangedSimple
		{
			add
			{
				this.defendingState_changedSimpleHandler += value;
			}
			remove
			{
				this.defendingState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the defending state changed event.
		/// </summary>
		public virtual void FireDefendingStateChanged()
		{
			if (this.defendingState_changedHandler != null)
			{
				this.defendingState_changedHandler.Invoke(this.owner);
			}
			if (this.defendingState_changedSimpleHandler != null)
			{
				this.defendingState_changedSimpleHandler.Invoke();
			}
		}

		///
		// class level changed
		///
		protected NotifyCombatantClassShortcut class_levelChangedHandler;

		/// <summary>
		/// Occurs when the class level changed.
		/// </summary>
		public virtual event NotifyCombatantClassShortcut ClassLevelChanged
		{
			add
			{
				this.class_levelChangedHandler += value;
			}
			remove
			{
				this.class_levelChangedHandler -= value;
			}
		}

		protected Notify class_levelChangedSimpleHandler;

		/// <summary>
		/// Occurs when the class level changed.
		/// </summary>
		public virtual event Notify ClassLevelChangedSimple
		{
			add
			{
				this.class_levelChangedSimpleHandler += value;
			}
			remove
			{
				this.class_levelChangedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the class level chaged event.
		/// </summary>
		public virtual void FireClassLevelChanged(ClassShortcut instance)
		{
			// The class instance is passed on unchecked. Listeners receive whatever the caller
			// gave, including null.
			if (this.class_levelChangedHandler != null)
			{
				this.class_levelChangedHandler(this.owner, instance);
			}
			if (this.class_levelChangedSimpleHandler != null)
			{
				this.class_levelChangedSimpleHandler.Invoke();
			}
			// A class level change always ends with the owner's changed notification. This comes
			// after the class level listeners, which receive the class instance.
			this.owner.FireChanged();
		}

		///
		// class changed
		///
		protected NotifyCombatant class_changedHandler;
		
		/// <summary>
		/// Occurs when the class changed.
		/// </summary>
		public virtual event NotifyCombatant ClassChanged
		{
			add
			{
				this.class_changedHandler += value;
			}
			remove
			{
				this.class_changedHandler -= value;
			}
		}

		protected Notify class_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the class changed.
		/// </summary>
		public virtual event Notify ClassChangedSimple
		{
			add
			{
				this.class_changedSimpleHandler += value;
			}
			remove
			{
				this.class_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the class chaged event.
		/// </summary>
		public virtual void FireClassChanged()
		{
			if (this.class_changedHandler != null)
			{
				this.class_changedHandler.Invoke(this.owner);
			}
			if (this.class_changedSimpleHandler != null)
			{
				this.class_changedSimpleHandler.Invoke();
			}
			// A class change always ends with the owner's changed notification, after both class
			// changed handlers.
			this.owner.FireChanged();
		}

		///
		// class slots changed
		///
		protected NotifyCombatant class_slotsChangedHandler;
		
		/// <summary>
		/// Occurs when the class slots changed.
		/// </summary>
		public virtual event NotifyCombatant ClassSlotsChanged
		{
			add
			{
				this.class_slotsChangedHandler += value;
			}
			remove
			{
				this.class_slotsChangedHandler -= value;
			}
		}

		protected Notify class_slotsChangedSimpleHandler;
		
		/// <summary>
		/// Occurs when the class slots changed.
		/// </summary>
		public virtual event Notify ClassSlotsChangedSimple
		{
			add
			{
				this.class_slotsChangedSimpleHandler += value;
			}
			remove
			{
				this.class_slotsChangedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the class slots chaged event.
		/// </summary>
		public virtual void FireClassSlotsChanged()
		{
			// ClassChangedSimple listeners are also raised here, so they hear about slot changes
			// as well as class changes. The owner-passing ClassChanged listeners are not raised.
			// Unlike most Fire methods, the simple handlers run before the owner-passing one.
			if (this.class_changedSimpleHandler != null)
			{
				this.class_changedSimpleHandler.Invoke();
			}
			if (this.class_slotsChangedSimpleHandler != null)
			{
				this.class_slotsChangedSimpleHandler.Invoke();
			}
			if (this.class_slotsChangedHandler != null)
			{
				this.class_slotsChangedHandler.Invoke(this.owner);
			}
		}

		///
		// EquipmentChanged
		///
		protected NotifyCombatant equipment_changedHandler;

		/// <summary>
		/// Occurs when the equipment changed.
		/// </summary>
		public virtual event NotifyCombatant EquipmentChanged
		{
			add
			{
				this.equipment_changedHandler += value;
			}
			remove
			{
				this.equipment_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the equipment changed event.
		/// </summary>
		public virtual void FireEquipmentChanged()
		{
			// Only the owner-passing EquipmentChanged listeners run here. No simple handler and no
			// inventory update follow.
			if (this.equipment_changedHandler != null)
			{
				this.equipment_changedHandler.Invoke(this.owner);
			}
		}
		
		///
		// EquipmentSlotChanged
		///
		protected EquipmentSlotChanged equipment_slotChangedHandler;
		
		/// <summary>
		/// Occurs when the equipment slot changed.
		/// </summary>
		public virtual event EquipmentSlotChanged EquipmentSlotChanged
		{
			add
			{
				this.equipment_slotChangedHandler += value;
			}
			remove
			{
				this.equipment_slotChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the equipment slot changed event.
		/// </summary>
		/// <param name="slot">Slot.</param>
		public virtual void FireEquipmentSlotChanged(EquipmentSlot slot)
		{
			// The slot is passed on unchecked, together with the owner.
			if (this.equipment_slotChangedHandler != null)
			{ 
				this.equipment_slotChangedHandler.Invoke(this.owner, slot);
			}
		}
		
		///
		// EquipmentCollected
		///
		protected NotifyCombatant equipment_collectedChangeHandler;
		
		/// <summary>
		/// Occurs when the equipment has collected changes.
		/// </summary>
		public virtual event NotifyCombatant EquipmentCollectedChange
		{
			// EquipmentCollectedChange listeners receive the owner once per collected batch.
			// EquipmentChanged listeners are raised directly on each FireEquipmentChanged call.
			add
			{
				this.equipment_collectedChangeHandler += value;
			}
			remove
			{
				this.equipment_collectedChangeHandler -= value;
			}
		}

		/// <summary>
		/// This simple handler is raised only by FireCollectedEquipmentChange. FireEquipmentChanged
		/// never raises it.
		/// </summary>
		protected Notify equipment_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the equipment has collected changes.
		/// </summary>
		public virtual event Notify EquipmentChangedSimple
		{
			add
			{
				this.equipment_changedSimpleHandler += value;
			}
			remove
			{
				this.equipment_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the collected equipment change event.
		/// </summary>
		public virtual void FireCollectedEquipmentChange()
		{
			// This does nothing unless the equipment has collected a change since the last call.
			// Calling it repeatedly therefore raises the events at most once per batch of
			// equipment changes.
			if (this.owner.Equipment.HasCollectedChange)
			{
				// The flag is cleared before any listener runs. A listener that changes equipment
				// and calls this method again then starts a new batch instead of repeating the
				// current one.
				this.owner.Equipment.HasCollectedChange = false;
				if (this.equipment_collectedChangeHandler != null)
				{
					this.equipment_collectedChangeHandler.Invoke(this.owner);
				}
				if (this.equipment_changedSimpleHandler != null)
				{
					this.equipment_changedSimpleHandler.Invoke();
				}
				// The equipped space is recalculated after the listeners run, and only when a
				// collected change was present.
				this.owner.Inventory.UpdateEquippedSpace();
			}
		}

		///
		// LevelChanged
		///
		protected NotifyCombatant status_levelChangedHandler;
		
		/// <summary>
		/// Occurs when the level of the combatant changed.
		/// </summary>
		public virtual event NotifyCombatant LevelChanged
		{
			add
			{
				this.status_levelChangedHandler += value;
			}
			remove
			{
				this.status_levelChangedHandler -= value;
			}
		}

		protected Notify status_levelChangedSimpleHandler;
		
		/// <summary>
		/// Occurs when the level of the combatant changed.
		/// </summary>
		public virtual event Notify LevelChangedSimple
		{
			add
			{
				this.status_levelChangedSimpleHandler += value;
			}
			remove
			{
				this.status_levelChangedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the level changed event.
		/// </summary>
		public virtual void FireLevelChanged()
		{
			// A level change raises no owner changed notification. This differs from the class
			// level and class changes.
			if (this.status_levelChangedHandler != null)
			{
				this.status_levelChangedHandler.Invoke(this.owner);
			}
			if (this.status_levelChangedSimpleHandler != null)
			{
				this.status_levelChangedSimpleHandler.Invoke();
			}
		}

		
		///
		// DeathStateChanged
		///
		protected NotifyCombatant deathState_changedHandler;

		/// <summary>
		/// Occurs when the death state changed.
		/// </summary>
		public virtual event NotifyCombatant DeathStateChanged
		{
			add
			{
				this.deathState_changedHandler += value;
			}
			remove
			{
				this.deathState_changedHandler -= value;
			}
		}

		protected Notify deathState_changedSimpleHandler;
		
		/// <summary>
		/// Occurs when the death state changed.
		/// </summary>
		public virtual event Notify DeathStateChangedSimple
		{
			add
			{
				this.deathState_changedSimpleHandler += value;
			}
			remove
			{
				this.deathState_changedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the death state changed event.
		/// </summary>
		public virtual void FireDeathStateChanged()
		{
			if (this.deathState_changedHandler != null)
			{
				this.deathState_changedHandler.Invoke(this.owner);
			}
			if (this.deathState_changedSimpleHandler != null)
			{
				this.deathState_changedSimpleHandler.Invoke();
			}
			// After both death state handlers, the owner's group is notified as well. Group-level
			// listeners therefore see every death state change of a member.
			this.owner.Group.FireChanged();
		}

		///
		// StatusRecalculated
		///
		protected NotifyCombatant status_recalculatedHandler;
		
		/// <summary>
		/// Occurs when the status has been recalculated.
		/// </summary>
		public virtual event NotifyCombatant StatusRecalculated
		{
			add
			{
				this.status_recalculatedHandler += value;
			}
			remove
			{
				this.status_recalculatedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the status recalculated event.
		/// </summary>
		public virtual void FireStatusRecalculated()
		{
			// Only the owner-passing form exists for a recalculated status.
			if (this.status_recalculatedHandler != null)
			{
				this.status_recalculatedHandler.Invoke(this.owner);
			}
		}
		
		///
		// PreviewChanged
		///
		protected Notify status_previewChangedSimpleHandler;

		/// <summary>
		/// Occurs when the status preview has changed.
		/// </summary>
		public virtual event Notify PreviewChangedSimple
		{
			add
			{
				this.status_previewChangedSimpleHandler += value;
			}
			remove
			{
				this.status_previewChangedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the preview changed event.
		/// </summary>
		public virtual void FireStatusPreviewChanged()
		{
			// The status preview change has only an argument-less form and no follow-up
			// notifications.
			if (this.status_previewChangedSimpleHandler != null)
			{
				this.status_previewChangedSimpleHandler.Invoke();
			}
		}
		
		///
		// StatusEffectsChanged
		///
		protected Notify statusEffects_changedHandler;
		
		/// <summary>
		/// Occurs when status effects changed.
		/// </summary>
		public virtual event Notify StatusEffectsChanged
		{
			// StatusEffectsChanged has no Fire method of its own. It is raised only through the
			// added, re-added and removed Fire methods.
			add
			{
				this.statusEffects_changedHandler += value;
			}
			remove
			{
				this.statusEffects_changedHandler -= value;
			}
		}
		
		///
		// StatusEffectAdded
		///
		protected NotifyCombatantStatusEffect statusEffects_addedHandler;
		
		/// <summary>
		/// Occurs when a status effect was added.
		/// </summary>
		public virtual event NotifyCombatantStatusEffect StatusEffectAdded
		{
			add
			{
				this.statusEffects_addedHandler += value;
			}
			remove
			{
				this.statusEffects_addedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the status effect added event.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public virtual void FireStatusEffectAdded(StatusEffect effect)
		{
			// The specific added handler runs first. StatusEffectsChanged follows, so listeners of
			// the general event see the effect already reported.
			if (this.statusEffects_addedHandler != null)
			{
				// The effect is passed on unchecked.
				this.statusEffects_addedHandler.Invoke(this.owner, effect);
			}
			if (this.statusEffects_changedHandler != null)
			{
				this.statusEffects_changedHandler();
			}
		}
		
		///
		// StatusEffectReAdded
		///
		protected NotifyCombatantStatusEffect statusEffects_reAddedHandler;
		
		/// <summary>
		/// Occurs when a status effect was re-added.
		/// </summary>
		public virtual event NotifyCombatantStatusEffect StatusEffectReAdded
		{
			add
			{
				this.statusEffects_reAddedHandler += value;
			}
			remove
			{
				this.statusEffects_reAddedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the status effect re-added event.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public virtual void FireStatusEffectReAdded(StatusEffect effect)
		{
			// A re-added effect raises the general StatusEffectsChanged as well, just like a newly
			// added or removed one.
			if (this.statusEffects_reAddedHandler != null)
			{
				this.statusEffects_reAddedHandler.Invoke(this.owner, effect);
			}
			if (this.statusEffects_changedHandler != null)
			{
				this.statusEffects_changedHandler();
			}
		}

		///
		// StatusEffectRemoved
		///
		protected NotifyCombatantStatusEffect statusEffects_removedHandler;
		
		/// <summary>
		/// Occurs when a status effect was removed.
		/// </summary>
		public virtual event NotifyCombatantStatusEffect StatusEffectRemoved
		{
			add
			{
				this.statusEffects_removedHandler += value;
			}
			remove
			{
				this.statusEffects_removedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the status effect removed event.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public virtual void FireStatusEffectRemoved(StatusEffect effect)
		{
			// The removed handler runs before the general StatusEffectsChanged notification.
			if (this.statusEffects_removedHandler != null)
			{
				this.statusEffects_removedHandler.Invoke(this.owner, effect);
			}
			if (this.statusEffects_changedHandler != null)
			{
				this.statusEffects_changedHandler();
			}
		}

		///
		// ui changed
		///
		protected Notify ui_changedHandler;

		/// <summary>
		/// Occurs when the user interface changed.
		/// </summary>
		public virtual event Notify UIChanged
		{
			add
			{
				this.ui_changedHandler += value;
			}
			remove
			{
				this.ui_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the UI changed event.
		/// </summary>
		public virtual void FireUIChanged()
		{
			// This raises only UIChanged listeners. The inventory UI mark set by
			// FireInventoryChanged is separate from this event.
			if (this.ui_changedHandler != null)
			{
				this.ui_changedHandler.Invoke();
			}
		}
		
		///
		// UIInventoryChanged
		///
		protected Notify ui_inventoryChangedHandler;
		
		/// <summary>
		/// Occurs when the user interface inventory changed.
		/// </summary>
		public virtual event Notify UIInventoryChanged
		{
			add
			{
				this.ui_inventoryChangedHandler += value;
			}
			remove
			{
				this.ui_inventoryChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the user interface inventory changed event.
		/// </summary>
		public virtual void FireUIInventoryChanged()
		{
			// This is independent of FireInventoryChanged. Raising one never raises the other
			// here.
			if (this.ui_inventoryChangedHandler != null)
			{ 
				this.ui_inventoryChangedHandler.Invoke();
			}
		}
		
		///
		// ShortcutsChanged
		///
		protected NotifyCombatant shortcutsChangedHandler;

		/// <summary>
		/// Occurs when shortcuts changed.
		/// </summary>
		public virtual event NotifyCombatant ShortcutsChanged
		{
			add
			{
				this.shortcutsChangedHandler += value;
			}
			remove
			{
				this.shortcutsChangedHandler -= value;
			}
		}

		protected Notify shortcutsChangedSimpleHandler;
		
		/// <summary>
		/// Occurs when shortcuts changed.
		/// </summary>
		public virtual event Notify ShortcutsChangedSimple
		{
			add
			{
				this.shortcutsChangedSimpleHandler += value;
			}
			remove
			{
				this.shortcutsChangedSimpleHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the shortcuts changed event.
		/// </summary>
		public virtual void FireShortcutsChanged()
		{
			// The owner-passing handlers run first, then the simple ones, with no follow-up.
			if (this.shortcutsChangedHandler != null)
			{
				this.shortcutsChangedHandler.Invoke(this.owner);
			}
			if (this.shortcutsChangedSimpleHandler != null)
			{
				this.shortcutsChangedSimpleHandler.Invoke();
			}
		}
		
		///
		// ActiveShortcutChanged
		///
		protected Notify activeShortcutChangedHandler;
		
		/// <summary>
		/// Occurs when the active shortcut changed.
		/// </summary>
		public virtual event Notify ActiveShortcutChanged
		{
			add
			{
				this.activeShortcutChangedHandler += value;
			}
			remove
			{
				this.activeShortcutChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the active shortcut changed event.
		/// </summary>
		public virtual void FireActiveShortcutChanged()
		{
			// The active shortcut change has only an argument-less form, separate from
			// ShortcutsChanged.
			if (this.activeShortcutChangedHandler != null)
			{
				this.activeShortcutChangedHandler.Invoke();
			}
		}

		///
		// reuse time
		///
		protected Notify reuseTime_changedHandler;
		
		/// <summary>
		/// Occurs when the reuse time changed.
		/// </summary>
		public virtual event Notify ReuseTimeChanged
		{
			add
			{
				this.reuseTime_changedHandler += value;
			}
			remove
			{
				this.reuseTime_changedHandler -= value;
			}
		}

		/// <summary>
		/// Fires the reuse time changed event.
		/// </summary>
		public virtual void FireReuseTimeChanged()
		{
			// The reuse time change has only an argument-less form.
			if (this.reuseTime_changedHandler != null)
			{
				this.reuseTime_changedHandler.Invoke();
			}
		}
		
		///
		// effect time
		///
		protected Notify effectTime_changedHandler;
		
		/// <summary>
		/// Occurs when the effect time changed.
		/// </summary>
		public virtual event Notify EffectTimeChanged
		{
			add
			{
				this.effectTime_changedHandler += value;
			}
			remove
			{
				this.effectTime_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the effect time changed event.
		/// </summary>
		public virtual void FireEffectTimeChanged()
		{
			// The effect time change has only an argument-less form.
			if (this.effectTime_changedHandler != null)
			{
				this.effectTime_changedHandler.Invoke();
			}
		}

		///
		// ReactionPortraitChanged
		///
		protected Notify reactionPortrait_changedHandler;
		
		/// <summary>
		/// Occurs when reaction portrait changed.
		/// </summary>
		public virtual event Notify ReactionPortraitChanged
		{
			add
			{
				this.reactionPortrait_changedHandler += value;
			}
			remove
			{
				this.reactionPortrait_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Fires the reaction portrait changed event.
		/// </summary>
		public virtual void FireReactionPortraitChanged()
		{
			// The reaction portrait change has only an argument-less form.
			if (this.reactionPortrait_changedHandler != null)
			{
				this.reactionPortrait_changedHandler.Invoke();
			}
		}

		protected Notify beforeTarget_changedHandler;

		/// <summary>
		/// These two argument-less events bracket a target change. Which one comes first is decided
		/// by the callers of FireBeforeTargetChange and FireAfterTargetChange; nothing here orders
		/// them.
		/// </summary>
		public virtual event Notify BeforeTargetChange
		{
			add
			{
				this.beforeTarget_changedHandler += value;
			}
			remove
			{
				this.beforeTarget_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// This only raises the event. The target change itself is done by the caller between this
		/// call and FireAfterTargetChange.
		/// </summary>
		public virtual void FireBeforeTargetChange()
		{
			if (this.beforeTarget_changedHandler != null)
			{
				this.beforeTarget_changedHandler.Invoke();
			}
		}
		
		protected Notify afterTarget_changedHandler;
		
		public virtual event Notify AfterTargetChange
		{
			add
			{
				this.afterTarget_changedHandler += value;
			}
			remove
			{
				this.afterTarget_changedHandler -= value;
			}
		}
		
		/// <summary>
		/// Listeners read the new targets from their own reference to the combatant, because
		/// nothing is passed.
		/// </summary>
		public virtual void FireAfterTargetChange()
		{
			if (this.afterTarget_changedHandler != null)
			{
				this.afterTarget_changedHandler.Invoke();
			}
		}
	}
}
