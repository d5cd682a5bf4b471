/*
 * Holds editor-set options for moving a combatant to another class, and applies them in a single
 * call. Change passes the selected class asset's settings and the option flags to the combatant's
 * Class.Change. ToString describes the entry by its class selection.
 */
using System;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	//################################
	// Code
	//################################
	public class ClassChange : BaseData
	{
		/// <summary>
		/// Created by the field initializer, so Change can read StoredAsset without first checking
		/// the selection for null.
		/// </summary>
		[EditorHelp("Class", "Select the class the combatant will change to.", "")]
		public AssetSelection<ClassAsset> newClass = new AssetSelection<ClassAsset>();

		/// <summary>
		/// This is the only option that defaults to true; every other flag here starts as false.
		/// </summary>
		[EditorHelp("Unequip All", "Unequips all equipment currently equipped on the combatant.\nIt's recommended to unequip everything before class changes, as this might lead to equipment slots changing and being unable to unequip afterwards.", "")]
		public bool unequipAll = true;

		[EditorHelp("Forget Old Abilities", "Abilities and research trees learned through the previous class will be lost.", "")]
		public bool forget = false;

		[EditorHelp("Learn Abilities", "Abilities and research trees of the new class will be learned (up to the current level and class level).", "")]
		public bool learn = false;

		[EditorHelp("Reset Class Level", "The class level will be reset to the combatant's start class level.", "")]
		public bool reset = false;

		[EditorHelp("Remove Old Bonuses", "The status value bonuses earned by the status value development of the previous class will be removed.", "")]
		public bool rem = false;

		[EditorHelp("Get New Bonuses", "The status value bonuses of the new classes status value development will be applied (up to the current class level).", "")]
		public bool add = false;

		/// <summary>
		/// This flag and resetDefenceModifierStart are kept as settings but are not among the
		/// arguments Change passes on.
		/// </summary>
		[EditorHelp("Reset Attack Modifiers", "Reset the start values of attack modifiers.", "")]
		public bool resetAttackModifierStart = false;

		[EditorHelp("Reset Defence Modifiers", "Reset the start values of defence modifiers.", "")]
		public bool resetDefenceModifierStart = false;



		/// <summary>
		/// Initializes a new instance of the <see cref="ClassChange"/> class.
		/// </summary>
		public ClassChange () {
		}


		/// <summary>
		/// Change the specified combatant.
		/// </summary>
		/// <param name="c">Combatant.</param>
		public void Change(Combatant c) {
			// A null combatant or an empty class selection makes this call do nothing, with no
			// error raised.
			if (c != null && this.newClass.StoredAsset != null) {
				// Flags are passed by position: unequipAll, forget, learn, reset, rem, add, then
				// two fixed true values. Reordering these arguments changes which option
				// Class.Change receives.
				c.Class.Change(this.newClass.StoredAsset.Settings, this.unequipAll,
					this.forget, this.learn, this.reset, this.rem, this.add,
					true, true);
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.ClassChange"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.ClassChange"/>.</returns>
		public override string ToString ()
		{
			// Uses the selection's own text, so the entry is labelled by the chosen class.
			return this.newClass.ToString();
		}
	}
}
