/*
 * Adds a percent bonus to one 'Normal' status value in the status preview information. It either
 * adds to the entry's percentAdd total or scales its percentMultiply factor. Nothing changes
 * without a selected asset.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value percent bonus.
	/// </summary>
	[EditorSettingInfoAttribute("Status Value Percent", "Add a percent bonus to a 'Normal' type status value.")]
	public class StatusValuePercentBonusType : BaseBonusType
	{
		[EditorHelpAttribute("Status Value", "Select the status value that will receive the bonus.\nOnly 'Normal' type status values are allowed.")]
		[EditorAssetSelectionConditionAttribute("type", StatusValueType.Normal)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		[EditorHelpAttribute("Percent Bonus", "The percent value added to the status value.\nUse positive numbers to increase the status value and negative numbers to decrease.\nE.g. 10 will increase the status value by 10 %.")]
		public float bonusPercent = 0;
		[EditorHelpAttribute("Multiply", "The percent bonus is multiplied with other percent bonuses instead of added.\nE.g. 50% * 50% = 125% increase instead of 50% + 50% = 100% increase.\n-50% * -50% = 75% decrease instead of -50% + -50% = 100% decrease.")]
		public bool percentMultiply = false;
		
		//constructor
		public StatusValuePercentBonusType()
		{}
		
		public override string ToString()
		{
			// Formats the percent with one decimal, so 12.5 shows as "12.5%" and 10 as "10.0%".
			return this.status.ToString() + " " + this.bonusPercent.ToString("0.0") + "%";
		}
		
		//------------------------------------------------------------------------------------------------------------------------------
		// public
		//------------------------------------------------------------------------------------------------------------------------------
		
		/// <summary>
		/// Gets the bonus of this bonus type.
		/// </summary>
		/// <param name="info">Info.</param>
		public override void GetBonus(StatusPreviewInformation info)
		{
			if(this.status.StoredAsset != null)
			{
				if(percentMultiply)
				{
					// Multiplicative bonuses scale a factor. A bonus of 50 turns 1 into 1.5, two
					// of them give 2.25, and two -50 bonuses give 0.25.
					info.statusValue[this.status.StoredAsset.Settings.ID].percentMultiply *= (1f + this.bonusPercent / 100f);
				}
				else
				{
					// Additive bonuses are summed as percentages, so 50 and 50 give 100.
					info.statusValue[this.status.StoredAsset.Settings.ID].percentAdd += this.bonusPercent;
				}
			}
		}
	}
}
