/*
 * Holds editor-set bonus data for one 'Normal' status value: a flat point bonus, a percent bonus,
 * and whether that percent stacks by multiplication. The class itself only stores these values and
 * reports the selected status for its foldout.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>Status value bonus.</summary>
	public class StatusValueBonus : BaseData, IFoldoutInfo
	{
		[EditorHelp("Status Value", "Select the status value that will receive the bonus.\nOnly 'Normal' type status values are allowed.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("Status Bonus", "The value added to the status value.\nUse positive numbers to increase the status value and negative numbers to decrease.\nE.g. 10 will increase the status value by 10 points.", "")]
		public int bonus = 0;

		[EditorHelp("Percent Bonus", "The percent value added to the status value.\nUse positive numbers to increase the status value and negative numbers to decrease.\nE.g. 10 will increase the status value by 10 %.", "")]
		public float bonusPercent = 0;

		/// <summary>
		/// The Multiply toggle is hidden while bonusPercent is 0 and shown otherwise, because it
		/// only matters when a percent bonus is set.
		/// </summary>
		[EditorHelp("Multiply", "The percent bonus is multiplied with other percent bonuses instead of added.\nE.g. 50% * 50% = 125% increase instead of 50% + 50% = 100% increase.\n-50% * -50% = 75% decrease instead of -50% + -50% = 100% decrease.", "")]
		[EditorIndent]
		[EditorCondition("bonusPercent", 0f)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool percentMultiply = false;

		#region --- --- ---

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}

		#endregion --- --- ---
	}
}
