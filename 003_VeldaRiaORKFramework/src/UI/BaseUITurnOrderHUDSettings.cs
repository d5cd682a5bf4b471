using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom setting for a turn order <see cref="VeldaRia.Makinom.UI.HUDSetting">HUD</see>,
	/// to override the type's default behaviour.
	/// </summary>
	public class BaseUITurnOrderHUDSettings : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseUITurnOrderHUDSettings"/> class.
		/// </summary>
		public BaseUITurnOrderHUDSettings()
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
		public virtual HUDInstance CreateInstance(HUDSetting settings, TurnOrderHUDSetting typeSettings)
		{
			// Default factory for turn order HUDs; a subclass overrides it to return its own
			// instance type.
			return new TurnOrderHUDInstance(settings, typeSettings);
		}
		
		/// <summary>
		/// Creates a scene component for this HUD type.
		/// </summary>
		/// <param name="settings">The type settings.</param>
		/// <returns>The scene component, or <c>null</c> if none could be created</returns>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// No scene component by default, so callers must accept null.
			return null;
		}

		/// <summary>
		/// Creates a view component for this HUD type.
		/// </summary>
		/// <param name="parent">The parent component that requested the menu part.</param>
		/// <returns>The view component, or <c>null</c> if none could be created.</returns>
		public virtual object CreateHUD(object parent)
		{
			// Returns null unless overridden, leaving the view to the type's default handling.
			return null;
		}
	}
}
