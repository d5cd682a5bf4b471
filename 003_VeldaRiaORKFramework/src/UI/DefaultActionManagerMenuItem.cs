/*
 * Lets a manager menu button push one configured menu action onto every part of its screen as that
 * part's override default action. Selected walks origin.Screen.part and hands each part the
 * origin, backAfterUse, the shared defaultAction and isAccepted, so all parts receive the same
 * MenuActionSetting instance.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Default action manager menu item.
	/// </summary>
	[EditorSettingInfo("Default Action",
		"Changes the default action of other menu parts in this menu screen.")]
	public class DefaultActionManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use On Selection",
			"Use the button's action upon selecting/highlighting it (i.e. not accepting the choice).", "")]
		public bool useOnSelection = false;
		/// <summary>
		/// Passed through to each part, not acted on here.
		/// </summary>
		[EditorHelp("Back After Use",
			"Return to the manager part after using the action.", "")]
		public bool backAfterUse = false;
		[EditorSeparator]
		public MenuActionSetting defaultAction = new MenuActionSetting();

		[EditorFoldout("Button Content", "The content of this manager item's button.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Default Action";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		public override bool UseOnSelection { get   {
				return useOnSelection;
			}
		}
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, 
			ORKButtonContentLayout assignedLayout)
		{
			return button.GetContent();
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			// The loop covers all parts, the origin included, since nothing filters it out; an
			// empty part array leaves every default action unchanged.
			for (int i = 0; i < origin.Screen.part.Length; i++)
			{
				origin.Screen.part[i].SetOverrideDefaultAction(origin, backAfterUse, defaultAction, 
					isAccepted);
			}
		}
		#endregion
	}
}
