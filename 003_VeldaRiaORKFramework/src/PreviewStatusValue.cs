using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Preview status value.
	/// This extends the <see cref="T:VeldaRia.ORKFramework.StatusValueBonusInstance"/> class and
	/// stores a reference to the <see cref="T:VeldaRia.ORKFramework.StatusValueSetting"/> class.
	/// It also provides a value, percentAdd and percentMultiply to be shown with a comparison indicator.
	/// It is used for preview windows (item store, battle menu item preview, etc.).
	/// </summary>
	public class PreviewStatusValue : StatusValueBonusInstance
	{
		public StatusValueSetting setting;
		public int compareValue = 0;
		public float comparePercentAdd = 0;
		/// <summary>
		/// Starts at 1 because it is a multiplicative factor; 0 would zero out the total.
		/// </summary>
		public float comparePercentMultiply = 1;
		
		public PreviewStatusValue(StatusValueSetting setting)
		{
			this.setting = setting;
		}
		
		/// <summary>
		/// Gets the total compare modifier.
		/// </summary>
		/// <returns>
		/// The total compare modifier.
		/// </returns>
		public double GetTotalCompareModifier()
		{
			// The added percent is applied first, then the multiplied factor. For example, an add
			// of 20 and a multiply of 1.5 give 1.2 * 1.5 = 1.8.
			return (1 + this.comparePercentAdd / 100.0) * this.comparePercentMultiply;
		}
	}
}
