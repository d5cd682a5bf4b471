/*
 * Builds a battle menu button for an item type. Its active state follows whether the owner has
 * battle-useable items of that type, and accepting it shows either the type's child types or the
 * owner's items of that type. Child buttons share this button's parent menu item and settings and
 * are flagged as sub menu entries, so the parent's subMenu setting only forces a type listing at
 * the top level. When the parent menu item asks for it, item usability is checked per item by
 * CheckItemUseable, which looks at the target picked before the action.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	public class ItemTypeBMItem : BMItem
	{
		/// <summary>
		/// May be null; then no drag content is set and the open parent type is recorded as -1.
		/// </summary>
		private ItemType itemType;
		private ItemBattleMenuItem parent;
		/// <summary>
		/// False for top-level buttons; child type buttons are created with true, so the parent's
		/// subMenu flag only applies on the first level.
		/// </summary>
		private bool isSubMenu = false;

		public bool hasSubTypes = false;
		public int slotIndex = 0;
		
		/// <summary>
		/// Leaves isSubMenu false, so a button made this way acts as a top-level entry.
		/// </summary>
		public ItemTypeBMItem(ItemType itemType, UIButtonInputContent content, ItemBattleMenuItem parent, BattleMenuItem settings)
		{
			this.itemType = itemType;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}
		
		public ItemTypeBMItem(ItemType itemType, UIButtonInputContent content, ItemBattleMenuItem parent, BattleMenuItem settings, bool isSubMenu)
		{
			this.itemType = itemType;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
			this.isSubMenu = isSubMenu;
		}
	
		/// <summary>
		/// The content for the description.
		/// </summary>
		public override IContent DescriptionContent
		{
			get
			{
				return this.itemType;
			}
		}
	
		/// <summary>
		/// Execute on create.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			if (this.itemType != null)
				owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.itemType);
		}

		/// <summary>
		/// Execute active check.
		/// </summary>
		/// <returns>If true, state changed.</returns>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			bool active = this.content.IsActive;
			// Every part must hold: use conditions pass, neither items in general nor this type
			// are blocked, and at least one useable battle item of the type exists;
			// checkUseableItem switches to the per-item check below.
			this.content.IsActive = this.CheckUseConditions(owner) && !owner.Status.Effects.BlockItems &&
				!owner.Status.Effects.IsItemTypeBlocked(this.itemType) &&
				(!this.parent.checkUseableItem ? owner.Inventory.Items.HasUseableItemsByType(this.itemType, UseableIn.Battle, true) :
				owner.Inventory.Items.HasUseableItemsByType(owner, this.itemType, UseableIn.Battle, true, new CheckCombatantItemShortcut(this.CheckItemUseable)));

			// Returns whether the state flipped, not the new state.
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Called when checking an item.
		/// </summary>
		protected virtual bool CheckItemUseable(Combatant owner, ItemShortcut item)
		{
			// With no pre-selected target, an item counts if any target is possible; with one, it
			// counts if it can target that combatant, or if it targets self and the before-action
			// settings allow self items anyway. Items with no target skip the target test.
			Combatant target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;
			return item.CanUse(owner, true, true) &&
				(item.IsNoneTarget() || (target == null ? item.HasPossibleTargets(owner, null) :
				item.CanTargetToggled(owner, target) || (item.Setting.TargetSelection.TargetSelf() &&
				owner.Battle.BattleMenu.BeforeActionSettings != null && owner.Battle.BattleMenu.BeforeActionSettings.alwaysSelfItem)));
		}

		/// <summary>
		/// Execute when accepting this element.
		/// </summary>
		/// <returns>If true, action was handled.</returns>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				BattleMenuMode mode = BattleMenuMode.List;
				List<BMItem> items = new List<BMItem>();

				// Example: a top-level button with parent.subMenu on lists types even without sub
				// types; a child button lists types only when hasSubTypes is set.
				if ((!this.isSubMenu && this.parent.subMenu) || this.hasSubTypes)
				{
					mode = BattleMenuMode.ItemType;
					owner.Battle.BattleMenu.CurrentParentType = (this.itemType != null ? this.itemType.ID : -1);
					List<ItemType> types = null;

					// With showEmptyTypes, types are gathered from the full type list, so types
					// the owner holds no items of still appear; otherwise only types with
					// battle-useable items are listed.
					if (this.parent.showEmptyTypes)
					{
						types = new List<ItemType>();
						for (int i = 0; i < ORK.ItemTypes.Count; i++)
						{
							ORK.ItemTypes.Get(i).AddTypeToList(this.itemType, ref types);
						}
					}
					else
					{
						types = owner.Inventory.Items.GetUseableItemTypes(UseableIn.Battle, this.itemType);
					}
					this.parent.typeSorter.Sort(ref types);
					for (int i = 0; i < types.Count; i++)
					{
						// Only direct, non-hidden children of this type become buttons.
						if (types[i].ParentType == this.itemType && !types[i].hidden)
						{
							ItemTypeBMItem item = new ItemTypeBMItem(
								types[i],
								owner.Battle.BattleMenu.Settings.contentLayout.GetContent(types[i]),
								this.parent, this.settings, true);
							if (types[i].ParentType == this.itemType)
							{
								item.hasSubTypes = types[i].HasSubTypes();
							}
							items.Add(item);
						}
					}
				}
				else
				{
					mode = BattleMenuMode.Item;
					List<ItemShortcut> shortcuts = owner.Inventory.Items.GetUseableItemsByType(this.itemType, UseableIn.Battle, true);
					this.parent.contentSorter.Sort(owner, ref shortcuts);
					for (int i = 0; i < shortcuts.Count; i++)
					{
						// Hidden items get no button; ownItemLayout chooses the parent's item
						// layout over the battle menu's content layout.
						if (!shortcuts[i].Setting.hidden)
							items.Add(new ItemBMItem(shortcuts[i], !this.parent.ownItemLayout ? owner.Battle.BattleMenu.Settings.contentLayout.GetContent(shortcuts[i], owner)
							: this.parent.itemLayout.GetContent(shortcuts[i], owner), this.settings));
					}
				}

				// The back button is added after all entries, then the list is shown from index 0.
				owner.Battle.BattleMenu.Settings.AddBack(items);
				owner.Battle.BattleMenu.Show(items, 0, mode);
				return true;
			}
			return false;
		}
	}
}
