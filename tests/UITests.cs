using Elsewhere.Host;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The UI through the core as the host starts it: the UI system's types, HUDs, portraits,
	/// UI boxes and notifications.
	/// </summary>
	public class UITests
	{
		[Fact]
		public void TheUISystemUsesTheUnityUITypesOfItsExtension()
		{
			Core.Start(ProjectData.Create());
			CombatantSetting hero = ORK.Combatants.Get(0);
			hero.ownResearchTreeUI = true;
			hero.researchTreeUI = new UIResearchTreeSettings();
			GameObject prefab = new GameObject("Research Tree UI");
			((UnityUIResearchTreeSettings)hero.researchTreeUI.settings).prefab.SetAsset(prefab);

			Assert.Same(prefab, hero.GetResearchTreeUI());
			Assert.IsType<UnityUIResearchItemSettings>(new UIResearchItemSettings().settings);
			Assert.IsType<UnityUIBattleActionsHUDSettings>(new BattleActionsHUDSetting().settings);
			Assert.IsType<UnityUICombatantHUDSettings>(new CombatantHUDSetting().settings);
		}
	}
}
