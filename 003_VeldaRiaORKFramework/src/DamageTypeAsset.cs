using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset file holding data for global damage types.
	/// </summary>
	public class DamageTypeAsset : MakinomGenericAsset<DamageType>
	{
		public DamageTypeAsset()
		{
        }
		
		/// <summary>
		/// Fixed label for the data this asset holds, the same for every instance.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Damage Type";
			}
		}
	}
}
