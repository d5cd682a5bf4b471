using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// A condition on the equipment of an equipment slot, leading to a next node of a schematic.
	/// </summary>
	/// <typeparam name="T">The object selection type.</typeparam>
	public class EquipmentConditionNextNode<T> : BaseData
	{
		/// <summary>
		/// The next node when the condition is valid.
		/// </summary>
		[EditorHide]
		public int next = -1;

		/// <summary>
		/// Check for equipment stored in selected data.
		/// </summary>
		[EditorHelp("Use Selected Data", "The equipment stored in selected data must be equipped.", "")]
		public bool useSelectedData = false;

		/// <summary>
		/// The selected data of the equipment.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<T> selectedData;

		/// <summary>
		/// The slot must be unequipped.
		/// </summary>
		[EditorHelp("Is Unequipped", "The equipment slot must be unequipped.", "")]
		[EditorElseCondition]
		public bool isUnequipped = false;

		/// <summary>
		/// Check the item type of the equipped equipment.
		/// </summary>
		[EditorHelp("Check Item Type", "The equipped equipment must be of an item type.\n" +
			"If disabled, a defined equipment must be equipped.", "")]
		[EditorCondition("isUnequipped", false)]
		public bool checkItemType = false;

		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type the equipment must be of.", "")]
		[EditorCondition("checkItemType", true)]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// Also check the sub types of the item type.
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub types of the item type are also checked.", "")]
		public bool useSubTypes = true;

		/// <summary>
		/// The equipment.
		/// </summary>
		[EditorHelp("Equipment", "Select the equipment that must be equipped.", "")]
		[EditorElseCondition]
		[EditorEndCondition(3)]
		public AssetSelection<EquipmentAsset> equipment = new AssetSelection<EquipmentAsset>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public EquipmentConditionNextNode()
		{
		}

		/// <summary>
		/// Gets a text describing the condition.
		/// </summary>
		/// <returns>The text.</returns>
		public override string ToString()
		{
			if (this.useSelectedData)
			{
				return "Selected Data";
			}
			else if (this.isUnequipped)
			{
				return "Unequipped";
			}
			return this.checkItemType ? this.itemType.ToString() : this.equipment.ToString();
		}
	}
}
