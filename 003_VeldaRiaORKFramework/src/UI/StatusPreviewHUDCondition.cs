using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Condition to check status preview.
	[EditorSettingInfo ("Status Preview",
	                    "Checks if the HUD user is a combatant and has a status preview " +
	                    "(requires a combatant).")]
	public class StatusPreviewHUDCondition : BaseHUDCondition
	{
		///
		/// \brief If the user needs to have a status preview.
		///
		[EditorHelp ("Has Status Preview",
		             "Select if the user needs to have a status preview:\n" +
		             "- Yes: The HUD user is a combatant with a status preview.\n" +
		             "- No: The HUD user isn't a combatant with a status preview.\n" +
		             "- Ignore: Ignores this condition.", "")]
		public Consider hasStatusPreview = Consider.Ignore;
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.StatusPreviewHUDCondition class.
		///
		public StatusPreviewHUDCondition ()
		{
		}

		
		/// \brief Returns the name of the condition.
		/// \returns The name of the condition.
		public override string ToString ()
		{
			return "Status Preview";
		}
		
		
		/// \brief Checks the condition.
		/// \param call The data call to check.
		/// \returns True if the condition is true else false.
		public override bool Check (DataCall call)
		{
			// Yes and No both require a combatant, so a user that isn't a combatant fails either
			// setting; No is not simply the negation of Yes.
			if (this.hasStatusPreview == Consider.Yes)
			{
				Combatant c = call.User.ToCombatant ();
				return (c != null && c.Status.PreviewAvailable);
			}
			if (Consider.No == this.hasStatusPreview)
			{
				Combatant c = call.User.ToCombatant ();
				return (c != null && !c.Status.PreviewAvailable);
			}
			// Ignore passes every user, combatant or not.
			return true;
		}
		
		
		/// \cond
		public override void Register (DataCall call,
		                               Notify notify,
		                               ref List<VariableHandler> unregisterHandlers)
		{
			// Previews are global, so the notification fires for preview changes of any combatant,
			// not only this user.
			ORK.Game.Previews.PreviewChanged += notify;
		}
		
		
		/// <summary>
		/// Must remove the same notify delegate that Register added, or the global event keeps a
		/// reference to the HUD element.
		/// </summary>
		public override void Unregister (DataCall call, Notify notify)
		{
			ORK.Game.Previews.PreviewChanged -= notify;
		}
		/// \endcond
	}
}
