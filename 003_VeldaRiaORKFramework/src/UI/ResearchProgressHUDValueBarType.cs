namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;

	/// <summary>
	/// Research progress type.
	/// </summary>
	[EditorSettingInfo("Research Progress", "The progress of a research item.")]
	public class ResearchProgressHUDValueBarType : BaseORKHUDValueBarType
	{
		#region - Variables -
		
		/// <summary>
		/// Invert Progress.
		/// The progress will be displayed reversed, i.e. the progress will count down instead of up.
		/// </summary>
		[EditorHelp("Invert Progress", "The progress will be displayed reversed, i.e. the progress will count down instead of up.", "")]
		public bool invertProgress = false;
		
		/// <summary>
		/// Show Unresearched.
		/// Show this content if the displayed research item is unresearched.
		/// </summary>
		[EditorHelp("Show Unresearched", "Show this content if the displayed research item is unresearched.")]
		[EditorSeparator]
		public bool showUnresearched = true;
		
		/// <summary>
		/// Show In Research.
		/// Show this content if the displayed research item is in research.
		/// </summary>
		[EditorHelp("Show In Research", "Show this content if the displayed research item is in research.")]
		public bool showInResearch = true;
		
		/// <summary>
		/// Show Researched.
		/// Show this content if the displayed research item is researched.
		/// </summary>
		[EditorHelp("Show Researched", "Show this content if the displayed research item is researched.")]
		public bool showResearched = true;
		
		/// <summary>
		/// Show Complete.
		/// Show this content if the displayed research item is complete.
		/// </summary>
		[EditorHelp("Show Complete", "Show this content if the displayed research item is complete.")]
		public bool showComplete = true;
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
			// Items whose research state is not one of the selected states show no bar.
			if (ri != null
			    && ri.CheckState(this.showUnresearched, this.showInResearch,
			                     this.showResearched, this.showComplete) == true)
			{
				// With inversion the remaining time is shown: progress 4 of a duration of 10 is
				// shown as 6.
				float progress = this.invertProgress ? ri.DurationValue - ri.ProgressValue : ri.ProgressValue;
				valueBar.UpdateContent(call, progress, progress, 0f, ri.DurationValue);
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
			if (ri != null
			    && ri.CheckState(this.showUnresearched, this.showInResearch,
			                     this.showResearched, this.showComplete) == true)
			{
				float progress = this.invertProgress ? ri.DurationValue - ri.ProgressValue : ri.ProgressValue;
				value = progress;
				displayedValue = progress;
				minValue = 0f;
				maxValue = ri.DurationValue;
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
			// The item is subscribed whatever its state, so the bar can appear once the item moves
			// into a shown state.
			if (ri != null)
			{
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
