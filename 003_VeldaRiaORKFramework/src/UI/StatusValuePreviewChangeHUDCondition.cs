using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Condition to check status value preview change.
	[EditorSettingInfo ("Status Value Preview Change",
	                    "Checks if the HUD user is a status value with a positive/negative " +
	                    "preview change or no change (requires a status value).")]
	public class StatusValuePreviewChangeHUDCondition : BaseHUDCondition
	{
		///
		/// \brief The types of preview changes.
		///
		public enum PreviewChangeType
		{
			///
			/// \brief A positive preview change (preview > current) is required.
			///
			PositiveChange,
			///
			/// \brief A negative preview change (preview < current) is required.
			///
			NegativeChange,
			///
			/// \brief No preview change is required.
			///
			/// Also used if no preview is available.
			///
			NoChange
		}

		///
		/// \brief The preview change type.
		///
		[EditorHelp ("Preview Change",
		             "Select what kind of change the status value must have:\n" +
		             "- Positive Change: The preview has a positive change value.\n" +
			         "- Negative Change: The preview has a negative change value.\n" +
		             "- No Change: The status value has no change " +
		             "(also used if no preview is available).")]
		public StatusValuePreviewChangeHUDCondition.PreviewChangeType
		type = StatusValuePreviewChangeHUDCondition.PreviewChangeType.PositiveChange;

		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.StatusValuePreviewChangeHUDCondition class.
		///
		public StatusValuePreviewChangeHUDCondition ()
		{
		}

		
		/// \brief Returns the name of the condition.
		/// \returns The name of the condition.
		public override string ToString ()
		{
			return "Status Value Preview Change";
		}
		
		
		/// \brief Checks the condition.
		/// \param call The data call to check.
		/// \returns True if the condition is true else false.
		public override bool Check (DataCall call)
		{
			StatusValue v = call.User.ToStatusValue ();
			if (v != null)
			{
				// The preview is compared against the current value; e.g. current 40 and preview
				// 55 gives change 15, a positive change, while preview 30 gives -10.
				int change = (v.GetPreviewValue (false) - v.GetValue ());
				if (change > 0)
				{
					return (StatusValuePreviewChangeHUDCondition.PreviewChangeType.PositiveChange ==
					        this.type);
				}
				if (change < 0)
				{
					return (StatusValuePreviewChangeHUDCondition.PreviewChangeType.NegativeChange ==
					        this.type);
				}
				// A zero difference counts as no change, which also covers a preview equal to the
				// current value.
				return (StatusValuePreviewChangeHUDCondition.PreviewChangeType.NoChange ==
				        this.type);
			}
			// A user that isn't a status value fails every type, including NoChange.
			return false;
		}

		/// \cond
		public override void Register (DataCall call,
		                               Notify notify,
		                               ref List<VariableHandler> unregisterHandlers)
		{
			// Subscribes to the global preview event, so any preview change re-checks this
			// condition.
			ORK.Game.Previews.PreviewChanged += notify;
		}
		
		
		public override void Unregister (DataCall call, Notify notify)
		{
			ORK.Game.Previews.PreviewChanged -= notify;
		}
		/// \endcond
	}
}
