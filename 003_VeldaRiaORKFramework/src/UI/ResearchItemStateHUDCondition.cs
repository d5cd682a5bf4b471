using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Each flag allows one state; the item passes when its state matches an enabled flag. With all
	/// flags on, which is the default, any research item passes.
	/// </summary>
	[EditorSettingInfo("Research Item State", "Checks if the HUD user is a research item with a defined state.")]
	public class ResearchItemStateHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// Uses the researchable check.
		/// </summary>
		[EditorHelp("Researchable", "The research item can be researched.")]
		public bool isResearchable = true;
		/// <summary>
		/// Uses the not researchable limit check.
		/// </summary>
		[EditorHelp("Research Limit", "The research item can't be researched due to the research limit (but with valid costs and requirements).")]
		public bool isNotResearchableLimit = true;
		/// <summary>
		/// Uses the not researchable costs check.
		/// </summary>
		[EditorHelp("Costs Fail", "The research item can't be researched due to costs (but with valid requirements).")]
		public bool isNotResearchableCosts = true;
		/// <summary>
		/// Uses the not researchable requirements check.
		/// </summary>
		[EditorHelp("Requirements Fail", "The research item can't be researched due to requirements.")]
		public bool isNotResearchableRequirements = true;
		/// <summary>
		/// Uses the in research check.
		/// </summary>
		[EditorHelp("In Research", "The research item is currently being researched.")]
		public bool isInResearch = true;
		/// <summary>
		/// Uses the complete check.
		/// </summary>
		[EditorHelp("Complete", "The research item is fully researched.")]
		public bool isComplete = true;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Research Item State";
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
			ResearchItem researchItem = call.User as ResearchItem;
			
			if (researchItem != null)
			{
				// The state flags are handed to the research item in a fixed order: researchable,
				// limit, costs, requirements, in research, complete.
				return researchItem.CheckItemState(this.isResearchable, this.isNotResearchableLimit,
					this.isNotResearchableCosts, this.isNotResearchableRequirements, this.isInResearch, this.isComplete);
			}
			// Users that aren't research items always fail, even with every flag enabled.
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
			ResearchItem researchItem = call.User as ResearchItem;
			
			if (researchItem != null)
			{
				// Only research items are hooked; for other users nothing is registered and
				// nothing live-updates.
				researchItem.Changed += notify;
			}
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			ResearchItem researchItem = call.User as ResearchItem;
			
			if (researchItem != null)
			{
				researchItem.Changed -= notify;
			}
		}
	}
}
