using System.Collections.Generic;
using UnityEngine;
using Makinom = VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// <content><para class="lang-en">The inventory holds all items. It can be owned by a combatant or a group it is independent otherwise.
	/// The inventory is split into subinventories for different usages.
	/// All these subinventories extend the 'InventoryCollection" for handling their different item holders.</para></content>
	/// <content><para class="lang-de">Hier stehen alle Gegenstände.
	/// Das Inventar kann zu einem Kämpfer oder einer Gruppe fest zugeordnet sein oder ist unabhängig.
	/// Es ist in verschiedene Teile aufgeteilt</para></content>
	/// </summary>
	public class Inventory : Makinom.ISaveData, IInventoryExchange
	{
		/// <summary>
		/// The owner and group fields are exclusive in practice: the constructors set one or the
		/// other, and every owner-based branch checks owner first, then group.
		/// </summary>
		protected Combatant			owner;
		protected Group				group;

		/// <summary>
		/// The container array is built lazily, one entry per configured container, and is reset to
		/// null by Clear so the next access rebuilds it.
		/// </summary>
		protected InventoryContainer[]	container;

		/// <summary>
		/// Each sub-inventory is created on first access through its property. Code that must not
		/// create one checks this field for null instead of using the property.
		/// </summary>
		protected CurrencyInventory			currency;
		protected ItemInventory				items;
		protected EquipmentInventory		equipment;
		protected CraftingInventory			crafting;
		protected AIBehaviourInventory		aiBehaviours;
		protected AIRulesetInventory		aiRulesets;


		/// <summary>
		/// <content><para class="lang-en">Notify method for handling changed containers.</para></content>
		/// <content><para class="lang-de">Notify method für geänderte Inventareinträge.</para></content>
		/// </summary>
		public event Makinom.Notify Changed
		{
			add
			{
				// Delegate.Combine with a null handler returns the added delegate, so the first
				// subscription needs no special case.
				this.changedHandler = (Makinom.Notify)System.Delegate.Combine(this.changedHandler, value);
			}
			remove
			{
				this.changedHandler = (Makinom.Notify)System.Delegate.Remove(this.changedHandler, value);
			}
		}
		/// <summary>
		/// This is invoked without arguments by the parameterless FireChanged, only while a change
		/// is marked.
		/// </summary>
		protected Makinom.Notify	changedHandler = null;

		public event InventoryChanged ContentChanged
		{
			add
			{
				this.contentChangedHandler += value;
			}
			remove
			{
				this.contentChangedHandler -= value;
			}
		}
		/// <summary>
		/// This receives the per-entry details (quantity change, shortcut, notification flags) from
		/// FireChanged(int, ...).
		/// </summary>
		protected InventoryChanged	contentChangedHandler = null;

		/// <summary>
		/// <content><para class="lang-en">Controls inventory exchange between entries with changing timestamps.</para></content>
		/// <content><para class="lang-de">Steuert Inventaraustausch zwischen Eintragen mit wechselnden Zeitmarken.</para></content>
		/// </summary>
		protected float		lastTimestamp = -1.0f;

		/// <summary>
		/// <content><para class="lang-en">Only stack shortcuts, if it has the same UseStackType.</para></content>
		/// <content><para class="lang-de">Nur Shortcuts zusammenfassen, wenn diese die gleichen UseStackType haben.</para></content>
		/// </summary>
		protected bool		useStackType = true;

		protected Makinom.GUIDCollection<IInventoryShortcut>	itemList = new Makinom.GUIDCollection<IInventoryShortcut>();

		/// <summary>
		/// Occupied space includes equippedSpace whenever a limit is active. CheckSpace and
		/// UpdateEquippedSpace subtract the old equipped share before adding the new one, so it is
		/// never counted twice.
		/// </summary>
		protected float	occupiedSpace = 0.0f;
		/// <summary>
		/// The total is recomputed from the owner's limits on every limited CheckSpace. It stays 0
		/// when there is no limit.
		/// </summary>
		protected float	totalSpace = 0.0f;
		protected float	equippedSpace = 0.0f;

		public bool		showNotifications = false;

		/// <summary>
		/// This flag collects several changes into one Changed notification. It is cleared when
		/// FireChanged actually runs.
		/// </summary>
		protected bool	markFireChanged=false;


		/// <summary>
		/// <content><para class="lang-en">Creates an empty inventory.</para></content>
		/// <content><para class="lang-de">Erzeugt ein leeres Inventar</para></content>
		/// </summary>
		public Inventory() {}

		/// <summary>
		/// <content><para class="lang-en">Creates an inventory from the combatant and mark him as it's owner.</para></content>
		/// <content><para class="lang-de">Erzeugt ein Inventar für einen Kämpfer und markiert ihn als Besitzer.</para></content>
		/// </summary>
		/// <param name="combatant">
		/// <content><para class="lang-en">Owner.</para></content>
		/// <content><para class="lang-de">Besitzer.</para></content>
		/// </param>
		public Inventory(Combatant combatant)
		{
			this.owner = combatant;

			// This starts limit and over-capacity effects from the owner's current equipment, even
			// while the inventory is still empty.
			this.UpdateSize();
		}

		/// <summary>
		/// <content><para class="lang-en">Creates an inventory from the group and mark him as it's owner.</para></content>
		/// <content><para class="lang-de">Erzeugt ein Inventar für eine Gruppe und markiert sie als Besitzer.</para></content>
		/// </summary>
		/// <param name="g">
		/// <content><para class="lang-en">Owner.</para></content>
		/// <content><para class="lang-de">Besitzer.</para></content>
		/// </param>
		public Inventory(Group g)
		{
			this.group = g;

			// The group variant sums or picks the members' limits in CheckSpace.
			this.UpdateSize();
		}

		/// <summary>
		/// <content><para class="lang-en">Clears the inventory.</para></content>
		/// <content><para class="lang-de">Löscht das Inventar.</para></content>
		/// </summary>
		public virtual void Clear()
		{
			// This resets the timestamp so that timestamps after a load or merge start from game
			// time again.
			this.lastTimestamp = -1;

			// The GUID list is cleared separately because sub-inventory Clear calls are not relied
			// on to remove their entries from it.
			this.itemList.Clear();

			if (this.currency != null)
			{
				this.Currencies.Clear();
			}
			if (this.items != null)
			{
				this.Items.Clear();
			}
			if (this.equipment != null)
			{
				this.Equipment.Clear();
			}
			if (this.crafting != null)
			{
				this.crafting.Clear();
			}
			if (this.aiBehaviours != null)
			{
				this.aiBehaviours.Clear();
			}
			if (this.aiRulesets != null)
			{
				this.aiRulesets.Clear();
			}

			// Containers are dropped rather than emptied; they are rebuilt from settings on the
			// next access.
			this.container = null;

			// All space counters return to zero. A limited inventory refills totalSpace and
			// equippedSpace on the next CheckSpace.
			this.occupiedSpace = 0.0f;
			this.totalSpace = 0.0f;
			this.equippedSpace = 0.0f;
		}

		#region General
		/// <summary>
		/// <content><para class="lang-en">Gets/Sets if only the shortcuts with the same stack type should be stacked.</para></content>
		/// <content><para class="lang-de">Holt/Setzt ob nur Shortcuts mit dem geleichen Stapeltyp gestapelt werden soll.</para></content>
		/// </summary>
		public virtual bool UseStackType
		{
			get
			{
				return this.useStackType;
			}
			set
			{
				this.useStackType = value;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The total entry count of the whole inventory.</para></content>
		/// <content><para class="lang-de">Die Gesamtzahl der Einträge im ganzen Inventar.</para></content>
		/// </summary>
		public virtual int Count
		{
			get
			{
				int count = 0;

				if (this.currency != null)
				{
					count += this.Currencies.Count;
				}
				if (this.items != null)
				{
					count += this.Items.Count;
				}
				if (this.equipment != null)
				{
					count += this.Equipment.Count;
				}
				if (this.crafting != null)
				{
					count += this.Crafting.Count;
				}
				if (this.aiBehaviours != null)
				{
					count += this.AIBehaviours.Count;
				}
				if (this.aiRulesets != null)
				{
					count += this.AIRulesets.Count;
				}

				return count;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets/Sets the timestamp of the last modifications.</para></content>
		/// <content><para class="lang-de">Holt/Setzt den Zeitpunkt der letzten Änderungen.</para></content>
		/// </summary>
		public virtual float LastTimestamp
		{
			get
			{
				return this.lastTimestamp;
			}
			set
			{
				this.lastTimestamp = value;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Sets the timestamp of last modification and saves it as the last modification.</para></content>
		/// <content><para class="lang-de">Setzt den Zeitpunkt der letzten Änderung und speichert ihn als den der letzten Änderung .</para></content>
		/// </summary>
		/// <param name="shortcut">
		/// <content><para class="lang-en">The item which was updated.</para></content>
		/// <content><para class="lang-de">Das Item, welches aktualisiert wurde.</para></content>
		/// </param>
		public virtual void SetTimestamp(Makinom.ITimestamp shortcut)
		{
			// Timestamps must be strictly increasing so that entries can be ordered by them. When
			// game time has not advanced past the last stamp, it is nudged 0.01 ahead. For
			// example, a last stamp of 10.0 and a game time of 10.0 give 10.01, and a second call
			// in the same frame gives 10.02.
			float currentTime = Makinom.Maki.Game.GameTime;
			if (currentTime <= this.lastTimestamp)
			{
				currentTime = this.lastTimestamp + 0.01f;
			}

			this.lastTimestamp = currentTime;
			shortcut.Timestamp = currentTime;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the content of the inventory owner (a combatant or a group).</para></content>
		/// <content><para class="lang-de">Holt die Daten des Inventarbesitzers (Kämpfer oder Gruppe).</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">The inventory owner content (Combatant or Group).</para></content>
		/// <content><para class="lang-de">Die Daten des Inventarbesitzer (Kämpfer oder Gruppe).</para></content>
		/// </returns>
		public virtual Makinom.IContent GetContent()
		{
			// A group inventory reports its leader as content, so the leader's values drive
			// formulas and limits for the whole group.
			if (this.owner != null)
			{
				return this.owner;
			}
			else if (this.group != null)
			{
				return this.group.Leader;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the inventory owner (a combatant).</para></content>
		/// <content><para class="lang-de">Holt den Inventarbesitzer (Kämpfer).</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">The inventory owner (Combatant).</para></content>
		/// <content><para class="lang-de">Der Inventarbesitzer (Kämpfer).</para></content>
		/// </returns>
		public virtual Combatant GetOwner()
		{
			// This returns the same value as GetContent but typed as Combatant. It is null for an
			// inventory with no owner.
			if(this.owner != null)
			{
				return this.owner;
			}
			else if(this.group != null)
			{
				return this.group.Leader;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the owner combatant of the inventory or null, if no combatant is assigned.</para></content>
		/// <content><para class="lang-de">Holt den Besitzer-Kämpfer des Inventars oder null, falls kein Kämpfer zugewiesen ist.</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">The inventory owner (Combatant) or null.</para></content>
		/// <content><para class="lang-de">Der Inventarbesitzer (Kämpfer) oder null.</para></content>
		/// </returns>
		public virtual Combatant Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the owner group of the inventory or null, if no group is assigned.</para></content>
		/// <content><para class="lang-de">Holt die Besitzer-Gruppe des Inventars oder null, falls keine Gruppe zugewiesen ist.</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">The owner group of the inventory or null, if no group is assigned.</para></content>
		/// <content><para class="lang-de">Die Gruppe des Inventars oder null, falls keine Gruppe zugewiesen ist.</para></content>
		/// </returns>
		public virtual Group Group
		{
			get
			{
				return this.group;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if an owner is assigned to the inventory.</para></content>
		/// <content><para class="lang-de">Prüft, ob ein Besitzer für das Inventar zugewiesen wurde.</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">True if the inventory has an owner.</para></content>
		/// <content><para class="lang-de">Wahr wenn das Inventar einen Besitzer hat.</para></content>
		/// </returns>
		public virtual bool HasOwners
		{
			get
			{
				return this.owner != null || this.group != null;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventar is player owned.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar dem Spielergehört.</para></content>
		/// </summary>
		///<returns>
		/// <content><para class="lang-en">True if the inventory is player owned.</para></content>
		/// <content><para class="lang-de">Wahr wenn das Inventar dem Spieler gehört.</para></content>
		/// </returns>
		public virtual bool IsPlayerOwned()
		{
			// This is true when a combatant's own group is the active player group, or when the
			// inventory belongs to that group directly.
			return (this.owner != null && this.owner.Group == ORK.Game.ActiveGroup) || (this.group != null && this.group == ORK.Game.ActiveGroup);
		}

		/// <summary>
		/// <content><para class="lang-en">Calls <i>Changed</i> method if the data have been changed.</para></content>
		/// <content><para class="lang-de">Ruft die <i>Content</i> methode auf wenn eine Änderung aufgetreten ist.</para></content>
		/// </summary>
		public virtual void FireChanged()
		{
			// Only a marked change fires, so several MarkFireChanged calls in one update produce
			// one notification.
			if (this.markFireChanged == true)
			{
				this.markFireChanged = false;

				if (this.changedHandler != null)
				{
					this.changedHandler();
				}

				// A group inventory notifies every member, because each member's inventory-change
				// events refer to the shared inventory.
				if (this.owner != null)
				{
					this.owner.Events.FireInventoryChanged();
				}
				else if (this.group != null)
				{
					List<Combatant> list = this.group.GetGroup();
					for (int i2 = 0; i2 < list.Count; i2++)
					{
						list[i2].Events.FireInventoryChanged();
					}
				}
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Calls the <i>CheckDataChanged</i> method for the defined subinventories, to update it's indexes for object selections and notifies if there where any changes.</para></content>
		/// <content><para class="lang-de">Ruft die <i>CheckDataChanged</i> Methode für die Subinventare auf, um deren Indexe für Objektauswahlen zu aktualisieren und meldet, falls es Änderungen gegeben hat.</para></content>
		/// </summary>
		/// <param name="checkCurrency">
		/// <content><para class="lang-en">True if CurrencyInventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die CurrencyInventory aufgefrischt werden soll.</para></content>
		/// </param>
		/// <param name="checkItems">
		/// <content><para class="lang-en">True if ItemInventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die ItemInventory aufgefrischt werden soll.</para></content>
		/// </param>
		/// <param name="checkEquipment">
		/// <content><para class="lang-en">True if EquipmentInventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die EquipmentInventory aufgefrischt werden soll.</para></content>
		/// </param>
		/// <param name="checkAIBehaviours">
		/// <content><para class="lang-en">True if the AI behaviour inventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die AIBehaviourInventory aufgefrischt werden soll.</para></content>
		/// </param>
		/// <param name="checkAIRulesets">
		/// <content><para class="lang-en">True if the AI ruleset inventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die AIRulesetInventory aufgefrischt werden soll.</para></content>
		/// </param>
		/// <param name="checkCraftingRecipes">
		/// <content><para class="lang-en">True if CraftingInventory should get refreshed.</para></content>
		/// <content><para class="lang-de">Wahr wenn die CraftingInventory aufgefrischt werden soll.</para></content>
		/// </param>
		public virtual void CheckDataChanged(bool checkCurrency, bool checkItems, bool checkEquipment, bool checkAIBehaviours, bool checkAIRulesets = false, bool checkCraftingRecipes = false)
		{
			// Each check is skipped when its sub-inventory was never created, so refreshing does
			// not create empty sub-inventories.
			if (checkCurrency == true  && this.currency != null)
			{
				this.Currencies.CheckDataChanged();
			}
			if (checkItems == true  && this.items != null)
			{
				this.Items.CheckDataChanged();
			}
			if (checkEquipment == true  && this.equipment != null)
			{
				this.Equipment.CheckDataChanged();
			}
			if (checkAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.CheckDataChanged();
			}
			if (checkAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.CheckDataChanged();
			}
			if (checkCraftingRecipes == true  && this.crafting != null)
			{
				this.Crafting.CheckDataChanged();
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Call <i>MarkFireChanged</i> at the end of a method or loop to avoid multiple calls of the update changes handler.</para></content>
		/// <content><para class="lang-de">Ruft die <i>MarkFireChanged</i> am Ende einer Methode oder Schleife auf, um eine mehrfache Ausführung des Update-Behandlers zu vermeiden.</para></content>
		/// </summary>
		public virtual void MarkFireChanged()
		{
			// Owned inventories only mark the change and fire later, to batch updates. Unowned
			// inventories have no later trigger here, so they fire at once.
			this.markFireChanged = true;

			if (this.HasOwners == false)
			{
				this.FireChanged();
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Fires the <i>ContentChanged</i> handler if it is set and create notifications if neccessary.</para></content>
		/// <content><para class="lang-de">Ruft die <i>ContentChanged</i> auf falls sie gesetzt ist und erstellt Benachrichtigungen falls nötig.</para></content>
		/// </summary>
		/// <param name="quantity">
		/// <content><para class="lang-en">Quantity change.</para></content>
		/// <content><para class="lang-de">Änderung der Anzahl.</para></content>
		/// </param>
		/// <param name="shortcut">
		/// <content><para class="lang-en">Shortcutdata.</para></content>
		/// <content><para class="lang-de">Shortcutdaten.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void FireChanged(int quantity, IInventoryShortcut shortcut, bool showNotification, bool showConsole)
		{
			// The detailed content event is sent right away, while the general Changed
			// notification follows the same batching rule as MarkFireChanged.
			if (this.contentChangedHandler != null)
			{
				this.contentChangedHandler(this, quantity, shortcut, showNotification, showConsole);
			}

			//Special performance handling of FireChanged
			this.markFireChanged = true;
			// Without owners nothing would flush the mark, so the change is fired immediately.
			if (this.HasOwners == false)
			{
				this.FireChanged();
			}
		}
		#endregion

		#region AutoADD
		/// <summary>
		/// <content><para class="lang-en">Calls the <i>AutoAdd</i> method in the Shortcut Manager of the owner (Combatant / Group).</para></content>
		/// <content><para class="lang-de">Ruft die <i>AutoAdd</i> Methode im Shortcutmanager des Besitzers (Kämpfer / Gruppe) auf.</para></content>
		/// </summary>
		/// <param name="shortcut">
		/// <content><para class="lang-en">Shortcut to check for all owners.</para></content>
		/// <content><para class="lang-de">Shortcut zu prüfen für alle Besitzer.</para></content>
		/// </param>
		public virtual void AutoAddShortcut(IShortcut shortcut)
		{
			// Auto-add runs on both the combatant's own shortcut list and the group's shortcut
			// list.
			if (this.owner != null)
			{
				this.owner.Shortcuts.AutoAdd(this.owner, shortcut);
				this.owner.Group.Shortcuts.AutoAdd(this.owner, shortcut);
			}
			else if (this.group != null)
			{
				// For a group inventory every member gets the shortcut, along with that member's
				// group list.
				List<Combatant> list = this.group.GetGroup();
				for (int i2 = 0; i2 < list.Count; i2++)
				{
					list[i2].Shortcuts.AutoAdd(list[i2], shortcut);
					list[i2].Group.Shortcuts.AutoAdd(list[i2], shortcut);
				}
			}
		}
		#endregion

		#region Space
		/// <summary>
		/// <content><para class="lang-en">Recalculates the space.</para></content>
		/// <content><para class="lang-de">Berechnet den Platz neu.</para></content>
		/// </summary>
		public virtual void UpdateSize()
		{
			// Passing 0 without adding only recalculates totals and refreshes over-capacity
			// effects; it never changes the item space.
			this.CheckSpace(0, false);

			// Containers are only refreshed once they exist, so this never creates them.
			if (this.container != null)
			{
				this.UpdateContainers();
			}
		}
		#endregion

		#region ItemList
		/// <summary>
		/// <content><para class="lang-en">Creates a unique GUID.</para></content>
		/// <content><para class="lang-de">Erzeugt ein eindeutige GUID.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The generated GUID.</para></content>
		/// <content><para class="lang-de">Die erzeugte GUID.</para></content>
		/// </returns>
		public virtual string CreateGUID()
		{
			return this.itemList.CreateGUID();
		}

		/// <summary>
		/// <content><para class="lang-en">Get an entry by its GUID.</para></content>
		/// <content><para class="lang-de">Hole einen Eintrag über seine GUID.</para></content>
		/// </summary>
		/// <param name="guid">
		/// <content><para class="lang-en">The GUID.</para></content>
		/// <content><para class="lang-de">Die GUID.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The item.</para></content>
		/// <content><para class="lang-de">Das Shortcut.</para></content>
		/// </returns>
		public virtual T Get<T>(string guid) where T : class, IInventoryShortcut
		{
			// The result is null when the GUID is unknown or the entry is not of type T.
			return this.itemList.Get(guid) as T;
		}

		/// <summary>
		/// <content><para class="lang-en">Add an item to the itemlist of this inventory.</para></content>
		/// <content><para class="lang-de">Fügt ein Shortcut zur Itemliste dieser Inventars hinzu.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The item.</para></content>
		/// <content><para class="lang-de">Das Shortcut.</para></content>
		/// </param>
		protected virtual void AddToItemList(IInventoryShortcut item)
		{
			this.itemList.Add(item);
		}

		/// <summary>
		/// <content><para class="lang-en">Removes an item from the itemlist of this inventory.</para></content>
		/// <content><para class="lang-de">Stzellt einen Eintrag aus der Objektliste des Inventars frei.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The item.</para></content>
		/// <content><para class="lang-de">Der Eintrag.</para></content>
		/// </param>
		protected virtual void RemoveFromItemList(IInventoryShortcut item)
		{
			this.itemList.Remove(item);
		}
		#endregion

		#region SubInventories
		/// <summary>
		/// <content><para class="lang-en">The currency information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Währung im Inventar.</para></content>
		/// </summary>
		public virtual CurrencyInventory Currencies
		{
			get
			{
				if (this.currency == null)
				{
					// The sub-inventory registers and unregisters its entries in the shared GUID
					// list through these two callbacks.
					this.currency = new CurrencyInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.currency;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The item information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Gegenstände im Inventar.</para></content>
		/// </summary>
		public virtual ItemInventory Items
		{
			get
			{
				if (this.items == null)
				{
					this.items = new ItemInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.items;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The equipment information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Ausrüstungsgegenstände im Inventar.</para></content>
		/// </summary>
		public virtual EquipmentInventory Equipment
		{
			get
			{
				if (this.equipment == null)
				{
					this.equipment = new EquipmentInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.equipment;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The craftables information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Herstellbaren im Inventar.</para></content>
		/// </summary>
		public virtual CraftingInventory Crafting
		{
			get
			{
				if (this.crafting == null)
				{
					this.crafting = new CraftingInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.crafting;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The AI behaviours information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Verhalten im Inventar.</para></content>
		/// </summary>
		public virtual AIBehaviourInventory AIBehaviours
		{
			get
			{
				if (this.aiBehaviours == null)
				{
					this.aiBehaviours = new AIBehaviourInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.aiBehaviours;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">The AI rulesets information of the inventory.</para></content>
		/// <content><para class="lang-de">Die Regelsätze im Inventar.</para></content>
		/// </summary>
		public virtual AIRulesetInventory AIRulesets
		{
			get
			{
				if (this.aiRulesets == null)
				{
					this.aiRulesets = new AIRulesetInventory(this, new ItemListChange(this.AddToItemList), new ItemListChange(this.RemoveFromItemList));
				}

				return this.aiRulesets;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Check if the inventory is empty.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar leer ist.</para></content>
		/// </summary>
		public virtual bool IsEmpty
		{
			get
			{
				// A sub-inventory that was never created counts as empty.
				return (this.currency == null || this.Currencies.IsEmpty) &&
						(this.items == null || this.Items.IsEmpty) &&
						(this.equipment == null || this.Equipment.IsEmpty) &&
						(this.aiBehaviours == null || this.AIBehaviours.IsEmpty) &&
						(this.aiRulesets == null || this.AIRulesets.IsEmpty) &&
						(this.crafting == null || this.Crafting.IsEmpty);
			}
		}
		#endregion Inventory Usage

		#region Count
		/// <summary>
		/// <content><para class="lang-en">Gets the occupied inventory space.</para></content>
		/// <content><para class="lang-de">Ruft die Inventargröße auf.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The occupied space.</para></content>
		/// <content><para class="lang-de">Der belegte Platz.</para></content>
		/// </returns>
		public virtual float Space
		{
			get
			{
				return this.occupiedSpace;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the total inventory size or -1f if there are no limits.</para></content>
		/// <content><para class="lang-de">Ruft die Gesamtgöße des Inventars auf oder -1f falls keine Limits existieren.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The total possible space.</para></content>
		/// <content><para class="lang-de">Der mögliche Gesamtplatz.</para></content>
		/// </returns>
		public virtual float TotalSpace
		{
			get
			{
				return this.totalSpace;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory has reached its limit.</para></content>
		/// <content><para class="lang-de">Prüft ob die Inventarbegrenzung erreicht wurde.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">True if the inventory is full.</para></content>
		/// <content><para class="lang-de">Wahr wenn das Inventar voll ist.</para></content>
		/// </returns>
		public virtual bool Full
		{
			get
			{
				// With no limit both values are usually 0, so this reports true. Combine it with
				// HasLimit before treating the inventory as full.
				return this.occupiedSpace >= this.totalSpace;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory has a limit.</para></content>
		/// <content><para class="lang-de">Prüft ob das Inventar über eine Limit ist.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">True if the inventory has a limit.</para></content>
		/// <content><para class="lang-de">Wahr wenn das Inventar über eine Limit ist.</para></content>
		/// </returns>
		public virtual bool HasLimit
		{
			get
			{
				// Unowned inventories are never limited, whatever the global setting.
				return ORK.InventorySettings.limit && this.HasOwners;
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if an item fits into the inventory.</para></content>
		/// <content><para class="lang-de">Prüft ob ein Gegenstand in das Inventar passt.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to check with.</para></content>
		/// <content><para class="lang-de">Der Shortcut mit dem es verglichen wird.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to check with.</para></content>
		/// <content><para class="lang-de">Die Anzahl für das Vergleichsobjekt.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item fits into the inventory.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand in das Inventar passt.</para></content>
		/// </returns>
		public virtual bool CanCollect(IShortcut item, int quantity)
		{
			if (item != null)
			{
				// A quantity of -1 means "use the shortcut's own quantity".
				if (quantity == -1)
				{
					quantity = item.Quantity;
				}

				// Shop wrappers are unwrapped so the type checks below see the real entry.
				if (item is ShopWrapperShortcut)
				{
					item = ((ShopWrapperShortcut)item).Shortcut;
				}

				// AI behaviours, AI rulesets and recipes take no space and have no quantity limit,
				// so they always fit.
				if (item is AIBehaviourShortcut || item is AIRulesetShortcut || item is CraftingRecipeShortcut)
				{
					return true;
				}
				else if (item is CurrencyShortcut)
				{
					// Currency takes no space; only its quantity limit applies.
					return this.GetAllowedQuantity(item, quantity) >= quantity;
				}
				else if (item is ItemShortcut)
				{
					// Items must pass both the space check and the per-item quantity limit. The
					// space check passes false, so nothing is reserved.
					return this.CheckSpace(((ItemShortcut)item).GetOccupiedSpace(quantity), false) && this.GetAllowedQuantity(item, quantity) >= quantity;
				}
				else if (item is EquipShortcut)
				{
					return this.CheckSpace(((EquipShortcut)item).GetOccupiedSpace(quantity), false) && this.GetAllowedQuantity(item, quantity) >= quantity;
				}
				else if (item is CombatantShortcut)
				{
					// A combatant can only join when there is a combatant whose group it can join.
					Combatant combatant = this.GetOwner();
					if (combatant != null)
					{
						return true;
					}
				}
			}

			// A null item or an unknown type cannot be collected.
			return false;
		}

		/// <summary>
		/// <content><para class="lang-en">Resets the quantity of an shortcut by the allowed quantity.</para></content>
		/// <content><para class="lang-de">Setzt die Anzahl eines Shortcuts auf die möglich erlaubte Anzahl.</para></content>
		/// </summary>
		/// <param name="shortcut">
		/// <content><para class="lang-en">The shortcut to check with.</para></content>
		/// <content><para class="lang-de">Der Shortcut mit dem es verglichen wird.</para></content>
		/// </param>
		public virtual void CheckQuantity(IShortcut shortcut)
		{
			if (shortcut != null)
			{
				int allowedQuantity = this.GetAllowedCount(shortcut);
				// A negative allowed count means unlimited, so the quantity is left alone.
				if (allowedQuantity >= 0 && shortcut.Quantity > allowedQuantity)
				{
					shortcut.Quantity = allowedQuantity;
				}
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the minimum of the shortcut and the allowed quantity.</para></content>
		/// <content><para class="lang-de">Holt dem Minimum des Shortcuts und der erlaubte Anzahl.</para></content>
		/// </summary>
		/// <param name="setting">
		/// <content><para class="lang-en">The shortcut settings to check the allowed count.</para></content>
		/// <content><para class="lang-de">Die Einstellungen des Shortcuts zu prüfen der erlaubte Anzahl.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to check.</para></content>
		/// <content><para class="lang-de">Die zu prüfende Anzahl.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The allowed quantiy.</para></content>
		/// <content><para class="lang-de">Die erlaubte Anzahl.</para></content>
		/// </returns>
		public virtual int GetAllowedQuantity(IShortcut shortcut, int quantity = -1)
		{
			// A quantity of -1 means "use the shortcut's quantity". If the shortcut is null, -1 is
			// kept.
			if (quantity == -1 && shortcut != null)
			{
				quantity = shortcut.Quantity;
			}
			int allowedQuantity = this.GetAllowedCount(shortcut);
			// This caps the quantity at the allowed count. For example, a request of 10 with 4
			// allowed gives 4; with an allowed count of -1 (unlimited) it gives 10.
			if (allowedQuantity >= 0 && quantity > allowedQuantity)
			{
				return allowedQuantity;
			}
            else
            {
				return quantity;
            }
        }

		/// <summary>
		/// <content><para class="lang-en">Adds the occupied space to the inventory from the shortcut.</para></content>
		/// <content><para class="lang-de">Fügt die belegte Fläche dem Inventar vom shortcut hinzu.</para></content>
		/// </summary>
		/// <param name="shortcut">
		/// <content><para class="lang-en">Data to use.</para></content>
		/// <content><para class="lang-de">benutzte Daten.</para></content>
		/// </param>
		public virtual void AddOccupiedSpace(IInventoryShortcut shortcut)
		{
			// This adds the space directly, without limit checks or effects. LoadGame uses it when
			// restoring entries.
			this.occupiedSpace += shortcut.GetOccupiedSpace(shortcut.Quantity);
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory has (free) space for an amount of space.</para></content>
		/// <content><para class="lang-de">Prüft ob das Inventar (noch freien) Platz für eine Fläche hat.</para></content>
		/// </summary>
		/// <param name="space">
		/// <content><para class="lang-en">The space to use.</para></content>
		/// <content><para class="lang-de">Der Platz der benutzt werden soll.</para></content>
		/// </param>
		/// <param name="add">
		/// <content><para class="lang-en">True if the space should be added.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Platz hinzugefügt werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the space is available.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Platz verfügbar ist.</para></content>
		/// </returns>
		public virtual bool CheckSpace(float space, bool add)
		{
			// This stays true unless positive space would go over the total while blockAdd is set.
			// Zero or negative space always passes.
			bool valid = true;
			if (this.HasLimit == true)
			{
				//Reset values
				this.totalSpace = 0;
				// The previous equipped share is taken out before the fresh one is added. For
				// example, occupied 30 with 10 equipped and a new equipped value of 12 gives 20 +
				// 12 = 32.
				this.occupiedSpace -= this.equippedSpace;
				this.equippedSpace = 0;

				if (this.owner != null)
				{
					this.totalSpace = this.owner.GetInventoryLimit();
					this.equippedSpace = this.owner.Equipment.GetEquippedSpace();

					this.occupiedSpace += this.equippedSpace;
					// This compares the space after the add. For example, with a total of 50, 45
					// occupied and 8 to add, 53 is over 50, so the add is refused only when
					// blockAdd is set.
					if (this.occupiedSpace + space > this.totalSpace)
					{
						valid = space <= 0 || ORK.InventorySettings.blockAdd == false;
					}

					// Space is only taken when both the check passed and the caller asked to add.
					// A pure check leaves occupiedSpace unchanged apart from the equipped refresh.
					if (valid == true && add == true)
					{
						this.occupiedSpace += space;

						owner.UI.MarkChangeInventory();
					}

					//Effects
					if (ORK.InventorySettings.fullStatusEffect.Length > 0)
					{
						// This is the fill percentage. For example, 45 of 50 gives 90. With a
						// total of 0 the float division gives infinity for a non-zero fill, or NaN
						// for 0/0; NaN matches no threshold, so every effect is removed.
						float percent = (this.occupiedSpace / this.totalSpace) * 100.0f;
						bool set = false;
						// The entries are walked from the last to the first. The first entry whose
						// percent is reached and that has an effect is applied, and every other
						// entry's effect is removed, so at most one over-capacity effect remains.
						for (int i1 = ORK.InventorySettings.fullStatusEffect.Length - 1; i1 >= 0; i1--)
						{
							if (set == false && percent >= ORK.InventorySettings.fullStatusEffect[i1].percent)
							{
                                if (ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset != null)
                                {
                                    set = true;
                                    owner.Status.Effects.Add(ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset.Settings, this.owner, null, false, false, this, null, null);
                                }
							}
							else
                            {
                                if (ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset != null)
                                {
                                    owner.Status.Effects.Remove(ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset.Settings, false, this);
                                }
							}
						}
					}
				}
				else if (this.group != null)
				{
					List<Combatant> list = this.group.GetGroup();
					// With limitOnlyLeader the group's capacity is the leader's limit alone.
					// Otherwise the members' limits are summed.
					if (ORK.InventorySettings.limitOnlyLeader == true)
					{
						if (this.group.Leader != null)
						{
							this.totalSpace = this.group.Leader.GetInventoryLimit();
						}
					}
					else
					{
						for (int i2 = 0; i2 < list.Count; i2++)
						{
							if (list[i2] != null)
							{
								this.totalSpace += list[i2].GetInventoryLimit();
							}
						}
					}

					// Equipped space is always summed over all members, even when only the
					// leader's limit counts.
					for (int i2 = 0; i2 < list.Count; i2++)
					{
						if (list[i2] != null)
						{
							this.equippedSpace += list[i2].Equipment.GetEquippedSpace();
						}
					}

					this.occupiedSpace += this.equippedSpace;
					if (this.occupiedSpace + space > this.totalSpace)
					{
						valid = space <= 0 || ORK.InventorySettings.blockAdd == false;
					}

					if (valid == true && add == true)
					{
						this.occupiedSpace += space;

						for (int i2 = 0; i2 < list.Count; i2++)
						{
							if (list[i2] != null)
							{
								list[i2].UI.MarkChangeInventory();
							}
						}
					}

					//Effects
					if (ORK.InventorySettings.fullStatusEffect.Length > 0)
					{
						float percent = (this.occupiedSpace / this.totalSpace) * 100.0f;

						// The same single-effect rule is applied to each member, using the shared
						// group percentage.
						for (int i2 = 0; i2 < list.Count; i2++)
						{
							if (list[i2] != null)
							{
								bool set = false;
								for (int i1 = ORK.InventorySettings.fullStatusEffect.Length - 1; i1 >= 0; i1--)
								{
									if (set == false && percent >= ORK.InventorySettings.fullStatusEffect[i1].percent)
									{
                                        if (ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset != null)
                                        {
                                            set = true;
                                            list[i2].Status.Effects.Add(ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset.Settings, list[i2], null, false, false, this, null, null);
                                        }
									}
									else
                                    {
                                        if (ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset != null)
                                        {
                                            list[i2].Status.Effects.Remove(ORK.InventorySettings.fullStatusEffect[i1].effect.StoredAsset.Settings, false, this);
                                        }
									}
								}
							}
						}
					}
				}
			}
			else if (add == true)
			{
				// Without a limit, space is still tracked when adding, so the values are correct
				// if a limit becomes active later.
				this.occupiedSpace += space;
			}

			return valid;
		}

		/// <summary>
		/// <content><para class="lang-en">Recalculates the occupied space by equipped items.</para></content>
		/// <content><para class="lang-de">Berechnet den belegten Platz der ausgerüsteten Gegenstände neu.</para></content>
		/// </summary>
		public virtual void UpdateEquippedSpace()
		{
			// This uses the same subtract-then-add swap as CheckSpace, so the equipped share is
			// replaced and not accumulated.
			this.occupiedSpace -= this.equippedSpace;
			this.equippedSpace = 0;

			if (this.owner != null)
			{
				this.equippedSpace = this.owner.Equipment.GetEquippedSpace();
			}
			else if (this.group != null)
			{
				List<Combatant> list = this.group.GetGroup();

				for (int i2 = 0; i2 < list.Count; i2++)
				{
					if (list[i2] != null)
					{
						this.equippedSpace += list[i2].Equipment.GetEquippedSpace();
					}
				}
			}

			this.occupiedSpace += this.equippedSpace;

			// The recheck with 0 space refreshes the total and over-capacity effects after an
			// equipment change.
			this.CheckSpace(0, false);
		}
		#endregion

		#region Slot Inventory
		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory has slot management.</para></content>
		/// <content><para class="lang-de">Überprüft, ob das Inventar Slotverwaltung hat.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">True if the inventory has slot management.</para></content>
		/// <content><para class="lang-de">Wahr wenn das Inventar eine Slotverwaltung hat.</para></content>
		/// </returns>
		public virtual bool HasContainers
		{
			get
			{
				// With PlayerOnly, only inventories owned by the active group get containers.
				return SlotInventoryType.Enable == ORK.InventoryContainers.type ||
					(SlotInventoryType.PlayerOnly == ORK.InventoryContainers.type && this.IsPlayerOwned());
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a container slot from the inventory.</para></content>
		/// <content><para class="lang-de">Holt sich ein Containerslot aus dem Inventar.</para></content>
		/// </summary>
		/// <param name="asset">
		/// <content><para class="lang-en">The container slot asset.</para></content>
		/// <content><para class="lang-de">Der Containerslot Eintrag.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The container slot if found; otherwise null.</para></content>
		/// <content><para class="lang-de">Der Containerslot falls gefunden, andernfalls null.</para></content>
		/// </returns>
		public virtual InventoryContainer GetContainer(InventoryContainerAsset asset)
		{
			if (asset != null && this.HasContainers == true)
			{
				// Containers are indexed by the asset's settings ID, which is expected to match
				// the order used in InitContainers.
				return this.Container[asset.Settings.ID];
			}

			return null;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the container slots from the inventory.</para></content>
		/// <content><para class="lang-de">Holt sich die Containerslots aus dem Inventar.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The container slots; otherwise null.</para></content>
		/// <content><para class="lang-de">Die Containerslots, andernfalls null.</para></content>
		/// </returns>
		public virtual InventoryContainer[] Container
		{
			get
			{
				// This is null when containers are disabled for this inventory.
				if (this.container == null && this.HasContainers == true)
				{
					this.UpdateContainers();
				}

				return this.container;
			}
		}

		protected virtual void InitContainers()
		{
			if (this.container == null)
			{
				// One container is created per configured container setting, in settings order.
				this.container = new InventoryContainer[ORK.InventoryContainers.Count];
				for (int a = 0; a < this.container.Length; a++)
				{
					this.container[a] = new InventoryContainer(this, ORK.InventoryContainers.Get(a));
				}
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Updates the container slots from the inventory.</para></content>
		/// <content><para class="lang-de">Aktualisiert die Containerslots aus dem Inventar.</para></content>
		/// </summary>
		public virtual void UpdateContainers()
		{
			if (this.HasContainers == true)
			{
				this.InitContainers();

				for (int a = 0; a < this.container.Length; a++)
				{
					this.container[a].UpdateSlots();
				}
			}
		}

		public virtual InventoryContainer GetContainerFor(IInventoryShortcut shortcut)
		{
			if (this.HasContainers == true)
			{
				// Containers are built on first use. The methods below only index the array after
				// HasContainers is true.
				if (this.container == null)
				{
					this.UpdateContainers();
				}

				for (int a = 0; a < this.container.Length; a++)
				{
					if (this.container[a].Contains(shortcut) == true)
					{
						return this.container[a];
					}
				}
			}

			return null;
		}

		public virtual bool CanAddToSlot(IInventoryShortcut shortcut)
		{
			if (this.HasContainers == true)
			{
				if (this.container == null)
				{
					this.UpdateContainers();
				}

				// This records whether any container accepts the entry at all. Containers without
				// settings accept everything.
				bool anyAllowed = false;
				for (int a = 0; a < this.container.Length; a++)
				{
					if (this.container[a].Settings == null || this.container[a].Settings.IsAllowed(shortcut))
					{
						anyAllowed = true;
						// Any accepting container with a free slot allows the add.
						if (this.container[a].FreeSlots > 0)
						{
							return true;
						}
					}
				}

				// When no container accepts the entry, it is not restricted by slots and may be
				// added. When some accept it but all are full, the add is refused.
				return anyAllowed == false;
			}

			// Without containers, slots never restrict adding.
			return true;
		}

		public virtual bool AddToSlot(IInventoryShortcut shortcut)
		{
			if (this.HasContainers == true)
			{
				if (this.container == null)
				{
					this.UpdateContainers();
				}

				for (int a = 0; a < this.container.Length; a++)
				{
					// The entry goes into the first container that accepts it, in settings order.
					if (this.container[a].CanAdd(shortcut) == true)
					{
						return this.container[a].Add(shortcut);
					}
				}
			}

			// This returns false when containers are off or no container could take the entry.
			return false;
		}

		public virtual bool RemoveFromSlot(IInventoryShortcut shortcut)
		{
			if (this.HasContainers == true)
			{
				if (this.container == null)
				{
					this.UpdateContainers();
				}

				for (int a = 0; a < this.container.Length; a++)
				{
					// Only containers that accept the entry are asked to remove it, and the search
					// stops at the first successful removal.
					if ((this.container[a].Settings == null || this.container[a].Settings.IsAllowed(shortcut)) && this.container[a].Remove(shortcut) == true)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion

		#region Get
		/// <summary>
		/// <content><para class="lang-en">Gets a list of shortcuts filtered by different arguments.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an Shortcuts gefiltert nach Verschiedenen Argumenten.</para></content>
		/// </summary>
		/// <param name="addCurrency">
		/// <content><para class="lang-en">Add currency shortcuts.</para></content>
		/// <content><para class="lang-de">Währungsshortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addEmptyCurrency">
		/// <content><para class="lang-en">Add currencies with null quantity.</para></content>
		/// <content><para class="lang-de">Währungen mit 0 Stückzahl hinzufügen.</para></content>
		/// </param>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="equipmentLevelCheck">
		/// <content><para class="lang-en">The level check type for filtering equipment by their level.</para></content>
		/// <content><para class="lang-de">Der Auswahltyp, um die Ausrüstungsgegenstände nach Stufe zu filtern.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemType">
		/// <content><para class="lang-en">The required item type.</para></content>
		/// <content><para class="lang-de">Der benötigte Gegenstandstyp.</para></content>
		/// </param>
		/// <param name="checkParent">
		/// <content><para class="lang-en">True if super item types should be checked as well.</para></content>
		/// <content><para class="lang-de">Wahr wenn übergeordnete Gegenstandstypen auch überprüft werden sollen.</para></content>
		/// </param>
		/// <param name="list">
		/// <content><para class="lang-en">The list to add the items to.</para></content>
		/// <content><para class="lang-de">Die Liste der Gegenstände, die hinzugefügt werden sollen.</para></content>
		/// </param>
		public virtual void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems,
			bool addEquipment, LevelValueCheck equipmentLevelCheck,
			bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes,
			ItemType itemType, bool checkParent, ref List<IShortcut> list)
		{
			// Each part is skipped when its sub-inventory was never created. Results are appended
			// to the caller's list, which is not cleared here.
			if (addCurrency == true && this.currency != null)
			{
				this.Currencies.GetByItemType(itemType, checkParent, ref list);
			}
			if (addItems == true && this.items != null)
			{
				this.Items.GetByItemType(itemType, checkParent, ref list);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetByItemType(itemType, checkParent, ref list, equipmentLevelCheck);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetByItemType(itemType, checkParent, ref list);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetByItemType(itemType, checkParent, ref list);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetByItemType(itemType, checkParent, ref list);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a list of inventory shortcuts filtered by different arguments.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an InventoryShortcuts gefiltert nach Verschiedenen Argumenten.</para></content>
		/// </summary>
		/// <param name="addCurrency">
		/// <content><para class="lang-en">Add currency shortcuts.</para></content>
		/// <content><para class="lang-de">Währungsshortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addEmptyCurrency">
		/// <content><para class="lang-en">Add currencies with null quantity.</para></content>
		/// <content><para class="lang-de">Währungen mit 0 Stückzahl hinzufügen.</para></content>
		/// </param>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="equipmentLevelCheck">
		/// <content><para class="lang-en">The level check type for filtering equipment by their level.</para></content>
		/// <content><para class="lang-de">Der Auswahltyp, um die Ausrüstungsgegenstände nach Stufe zu filtern.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemType">
		/// <content><para class="lang-en">The required item type.</para></content>
		/// <content><para class="lang-de">Der benötigte Gegenstandstyp.</para></content>
		/// </param>
		/// <param name="checkParent">
		/// <content><para class="lang-en">True if super item types should be checked as well.</para></content>
		/// <content><para class="lang-de">Wahr wenn übergeordnete Gegenstandstypen auch überprüft werden sollen.</para></content>
		/// </param>
		/// <param name="list">
		/// <content><para class="lang-en">The list to add the items to.</para></content>
		/// <content><para class="lang-de">Die Liste der Gegenstände, die hinzugefügt werden sollen.</para></content>
		/// </param>
		public virtual void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems,
			bool addEquipment, LevelValueCheck equipmentLevelCheck,
			bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes,
			ItemType itemType, bool checkParent, ref List<IInventoryShortcut> list)
		{
			if (addCurrency == true && this.currency != null)
			{
				this.Currencies.GetByItemType(itemType, checkParent, ref list);
			}
			if (addItems == true && this.items != null)
			{
				this.Items.GetByItemType(itemType, checkParent, ref list);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetByItemType(itemType, checkParent, ref list, equipmentLevelCheck);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetByItemType(itemType, checkParent, ref list);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetByItemType(itemType, checkParent, ref list);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetByItemType(itemType, checkParent, ref list);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a list of inventory shortcuts filtered by different arguments whereas unidentified items will also be index in normal lists.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an InventoryShortcuts gefiltert nach Verschiedenen Argumenten, wobei noch nicht identifizierte Gegenstände auch in normalen Listen einsortiert werden.</para></content>
		/// </summary>
		/// <param name="addCurrency">
		/// <content><para class="lang-en">Add currency shortcuts.</para></content>
		/// <content><para class="lang-de">Währungsshortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addEmptyCurrency">
		/// <content><para class="lang-en">Add currencies with null quantity.</para></content>
		/// <content><para class="lang-de">Währungen mit 0 Stückzahl hinzufügen.</para></content>
		/// </param>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="equipmentLevelCheck">
		/// <content><para class="lang-en">The level check type for filtering equipment by their level.</para></content>
		/// <content><para class="lang-de">Der Auswahltyp, um die Ausrüstungsgegenstände nach Stufe zu filtern.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemType">
		/// <content><para class="lang-en">The required item type.</para></content>
		/// <content><para class="lang-de">Der benötigte Gegenstandstyp.</para></content>
		/// </param>
		/// <param name="checkParent">
		/// <content><para class="lang-en">True if super item types should be checked as well.</para></content>
		/// <content><para class="lang-de">Wahr wenn übergeordnete Gegenstandstypen auch überprüft werden sollen.</para></content>
		/// </param>
		/// <param name="list">
		/// <content><para class="lang-en">The list to add the items to.</para></content>
		/// <content><para class="lang-de">Die Liste der Gegenstände, die hinzugefügt werden sollen.</para></content>
		/// </param>
		public virtual void GetAllWithUnadded(bool addCurrency, bool addEmptyCurrency, bool addItems,
			bool addEquipment, LevelValueCheck equipmentLevelCheck,
			bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes,
			ItemType itemType, bool checkParent, ref List<IInventoryShortcut> list)
		{
			// This is the same as GetAll but uses the sub-inventories' WithUnadded variants.
			if (addCurrency == true && this.currency != null)
			{
				this.Currencies.GetByItemTypeWithUnadded(itemType, checkParent, ref list);
			}
			if (addItems == true && this.items != null)
			{
				this.Items.GetByItemTypeWithUnadded(itemType, checkParent, ref list);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetByItemTypeWithUnadded(itemType, checkParent, ref list, equipmentLevelCheck);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetByItemTypeWithUnadded(itemType, checkParent, ref list);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetByItemTypeWithUnadded(itemType, checkParent, ref list);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetByItemTypeWithUnadded(itemType, checkParent, ref list);
			}
		}
		#endregion

		#region Add / Remove
		/// <summary>
		/// <content><para class="lang-en">Adds the specified inventory information.</para></content>
		/// <content><para class="lang-de">Fügt die angebenen Inventardaten hinzu.</para></content>
		/// </summary>
		/// <param name="inventory">
		/// <content><para class="lang-en">The inventory to add.</para></content>
		/// <content><para class="lang-de">Das hinzufügende Inventar.</para></content>
		/// </param>
		public virtual void Add(Inventory inventory)
		{
			if (inventory != null)
			{
				if (inventory.currency != null)
				{
					// Currency limits are enforced after merging, so the combined amount is capped
					// by this inventory's owner limits.
					this.Currencies.Add(inventory.currency);

					this.CheckCurrencyQuantityLimits();
				}
				if (inventory.items != null)
				{
					this.Items.Add(inventory.items);
				}
				if (inventory.equipment != null)
				{
					this.Equipment.Add(inventory.equipment);
				}
				if (inventory.aiBehaviours != null)
				{
					this.AIBehaviours.Add(inventory.aiBehaviours);
				}
				if (inventory.aiRulesets != null)
				{
					this.AIRulesets.Add(inventory.aiRulesets);
				}
				if (inventory.crafting != null)
				{
					this.Crafting.Add(inventory.crafting);
				}

				//Clear the other inventory
				inventory.Clear();
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Adds list of item gains to the inventory (without checking chance).</para></content>
		/// <content><para class="lang-de">Fügt der Inventar eine Liste von Gegenstandsgewinnen hinzu (ohne Zufallsausführung).</para></content>
		/// </summary>
		/// <param name="call">
		/// <content><para class="lang-en">The data call.</para></content>
		/// <content><para class="lang-de">Der Datenaufruf.</para></content>
		/// </param>
		/// <param name="list">
		/// <content><para class="lang-en">The list of item gain settings.</para></content>
		/// <content><para class="lang-de">Die List der Gegenstandgewinnesettings.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void Add<T>(Makinom.IDataCall call, ItemGain<T>[] list, bool showNotification, bool showConsole) where T : Makinom.IObjectSelection, new()
		{
			for (int i1 = 0; i1 < list.Length; i1++)
			{
				// Each gain is added through its own AddToInventory with the flag set to true, as
				// the summary says, "without checking chance".
				list[i1].AddToInventory(call, this, true, showNotification, showConsole);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Adds a list of items to the inventory.</para></content>
		/// <content><para class="lang-de">Fügt der Inventar eine Liste von Gegenständen hinzu.</para></content>
		/// </summary>
		/// <param name="list">
		/// <content><para class="lang-en">The list of shortcuts to add.</para></content>
		/// <content><para class="lang-de">Die Liste der Shortcuts, die eingefügt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void Add(List<IShortcut> list, bool showNotification, bool showConsole)
		{
			for (int i1 = 0; i1 < list.Count; i1++)
			{
				// Every entry goes through the access handler, so access rules apply to each one
				// separately.
				this.AddAccess(list[i1], showNotification, showConsole, true);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Adds an item to the inventory with access check.</para></content>
		/// <content><para class="lang-de">Fügt ein Gegenstand der Inventar hinzu mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to add.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der eingefügt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		/// <param name="markNewContent">
		/// <content><para class="lang-en">True if new items in the inventory should be marked.</para></content>
		/// <content><para class="lang-de">Wahr wenn neue Elemente im Inventar markiert werden sollen.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item could be added.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand hinzugefügt wurde.</para></content>
		/// </returns>
		public virtual bool AddAccess(IShortcut item, bool showNotification = true, bool showConsole = true, bool markNewContent = true)
		{
			return ORK.Access.Inventory.Add(this, item, showNotification, showConsole, markNewContent);
		}

		/// <summary>
		/// <content><para class="lang-en">Adds an shortcut to the inventory.</para></content>
		/// <content><para class="lang-de">Fügt einen shortcut der Inventar hinzu.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to add.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der eingefügt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		/// <param name="markNewContent">
		/// <content><para class="lang-en">True if new items in the inventory should be marked.</para></content>
		/// <content><para class="lang-de">Wahr wenn neue Elemente im Inventar markiert werden sollen.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item could be added.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand hinzugefügt wurde.</para></content>
		/// </returns>
		public virtual bool Add(IShortcut item, bool showNotification, bool showConsole, bool markNewContent)
		{
			// Shop wrappers are unwrapped so the real entry is stored.
			if (item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}

			if (item is CurrencyShortcut)
			{
				return this.Currencies.Add((CurrencyShortcut)item, showNotification, showConsole, markNewContent);
			}
			else if (item is ItemShortcut)
			{
				return this.Items.Add((ItemShortcut)item, showNotification, showConsole, markNewContent);
			}
			else if (item is EquipShortcut)
			{
				return this.Equipment.Add((EquipShortcut)item, showNotification, showConsole, markNewContent);
			}
			else if (item is AIBehaviourShortcut)
			{
				// Adds of AI behaviours, AI rulesets and recipes are reported as successful
				// regardless of what the sub-inventory does.
				this.AIBehaviours.Add((AIBehaviourShortcut)item, showNotification, showConsole, markNewContent);
				return true;
			}
			else if (item is AIRulesetShortcut)
			{
				this.AIRulesets.Add((AIRulesetShortcut)item, showNotification, showConsole, markNewContent);
				return true;
			}
			else if (item is CraftingRecipeShortcut)
			{
				this.Crafting.Add((CraftingRecipeShortcut)item, showNotification, showConsole, markNewContent);
				return true;
			}
			else if (item is CombatantShortcut)
			{
				// A combatant entry joins the owner's group instead of being stored. Without an
				// owner the add fails.
				Combatant combatant = this.GetOwner();
				if (combatant != null)
				{
					((CombatantShortcut)item).Join(combatant.Group, showNotification, showConsole);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// <content><para class="lang-en">Removes a list of items from the inventory.</para></content>
		/// <content><para class="lang-de">Entfernt eine Liste von Gegenständen aus dem Inventar.</para></content>
		/// </summary>
		/// <param name="list">
		/// <content><para class="lang-en">The list of shortcuts to remove.</para></content>
		/// <content><para class="lang-de">Die Liste der Shortcuts, die entfernt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void Remove(List<IShortcut> list, bool showNotification, bool showConsole)
		{
			for (int i1 = 0; i1 < list.Count; i1++)
			{
				// A quantity of -1 removes each listed shortcut's full quantity.
				this.RemoveAccess(list[i1], -1, showNotification, showConsole);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Removes an item from the inventory with access check.</para></content>
		/// <content><para class="lang-de">Entfernt einen Gegenstand der Inventar mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to remove.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der entfernt werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void RemoveAccess(IShortcut item, int quantity = -1, bool showNotification = true, bool showConsole = true)
		{
			ORK.Access.Inventory.Remove(this, item, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// <content><para class="lang-en">Removes an shortcut from the inventory.</para></content>
		/// <content><para class="lang-de">Entfernt einen shortcut der Inventar.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to remove.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der entfernt werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void Remove(IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			if (item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}

			// -1 is resolved after unwrapping, so the wrapped shortcut's quantity is used.
			if (quantity == -1)
			{
				quantity = item.Quantity;
			}

			if(item is CurrencyShortcut)
			{
				// A sub-inventory that was never created holds nothing, so the remove does
				// nothing.
				if (this.currency != null)
				{
					this.Currencies.Remove((CurrencyShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if(item is ItemShortcut)
			{
				if (this.items != null)
				{
					this.Items.Remove((ItemShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if(item is EquipShortcut)
			{
				if (this.equipment != null)
				{
					this.Equipment.Remove((EquipShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if (item is AIBehaviourShortcut)
			{
				if (this.aiBehaviours != null)
                {
					this.AIBehaviours.Remove((AIBehaviourShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if (item is AIRulesetShortcut)
			{
				if (this.aiRulesets != null)
				{
					this.AIRulesets.Remove((AIRulesetShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if (item is CraftingRecipeShortcut)
            {
				if (this.crafting != null)
                {
					this.Crafting.Remove((CraftingRecipeShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else if(item is CombatantShortcut)
			{
				// Removing a combatant entry makes it leave the owner's group.
				Combatant combatant = this.GetOwner();
				if (combatant != null)
				{
					((CombatantShortcut)item).Leave(combatant.Group, showNotification, showConsole);
				}
			}
		}
		#endregion

		#region Split / Merge
		/// <summary>
		/// <content><para class="lang-en">Splits an item from the inventory with access check.</para></content>
		/// <content><para class="lang-de">Teilt einen Gegenstand der Inventar mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to split.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der geteilt werden soll.</para></content>
		/// </param>
		/// <param name="newQuantity">
		/// <content><para class="lang-en">The new quantity for the shortcut, if -1, half of the quantity will be splitted.</para></content>
		/// <content><para class="lang-de">Die neue Anzahl für den Shortcut, bei -1 wird die Hälfte geteilte.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The splitted shortcut.</para></content>
		/// <content><para class="lang-de">Der geteilte Shortcut.</para></content>
		/// </returns>
		public virtual IShortcut SplitAccess(IShortcut item, int newQuantity)
		{
			return ORK.Access.Inventory.Split(this, item, newQuantity);
		}

		/// <summary>
		/// <content><para class="lang-en">Splits an shortcut from the inventory.</para></content>
		/// <content><para class="lang-de">Teilt einen shortcut der Inventar.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to split.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der geteilt werden soll.</para></content>
		/// </param>
		/// <param name="newQuantity">
		/// <content><para class="lang-en">The new quantity for the shortcut, if -1, half of the quantity will be splitted.</para></content>
		/// <content><para class="lang-de">Die neue Anzahl für den Shortcut, bei -1 wird die Hälfte geteilte.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The splitted shortcut.</para></content>
		/// <content><para class="lang-de">Der geteilte Shortcut.</para></content>
		/// </returns>
		public virtual IShortcut Split(IShortcut item, int newQuantity)
		{
			if (item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}

			// A newQuantity of -1 splits off half, as described above. Types with no sub-inventory
			// return null.
			if (item is CurrencyShortcut)
			{
				return this.Currencies.Split((CurrencyShortcut)item, newQuantity);
			}
			else if (item is ItemShortcut)
			{
				return this.Items.Split((ItemShortcut)item, newQuantity);
			}
			else if (item is EquipShortcut)
			{
				return this.Equipment.Split((EquipShortcut)item, newQuantity);
			}
			else if (item is AIBehaviourShortcut)
			{
				return this.AIBehaviours.Split((AIBehaviourShortcut)item, newQuantity);
			}
			else if (item is AIRulesetShortcut)
			{
				return this.AIRulesets.Split((AIRulesetShortcut)item, newQuantity);
			}
			else if (item is CraftingRecipeShortcut)
			{
				return this.Crafting.Split((CraftingRecipeShortcut)item, newQuantity);
			}

			return null;
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if an item can be split.</para></content>
		/// <content><para class="lang-de">Prüft, ob ein Gegenstand geteilt werden kann.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to split.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der geteilt werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item can be splitted.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand geteilt werden kann.</para></content>
		/// </returns>
		public virtual bool CanSplit(IInventoryShortcut item)
		{
			// Combatants cannot be split.
			if (item is CombatantShortcut)
			{
				return false;
			}
			else if (item != null && item.Quantity > 1)
			{
				// Splitting needs at least 2 in the stack. When space is counted per unit, the two
				// stacks take the same total space, so the diff is 0. When it is counted per
				// stack, the new stack takes one unit's space.
				float diff = 0.0f;
				if (item.InventorySpacePerStack == false)
				{
					diff = -item.GetOccupiedSpace(1);
				}
				diff += item.GetOccupiedSpace(1);

				// The check only tests the split; it reserves nothing.
				return this.CheckSpace(diff, false);
			}

			return false;
		}

		/// <summary>
		/// <content><para class="lang-en">Merges two items in the inventory with access check.</para></content>
		/// <content><para class="lang-de">Verbindet zwei Gegenstände in der Inventar mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="originalShortcut">
		/// <content><para class="lang-en">The original shortcut.</para></content>
		/// <content><para class="lang-de">Der originale Shortcut.</para></content>
		/// </param>
		/// <param name="otherShortcut">
		/// <content><para class="lang-en">The added shortcut, that should be merged with the original one.</para></content>
		/// <content><para class="lang-de">Der Zugefügte Shortcut, der mit dem Original verbunden werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the shortcut could be merged.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand verbunden werden konnte.</para></content>
		/// </returns>
		public virtual bool MergeAccess(IShortcut originalShortcut, IShortcut otherShortcut)
		{
			return ORK.Access.Inventory.Merge(this, originalShortcut, otherShortcut);
		}

		/// <summary>
		/// <content><para class="lang-en">Merges two items in the inventory.</para></content>
		/// <content><para class="lang-de">Verbindet zwei Gegenstände in der Inventar.</para></content>
		/// </summary>
		/// <param name="originalShortcut">
		/// <content><para class="lang-en">The original shortcut.</para></content>
		/// <content><para class="lang-de">Der originale Shortcut.</para></content>
		/// </param>
		/// <param name="otherShortcut">
		/// <content><para class="lang-en">The added shortcut, that should be merged with the original one.</para></content>
		/// <content><para class="lang-de">Der Zugefügte Shortcut, der mit dem Original verbunden werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the shortcut could be merged.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand verbunden werden konnte.</para></content>
		/// </returns>
		public virtual bool Merge(IShortcut originalShortcut, IShortcut otherShortcut)
		{
			if (originalShortcut is ShopWrapperShortcut)
			{
				originalShortcut = ((ShopWrapperShortcut)originalShortcut).Shortcut;
			}
			if (otherShortcut is ShopWrapperShortcut)
			{
				otherShortcut = ((ShopWrapperShortcut)otherShortcut).Shortcut;
			}

			// Only equal entries merge. The type of the original decides which sub-inventory
			// handles the merge.
			if (originalShortcut.IsEqual(otherShortcut) == true)
			{
				if (originalShortcut is CurrencyShortcut)
				{
					return this.Currencies.Merge((CurrencyShortcut)originalShortcut, (CurrencyShortcut)otherShortcut);
				}
				else if (originalShortcut is ItemShortcut)
				{
					return this.Items.Merge((ItemShortcut)originalShortcut, (ItemShortcut)otherShortcut);
				}
				else if (originalShortcut is EquipShortcut)
				{
					return this.Equipment.Merge((EquipShortcut)originalShortcut, (EquipShortcut)otherShortcut);
				}
				else if (originalShortcut is AIBehaviourShortcut)
				{
					return this.AIBehaviours.Merge((AIBehaviourShortcut)originalShortcut, (AIBehaviourShortcut)otherShortcut);
				}
				else if (originalShortcut is AIRulesetShortcut)
				{
					return this.AIRulesets.Merge((AIRulesetShortcut)originalShortcut, (AIRulesetShortcut)otherShortcut);
				}
				else if (originalShortcut is CraftingRecipeShortcut)
				{
					return this.Crafting.Merge((CraftingRecipeShortcut)originalShortcut, (CraftingRecipeShortcut)otherShortcut);
				}
			}

			return false;
		}
		#endregion

		#region Drop
		/// <summary>
		/// <content><para class="lang-en">Drops a list of items from the inventory.</para></content>
		/// <content><para class="lang-de">Lässt eine Liste von Gegenständen aus dem Inventar fallen.</para></content>
		/// </summary>
		/// <param name="list">
		/// <content><para class="lang-en">The list of shortcuts to drop.</para></content>
		/// <content><para class="lang-de">Die Liste der Shortcuts, die fallen gelassen werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		/// <param name="droppedObjects">
		/// <content><para class="lang-en">The dropped objects; or null.</para></content>
		/// <content><para class="lang-de">Die abgelegten Gegenstände andernfalls null.</para></content>
		/// </param>
		public virtual void Drop(List<IShortcut> list, bool showNotification, bool showConsole, List<GameObject> droppedObjects)
		{
			for (int i1 = 0; i1 < list.Count; i1++)
			{
				// A quantity of -1 drops each listed shortcut's full quantity.
				this.DropAccess(list[i1], -1, showNotification, showConsole, droppedObjects);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Drops an item from the inventory with access check.</para></content>
		/// <content><para class="lang-de">Lässt einen Gegenstand der Inventar fallen mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to drop.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der fallen gelassen werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void DropAccess(IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			ORK.Access.Inventory.Drop(this, item, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// <content><para class="lang-en">Drops an shortcut from the inventory.</para></content>
		/// <content><para class="lang-de">Lässt eine shortcut aus der Inventar fallen.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to drop.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der fallen gelassen werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void Drop(IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			this.Drop(item, quantity, showNotification, showConsole, null);
		}

		/// <summary>
		/// <content><para class="lang-en">Drops an item from the inventory with access check.</para></content>
		/// <content><para class="lang-de">Lässt einen Gegenstand der Inventar fallen mit Überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to drop.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der fallen gelassen werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		/// <param name="droppedObjects">
		/// <content><para class="lang-en">The dropped objects; or null.</para></content>
		/// <content><para class="lang-de">Die abgelegten Gegenstände andernfalls null.</para></content>
		/// </param>
		public virtual void DropAccess(IShortcut item, int quantity, bool showNotification, bool showConsole, List<GameObject> droppedObjects)
		{
			ORK.Access.Inventory.Drop(this, item, quantity, showNotification, showConsole, droppedObjects);
		}

		/// <summary>
		/// <content><para class="lang-en">Drops an shortcut from the inventory.</para></content>
		/// <content><para class="lang-de">Lässt eine shortcut aus der Inventar fallen.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to drop.</para></content>
		/// <content><para class="lang-de">Der Shortcut, der fallen gelassen werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity. (-1 if the quantity of the shortcut should be used.)</para></content>
		/// <content><para class="lang-de">Die Anzahl. (-1 falls die Anzahl des Shortcuts benutzt werden soll.)</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		/// <param name="droppedObjects">
		/// <content><para class="lang-en">The dropped objects; or null.</para></content>
		/// <content><para class="lang-de">Die abgelegten Gegenstände andernfalls null.</para></content>
		/// </param>
		public virtual void Drop(IShortcut item, int quantity, bool showNotification, bool showConsole, List<GameObject> droppedObjects)
		{
			if (quantity == -1)
			{
				quantity = item.Quantity;
			}

			if(item != null)
			{
				// A combatant owner removes the entry first. A scene object is only spawned when
				// the owner has a game object, so without one the entry is still removed.
				if(this.owner != null)
				{
					this.RemoveAccess(item, quantity, showNotification, showConsole);
					if(this.owner.GameObject != null)
					{
						// The dropped object gets a copy with the dropped quantity. The despawn
						// time comes from settings, and -1 is passed when despawning is off.
						GameObject obj = ORK.Game.Scene.Drop(item.GetCopy(quantity), this.owner.GameObject, ORK.InventorySettings.dropDespawnInventory == true ?
							ORK.InventorySettings.dropDespawnInventoryTime.GetValue(this.owner.Call) : -1);
						if(obj != null && droppedObjects != null)
						{
							droppedObjects.Add(obj);
						}
					}
				}
				else if(this.group != null)
				{
					List<Combatant> list = this.group.GetGroup();
					// A group drops at the first member that has a game object, and only when the
					// inventory holds the quantity. The loop stops at that member either way, so
					// at most one drop happens.
					for (int i1 = 0; i1 < list.Count; i1++)
					{
						if (list[i1] != null && list[i1].GameObject != null)
						{
							if (this.Has(item, quantity))
							{
								this.RemoveAccess(item, quantity, showNotification, showConsole);
								GameObject obj = ORK.Game.Scene.Drop(item.GetCopy(quantity), list[i1].GameObject, ORK.InventorySettings.dropDespawnInventory == true ?
									ORK.InventorySettings.dropDespawnInventoryTime.GetValue(list[i1].Call) : -1);
								if (obj != null && droppedObjects != null)
								{
									droppedObjects.Add(obj);
								}
							}

							break;
						}
					}
				}
			}
		}
		#endregion

		#region Has
		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory holds a list of item shortcuts by item gains.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar eine Liste von Gegenstandsshortcuts von Gegenstandsgewinnen enthält.</para></content>
		/// </summary>
		/// <param name="list">
		/// <content><para class="lang-en">The item gains list to check with.</para></content>
		/// <content><para class="lang-de">Die Gegenstandgewinneliste zur Prüfung.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item is contained.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand enthalten ist.</para></content>
		/// </returns>
		public virtual bool Has<T>(Makinom.IDataCall call, ItemGain<T>[] list) where T : Makinom.IObjectSelection, new()
		{
			for (int i1 = 0; i1 < list.Length; i1++)
			{
				// Gains whose chance check fails are skipped. Every gain that passes must be
				// present for this to return true.
				if (list[i1].CheckChance(call) == true && list[i1].HasInInventory(call, this) == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory holds an shortcut.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar den Shortcut enthält.</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to check with.</para></content>
		/// <content><para class="lang-de">Der Shortcut mit dem es verglichen wird.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item is contained.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand enthalten ist.</para></content>
		/// </returns>
		public virtual bool Has(IShortcut item)
		{
			return this.Has(item, -1);
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory holds a list of shortcuts.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar eine Liste von Shortcuts enthält.</para></content>
		/// </summary>
		/// <param name="list">
		/// <content><para class="lang-en">The list of shortcuts to check with.</para></content>
		/// <content><para class="lang-de">Die Liste der Shortcuts zur Prüfung.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item is contained.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand enthalten ist.</para></content>
		/// </returns>
		public virtual bool Has(List<IShortcut> list)
		{
			for (int i1 = 0; i1 < list.Count; i1++)
			{
				if (this.Has(list[i1], -1) == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory holds an shortcut with a specified quantity.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar den Shortcut in der geforderten Anzahl enthält.</para></content>
		/// </summary>
		/// <param name="setting">
		/// <content><para class="lang-en">The shortcut to check with.</para></content>
		/// <content><para class="lang-de">Der Shortcut mit dem es verglichen wird.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to check with.</para></content>
		/// <content><para class="lang-de">Die Anzahl für das Vergleichsobjekt.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item is contained.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand enthalten ist.</para></content>
		/// </returns>
		public virtual bool Has(IShortcut item, int quantity)
		{
			// -1 checks for the shortcut's own quantity.
			if (quantity == -1)
			{
				quantity = item.Quantity;
			}

			if (item is CurrencyShortcut)
			{
				if (this.currency != null)
				{
					return this.Currencies.Contains(((CurrencyShortcut)item).Setting, quantity);
				}
			}
			else if (item is ItemShortcut)
			{
				if (this.items != null)
				{
					return this.Items.Contains(((ItemShortcut)item).Setting, quantity);
				}
			}
			else if (item is EquipShortcut)
			{
				if (this.equipment != null)
				{
					// Equipment is matched by both setting and level.
					EquipShortcut eq = (EquipShortcut)item;
					return this.Equipment.HasEquip(eq.Setting, eq.Level, quantity);
				}
			}
			else if (item is AIBehaviourShortcut)
			{
				if (this.aiBehaviours != null)
				{
					return this.AIBehaviours.Contains(((AIBehaviourShortcut)item).Setting, quantity);
				}
			}
			else if (item is AIRulesetShortcut)
			{
				if (this.aiRulesets != null)
				{
					return this.AIRulesets.Contains(((AIRulesetShortcut)item).Setting, quantity);
				}
			}
			else if (item is CraftingRecipeShortcut)
			{
				if (this.crafting != null)
				{
					return this.Crafting.Contains(((CraftingRecipeShortcut)item).Setting, quantity);
				}
			}
			else if(item is CombatantShortcut)
			{
				Combatant combatant = this.GetOwner();
				if (combatant != null)
				{
					// A combatant counts as held when it is a member of the owner's group.
					return combatant.Group.IsMember(((CombatantShortcut)item).Combatant);
				}
			}

			// This is false for unknown types or when the matching sub-inventory was never
			// created.
			return false;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the quantity of a shortcut from the inventory. (If quantity is -1, 1 will be taken.)</para></content>
		/// <content><para class="lang-de">Holt die Anzahl des Shortcuts aus der Inventar. (Wenn die Anzahl -1 beträgt, wird 1 genommen.)</para></content>
		/// </summary>
		/// <param name="item">
		/// <content><para class="lang-en">The shortcut to use.</para></content>
		/// <content><para class="lang-de">Der Shortcut der benutzt werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The inventory quantity.</para></content>
		/// <content><para class="lang-de">Die Inventar-Anzahl.</para></content>
		/// </returns>
		public virtual int GetCount(IShortcut item)
		{
			// This counts by setting, so quantities across all stacks of the same setting are
			// included.
			if (item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}

			if (item is CurrencyShortcut)
			{
				if (this.currency != null)
				{
					return this.Currencies.GetCount(((CurrencyShortcut)item).Setting);
				}
			}
			else if (item is ItemShortcut)
			{
				if (this.items != null)
				{
					return this.Items.GetCount(((ItemShortcut)item).Setting);
				}
			}
			else if (item is EquipShortcut)
			{
				if (this.equipment != null)
				{
					return this.Equipment.GetCount(((EquipShortcut)item).Setting);
				}
			}
			else if (item is AIBehaviourShortcut)
			{
				if (this.aiBehaviours != null)
				{
					return this.AIBehaviours.GetCount(((AIBehaviourShortcut)item).Setting);
				}
			}
			else if (item is AIRulesetShortcut)
			{
				if (this.aiRulesets != null)
				{
					return this.AIRulesets.GetCount(((AIRulesetShortcut)item).Setting);
				}
			}
			else if (item is CraftingRecipeShortcut)
			{
				if (this.crafting != null)
				{
					return this.Crafting.GetCount(((CraftingRecipeShortcut)item).Setting);
				}
			}

			// 0 for unknown types, combatants, or sub-inventories that were never created.
			return 0;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the count of all shortcuts filtered by different arguments.</para></content>
		/// <content><para class="lang-de">Holt die Anzahl der Shortcuts gefiltert nach Verschiedenen Argumenten.</para></content>
		/// </summary>
		/// <param name="addCurrency">
		/// <content><para class="lang-en">Add currency shortcuts.</para></content>
		/// <content><para class="lang-de">Währungsshortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="equipmentLevelCheck">
		/// <content><para class="lang-en">The level check type for filtering equipment by their level.</para></content>
		/// <content><para class="lang-de">Der Auswahltyp, um die Ausrüstungsgegenstände nach Stufe zu filtern.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemType">
		/// <content><para class="lang-en">The required item type.</para></content>
		/// <content><para class="lang-de">Der benötigte Gegenstandstyp.</para></content>
		/// </param>
		/// <param name="checkParent">
		/// <content><para class="lang-en">True if super item types should be checked as well.</para></content>
		/// <content><para class="lang-de">Wahr wenn übergeordnete Gegenstandstypen auch überprüft werden sollen.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The count of all items.</para></content>
		/// <content><para class="lang-de">Die Anzahl der Shortcuts.</para></content>
		/// </returns>
		public virtual int GetCount(bool addCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck,
			bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent)
		{
			int count = 0;

			if (addCurrency == true && this.currency != null)
			{
				count += this.Currencies.GetCount(itemType, checkParent);
			}
			if (addItems == true && this.items != null)
			{
				count += this.Items.GetCount(itemType, checkParent);
			}
			if (addEquipment == true && this.equipment != null)
			{
				count += this.Equipment.GetCount(itemType, checkParent);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				count += this.AIBehaviours.GetCount(itemType, checkParent);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				count += this.AIRulesets.GetCount(itemType, checkParent);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				count += this.Crafting.GetCount(itemType, checkParent);
			}

			return count;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the allowed item count, that could be added to the inventory.</para></content>
		/// <content><para class="lang-de">Holt die mögliche Gegenstandsanzahl, die zur Inventar hinzugefügt werden kann.</para></content>
		/// </summary>
		/// <param name="shortcut">
		/// <content><para class="lang-en">The shortcut to check.</para></content>
		/// <content><para class="lang-de">Der zu prüfende Gegenstand.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The allowed item quantity.</para></content>
		/// <content><para class="lang-de">Die mögliche Gegenstandsanzahl.</para></content>
		/// </returns>
		public virtual int GetAllowedCount(IShortcut shortcut)
		{
			// -1 means unlimited; 0 means nothing may be added.
			if (shortcut is ShopWrapperShortcut)
			{
				shortcut = ((ShopWrapperShortcut)shortcut).Shortcut;
			}

			if (shortcut is AIBehaviourShortcut || shortcut is AIRulesetShortcut || shortcut is CraftingRecipeShortcut)
			{
				return -1;
			}
			else if (shortcut is CurrencyShortcut)
			{
				CurrencyShortcut currencyShortcut = (CurrencyShortcut)shortcut;
				int limit = currencyShortcut.Setting.quantityLimit.GetQuantityLimit(this.GetOwner());
				// A limit of 0 or less means no currency limit. For example, a limit of 100 with
				// 80 held allows 20; with 120 held it allows 0.
				return limit > 0 ? Mathf.Max(limit - this.GetCurrency(currencyShortcut.Setting), 0) : -1;
			}
			else if (shortcut is ItemShortcut)
			{
				ItemShortcut itemShortcut = (ItemShortcut)shortcut;
				// Space only restricts the count when a limit is active and blockAdd is set;
				// otherwise it is -1. The free space is the total minus the occupied space.
				int space = this.HasLimit == true && ORK.InventorySettings.blockAdd == true ? itemShortcut.GetQuantityForSpace(this.totalSpace - this.occupiedSpace) : -1;
				int slot = this.Items.GetAllowedCount(((ItemShortcut)shortcut).Setting, itemShortcut.Setting.InventoryQuantityLimit.GetQuantityLimit(this.GetOwner()));

				// Both values are combined so -1 (unlimited) never wins over a real limit. For
				// example, space 3 and slot 5 give 3; space -1 and slot 5 give 5; both -1 give -1.
				return space >= 0 ? slot >= 0 ? Mathf.Min(space, slot) : space : slot;
			}
			else if (shortcut is EquipShortcut)
			{
				EquipShortcut itemShortcut = (EquipShortcut)shortcut;
				int space = this.HasLimit == true && ORK.InventorySettings.blockAdd == true ? itemShortcut.GetQuantityForSpace(this.totalSpace - this.occupiedSpace) : -1;
				int slot = this.Equipment.GetAllowedCount(((EquipShortcut)shortcut).Setting, itemShortcut.Setting.InventoryQuantityLimit.GetQuantityLimit(this.GetOwner()));

				return space >= 0 ? slot >= 0 ? Mathf.Min(space, slot) : space : slot;
			}
			else if (shortcut is CombatantShortcut)
			{
				Combatant combatant = this.GetOwner();
				if (combatant != null)
				{
					// Combatants are unlimited when there is an owner to join; without one the
					// method falls through to 0.
					return -1;
				}
			}

			return 0;
		}
		#endregion

		#region Theft
		/// <summary>
		/// <content><para class="lang-en">Returns a list of stealable shortcuts.</para></content>
		/// <content><para class="lang-de">Gibt eine Liste an stehlbare Shortcuts zurück.</para></content>
		/// </summary>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The list of stealable shortcuts.</para></content>
		/// <content><para class="lang-de">Die Liste der Shortcuts die gestohlen werden dürfen.</para></content>
		/// </returns>
		public virtual List<IInventoryShortcut> GetStealable(bool addItems = true, bool addEquipment = true)
		{
			List<IInventoryShortcut> list = new List<IInventoryShortcut>();

			if (addItems == true && this.items != null)
			{
				this.Items.GetStealable(ref list);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetStealable(ref list);
			}

			return list;
		}
		#endregion

		#region Has

		/// <summary>
		/// <content><para class="lang-en">Checks if an sellable item is available.</para></content>
		/// <content><para class="lang-de">Prüft, ob ein Verkaufbarer Gegenstand verfügbar ist.</para></content>
		/// </summary>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemTypes">
		/// <content><para class="lang-en">The item types filter list, that a shortcut should have.</para></content>
		/// <content><para class="lang-de">Die Filterliste von Gegenstandstypen, die ein Shortcut benötigt.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if a shortcut was found.</para></content>
		/// <content><para class="lang-de">Wahr wenn ein Shortcut gefunden wurde.</para></content>
		/// </returns>
		public virtual bool HasSellable(bool addItems, bool addEquipment, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, List<ItemType> itemTypes)
		{
			// This stops at the first enabled part that has something sellable. Currency is never
			// checked.
			if (addItems == true && this.items != null && this.Items.HasSellable(itemTypes) == true)
			{
				return true;
			}
			else if (addEquipment == true && this.equipment != null && this.Equipment.HasSellable(itemTypes) == true)
			{
				return true;
			}
			else if (addAIBehaviours == true && this.aiBehaviours != null && this.AIBehaviours.HasSellable(itemTypes) == true)
			{
				return true;
			}
			else if (addAIRulesets == true && this.aiRulesets != null && this.AIRulesets.HasSellable(itemTypes) == true)
			{
				return true;
			}
            else if (addCraftingRecipes == true && this.crafting != null && this.Crafting.HasSellable(itemTypes) == true)
            {
                return true;
            }

			return false;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a list of sellable shortcuts.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an verkaufbaren Shortcuts.</para></content>
		/// </summary>
		/// <param name="addItems">
		/// <content><para class="lang-en">Add item shortcuts.</para></content>
		/// <content><para class="lang-de">Gegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addEquipment">
		/// <content><para class="lang-en">Add equipment shortcuts.</para></content>
		/// <content><para class="lang-de">Ausrüstunggegenstände zur Liste hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIBehaviours">
		/// <content><para class="lang-en">Add AI behaviour shortcuts.</para></content>
		/// <content><para class="lang-de">Verhaltens-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addAIRulesets">
		/// <content><para class="lang-en">Add AI ruleset shortcuts.</para></content>
		/// <content><para class="lang-de">Regelsatz-Shortcuts hinzufügen.</para></content>
		/// </param>
		/// <param name="addCraftingRecipes">
		/// <content><para class="lang-en">Add crafting recipes shortcuts.</para></content>
		/// <content><para class="lang-de">Handlungsschritt hinzufügen.</para></content>
		/// </param>
		/// <param name="itemTypes">
		/// <content><para class="lang-en">The item types filter list, that a shortcut should have.</para></content>
		/// <content><para class="lang-de">Die Filterliste von Gegenstandstypen, die ein Shortcut benötigt.</para></content>
		/// </param>
		/// <param name="list">
		/// <content><para class="lang-en">The list to add the results to.</para></content>
		/// <content><para class="lang-de">Die Liste, der die Ergbnisse hinzugefügt werden soll.</para></content>
		/// </param>
		public virtual void GetSellable(ref List<ShopWrapperShortcut> list, bool addItems, bool addEquipment, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, List<ItemType> itemTypes)
		{
			if (addItems == true && this.items != null)
			{
				this.Items.GetSellable(ref list, itemTypes);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetSellable(ref list, itemTypes);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetSellable(ref list, itemTypes);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetSellable(ref list, itemTypes);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetSellable(ref list, itemTypes);
			}
		}
		#endregion

		#region Misc
		/// <summary>
		/// <content><para class="lang-en">Removes every shortcut of a specified itemtype from the inventory.</para></content>
		/// <content><para class="lang-de">Entfernt jeden Shortcut eines bestimmten Gegenstandstypen aus dem Inventar.</para></content>
		/// </summary>
		/// <param name="itemType">
		/// <content><para class="lang-en">The item type name to remove.</para></content>
		/// <content><para class="lang-de">Der zu entfernende Name des Gegenstandstyps.</para></content>
		/// </param>
		/// <param name="removeSubTypes">
		/// <content><para class="lang-en">True if sub types should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Subtypen entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeCurrency">
		/// <content><para class="lang-en">True if currencys should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Währungen entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeItems">
		/// <content><para class="lang-en">True if items should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Gegenstände entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeEquipment">
		/// <content><para class="lang-en">True if equipment should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Ausrüstungsgegenstände entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeAIBehaviours">
		/// <content><para class="lang-en">True if AI behaviours should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Verhalten entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeAIRulesets">
		/// <content><para class="lang-en">True if AI rulesets should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Regelsätze entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="removeCraftingRecipes">
		/// <content><para class="lang-en">True if crafting recipes should be removed.</para></content>
		/// <content><para class="lang-de">Wahr wenn Herstellungsverfahren entfernt werden sollen.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void RemoveItemType(ItemType itemType, bool removeSubTypes, bool removeCurrency, bool removeItems, bool removeEquipment,
			bool removeAIBehaviours, bool removeAIRulesets, bool removeCraftingRecipes, bool showNotification, bool showConsole)
		{
			if (removeCurrency == true && this.currency != null)
			{
				this.Currencies.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
			if (removeItems == true && this.items != null)
			{
				this.Items.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
			if (removeEquipment == true && this.equipment != null)
			{
				this.Equipment.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
			if (removeAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
			if (removeAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
			if (removeCraftingRecipes == true && this.crafting != null)
            {
				this.Crafting.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a list of all item types the inventory contains.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an Gegenstandstypen, die das Inventar enthält.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The item types the inventory contains.</para></content>
		/// <content><para class="lang-de">Die Gegenstandstypen die sich im Inventar befinden.</para></content>
		/// </returns>
		public virtual List<ItemType> GetItemTypes(bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck,
			bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			List<ItemType> types = new List<ItemType>();
			// Currency types are never listed when only sellable types are requested.
			if (addCurrency == true && onlySellable == false && this.currency != null)
			{
				this.Currencies.GetItemTypes(ref types, onlySellable);
			}
			if (addItems == true && this.items != null)
			{
				this.Items.GetItemTypes(ref types, onlySellable);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetItemTypes(ref types, onlySellable, equipmentLevelCheck);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetItemTypes(ref types, onlySellable);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetItemTypes(ref types, onlySellable);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetItemTypes(ref types, onlySellable);
			}

			return types;
		}

		/// <summary>
		/// <content><para class="lang-en">Gets a list of all item types the inventory contains under a specific parent type.</para></content>
		/// <content><para class="lang-de">Holt eine Liste an Gegenstandstypen, die das Inventar unter einem bestimmten übergeordneten Typ enthält.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">The item types the inventory contains.</para></content>
		/// <content><para class="lang-de">Die Gegenstandstypen die sich im Inventar befinden.</para></content>
		/// </returns>
		public virtual List<ItemType> GetItemTypes(ItemType parentType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems,
			bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			List<ItemType> types = new List<ItemType>();
			if (addCurrency == true && onlySellable == false && this.currency != null)
			{
				// With empty currencies, types are taken from every configured currency the
				// inventory has ever held, even at 0 quantity.
				if (addEmptyCurrency == true)
				{
					List<ItemType> list = new List<ItemType>();
					for (int a = 0; a < ORK.Currencies.Count; a++)
					{
						Currency curr = ORK.Currencies.Get(a);
						if (curr != null)
						{
							list.Clear();
							curr.GetType(list);
							for (int i1 = 0; i1 < list.Count; i1++)
							{
								if (this.Currencies.HadItemType(true, list[i1]))
								{
									list[i1].AddTypeToList(parentType, ref types);
								}
							}
						}
					}
				}
				else
				{
					this.Currencies.GetItemTypes(parentType, ref types, onlySellable);
				}
			}
			if (addItems == true && this.items != null)
			{
				this.Items.GetItemTypes(parentType, ref types, onlySellable);
			}
			if (addEquipment == true && this.equipment != null)
			{
				this.Equipment.GetItemTypes(parentType, ref types, onlySellable, equipmentLevelCheck);
			}
			if (addAIBehaviours == true && this.aiBehaviours != null)
			{
				this.AIBehaviours.GetItemTypes(parentType, ref types, onlySellable);
			}
			if (addAIRulesets == true && this.aiRulesets != null)
			{
				this.AIRulesets.GetItemTypes(parentType, ref types, onlySellable);
			}
			if (addCraftingRecipes == true && this.crafting != null)
			{
				this.Crafting.GetItemTypes(parentType, ref types, onlySellable);
			}

			return types;
		}

		public virtual bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
        {
			// This checks each enabled part in turn and stops at the first that reports new item
			// types. Currency is not part of this check.
			if (addItems == true && this.items != null && this.Items.HasNewItemTypes(checkParent, types, onlySellable) == true ||
                addEquipment == true && this.equipment != null && this.Equipment.HasNewItemTypes(checkParent, types, onlySellable, equipmentLevelCheck) == true ||
				addAIBehaviours == true && this.aiBehaviours != null && this.AIBehaviours.HasNewItemTypes(checkParent, types, onlySellable) == true ||
				addAIRulesets == true && this.aiRulesets != null && this.AIRulesets.HasNewItemTypes(checkParent, types, onlySellable) == true ||
				addCraftingRecipes == true && this.crafting != null && this.Crafting.HasNewItemTypes(checkParent, types, onlySellable) == true)
            {
				return true;
            }

			return false;
        }

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory contains any items with a specified itemtype.</para></content>
		/// <content><para class="lang-de">Prüft, ob das Inventar beliebige Gegenstände mit einem bestimmten Gegenstandstyp enthält.</para></content>
		/// </summary>
		/// <param name="itemType">
		/// <content><para class="lang-en">The item type name to check with.</para></content>
		/// <content><para class="lang-de">Der zu prüfende Name des Gegenstandstyps.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the item is contained.</para></content>
		/// <content><para class="lang-de">Wahr wenn der Gegenstand enthalten ist.</para></content>
		/// </returns>
		public virtual bool HasItemType(bool checkParent, ItemType itemType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems,
			bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, bool checkNewContent)
        {

			// Non-currency parts are checked first; any match returns at once.
			if (addItems == true && this.items != null && this.Items.HasItemType(checkParent, itemType, onlySellable, checkNewContent) == true ||
				addEquipment == true && this.equipment != null && this.Equipment.HasItemType(checkParent, itemType, onlySellable, checkNewContent, equipmentLevelCheck) == true ||
				addAIBehaviours == true && this.aiBehaviours != null && this.AIBehaviours.HasItemType(checkParent, itemType, onlySellable, checkNewContent) == true ||
				addAIRulesets == true && this.aiRulesets != null && this.AIRulesets.HasItemType(checkParent, itemType, onlySellable, checkNewContent) == true ||
				addCraftingRecipes == true && this.crafting != null && this.Crafting.HasItemType(checkParent, itemType, onlySellable, checkNewContent) == true)
			{
				return true;
			}
			else if (addCurrency == true && checkNewContent == false)
			{
				if (addEmptyCurrency == true && checkNewContent == false)
				{
					// With empty currencies a currency that was held before still matches at 0
					// quantity.
					return this.Currencies.HadItemType(checkParent, itemType);
                }
				else
                {
					return this.Currencies.HasItemType(checkParent, itemType, onlySellable, checkNewContent);
				}
			}

			return false;
        }
		#endregion

		#region Currency
		/// <summary>
		/// <content><para class="lang-en">Removess the currency up to the quantity limit if necessary.</para></content>
		/// <content><para class="lang-de">Entfernt die Währung bis zur Mengenbegrenzung falls nötig.</para></content>
		/// </summary>
		public virtual void CheckCurrencyQuantityLimits()
		{
			Combatant combatant = this.GetOwner();
			for (int a = 0; a < ORK.Currencies.Count; a++)
			{
				Currency curr = ORK.Currencies.Get(a);
				if (this.Currencies.Contains(curr))
				{
					// A negative limit means none; 0 caps the currency at zero.
					int quantity = curr.quantityLimit.GetQuantityLimit(combatant);
					if (quantity >= 0)
					{
						int currQuantity = this.Currencies.GetCount(curr);
						// Only the excess is removed. For example, a limit of 100 with 130 held
						// removes 30. No notification or console message is shown.
						if (currQuantity > quantity)
						{
							currQuantity = currQuantity - quantity;
							this.Currencies.Remove(new CurrencyShortcut(curr, currQuantity), currQuantity, false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Gets the quantity of a currency from the inventory.</para></content>
		/// <content><para class="lang-de">Holt die Anzahl der Währung aus der Inventar.</para></content>
		/// </summary>
		/// <param name="currency">
		/// <content><para class="lang-en">The currency to use.</para></content>
		/// <content><para class="lang-de">Die Währung der benutzt werden soll.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">The inventory quantity.</para></content>
		/// <content><para class="lang-de">Die Inventar-Anzahl.</para></content>
		/// </returns>
		public virtual int GetCurrency(Currency currency)
		{
			return this.Currencies.GetCount(currency);
		}

		/// <summary>
		/// <content><para class="lang-en">Sets the quantity of an currency in the inventory with access rights check.</para></content>
		/// <content><para class="lang-de">Legt die Anzahl einer Währung in der Inventar fest mit überprüfung der Zugriffsrechte.</para></content>
		/// </summary>
		/// <param name="currency">
		/// <content><para class="lang-en">The currency to set.</para></content>
		/// <content><para class="lang-de">Die Währung der gesetzt werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to set.</para></content>
		/// <content><para class="lang-de">Die Anzahl, die gesetzt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void SetCurrencyAccess(Currency currency, int quantity, bool showNotification, bool showConsole)
		{
			ORK.Access.Inventory.SetCurrency(this, currency, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// <content><para class="lang-en">Sets the quantity of an currency in the inventory.</para></content>
		/// <content><para class="lang-de">Legt die Anzahl einer Währung in der Inventar fest.</para></content>
		/// </summary>
		/// <param name="currency">
		/// <content><para class="lang-en">The currency to set.</para></content>
		/// <content><para class="lang-de">Die Währung der gesetzt werden soll.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to set.</para></content>
		/// <content><para class="lang-de">Die Anzahl, die gesetzt werden soll.</para></content>
		/// </param>
		/// <param name="showNotification">
		/// <content><para class="lang-en">Should a notification be shown?</para></content>
		/// <content><para class="lang-de">Soll eine Bemerkung aufgerufen werden?</para></content>
		/// </param>
		/// <param name="showConsole">
		/// <content><para class="lang-en">Should a console message appear?</para></content>
		/// <content><para class="lang-de">Soll eine Konsolennachricht erscheinen?</para></content>
		/// </param>
		public virtual void SetCurrency(Currency currency, int quantity, bool showNotification, bool showConsole)
		{
			Combatant combatant = this.GetOwner();

			// The target is clamped first, so setting above the limit stores the limit instead.
			int limit = currency.quantityLimit.GetQuantityLimit(combatant);
			if (limit >= 0 && quantity > limit)
			{
				quantity = limit;
			}

			int currentQuantity = this.Currencies.GetCount(currency);
			// This changes the amount by the difference rather than replacing it, so notifications
			// report the actual change. For example, 50 held with a target of 80 adds 30; a target
			// of 20 removes 30; an equal target does nothing.
			int diff = quantity - currentQuantity;

			if (diff > 0)
			{
				this.Currencies.Add(new CurrencyShortcut(currency, diff), showNotification, showConsole, true);
			}
			else if (diff < 0)
			{
				this.Currencies.Remove(new CurrencyShortcut(currency, -diff), -diff, showNotification, showConsole);
			}
		}

		/// <summary>
		/// <content><para class="lang-en">Checks if the inventory has a specific quantity of a currency.</para></content>
		/// <content><para class="lang-de">Prüft, ob die Inventar eine gewisse Anzahl einer Währung hat.</para></content>
		/// </summary>
		/// <param name="currency">
		/// <content><para class="lang-en">The currency to check.</para></content>
		/// <content><para class="lang-de">Die zu prüfende Währung.</para></content>
		/// </param>
		/// <param name="quantity">
		/// <content><para class="lang-en">The quantity to check with.</para></content>
		/// <content><para class="lang-de">Die Anzahl für das Vergleichsobjekt.</para></content>
		/// </param>
		/// <returns>
		/// <content><para class="lang-en">True if the inventory has the specified quantity of the currency.</para></content>
		/// <content><para class="lang-de">Wahr wenn die Inventar die geforderte Anzahl der Währung hat.</para></content>
		/// </returns>
		public virtual bool HasEnoughCurrency(Currency currency, int quantity)
		{
			// A required amount of 0 or less is always met.
			return quantity <= 0 || this.Currencies.GetCount(currency) >= quantity;
		}
		#endregion

		#region Misc

		/// <summary>
		/// <content><para class="lang-en">Check if there is an equipped equipment.</para></content>
		/// <content><para class="lang-de">Prüft, ob eine equipped Equipment vorhanden ist.</para></content>
		/// </summary>
		/// <returns>
		/// <content><para class="lang-en">True if there is an equipped equipment.</para></content>
		/// <content><para class="lang-de">True wenn eine equipped Equipment vorhanden ist.</para></content>
		/// </returns>
		public virtual bool HasEquippedEquipment()
		{
			if(this.owner != null)
			{
				// The slot count comes from global settings; every combatant is expected to have
				// that many equipment entries.
				for (int a = 0; a < ORK.EquipmentSlots.Count; a++)
				{
					if (this.owner.Equipment[a].Equipped == true)
					{
						return true;
					}
				}
			}
			else if(this.group != null)
			{
				List<Combatant> list = this.group.GetGroup();
				for(int i1 = 0; i1 < list.Count; i1++)
				{
					if(list[i1] != null)
					{
						for (int a = 0; a < ORK.EquipmentSlots.Count; a++)
						{
							if (list[i1].Equipment[a].Equipped == true)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
		#endregion

		#region DataExchange
		public virtual Makinom.DataObject SaveGame()
		{
			Makinom.DataObject data = new Makinom.DataObject();
			data.Set("lastTimestamp", this.lastTimestamp);

			if (this.crafting != null)
			{
				// The crafting list is cleared before saving, so its state is not written to the
				// save.
				this.crafting.ClearCraftingList(false);
			}

			List<Makinom.DataObject> list = new List<Makinom.DataObject>();
			
			List<IInventoryShortcut> itemList = this.itemList.Values;
			for (int i1 = 0; i1 < itemList.Count; i1++)
			{
				// Only entry types enabled in the save settings are written. LoadGame filters with
				// the same flags, so the two must stay in step.
				if((itemList[i1] is CurrencyShortcut && ORK.SaveGameSettings.saveCurrency) ||
					(itemList[i1] is ItemShortcut && ORK.SaveGameSettings.saveItems) ||
					(itemList[i1] is EquipShortcut && ORK.SaveGameSettings.saveEquipment) ||
					(itemList[i1] is CraftingRecipeShortcut && ORK.SaveGameSettings.saveRecipes) ||
					(itemList[i1] is AIBehaviourShortcut && ORK.SaveGameSettings.aiBehaviours) ||
					(itemList[i1] is AIRulesetShortcut && ORK.SaveGameSettings.aiRulesets))
				{
					list.Add(itemList[i1].SaveGame());
				}
			}

			// The key is left out when nothing is saved; LoadGame then skips the entry list.
			if (list.Count > 0)
			{
				data.Set("itemList", list.ToArray());
			}

			if(ORK.SaveGameSettings.saveCurrency && this.currency != null)
			{
				data.Set("currency", this.currency.SaveGame());
			}
			
			if(ORK.SaveGameSettings.saveRecipes && this.crafting != null)
			{
				data.Set("crafting", this.crafting.SaveGame());
			}
			
			if(ORK.SaveGameSettings.aiBehaviours && this.aiBehaviours != null)
			{
				data.Set("aiBehaviours", this.aiBehaviours.SaveGame());
			}
			
			if(ORK.SaveGameSettings.aiRulesets && this.aiRulesets != null)
			{
				data.Set("aiRulesets", this.aiRulesets.SaveGame());
			}
			
			if(ORK.SaveGameSettings.saveItems && this.items != null)
			{
				data.Set("items", this.items.SaveGame());
			}

			if(ORK.SaveGameSettings.saveEquipment && this.equipment != null)
			{
				data.Set("equipment", this.equipment.SaveGame());
			}

			if(this.HasContainers == true && this.container != null)
			{
				Makinom.DataObject containerData = new Makinom.DataObject();
				for(int i1 = 0; i1 < this.container.Length; i1++)
				{
					// Containers without settings are keyed by their index. LoadGame reads the
					// same keys, so changing the container order or GUIDs breaks loading.
					containerData.Set(this.container[i1].Settings == null ? "container" + i1 : this.container[i1].Settings.GUID, this.container[i1].SaveGame());
				}

				data.Set("containers", containerData);
			}

			return data;
		}

		public virtual void LoadGame(Makinom.DataObject data)
		{
			// Loading replaces everything: the inventory is cleared first even when data is null.
			this.Clear();

			if (data != null)
			{
				// The timestamp is restored so new entries get stamps after the loaded ones.
				data.Get("lastTimestamp", ref this.lastTimestamp);

				if(ORK.SaveGameSettings.saveRecipes)
				{
					Makinom.DataObject craftData = data.GetFile("crafting");
					if (craftData != null)
					{
						this.Crafting.LoadGame(craftData);
					}
				}

				if(ORK.SaveGameSettings.aiBehaviours)
				{
					Makinom.DataObject aiData = data.GetFile("aiBehaviours");
					if (aiData != null)
					{
						this.AIBehaviours.LoadGame(aiData);
					}
				}

				if(ORK.SaveGameSettings.aiRulesets)
				{
					Makinom.DataObject aiData = data.GetFile("aiRulesets");
					if (aiData != null)
					{
						this.AIRulesets.LoadGame(aiData);
					}
				}

				if(ORK.SaveGameSettings.saveItems)
				{
					Makinom.DataObject itemData = data.GetFile("items");
					if (itemData != null)
					{
						this.Items.LoadGame(itemData);
					}
				}

				if(ORK.SaveGameSettings.saveEquipment)
				{
					Makinom.DataObject equipData = data.GetFile("equipment");
					if (equipData != null)
					{
						this.Equipment.LoadGame(equipData);
					}
				}

				if (ORK.SaveGameSettings.saveCurrency)
				{
					Makinom.DataObject currencyData = data.GetFile("currency");
					if (currencyData != null)
					{
						this.Currencies.LoadGame(currencyData);
					}
				}

				Makinom.DataObject[] itemList = data.GetFileArray("itemList");
				if (itemList != null)
				{
					List<CurrencyShortcut> currencies = new List<CurrencyShortcut>();
					List<ItemShortcut> items = new List<ItemShortcut>();
					List<EquipShortcut> equipments = new List<EquipShortcut>();
					List<CraftingRecipeShortcut> craftingRecipes = new List<CraftingRecipeShortcut>();
					List<AIBehaviourShortcut> aiBehaviours = new List<AIBehaviourShortcut>();
					List<AIRulesetShortcut> aiRulesets = new List<AIRulesetShortcut>();

					for (int i1 = 0; i1 < itemList.Length; i1++)
					{
						bool add = false;
						// Entries that fail to load or are not inventory entries become null,
						// match no branch, and are skipped.
						IInventoryShortcut item = ShortcutHelper.Load(itemList[i1]) as IInventoryShortcut;

						if (item is CurrencyShortcut && ORK.SaveGameSettings.saveCurrency)
						{
							currencies.Add((CurrencyShortcut)item);
							add = true;
						}
						else if (item is ItemShortcut && ORK.SaveGameSettings.saveItems)
						{
							items.Add((ItemShortcut)item);
							add = true;
						}
						else if (item is EquipShortcut && ORK.SaveGameSettings.saveEquipment)
						{
							equipments.Add((EquipShortcut)item);
							add = true;
						}
						else if (item is CraftingRecipeShortcut && ORK.SaveGameSettings.saveRecipes)
						{
							craftingRecipes.Add((CraftingRecipeShortcut)item);
							add = true;
						}
						else if (item is AIBehaviourShortcut && ORK.SaveGameSettings.aiBehaviours)
						{
							aiBehaviours.Add((AIBehaviourShortcut)item);
							add = true;
						}
						else if (item is AIRulesetShortcut && ORK.SaveGameSettings.aiRulesets)
						{
							aiRulesets.Add((AIRulesetShortcut)item);
							add = true;
						}

						if (add == true)
						{
							// Restored entries keep their saved GUIDs and are registered directly.
							// Their space is added without limit checks, so a loaded inventory may
							// be over capacity.
							this.itemList.Add(item);
							this.AddOccupiedSpace(item);
						}
					}

					// Each sub-inventory receives its entries in one Set call, and only when it
					// has some, so empty parts are not created.
					if (currencies.Count > 0)
					{
						this.Currencies.Set(currencies);
					}
					if (items.Count > 0)
					{
						this.Items.Set(items);
					}
					if(equipments.Count > 0)
					{
						this.Equipment.Set(equipments);
					}
					if (craftingRecipes.Count > 0)
					{
						this.Crafting.Set(craftingRecipes);
					}
					if (aiBehaviours.Count > 0)
					{
						this.AIBehaviours.Set(aiBehaviours);
					}
					if (aiRulesets.Count > 0)
					{
						this.AIRulesets.Set(aiRulesets);
					}
				}

				if(this.HasContainers == true)
				{
					// Containers are created before their saved slots are read, using the same
					// keys as SaveGame.
					this.InitContainers();
					Makinom.DataObject container = data.GetFile("containers");
					if(container != null)
					{
						for(int i1 = 0; i1 < this.container.Length; i1++)
						{
							Makinom.DataObject slotData = container.GetFile(this.container[i1].Settings == null ? "container" + i1 : this.container[i1].Settings.GUID);
							if (slotData != null)
							{
								this.container[i1].LoadGame(slotData);
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
