using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Helper class for defining Inventory Full Status effects.
	/// </summary>
	[Serializable] public class InventoryFullStatusEffect : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Threshold compared against how full the inventory is, in percent; at 50 the effect
		/// applies once the inventory is at least half full.
		/// </summary>
		[EditorHelpAttribute ("Filled (%)",
			"The status effect will be cast if the inventory is filled with at least to this percentage.", "")]
		public float percent = 50f;

		[EditorHelpAttribute ("Status Effect", 
			"Select the status effect that will be cast if the inventory is filled to the set percentage." +
			"\nNote that only one of the effects can be active at a time.", "")]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset> ();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public InventoryFullStatusEffect ()
		{
		}

		/// <summary>
		/// Get foldout text info for the editor.
		/// </summary>
		public virtual string GetFoldoutInfo ()
		{
			// The foldout header shows only the selected effect, not the percentage.
			return this.effect.ToString ();
		}
	}
}
