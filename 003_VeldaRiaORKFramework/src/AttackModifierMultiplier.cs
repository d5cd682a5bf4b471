using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Attack modifier multiplier.
	/// </summary>
	public class AttackModifierMultiplier : BaseData
	{
		/// <summary>
		/// Pairs an attack modifier with a factor for a faction's starting values.
		/// </summary>
		[EditorHelp("Attack Modifier", "Select attack modifier that will be multiplied.")]

		/// <summary>
		/// The attack modifier.
		/// </summary>
		public AssetSelection<AttackModifierAsset> modifier = new AssetSelection<AttackModifierAsset>();

		/// <summary>
		/// 1 leaves the start value unchanged, 2 doubles it and 0 clears it.
		/// </summary>
		[EditorHelp("Multiplier", "The initial attack modifiers of all members of this faction will be multiplied "
		+ "by this number.")]
		/// <summary>
		/// The multiplier.
		/// </summary>
		public float multiplier = 1f;
	}
}
