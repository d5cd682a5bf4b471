using System;

using UnityEngine;
 
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable()]
	[TextCode(typeof(DefenceModifierAsset), "Defence Modifier", "<defencemodifier.",
	          new string[] {
		"<defencemodifier.name=",
		"<defencemodifier.shortname=",
		"<defencemodifier.description=",
		"<defencemodifier.icon=",
		"<defencemodifier.custom guid=\"",
		"<defencemodifier.sub.name guid=\"",
		"<defencemodifier.sub.shortname guid=\"",
		"<defencemodifier.sub.description guid=\"",
		"<defencemodifier.sub.icon guid=\"",
		"<defencemodifier.sub.custom guid=\""},
	          new string[] {
		"Name", "Short Name", "Description", 
		"Icon",
		"Custom Content",
		"Attribute Name",
		"Attribute Short Name",
		"Attribute Description",
		"Attribute Icon",
		"Attribute Custom Content"},
	          customContentOption = new int[] {4, 9},
	          subContentOption = new int[] {5, 6, 7, 8, 9})]
	[EditorLanguageExport("DefenceModifier")]
	/// <summary>
	/// Represents a defence modifier setting.
	/// </summary>
	public class DefenceModifierSetting : BaseLanguageData, ISubData
	{
		[EditorFoldout("Defence Modifier Format", "The format used to display the values of this defence modifier.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownValueFormat", true), EditorEndCondition(), EditorAutoInit()]
		/// <summary>
		/// The value format.
		/// </summary>
		public AdvancedNumberFormat valueFormat;

		[EditorFoldout("Defence Modifier Change Format", "The format used to display the value changes of this defence modifier.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownChangeFormat", true), EditorEndCondition(), EditorAutoInit()]
		/// <summary>
		/// The value change format.
		/// </summary>
		public AdvancedNumberFormat valueChangeFormat;

		[EditorHelp("No Change Value Text", "This text replaces the current value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorEndFoldout()]
		[EditorLabel("<value> = current value"), EditorCondition("previewUseNoChangeValueText", true), EditorEndCondition(2), EditorAutoInit()]
		/// <summary>
		/// The preview text to replace the current value of this modifier.
		/// </summary>
		public LanguageData<TextContent> previewNoChangeValueText;

		[EditorHelp("No Change Change Text", "This text replaces the change value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorEndFoldout(3)]
		[EditorLabel("<change> = change value"), EditorCondition("previewUseNoChangeChangeText", true), EditorEndCondition(2), EditorAutoInit()]
		/// <summary>
		/// The preview text to replace the change value of this modifier.
		/// </summary>
		public LanguageData<TextContent> previewNoChangeChangeText;

		// Editor limit keeps the minimum no higher than the maximum.
		[EditorHelp("Minimum Value", "The minimum value possible for this defence modifier's attributes.", "")]
		[EditorFoldout("Modifier Settings", "Base settings for this defence modifier.", "")]
		[EditorLimit("maxValue", true)]
		/// <summary>
		/// The minimum value.
		/// </summary>
		public float minValue = -500;
		
		[EditorHelp("Maximum Value", "The maximum value possible for this defence modifier's attributes", "")]
		[EditorLimit("minValue", false)]
		/// <summary>
		/// The maximum value.
		/// </summary>
		public float maxValue = 500;

		// Above this, an attribute counts as a strength; the editor keeps it at 100 or more.
		[EditorHelp("Strength Display (>100)", "Define the value this defence modifier's attribute must be above to be recognized as a strength.\nStrengths can be displayed in HUDs and must be above 100, i.e. damage given will be above 100 %.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Traits Display Settings")]
		[EditorLimit(100, false)]
		/// <summary>
		/// The strength display.
		/// </summary>
		public float strengthDisplay = 100;

		// Between 0 and this, an attribute counts as a weakness.
		[EditorHelp("Weakness Display (0-100)", "Define the value this defence modifier's attribute must be below to be recognized as a weakness.\nWeaknesses can be displayed in HUDs and must be between 0 and 100, i.e. damage given will be below 100 % (but above 0 %).", "")]
		[EditorLimit(0, 100)]
		/// <summary>
		/// The weakness display.
		/// </summary>
		public float weaknessDisplay = 100;
		
		// Below this, an attribute counts as a recovery; the editor keeps it at 0 or less.
		[EditorHelp("Recovery Display (<0)", "Define the value this defence modifier's attribute must be below to be recognized as a recovery.\nRecoveries can be displayed in HUDs and must be below 0, i.e. damage given will be negative, healing instead of damaging.", "")]
		[EditorLimit(0, true)]
		/// <summary>
		/// The recovery display.
		/// </summary>
		public float recoveryDisplay = 0;

		[EditorHelp("Own Number Format", "This defence modifier overrides the default value format defined in the text display settings.", "")]
		[EditorSeparator()]
		/// <summary>
		/// True = own number format.
		/// </summary>
		public bool ownValueFormat = false;

		[EditorHelp("Own Change Format", "This defence modifier overrides the default value change format defined in the text display settings.", "")]
		/// <summary>
		/// True = own change format.
		/// </summary>
		public bool ownChangeFormat = false;

		[EditorFoldout("Immunity Flying Text", "The flying text is displayed when a combatant is immunte to damage due to a defence modifier's attribute being 0 (attacker's modifier attribute value).\n'<name>' will display the attribute's name.", "")]
		[EditorEndFoldout()]
		[EditorArray("Add Flying Text", "Add flying text settings.",
		             "", "Remove", "Remove this flying text settings.", "", isCopy = true, isMove = true, foldout = true,
		             foldoutText=new string[]{"Flying Text", "Define the flying texts that will be displayed and for which group they're used.", ""})]
		/// <summary>
		/// The immunity flying text.
		/// </summary>
		public AlliedStateSettings<FlyingTextContent>[] immunityFlyingText = new AlliedStateSettings<FlyingTextContent>[0];


		[EditorHelp("Own No Change Value Text", "This defence modifier overrides the default 'No Change Value Text' defined in the preview settings in 'UI > Text Display Settings'.", "")]
		[EditorFoldout("Preview Settings", "Settings for displaying previews for this defence modifier.", "", 
		               new string[]{"No Change Value Text", "Optionally use a text to replace the current value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements.", ""})]
		/// <summary>
		/// True = own text for no change values.
		/// </summary>
		public bool previewOwnNoChangeValueText = false;
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorCondition("previewOwnNoChangeValueText", true)]
		/// <summary>
		/// True = text that replaces current value of the modifier.
		/// </summary>
		public bool previewUseNoChangeValueText = false;
		

		[EditorHelp("Own No Change Change Text", "This defence modifier overrides the default 'No Change Change Text' defined in the preview settings in 'UI > Text Display Settings'.", "")]
		[EditorFoldout("No Change Change Text", "Optionally use a text to replace the change value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements.", "")]
		/// <summary>
		/// True = own no change change text.
		/// </summary>
		public bool previewOwnNoChangeChangeText = false;
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of this defence modifier when displaying a preview that doesn't change this defence modifier.\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorCondition("previewOwnNoChangeChangeText", true)]
		/// <summary>
		/// True = the text to replace the change value.
		/// </summary>
		public bool previewUseNoChangeChangeText = false;


		// At least one attribute always stays, since the editor won't remove the last one.
		[EditorArray("Add Attribute", "Adds a new attribute.",
		             "", "Remove", "Removes this attribute.", "",
		             noRemoveCount = 1, callbackRemove = "modifier:removed",
		             foldout = true, foldoutText = new string[]{"Attribute", "Set the name, icon and description of the attribute.", ""})]
		/// <summary>
		/// The modifier attributes.
		/// </summary>
		public DefenceModifierAttributeSetting[] attribute = new DefenceModifierAttributeSetting[] {new DefenceModifierAttributeSetting("New")};
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierSetting"/> class.
		/// </summary>
		public DefenceModifierSetting()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierSetting"/> class.
		/// </summary>
		/// <param name="name">The setting's name.</param>
		public DefenceModifierSetting(string name) : base (name)
		{
		}
		#endregion
		#region Import

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Sub ids and back references are reassigned after import so they match array
			// positions.
			this.SetSubIDs();
		}
		#endregion
		#region SubData

		/// <summary>
		/// Gets the editor sub data names.
		/// Only used by the editor.
		/// </summary>
		/// <returns>The editor sub data names.</returns>
		public virtual string[] GetEditorSubDataNames()
		{
			string[] names = new string[this.attribute.Length];
			
			for (int n = 0; n < this.attribute.Length; n++)
			{
				// Editor names are prefixed with the index, e.g. "0: New".
				names[n] = n + ": " + this.attribute[n].GetName();
			}
			
			return names;
		}

		/// <summary>
		/// Gets the sub data count of attribute array.
		/// </summary>
		/// <returns>The sub data count.</returns>
		public virtual int GetSubDataCount()
		{
			return this.attribute.Length;
		}

		/// <summary>
		/// Sets the sub IDs.
		/// </summary>
		public void SetSubIDs()
		{
			for (int n = 0; n < this.attribute.Length; n++)
			{
				// An attribute's id is always its array index, so reordering changes ids.
				this.attribute[n].ID = n;
				this.attribute[n].SetBaseModifier(this);
			}
		}
		#endregion
		#region Functions

		/// <summary>
		/// Shows the immunity flying text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="attributeID">Attribute ID.</param>
		public void ShowImmunityFlyingText(Combatant combatant, GameObject flyingTextTargetObject, int attributeID)
		{
			if (combatant.Setting.blockFlyingTextsModifierImmunity == false)
			{
				if (attributeID >= 0 && attributeID < this.attribute.Length)
				{
					// The attribute's own texts and the modifier texts both show the attribute name.
					if (this.attribute[attributeID].ownImmunityFlyingText == true)
					{
						int group = combatant.GetGroup();
						
						for (int n = 0; n < this.attribute[attributeID].immunityFlyingText.Length; n++)
						{
							if (this.attribute[attributeID].immunityFlyingText[n].CheckCombatant(group) == true)
							{
								this.attribute[attributeID].immunityFlyingText[n].settings.ShowText(this.attribute[attributeID].GetName(), combatant, flyingTextTargetObject, this.attribute[attributeID]);
								// Only the first flying text whose group check passes is shown.
								break;
							}
						}
					}
					else
					{
						int group = combatant.GetGroup();
						
						for (int n = 0; n < this.immunityFlyingText.Length; n++)
						{
							if (this.immunityFlyingText[n].CheckCombatant(group) == true)
							{
								this.immunityFlyingText[n].settings.ShowText(this.attribute[attributeID].GetName(), combatant, flyingTextTargetObject, this.attribute[attributeID]);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Limit the specified value.
		/// </summary>
		/// <param name="value">Value.</param>
		public void Limit(ref float value)
		{
			// Values are clamped to min and max, e.g. 600 with max 500 becomes 500.
			if (value < this.minValue)
			{
				value = this.minValue;
			}
			else if (value > this.maxValue)
			{
				value = this.maxValue;
			}
		}

		/// <summary>
		/// Formats the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="value">Value.</param>
		public string FormatValue(float value)
		{
			// Falls back to the shared defence modifier format unless this setting has its own.
			return this.ownValueFormat == true
				? this.valueFormat.FormatFloat(value)
				: ORK.TextDisplaySettings.numberFormatting.defenceModifierFormat.FormatFloat(value);
		}

		/// <summary>
		/// Formats the value change.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="value">Value.</param>
		public string FormatChangeValue(float value)
		{
			return this.ownChangeFormat == true
				? this.valueChangeFormat.FormatFloat(value)
				: ORK.TextDisplaySettings.numberFormatting.defenceModifierChangeFormat.FormatFloat(value);
		}
		#endregion
		
		#region ITypeContent implementation

		/// <summary>
		/// Gets the sub content object at the given index.
		/// </summary>
		/// <returns>The sub content object.</returns>
		/// <param name="index">Sub data index.</param>
		public virtual IContent GetSubDataContent(int index)
		{
			if (index >= 0 && index < this.attribute.Length)
			{
				return this.attribute[index];
			}

			// Out of range indices give null.
			return null;
		}
		#endregion
	}
}
