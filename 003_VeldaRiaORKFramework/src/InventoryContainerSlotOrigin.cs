using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds a container and slot index pair given at construction. The properties are virtual, so
	/// derived types can return other values.
	/// </summary>
	public class InventoryContainerSlotOrigin
	{
		protected InventoryContainer container;
		/// <summary>
		/// The only constructor always overwrites this -1 default.
		/// </summary>
		protected int slotIndex = -1;
		
		/// <summary>
		/// Create an instance of <see cref="InventoryContainerSlotOrigin"/>.
		/// </summary>
		/// <param name="container">The target inventory container.</param>
		public InventoryContainerSlotOrigin(InventoryContainer container, int slotIndex)
		{
			this.container = container;
			this.slotIndex = slotIndex;
		}
		
		/// <summary>
		/// Get the container.
		/// </summary>
		public virtual InventoryContainer Container
		{
			get
			{
				return this.container;
			}
		}

		/// <summary>
		/// Get the slot index.
		/// </summary>
		public virtual int SlotIndex
		{
			get
			{
				return this.slotIndex;
			}
		}
	}
}
