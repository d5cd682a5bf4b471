namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Effect action check settings.
	/// </summary>
	public class EffectActionCheckSettings : BaseData
	{
		public EffectActionCheckSettings()
			: base()
		{
		}

		/// <summary>
		/// Checks if the action matches the filters.
		/// </summary>
		/// <returns><c>true</c>, if at least one of filters match, <c>false</c> otherwise.</returns>
		/// <param name="action">Action to check.</param>
		public virtual bool CheckAction(BaseAction action)
		{
			// A null action never matches, even when no action checks are defined.
			if (action != null)
			{
				// The whole action check array is passed; the editor label says an empty array
				// allows any action.
				return ActionCheck.Check(this.action, action);
			}
			return false;
		}

		/// <summary>
		/// Action checks that will be used.
		/// </summary>
		[EditorArray("Add Action Check", "Add an action to check for.", 
		             "", "Remove", "Remove this action check.", "", isCopy = true, isMove = true, foldout = true, 
		             foldoutText = new string[] { "Action Check", "Define the action that will be checked for.", "" })]
		[EditorLabel("Add no action check to allow any action, otherwise the effect is only used for the defined actions.")]
		public ActionCheck[] action = new ActionCheck[0];
	}
}
