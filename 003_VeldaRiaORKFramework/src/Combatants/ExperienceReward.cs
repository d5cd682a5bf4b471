using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An experience reward: a value added to an experience status value, optionally by chance.
	/// </summary>
	public class ExperienceReward : BaseData
	{
		/// <summary>
		/// The experience status value.
		/// </summary>
		[EditorHelp("Status Value", "Select the 'Experience' type status value that receives the reward.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The reward value.
		/// </summary>
		[EditorHelp("Reward", "The experience that is rewarded.", "")]
		public FloatValue<GameObjectSelection> rewardValue = new FloatValue<GameObjectSelection>();

		/// <summary>
		/// The reward is given by chance.
		/// </summary>
		[EditorHelp("Use Chance", "The reward is only given by chance.", "")]
		public bool useChance = false;

		/// <summary>
		/// The chance (in percent).
		/// </summary>
		[EditorCondition("useChance", true)]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> chance = new FloatValue<GameObjectSelection>(100);

		/// <summary>
		/// Creates a new experience reward.
		/// </summary>
		public ExperienceReward()
		{
		}
	}
}
