using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Toggle quest task marker HUD click action.
	/// </summary>
	[EditorSettingInfo("Toggle Quest Task Marker", "Toggles a quest task's navigation markers on/off (requires a quest task as HUD user/content).")]
	public class ToggleQuestTaskMarkerHUDClickAction : BaseHUDClickAction
	{
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ToggleQuestTaskMarkerHUDClickAction"/> class.
		/// </summary>
		public ToggleQuestTaskMarkerHUDClickAction()
		{
		}

		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// Click the specified origin and call.
		/// </summary>
		/// <returns>The click.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">Call.</param>
		public override bool Click(IUIBase origin, DataCall call)
		{
			// Only quest task users are toggled; other HUD users make the click return false.
			var task = call.User as QuestTask;
			if (task != null)
			{
				// Flips the marker flag; a second click restores it.
				task.showMarker = !task.showMarker;
				return true;
			}
			
			return false;
		}
	}
}
