/*
 * Collects combatants related to a given combatant into a list supplied by the caller, choosing
 * the relation by origin. The options are the combatant itself, its group or individual selected
 * targets, its battle records of last targets, attacked, attacked-by or killer, or the combatants
 * linked under linkedKey. Every branch skips null entries and combatants already in the list. The
 * list is only appended to, never cleared, so several calls can merge their results without
 * duplicates.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class SelectCombatantSettings<T>: BaseData where T: IObjectSelection, new()
	{
		/// <summary>
		/// Read only for the Linked origin, where it is evaluated against the call passed to Get.
		/// </summary>
		[EditorHelp("Linked Key", "The key used for the combatant link.")]
		[EditorCondition("origin", SelectCombatantType.Linked)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> linkedKey;

		[EditorHelp("Combatant Origin", "Select if the combatant itself or e.g. the combatant's last target is used:\n- Combatant: Uses the combatant itself.\n- Group Target: Uses the combatant's group targets.\n- Individual Target: Uses the combatant's individual targets.\n- Last Target: Uses the last target(s) of the combatant.\n- Attacked: Uses the combatants the combatant attacked.\n- Attacked By: Uses the combatants the combatant was attacked by.\n- Killed By: Uses the combatant that previously killed the combatant.\n- Linked: Uses combatants that where linked to the combatant.", "")]
		public SelectCombatantType origin = SelectCombatantType.Combatant;

		/// <summary>
		/// -1 takes all selected targets; any other value picks one position.
		/// </summary>
		[EditorHelp("Target Index", "The index of the group/individual target.\nSet to -1 to use all available group/individual targets.", "")]
		[EditorLimit(-1)]
		[EditorCondition("origin", SelectCombatantType.GroupTarget)]
		[EditorCondition("origin", SelectCombatantType.IndividualTarget)]
		[EditorEndCondition]
		public int targetIndex = -1;
		
		/// <summary>
		/// Create an instance of <see cref="SelectCombatantSettings"/>.
		/// </summary>
		public SelectCombatantSettings()
		{
		}

		/// <summary>
		/// Returns the combatant.
		/// </summary>
		/// <param name="combatant">The target combatant.</param>
		/// <param name="list">The list to add the combatants to.</param>
		public void Get(IDataCall call, Combatant combatant, List<Combatant> list)
		{
			// A null combatant adds nothing, whatever the origin.
			if(combatant != null)
			{
				if(this.origin == SelectCombatantType.Combatant)
				{
					if(list.Contains(combatant) == false)
						list.Add(combatant);
				}
				else if(SelectCombatantType.GroupTarget == this.origin)
				{
					// Group targets come from the combatant's group and individual ones from the
					// combatant itself; both go through the same index filtering in
					// GetSelectedTargets.
					this.GetSelectedTargets(combatant.Group.SelectedTargets, list);
				}
				else if(SelectCombatantType.IndividualTarget == this.origin)
				{
					this.GetSelectedTargets(combatant.SelectedTargets, list);
				}
				else if(SelectCombatantType.LastTarget == this.origin)
				{
					for(int index=0; index<combatant.Battle.LastTargets.Count; index++)
					{
						if(combatant.Battle.LastTargets[index] != null && list.Contains(combatant.Battle.LastTargets[index]) == false)
							list.Add(combatant.Battle.LastTargets[index]);
					}
				}
				else if(SelectCombatantType.Attacked == this.origin)
				{
					for(int index=0; index<combatant.Battle.Attacked.Count; index++)
					{
						if(combatant.Battle.Attacked[index] != null && list.Contains(combatant.Battle.Attacked[index]) == false)
							list.Add(combatant.Battle.Attacked[index]);
					}
				}
				else if(SelectCombatantType.AttackedBy == this.origin)
				{
					for(int index=0; index<combatant.Battle.AttackedBy.Count; index++)
					{
						if(combatant.Battle.AttackedBy[index] != null && list.Contains(combatant.Battle.AttackedBy[index]) == false)
							list.Add(combatant.Battle.AttackedBy[index]);
					}
				}
				else if(SelectCombatantType.KilledBy == this.origin)
				{
					// Only a single killer is stored, so this branch adds at most one combatant.
					if(combatant.Battle.KilledBy != null && list.Contains(combatant.Battle.KilledBy) == false)
						list.Add(combatant.Battle.KilledBy);
				}
				else if(SelectCombatantType.Linked == this.origin)
				{
					List<Combatant> combatants = combatant.Battle.CombatantLinks.Get(this.linkedKey.GetValue(call));
					// A null result from the link lookup adds nothing.
					if(combatants != null)
					{
						for(int index=0; index<combatants.Count; index++)
						{
							if(combatants[index] != null && list.Contains(combatants[index]) == false)
								list.Add(combatants[index]);
						}
					}
				}
			}
		}

		private void GetSelectedTargets(SelectedTargets selectedTargets, List<Combatant> list)
		{
			if(this.targetIndex == -1)
			{
				for(int index=0; index<selectedTargets.Count; index++)
				{
					// For example, with targets [A, null, B] and A already in the list, only B is
					// added.
					if(selectedTargets[index] != null && list.Contains(selectedTargets[index]) == false)
						list.Add(selectedTargets[index]);
				}
			}
			else if(this.targetIndex >= 0 && this.targetIndex < selectedTargets.Count)
			{
				// Reached only for indexes from 0 to Count - 1. With two targets an index of 2
				// adds nothing, and values below -1 match neither branch.
				if(selectedTargets[this.targetIndex] != null && list.Contains(selectedTargets[this.targetIndex]) == false)
					list.Add(selectedTargets[this.targetIndex]);
			}
		}

		/// <summary>
		/// Returns the condition name to display on the editor.
		/// </summary>
		/// <returns>Name of the condition.</returns>
		public override string ToString()
		{
			// The editor label is the chosen origin's enum name.
			return this.origin.ToString();
		}
	}
}
