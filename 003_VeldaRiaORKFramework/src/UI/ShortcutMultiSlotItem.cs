/*
 * Shows one of the menu user's shortcut slots in a multi-slot menu and lists the items and
 * abilities that can be placed in it. Availability comes from the slot's list check against
 * parent.Screen.Combatant. Equipping or unequipping writes that combatant's slot and marks the
 * parent for refresh. Type browsing and content gathering are handed to MultiContentMenuSettings,
 * which fills parent.Types and the item list. This class then turns those entries into buttons
 * with drag, tooltip and portrait settings. Types that produce no button and null list entries are
 * removed in place, so the lists stay aligned with the buttons added.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
    [EditorSettingInfo("Shortcut Slot", "Shows a defined shortcut slot.")]
	public class ShortcutMultiSlotItem : BaseMultiSlotItem
	{
        /// <summary>
        /// Identifies the slot by group flag, list index and slot index. Every read and write goes
        /// through it with the screen combatant.
        /// </summary>
        public ShortcutSlot			shortcutSlot = new ShortcutSlot();
        [EditorHelp("Show Unavailable Slot", "The shortcut slot will be displayed even if it's unavailable to the combatant (with inactive buttons).\n" +
            "If disabled, only a shortcut slot available to the combatant will be displayed.\n" +
            "A shortcut slot is unavailable if the list index exceeds the available lists of the combatant.", "")]
        public bool					showUnavailableSlot = false;
        [EditorHelp("Empty Slot Tooltip", "A tooltip HUD can be displayed for the shortcut slot when the mouse position is " +
            "over an empty AI ruleset slot.", "")]
        public bool                 enableEmptySlotTooltip = false;
        [EditorSeparator]
		public MultiContentMenuSettings		contentSettings = new MultiContentMenuSettings();

		public ShortcutMultiSlotItem()
		{}

        /// <summary>
        /// Settings are passed on to contentSettings only when the data holds a bool named
        /// addAttacks. Data without that key leaves the content settings as they are.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<bool>("addAttacks") == true)
            {
                this.contentSettings.SetData(data);
            }
        }

        public override string ToString()
        {
            return this.shortcutSlot.ToString();
        }

        /// <summary>
        /// A combatant for whom the slot's list is not available is rejected, unless
        /// showUnavailableSlot is on.
        /// </summary>
        public override bool IsAllowedUser(Combatant combatant)
        {
            return (this.showUnavailableSlot == true
                || this.shortcutSlot.IsListAvailable(combatant) == true);
        }

        public override void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged)
        {
            this.contentSettings.MarkDataChanged(parent, fireChanged);
        }

		/// <summary>
		/// Unequipping gets no preview. Otherwise the candidate shortcut is previewed for the
		/// screen combatant, anchored at the origin box.
		/// </summary>
		public override PreviewSelection GetPreview(BaseSimpleTypeMenuPart parent, IUIBox origin, IShortcut content,
            bool isUnequip, bool enableTooltip)
        {
            if (isUnequip == false)
            {
                return new PreviewSelection(parent.Screen.Combatant, null, content, enableTooltip, origin);
            }

            return null;
        }

		/// <summary>
		/// Both equip and unequip mark the parent for refresh so the menu rebuilds with the new
		/// slot content. Unequip clears the slot by writing a null shortcut.
		/// </summary>
		public override void Equip(BaseSimpleTypeMenuPart parent, IShortcut content)
		{
			shortcutSlot.SetShortcut(parent.Screen.Combatant, content);
			parent.MarkRefresh();
		}

		public override void Unequip(BaseSimpleTypeMenuPart parent)
        {
			shortcutSlot.SetShortcut(parent.Screen.Combatant, null);
			parent.MarkRefresh();
		}

		public override IShortcut GetEquipped(BaseSimpleTypeMenuPart parent)
		{
			return shortcutSlot.GetShortcutForVisual(parent.Screen.Combatant);
		}

		/// <summary>
		/// An occupied slot returns the shortcut's own drag wrapper. An empty slot gets a wrapper
		/// with no shortcut whose SlotOrigin points at this exact slot, so a comparison still knows
		/// which slot is meant.
		/// </summary>
		public override IContent GetComparisonContent(BaseSimpleTypeMenuPart parent)
		{
			DragShortcutWrapper wrap = null;
			IShortcut sc = shortcutSlot.GetShortcutForVisual(parent.Screen.Combatant);
			if (sc != null)
			{
				wrap = sc.GetDrag(parent.Screen.Combatant);
				return wrap;
			}
			wrap = new DragShortcutWrapper(null, parent.Screen.Combatant);
			wrap.SlotOrigin = new ShortcutSlotOrigin(parent.Screen.Combatant, shortcutSlot.isGroupShortcut,
					shortcutSlot.listIndex, shortcutSlot.index, true);
			return wrap;
		}

		/// <summary>
		/// The title is optional but the message must not be null. Both get the slot's content tags
		/// and its formatted slot index.
		/// </summary>
		public override void ReplaceSlotContent(UIContent title, UIContent message)
        {
			if (title != null)
			{
				title.ReplaceContent(shortcutSlot.GetSlotContent(), "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=");
				title.Replace("<slotindex>", ORK.ShortcutSettings.GetFormattedSlotIndex(this.shortcutSlot.index));
			};
			message.ReplaceContent(shortcutSlot.GetSlotContent(), "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=");
			message.Replace("<slotindex>", ORK.ShortcutSettings.GetFormattedSlotIndex(this.shortcutSlot.index));
		}

		/// <summary>
		/// contentSettings works on local copies of the parent's current parent type and all-type
		/// placeholder. The values it may have changed are then written back to the parent.
		/// </summary>
		public override void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay)
		{
			BaseLanguageData currentParentType = parent.CurrentParentType;
			BaseLanguageData allTypeDummy = parent.AllTypeDummy;
			parent.Types = this.contentSettings.CreateTypeList(parent, isBoxDisplay, ref currentParentType, ref allTypeDummy);
			parent.CurrentParentType = currentParentType;
			parent.AllTypeDummy = allTypeDummy;
		}

		/// <summary>
		/// Browsing always starts at the top level, with no parent type selected.
		/// </summary>
		public override void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			parent.StartParentType = null;
		}

		/// <summary>
		/// Sub-types are never opened when they are merged or when the All type is current. An item
		/// or ability type opens its sub-types only if it has some and is not already the current
		/// parent. It then becomes the current parent, so checking the same type again returns
		/// false.
		/// </summary>
		public override bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent)
		{
			if (this.contentSettings.mergeSubTypes == true || parent.IsAllType(parent.CurrentType) == true)
			{
				return false;
			}
			if (parent.CurrentType is ItemType)
			{
				ItemType type = (ItemType)parent.CurrentType;
				if (type != null && type != parent.CurrentParentType && type.HasSubTypes())
				{
					parent.CurrentParentType = type;
					return true;
				}
			}
			else if (parent.CurrentType is AbilityType)
			{
				AbilityType type = (AbilityType)parent.CurrentType;
				if (type != null && type != parent.CurrentParentType && type.HasSubTypes())
				{
					parent.CurrentParentType = type;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only item and ability types have parents here. Any other type returns null.
		/// </summary>
		public override BaseLanguageData GetParentType(BaseLanguageData type)
		{
			if (type is ItemType)
			{
				return ((ItemType)type).ParentType;
			}
			else if (type is AbilityType)
			{
				return ((AbilityType)type).ParentType;
			}
			return null;
		}

		/// <summary>
		/// The All type has no content object, so its name comes from the all-type button and the
		/// other type tags are filled with no content. A null current type leaves both texts
		/// unchanged.
		/// </summary>
		public override void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message)
		{
			if (parent.IsAllType(parent.CurrentType))
			{
				if (title != null)
				{
					title.Replace("<typename>", this.contentSettings.allTypeButton.GetContent());
					title.ReplaceContent(null);
				}
				message.Replace("<typename>", this.contentSettings.allTypeButton.GetContent());
				message.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
			}
			else if (parent.CurrentType != null)
			{
				if (title != null)
				{
					title.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
				}
				message.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
			}
		}

		/// <summary>
		/// Adds at most one button for this slot and returns whether it did. An occupied slot uses
		/// the normal layout with drag and portrait settings. An empty slot uses the unavailable
		/// layout when it is shown despite being unavailable, and the empty layout otherwise.
		/// </summary>
		public override bool GetSlotContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices,
			ORKSlotButtonContentLayout layout, ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			bool available = this.shortcutSlot.IsListAvailable(parent.Screen.Combatant);
			if (available == true || this.showUnavailableSlot == true)
			{
				IShortcut shortcut = this.shortcutSlot.GetShortcutForVisual(parent.Screen.Combatant);
				IContent content = this.shortcutSlot.GetSlotContent();
				UIButtonInputContent choice = null;
				if (shortcut != null)
				{
					DragShortcutWrapper wrap = this.shortcutSlot.GetSlotWrapper(parent.Screen.Combatant, true);
					choice = slotItem.GetSlotContentLayout(layout).GetContent(content, shortcut, parent.Screen.Combatant, wrap);
					dragSettings.Use(choice, wrap);
					choice.SchematicContext = shortcut;
					portraitSettings.SetButtonPortrait(choice, shortcut, parent.Screen.Combatant);
				}
				else
				{
					if (this.showUnavailableSlot == true && available == false)
					{
						choice = slotItem.GetUnavailableContentLayout(unavailableLayout).GetContent(content, content);
					}
					else
					{
						choice = slotItem.GetEmptyContentLayout(emptyLayout).GetContent(content, content);
					}
					if (this.enableEmptySlotTooltip == true)
					{
						choice.Tooltip = content;
					}
				}
				choice.Replace("<slotindex>", ORK.ShortcutSettings.GetFormattedSlotIndex(this.shortcutSlot.index));
				// A slot shown only because of showUnavailableSlot stays visible but cannot be
				// used.
				choice.IsActive = available;
				choices.Add(choice);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds one type button per entry in parent.Types. The new-content layout is used when
		/// that type holds new content. With showEmptyTypes on and activeEmptyTypes off, empty
		/// types are still shown but made inactive.
		/// </summary>
		public override void GetTypeContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices, ORKButtonContentLayout layout,
			bool useNewLayout, ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			for (int i = 0; i < parent.Types.Count; i++)
			{
				UIButtonInputContent choice = null;
				if (parent.IsAllType(parent.Types[i]) == true)
				{
					if (slotItem.UseNewTypeContentLayout(useNewLayout) == true && this.contentSettings.HasNewTypes(parent, parent.Types) == true)
					{
						choice = slotItem.GetNewTypeContentLayout(newLayout).GetContent(this.contentSettings.allTypeButton.GetContent());
					}
					else
					{
						choice = slotItem.GetTypeContentLayout(layout).GetContent(this.contentSettings.allTypeButton.GetContent());
					}
					if (this.contentSettings.showEmptyTypes == true && this.contentSettings.activeEmptyTypes == false)
					{
						// The All button is active only if some shortcut remains after gathering
						// the content and removing the hidden ones.
						List<IShortcut> allContent = new List<IShortcut>();
						this.contentSettings.GetContent(parent, true, parent.Types, parent.Types[i], allContent);
						ShortcutHelper.RemoveHidden(allContent);
						choice.IsActive = allContent.Count > 0;
					}
				}
				else if (parent.Types[i] is ItemType)
				{
					ItemType type = (ItemType)parent.Types[i];
					if (slotItem.UseNewTypeContentLayout(useNewLayout) == true && this.contentSettings.inventoryAccess.HasItemType(parent.Screen.Combatant.Inventory,
						true, type, false, true) == true)
					{
						choice = slotItem.GetNewTypeContentLayout(newLayout).GetContent(type);
					}
					else
					{
						choice = slotItem.GetTypeContentLayout(layout).GetContent(type);
					}
					if (this.contentSettings.showEmptyTypes == true && this.contentSettings.activeEmptyTypes == false)
					{
						choice.IsActive = this.contentSettings.inventoryAccess.HasItemType(parent.Screen.Combatant.Inventory,
							typeDisplay == MenuTypeDisplay.UIBox || this.contentSettings.mergeSubTypes, type, false, false);
					}
				}
				else if (parent.Types[i] is AbilityType)
				{
					AbilityType type = (AbilityType)parent.Types[i];
					if (slotItem.UseNewTypeContentLayout(useNewLayout) == true && this.contentSettings.HasAbilityType(parent,
						true, type, true) == true)
					{
						choice = slotItem.GetNewTypeContentLayout(newLayout).GetContent(type);
					}
					else
					{
						choice = slotItem.GetTypeContentLayout(layout).GetContent(type);
					}
					if (this.contentSettings.showEmptyTypes == true && this.contentSettings.activeEmptyTypes == false)
					{
						choice.IsActive = this.contentSettings.HasAbilityType(parent,
							typeDisplay == MenuTypeDisplay.UIBox || this.contentSettings.mergeSubTypes, type, false);
					}
				}
				// An entry that is not the All type, an item type or an ability type gets no
				// button and is removed from parent.Types. The i-- keeps the loop on the element
				// that moved into this index.
				if (choice != null)
				{
					if (this.contentSettings.enableTypeTooltip == true)
					{
						choice.Tooltip = parent.Types[i];
					}
					choices.Add(choice);
				}
				else parent.Types.RemoveAt(i--);
			}
		}

		/// <summary>
		/// Lists nothing when the slot's list is not available to the combatant, leaving choices,
		/// items and actions as they were passed in.
		/// </summary>
		public override void GetListContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices,
			List<IShortcut> items, List<int> actions, ORKButtonContentLayout layout, ORKButtonContentLayout newLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay, AdvancedContentSorter contentSorter,
			bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			// only get equip menu content when list index is available
			if (this.shortcutSlot.IsListAvailable(parent.Screen.Combatant) == true)
			{
				// The slot's current shortcut is read once so each entry can be compared with it
				// for the equipped highlight. Merged display always gathers every type's content.
				// The All type does so only with box, tab or no type display.
				IShortcut shortcut = this.shortcutSlot.GetShortcutForVisual(parent.Screen.Combatant);
				// get all content (and remove unavailable)
				// take all content if "All" layout is displayed
				this.contentSettings.GetContent(parent, typeDisplay == MenuTypeDisplay.Merged
					|| (parent.IsAllType(parent.CurrentType) == true && (typeDisplay == MenuTypeDisplay.UIBox || typeDisplay == MenuTypeDisplay.Tabs
					|| typeDisplay == MenuTypeDisplay.None)),
						parent.Types, parent.CurrentType, items);
				// remove hidden shortcuts
				ShortcutHelper.RemoveHidden(items);
				if (items.Count > 0)
				{
					// sort content
					parent.Screen.Sort(contentSorter, ref items);
					for (int i = 0; i < items.Count; i++)
					{
						// A null entry gets no button and is removed, with i-- so the next entry
						// is not skipped. This keeps items, the added buttons and actions in the
						// same order.
						if (items[i] != null)
						{
							DragShortcutWrapper wrap = items[i].GetDrag(parent.Screen.Combatant);
							// Shortcuts marked as new content use the new-list layout.
							UIButtonInputContent button = (items[i] is IMarkNewContent && ((IMarkNewContent)items[i]).IsNewContent == true)
								? slotItem.GetNewListContentLayout(newLayout).GetContent(items[i], parent.Screen.Combatant, wrap)
								: slotItem.GetListContentLayout(layout).GetContent(items[i], parent.Screen.Combatant, wrap);
							// equippedIndex is the entry's index in items after sorting and after
							// earlier nulls were removed. The last matching entry wins.
							if (addEquipped == true && shortcut == items[i])
							{
								equippedIndex = i;
								button.HighlightColor = equippedHighlightColor;
							}
							dragSettings.Use(button, wrap);
							button.SchematicContext = items[i];
							portraitSettings.SetButtonPortrait(button, items[i], parent.Screen.Combatant);
							choices.Add(button);
							// Each button's content ID is recorded at the same position as its
							// entry in items.
							actions.Add(((IContent)items[i]).ID);
						}
						else items.RemoveAt(i--);
					}
				}
			}
		}
	}
}
