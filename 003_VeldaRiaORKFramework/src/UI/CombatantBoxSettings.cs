using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class for the combatant box loot spoils settings.
	/// </summary>
	public class CombatantBoxSettings : BaseData
	{
		/// <summary>
		/// Select the portrait type that will be used.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type that will be used.", "")]
		[EditorCondition("showPortrait", true)]
		[EditorEndCondition]
		[EditorAutoInit()]
		public AssetSelection<PortraitTypeAsset> portraitType;
		
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<level> = level, <classlevel> = class level")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit()]
		[EditorLanguageExport("Title")]
		public Content title;
		
		/// <summary>
		/// Select the UI box used to display the combatant's information.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the combatant's information.", "")]
		public UIBoxSelection box = new UIBoxSelection();

		/// <summary>
		/// Show a tooltip when the cursor is over a combatant's UI box.
		/// </summary>
		[EditorHelp("Show Tooltip", "Show a tooltip when the cursor is over a combatant's UI box.", "")]
		public bool showTooltip = false;

		/// <summary>
		/// Display a portrait of the combatant (if available).
		/// </summary>
		[EditorHelp("Show Portrait", "Display a portrait of the combatant (if available).", "")]
		public bool showPortrait = false;

		/// <summary>
		/// Display a title in the name box of the used UI box.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.CombatantBoxSettings"/> class.
		/// </summary>
		public CombatantBoxSettings()
			: base()
		{
		}


		/// <summary>
		/// Gets the combatant's box dialogue content (title, portrait).
		/// </summary>
		/// <param name='combatant'>
		/// The combatant.
		/// </param>
		/// <param name='title'>
		/// The displayed title or null.
		/// </param>
		/// <param name='portrait'>
		/// The portrait or null.
		/// </param>
		public void GetDialogueContent(Combatant combatant, out UIContent title, out IPortrait portrait)
		{
			if (this.useTitle)
			{
				// A fresh copy of the title content is made for each call, so replacing
				// placeholders never changes the stored settings.
				title = this.title.GetContent();
				// The general combatant placeholders are replaced first; level and class level are
				// then filled in separately because they are not part of that set.
				title.ReplaceContent(combatant);
				title.Replace("<level>", combatant.Status.LevelFormatted);
				title.Replace("<classlevel>", combatant.Class.LevelFormatted);
			}
			else
			{
				title = null;
			}
			// The portrait type is only used when portraits are turned on; otherwise null is
			// returned, and the caller must be able to handle a missing portrait.
			portrait = this.showPortrait ? combatant.UI.GetPortrait(this.portraitType) : null;
		}
	}
}
