/*
 * Builds one class-slot entry of a multi-slot menu: it decides whether a combatant gets the slot,
 * and builds the slot button, the item-type buttons and the list of candidate classes. It also
 * equips and unequips classes through the combatant's class component. Nearly every method first
 * resolves the live slot by passing the stored class slot asset's settings to the current
 * combatant's GetSlot, so results follow the combatant's state at call time. Type handling is
 * delegated to typeSettings. The class list is filtered by the type display mode, the current type
 * and the allClasses flag.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// All public fields are editor settings; the class keeps no runtime state of its own.
	/// </summary>
	[EditorSettingInfo("Class Slot", "Shows a defined class slot.")]
	public class ClassMultiSlotItem : BaseMultiSlotItem
	{
		/// <summary>
		/// The selected asset's Settings is the key that every method passes to GetSlot.
		/// IsAllowedUser and GetSlotContent check for a missing selection, but the other methods
		/// dereference it directly.
		/// </summary>
		[EditorHelp("Class Slot", "Select the class slot that will be used.")]
		public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		/// <summary>
		/// When true, a slot the combatant has but cannot use still gets a button, built with the
		/// unavailable layout. That button is always inactive, because its IsActive requires
		/// cs.Available.
		/// </summary>
		[EditorHelp("Show Unavailable Slot", "The class slot will be displayed even if it's unavailable to the combatant (with inactive buttons).\n" +
				"If disabled, only a class slot available to the combatant will be displayed.", "")]
		public bool showUnavailableSlot = false;
		/// <summary>
		/// Applies to every unequipped slot button, both the empty one and the unavailable one, by
		/// setting the slot itself as the tooltip.
		/// </summary>
		[EditorHelp("Empty Slot Tooltip", "A tooltip HUD can be displayed for the class slot when the mouse " +
				"position is over an empty class slot.", "")]
		public bool enableEmptySlotTooltip = false;
		
		/// <summary>
		/// Only affects classes that are not equipped in GetListContent. When true, they skip the
		/// CanUse filter but turn inactive if CanUse fails. When false, unusable classes are
		/// dropped from the list.
		/// </summary>
		[EditorHelp("All Classes", "All classes available to the combatant that can be equipped on the class slot will be displayed.\n" +
				"Not equipable classes will be inactive.\n" +
				"If disabled, only classes that can be equipped on the class slot will be displayed.", "")]
		[EditorSeparator]
		public bool allClasses = false;
		
		/// <summary>
		/// Supplies the type list, the all-type button, the sub-type merging and the empty-type
		/// flags used by the type methods below.
		/// </summary>
		[EditorFoldout("Available Item Types", "Define the item types that will be displayed for this class slot.", "")]
		[EditorEndFoldout]
		public MultiSlotMenuTypeSettings<ItemTypeAsset, ItemType> typeSettings = new MultiSlotMenuTypeSettings<ItemTypeAsset, ItemType>();

		
		public ClassMultiSlotItem()
		{
		}

		
		public override string ToString()
		{
			return this.classSlot.ToString();
		}

		/// <summary>
		/// Returns false when no asset is selected or the combatant lacks the slot. For example, a
		/// slot the combatant has but cannot use yields true only when showUnavailableSlot is set.
		/// </summary>
		public override bool IsAllowedUser(Combatant combatant)
		{
			if(this.classSlot.StoredAsset != null)
			{
				ClassSlot cs = combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
				return (cs != null && (cs.Available || this.showUnavailableSlot));
			}
			return false;
		}
		
		/// <summary>
		/// The event fires only when fireChanged is true; otherwise this method does nothing.
		/// </summary>
		public override void MarkDataChanged(BaseSimpleTypeMenuPart parent, bool fireChanged)
		{
			if(fireChanged)
			{
				parent.Screen.Combatant.Events.FireClassSlotsChanged();
			}
		}

		/// <summary>
		/// A preview is made only when unequipping or when the content is a class shortcut, and
		/// only for an available slot. On unequip the wrapper carries a null class, so the preview
		/// shows the slot emptied.
		/// </summary>
		public override PreviewSelection GetPreview(BaseSimpleTypeMenuPart parent, IUIBox origin, IShortcut content, bool isUnequip, bool enableTooltip)
		{
			if(isUnequip || content is ClassShortcut)
			{
				ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
				if(cs != null && cs.Available)
				{
					return new PreviewSelection(parent.Screen.Combatant, null, 
						new ClassSlotWrapperShortcut(cs.Settings, isUnequip ? null : (ClassShortcut)content), enableTooltip, origin);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Accepts either a class shortcut or a slot wrapper that holds a class. Any other content,
		/// or a wrapper with a null class, is ignored without equipping anything.
		/// </summary>
		public override void Equip(BaseSimpleTypeMenuPart parent, IShortcut content)
		{
			ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
			if(cs != null)
			{
				ClassShortcut cd = content as ClassShortcut;
				if(cd != null)
				{
					parent.Screen.Combatant.Class.EquipAccess(cs.Settings, cd.Settings);
				}
				else
				{
					ClassSlotWrapperShortcut wrapper = content as ClassSlotWrapperShortcut;
					if(wrapper != null && wrapper.Class != null)
					{
						parent.Screen.Combatant.Class.EquipAccess(cs.Settings, wrapper.Class.Settings);
					}
				}
			}
		}
		
		/// <summary>
		/// Skips silently when the combatant has no such slot.
		/// </summary>
		public override void Unequip(BaseSimpleTypeMenuPart parent)
		{
			ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
			if(cs != null)
			{
				parent.Screen.Combatant.Class.UnequipAccess(cs.Settings);
			}
		}
		
		public override IShortcut GetEquipped(BaseSimpleTypeMenuPart parent)
		{
			ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
			if(cs != null)
			{
				return cs.Class;
			}
			return null;
		}

		/// <summary>
		/// An equipped slot compares against the equipped class's drag content. An empty slot
		/// returns the slot itself, cast to IContent, so a comparison still has content to show.
		/// </summary>
		public override IContent GetComparisonContent(BaseSimpleTypeMenuPart parent)
		{
			ClassSlot c = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
			if(c != null)
			{
				return c.Equipped ? c.Class.GetDrag(parent.Screen.Combatant) : (IContent)c;
			}
			return null;
		}
		
		/// <summary>
		/// The title may be null and is skipped if so; the message is used unchecked. The slot's
		/// settings fill the name, short name, description, icon and custom content placeholders,
		/// and &lt;slotindex&gt; is cleared to empty text.
		/// </summary>
		public override void ReplaceSlotContent(UIContent title, UIContent message)
		{
			if(title != null)
			{
				title.ReplaceContent(this.classSlot.StoredAsset.Settings, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=", "", "", "", "", "");
				title.Replace("<slotindex>", "");
			}
			message.ReplaceContent(this.classSlot.StoredAsset.Settings, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=", "", "", "", "", "");
			message.Replace("<slotindex>", "");
		}
		
		
		public override void CreateTypeList(BaseSimpleTypeMenuPart parent, bool isBoxDisplay)
		{
			this.typeSettings.CreateTypeList(parent, isBoxDisplay, parent.Screen.Combatant.Class, ORK.ItemTypes);
		}
		
		public override void SetStartParentType(BaseSimpleTypeMenuPart parent)
		{
			this.typeSettings.SetStartParentType(parent);
		}
		
		/// <summary>
		/// The menu drills into sub types only when the current type is a specific item type that
		/// differs from the current parent and has sub types. Merged sub types or the all type stop
		/// this.
		/// </summary>
		public override bool CheckShowSubTypes(BaseSimpleTypeMenuPart parent)
		{
			// For example, with mergeSubTypes false and a current item type that has sub types and
			// is not yet the parent, that type becomes CurrentParentType and the method returns
			// true.
			ItemType type = this.typeSettings.mergeSubTypes || parent.IsAllType(parent.CurrentType) ? null : parent.CurrentType as ItemType;
			if(type != null && type != parent.CurrentParentType && type.HasSubTypes())
			{
				parent.CurrentParentType = type;
				return true;
			}
			return false;
		}
		
		public override BaseLanguageData GetParentType(BaseLanguageData type)
		{
			ItemType itemType = type as ItemType;
			return (itemType != null ? itemType.ParentType : null);
		}
		
		/// <summary>
		/// For the all type, &lt;typename&gt; is first replaced with the all-type button text.
		/// ReplaceContent is then called with null content for the type placeholders. A specific
		/// type fills all type placeholders from itself.
		/// </summary>
		public override void ReplaceTypeContent(BaseSimpleTypeMenuPart parent, UIContent title, UIContent message)
		{
			if(parent.IsAllType(parent.CurrentType))
			{
				if(title != null)
				{
					title.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
					title.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=", "", "", "", "", "");
				}
				message.Replace("<typename>", this.typeSettings.allTypeButton.GetContent());
				message.ReplaceContent(null, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=", "", "", "", "", "");
			}
			else if(parent.CurrentType != null)
			{
				if(title != null)
				{
					title.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=", "", "", "", "", "");
				}
				message.ReplaceContent(parent.CurrentType, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=", "", "", "", "", "");
			}
		}
		
		
		/// <summary>
		/// Adds at most one button to choices and returns true only when it did. An equipped slot
		/// shows its class with drag data and a portrait. Otherwise the unavailable layout is used
		/// when the slot is shown only through showUnavailableSlot, and the empty layout in every
		/// other case.
		/// </summary>
		public override bool GetSlotContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKSlotButtonContentLayout layout, ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout, 
			DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			if(this.classSlot.StoredAsset != null)
			{
				ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
				if(cs != null && (cs.Available || this.showUnavailableSlot))
				{
					UIButtonInputContent bic = null;
					if(cs.Equipped)
					{
						DragShortcutWrapper content = cs.Class.GetDrag(parent.Screen.Combatant, cs);
						bic = slotItem.GetSlotContentLayout(layout).GetContent(cs, cs.Class, parent.Screen.Combatant, content);
						dragSettings.Use(bic, content);
						bic.SchematicContext = cs.Class;
						portraitSettings.SetButtonPortrait(bic, cs.Class, parent.Screen.Combatant);
					}
					else
					{
						if(this.showUnavailableSlot && !cs.Available)
						{
							bic = slotItem.GetUnavailableContentLayout(unavailableLayout).GetContent(cs, cs.Settings.unavailableContent);
						}
						else
						{
							bic = slotItem.GetEmptyContentLayout(emptyLayout).GetContent(cs, cs.Settings.emptyContent);
						}
						if(this.enableEmptySlotTooltip)
						{
							bic.Tooltip = cs;
						}
					}
					// The button is active only when the slot is available and no status effect
					// blocks class slot changes.
					bic.IsActive = cs.Available && !parent.Screen.Combatant.Status.Effects.BlockClassSlotChange;
					choices.Add(bic);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds one button per ItemType in parent.Types and skips entries of any other kind. The
		/// new-content layout is used when the combatant has new classes for that type, or for any
		/// of the listed types in the case of the all type.
		/// </summary>
		public override void GetTypeContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, ORKButtonContentLayout layout, bool useNewLayout, ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			for(int i = 0; i < parent.Types.Count; i++)
			{
				ItemType t = parent.Types[i] as ItemType;
				if(t != null)
				{
					UIButtonInputContent bic = null;
					if(parent.IsAllType(t))
					{
						if(slotItem.UseNewTypeContentLayout(useNewLayout) && parent.Screen.Combatant.Class.HasNewTypes(true, parent.Types))
						{
							bic = slotItem.GetNewTypeContentLayout(newLayout).GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							bic = slotItem.GetTypeContentLayout(layout).GetContent(this.typeSettings.allTypeButton.GetContent());
						}
						// Empty types are made inactive only when they are shown but not set to
						// stay active. For the all type, this means the button is inactive when
						// the combatant has no class at all.
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							bic.IsActive = parent.Screen.Combatant.Class.HasAnyClass;
						}
					}
					else
					{
						if(slotItem.UseNewTypeContentLayout(useNewLayout) && parent.Screen.Combatant.Class.HasType(true, t, true))
						{
							bic = slotItem.GetNewTypeContentLayout(newLayout).GetContent(t);
						}
						else
						{
							bic = slotItem.GetTypeContentLayout(layout).GetContent(t);
						}
						if(this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							// The first argument is true for UIBox display or when sub types are
							// merged.
							bic.IsActive = parent.Screen.Combatant.Class.HasType(MenuTypeDisplay.UIBox == typeDisplay || 
								this.typeSettings.mergeSubTypes, t, false);
						}
						if(this.typeSettings.enableTypeTooltip)
						{
							bic.Tooltip = t;
						}
					}
					choices.Add(bic);
				}
			}
		}
		
		/// <summary>
		/// Collects candidate classes into items, drops hidden ones and sorts the rest. It then
		/// adds one button per kept class to choices and its ID to actions. Rejected entries are
		/// removed from items, so the entries kept stay in step with the buttons and IDs added
		/// here.
		/// </summary>
		public override void GetListContent(MultiSlotMenuItem slotItem, BaseSimpleTypeMenuPart parent,
			List<UIButtonInputContent> choices, List<IShortcut> items, List<int> actions, 
			ORKButtonContentLayout layout, ORKButtonContentLayout newLayout, DragSettings dragSettings, 
			MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay, 
			AdvancedContentSorter contentSorter, bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			ClassSlot cs = parent.Screen.Combatant.Class.GetSlot(this.classSlot.StoredAsset.Settings);
			if(cs != null)
			{
				// The && binds tighter than ||, so this branch runs for Merged display, or for the
				// all type under UIBox, Tabs or None display.
				if(MenuTypeDisplay.Merged == typeDisplay || parent.IsAllType(parent.CurrentType) &&
					(typeDisplay == MenuTypeDisplay.UIBox || typeDisplay == MenuTypeDisplay.Tabs || typeDisplay == MenuTypeDisplay.None))
				{
					// With allTypes, one query uses the current parent type; otherwise each listed
					// type is queried in turn and appended to items.
					if(this.typeSettings.allTypes)
					{
						parent.Screen.Combatant.Class.GetClassesByClassSlotAndItemType(cs.Settings, parent.CurrentParentType as ItemType, this.typeSettings.mergeSubTypes, ref items);
					}
					else if(parent.Types != null)
					{
						for(int i = 0; i < parent.Types.Count; i++)
						{
							parent.Screen.Combatant.Class.GetClassesByClassSlotAndItemType(cs.Settings, parent.Types[i] as ItemType, this.typeSettings.mergeSubTypes, ref items);
						}
					}
				}
				else if(parent.CurrentType != null)
				{
					parent.Screen.Combatant.Class.GetClassesByClassSlotAndItemType(cs.Settings, parent.CurrentType as ItemType, this.typeSettings.mergeSubTypes, ref items);
				}
				ShortcutHelper.RemoveHidden(items);
				if(items.Count > 0)
				{
					parent.Screen.Sort(contentSorter, ref items);
					for(int i = 0; i < items.Count; i++)
					{
						ClassShortcut ics = items[i] as ClassShortcut;
						if(ics != null)
						{
							bool equipped = cs != null && cs.IsEquipped(ics);
							// An equipped class is kept only if addEquipped is set. Another class
							// is kept if allClasses is set or CanUse passes. For example, an
							// unusable class is dropped when allClasses is false, and kept but
							// inactive when it is true.
							if(equipped ? addEquipped : (this.allClasses || ics.CanUse(parent.Screen.Combatant, false, true)))
							{
								DragShortcutWrapper content = ics.GetDrag(parent.Screen.Combatant, cs);
								UIButtonInputContent bic = ics.IsNewContent ? 
									slotItem.GetNewListContentLayout(newLayout).GetContent(ics, parent.Screen.Combatant, content) : 
									slotItem.GetListContentLayout(layout).GetContent(ics, parent.Screen.Combatant, content);
								dragSettings.Use(bic, content);
								bic.SchematicContext = ics;
								if(equipped)
								{
									bic.IsActive = !parent.Screen.Combatant.Status.Effects.BlockClassSlotChange && cs.Settings.allowUnequip;
									bic.HighlightColor = equippedHighlightColor;
									// i is the class's index in the sorted, trimmed items list.
									equippedIndex = i;
								}
								else
								{
									bic.IsActive = !parent.Screen.Combatant.Status.Effects.BlockClassSlotChange && (!this.allClasses || ics.CanUse(parent.Screen.Combatant, false, true));
								}
								portraitSettings.SetButtonPortrait(bic, ics, parent.Screen.Combatant);
								choices.Add(bic);
								actions.Add(ics.ID);
							}
							else
							{
								// Decrementing i after RemoveAt makes the loop revisit the same
								// index, which now holds the next element. For example, removing
								// index 2 of 5 moves the old index 3 to 2, and the loop checks
								// index 2 again.
								items.RemoveAt(i--);
							}
						}
						else
						{
							items.RemoveAt(i--);
						}
					}
				}
			}
		}
	}
}
