using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base sequence loot dialogue type.
	/// </summary>
	public abstract class BaseSequenceLootDialogueType : BaseTypeData
	{
		/// <summary>
		/// Creates the notification instance.
		/// </summary>
		public abstract SequenceLootDialogueType.Instance CreateInstance(
			ref CombatantGainsText combatantGains);
	}
}
