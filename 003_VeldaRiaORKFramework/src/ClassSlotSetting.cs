using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	//--------------------
	// class slot setting
	//--------------------
	/// <summary>
	/// A class slot to add/equip classes.
	/// </summary>
	[TextCode(typeof(ClassSlotAsset), "Class Slot", "<classslot.",
		new string[]{ "<classslot.name=", "<classslot.shortname=", "<classslot.description=", "<classslot.icon=", "<classslot.custom guid=\"" },
		new string[]{ "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	[EditorLanguageExport("ClassSlot")]
	public class ClassSlotSetting : BaseLanguageData
	{
		//			base settings
		/// <summary>
		/// Hide the class slot in listings.
		/// </summary>
		[EditorHelp("Hidden", "This class slot is hidden from the player.\nIt won't be displayed in any listing (e.g. in menus), only if printed directly using text codes.", "")]
		[EditorFoldout("Base Settings", "The base settings of the class slot.", "")]
		public bool hidden = false;
		
		/// <summary>
		/// Classes equipped on this class slot can be unequipped.
		/// </summary>
		[EditorHelp("Allow Unequip", "Classes equipped on this class slot can be unequipped.\nIf disabled, you can only change the class but not unequip it (i.e. the class slot can't be empty once it was equipped with something).", "")]
		[EditorEndFoldout()]
		public bool allowUnequip = true;

		//			equipped class contributions
		/// <summary>
		/// Use the class ability of the class.
		/// </summary>
		[EditorHelp("Use Class Ability", "Use the class ability of the class equipped on this class slot.", "")]
		[EditorFoldout("Equipped Class Contribution", "Define which parts of a class equipped on this class slot contribute to the combatant.\nE.g. use the class's equipment but not the status bonuses.")]
		public bool useClassAbility = true;
		/// <summary>
		/// Use the equipment of the class along with other equipment.
		/// </summary>
		[EditorHelp("Use Equipment", "Use the equipment of the class equipped on this class slot.", "")]
		public bool useEquipment = true;
		/// <summary>
		/// Use the attack modifiers of the class.
		/// </summary>
		[EditorHelp("Use Attack Modifiers", "Use the attack modifier start values of the class equipped on this class slot.\nAn attack modifier start value is only used if no other is found before this slot's class (from combatant, single class or class slots before this slot).", "")]
		[EditorSeparator()]
		public bool useAttackModifiers = true;
		/// <summary>
		/// Use the defence modifiers of the class.
		/// </summary>
		[EditorHelp("Use Defence Modifiers", "Use the defence modifiers start values of the class equipped on this class slot.\nA defence modifier start value is only used if no other is found before this slot's class (from combatant, single class or class slots before this slot).", "")]
		public bool useDefenceModifiers = true;
		/// <summary>
		/// Use the battle menu of the class.
		/// </summary>
		[EditorHelp("Use Battle Menu", "Use the battle menu of the class equipped on this class slot.\nThe battle menu is only used if no other battle menu before it (from combatant, single class or class slots before this slot) is found.", "")]
		[EditorSeparator()]
		public bool useBattleMenu = true;
		/// <summary>
		/// Use the control maps of the class.
		/// </summary>
		[EditorHelp("Use Control Maps", "Use the control maps of the class equipped on this class slot.", "")]
		public bool useControlMaps = true;
		/// <summary>
		/// Use the shortcuts of the class.
		/// </summary>
		[EditorHelp("Use Shortcuts", "Use the shortcuts of the class equipped on this class slot.\nThe shortcuts are only used if no other class shortcuts are found before (from combatant, single class or class slots before this slot).", "")]
		public bool useShortcuts = true;

		/// <summary>
		/// Use the status bonuses of the class.
		/// </summary>
		[EditorHelp("Use Status Bonuses", "Use the status bonuses of the class equipped on this class slot.", "")]
		[EditorFoldout("Status Bonuses", "Define if the status bonuses of the equipped class will be used.\nYou can also impact how much of status value bonuses by using a factor.")]
		public bool useStatusBonuses = true;
		/// <summary>
		/// Use the status bonus factor settings to impact the value bonuses.
		/// Only used if useStatusBonuses is true.
		/// </summary>
		[EditorHelp("Use Status Value Factor", "Multiply the status value bonuses of the class by a defined factor.\nE.g. use a factor of 1 to use the actual values, 0.5 to only use half or 2 to use double values.\nThe factors are only used for value bonuses, not percent bonuses.")]
		[EditorSeparator()]
		[EditorCondition("useStatusBonuses", true)]
		public bool useStatusBonusFactor = false;
		/// <summary>
		/// The status bonus factor settings.
		/// </summary>
		[EditorEndFoldout(), EditorCondition("useStatusBonusFactor", true), EditorEndCondition(2)]
		[EditorAutoInit()]
		public StatusValueFactorSettings statusBonusFactor;
		
		/// <summary>
		/// Use the status development of the class.
		/// </summary>
		[EditorHelp("Use Status Development", "Use the status development of the class equipped on this class slot.", "")]
		[EditorFoldout("Status Development", "Define if the status development of the equipped class will be used.\nYou can also impact how much of the status development is used, e.g. by using a factor or level limit.")]
		public bool useStatusDevelopment = true;
		/// <summary>
		/// The class will receive experience while being used.
		/// </summary>
		[EditorHelp("Receive Experience", "The class will receive experience while equipped on this class slot.\nExperience can be received even when not using the equipped class's status development.")]
		public bool receiveExperience = true;
		/// <summary>
		/// Use the status development class level limit.
		/// </summary>
		[EditorHelp("Limit Class Level", "Limit the status development level that'll be used.\nE.g. only use status development changes up to class level 10.")]
		[EditorSeparator()]
		[EditorCondition("useStatusDevelopment", true)]
		public bool useStatusDevelopmentClassLevelLimit = false;
		/// <summary>
		/// Use the status development factor.
		/// </summary>
		[EditorHelp("Use Status Value Factor", "Multiply the status development values of the class by a defined factor.\nE.g. use a factor of 1 to use the actual values, 0.5 to only use half or 2 to use double values.")]
		[EditorSeparator()]
		public bool useStatusDevelopmentFactor = false;
		/// <summary>
		/// Status development class level limit settings.
		/// Only used if useStatusDevelopmentClassLevelLimit is true.
		/// </summary>
		[EditorHelp("Class Level Limit", "Define the maximum class level that'll be used.\nThe minimum level is 1.\nThe class is available as (local) selected data with the key 'action' when using a formula.", "")]
		[EditorCondition("useStatusDevelopmentClassLevelLimit", true), EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<GameObjectSelection> statusDevelopmentClassLevelLimit;
		/// <summary>
		/// Status development factor settings.
		/// Only used if useStatusDevelopmentFactor is true.
		/// </summary>
		[EditorEndFoldout(), EditorCondition("useStatusDevelopmentFactor", true), EditorEndCondition(2)]
		[EditorAutoInit()]
		public StatusValueFactorSettings statusDevelopmentFactor;
		
		/// <summary>
		/// Use the ability development of the class.
		/// </summary>
		[EditorHelp("Use Ability Development", "Use the ability development of the class equipped on this class slot.\nThe abilities will be removed from the combatant when unequipping the class.", "")]
		[EditorFoldout("Ability Development", "Define if the ability development of the equipped class will be used.\nYou can also impact how much of the ability development is used, e.g. by using a level or class level limit.")]
		public bool useAbilityDevelopment = true;
		/// <summary>
		/// Use the ability development level limit.
		/// </summary>
		[EditorHelp("Limit Level", "Limit combatant level that'll be used for the ability development.\nE.g. only add abilities up to combatant level 10.")]
		[EditorSeparator()]
		[EditorCondition("useAbilityDevelopment", true)]
		public bool useAbilityDevelopmentLevelLimit = false;
		/// <summary>
		/// Ability development level limit settings.
		/// Only used if useAbilityDevelopmentLevelLimit is true.
		/// </summary>
		[EditorHelp("Level Limit", "Define the maximum combatant level that'll be used.\nThe minimum level is 1.\nThe class is available as (local) selected data with the key 'action' when using a formula.", "")]
		[EditorCondition("useAbilityDevelopmentLevelLimit", true), EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<GameObjectSelection> abilityDevelopmentLevelLimit;
		/// <summary>
		/// Use the ability development class level limit.
		/// </summary>
		[EditorHelp("Limit Class Level", "Limit class level that'll be used for the ability development.\nE.g. only add abilities up to class level 10.")]
		[EditorSeparator()]
		public bool useAbilityDevelopmentClassLevelLimit = false;
		/// <summary>
		/// Ability development class level limit settings.
		/// Only used if useAbilityDevelopmentClassLevelLimit is true.
		/// </summary>
		[EditorHelp("Class Level Limit", "Define the maximum class level that'll be used.\nThe minimum level is 1.\nThe class is available as (local) selected data with the key 'action' when using a formula.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("useAbilityDevelopmentClassLevelLimit", true), EditorEndCondition()]
		[EditorAutoInit()]
		public FloatValue<GameObjectSelection> abilityDevelopmentClassLevelLimit;
		
		/// <summary>
		/// The emptyContent will be used for display instead of the content.
		/// </summary>
		[EditorFoldout("UI Settings", "Define UI related settings for this class slot.", "", new string[]{"Empty Slot Content", "Define the content information that will be used when displaying an empty class slot.\nThis content information will be used instead of an equipped class's content information (e.g. in menu screens).", ""})]
		[EditorEndFoldout()]
		public LanguageContentInformation emptyContent = new LanguageContentInformation("Empty");
		/// <summary>
		/// The unavailableContent will be used for display instead of the content or emptyContent.
		/// </summary>
		[EditorFoldout("Unavailable Slot Content", "Define the content information that will be used to when displaying an unavailable class slot.\nThis content information will be used instead of the empty slot content or an equipped class's content information (e.g. in menu screens).")]
		[EditorEndFoldout()]
		public LanguageContentInformation unavailableContent = new LanguageContentInformation("Locked");

		
		//				notifications
		/// <summary>
		/// Use different notification settings for this class slot.
		/// </summary>
		[EditorHelp("Own Notifications", "This class overrides the default class notification settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override notifications or console texts for this class.", "", new string[]{"Notification Settings", "A class can override the default class notification settings (found in 'UI > Notifications').", ""}, initialState = false)]
		public bool ownNotifications = false;
		/// <summary>
		/// The class slot added notification.
		/// Only used if ownNotifications is true.
		/// </summary>
		[EditorFoldout("Class Slot Added", "This notification will be displayed when a class slot is added to a combatant.\nOnly used for player combatants.", ""), EditorEndFoldout(), EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<level> = level\nClass Slot:\n<slotname> = name, <slotshortname> = short name, <slotdescription> = description, <sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'\nFaction:\n<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit()]
		public ClassSlotNotification notificationSlotAdded;
		/// <summary>
		/// The class slot removed notification.
		/// Only used if ownNotification is true.
		/// </summary>
		[EditorEndFoldout(2), EditorFoldout("Class Slot Removed", "This notification will be displayed when a class slot is removed from a combatant.\nOnly used for player combatants.", ""), EditorLabel("Combatant:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<level> = level\nClass Slot:\n<slotname> = name, <slotshortname> = short name, <slotdescription> = description, <sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'\nFaction:\n<factiontext0> = faction text 0, <factiontext1> = faction text 1, ...")]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ClassSlotNotification notificationSlotRemoved;
		
		//				console
		/// <summary>
		/// The Console text while the class slot is added to a combatant.
		/// Only used if ownConsoleTexts is true.
		/// </summary>
		[EditorFoldout("Class Slot Added Text", "The text displayed for adding a class slot to a combatant.\nCan be overridden for each class individually.", "")]
		[EditorEndFoldout()]
		[EditorCondition("ownConsoleTexts", true)]
		[EditorAutoInit()]
		public ConsoleTextClassSlot consoleSlotAdded;
		/// <summary>
		/// The Console text while the class slot is removed from a combatant.
		/// Only used if ownConsoleTexts is true.
		/// </summary>
		[EditorEndFoldout(3)]
		[EditorFoldout("Class Slot Removed Text", "The text displayed for removing a class slot from a combatant.\nCan be overridden for each class individually.", "")]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextClassSlot consoleSlotRemoved;
		
		/// <summary>
		/// Use different console texts for this class slot.
		/// </summary>
		[EditorHelp("Own Console Texts", "This class overrides the default console class texts.", "")]
		[EditorFoldout("Console Texts", "A class can override the default console texts.", "")]
		public bool ownConsoleTexts = false;
		
		public ClassSlotSetting() : base()
		{
		}
		
		public ClassSlotSetting(string name) : base(name)
		{
		}
		
		// Returns the combatant level that ability development should use, or a capped level when
		// a limit is set.
		public virtual int GetAbilityDevelopmentLevel(Combatant combatant, ClassShortcut instance)
		{
			if (this.useAbilityDevelopment && this.useAbilityDevelopmentLevelLimit)
			{
				// The limit formula gets a call carrying the class's selected data only when it
				// needs one; otherwise the combatant's own call is used. The float result is
				// truncated, so a value of 10.7 gives level 10.
				int limit = (int)this.abilityDevelopmentLevelLimit.GetValue(this.abilityDevelopmentLevelLimit.NeedsCall ? new DataCall(combatant, null, instance.GetSelectedData()) : combatant.Call);
				if (limit < 1)
				{
					limit = 1;
				}
				return limit < combatant.Status.Level ? limit : combatant.Status.Level;
			}
			else
			{
				// Without an active limit the real combatant level is used.
				return combatant.Status.Level;
			}
		}
		
		// Returns the class level that ability development should use, capped by the configured
		// limit when one is set.
		public virtual int GetAbilityDevelopmentClassLevel(Combatant combatant, ClassShortcut instance)
		{
			if (this.useAbilityDevelopment && this.useAbilityDevelopmentClassLevelLimit)
			{
				// Truncated like the level limit, so 3.9 becomes class level 3.
				int limit = (int)this.abilityDevelopmentClassLevelLimit.GetValue(this.abilityDevelopmentClassLevelLimit.NeedsCall ? new DataCall(combatant, null, instance.GetSelectedData()) : combatant.Call);
				return limit < instance.Level ? limit : instance.Level;
			}
			else
			{
				// Falls back to the instance's current class level.
				return instance.Level;
			}
		}
	}
}
