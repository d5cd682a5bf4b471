/*
 * Defines the battle menu setting for AI behaviour slots and turns it into button content.
 * AddToMenu builds one command button from the button content through the battle menu's layout,
 * applies the inherited custom input and adds an AIBehaviourSlotBMItem that holds this setting.
 * GetContent builds the button for one slot of a combatant, picking the normal layout for an
 * equipped slot and, for an empty slot, the empty layout or the normal one. The slot title, empty
 * content and index text all come from ORK.AIBehaviours.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("AI Behaviour", "Lists the combatant's AI behaviour slots and allows changing the equipped AI behaviours.")]
	public class AIBehaviourBattleMenuItem : BaseBattleMenuItem
	{
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout emptyContentLayout;
		public AddUnequipButton unequipButton = new AddUnequipButton();

		[EditorHelp("Show AI Types", "Display a list of AI types to separate the available AI behaviours.\n" +
									 "The AI behaviours are shown after an AI type has been selected.", "")]
		public bool showTypes = false;
		[EditorHelp("Limit AI Type", "Limit the displayed AI behaviours to a defined AI type and it's sub-types.", "")]
		public bool limitAIType = false;
		[EditorHelp("AI Type", "Select the AI type that will be used to limit the displayed AI behaviours.", "")]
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
		[EditorLanguageExport("AIBehaviourButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput();
		[EditorFoldout("Content Layout", "Define the layout of the slot buttons.", "")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout contentLayout = new ORKSlotButtonContentLayout("title",
			ORKSlotContentLayoutType.SlotTextAndIcon);
		[EditorHelp("Use Empty Layout", "Use a different content layout for empty slot buttons.")]
		[EditorFoldout("Empty Content Layout", "Define the layout of the empty slot buttons.", "")]
		public bool useEmptyLayout = false;


		public AIBehaviourBattleMenuItem()
		{
		}

		public override string ToString()
		{
			// The type is appended only when limiting is on, giving a label like "AI Behaviour ("
			// followed by the selected type and ")"; otherwise the label is just "AI Behaviour".
			return "AI Behaviour" + (this.limitAIType ? " (" + this.type + ")" : "");
		}

		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			var bc = bm.contentLayout.GetContent(this.button.GetContent());
			// Custom input is applied to the content before it goes into the list, so the added
			// entry carries it.
			this.customInput.Use(bc);

			// The setting itself is passed along, so the created entry can read these layout and
			// sorting options.
			list.Add(new AIBehaviourSlotBMItem(bc, this, parent));
		}

		public UIButtonInputContent GetContent(Combatant combatant, int slotIndex)
		{
			UIButtonInputContent bc = null;
			// slotIndex must be a valid index into the combatant's AI behaviour slots; the same
			// index is used for the slot content and the index text.
			if (combatant.AI.AIBehaviourSlot[slotIndex].Equipped)
			{
				bc = this.contentLayout.GetContent(ORK.AIBehaviours.GetSlotContent(slotIndex), combatant.AI.AIBehaviourSlot[slotIndex].AIBehaviour, combatant);
			}
			else
			{
				// An empty slot has no behaviour to show, so ORK.AIBehaviours.emptyContent is used
				// in either layout; emptyContentLayout is only read when useEmptyLayout is true.
				if (this.useEmptyLayout)
				{
					bc = this.emptyContentLayout.GetContent(ORK.AIBehaviours.GetSlotContent(slotIndex), ORK.AIBehaviours.emptyContent);
				}
				else
				{
					bc = this.contentLayout.GetContent(ORK.AIBehaviours.GetSlotContent(slotIndex), ORK.AIBehaviours.emptyContent);
				}
			}
			// This runs after either branch, so the "<slotindex>" placeholder is filled for
			// equipped and empty slots alike.
			bc.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(slotIndex));
			return bc;
		}
	}
}
