using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class for the loot dialogue outcome notification settings.
	/// </summary>
	/// \ingroup ui-loot
	public class LootDialogueOutcomeNotificationSettings : BaseData
	{
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit()]
		[EditorLanguageExport("Title")]
		public Content title;
		
		/// <summary>
		/// Select the UI box used to display the victory message.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the victory message.", "")]
		public UIBoxSelection box = new UIBoxSelection();
	
		/// <summary>
		/// Show the 'Ok' button of the UI box.<br />
		/// The 'Ok' button can be used to accept/progress the loot dialogue and go through pages
		/// in the individual UI boxes.
		/// </summary>
		[EditorHelp("Show Ok Button", "Show the 'Ok' button of the UI box.\n"
			+ "The 'Ok' button can be used to accept/progress the loot dialogue "
			+ "and go through pages in the individual UI boxes.", "")]
		public bool showOkButton = false;

		/// <summary>
		/// Show a title in the name box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// The text that will be displayed.
		/// </summary>
		[EditorHelp("Victory Text", "The text that will be displayed.", "")]
		[EditorFoldout("Victory Text", "The text that will be displayed.", "")]
		[EditorEndFoldout]
		public Content text = new Content();
		
		/// <summary>
		/// The background behind the victory message.<br />
		/// It'll be displayed while the victory message is open, behind the UI box present.
		/// </summary>
		[EditorSeparator]
		[EditorArray("Add UI Background", "Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{
			"UI Background", "Select the background and UI layer it'll be displayed on.", ""})]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.LootDialogueOutcomeNotificationSettings"/> class.
		/// </summary>
		public LootDialogueOutcomeNotificationSettings()
			: base()
		{
		}
	}
}
