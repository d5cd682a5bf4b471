/*
 * Declares two callback signatures that receive the affected combatant: one for an equipment slot
 * change and one for a class change.
 */
using UnityEngine;

using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework.Combatants
{
	public delegate void EquipmentChanged(Combatant combatant, EquipmentSlot equipSlot);

	//################################
	// Code
	//################################
	public delegate void NotifyCombatantClassChanged(Combatant combatant, Class useClass);
}
