using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable()]
	/// <summary>
	/// Represents an asset holding defence modifier settings.
	/// </summary>
	public class DefenceModifierAsset : MakinomGenericAsset<DefenceModifierSetting>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				// Name shown for this data type.
				return "Defence Modifier";
			}
		}
	}
}
