/*
 * Decides whether a quantity choice opens the configured quantity selection or simply acts on a
 * single unit.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Default quantity settings.
	/// </summary>
	public class QuantityDefault : BaseData
	{
		// quantity selection
		[EditorHelp("Quantity Selection", "Select the quantity selection that will be used.", "")]
		public AssetSelection<QuantitySelectionAsset> quantitySelection = new AssetSelection<QuantitySelectionAsset>();
		
		// minimum quantity for call
		[EditorHelp("Minimum Quantity", "At least this quantity must be available to call the quantity selection.\n" +
			"If the quantity is below this number, only 1 item will be removed (or dropped, bought, etc.)", "")]
		[EditorLimit(1, false)]
		public int minimum = 1;
		
		
		/// <summary>
		/// Initializes a new instance of the QuantityDefault class.
		/// </summary>
		public QuantityDefault()
		{
		}
		
		/// <summary>
		/// Returns the opened selection control, or null when no control was opened.
		/// </summary>
		public QuantitySelectionControl Call(QuantityData data)
		{
			// Worked example: with minimum 3 and an available quantity of 2, quantity is set to 1
			// and executed directly. A quantity of 0 skips this branch.
			if(data.shortcut.Quantity >= 1 && data.shortcut.Quantity < this.minimum)
			{
				data.quantity = 1;
				data.Execute();
			}
			else if(this.quantitySelection.StoredAsset != null)
			{
				// The stored asset's settings create a new control for the data.
				return this.quantitySelection.StoredAsset.Settings.Show(data);
			}
			return null;
		}
	}
}
