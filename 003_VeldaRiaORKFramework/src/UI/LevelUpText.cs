using UnityEngine;
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The script for the level up texts that are used by the level up dialogue.
	/// This script adds nothing new into the level up script,
	/// but it gives better readability.
	/// </summary>
	[EditorHelp("Level Up Text", "This settings define what and how something is displayed.", "")]
	public class LevelUpText : BaseData
	{
		/// <summary>
		/// Defines displayed <see cref="StatusValueSetting">status value</see>.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be listed.\nYou can also display hidden status values.", "")]
		[EditorArray("Add Status Value", "Adds a status value that will be listed.",
			"", "Remove", "Removes this status value.", "", isCopy = true, isMove = true,
			noRemoveCount = 1, foldout = true,
			foldoutText = new string[] { "Status Value", "Select the status value that will be listed.", "" })]
		[EditorCondition("allStatusValues", false)]
		[EditorEndCondition()]
		[EditorAutoInit(1)]
		public AssetSelection<StatusValueAsset>[] definedStatusValue;
		
		/// <summary>
		/// Stores the displayed status values as a <see cref="StatusValueSetting">StatusValueSetting</see> list
		/// to have faster access.
		/// </summary>
		protected HashSet<StatusValueSetting> listedStatusValues;
		
		/// <summary>
		/// Level up and class level up texts will be combined if a combatant gained multiple level ups.
		/// If disabled, each level up text is displayed individually,
		/// progressing through the text by accepting the level up dialogue.
		/// </summary>
		[EditorHelp("Combine Level Ups", "Level up and class level up texts will be combined if a combatant gained multiple level ups.\nIf disabled, each level up text is displayed individually, progressing through the text by accepting the level up dialogue.", "")]
		public bool combineLevelUps = false;
		
		/// <summary>
		/// The text used to separate level up texts.
		/// This text is added between 2 level up (or class level up) texts.
		/// </summary>
		[EditorHelp("Separator Text", "The text used to separate level up texts.\nThis text is added between 2 level up (or class level up) texts.", "")]
		[EditorFoldout("Separator Text", "The text used to separate level up texts.\nThis text is added between 2 level up (or class level up) texts.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("combineLevelUps", true)]
		[EditorEndCondition()]
		public LanguageData<TextContent> levelUpSeparator = new LanguageData<TextContent>();
		
		/// <summary>
		/// The content used to display all level up informations.
		/// This content uses the other level up texts to display level
		/// and class level, status value changes and ability learning information.
		/// </summary>
		[EditorHelp("Total Level Up Content", "The content used to display all level up informations.\nThis content uses the other level up texts to display level and class level, status value changes and ability learning information.", "")]
		[EditorFoldout("Total Level Up Content", "The content used to display all level up informations.\nThis content uses the other level up texts to display level and class level, status value changes and ability learning information.", "")]
		[EditorEndFoldout()]
		[EditorLabel("<levelup> = level/class level up text, <status> = status value change text, <ability> = ability learn text\nCombatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public ContentWithHUD levelContent = new ContentWithHUD(
			"<levelup>\n<status>\n<ability>");
		
		/// <summary>
		/// The text is used to display the combatant's name and new level.
		/// </summary>
		[EditorHelp("Level Up Text", "The text is used to display the combatant's name and new level.", "")]
		[EditorFoldout("Level Up Text", "The text is used to display the combatant's name and new level.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<level> = level")]
		public LanguageData<TextContent> levelUpText = new LanguageData<TextContent>(
			"<name> reached level <level>!");
		
		/// <summary>
		/// The text is used to display the combatant's name and new class level.
		/// </summary>
		[EditorHelp("Class Level Up Text", "The text is used to display the combatant's name and new class level.", "")]
		[EditorFoldout("Class Level Up Text", "The text is used to display the combatant's name and new class level.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nClass:\n<classname> = name, <classshortname> = short name, <classdescription> = description, <classicon> = icon, <classcustomcontent=KEY> = custom content 'KEY'\n<level> = level")]
		public LanguageData<TextContent> classLevelUpText = new LanguageData<TextContent>(
			"<name> reached class level <level>!");
		
		/// <summary>
		/// All status value changes will be listed.
		/// If disabled, only the defined status values will be listed.
		/// </summary>
		[EditorHelp("All Status Values", "All status value changes will be listed.\nIf disabled, only the defined status values will be listed.")]
		[EditorFoldout("Status Value Text", "The text is used to display status value changes.\nEvery status value is displayed in its own line.", "")]
		public bool allStatusValues = true;
		
		/// <summary>
		/// The text is used to display status value changes.
		/// Every status value is displayed in its own line.
		/// </summary>
		[EditorHelp("Status Value Text", "The text is used to display status value changes.\nEvery status value is displayed in its own line.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<value> = value change, <oldvalue> = old value, <newvalue> = new value\n<oldbase> = old base value, <newbase> = new base value\nCombatant:\n<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> statusValueText = new LanguageData<TextContent>(
			"<name> +<value>");
		
		/// <summary>
		/// The text used to display new abilities learned by the combatant.
		/// Every ability is displayed in its own line.
		/// </summary>
		[EditorHelp("Ability Learn Text", "The text used to display new abilities learned by the combatant.\nEvery ability is displayed in its own line.", "")]
		[EditorFoldout("Ability Learn Text", "The text used to display new abilities learned by the combatant.\nEvery ability is displayed in its own line.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Ability:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nCombatant:\n<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> abilityText = new LanguageData<TextContent>(
			"<name> learned!");
		
		/// <summary>
		/// The text used to display new abilities learned by the combatant's group.
		/// Every ability is displayed in its own line.
		/// </summary>
		[EditorHelp("Group Ability Learn Text", "The text used to display new abilities learned by the combatant's group.\nEvery ability is displayed in its own line.", "")]
		[EditorFoldout("Group Ability Learn Text", "The text used to display new abilities learned by the combatant's group.\nEvery ability is displayed in its own line.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Ability:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nCombatant:\n<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> groupAbilityText = new LanguageData<TextContent>(
			"<name> learned!");
		
		/// <summary>
		/// The text used to display new research trees learned by the combatant.
		/// Every research tree is displayed in its own line.
		/// </summary>
		[EditorHelp("Research Tree Learn Text", "The text used to display new research trees learned by the combatant.\nEvery research tree is displayed in its own line.", "")]
		[EditorFoldout("Research Tree Learn Text", "The text used to display new research trees learned by the combatant.\nEvery research tree is displayed in its own line.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Research Tree:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nCombatant:\n<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY'")]
		public LanguageData<TextContent> researchTreeText = new LanguageData<TextContent>(
			"<name> learned!");
		
		/// <summary>
		/// Sets the data and resets the stored status values.
		/// </summary>
		/// <param name="data"></param>
		public override void SetData(DataObject data)
		{
			// The cached status value set is built from definedStatusValue, so it is dropped here
			// and rebuilt on the next lookup after new data is loaded.
			base.SetData(data);
			// Setting this to null forces IsStatusValueListed to rebuild the set lazily instead of
			// keeping entries from the previous data.
			listedStatusValues = null;
		}
		
		/// <summary>
		/// Gets the level up text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="levelText">The text used to display level and class level ups.</param>
		/// <param name="statusValueText">The text used to display status value changes.</param>
		/// <param name="abilityText">The text used to display ability learn informations.</param>
		/// <returns>Returns the level up content.</returns>
		public UIContent GetLevelText(Combatant combatant, string levelText,
			string statusValueText, string abilityText)
		{
			// The combatant's HUD content is fetched first, and the three placeholders are then
			// filled with texts the caller has already built.
			UIContent content = levelContent.GetContent(combatant);
			// These placeholders are replaced before the combatant content, so combatant tags
			// inside the inserted texts are also resolved by the final call.
			content.Replace("<levelup>", levelText);
			content.Replace("<status>", statusValueText);
			content.Replace("<ability>", abilityText);
			// Combatant tags are replaced last, which covers tags written in levelContent itself
			// as well as those carried in by the inserted texts.
			content.ReplaceContent(combatant);
			return content;
		}
		
		/// <summary>
		/// Gets the level up separator text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <returns>Returns the level up separator text.</returns>
		public string GetLevelUpSeparatorText(Combatant combatant)
		{
			// The current language's text is cast to UIText so that placeholders can be replaced
			// on it.
			UIText text = this.levelUpSeparator.Current;
			// The cast to IContent picks the generic content overload, so only the plain combatant
			// tags listed in the editor label are replaced.
			text.ReplaceContent((IContent)combatant);
			return text.Text;
		}
		
		/// <summary>
		/// Gets the level up text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="level">The new level.</param>
		/// <returns>Returns the level up text.</returns>
		public string GetLevelUpText(Combatant combatant, int level)
		{
			// The text comes from the current language of the LanguageData.
			UIText text = this.levelUpText.Current;
			// Combatant tags go first, then <level> is filled with the level formatted by the
			// combatant's own settings.
			text.ReplaceContent(combatant);
			// The level is formatted through combatant.Setting, so the display format can differ
			// between combatants.
			text.Replace("<level>", combatant.Setting.FormatLevel(level));
			return text.Text;
		}
		
		/// <summary>
		/// Gets the class level up text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The new class level.</param>
		/// <returns>Returns the class level up text.</returns>
		public string GetClassLevelUpText(Combatant combatant, Class useClass, int level)
		{
			// The combatant tags and the class tags are replaced separately, and the class tags
			// use their own prefixed names.
			UIText text = this.classLevelUpText.Current;
			text.ReplaceContent(combatant);
			// The class is only given name, short name, description, icon and custom content tags;
			// the empty strings leave the type tags out.
			text.ReplaceContent(useClass, "<classname>", "<classshortname>",
				"<classdescription>", "<classicon>", "<classcustomcontent=",
				"", "", "", "", "");
			// The class level is formatted by the combatant's settings, which may format it
			// differently from the normal level.
			text.Replace("<level>", combatant.Setting.FormatClassLevel(level));
			return text.Text;
		}
		
		/// <summary>
		/// Gets the status value text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="status">The <see cref="StatusValueSetting">StatusValueSetting</see>.</param>
		/// <param name="change">The status value change.</param>
		/// <param name="oldValue">The old status value.</param>
		/// <param name="newValue">The new status value.</param>
		/// <param name="oldBaseValue">The old base status value.</param>
		/// <param name="newBaseValue">The new base status value.</param>
		/// <returns>Returns the status value text if the status value is listed, else an empty string.</returns>
		public string GetStatusValueText(Combatant combatant, StatusValueSetting status,
			int change, int oldValue, int newValue, int oldBaseValue, int newBaseValue)
		{
			// A status value that is not listed returns an empty string, so callers can skip it
			// when joining lines.
			if (this.IsStatusValueListed(status))
			{
				// Status tags use the plain names such as <name>, so the combatant has to use the
				// prefixed <combatant...> tags.
				UIText text = this.statusValueText.Current;
				text.ReplaceContent(status);
				// Every number goes through the status value's own FormatValue, so the value
				// change and the old and new values all share that status value's format.
				text.Replace("<value>", status.FormatValue(change));
				text.Replace("<oldvalue>", status.FormatValue(oldValue));
				text.Replace("<newvalue>", status.FormatValue(newValue));
				text.Replace("<oldbase>", status.FormatValue(oldBaseValue));
				text.Replace("<newbase>", status.FormatValue(newBaseValue));
				// The combatant is given prefixed tags here so they do not clash with the status
				// value's <name> and related tags.
				text.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>",
					"<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
					"<combatanttypename>", "<combatanttypeshortname>",
					"<combatanttypedescription>", "<combatanttypeicon>",
					"<combatanttypecustomcontent=");
				return text.Text;
			}
			return "";
		}
		
		/// <summary>
		/// Gets if a status value is listed.
		/// </summary>
		/// <param name="status">The <see cref="StatusValueSetting">StatusValueSetting</see>.</param>
		/// <returns>Returns if the status value is listed.</returns>
		public bool IsStatusValueListed(StatusValueSetting status)
		{
			// With allStatusValues on, the defined list is ignored and every status value that is
			// not hidden is listed.
			if (this.allStatusValues == true)
			{
				return !status.hidden;
			}
			// The set is built only once per data load; SetData resets it to null.
			if (this.listedStatusValues == null)
			{
				this.listedStatusValues = new HashSet<StatusValueSetting>();
				// Empty selections are skipped, so a slot with no asset does not add a null entry.
				for (int i = 0; i < this.definedStatusValue.Length; i++)
				{
					if (this.definedStatusValue[i].StoredAsset != null)
					{
						// Duplicate selections collapse because the collection is a HashSet.
						this.listedStatusValues.Add(this.definedStatusValue[i].StoredAsset.Settings);
					}
				}
			}
			// Hidden status values can still be listed in this mode if they are in the defined
			// list.
			return this.listedStatusValues.Contains(status);
		}
		
		/// <summary>
		/// Gets the ability text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="ability">The learned ability.</param>
		/// <returns>Returns the ability text if the ability is not hidden, else an empty string.</returns>
		public string GetAbilityText(Combatant combatant, AbilityShortcut ability)
		{
			// Hidden abilities give an empty string, so they never show up in the level up text.
			if (ability.IsHidden == true)
			{
				return "";
			}
			UIText text = this.abilityText.Current;
			// The ability fills the plain tags and the combatant fills the <combatant...> prefixed
			// tags, so the two never overlap.
			text.ReplaceContent(ability);
			text.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>",
				"<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
				"<combatanttypename>", "<combatanttypeshortname>",
				"<combatanttypedescription>", "<combatanttypeicon>",
				"<combatanttypecustomcontent=");
			return text.Text;
		}
		
		/// <summary>
		/// Gets the group ability text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="ability">The learned ability.</param>
		/// <returns>Returns the ability text if the ability is not hidden, else an empty string.</returns>
		public string GetGroupAbilityText(Combatant combatant, AbilityShortcut ability)
		{
			// This uses the same hidden rule as GetAbilityText but draws on the group ability
			// text.
			if (ability.IsHidden == true)
			{
				return "";
			}
			// This text is kept separate so that abilities learned by the group can be worded
			// differently from personal ones.
			UIText text = this.groupAbilityText.Current;
			text.ReplaceContent(ability);
			text.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>",
				"<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
				"<combatanttypename>", "<combatanttypeshortname>",
				"<combatanttypedescription>", "<combatanttypeicon>",
				"<combatanttypecustomcontent=");
			return text.Text;
		}
		
		/// <summary>
		/// Gets the reasearch tree text.
		/// </summary>
		/// <param name="combatant">The combatant used as UI content.</param>
		/// <param name="tree">The learned research tree.</param>
		/// <returns>Returns the reasearch tree text.</returns>
		public string GetResearchTreeText(Combatant combatant, ResearchTreeSetting tree)
		{
			// Research trees have no hidden check, so every tree passed in produces text.
			UIText text = this.researchTreeText.Current;
			// The tree fills the plain tags, and the combatant fills the prefixed tags.
			text.ReplaceContent(tree);
			text.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>",
				"<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
				"<combatanttypename>", "<combatanttypeshortname>",
				"<combatanttypedescription>", "<combatanttypeicon>",
				"<combatanttypecustomcontent=");
			return text.Text;
		}
	}
}
