/*
 * Builds the title and body text shown for a target when an ability or item is used on it.
 * GetTitle and GetText both take configured content and replace its shortcut, faction and
 * combatant codes. They then pass the content to a status change display, which is either this
 * layout's own statusChangeDisplay or the global one in ORK.TextDisplaySettings. SetData upgrades
 * data saved before ownStatusChangeDisplay existed.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class TargetInformationLayout : BaseData
	{
		[EditorFoldout("Title Settings", "Optionally show a title in the title box of the used UI box.\nPlease note that the combatant text codes are only available when displaying one combatant per UI box.")]
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.")]
		public bool useTitle = false;

		/// <summary>
		/// Content:
		/// - the title.
		/// </summary>
		[EditorEndFoldout()]
		[EditorAutoInit()]
		[EditorLanguageExport("Title")]
		[EditorLabel("Action:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n\n" +
			"When using multiple boxes:\n" +
			"Combatant:\n" +
			"<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
			"<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Chances:\n" +
			"<hitchance> = hit chance, <criticalchance> = critical chance\n" +
			"Faction:\n" +
			"<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorHelp("Title", "The title of the box.")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition()]
		public Content title;

		/// <summary>
		/// Content with HUD:
		/// - the target info.
		/// </summary>
		[EditorEndFoldout()]
		[EditorLabel("Action:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n\n" +
			"When using multiple boxes:\n" +
			"Combatant:\n" +
			"<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
			"<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<level> = combatant level\n" +
			"Class:\n" +
			"<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n" +
			"<classlevel> = class level\n" +
			"Chances:\n" +
			"<hitchance> = hit chance, <criticalchance> = critical chance\n" +
			"Changes:\n" +
			"<statuschanges> = status value changes, <statuschangescritical> = critical status value changes\n" +
			"<effectadd> = apply status effect list, <effectaddcritical> = critical apply status effect list\n" +
			"<effectremove> = apply remove effect list, <effectremovecritical> = critical remove status effect list\n" +
			"Faction:\n" +
			"<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorFoldout("Target Info Text", "The text used to display target informations when using abilities and items.\nDisplays status changes that will be caused when using a selected ability or item.")]
		[EditorHelp("Target Info Text", "The text used to display target informations when using abilities and items.\nDisplays status changes that will be caused when using a selected ability or item.")]
		public ContentWithHUD content = new ContentWithHUD("<name>\n<statuschanges>");

		/// <summary>
		/// Used only when ownStatusChangeDisplay is true; otherwise GetTitle and GetText use the
		/// global status change display.
		/// </summary>
		[EditorCondition("ownStatusChangeDisplay", true)]
		[EditorEndCondition()]
		public StatusChangeDisplaySettings statusChangeDisplay = new StatusChangeDisplaySettings();

		/// <summary>
		/// New instances default to false, but SetData sets it to true for data that has no saved
		/// value for it.
		/// </summary>
		[EditorHelp("Own Status Change Display", "Override the default 'Status Change Display' texts defined in 'UI > Text Display Settings'.")]
		public bool ownStatusChangeDisplay = false;

		public TargetInformationLayout()
		{
		}

		public override void SetData(DataObject data)
		{
			// The base load runs first, so a saved flag is already applied; the check below
			// changes it only when the key is absent.
			base.SetData(data);
			if (!data.Contains<bool>("ownStatusChangeDisplay"))
			{
				// by default enabled for existing settings
				this.ownStatusChangeDisplay = true;
				// A fresh instance takes the display's texts, which old data keeps in the same data
				// object.
				this.statusChangeDisplay = new StatusChangeDisplaySettings();
				this.statusChangeDisplay.SetData(data);
			}
		}

		public UIContent GetTitle(Combatant combatant, StatusChangeInformation info, IShortcut shortcut)
		{
			// Stays null when useTitle is false, so callers must handle a missing title.
			UIContent content = null;
			if (this.useTitle)
			{
				content = this.title.GetContent();
				// The shortcut fills the unprefixed action codes such as <name>, then the
				// combatant fills the codes carrying the combatant prefix.
				content.ReplaceContent(shortcut);
				combatant.Faction.ReplaceFactionTexts(content);
				content.ReplaceContent(
					combatant,
					"<combatantname>",
					"<combatantshortname>",
					"<combatantdescription>",
					"<combatanticon>",
					"<combatantcustomcontent=",
					"<combatanttypename>",
					"<combatanttypeshortname>",
					"<combatanttypedescription>",
					"<combatanttypeicon>",
					"<combatanttypecustomcontent=");
				if (this.ownStatusChangeDisplay)
				{
					// The title gets only the chance codes such as <hitchance>, not the status
					// change lists.
					this.statusChangeDisplay.GetChanceContent(content, info);
				}
				else
				{
					ORK.TextDisplaySettings.statusChangeDisplay.GetChanceContent(content, info);
				}
			}
			return content;
		}

		public UIContent GetText(
			Combatant combatant,
			StatusChangeInformation info,
			IShortcut shortcut,
			bool isBestiary = false)
		{
			// isBestiary stays true only when the combatant has a bestiary entry, that entry is
			// incomplete, and its status values are not yet known. If Bestiary is null, the ||
			// stops before the entry's status is read.
			if (isBestiary &&
				(!(combatant.Bestiary != null && !combatant.Bestiary.IsComplete) ||
				combatant.Bestiary.status.statusValues))
			{
				isBestiary = false;
			}
			// The HUD content receives the combatant, unlike the title, which is built without it.
			UIContent content = this.content.GetContent(combatant);
			content.ReplaceContent(shortcut);
			combatant.Faction.ReplaceFactionTexts(content);
			content.ReplaceContent(
				combatant,
				"<combatantname>",
				"<combatantshortname>",
				"<combatantdescription>",
				"<combatanticon>",
				"<combatantcustomcontent=",
				"<combatanttypename>",
				"<combatanttypeshortname>",
				"<combatanttypedescription>",
				"<combatanttypeicon>",
				"<combatanttypecustomcontent=");
			// Class codes come from the current class; empty strings are passed where the
			// combatant call passes type codes, so no class type codes are named.
			content.ReplaceContent(combatant.Class.Current,
				"<classname>",
				"<classshortname>",
				"<classdescription>",
				"<classicon>",
				"<classcustomcontent=",
				"",
				"",
				"",
				"",
				"");
			content.Replace("<level>", combatant.Status.LevelFormatted);
			content.Replace("<classlevel>", combatant.Class.LevelFormatted);
			if (this.ownStatusChangeDisplay)
			{
				// isBestiary, possibly cleared above, decides how the display fills the status
				// change codes.
				this.statusChangeDisplay.GetContent(content, combatant, info, isBestiary);
			}
			else
			{
				ORK.TextDisplaySettings.statusChangeDisplay.GetContent(content, combatant, info, isBestiary);
			}
			return content;
		}
	}
}
