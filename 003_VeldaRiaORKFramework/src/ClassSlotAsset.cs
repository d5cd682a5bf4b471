namespace VeldaRia.ORKFramework
{
	//--------------------
	// class slot asset
	//--------------------
	/// <summary>
	/// Stores a class slot setting.
	/// </summary>
	public class ClassSlotAsset : VeldaRia.Makinom.MakinomGenericAsset<ClassSlotSetting>
	{
		public override string DataName
		{
			get
			{
				// The label shown for this asset type.
				return "Class Slot";
			}
		}
	}
}
