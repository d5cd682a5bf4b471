/*
 * Configuration data for combatant status previews: which interactions refresh a preview, which
 * combatants receive one, which costs and status changes abilities, items and other actions show,
 * how shown values blink, and which texts stand in when a preview leaves a value unchanged. The
 * class has no methods and consists only of public fields with defaults, while its attributes lay
 * out the editor. EditorCondition attributes name a bool field by string, so renaming one of those
 * bools means updating every string that refers to it. Each LanguageData text near the top pairs
 * with a use-text bool near the bottom, showing only while that bool is true and closing the
 * foldout that bool opens.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds the information about how to use the preview functionality.
	/// </summary>
	public class PreviewSettings : BaseData
	{
		#region Properties
		/// <summary>
		/// Shown only while svUseNoChangeValueText is true. It has no initializer and relies on
		/// EditorAutoInit, unlike minMaxRangeText, which sets its default text directly. Its
		/// EditorEndFoldout closes the inner 'No Change Value Text' foldout opened on
		/// svUseNoChangeValueText.
		/// </summary>
		[EditorHelp("No Change Value Text", "This text replaces the current value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<value>' text code in 'Status Value' HUD elements.", "")]
		[EditorLabel("<value> = current value")]
        [EditorCondition("svUseNoChangeValueText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("SVNoChange")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public LanguageData<TextContent> svNoChangeValueText;
		/// <summary>
		/// EditorEndFoldout(2) closes two levels: the 'No Change Change Value Text' foldout opened
		/// on svUseNoChangeChangeText and the outer 'Status Value Settings' foldout opened on
		/// svUseNoChangeValueText. Adding a field to this section means keeping these open and
		/// close counts matched.
		/// </summary>
		[EditorHelp("No Change Change Text", "This text replaces the change value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<change>' text code in 'Status Value' HUD elements.", "")]
		[EditorLabel("<change> = change value")]
        [EditorCondition("svUseNoChangeChangeText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("SVNoChangeChange")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public LanguageData<TextContent> svNoChangeChangeText;

		/// <summary>
		/// Same structure as the status value pair, tied to attackModifierUseNoChangeValueText by
		/// its condition string. Each of the six no-change text fields uses a different
		/// EditorLanguageExport key.
		/// </summary>
		[EditorHelp("No Change Value Text", "This text replaces the current value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements.", "")]
		[EditorLabel("<value> = current value")]
		[EditorCondition("attackModifierUseNoChangeValueText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("AttackModifierNoChange")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public LanguageData<TextContent> attackModifierNoChangeValueText;
		/// <summary>
		/// Closes both levels for the attack modifier section: the nested foldout of
		/// attackModifierUseNoChangeChangeText and the outer 'Attack Modifier Settings' foldout,
		/// matching the count of 2.
		/// </summary>
		[EditorHelp("No Change Change Text", "This text replaces the change value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements.", "")]
		[EditorLabel("<change> = change value")]
		[EditorCondition("attackModifierUseNoChangeChangeText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("AttackModifierNoChangeChange")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public LanguageData<TextContent> attackModifierNoChangeChangeText;
		
		/// <summary>
		/// Defence modifier counterpart, shown while defenceModifierUseNoChangeValueText is true.
		/// The status value, attack modifier and defence modifier sections have the same layout and
		/// differ only in field names, condition strings and export keys.
		/// </summary>
		[EditorHelp("No Change Value Text", "This text replaces the current value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements.", "")]
        [EditorLabel("<value> = current value")]
		[EditorCondition("defenceModifierUseNoChangeValueText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("DefenceModifierNoChange")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public LanguageData<TextContent> defenceModifierNoChangeValueText;
		/// <summary>
		/// Closes the two foldout levels opened by defenceModifierUseNoChangeValueText and
		/// defenceModifierUseNoChangeChangeText, ending the 'Defence Modifier Settings' section.
		/// </summary>
		[EditorHelp("No Change Change Text", "This text replaces the change value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorLabel("<change> = change value")]
        [EditorCondition("defenceModifierUseNoChangeChangeText", true)]
		[EditorAutoInit]
		[EditorLanguageExport("DefenceModifierNoChangeChange")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public LanguageData<TextContent> defenceModifierNoChangeChangeText;

		/// <summary>
		/// The four trigger switches are independent and all default to false. With default
		/// settings, none of tooltip, drag, action selection or target selection refreshes the
		/// combatant preview.
		/// </summary>
		[EditorHelp("Tooltip Preview", "Hovering the cursor over a choice or shortcut that provides a tooltip will update the preview for combatants.", "")]
		public bool tooltipPreview = false;
		[EditorHelp("Drag Preview", "Dragging a choice or shortcut will update the preview for combatants.", "")]
		public bool dragPreview = false;

		[EditorHelp("Action Selection Preview", "The action selection in the battle menu will update the preview for combatants.", "")]
		public bool actionSelectionPreview = false;
		[EditorHelp("Target Selection Preview", "The target selection will update the preview for combatants.", "")]
		public bool targetSelectionPreview = false;

		/// <summary>
		/// Both selection-preview switches default to false. A tooltip preview then cannot replace
		/// a running target or grid move selection preview, and a cursor over a HUD leaves that
		/// preview visible.
		/// </summary>
		[EditorHelp("Overrule Selection Previews", "Selection previews (e.g. during target selection or grid move selection) can be overruled by other previews (e.g. from a tooltip when hovering over a shortcut bar).", "")]
		public bool overruleSelectionPreviews = false;
		[EditorHelp("UI Hides Selection Previews", "Selection previews (e.g. during target selection or grid move selection) are hidden while the cursor is over a UI (e.g. a HUD).", "")]
		public bool uiHidesSelectionPreviews = false;
		
		/// <summary>
		/// Defaults to true, which limits previews to the player group. The EditorCondition on
		/// isEnemy hides every combatant filter and per-type switch down to othersPreviewEquipment,
		/// whose EditorEndCondition closes that section.
		/// </summary>
		[EditorHelp("Only Player Group", "Only the player group will have status previews." +
			"\nIf disabled, you can also have status previews for other combatants based on defined settings." +
			"\nPlease note that the player group will always have status previews.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public bool onlyPlayerGroup = true;
		/// <summary>
		/// Consider acts as a three-way filter: Yes keeps only matching combatants, No keeps only
		/// non-matching ones, and Ignore keeps all. The default Ignore means hostility does not
		/// restrict previews.
		/// </summary>
		[EditorHelp("Enemy Combatants", "Enemy combatants will have status previews:" +
			"\n- Yes: Only enemy combatants." +
			"\n- No: Only allied combatants." +
			"\n- Ignore: All combatants.", "")]
		[EditorCondition("onlyPlayerGroup", false)]
		public Consider isEnemy = Consider.Ignore;
		/// <summary>
		/// With the default No, a dead combatant is excluded by this filter even while isEnemy and
		/// inBattle are both Ignore.
		/// </summary>
		[EditorHelp("Dead Combatants", "Dead combatants will have status previews:" +
			"\n- Yes: Only dead combatants." +
			"\n- No: Only alive combatants." +
			"\n- Ignore: All combatants.", "")]
		public Consider isDead = Consider.No;
		/// <summary>
		/// The default Ignore means being in or out of battle does not restrict previews.
		/// </summary>
		[EditorHelp("Combatants In Battle", "Combatants currently in battle will have status previews:" +
			"\n- Yes: Only combatants in battle." +
			"\n- No: Only combatants out of battle." +
			"\n- Ignore: All combatants.", "")]
		public Consider inBattle = Consider.Ignore;

		/// <summary>
		/// These three switches apply only to combatants outside the player group. They sit inside
		/// the onlyPlayerGroup condition, so they are hidden while onlyPlayerGroup is true.
		/// </summary>
		[EditorHelp("Preview Abilities", "Ability previews are displayed for other combatants than the player group.", "")]
		public bool othersPreviewAbilities = true;
		[EditorHelp("Preview Items", "Item previews are displayed for other combatants than the player group.", "")]
		public bool othersPreviewItems = true;
		[EditorHelp("Preview Equipment", "Equipment previews are displayed for other combatants than the player group.", "")]
		[EditorEndCondition]
		public bool othersPreviewEquipment = true;

		/// <summary>
		/// In the ability section, use costs, user changes and target changes default to true,
		/// while action cost and critical changes default to false.
		/// </summary>
		[EditorHelp("Ability Use Costs", "The use costs of abilities will be displayed by the preview.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Ability Previews")]
		public bool abilityUseCosts = true;
		[EditorHelp("Ability Action Cost", "The action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool abilityActionCost = false;
		[EditorHelp("Ability User Changes", "The user status changes of abilities will be displayed by the preview.", "")]
		public bool abilityUserChanges = true;
		[EditorHelp("Ability Target Changes", "The target status changes of abilities will be displayed by the preview.", "")]
		public bool abilityTargetChanges = true;
		/// <summary>
		/// Works as a fallback: critical changes are displayed only when the normal changes changed
		/// nothing. For example, if an ability's normal target changes leave every value as it was,
		/// its critical changes are shown instead when this is true.
		/// </summary>
		[EditorHelp("Ability Critical Changes", "The critical user/target status changes of abilities will be displayed if the normal changes didn't change anything.", "")]
		public bool abilityCriticalChanges = false;

		/// <summary>
		/// The item section mirrors the ability section field for field, with the same defaults.
		/// </summary>
		[EditorHelp("Item Use Costs", "The use costs of items will be displayed by the preview.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Item Previews")]
		public bool itemUseCosts = true;
		[EditorHelp("Item Action Cost", "The action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool itemActionCost = false;
		[EditorHelp("Item User Changes", "The user status changes of items will be displayed by the preview.", "")]
		public bool itemUserChanges = true;
		[EditorHelp("Item Target Changes", "The target status changes of items will be displayed by the preview.", "")]
		public bool itemTargetChanges = true;
		/// <summary>
		/// Applies the same fallback as abilityCriticalChanges to items.
		/// </summary>
		[EditorHelp("Item Critical Changes", "The critical user/target status changes of items will be displayed if the normal changes didn't change anything.", "")]
		public bool itemCriticalChanges = false;

		/// <summary>
		/// Action cost switches for actions that are neither abilities nor items; every one in this
		/// group defaults to false.
		/// </summary>
		[EditorHelp("Defend Action Cost", "The defend action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Other Action Previews")]
		public bool defendActionCost = false;
		[EditorHelp("Escape Action Cost", "The escape action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool escapeActionCost = false;
		[EditorHelp("None Action Cost", "The none (do nothing) action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool noneActionCost = false;
		/// <summary>
		/// Grid moves have three separate switches, for action cost, move cost and status value
		/// cost, so each kind of cost can be shown alone.
		/// </summary>
		[EditorHelp("Grid Move Action Cost", "The grid move action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool gridMoveActionCost = false;
		[EditorHelp("Grid Move Move Cost", "The grid move move cost changes will be displayed by the preview.", "")]
		public bool gridMoveMoveCost = false;
		[EditorHelp("Grid Move Status Value Cost", "The grid move status value cost changes will be displayed by the preview.", "")]
		public bool gridMoveStatusValueCost = false;
		[EditorHelp("Change Member Action Cost", "The change member action cost changes (i.e. actions per turn in 'Turn Based' and 'Phase' battles) will be displayed by the preview.", "")]
		public bool changeMemberActionCost = false;

		/// <summary>
		/// Blinking is off by default. blinkTime, blinkStartWithPreview and
		/// blinkTargetCursorOverReset are shown only while blinkPreview is true, and the condition
		/// closes at blinkTargetCursorOverReset.
		/// </summary>
		[EditorHelp("Blink Preview", "Displayed preview values will blink between the actual value and the preview value in a defined amount of time.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Preview Blinking")]
		public bool blinkPreview = false;
		/// <summary>
		/// Sets the length of each phase. With 1 and blinkStartWithPreview true, the preview value
		/// shows for 1 s, then the actual value for 1 s, and so on alternating. EditorLimit sets 0
		/// as the bound in the editor.
		/// </summary>
		[EditorHelp("Blink Time (s)", "The time in seconds before switching between actual value and preview value.", "")]
        [EditorCondition("blinkPreview", true)]
		[EditorLimit(0f, false)]
		public float blinkTime = 1f;
		/// <summary>
		/// When false, the same cycle begins with the actual value instead; with blinkTime 1, the
		/// current value shows for the first second and the preview value for the next.
		/// </summary>
		[EditorHelp("Start With Preview", "Blinking starts with the preview values." +
			"\nIf disabled, blinking starts with the current values.", "")]
		public bool blinkStartWithPreview = true;
		/// <summary>
		/// Takes effect only where cursor over is in use. When true, hovering a target restarts the
		/// cycle from the current value, whatever blinkStartWithPreview says.
		/// </summary>
		[EditorHelp("Target Cursor Over Reset", "Hovering the cursor over a target in battle will reset blinking to start from the current value." +
			"\nOnly used if cursor over is used in any form, e.g. when using cursor over selection in target selections.", "")]
		[EditorEndCondition]
		public bool blinkTargetCursorOverReset = false;

		/// <summary>
		/// Unlike the no-change texts, this text is initialized inline with '&lt;min&gt; ~
		/// &lt;max&gt;'. A preview with minimum 5 and maximum 12 would read '5 ~ 12' unless the
		/// text is changed.
		/// </summary>
		[EditorHelp("Min/Max Range Text", "The default text used for displaying a preview with a minimum and maximum value.\nThis is e.g. used for previewing abilities using 'Min/Max Preview'.", "")]
		[EditorFoldout("Default Min/Max Range Text", "The default text used for displaying a preview with a minimum and maximum value." +
			"\nThis is e.g. used for previewing abilities using 'Min/Max Preview'.", "")]
		[EditorLabel("<min> = minimum value, <max> = maximum value")]
		[EditorLanguageExport("MinMaxRange")]
		[EditorEndFoldout]
		public LanguageData<TextContent> minMaxRangeText =
			new LanguageData<TextContent>("<min> ~ <max>");

		/// <summary>
		/// Opens two foldouts at once: the 'Status Value Settings' section and its nested 'No
		/// Change Value Text' foldout, whose inner level svNoChangeValueText closes. While false,
		/// svNoChangeValueText stays hidden by its EditorCondition.
		/// </summary>
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<value>' text code in 'Status Value' HUD elements.", "")]
		[EditorFoldout("Status Value Settings", "Settings for displaying previews for status values.", "",
			"No Change Value Text", "Optionally use a text to replace the current value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<value>' text code in 'Status Value' HUD elements." +
			"\nEach status value can optionally override this text.", "")]
		public bool svUseNoChangeValueText = false;
		/// <summary>
		/// Opens one nested foldout. svNoChangeChangeText closes it together with the section
		/// through EditorEndFoldout(2).
		/// </summary>
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<change>' text code in 'Status Value' HUD elements.", "")]
		[EditorFoldout("No Change Change Value Text", "Optionally use a text to replace the change value of a status value when displaying a preview that doesn't change the status value." +
			"\nThis will replace the '<change>' text code in 'Status Value' HUD elements." +
			"\nEach status value can optionally override this text.", "")]
		public bool svUseNoChangeChangeText = false;

		/// <summary>
		/// Starts the attack modifier section in the same way svUseNoChangeValueText starts the
		/// status value section, opening the section and an inner foldout.
		/// </summary>
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements.", "")]
		[EditorFoldout("Attack Modifier Settings", "Settings for displaying previews for attack modifiers.", "",
			"No Change Value Text", "Optionally use a text to replace the current value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Attack Modifier' HUD elements." +
			"\nEach attack modifier can optionally override this text.", "")]
		public bool attackModifierUseNoChangeValueText = false;
		/// <summary>
		/// Opens the nested foldout that attackModifierNoChangeChangeText closes along with its
		/// section.
		/// </summary>
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements.", "")]
		[EditorFoldout("No Change Change Value Text", "Optionally use a text to replace the change value of an attack modifier attribute when displaying a preview that doesn't change the attack modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Attack Modifier' HUD elements." +
			"\nEach attack modifier can optionally override this text.", "")]
		public bool attackModifierUseNoChangeChangeText = false;

		/// <summary>
		/// Starts the defence modifier section, mirroring the attack modifier one.
		/// </summary>
		[EditorHelp("No Change Value Text", "Use a text to replace the current value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorFoldout("Defence Modifier Settings", "Settings for displaying previews for defence modifier attributes.", "",
			"No Change Value Text", "Optionally use a text to replace the current value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<value>' text code in 'Defence Modifier' HUD elements." +
			"\nEach defence modifier can optionally override this text.", "")]
		public bool defenceModifierUseNoChangeValueText = false;
		/// <summary>
		/// This is the last of the six use-text switches. Each defaults to false, so by default
		/// previews show the current and change values without any replacement text.
		/// </summary>
		[EditorHelp("No Change Change Text", "Use a text to replace the change value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements.", "")]
		[EditorFoldout("No Change Change Value Text", "Optionally use a text to replace the change value of a defence modifier attribute when displaying a preview that doesn't change the defence modifier attribute." +
			"\nThis will replace the '<change>' text code in 'Defence Modifier' HUD elements." +
			"\nEach defence modifier can optionally override this text.", "")]
		public bool defenceModifierUseNoChangeChangeText = false;
		#endregion
	}
}
