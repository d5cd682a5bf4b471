using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[TextCode(typeof(StatusValueAsset), "Status Value", "<statusvalue.", new string[] {"<statusvalue.name=",  "<statusvalue.shortname=",  "<statusvalue.description=",  "<statusvalue.icon=",  "<statusvalue.custom guid=\"",  "<statusvalue.type.name=",  "<statusvalue.type.shortname=",  "<statusvalue.type.description=",  "<statusvalue.type.icon=",  "<statusvalue.type.custom guid=\""}, new string[] {"Name",  "Short Name",  "Description",  "Icon",  "Custom Content",  "Type Name",  "Type Short Name",  "Type Description",  "Type Icon",  "Type Custom Content"})]
	[EditorLanguageExport("StatusValue")]
	public class StatusValueSetting : BaseLanguageDataWithSubType<StatusTypeAsset, StatusType>
	{
		#region Fields
		#region Foldout (Status Value)
		/// <summary>
		/// The status type.
		/// </summary>
		[EditorHelp("Status Type", "Select the status type of this status value.\nOnly the 'Type' has influence on this status value's functionality, the 'Status Type' is only used for displaying information (e.g. to display a list of status values in a HUD).", "")]
		[EditorFoldout("Status Value Settings", "The base settings of the status value.", "")]
		public AssetSelection<StatusTypeAsset> statusType = new AssetSelection<StatusTypeAsset>();

		/// <summary>
		/// If the status value is hidden.
		/// </summary>
		[EditorHelp("Hidden", "This status value is hidden from the player.\nIt won't be displayed in any listing (e.g. in HUDs), only if printed directly using text codes or when specifically selected.", "")]
		public bool hidden = false;

		/// <summary>
		/// The type.
		/// </summary>
		[EditorHelp("Type", "The type of the status value.\n- Normal: Used for standard status values like strength or maximum HP. Can optionally use a formula.\n- Consumable: Used for status values that are consumed by attacks or skills, e.g. Health Points (HP). Can decide if a combatant dies.\n- Experience: Used for experience status values. Can decide when a characters level rises.", "")]
		public StatusValueType type = StatusValueType.Normal;

		/// <summary>
		/// The start value.
		/// </summary>
		[EditorHelp("Start Value", "The start value used to initialize the status value.\n'Normal' and 'Experience' type status values can be overruled by the individual combatant's start value settings and status development.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Start Value Settings")]
		public int startValue = 1;

		/// <summary>
		/// How to set the value.
		/// </summary>
		[EditorHelp("Set In", "Either set the value in percent of the maximum value or the defined/fixed Value.\nE.g. a start value of 50 set in percent will initialize the status value with 50 % of it's maximum value.\nFor 'Consumable' status values, the maximum value is the current value of their maximum status value.", "")]
		public ValueSetter startSetIn = ValueSetter.Value;

		/// <summary>
		/// The rounding type.
		/// </summary>
		[EditorHelp("Rounding", "Round the percent change value:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent]
		[EditorCondition("startSetIn", ValueSetter.Percent)]
		[EditorEndCondition]
		public Rounding startRounding = Rounding.Default;

		/// <summary>
		/// If use the changed state upon receiving value changes.
		/// </summary>
		[EditorHelp("Use Changed State", "This status value uses the changed state upon receiving value changes.\nThe last change and combined value changes will be available to display and use.")]
		public bool useChangedState = false;

		/// <summary>
		/// Uses other status values as min/max.
		/// </summary>
		[EditorHelp("Use Other Status Values", "Use other 'Normal' type status values as this status value's minimum and maximum value.\nThe current value of the selected status values will be used - this allows creating flexible minimum/maximum values, e.g. for MaxHP upgrades.", "")]
		[EditorHide]
		[EditorCondition("type", StatusValueType.Normal)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool useOtherMinMax = false;

		/// <summary>
		/// The minimum status value.
		/// </summary>
		[EditorHelp("Min Status Value", "Select the 'Normal' type status value that will be used as this status value's minimum value.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		[EditorCondition("useOtherMinMax", true)]
		[EditorHide]
		public AssetSelection<StatusValueAsset> otherMin = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The maximum status value.
		/// </summary>
		[EditorHelp("Max Status Value", "Select the 'Normal' type status value that will be used as this status value's maximum value.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		[EditorEndCondition]
		[EditorHide]
		public AssetSelection<StatusValueAsset> otherMax = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The minimum value.
		/// </summary>
		[EditorHelp("Minimum Value", "The lowest value this status value can have.", "")]
		[EditorHide]
		public int minValue = 0;

		/// <summary>
		/// The maximum value.
		/// </summary>
		[EditorHelp("Maximum Value", "The highest value this status value can have.", "")]
		[EditorHide]
		public int maxValue = int.MaxValue;
		#endregion

		#region Normal
		/// <summary>
		/// If a formula will be used to calculate the final value.
		/// </summary>
		[EditorHelp("Combined Value", "Use a formula to calculate the final value of the status value.\nIf disabled, only the value of the status value itself is used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Normal Settings")]
		[EditorCondition("type", StatusValueType.Normal)]
		[EditorDefaultValue(false)]
		public bool combined = false;

		/// <summary>
		/// The initial value passed to the formula.
		/// </summary>
		[EditorHelp("Initial Value", "The initial value passed to the formula.\nThe formula will use the initial value as it's base and start the calculation with that value.", "")]
		[EditorIndent]
		[EditorEndCondition(2)]
		public float initialValueCombined = 0f;

		/// <summary>
		/// The formula.
		/// </summary>
		[EditorHelp("Formula", "Select the formula to calculate the final value of the status value.\nIt's recommended to only use 'Normal' type status values in the formula, because changes to other values won't cause a recalculation of the combined value. The formula will be calculated after applying all bonuses to the status values.\nThe combined value itself can still have a status development or bonuses, and you can use items to change the base value of the status value.\nUse the status value in the calculation to incorporate it into the result.", "")]
		[EditorCondition("combined", true)]
		[EditorAutoInit]
		public AssetSelection<FormulaAsset> combinedFormula;
		#endregion

		#region Consumable
		/// <summary>
		/// The maximum status value.
		/// </summary>
		[EditorHelp("Max Status Value", "Defines a consumables status values maximum status value.\nA consumable status value can't become higher then it's maximum status value current value.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		[EditorSeparator]
		[EditorTitleLabel("Consumable Settings")]
		[EditorCondition("type", StatusValueType.Consumable)]
		public AssetSelection<StatusValueAsset> maxStatus = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// If a change on max status will forward positive notification.
		/// </summary>
		[EditorHelp("Forward Positive Changes", "Positive changes to the max status value will be forwarded to this status value.\nI.e. if the max status value increases, so will this status value.")]
		public bool maxStatusForwardPositiveChange = false;

		/// <summary>
		/// Which status do trigger the death of a battler.
		/// </summary>
		[EditorHelp("Death On", "Select if and when a combatant dies from this status value:\n- None: The combatant doesn't die related to this status value.\n- On Minimum: The combatant dies when the status value reaches its minimum.\n- On Maximum: The combatant dies when the status value reaches its maximum.", "")]
		[EditorDefaultValue(StatusValueDeathType.None)]
		public StatusValueDeathType deathOn = StatusValueDeathType.None;

		/// <summary>
		/// The status will not regenerate.
		/// </summary>
		[EditorHelp("No Regeneration", "This status value won't be reset to it's maximum upon regeneration (e.g. level up, 'Regenerate' schematic node).", "")]
		public bool noRegeneration = false;

		/// <summary>
		/// A damage animations is played.
		/// </summary>
		[EditorHelp("Animate Damage", "Decreasing this status value by user/target changes of abilities or items will play a damage animation.\nPlease note that 'Use Costs' of abilities never play damage animations.", "")]
		public bool animateDamage = true;

		/// <summary>
		/// Use a damage limit for this status value.
		/// </summary>
		[EditorHelp("Use Damage Limit", "Optionally limit the damage (negative change) this 'Consumable' status value can receive.\nStatus value changes can optionally skip the damage limit.")]
		[EditorSeparator]
		public bool useDamageLimit = false;

		/// <summary>
		/// The damage limit.
		/// </summary>
		[EditorHelp("Damage Limit", "The maximum damage (negative change) this 'Consumable' status value can receive.\nStatus value changes can optionally skip the damage limit.\nIf the status value change came from a combatant (e.g. via an ability), the attacker will be used as 'User' and the combatant with the status value change as 'Target'.")]
		[EditorCondition("useDamageLimit", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> damageLimit;

		/// <summary>
		/// Use a refresh limit for this status value.
		/// </summary>
		[EditorHelp("Use Refresh Limit", "Optionally limit the refresh (positive change) this 'Consumable' status value can receive.\nStatus value changes can optionally skip the refresh limit.")]
		[EditorSeparator]
		public bool useRefreshLimit = false;

		/// <summary>
		/// The refresh limit.
		/// </summary>
		[EditorHelp("Refresh Limit", "The maximum refresh (positive change) this 'Consumable' status value can receive.\nStatus value changes can optionally skip the refresh limit.\nIf the status value change came from a combatant (e.g. via an ability), the attacker will be used as 'User' and the combatant with the status value change as 'Target'.")]
		[EditorCondition("useRefreshLimit", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> refreshLimit;
		#endregion

		#region Experience
		/// <summary>
		/// The experience type.
		/// </summary>
		[EditorHelp("Experience Type", "Select the experience type:\n- None: Doesn't automatically level up.\n- Level: Automatically increases the combatant's level.\n- Class Level: Automatically increases the combatant's class level.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Experience Settings")]
		[EditorCondition("type", StatusValueType.Experience)]
		public ExperienceType expType = ExperienceType.None;

		/// <summary>
		/// Select how the maximum value is defined.
		/// </summary>
		[EditorHelp("Max Value Type", "Select how the maximum value is defined:\n- Next Level: The value of the next level (defined in the status development).\n- Current Level: The value of the current level (defined in the status development).\n- Max Value: The maximum value of this status value.", "")]
		[EditorCondition("expType", ExperienceType.None)]
		public NoneExperienceMaxType expNoneMaxType = NoneExperienceMaxType.NextLevel;

		/// <summary>
		/// The exprience will be earned on level up.
		/// </summary>
		[EditorHelp("Earn on Level Up", "This 'Experience' status value will increase on level up like a 'Normal' type status value.\nE.g.: use this for experience points that are received on level up and can be spent for upgrading/learing abilities.\nThe amount earned on level up is defined by the combatant's status development. The combatant will receive the difference between the current level and the previous level.", "")]
		[EditorDefaultValue(false)]
		public bool expEarnOnLevelUp = false;

		/// <summary>
		/// Class level development is used.
		/// </summary>
		[EditorHelp("Class Development", "This 'None' experience is bound to the class level, i.e. the maximum value will increase based on the class status development.\nIf disabled, the maximum value will increase based on the combatant's status development.", "")]
		[EditorEndCondition]
		public bool expNoneClassDev = false;

		/// <summary>
		/// The experience restarts from the minimum value on level up.
		/// </summary>
		[EditorHelp("From Minimum", "When leveling up, this status value will restart from the minimum value.\nIf disabled, the status value will continue to grow, using the previous level's maximum value as minimum.", "")]
		public bool expFromMinimum = false;

		/// <summary>
		/// The experience will be initialized to the combatant's level.
		/// </summary>
		[EditorHelp("Init to Level", "This experience status value will be initialized to the value according to the combatant's level and status development.\nIf disabled, the minimum value will be used.\nThis only happens when a combatant is created or initialized to a level.", "")]
		[EditorCondition("expFromMinimum", false)]
		[EditorCondition("expType", ExperienceType.None)]
		[EditorEndCondition]
		public bool initExpToLevel = true;
		#endregion

		#region Foldout (Experience)
		/// <summary>
		/// Uses level differences (Progression).
		/// </summary>
		[EditorHelp("Use Level Differences", "Define level difference factors to change the received experience based on the level difference between defeated combatant and the combatant receiving the experience.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Receiving Level Difference Factors")]
		public bool useLevelDifference = false;

		/// <summary>
		/// Use class level difference.
		/// </summary>
		[EditorHelp("Use Class Level", "Use the class level difference.\nIf disabled, the base level difference is used.", "")]
		[EditorCondition("useLevelDifference", true)]
		public bool lvlDiffClass = false;

		/// <summary>
		/// The level difference values.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Level Factor", "Adds a level difference factor.\nLevel difference factors are used to change the received experience based on the level difference between defeated combatant and the combatant receiving the experience.", "", "Remove", "Removes this level difference factor.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Level Difference Factor", "Level difference factors are used to change the received experience based on the level difference between defeated combatant and the combatant receiving the experience.\nThe nearest level difference is used - e.g. if the receiving combatant is 10 levels below the defeated combatant and the lowest defined level difference is -5, it's factor will be used." , ""})]
		[EditorEndCondition(2)]
		[EditorAutoInit(1)]
		public LevelDifferenceFactor[] expLevelFactor;
		#endregion

		#region Foldout (Barriers)
		/// <summary>
		/// Status values this status value uses as barriers.
		/// </summary>
		[EditorFoldout("Barrier Settings", "A 'Consumable' type status value can use other 'Consumable' type status values as barriers.\nA barrier status value will consume damage directed at this status value until it reaches its defined minimum value. How much of the damage will be consumed can be defined in percent.", "")]
		[EditorEndFoldout]
		[EditorCondition("type", StatusValueType.Consumable)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorArray("Add Barrier Value", "Adds a status value used as barrier.", "", "Remove", "Removes this barrier status value.", "", isCopy = true, isMove = true, removeCheckField = "status", foldout = true, foldoutText = new string[] { "Barrier Value", "Define the 'Consumable' type status value and how much damage will be consumed.", "" })]
		public BarrierStatusValue[] barrier;
		#endregion

		#region Changes
		/// <summary>
		/// Enabled counting to value.
		/// </summary>
		[EditorHelp("Count to Value", "The displayed value of this status value will be counted to the real value over time.", "")]
		[EditorFoldout("UI Settings", "Define UI related settings for this status value.", "",
			new string[] { "Count To Value", "Optionally delay value changes by counting from the current to the new value over time.", "" })]
		public bool countToValue = false;

		/// <summary>
		/// The interpolation used for counting.
		/// </summary>
		[EditorCondition("countToValue", true)]
		[EditorAutoInit]
		public Interpolation interpolation;

		/// <summary>
		/// The count time.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used for counting.", "")]
		[EditorLimit(0f)]
		public float countTime = 0.5f;

		/// <summary>
		/// The count delay.
		/// </summary>
		[EditorHelp("Delay (s)", "The time in seconds used before counting starts after a change.\nCan be used to delay visual status value changes.", "")]
		[EditorLimit(0f)]
		public float countDelay = 0f;

		/// <summary>
		/// Smooth the bar values.
		/// </summary>
		[EditorHelp("Smooth Value Bars", "Updates to value bars will look smoother.\nPlease note that this will cause more frequent HUD updates when counting to a new value, which can impact performance.", "")]
		public bool countSmoothBars = false;
		/// <summary>
		/// The counted value is used as actual value.
		/// </summary>
		[EditorHelp("Real Value Count", "The counted display value will be used as real value of the status value.\nI.e. the actual value of the status value will be counted over time.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool realValueCount = false;
		#endregion

		#region Foldout (UI)
		/// <summary>
		/// Own status value ui is used.
		/// </summary>
		[EditorHelp("Own Status Value UI", "Use a different status value UI setup for this status value.")]
		[EditorFoldout("Custom Status Value UI", "Optionally override the default status value UI setup for this status value.", "")]
		public bool ownStatusValueUI = false;

		/// <summary>
		/// The status values UI.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownStatusValueUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UI.UIStatusValueSettings statusValueUI;
		#endregion

		#region Foldout (Flying Text)
		/// <summary>
		/// The flying texts are used in addition to attack modifier traits.
		/// </summary>
		[EditorHelp("Show With Traits", "The flying texts of the status value will be shown in addition to flying texts coming from attack modifiers overriding them.\nI.e. if an attack modifier has custom flying texts set up for strength, weakness or recovery traits, the flying text defined here will be displayed as well.\nIf disabled, only the attack modifier's flying text will be shown (if set up, otherwise only this flying text).", "")]
		[EditorFoldout("Flying Text Settings", "Optionally display flying texts when this status value is changed.\nYou can add different flying texts for player, ally and enemy groups.", "")]
		public bool flyingTextShowWithTraits = false;

		/// <summary>
		/// The flying text.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Flying Text", "Add flying text settings.", "", "Remove", "Remove this flying text settings.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {"Flying Text", "Define the flying texts that will be displayed and for which group they're used.", ""})]
		public AlliedStateSettings<StatusValueFlyingTextSettings>[] flyingText = new AlliedStateSettings<StatusValueFlyingTextSettings>[0];
		#endregion

		#region Foldout (Information)
		/// <summary>
		/// Own number format is used.
		/// </summary>
		[EditorHelp("Own Number Format", "This status value overrides the default number format defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
			new string[] { "Number Format", "This status value can optionally override the default number format defined in  'UI > Text Display Settings'.", "" }, initialState = false)]
		public bool ownNumberFormat = false;

		/// <summary>
		/// The format of the values.
		/// </summary>
		[EditorFoldout("Status Value Format", "The format used to display the values of this status value.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownNumberFormat", true)]
		[EditorAutoInit]
		public AdvancedNumberFormat valueFormat;

		/// <summary>
		/// The format of the percent values.
		/// </summary>
		[EditorFoldout("Percent Format", "The format used to display the percent values of this status value.", "")]
		[EditorEndFoldout(2)]
		[EditorAutoInit]
		[EditorEndCondition]
		public AdvancedNumberFormat percentFormat;

		/// <summary>
		/// Own bonus display is used.
		/// </summary>
		[EditorHelp("Own Bonus Display", "This status value overrides the default 'Bonus Display' for status values defined in 'UI > Text Display Settings'.")]
		[EditorFoldout("Bonus Display", "Define how bonuses will be displayed when using the '<bonus>' text code in the descriptions of status effects, equipment, passive abilities, classes and combatants.", "")]
		public bool ownBonusDisplay = false;

		/// <summary>
		/// The bonus display of values.
		/// </summary>
		[EditorFoldout("Status Value Bonus Display (Value)", "Define how status value bonuses will be displayed when using the '<status>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownBonusDisplay", true)]
		[EditorAutoInit]
		public StatusValueBonusTexts bonusDisplay;

		/// <summary>
		/// The bonus display of percent values.
		/// </summary>
		[EditorFoldout("Status Value Bonus Display (Percent)", "Define how percent status value bonuses will be displayed when using the '<statuspercent>' text code in bonus text.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusValueBonusTexts bonusPercentDisplay;

		/// <summary>
		/// Own value preview is used.
		/// </summary>
		[EditorHelp("Own No Change Value Text", "This status value overrides the default 'No Change Value Text' defined in the preview settings in 'UI > Text Display Settings'.", "")]
		[EditorFoldout("Preview Settings", "Settings for displaying previews for this status value.", "",
			new string[] { "No Change Value Text", "Optionally use a text to replace the current value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<value>' text code in 'Status Value' HUD elements.", "" })]
		public bool previewOwnNoChangeValueText = false;

		/// <summary>
		/// Value preview is used.
		/// </summary>
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<value>' text code in 'Status Value' HUD elements.", "")]
		[EditorCondition("previewOwnNoChangeValueText", true)]
		public bool previewUseNoChangeValueText = false;

		/// <summary>
		/// The value preview text.
		/// </summary>
		[EditorHelp("No Change Value Text", "This text replaces the current value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<value>' text code in 'Status Value' HUD elements.", "")]
		[EditorEndFoldout]
		[EditorLabel("<value> = current value")]
		[EditorCondition("previewUseNoChangeValueText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("PreviewNoChange")]
		public LanguageData<TextContent> previewNoChangeValueText;

		/// <summary>
		/// Custom value preview is used.
		/// </summary>
		[EditorHelp("Own No Change Change Text", "This status value overrides the default 'No Change Change Text' defined in the preview settings in 'UI > Text Display Settings'.", "")]
		[EditorFoldout("No Change Change Text", "Optionally use a text to replace the change value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<change>' text code in 'Status Value' HUD elements.", "")]
		public bool previewOwnNoChangeChangeText = false;

		/// <summary>
		/// Change value preview is used.
		/// </summary>
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<change>' text code in 'Status Value' HUD elements.", "")]
		[EditorCondition("previewOwnNoChangeChangeText", true)]
		public bool previewUseNoChangeChangeText = false;

		/// <summary>
		/// The change value preview text.
		/// </summary>
		[EditorHelp("No Change Change Text", "This text replaces the change value of this status value when displaying a preview that doesn't change this status value.\nThis will replace the '<change>' text code in 'Status Value' HUD elements.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("<change> = change value")]
		[EditorCondition("previewUseNoChangeChangeText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("PreviewNoChangeChange")]
		public LanguageData<TextContent> previewNoChangeChangeText;
		#endregion

		#region Console
		/// <summary>
		/// Ignore damage.
		/// </summary>
		[EditorHelp("Ignore 0 Damage", "A damage of 0 (i.e. no real damage) will be ignored, console texts won't be displayed.", "")]
		[EditorFoldout("Console Texts", "A status effect can override the default console texts.", "")]
		public bool consoleIgnoreZeroDamage = false;

		/// <summary>
		/// Own console increase text.
		/// </summary>
		[EditorHelp("Own Increase Text", "This status value overrides the default console increase value text.", "")]
		[EditorSeparator]
		public bool ownConsoleIncrease = false;

		/// <summary>
		/// The console increase text.
		/// </summary>
		[EditorFoldout("Increase Value Text", "The text displayed for increasing this status value.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleIncrease", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusValue consoleIncrease;

		/// <summary>
		/// Own console decrease text.
		/// </summary>
		[EditorHelp("Own Decrease Text", "This status value overrides the default console decrease value text.", "")]
		[EditorSeparator]
		public bool ownConsoleDecrease = false;

		/// <summary>
		/// The console decrease text.
		/// </summary>
		[EditorFoldout("Decrease Value Text", "The text displayed for decreasing this status value.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleDecrease", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusValue consoleDecrease;

		/// <summary>
		/// Own console set text.
		/// </summary>
		[EditorHelp("Own Set Text", "This status value overrides the default console set value text.", "")]
		[EditorSeparator]
		public bool ownConsoleSet = false;

		/// <summary>
		/// The console set text.
		/// </summary>
		[EditorFoldout("Set Value Text", "The text displayed for setting this status.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleSet", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextStatusValue consoleSet;
		#endregion

		#region Change Schematic
		/// <summary>
		/// Schematics to process when this status value receives a change.
		/// </summary>
		[EditorFoldout("Change Schematics", "Status values can use schematics when receiving value changes.\nThe combatant who caused the change (if available) will be used as 'Machine Object', the combatant who's status value was changed will be used as 'Starting Object'.\nThe change value is available as a local int/float variable via the variable key 'change', the old value as 'oldValue' and the new value as 'newValue'.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Schematic", "Adds a schematic to this status value.", "", "Remove", "Removes the schematic.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Schematic", "Define the schematic and when it will be used.", "" })]
		public StatusValueChangeSchematic[] changeSchematic = new StatusValueChangeSchematic[0];
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusValueSetting"/> class.
		/// </summary>
		public StatusValueSetting() : base()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusValueSetting"/> class.
		/// </summary>
		/// <param name="name">The status value's name.</param>
		public StatusValueSetting(string name) : base(name)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueSetting"/> class.
		/// </summary>
		/// <param name="name">The status value's name.</param>
		/// <param name="minValue">The minimum value.</param>
		/// <param name="maxValue">The maximum value.</param>
		public StatusValueSetting(string name, int minValue, int maxValue) : base(name)
		{
			// Explicit limits only make sense for 'Normal' values, so the type is forced here. The
			// start value stays at the field default of 1.
			this.type = StatusValueType.Normal;
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueSetting"/> class,
		/// as a Consumable type status value.
		/// </summary>
		/// <param name="name">The status value's name.</param>
		/// <param name="maxStatus">The maximum status' StatusValueAsset.</param>
		/// <param name="deathOn">The StatusValueDeathType used for this status value.</param>
		/// <param name="animateDamage">Use damage animations.</param>
		public StatusValueSetting(string name, StatusValueAsset maxStatus,
			StatusValueDeathType deathOn, bool animateDamage) : base(name)
		{
			// A consumable starts at 100 set in percent, i.e. full relative to the current value
			// of its max status value. For example, a max status of 250 gives a start value of
			// 250.
			this.type = StatusValueType.Consumable;
			// The max status is assigned through the selection's editor asset, so 'maxStatus' must
			// already be constructed, which its field initializer ensures.
			this.maxStatus.Source.EditorAsset = maxStatus;
			this.deathOn = deathOn;
			this.animateDamage = animateDamage;
			this.startValue = 100;
			this.startSetIn = ValueSetter.Percent;
			// An empty barrier array is assigned so that consumables built in code can be iterated
			// without a null check.
			this.barrier = new BarrierStatusValue[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueSetting"/> class,
		/// as a Experience type status value.
		/// </summary>
		/// <param name="name">The status value's name.</param>
		/// <param name="expType">The type of experience.</param>
		public StatusValueSetting(string name, ExperienceType expType) : base(name)
		{
			// Experience values start at 0 rather than the field default of 1.
			this.type = StatusValueType.Experience;
			this.startValue = 0;
			this.expType = expType;
		}
		#endregion

		#region Methods
		#region Status Value Type
		/// <summary>
		/// Checks if the status has the Normal type.
		/// </summary>
		/// <returns><c>true</c>, if type is Normal, <c>false</c> otherwise.</returns>
		public bool IsNormal()
		{
			return type == StatusValueType.Normal;
		}

		/// <summary>
		/// Checks if the status has the Consumable type.
		/// </summary>
		/// <returns><c>true</c>, if type is Consumable, <c>false</c> otherwise.</returns>
		public bool IsConsumable()
		{
			return StatusValueType.Consumable == this.type;
		}

		/// <summary>
		/// Checks if the status has the Experience type.
		/// </summary>
		/// <returns><c>true</c>, if type is Experience, <c>false</c> otherwise.</returns>
		public bool IsExperience()
		{
			return StatusValueType.Experience == this.type;
		}
		#endregion

		#region Getter
		/// <summary>
		/// Gets the type asset.
		/// </summary>
		/// <value>The type asset.</value>
		public override StatusTypeAsset TypeAsset
		{
			get
			{
				// The status type is only used for display grouping. Functionality depends on
				// 'type' instead.
				return this.statusType.StoredAsset;
			}
		}
		#endregion

		#region Format
		/// <summary>
		/// Gets the delegate to format floats for the status value.
		/// </summary>
		/// <returns>The delegate to format float value.</returns>
		public FormatFloatValue GetValueFormatFunction()
		{
			// The returned delegate is bound to whichever format is active when this is called.
			// Toggling 'Own Number Format' later does not change an already obtained delegate.
			if(this.ownNumberFormat)
			{
				return new FormatFloatValue(this.valueFormat.FormatFloat);
			}
			else
			{
				return new FormatFloatValue(ORK.TextDisplaySettings.numberFormatting.statusValueFormat.FormatFloat);
			}
		}

		/// <summary>
		/// Formats the value.
		/// </summary>
		/// <param name="value">Value.</param>
		public string FormatValue(int value)
		{
			if(this.ownNumberFormat)
			{
				return this.valueFormat.FormatInt(value);
			}
			else
			{
				return ORK.TextDisplaySettings.numberFormatting.statusValueFormat
					.FormatInt(value);
			}
		}

		/// <summary>
		/// Formats the percent value.
		/// </summary>
		/// <param name="value">Value.</param>
		public string FormatPercent(float value)
		{
			// The own percent format is used only together with 'Own Number Format'. There is no
			// separate switch for percent values.
			if(this.ownNumberFormat)
			{
				return this.percentFormat.FormatFloat(value);
			}
			else
			{
				return ORK.TextDisplaySettings.numberFormatting.statusValuePercentFormat
					.FormatFloat(value);
			}
		}
		#endregion

		#region UI
		/// <summary>
		/// Gets the status values UI.
		/// </summary>
		public virtual object GetStatusValueUI(string uiKey)
		{
			// The own UI setup is tried first. If it is disabled, or yields nothing for this key,
			// the default status value UI from the UI settings is used. Null is returned only if
			// both give nothing.
			object ui = null;
			if(this.ownStatusValueUI)
			{
				ui = this.statusValueUI.Get(uiKey).Get();
			}
			if(ui == null)
			{
				ui = ORK.UISettings.defaultStatusValueUI.Get(uiKey).Get();
			}
			return ui;
		}
		#endregion

		#region Experience
		/// <summary>
		/// Gets the experience.
		/// </summary>
		/// <returns>The experience gained by this status value based on the difference of levels.</returns>
		/// <param name="exp">The base experience.</param>
		/// <param name="baseDifference">The level difference based on base levels.</param>
		/// <param name="classDifference">The level difference based on class levels.</param>
		public int GetExperience(int exp, int baseDifference, int classDifference)
		{
			// Level scaling applies only when it is enabled and at least one factor exists.
			// Otherwise the base experience is returned unchanged, so a null or empty factor array
			// never throws.
			if(this.useLevelDifference &&
				this.expLevelFactor != null &&
				this.expLevelFactor.Length > 0)
			{
				// The 'Use Class Level' setting decides which of the two passed differences is
				// matched. The other one is ignored.
				int diff = this.lvlDiffClass ? classDifference : baseDifference;
				int index = 0;
				// Finds the level difference factor nearest to the actual difference by absolute
				// distance, starting from entry 0. The comparison is strict, so on a tie the
				// earlier entry in the array wins. For example, with factors at -4 and 0 and a
				// difference of -2, both are 2 away and the -4 factor is kept.
				int value = UnityEngine.Mathf.Abs(diff - this.expLevelFactor[0].levelDifference);
				for(int i = 1; i < this.expLevelFactor.Length; i++)
				{
					int checkDiff = UnityEngine.Mathf.Abs(diff -
						this.expLevelFactor[i].levelDifference);
					if(checkDiff < value)
					{
						value = checkDiff;
						index = i;
					}
				}
				// Differences outside the defined range fall back to the nearest end. With factors
				// at -5, 0 and 5, a difference of -10 gives distances 5, 10 and 15, so the -5
				// factor is used.
				return this.expLevelFactor[index].GetExperience(exp);
			}
			else
			{
				return exp;
			}
		}
		#endregion

		#region Display
		/// <summary>
		/// Shows the flying text.
		/// </summary>
		/// <param name="combatant">The combatant the flying text will be shown on.</param>
		/// <param name="add">Add.</param>
		/// <param name="realChange">Real change.</param>
		/// <param name="isCritical">If is critical.</param>
		/// <param name="source">Source.</param>
		public void ShowFlyingText(Combatant combatant, int add, int realChange,
			bool isCritical, StatusValueChangeSource source)
		{
			// Nothing is shown without a combatant, or when the combatant's settings block status
			// value notifications.
			if(combatant != null && !combatant.Setting.blockNotificationsStatusValue)
			{
				// An attack modifier on the change source may supply its own flying texts for this
				// status value. Without such a modifier, this status value's own list is used.
				AlliedStateSettings<StatusValueFlyingTextSettings>[] setting = (source != null &&
					source.attackModifierAttribute != null) ?
					source.attackModifierAttribute.GetFlyingText(combatant, this) : this.flyingText;
                // The modifier may have no flying texts set up for this status value. In that
                // case, fall back to the own list so that 'setting' is never null below.
                if(setting == null)
                {
                    setting = this.flyingText;
                }
				int group = combatant.GetGroup();
				if(setting.Length > 0)
				{
					// Only the first entry whose group check passes is shown. Order in the array
					// decides priority between player, ally and enemy entries.
					for(int i = 0; i < setting.Length; i++)
					{
						if(setting[i].CheckCombatant(group))
						{
							setting[i].settings.ShowFlyingText(combatant, this, add, realChange,
								isCritical, source);
							break;
						}
					}
				}
				// This is a reference comparison. The own texts are shown a second time only when
				// the modifier's list replaced them and 'Show With Traits' is on. This prevents
				// showing the same list twice when the fallback was taken.
				if(this.flyingText != setting &&
					this.flyingTextShowWithTraits && this.flyingText.Length > 0)
				{
					for(int i = 0; i < this.flyingText.Length; i++)
					{
						if(this.flyingText[i].CheckCombatant(group))
						{
							this.flyingText[i].settings.ShowFlyingText(combatant, this, add, realChange,
								isCritical, source);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the block flying text.
		/// </summary>
		/// <param name="combatant">The combatant the flying text will be shown on</param>
		/// <param name="flyingTextTargetObject">The object the flying text will be shown at.</param>
		public void ShowBlockFlyingText(Combatant combatant, UnityEngine.GameObject flyingTextTargetObject)
		{
			// Block texts are suppressed entirely when the combatant blocks blocking flying texts.
			if(combatant != null && !combatant.Setting.blockFlyingTextsBlocking)
			{
				bool success = false;
				if(this.flyingText.Length > 0)
				{
					int group = combatant.GetGroup();
					for(int i = 0; i < this.flyingText.Length; i++)
					{
						// An entry counts only if its group matches and its own block text was
						// actually shown. A matching entry that shows nothing lets the search
						// continue with later entries.
						if(this.flyingText[i].CheckCombatant(group) &&
							this.flyingText[i].settings.ShowBlockFlyingText(combatant,
								flyingTextTargetObject, this))
						{
							success = true;
							break;
						}
					}
				}
				// When no own entry displayed a block text, the battle system's default block
				// flying text is shown with an empty text argument.
				if(!success)
				{
					ORK.Access.Battle.ShowBlockFlyingText("", combatant,
						flyingTextTargetObject, this);
				}
			}
		}
		#endregion

		#region Change Schematics
		/// <summary>
		/// Starts the change schematics.
		/// </summary>
		/// <param name="value">Results value.</param>
		/// <param name="isCritical">If it is a critical hit.</param>
		/// <param name="isBlocked">If the change was blocked.</param>
		/// <param name="source">The source of change.</param>
		/// <param name="target">The target.</param>
		public void UseChangeSchematics(int value, int oldValue, int newValue,
			bool isCritical, bool isBlocked, StatusValueChangeSource source, Combatant target)
		{
			// 'target' is dereferenced directly, so it must not be null. When the combatant's
			// schematic settings replace status value change schematics, this status value's own
			// schematics are skipped.
			if(!target.Setting.schematicSettings.replaceSVChangeSchematics)
			{
				for(int i = 0; i < this.changeSchematic.Length; i++)
				{
					this.changeSchematic[i].StartSchematic(value, oldValue, newValue,
						isCritical, isBlocked, source, target);
				}
			}
			// The combatant's own change schematics for this status value always run, after any
			// status value schematics. They run whether or not replacement is enabled.
			for(int i = 0; i < target.Setting.schematicSettings.svChangeSchematic.Length; i++)
			{
				// Only combatant schematics bound to this exact status value are started. All
				// matching ones run, not just the first.
				if(target.Setting.schematicSettings.svChangeSchematic[i].
					status.Is(this))
				{
					target.Setting.schematicSettings.svChangeSchematic[i].
						StartSchematic(value, oldValue, newValue,
							isCritical, isBlocked, source, target);
				}
			}
		}
		#endregion
		#endregion
	}
}
