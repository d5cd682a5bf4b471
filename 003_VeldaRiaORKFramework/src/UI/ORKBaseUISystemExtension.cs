/*
 * Registers the base UI settings types with a UI system when FindTypes runs. Each of the 14 types
 * is passed as both arguments to AddType. They cover the HUD settings (combatant, combatant
 * object, latest turn, navigation bar, object, quest, timebar, turn order and battle actions) and
 * the status value, shortcut, status effect, research item and research tree settings.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ORKBaseUISystemExtension : BaseUISystemExtension
	{
		public ORKBaseUISystemExtension()
		{}

		public override void FindTypes(BaseUISystem system)
		{
			// Each entry maps a type to itself, so adding another settings type takes one more
			// AddType call in this list.
			system.AddType(typeof(BaseUICombatantHUDSettings), typeof(BaseUICombatantHUDSettings));
			system.AddType(typeof(BaseUICombatantObjectHUDSettings), typeof(BaseUICombatantObjectHUDSettings));
			system.AddType(typeof(BaseUILatestTurnHUDSettings), typeof(BaseUILatestTurnHUDSettings));
			system.AddType(typeof(BaseUINavigationBarHUDSettings), typeof(BaseUINavigationBarHUDSettings));
			system.AddType(typeof(BaseUIObjectHUDSettings), typeof(BaseUIObjectHUDSettings));
			system.AddType(typeof(BaseUIQuestHUDSettings), typeof(BaseUIQuestHUDSettings));
			system.AddType(typeof(BaseUITimebarHUDSettings), typeof(BaseUITimebarHUDSettings));
			system.AddType(typeof(BaseUITurnOrderHUDSettings), typeof(BaseUITurnOrderHUDSettings));
		    system.AddType(typeof(BaseUIBattleActionsHUDSettings), typeof(BaseUIBattleActionsHUDSettings));
			system.AddType(typeof(BaseUIStatusValueSettings), typeof(BaseUIStatusValueSettings));
			system.AddType(typeof(BaseUIShortcutSettings), typeof(BaseUIShortcutSettings));
			system.AddType(typeof(BaseUIStatusEffectSettings), typeof(BaseUIStatusEffectSettings));
			system.AddType(typeof(BaseUIResearchItemSettings), typeof(BaseUIResearchItemSettings));
			system.AddType(typeof(BaseUIResearchTreeSettings), typeof(BaseUIResearchTreeSettings));
		}
	}
}
