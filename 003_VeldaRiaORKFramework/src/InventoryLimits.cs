using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The inventory space an item or equipment occupies.
	/// </summary>
	public class InventorySpace : BaseData
	{
		/// <summary>
		/// The space that is occupied.
		/// </summary>
		[EditorHelp("Occupied Space", "The inventory space that is occupied by one quantity (or one stack).", "")]
		[EditorLimit(0.0f, false)]
		public float space = 1;

		/// <summary>
		/// The space is occupied per stack instead of per quantity.
		/// </summary>
		[EditorHelp("Space Per Stack", "The space is occupied per stack instead of per quantity.\n" +
			"E.g. 10 items with a stack limit of 5 occupy 2 times the space.", "")]
		public bool perStack = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public InventorySpace()
		{
		}
	}

	/// <summary>
	/// The stack limit of items and equipment in an inventory.
	/// </summary>
	public class InventoryStackLimit : BaseData
	{
		/// <summary>
		/// Limit the quantity of a stack.
		/// </summary>
		[EditorHelp("Limit Stack", "Limit the quantity of a single stack in the inventory.\n" +
			"If disabled, a stack has no limit.", "")]
		public bool limitStack = false;

		/// <summary>
		/// The maximum quantity of a stack.
		/// </summary>
		[EditorHelp("Max Quantity", "The maximum quantity of a single stack.", "")]
		[EditorLimit(1, false)]
		[EditorCondition("limitStack", true)]
		[EditorEndCondition]
		public int maxQuantity = 99;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public InventoryStackLimit()
		{
		}
	}

	/// <summary>
	/// The quantity limit of items, equipment and currencies in an inventory.
	/// </summary>
	public class InventoryQuantityLimit : BaseData
	{
		/// <summary>
		/// Limit the quantity.
		/// </summary>
		[EditorHelp("Limit Quantity", "Limit the quantity a combatant's inventory can hold.\n" +
			"If disabled, there is no limit.", "")]
		public bool limitQuantity = false;

		/// <summary>
		/// The maximum quantity.
		/// </summary>
		[EditorHelp("Max Quantity", "The maximum quantity the inventory can hold.", "")]
		[EditorLimit(1, false)]
		[EditorCondition("limitQuantity", true)]
		[EditorEndCondition]
		public int maxQuantity = 99;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public InventoryQuantityLimit()
		{
		}

		/// <summary>
		/// Gets the quantity limit for a combatant's inventory.
		/// </summary>
		/// <param name="combatant">The combatant owning the inventory (can be <c>null</c>).</param>
		/// <returns>The quantity limit, or -1 if the quantity isn't limited.</returns>
		public virtual int GetQuantityLimit(Combatant combatant)
		{
			return this.limitQuantity ? this.maxQuantity : -1;
		}
	}
}
