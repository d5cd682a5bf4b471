using UnityEngine;
using VeldaRia.Makinom;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status bonus asset.
	/// </summary>
	public class StatusBonusAsset : MakinomGenericAsset<StatusBonus>
	{
		#region properties
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				// This is a fixed display name for the asset type, not the name of an individual
				// bonus.
				return "Status Bonus";
			}
		}
		#endregion
		#region constructors
		#endregion
	}
}
