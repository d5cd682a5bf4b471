/*
 * Abstract base for battle menu entries: each subclass must implement AddToMenu, and every entry
 * carries editable custom input settings.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    public abstract class BaseBattleMenuItem : BaseTypeData
	{
		public abstract void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent);

		/// <summary>
		/// Returns false unless a subclass overrides it to opt in.
		/// </summary>
		public virtual bool AllowOwnTargetMenu
		{
			get {
				return false;
			}
		}

        [EditorSeparator]
		public UICustomInputSettings customInput = new UICustomInputSettings();
    }
}
