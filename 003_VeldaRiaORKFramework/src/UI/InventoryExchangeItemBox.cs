/*
 * Builds and drives one side of an inventory exchange menu. It picks an inventory from the screen
 * user, a scene object or a stored item box, lists that inventory's content as buttons in a UI
 * box, and reports input back to the parent menu part. One of the Init overloads must run first,
 * because it sets the parent, the inventory, the owning combatant and the shop flag that every
 * later method reads. ShowItems rebuilds the parallel lists items and itemChoice through
 * CreateItemChoices, then fills and opens the box. A button is enabled only if the parent's other
 * item box can collect its entry, and null entries in items stand for non-item buttons such as
 * transfer-all. The index current is shared by selection, acceptance, description, preview and
 * unmarking.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI.Parts;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combines editor-serialized settings (the public fields) with runtime state (the protected
	/// fields) that is filled by Init and by each list rebuild.
	/// </summary>
	public class InventoryExchangeItemBox : BaseData
	{
		/// <summary>
		/// Read only by the single-argument Init. When the parent passes an inventory to the
		/// two-argument Init, this setting and the source fields below are ignored.
		/// </summary>
		[EditorHelp("Inventory Source", "Select the source for the 1st inventory:\n" +
			"- User: The menu screen's user.\n" +
			"- Object: A defined object.\n" +
			"- Item Box: An item box (via 'Box ID').", "")]
		[EditorFoldout("Inventory Source", "Define what will be used as displayed inventory when using this menu screen." +
			"\nThis is only used if the menu screen is not opened with defined inventories, e.g. as part of a shop, item box or 'Call Menu Screen' node.")]
		public InventoryExchangeSourceType inventorySource = InventoryExchangeSourceType.User;
		/// <summary>
		/// The object source containing the inventory.
		/// </summary>
		[EditorCondition("inventorySource", InventoryExchangeSourceType.Object)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GameObjectSelection sourceObject;
		/// <summary>
		/// The ID used to retrieve the item box.
		/// </summary>
		[EditorHelp("Box ID", "Define the box ID that will be used." +
			"\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("inventorySource", InventoryExchangeSourceType.ItemBox)]
		[EditorAutoInit]
		public StringValue<GameObjectSelection> sourceBoxID;
		/// <summary>
		/// The scene object used as content information for the item box.
		/// </summary>
		[EditorHelp("Content Information", "Select a scene object that's used as content information (e.g. name) of the item box.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<SceneObjectAsset> sourceSceneObject;
		/// <summary>
		/// Display a transfer all button.
		/// </summary>
		[EditorHelp("Show Transfer All", "A transfer all button is displayed." +
			"\nUsing this button will transfer all items currently displayed by this item box into the other item box.", "")]
		[EditorFoldout("Transfer All Button", "Optionally display a button to transfer all currently displayed items.", "")]
		public bool showTransferAll = false;
		/// <summary>
		/// Display the transfer all button as first button.
		/// </summary>
		[EditorHelp("Transfer All First", "The transfer all button will be the first button of the list (after the back button)." +
			"\nIf disabled, it will be the last button (before the back button).", "")]
		[EditorCondition("showTransferAll", true)]
		public bool transferAllFirst = false;
		/// <summary>
		/// CreateItemChoices fetches this button's content on every rebuild. It puts the button at
		/// index 0 or at the end of itemChoice, depending on transferAllFirst, and puts a matching
		/// null into items.
		/// </summary>
		[EditorEndFoldout]
		[EditorEndCondition]
		/// <summary>
		/// The transfer all button.
		/// </summary>
		public ContentInputCustom transferAllButton = new ContentInputCustom("Transfer All");
		/// <summary>
		/// The UI box to display the items.
		/// </summary>
		[EditorHelp("Item Box", "Select the UI box used to display the items, currency and equipment." +
			"\nIf 'Same' box display is selected, this box will also display the item types." +
			"\n\nUI box schematics will use the user (combatant) of the menu screen as 'Starting Object'." +
			"\nThe item of an input button will be available as selected data via the selected key 'action'.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Display a title above the name.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used item/equipment UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// The title content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Source Content:\n" +
			"<sourcename> = name, <sourceshortname> = short name, <sourcedescription> = description, <sourceicon> = icon, <sourcecustomcontent=KEY> = custom content 'KEY'\n" +
			"<sourcetypename> = type name, <sourcetypeshortname> = type short name, <sourcetypedescription> = type description, <sourcetypeicon> = type icon, <sourcetypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Inventory:\n" +
			"<spaceoccupied> = occupied space, <spacetotal> = total space, <spacepercent> = space filled in percent\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Source Content:\n" +
			"<sourcename> = name, <sourceshortname> = short name, <sourcedescription> = description, <sourceicon> = icon, <sourcecustomcontent=KEY> = custom content 'KEY'\n" +
			"<sourcetypename> = type name, <sourcetypeshortname> = type short name, <sourcetypedescription> = type description, <sourcetypeicon> = type icon, <sourcetypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Inventory:\n" +
			"<spaceoccupied> = occupied space, <spacetotal> = total space, <spacepercent> = space filled in percent\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public Content message = new Content();
		/// <summary>
		/// Use the empty message content if the list is empty.
		/// </summary>
		[EditorHelp("Use Empty Message", "Display a different message if no items are displayed.", "")]
		[EditorFoldout("Empty Message Content", "The content displayed in the dialogue if no items are displayed.", "")]
		public bool useEmptyMessage = false;
		/// <summary>
		/// The empty message content.
		/// </summary>
		[EditorHelp("Empty Message Content", "The content displayed in the dialogue if no items are displayed.", "")]
		[EditorEndFoldout]
		[EditorLabel("Type Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Source Content:\n" +
			"<sourcename> = name, <sourceshortname> = short name, <sourcedescription> = description, <sourceicon> = icon, <sourcecustomcontent=KEY> = custom content 'KEY'\n" +
			"<sourcetypename> = type name, <sourcetypeshortname> = type short name, <sourcetypedescription> = type description, <sourcetypeicon> = type icon, <sourcetypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Inventory:\n" +
			"<spaceoccupied> = occupied space, <spacetotal> = total space, <spacepercent> = space filled in percent\n" +
			"User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useEmptyMessage", true)]
		[EditorEndCondition]
		public Content emptyMessage = new Content();
		/// <summary>
		/// Format used for the <spaceoccupied> and <spacetotal> content.
		/// </summary>
		[EditorHelp("Space Format", "Define the format that will be used for the space value (<spaceoccupied>, <spacetotal>) when using the space text codes." +
			"\nE.g.: 0.0 will display one decimal.", "")]
		[EditorSeparator]
		public string spaceFormat = "0";
		/// <summary>
		/// Format used for the <spacepercent> content.
		/// </summary>
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<spacepercent>) when using the space text codes." +
			"\nE.g.: 0.0 will display one decimal.", "")]
		public string percentFormat = "0.0";
		/// <summary>
		/// Start the focus in item box or type box?
		/// </summary>
		[EditorHelp("Start Focused", "The item box will be focused when opening the menu screen (if displayed)." +
			"\nIf disabled, the type box will be focused (if displayed).", "")]
		public bool startFocused = false;
		/// <summary>
		/// The setting for the portrait.
		/// </summary>
		[EditorSeparator]
		public MenuPortraitTypeSelection itemPortrait = new MenuPortraitTypeSelection();
		/// <summary>
		/// The content sorter settings.
		/// </summary>
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
		/// <summary>
		/// The inventory access settings.
		/// </summary>
		[EditorSeparator]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings();
		/// <summary>
		/// Enable or disable unsellable content for shops.
		/// </summary>
		[EditorHelp("Add Unsellable (Shop)", "Unsellable content will also be listed when exchanging with a shop." +
			"\nThe content still can't be sold to the shop and will be displayed with a disabled button." +
			"\nIf disabled, not sellable content will not be displayed.", "")]
		public bool addUnsellable = false;
		/// <summary>
		/// The back button settings.
		/// </summary>
		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();
		/// <summary>
		/// Use an additional content layout for new content.
		/// </summary>
		[EditorHelp("Mark New Items", "Use a different content layout for new items.", "")]
		[EditorSeparator]
		public bool useNewContentLayout = false;
		/// <summary>
		/// The button content layout.
		/// </summary>
		[EditorFoldout("Item Content Layout", "Define the layout of the item buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		/// <summary>
		/// The button content layout for new content.
		/// </summary>
		[EditorFoldout("New Item Content Layout", "Define the layout of the new item buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		/// <summary>
		/// The setting for drag and drop.
		/// </summary>
		[EditorFoldout("Drag and Drop", "Items and equipment can be used, dropped or equipped using dragging or double clicking.", "")]
		[EditorEndFoldout]
		public DragSettings drag = new DragSettings();
		/// <summary>
		/// The headers above the items.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();

		/// <summary>
		/// Supplies the screen, type settings, type display mode, shop state, currency and the
		/// other item box that transfers go to.
		/// </summary>
		protected InventoryExchangeMenuPart parent;
		/// <summary>
		/// Owner returned by the inventory's GetOwner. It may be null, in which case the Combatant
		/// property falls back to the screen's combatant.
		/// </summary>
		protected Combatant combatant;
		/// <summary>
		/// Stays null if Init found no source; most methods then skip their work or return null or
		/// false.
		/// </summary>
		protected IInventoryExchange inventory;
		/// <summary>
		/// True when the shown inventory is itself a ShopScreen. CreateItemChoices combines it with
		/// parent.IsShop: both true shows buy prices, while parent.IsShop alone wraps entries as
		/// sell shortcuts.
		/// </summary>
		protected bool isShop = false;
		/// <summary>
		/// Created by ShowItems when it is null or closing, and reused otherwise. It can also be
		/// replaced from outside through the Box property.
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// Index into both itemChoice and items. The setters don't clamp it; ShowItems clamps it
		/// into the button range, and the readers bound-check it.
		/// </summary>
		protected int current = 0;
		/// <summary>
		/// Buttons handed to the UI box. The list is null until the first CreateItemChoices call
		/// and kept index-aligned with items.
		/// </summary>
		protected List<UIButtonInputContent> itemChoice;
		/// <summary>
		/// Listed entries in button order, with null at the positions of the transfer-all and back
		/// buttons.
		/// </summary>
		protected List<IInventoryShortcut> items = new List<IInventoryShortcut>();

		public InventoryExchangeItemBox()
		{

		}
		/// <summary>
		/// Init this instance.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		public virtual void Init(InventoryExchangeMenuPart parent)
		{
			// The parent is stored first because every source lookup below reads
			// parent.Screen.Combatant.
			this.parent = parent;
			if(this.inventorySource == InventoryExchangeSourceType.User)
			{
				// The screen's combatant is preferred, with the active group's leader as fallback.
				// If both are null, no inventory is set and the warning at the end is logged.
				if(this.parent.Screen.Combatant != null)
				{
					this.inventory = this.parent.Screen.Combatant.Inventory;
				}
				else if(ORK.Game.ActiveGroup.Leader != null)
				{
					this.inventory = ORK.Game.ActiveGroup.Leader.Inventory;
				}
			}
			else if(InventoryExchangeSourceType.Object == this.inventorySource)
			{
				// A combatant found through the object selection wins. Only when none is found are
				// the selected objects scanned for item box collectors.
				var combatant = this.sourceObject.GetCombatant(this.parent.Screen.Combatant.Call);
				if(combatant != null)
				{
					this.inventory = combatant.Inventory;
				}
				else
				{
					// The loop doesn't stop at the first match, so with several box-type
					// collectors among the objects, the last one's inventory is used.
					var objs = this.sourceObject.GetObjects(this.parent.Screen.Combatant.Call);
					for(int i = 0; i < objs.Count; i++)
					{
						if(objs[i] != null)
						{      
							var collector = objs[i].GetComponentInChildren<ItemCollector>();
							if(collector != null && ItemCollectorType.Box == collector.settings.collectionType
								&& collector.ItemBox != null)
							{
								collector.ItemBox.CallCollectionFinished = false;
								this.inventory = collector.ItemBox.Inventory;
							}
						}
					}
				}
			}
			else if(InventoryExchangeSourceType.ItemBox == this.inventorySource)
			{
				// If the scene has no box stored under the resolved ID, a new ItemBoxData is used
				// so that an inventory can still be taken on this path.
				var b = ORK.Game.Scene.GetItemBox(this.sourceBoxID.GetValue(this.parent.Screen.Combatant.Call), true);
				if(b == null)
				{
					b = new ItemBoxData();
				}
				// The selected scene object's settings replace the box's Content. Without a
				// selected asset, the box keeps whatever content it had.
				if(this.sourceSceneObject.StoredAsset != null)
				{
					b.Content = this.sourceSceneObject.StoredAsset.Settings;
				}
				this.inventory = b.Inventory;
			}
			// The owner and the shop flag are refreshed only when an inventory was found;
			// otherwise they keep their previous values.
			if(this.inventory != null)
			{
				this.combatant = this.inventory.GetOwner();
				this.isShop = this.inventory is ShopScreen;
			}
			else
			{
				Debug.LogWarning("Warning! Opening inventory exchange without an inventory.");
			}
		}
		/// <summary>
		/// Init this instance with the specified parent and inventory.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="inventory">Inventory.</param>
		public virtual void Init(InventoryExchangeMenuPart parent, IInventoryExchange inventory)
		{
			// The inventory must be non-null here, since GetOwner is called on it without a check.
			this.parent = parent;
			this.inventory = inventory;
			this.combatant = this.inventory.GetOwner();
			this.isShop = this.inventory is ShopScreen;
		}

		/// <summary>
		/// Gets the inventory.
		/// </summary>
		/// <value>The inventory.</value>
		public virtual IInventoryExchange Inventory
		{
			get
			{
				return this.inventory;
			}
		}
		/// <summary>
		/// Gets if this is a shop.
		/// </summary>
		/// <value>True, if its a shop, otherwise false.</value>
		public virtual bool IsShop
		{
			get
			{
				return this.isShop;
			}
		}
		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <value>The combatant. If the inventory don't has an owner, the screen combatant is returned.</value>
		public virtual Combatant Combatant
		{
			get
			{
				// Falls back to the menu screen's combatant when the inventory has no owner, so
				// prices, drag data and unmark calls still have a combatant.
				return this.combatant != null ? this.combatant : this.parent.Screen.Combatant;
			}
		}

		/// <summary>
		/// Gets the item box UI box.
		/// </summary>
		/// <value>The item box UI box.</value>
		public virtual IUIBox Box
		{
			get
			{
				return this.box;
			}
			set
			{
				this.box = value;
			}
		}
		/// <summary>
		/// Gets or sets the selected index.
		/// </summary>
		/// <value>The selected index.</value>
		public virtual int SelectedIndex
		{
			get
			{
				return this.current;
			}
			set
			{
				this.current = value;
			}
		}
		/// <summary>
		/// Gets if the selected item choice is valid.
		/// </summary>
		/// <value>True, if a valid item is selected.</value>
		public virtual bool IsValidItemSelected
		{
			get
			{
				// Checks bounds against itemChoice only. Callers then index items with the same
				// value, which relies on both lists being kept the same length.
				return this.itemChoice != null && this.current >= 0 && this.current < this.itemChoice.Count;
			}
		}
		/// <summary>
		/// Gets the selected item.
		/// </summary>
		/// <value>The selected item. Will be null if no valid item is selected.</value>
		public virtual IShortcut SelectedItem
		{
			get
			{
				// Bounds-checked against items. It returns null for an invalid index and also for
				// the transfer-all and back positions, whose entries are null.
				if(this.items != null && this.current >= 0 && this.current < this.items.Count)
				{
					return this.items[this.current];
				}
				return null;
			}
		}
		/// <summary>
		/// Gets the currently listed items.
		/// </summary>
		/// <value>The item list.</value>
		public virtual List<IInventoryShortcut> Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Checks if the data has been changed.
		/// </summary>
		public virtual void CheckDataChanged()
		{
			if(this.inventory != null)
			{
				// Change detection is delegated to the access settings, which are given the
				// current inventory. Nothing happens when no inventory is set.
				this.inventoryAccess.CheckDataChanged(this.inventory);
			}
		}

		/// <summary>
		/// Shows the preview.
		/// </summary>
		public virtual void ShowPreview()
		{
			if(this.IsValidItemSelected)
			{
				// On a transfer-all or back button position the shortcut passed is null, because
				// IsValidItemSelected only checks the index range.
				ORK.Game.Previews.Preview = new PreviewSelection(this.Combatant, null, 
					this.items[this.current], this.drag.enableTooltip, this.box);
			}
			else
			{
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Gets the visible item types.
		/// </summary>
		/// <returns>The item types.</returns>
		/// <param name="currentParentType">The current tab type.</param>
		public virtual List<ItemType> GetItemTypes(ItemType currentParentType)
		{
			// Returns null when no inventory is set. Otherwise the list is built from every
			// registered type, from the inventory's own types, or from the configured type list,
			// and may then be narrowed to children of the current parent type.
			List<ItemType> types = null;
			if(this.inventory != null)
			{
				// The last argument passed to the access settings is true when this is a shop
				// exchange and unsellable content isn't listed; every query in this class computes
				// it the same way.
				if(this.parent.typeSettings.allTypes)
				{
					if(this.parent.typeSettings.showEmptyTypes)
					{
						types = new List<ItemType>();
						for(int i = 0; i < ORK.ItemTypes.Count; i++)
						{
							types.Add(ORK.ItemTypes.Get(i));
						}
					}
					else
					{
						// The current parent type is passed only when sub types are neither shown
						// in a UI box nor merged. In those two modes all types are fetched and
						// filtered by parent below.
						if(MenuTypeDisplay.UIBox != this.parent.typeDisplay && !this.parent.typeSettings.mergeSubTypes)
						{
							types = this.inventoryAccess.GetItemTypes(this.inventory, currentParentType, 
								this.parent.IsShop && !this.addUnsellable);
						}
						else
						{
							types = this.inventoryAccess.GetItemTypes(this.inventory, 
								this.parent.IsShop && !this.addUnsellable);
						}
					}
				}
				else
				{
					types = new List<ItemType>();
					for(int i = 0; i < this.parent.typeSettings.availableType.Length; i++)
					{
						// A configured entry is kept if its asset is set and either empty types
						// are shown or the inventory holds that type. The sub-type flag is true in
						// UI box display or when sub types are merged.
						if(this.parent.typeSettings.availableType[i].StoredAsset != null
							&& (this.parent.typeSettings.showEmptyTypes
								|| this.inventoryAccess.HasItemType(this.inventory, 
									MenuTypeDisplay.UIBox == this.parent.typeDisplay 
									|| this.parent.typeSettings.mergeSubTypes, 
									this.parent.typeSettings.availableType[i].StoredAsset.Settings,
									this.parent.IsShop && !this.addUnsellable, false)))
						{
							types.Add(this.parent.typeSettings.availableType[i].StoredAsset.Settings);
						}
					}
				}
				// Keeps only types whose ParentType is the current parent type. The parent type
				// itself also stays if the inventory holds it with the sub-type flag off. Example:
				// with parent Weapons and the list [Weapons, Swords, Potions], Swords (whose
				// parent is Weapons) stays, Potions is removed, and Weapons stays only if the
				// inventory holds Weapons entries directly.
				if(MenuTypeDisplay.UIBox == this.parent.typeDisplay || this.parent.typeSettings.mergeSubTypes)
				{
					for(int i = 0; i < types.Count; i++)
					{
						if(types[i] != currentParentType
							|| !this.inventoryAccess.HasItemType(this.inventory, false, currentParentType, 
								this.parent.IsShop && !this.addUnsellable, false))
						{
							if(types[i].ParentType != currentParentType)
							{
								// Decrementing i after RemoveAt makes the next iteration look at
								// the element that moved into the freed slot.
								types.RemoveAt(i--);
							}
						}
					}
				}
			}
			return types;
		}
		/// <summary>
		/// Determines if the inventory has an item type in the passed list.
		/// </summary>
		/// <returns>True, if the item type exists, otherwise false.</returns>
		/// <param name="itemTypes">The list of item types.</param>
		public virtual bool HasNewItemTypes(List<ItemType> itemTypes)
		{
			// The sub-type flag is always passed as true here, unlike HasItemType, which passes
			// the display-dependent flag.
			return this.inventory != null && this.inventoryAccess.HasNewItemTypes(this.inventory, true, itemTypes, this.parent.IsShop && !this.addUnsellable);
		}
		/// <summary>
		/// Determines if the inventory has an item type.
		/// </summary>
		/// <returns>True, if the item type exists, otherwise false.</returns>
		/// <param name="itemType">The item type.</param>
		/// <param name="checkNewContent">If set to <c>true</c> also checks for new content in sub types.</param>
		public virtual bool HasItemType(ItemType itemType, bool checkNewContent)
		{
			// The sub-type flag is true when types are shown in a UI box or sub types are merged,
			// matching the flag used in GetItemTypes.
			return this.inventory != null && this.inventoryAccess.HasItemType(this.inventory, MenuTypeDisplay.UIBox == this.parent.typeDisplay
				|| this.parent.typeSettings.mergeSubTypes, itemType, this.parent.IsShop && !this.addUnsellable, checkNewContent);
		}

		/// <summary>
		/// Creates the content for each item.
		/// </summary>
		protected virtual void CreateItemChoices()
		{
			// The items list is cleared and reused, while itemChoice is always a new list. The
			// shop branch below may replace items with a new list as well.
			this.items.Clear();
			this.itemChoice = new List<UIButtonInputContent>();
			if(this.inventory != null)
			{
				if(MenuTypeDisplay.Tabs == this.parent.typeDisplay)
				{
					// create type choices, in case no types exist
					// otherwise this would not be called
					this.parent.CreateTypeChoices();
				}
				// The merged display, or the all-type selected in the UI box, tabs or none
				// displays, lists everything. The configured type list is skipped when it is null;
				// otherwise only the current type is listed.
				if(MenuTypeDisplay.Merged == this.parent.typeDisplay || (this.parent.typeSettings.IsAllType(this.parent.typeSettings.CurrentType)
					&& (MenuTypeDisplay.UIBox == this.parent.typeDisplay || MenuTypeDisplay.Tabs == this.parent.typeDisplay || this.parent.typeDisplay == MenuTypeDisplay.None)))
				{
					if(this.parent.typeSettings.allTypes)
					{
						// GetAll appends into items by reference, so the loop below collects the
						// content of several types into one list.
						this.inventoryAccess.GetAll(this.inventory, this.parent.typeSettings.CurrentParentType,
							this.parent.typeSettings.mergeSubTypes, ref this.items);
					}
					else if(this.parent.typeSettings.Types != null)
					{
						for(int i = 0; i < this.parent.typeSettings.Types.Count; i++)
						{
							// Null entries and the all-type pseudo entry are skipped, so only real
							// types are queried.
							if(this.parent.typeSettings.Types[i] != null
								&& !this.parent.typeSettings.IsAllType(this.parent.typeSettings.Types[i]))
							{
								this.inventoryAccess.GetAll(this.inventory, this.parent.typeSettings.Types[i],
									this.parent.typeSettings.mergeSubTypes, ref this.items);
							}
						}
					}
				}
				else
				{
					if(this.parent.typeSettings.CurrentType != null)
					{
						this.inventoryAccess.GetAll(this.inventory, this.parent.typeSettings.CurrentType,
							this.parent.typeSettings.mergeSubTypes, ref this.items);
					}
				}
				// This is the non-shop side of a shop exchange. Each entry is wrapped as a
				// ShopWrapperShortcut bound to the shop, and unsellable entries are dropped unless
				// addUnsellable is set.
				if(this.parent.IsShop && !this.isShop)
				{
					ShopScreen shop = this.parent.GetShop();
					if(shop != null)
					{
						List<IInventoryShortcut> otherItems = this.items;
						this.items = new List<IInventoryShortcut>();
						for(int i = 0; i < otherItems.Count; i++)
						{
							if(this.addUnsellable || otherItems[i].Sellable)
							{
								ShopWrapperShortcut shortcut = new ShopWrapperShortcut(otherItems[i], null);
								shortcut.SetShop(shop);
								this.items.Add(shortcut);
							}
						}
						// The group's sellable content is then appended, chosen by the same type
						// rules as above and bound to the same shop. The group comes from the
						// Combatant property, so it may be the screen combatant's group.
						List<ShopWrapperShortcut> shortcutTypes = new List<ShopWrapperShortcut>();
						if(MenuTypeDisplay.Merged == this.parent.typeDisplay
							|| (this.parent.typeSettings.IsAllType(this.parent.typeSettings.CurrentType)
							&& (MenuTypeDisplay.UIBox == this.parent.typeDisplay || MenuTypeDisplay.Tabs == this.parent.typeDisplay
							|| this.parent.typeDisplay == MenuTypeDisplay.None)))
						{
							if(this.parent.typeSettings.allTypes)
							{
								this.Combatant.Group.GetSellable(ref shortcutTypes, this.parent.typeSettings.CurrentParentType, 
									this.parent.typeSettings.mergeSubTypes);
							}
							else if(this.parent.typeSettings.Types != null)
							{
								this.Combatant.Group.GetSellable(ref shortcutTypes, this.parent.typeSettings.Types, 
									this.parent.typeSettings.mergeSubTypes);
							}
						}
						else
						{
							if(this.parent.typeSettings.CurrentType != null)
							{
								this.Combatant.Group.GetSellable(ref shortcutTypes, this.parent.typeSettings.CurrentType,
									this.parent.typeSettings.mergeSubTypes);
							}
						}
						for(int i = 0; i < shortcutTypes.Count; i++)
						{
							shortcutTypes[i].SetShop(shop);
							this.items.Add(shortcutTypes[i]);
						}
					}
				}
				// Sorting happens before the buttons are built, so the buttons follow the sorted
				// order and stay aligned with items.
				if(this.items.Count > 0)
				{
					this.parent.Screen.Sort<IInventoryShortcut>(this.contentSorter, ref this.items);
					// The opposite side of the exchange. Its inventory's CanCollect decides
					// whether an entry here can be moved over, and thus whether its button is
					// active.
					var nextItemBox = this.parent.itemBox == this ? this.parent.itemBox2 : this.parent.itemBox;
					for(int i = 0; i < this.items.Count; i++)
					{
						if(this.items[i] != null)
						{
							// Hidden items are removed after sorting. The decrement keeps the loop
							// from skipping the element that moves into index i.
							if(this.items[i] is ItemShortcut && ((ItemShortcut)this.items[i]).Setting.hidden)
							{
								this.items.RemoveAt(i--);
								continue;
							}
							DragShortcutWrapper drag = this.items[i].GetDrag(this.Combatant);
							// The cast runs only when useNewContentLayout is set, because &&
							// short-circuits. In that mode every listed entry must implement
							// IMarkNewContent.
							var layout = this.useNewContentLayout 
								&& ((IMarkNewContent)this.items[i]).IsNewContent 
									? this.newContentLayout : this.contentLayout;
							UIButtonInputContent content = null;
							if(this.parent.IsShop)
							{
								var shopShortcut = this.items[i] as ShopWrapperShortcut;
								// Shop stock side. The buy price text covers the whole stack when
								// buying all and the quantity isn't -1, and one unit otherwise:
								// quantity 5 with buy-all prices 5, while quantity -1 prices 1.
								// The button is active only if one unit is affordable and the
								// entry is an ability, combatant or quest, or the other box can
								// collect it.
								if(isShop)
								{
									if(shopShortcut != null)
									{
										content = layout.GetContent(shopShortcut, this.Combatant, drag,
											shopShortcut.GetBuyPriceText(this.parent.Currency, this.Combatant,
											this.parent.IsBuyAll && shopShortcut.Quantity != -1 ? shopShortcut.Quantity : 1, null));
										content.IsActive = shopShortcut.CanBuy(this.parent.Currency, this.Combatant, 1, null)
											&& (shopShortcut.IsAbility || shopShortcut.IsCombatant || shopShortcut.IsQuest
												|| nextItemBox.Inventory.CanCollect(this.items[i], 1));
									}
									else
									{
										content = layout.GetContent(this.items[i], this.Combatant, drag);
									}
								}
								else
								{
									// Selling side. This relies on the wrapping above, so
									// shopShortcut is a ShopWrapperShortcut. Unsellable entries,
									// listed only through addUnsellable, and entries the shop side
									// can't collect are disabled; otherwise CanSell decides.
									content = layout.GetContent(shopShortcut, this.Combatant, drag,
										shopShortcut.GetSellPriceText(this.parent.Currency, this.Combatant,
										this.parent.IsSellAll && shopShortcut.Quantity != -1 ? shopShortcut.Quantity : 1, null));
									if((this.addUnsellable && !shopShortcut.Sellable)
										|| !nextItemBox.Inventory.CanCollect(this.items[i], 1))
									{
										content.IsActive = false;
									}
									else
									{
										content.IsActive = shopShortcut.CanSell(this.Combatant);
									}
								}
							}
							else
							{
								// Plain exchange. An entry is active when the other box's
								// inventory can collect one unit of it.
								content = layout.GetContent(this.items[i], this.Combatant, drag);
								content.IsActive = nextItemBox.Inventory.CanCollect(this.items[i], 1);
							}
							this.itemPortrait.SetButtonPortrait(content, this.items[i], this.parent.Screen.Combatant);
							this.drag.Use(content, drag);
							// The shortcut becomes the button's schematic context, which lets
							// schematics on the button read the listed entry.
							content.SchematicContext = this.items[i];
							this.itemChoice.Add(content);
						}
					}
				}
				// The transfer-all button is active only when entries remain after the hidden ones
				// were removed. A null is inserted into items at the same index so that both lists
				// stay aligned.
				if(this.showTransferAll)
				{
					var button = this.transferAllButton.GetContent();
					button.IsActive = this.items.Count > 0;
					if(this.transferAllFirst)
					{
						this.itemChoice.Insert(0, button);
						this.items.Insert(0, null);
					}
					else
					{
						this.itemChoice.Add(button);
						this.items.Add(null);
					}
				}
				// Both lists are given to the back button settings so that it can add its button
				// in matching positions.
				this.backButton.AddButton(this.itemChoice, this.items);
			}
		}

		/// <summary>
		/// Shows the items.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open focused.</param>
		public virtual void ShowItems(bool openFocused)
		{
			// The lists are rebuilt on every call, so changes from a transfer show up the next
			// time this runs.
			this.CreateItemChoices();
			// An open box is reused and only has its content replaced. A new box is created, wired
			// to the parent and set up for pause and focus only when none exists or the old one is
			// closing.
			if(this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if(this.box != null)
				{
					this.box.Control = this.parent;
					this.box.InPause = this.parent.Screen.pauseGame;
					this.box.FocusOnOpen = openFocused;
				}
			}
			if(this.box != null)
			{
				if(this.itemChoice == null)
				{
					this.current = 0;
				}
				else
				{
					// Clamps the selection into the button range, for example current 7 with 4
					// buttons becomes 3. This keeps the selection valid after the list has shrunk.
					ValueHelper.Limit(ref this.current, 0, this.itemChoice.Count - 1);
				}
				// The value for <spacepercent>. It is 0 without an inventory; otherwise it is
				// GetPercent of the used space over the total space, multiplied by 100.
				float per = this.inventory != null ? 
					ValueHelper.GetPercent(this.inventory.Space, 0f, this.inventory.TotalSpace) * 100f : 0f;
				IContent sourceContent = this.inventory != null ? this.inventory.GetContent() : null;
				UIContent title = null;
				if(this.useTitle)
				{
					// The title and message go through the screen's user content first, then
					// through UpdateContent for type, source and space codes.
					title = this.parent.Screen.GetUserContent(this.title.GetContent());
					this.UpdateContent(title, sourceContent, per);
				}
				// The empty message is used when no actual items are listed; the null placeholders
				// of the transfer-all and back buttons are not counted.
				var message = this.useEmptyMessage && !this.items.Exists(x => x != null)
					? this.parent.Screen.GetUserContent(this.emptyMessage.GetContent())
					: this.parent.Screen.GetUserContent(this.message.GetContent());
				this.UpdateContent(message, sourceContent, per);
				// Schematics in the box get the screen's combatant as context, not the inventory
				// owner.
				this.box.SchematicContext = this.parent.Screen.Combatant;
				this.box.SetContent(title, message);
				this.box.SetHeaderContent(this.headers.GetContent());
				this.itemPortrait.SetBoxPortrait(this.box, this.parent.Screen.Combatant);
				this.box.SetInputs(this.itemChoice);
				this.box.SelectInput(this.current, false);
				// Only the item box flagged by tabsBox1 or tabsBox2 gets the tab buttons, and the
				// current type index is selected on them.
				if(MenuTypeDisplay.Tabs == this.parent.typeDisplay)
				{
					if((this.parent.tabsBox1 && this.parent.itemBox == this)
						|| (this.parent.tabsBox2 && this.parent.itemBox2 == this))
					{
						this.box.SetTabButtons(this.parent.TypeChoice);
						this.box.SelectTab(this.parent.typeSettings.CurrentIndex, false);
					}
				}
				this.box.Open();
				// New-content marks are cleared only if the box is focused after opening.
				// Otherwise they stay until the box gets focus.
				if(this.box.IsFocused)
				{
					this.UnmarkView();
				}
				// Reports the clamped selection to the parent after opening, so that the parent
				// can react to the current selection.
				this.parent.InputSelected(this.box, this.current);
			}
		}
		/// <summary>
		/// Updates the content.
		/// </summary>
		/// <param name="content">The <see cref="Content"/>.</param>
		/// <param name="sourceContent">The source <see cref="IContent"/>.</param>
		/// <param name="percent">The space percent.</param>
		protected virtual void UpdateContent(UIContent content, IContent sourceContent, float percent)
		{
			// Type codes are replaced first, then source codes, then space codes. The space codes
			// are skipped without an inventory, while the percent code is always replaced (with 0
			// in that case).
			this.parent.typeSettings.ReplaceTypeContent(MenuTypeDisplay.Merged == this.parent.typeDisplay,
				null, content);
			content.ReplaceContent(sourceContent, "<sourcename>", "<sourceshortname>",
				"<sourcedescription>", "<sourceicon>", "<sourcecustomcontent=",
				"<sourcetypename>", "<sourcetypeshortname>", "<sourcetypedescription>",
				"<sourcetypeicon>", "<sourcetypecustomcontent=");
			if(this.inventory != null)
			{
				// Uses spaceFormat, so with the default "0" a space of 12.6 is shown as "13".
				content.Replace("<spaceoccupied>", this.inventory.Space.ToString(this.spaceFormat));
				content.Replace("<spacetotal>", this.inventory.TotalSpace.ToString(this.spaceFormat));
			}
			// Uses percentFormat, so with the default "0.0" a percent of 25 is shown as "25.0".
			content.Replace("<spacepercent>", percent.ToString(this.percentFormat));
		}

		/// <summary>
		/// Shows the description.
		/// </summary>
		public virtual void ShowDescription()
		{
			if(this.IsValidItemSelected)
			{
				// Passes the button together with its listed entry and this box. The else branch
				// clears the description by passing only nulls.
				this.parent.Screen.ShowDescription(this.itemChoice[this.current], this.items[this.current], this.box);
			}
			else
			{
				this.parent.Screen.ShowDescription(null, null, null);
			}
		}

		/// <summary>
		/// Check if this input has been accepted. Called by the parent.
		/// </summary>
		/// <returns><c>true</c>, if valid, <c>false</c> otherwise.</returns>
		/// <param name="index">The index of the selected input.</param>
		public virtual bool InputAccepted(int index)
		{
			// An out-of-range index returns false and leaves current unchanged.
			if(this.itemChoice != null && index >= 0 && index < this.itemChoice.Count)
			{
				this.current = index;
				// A null entry is either the transfer-all button or another non-item button, such
				// as the back button. Both are handled here, and the method returns false for
				// both, so only a real item returns true for the parent to process.
				if(this.items[this.current] == null)
				{
					// Finds the transfer-all index from where the button and the back button sit.
					// When it comes first, it is at index 1 if the back button is first and at
					// index 0 otherwise. When it comes last, it is at Count-2 if the back button
					// is last and at Count-1 otherwise. Example: 3 items, transfer-all last and
					// back last give 5 entries, so transfer-all is at index 3.
					if(this.showTransferAll
						// transfer all
						&& ((this.transferAllFirst && ((this.backButton.First && this.current == 1)
							|| (!this.backButton.First && this.current == 0)))
						|| (!this.transferAllFirst && ((this.backButton.Last && this.current == this.items.Count - 2)
							|| (!this.backButton.Last && this.current == this.items.Count - 1)))))
					{
						// The parent gets a copy of the list, null placeholders included. The copy
						// is unaffected if this box's list is rebuilt during the transfer.
						this.parent.TransferAll(this, new List<IInventoryShortcut>(this.items));
					}
					else
					{
						// Any other null entry cancels this box through the parent.
						this.parent.Cancel(this.box);
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Called when an input has been selected. Called by the parent.
		/// </summary>
		/// <param name="index">The index of the selected input.</param>
		public virtual void InputSelected(int index)
		{
			// The index is stored even when the box isn't focused. The description, unmarking and
			// preview run only while this box has focus, so an unfocused box doesn't overwrite
			// them.
			this.current = index;
			if(this.box.IsFocused)
			{
				this.ShowDescription();
				this.UnmarkSelection();
				this.ShowPreview();
			}
		}

		/// <summary>
		/// Unmarks the view. Called by the UI box, if the box gets focused.
		/// </summary>
		public virtual void UnmarkView()
		{
			// Clears the view marks of every listed entry for the current combatant, skipping null
			// button placeholders. Nothing happens without a combatant.
			if(this.Combatant != null)
			{
				for(int i = 0; i < this.items.Count; i++)
				{
					if(this.items[i] != null)
					{
						this.items[i].UnmarkView(this.Combatant, null);
					}
				}
			}
		}
		/// <summary>
		/// Unmarks the selection. Called by the UI box, if the selection has been changed.
		/// </summary>
		public virtual void UnmarkSelection()
		{
			// Clears only the selected entry's mark. The checks skip an out-of-range index and the
			// null entries of non-item buttons.
			if(this.Combatant != null && this.items != null
				&& this.current >= 0 && this.current < this.items.Count
				&& this.items[this.current] != null)
			{
				this.items[this.current].UnmarkSelection(this.Combatant, null);
			}
		}
	}
}
