/*
 * Adds a float bonus, labelled walk speed in the editor, to one slot of the status preview
 * information.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Walk speed bonus.
	/// </summary>
	[EditorSettingInfoAttribute("Walk Speed", "Add a bonus to the combatant's walk speed.")]
	public class WalkSpeedBonusType : BaseBonusType
	{
		[EditorHelpAttribute("Walk Speed Bonus", "Bonus added to the walk speed of the combatant.")]
		public float bonus = 0f;
		
		public WalkSpeedBonusType()
		{}
		
		public override string ToString()
		{
			// Produces text such as "Walk speed 1.5".
			return "Walk speed " + this.bonus;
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
			// The bonus is added to the chanceBonus entry at index 5, not written over it, so
			// several such bonuses sum up.
			info.chanceBonus[5] += bonus;
		}
	}
}
