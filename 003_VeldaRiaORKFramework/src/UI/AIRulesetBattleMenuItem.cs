/*
 * Defines a battle menu entry for a combatant's AI ruleset slots. AddToMenu puts a single button
 * into the battle menu list, built from the configured button content. GetContent builds the
 * button for one slot. An equipped slot shows its ruleset and passes the combatant along. An empty
 * slot shows the shared empty content, using the separate empty layout if that option is set.
 * GetChoiceContent reuses GetContent and marks blocked slots as inactive.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("AI Ruleset", "Lists the combatant's AI ruleset slots and allows changing the equipped AI rulesets.")]
	public class AIRulesetBattleMenuItem : BaseBattleMenuItem
	{
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout emptyContentLayout;
		public AddUnequipButton unequipButton = new AddUnequipButton();

		[EditorHelp("Show AI Types", "Display a list of AI types to separate the available AI rulesets.\n" +
									 "The AI rulesets are shown after an AI type has been selected.", "")]
		public bool showTypes = false;
		[EditorHelp("Limit AI Type", "Limit the displayed AI rulesets to a defined AI type and it's sub-types.", "")]
		public bool limitAIType = false;
		[EditorHelp("AI Type", "Select the AI type that will be used to limit the displayed AI rulesets.", "")]
		[EditorCondition("limitAIType", true)]
		[EditorEndCondition]
		public AssetSelection<AITypeAsset> type = new AssetSelection<AITypeAsset>();
		[EditorSeparator]
		[EditorTitleLabel("Type Sorting")]
		[EditorCondition("showTypes", true)]
		[EditorEndCondition]
		public TypeSorter typeSorter = new TypeSorter();
		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorLanguageExport("AIRulesetButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput();
		[EditorFoldout("Content Layout", "Define the layout of the slot buttons.", "")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout contentLayout = new ORKSlotButtonContentLayout("title",
			ORKSlotContentLayoutType.SlotTextAndIcon);
		[EditorHelp("Use Empty Layout", "Use a different content layout for empty slot buttons.")]
		[EditorFoldout("Empty Content Layout", "Define the layout of the empty slot buttons.", "")]
		public bool useEmptyLayout = false;


		public AIRulesetBattleMenuItem()
		{
		}

		public override string ToString()
		{
			// With limitAIType false this returns just "AI Ruleset"; with it true, the selected
			// type's text is appended in parentheses.
			return "AI Ruleset" + (this.limitAIType ? " (" + this.type + ")" : "");
		}

		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// The button content is shaped by the owning battle menu's content layout, then
			// customInput is applied to that same object.
			var bc = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(bc);

			// Only one entry is added, whatever the slot count; it gets this item as its settings
			// and the given parent.
			list.Add(new AIRulesetSlotBMItem(bc, this, parent));
		}

		/// <summary>
		/// Builds the button for one slot. slotIndex must lie within the combatant's
		/// AIRulesetSlot range, since it indexes the slots directly.
		/// </summary>
		public UIButtonInputContent GetContent(Combatant combatant, int slotIndex)
		{
			UIButtonInputContent bc = null;
			// Equipped slots show the ruleset itself, with the combatant passed along; empty
			// slots fall back to the shared empty content.
			if (combatant.AI.AIRulesetSlot[slotIndex].Equipped)
			{
				bc = this.contentLayout.GetContent(ORK.AIRulesets.GetSlotContent(slotIndex), combatant.AI.AIRulesetSlot[slotIndex].AIRuleset, combatant);
			}
			else
			{
				if (this.useEmptyLayout)
				{
					// Empty slots pass no combatant, only the slot content and the shared empty
					// content.
					bc = this.emptyContentLayout.GetContent(ORK.AIRulesets.GetSlotContent(slotIndex), ORK.AIRulesets.emptyContent);
				}
				else
				{
					bc = this.contentLayout.GetContent(ORK.AIRulesets.GetSlotContent(slotIndex), ORK.AIRulesets.emptyContent);
				}
			}
			// The placeholder is replaced after either branch, so equipped and empty layouts can
			// both contain "<slotindex>".
			bc.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(slotIndex));
			return bc;
		}

		/// <summary>
		/// Builds the button for one slot in the slot choice: a blocked slot is shown inactive.
		/// </summary>
		public UIButtonInputContent GetChoiceContent(Combatant combatant, int slotIndex)
		{
			UIButtonInputContent bc = this.GetContent(combatant, slotIndex);
			// A blocked slot still shows its ruleset or empty content; only its active state is
			// switched off.
			if (combatant.AI.AIRulesetSlot[slotIndex].Blocked)
			{
				bc.IsActive = false;
			}
			return bc;
		}
	}
}
