using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Global-Custom-ettings asset implementation.
	/// </summary>
	public class GlobalCustomSettingsAsset : MakinomGenericAsset<GlobalCustomSettings>
	{
		/// <summary>
		/// Gets the asset's data name.
		/// </summary>
		public override string DataName
		{
			get
			{
				// This name identifies the asset's data. Changing it may affect how stored data is
				// matched.
				return "Global Custom Settings";
			}
		}
	}
}
