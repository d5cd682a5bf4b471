using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI behaviour slot multi slot item settings.
	/// </summary>
	[EditorSettingInfo("AI Behaviour Slot", "Shows a defined AI behaviour slot.")]
	public class AIBehaviourMultiSlotItem : BaseMultiSlotItem
	{
		[EditorHelp("AI Behaviour Slot Index", "Define the index of the AI behaviour slot that will be used.")]
		[EditorLimit(0f, false)]
		public int slotIndex = 0;
	
		[EditorHelp("Show Unavailable Slot", "The AI behaviour slot will be displayed even if it's unavailable to the combatant (with inactive buttons).\n" +
			"If disabled, only an AI behaviour slot available to the combatant will be displayed.", "")]
		public bool showUnavailableSlot = false;
	
		[EditorHelp("Empty Slot Tooltip", "A tooltip HUD can be displayed for the AI behaviour slot when the mouse position is over an empty AI behaviour slot.", "")]
		public bool enableEmptySlotTooltip = false;
	
		[EditorFoldout("Available AI Types", "Define the AI types that will be displayed for this AI behaviour slot.", "")]
		[EditorEndFoldout]
		public MultiSlotMenuTypeSettings<AITypeAsset, AIType> typeSettings = new MultiSlotMenuTypeSettings<AITypeAsset, AIType>();
	
		/// <summary>
		///  Creates new instance of type <see cref="AIBehaviourMultiSlotItem"/>.
		/// </summary>
		public AIBehaviourMultiSlotItem() {}
	
		/// <summary>
		///  Returns a string that gives basic information about the object.
		/// </summary>
		/// <returns>Basic information of the object.</returns>
		public override string ToString()
		{
			return "AI Behaviour Slot " + this.slotIndex;
		}
	
		/// <summary>
		/// Gets if the content is allowed for the passed combatant.
		/// </summary>
		/// <returns><c>true</c> if the content is allowed for the passed combatant, otherwise <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public override bool IsAllowedUser(Combatant combatant)
		{
			// Every slot index passes when unavailable slots are shown; otherwise the index must
			// be within the combatant's slot array, e.g. index 2 needs at least 3 slots.
			return this.showUnavailableSlot ||
				this.slotIndex < combatant.AI.AIBehaviourSlot.Length;
		}
	
		/// <summary>
		/// Marks the combatant's data of the content type that can be displayed with this multi slot item as changed.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="fireChanged">If <c>true</c>, the changed event is fired.</param>
		public override void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged)
		{
			parent.Screen.Combatant.Inventory.AIBehaviours.MarkDataChanged(fireChanged);
		}
	
		/// <summary>
		/// Equips the passed content to the display-specific part of the the content manager displayed with this multi slot item.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="content">Content that will be equipped.</param>
		public override void Equip(BaseSimpleTypeMenuPart parent, IShortcut content)
		{
			// An index past the combatant's slot count does nothing, so the same item can be
			// configured for combatants with fewer slots.
			if (this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				AIBehaviourSlot slot = parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex];
				AIBehaviourShortcut aibehaviour = content as AIBehaviourShortcut;
				if (slot != null && aibehaviour != null)
				{
					// Equips through slot.Index rather than slotIndex, so the slot's own index
					// decides the target.
					parent.Screen.Combatant.AI.EquipAIBehaviourAccess(aibehaviour.Setting, slot.Index, true, true, true);
				}
			}
		}
	
		/// <summary>
		/// Unequips the content of the specified slot of the the content manager displayed with this multi slot item.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		public override void Unequip(BaseSimpleTypeMenuPart parent)
		{
			if (this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				AIBehaviourSlot slot = parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex];
				if (slot != null)
				{
					parent.Screen.Combatant.AI.UnequipAIBehaviourSlotAccess(slot.Index, true, true);
				}
			}
		}
	
		/// <summary>
		/// Gets the equipped content for the slot of the the content manager displayed with this multi slot item.
		/// </summary>
		/// <returns>Equipped content, otherwise null.</returns>
		/// <param name="parent">Parent part of the display.</param>
		public override IShortcut GetEquipped(BaseSimpleTypeMenuPart parent)
		{
			if (this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				AIBehaviourSlot slot = parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex];
				if (slot != null)
				{
					return slot.AIBehaviour;
				}
			}
			return null;
		}
	
		/// <summary>
		/// Gets the comparison content for the slot.
		/// </summary>
		/// <returns>Comparison content.</returns>
		/// <param name="parent">Parent part of the display.</param>
		public override IContent GetComparisonContent(BaseSimpleTypeMenuPart parent)
		{
			if (this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				AIBehaviourSlot slot = parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex];
				if (slot != null)
				{
					// An equipped slot is compared through its behaviour's drag wrapper; an empty
					// slot is compared as the slot itself.
					return (slot.Equipped) ? (IContent)slot.AIBehaviour.GetDrag(parent.Screen.Combatant) : slot;
				}
			}
			return null;
		}
	
		/// <summary>
		/// Performs the content replacements strings for the <see cref="UIContent"/> of the slot content layouts.
		/// </summary>
		/// <param name="title">Title content layout.</param>
		/// <param name="message">Message content layout.</param>
		public override void ReplaceSlotContent(UIContent title, UIContent message)
		{
			// Title is optional and checked for null, but message is used without a check, so
			// callers must always pass a message.
			if (title != null)
			{
				// Slot content fills the name, short name, description, icon and custom content
				// tags; the slot index tag is replaced separately with its formatted value.
				title.ReplaceContent(ORK.AIBehaviours.GetSlotContent(this.slotIndex),
					"<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
					"", "", "", "", "");
				title.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(this.slotIndex));
			}
			message.ReplaceContent(ORK.AIBehaviours.GetSlotContent(this.slotIndex),
				"<name>", "<shortname>", "<description>", "<icon>", "<customcontent=",
				"", "", "", "", "");
			message.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(this.slotIndex));
		}
		
		/// <summary>
		/// Creates the type list for this AI behaviour slot multi slot item.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="isBoxDisplay">If <c>true</c>, only available types are added to the type list.</param>
		public override void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay)
		{
			// create type list
			this.typeSettings.CreateTypeList(
				parent, isBoxDisplay,
				parent.Screen.Combatant.Inventory.AIBehaviours.AITypes,
				ORK.AITypes);
		}
		
		/// <summary>
		/// Sets the start parent type for this AI behaviour slot multi slot item.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		public override void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			this.typeSettings.SetStartParentType(parent);
		}
		
		/// <summary>
		/// Checks if the content display provides a second type level containing sub types.
		/// </summary>
		/// <returns><c>true</c> if the content display provides a second type level containing sub types, otherwise <c>false</c>.</returns>
		/// <param name="parent">Parent part of the display.</param>
		public override bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent)
		{
			// Sub types are only opened for an AI type that has sub types and is not already the
			// current parent; setting it as parent stops the same type from being opened again.
			if (!this.typeSettings.mergeSubTypes && !parent.IsAllType(parent.CurrentType) &&
				parent.CurrentType is AIType && parent.CurrentType != parent.CurrentParentType &&
				(parent.CurrentType as AIType).HasSubTypes())
			{
				parent.CurrentParentType = parent.CurrentType as AIType;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the parent type of the passed type.
		/// </summary>
		/// <returns>Parent type of the passed type, otherwise <c>null</c>.</returns>
		/// <param name="type">Type to get the parent of.</param>
		public override BaseLanguageData GetParentType(BaseLanguageData type)
		{
			return (type as AIType)?.ParentType;
		}
		
		/// <summary>
		/// Replaces the content strings for the <see cref="UIContent"/> of the type content layouts.
		/// </summary>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="title">Title content layout.</param>
		/// <param name="message">Message content layout.</param>
		public override void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message)
		{
			if (parent.IsAllType(parent.CurrentType))
			{
				if (title != null)
				{
					// The all-type entry has no type data, so its name comes from the all-type
					// button and the remaining type tags are replaced with null content.
					title.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
					title.ReplaceContent(null,
						"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
						"", "", "", "", "");
				}
				message.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
				message.ReplaceContent(null,
					"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
					"", "", "", "", "");
			}
			else if (parent.CurrentType != null)
			{
				if (title != null)
				{
					title.ReplaceContent(parent.CurrentType,
						"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
						"", "", "", "", "");
				}
				message.ReplaceContent(parent.CurrentType,
					"<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=",
					"", "", "", "", "");
			}
		}
	
		/// <summary>
		/// Gets the AI behaviour slot content for the combatant of the display.
		/// </summary>
		/// <returns><c>true</c> if the content was added to the list, otherwise <c>false</c>.</returns>
		/// <param name="slotItem">Multi slot item containing this multi slot item settings.</param>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="choices">List to add the generated selection content to.</param>
		/// <param name="layout">Layout for displaying active slots.</param>
		/// <param name="emptyLayout">Layout for displaying empty non-blocked slots.</param>
		/// <param name="unavailableLayout">Layout for displaying unavailable blocked slots.</param>
		/// <param name="dragSettings">Drag settings of the display.</param>
		/// <param name="portraitSettings">Portrait settings of the display.</param>
		public override bool GetSlotContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKSlotButtonContentLayout layout,
			ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			bool slotFounded = this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length;
			if (slotFounded || this.showUnavailableSlot)
			{
				// When the combatant lacks this slot but unavailable slots are shown, a temporary
				// slot is built only for display; it is never stored on the combatant.
				AIBehaviourSlot slot = (slotFounded == true) ?
					parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex] :
					new AIBehaviourSlot(parent.Screen.Combatant, this.slotIndex);
				UIButtonInputContent buttonContent = null;
				if (slot.Equipped == true)
				{
					DragShortcutWrapper content =
						slot.AIBehaviour.GetDrag(parent.Screen.Combatant);
					// Records the slot on the drag wrapper so a drop can tell which AI slot the
					// behaviour came from.
					content.AISlot = slot.Index;
					buttonContent = slotItem.GetSlotContentLayout(layout).GetContent(
						slot, slot.AIBehaviour, parent.Screen.Combatant, content);
					dragSettings.Use(buttonContent, content);
					buttonContent.SchematicContext = slot.AIBehaviour;
					portraitSettings.SetButtonPortrait(buttonContent, slot.AIBehaviour, parent.Screen.Combatant);
				}
				else
				{
					// Only the temporary slot uses the unavailable layout; an existing slot that
					// is not equipped uses the empty layout even when blocked.
					if (this.showUnavailableSlot == true && slotFounded == false)
					{
						buttonContent = slotItem.GetUnavailableContentLayout(unavailableLayout).GetContent(slot, slot);
					}
					else
					{
						buttonContent = slotItem.GetEmptyContentLayout(emptyLayout).GetContent(slot, slot);
					}
					if (this.enableEmptySlotTooltip == true)
					{
						buttonContent.Tooltip = slot;
					}
				}	
				buttonContent.Replace("<slotindex>", ORK.AIBehaviours.GetFormattedSlotIndex(slot.Index));
				// Buttons are inactive for a temporary slot or a blocked slot, so only real,
				// unblocked slots can be chosen.
				buttonContent.IsActive = slotFounded == true && slot.Blocked == false;
				choices.Add(buttonContent);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets the available type content for the combatant of the display.
		/// </summary>
		/// <param name="slotItem">Multi slot item containing this multi slot item settings.</param>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="choices">List to add the generated selection content to.</param>
		/// <param name="layout">Layout for type with available content.</param>
		/// <param name="newLayout">Layout for type with new content.</param>
		/// <param name="useNewLayout">If <c>true</c>, the new content layout should be used, otherwise the normal layout.</param>
		/// <param name="typeDisplay">Type of the type display.</param>
		public override void GetTypeContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKButtonContentLayout layout, bool useNewLayout,
			ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			for (int i = 0; i < parent.Types.Count; ++i)
			{
				AIType type = parent.Types[i] as AIType;
				if (type != null)
				{
					UIButtonInputContent buttonContent = null;
					if (parent.IsAllType(type))
					{
						// The all-type button counts as new when any listed type holds new
						// behaviours.
						if (slotItem.UseNewTypeContentLayout(useNewLayout) &&
							parent.Screen.Combatant.Inventory.AIBehaviours.AITypes.HasNewTypes(
								true, parent.Types))
						{
							buttonContent = slotItem.GetNewTypeContentLayout(newLayout).GetContent(
								this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							buttonContent = slotItem.GetTypeContentLayout(layout).GetContent(
								this.typeSettings.allTypeButton.GetContent());
						}
						// Empty types are only deactivated when they are shown but not set to stay
						// active; the all-type button is active when the combatant has any AI
						// behaviour.
						if (this.typeSettings.showEmptyTypes == true &&
							this.typeSettings.activeEmptyTypes == false)
						{
							buttonContent.IsActive = parent.Screen.Combatant.Inventory.AIBehaviours.IsEmpty == false;
						}
					}
					else
					{
						if (slotItem.UseNewTypeContentLayout(useNewLayout) &&
							parent.Screen.Combatant.Inventory.AIBehaviours.AITypes.HasType(
								true, type, true))
						{
							buttonContent = slotItem.GetNewTypeContentLayout(newLayout).GetContent(type);
						}
						else
						{
							buttonContent = slotItem.GetTypeContentLayout(layout).GetContent(type);
						}
						if (this.typeSettings.showEmptyTypes == true &&
							this.typeSettings.activeEmptyTypes == false)
						{
							// Box displays and merged sub types check the type including its sub
							// types when deciding if it has content.
							buttonContent.IsActive =
								parent.Screen.Combatant.Inventory.AIBehaviours.AITypes.HasType(
									MenuTypeDisplay.UIBox == typeDisplay || this.typeSettings.mergeSubTypes,
									type, false);
						}
						if (this.typeSettings.enableTypeTooltip == true)
						{
							buttonContent.Tooltip = type;
						}
					}
					choices.Add(buttonContent);
				}
			}
		}
	
		/// <summary>
		/// Gets the content list for the AI behaviour slots.
		/// </summary>
		/// <param name="slotItem">Multi slot item containing this multi slot item settings.</param>
		/// <param name="parent">Parent part of the display.</param>
		/// <param name="choices">List to add the generated selection content to.</param>
		/// <param name="items">List to get the available content from.</param>
		/// <param name="actions">List to add the content IDs to.</param>
		/// <param name="layout">Layout for available content.</param>
		/// <param name="newLayout">Layout for new content.</param>
		/// <param name="dragSettings">Drag settings of the display.</param>
		/// <param name="portraitSettings">Portrait settings of the display.</param>
		/// <param name="typeDisplay">Type of the type display.</param>
		/// <param name="contentSorter">Sorter class used for list generation.</param>
		/// <param name="addEquipped">If <c>true</c>, the equipped content should be added to the selection list.</param>
		/// <param name="equippedHighlightColor">Highlight color for the equipped content.</param>
		/// <param name="equippedIndex">Optional local variable for getting the equipped content index.</param>
		public override void GetListContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, List<IShortcut> items, List<int> actions,
			ORKButtonContentLayout layout, ORKButtonContentLayout newLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings,
			MenuTypeDisplay typeDisplay, AdvancedContentSorter contentSorter,
			bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			if (this.slotIndex < parent.Screen.Combatant.AI.AIBehaviourSlot.Length)
			{
				AIBehaviourSlot slot = parent.Screen.Combatant.AI.AIBehaviourSlot[this.slotIndex];
				if (slot != null)
				{
					AIType type = null;
					// Merged displays, and the all-type entry in box, tab or no-type displays,
					// gather content across types; other displays only use the selected type.
					if (typeDisplay == MenuTypeDisplay.Merged ||
						(parent.IsAllType(parent.CurrentType) && (typeDisplay == MenuTypeDisplay.UIBox ||
						typeDisplay == MenuTypeDisplay.Tabs || typeDisplay == MenuTypeDisplay.None)))
					{
						// With allTypes set, one lookup by the current parent type is enough;
						// otherwise every listed type is queried, so a behaviour matching several
						// listed types may be added more than once.
						if (this.typeSettings.allTypes == true)
						{
							parent.Screen.Combatant.Inventory.AIBehaviours.GetByAIType(
								parent.CurrentParentType as AIType,
								this.typeSettings.mergeSubTypes, ref items);
						}
						else if (parent.Types != null)
						{
							for (int i = 0; i < parent.Types.Count; ++i)
							{
								parent.Screen.Combatant.Inventory.AIBehaviours.GetByAIType(
									parent.Types[i] as AIType, this.typeSettings.mergeSubTypes, ref items);
							}
						}
						// The parent type becomes the filter for adding the equipped behaviour; a
						// null parent leaves type null, so the equipped behaviour is always added.
						type = parent.CurrentParentType as AIType;
					}
					else if (parent.CurrentType != null)
					{
						parent.Screen.Combatant.Inventory.AIBehaviours.GetByAIType(
							parent.CurrentType as AIType,
							this.typeSettings.mergeSubTypes, ref items);
						type = parent.CurrentType as AIType;
					}
					if (addEquipped == true && slot.Equipped == true && (type == null ||
						slot.AIBehaviour.Setting.IsType(type, this.typeSettings.mergeSubTypes)))
					{
						// Added after the inventory lookup so the equipped behaviour appears in
						// the list even though it is held in the slot; it is only added when no
						// type filter applies or it matches the current type.
						items.Add(slot.AIBehaviour);
					}
					// Hidden entries are removed before sorting and before the count check, so a
					// list holding only hidden entries produces no choices.
					ShortcutHelper.RemoveHidden(items);
					if (items.Count > 0)
					{
						// Sorting happens before the loop, so equippedIndex and the order of
						// actions refer to the sorted positions.
						parent.Screen.Sort(contentSorter, ref items);
						for (int i = 0; i < items.Count; ++i)
						{
							AIBehaviourShortcut aibehaviour = items[i] as AIBehaviourShortcut;
							if (aibehaviour != null)
							{
								DragShortcutWrapper wrapper = aibehaviour.GetDrag(parent.Screen.Combatant);
								UIButtonInputContent buttonContent =
									(aibehaviour.IsNewContent == true) ?
									slotItem.GetNewListContentLayout(newLayout).GetContent(aibehaviour,
										parent.Screen.Combatant, wrapper) :
									slotItem.GetListContentLayout(layout).GetContent(aibehaviour,
										parent.Screen.Combatant, wrapper);
								// The equipped behaviour is highlighted and its index reported
								// instead of having its active state checked, so it stays
								// selectable even when CanUse would reject it.
								if (addEquipped == true && slot.AIBehaviour == aibehaviour)
								{
									equippedIndex = i;
									buttonContent.HighlightColor = equippedHighlightColor;
								}
								else
								{
									buttonContent.IsActive = aibehaviour.CanUse(
										parent.Screen.Combatant, false, false);
								}
								dragSettings.Use(buttonContent, wrapper);
								buttonContent.SchematicContext = aibehaviour;
								portraitSettings.SetButtonPortrait(buttonContent, aibehaviour, parent.Screen.Combatant);
								choices.Add(buttonContent);
								actions.Add(aibehaviour.ID);
							}
							else
							{
								// Drops entries that are not AI behaviour shortcuts and steps the
								// index back so the next entry, now shifted into slot i, is not
								// skipped; this keeps items aligned one-to-one with choices and
								// actions.
								items.RemoveAt(i--);
							}
						}
					}
				}
			}
		}
	}
}
