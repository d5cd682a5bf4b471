namespace VeldaRia.Makinom.Components
{
	using UnityEngine;
	using VeldaRia.ORKFramework;
	using VeldaRia.ORKFramework.UI;

	#region bars
	/// <summary>
	/// HUDs for Value bars.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Bar/ORK HUD Value Bar Content")]
	public class ORK_HUDValueBarContentComponent : BaseHUDValueBarContentComponent<ORK_HUDValueBarSettings>
	{
	}
	
	/// <summary>
	/// HUDs for Icon bars.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Bar/ORK HUD Icon Bar Content")]
	public class ORK_HUDIconBarContentComponent : BaseHUDIconBarContentComponent<ORK_HUDValueBarSettings>
	{
	}
	#endregion
}
