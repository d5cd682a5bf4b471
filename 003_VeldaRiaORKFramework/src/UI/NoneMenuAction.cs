/*
 * A menu action that does nothing and only reports whether the base conditions pass; it still asks
 * for a button in the editor.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("None", "Does nothing.")]
	public class NoneMenuAction : BaseMenuAction
	{
		public NoneMenuAction()
		{

		}

		public override string ToString()
		{
			return "None";
		}

		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			return this.CanUse(shortcut, parent);
		}
	}
}
