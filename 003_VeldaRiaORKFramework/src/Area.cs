/*
 * Holds the settings of one game area: a notification layout for entering it, a separate one for
 * the first visit, the selected area type, portraits and override flags. The TextCode attribute
 * registers codes for the area's own texts and for its type's texts, and gives their display
 * labels in the same order. The base class finds the area's type through TypeAsset, which reads
 * the type selection. GetPortrait serves the IPortraitContent interface, and AreaNotification.Show
 * calls it when its box shows a portrait.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Text Codes
	
	[TextCode(typeof(AreaAsset), "Area", "<area.",
	          new string[] { "<area.name=", "<area.shortname=", "<area.description=", "<area.icon=", "<area.custom guid=\"",
	          "<area.type.name=", "<area.type.shortname=", "<area.type.description=", "<area.type.icon=", "<area.type.custom guid=\"" },
	          new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content",
	          "Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content" })]
	#endregion
	#region editor language export
	[EditorLanguageExportAttribute("Area")]
	#endregion
	public class Area : BaseLanguageDataWithSubType<AreaTypeAsset, AreaType>, IPortraitContent
	{ 
		#region Fields


		#region editor
		// Notification layout for entering this area. The label lists the placeholders, such as
		// <name> or <typename>, that are replaced with this area's texts and its type's texts.
		[EditorFoldout("Area Notification Layout", "Notification shown when entering this area.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		#endregion
		public AreaNotification layout;
		#region editor
		// Separate layout for the first visit to this area. The editor condition shows it only
		// while useNewAreaNotification is enabled.
		[EditorFoldout("New Area Notification Layout", "Notification shown when entering this area for the first time.", "")]
		[EditorEndFoldout(4)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useNewAreaNotification", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		#endregion
		public AreaNotification newAreaLayout;
		#region editor
		// TypeAsset reads this selection, so the area's type text codes and type checks follow
		// whatever is selected here.
		[EditorHelp("Area Type", "Select the area type of this area.\nArea types are used to separate different visited areas in menus.", "")]
		[EditorFoldout("Area Settings", "Base settings of this area.", "")]
		[EditorEndFoldout]
		#endregion
		public AssetSelection<AreaTypeAsset> type = new AssetSelection<AreaTypeAsset>();
		#region editor
		// Starts empty. GetPortrait searches this array by portrait type.
		[EditorFoldout("UI Settings", "Define UI related settings for this quest task.", "",
			new string[] { "Portraits", "The area can display a portrait in notifications and menus when it's selected.", "" })]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.",
			"", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[]
			{ "Portrait", "Define the portrait that will be used.", "" })]
		#endregion
		public PortraitWithType[] portrait = new PortraitWithType[0];
		#region editor
		[EditorHelp("Own Layout", "This area overrides the default area notification layout setting (defined in the game settings).", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
			new string[] { "Notification Layout", "An area can override the default area notification layout setting (found in the game settings).", "" },
			initialState = false)]
		#endregion
		public bool ownLayout = false;
		#region editor
		// The editor offers this flag only while ownLayout is set. Its help text says it only has
		// an effect when 'Show Once' is off in the game settings.
		[EditorHelp("Use New Area Notification", "Show a different notification when first entering the area.\nOnly used if 'Show Once' is disabled in the 'Area Settings' in the game settings.", "")]
		[EditorCondition("ownLayout", true)]
		[EditorAutoInit]
		#endregion
		public bool useNewAreaNotification = false;
		#endregion
		
		#region Constructors
		
		public Area() {}
		public Area(string name) : base(name) {}
		
		#endregion
		
		#region Properties
		
		// Connects the generic base class to this area's type selection by returning the stored
		// asset of the type field.
		public override AreaTypeAsset TypeAsset
		{
			get { return this.type.StoredAsset; }
		}
		
		#endregion

		// Looks up the portrait for the given portrait type among this area's portraits through
		// PortraitWithType.GetPortrait. AreaNotification passes its configured portraitType here.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
	}
}
