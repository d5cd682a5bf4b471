/*
 * Returns, as a float value, the level of the class equipped in a chosen class slot of the
 * combatant picked by usedObject. Every missing piece falls through to 0: no slot asset, no
 * combatant, no such slot, or nothing equipped.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Class Slot Level", "The level of a class equipped on a combatant's class slot.",
		listName = "Combatant/Class Slot Level")]
	public class FloatValue_CombatantClassSlotLevelType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Class Slot", "Select the class slot that will be used.")]
		public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		public T usedObject = new T();
		public override float GetValue(IDataCall call)
		{
			if (this.classSlot.StoredAsset != null)
			{
				Combatant combatant = this.usedObject.GetCombatant(call);
				
				if (combatant != null)
				{
					ClassSlot slot = combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
					
					if (slot != null && slot.Equipped)
					{
						return slot.Class.Level;
					}
				}
			}
			
			// An empty slot also lands here, so 0 cannot tell an unequipped slot from a missing
			// combatant.
			return 0;
		}
		
		public override string ToString()
		{
			return "Class Slot Level(" + this.usedObject.ToString() + ", " + this.classSlot.ToString() + ")";
		}
	}
}
