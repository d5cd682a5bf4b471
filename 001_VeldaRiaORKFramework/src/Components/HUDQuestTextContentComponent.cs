/*
 * A HUD text component for quests, with all behaviour taken from BaseHUDTextContentComponent using
 * HUDQuestTextSettings.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Text Content")]
	public class HUDQuestTextContentComponent : BaseHUDTextContentComponent<HUDQuestTextSettings> {}
}
