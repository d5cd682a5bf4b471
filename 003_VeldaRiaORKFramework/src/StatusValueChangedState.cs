/*
 * Tracks recent changes of one status value: each non-zero change marks the value as changed,
 * records that change and sums changes that arrive within the combined timeout. Entering the
 * changed state registers this object with the owner's status through AddChangedValue, and
 * TickChanged later ends the state once the configured duration has passed. Both events fire on
 * every recorded change and again on the reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Changed state of a status value.
	/// </summary>
	public class StatusValueChangedState
	{
		#region Fields
		private StatusValue statusValue;
		
		private NotifyCombatant lastValueChangedHandler;
		private Notify simpleLastValueChangedHandler;
		
		private bool isChangedState = false;
		private int lastChangeValue = 0;
		private int lastCombinedChangeValue = 0;
		/// <summary>
		/// Sums of positive and negative changes within the current combined window; the negative
		/// sum is always zero or below.
		/// </summary>
		private int lastCombinedChangeValuePositive = 0;
		private int lastCombinedChangeValueNegative = 0;
		/// <summary>
		/// Realtime of the last recorded change. It starts at 0 and can also be set through the
		/// public setter, which shifts both the combine window and the state duration.
		/// </summary>
		private float lastChangeTimestamp = 0;
		#endregion
		#region Constructors
		public StatusValueChangedState(StatusValue statusValue)
		{
			this.statusValue = statusValue;
		}
		#endregion
		#region Methods
		#region public event NotifyCombatant LastValueChanged
		public event NotifyCombatant LastValueChanged {
			add {
				this.lastValueChangedHandler += value;
			}
			remove {
				this.lastValueChangedHandler -= value;
			}
		}
		#endregion
		#region public event Notify SimpleLastValueChanged
		public event Notify SimpleLastValueChanged {
			add {
				this.simpleLastValueChangedHandler = (Notify) Delegate.Combine(this.simpleLastValueChangedHandler, value);
			}
			remove {
				this.simpleLastValueChangedHandler = (Notify) Delegate.Remove(this.simpleLastValueChangedHandler, value);
			}
		}
		#endregion

		#region LastChangeValue
		#region public virtual int LastChangeValue
		public virtual int LastChangeValue {
			get {
				return this.lastChangeValue;
			}
		}
		#endregion
		#region public virtual int LastCombinedChangeValue
		public virtual int LastCombinedChangeValue {
			get {
				return this.lastCombinedChangeValue;
			}
		}
		#endregion
		#region public virtual int LastCombinedChangeValuePositive
		public virtual int LastCombinedChangeValuePositive {
			get {
				return this.lastCombinedChangeValuePositive;
			}
		}
		#endregion
		#region public virtual int LastCombinedChangeValueNegative
		public virtual int LastCombinedChangeValueNegative {
			get {
				return this.lastCombinedChangeValueNegative;
			}
		}
		#endregion
		#region public virtual float LastChangeTimestamp
		public virtual float LastChangeTimestamp {
			get {
				return this.lastChangeTimestamp;
			}
			set {
				this.lastChangeTimestamp = value;
			}
		}
		#endregion
		#region public virtual bool IsChangedState
		public virtual bool IsChangedState {
			get {
				return this.isChangedState;
			}
		}
		#endregion
		#region public virtual void LastChange(int changeValue)
		/// <summary>
		/// Zero changes are ignored entirely, leaving the state, the values and the timestamp
		/// unchanged.
		/// </summary>
		public virtual void LastChange(int changeValue)
		{
			if (changeValue != 0)
			{
				// check if add changed state
				if (!this.isChangedState)
				{
					// Registered only on the transition into the changed state, so the owner
					// receives it once per changed period.
					this.statusValue.Owner.Status.AddChangedValue(this);
				}
				this.isChangedState = true;
				this.lastChangeValue = changeValue;
				// check if needs combined reset
				if (this.lastChangeTimestamp + ORK.TextDisplaySettings.statusValueChangedState.lastCombinedChangeTimeout < Time.realtimeSinceStartup)
				{
					// The window is measured from the previous change. With a 1 s timeout, +5 at
					// 10.0 s and -3 at 10.5 s give combined 2, positive 5 and negative -3, and
					// then +4 at 12.0 s resets them to 4, 4 and 0.
					this.lastCombinedChangeValue = changeValue;
					if (changeValue > 0)
					{
						this.lastCombinedChangeValuePositive = changeValue;
						this.lastCombinedChangeValueNegative = 0;
					}
					else
					{
						this.lastCombinedChangeValuePositive = 0;
						this.lastCombinedChangeValueNegative = changeValue;
					}
				}
				// otherwise add to values
				else
				{
					this.lastCombinedChangeValue += changeValue;
					if (changeValue > 0)
					{
						this.lastCombinedChangeValuePositive += changeValue;
					}
					else 
					{
						this.lastCombinedChangeValueNegative += changeValue;
					}
				}
				// Updated only after the window check, because that check needs the time of the
				// previous change.
				this.lastChangeTimestamp = Time.realtimeSinceStartup;
				if (this.lastValueChangedHandler != null)
				{
					this.lastValueChangedHandler(this.statusValue.Owner);
				}
				if (this.simpleLastValueChangedHandler != null)
				{
					this.simpleLastValueChangedHandler();
				}
			}
		}
		#endregion
		#region public virtual bool TickChanged()
		/// <summary>
		/// Returns true when the value isn't, or is no longer, in the changed state, and false
		/// while the duration is still running. With a 3 s duration, a change at 20 s ends on the
		/// first tick after 23 s.
		/// </summary>
		public virtual bool TickChanged()
		{
			if (this.isChangedState)
			{
				// duration reached
				if(this.lastChangeTimestamp + ORK.TextDisplaySettings.statusValueChangedState.changedStateDuration < Time.realtimeSinceStartup)
				{
					// reset
					this.isChangedState = false;
					// The reset flags decide whether the displayed values survive the end of the
					// state; with both flags off, only the changed flag is cleared.
					if (ORK.TextDisplaySettings.statusValueChangedState.autoResetCombined)
					{
						this.lastCombinedChangeValue = 0;
						this.lastCombinedChangeValuePositive = 0;
						this.lastCombinedChangeValueNegative = 0;
					}
					if (ORK.TextDisplaySettings.statusValueChangedState.autoResetSingle)
					{
						this.lastChangeValue = 0;
					}
					if (this.lastValueChangedHandler != null)
					{
						this.lastValueChangedHandler(this.statusValue.Owner);
					}
					if (this.simpleLastValueChangedHandler != null)
					{
						this.simpleLastValueChangedHandler();
					}
					return true;
				}
				return false;
			}
			return true;
		}
		#endregion
		#endregion
		#endregion
	}
}
