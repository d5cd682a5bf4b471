using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings to check for actions.
	/// <para>Used for example in auto battle skip or end turn.</para>
	/// </summary>
	public class ActionCheckSettings : BaseData
	{
		/// <summary>
		/// Check actions that have been selected but are not yet performing.
		/// </summary>
		[EditorHelp("Waiting For Action",
			"Check actions that have been selected but are not yet performing.")]
		public bool waitingForAction = false;

		/// <summary>
		/// Check currently performing actions.
		/// </summary>
		[EditorHelp("Performing Action",
			"Check currently performing actions.")]
		public bool performingAction = false;

		/// <summary>
		/// The fixed actions to check, an empty array will check for any action.
		/// </summary>
		[EditorArray("Add Action Check", "Add an action to check for.", "",
			"Remove", "Remove this action check.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] {"Action Check", "Define the action that will be checked for.", ""})]
		[EditorLabel("Add no action check to check for any action being waited for or performed.")]
		[EditorCondition("waitingForAction", true)]
		[EditorCondition("performingAction", true)]
		[EditorEndCondition]
		public ActionCheck[] action = new ActionCheck[0];

		/// <summary>
		/// Creates a new instance of a ActionCheckSettings.
		/// </summary>
		public ActionCheckSettings()
		{
		}

		/// <summary>
		/// Does this have any checks?
		/// </summary>
		public virtual bool Has
		{
			get
			{
				// With neither flag set there is nothing to check, and Check then reports true.
				return this.waitingForAction || performingAction;
			}
		}

		/// <summary>
		/// Performs a check depending on the settings.
		/// </summary>
		/// <param name="combatant">The combatant used for checking.</param>
		/// <returns>True if an action was found.</returns>
		public virtual bool Check(Combatant combatant)
		{
			// With no checks configured, true is returned. An unconfigured setting does not block
			// callers that act on a found action.
			if (Has)
			{
				// An empty action array matches any action of the combatant instead of none.
				if (action.Length == 0)
				{
					return (this.waitingForAction && ORK.Battle.Actions.Has(combatant))
						|| (performingAction && ORK.Battle.Actions.HasActive(combatant));
				}
				else
				{
					// Either a waiting match or a performing match is enough to count as found.
					return (this.waitingForAction && ORK.Battle.Actions.Has(combatant, this.action))
						|| (performingAction && ORK.Battle.Actions.HasActive(combatant, this.action));
				}
			}
			return true;
		}
	}
}
