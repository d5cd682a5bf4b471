using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A stage of an action combo: the actions that trigger the stage and an optional action
	/// replacing the used action.
	/// </summary>
	public class ActionComboStageSettings : BaseData
	{
		[EditorArray("Add Action", "Adds an action that triggers the stage.", "", "Remove", "Removes the action.", "", isCopy = true, isMove = true)]
		public ActionCheck[] action = new ActionCheck[] { new ActionCheck() };

		[EditorHelp("Replace Action", "The used action is replaced by another action.", "")]
		[EditorSeparator]
		public bool replace = false;

		[EditorHelp("Replacing Action", "The action used instead.", "")]
		[EditorCondition("replace", true)]
		[EditorEndCondition]
		public ActionSelection replaceAction = new ActionSelection();

		/// <summary>
		/// Creates a new stage.
		/// </summary>
		public ActionComboStageSettings()
		{
		}
	}
}
