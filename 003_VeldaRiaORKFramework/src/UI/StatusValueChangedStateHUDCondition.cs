using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Condition to check status value changed state.
	[EditorSettingInfo ("Status Value Changed State",
	                    "Checks if the HUD user is a status value that is or " +
	                    "isn't in changed state (requires a status value).")]
	public class StatusValueChangedStateHUDCondition : BaseHUDCondition
	{
		///
		/// \brief If the user status value needs to be in changed state.
		///
		[EditorHelp ("Is Changed State",
		             "The status value must be in changed state.\nIf disabled, " +
		             "the status value mustn't be in changed state.", "")]
		public bool isChangedState = true;

		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.StatusValueChangedStateHUDCondition class.
		///
		public StatusValueChangedStateHUDCondition ()
		{
		}

		
		/// \brief Returns the name of the condition.
		/// \returns The name of the condition.
		public override string ToString ()
		{
			return "Status Value Changed State";
		}
		
		
		/// \brief Checks the condition.
		/// \param call The data call to check.
		/// \returns True if the condition is true else false.
		public override bool Check (DataCall call)
		{
			StatusValue v = call.User.ToStatusValue ();
			// A user without a status value or without changed-state data fails the check for both
			// true and false settings.
			if (v != null && v.ChangedState != null)
			{
				return (v.ChangedState.IsChangedState == this.isChangedState);
			}
			return false;
		}

		
		/// \cond
		public override void Register (DataCall call,
		                               Notify notify,
		                               ref List<VariableHandler> unregisterHandlers)
		{
			// Nothing is registered when the status value or its changed-state data is missing, so
			// the element won't refresh later for this user.
			StatusValue v = call.User.ToStatusValue ();
			if (v != null && v.ChangedState != null)
			{
				v.ChangedState.SimpleLastValueChanged += notify;
			}
		}
		
		
		/// <summary>
		/// Resolves the status value again from the call; if the user now resolves differently than
		/// at registration, the original handler stays attached.
		/// </summary>
		public override void Unregister (DataCall call, Notify notify)
		{
			StatusValue v = call.User.ToStatusValue ();
			if (v != null && v.ChangedState != null)
			{
				v.ChangedState.SimpleLastValueChanged -= notify;
			}
		}
		/// \endcond
	}
}
