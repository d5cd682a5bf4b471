using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom setting for a timebar <see cref="VeldaRia.Makinom.UI.HUDSetting">HUD</see>,
	/// to override the type's default behaviour.
	/// </summary>
	public class BaseUITimebarHUDSettings : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseUITimebarHUDSettings"/> class.
		/// </summary>
		public BaseUITimebarHUDSettings()
		{
		}

		/// <summary>
		/// Creates a new <see cref="VeldaRia.Makinom.UI.HUD"/> instance.
		/// <para>The current instance values are copied to the new <see cref="VeldaRia.Makinom.UI.HUD"/> instance.</para>
		/// </summary>
		/// <param name="settings">
		/// The <see cref="VeldaRia.Makinom.HUDSetting">type</see> that created the HUD instance.
		/// </param>
		/// <param name="typeSettings">The type settings.</param>
		/// <returns>The new <see cref="VeldaRia.Makinom.UI.HUD"/> instance.</returns>
		public virtual HUDInstance CreateInstance(HUDSetting settings, TimebarHUDSetting typeSettings)
		{
			// Default factory for timebar HUDs; override this to supply a custom instance built
			// from both settings.
			return new TimebarHUDInstance(settings, typeSettings);
		}
		
		/// <summary>
		/// Creates a scene component for this HUD type.
		/// </summary>
		/// <param name="settings">The type settings.</param>
		/// <returns>The scene component, or <c>null</c> if none could be created</returns>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// Base type creates no scene component, so a null return must be handled by callers.
			return null;
		}

		/// <summary>
		/// Creates a view component for this HUD type.
		/// </summary>
		/// <param name="parent">The parent component that requested the menu part.</param>
		/// <returns>The view component, or <c>null</c> if none could be created.</returns>
		public virtual object CreateHUD(object parent)
		{
			// Null means the default view stays in use unless a subclass supplies one.
			return null;
		}
	}
}
