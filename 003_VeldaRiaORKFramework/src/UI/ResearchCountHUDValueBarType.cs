namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;

	/// <summary>
	/// Research count type.
	/// </summary>
	[EditorSettingInfo("Research Count", "The research count of a research item.")]
	public class ResearchCountHUDValueBarType : BaseORKHUDValueBarType
	{
		#region - Variables -
		
		/// <summary>
		/// Invert Count.
		/// The research count will be displayed reversed, i.e. the count will count down instead of up.
		/// Only used by items with limited research count.
		/// </summary>
		[EditorHelp("Invert Count", "The research count will be displayed reversed, i.e. the count will count down instead of up.\nOnly used by items with limited research count.", "")]
		public bool invertProgress = false;
		#endregion
		
		#region - Functions -

		#region - Update -

		/// <summary>
		/// Update the given value bar.
		/// </summary>
		/// <param name="valueBar">The value bar to update.</param>
		/// <param name="call">The data call.</param>
		/// <returns>True if updated.</returns>
		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			ResearchItem ri = call.User as ResearchItem;
			if (ri != null)
			{
				// Inversion only applies when research is limited to a number of times: 2 of 5 is
				// shown as 3.
				int count = this.invertProgress && ri.IsResearchTimeLimited
				          ? ri.ResearchTimes - ri.ResearchCount : ri.ResearchCount;
				valueBar.UpdateContent(call, count, count, 0f,
				                       ri.IsResearchTimeLimited ? ri.ResearchTimes : ri.ResearchCount);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the values to display.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="value">The value.</param>
		/// <param name="displayedValue">The displayed value.</param>
		/// <param name="minValue">The minimum value.</param>
		/// <param name="maxValue">The maximum value.</param>
		/// <returns>True if set.</returns>
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue,
		                               ref float minValue, ref float maxValue)
		{
			ResearchItem ri = call.User as ResearchItem;
			if (ri != null)
			{
				int count = this.invertProgress && ri.IsResearchTimeLimited
				          ? ri.ResearchTimes - ri.ResearchCount : ri.ResearchCount;
				value = count;
				displayedValue = count;
				minValue = 0f;
				maxValue = ri.IsResearchTimeLimited ? ri.ResearchTimes : ri.ResearchCount;
				return true;
			}
			return false;
		}
		#endregion

		#region - Functions - Handling -

		/// <summary>
		/// Registers the handlers used by the used objects.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The changed handler list the used
		/// VariableHandler will be added to.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			ResearchItem ri = call.User as ResearchItem;
			if (ri != null)
			{
				// Any change to the research item redraws the bar.
				ri.Changed += notify;
			}
		}

		/// <summary>
		/// Unregisters the handlers used, if given.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The handler list used by VariableHandler.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			ResearchItem ri = call.User as ResearchItem;
			if (ri != null)
			{
				ri.Changed -= notify;
			}
		}
		#endregion

		#endregion
	}
}
