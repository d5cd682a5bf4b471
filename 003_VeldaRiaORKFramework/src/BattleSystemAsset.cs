/*
 * Wraps a BattleSystem as a Makinom asset whose data name is "Battle System".
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class BattleSystemAsset : MakinomGenericAsset<BattleSystem>
	{
		public override string DataName
		{
			get
			{
				return "Battle System";
			}
		}
	}
}
