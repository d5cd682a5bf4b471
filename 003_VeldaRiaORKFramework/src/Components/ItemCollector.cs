using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// How an item collector gives its items.
	/// </summary>
	public enum ItemCollectorType
	{
		/// The items are collected at once and the collector is removed.
		Single,
		/// The items are kept in an item box the player takes them from.
		Box
	}

	/// <summary>
	/// The settings of an item collector.
	/// </summary>
	public class ItemCollectorSettings : BaseData
	{
		/// <summary>
		/// How the collector gives its items.
		/// </summary>
		[EditorHelp("Collection Type", "Select how the items are collected:\n" +
			"- Single: The items are collected at once and the collector is removed.\n" +
			"- Box: The items are kept in an item box.", "")]
		public ItemCollectorType collectionType = ItemCollectorType.Single;

		/// <summary>
		/// The box ID of an item box (item boxes with the same box ID share their content).
		/// </summary>
		[EditorHelp("Box ID", "The box ID is used to remember the content of the item box.\n" +
			"Item boxes with the same box ID share their content.", "")]
		[EditorCondition("collectionType", ItemCollectorType.Box)]
		[EditorEndCondition]
		public string boxID = "";

		/// <summary>
		/// The item box's inventory containers use the slot count of the collector.
		/// </summary>
		[EditorHelp("Use Container Slots", "The inventory containers of the item box use the slot count set here.", "")]
		[EditorCondition("collectionType", ItemCollectorType.Box)]
		public bool useContainerSlots = false;

		/// <summary>
		/// The number of inventory container slots of the item box.
		/// </summary>
		[EditorHelp("Container Slots", "The number of inventory container slots of the item box.", "")]
		[EditorCondition("useContainerSlots", true)]
		[EditorEndCondition(2)]
		[EditorLimit(0, false)]
		public int containerSlots = 0;

		/// <summary>
		/// The items of the collector.
		/// </summary>
		[EditorArray("Add Item", "Adds an item to the collector.", "",
			"Remove", "Removes this item.", "", isCopy = true, isMove = true)]
		public ItemGain<GameObjectSelection>[] item = new ItemGain<GameObjectSelection>[0];

		/// <summary>
		/// Collecting the items takes them from a faction.
		/// </summary>
		[EditorHelp("Use Faction", "Collecting the items takes them from a faction (i.e. stealing).", "")]
		[EditorSeparator]
		public bool useFaction = false;

		/// <summary>
		/// The faction the items are taken from.
		/// </summary>
		[EditorCondition("useFaction", true)]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		/// <summary>
		/// Show notifications when collecting.
		/// </summary>
		[EditorHelp("Show Notification", "Notifications are displayed when collecting the items.", "")]
		public bool showNotification = true;

		/// <summary>
		/// Show console texts when collecting.
		/// </summary>
		[EditorHelp("Show Console", "Console texts are displayed when collecting the items.", "")]
		public bool showConsole = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ItemCollectorSettings()
		{
		}
	}

	/// <summary>
	/// Collects items (e.g. dropped items, chests) when the player interacts with it,
	/// or keeps them in an item box.
	/// </summary>
	public class ItemCollector : BaseInteractionComponent
	{
		/// <summary>
		/// The settings of the collector.
		/// </summary>
		public ItemCollectorSettings settings = new ItemCollectorSettings();

		/// <summary>
		/// The ID remembering a collected single collector in the scene (-1 to not remember it).
		/// </summary>
		[EditorHelp("Scene ID", "The ID used to remember that the items were collected in this scene.\n" +
			"Set to -1 to not remember it.", "")]
		public int sceneID = -1;

		/// <summary>
		/// Use the scene GUID as the box ID.
		/// </summary>
		protected bool useSceneGUID = false;

		/// <summary>
		/// The scene GUID (box ID) of the collector.
		/// </summary>
		protected string sceneGUID = "";

		/// <summary>
		/// The items of a single collector.
		/// </summary>
		protected List<IShortcut> items;

		/// <summary>
		/// The item box of a box collector.
		/// </summary>
		protected ItemBoxData itemBox;

		/// <summary>
		/// The drop the collector belongs to (or <c>null</c>).
		/// </summary>
		protected DropInfo dropInfo;

		/// <summary>
		/// The schematic waiting for the collection to finish.
		/// </summary>
		protected Schematic waitingSchematic;

		/// <summary>
		/// Gets or sets if the scene GUID is used as the box ID.
		/// </summary>
		public virtual bool UseSceneGUID
		{
			get
			{
				return this.useSceneGUID;
			}
			set
			{
				this.useSceneGUID = value;
			}
		}

		/// <summary>
		/// Gets or sets the scene GUID (box ID) of the collector.
		/// </summary>
		public virtual string SceneGUID
		{
			get
			{
				return this.sceneGUID;
			}
			set
			{
				this.sceneGUID = value;
				this.itemBox = null;
			}
		}

		/// <summary>
		/// Gets the first item of a single collector (or <c>null</c>).
		/// </summary>
		public virtual IShortcut Item
		{
			get
			{
				this.CreateItems();
				return this.items.Count > 0 ? this.items[0] : null;
			}
		}

		/// <summary>
		/// Gets the item box of a box collector (or <c>null</c>).
		/// </summary>
		public virtual ItemBoxData ItemBox
		{
			get
			{
				if (ItemCollectorType.Box == this.settings.collectionType && this.itemBox == null)
				{
					this.itemBox = ORK.Game.Scene.GetItemBox(this.useSceneGUID ? this.sceneGUID : this.settings.boxID, true);
					bool fill = false;
					if (this.itemBox == null)
					{
						this.itemBox = new ItemBoxData();
						fill = true;
					}
					else
					{
						fill = this.itemBox.Collector == null && this.itemBox.Inventory.IsEmpty;
					}
					this.itemBox.Collector = this;
					if (fill)
					{
						Combatant player = ORK.Game.ActiveGroup.Leader;
						for (int i = 0; i < this.settings.item.Length; i++)
						{
							IShortcut shortcut = this.settings.item[i].CreateShortcutChance(player, player);
							if (shortcut != null)
							{
								this.itemBox.Inventory.AddAccess(shortcut, false, false, false);
							}
						}
					}
				}
				return this.itemBox;
			}
		}

		/// <summary>
		/// Removes an already collected single collector.
		/// </summary>
		protected virtual void Start()
		{
			if (ItemCollectorType.Single == this.settings.collectionType &&
				this.dropInfo == null && this.sceneID >= 0 &&
				ORK.Game.Scene.IsItemCollected(SceneManager.GetActiveScene().name, this.sceneID))
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}

		/// <summary>
		/// Creates the items of a single collector (once).
		/// </summary>
		protected virtual void CreateItems()
		{
			if (this.items == null)
			{
				this.items = new List<IShortcut>();
				Combatant player = ORK.Game.ActiveGroup.Leader;
				for (int i = 0; i < this.settings.item.Length; i++)
				{
					IShortcut shortcut = this.settings.item[i].CreateShortcutChance(player, player);
					if (shortcut != null)
					{
						this.items.Add(shortcut);
					}
				}
			}
		}

		/// <summary>
		/// Uses the collector for a drop: it collects the dropped item.
		/// </summary>
		/// <param name="dropInfo">The drop.</param>
		public virtual void SetDropInfo(DropInfo dropInfo)
		{
			this.dropInfo = dropInfo;
			this.settings.collectionType = ItemCollectorType.Single;
			this.items = new List<IShortcut>();
			if (dropInfo.Item != null)
			{
				this.items.Add(dropInfo.Item);
			}
		}

		/// <summary>
		/// The player interacts with the collector and collects its items.
		/// </summary>
		/// <returns><c>true</c> if the interaction started.</returns>
		public override bool Interact()
		{
			this.StartInteraction(null);
			return true;
		}

		/// <summary>
		/// Starts collecting the items by the player, the schematic continues when the collection finished.
		/// </summary>
		/// <param name="schematic">The waiting schematic (or <c>null</c>).</param>
		public virtual void StartInteraction(Schematic schematic)
		{
			this.waitingSchematic = schematic;
			Combatant player = ORK.Game.ActiveGroup.Leader;
			if (player == null)
			{
				this.CollectionFinished(false, null);
			}
			else if (ItemCollectorType.Box == this.settings.collectionType)
			{
				int count = this.ItemBox.Inventory.Count;
				this.ItemBox.TakeAll(player);
				this.CollectionFinished(this.ItemBox.Inventory.Count < count, player);
			}
			else
			{
				this.CollectionFinished(this.Collect(player), player);
			}
		}

		/// <summary>
		/// Collects the items of a single collector into a combatant's inventory.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if all items were collected.</returns>
		protected virtual bool Collect(Combatant combatant)
		{
			this.CreateItems();
			for (int i = 0; i < this.items.Count; i++)
			{
				if (!combatant.Inventory.CanCollect(this.items[i], this.items[i].Quantity))
				{
					ORK.InventorySettings.notifications.full.Show(combatant, this.items[i], this.items[i].Quantity);
					return false;
				}
			}
			for (int i = 0; i < this.items.Count; i++)
			{
				if (this.settings.useFaction && this.settings.faction.StoredAsset != null)
				{
					ShortcutHelper.TakeFromFaction(this.items[i], this.settings.faction.StoredAsset.Settings, combatant.Group.Faction);
				}
				combatant.Inventory.AddAccess(this.items[i], this.settings.showNotification, this.settings.showConsole, true);
			}
			this.items.Clear();
			return true;
		}

		/// <summary>
		/// Called when collecting finished: the collecting combatant plays the collection animation, a collected
		/// single collector is removed, a waiting schematic continues.
		/// </summary>
		/// <param name="collected">The items were collected.</param>
		/// <param name="combatant">The collecting combatant.</param>
		public virtual void CollectionFinished(bool collected, Combatant combatant)
		{
			if (collected)
			{
				(ItemCollectorType.Box == this.settings.collectionType ?
					ORK.InventorySettings.itemBoxCollection : ORK.InventorySettings.itemCollection).animation.Play(combatant);
			}
			if (collected && ItemCollectorType.Single == this.settings.collectionType)
			{
				this.SetCollected();
			}
			if (this.waitingSchematic != null)
			{
				Schematic schematic = this.waitingSchematic;
				this.waitingSchematic = null;
				schematic.Continue();
			}
		}

		/// <summary>
		/// Marks a single collector as collected (remembered in the scene) and removes it.
		/// </summary>
		public virtual void SetCollected()
		{
			if (ItemCollectorType.Single == this.settings.collectionType)
			{
				if (this.dropInfo != null)
				{
					ORK.Game.Scene.Collected(this.dropInfo);
				}
				else if (this.sceneID >= 0)
				{
					ORK.Game.Scene.ItemCollected(SceneManager.GetActiveScene().name, this.sceneID, true);
				}
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
