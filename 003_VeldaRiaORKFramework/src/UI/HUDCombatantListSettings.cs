/*
 * Builds the list of combatants a HUD shows from the group that groupSelection resolves, and lets
 * the HUD follow that group's changes. GetCombatants works in a fixed order: it resolves the
 * group, gathers members by scope, drops hidden members and members that fail the conditions,
 * removes the start offset and then trims to the length limit. Register and Unregister attach and
 * detach a notify delegate on the same group's ChangedSimple event so the HUD can rebuild the
 * list.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDCombatantListSettings : Makinom.BaseData
	{
		[EditorLabel("Lists members of the active player group, a defined player group ID or the HUD user's group.")]
		public GroupSelection<Makinom.GameObjectSelection> groupSelection
			= new GroupSelection<Makinom.GameObjectSelection>();

		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
		                              "- Current: The group's leader.\n" +
		                              "- Battle: The members of the combatant's battle group.\n" +
		                              "- Group: All members of the combatant's group (in the order they joined).\n" +
		                              "- Non Battle: The members not in the combatant's battle group.\n" +
		                              "- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
		                              "- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
		                              "- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.")]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Group;
		[EditorHelp("Add Hidden Members", "Hidden members will be added.\n" +
		                          "If disabled, hidden members will be excluded.")]
		public bool addHidden = false;

		#region Layout Settings
		[EditorHelp("Invert Order", "Invert the order when displaying the actions.\n" +
		                            "The last action will be displayed first, the first will be displayed last.")]
		[EditorSeparator]
		[EditorTitleLabel("Layout Settings")]
		public bool invertOrder = false;

		[EditorHelp("Start Index Offset", "Define which action will be the first in the list.\n" +
		                            "You can use this settings to skip a defined quantity of actions at the start of the list.")]
		[EditorLimit(0, false)]
		public int startOffset = 0;

		[EditorHelp("Limit List Length", "Limit the quantity of displayed combatants in the list.\n" +
		                                 "If disabled, all combatants will be displayed.")]
		public bool limitList = false;

		[EditorHelp("Maximum Length", "The maximum displayed combatants in the list.")]
		[EditorIndent]
		[EditorCondition("limitList", true)]
		[EditorEndCondition]
		[EditorLimit(1, false)]
		public int listLimit = 10;
		#endregion

		#region Conditions
		[EditorSeparator]
		[EditorTitleLabel("Conditions")]
		public CombatantGeneralConditionSettings conditions
			= new CombatantGeneralConditionSettings();
		#endregion

		public HUDCombatantListSettings()
		{}

		/// <summary>
		/// Returns null when no group resolves; otherwise returns a new list, which may be empty.
		/// The offset is applied before the limit: with 7 filtered members, startOffset 2 and
		/// listLimit 3, members 0 and 1 are dropped, leaving 5, and the last 2 of those are cut, so
		/// original members 2 to 4 remain.
		/// </summary>
		public virtual List<Combatant> GetCombatants(Makinom.DataCall call)
		{
			var group = this.groupSelection.GetGroup(call);
			if (group != null)
			{
				var combatants = new List<Combatant>();

				// The Current scope takes only the group's leader instead of asking the group for
				// members by scope.
				if (this.combatantScope == MenuCombatantScope.Current)
				{
					combatants.Add(group.Leader);
				}
				else
				{
					group.GetMembers(this.combatantScope, ref combatants);
				}

				// When hidden members are allowed, only the conditions filter the list; otherwise
				// each member must both be visible in the group and pass the conditions.
				if (this.addHidden)
				{
					this.conditions.FilterList(combatants);
				}
				else
				{
					for (int i = 0; i < combatants.Count; ++i)
					{
						if (group.IsHiddenMember(combatants[i])
						    || !this.conditions.Check(combatants[i]))
						{
							// Decrementing i after a removal re-checks the element that slid into
							// index i, so no member is skipped.
							combatants.RemoveAt(i--);
						}
					}
				}

				if (this.startOffset > 0)
				{
					// RemoveRange throws when the range passes the end of the list, so an offset
					// equal to or larger than the count clears the list instead.
					if(this.startOffset >= combatants.Count)
					{
						combatants.Clear();
					}
					else
					{
						combatants.RemoveRange(0, this.startOffset);
					}
				}
				// The limit applies only when limitList is set; shorter lists are left untouched.
				if (this.limitList
				    && combatants.Count > this.listLimit)
				{
					combatants.RemoveRange(this.listLimit,
					                       combatants.Count - this.listLimit);
				}

				return combatants;
			}

			return null;
		}

        /// <summary>
        /// Subscribes notify to the resolved group's ChangedSimple event and attaches nothing when
        /// no group resolves. Pair each call with Unregister using the same delegate so the group
        /// stops holding it.
        /// </summary>
        public virtual void Register(Makinom.DataCall call, Makinom.Notify notify)
        {
			var group = this.groupSelection.GetGroup(call);
			if (group != null)
			{
				group.ChangedSimple += notify;
			}
        }
        public virtual void Unregister(Makinom.DataCall call, Makinom.Notify notify)
        {
			var group = this.groupSelection.GetGroup(call);
			if (group != null)
			{
				group.ChangedSimple -= notify;
			}
        }
	}
}
