/*
 * Holds the settings of one log: a primary log type plus secondary types, the order of its texts,
 * portraits, and optional overrides for notifications and for the console learning and forgetting
 * texts. Its displayed name comes from the game's log handler through GetName, while GetBaseName
 * keeps the stored language name. Type checks and type lists combine the primary type, which the
 * base class handles through TypeAsset, with the secondary types, so one log can appear under
 * several log types.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(LogAsset), "Log", "<log.",
	          new string[] { "<log.name=", "<log.shortname=", "<log.description=", "<log.icon=", "<log.custom guid=\"",
	          "<log.type.name=", "<log.type.shortname=", "<log.type.description=", "<log.type.icon=", "<log.type.custom guid=\"" },
	          new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content",
	          "Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content" })]
	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("Log")]
	#endregion
	public class Log : BaseLanguageDataWithSubType<LogTypeAsset, LogType>, IPortraitContent
	{ 
		#region Fields


		#region editor
		// This log's own notification settings. The editor shows them only while ownNotifications
		// is set.
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public LogNotificationSettings notifications;
		#region editor
		// This log's own learning text. The editor shows it only while ownConsoleLearning is set.
		[EditorFoldout("Learning Text", "The text displayed for learning this log.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleLearning;
		#region editor
		// This log's own forgetting text. The editor shows it only while ownConsoleForgetting is
		// set.
		[EditorFoldout("Forgetting Text", "The text displayed for forgetting this log.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleForgetting;
		#region editor
		// The primary type. TypeAsset reads this selection, and it decides the log's type text
		// codes.
		[EditorHelp("Log Type", "Select the primary type of this log.\nThis is the log type the log will belong to and that's used for the log's type text codes.\nAdd secondary log types to list the log under multiple log types in menus or other type checks.", "")]
		[EditorFoldout("Log Settings", "Base settings and requirements of this log.", "")]
		#endregion
		public AssetSelection<LogTypeAsset> logType = new AssetSelection<LogTypeAsset>();
		#region editor
		// Secondary types. IsType and GetType skip any entry whose asset is unset.
		[EditorHelp("Log Type", "Select the log type that'll be used as a secondary log type.\nSecondary log types are used to list logs under multiple log types in menus or other type checks.", "")]
		[EditorArray("Add Secondary Log Type", "Adds a secondary log type.\nSecondary log types are used to list  logs under multiple log types in menus or other type checks.",
			"", "Remove", "Removes the secondary log type.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[]
			{ "Secondary Log Type", "Select the log type that will be used as a secondary log type.\nSecondary log types are used to list logs under multiple log types in menus or other type checks.", "" })]
		#endregion
		public AssetSelection<LogTypeAsset>[] secondaryLogType = new AssetSelection<LogTypeAsset>[0];
		#region editor
		// When set, the log's texts are listed from the highest index down instead of from the
		// lowest index up.
		[EditorHelp("Invert Text Order", "The log texts of this log will be displayed in inverted order (i.e. from high index to low index).\nIf disabled, the texts will be displayed in normal order (i.e. from low index to high index).", "")]
		[EditorSeparator]
		[EditorEndFoldout]
		#endregion
		public bool invertTextOrder = false;
		#region editor
		[EditorFoldout("UI Settings", "Define UI related settings for this log.", "", new string[] {
			"Portraits", "The log can display a portrait in menus when it's selected.", "" })]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.",
			"", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[]
			{ "Portrait", "Define the portrait that will be used.", "" })]
		#endregion
		public PortraitWithType[] portrait = new PortraitWithType[0];
		#region editor
		// Off by default, so a new log uses the default notification settings.
		[EditorHelp("Own Notifications", "This log overrides the default log notification settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override notifications and console texts of this log.", "",
			new string[] { "Notification Settings", "A log can override the default log notification settings (found in the general settings).", "" },
			initialState = false)]
		#endregion
		public bool ownNotifications = false;
		#region editor
		[EditorHelp("Own Learning Text", "This log overrides the default console learning text.", "")]
		[EditorFoldout("Console Texts", "A log can override the default console texts.", "")]
		#endregion
		public bool ownConsoleLearning = false;
		#region editor
		[EditorHelp("Own Forgetting Text", "This log overrides the default console forgetting text.", "")]
		[EditorSeparator]
		#endregion
		public bool ownConsoleForgetting = false;
		#endregion

		#region Constructors
		
		public Log() {}
		public Log(string name) : base(name) {}
		
		#endregion

		#region BaseData

		// Asks ORK.Game.Logs for this log's title instead of returning the stored name, so every
		// caller of GetName gets that title. Use GetBaseName for the plain stored name.
		public override string GetName()
		{
			return ORK.Game.Logs.GetLogTitle(this);
		}
		
		// Returns the base class name and bypasses the log title lookup done in GetName.
		public virtual string GetBaseName()
		{
			return base.GetName();
		}
		
		#endregion

		#region Properties
		
		// Returns only the primary type. Secondary types are handled separately in IsType and
		// GetType.
		public override LogTypeAsset TypeAsset
		{
			get { return this.logType.StoredAsset; }
		}

		#region Type
		
		// First tries the base check on the primary type. If that fails, it tries each secondary
		// type that is set, passing checkParent on to that type's own IsType, so parent types
		// count there too. Example: primary A, secondaries [unset, B]; asking for B skips the
		// unset entry and matches on B.
		public override bool IsType(LogType type, bool checkParent)
		{
			if (base.IsType(type, checkParent))
				return true;
			
			for (int i = 0; i < this.secondaryLogType.Length; i++)
			{
				if (this.secondaryLogType[i].StoredAsset != null && this.secondaryLogType[i].StoredAsset.Settings.IsType(type, checkParent))
					return true;
			}
			return false;
		}
		
		// Lets the base class add its types first, then adds each secondary type that is set and
		// not already in the list, so a type is never added twice here. Example: if the list holds
		// A after the base call, secondaries [A, B, unset] add only B.
		public override void GetType(List<LogType> addToList)
		{
			base.GetType(addToList);
			
			for (int i = 0; i < this.secondaryLogType.Length; i++)
			{
				if (this.secondaryLogType[i].StoredAsset != null && !addToList.Contains(this.secondaryLogType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryLogType[i].StoredAsset.Settings);
				}
			}
		}
		
		#endregion

		#endregion

		// Finds the portrait for the given portrait type among this log's portraits.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
	}
}
