using UnityEngine;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Drop info.
    /// </summary>
    public class DropInfo : Makinom.ISaveData
    {
        /// <summary>
        /// The dropped item.
        /// </summary>
        private IShortcut shortcut = null;
        /// <summary>
        /// The drop position.
        /// </summary>
        public Vector3 position = Vector3.zero;
        /// <summary>
        /// The drop rotation.
        /// </summary>
        public Vector3 rotation = Vector3.zero;
        /// <summary>
        /// The drop despawn time.
        /// </summary>
        public float despawnTime = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DropInfo"/> class.
        /// </summary>
        public DropInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DropInfo"/> class.
        /// </summary>
        /// <param name="shortcut">Dropped item.</param>
        /// <param name="position">Drop position.</param>
        /// <param name="rotation">Drop rotation.</param>
        /// <param name="despawnTime">Drop despawn time.</param>
        public DropInfo(IShortcut shortcut, Vector3 position, Vector3 rotation, float despawnTime)
        {
            this.shortcut = shortcut;
            //position
            this.position = position;
            // The drop offset from the inventory settings is applied once, here; the loading
            // constructor takes the saved position as it stands, so saved positions already
            // include the offset.
            ORK.InventorySettings.AddDropOffset(ref this.position);
            //rotation
            this.rotation = rotation;
            //despawntime
            this.despawnTime = despawnTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DropInfo"/> class.
        /// </summary>
        /// <param name="shortcut">Dropped item.</param>
        /// <param name="gameObject">Game object.</param>
        /// <param name="despawnTime">Drop despawn time.</param>
        public DropInfo(IShortcut shortcut, GameObject gameObject, float despawnTime)
        {
            // Position and rotation come from the game object. Rotation stays zero unless the
            // inventory settings enable drop rotation.
            this.shortcut = shortcut;
            //position
            position = ORK.InventorySettings.GetDropOffset(gameObject);
            //rotation
            rotation = ORK.InventorySettings.dropUseRotation ? gameObject.transform.eulerAngles : Vector3.zero;
            //DespawnTime
            this.despawnTime = despawnTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DropInfo"/> class.
        /// </summary>
        /// <param name="data">Data.</param>
        public DropInfo(DataObject data)
        {
            LoadGame(data);
        }

        /// <summary>
        /// Gets the dropped item.
        /// </summary>
        /// <value>The item.</value>
        public IShortcut Item
        {
            get
            {
                return shortcut;
            }
        }

        /// <summary>
        /// Performs the drop.
        /// </summary>
        public GameObject Drop()
        {
            // A drop without an item creates nothing and returns null.
            if (shortcut != null)
            {
                GameObject g = null;
                //get
                GameObject dropPrefab = GetPrefab();
                //create
                if (dropPrefab != null)
                {
                    // A prefab is only used when GetPrefab finds one. The ItemCollector on the
                    // spawned object is linked back to this DropInfo so the drop can be tracked
                    // once collected.
                    g = UnityWrapper.Instantiate(dropPrefab, position, Quaternion.Euler(rotation));
                    g.name = "_ItemDrop:" + shortcut.GetName();
                    ItemCollector gic = ComponentHelper.Get<ItemCollector>(g);
                    gic.SetDropInfo(this);
                }
                //without
                if (g == null)
                {
                    // Fallback when no prefab is found: an empty object with only an
                    // ItemCollector, so the drop can still be collected.
                    g = new GameObject("_ItemDrop:" + shortcut.GetName());
                    g.transform.SetPositionAndRotation(position, Quaternion.Euler(rotation));
                    ItemCollector gic = g.AddComponent<ItemCollector>();
                    gic.SetDropInfo(this);
                }
                return g;
            }
            return null;
        }

        /// <summary>
        /// Gets the drop prefab.
        /// </summary>
        /// <returns>The prefab.</returns>
        protected virtual GameObject GetPrefab()
        {
            // Prefabs are only looked up when the collector settings ask for them; otherwise Drop
            // always builds the empty fallback object.
            if (DropItemPrefabType.Use == ORK.InventorySettings.dropCollectorSettings.prefabType)
            {
                if (shortcut is EquipShortcut)
                {
                    // The local variable hides the field; this.shortcut is the stored item.
                    // Equipment without prefab settings falls through to null.
                    EquipShortcut shortcut = (EquipShortcut)this.shortcut;
                    EquipmentPrefabSettings settings = shortcut.GetPrefabSettings();
                    if (settings != null)
                    {
                        return settings.GetPrefab(shortcut);
                    }
                }
                else if (shortcut is CurrencyShortcut)
                {
                    CurrencyShortcut shortcut = (CurrencyShortcut)this.shortcut;
                    return shortcut.Setting.Prefab.GetPrefab(shortcut);
                }
                else if (shortcut is ItemShortcut)
                {
                    ItemShortcut shortcut = (ItemShortcut)this.shortcut;
                    return shortcut.Setting.Prefab.GetPrefab(shortcut);
                }
                //ai
                else if (shortcut is AIBehaviourShortcut)
                {
                    AIBehaviourShortcut shortcut = (AIBehaviourShortcut)this.shortcut;
                    return shortcut.Setting.Prefab.GetPrefab(shortcut);
                }
                else if (shortcut is AIRulesetShortcut)
                {
                    AIRulesetShortcut shortcut = (AIRulesetShortcut)this.shortcut;
                    return shortcut.Setting.Prefab.GetPrefab(shortcut);
                }
                else if (shortcut is CraftingRecipeShortcut)
                {
                    CraftingRecipeShortcut shortcut = (CraftingRecipeShortcut)this.shortcut;
                    return shortcut.Setting.Prefab.GetPrefab(shortcut);
                }
            }
            // Shortcut types not listed above also get no prefab.
            return null;
        }

        /// <summary>
        /// Save the data of the object.
        /// </summary>
        public DataObject SaveGame()
        {
            // Only drops that hold an item produce save data; otherwise null is returned.
            if (shortcut != null)
            {
                DataObject data = new DataObject();
                data.Set("position", ArrayHelper.ToArray(position));
                data.Set("rotation", ArrayHelper.ToArray(rotation));
                data.Set("shortcut", shortcut.SaveGame());
                // A despawn time of zero or below is not written to the save.
                if (despawnTime > 0)
                {
                    data.Set("despawnTime", despawnTime);
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Loads the data to instance.
        /// </summary>
        /// <param name="data">Data.</param>
        public void LoadGame(DataObject data)
        {
            if (data != null)
            {
                float[] temp;
                data.Get("position", out temp);
                if (temp != null)
                {
                    position = ArrayHelper.GetVector3(temp);
                }
                temp = null;
                data.Get("rotation", out temp);
                if (temp != null)
                {
                    rotation = ArrayHelper.GetVector3(temp);
                }
                // Without a saved shortcut, Item stays null, and ORKSceneData.LoadGame discards
                // such drops.
                DataObject d = data.GetFile("shortcut");
                if (d != null)
                {
                    shortcut = ShortcutHelper.Load(d);
                }
                data.Get("despawnTime", ref despawnTime);
            }
        }
    }
}
