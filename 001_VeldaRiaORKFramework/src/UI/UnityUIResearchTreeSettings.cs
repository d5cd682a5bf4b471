using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The Unity UI research tree HUD settings.
	/// </summary>
	[Serializable]
	public class UnityUIResearchTreeSettings : BaseUIResearchTreeSettings
	{
		/// <summary>
		/// The UI prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the UI prefab used to create the research tree in UIs." +
			"\nRequires a 'UI Research Tree' component on the prefab's root.")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Gets the UI prefab.
		/// </summary>
		/// <returns>The UI prefab.</returns>
		public override object Get()
		{
			// The stored prefab is returned untyped. Callers expect a 'UI Research Tree' on its
			// root.
			return this.prefab.StoredAsset;
		}
	}
}
