/*
 * Starts a machine when a combatant's variables change, by adding a handler to the variable events
 * of the combatant that combatantSource finds for the machine object. Register picks one event
 * from the type and isList settings. With All, the caller's notify is added directly to the
 * general Changed event. Otherwise a cached delegate that compares the changed key with the key
 * field is added to one typed single or list event. Unregister removes what Register added and
 * clears the cached delegates and the remembered combatant, so each Register is meant to be paired
 * with an Unregister.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Variable Change", "Start the machine when a variable changes on a combatant.")]
	public class CombatantVariableChangeNotifyMachineStart: BaseNotifyMachineStart
	{
		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();

		[EditorHelp("Variable Type", "Select the type of the variable change that will be used:\n- All: All variable changes.\n- String: A defined string variable.\n- Bool: A defined bool variable.\n- Int: A defined int variable.\n- Float: A defined float variable.\n- Vector3: A defined Vector3 variable.", "")]
		[EditorSeparator]
		public VariableRemoveType type = VariableRemoveType.All;

		[EditorHelp("Is Variable List", "Use a variable list instead of a single variable.")]
		[EditorCondition("type", VariableRemoveType.All)]
		[EditorElseCondition]
		public bool isList = false;
		
		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		[EditorInfo(isVariableField=true)]
		[EditorWidth(true)]
		[EditorEndCondition]
		public string key = "";
		
		/// <summary>
		/// Cached single-variable handler. It closes over the notify passed to the Register call
		/// that built it, and is rebuilt only after Unregister sets it back to null.
		/// </summary>
		protected NotifyVariableChanged changed;
		protected NotifyVariableListChanged listChanged;
		/// <summary>
		/// Combatant whose events currently hold a handler; null means nothing is subscribed, and
		/// both Register and Unregister rely on that.
		/// </summary>
		protected Combatant registeredCombatant;

		/// <summary>
		/// Create an instance of <see cref="CombatantVariableChangeNotifyMachineStart"/>.
		/// </summary>
		public CombatantVariableChangeNotifyMachineStart()
		{
		}
		
		/// <summary>
		/// Register your notify method.
		/// </summary>
		/// <param name="machineObject">The machine object.</param>
		/// <param name="notify">Method to call for notification.</param>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Re-registering first detaches from the earlier combatant. Unregister also clears the
			// cached delegates, so the ones built below capture the notify of this call.
			if(this.registeredCombatant != null)
				this.Unregister(machineObject, notify);
			// If the source yields no combatant, nothing is subscribed and registeredCombatant
			// stays null, so a later Unregister does nothing.
			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if(this.registeredCombatant != null)
			{
				if(VariableRemoveType.All == this.type)
				{
					// With All no key filter applies: the caller's notify runs on every raise of
					// the general Changed event. Unregister must be given this same notify to
					// remove it.
					this.registeredCombatant.Variables.Changed += notify;
				}
				else
				{
					if(this.isList)
					{
						if(this.listChanged == null)
						{
							// The key field is read each time the event fires, not copied here.
							// The list index is ignored, so a change to any entry of the list with
							// this key starts the machine.
							this.listChanged = delegate(VariableHandler handler, string key, int index)
							{
								if(this.key == key)
									notify();
							};
						}

						// Only one typed list event is subscribed. The same type must still be set
						// when Unregister runs, since Unregister picks the event to detach from in
						// the same way.
						if(VariableRemoveType.String == this.type)
						{
							this.registeredCombatant.Variables.StringListChanged += this.listChanged;
						}
						else if(VariableRemoveType.Bool == this.type)
						{
							this.registeredCombatant.Variables.BoolListChanged += this.listChanged;
						}
						else if(VariableRemoveType.Int == this.type)
						{
							this.registeredCombatant.Variables.IntListChanged += this.listChanged;
						}
						else if(VariableRemoveType.Float == this.type)
						{
							this.registeredCombatant.Variables.FloatListChanged += this.listChanged;
						}
						else if(VariableRemoveType.Vector3 == this.type)
						{
							this.registeredCombatant.Variables.Vector3ListChanged += this.listChanged;
						}
					}
					else
					{
						if(this.changed == null)
						{
							// Filters by key only. The type filtering comes from which single
							// typed event below receives this handler.
							this.changed = delegate(VariableHandler handler, string key)
							{
								if(this.key == key)
									notify();
							};
						}
						
						if(VariableRemoveType.String == this.type)
						{
							this.registeredCombatant.Variables.StringChanged += this.changed;
						}
						else if(VariableRemoveType.Bool == this.type)
						{
							this.registeredCombatant.Variables.BoolChanged += this.changed;
						}
						else if(VariableRemoveType.Int == this.type)
						{
							this.registeredCombatant.Variables.IntChanged += this.changed;
						}
						else if(VariableRemoveType.Float == this.type)
						{
							this.registeredCombatant.Variables.FloatChanged += this.changed;
						}
						else if(VariableRemoveType.Vector3 == this.type)
						{
							this.registeredCombatant.Variables.Vector3Changed += this.changed;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unregister your notify method.
		/// </summary>
		/// <param name="machineObject">The machine object.</param>
		/// <param name="notify">Method to call for notification.</param>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if(this.registeredCombatant != null)
			{
				if(VariableRemoveType.All == this.type)
				{
					// Removes the caller's notify, mirroring the direct subscription that Register
					// makes for All.
					this.registeredCombatant.Variables.Changed -= notify;
				}
				else
				{
					if(this.isList)
					{
						if(this.listChanged != null)
						{
							if(VariableRemoveType.String == this.type)
							{
								this.registeredCombatant.Variables.StringListChanged -= this.listChanged;
							}
							else if(VariableRemoveType.Bool == this.type)
							{
								this.registeredCombatant.Variables.BoolListChanged -= this.listChanged;
							}
							else if(VariableRemoveType.Int == this.type)
							{
								this.registeredCombatant.Variables.IntListChanged -= this.listChanged;
							}
							else if(VariableRemoveType.Float == this.type)
							{
								this.registeredCombatant.Variables.FloatListChanged -= this.listChanged;
							}
							else if(VariableRemoveType.Vector3 == this.type)
							{
								this.registeredCombatant.Variables.Vector3ListChanged -= this.listChanged;
							}
						}
					}
					else
					{
						if(this.changed != null)
						{
							if(VariableRemoveType.String == this.type)
							{
								this.registeredCombatant.Variables.StringChanged -= this.changed;
							}
							else if(VariableRemoveType.Bool == this.type)
							{
								this.registeredCombatant.Variables.BoolChanged -= this.changed;
							}
							else if(VariableRemoveType.Int == this.type)
							{
								this.registeredCombatant.Variables.IntChanged -= this.changed;
							}
							else if(VariableRemoveType.Float == this.type)
							{
								this.registeredCombatant.Variables.FloatChanged -= this.changed;
							}
							else if(VariableRemoveType.Vector3 == this.type)
							{
								this.registeredCombatant.Variables.Vector3Changed -= this.changed;
							}
						}
					}
				}
			}
			// All three fields are cleared even when no combatant was registered, so the next
			// Register starts from a clean state.
			this.listChanged = null;
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
