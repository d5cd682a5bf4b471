using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An ai behaviour shortcut.
	/// </summary>
	public class AIBehaviourShortcut : IInventoryShortcut<AIBehaviour>, IPreviewable,
		IMarkNewContent, IContentCombatantInfo, IRenameable, ICallCombatantSelection
	{
		private AIBehaviour aiBehaviour;

		/// <summary>
		/// Triggers when the quantity is changed, with the reference of the shortcut.
		/// </summary>
		public event NotifyShortcut QuantityChanged
		{
			add { this.quantityChangedHandler += value; }
			remove { this.quantityChangedHandler -= value; }
		}
		/// <summary>
		/// Triggers when the quantity is changed.
		/// </summary>
		public event Notify SimpleQuantityChanged
		{
			add { this.simpleQuantityChangedHandler += value; }
			remove { this.simpleQuantityChangedHandler -= value; }
		}
		private NotifyShortcut quantityChangedHandler;
		private Notify simpleQuantityChangedHandler;

		private string guid = "";
		private int quantity = 0;
		/// <summary>
		/// The timestamp of this instance.
		/// </summary>
		protected float timestamp = 0;

		private bool isNewContent = false;

		private string name = "";
		private string description = "";

		#region constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public AIBehaviourShortcut()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aiBehaviour">The assigned ai behaviour</param>
		/// <param name="quantity">The quantity</param>
		public AIBehaviourShortcut(AIBehaviour aiBehaviour, int quantity)
		{
			this.aiBehaviour = aiBehaviour;
			this.quantity = quantity;
			
			// With quantity use disabled, the stored quantity is capped at 1. Zero or negative
			// values are not raised and are kept as given.
			if(!Setting.useQuantity && this.quantity > 1)
			{
				this.quantity = 1;
			}
		}
		#endregion

		//shortcut interface

		/// <summary>
		/// The guid of this instance.
		/// </summary>
		public virtual string GUID
		{
			get { return this.guid; }
			set { this.guid = value; }
		}
		
		/// <summary>
		/// Splits this instance, returns the splitted instance.
		/// </summary>
		/// <returns>The splitted shortcut.</returns>
		/// <param name="newQuantity">The quantity of the splitted instance.</param>
		public IInventoryShortcut Split(int newQuantity)
		{
			AIBehaviourShortcut newShortcut = this.GetCopy(newQuantity) as AIBehaviourShortcut;
			// With quantity enabled, a split of 2 from a stack of 5 returns a new shortcut of 2
			// and leaves this one at 3. The amount is not clamped, so a larger split drives this
			// stack negative. With quantity disabled, this stack is left as is and the copy gets
			// whatever GetCopy assigned.
			if(Setting.useQuantity)
			{
				// This sets the field directly, so the new shortcut raises no quantity events.
				// This stack goes through the Quantity property, so its listeners are notified of
				// the decrease.
				newShortcut.quantity = newQuantity;
				this.Quantity -= newQuantity;
			}
			return newShortcut;
		}
		
		/// <summary>
		/// Returns a copy of this shortcut.
		/// </summary>
		/// <param name="newQuantity">The quantity of the copy.</param>
		/// <returns>The copy of the shortcut.</returns>
		public IShortcut GetCopy(int newQuantity)
		{
			// The copy is built by a save and load round trip, so it gets the same behaviour,
			// guid, name, description, new flag and timestamp as this shortcut. If the saved
			// behaviour GUID is not found by ORK.AIBehaviours, the copy keeps a null behaviour and
			// default fields, and any later member that reads Setting will throw.
			AIBehaviourShortcut copyShortcut = new AIBehaviourShortcut();
			copyShortcut.LoadGame(this.SaveGame());
			// A negative quantity keeps the quantity loaded from this shortcut. Zero or more
			// replaces it, e.g. GetCopy(-1) on a stack of 4 gives 4, and GetCopy(0) gives 0.
			if(newQuantity >= 0)
			{
				copyShortcut.quantity = newQuantity;
			}
			return copyShortcut;
		}
		
		/// <summary>
		/// Determines whether the shortcut is equal to the specified shortcut.
		/// </summary>
		/// <param name="shortcut">The shortcut for comparison.</param>
		/// <returns><c>true</c>, if the shortcut is equal to this shortcut, otherwise <c>false</c>.</returns>
		public bool IsEqual(IShortcut shortcut)
		{
			var other = shortcut as AIBehaviourShortcut;
			
			// The behaviour is compared by reference, along with the custom name and description.
			// The quantity, guid, timestamp and new flag are ignored, so two separately created
			// stacks of the same behaviour count as equal.
			return other != null && this.aiBehaviour == other.aiBehaviour &&
				this.name == other.name && this.description == other.description;
		}
		/// <summary>
		/// The quantity of the shortcut.
		/// </summary>
		public int Quantity
		{
			get
			{
				// When quantity use is disabled, callers always see 1, whatever the stored field
				// holds.
				return Setting.useQuantity ? this.quantity : 1;
			}
			set
			{
				if(Setting.useQuantity)
				{
					// Listeners are only notified on a real change, so setting the same value
					// twice raises no events.
					if(this.quantity != value)
					{
						this.quantity = value;
						if(this.quantityChangedHandler != null)
						{
							this.quantityChangedHandler(this);
						}
						if(this.simpleQuantityChangedHandler != null)
						{
							this.simpleQuantityChangedHandler();
						}
					}
				}
				else
				{
					// With quantity use disabled, any assigned value is stored as 1 and no events
					// are raised.
					this.quantity = 1;
				}
			}
		}
		/// <summary>
		/// The formatted quantity.
		/// </summary>
		public string QuantityFormatted
		{
			get { return this.FormatQuantity(this.Quantity); }
		}
		
		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <param name="quantity">The quantity.</param>
		/// <returns>The formatted quantity</returns>
		public string FormatQuantity(int quantity)
		{
			return Setting.FormatQuantity(quantity);
		}
		
		/// <summary>
		/// The settings of the ai behaviour.
		/// </summary>
		public AIBehaviour Setting
		{
			// Many members go through this property without a null check, so a shortcut with no
			// behaviour throws on them.
			get { return this.aiBehaviour; }
		}
		
		/// <summary>
		/// Gets the user interface settings.
		/// </summary>
		/// <returns>The user interface settings</returns>
		public virtual UIShortcutSettings GetUISettings()
		{
			// UI settings are resolved in order: the behaviour's own UI, then its AI type's
			// behaviour UI, then the global AI behaviour UI, and finally the default shortcut UI.
			if(Setting.ownShortcutUI)
			{
				return Setting.shortcutUI;
			}
			else if(Setting.TypeData != null && Setting.TypeData.behaviourOwnShortcutUI)
			{
				return Setting.TypeData.behaviourShortcutUI;
			}
			else if(ORK.ShortcutSettings.ownAIBehaviourUI)
			{
				return ORK.ShortcutSettings.aiBehaviourUI;
			}
			return ORK.ShortcutSettings.defaultUI;
		}

		/// <summary>
		/// Starts a key schematic.
		/// </summary>
		/// <param name="callKey">The call key value.</param>
		/// <param name="machineObject">The machines object.</param>
		/// <param name="startingObject">The schematic starting object.</param>
		/// <param name="localVariables">The local variables.</param>
		/// <param name="finishedCallback">Called when the call is finished.</param>
		public void StartKeySchematic(string callKey, object machineObject, object startingObject,
			VariableHandler localVariables, Notify finishedCallback)
		{
			var ks = this.Setting.GetCustomSchematic(callKey);
			// When no custom schematic exists for the key, the callback is invoked at once, so
			// callers waiting on it still continue.
			if(ks != null)
			{
				ks.StartSchematic(machineObject, startingObject, this.GetSelectedData(), localVariables, finishedCallback);
			}
			else if(finishedCallback != null)
			{
				finishedCallback();
			}
		}

		/// <summary>
		/// Returns the selected data handler.
		/// </summary>
		/// <returns>The selected data handler</returns>
		public virtual SelectedDataHandler GetSelectedData()
		{
			return SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, this);
		}
		
		/// <summary>
		/// Determines whether this instance can buy with the specified currency and quantity.
		/// </summary>
		/// <param name="currency">The currency for comparison</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity for comparison.</param>
		/// <param name="priceModifier">The modfidied price</param>
		/// <returns></returns>
		public virtual bool CanBuy(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			// The price calls here and below pass null in the third slot and the shortcut's own
			// selected data. The actual price logic lives in the behaviour's price settings.
			return this.Setting.price.CanBuy(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}
		
		/// <summary>
		/// Gets the text for buying the instance for the specified currency and quantity.
		/// </summary>
		/// <returns>the text for buying the instance.</returns>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual string GetBuyPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetBuyPriceText(currency, combatant, null, this.GetSelectedData(),
				quantity, priceModifier);
		}

		/// <summary>
		/// Gets the HUDBaseCostWrapper list for the buy price.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void GetHUDBuyPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.GetHUDBuyPriceCost(list, currency, combatant, null, this.GetSelectedData(),
				quantity, priceModifier);
		}

		/// <summary>
		/// Gets a list of shortcuts per buy price.
		/// </summary>
		/// <returns>The list of shortcuts.</returns>
		/// <param name="currency">The buy currency.</param>
		/// <param name="combatant">The combatant.</param>
		public virtual List<IShortcut> GetBuyPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetBuyPriceShortcuts(currency, combatant, null, this.GetSelectedData());
		}

		/// <summary>
		/// Uses the buy price source objects.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void UseBuyPrice(Currency currency, Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.UseBuyPrice(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the sorting index of the buy price.
		/// </summary>
		/// <param name="combatant">The combatant</param>
		/// <param name="quantity">The quantity</param>
		/// <returns>The buy price sorting</returns>
		public virtual int GetBuyPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetBuyPriceSorting(combatant, null, this.GetSelectedData(), quantity);
		}

		/// <summary>
		/// Combines this buying price with the specified cost combined list.
		/// </summary>
		/// <param name="list">The cost combined list.</param>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void CombineBuyPrice(List<CostCombined> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.CombineBuyPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the max buying quantity for the specified currency.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="priceModifier">The modfidied price</param>
		/// <returns>The max buying quantity.</returns>
		public virtual int GetMaxBuyQuantity(Currency currency, Combatant combatant, GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetMaxBuyQuantity(currency, combatant, null, this.GetSelectedData(), priceModifier);
		}

		/// <summary>
		/// Determines whether this instance can sell for the specified currency and combatant.
		/// </summary>
		/// <param name="combatant">The acting combatant.</param>
		/// <returns>Returns <c>True</c>, if the instance is sellable, otherwise <c>False</c>.</returns>
		public virtual bool CanSell(Combatant combatant)
		{
			return this.Setting.price.CanSell(combatant, null, this.GetSelectedData());
		}

		/// <summary>
		/// Gets the text for selling the instance the specified currency and quantity.
		/// </summary>
		/// <returns>The text for selling the instance..</returns>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual string GetSellPriceText(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			return this.Setting.price.GetSellPriceText(currency, combatant, null, this.GetSelectedData(), quantity,
				priceModifier);
		}

		/// <summary>
		/// Gets the HUDBaseCostWrapper list for the sell price.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void GetHUDSellPriceCost(List<HUDBaseCostWrapper> list, Currency currency, Combatant combatant,
			int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.GetHUDSellPriceCost(list, currency, combatant, null, this.GetSelectedData(),
				quantity, priceModifier);
		}

		/// <summary>
		/// Gets a list of shortcuts per sell price.
		/// </summary>
		/// <returns>The list of shortcuts.</returns>
		/// <param name="currency">The sell currency.</param>
		/// <param name="combatant">The combatant.</param>
		public virtual List<IShortcut> GetSellPriceShortcuts(Currency currency, Combatant combatant)
		{
			return this.Setting.price.GetSellPriceShortcuts(currency, combatant, null, this.GetSelectedData());
		}

		/// <summary>
		/// Uses the sell price source objects.
		/// </summary>
		/// <param name="currency">The currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void UseSellPrice(Currency currency, Combatant combatant, int quantity,
			GetModifiedPrice priceModifier)
		{
			this.Setting.price.UseSellPrice(currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}

		/// <summary>
		/// Gets the sorting index of the sell price.
		/// </summary>
		/// <param name="combatant">The combatant</param>
		/// <param name="quantity">The quantity</param>
		/// <returns>The buy price sorting</returns>
		public virtual int GetSellPriceSorting(Combatant combatant, int quantity)
		{
			return this.Setting.price.GetSellPriceSorting(combatant, null, this.GetSelectedData(), quantity);
		}

		/// <summary>
		/// Combines this selling price with the specified cost combined list.
		/// </summary>
		/// <param name="list">The cost combined list.</param>
		/// <param name="currency">The used currency.</param>
		/// <param name="combatant">The acting combatant.</param>
		/// <param name="quantity">The quantity.</param>
		/// <param name="priceModifier">The modfidied price</param>
		public virtual void CombineSellPrice(List<CostCombined> list, Currency currency,
			Combatant combatant, int quantity, GetModifiedPrice priceModifier)
		{
			this.Setting.price.CombineSellPrice(list, currency, combatant, null, this.GetSelectedData(), quantity, priceModifier);
		}

		//variable source interface

		/// <summary>
		/// Gets a value indicating whether this instance has variables.
		/// </summary>
		/// <value><c>true</c> if this instance has variables; otherwise, <c>false</c>.</value>
		public bool HasVariables
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the variables.
		/// </summary>
		/// <value>The variables.</value>
		public VariableHandler Variables
		{
			get
			{
				return null;
			}
		}

		//combatant info content

		/// <summary>
		/// Gets the ai type settings.
		/// </summary>
		/// <value>The ai type settings.</value>
		public AIType AIType
		{
			get { return this.Setting.TypeData; }
		}

		//item type interface

		/// <summary>
		/// Gets the item type of the ai behaviour.
		/// </summary>
		/// <value>The item type.</value>
		public ItemType ItemType
		{
			get { return this.Setting.ItemType; }
		}
		
		/// <summary>
		/// Gets the secondary item types.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The item type</returns>
		public ItemType GetSecondaryItemType(int index)
		{
			return null;
		}
		
		/// <summary>
		/// Check if the shortcut has the specified item type.
		/// </summary>
		/// <returns>Returns <c>True</c>, if it has the type, false otherwise.</returns>
		/// <param name="type">The item type.</param>
		/// <param name="checkParent">Checks the type parent or not.</param>
		public bool IsItemType(ItemType type, bool checkParent)
		{
			return this.Setting.IsItemType(type, checkParent);
		}
		
		/// <summary>
		/// Adds the item types to the if specified list.
		/// </summary>
		/// <param name="addToList">The item type list</param>
		public void GetItemType(List<ItemType> addToList)
		{
			this.Setting.GetItemType(addToList);
		}

		//inventory content interface

		/// <summary>
		/// Gets the inventory add type.
		/// </summary>
		/// <value>The inventory add type.</value>
		public InventoryAddType InventoryAddType
		{
			get
			{
				// Adding always stacks automatically, with no stack limit (-1) and no occupied
				// inventory space, so IsFullStack is never true.
				return InventoryAddType.AutoStack;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the space is occupied per stack or not.
		/// </summary>
		/// <value><c>true</c> if the space is per stack; otherwise, <c>false</c>.</value>
		public bool InventorySpacePerStack
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets the occupied space for the specified quantity.
		/// </summary>
		/// <returns>The occupied space.</returns>
		/// <param name="quantity">The quantity.</param>
		public float GetOccupiedSpace(int quantity)
		{
			return 0f;
		}
		
		/// <summary>
		/// Gets the inventory adding limit per stack.
		/// </summary>
		/// <value>The stack limit, -1 for infinite.</value>
		public int StackLimit
		{
			get
			{
				return -1;
			}
		}
		
		/// <summary>
		/// Check if the current stack is full.
		/// </summary>
		/// <value><c>true</c> if is full stack; otherwise, <c>false</c>.</value>
		public bool IsFullStack
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is stealable.
		/// </summary>
		/// <value><c>true</c> if this instance is stealable; otherwise, <c>false</c>.</value>
		public bool Stealable
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is generally sellable.
		/// </summary>
		/// <value><c>true</c> if this instance is sellable; otherwise, <c>false</c>.</value>
		public bool Sellable
		{
			get { return this.Setting.price.sellable; }
		}
		
		/// <summary>
		/// Gets a value indicating whether the quantity is keeped or removed if getting 0.
		/// </summary>
		/// <value><c>true</c> if the quantity is keeped; otherwise, <c>false</c>.</value>
		public bool KeepZeroQuantity
		{
			get
			{
				// With quantity use disabled, a zero stack is never kept.
				if(Setting.useQuantity)
				{
					// The behaviour setting decides unless it is Inherit. Then the item type
					// decides unless it is also Inherit, and only after that the global inventory
					// setting is used.
					if(this.Setting.keepZeroQuantity == ToggleSettingOverride.Inherit)
					{
						if(this.ItemType != null && this.ItemType.keepZeroQuantity != ToggleSettingOverride.Inherit)
						{
							return this.ItemType.keepZeroQuantity == ToggleSettingOverride.Yes;
						}
						
						return ORK.InventorySettings.keepZeroQuantity;
					}
					
					return (this.Setting.keepZeroQuantity == ToggleSettingOverride.Yes);
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// The timestamp of this instance.
		/// </summary>
		public float Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		//used content interface

		/// <summary>
		/// Gets the possible targets.
		/// </summary>
		/// <returns>The possible targets.</returns>
		/// <param name="user">The acting combatant.</param>
		/// <param name="available">The available combatants for checking or null.</param>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			List<Combatant> list = new List<Combatant>();
			// A null list means all combatants are taken from the game's combatant list for the
			// user before filtering.
			if(available == null)
			{
				available = ORK.Game.Combatants.Get(user, true, null, Consider.No, Consider.Ignore, Consider.Ignore, null);
			}
			for(int i = 0; i < available.Count; i++)
			{
				if(this.CanUse(available[i], false, false))
				{
					list.Add(available[i]);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Check if the combatant can be targeted.
		/// </summary>
		/// <returns>Returns <c>True</c>, if it can be targeted, <c>False</c> otherwise</returns>
		/// <param name="user">The acting combatant</param>
		/// <param name="target">The target combatant</param>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return this.CanUse(target, false, false);
		}

		/// <summary>
		/// Check if the content is useable in the specified stage.
		/// </summary>
		/// <returns><c>true</c>, if the conten is useable, <c>false</c> otherwise.</returns>
		/// <param name="useIn">The use stage.</param>
		public bool IsUseable(UseableIn useIn)
		{
			return true;
		}
		
		/// <summary>
		/// Determines if the instance can be used by the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if the instance can be used; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="checkTime">If set to <c>true</c> check time.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> checks use apss and stamina and so.</param>
		public bool CanUse(Combatant combatant, bool checkTime, bool checkUseCosts)
		{
			// This reads the raw field, not Quantity. With quantity enabled, a stack at 0 or below
			// can't be used. The time and use-cost flags are not consulted.
			return (!Setting.useQuantity || this.quantity > 0) &&
				this.Setting.CanEquip(combatant);
		}

		/// <summary>
		/// Check if the instance can be dropped
		/// </summary>
		/// <returns><c>true</c> if the instance can be dropped; otherwise, <c>false</c>.</returns>
		public bool IsDropable()
		{
			return false;
		}
		
		/// <summary>
		/// Use the instance on the specified targets.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="targets">The targets.</param>
		/// <param name="useAction">If set to <c>true</c> use action.</param>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			// Only the first target receives the behaviour. Further targets are ignored, and an
			// empty list or a null first target returns false without equipping anything.
			if(targets.Count > 0 && targets[0] != null && CanUse(targets[0], false, false))
			{
				targets[0].AI.EquipAIBehaviourAccess(this.aiBehaviour, -1, true, true, true);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Calls the combatant selection because using this instance.
		/// </summary>
		/// <param name="parent">The UI parent.</param>
		/// <param name="useAction">If set to <c>true</c> use action.</param>
		public void CallCombatantSelection(ICombatantSelectionOrigin parent, bool useAction)
		{
			// If no equip target selection asset is assigned, nothing is shown and nothing is
			// used.
			if(ORK.CombatantSelections.equipTarget.StoredAsset != null)
			{
				ORK.CombatantSelections.equipTarget.StoredAsset.Settings.ShowUse(this, parent, useAction, false);
			}
		}

		//content interface

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			// This reads the behaviour directly and throws if it is null, as after a failed load.
			get { return this.aiBehaviour.ID; }
		}
		
		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.Setting.GetTypeContent();
		}

		/// <summary>
		/// Gets name of the content.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			// An empty custom name means no rename, so the behaviour's own name is shown.
			if(string.IsNullOrEmpty(this.name))
			{
				return this.Setting.GetName();
			}
			return this.name;
		}
		
		/// <summary>
		/// The renamed name of the content.
		/// </summary>
		public string RenameableName
		{
			get
			{
				return this.name;
			}
			set
			{
				// The "<name>" token is replaced with the name currently shown, meaning the
				// previous custom name or, if there is none, the behaviour name. For example, with
				// a current name "Guard" and value "<name> II", the stored name becomes "Guard
				// II". A null value throws.
				this.name = value.Replace("<name>", this.GetName());
			}
		}

		/// <summary>
		/// The renamed description of the content.
		/// </summary>
		public string RenameableDescription
		{
			get
			{
				return this.description;
			}
			set
			{
				// Like the name, "<description>" expands to the description currently shown, which
				// is the custom one if set, otherwise the behaviour's own.
				this.description = value.Replace("<description>", this.GetDescription());
			}
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.Setting.GetShortName();
		}
		
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			// An empty custom description falls back to the behaviour's description.
			if(string.IsNullOrEmpty(this.description))
			{
				return this.Setting.GetDescription();
			}
			return this.description;
		}
		
		/// <summary>
		/// GEts the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.Setting.GetIconTextCode();
		}
		
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public UnityEngine.Texture GetIconTexture()
		{
			return this.Setting.GetIconTexture();
		}
		
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual UnityEngine.Sprite GetIconSprite()
		{
			return this.Setting.GetIconSprite();
		}
		
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.Setting.GetCustomContent(contentKey);
		}

		//combatant content

		/// <summary>
		/// Returns the info text for the specified combatant if it has this content.
		/// </summary>
		/// <returns>The info text..</returns>
		/// <param name="combatant">The instance's owner.</param>
		public string GetInfo(Combatant combatant)
		{
			// The quantity text is only shown when quantity use is enabled. Otherwise the info is
			// an empty string.
			return Setting.useQuantity ? ORK.TextDisplaySettings.quantityText.GetAIBehaviourText(this) : "";
		}
		
		/// <summary>
		/// Returns the icon wrapper for dragging the content.
		/// </summary>
		/// <returns>The icon wrapper for dragging.</returns>
		/// <param name="user">The owner of the content.</param>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		/// <summary>
		/// Gets the portrait for the specified portrait type.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">The portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.Setting.GetPortrait(portraitType);
		}
		
		/// <summary>
		/// Gets the preview of a combatant if have a for this content.
		/// </summary>
		/// <returns>The preview.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="selectedPreview">The chosen preview setting.</param>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return null;
		}

		//mark new content interface

		/// <summary>
		/// Unmarks the new content.
		/// </summary>
		/// <param name="value">The unmark value.</param>
		public void UnmarkNewContent(object value)
		{

		}
		
		/// <summary>
		/// New content flag.
		/// </summary>
		public bool IsNewContent
		{
			get { return this.isNewContent; }
			set
			{
				// Only the flag is stored here. No event or data-changed notice is raised.
				if(this.isNewContent != value)
				{
					this.isNewContent = value;
				}
			}
		}
		
		/// <summary>
		/// If check if it can mark as new with the MarkNewFirstAdd setting.
		/// </summary>
		/// <returns><c>true</c> when checkable, <c>false</c> otherwise.</returns>
		public bool MarkFirstAdd()
		{
			return MarkNewContent.AIBehaviour.MarkFirstAdd(this);
		}
		/// <summary>
		/// If check if it can mark as new with the MarkNewEachAdd setting.
		/// </summary>
		/// <returns><c>true</c> when checkable, <c>false</c> otherwise.</returns>
		public bool MarkEachAdd()
		{
			return MarkNewContent.AIBehaviour.MarkEachAdd(this);
		}
		/// <summary>
		/// If check if it can mark as new with the MarkNewEachChange setting.
		/// </summary>
		/// <returns><c>true</c> when checkable, <c>false</c> otherwise.</returns>
		public bool MarkEachChange()
		{
			return MarkNewContent.AIBehaviour.MarkEachChange(this);
		}
		/// <summary>
		/// If check if it can unmark as new with the flags setting.
		/// </summary>
		/// <param name="owner">The content owner</param>
		/// <param name="value">The new content value.</param>
		/// <returns><c>true</c> when unmarked, <c>false</c> otherwise.</returns>
		public bool UnmarkView(Combatant owner, object value)
		{
			if(MarkNewContent.AIBehaviour.UnmarkView(this, value))
			{
				// Unmarking from a view passes false to MarkDataChanged, and unmarking from a
				// selection passes true. This difference is the only thing separating the two
				// methods apart from the check itself.
				owner.Inventory.AIBehaviours.MarkDataChanged(false);
				return true;
			}
			return false;
		}
		/// <summary>
		/// If check if it can unmark as new with the flags setting.
		/// </summary>
		/// <param name="owner">The content owner</param>
		/// <param name="value">The new content value.</param>
		/// <returns><c>true</c> when unmarked, <c>false</c> otherwise.</returns>
		public bool UnmarkSelection(Combatant owner, object value)
		{
			if(MarkNewContent.AIBehaviour.UnmarkSelection(this, value))
			{
				owner.Inventory.AIBehaviours.MarkDataChanged(true);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Saves the game.
		/// </summary>
		/// <returns>The game.</returns>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			// The behaviour is saved by GUID rather than by reference. Loading resolves it again
			// through ORK.AIBehaviours.
			data.Set("behaviourGUID", this.aiBehaviour.GUID);
			data.Set("guid", this.guid);
			data.Set("quantity", this.quantity);
			data.Set("isNewContent", this.isNewContent);
			data.Set("name", this.name);
			data.Set("description", this.description);
			data.Set("timestamp", this.timestamp);
			
			// The type name is saved so the deserializer can rebuild this concrete shortcut type.
			data.Set(DataSerializer.TYPE, ReflectionTypeHandler.GetGenericTypeName(this.GetType()));
			
			return data;
		}
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">The saved object.</param>
		public void LoadGame(DataObject data)
		{
			// A null data object leaves this instance unchanged.
			if(data != null)
			{
				string strGUID = "";
				data.Get("behaviourGUID", ref strGUID);
				this.aiBehaviour = ORK.AIBehaviours.Get(strGUID);
				// If the behaviour can't be resolved, the remaining fields are not read and keep
				// their prior values, while aiBehaviour is left null.
				if(this.aiBehaviour != null)
				{
					data.Get("guid", ref this.guid);
					data.Get("quantity", ref this.quantity);
					data.Get("isNewContent", ref this.isNewContent);
					data.Get("name", ref this.name);
					data.Get("description", ref this.description);
					data.Get("timestamp", ref this.timestamp);
				}
			}
		}
	}
}
