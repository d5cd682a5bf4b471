using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset file holding a battle menu.
	/// </summary>
	public class BattleMenuAsset : MakinomGenericAsset<BattleMenu>
	{
		public BattleMenuAsset()
		{
		}

		/// <summary>
		/// Fixed label for the data this asset holds, the same for every instance.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Battle Menu";
			}
		}
	}
}
