using VeldaRia.Makinom;
using System;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quest item requirement.
	/// </summary>
	[Serializable]
	public class QuestItemRequirement : BaseData, IFoldoutInfo
	{
		#region Variables
		/// <summary>
		/// The item.
		/// </summary>
		public ItemSelection item = new ItemSelection();
		/// <summary>
		/// The quantity.
		/// </summary>
		[EditorHelpAttribute("Quantity", "The required quantity of the defined item.", "")]
		[EditorLimitAttribute(1f, false)]
		public int quantity = 1;
		/// <summary>
		/// The collect.
		/// </summary>
		[EditorHelpAttribute("Collect", "The items must be collected after the task has been activated.\n" +
			"If disabled, also items already in the inventory will be used.", "")]
		public bool collect = false;
		/// <summary>
		/// The remove.
		/// </summary>
		[EditorHelpAttribute("Allow Remove", "Removing items from the inventory will also decrease the task's already recognized quantity.", "")]
		public bool allowRemove = false;
		/// <summary>
		/// The allow overcount.
		/// </summary>
		[EditorHelpAttribute("Allow Overcount", "More than the defined quantity can be collected.\n" +
			"If disabled, the count stops at the defined quantity.", "")]
		public bool allowOvercount = false;
		#endregion
			
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="QuestItemRequirement"/> class.
		/// </summary>
		public QuestItemRequirement()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Editor foldout label: the item's string form followed by the quantity.
			return this.item + " " + this.quantity;
		}
		
		/// <summary>
		/// Check the item requirement.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="quantity">Quantity.</param>
		public bool Check(IShortcut shortcut, int quantity)
		{
			// A negative or zero change counts only when removing is allowed; a gain always counts
			// for a matching item.
			return this.item.IsShortcut(shortcut) 
				&& (this.allowRemove || quantity > 0);
		}
		#endregion
	}
}
