// Stand-in for the base framework (VeldaRia.Makinom): UIComponents.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// HUDContentProviderComponent.
	/// </summary>
	public class HUDContentProviderComponent
	{
	}

	/// <summary>
	/// HUDContentComponent.
	/// </summary>
	public class HUDContentComponent<T>
	{
	}

	/// <summary>
	/// BaseHUDTextContentComponent.
	/// </summary>
	public class BaseHUDTextContentComponent<T>
	{
	}

	/// <summary>
	/// HUDComponent.
	/// </summary>
	public class HUDComponent
	{
	}

	/// <summary>
	/// UIPortraitComponent.
	/// </summary>
	public class UIPortraitComponent
	{
	}

	/// <summary>
	/// BaseHUDIconBarContentComponent.
	/// </summary>
	public class BaseHUDIconBarContentComponent<T>
	{
	}

	/// <summary>
	/// BaseHUDValueBarContentComponent.
	/// </summary>
	public class BaseHUDValueBarContentComponent<T>
	{
	}

	/// <summary>
	/// PointerClickForwarder.
	/// </summary>
	public class PointerClickForwarder
	{
	}

	/// <summary>
	/// UIContentComponent.
	/// </summary>
	public class UIContentComponent
	{
	}

	/// <summary>
	/// UIInputComponent.
	/// </summary>
	public class UIInputComponent
	{
	}

	/// <summary>
	/// UILineRendererComponent.
	/// </summary>
	public class UILineRendererComponent
	{
	}
}

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// BaseHUDListContentComponent.
	/// </summary>
	public class BaseHUDListContentComponent<T>
	{
	}

	/// <summary>
	/// HUDSubContentProviderComponent.
	/// </summary>
	public class HUDSubContentProviderComponent<T>
	{
	}

	/// <summary>
	/// UIBoxComponent.
	/// </summary>
	public class UIBoxComponent
	{
	}
}
