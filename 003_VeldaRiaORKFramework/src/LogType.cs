/*
 * Defines a log type that can have a parent type and can override notifications and the console
 * learning and forgetting texts. The three settings fields are edited only while their matching
 * own flag is set. HasSubTypes reports whether any registered log type names this one as its
 * parent.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(LogTypeAsset), "Log Type", "<logtype.",
	          new string[] { "<logtype.name=", "<logtype.shortname=", "<logtype.description=", "<logtype.icon=", "<logtype.custom guid=\"" },
	          new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("LogType")]
	#endregion
	public class LogType : BaseSubTypeData<LogTypeAsset, LogType>
	{ 
		#region Fields


		#region editor
		// Notification settings for this type, edited only while ownNotifications is set.
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public LogNotificationSettings notifications;
		#region editor
		[EditorFoldout("Learning Text", "The text displayed for learning this log type.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleLearning;
		#region editor
		[EditorFoldout("Forgetting Text", "The text displayed for forgetting this log type.", "")]
		[EditorEndFoldout(3)]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public ConsoleTextLearning consoleForgetting;
		#region editor
		// Off by default, so a new log type uses the default notification settings.
		[EditorHelp("Own Notifications", "This log type overrides the default log notification settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override notifications and console texts of this log type.", "",
			new string[] { "Notification Settings", "A log type can override the default log notification settings (found in the general settings).", "" },
			initialState = false)]
		#endregion
		public bool ownNotifications = false;
		#region editor
		[EditorHelp("Own Learning Text", "This log type overrides the default console learning text.", "")]
		[EditorFoldout("Console Texts", "A log type can override the default console texts.", "")]
		#endregion
		public bool ownConsoleLearning = false;
		#region editor
		[EditorHelp("Own Forgetting Text", "This log type overrides the default console forgetting text.", "")]
		[EditorSeparator]
		#endregion
		public bool ownConsoleForgetting = false;
		#endregion
		
		#region Constructors
		
		public LogType() {}
		public LogType(string name) : base(name) {}
		
		#endregion

		#region SubType
	
		// Scans every entry of ORK.LogTypes and returns true at the first one whose ParentType is
		// this instance. Each call costs one pass over all log types, and an empty list gives
		// false. Example: for types A, B with parent A, and C, a call on A returns true when it
		// reaches B.
		public override bool HasSubTypes()
		{
			for (int i = 0; i < ORK.LogTypes.Count; i++)
			{
				LogType parent = ORK.LogTypes.Get(i).ParentType;
				if (parent == this)
					return true;
			}
			return false;
		}
		
		#endregion
	}
}
