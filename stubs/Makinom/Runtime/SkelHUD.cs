// Stand-in for the base framework (VeldaRia.Makinom): HUD.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// HUDSetting.
	/// </summary>
	public class HUDSetting
	{
	}

	/// <summary>
	/// IHUD.
	/// </summary>
	public interface IHUD
	{
	}

	/// <summary>
	/// IHUDValueBar.
	/// </summary>
	public interface IHUDValueBar
	{
	}

	/// <summary>
	/// IPreviewable.
	/// </summary>
	public interface IPreviewable
	{
	}

	/// <summary>
	/// IUIShortcut.
	/// </summary>
	public interface IUIShortcut
	{
	}

	/// <summary>
	/// BaseHUDSetting.
	/// </summary>
	public class BaseHUDSetting
	{
	}

	/// <summary>
	/// GameStateCondition.
	/// </summary>
	public class GameStateCondition
	{
	}

	/// <summary>
	/// IHUDDrop.
	/// </summary>
	public interface IHUDDrop
	{
	}

	/// <summary>
	/// IHUDTextSettings.
	/// </summary>
	public interface IHUDTextSettings
	{
	}

	/// <summary>
	/// ValueBarUnusedFillType.
	/// </summary>
	public enum ValueBarUnusedFillType
	{
		Auto, Empty, Full
	}

	/// <summary>
	/// HUDAsset.
	/// </summary>
	public class HUDAsset
	{
	}

	/// <summary>
	/// IHUDValueBarSettings.
	/// </summary>
	public interface IHUDValueBarSettings
	{
	}

	/// <summary>
	/// UIHUD.
	/// </summary>
	public class UIHUD
	{
	}
}

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// BaseHUDCondition.
	/// </summary>
	public class BaseHUDCondition
	{
	}

	/// <summary>
	/// HUDInstance.
	/// </summary>
	public class HUDInstance
	{
	}

	/// <summary>
	/// BaseHUDClickAction.
	/// </summary>
	public class BaseHUDClickAction
	{
	}
}
