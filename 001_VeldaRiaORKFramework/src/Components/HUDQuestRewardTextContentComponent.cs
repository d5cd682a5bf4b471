using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD quest reward text content.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Reward Text Content")]
	public class HUDQuestRewardTextContentComponent : BaseHUDTextContentComponent<UI.HUDQuestRewardTextSettings>
	{
	}
}
