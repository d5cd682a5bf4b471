/*
 * Holds an inventory's AI rulesets as shortcut entries that pair an AIRuleset setting with a
 * quantity, built on the generic InventoryCollection. Adding and removing edit the entry list and
 * then pass through AddNotification or RemoveNotification. These choose ruleset-level texts, then
 * the AI type's ruleset texts, then the global defaults, flag dataChanged and raise the parent's
 * change event. The type lists are rebuilt lazily by UpdateLists only after a change.
 * GetEquippedCount looks at the parent's owner, or failing that its group, to count equipped
 * ruleset slots.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class AIRulesetInventory : InventoryCollection<AIRulesetShortcut, AIRuleset>
	{
		/// <summary>
		/// Holds the AI types of owned rulesets, plus a separate set for entries still flagged as
		/// new content; rebuilt by UpdateLists.
		/// </summary>
		protected SubTypeHandler<AITypeAsset, AIType> aiTypes;
		
		
		//create default inventory
		public AIRulesetInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList)
			: base(parent, addToList, removeFromList)
		{
			// Passing UpdateLists as the handler's callback lets it bring the cached type lists up
			// to date when needed.
			this.aiTypes = new SubTypeHandler<AITypeAsset, AIType>(this.UpdateLists);
		}

		protected override AIRuleset GetSetting(string guid)
		{
			return ORK.AIRulesets.Get(guid);
		}
		
		public override void Clear()
		{
			// Clearing the AI type lists here keeps them from listing rulesets the base clear
			// removes.
			this.aiTypes.Clear();
			base.Clear();
		}
		
		public override void UpdateLists()
		{
			// Without a change since the last rebuild the cached lists are kept as they are; the
			// notification methods set the flag.
			if (this.dataChanged == true)
			{
				this.aiTypes.Clear();
				this.itemTypes.Clear();
				
				for (int i = 0; i < this.itemList.Count; ++i)
				{
					this.itemList[i].GetItemType(this.itemTypes.Types);
					this.itemList[i].Setting.GetType(this.aiTypes.Types);
					// New-content entries also go into NewTypes, so those sets never hold a type
					// missing from Types.
					if (this.itemList[i].IsNewContent)
					{
						this.itemList[i].GetItemType(this.itemTypes.NewTypes);
						this.itemList[i].Setting.GetType(this.aiTypes.NewTypes);
					}
				}
				
				// Cleared here so later calls skip the rebuild until another add or remove.
				this.dataChanged = false;
			}
		}

		public SubTypeHandler<AITypeAsset, AIType> AITypes
		{
			get{ return this.aiTypes; }
		}
		
		/// <summary>
		/// Fills the list with owned entries of the type followed by a zero-quantity shortcut for
		/// each registered ruleset not owned; owning R1 with a registry of R1 and R2 yields R1's
		/// entry and R2(0). A null type matches every ruleset.
		/// </summary>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
		{
			this.UpdateLists();
			// Lets the registry pass skip rulesets already represented by an owned entry.
			HashSet<AIRuleset> addedSetting = new HashSet<AIRuleset>();
			
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (type == null || this.itemList[i].IsItemType(type, checkParent))
				{
					list.Add(this.itemList[i]);
					
					if (!addedSetting.Contains(this.itemList[i].Setting))
					{
						addedSetting.Add(this.itemList[i].Setting);
					}
				}
			}
			
			for (int i = 0; i < ORK.AIRulesets.Count; ++i)
			{
				AIRuleset ai = ORK.AIRulesets.Get(i);
				if (!addedSetting.Contains(ai) && (type == null || ai.IsItemType(type, checkParent)))
				{
					addedSetting.Add(ai);
					list.Add(new AIRulesetShortcut(ai, 0));
				}
			}
		}
		
		/// <summary>
		/// The first entry with this setting decides; a ruleset without useQuantity is present for
		/// any requested amount, one with it needs at least that quantity held.
		/// </summary>
		public override bool Contains(AIRuleset item, int quantity)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (this.itemList[i].Setting == item)
				{
					return this.itemList[i].Setting.useQuantity ? this.itemList[i].Quantity >= quantity : true;
				}
			}
			return false;
		}

		/// <summary>
		/// Quantity of the first matching entry, or 0 if the ruleset is absent.
		/// </summary>
		public override int GetCount(AIRuleset item)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (this.itemList[i].Setting == item)
				{
					return this.itemList[i].Quantity;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Counts equipped slots holding the ruleset: the parent's owner alone when set, otherwise
		/// every non-null member of the parent's group, and 0 when neither exists. An owner with
		/// two of three slots equipped with it gives 2.
		/// </summary>
		public int GetEquippedCount(AIRuleset item)
		{
			int ret = 0;
			if (this.parent.Owner != null)
			{
				for (int i = 0; i < this.parent.Owner.AI.AIRulesetSlot.Length; ++i)
				{
					if (this.parent.Owner.AI.AIRulesetSlot[i].Equipped &&
						this.parent.Owner.AI.AIRulesetSlot[i].AIRuleset.Setting == item)
					{
						++ret;
					}
				}
			}
			else if (this.parent.Group != null)
			{
				List<Combatant> cl = this.parent.Group.GetGroup();
				for (int p = 0; p < cl.Count; ++p)
				{
					if (cl[p] != null)
					{
						for (int i = 0; i < cl[p].AI.AIRulesetSlot.Length; ++i)
						{
							if (cl[p].AI.AIRulesetSlot[i].Equipped && cl[p].AI.AIRulesetSlot[i].AIRuleset.Setting == item)
							{
								++ret;
							}
						}
					}
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Only the first match is used: an entry holding no more than the request is added as is,
		/// a bigger one is added as a copy trimmed to the request, e.g. 4 held and 1 asked gives a
		/// copy of 1.
		/// </summary>
		public override void Get(AIRuleset item, int quantity, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (this.itemList[i].Setting == item)
				{
					if (this.itemList[i].Quantity <= quantity)
					{
						list.Add(this.itemList[i]);
					}
					else if (this.itemList[i].Quantity > quantity)
					{
						list.Add(this.itemList[i].GetCopy(quantity));
					}
					return;
				}
			}
		}
		
		/// <summary>
		/// Returns true for an entry holding at least 1; quantity-tracked rulesets give up one unit
		/// via the parent's RemoveAccess without notification or console output, others stay
		/// untouched.
		/// </summary>
		public bool GetEquip(AIRuleset item)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (this.itemList[i].Setting == item && this.itemList[i].Quantity >= 1)
				{
					if (this.itemList[i].Setting.useQuantity)
					{
						this.parent.RemoveAccess(this.itemList[i], 1, false, false);
					}
					return true;
				}
			}
			return false;
		}
		
		public List<AIRulesetShortcut> GetByAIType(AIType aiType, bool checkParent)
		{
            List<AIRulesetShortcut> list = new List<AIRulesetShortcut>();
			this.GetByAIType(aiType, checkParent, ref list);
			return list;
		}

		public void GetByAIType(AIType aiType, bool checkParent, ref List<AIRulesetShortcut> list)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				// Casting to object compares references directly, bypassing any overloaded
				// equality; with a null type every entry is returned.
				if ((object)aiType == null || this.itemList[i].Setting.IsType(aiType, checkParent))
				{
                    list.Add(this.itemList[i]);
				}
			}
		}
		
		/// <summary>
		/// The same filter again, for callers holding a list of IShortcut.
		/// </summary>
		public void GetByAIType(AIType aiType, bool checkParent, ref List<IShortcut> list)
        {
            for (int i = 0; i < this.itemList.Count; ++i)
            {
                if ((object)aiType == null || this.itemList[i].Setting.IsType(aiType, checkParent))
                {
                    list.Add(this.itemList[i]);
                }
            }
        }

        /// <summary>
        /// Setting membership in addedItems chooses the mark: already present means the each-add
        /// mark, otherwise the setting is recorded and gets the first-add mark.
        /// </summary>
        protected virtual void AddNew(AIRulesetShortcut shortcut, bool markNewContent)
		{
			this.AddToItemList(shortcut, true);
			
			if (this.addedItems.Contains(shortcut.Setting))
			{
				if (markNewContent)
				{
					MarkNewContent.AIRuleset.MarkEachAdd(shortcut);
				}
			}
			else
			{
				this.addedItems.Add(shortcut.Setting);
				
				if (markNewContent)
				{
					MarkNewContent.AIRuleset.MarkFirstAdd(shortcut);
				}
			}
		}
		
		/// <summary>
		/// Adds every registered ruleset of the type through the parent's AddAccess with
		/// new-content marking, so slot limits and parent events apply to each.
		/// </summary>
		public virtual void AddAIType(AIType aiType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			for (int i = 0; i < ORK.AIRulesets.Count; ++i)
			{
                AIRuleset setting = ORK.AIRulesets.Get(i);
                if (setting.IsType(aiType, checkParent))
				{
                    this.parent.AddAccess(new AIRulesetShortcut(setting, quantity), showNotification, showConsole, true);
				}
			}
		}

		public override bool Add(AIRulesetShortcut shortcut,
			bool showNotification, bool showConsole, bool markNewContent)
		{
			bool ret = false;
			// Saved before the shortcut can be replaced by the stored entry, so events carry the
			// added amount rather than the total.
			int quantity = shortcut.Quantity;
			
			if (shortcut.Setting.useQuantity)
			{
				for (int i = 0; i < this.itemList.Count; ++i)
				{
					if (this.itemList[i].ID == shortcut.ID)
					{
						// Overflow-safe addition into the stored entry, e.g. 4 held plus 3 gives 7
						// while 3 is reported; the stored entry then stands in for the shortcut in
						// the events.
						this.itemList[i].Quantity = ValueHelper.AdditionOverflowSafe(this.itemList[i].Quantity, shortcut.Quantity);
						shortcut = this.itemList[i];
						ret = true;
						
						if (markNewContent)
						{
							MarkNewContent.AIRuleset.MarkEachChange(this.itemList[i]);
						}
					}
				}
				
				// A fresh entry is stored only when no ID matched and the parent still has a free
				// slot.
				if (!ret && this.parent.CanAddToSlot(shortcut))
				{
					this.AddNew(shortcut, markNewContent);
					ret = true;
				}
			}
			else if (!this.Contains(shortcut.Setting) && this.parent.CanAddToSlot(shortcut))
			{
				// Rulesets without quantity tracking are kept once at quantity 1; adding one
				// already held returns false.
				shortcut.Quantity = 1;
				quantity = 1;
				
				this.AddNew(shortcut, markNewContent);
				ret = true;
			}
			
			if (ret)
			{	
				// The added event fires first, then AddNotification flags the lists dirty and
				// raises the parent's change event.
				this.FireAdded(shortcut, quantity, showNotification, showConsole, markNewContent);
				this.AddNotification(shortcut, quantity, showNotification, showConsole);
			}
			
			return ret;
		}
		
		public override bool Merge(AIRulesetShortcut originalShortcut,
			AIRulesetShortcut otherShortcut)
		{
			// Only quantity-tracked rulesets merge; others are never stacked.
			if (originalShortcut.Setting.useQuantity)
			{
				return base.Merge(originalShortcut, otherShortcut);
			}
			return false;
		}
		
		/// <summary>
		/// The parent may remove this entry during the loop, so the list is walked from the end.
		/// </summary>
		public virtual void RemoveAIType(AIType aiType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			// Each matching entry has the given quantity removed through the parent, which also
			// handles notification and console output.
			for (int i = this.itemList.Count - 1; i >= 0; --i)
			{
                if (this.itemList[i].Setting.IsType(aiType, checkParent))
                {
                    this.parent.RemoveAccess(this.itemList[i], quantity, showNotification, showConsole);
				}
			}
		}

		/// <summary>
		/// Passing -1 removes the shortcut's full quantity. The first ID match is changed and the
		/// loop ends; 3 held with 3 removed drops the entry, 6 held with 4 removed leaves 2.
		/// </summary>
		public override void Remove(AIRulesetShortcut shortcut,
			int quantity, bool showNotification, bool showConsole)
		{
			if (shortcut != null)
			{
                if (quantity == -1)
                {
                    quantity = shortcut.Quantity;
                }

                for (int i = 0; i < this.itemList.Count; ++i)
				{
					if (this.itemList[i].ID == shortcut.ID)
					{
						// Kept in a local so the removed entry is still available for the
						// notification.
						AIRulesetShortcut removeShortcut = this.itemList[i];
						if (this.itemList[i].Quantity <= quantity)
						{
							// Clamping makes the notification report what was actually removed
							// rather than the larger request.
							quantity = this.itemList[i].Quantity;
							this.RemoveFromItemList(this.itemList[i], false);
						}
						else
						{
							this.itemList[i].Quantity -= quantity;
						}

                        this.RemoveNotification(removeShortcut, quantity, showNotification, showConsole);
                        break;
                    }
				}
			}
		}
		
		/// <summary>
		/// Both flags are read with a non-short-circuit operator; console text further needs
		/// console inventory display on and a player-owned parent.
		/// </summary>
		public override void AddNotification(AIRulesetShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.addedNotification.Show(shortcut.Setting, addedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.rulesetOwnNotifications)
				{
					shortcut.Setting.TypeData.rulesetAddedNotification.Show(shortcut.Setting, addedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.aiRulesetAdded.Show(shortcut.Setting, addedQuantity);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned())
			{
				if (shortcut.Setting.ownConsoleAdd)
				{
					shortcut.Setting.consoleAdd.Print(shortcut, addedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.rulesetOwnConsoleAdd)
				{
					shortcut.Setting.TypeData.rulesetConsoleAdd.Print(shortcut, addedQuantity);
				}
				else
				{
					ORK.ConsoleSettings.aiRulesetAdd.Print(shortcut, addedQuantity);
				}
				
			}
			
			// Flags the AI type and item type lists for rebuild on the next UpdateLists call.
			this.dataChanged = true;
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}
		
		/// <summary>
		/// Chooses removal texts in the same order as AddNotification: ruleset, then AI type, then
		/// global defaults.
		/// </summary>
		public override void RemoveNotification(AIRulesetShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.removedNotification.Show(shortcut.Setting, removedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.rulesetOwnNotifications)
				{
					shortcut.Setting.TypeData.rulesetRemovedNotification.Show(shortcut.Setting, removedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.aiRulesetRemoved.Show(shortcut.Setting, removedQuantity);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned())
			{
				if (shortcut.Setting.ownConsoleRemove)
				{
					shortcut.Setting.consoleRemove.Print(shortcut, removedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.rulesetOwnConsoleRemove)
				{
					shortcut.Setting.TypeData.rulesetConsoleRemove.Print(shortcut, removedQuantity);
				}
				else
				{
					ORK.ConsoleSettings.aiRulesetRemove.Print(shortcut, removedQuantity);
				}
				
			}
			
			this.dataChanged = true;
			// Negated so the parent's change event receives removals as negative amounts.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
