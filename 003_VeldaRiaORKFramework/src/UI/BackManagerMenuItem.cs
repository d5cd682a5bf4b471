/*
 * Gives a menu screen's manager part a back button that closes the whole screen. CreateButton uses
 * the custom content only when useCustomButton is set and ignores the origin part and the assigned
 * layout. Selected closes the origin's screen whether or not the choice was accepted.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Back manager menu item.
	/// </summary>
	[EditorSettingInfo("Back",
		"Closes this menu screen (uses default 'Back' button content).")]
	public class BackManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use Custom Button",
			"Use a custom button instead of the default back button.", "")]
		public bool useCustomButton = false;
		[EditorCondition("useCustomButton", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("BackButton")]
		public ContentInputCustom customButton;

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Back";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, 
			ORKButtonContentLayout assignedLayout)
		{
			return useCustomButton ? customButton.GetContent() : ORK.UISettings.defaultButtons.backButton.GetContent();
		}
		/// <summary>
		/// isAccepted is ignored, so any call closes the screen.
		/// </summary>
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			origin.Screen.Close();
		}
		#endregion
	}
}
