/*
 * A HUD text component for quest task requirements, with all behaviour taken from
 * BaseHUDTextContentComponent using HUDQuestTaskRequirementTextSettings.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Task Requirement Text Content")]
	public class HUDQuestTaskRequirementTextContentComponent : BaseHUDTextContentComponent<HUDQuestTaskRequirementTextSettings> {}
}
