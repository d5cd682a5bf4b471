using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Options for HUD action target list.
	public class HUDActionTargetListSettings : BaseData
	{
		/// \cond
		public CombatantSortingSettings<GameObjectSelection> sorting = new CombatantSortingSettings
			<GameObjectSelection> ();
		/// \endcond
		
		///
		/// \brief Limits the displayed targets of actions.
		///
		[EditorHelp ("Limit List Length",
		             "Limit the quantity of displayed combatants in the list.\n" +
		             "If disabled, all combatants will be displayed.", "")]
		[EditorSeparator]
		public bool limitList = false;
		
		///
		/// \brief The maximum length of the list.
		///
		[EditorHelp ("Maximum Length",
				         "The maximum displayed combatants in the list.", "")]
		[EditorIndent]
		[EditorCondition ("limitList", true)]
		[EditorEndCondition]
		[EditorLimit (1)]
		public int listLimit = 10;
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.HUDActionTargetListSettings class.
		///
		public HUDActionTargetListSettings ()
		{
		}
		

		/// \cond
		public virtual List<Combatant> GetCombatants (BaseAction action)
		{
			List<Combatant> targets = new List<Combatant> ();
			// Copies the targets so sorting and trimming never alter the action's own target list.
			if (action.target != null && action.target.Count > 0)
			{
				targets.AddRange (action.target);
			}
			// Sorting runs before the limit, so the kept entries are the first ones in sort order;
			// a user-less action sorts with an empty call.
			this.sorting.settings.Sort (targets, (action.User != null ? action.User.Call
			                            : new DataCall ()));
			// e.g. limit 10 with 14 targets removes the last 4.
			if (this.limitList && targets.Count > this.listLimit)
			{
				targets.RemoveRange (this.listLimit, targets.Count - this.listLimit);
			}
			return targets;
		}
		/// \endcond
	}
}
