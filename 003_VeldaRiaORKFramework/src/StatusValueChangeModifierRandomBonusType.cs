/*
 * Shifts how strongly changes to one status value are applied. A rolled amount is added to the
 * negative change modifier, the positive one, or both, depending on changeType. The modifiers
 * start at a neutral 100, and the preview later adds only their difference from 100. The method
 * reports true when the status value is selected and the chance check passes, even if changeType
 * is None and nothing was written.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value change modifier random bonus.
	/// </summary>
	[EditorSettingInfo("Status Value Change Modifier",
		"Add a random bonus to selected status value changes.\n" +
		"The default change modifier is 100 (i.e. 100 %) - " +
			"adding a bonus to the modifier can influence the changes done to the status value by abilities and items.\n" +
		"E.g. reducing use costs of abilities or damage received from all attacks.")]
	public class StatusValueChangeModifierRandomBonusType : BaseRandomBonusType
	{
		#pragma warning disable 1591
		/// <summary>
		/// Must be selected, or GetBonus writes nothing and returns false.
		/// </summary>
		[EditorHelp("Status Value",
			"Select the status value that will receive a random change modifier.\n" +
			"The default change modifier is 100 (i.e. 100 %), adding a bonus to " +
			"the modifier can increase or decrease the changes made to the status value.")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// None leaves the modifiers unchanged.
		/// </summary>
		[EditorHelp("Change Type",
			"Select for what changes the percentage bonus will be given:\n" +
			"- None: Not used.\n" +
			"- Negative: Negative changes (i.e. reducing the status value).\n" +
			"- Positive: Positive changes (i.e. increasing the status value).\n" +
			"- All: Both negative and positive changes."
			)]
		public ChangeBlock changeType = ChangeBlock.None;
		#pragma warning restore 1591
		
		///
		public override string ToString()
		{
			// Shows the status value, the rolled range as a percent, and the change type.
			return this.status.ToString()
				+ " modifier " + this.bonus.ToString()
				+ "% " + this.changeType;
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (this.status.StoredAsset != null &&
				(!checkChance || this.CheckChance()))
			{
				instance.InitStatusValues();
				// A roll of -20 on the default 100 leaves 80 for negative changes.
				if (ChangeBlock.Negative == this.changeType)
				{
					instance.statusValue[this.status.StoredAsset.Settings.ID].negativeChange +=
						this.bonus.GetValue();
				}
				else if (ChangeBlock.Positive == this.changeType)
				{
					instance.statusValue[this.status.StoredAsset.Settings.ID].positiveChange +=
						this.bonus.GetValue();
				}
				else if (ChangeBlock.All == this.changeType)
				{
					// GetValue is called once for each side, with positive changes first.
					instance.statusValue[this.status.StoredAsset.Settings.ID].positiveChange +=
						this.bonus.GetValue();
					instance.statusValue[this.status.StoredAsset.Settings.ID].negativeChange +=
						this.bonus.GetValue();
				}
				// This also returns true for None, so First mode counts it as applied even though
				// no value changed.
				return true;
			}
			return false;
		}
	}
}
