using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.Makinom.Formulas
{
	// Determines where a status is being used from.
	public enum StatusOrigin
	{
		/// The user.
		User,
		/// The target.
		Target,
		/// The player.
		Player,
		/// The selected data.
		Selected,
		/// The player in battle.
		PlayerBattle,
		/// The player in the field.
		PlayerField
	}
}
