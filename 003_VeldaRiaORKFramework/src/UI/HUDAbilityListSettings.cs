using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD ability list settings.
	/// </summary>
	public class HUDAbilityListSettings : BaseData
	{
		/// <summary>
		/// The ability type that will be used.
		/// </summary>
		[EditorHelp("Ability Type", "Select the ability type that will be displayed.", "")]
		[EditorArray("Add Ability Type", "Adds an ability type that will be displayed.", "", "Remove",
			"Removes the ability type.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new[] { "Ability Type", "Select the ability type that will be used.", "" })]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<AbilityTypeAsset>[] abilityType;

		/// <summary>
		/// The UI key.
		/// </summary>
		[EditorHelp("UI Key",
			"Define the key that identifies the used shortcut UI setup.\n" +
			"The UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
		[EditorWidth(true)]
		[EditorLabel("Can list abilities from combatants, classes (including equipped on a class slot) and equipment (including equipped on an equipment slot).")]
		public string uiKey = "";

		/// <summary>
		/// If set to <c>true</c> the combatant's base attack ability will be added to the list.
		/// </summary>
		[EditorHelp("Add Attacks", "The combatant's base attacks will be added to the list.", "")]
		[EditorSeparator]
		public bool addAttacks = false;

		/// <summary>
		/// If set to <c>true</c> the combatant's counter attack will be added to the list.
		/// </summary>
		[EditorHelp("Add Counter", "The combatant's counter attack will be added to the list.", "")]
		public bool addCounter = false;

		/// <summary>
		/// If set to <c>true</c> the combatant's class ability will be added to the list.
		/// </summary>
		[EditorHelp("Add Class Ability", "The combatant's class ability will be added to the list.", "")]
		public bool addClass = false;

		/// <summary>
		/// If set to <c>true</c> the combatant's abilities will be added to the list.
		/// </summary>
		[EditorHelp("Add Active Abilities", "The combatant's active abilities will be added to the list.", "")]
		public bool addActive = true;

		/// <summary>
		/// If set to <c>true</c> the combatant's abilities will be added to the list.
		/// </summary>
		[EditorHelp("Add Passive Abilities", "The combatant's passive abilities will be added to the list.", "")]
		public bool addPassive = true;

		/// <summary>
		/// Include check type for temporary abilities.
		/// </summary>
		[EditorHelp("Add Temporary Abilities", "Select if temporary abilities will be included:\n" +
		                                       "- Yes: Temporary abilities will be included.\n" +
		                                       "- No: Temporary abilities will not be included.\n" +
		                                       "- Only: Only temporary abilities will be displayed.", "")]
		public IncludeCheckType addTemporary = IncludeCheckType.Yes;

		/// <summary>
		/// If set to <c>true</c> ability-availability settings will be ignored and all abilities added to the combatant will be used.
		/// </summary>
		[EditorHelp("Ignore Availability", "Ignore ability availability settings and use all abilities added to the combatant.")]
		public bool ignoreAvailability = false;

		/// <summary>
		/// If set to <c>true</c> the type filter will be disabled and all abilities will be added.
		/// </summary>
		[EditorHelp("All Types", "All types will be displayed.\n" +
		                         "If disabled, you have to select the ability types that will be displayed.", "")]
		[EditorSeparator]
		public bool allTypes = true;

		/// <summary>
		/// If set to <c>true</c> all ability of a selected ability type and its sub-types will be displayed.
		/// </summary>
		[EditorHelp("Merge Sub Types", "Display all abilities from sub types of a selected ability type.", "")]
		[EditorCondition("allTypes", false)]
		public bool mergeSubTypes = false;

		/// <summary>
		/// Gets the abilities.
		/// </summary>
		/// <returns>The abilities.</returns>
		/// <param name="user">User.</param>
		public virtual List<AbilityShortcut> GetAbilities(object user)
		{
			// The user is tried as class slot, class, equipment slot, equip shortcut, then
			// combatant, and the first match wins. A class slot or equipment slot with nothing in
			// it returns null without trying the later kinds.
			var cs = VeldaRia.ORKFramework.ORKComponentHelper.ToClassSlotWrapperShortcut(user);
			if (cs != null)
			{
				if (cs.Class != null)
				{
					var list = cs.Class.GetEquippedAbilities(cs.Slot);
					this.Filter(list);

					return list;
				}
			}
			else
			{
				var cls = VeldaRia.ORKFramework.ORKComponentHelper.ToClassShortcut(user);
				if (cls != null)
				{
					var list = cls.GetEquippedAbilities(null);
					this.Filter(list);

					return list;
				}
				else
				{
					var es = user as EquipmentSlot;
					if (es != null)
					{
						if (es.Equipment != null)
						{
							// Active and passive are requested together here; Filter then drops
							// the kind whose flag is off.
							var list = es.Equipment.GetAbilities(this.addAttacks, this.addCounter, this.addActive || this.addPassive);
							this.Filter(list);

							return list;
						}
					}
					else
					{
						var equip = EquipShortcut.GetEquipShortcut(user);
						if (equip != null)
						{
							var list = equip.GetAbilities(this.addAttacks, this.addCounter, this.addActive || this.addPassive);
							this.Filter(list);

							return list;
						}
						else
						{
							var combatant = VeldaRia.ORKFramework.ORKComponentHelper.ToCombatantOnly(user);
							if (combatant != null)
							{
								var list = new List<AbilityShortcut>();

								if (this.allTypes)
								{
									// Combatant lists skip Filter, because GetByType takes every
									// include flag itself. A null type with merging on asks for
									// all types.
									combatant.Abilities.GetByType(true, null, this.addAttacks, this.addCounter, this.addClass,
										this.addActive, this.addPassive, this.addTemporary, this.ignoreAvailability, ref list);
								}
								else
								{
									// Every selected type appends into the same list. Entries
									// whose asset is not set are skipped.
									for (int i = 0; i < this.abilityType.Length; i++)
									{
										if (this.abilityType[i].StoredAsset != null)
										{
											combatant.Abilities.GetByType(this.mergeSubTypes, this.abilityType[i].StoredAsset.Settings,
												this.addAttacks, this.addCounter, this.addClass, this.addActive, this.addPassive,
												this.addTemporary, this.ignoreAvailability, ref list);
										}
									}
								}

								return list;
							}
						}
					}
				}
			}

			// Callers must handle null when the user is none of the supported kinds or holds
			// nothing.
			return null;
		}

		/// <summary>
		/// Filter the list.
		/// </summary>
		/// <param name="list">List.</param>
		public virtual void Filter(List<AbilityShortcut> list)
		{
			// The list must not be null and is changed in place. Null entries are always removed.
			if (this.allTypes == true)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == null || this.Check(list[i]) == false)
					{
						// Decrementing i makes the loop recheck this index, which now holds the
						// next element after the removal; without it that element would be
						// skipped.
						list.RemoveAt(i--);
					}
				}
			}
			else
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == null || this.Check(list[i]) == false || this.CheckType(list[i]) == false)
					{
						list.RemoveAt(i--);
					}
				}
			}
		}

		/// <summary>
		/// Check the ability.
		/// </summary>
		/// <returns><c>true</c> if this instance check the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		protected virtual bool Check(AbilityShortcut ability)
		{
			// Base attacks, counters and class abilities pass on their own flags alone, so the
			// temporary setting never filters them. Any other ability must be a real ability whose
			// passive or active flag is set. Yes keeps temporary and permanent ones, No drops
			// temporary ones, and Only keeps just temporary ones.
			return (AbilityState.BaseAttack == ability.State && this.addAttacks == true) ||
				(AbilityState.CounterAttack == ability.State && this.addCounter == true) ||
				(AbilityState.Class == ability.State && this.addClass == true) ||
					(AbilityState.Class != ability.State && ability.IsAbility && (ability.IsPassive ? this.addPassive : this.addActive) &&
						(this.addTemporary == IncludeCheckType.Yes || (IncludeCheckType.No == this.addTemporary && ability.IsTemporary == false) ||
							((IncludeCheckType.Only == this.addTemporary && ability.IsTemporary == true))));
		}

		/// <summary>
		/// Check the ability type.
		/// </summary>
		/// <returns><c>true</c>, if type was checked, <c>false</c> otherwise.</returns>
		/// <param name="ability">Ability.</param>
		protected virtual bool CheckType(AbilityShortcut ability)
		{
			// An ability passes if it matches any selected type. With no types selected, or none
			// set, nothing passes, so with All Types off the list ends up empty.
			for (int i = 0; i < this.abilityType.Length; i++)
			{
				if (this.abilityType[i].StoredAsset != null && ability.Setting.IsType(this.abilityType[i].StoredAsset.Settings, this.mergeSubTypes) == true)
				{
					return true;
				}
			}

			return false;
		}
	}
}
