using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when a statusEffect changed.
	/// </summary>
	[EditorSettingInfo("Status Effect Change", "Start the machine when combatant's status effects change.")]
	public class StatusEffectChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// What shall be checked in the combatant's status effect list.
		/// </summary>
		public enum EffectCheck
		{
			/// <summary>
			/// Any status effect will start the machine.
			/// </summary>
			Any,
			/// <summary>
			/// A defined status effect will start the machine.
			/// </summary>
			StatusEffect,
			/// <summary>
			/// Any status effect of a status effect type will start the machine.
			/// </summary>
			StatusEffectType
		}

		/// <summary>
		/// The status effect that will be updated.
		/// </summary>
		[EditorHelp("Status Effect", "Select the status effect that will be used.")]
		[EditorCondition("check", StatusEffectChangeNotifyMachineStart.EffectCheck.StatusEffect)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusEffectAsset> statusEffect;

		/// <summary>
		/// The status effect type that will be updated.
		/// </summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used.")]
		[EditorCondition("check", StatusEffectChangeNotifyMachineStart.EffectCheck.StatusEffectType)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusEffectTypeAsset> statusEffectType;

		/// <summary>
		/// Status change event for the character.
		/// </summary>
		protected NotifyCombatantStatusEffect changed;

		/// <summary>
		/// The registered combatant.
		/// </summary>
		protected Combatant registeredCombatant = null;

		/// <summary>
		/// The combatant source.
		/// </summary>
		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();

		/// <summary>
		/// What shall be checked in the combatant's status effect list.
		/// </summary>
		[EditorHelp("Effect Check", "Select what will be checked for:\n" +
			"- Any: Any status effect will start the machine.\n" +
			"- Status Effect: A defined status effect will start the machine.\n" +
			"- Status Effect Type: Any status effect of a status effect type will start the machine.")]
		[EditorSeparator()]
		public StatusEffectChangeNotifyMachineStart.EffectCheck check = EffectCheck.Any;

		/// <summary>
		/// Notify on added effects.
		/// </summary>
		[EditorHelp("Added", "Adding a status effect to the combatant will start the machine.")]
		[EditorSeparator()]
		public bool added = true;

		/// <summary>
		/// Notify on removed effects.
		/// </summary>
		[EditorHelp("Removed", "Removing a status effect from the combatant will start the machine.")]
		public bool removed = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Drops the earlier subscription first so a second Register does not attach the
			// handler twice.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			// Unlike the inventory triggers, no asset is checked before resolving the combatant; a
			// missing effect or type selection just makes the filter reject everything.
			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if (this.registeredCombatant != null)
			{
				if (this.changed == null)
				{
					// One handler serves both the added and removed events, so it cannot tell
					// which happened; the choice is made by which events it is attached to.
					this.changed = (c, effect) =>
					{
						// With Any every effect passes; otherwise the effect must match the
						// selected effect or the selected effect type for the chosen check.
						if (this.check != EffectCheck.Any &&
							!((EffectCheck.StatusEffect == this.check && this.statusEffect.Is(effect.Setting)) ||
							(EffectCheck.StatusEffectType == this.check && this.statusEffectType.Is(effect.Setting.TypeAsset))))
						{
							// ignore effect
							return;
						}

						notify();
					};
				}

				// The added and removed flags pick the events here, so changing them while
				// registered would make Unregister remove from a different set than was joined.
				if (this.added)
				{
					this.registeredCombatant.Events.StatusEffectAdded += this.changed;
				}
				if (this.removed)
				{
					this.registeredCombatant.Events.StatusEffectRemoved += this.changed;
				}
			}
		}

		/// <inheritdoc/>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			// Detaches from the same events chosen in Register, which relies on added and removed
			// being unchanged since then.
			if (this.registeredCombatant != null && this.changed != null)
			{
				if (this.added)
				{
					this.registeredCombatant.Events.StatusEffectAdded -= this.changed;
				}
				if (this.removed)
				{
					this.registeredCombatant.Events.StatusEffectRemoved -= this.changed;
				}
			}
			// Cleared so the next Register builds a new handler.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
