using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Start status value.
	/// </summary>
	public class StartStatusValue : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Consumable status values cannot be chosen here.
		/// </summary>
		[EditorHelp("Status Value", "Select the 'Normal' or 'Experience' type status value "
		+"that will be used.")]
		[EditorAssetSelectionCondition("type",  StatusValueType.Consumable, false)]
		/// <summary>
		/// The status value asset selection.
		/// </summary>
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		/// <summary>
		/// A fixed value or a percent of the maximum, depending on setIn.
		/// </summary>
		[EditorHelp("Start Value", "The start value used to initialize the status "
		+"value.", "")]
		/// <summary>
		/// The start value.
		/// </summary>
		public int startValue = 1;
		
		/// <summary>
		/// For example, a start value of 50 in percent with a maximum of 300 gives 150.
		/// </summary>
		[EditorHelp("Set In", "Either set the value in percent of the maximum value or the defined/fixed Value.\n"
		+ "E.g. a start value of 50 set in percent will initialize the status value with 50 % of it's maximum value."
		+ "\nFor 'Consumable' status values, the maximum value is the current value of their maximum status value.", "")]
		/// <summary>
		/// The type of start value setting. (e.g. Defined value or value percent)
		/// </summary>
		public ValueSetter setIn = ValueSetter.Value;
		
		/// <summary>
		/// Only shown and applied for percent values; a fixed value needs no rounding.
		/// </summary>
		[EditorHelp("Rounding", "Round the percent change value:\n"
		+"- Default: Uses the default rounding defined in 'Game > Game Settings'.\n"
		+ "- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will "
			+"be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest "
			+"integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent]
		[EditorCondition("setIn", ValueSetter.Percent)]
		[EditorEndCondition]
		/// <summary>
		/// Rounding for percent based values.
		/// </summary>
		public Rounding rounding = Rounding.Default;

        #region IFoldoutInfo

        /// <summary>
        /// Gets the foldout information 
		/// (e.g. shows information about the selected status values in the editor).
        /// </summary>
        /// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
	        // Shows e.g. "name: 50 %" for percent values; empty when no status value is chosen.
	        return this.status.StoredAsset != null
	                    ? this.status.ToString() + ": " + this.startValue + (this.setIn == ValueSetter.Percent ? " %" : "")
	                    : "";
		}

		#endregion
	}
}
