/*
 * Holds editor-set options for a layout screen's outcome notification box: the UI box, an optional
 * title, the message text, the Ok button and any backgrounds. It has no behaviour of its own;
 * other code reads these fields when showing the box.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	//################################
	// Code
	//################################
	public class LayoutScreenOutcomeNotificationSettings : BaseData
	{
		/// <summary>
		/// Has no field initializer and relies on the editor's auto-init attribute. It is shown in
		/// the editor only while useTitle is enabled.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", ""),
		 EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout,
		 EditorCondition("useTitle", true)]
		[EditorEndCondition, EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;


		[EditorHelp("UI Box", "Select the UI box used to display the victory message.", "")]
		public UIBoxSelection box = new UIBoxSelection();


		[EditorHelp("Show Ok Button", "Show the 'Ok' button of the UI box.\nThe 'Ok' button can be used to accept/progress the layout screen and go through pages in the individual UI boxes.", "")]
		public bool showOkButton = false;


		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", ""), EditorSeparator]
		public bool useTitle = false;


		[EditorHelp("Victory Text", "The text that will be displayed.", ""),
		 EditorFoldout("Victory Text", "The text that will be displayed.", "")]
		[EditorEndFoldout]
		public Content text = new Content();


		/// <summary>
		/// Starts as an empty array rather than null, so a screen with no backgrounds has nothing
		/// to loop over.
		/// </summary>
		[EditorSeparator]
		[EditorArray("Add UI Background", "Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "UI Background", "Select the background and UI layer it'll be displayed on.", "" })]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutScreenOutcomeNotificationSettings"/> class.
		/// </summary>
		public LayoutScreenOutcomeNotificationSettings()
			: base() {
		}
	}
}
