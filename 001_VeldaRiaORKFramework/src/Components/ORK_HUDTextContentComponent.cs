namespace VeldaRia.ORKFramework.Components
{
	using UnityEngine;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Components;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// ORK HUD text content component.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content/ORK HUD Text Content")]
	public class ORK_HUDTextContentComponent : BaseHUDTextContentComponent<ORK_HUDTextSettings>
	{
	}
	
	/// <summary>
	/// ORK HUD status text content component.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content/ORK HUD Status Text Content")]
	public class ORK_HUDStatusTextContentComponent : BaseHUDTextContentComponent<HUDStatusTextSettings>
	{
	}
}
