/*
 * Pairs a battle system asset with the battle menu asset to use while that system is in use; both
 * selections start non-null, so neither needs a null check.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class BattleSystemMenuOverride : BaseData
	{
		[EditorHelp("Battle System", "Select the battle system the battle menu will be used in.", "")]
		public AssetSelection<BattleSystemAsset> battleSystem = new AssetSelection<BattleSystemAsset>();

		[EditorHelp("Battle Menu", "Select the battle menu that will be used.", "")]
		public AssetSelection<BattleMenuAsset> battleMenu = new AssetSelection<BattleMenuAsset>();

		public BattleSystemMenuOverride()
		{
		}
	}
}
