/*
 * Connects a combatant's object variable change events to a Notify callback. With type All, notify
 * is attached directly to the handler's general Changed event and no record is kept. For the other
 * types, a wrapper delegate is built that fires only when the changed key equals this.key. It is
 * stored per combatant in one of two dictionaries, single or list, and subscribed to the typed
 * event that matches type. Unregister reads the same type and isList settings to pick the
 * dictionary and event, so these settings decide which subscription is removed.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Variable change combatant notify type.
	/// Allows notifications when a variable changed.
	/// </summary>
	[EditorSettingInfo("Variable Change", "Get notified by variable changes of the combatant (object variables).")]
	public class CombatantNotifyType_VariableChange : BaseCombatantNotifyType
	{
		/// <summary>
		/// All subscribes to every variable change and ignores isList and key; the other values
		/// select one typed event.
		/// </summary>
		[EditorHelp("Variable Type", "Select the type of the variable change that will be used:\n" +
			"- All: All variable changes.\n" +
			"- String: A defined string variable.\n" +
			"- Bool: A defined bool variable.\n" +
			"- Int: A defined int variable.\n" +
			"- Float: A defined float variable.\n" +
			"- Vector3: A defined Vector3 variable.", "")]
		public VariableRemoveType type = VariableRemoveType.All;
		
		/// <summary>
		/// Only used when type is not All; chooses the list events over the single-value events.
		/// </summary>
		[EditorHelp("Is Variable List", "Use a variable list instead of a single variable.")]
		[EditorCondition("type", VariableRemoveType.All)]
		[EditorElseCondition()]
		public bool isList = false;
		
		/// <summary>
		/// Compared by exact string equality with the key reported by each change event.
		/// </summary>
		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		[EditorInfo(isVariableField = true)]
		[EditorWidth(true)]
		[EditorEndCondition()]
		public string key = "";

		/// <summary>
		/// Per-combatant wrappers for single-variable events, kept so the same delegate instance
		/// can be removed later.
		/// </summary>
		protected Dictionary<Combatant, NotifyVariableChanged> changed;
		/// <summary>
		/// Per-combatant wrappers for list events, kept separately from the single ones.
		/// </summary>
		protected Dictionary<Combatant, NotifyVariableListChanged> changedList;
		
		/// <summary>
		/// Registers notify to the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public override void Register(Combatant combatant, Notify notify)
		{
			if(combatant != null)
			{
				// In this mode the Notify delegate itself is subscribed, so Unregister removes it
				// with the same notify argument rather than through a dictionary.
				if(this.type == VariableRemoveType.All)
				{
					// on all changes
					combatant.Variables.Changed += notify;
				}
				else
				{
					if(this.isList)
					{
						// list
						if(this.changedList == null)
						{
							this.changedList = new Dictionary<Combatant, NotifyVariableListChanged>();
						}
						else if(this.changedList.ContainsKey(combatant))
						{
							// Registering a combatant again replaces its earlier list wrapper,
							// leaving one subscription per combatant.
							this.Unregister(combatant, notify);
						}
						
						NotifyVariableListChanged changed = new NotifyVariableListChanged(
							delegate(VariableHandler handler, string key, int index)
						{
							// The list index is not used; any change to the list under the
							// matching key notifies.
							if(this.key == key)
							{
								notify.Invoke();
							}
						});
						
						this.changedList.Add(combatant, changed);
						
						// Only the five typed values can reach this chain, because All was handled
						// above.
						if(VariableRemoveType.String == this.type)
						{
							combatant.Variables.StringListChanged += changed;
						}
						else if(VariableRemoveType.Bool == this.type)
						{
							combatant.Variables.BoolListChanged += changed;
						}
						else if(VariableRemoveType.Int == this.type)
						{
							combatant.Variables.IntListChanged += changed;
						}
						else if(VariableRemoveType.Float == this.type)
						{
							combatant.Variables.FloatListChanged += changed;
						}
						else if(VariableRemoveType.Vector3 == this.type)
						{
							combatant.Variables.Vector3ListChanged += changed;
						}
					}
					else
					{
						// single
						if(this.changed == null)
						{
							this.changed = new Dictionary<Combatant, NotifyVariableChanged>();
						}
						else if(this.changed.ContainsKey(combatant))
						{
							// Same replacement rule as the list branch, applied to the
							// single-variable dictionary.
							this.Unregister(combatant, notify);
						}
						
						NotifyVariableChanged changed = new NotifyVariableChanged(
							delegate(VariableHandler handler, string key)
						{
							// Changes to other keys of the same type are ignored, for example an
							// int change to a different key than the configured one.
							if(this.key == key)
							{
								notify.Invoke();
							}
						});
						
						this.changed.Add(combatant, changed);
						
						// add listener to modifying combatant
						if(VariableRemoveType.String == this.type)
						{
							combatant.Variables.StringChanged += changed;
						}
						else if(VariableRemoveType.Bool == this.type)
						{
							combatant.Variables.BoolChanged += changed;
						}
						else if(VariableRemoveType.Int == this.type)
						{
							combatant.Variables.IntChanged += changed;
						}
						else if(VariableRemoveType.Float == this.type)
						{
							combatant.Variables.FloatChanged += changed;
						}
						else if(VariableRemoveType.Vector3 == this.type)
						{
							combatant.Variables.Vector3Changed += changed;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Unregisters notify to the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(Combatant combatant, Notify notify)
		{
			if(combatant != null)
			{
				// Must match the mode used at Register, since All removes notify directly while
				// the other types remove a stored wrapper.
				if(this.type == VariableRemoveType.All)
				{
					// on all changes
					combatant.Variables.Changed -= notify;
				}
				else
				{
					if(this.isList)
					{
						// list
						NotifyVariableListChanged changed = null;
						// A null dictionary or an unknown combatant leaves the events untouched.
						if(this.changedList != null && this.changedList.TryGetValue(combatant, out changed))
						{
							// The entry is dropped before the event is detached, so a later
							// Register creates a new wrapper.
							this.changedList.Remove(combatant);
							
							if(VariableRemoveType.String == this.type)
							{
								combatant.Variables.StringListChanged -= changed;
							}
							else if(VariableRemoveType.Bool == this.type)
							{
								combatant.Variables.BoolListChanged -= changed;
							}
							else if(VariableRemoveType.Int == this.type)
							{
								combatant.Variables.IntListChanged -= changed;
							}
							else if(VariableRemoveType.Float == this.type)
							{
								combatant.Variables.FloatListChanged -= changed;
							}
							else if(VariableRemoveType.Vector3 == this.type)
							{
								combatant.Variables.Vector3ListChanged -= changed;
							}
						}
					}
					else if(this.changed != null)
					{
						// single
						NotifyVariableChanged changed = null;
						// Mirrors the list branch for single-variable wrappers; combatants that
						// were never registered are ignored.
						if(this.changed.TryGetValue(combatant, out changed))
						{
							this.changed.Remove(combatant);

							// remove listener from modifying combatant
							if(VariableRemoveType.String == this.type)
							{
								combatant.Variables.StringChanged -= changed;
							}
							else if(VariableRemoveType.Bool == this.type)
							{
								combatant.Variables.BoolChanged -= changed;
							}
							else if(VariableRemoveType.Int == this.type)
							{
								combatant.Variables.IntChanged -= changed;
							}
							else if(VariableRemoveType.Float == this.type)
							{
								combatant.Variables.FloatChanged -= changed;
							}
							else if(VariableRemoveType.Vector3 == this.type)
							{
								combatant.Variables.Vector3Changed -= changed;
							}
						}
					}
				}
			}
		}
	}
}
