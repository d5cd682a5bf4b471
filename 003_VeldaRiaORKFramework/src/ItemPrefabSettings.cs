using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The prefab of an item (also used by currencies, crafting recipes and AI content),
	/// e.g. used when dropping it or in prefab view portraits.
	/// </summary>
	public class ItemPrefabSettings : BaseData
	{
		/// <summary>
		/// The prefab.
		/// </summary>
		[EditorHelp("Prefab", "Select the prefab used by the item, e.g. when dropping it.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Use the prefab in prefab view portraits.
		/// </summary>
		[EditorHelp("Use In Portraits", "Prefab view portraits of the item will display the prefab.", "")]
		public bool usePortraitPrefab = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ItemPrefabSettings()
		{
		}

		/// <summary>
		/// Gets the prefab of a shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>The prefab, or <c>null</c> if none is set.</returns>
		public virtual GameObject GetPrefab(IShortcut shortcut)
		{
			return this.prefab.StoredAsset;
		}

		/// <summary>
		/// Sets the prefab to a prefab view portrait that allows setting a prefab.
		/// </summary>
		/// <param name="portrait">The portrait (can be <c>null</c>).</param>
		/// <param name="variableSource">The source of variables (can be <c>null</c>).</param>
		public virtual void SetPortraitPrefab(TypePrefabViewPortrait portrait, IVariableSource variableSource)
		{
			if (this.usePortraitPrefab && portrait != null && portrait.CanSetPrefab)
			{
				portrait.SetPrefab(this.prefab.StoredAsset);
			}
		}
	}

	/// <summary>
	/// The prefab of an equipment (or an equipment level), used when dropping it or in prefab view portraits.
	/// </summary>
	public class EquipmentPrefabSettings : BaseData
	{
		/// <summary>
		/// The prefab.
		/// </summary>
		[EditorHelp("Prefab", "Select the prefab used by the equipment, e.g. when dropping it.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// Use the prefab in prefab view portraits.
		/// </summary>
		[EditorHelp("Use In Portraits", "Prefab view portraits of the equipment will display the prefab.", "")]
		public bool usePortraitPrefab = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public EquipmentPrefabSettings()
		{
		}

		/// <summary>
		/// Gets the prefab of an equipment shortcut.
		/// </summary>
		/// <param name="shortcut">The equipment shortcut.</param>
		/// <returns>The prefab, or <c>null</c> if none is set.</returns>
		public virtual GameObject GetPrefab(EquipShortcut shortcut)
		{
			return this.prefab.StoredAsset;
		}

		/// <summary>
		/// Sets the prefab to a prefab view portrait that allows setting a prefab.
		/// </summary>
		/// <param name="portrait">The portrait (can be <c>null</c>).</param>
		/// <param name="variableSource">The source of variables (can be <c>null</c>).</param>
		public virtual void SetPortraitPrefab(TypePrefabViewPortrait portrait, IVariableSource variableSource)
		{
			if (this.usePortraitPrefab && portrait != null && portrait.CanSetPrefab)
			{
				portrait.SetPrefab(this.prefab.StoredAsset);
			}
		}
	}
}
