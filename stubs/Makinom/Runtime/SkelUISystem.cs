// Stand-in for the base framework (VeldaRia.Makinom): UISystem.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// IUISystemChanged.
	/// </summary>
	public interface IUISystemChanged
	{
	}

	/// <summary>
	/// UIColorChanger.
	/// </summary>
	public class UIColorChanger
	{
	}

	/// <summary>
	/// FlyingText.
	/// </summary>
	public class FlyingText
	{
	}

	/// <summary>
	/// FlyingTextSettings.
	/// </summary>
	public class FlyingTextSettings
	{
	}

	/// <summary>
	/// NavigationBarPoint.
	/// </summary>
	public class NavigationBarPoint
	{
	}

	/// <summary>
	/// BaseNavigationBarPoint.
	/// </summary>
	public class BaseNavigationBarPoint
	{
	}

	/// <summary>
	/// BaseUINavigationBarHUDSettings.
	/// </summary>
	public class BaseUINavigationBarHUDSettings
	{
	}

	/// <summary>
	/// BaseUISystem.
	/// </summary>
	public class BaseUISystem
	{
	}

	/// <summary>
	/// BaseUISystemExtension.
	/// </summary>
	public class BaseUISystemExtension
	{
	}

	/// <summary>
	/// FlyingTextPositionIndex.
	/// </summary>
	public class FlyingTextPositionIndex
	{
	}

	/// <summary>
	/// FlyingTextPositionSettings.
	/// </summary>
	public class FlyingTextPositionSettings
	{
	}

	/// <summary>
	/// NavigationBarPointChanged.
	/// </summary>
	public class NavigationBarPointChanged
	{
	}

	/// <summary>
	/// UnityUISystem.
	/// </summary>
	public class UnityUISystem
	{
	}

	/// <summary>
	/// UnityUISystemExtension.
	/// </summary>
	public class UnityUISystemExtension
	{
	}
}
