/*
 * Adds a percentage bonus to how strongly changes to one status value are applied. The preview
 * information keeps separate totals for negative and positive changes, and the change type decides
 * which of the two receives the bonus. Without a selected status value asset, nothing is changed.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value change modifier bonus.
	/// </summary>
	[EditorSettingInfoAttribute("Status Value Change Modifier",
		"Add a bonus to selected status value changes.\n" +
		"The default change modifier is 100 (i.e. 100 %) - adding a bonus to the modifier can influence the changes done to the status value by abilities and items.\n" +
		"E.g. reducing use costs of abilities or damage received from all attacks.")]
	public class StatusValueChangeModifierBonusType : BaseBonusType
	{
		[EditorHelpAttribute("Status Value",
			"Select the status value that will receive a change modifier.\n" +
			"The default change modifier is 100 (i.e. 100 %), adding a bonus to the modifier can increase or decrease the changes made to the status value.")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		[EditorHelpAttribute("Percent Bonus",
			"The percent value added to the change modifier.\n" +
			"Use positive numbers to increase the status value change and negative numbers to decrease.\n" +
			"E.g. a total bonus of -50 will decrease the change made to the status value by 50 %.\n" +
			"The total bonus (i.e. all bonuses summed up) will be limited between 0 and 100.")]
		public float bonusPercent = 0;
		/// <summary>
		/// None is the default, so a new bonus has no effect until a change type is chosen.
		/// </summary>
		[EditorHelpAttribute("Change Type",
			"Select for what changes the percentage bonus will be given:\n" +
			"- None: Not used.\n" +
			"- Negative: Negative changes (i.e. reducing the status value).\n" +
			"- Positive: Positive changes (i.e. increasing the status value).\n" +
			"- All: Both negative and positive changes.")]
		public ChangeBlock changeType = ChangeBlock.None;
		
		//constructor
		public StatusValueChangeModifierBonusType()
		{}
		
		public override string ToString()
		{
			// Produces text such as "<status> modifier -50% Negative", using the status
			// selection's own text.
			return status.ToString() + " modifier " + bonusPercent + "% " + changeType;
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
				// Negative adds only to negativeChange, Positive only to positiveChange, and All
				// to both. None matches no branch and leaves the entry unchanged.
				if(ChangeBlock.Negative == this.changeType)
				{
					// Bonuses from several sources are summed, so -20 and -30 on negative changes
					// give -50.
					info.statusValue[this.status.StoredAsset.Settings.ID].negativeChange += this.bonusPercent;
				}
				else if(ChangeBlock.Positive == this.changeType)
				{
					info.statusValue[this.status.StoredAsset.Settings.ID].positiveChange += this.bonusPercent;
				}
				else if(ChangeBlock.All == this.changeType)
				{
					info.statusValue[this.status.StoredAsset.Settings.ID].positiveChange += this.bonusPercent;
					// With All, a bonus of -50 lowers both totals by 50, so decreases and
					// increases are affected alike.
					info.statusValue[this.status.StoredAsset.Settings.ID].negativeChange += this.bonusPercent;
				}
			}
		}
	}
}
