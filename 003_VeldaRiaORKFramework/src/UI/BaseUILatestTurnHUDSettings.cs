using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom setting for a latest turn <see cref="VeldaRia.Makinom.UI.HUDSetting">HUD</see>,
	/// to override the type's default behaviour.
	/// </summary>
	public class BaseUILatestTurnHUDSettings : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseUILatestTurnHUDSettings"/> class.
		/// </summary>
		public BaseUILatestTurnHUDSettings()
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
		public virtual HUDInstance CreateInstance(HUDSetting settings, LatestTurnHUDSetting typeSettings)
		{
			// Default factory for latest turn HUDs; a subclass overrides it to build its own
			// instance from both settings.
			return new LatestTurnHUDInstance(settings, typeSettings);
		}
		
		/// <summary>
		/// Creates a scene component for this HUD type.
		/// </summary>
		/// <param name="settings">The type settings.</param>
		/// <returns>The scene component, or <c>null</c> if none could be created</returns>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// Base behaviour creates no scene component, so callers must check for null before
			// using it.
			return null;
		}

		/// <summary>
		/// Creates a view component for this HUD type.
		/// </summary>
		/// <param name="parent">The parent component that requested the menu part.</param>
		/// <returns>The view component, or <c>null</c> if none could be created.</returns>
		public virtual object CreateHUD(object parent)
		{
			// Null signals that no custom view exists and the default view should be used.
			return null;
		}
	}
}
