using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset for equipment slots.
	/// </summary>
	public class EquipmentSlotAsset : MakinomGenericAsset<EquipmentSlotSetting>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				// The name shown for this data type in the editor.
				return "Equipment Slot";
			}
		}
	}
}
