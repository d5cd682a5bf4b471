/*
 * Pairs a status value asset with a float factor, and the editor condition keeps 'Consumable'
 * status values out of the selection.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value multiplier.
	/// </summary>
	public class StatusValueMultiplier : BaseData
	{
		[EditorHelp("Status Value", "Select the 'Normal' or 'Experience' type status value that will "
		+ "be multiplied.")]
		[EditorAssetSelectionCondition("type", StatusValueType.Consumable, false)]
		/// <summary>
		/// The status value.
		/// </summary>
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// A factor of 1 leaves the initial value unchanged; for example, 1.5 on an initial value
		/// of 100 gives 150.
		/// </summary>
		[EditorHelp("Multiplier", "The initial value of the selected status value of all members of this faction "
		+ "will be multiplied by this number.\nOnly 'Normal' and 'Experience' type status values can be used.")]
		/// <summary>
		/// The multiplier.
		/// </summary>
		public float multiplier = 1f;
	}
}
