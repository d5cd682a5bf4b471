/*
 * Adds a flat integer bonus to one status value in the status preview information. In the editor
 * the selection is limited to 'Normal' type status values.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value bonus.
	/// </summary>
	[EditorSettingInfoAttribute("Status Value", "Add a bonus to a 'Normal' type status value.")]
	public class StatusValueBonusType : BaseBonusType
	{
		[EditorHelpAttribute("Status Value", "Select the status value that will receive the bonus.\nOnly 'Normal' type status values are allowed.")]
		[EditorAssetSelectionConditionAttribute("type", StatusValueType.Normal)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		[EditorHelpAttribute("Status Bonus", "The value added to the status value.\nUse positive numbers to increase the status value and negative numbers to decrease.\nE.g. 10 will increase the status value by 10 points.")]
		public int bonus = 0;
		
		//constructor
		public StatusValueBonusType()
		{}
		
		public override string ToString()
		{
			// Shows the selection followed by the bonus. For example, a bonus of -5 ends in " -5".
			return this.status.ToString() + " " + this.bonus;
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
				// The entry is looked up by the status value's settings ID. Bonuses add onto
				// whatever is already there, so +10 and -3 give +7. Without a selected asset
				// nothing changes.
				info.statusValue[this.status.StoredAsset.Settings.ID].value += bonus;
			}
		}
	}
}
