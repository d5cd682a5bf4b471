/*
 * Editor data that pairs one status value with a percent bonus and the direction of change it
 * applies to. The code here only stores these settings and labels the foldout with the selected
 * status value. Summing and using the bonuses happens elsewhere.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class for modifiers on status value changes by status effects.
	/// </summary>
	public class StatusChangeModifier : BaseData, IFoldoutInfo									//V2.5.2
	{
		[EditorHelp("Status Value", "Select the status value that will receive a change modifier.\nThe default change modifier is 100 (i.e. 100 %), adding a bonus to the modifier can increase or decrease the changes made to the status value.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// A signed amount added to the change modifier. Positive numbers raise changes to the
		/// status value and negative numbers reduce them.
		/// </summary>
		[EditorHelp("Percent Bonus", "The percent value added to the change modifier.\nUse positive numbers to increase the status value change and negative numbers to decrease.\nE.g. a total bonus of -50 will decrease the change made to the status value by 50 %.\nThe total bonus (i.e. all bonuses summed up) will be limited between 0 and 100.", "")]
		public float bonusPercent = 0F;

		/// <summary>
		/// Reuses the ChangeBlock enum to pick the direction the bonus applies to. None means the
		/// bonus is not used.
		/// </summary>
		[EditorHelp("Change Type", "Select for what changes the percentage bonus will be given:\n- None: Not used.\n- Negative: Negative changes (i.e. reducing the status value).\n- Positive: Positive changes (i.e. increasing the status value).\n- All: Both negative and positive changes.", "")]
		public ChangeBlock changeType = ChangeBlock.None;											//V2.5.15

		/// <summary>
		/// Gets the info text for the editor.
		/// </summary>
		/// <returns>The info text.</returns>
		public virtual string GetFoldoutInfo()														//V2.5.2
		{
			// Uses the selected status value's text as the foldout label.
			return this.status.ToString();
		}
	}
}
