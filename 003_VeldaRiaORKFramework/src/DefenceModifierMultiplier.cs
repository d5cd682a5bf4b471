using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defence modifier multiplier.
	/// </summary>
	public class DefenceModifierMultiplier : BaseData
	{
		/// <summary>
		/// Pairs a defence modifier with a factor for a faction's starting values.
		/// </summary>
		[EditorHelp("Defence Modifier", "Select defence modifier that will be multiplied.")]
		/// <summary>
		/// The defence modifier.
		/// </summary>
		public AssetSelection<DefenceModifierAsset> modifier = new AssetSelection<DefenceModifierAsset>();

		/// <summary>
		/// 1 leaves the start value unchanged, 2 doubles it and 0 clears it.
		/// </summary>
		[EditorHelp("Multiplier", "The initial defence modifiers of all members of this faction will be multiplied "
		+ "by this number.")]
		/// <summary>
		/// The multiplier.
		/// </summary>
		public float multiplier = 1f;
	}
}
