/*
 * Wraps Class data in a generic asset whose data name is "Class".
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class ClassAsset : MakinomGenericAsset<Class>
	{
		public override string DataName
		{
			get
			{
				return "Class";
			}
		}
	}
}
