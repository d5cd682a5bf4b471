namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Components;
	using VeldaRia.Makinom.UI;
	
	/// <summary>
	/// ORK - Unity UI system extension.
	/// </summary>
	public class ORKUnityUISystemExtension : UnityUISystemExtension
	{		
		// find system types

		/// <summary>
		/// Find the base type that has a different name than the system type.
		/// </summary>
		/// <param name="system">Unity UI system.</param>
		public override void FindTypes(UnityUISystem system)
		{
			// Each call pairs an abstract settings base type with the Unity UI class that
			// implements it, so settings of the base type can be resolved to their Unity UI
			// implementation. The first seven cover HUDs; the last three cover the status value,
			// shortcut and status effect content.
			system.AddType(typeof(BaseUICombatantHUDSettings), typeof(UnityUICombatantHUDSettings));
			system.AddType(typeof(BaseUICombatantObjectHUDSettings), typeof(UnityUICombatantObjectHUDSettings));
			system.AddType(typeof(BaseUILatestTurnHUDSettings), typeof(UnityUILatestTurnHUDSettings));
			system.AddType(typeof(BaseUIObjectHUDSettings), typeof(UnityUIObjectHUDSettings));
			system.AddType(typeof(BaseUIQuestHUDSettings), typeof(UnityUIQuestHUDSettings));
			system.AddType(typeof(BaseUITimebarHUDSettings), typeof(UnityUITimebarHUDSettings));
			system.AddType(typeof(BaseUITurnOrderHUDSettings), typeof(UnityUITurnOrderHUDSettings));

			// These three settings types return a prefab through Get() rather than building a HUD,
			// which is why they are grouped apart from the HUD types above.
			system.AddType(typeof(BaseUIStatusValueSettings), typeof(UnityUIStatusValueSettings));
			system.AddType(typeof(BaseUIShortcutSettings), typeof(UnityUIShortcutSettings));
			system.AddType(typeof(BaseUIStatusEffectSettings), typeof(UnityUIStatusEffectSettings));
		}
	}
}
