/*
 * Keeps named groups of linked combatants, each string key mapping to a list. The dictionary is
 * created lazily by the first Set or Add, whether through Change or Set. Change applies one
 * ListChangeType edit to one key, and Set replaces a key's whole list. Get, Contains and Count
 * only read and treat a missing dictionary or key as empty.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class CombatantLinks
	{
		#region variables
		
		/// <summary>
		/// Stays null until the first write; every method checks for null before touching it.
		/// </summary>
		private Dictionary<string, List<Combatant>> linkedCombatants;
		
		#endregion
		
		
		
		
		public CombatantLinks ()
		{
		}
		
		
		
		
		#region management
		
		/// <summary>
		/// Empties the dictionary but keeps the instance, so later writes reuse it.
		/// </summary>
		public void Clear ()
		{
			if (this.linkedCombatants!=null) {
				this.linkedCombatants.Clear ();
			}
		}
		
		/// <summary>
		/// True while any key exists; a key whose list was emptied through Set or through the list
		/// returned by Get still counts.
		/// </summary>
		public bool Has {
			get {
				return this.linkedCombatants != null && this.linkedCombatants.Count > 0;
			}
		}
		
		public void Change (string key, Combatant combatant, ListChangeType changeType)
		{
			// Clear drops the whole key; the combatant argument is ignored.
			if (ListChangeType.Clear == changeType) {
				if (this.linkedCombatants != null && this.linkedCombatants.ContainsKey (key)) {
					this.linkedCombatants.Remove (key);
				}
			}
			else if (ListChangeType.Set == changeType) {
				if (this.linkedCombatants == null) {
					this.linkedCombatants = new Dictionary<string, List<Combatant>>();
				}
				List<Combatant> combatants = null;
				// The existing list is reused and cleared, so a list obtained earlier from Get
				// sees the new single entry.
				if (this.linkedCombatants.TryGetValue (key, out combatants)) {
					combatants.Clear ();
				}
				else {
					combatants = new List<Combatant>();
					this.linkedCombatants.Add (key, combatants);
				}
				combatants.Add (combatant);
			}
			else if (ListChangeType.Add == changeType) {
				if (this.linkedCombatants == null) {
					this.linkedCombatants = new Dictionary<string, List<Combatant>>();
				}
				List<Combatant> combatants = null;
				if (!this.linkedCombatants.TryGetValue (key, out combatants)) {
					combatants = new List<Combatant>();
					this.linkedCombatants.Add (key, combatants);
				}
				// Duplicates are not checked, so adding the same combatant twice stores it twice
				// and Count grows by two.
				combatants.Add (combatant);
			}
			else if (ListChangeType.Remove == changeType) {
				if (this.linkedCombatants != null) {
					List<Combatant> combatants = null;
					if (this.linkedCombatants.TryGetValue (key, out combatants)) {
						// List.Remove drops only the first match. An emptied key is removed, e.g.
						// key holding [x], removing x deletes the key and Count returns 0.
						combatants.Remove (combatant);
						if (combatants.Count == 0) {
							this.linkedCombatants.Remove (key);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The stored list is cleared and refilled in place with copies of the references in
		/// combatants, not replaced by the argument list.
		/// </summary>
		public void Set (string key, List<Combatant> combatants)
		{
			if (this.linkedCombatants == null) {
				this.linkedCombatants = new Dictionary<string, List<Combatant>>();
			}
			List<Combatant> list = null;
			if (this.linkedCombatants.TryGetValue (key, out list)) {
				list.Clear ();
			}
			else {
				list = new List<Combatant>();
				this.linkedCombatants.Add (key, list);
			}
			list.AddRange (combatants);
		}
		
		/// <summary>
		/// Returns the stored list itself, so changes to it alter the links; null when the key is
		/// missing.
		/// </summary>
		public List<Combatant> Get (string key)
		{
			List<Combatant> combatants = null;
			if (this.linkedCombatants!=null && this.linkedCombatants.TryGetValue (key, out combatants)) {
				return combatants;
			}
			return null;
		}
		
		public bool Contains (string key, Combatant combatant)
		{
			List<Combatant> combatants = null;
			if (this.linkedCombatants != null && this.linkedCombatants.TryGetValue (key, out combatants)) {
				return combatants.Contains (combatant);
			}
			return false;
		}
		
		public int Count (string key)
		{
			List<Combatant> combatants = null;
			if (this.linkedCombatants!=null && this.linkedCombatants.TryGetValue (key, out combatants)) {
				return combatants.Count;
			}
			return 0;
		}
		
		#endregion
	}
}
