/*
 * Abstract base for loot dialogue settings: a subclass implements how gains are collected and
 * shown, from the loot, experience, display, auto-close and item box options it is given, and how
 * the dialogue is closed.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;




namespace VeldaRia.ORKFramework.UI
{
///##############################################################################
// BaseLootDialogueSettings
///##############################################################################

public abstract class BaseLootDialogueSettings : BaseTypeData
{
	public abstract void CollectGains(
		// loot
		bool collectLoot, 
		// exp
		bool collectExp,
		bool showGains, float autoClose, bool autoCloseControlable,
		bool useItemBox, bool itemBoxAddType, string itemBoxID,
		Notify notifyFinished);

	public abstract void Close();
}

}
