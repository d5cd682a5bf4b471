using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shown only for a defence modifier attribute wrapper; any other HUD user fails the check
	/// whatever preview change type is selected.
	/// </summary>
	[EditorSettingInfo("Defence Modifier Attribute Preview Change", "Checks if the HUD user is a defence modifier attribute with a positive/negative preview change or no change (requires a defence modifier attribute).")]
	public class DefenceModifierAttributePreviewChangeHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// The preview change types.
		/// </summary>
		public enum PreviewChangeType
		{
			/// <summary>
			/// If the preview should have a positive change value.
			/// </summary>
			PositiveChange,
			/// <summary>
			/// If the preview should have a negative change value.
			/// </summary>
			NegativeChange,
			/// <summary>
			/// If the defence modifier attribute should have no change.
			/// </summary>
			NoChange,
		}

		/// <summary>
		/// The preview change type.
		/// </summary>
		[EditorHelp("Preview Change", "Select what kind of change the defence modifier attribute must have:\n" +
		                              "- Positive Change: The preview has a positive change value.\n" +
		                              "- Negative Change: The preview has a negative change value.\n" +
		                              "- No Change: The defence modifier attribute has no change (also used if no preview is available).")]
		public PreviewChangeType type = PreviewChangeType.PositiveChange;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Defence Modifier Attribute Preview Change";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			HUDDefenceModifierAttributeWrapper wrapper = call.User as HUDDefenceModifierAttributeWrapper;

			if (wrapper != null)
			{
				// Change is preview minus current, e.g. preview 12 and current 10 give +2
				// (positive), 8 and 10 give -2 (negative).
				float change = wrapper.Modifier.GetPreviewValue(wrapper.SubIndex) - wrapper.Modifier.GetValue(wrapper.SubIndex);
				
				if (change > 0.0f)
				{
					return this.type == PreviewChangeType.PositiveChange;
				}
				else if (change < 0.0f)
				{
					return PreviewChangeType.NegativeChange == this.type;
				}
				else
				{
					// Equal values land here, so a preview that matches the current value counts
					// as no change.
					return PreviewChangeType.NoChange == this.type;
				}
			}
			
			// A user that isn't a defence modifier attribute wrapper never passes, not even for No
			// Change.
			return false;
		}

		/// <summary>
		/// Registers anything needed to this HUD condition for the live update.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers to store unregister functions.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Refreshes whenever any preview changes, because the preview value feeding the change
			// can move without the user changing.
			ORK.Game.Previews.PreviewChanged += notify;
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			// Must detach the same delegate that Register attached, or the callback keeps firing
			// after the element is gone.
			ORK.Game.Previews.PreviewChanged -= notify;
		}
	}
}
