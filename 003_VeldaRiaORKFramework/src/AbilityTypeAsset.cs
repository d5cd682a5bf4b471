/*
 * An asset wrapper holding AbilityType settings, reporting 'Ability Type' as its data name.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class AbilityTypeAsset : MakinomGenericAsset<AbilityType>
	{
		public override string DataName
		{
			get
			{
				return "Ability Type";
			}
		}
	}
}
