using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shows an input only when its schematic context resolves to a combatant that meets every
	/// configured status condition.
	/// </summary>
	[EditorSettingInfo("Combatant Status", "Filters by the status of the combatant in the input's schematic context content.\n" +
		"Uses a bool value input.")]
	public class CombatantStatusUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
	{
		#region Variables

		[EditorHelp("Single Filter", "This filter can only be used alone.\n" +
			"Other filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
		public bool isSingleFilter = false;
		
		[EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
			"If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
		public bool checkUnavailable = false;

		/// <summary>
		/// The status conditions.
		/// </summary>
		[EditorSeparator]
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		#endregion
		#region Constructors

		public CombatantStatusUIInputFilterType()
		{
		}

		#endregion
		#region Info

		/// <summary>
		/// Gets the string information of this type.
		/// </summary>
		/// <returns>The string information of this type.</returns>
		public override string ToString()
		{
			// ToString and the editor foldout share one label, so both always read the same.
			return this.GetFoldoutInfo();
		}

		/// <summary>
		/// Gets the custom foldout info.
		/// </summary>
		/// <returns>The string information.</returns>
		public virtual string GetFoldoutInfo()
		{
			return "Combatant Status";
		}

		#endregion
		#region BaseInput

		/// <summary>
		/// Read by the filter host. When true, enabling this filter disables all others, and
		/// enabling any other disables this one.
		/// </summary>
		public override bool IsSingleFilter
		{
			get { return this.isSingleFilter; }
		}

		/// <summary>
		/// When true, the host may mark this filter unusable if no input would pass it.
		/// </summary>
		public override bool CheckUnavailable
		{
			get { return this.checkUnavailable; }
		}

		/// <summary>
		/// Checks if the passed call and content can be used to display an input with the filtered content.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="inputContent">The content that will be displayed if true is returned.</param>
		/// <param name="filterContent">The content to filter.</param>
		/// <returns>True, if an input with the passed content can be displayed for the passed call.</returns>
		public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
		{
			// An input whose context is not a combatant is always hidden, whatever the status
			// conditions are.
			var combatant = ORKComponentHelper.ToCombatant(inputContent.SchematicContext);
			return combatant != null &&
				this.statusConditions.Check(combatant);
		}

		#endregion
	}
}
