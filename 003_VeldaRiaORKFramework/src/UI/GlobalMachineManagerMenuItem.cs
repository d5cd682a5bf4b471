/*
 * Lets a manager menu button call a global machine asset with the screen's combatant. The asset is
 * read from globalMachine each time the button is selected, so a changed selection applies on the
 * next press. With no asset stored, selecting does nothing.
 */
using UnityEngine;
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Global machine manager menu item.
	/// </summary>
	[EditorSettingInfo("Global Machine",
		"Calls a global machine using the menu user as 'Machine Object' and 'Starting Object'.")]
	public class GlobalMachineManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use On Selection",
			"Use the button's action upon selecting/highlighting it (i.e. not accepting the choice).", "")]
		public bool useOnSelection = false;

		[EditorHelp("Global Machine", "Select the global machine that will be called.\n" +
			"Uses the user as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSelection<GlobalMachineAsset> globalMachine = new AssetSelection<GlobalMachineAsset>();

		[EditorFoldout("Button Content", "The content of this manager item's button.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Global Machine";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		/// <summary>
		/// Returns the configured flag instead of the base default of false.
		/// </summary>
		public override bool UseOnSelection { get   {
				return useOnSelection;
			}
		}
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, ORKButtonContentLayout assignedLayout)
		{
			return button.GetContent();
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			GlobalMachineAsset gm = globalMachine.StoredAsset;
			if(gm != null)
			{
				// The screen combatant is passed as both of the first two arguments and null as
				// the third; origin is only used to reach the screen, and isAccepted does not
				// change the call.
				gm.Settings.Call(origin.Screen.Combatant, origin.Screen.Combatant, null);
			}
		}
		#endregion
	}
}
