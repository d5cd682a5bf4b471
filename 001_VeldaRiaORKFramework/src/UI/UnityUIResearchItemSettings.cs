using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The Unity UI research item HUD settings.
	/// </summary>
	[Serializable]
	public class UnityUIResearchItemSettings : BaseUIResearchItemSettings
	{
		/// <summary>
		/// The UI prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the UI prefab used to create the research item in UIs." +
			"\nRequires a 'HUD Content Provider' component on the prefab's root.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Gets the UI prefab.
		/// </summary>
		/// <returns>The UI prefab.</returns>
		public override object Get()
		{
			// The stored prefab is returned untyped. Callers expect a 'HUD Content Provider' on
			// its root.
			return this.prefab.StoredAsset;
		}
	}
}
