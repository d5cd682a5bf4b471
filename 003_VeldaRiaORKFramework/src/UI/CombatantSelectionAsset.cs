/*
 * Wraps a single CombatantSelection so it can be stored as an asset named "Combatant Selection".
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
public class CombatantSelectionAsset : MakinomGenericAsset<CombatantSelection> {
	public CombatantSelectionAsset() {}
	public override string DataName {
		get {
			return "Combatant Selection";
		}
	}
}
}
