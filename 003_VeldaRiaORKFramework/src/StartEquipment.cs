using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines what equipment is equipped on a combatant within a level range.
	/// </summary>
	public class StartEquipment : BaseData
	{
		/// <summary>
		/// The first level this start equipment will be used on.
		/// </summary>
		[EditorHelp("Start Level", "The first level this start equipment will be used on.\nThe start equipment will be equipped when first adding a combatant to the game and his level is within the start and maximum level settings.", "")]
		public int startLevel;

		[EditorHelp("Maximum Level", "The last level this start equipment will be used on.\nThe start equipment will be equipped when first adding a combatant to the game and his level is within the start and maximum level settings.", "")]
		public int maxLevel;

		/// <summary>
		/// Equipment slot assignment.
		/// </summary>
		[EditorArray("Add Equipment Slot", "Adds an equipment slot.", "", "Remove", "Remove this equipment slot.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Start Equipment", "Define the equipment slot and equipment that will be used.", ""})]
		public StartEquipmentSlot[] equipment;

		/// <summary>
		/// Creates a new <c>StartEquipment</c> instance.
		/// </summary>
		public StartEquipment()
		{
			startLevel = 1;
			maxLevel = 10;
			equipment = new StartEquipmentSlot[0];
		}

		/// <summary>
		/// Checks the start equipment.
		/// </summary>
		/// <param name="availEquip">The available equipment.</param>
		/// <param name="prevLvl">The previous level.</param>
		public void CheckEquipment(AvailableEquipment availEquip, int prevLvl)
		{
			// Makes this range start after the previous entry's level, so consecutive entries
			// don't overlap. For example, with prevLvl 10 and startLevel 5, startLevel becomes 11,
			// and a maxLevel of 11 or lower becomes 12.
			if(!(this.startLevel > prevLvl))
			{
				this.startLevel = prevLvl + 1;
			}
			if(!(this.maxLevel > this.startLevel))
			{
				this.maxLevel = this.startLevel + 1;
			}
			for(int i = 0; i < equipment.Length; i++)
			{
				// Clears the equipment of an entry that has no slot or whose equipment can't be
				// equipped on the chosen slot.
				if(this.equipment[i].equip.StoredAsset != null && 
					(this.equipment[i].equipSlot.StoredAsset == null || 
					!this.equipment[i].equip.StoredAsset.Settings.IsEquipableOn(this.equipment[i].equipSlot.StoredAsset.Settings)))
				{
					this.equipment[i].equip.Source.EditorAsset = null;
					this.equipment[i].equip.ResetStoredAsset();
				}
			}
		}

		/// <summary>
		/// Checks if the specified level is in range of equipping.
		/// </summary>
		/// <param name="lvl">The level to check.</param>
		public bool InLevelRange(int lvl)
		{
			// Both bounds are inclusive: with startLevel 1 and maxLevel 10, levels 1 through 10
			// match.
			return lvl >= this.startLevel && !(lvl > this.maxLevel);
		}

		/// <summary>
		/// Equips the setup to the combatant.
		/// </summary>
		/// <param name="combatant">The combatant to equip the setup to.</param>
		public bool EquipOn(Combatant combatant)
		{
			if(this.InLevelRange(combatant.Status.Level))
			{
				for(int i = 0; i < equipment.Length; i++)
				{
					// Entries missing a slot or equipment are skipped. Each one is equipped at its
					// stored level with a quantity of 1, with no source inventory.
					if(this.equipment[i].equipSlot.StoredAsset != null && this.equipment[i].equip.StoredAsset != null)
					{
						combatant.Equipment.EquipAccess(this.equipment[i].equipSlot.StoredAsset.Settings, 
							new EquipShortcut(this.equipment[i].equip.StoredAsset.Settings, this.equipment[i].level, 1), null, combatant, false);
					}
				}
				// Status is marked for reset once after all entries are equipped, not after each
				// one.
				combatant.Status.MarkResetStatus();
				return true;
			}
			return false;
		}
	}
}
