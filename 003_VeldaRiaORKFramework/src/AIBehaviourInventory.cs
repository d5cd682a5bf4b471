/*
 * Keeps an inventory's AI behaviours as a list of shortcuts, each pairing an AIBehaviour setting
 * with a quantity, on top of the generic InventoryCollection. Add and Remove change that list,
 * then run through AddNotification or RemoveNotification. Those pick the setting's own texts, then
 * its AI type's, then the global ones, set dataChanged and fire the parent's change event.
 * UpdateLists rebuilds the item type and AI type lists only after such a change. Adding or
 * removing a whole AI type goes through the parent inventory's AddAccess and RemoveAccess rather
 * than calling Add and Remove directly.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class AIBehaviourInventory : InventoryCollection<AIBehaviourShortcut, AIBehaviour>
	{
		/// <summary>
		/// AI types found among the owned entries, with a separate set for entries flagged as new
		/// content; filled only by UpdateLists.
		/// </summary>
		protected SubTypeHandler<AITypeAsset, AIType> aiTypes;
		
		
		//create default inventory
		public AIBehaviourInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList)
			: base(parent, addToList, removeFromList)
		{
			// The handler receives UpdateLists as its callback, so it can rebuild this
			// collection's cached type lists on demand.
			this.aiTypes = new SubTypeHandler<AITypeAsset, AIType>(this.UpdateLists);
		}
		
		protected override AIBehaviour GetSetting(string guid)
		{
			return ORK.AIBehaviours.Get(guid);
		}
		
		public override void Clear()
		{
			// The AI type lists are cleared along with the base collection so they never describe
			// entries that are gone.
			this.aiTypes.Clear();
			base.Clear();
		}
		
		public override void UpdateLists()
		{
			// dataChanged is set by AddNotification and RemoveNotification, so the loop below runs
			// once per batch of changes and cached lists are reused otherwise.
			if (this.dataChanged)
			{
				this.aiTypes.Clear();
				this.itemTypes.Clear();
				
				for (int i = 0; i < this.itemList.Count; ++i)
				{
					this.itemList[i].GetItemType(this.itemTypes.Types);
					this.itemList[i].Setting.GetType(this.aiTypes.Types);
					// Entries flagged as new content also feed the NewTypes sets, which stay a
					// subset of Types.
					if (this.itemList[i].IsNewContent)
					{
						this.itemList[i].GetItemType(this.itemTypes.NewTypes);
						this.itemList[i].Setting.GetType(this.aiTypes.NewTypes);
					}
				}
				
				this.dataChanged = false;
			}
		}

		public SubTypeHandler<AITypeAsset, AIType> AITypes
		{
			get{ return this.aiTypes; }
		}
		
		/// <summary>
		/// Returns the owned entries matching the type, then one zero-quantity shortcut for each
		/// registered behaviour not owned; e.g. owning A with quantity 2 and a registry of A, B and
		/// C gives A's entry, B(0) and C(0). A null type matches everything.
		/// </summary>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
		{
			this.UpdateLists();
			// Tracks settings already in the result so the registry pass below adds no second
			// entry for an owned behaviour.
			HashSet<AIBehaviour> addedSetting = new HashSet<AIBehaviour>();
			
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
			
			for (int i = 0; i < ORK.AIBehaviours.Count; ++i)
			{
				AIBehaviour ai = ORK.AIBehaviours.Get(i);
				if (!addedSetting.Contains(ai) && (type == null || ai.IsItemType(type, checkParent)))
				{
					addedSetting.Add(ai);
					list.Add(new AIBehaviourShortcut(ai, 0));
				}
			}
		}
		
		/// <summary>
		/// Only the first entry with this setting decides. Behaviours without useQuantity count as
		/// present whatever quantity is asked; with useQuantity, holding 3 and asking for 5 returns
		/// false.
		/// </summary>
		public override bool Contains(AIBehaviour item, int quantity)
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
		/// Gives the first matching entry's quantity, or 0 when the behaviour is not owned.
		/// </summary>
		public override int GetCount(AIBehaviour item)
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
		/// Counts equipped slots across the game's active group, not this inventory's owner; each
		/// equipped slot holding the behaviour adds 1, and null group members are skipped.
		/// </summary>
		public int GetEquippedCount(AIBehaviour item)
		{
			int ret = 0;
			
			List<Combatant> cl = ORK.Game.ActiveGroup.GetGroup();
			for (int p = 0; p < cl.Count; ++p)
			{
				if (cl[p] != null)
				{
					for (int i = 0; i < cl[p].AI.AIBehaviourSlot.Length; ++i)
					{
						if (cl[p].AI.AIBehaviourSlot[i].Equipped && cl[p].AI.AIBehaviourSlot[i].AIBehaviour.Setting == item)
						{
							++ret;
						}
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Stops at the first matching entry: a quantity at or below the request adds the stored
		/// entry itself, a larger one adds a copy holding only the requested amount (5 held, 2
		/// asked gives a copy of 2). No match leaves the list unchanged.
		/// </summary>
		public override void Get(AIBehaviour item, int quantity, ref List<IShortcut> list)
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
		/// Succeeds when an entry with at least 1 is found; only quantity-tracked behaviours lose
		/// one unit, taken through the parent without notification or console output.
		/// </summary>
		public bool GetEquip(AIBehaviour item)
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
		
		public List<AIBehaviourShortcut> GetByAIType(AIType aiType, bool checkParent)
		{
            List<AIBehaviourShortcut> list = new List<AIBehaviourShortcut>();
			this.GetByAIType(aiType, checkParent, ref list);
			return list;
		}

		public void GetByAIType(AIType aiType, bool checkParent, ref List<AIBehaviourShortcut> list)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				// The cast makes the null test a plain reference check that skips any overloaded
				// equality operator; a null type matches every entry.
				if ((object)aiType == null || this.itemList[i].Setting.IsType(aiType, checkParent))
				{
                    list.Add(this.itemList[i]);
				}
			}
		}

        /// <summary>
        /// Same filter as the overload above, filling a list of the wider IShortcut type.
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
        /// The addedItems set decides the new-content mark: a setting already in it gets the
        /// each-add mark, a setting not yet in it is recorded and gets the first-add mark.
        /// </summary>
        protected virtual void AddNew(AIBehaviourShortcut shortcut, bool markNewContent)
		{
			this.AddToItemList(shortcut, true);
			
			if (this.addedItems.Contains(shortcut.Setting))
			{
				if (markNewContent)
				{
					MarkNewContent.AIBehaviour.MarkEachAdd(shortcut);
				}
			}
			else
			{
				this.addedItems.Add(shortcut.Setting);
				
				if (markNewContent)
				{
					MarkNewContent.AIBehaviour.MarkFirstAdd(shortcut);
				}
			}
		}
		
		/// <summary>
		/// Each registered behaviour of the type is added through the parent's AddAccess with
		/// new-content marking on, so the parent's own checks apply to every one.
		/// </summary>
		public virtual void AddAIType(AIType aiType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			for (int i = 0; i < ORK.AIBehaviours.Count; ++i)
			{
                AIBehaviour setting = ORK.AIBehaviours.Get(i);
                if (setting.IsType(aiType, checkParent))
				{
                    this.parent.AddAccess(new AIBehaviourShortcut(setting, quantity), showNotification, showConsole, true);
				}
			}
		}
		

		public override bool Add(AIBehaviourShortcut shortcut,
			bool showNotification, bool showConsole, bool markNewContent)
		{
			bool ret = false;
			// The incoming amount is saved before the shortcut may be swapped for the stored
			// entry, so events report the amount added, not the new total.
			int quantity = shortcut.Quantity;
			
			if (shortcut.Setting.useQuantity)
			{
				for (int i = 0; i < this.itemList.Count; ++i)
				{
					if (this.itemList[i].ID == shortcut.ID)
					{
						// Quantities are summed with overflow protection; e.g. 3 held plus 2 added
						// stores 5 while events still report 2. The shortcut is then replaced by
						// the stored entry so events name the entry actually held.
						this.itemList[i].Quantity = ValueHelper.AdditionOverflowSafe(this.itemList[i].Quantity, shortcut.Quantity);
						shortcut = this.itemList[i];
						ret = true;
						
						if (markNewContent)
						{
							MarkNewContent.AIBehaviour.MarkEachChange(this.itemList[i]);
						}
					}
				}
				
				// A new entry is created only when no stored entry had this ID and the parent
				// allows another slot.
				if (!ret && this.parent.CanAddToSlot(shortcut))
				{
					this.AddNew(shortcut, markNewContent);
					ret = true;
				}
			}
			else if (!this.Contains(shortcut.Setting) && this.parent.CanAddToSlot(shortcut))
			{
				// A behaviour without quantity tracking is held at most once, always with quantity
				// 1, and a second add of it returns false.
				shortcut.Quantity = 1;
				quantity = 1;
				
				this.AddNew(shortcut, markNewContent);
				ret = true;
			}
			
			if (ret)
			{	
				// Listeners hear of the addition before the notification step marks the lists
				// dirty and fires the parent's change event.
				this.FireAdded(shortcut, quantity, showNotification, showConsole, markNewContent);
				this.AddNotification(shortcut, quantity, showNotification, showConsole);
			}
			
			return ret;
		}

		/// <summary>
		/// Behaviours without quantity tracking never merge, since each is held at most once.
		/// </summary>
		public override bool Merge(AIBehaviourShortcut originalShortcut,
			AIBehaviourShortcut otherShortcut)
		{
			if (originalShortcut.Setting.useQuantity)
			{
				return base.Merge(originalShortcut, otherShortcut);
			}
			return false;
		}
		
		/// <summary>
		/// Removes the given quantity from every owned entry of the type, passing the notification
		/// and console flags through the parent's RemoveAccess.
		/// </summary>
		public virtual void RemoveAIType(AIType aiType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			for (int i = this.itemList.Count - 1; i >= 0; --i)
			{
				if (this.itemList[i].Setting.IsType(aiType, checkParent))
				{
					// The parent may remove this entry from itemList while the loop runs, so the
					// list is walked from the end.
					this.parent.RemoveAccess(this.itemList[i], quantity, showNotification, showConsole);	
				}
			}
		}

		/// <summary>
		/// A quantity of -1 means the full quantity of the passed shortcut. Only the first entry
		/// with a matching ID is changed. Holding 2 and removing 5 drops the entry and reports 2;
		/// holding 5 and removing 2 leaves 3.
		/// </summary>
		public override void Remove(AIBehaviourShortcut shortcut,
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
                        // The entry is held in a local so the notification can still use it after
                        // it leaves the list.
                        AIBehaviourShortcut removeShortcut = this.itemList[i];
						if (this.itemList[i].Quantity <= quantity)
						{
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
		/// The flag test uses the non-short-circuit operator, so both flags are read before any
		/// text is shown. Console output also needs console inventory display on and a player-owned
		/// parent.
		/// </summary>
		public override void AddNotification(AIBehaviourShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.addedNotification.Show(shortcut.Setting, addedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.behaviourOwnNotifications)
				{
					shortcut.Setting.TypeData.behaviourAddedNotification.Show(shortcut.Setting, addedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.aiBehaviourAdded.Show(shortcut.Setting, addedQuantity);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned())
			{
				if (shortcut.Setting.ownConsoleAdd)
				{
					shortcut.Setting.consoleAdd.Print(shortcut, addedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.behaviourOwnConsoleAdd)
				{
					shortcut.Setting.TypeData.behaviourConsoleAdd.Print(shortcut, addedQuantity);
				}
				else
				{
					ORK.ConsoleSettings.aiBehaviourAdd.Print(shortcut, addedQuantity);
				}
				
			}
			
			// Marks the cached type lists stale so the next UpdateLists call rebuilds them.
			this.dataChanged = true;
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}
		
		public override void RemoveNotification(AIBehaviourShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.removedNotification.Show(shortcut.Setting, removedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.behaviourOwnNotifications)
				{
					shortcut.Setting.TypeData.behaviourRemovedNotification.Show(shortcut.Setting, removedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.aiBehaviourRemoved.Show(shortcut.Setting, removedQuantity);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned())
			{
				if (shortcut.Setting.ownConsoleRemove)
				{
					shortcut.Setting.consoleRemove.Print(shortcut, removedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.behaviourOwnConsoleRemove)
				{
					shortcut.Setting.TypeData.behaviourConsoleRemove.Print(shortcut, removedQuantity);
				}
				else
				{
					ORK.ConsoleSettings.aiBehaviourRemove.Print(shortcut, removedQuantity);
				}
				
			}
			
			this.dataChanged = true;
			// The quantity is negated so the parent's change event sees removals as negative
			// changes.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
