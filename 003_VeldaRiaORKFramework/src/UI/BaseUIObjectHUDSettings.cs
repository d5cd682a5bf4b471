using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom setting for a object <see cref="VeldaRia.Makinom.UI.HUDSetting">HUD</see>,
	/// to override the type's default behaviour.
	/// </summary>
	public class BaseUIObjectHUDSettings : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseUIObjectHUDSettings"/> class.
		/// </summary>
		public BaseUIObjectHUDSettings()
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
		public virtual HUDInstance CreateInstance(HUDSetting settings, ObjectHUDSetting typeSettings)
		{
			// Default factory for object HUDs; override to build a different instance from the
			// same settings.
			return new ObjectHUDInstance(settings, typeSettings);
		}
		
		/// <summary>
		/// Creates a scene component for this HUD type.
		/// </summary>
		/// <param name="settings">The type settings.</param>
		/// <returns>The scene component, or <c>null</c> if none could be created</returns>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// No scene component by default; callers must handle a null return.
			return null;
		}

		/// <summary>
		/// Creates a view component for this HUD type.
		/// </summary>
		/// <param name="parent">The parent component that requested the menu part.</param>
		/// <returns>The view component, or <c>null</c> if none could be created.</returns>
		public virtual object CreateHUD(object parent)
		{
			// Null by default, so the requesting parent keeps the default view unless a subclass
			// overrides this.
			return null;
		}
	}
}
