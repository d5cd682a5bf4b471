/*
 * Defines one attack modifier: value limits, the thresholds that classify an attribute value as
 * strength, weakness or recovery, number formats, preview texts, shared flying texts and the list
 * of attributes it owns. SetData calls SetSubIDs so each attribute's ID equals its array index and
 * each attribute points back to this modifier, which the attributes need for their own lookups.
 * The sub-data methods give the editor and text codes indexed access to the attributes.
 * ShowImmunityFlyingText, Limit and the two format methods serve runtime display and clamping.
 */
using UnityEngine;
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The two string arrays line up by index. Entries 0 to 4 are modifier codes and 5 to 9 are
	/// attribute (sub) codes, so customContentOption 4 and 9 mark the two custom content codes and
	/// subContentOption 5 to 9 marks the attribute ones.
	/// </summary>
	[TextCode(typeof(AttackModifierAsset), "Attack Modifier", "<attackmodifier.",
	   new string[] { "<attackmodifier.name=", "<attackmodifier.shortname=", "<attackmodifier.description=",
		   "<attackmodifier.icon=", "<attackmodifier.custom guid=\"", "<attackmodifier.sub.name guid=\"",
		   "<attackmodifier.sub.shortname guid=\"", "<attackmodifier.sub.description guid=\"",
		   "<attackmodifier.sub.icon guid=\"", "<attackmodifier.sub.custom guid=\""},
	   new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content",
		   "Attribute Name", "Attribute Short Name", "Attribute Description", "Attribute Icon", "Attribute Custom Content"},
		   customContentOption = new int[] { 4, 9 }, subContentOption = new int[] { 5, 6, 7, 8, 9 })]
	[EditorLanguageExport("AttackModifier")]
	public class AttackModifierSetting : BaseLanguageData, ISubData
	{
		// Used by FormatValue only when ownValueFormat is set; otherwise the global attack
		// modifier format applies.
		[EditorFoldout("Attack Modifier Format", "The format used to display the values of this attack modifier.")]
		[EditorEndFoldout]
		[EditorCondition("ownValueFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat valueFormat;

		// Used by FormatChangeValue only when ownChangeFormat is set; otherwise the global change
		// format applies.
		[EditorFoldout("Attack Modifier Change Format", "The format used to display the value changes of this attack modifier.")]
		[EditorEndFoldout]
		[EditorCondition("ownChangeFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat valueChangeFormat;

		// Edited only when previewUseNoChangeValueText is set, which itself appears only when
		// previewOwnNoChangeValueText is set.
		[EditorHelp("No Change Value Text", "This text replaces the current value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements.")]
		[EditorEndFoldout]
		[EditorLabel("<value> = current value")]
		[EditorCondition("previewUseNoChangeValueText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("AttackModifierNoChange")]
		public LanguageData<TextContent> previewNoChangeValueText;

		// Gated the same way by previewUseNoChangeChangeText and previewOwnNoChangeChangeText.
		[EditorHelp("No Change Change Text", "This text replaces the change value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements.")]
		[EditorEndFoldout(3)]
		[EditorLabel("<change> = change value")]
		[EditorCondition("previewUseNoChangeChangeText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("AtackModifierNoChangeChange")]
		public LanguageData<TextContent> previewNoChangeChangeText;

		// Lower bound applied by Limit; the editor keeps it tied to maxValue.
		[EditorHelp("Minimum Value", "The minimum value possible for this attack modifier's attributes.")]
		[EditorFoldout("Modifier Settings", "Base settings for this attack modifier.")]
		[EditorLimit("maxValue", true)]
		public float minValue = -500;
		[EditorHelp("Maximum Value", "The maximum value possible for this attack modifier's attributes")]
		[EditorLimit("minValue", false)]
		public float maxValue = 500;
		// GetFlyingText treats a value strictly above 0 and strictly below this as a strength:
		// with 100, a value of 99.9 counts and 100 does not.
		[EditorHelp("Strength Display (0-100)", "Define the value this attack modifier's attribute must be below to be recognized as a strength.\nStrengths can be displayed in HUDs and must be between 0 and 100, i.e. damage received will be below 100 % (but above 0 %).")]
		[EditorSeparator]
		[EditorTitleLabel("Traits Display Settings")]
		[EditorLimit(0, 100)]
		public float strengthDisplay = 100;
		// A value must be strictly above this to count as a weakness: with 100, a value of 100.1
		// counts and 100 does not.
		[EditorHelp("Weakness Display (>100)", "Define the value this attack modifier's attribute must be above to be recognized as a weakness.\nWeaknesses can be displayed in HUDs and must be above 100, i.e. damage received will be above 100 %.")]
		[EditorLimit(100, false)]
		public float weaknessDisplay = 100;
		// A value must be strictly below this to count as a recovery: with 0, a value of -0.1
		// counts and 0 does not.
		[EditorHelp("Recovery Display (<0)", "Define the value this attack modifier's attribute must be below to be recognized as a recovery.\nRecoveries can be displayed in HUDs and must be below 0, i.e. damage received will be negative, healing instead of damaging.")]
		[EditorLimit(0, true)]
		public float recoveryDisplay = 0;

		[EditorHelp("Own Value Format", "This attack modifier overrides the default value format defined in the text display settings.")]
		[EditorSeparator]
		public bool ownValueFormat = false;

		[EditorHelp("Own Change Format", "This attack modifier overrides the default value change format defined in the text display settings.")]
		public bool ownChangeFormat = false;

		// Shared immunity texts, used for any attribute whose ownImmunityFlyingText is off.
		[EditorFoldout("Immunity Flying Text", "The flying text is displayed when a combatant is immune to damage due to an attack modifier's attribute being 0 (target's attribute value).\n'<name>' will display the attribute's name.")]
		[EditorEndFoldout]
		[EditorArray("Add Flying Text", "Add flying text settings.",
		"", "Remove", "Remove this flying text settings.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Flying Text", "Define the flying texts that will be displayed and for which group they're used.", "" })]
		public AlliedStateSettings<FlyingTextContent>[] immunityFlyingText = new AlliedStateSettings<FlyingTextContent>[0];

		// Fallback used by GetFlyingText for attributes whose own strength flag is off; the
		// weakness and recovery arrays below work the same way.
		[EditorFoldout("Strength Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a strength of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		[EditorEndFoldout]
		[EditorArray("Add Strength Flying Text", "Add strength flying texts.",
		"", "Remove", "Remove this strength flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Strength Flying Text", "Define the status value and flying texts that will be displayed.", "" })]
		public StatusValueFlyingTextOverride[] strengthFlyingText = new StatusValueFlyingTextOverride[0];

		[EditorFoldout("Weakness Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a weakness of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		[EditorEndFoldout]
		[EditorArray("Add Weakness Flying Text", "Add weakness flying texts.",
		"", "Remove", "Remove this weakness flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Weakness Flying Text", "Define the status value and flying texts that will be displayed.", "" })]
		public StatusValueFlyingTextOverride[] weaknessFlyingText = new StatusValueFlyingTextOverride[0];

		[EditorFoldout("Recovery Flying Text", "Optionally use a different flying text for status value changes when the status value change uses this attack modifier and the used attribute is a recovery of the combatant.\nThis'll replace the flying texts of the status value.\nPlease note that the 'Block' flying texts will not be used.")]
		[EditorEndFoldout]
		[EditorArray("Add Recovery Flying Text", "Add recovery flying texts.",
		"", "Remove", "Remove this recovery flying text.", "",
		isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Recovery Flying Text", "Define the status value and flying texts that will be displayed.", "" })]
		public StatusValueFlyingTextOverride[] recoveryFlyingText = new StatusValueFlyingTextOverride[0];

		// Each preview override is a chain of flags: the own flag reveals the use flag, and the
		// use flag reveals the replacement text.
		[EditorHelp("Own No Change Value Text", "This attack modifier overrides the default 'No Change Value Text' defined in the preview settings in 'UI > Text Display Settings'.")]
		[EditorFoldout("Preview Settings", "Settings for displaying previews for this attack modifier.", "",
			"No Change Value Text",
			"Optionally use a text to replace the current value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements.",
			"")]
		public bool previewOwnNoChangeValueText = false;
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements.")]
		[EditorCondition("previewOwnNoChangeValueText", true)]
		public bool previewUseNoChangeValueText = false;

		[EditorHelp("Own No Change Change Text", "This attack modifier overrides the default 'No Change Change Text' defined in the preview settings in 'UI > Text Display Settings'.")]
		[EditorFoldout("No Change Change Text",
			"Optionally use a text to replace the change value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements.")]
		public bool previewOwnNoChangeChangeText = false;
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of this attack modifier when displaying a preview that doesn't change this attack modifier.\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements.")]
		[EditorCondition("previewOwnNoChangeChangeText", true)]
		public bool previewUseNoChangeChangeText = false;

		// Starts with one attribute named "New". After the array changes, SetSubIDs must run again
		// so IDs and back references match the new indices.
		[EditorArray("Add Attribute", "Adds a new attribute.",
			"", "Remove", "Removes this attribute.", "",
			noRemoveCount = 1, callbackRemove = "modifier:removed", foldout = true, foldoutText = new string[] { "Attribute", "Set the name, icon and description of the attribute.", "" })]
		public AttackModifierAttributeSetting[] attribute = new AttackModifierAttributeSetting[] { new AttackModifierAttributeSetting("New") };

		public AttackModifierSetting()
		{
		}

		public AttackModifierSetting(string name) : base(name)
		{
		}

		// SetSubIDs runs after the base call, so the attributes present when SetData returns carry
		// index IDs and a back reference to this modifier.
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			this.SetSubIDs();
		}

		// Builds editor labels of the form "index: name", for example "0: New" for the default
		// attribute.
		public virtual string[] GetEditorSubDataNames()
		{
			string[] values = new string[this.attribute.Length];
			for (int v = 0; v < this.attribute.Length; v++)
			{
				values[v] = v + ": " + this.attribute[v].GetName();
			}
			return values;
		}

		public virtual int GetSubDataCount()
		{
			return this.attribute.Length;
		}

		// Writes each attribute's array index into its ID and links it to this modifier;
		// GetFlyingText and GetTypeContent on the attributes rely on both.
		public void SetSubIDs()
		{
			for (int i = 0; i < this.attribute.Length; i++)
			{
				this.attribute[i].ID = i;
				this.attribute[i].SetBaseModifier(this);
			}
		}

		// Does nothing when the combatant is null, the combatant's setting blocks modifier
		// immunity texts, or attributeID is outside the attribute array. Otherwise it shows at
		// most one text, chosen from the attribute's own list or the shared list.
		public void ShowImmunityFlyingText(Combatant combatant, GameObject flyingTextTargetObject, int attributeID)
		{
			if (combatant != null && !combatant.Setting.blockFlyingTextsModifierImmunity)
			{
				if (attributeID >= 0 && attributeID < this.attribute.Length)
				{
					if (this.attribute[attributeID].ownImmunityFlyingText)
					{
						// The combatant's group is what CheckCombatant tests; the loop stops at
						// the first entry that passes, so entry order sets priority.
						int group = combatant.GetGroup();
						for (int i = 0; i < this.attribute[attributeID].immunityFlyingText.Length; i++)
						{
							if (this.attribute[attributeID].immunityFlyingText[i].CheckCombatant(group))
							{
								// The attribute's own texts receive the attribute's name here,
								// as do the modifier's shared texts below.
								this.attribute[attributeID].immunityFlyingText[i].settings.ShowText(this.attribute[attributeID].GetName(), combatant, flyingTextTargetObject, this.attribute[attributeID]);
								break;
							}
						}
					}
					else
					{
						int group = combatant.GetGroup();
						for (int i = 0; i < this.immunityFlyingText.Length; i++)
						{
							if (this.immunityFlyingText[i].CheckCombatant(group))
							{
								// The attribute's name and the attribute itself are passed to the
								// shared text, so one shared entry can serve every attribute.
								this.immunityFlyingText[i].settings.ShowText(this.attribute[attributeID].GetName(), combatant, flyingTextTargetObject, this.attribute[attributeID]);
								break;
							}
						}
					}
				}
			}
		}

		// Clamps in place to the range from minValue to maxValue; with the defaults, 620 becomes
		// 500 and -700 becomes -500. The minimum is checked first.
		public void Limit(ref float value)
		{
			if (value < this.minValue)
			{
				value = this.minValue;
			}
			else if (value > this.maxValue)
			{
				value = this.maxValue;
			}
		}

		// Falls back to the global attack modifier format from the text display settings unless
		// this modifier has its own.
		public string FormatValue(float value)
		{
			return (this.ownValueFormat ? this.valueFormat.FormatFloat(value) : ORK.TextDisplaySettings.numberFormatting.attackModifierFormat.FormatFloat(value));
		}

		public string FormatChangeValue(float value)
		{
			return (this.ownChangeFormat ? this.valueChangeFormat.FormatFloat(value) : ORK.TextDisplaySettings.numberFormatting.attackModifierChangeFormat.FormatFloat(value));
		}

		// Returns null for an index outside the attribute array instead of throwing.
		public virtual IContent GetSubDataContent(int index)
		{
			if (index >= 0 && index < this.attribute.Length)
			{
				return this.attribute[index];
			}
			return null;
		}
	}
}
