using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The Unity UI battle actions HUD settings.
	/// </summary>
	[Serializable]
	public class UnityUIBattleActionsHUDSettings : BaseUIBattleActionsHUDSettings
	{
		/// <summary>
		/// The UI layer.
		/// </summary>
		[EditorHelp("UI Layer", "Select the UI layer of this HUD." +
			"\nYou can use layers to organize displaying your dialogues, HUDs and other on-screen messages." +
			"\nHigher index layers will be drawn after lower index layers, i.e. they will be displayed above them." +
			"\nE.g. UI layer 0 will be displayed behind UI layer 1.")]
		[EditorFoldout("Unity UI", "HUD settings for Unity UI system.", "")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		/// <summary>
		/// The UI prefab.
		/// </summary>
		[EditorHelp("HUD Prefab", "Select the prefab with the 'HUD' component that will be used.")]
		[EditorEndFoldout]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		
		/// <summary>
		/// Creates the HUD.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="settings">The UI settings.</param>
		public override IHUD CreateHUD(HUDSetting settings)
		{
			// Builds the HUD from the stored prefab on the selected UI layer.
			return UnityUIHelper.CreateHUD(settings, this.prefab.StoredAsset,
				this.layer.StoredAsset);
		}

		/// <summary>
		/// Creates a HUD instance.
		/// </summary>
		/// <returns>The HUD instance.</returns>
		/// <param name="parent">The parent game object.</param>
		public override object CreateHUD(object parent)
		{
			// parent is cast with 'as', so a non-Transform parent arrives as null.
			return UnityUIHelper.CreateHUD(this.prefab.StoredAsset, parent as Transform);
		}
	}
}
