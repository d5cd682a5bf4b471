using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Reads global preview state only, so call.User is never used.
	/// </summary>
	[EditorSettingInfo("Status Preview Blink", "Checks the preview blink state (doesn't require any HUD user).")]
	public class StatusPreviewBlinkHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// The expected preview blink state.
		/// </summary>
		[EditorHelp("Is Preview Blink", "Select if the preview blinking is currently showing status previews:\n" +
		                                "- Yes: The preview blinking must currently show status previews.\n" +
		                                "- No: The preview blinking mustn't show status previews.\n" +
		                                "- Ignore: Ignores this condition.")]
		public Consider isPreviewBlink = Consider.Ignore;
		
		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Status Preview Blink";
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
			if (this.isPreviewBlink == Consider.Yes)
			{
				// Passes only while the blink is in its showing phase.
				return ORK.Game.Previews.PreviewBlinkVisible;
			}
			else if (Consider.No == this.isPreviewBlink)
			{
				return !ORK.Game.Previews.PreviewBlinkVisible;
			}

			return true;
		}

		/// <summary>
		/// Registers anything needed to this HUD condition for the live update.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers to store unregister functions.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Both events are needed: the blink toggles visibility, while a preview change can
			// start or stop the blinking.
			ORK.Game.Previews.PreviewChanged += notify;
			ORK.Game.Previews.PreviewBlink += notify;
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			// Both handlers must be removed, the same two that Register added.
			ORK.Game.Previews.PreviewChanged -= notify;
			ORK.Game.Previews.PreviewBlink -= notify;
		}
	}
}
