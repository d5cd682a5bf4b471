namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;

	/// <summary>
	/// Quest Task Requirement type.
	/// </summary>
	[EditorSettingInfo("Quest Task Requirement", "The count of a quest task's requirement.")]
	public class QuestTaskRequirementHUDValueBarType : BaseORKHUDValueBarType
	{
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
			HUDQuestTaskRequirementWrapper w = call.User as HUDQuestTaskRequirementWrapper;
			if (w != null)
			{
				// The bar always runs from 0 up to the task's maximum count.
				valueBar.UpdateContent(call, w.Count, w.Count, 0f, w.MaxCount);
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
			HUDQuestTaskRequirementWrapper w = call.User as HUDQuestTaskRequirementWrapper;
			if (w != null)
			{
				value = w.Count;
				displayedValue = w.Count;
				minValue = 0f;
				maxValue = w.MaxCount;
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
			// Only requirement wrappers subscribe, and they subscribe to the shared quest change
			// event rather than to a single task.
			HUDQuestTaskRequirementWrapper w = call.User as HUDQuestTaskRequirementWrapper;
			if (w != null)
			{
				ORK.Game.Quests.Changed += notify;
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
			HUDQuestTaskRequirementWrapper w = call.User as HUDQuestTaskRequirementWrapper;
			if (w != null)
			{
				// This removes the shared quest subscription added in Register, under the same
				// condition.
				ORK.Game.Quests.Changed -= notify;
			}
		}
		#endregion

		#endregion
	}
}
