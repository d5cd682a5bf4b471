/*
 * Builds the ordered list of battle actions a HUD shows for one combatant, either those it uses or
 * those aimed at it, from the battle system's action collections. GetActions hands the show flags,
 * the sub-action setting, a fetch limit and an optional filter to the battle system, then removes
 * the first startOffset entries itself. The filter is CheckAction, which tests each action against
 * the actionCheck array, and it is passed only when that array has entries; with none, every
 * fetched action is kept.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Options for HUD combatant action list.
	public class HUDCombatantActionListSettings : BaseData
	{
		///
		/// \brief The type how the combatant is involved in the action.
		///
		[EditorHelp ("Combatant Is",
		             "Select how the combatant is involved in the action:\n" + 
		             "- User: The combatant is the user of the action.\n" +
		             "- Target: The combatant is a target of the action.")]
		[EditorTitleLabel ("Displayed Actions")]
		public HUDCombatantActionListType combatantIs = HUDCombatantActionListType.User;
		
		///
		/// \brief Show/Hides active actions.
		///
		[EditorHelp ("Show Active Actions",
		             "Show actions currently being performed by combatants.\n" +
		             "Actions are displayed in the order 'Active > Casting > Scheduled' " +
		             "(or reversed using 'Invert Order'), i.e. in the order they will be used " +
		             "from first used to last used.")]
		public bool showActive = true;
		
		///
		/// \brief Show/Hides casting actions.
		///
		[EditorHelp ("Show Casting Actions",
		             "Show actions currently being casted by combatants.\n" +
		             "Actions are displayed in the order 'Active > Casting > Scheduled' " +
		             "(or reversed using 'Invert Order'), i.e. in the order they will be used " +
		             "from first used to last used.")]
		public bool showCasting = true;
		
		///
		/// \brief Show/Hides scheduled actions.
		///
		[EditorHelp ("Show Scheduled Actions",
		             "Show actions that have been selected by combatants " +
		             "and are scheduled for performing.\n" +
		             "Actions are displayed in the order 'Active > Casting > Scheduled' " +
		             "(or reversed using 'Invert Order'), i.e. in the order they will be used " +
		             "from first used to last used.")]
		public bool showScheduled = true;

		///
		/// \brief Inverts the display order.
		///
		[EditorHelp ("Invert Order",
		             "Invert the order when displaying the actions.\n" + 
					 "The last action will be displayed first, the first will be displayed last.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Layout Settings")]
		public bool invertOrder = false;
		
		///
		/// \brief The start index.
		///
		[EditorHelp ("Start Index Offset", 
		             "Define which action will be the first in the list.\n" +
		             "You can use this settings to skip a defined quantity of actions " +
		             "at the start of the list.", "")]
		[EditorLimit (0)]
		public int startOffset = 0;
		
		///
		/// \brief The limit of users in the list.
		///
		[EditorHelp ("Limit List Length",
		             "Limit the quantity of displayed combatants in the list.\n" +
		             "If disabled, all combatants will be displayed.", "")]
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
		/// \brief Add sub actions.
		///
		[EditorHelp ("Add Sub Actions",
		             "Add actions that are added as sub actions to other actions.\n" +
		             "Sub actions can be added using 'Use Battle Action' nodes.")]
		[EditorSeparator]
		[EditorTitleLabel ("Action Checks")]
		public bool addSubActions = false;
		
		///
		/// \brief The settings to check an action.
		///
		[EditorEndFoldout]
		[EditorArray ("Add Action Check", "Add an action to check for.", "",
		              "Remove", "Remove this action check.", "",
		              isCopy = true, isMove = true, foldout = true,
		              foldoutText = new string[] {
		                  "Action Check", "Define the action that will be checked for.", ""
		              })]
		public ActionCheck[] actionCheck = new ActionCheck[0];
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.HUDCombatantActionListSettings class.
		///
		public HUDCombatantActionListSettings ()
		{
		}
		

		/// \cond
		public virtual bool CheckAction (BaseAction action)
		{
			// Passes the whole array to ActionCheck.Check, which decides how the individual checks
			// combine.
			return ActionCheck.Check (this.actionCheck, action);
		}
		
		
		/// <summary>
		/// A new list is built on every call; if combatantIs matches neither branch it stays empty,
		/// and the offset step then leaves it empty.
		/// </summary>
		public virtual List<BaseAction> GetActions (Combatant combatant)
		{
			List<BaseAction> actions = new List<BaseAction> ();
			if (this.combatantIs == HUDCombatantActionListType.User)
			{
				// The limit is startOffset plus listLimit because skipped entries are removed only
				// afterwards: with offset 2 and limit 10, up to 12 actions are requested so that
				// 10 remain after the skip; -1 is passed when limitList is off. The
				// (CheckAction)null cast gives the conditional expression a delegate type, since a
				// method group and a bare null have no common type.
				ORK.Battle.Actions.GetActionsWithUser
				(combatant, ref actions, this.showScheduled, this.showCasting, this.showActive,
		         this.addSubActions, (this.limitList ? this.startOffset + this.listLimit : -1),
		         (this.actionCheck.Length > 0 ? this.CheckAction : (CheckAction)null),
		         null);
			}
			else if (HUDCombatantActionListType.Target == this.combatantIs)
			{
				// Same arguments as the user branch; only the lookup is by target instead of user.
				ORK.Battle.Actions.GetActionsWithTarget
				(combatant, ref actions, this.showScheduled, this.showCasting, this.showActive,
		         this.addSubActions, (this.limitList ? this.startOffset + this.listLimit : -1),
		         (this.actionCheck.Length > 0 ? this.CheckAction : (CheckAction)null),
		         null);
			}
			// The offset is applied after fetching. If it equals or exceeds the count, for example
			// offset 5 with 3 actions, the list is cleared, because RemoveRange would throw for a
			// range past the end.
			if (this.startOffset > 0)
			{
				if (this.startOffset >= actions.Count)
				{
					actions.Clear ();
				}
				else
				{
					// Otherwise the first startOffset entries go, so with offset 2 and 5 actions
					// the third action becomes the first shown.
					actions.RemoveRange (0, this.startOffset);
				}
			}
			return actions;
		}
		/// \endcond
	}
}
