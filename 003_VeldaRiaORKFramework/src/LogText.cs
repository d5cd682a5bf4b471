/*
 * Holds one indexed text entry of a log: a name, the log it belongs to, its text content, an
 * optional title override, portraits and console text overrides. GetTitle and GetContent take the
 * caller's running title and content by reference. Walking a log's texts in order therefore builds
 * the log's current title and body, with each text either replacing what was built so far or
 * adding to it. The TextCode attribute exposes one code, <logtext.text=, which GetTextCode answers
 * at index 0.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(LogTextAsset), "Log Text", "<logtext.", new string[] { "<logtext.text=" }, new string[] { "Text" })]
	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("LogText")]
	#endregion
	public class LogText : BaseIndexDataWithType<LogAsset,Log>, IPortraitContent, ITextCode
	{
		#region Fields


		#region editor
		// Used only when useTitle is set. GetTitle and GetContent then overwrite the caller's
		// title with the current language value of this field.
		[EditorHelp("Title", "The new title of the log.", "")]
		[EditorFoldout("Title", "The new title of the log.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public LanguageData<TextContent> title;
		#region editor
		[EditorFoldout("Learning Update Text", "The text displayed for learning this log text (i.e. updating this log text's log).", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleLearning;
		#region editor
		[EditorFoldout("Forgetting Update Text", "The text displayed for forgetting this log text (i.e. updating this log text's log.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleForgetting;
		#region editor
		// Editor name of this text. EditorName reads and writes this field.
		[EditorHelp("Name", "The name of the log text.", "")]
		[EditorFoldout("Log Text Settings", "Set the name and content settings of this log text.", "")]
		[EditorWidth(true)]
		#endregion
		public string name = "";
		#region editor
		// The owning log. TypeAsset returns the stored asset of this selection.
		[EditorHelp("Log", "Select the log this log text belongs to.", "")]
		#endregion
		public AssetSelection<LogAsset> log = new AssetSelection<LogAsset>();
		#region editor
		// Read by GetContent: when set, the content built from earlier texts is dropped and this
		// text starts it anew.
		[EditorHelp("Replace Texts", "This log text replaces previous log texts of the selected log (i.e. log texts with a lower index than this one).\nIf disabled, the log text will be displayed after the previous log text of the selected log.", "")]
		#endregion
		public bool replaceTexts = false;
		#region editor
		[EditorHelp("Override Title", "Override the title of the log.", "")]
		[EditorSeparator]
		#endregion
		public bool useTitle = false;
		#region editor
		[EditorHelp("Text", "Define the text of this log text.", "")]
		[EditorFoldout("Text", "Define the text of this log text.", "")]
		[EditorEndFoldout(2)]
		#endregion
		public Makinom.UI.Content text = new Makinom.UI.Content();
		#region editor
		// Portraits that override the log's own portraits. GetPortrait searches only this array.
		[EditorFoldout("UI Settings", "Define UI related settings for this log text.", "",
			new string[] { "Portraits", "The log text can optionally override the log's portraits.\nAdd portraits for the portrait types you want ot override.", "" })]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.",
			"", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[]
			{ "Portrait", "Define the portrait that will be used.", "" })]
		#endregion
		public PortraitWithType[] portrait = new PortraitWithType[0];
		#region editor
		[EditorHelp("Own Learning Text", "This log text overrides the default console learning update text.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
			new string[] { "Console Texts", "A log text can override the default console texts.", "" },
			initialState = false)]
		#endregion
		public bool ownConsoleLearning = false;
		#region editor
		[EditorHelp("Own Forgetting Text", "This log overrides the default console forgetting update text.", "")]
		[EditorSeparator]
		#endregion
		public bool ownConsoleForgetting = false;
		#endregion
		
		#region Constructors
		
		public LogText() {}
		// Sets the name both in the base class and in the name field that EditorName uses.
		public LogText(string name) : base(name) { this.name = name; }
		
		#endregion

		#region editor

		public override string EditorName
		{
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		
		#endregion

		// Leaves title unchanged unless useTitle is set, so the caller keeps the log's own title
		// or an earlier override.
		public void GetTitle(ref string title)
		{
			if (this.useTitle)
			{
				title = this.title.Current;
			}
		}
		
		// Builds the log's content step by step; call it for each text in index order with the
		// same references. Example: for texts 0, 1 with replaceTexts, and 2, the content after
		// text 0 is text 0, after text 1 it is only text 1, and after text 2 it is text 1 followed
		// by text 2. A null logContent always starts fresh, so the first text needs no
		// replaceTexts. The title from the last text with useTitle wins.
		public void GetContent(ref UIText logTitle, ref Makinom.UI.UIContent logContent)
		{
			if (this.useTitle)
			{
				logTitle = this.title.Current;
			}
			
			if (this.replaceTexts || logContent == null)
			{
				logContent = this.text.GetContent();
			}
			else
			{
				// Adds freshly built content of this text to the running content instead of
				// replacing it.
				logContent.Add(this.text.GetContent(), "");
			}
		}

		#region ITextCode

		// Index 0 matches the single entry of the TextCode attribute and returns the main text of
		// freshly built content. Any other index gives an empty string.
		public virtual string GetTextCode(int index)
		{
			if (index == 0)
			{
				Makinom.UI.UIContent c = this.text.GetContent();
				return c.mainContent.Text;
			}
			return "";
		}
		
		#endregion
		
		#region Properties
		
		public override LogAsset TypeAsset
		{
			get { return this.log.StoredAsset; }
		}

		// Looks up the portrait for the given type among this text's own portraits.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
		
		#endregion
	}
}
