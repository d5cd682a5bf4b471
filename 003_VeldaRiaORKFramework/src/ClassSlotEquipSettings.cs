using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class slot equip settings.
	/// </summary>
	public class ClassSlotEquipSettings : BaseData
	{
		#region Types
		/// <summary>
		/// Settings type for equipping.
		/// </summary>
		public enum SlotEquipType
		{
			/// <summary>
			/// All Slots allowed.
			/// </summary>
			All = 0,
			/// <summary>
			/// Only Defined Slot allowed.
			/// </summary>
			OnlyDefined = 1,
			/// <summary>
			/// All Slots allowed, except the defined slot.
			/// </summary>
			ExcludeDefined = 2
		}
		#endregion
		#region Inspector Variables
		/// <summary>
		/// The settings type.
		/// </summary>
		[EditorHelp("Equipable On", "Select on which class slots the class can be equipped on:\n" +
			"- All: All class slots.\n" +
			"- Only Defined: Only defined class slots.\n" +
			"- Exclude Defined: All class slots excluding the defined slots.")]
		[EditorFoldout("Equipable on Class Slots", "Define on which class slots this class can " +
			"be equipped.")]
		public SlotEquipType type = SlotEquipType.All;

		/// <summary>
		/// The classSlot used with OnlyDefined or ExcludeDefined.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Class Slot", "Adds a class slot the class can or can't be equipped on (defined by 'Equipable On' setting).", "",
			"Remove", "Removes this class slot.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Class Slot", "Select the class slot that will be used.", "" })]
		[EditorCallback("button:classequipableon", EditorCallbackType.BeforeEnd)]
		[EditorCondition("type", SlotEquipType.OnlyDefined)]
		[EditorCondition("type", SlotEquipType.ExcludeDefined)]
		[EditorEndCondition]
		public AssetSelection<ClassSlotAsset>[] classSlot = new AssetSelection<ClassSlotAsset>[0];

		/// <summary>
		/// <c>true</c> if equipment will be unequipped if the equip conditions are not met, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Auto Unequip", "Automatically unequip the class if the conditions are invalid while equipped.\n" +
			"Not used when equipped on class slots that don't allow unequipping.", "")]
		[EditorFoldout("Equip Conditions", "Equipping this class on a class slot can depend on valid conditions, " +
			"e.g. combatant status or variable conditions.\n" +
			"The combatant equipping the class is used for the checks.")]
		public bool autoUnequip = false;

		/// <summary>
		/// The additional equipping conditions (e.g. Switch, Variable or Combatant Status).
		/// </summary>
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings equipConditions = new CombatantGeneralConditionSettings();
		#endregion
		#region Construction
		public ClassSlotEquipSettings()
		{
		}
		#endregion
		#region Functions
		/// <summary>
		/// Returs if the class can be equippend on a given class slot.
		/// </summary>
		/// <returns><c>true</c>, if equip was caned, <c>false</c> otherwise.</returns>
		/// <param name="slot">The class slot to check.</param>
		public bool CanEquip(ClassSlot slot)
		{
			// Both the slot restriction and the equip conditions must pass. Conditions are checked
			// against the slot's owner.
			return this.IsEquipableOn(slot.Settings) &&
				this.equipConditions.Check(slot.Owner);
		}

		/// <summary>
		/// Determines whether this <see cref="T:VeldaRia.ORKFramework.ClassSlotEquipSettings"/> is equipable on the specified slot.
		/// </summary>
		/// <returns><c>true</c> if this instance is equipable on the specified slot; otherwise, <c>false</c>.</returns>
		/// <param name="slot">The slot.</param>
		public bool IsEquipableOn(ClassSlotSetting slot)
		{
			// 'All' ignores the class slot list completely.
			if (this.type == SlotEquipType.All)
			{
				return true;
			}
			// The first entry matching the slot decides. With 'OnlyDefined' it allows the slot;
			// with 'ExcludeDefined' it forbids it.
			for (int i = 0; i < this.classSlot.Length; i++)
			{
				if (this.classSlot[i].Is(slot))
				{
					return SlotEquipType.OnlyDefined == this.type;
				}
			}
			// No entry matched, so only 'ExcludeDefined' allows the slot. Example: an empty list
			// with 'OnlyDefined' never allows equipping, while an empty list with 'ExcludeDefined'
			// allows every slot.
			return SlotEquipType.ExcludeDefined == this.type;
		}
		#endregion
	}
}
