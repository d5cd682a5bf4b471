using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory settings: the defaults of inventory space, limits and adding, item drops, item
	/// collection, inventory schematics and notifications.
	/// </summary>
	public class InventorySettings : BaseData
	{
		[EditorHelp("Individual Inventory", "Each combatant has an individual inventory instead of sharing " +
			"the group's inventory.\nItems can only be given to other combatants with individual inventories.", "")]
		[EditorFoldout("Base Settings", "Base settings of inventories.", "")]
		public bool individualInventory = false;

		[EditorHelp("Default Add Type (Item)", "Select how items are added to an inventory by default.", "")]
		public InventoryAddType itemAddType = InventoryAddType.Add;

		[EditorHelp("Default Add Type (Equipment)", "Select how equipment is added to an inventory by default.", "")]
		public InventoryAddType equipmentAddType = InventoryAddType.Add;

		[EditorHelp("Keep Zero Quantity", "Items with a quantity of 0 are kept in the inventory.", "")]
		public bool keepZeroQuantity = false;

		[EditorFoldout("Inventory Space", "The default space an item takes in the inventory.", "")]
		[EditorEndFoldout]
		public InventorySpace inventorySpace = new InventorySpace();

		[EditorFoldout("Quantity Limit", "The default quantity limit of an item in the inventory.", "")]
		[EditorEndFoldout]
		public InventoryQuantityLimit quantityLimit = new InventoryQuantityLimit();

		[EditorFoldout("Stack Limit", "The default stack limit of an item in the inventory.", "")]
		[EditorEndFoldout]
		public InventoryStackLimit stackLimit = new InventoryStackLimit();

		[EditorHelp("Limit Inventory Space", "The inventory space is limited by the owners' inventory limits.", "")]
		[EditorSeparator]
		public bool limit = false;

		[EditorHelp("Only Leader", "Only the group leader's limit is used as the group inventory's limit.\n" +
			"If disabled, the limits of all members are added.", "")]
		[EditorIndent]
		[EditorCondition("limit", true)]
		public bool limitOnlyLeader = false;

		[EditorHelp("Block Adding", "Items can't be added to a full inventory.", "")]
		[EditorIndent]
		public bool blockAdd = true;

		[EditorHelp("Block Unequipping", "Equipment can't be unequipped into a full inventory.", "")]
		[EditorIndent]
		public bool limitBlockUnequip = false;

		[EditorHelp("Update By Variables", "The inventory size is updated when variables change.", "")]
		[EditorIndent]
		public bool sizeUpdateByVariables = false;

		[EditorArray("Add Full Effect", "Adds a status effect used when the inventory reaches a fill percentage.", "",
			"Remove", "Removes this status effect.", "")]
		[EditorFoldout("Full Status Effects", "Status effects applied to the owner when the inventory is filled " +
			"to a percentage of its space.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public InventoryFullStatusEffect[] fullStatusEffect = new InventoryFullStatusEffect[0];

		// drop
		[EditorHelp("Drop Offset", "The offset added to the position of a dropped item.", "")]
		[EditorFoldout("Drop Settings", "Settings for dropping items.", "")]
		public Vector3 dropOffset = Vector3.zero;

		[EditorHelp("Use Rotation", "A dropped item uses the rotation of the game object it's dropped from.", "")]
		public bool dropUseRotation = false;

		[EditorHelp("Despawn Inventory Drops", "Items dropped from an inventory despawn after a time.", "")]
		public bool dropDespawnInventory = false;

		[EditorHelp("Despawn Time (s)", "The time in seconds after which a dropped item despawns.", "")]
		[EditorCondition("dropDespawnInventory", true)]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> dropDespawnInventoryTime = new FloatValue<GameObjectSelection>(60);

		[EditorFoldout("Drop Collector", "How dropped items are shown.", "")]
		[EditorEndFoldout(2)]
		public DropCollectorSettings dropCollectorSettings = new DropCollectorSettings();

		[EditorFoldout("Item Prefab", "The default prefab settings of items.", "")]
		[EditorEndFoldout]
		public ItemPrefabSettings prefabSettings = new ItemPrefabSettings();

		[EditorFoldout("Item Collection", "Settings of collecting items.", "")]
		[EditorEndFoldout]
		public ItemCollectionSettings itemCollection = new ItemCollectionSettings();

		[EditorFoldout("Item Box Collection", "Settings of collecting items from item boxes.", "")]
		[EditorEndFoldout]
		public ItemCollectionSettings itemBoxCollection = new ItemCollectionSettings();

		[EditorFoldout("Inventory Schematics", "Schematics used when inventory content is added or removed.", "")]
		[EditorEndFoldout]
		public InventorySchematicsSettings inventorySchematics = new InventorySchematicsSettings();

		[EditorFoldout("Inventory Notifications", "Notifications shown for inventory changes.", "")]
		[EditorEndFoldout]
		public InventoryNotificationSettings notifications = new InventoryNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.InventorySettings"/> class.
		/// </summary>
		public InventorySettings()
		{

		}

		/// <summary>
		/// Checks if combatants have individual inventories.
		/// </summary>
		/// <returns><c>true</c> if each combatant has an own inventory.</returns>
		public bool IsIndividual()
		{
			return this.individualInventory;
		}

		/// <summary>
		/// Adds the drop offset to a position.
		/// </summary>
		/// <param name="position">The position.</param>
		public void AddDropOffset(ref Vector3 position)
		{
			position += this.dropOffset;
		}

		/// <summary>
		/// Gets the drop position of a game object: its position with the drop offset.
		/// </summary>
		/// <returns>The drop position.</returns>
		/// <param name="gameObject">The game object.</param>
		public Vector3 GetDropOffset(GameObject gameObject)
		{
			Vector3 position = gameObject != null ? gameObject.transform.position : Vector3.zero;
			this.AddDropOffset(ref position);
			return position;
		}
	}

	/// <summary>
	/// How dropped items are shown in the scene.
	/// </summary>
	public class DropCollectorSettings : BaseData
	{
		[EditorHelp("Prefab Type", "Select if dropped items use their prefabs.", "")]
		public DropItemPrefabType prefabType = DropItemPrefabType.Use;
	}

	/// <summary>
	/// Settings of collecting items: the start settings of created item collectors, the collecting
	/// combatant's animation and the open collection dialogue.
	/// </summary>
	public class ItemCollectionSettings : BaseData
	{
		[EditorHelp("Use Inventory Add Type", "Items are added to the inventory using their inventory add type.", "")]
		public bool useInventoryAddType = true;

		[EditorHelp("Use Default Start Settings", "Created item collectors use the default start settings.", "")]
		public bool useDefaultStartSettings = false;

		[EditorCondition("useDefaultStartSettings", true)]
		[EditorEndCondition]
		public BaseInteractionComponent.StartSettings defaultStartSettings = new BaseInteractionComponent.StartSettings(true);

		[EditorFoldout("Collection Animation", "The animation and sound of the combatant collecting the items.", "")]
		[EditorEndFoldout]
		public ItemCollectionAnimation animation = new ItemCollectionAnimation();

		private Action<bool> openDialogue;

		/// <summary>
		/// Registers the collection dialogue that is open now; Close closes it.
		/// </summary>
		/// <param name="close">Closes the dialogue, accepting or canceling the collection.</param>
		public void Opened(Action<bool> close)
		{
			this.openDialogue = close;
		}

		/// <summary>
		/// Closes the open collection dialogue, canceling it.
		/// </summary>
		public void Close()
		{
			this.Close(false);
		}

		/// <summary>
		/// Closes the open collection dialogue.
		/// </summary>
		/// <param name="accept"><c>true</c> to collect the items, <c>false</c> to cancel.</param>
		public void Close(bool accept)
		{
			if (this.openDialogue != null)
			{
				Action<bool> close = this.openDialogue;
				this.openDialogue = null;
				close(accept);
			}
		}
	}
}
