/*
 * Holds the editor settings that decide when a bestiary reveals each kind of combatant detail:
 * attack modifier values, defence modifier IDs, defence modifier values, equipment and status
 * values. Each holds the placeholder text shown while that detail is unknown. Every class pairs a
 * learnOn trigger with a localized placeholder that starts as "???", and the status value class
 * adds a flag for value bars. None of the classes has logic of its own: every constructor is
 * empty, so the field initializers are the defaults each new instance starts with.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class BestiaryAttackModifierSettings : BaseData
	{
		/// <summary>
		/// Defaults to Attack, while defence modifier IDs, equipment and status values default to
		/// Encounter and defence modifier values to AttackedBy, so the kinds of information are
		/// revealed at different moments unless reconfigured.
		/// </summary>
		[EditorHelp("Learn On", "Select how attack modifier attribute values are learned:\n" +
		            "- None: They aren't learned automatically.\n" +
		            "- Encounter: They are learned when encountering a combatant (all modifiers).\n" +
		            "- Attack: They are learned when attacking a combatant with the different modifier attributes (single attribute).\n" +
		            "- Attacked By: They are learned when a player group member is attacked by a combatant (all modifiers).\n" +
		            "- Death: They are learned when the combatant has been killed (all modifiers).", "")]
		public BestiaryLearnType learnOn = BestiaryLearnType.Attack;
		
		/// <summary>
		/// EditorSeparator and EditorTitleLabel put this field in its own titled group below
		/// learnOn in the editor; the "???" given to the constructor is only the initial text and
		/// can be replaced per language.
		/// </summary>
		[EditorHelp("Unknown Value", "The text used to display the value of an unknown attack modifier attribute.\n" +
		            "Note that this text will only replace the value, not any other information of the attack modifier.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Unknown Value Text")]
		public LanguageData<TextContent> unknownText = new LanguageData<TextContent>("???");
		
		/// <summary>
		/// Empty on purpose: a new instance gets learnOn = Attack and the "???" placeholder purely
		/// from the field initializers.
		/// </summary>
		public BestiaryAttackModifierSettings ()
		{
		}
	}
	
	public class BestiaryDefenceModifierIDSettings : BaseData
	{
		/// <summary>
		/// Defaults to Encounter, the same trigger used by equipment and status values.
		/// </summary>
		[EditorHelp("Learn On", "Select how defence modifier IDs are learned:\n" +
		            "- None: They aren't learned automatically.\n" +
		            "- Encounter: They are learned when encountering a combatant.\n" +
		            "- Attack: They are learned when attacking a combatant.\n" +
		            "- Attacked By: They are learned when a player group member is attacked by a combatant.\n" +
		            "- Death: They are learned when the combatant has been killed.\n" +
		            "All defence modifier IDs are learned at the same time.", "")]
		public BestiaryLearnType learnOn = BestiaryLearnType.Encounter;
		
		[EditorHelp("Unknown Modifier ID", "The text used to display the unknown defence modifier ID of a combatant.\n" +
		            "Note that this text will only replace the name of the defence modifier attribute, other information (e.g. icons) will be ignored/not displayed when displayed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Unknown Modifier ID Text")]
		public LanguageData<TextContent> unknownText = new LanguageData<TextContent>("???");
		
		/// <summary>
		/// Empty, so learnOn = Encounter and "???" come from the initializers.
		/// </summary>
		public BestiaryDefenceModifierIDSettings ()
		{
		}
	}
	
	public class BestiaryDefenceModifierSettings : BaseData
	{
		/// <summary>
		/// AttackedBy is the default here and in no other class of this group.
		/// </summary>
		[EditorHelp("Learn On", "Select how defence modifier values are learned:\n" +
		            "- None: They aren't learned automatically.\n" +
		            "- Encounter: They are learned when encountering a combatant (all modifiers).\n" +
		            "- Attack: They are learned when attacking a combatant (all modifiers).\n" +
		            "- Attacked By: They are learned when a player group member is attacked by a combatant with the different modifiers (single attribute).\n" +
		            "- Death: They are learned when the combatant has been killed (all modifiers).", "")]
		public BestiaryLearnType learnOn = BestiaryLearnType.AttackedBy;
		
		[EditorHelp("Unknown Value", "The text used to display the value of an unknown defence modifier.\n" +
		            "Note that this text will only replace the value, not any other information of the defence modifier.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Unknown Value Text")]
		public LanguageData<TextContent> unknownText = new LanguageData<TextContent>("???");
		
		/// <summary>
		/// Empty, so learnOn = AttackedBy and "???" come from the initializers.
		/// </summary>
		public BestiaryDefenceModifierSettings ()
		{
		}
	}
	
	public class BestiaryEquipmentSettings : BaseData
	{
		/// <summary>
		/// Defaults to Encounter.
		/// </summary>
		[EditorHelp("Learn On", "Select how equipped equipment is learned:\n" +
		            "- None: They aren't learned automatically.\n" +
		            "- Encounter: They are learned when encountering a combatant.\n" +
		            "- Attack: They are learned when attacking a combatant.\n" +
		            "- Attacked By: They are learned when a player group member is attacked by a combatant.\n" +
		            "- Death: They are learned when the combatant has been killed.\n" +
		            "All equipment is learned at the same time.", "")]
		public BestiaryLearnType learnOn = BestiaryLearnType.Encounter;
		
		[EditorHelp("Unknown Equipment", "The text used to display the unknown equipment of a combatant.\n" +
		            "Note that this text will only replace the name of the equipment, other information (e.g. icons) will be ignored when displayed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Unknown Equipment Text")]
		public LanguageData<TextContent> unknownText = new LanguageData<TextContent>("???");
		
		/// <summary>
		/// Empty, so learnOn = Encounter and "???" come from the initializers.
		/// </summary>
		public BestiaryEquipmentSettings ()
		{
		}
	}
	
	public class BestiaryStatusValueSettings : BaseData
	{
		[EditorHelp("Learn On", "Select how status values are learned:\n" +
		            "- None: They aren't learned automatically.\n" +
		            "- Encounter: They are learned when encountering a combatant.\n" +
		            "- Attack: They are learned when attacking a combatant.\n" +
		            "- Attacked By: They are learned when a player group member is attacked by a combatant.\n" +
		            "- Death: They are learned when the combatant has been killed.\n" +
		            "All status values are learned at the same time.", "")]
		public BestiaryLearnType learnOn = BestiaryLearnType.Encounter;
		
		/// <summary>
		/// False by default, so unknown status values keep their bars until this flag is turned on.
		/// </summary>
		[EditorHelp("No Value Bars", "Unknown status values won't display value bars.\nIf disabled, the value bars will also be displayed for unknown status values.", "")]
		public bool noValueBars = false;
		
		[EditorHelp("Unknown Value Text", "The text used to display the value of an unknown status value.\n" +
		            "Note that this text will only replace the value, not any other information of the status value.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Unknown Value Text")]
		public LanguageData<TextContent> unknownText = new LanguageData<TextContent>("???");
		
		/// <summary>
		/// Empty, so learnOn = Encounter, noValueBars = false and "???" come from the initializers.
		/// </summary>
		public BestiaryStatusValueSettings ()
		{
		}
	}
}
