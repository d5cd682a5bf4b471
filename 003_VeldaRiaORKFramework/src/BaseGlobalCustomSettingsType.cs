using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Base class for global custom settings implementations.
	/// </summary>
	public abstract class BaseGlobalCustomSettingsType : BaseTypeData
	{
        #region Functions + Misc

		/// <summary>
		/// Creates a new instance according to the settings.
		/// </summary>
		/// <returns>The instance.</returns>
		public abstract IGlobalCustomSettingsInstance CreateInstance();

		#endregion
	}
}
