/*
 * Starts a machine when a chosen combatant's status values change. Register resolves the combatant
 * through the combatant source and attaches one shared handler, either to every status value or to
 * the single selected one. Unregister detaches that handler from the values picked by the current
 * any and status value settings, so these must match the ones used at Register time.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when a statusValue of a combatant changed.
	/// </summary>
	[EditorSettingInfo("Status Value Change", "Start the machine when a combatant's status value changes.")]
	public class StatusValueChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// The status value that will be updated.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusValueAsset> statusValue;

		/// <summary>
		/// Status change event for the character.
		/// </summary>
		protected NotifyStatusValueChanged changed;

		/// <summary>
		/// The registered combatant.
		/// </summary>
		protected Combatant registeredCombatant = null;

		/// <summary>
		/// The combatant source.
		/// </summary>
		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();

		/// <summary>
		/// Notify any status values.
		/// </summary>
		[EditorHelp("Any Status Value", "Starts when any of the combatant's status values changes.")]
		[EditorSeparator()]
		public bool any = true;

		/// <summary>
		/// Notify on increase.
		/// </summary>
		[EditorHelp("Positive Changes", "Positive changes (refresh) to the status value will start the machine.")]
		[EditorSeparator()]
		public bool positiveChanges = true;

		/// <summary>
		/// Notify on decrease.
		/// </summary>
		[EditorHelp("Negative Changes", "Negative changes (damage) to the status value will start the machine.")]
		public bool negativeChanges = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Registering again first detaches from the previous combatant, so the handler is
			// never attached twice.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}

			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if (this.registeredCombatant != null)
			{
				if (this.changed == null)
				{
					// The same delegate instance must be kept in changed, because Unregister can
					// only remove it by passing that exact instance.
					this.changed = (c, statusValue, change) =>
					{
						// The sign of the change picks the case: +5 notifies when positive changes
						// are on, -3 is skipped when negative changes are off, and 0 never
						// notifies.
						if ((this.positiveChanges && change > 0) || (this.negativeChanges && change < 0))
						{
							notify();
						}
					};
				}

				if (this.any)
				{
					// Status values are addressed by position, from 0 up to the count of
					// ORK.StatusValues.
					for (int i = 0; i < ORK.StatusValues.Count; ++i)
					{
						registeredCombatant.Status[i].ValueChanged += this.changed;
					}
				}
				else if (statusValue.StoredAsset != null)
				{
					// With any off and no status value selected, nothing is attached.
					registeredCombatant.Status.Get(statusValue.StoredAsset.Settings).ValueChanged += this.changed;
				}
			}
		}

		/// <inheritdoc/>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if (this.registeredCombatant != null && this.changed != null)
			{
				if (this.any)
				{
					for (int i = 0; i < ORK.StatusValues.Count; ++i)
					{
						registeredCombatant.Status[i].ValueChanged -= this.changed;
					}
				}
				else if (statusValue.StoredAsset != null)
				{
					registeredCombatant.Status.Get(statusValue.StoredAsset.Settings).ValueChanged -= this.changed;
				}
			}
			// Clearing the handler makes the next Register build a new one bound to that call's
			// notify.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
