using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Custom setting for a battle <see cref="VeldaRia.Makinom.UI.HUDSetting">HUD</see>,
	/// to override the type's default behaviour.
	/// </summary>
	public class BaseUIBattleActionsHUDSettings : BaseTypeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseUIBattleActionsHUDSettings"/> class.
		/// </summary>
		public BaseUIBattleActionsHUDSettings()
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
		public virtual HUDInstance CreateInstance(HUDSetting settings, BattleActionsHUDSetting typeSettings)
		{
			// Default factory for this HUD type; a subclass overrides it to supply its own
			// instance type, and the returned instance is built from both the shared HUD setting
			// and the battle actions type settings.
			return new BattleActionsHUDInstance(settings, typeSettings);
		}
		
		/// <summary>
		/// Creates a scene component for this HUD type.
		/// </summary>
		/// <param name="settings">The type settings.</param>
		/// <returns>The scene component, or <c>null</c> if none could be created</returns>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// The base type has no scene component, so callers must handle null and fall back to
			// the type's default behaviour.
			return null;
		}

		/// <summary>
		/// Creates a view component for this HUD type.
		/// </summary>
		/// <param name="parent">The parent component that requested the menu part.</param>
		/// <returns>The view component, or <c>null</c> if none could be created.</returns>
		public virtual object CreateHUD(object parent)
		{
			// No view component by default; a subclass returning non-null replaces the default
			// view for the requesting parent.
			return null;
		}
	}
}
