using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory container slot selection.
	/// </summary>
	public class InventoryContainerSlotSelection : Makinom.BaseData
	{
		/// <summary>
		/// The inventory container.
		/// </summary>
		[EditorHelp("Inventory Container", "Select the inventory container that will be used.", "")]
		public Makinom.AssetSelection<InventoryContainerAsset> inventoryContainer = new Makinom.AssetSelection<InventoryContainerAsset>();
		/// <summary>
		/// The slot index.
		/// </summary>
		[EditorHelp("Slot Index", "The index of the inventory container slot.", "")]
		[EditorLimit(0, false)]
		public int index = 0;

		/// <summary>
		/// Shows a string that represents the current Object.
		/// </summary>
		/// <returns>A string that represents the current Object.</returns>
		public override string ToString()
		{
			return (this.inventoryContainer + "(" + index + ")");
		}

		/// <summary>
		/// Gets the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual IInventoryShortcut Get(Combatant combatant)
		{
			// Returns null when there is no combatant, no container asset is selected, or the
			// combatant's inventory has no such container.
			if(combatant != null && this.inventoryContainer.StoredAsset != null)
			{
				var crate = combatant.Inventory.GetContainer(this.inventoryContainer.StoredAsset);
				if(crate != null)
				{
					// The index is limited to 0 or more only in the editor; any upper-bound
					// handling is left to the container.
					return crate.GetAtSlot(this.index);
				}
			}
			return null;
		}

		/// <summary>
		/// Is the slot equal with the specified shortcut.
		/// </summary>
		/// <returns><c>true</c>, if is was eqaled, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool Is(Combatant combatant, IInventoryShortcut shortcut)
		{
			// A null shortcut, missing combatant or missing container all count as not matching.
			if(combatant != null && shortcut != null && this.inventoryContainer.StoredAsset != null)
			{
				var crate = combatant.Inventory.GetContainer(this.inventoryContainer.StoredAsset);
				if(crate != null)
				{
					return crate.SlotContainsEqual(this.index, shortcut);
				}
			}
			return false;
		}
	}
}
