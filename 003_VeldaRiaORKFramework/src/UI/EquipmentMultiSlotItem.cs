/*
 * Connects one configured equipment slot of the menu screen's combatant to a multi-slot menu. It
 * decides whether the slot is shown, builds the slot button, the item type buttons and the list of
 * equipment for that slot, and passes equip and unequip choices on to the combatant's equipment.
 * Most methods look the slot up again from the screen's current combatant through GetSlot with the
 * stored slot asset's settings, so no slot reference is kept between calls. GetListContent fills
 * choices and actions in step and trims items so that only entries that got a button remain, in
 * button order.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Equipment slot item.
	/// </summary>
	[EditorSettingInfo("Equipment Slot", "Shows a defined equipment slot.")]
	public class EquipmentMultiSlotItem : BaseMultiSlotItem
	{
		#region Values
		/// <summary>
		/// IsAllowedUser and GetSlotContent return false when no slot asset is stored here.
		/// </summary>
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be used.")]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		/// <summary>
		/// When set, an unavailable slot still gets a button, built from the unavailable layout and
		/// the slot's unavailableContent. That button stays inactive, because the active check in
		/// GetSlotContent requires the slot to be available.
		/// </summary>
		[EditorHelp("Show Unavailable Slot", "The equipment slot will be displayed even if it's unavailable to the combatant (with inactive buttons).\nIf disabled, only an equipment slot available to the combatant will be displayed.", "")]
		public bool showUnavailableSlot = false;
		
		/// <summary>
		/// Only applies to the empty or unavailable slot button, whose tooltip becomes the slot
		/// itself; a button for an equipped slot is never given this tooltip.
		/// </summary>
		[EditorHelp("Empty Slot Tooltip", "A tooltip HUD can be displayed for the equipment slot when the mouse position is over an empty equipment slot.", "")]
		public bool enableEmptySlotTooltip = false;

		/// <summary>
		/// In GetListContent, when set, every unequipped item for the slot gets a button and
		/// CanEquip decides whether it is active. When cleared, items failing CanUse are dropped,
		/// and the rest are active unless a status effect blocks equipment changes.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("All Equipment", "All equipment in the combatant's inventory will be displayed.\nNot equipable equipment will be inactive.\nIf disabled, only equipment that can be equipped by the combatant will be displayed.", "")]
		public bool allEquipment = false;
		
		/// <summary>
		/// Supplies the type list, the all-type button text and the mergeSubTypes, showEmptyTypes
		/// and activeEmptyTypes flags read by the type and list methods below.
		/// </summary>
		[EditorFoldout("Available Item Types", "Define the item types that will be displayed for this equipment slot.", "")]
		[EditorEndFoldout]
		public MultiSlotMenuTypeSettings<ItemTypeAsset, ItemType> typeSettings = new MultiSlotMenuTypeSettings<ItemTypeAsset, ItemType>();
		#endregion
		#region Methods
		public override string ToString()
		{
			return this.equipmentSlot.ToString();
		}
		
		/// <summary>
		/// A slot the combatant lacks gives false; an existing but unavailable slot counts only
		/// when showUnavailableSlot is set.
		/// </summary>
		public override bool IsAllowedUser(Combatant combatant)
		{
			if (this.equipmentSlot.StoredAsset != null)
			{
				var slot = combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
				return slot != null && (slot.Available || this.showUnavailableSlot);
			}
			
			return false;
		}
		
		public override void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged)
		{
			parent.Screen.Combatant.Inventory.Equipment.MarkDataChanged(fireChanged);
		}
		
		public override PreviewSelection GetPreview(BaseSimpleTypeMenuPart parent, IUIBox origin,
			IShortcut content, bool isUnequip, bool enableTooltip)
		{
			// For an unequip, an empty EquipShortcut is wrapped so that the preview shows the slot
			// without equipment. An unavailable slot, or content that isn't an EquipShortcut,
			// gives null.
			if (isUnequip || content is EquipShortcut)
			{
				var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
				if (slot != null && slot.Available)
				{
					return new PreviewSelection(parent.Screen.Combatant, null,
						new EquipSlotWrapperShortcut(slot.Settings, isUnequip ? new EquipShortcut() : (EquipShortcut)content),
						enableTooltip, origin);
				}
			}
			
			return null;
		}
		
		public override void Equip(BaseSimpleTypeMenuPart parent, IShortcut content)
		{
			var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
			// Content that isn't an EquipShortcut is ignored without any change.
			var equipContent = content as EquipShortcut;
			if (slot != null && equipContent != null)
			{
				parent.Screen.Combatant.Equipment.EquipAccess(slot.Settings, equipContent, parent.Screen.Combatant,
					parent.Screen.Combatant, true);
			}
		}
		
		public override void Unequip(BaseSimpleTypeMenuPart parent)
		{
			var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
			if (slot != null)
			{
				parent.Screen.Combatant.Equipment.UnequipAccess(slot.Settings, parent.Screen.Combatant, true, false);
			}
		}
		
		public override IShortcut GetEquipped(BaseSimpleTypeMenuPart parent)
		{
			var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
			if (slot != null)
			{
				return slot.Equipment;
			}
			
			return null;
		}
		
		public override IContent GetComparisonContent(BaseSimpleTypeMenuPart parent)
		{
			var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
			if (slot != null)
			{
				// An empty slot is compared as the slot itself; an equipped slot uses the drag
				// content of its equipment.
				return (!slot.Equipped ? (IContent)slot : slot.Equipment.GetDrag(parent.Screen.Combatant));
			}
			
			return null;
		}
		
		public override void ReplaceSlotContent(UIContent title, UIContent message)
		{
			// Title is optional, but message is always used. <slotindex> is replaced with an empty
			// string rather than a number.
			if (title != null)
			{
				title.ReplaceContent(this.equipmentSlot.StoredAsset.Settings, "<name>", "<shortname>",
					"<description>", "<icon>", "<customcontent=");
				title.Replace("<slotindex>", "");
			}
			
			message.ReplaceContent(this.equipmentSlot.StoredAsset.Settings, "<name>", "<shortname>",
				"<description>", "<icon>", "<customcontent=");
			message.Replace("<slotindex>", "");
		}
		
		public override void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay)
		{
			this.typeSettings.CreateTypeList(parent, isBoxDisplay,
				parent.Screen.Combatant.Inventory.Equipment.ItemTypes, ORK.ItemTypes);
		}
		
		public override void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			this.typeSettings.SetStartParentType(parent);
		}
		
		public override bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent)
		{
			// A type is only drilled into when sub types aren't merged and the all-type isn't
			// selected. Returning true sets that type as CurrentParentType. Selecting the type
			// that already is CurrentParentType returns false, so the same level isn't entered
			// twice.
			var type = (this.typeSettings.mergeSubTypes || parent.IsAllType(parent.CurrentType)) ? null : parent.CurrentType as ItemType;
			if (type != null && type != parent.CurrentParentType && type.HasSubTypes())
			{
				parent.CurrentParentType = type;
				return true;
			}
			
			return false;
		}
		
		public override BaseLanguageData GetParentType(BaseLanguageData type)
		{
			var itemType = type as ItemType;
			return (itemType != null ? itemType.ParentType : null);
		}
		
		public override void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message)
		{
			// For the all-type, <typename> takes the all-type button text, and the remaining type
			// tags are resolved against null content.
			if (parent.IsAllType(parent.CurrentType))
			{
				if (title != null)
				{
					title.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
					title.ReplaceContent(null);
				}
				
				message.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
				message.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>",
					"<typeicon>", "<typecustomcontent=");
			}
			else if (parent.CurrentType != null)
			{
				if (title != null)
				{
					title.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>",
						"<typedescription>", "<typeicon>", "<typecustomcontent=");
				}
				
				message.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>",
					"<typedescription>", "<typeicon>", "<typecustomcontent=");
			}
		}

		public override bool GetSlotContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKSlotButtonContentLayout layout,
			ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout,
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			// Adds at most one button and returns true only when it did.
			if (this.equipmentSlot.StoredAsset != null)
			{
				var requiredSlot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
				if (requiredSlot != null && (requiredSlot.Available || this.showUnavailableSlot))
				{
					// The button is built from the slot returned by GetRealSlot, while
					// availability and lock for IsActive are read from requiredSlot.
					var slot = requiredSlot.GetRealSlot(parent.Screen.Combatant);
					UIButtonInputContent content = null;
					if (slot.Equipped)
					{
						var equipDrag = slot.Equipment.GetDrag(parent.Screen.Combatant);
						content = slotItem.GetSlotContentLayout(layout).GetContent(slot,
							slot.Equipment, parent.Screen.Combatant, equipDrag);
						dragSettings.Use(content, equipDrag);
						content.SchematicContext = slot.Equipment;
						portraitSettings.SetButtonPortrait(content, slot.Equipment, parent.Screen.Combatant);
					}
					else
					{
						// An unequipped slot uses the unavailable layout only when unavailable
						// slots are shown and this slot is unavailable; otherwise it uses the
						// empty layout.
						if (this.showUnavailableSlot && !slot.Available)
						{
							content = slotItem.GetUnavailableContentLayout(unavailableLayout).GetContent(slot,
								slot.Settings.unavailableContent);
						}
						else
						{
							content = slotItem.GetEmptyContentLayout(emptyLayout).GetContent(slot,
								slot.Settings.emptyContent);
						}
						
						if (this.enableEmptySlotTooltip)
						{
							content.Tooltip = slot;
						}
					}
					
					// Equipped, empty and unavailable buttons alike are inactive on an unavailable
					// or locked slot, or while a status effect blocks equipment changes.
					content.IsActive = (requiredSlot.Available && !requiredSlot.Locked
						&& !parent.Screen.Combatant.Status.Effects.BlockEquipmentChange);
					
					choices.Add(content);
					return true;
				}
			}
			
			return false;
		}
		
		public override void GetTypeContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKButtonContentLayout layout, bool useNewLayout,
			ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			// Entries of parent.Types that aren't ItemType get no button, so choices may grow by
			// fewer entries than Types holds.
			for (int i = 0; i < parent.Types.Count; i++)
			{
				var itemType = parent.Types[i] as ItemType;
				if (itemType != null)
				{
					UIButtonInputContent content = null;
					if (parent.IsAllType(itemType))
					{
						// The all-type button uses the new-content layout only when that layout is
						// enabled and the equipment inventory reports new items for any of
						// parent.Types.
						if (slotItem.UseNewTypeContentLayout(useNewLayout)
							&& parent.Screen.Combatant.Inventory.Equipment.ItemTypes.HasNewTypes(
								true, parent.Types))
						{
							content = slotItem.GetNewTypeContentLayout(newLayout).GetContent(
								this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							content = slotItem.GetTypeContentLayout(layout).GetContent(
								this.typeSettings.allTypeButton.GetContent());
						}
						
						// With empty types shown but not forced active, the all-type button is
						// active only while the equipment inventory isn't empty.
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = !parent.Screen.Combatant.Inventory.Equipment.IsEmpty;
						}
					}
					else
					{
						if (slotItem.UseNewTypeContentLayout(useNewLayout)
							&& parent.Screen.Combatant.Inventory.Equipment.ItemTypes.HasType(
								true, itemType, true))
						{
							content = slotItem.GetNewTypeContentLayout(newLayout).GetContent(itemType);
						}
						else
						{
							content = slotItem.GetTypeContentLayout(layout).GetContent(itemType);
						}
						
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							// The activity check sets HasType's first flag when typeDisplay is
							// UIBox or sub types are merged, and passes false last, unlike the
							// new-content check above, which passes true for both.
							content.IsActive = parent.Screen.Combatant.Inventory.Equipment.ItemTypes.
								HasType((MenuTypeDisplay.UIBox == typeDisplay || this.typeSettings.mergeSubTypes),
									itemType, false);
						}

						if (this.typeSettings.enableTypeTooltip)
						{
							content.Tooltip = itemType;
						}
					}
					
					choices.Add(content);
				}
			}
		}
		
		public override void GetListContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, List<IShortcut> items, List<int> actions,
			ORKButtonContentLayout layout, ORKButtonContentLayout newLayout, DragSettings dragSettings,
			MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay,
			AdvancedContentSorter contentSorter, bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			// Nothing is added when the combatant lacks the slot.
			var slot = parent.Screen.Combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
			if (slot != null)
			{
				ItemType listType = null;
				// Merged display, or the all-type selected with UIBox, Tabs or no type display,
				// gathers across types. With allTypes, one query uses CurrentParentType; otherwise
				// each listed type is queried. Any other case queries only CurrentType.
				if (MenuTypeDisplay.Merged == typeDisplay
					|| (parent.IsAllType(parent.CurrentType) && (MenuTypeDisplay.UIBox == typeDisplay
						|| MenuTypeDisplay.Tabs == typeDisplay || typeDisplay == MenuTypeDisplay.None)))
				{
					if (this.typeSettings.allTypes)
					{
						parent.Screen.Combatant.Inventory.Equipment.GetByEquipmentSlotAndItemType(slot.Settings,
							parent.CurrentParentType as ItemType, this.typeSettings.mergeSubTypes, ref items);
					}
					else if (parent.Types != null)
					{
						for (int t = 0; t < parent.Types.Count; t++)
						{
							parent.Screen.Combatant.Inventory.Equipment.GetByEquipmentSlotAndItemType(
								slot.Settings, parent.Types[t] as ItemType, this.typeSettings.mergeSubTypes, ref items);
						}
					}
					
					listType = parent.CurrentParentType as ItemType;
				}
				else if (parent.CurrentType != null)
				{
					parent.Screen.Combatant.Inventory.Equipment.GetByEquipmentSlotAndItemType(slot.Settings,
						parent.CurrentType as ItemType, this.typeSettings.mergeSubTypes, ref items);
					listType = parent.CurrentType as ItemType;
				}
				
				// The equipped item is appended only when it matches the listed type, or when no
				// type limits the list.
				if (addEquipped && slot.Equipped && (listType == null || slot.Equipment.IsItemType(
					listType, this.typeSettings.mergeSubTypes)))
				{
					items.Add(slot.Equipment);
				}
				
				// Hidden entries are removed before the count check and the sort, so they never
				// get buttons.
				ShortcutHelper.RemoveHidden(items);
				if (items.Count > 0)
				{
					parent.Screen.Sort(contentSorter, ref items);
					for (int s = 0; s < items.Count; s++)
					{
						var equipShortcut = items[s] as EquipShortcut;
						if (equipShortcut != null)
						{
							bool slotEquipped = (slot != null && slot.IsEquipped(equipShortcut));
							// Equipped items are kept only when addEquipped is set; others need
							// allEquipment or a passing CanUse check.
							if (slotEquipped ? addEquipped : (this.allEquipment
								|| equipShortcut.CanUse(parent.Screen.Combatant, false, true)))
							{
								var equipDrag = equipShortcut.GetDrag(parent.Screen.Combatant);
								var content = equipShortcut.IsNewContent
									? slotItem.GetNewListContentLayout(newLayout).GetContent(equipShortcut,
									parent.Screen.Combatant, equipDrag)
									: slotItem.GetListContentLayout(layout).GetContent(equipShortcut,
									parent.Screen.Combatant, equipDrag);
								dragSettings.Use(content, equipDrag);
								content.SchematicContext = equipShortcut;
								
								if (slotEquipped)
								{
									content.IsActive = slot.CanUnequip();
									content.HighlightColor = equippedHighlightColor;
									// Because removals step s back, s equals the number of buttons
									// added so far in this loop. Example: sorted items [X
									// unusable, Y equipped]; X is removed, Y moves to index 0, and
									// equippedIndex becomes 0.
									equippedIndex = s;
								}
								else
								{
									content.IsActive = (!this.allEquipment || equipShortcut.CanEquip(
										parent.Screen.Combatant))
										&& !parent.Screen.Combatant.Status.Effects.BlockEquipmentChange;
								}
								
								portraitSettings.SetButtonPortrait(content, equipShortcut, parent.Screen.Combatant);
								
								choices.Add(content);
								actions.Add(equipShortcut.ID);
							}
							else
							{
								// RemoveAt(s--) makes the next pass read the element that moved
								// into slot s, so no item is skipped and items ends up matching
								// the buttons and IDs added.
								items.RemoveAt(s--);
							}
						}
						else
						{
							items.RemoveAt(s--);
						}
					}
				}
			}
		}
		#endregion
	}
}
