using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Represents a slot menu item that displays an AI ruleset slot.
	/// </summary>
	[EditorSettingInfo("AI Ruleset Slot", "Shows a defined AI ruleset slot.")]
	public class AIRulesetMultiSlotItem : BaseMultiSlotItem
	{
		/// <summary>
		/// Define the index of the AI ruleset slot that will be used.
		/// </summary>
		[EditorHelp(
			"AI Ruleset Slot Index",
			"Define the index of the AI ruleset slot that will be used.")]
		[EditorLimit(0, false)]
		public int slotIndex = 0;
		/// <summary>
		/// The slot will be displayed, even if it's unavailable (with inactive buttons).
		/// </summary>
		[EditorHelp(
			"Show Unavailable Slot",
			"The AI ruleset slot will be displayed even if it's unavailable to the combatant (with inactive buttons).\n" +
			"If disabled, only an AI ruleset slot available to the combatant will be displayed.")]
		public bool showUnavailableSlot = false;
		/// <summary>
		/// Displays a tooltip HUD when the mouse position is over an empty slot.
		/// </summary>
		[EditorHelp(
			"Empty Slot Tooltip",
			"A tooltip HUD can be displayed for the AI ruleset slot when the mouse position is over an empty AI ruleset slot.")]
		public bool enableEmptySlotTooltip = false;

		/// <summary>
		/// Define AI types to sort displayed slot items.
		/// </summary>
		[EditorFoldout(
			"Available AI Types",
			"Define the AI types that will be displayed for this AI ruleset slot.")]
		[EditorEndFoldout]
		public MultiSlotMenuTypeSettings<AITypeAsset, AIType> typeSettings = new MultiSlotMenuTypeSettings<AITypeAsset, AIType>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.AIRulesetMultiSlotItem"/> class.
		/// </summary>
		public AIRulesetMultiSlotItem()
		{
		}

		/// <summary>
		/// Gets the string representation of the object.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "AI Ruleset Slot " + this.slotIndex;
		}

		/// <summary>
		/// Check if a combatant has the AI ruleset slot.
		/// </summary>
		/// <param name="combatant">A combatant that uses this slot.</param>
		public override bool IsAllowedUser(Combatant combatant)
		{
			// The slot counts as usable when it exists on the combatant, or when unavailable slots
			// are set to be shown anyway. With slotIndex 2 and 2 slots, only showUnavailableSlot
			// allows it.
			return this.showUnavailableSlot || this.slotIndex < combatant.AI.AIRulesetSlot.Length;
		}
		/// <summary>
		/// Mark the inventory data as changed.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="fireChanged">If `true`, the item container will fire a DataChanged event.</param>
		public override void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged)
		{
			parent.Screen.Combatant.Inventory.AIRulesets.MarkDataChanged(fireChanged);
		}

		/// <summary>
		/// Equip a shortcut.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="content">The content of the new slot.</param>
		public override void Equip(BaseSimpleTypeMenuPart parent, IShortcut content)
		{
			// The index is checked against the combatant's slot count on every call, because
			// slotIndex is an editor setting that can exceed the slots this combatant has.
			// Out-of-range calls do nothing.
			if(this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex];
				var ai = content as AIRulesetShortcut;
				// Content that is not an AI ruleset shortcut is ignored rather than equipped.
				if(slot != null && ai != null)
				{
					// slot.Index is passed instead of slotIndex, so the slot object's own index
					// decides where the ruleset goes.
					parent.Screen.Combatant.AI.EquipAIRulesetAccess(ai.Setting, slot.Index, true, true, true);
				}
			}
		}
		/// <summary>
		/// Unequip a slot item.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		public override void Unequip(BaseSimpleTypeMenuPart parent)
		{
			if(this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex];
				if(slot != null)
				{
					parent.Screen.Combatant.AI.UnequipAIRulesetSlotAccess(slot.Index, true, true);
				}
			}
		}
		/// <summary>
		/// Gets the equipped shortcut instance.
		/// </summary>
		/// <returns>The equipped shortcut.</returns>
		/// <param name="parent">The parent menu part.</param>
		public override IShortcut GetEquipped(BaseSimpleTypeMenuPart parent)
		{
			if(this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex];
				if(slot != null)
				{
					return slot.AIRuleset;
				}
			}
			return null;
		}
		/// <summary>
		/// Get the IContent that should be used for comparison inside a UIBox.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="parent">The parent menu part.</param>
		public override IContent GetComparisonContent(BaseSimpleTypeMenuPart parent)
		{
			if(this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex];
				if(slot != null)
				{
					// An empty slot compares as the slot itself. An equipped slot compares through
					// the ruleset's drag content for this combatant.
					return !slot.Equipped ? (IContent)slot : slot.AIRuleset.GetDrag(parent.Screen.Combatant);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Replace UI Content of Message and Title, with the equipped slot item.
		/// </summary>
		/// <param name="title">The parent title UI content. Can be `null`.</param>
		/// <param name="message">The parent message UI content.</param>
		public override void ReplaceSlotContent(UIContent title, UIContent message)
		{
			if(title != null)
			{
				// Slot placeholders are filled from the slot's content definition for this index,
				// not from the equipped ruleset.
				title.ReplaceContent(
					ORK.AIRulesets.GetSlotContent(this.slotIndex), "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=");
				title.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(this.slotIndex));
			}
			message.ReplaceContent(
				ORK.AIRulesets.GetSlotContent(this.slotIndex), "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=");
			message.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(this.slotIndex));
		}

		/// <summary>
		/// Create a new type list.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="isBoxDisplay">If `true`, the menu part uses a UI Box.</param>
		public override void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay)
		{
			this.typeSettings.CreateTypeList(parent, isBoxDisplay, parent.Screen.Combatant.Inventory.AIRulesets.AITypes,
			                                 ORK.AITypes);
		}
		/// <summary>
		/// Sets the start type if the menu part.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		public override void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			this.typeSettings.SetStartParentType(parent);
		}
		/// <summary>
		/// Check if a sub type list should be displayed.
		/// </summary>
		/// <returns><c>true</c>, if a sub type list should be displayed, <c>false</c> otherwise.</returns>
		/// <param name="parent">The parent menu part.</param>
		public override bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent)
		{
			// When sub types are merged, or the "all" type is selected, there is no single parent
			// to descend into, so no sub type list is opened.
			AIType parentType = (this.typeSettings.mergeSubTypes || parent.IsAllType(parent.CurrentType)) ? 
				null : parent.CurrentType as AIType;
			// Opening only happens when the type changes and has sub types. Selecting the current
			// parent again returns false, which avoids re-entering the same list.
			if(parentType != null && parentType != parent.CurrentParentType && parentType.HasSubTypes())
			{
				parent.CurrentParentType = parentType;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Gets the parent type.
		/// </summary>
		/// <returns>The parent type.</returns>
		/// <param name="type">The type.</param>
		public override BaseLanguageData GetParentType(BaseLanguageData type)
		{
			AIType aiType = type as AIType;
			return aiType != null ? aiType.ParentType : null;
		}
		/// <summary>
		/// Replaces UIContent attributes with the selected type's content.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="title">The parent title UI Content. Can be `null`.</param>
		/// <param name="message">The parent message UI Content.</param>
		public override void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message)
		{
			// The "all" type has no language data of its own. Its name comes from the all-type
			// button, and the other type placeholders are filled with null content.
			if(parent.IsAllType(parent.CurrentType))
			{
				if(title != null)
				{
					title.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
					title.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
				}
				message.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
				message.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
			}
			else if(parent.CurrentType != null)
			{
				if(title != null)
				{
					title.ReplaceContent(
						parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
				}
				message.ReplaceContent(
					parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
			}
		}

		/// <summary>
		/// Populates a list with IContent, used to create UIButtonInputContent instances to be displayed by the UIBox.
		/// </summary>
		/// <param name="slotItem">The current slot item.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="choices">A list to be populated. Use this list to CreateContent() for each UIBox.</param>
		/// <param name="layout">The layout of the instantiated content.</param>
		/// <param name="emptyLayout">The layout of the instantiated content if it's an empty slot.</param>
		/// <param name="unavailableLayout">The layout of the instantiated content if it isn't available to the combatant.</param>
		/// <param name="dragSettings">The menu drag settings.</param>
		/// <param name="portraitSettings">The menu portrait settings.</param>
		/// <returns>`true` if the content was added to the list; `false` if the slot item should be hidden.</returns>
		public override bool GetSlotContent(
			MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices,
			ORKSlotButtonContentLayout layout, ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			bool exists = this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length;
			// When it returns false, the slot is hidden entirely and nothing is added to choices.
			if(exists || this.showUnavailableSlot)
			{
				// When the combatant lacks the slot, a temporary slot is built just for display.
				// It is never stored on the combatant, so equipping through it cannot happen here.
				AIRulesetSlot slot = exists ? parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex] : 
					new AIRulesetSlot(parent.Screen.Combatant, this.slotIndex);
				UIButtonInputContent ret = null;
				if(slot.Equipped)
				{
					var dragWrapper = slot.AIRuleset.GetDrag(parent.Screen.Combatant);
					// The drag wrapper records the slot index, so dragging out of this button can
					// tell which AI ruleset slot it came from.
					dragWrapper.AISlot = slot.Index;
					ret = slotItem.GetSlotContentLayout(layout).GetContent(slot, slot.AIRuleset, parent.Screen.Combatant, dragWrapper);
					dragSettings.Use(ret, dragWrapper);
					ret.SchematicContext = slot.AIRuleset;
					portraitSettings.SetButtonPortrait(ret, slot.AIRuleset, parent.Screen.Combatant);
				}
				else
				{
					// The unavailable layout is only used for a slot outside the combatant's
					// range. An existing empty slot uses the empty layout.
					if(this.showUnavailableSlot && !exists)
					{
						ret = slotItem.GetUnavailableContentLayout(unavailableLayout).GetContent(slot, slot);
					}
					else
					{
						ret = slotItem.GetEmptyContentLayout(emptyLayout).GetContent(slot, slot);
					}
					if(this.enableEmptySlotTooltip)
					{
						ret.Tooltip = slot;
					}
				}
				ret.Replace("<slotindex>", ORK.AIRulesets.GetFormattedSlotIndex(slot.Index));
				// The button is only active for a slot the combatant really has and that is not
				// blocked. Unavailable slots shown through showUnavailableSlot are therefore
				// always inactive.
				ret.IsActive = exists && !slot.Blocked;
				choices.Add(ret);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Populates a list with IContent, used to create UIButtonInputContent instances to be displayed by the UIBox.
		/// </summary>
		/// <param name="slotItem">The current slot item.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="choices">A list to be populated. Use this list to CreateContent() for each UIBox.</param>
		/// <param name="layout">The layout of the instantiated content.</param>
		/// <param name="useNewLayout">If `true`, the new type content layout is used.</param>
		/// <param name="newLayout">The layout of the instantiated content, when the type provides new IShortcut content.</param>
		/// <param name="typeDisplay">The MenuTypeDisplay in which the types are used.</param>
		public override void GetTypeContent(
			MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices,
			ORKButtonContentLayout layout, bool useNewLayout, ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			for(int i = 0; i < parent.Types.Count; ++i)
			{
				AIType aiType = parent.Types[i] as AIType;
				if(aiType != null)
				{
					UIButtonInputContent content = null;
					if(parent.IsAllType(aiType))
					{
						// The "all" button uses the new-content layout when any listed type holds
						// new rulesets.
						if(slotItem.UseNewTypeContentLayout(useNewLayout) &&
						        parent.Screen.Combatant.Inventory.AIRulesets.AITypes.HasNewTypes(true, parent.Types))
						{
							content = slotItem.GetNewTypeContentLayout(newLayout).GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							content = slotItem.GetTypeContentLayout(layout).GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						// With empty types shown but not forced active, the "all" button is only
						// active while the combatant owns at least one AI ruleset.
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = !parent.Screen.Combatant.Inventory.AIRulesets.IsEmpty;
						}
					}
					else
					{
						if(slotItem.UseNewTypeContentLayout(useNewLayout) &&
							parent.Screen.Combatant.Inventory.AIRulesets.AITypes.HasType(true, aiType, true))
						{
							content = slotItem.GetNewTypeContentLayout(newLayout).GetContent(aiType);
						}
						else
						{
							content = slotItem.GetTypeContentLayout(layout).GetContent(aiType);
						}
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							// In a box display, or when sub types are merged, a type also counts
							// its sub types when deciding whether it has rulesets. Otherwise only
							// its own rulesets count.
							content.IsActive =
								parent.Screen.Combatant.Inventory.AIRulesets.AITypes.HasType(
									(MenuTypeDisplay.UIBox == typeDisplay || this.typeSettings.mergeSubTypes), aiType, false);
						}
						if(this.typeSettings.enableTypeTooltip)
						{
							content.Tooltip = aiType;
						}
					}
					choices.Add(content);
				}
			}
		}
		/// <summary>
		/// Populates a list with IContent, used to create UIButtonInputContent instances to be displayed by the UIBox.
		/// </summary>
		/// <param name="slotItem">The current slot item.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="choices">A list to be populated. Use this list to CreateContent() for each UIBox.</param>
		/// <param name="items">A list to be populated. Use this index to get the shortcut content for each CreatedContent.</param>
		/// <param name="actions">A list to be populated. Used for UIButtonContent actions, allowing to get the content ID.</param>
		/// <param name="layout">The layout of the instantiated content.</param>
		/// <param name="newLayout">The new content layout of the instantiated content.</param>
		/// <param name="dragSettings">The drag settings.</param>
		/// <param name="portraitSettings">The portrait settings.</param>
		/// <param name="typeDisplay">The MenuTypeDisplay in which the types are used.</param>
		/// <param name="contentSorter">The content sorter settings.</param>
		/// <param name="addEquipped">lf `true`, the equipped shortcut will be highlighted in the UIBox.</param>
		/// <param name="equippedHighlightColor">The color used to highlight the equipped shortcut.</param>
		/// <param name="equippedIndex">The index of the highlighted item.</param>
		public override void GetListContent(
			MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices,
			List<IShortcut> items, List<int> actions, ORKButtonContentLayout layout, ORKButtonContentLayout newLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay, 
			AdvancedContentSorter contentSorter, bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			if(this.slotIndex < parent.Screen.Combatant.AI.AIRulesetSlot.Length)
			{
				AIRulesetSlot slot = parent.Screen.Combatant.AI.AIRulesetSlot[this.slotIndex];
				if(slot != null)
				{
					AIType selectedType = null;
					// Merged displays, and the "all" type in box, tab or no-type displays, gather
					// rulesets from every type. Any other type only gathers its own rulesets.
					if(MenuTypeDisplay.Merged == typeDisplay ||
						(parent.IsAllType(parent.CurrentType) &&
							(MenuTypeDisplay.UIBox == typeDisplay || MenuTypeDisplay.Tabs == typeDisplay || 
								typeDisplay == MenuTypeDisplay.None)))
					{
						// With allTypes set, one lookup under the current parent type covers
						// everything. Otherwise each listed type is queried in turn and its
						// rulesets are added to the same items list.
						if(this.typeSettings.allTypes)
						{
							parent.Screen.Combatant.Inventory.AIRulesets.GetByAIType(
								parent.CurrentParentType as AIType, this.typeSettings.mergeSubTypes, ref items);
						}
						else if(parent.Types != null)
						{
							for(int i = 0; i < parent.Types.Count; ++i)
							{
								parent.Screen.Combatant.Inventory.AIRulesets.GetByAIType(
									parent.Types[i] as AIType, this.typeSettings.mergeSubTypes, ref items);
							}
						}
						selectedType = parent.CurrentParentType as AIType;
					}
					else if(parent.CurrentType != null)
					{
						parent.Screen.Combatant.Inventory.AIRulesets.GetByAIType(
							parent.CurrentType as AIType, this.typeSettings.mergeSubTypes, ref items);
						selectedType = parent.CurrentType as AIType;
					}
					// The equipped ruleset is only appended when it fits the selected type, or
					// when no type is selected. This keeps it from appearing under an unrelated
					// category.
					if(addEquipped && slot.Equipped &&
					        (selectedType == null || slot.AIRuleset.Setting.IsType(selectedType, this.typeSettings.mergeSubTypes)))
					{
						items.Add(slot.AIRuleset);
					}
					// Hidden shortcuts are removed before the count check, so an inventory holding
					// only hidden rulesets produces an empty list.
					ShortcutHelper.RemoveHidden(items);
					if(items.Count > 0)
					{
						// Sorting happens before the loop, so equippedIndex and the actions list
						// follow the sorted order that the UI box shows.
						parent.Screen.Sort(contentSorter, ref items);
						for(int i = 0; i < items.Count; ++i)
						{
							AIRulesetShortcut s = items[i] as AIRulesetShortcut;
							if(s != null)
							{
								var dragWrapper = s.GetDrag(parent.Screen.Combatant);
								var content = s.IsNewContent ? slotItem.GetNewListContentLayout(newLayout).GetContent(
									s, parent.Screen.Combatant, dragWrapper) : 
									slotItem.GetListContentLayout(layout).GetContent(s, parent.Screen.Combatant, dragWrapper);
								// The equipped entry keeps its active state and only gets the
								// highlight colour. Every other entry is activated or greyed out
								// by CanUse. equippedIndex is the position after sorting, so it
								// matches the index in choices.
								if(addEquipped && slot.AIRuleset == s)
								{
									equippedIndex = i;
									content.HighlightColor = equippedHighlightColor;
								}
								else
								{
									content.IsActive = s.CanUse(parent.Screen.Combatant, false, false);
								}
								dragSettings.Use(content, dragWrapper);
								content.SchematicContext = s;
								portraitSettings.SetButtonPortrait(content, s, parent.Screen.Combatant);
								choices.Add(content);
								actions.Add(s.ID);
							}
							else
							{
								// Entries that are not AI ruleset shortcuts are dropped here so
								// that choices, actions and items stay the same length and
								// index-aligned. Decrementing i re-checks the entry that shifts
								// into the freed position, so no element is skipped.
								items.RemoveAt(i--);
							}
						}
					}
				}
			}
		}
	}
}
