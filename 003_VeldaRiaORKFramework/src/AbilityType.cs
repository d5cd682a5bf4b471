/*
 * Defines an ability type: the damage type and item types its abilities use, plus optional
 * overrides for use range, target selections, shortcut UI, number format, battle info,
 * notifications and console texts. Most overrides pair a bool flag with a settings field that
 * EditorCondition gates on that flag. Item type queries first resolve the primary selection
 * through the ItemType property and then walk the secondary selections. SetData turns a
 * 'battleInfoText' entry into a one-entry actionInfo array after the base load. HasSubTypes scans
 * every ability type in ORK.AbilityTypes for one whose parent is this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The two string arrays run in parallel: each of the five text code prefixes pairs with the
	/// label at the same index, and the last prefix opens a quoted guid.
	/// </summary>
	[TextCode(typeof(AbilityTypeAsset), "Ability Type", "<abilitytype.", new string[]{"<abilitytype.name=", "<abilitytype.shortname=", "<abilitytype.description=", "<abilitytype.icon=", "<abilitytype.custom guid=\""}, new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"})]
	[EditorLanguageExport("AbilityType")]
	public class AbilityType : BaseSubTypeData<AbilityTypeAsset, AbilityType>
	{
		[EditorHelp("Damage Type", "Select the damage type for all abilities of this ability type.\nThe damage type defines the animation types that are used for damage, critical damage and evasion.\nEach ability can individually override their ability type's damage type.", "")]
		[EditorFoldout("Ability Type Settings", "Additional settings for this ability type.", "")]
		public AssetSelection<DamageTypeAsset> damageType = new AssetSelection<DamageTypeAsset>();

		// This is the primary item type. It is read through the ItemType property and is checked
		// before the secondary types in IsItemType and GetItemType, so it is listed first.
		[EditorHelp("Item Type", "Select the primary item type of this ability type.\nThe item type is used when listing abilities in shops.\nThis is the item type the abilities will belong to.\nAdd secondary item types to list the abilities under multiple item types in shops or other type checks.", "")]
		[EditorSeparator]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		// Starts as an empty array, so the loops in IsItemType and GetItemType run zero times
		// instead of failing on null. Entries whose StoredAsset is null are skipped in those
		// loops.
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\nSecondary item types are used to list abilities under multiple item types in shops or other type checks.", "")]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.\nSecondary item types are used to list abilities under multiple item types in shops or other type checks.", "", "Remove", "Removes the secondary item type.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Secondary Item Type", "Select the item type that will be used as a secondary item type.\nSecondary item types are used to list abilities under multiple item types in shops or other type checks.", ""})]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[]{};


		// Unlike most overrides below, this has no enabling flag and is created by its field
		// initializer.
		[EditorFoldout("Use Range Setting", "An ability type can override the default use range for all abilities using it as their primary ability type.\nThe use range determines the maximum distance between user and target to allow using an ability. The range can be defined for each battle system type.\nAbilities can override the ability type's use range (and the default use range).", "")]
		[EditorEndFoldout]
		public TargetUseRangeSettings useRange = new TargetUseRangeSettings();

		// Each 'own' flag from here on gates the field after it through EditorCondition. Those
		// gated fields have no initializer and are not assigned by the constructors in this class.
		[EditorHelp("Own Target Selectiosn", "This ability type overrides the default target selections for all abilities using it as their primary ability type.\nOnly defined target selections will override the default target selections (found in 'Battles > Target Settings').")]
		[EditorFoldout("Default Target Selections", "An ability type can override the default target selections for all abilities using it as their primary ability type.\nThe default target selections are defined in 'Battles > Target Settings'.")]
		public bool ownTargetSelections = false;
		[EditorLabel("Only defined target selections will be used - select 'None' to keep the default target selection ('Battles > Target Settings').")]
		[EditorSeparator]
		[EditorEndFoldout(2)]
		[EditorCondition("ownTargetSelections", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DefaultTargetSelections defaultTargetSelections;



		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for abilities of this ability type.")]
		[EditorFoldout("UI Settings", "Define UI related settings for abilities of this ability type.", "", new string[]{"Custom Shortcut UI", "Optionally override the default shortcut UI setup for abilities of this ability type.", ""})]
		public bool ownShortcutUI = false;
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		
		// levelFormat is the only format gated by this flag, and its attribute closes two foldout
		// levels.
		[EditorHelp("Own Number Format", "This ability type overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this ability.", "", new string[]{"Number Format", "This ability can optionally override the default number format defined in  'UI > Text Display Settings'.", ""}, initialState = false)]
		public bool ownNumberFormat = false;
		[EditorFoldout("Level Format", "The format used to display the level of abilities this ability type.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat levelFormat;
		
		[EditorHelp("Own Battle Info", "Override the info text defined in 'Battle System > Battle Texts'.\nThis overrides the attack, ability and counter info texts (depending on where the abilities are used).", "")]
		[EditorFoldout("Battle Info Text", "This ability type can optionally override the info text defined in 'Battle System > Battle Texts'.\nThis overrides the attack, ability and counter info texts (depending on where the abilities are used).", "")]
		public bool ownBattleInfoText = false;
		// Besides being set in the editor, this array can be replaced by SetData with a single
		// entry built from a 'battleInfoText' entry.
		[EditorEndFoldout]
		[EditorLabel("User Content:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\nAction Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nTarget:\n<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorCondition("ownBattleInfoText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("AbilityInfo")]
		[EditorArray("Add Action Info", "Add action info settings.", "", "Remove", "Remove this action info settings.", "", isCopy = true, isMove = true, 
			foldout = true, foldoutText = new string[]{"Action Info Notification", "Define the action info notification that will be displayed and for which group they're used.", ""})]
		public AlliedStateSettings<ActionInfo>[] actionInfo;
		
		[EditorHelp("Own Notifications", "This ability type overrides the default ability notifications.", "")]
		[EditorFoldout("Notification Settings", "Abilities can override the default ability notifications.", "")]
		public bool ownNotifications = false;
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AbilityNotificationSettings notifications;

		
		// Nine console text overrides follow, each a flag with a gated text field. The four action
		// texts share ConsoleTextActionPreview. The forgetting texts reuse the learning text
		// types. The level up text closes four foldout levels.
		[EditorHelp("Own Add Action Text", "This ability type overrides the default console add action text.", "")]
		[EditorFoldout("Console Texts", "An ability type can override the default console texts.", "")]
		public bool ownConsoleAddAction = false;
		[EditorFoldout("Add Action Text", "The text displayed for adding an ability action.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAddAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAddAction;

		[EditorHelp("Own Perform Action Text", "This ability type overrides the default console perform action text.", "")]
		[EditorSeparator]
		public bool ownConsoleAction = false;
		[EditorFoldout("Perform Action Text", "The text displayed for using an ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAction;

		[EditorHelp("Own Cast Text", "This ability type overrides the default console cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCast = false;
		[EditorFoldout("Cast Ability Text", "The text displayed for casting an ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCast", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCast;
		
		[EditorHelp("Own Cancel Cast Text", "This ability type overrides the default console cancel cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCastCancel = false;
		[EditorFoldout("Cancel Cast Text", "The text displayed for canceling casting an ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCastCancel", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCastCancel;
		
		[EditorHelp("Own Learning Text", "This ability type overrides the default console learning text.", "")]
		[EditorSeparator]
		public bool ownConsoleLearning = false;
		[EditorFoldout("Learning Text", "The text displayed for learning an ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLearning consoleLearning;
		
		[EditorHelp("Own Group Learning Text", "This ability type overrides the default console group learning text.", "")]
		[EditorSeparator]
		public bool ownConsoleGroupLearning = false;
		[EditorFoldout("Group Learning Text", "The text displayed for learning an ability to a group.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleGroupLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextGroupLearning consoleGroupLearning;
		
		[EditorHelp("Own Forgetting Text", "This ability type overrides the default console forgetting text.", "")]
		[EditorSeparator]
		public bool ownConsoleForgetting = false;
		[EditorFoldout("Forgetting Text", "The text displayed for forgetting an ability.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLearning consoleForgetting;
		
		[EditorHelp("Own Group Forgetting Text", "This ability type overrides the default console group forgetting text.", "")]
		[EditorSeparator]
		public bool ownConsoleGroupForgetting = false;
		[EditorFoldout("Group Forgetting Text", "The text displayed for forgetting an ability of a group.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleGroupForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextGroupLearning consoleGroupForgetting;
		
		[EditorHelp("Own Level Up Text", "This ability type overrides the default console level up text.", "")]
		[EditorSeparator]
		public bool ownConsoleLevelUp = false;
		[EditorFoldout("Level Up Text", "The text displayed for leveling up an ability.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleLevelUp", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLevelUp consoleLevelUp;



		// Neither constructor assigns any fields. The parameterless one relies on field
		// initializers, and the named one passes the name to the base type.
		public AbilityType()
		{

		}
		public AbilityType(string name) : base(name)
		{

		}

		// The conversion runs after base.SetData, so it replaces whatever actionInfo the base load
		// produced.
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Both the 'battleInfoText' sub-object and a true 'ownBattleInfoText' are needed.
			// Because own starts as false, it stays false unless Get writes true, and in that case
			// actionInfo keeps its loaded value.
			if (data.Contains<DataObject>("battleInfoText"))
			{
				bool own = false;
				data.Get("ownBattleInfoText", ref own);
				if (own)
				{
					AlliedStateSettings<ActionInfo> asettings = new AlliedStateSettings<ActionInfo>();
					// The old info fields sit in the "battleInfoText" sub-object, which is
					// handed to the new entry's settings.
					asettings.settings.SetData(data.GetFile("battleInfoText"));
					// The new array holds exactly this one entry; for example, three loaded
					// entries become one.
					this.actionInfo = new AlliedStateSettings<ActionInfo>[]{asettings};
				}
			}
		}

		// Returns null when no primary item type asset is stored, so callers must check the
		// result, as IsItemType and GetItemType do.
		public ItemType ItemType
		{
			get
			{
				return (this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings : null);
			}
		}

		// Returns true on the first match: the primary type is tried first, then each secondary
		// selection in array order. checkParent is passed unchanged to ItemType.IsType. For
		// example, with no primary and secondaries [empty, A], the empty slot is skipped and A
		// decides the result.
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			var itemType = this.ItemType;
			if (itemType != null && itemType.IsType(type, checkParent))
			{
				return true;
			}
			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null && this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		// Appends to the caller's list without clearing it. The primary type is added first, then
		// the secondary types in order, and any type already in the list is skipped, so repeats
		// are added once. For example, primary A with secondaries [A, B] on an empty list gives
		// [A, B].
		public virtual void GetItemType(List<ItemType> addToList)
		{
			var itemType = this.ItemType;
			if (itemType != null && !addToList.Contains(itemType))
			{
				addToList.Add(itemType);
			}
			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null && !addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}

		// A linear scan over all registered ability types that stops at the first whose ParentType
		// is this instance. The casts to object force a reference comparison, so an overloaded ==
		// cannot affect the result. With no registered types it returns false.
		public override bool HasSubTypes()
		{
			for (int i = 0; i < ORK.AbilityTypes.Count; i++)
			{
				var parentType = ORK.AbilityTypes.Get(i).ParentType;
				if ((object)parentType == (object)this)
				{
					return true;
				}
			}
			return false;
		}
	}
}
