/*
 * Declares an asset holding CombatantSetting data, typed by CombatantTypeAsset, whose data name is
 * the fixed string "Combatant".
 */
using VeldaRia.Makinom;
namespace VeldaRia.ORKFramework
{
	public class CombatantAsset : MakinomGenericAssetWithType<CombatantSetting, CombatantTypeAsset>
	{
		public CombatantAsset()
		{
		}

		public override string DataName
		{
			get { return "Combatant"; }
		}
	}
}
