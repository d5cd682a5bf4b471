/*
 * Holds the editor-configured data for one ability: its primary and secondary types, where it can
 * be used, how it levels up, UI and text overrides, and an array of per-level data. SetData loads
 * the saved values, converts an optional "battleInfoText" section into the action info list, and
 * then links each active level's data back to this ability. The level-aware content getters take a
 * 1-based level, prefer that level's override content, and replace "<level>" with the level text
 * from FormatLevel. Descriptions and custom content also fill in "<bonus>" and variable text codes
 * from the first level's settings, using a level-1 shortcut that is created once and cached. Type
 * checks combine the base class's primary-type check with every secondary type that has an asset
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability data that also defines ability level settings.
	/// </summary>
	[TextCode(typeof(AbilityAsset), "Ability", "<ability.", new string[]{
		"<ability.name=",
		"<ability.shortname=",
		"<ability.description=",
		"<ability.icon=",
		"<ability.custom guid=\"",
		"<ability.type.name=",
		"<ability.type.shortname=",
		"<ability.type.description=",
		"<ability.type.icon=",
		"<ability.type.custom guid=\""
	}, new string[]{
		"Name",
		"Short Name",
		"Description",
		"Icon",
		"Custom Content",
		"Type Name",
		"Type Short Name",
		"Type Description",
		"Type Icon",
		"Type Custom Content"
	})]
	[EditorLanguageExport("Ability")]
	public class Ability : BaseLanguageDataWithSubType<AbilityTypeAsset, AbilityType>, IContentCombatantInfo, IPortraitContent
	{
		#region Fields

		#region Ability Settings

		// Primary type selection; TypeAsset returns its stored asset, so the base class's type
		// checks and the type text codes follow this choice.
		[EditorHelp("Ability Type", "Select the primary type of the ability." +
			"\nThis is the ability type the ability will belong to and that's used for the ability's type text codes." +
			"\nAdd secondary ability types to list the ability under multiple ability types in menus or other type checks.", "")]
		[EditorFoldout("Ability Settings", "The base settings of this ability.\nThey are independent of the ability level, i.e. they are the same for all levels of an ability.")]
		public AssetSelection<AbilityTypeAsset> abilityType = new AssetSelection<AbilityTypeAsset>();
		
		// Entries whose stored asset is null are skipped by IsType, GetType and GetSecondaryType,
		// so an empty slot never matches or adds a type.
		[EditorHelp("Ability Type", "Select the ability type that'll be used as a secondary ability type." +
			"\nSecondary ability types are used to list abilities under multiple ability types in menus or other type checks.", "")]
		[EditorArray("Add Secondary Ability Type", "Adds a secondary ability type." +
			"\nSecondary ability types are used to list abilities under multiple ability types in menus or other type checks.",
			"", "Remove", "Removes the secondary ability type.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new[]{ "Secondary Ability Type", "Select the ability type that will be used as a secondary ability type." +
			"\nSecondary ability types are used to list abilities under multiple ability types in menus or other type checks.", "" })]
		public AssetSelection<AbilityTypeAsset>[] secondaryAbilityType = new AssetSelection<AbilityTypeAsset>[0];
		
		// Switch for the editor condition on damageType below; when false the damage type field is
		// hidden in the editor.
		[EditorHelp("Own Damage Type", "An ability can use it's own damage type and override the ability type's damage type.", "")]
		[EditorSeparator]
		public bool ownDamageType = false;

		// Only shown in the editor while ownDamageType is true.
		[EditorHelp("Damage Type", "Select the damage type of this ability.\nThe damage type defines the animation types that are used for damage, critical damage and evasion." +
			"\nOverride's the ability type's damage type.", "")]
		[EditorCondition("ownDamageType", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<DamageTypeAsset> damageType;
		
		[EditorHelp("Hidden", "This ability is hidden from the player." +
			"\nIt won't be displayed in 'Ability' menu screen parts and battle menus.", "")]
		public bool hidden = false;
		
		// IsUseable compares requests against this value, and None marks the ability as passive,
		// which also makes SetLevelParents skip linking the active level data.
		[EditorHelp("Useable In", "Select where this ability can be used:" +
			"\n- Field: Useable in the field (i.e. not in battles)." +
			"\n- Battle: Useable in battles (i.e. not in the field)." +
			"\n- Both: Useable in battles and in the field." +
			"\n- None: The ability is passive and can't be used. Passive abilities can give bonuses to status values, attack/defence modifiers and chances and grant auto status effects and status effect immunities.", "")]
		[EditorSeparator]
		public UseableIn useableIn = UseableIn.Both;

		// Only shown in the editor when useableIn is None, i.e. for passive abilities.
		[EditorHelp("Passive State Type", "Select when the passive ability is enabled:" +
			"\n- Always Enabled: The ability is starts enabled and can't be turned on/off." +
			"\n- Start Enabled: The ability starts enabled and can be turned on/off." +
			"\n- Start Disabled: The ability starts disabled and can be turned on/off.")]
		[EditorCondition("useableIn", UseableIn.None)]
		public PassiveAbilityStateType passiveStateType = PassiveAbilityStateType.AlwaysEnabled;
		
		// The else branch of the useableIn condition, so the priority settings only appear for
		// abilities that can be used.
		[EditorHelp("Is Priority Action", "This ability is a priority action and will be used before other actions.\nThis doesn't affect already performing actions.\nMultiple priority actions will be ordered by their priority action value.")]
		[EditorElseCondition]
		public bool isPriorityAction = false;
		
		// Only shown while isPriorityAction is true.
		[EditorHelp("Priority Action Value", "Define the value of this priority action." +
			"\nHigher values will be used before lower values." +
			"\nCertain actions (e.g. death, defend, escape) can be either highest priority automatically.")]
		[EditorIndent]
		[EditorCondition("isPriorityAction", true)]
		[EditorEndCondition]
		public int priorityActionValue = 0;
		
		// Level change is off by default, so such an ability always uses its highest learned
		// level.
		[EditorHelp("Allow Level Change", "The use level of this ability can be changed by using the level change keys." +
			"\nIf disabled, the level can't be changed, resulting in the ability always using it's highest learned level.", "")]
		[EditorDefaultValue(false)]
		public bool allowLvlChange = false;
		
		[EditorHelp("Dead User Calculation", "Action calculation is allowed if the user is dead." +
			"\nE.g. if the user fired a projectile (with a 'Damage Dealer' component), the projectile can still do damage if the user died before it can hit something.", "")]
		public bool allowDeadUser = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Menu Target Selection")]
		[EditorEndCondition]
		public MenuTargetSelection menuTargetSelection = new MenuTargetSelection();
		
		// IsLevelUpAuto and IsLevelUpSpend also require an experience asset in exp, so Auto or
		// Spend without one reports false from both.
		[EditorHelp("Level Up Type", "Select how this ability will level up:" +
			"\n- None: No level up." +
			"\n- Auto: Automatically level up when the combatant receives experience points. When the ability is used as a group ability, the battle group leader is used for auto level up." +
			"\n- Spend: Level up when the player spends experience points on it." +
			"\n- Uses: Automatically level up when used (only for active abilities).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Level Up Settings")]
		public LevelUpType lvlType = LevelUpType.None;
		
		// Shown only for Auto or Spend, and only status values of the Experience type can be
		// picked; FormatLevelPoints uses this asset's formatting in the same two cases.
		[EditorHelp("Experience", "Select the EXPERIENCE type status value used to level up this ability.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		[EditorCondition("lvlType", LevelUpType.Auto)]
		[EditorCondition("lvlType", LevelUpType.Spend)]
		[EditorEndCondition]
		public AssetSelection<StatusValueAsset> exp = new AssetSelection<StatusValueAsset>();
	
		// Searched by GetCustomSchematic through each entry's callKey.
		[EditorFoldout("Custom Schematics", "Custom schematics can be used on an instance of this ability in other schematics using a 'Custom Selected Data Schematic' node.\nThe ability is available as (local) selected data via the key 'action'.")]
		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "", "Remove", "Removes the custom schematic.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new[] { "Custom Schematic", "Define the schematic asset that will be performed when using a 'Custom Selected Data Schematic' node with a matching key on an instance of this ability.\nThe ability is available as (local) selected data via the key 'action'.", "" })]
		[EditorEndFoldout(2)]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];

		#endregion

		#region UI Settings
		
		// Switch for the shortcutUI override below.
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this ability.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this ability.", "", new[] { "Custom Shortcut UI", "Optionally override the default shortcut UI setup for this ability.", "" })]
		public bool ownShortcutUI = false;

		// Only shown while ownShortcutUI is true.
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;
		
		// Ability-wide portraits; GetPortrait uses them directly or as the fallback when a level
		// has no matching portrait of its own.
		[EditorFoldout("Portraits", "The ability can display a portrait in menus when it's selected.")]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new[] { "Portrait", "Define the portrait that will be used.", "" })]
		[EditorEndFoldout]
		public PortraitWithType[] portrait = new PortraitWithType[0];
		#endregion

		#region Information Overrides

		// When true, FormatLevel uses levelFormat ahead of the type's and the global level format.
		[EditorHelp("Own Number Format", "This ability overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this ability.", "", new string[] { "Number Format", "This ability can optionally override the default number format defined in  'UI > Text Display Settings'.", "" }, initialState = false)]
		public bool ownNumberFormat = false;

		// Read by FormatLevel only while ownNumberFormat is true.
		[EditorFoldout("Level Format", "The format used to display the level of this ability.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat levelFormat;

		// Switch for the timeFormat override below.
		[EditorHelp("Own Time Formatting", "Override the default time formatting settings ('UI > Text Display Settings')." +
			"\nUsed to display the reuse time of the ability.", "")]
		[EditorFoldout("Time Formatting", "Used to display the reuse time of the ability.")]
		public bool ownTimeFormat = false;

		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownTimeFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimeFormatSettings timeFormat;

		// SetData reads this flag again to decide whether a "battleInfoText" section is turned
		// into actionInfo.
		[EditorHelp("Own Battle Info", "Override the info text defined in 'Battle System > Battle Texts'." +
			"\nThis overrides the attack, ability and counter info texts (depending on where the ability is used).", "")]
		[EditorFoldout("Battle Info Text", "This ability can optionally override the info text defined in 'Battle System > Battle Texts'." +
			"\nThis overrides the attack, ability and counter info texts (depending on where the ability is used).")]
		public bool ownBattleInfoText = false;
		
		// One entry per allied-state group; SetData can replace the whole array with a single
		// entry built from a "battleInfoText" section.
		[EditorEndFoldout]
		[EditorLabel("User Content:"
			+ "\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'"
			+ "\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'"
			+ "\nAction Content:"
			+ "\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'"
			+ "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"
			+ "\nTarget:"
			+ "\n<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'"
			+ "\n<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'"
			+ "\n<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorCondition("ownBattleInfoText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("AbilityInfo")]
		[EditorArray("Add Action Info", "Add action info settings.", "", "Remove", "Remove this action info settings.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new[] { "Action Info Notification", "Define the action info notification that will be displayed and for which group they're used.", "" })]
		public AlliedStateSettings<UI.ActionInfo>[] actionInfo;

		// Switch for the notifications override below.
		[EditorHelp("Own Notifications", "This ability overrides the default ability notifications.", "")]
		[EditorFoldout("Notification Settings", "Abilities can override the default ability notifications.", "")]
		public bool ownNotifications = false;

		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AbilityNotificationSettings notifications;
		
		// Each console text below follows the same pattern: a bool switch and a text setting that
		// is only shown in the editor while its switch is true.
		[EditorHelp("Own Add Action Text", "This ability overrides the default console add action text.", "")]
		[EditorFoldout("Console Texts", "An ability can override the default console texts.", "")]
		public bool ownConsoleAddAction = false;

		[EditorFoldout("Add Action Text", "The text displayed for adding this ability action.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAddAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAddAction;

		[EditorHelp("Own Perform Action Text", "This ability overrides the default console perform action text.", "")]
		[EditorSeparator]
		public bool ownConsoleAction = false;

		[EditorFoldout("Perform Action Text", "The text displayed for using this ability.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAction;

		[EditorHelp("Own Cast Text", "This ability overrides the default console cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCast = false;

		[EditorFoldout("Cast Ability Text", "The text displayed for casting this ability.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCast", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCast;

		[EditorHelp("Own Cancel Cast Text", "This ability overrides the default console cancel cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCastCancel = false;
		
		[EditorFoldout("Cancel Cast Text", "The text displayed for canceling casting this ability.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCastCancel", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCastCancel;

		[EditorHelp("Own Learning Text", "This ability overrides the default console learning text.", "")]
		[EditorSeparator]
		public bool ownConsoleLearning = false;

		[EditorFoldout("Learning Text", "The text displayed for learning this ability.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLearning consoleLearning;

		[EditorHelp("Own Group Learning Text", "This ability overrides the default console group learning text.", "")]
		[EditorSeparator]
		public bool ownConsoleGroupLearning = false;

		[EditorFoldout("Group Learning Text", "The text displayed for learning this ability to a group.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleGroupLearning", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextGroupLearning consoleGroupLearning;

		[EditorHelp("Own Forgetting Text", "This ability overrides the default console forgetting text.", "")]
		[EditorSeparator]
		public bool ownConsoleForgetting = false;

		[EditorFoldout("Forgetting Text", "The text displayed for forgetting this ability.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLearning consoleForgetting;

		[EditorHelp("Own Group Forgetting Text", "This ability overrides the default console group forgetting text.", "")]
		[EditorSeparator]
		public bool ownConsoleGroupForgetting = false;

		[EditorFoldout("Group Forgetting Text", "The text displayed for forgetting this ability of a group.")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleGroupForgetting", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextGroupLearning consoleGroupForgetting;

		[EditorHelp("Own Level Up Text", "This ability overrides the default console level up text.", "")]
		[EditorSeparator]
		public bool ownConsoleLevelUp = false;

		[EditorFoldout("Level Up Text", "The text displayed for leveling up this ability.")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleLevelUp", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLevelUp consoleLevelUp;
		#endregion

		// Per-level data; index 0 is level 1, as the level getters read level[lvl - 1]. It starts
		// with one entry, and the description and custom content replacements always read entry 0.
		[EditorHide]
		public AbilityLevel[] level = new[] { new AbilityLevel() };

		// Created on first need as a level-1 shortcut in AbilityState.None and kept for later
		// calls; it supplies the variables for text replacement and the info text.
		private AbilityShortcut dummyShortcut;
		#endregion

		#region ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public Ability()
		{

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">The name of this data.</param>
		public Ability(string name)
			: base(name)
		{

		}
		#endregion

		#region Methods

		/// <summary>
		/// Sets the data of this instance.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
			// Base data is loaded first, so the level array and the flags are in place before the
			// steps below use them.
			base.SetData(data);

			// Only runs when the data holds a "battleInfoText" section; otherwise actionInfo stays
			// as the base load set it.
			if(data.Contains<DataObject>("battleInfoText"))
			{
				bool own = false;
				// own stays false if the key is absent, so the section alone doesn't change
				// actionInfo.
				data.Get("ownBattleInfoText", ref own);
				if(own)
				{
					// The section is wrapped into a new single entry, and the array replaces any
					// actionInfo loaded before.
					AlliedStateSettings<UI.ActionInfo> ai = new AlliedStateSettings<UI.ActionInfo>();
					// Only the "battleInfoText" section is passed.
					ai.settings.SetData(data.GetFile("battleInfoText"));
					this.actionInfo = new[] { ai };
				}
			}

			// Runs last so the parents are set on the level array just loaded; without it the
			// active level data would not be linked to this ability.
			this.SetLevelParents();
		}

		/// <summary>
		/// Sets the level parents.
		/// </summary>
		protected virtual void SetLevelParents()
		{
			// Passive abilities skip the linking, and levels with a null active part are skipped
			// inside the loop.
			if (UseableIn.None != this.useableIn)
			{
				for (int i = 0; i < this.level.Length; ++i)
				{
					if (this.level[i].active != null)
					{
						this.level[i].active.SetParentAbility(this);
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating if the passive is useable in the given circumstance.
		/// </summary>
		/// <param name="useIn">Useable in.</param>
		/// <returns><c>True</c>, if useable, <c>false</c> otherwise.</returns>
		public bool IsUseable(UseableIn useIn)
		{

			// An exact match is always true, including None with None; otherwise neither side may
			// be None and one side must be Both. E.g. useableIn Field: Field is true, Both is
			// true, Battle is false; useableIn Both with Battle is true; useableIn None with Both
			// is false.
			return this.useableIn == useIn || UseableIn.None != this.useableIn && UseableIn.None != useIn &&
				(UseableIn.Both == useIn || UseableIn.Both == this.useableIn);
		}

		/// <summary>
		/// Gets the custom schematic.
		/// </summary>
		/// <returns>The custom schematic.</returns>
		/// <param name="callKey">Call key.</param>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			// Linear search in array order; the first entry whose callKey equals the key wins, and
			// an empty array or no match returns null.
			for (int i = 0; i < this.customSchematic.Length; ++i)
			{
				if (this.customSchematic[i].callKey == callKey)
				{
					return this.customSchematic[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the ability level.
		/// </summary>
		/// <param name="lvl">The level.</param>
		/// <returns>The ability level.</returns>
		public AbilityLevel GetLevel(int lvl)
		{
			// Index is 0-based here and only the upper end is clamped: with 3 levels, lvl 5 reads
			// level[2], while lvl 1 reads level[1].
			return this.level[Mathf.Min(lvl, this.level.Length - 1)];
		}

		/// <summary>
		/// Gets a value indicating if the ability has the level up type of none.
		/// </summary>
		/// <returns><c>True</c>, if level up type is none, <c>false</c> otherwise.</returns>
		public bool IsLevelUpNone()
		{
			// Unlike Auto and Spend, None and Uses don't depend on the exp selection.
			return this.lvlType == LevelUpType.None;
		}

		/// <summary>
		/// Gets a value indicating if the ability has the level up type of uses.
		/// </summary>
		/// <returns><c>True</c>, if level up type is uses, <c>false</c> otherwise.</returns>
		public bool IsLevelUpUses()
		{
			return LevelUpType.Uses == this.lvlType;
		}

		/// <summary>
		/// Gets a value indicating if the ability has the level up type of auto, 
		/// and also the experience is set to a valid asset.
		/// </summary>
		/// <returns><c>True</c>, if level up type is auto, <c>false</c> otherwise.</returns>
		public bool IsLevelUpAuto()
		{
			// Auto only counts when an experience asset is selected, so leveling code can read exp
			// without a null check after this returns true.
			return LevelUpType.Auto == this.lvlType && this.exp.StoredAsset != null;
		}

		/// <summary>
		/// Gets a value indicating if the ability has the level up type of spend, 
		/// and also the experience is set to a valid asset.
		/// </summary>
		/// <returns><c>True</c>, if level up type is spend, <c>false</c> otherwise.</returns>
		public bool IsLevelUpSpend()
		{
			// Same requirement as IsLevelUpAuto: the Spend type plus a selected experience asset.
			return LevelUpType.Spend == this.lvlType && this.exp.StoredAsset != null;
		}

		#region Type Stuff

		/// <summary>
		/// Gets the type asset.
		/// </summary>
		/// <value>The type asset.</value>
		public override AbilityTypeAsset TypeAsset
		{
			// Null when no primary type is selected.
			get { return this.abilityType.StoredAsset; }
		}

		/// <summary>
		/// Gets if this instance is type or is selected as a secondary type.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="checkParent">If set to <c>true</c> check parent.</param>
		/// <returns><c>true</c>, if type was ised, <c>false</c> otherwise.</returns>
		public override bool IsType(AbilityType type, bool checkParent)
		{
			// The primary type is checked first through the base class, which ends the search
			// early on a match.
			if (base.IsType(type, checkParent))
			{
				return true;
			}

			for (int i = 0; i < this.secondaryAbilityType.Length; i++)
			{
				// Each secondary type runs its own IsType with the same checkParent, so a parent
				// of a secondary type can also match.
				if (this.secondaryAbilityType[i].StoredAsset != null &&
					this.secondaryAbilityType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the type(s) of this instance.
		/// </summary>
		/// <param name="addToList">Add to list.</param>
		public override void GetType(List<AbilityType> addToList)
		{
			// The base class adds its types first; secondary types are added only when not already
			// in the list, so a secondary type equal to the primary is not added twice by this
			// loop.
			base.GetType(addToList);

			for (int i = 0; i < this.secondaryAbilityType.Length; i++)
			{
				if (this.secondaryAbilityType[i].StoredAsset != null &&
					!addToList.Contains(this.secondaryAbilityType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryAbilityType[i].StoredAsset.Settings);
				}
			}
		}

		/// <summary>
		/// Gets the secondary ability type.
		/// </summary>
		/// <returns>The secondary type.</returns>
		/// <param name="index">Index.</param>
		public AbilityType GetSecondaryType(int index)
		{
			// Returns null for an index at or past the end of the array and for a slot with no
			// asset selected.
			if (index < this.secondaryAbilityType.Length &&
				this.secondaryAbilityType[index].StoredAsset != null)
			{
				return this.secondaryAbilityType[index].StoredAsset.Settings;
			}

			return null;
		}
		#endregion

		#region Item Types

		/// <summary>
		/// Gets the item type of the ability type.
		/// </summary>
		/// <value>The item type.</value>
		public virtual ItemType ItemType
		{
			// Delegates to TypeData and gives null when there is no type data.
			get { return this.TypeData != null ? this.TypeData.ItemType : null; }
		}

		/// <summary>
		/// Gets a value indicating if the ability type is the item type or has it defined as a parent.
		/// </summary>
		/// <returns><c>true</c>, if the item type was found, <c>false</c> otherwise.</returns>
		/// <param name="type">Type.</param>
		/// <param name="checkParent">If set to <c>true</c> check parent.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			// False when there is no type data, so an ability without a type never matches an item
			// type.
			return this.TypeData != null && this.TypeData.IsItemType(type, checkParent);
		}

		/// <summary>
		/// Gets the item type of the ability type.
		/// </summary>
		/// <param name="addToList">Add to list.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			// Leaves the list unchanged when there is no type data.
			if (this.TypeData != null)
			{
				this.TypeData.GetItemType(addToList);
			}
		}
		#endregion
		#endregion

		#region IPortraitContent implementation

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType, int lvl)
		{
			// Here lvl is a 0-based index into level, unlike the 1-based getters below. A level's
			// own portraits are used only when ownPortraits is set and a matching portrait type is
			// found there; otherwise the ability-wide list is searched, e.g. lvl 1 with
			// ownPortraits but no matching type falls back to portrait.
			PortraitWithType portrait = null;
			if (lvl >= 0 && lvl < this.level.Length && this.level[lvl].ownPortraits)
			{
				portrait = PortraitWithType.GetPortrait(portraitType, this.level[lvl].portrait);
			}
			if (portrait == null)
			{
				portrait = PortraitWithType.GetPortrait(portraitType, this.portrait);
			}
			return portrait;
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Ignores the per-level portraits and searches only the ability-wide list.
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
		#endregion

		#region IContentCombatantInfo implementation

		/// <summary>
		/// Gets the name of the ability.
		/// </summary>
		/// <returns>The name.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual string GetName(int lvl)
		{
			// lvl is 1-based; 0, negative or beyond the array uses the base name. Both paths
			// replace "<level>", e.g. lvl 2 with level[1] overriding the name as "Fire <level>"
			// gives "Fire " plus FormatLevel(2).
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownName)
			{
				string n = this.level[lvl - 1].overrideContent.name.Current;
				return n.Replace("<level>", this.FormatLevel(lvl));
			}

			return this.GetName().Replace("<level>", this.FormatLevel(lvl));
		}

		/// <summary>
		/// Gets the short name of the ability.
		/// </summary>
		/// <returns>The short name.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual string GetShortName(int lvl)
		{
			// Same rule as GetName, using the level's own short name flag and text.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownShortName)
			{
				string n = this.level[lvl - 1].overrideContent.shortName.Current;
				return n.Replace("<level>", this.FormatLevel(lvl));
			}

			return this.GetShortName().Replace("<level>", this.FormatLevel(lvl));
		}

		/// <summary>
		/// Gets the description of the ability.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			// Without a level the description is filled from the first level entry, whatever level
			// the combatant has.
			string d = base.GetDescription();

			if(this.level.Length > 0)
			{
				// "<bonus>" is filled from level 0's passive bonus; with no passive part the
				// preview stays empty but GetBonusTexts still runs on the text.
				if(d.Contains("<bonus>"))
				{
					StatusPreviewInformation spi = new StatusPreviewInformation(null);
					if(this.level[0].passive != null)
					{
						this.level[0].passive.bonus.GetBonus(ref spi);
					}
					d = spi.GetBonusTexts(d);
				}
				// Variable codes are only replaced when level 0 enables variable descriptions,
				// using the cached level-1 shortcut's variables.
				if(this.level[0].variableSettings.useVariableDescription && d.Contains(TextCode.Variable))
				{
					if(this.dummyShortcut == null)
					{
						this.dummyShortcut = new AbilityShortcut(this, 1, AbilityState.None);
					}
					d = TextHelper.ReplaceSpecials(d, this.dummyShortcut.Variables);
				}
			}

			return d;
		}

		/// <summary>
		/// Gets the description of the ability.
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual string GetDescription(int lvl)
		{
			// The chosen text comes from the requested level when it overrides the description,
			// else from the base description; the "<bonus>" and variable replacement below still
			// read level 0, not lvl.
			string d = "";

			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownDescription)
			{
				d = this.level[lvl - 1].overrideContent.description.Current;
			}
			else
			{
				d = base.GetDescription();
			}

			if (this.level.Length > 0)
			{
				if (d.Contains("<bonus>"))
				{
					StatusPreviewInformation spi = new StatusPreviewInformation(null);
					if (this.level[0].passive != null)
					{
						this.level[0].passive.bonus.GetBonus(ref spi);
					}
					d = spi.GetBonusTexts(d);
				}
				if (this.level[0].variableSettings.useVariableDescription && d.Contains(TextCode.Variable))
				{
					if (this.dummyShortcut == null)
					{
						this.dummyShortcut = new AbilityShortcut(this, 1, AbilityState.None);
					}
					d = TextHelper.ReplaceSpecials(d, this.dummyShortcut.Variables);
				}
			}

			return d;
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual string GetIconTextCode(int lvl)
		{
			// lvl is 1-based; out-of-range levels or levels without their own icon use the
			// ability's icon.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.textCode;
			}

			return this.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual Texture GetIconTexture(int lvl)
		{
			// Same level rule as GetIconTextCode, returning the override's texture.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.image.texture;
			}

			return this.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual Sprite GetIconSprite(int lvl)
		{
			// Same level rule as GetIconTextCode, returning the override's sprite.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.image.sprite;
			}

			return this.GetIconSprite();
		}


		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content. <c>Null</c>, if it doesn't exist.</returns>
		/// <param name="contentKey">The key of the content.</param>
		public override string GetCustomContent(string contentKey)
		{
			// Same replacements as GetDescription, but variable codes depend on the level 0
			// useVariableCustomContent flag instead of the description flag.
			string c = base.GetCustomContent(contentKey);

			if(this.level.Length > 0)
			{
				if(c.Contains("<bonus>"))
				{
					StatusPreviewInformation spi = new StatusPreviewInformation(null);
					if (this.level[0].passive != null)
					{
						this.level[0].passive.bonus.GetBonus(ref spi);
					}
					c = spi.GetBonusTexts(c);
				}
				if(this.level[0].variableSettings.useVariableCustomContent && c.Contains(TextCode.Variable))
				{
					if(this.dummyShortcut == null)
					{
						this.dummyShortcut = new AbilityShortcut(this, 1, AbilityState.None);
					}
					c = TextHelper.ReplaceSpecials(c, this.dummyShortcut.Variables);
				}
			}

			return c;
		}

		/// <summary>
		/// Gets the custom content, without any text replacements.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContentNoReplace(string contentKey)
		{
			// Returns the base content with neither "<bonus>" nor variable replacement.
			return base.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the custom content, without any text replacements.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		/// <param name="lvl">The level (1 = lowest).</param>
		public virtual string GetCustomContentNoReplace(string contentKey, int lvl)
		{
			// A level's override is used only when it defines at least one custom content entry;
			// the ability's own custom content is passed along to that lookup. Out-of-range levels
			// use the base content.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.customContent.Length > 0)
			{
				return this.level[lvl - 1].overrideContent.GetCustomContent(contentKey, this.customContent);
			}

			return base.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the info text.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="c">The used combatant.</param>
		public virtual string GetInfo(Combatant c)
		{
			// The info text always comes from the cached level-1 shortcut, so it doesn't reflect
			// the combatant's actual ability level.
			if (this.dummyShortcut == null)
			{
				this.dummyShortcut = new AbilityShortcut(this, 1, AbilityState.None);
			}

			return this.dummyShortcut.GetInfo(c);
		}
		#endregion

		#region Number Formats

		/// <summary>
		/// Formats the level of this instance.
		/// </summary>
		/// <returns>The formatted level.</returns>
		/// <param name="value">The value.</param>
		public virtual string FormatLevel(int value)
		{
			// The ability's own format wins, then the type's own format, then the global ability
			// level format from the text display settings.
			if (this.ownNumberFormat)
			{
				return this.levelFormat.FormatInt(value);
			}
			else if (this.TypeData != null && this.TypeData.ownNumberFormat)
			{
				return this.TypeData.levelFormat.FormatInt(value);
			}

			return ORK.TextDisplaySettings.numberFormatting.abilityLevelFormat.FormatInt(value);
		}

		/// <summary>
		/// Formats the given value using the EXP asset's settings, if any.
		/// </summary>
		/// <returns>The formatted value.</returns>
		/// <param name="value">The value.</param>
		public virtual string FormatLevelPoints(int value)
		{
			// Only Auto and Spend with a selected experience asset use that status value's
			// formatting; any other case gives the plain number, e.g. 1500 becomes "1500".
			if (this.exp.StoredAsset != null && (LevelUpType.Auto == this.lvlType || LevelUpType.Spend == this.lvlType))
			{
				return this.exp.StoredAsset.Settings.FormatValue(value);
			}

			return value.ToString();
		}
		#endregion
	}
}
