/*
 * Keeps per-scene state that outlives a visit: dropped items, collected item IDs, finished battle
 * IDs and saved spawner data, each with its own auto-remove countdown. The countdowns are armed by
 * SetAutoRemove and ticked by SceneLoaded. A counter of -1 means that category is never cleared
 * automatically. SaveGame and SaveCombatants write two parts of the save data, and the DataObject
 * constructor reads both back through LoadGame. Which categories are saved or loaded depends on
 * the matching option in ORK.SaveGameSettings, read at call time. GetSpawnerData hands each
 * spawner's data out only once.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Data class for scene settings.
    /// </summary>
    public class SceneData : ISaveData
    {
        /// <summary>
        /// Items dropped in the scene; DropAll uses these entries to drop them again.
        /// </summary>
        protected List<DropInfo> drops = new List<DropInfo>();
        /// <summary>
        /// Countdown of SceneLoaded calls that clear drops when it reaches zero; -1 means drops are
        /// never cleared automatically.
        /// </summary>
        protected int dropRemoveAfter = -1;

        protected List<int> collectedItems = new List<int>();
        protected int itemRemoveAfter = -1;

        /// <summary>
        /// Scene IDs of finished battles; AddRange on load can add duplicates, but Contains checks
        /// still work.
        /// </summary>
        protected List<int> battlesFinished = new List<int>();
        protected int battleRemoveAfter = -1;

        /// <summary>
        /// Spawner ID to stored data; GetSpawnerData removes an entry when it returns it.
        /// </summary>
        protected Dictionary<string, DataObject> spawnerData = new Dictionary<string, DataObject>();
        protected int combatantRemoveAfter = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SceneData()
        {
            // A new scene entry starts with the countdowns from the current save settings.
            this.SetAutoRemove();
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Load data.</param>
        public SceneData(DataObject data)
        {
            // Loading does not call SetAutoRemove, so each countdown is either the saved value or
            // -1 if it was not saved.
            this.LoadGame(data);
        }
        /// <summary>
        /// Clears data.
        /// </summary>
        /// <param name="drops">Clears drops.</param>
        /// <param name="collects">Clears item collects.</param>
        /// <param name="battles">Clears battles.</param>
        /// <param name="spawner">Clears spawner data.</param>
        public virtual void Clear(bool drops,
            bool collects, bool battles, bool spawner)
        {
            if (drops)
            {
                this.drops.Clear();
                // Resetting to -1 turns off auto remove for this category until SetAutoRemove runs
                // again.
                this.dropRemoveAfter = -1;
            }
            if (collects)
            {
                this.collectedItems.Clear();
                this.itemRemoveAfter = -1;
            }
            if (battles)
            {
                this.battlesFinished.Clear();
                this.battleRemoveAfter = -1;
            }
            if (spawner)
            {
                this.spawnerData.Clear();
                this.combatantRemoveAfter = -1;
            }
        }
        /// <summary>
        /// Sets the auto remove.
        /// </summary>
        public virtual void SetAutoRemove()
        {
            // The +1 adds a step because SceneLoaded decrements before it checks: a setting of 2
            // gives 3, and the list is cleared on the third non-scene call (3→2→1→0). A counter
            // whose setting is off keeps its current value.
            if (ORK.SaveGameSettings.dropAutoRemove == true)
            {
                this.dropRemoveAfter = ORK.SaveGameSettings.dropAutoRemoveAfter + 1;
            }
            if (ORK.SaveGameSettings.itemAutoRemove == true)
            {
                this.itemRemoveAfter = ORK.SaveGameSettings.itemAutoRemoveAfter + 1;
            }
            if (ORK.SaveGameSettings.battleAutoRemove == true)
            {
                this.battleRemoveAfter = ORK.SaveGameSettings.battleAutoRemoveAfter + 1;
            }
            if (ORK.SaveGameSettings.combatantAutoRemove == true)
            {
                this.combatantRemoveAfter = ORK.SaveGameSettings.combatantAutoRemoveAfter + 1;
            }
        }
        /// <summary>
        /// Called when a scene is loaded.
        /// </summary>
        /// <param name="isScene">Is a normal scene.</param>
        /// <param name="blockAutoRemove">When true, auto remove will blocked.</param>
        public virtual void SceneLoaded(bool isScene, bool blockAutoRemove)
        {
            // With isScene true, the counters are reset instead of ticked, so the countdown
            // restarts each time this branch runs.
            if (isScene == true)
            {
                // Stored drops are dropped again whenever drop saving is enabled in any form, not
                // only for SaveOption.All.
                if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
                {
                    this.DropAll();
                }
                
                this.SetAutoRemove();
            }
            else
            {
                if (blockAutoRemove == false)
                {
                    // Only positive counters tick. This skips -1, which is disabled, and 0, which
                    // already fired, so a list is cleared once until it is rearmed.
                    if (this.dropRemoveAfter > 0)
                    {
                        --this.dropRemoveAfter;
                        if (this.dropRemoveAfter <= 0)
                        {
                            this.drops.Clear();
                        }
                    }
                    if (this.itemRemoveAfter > 0)
                    {
                        --this.itemRemoveAfter;
                        if (this.itemRemoveAfter <= 0)
                        {
                            this.collectedItems.Clear();
                        }
                    }
                    if (this.battleRemoveAfter > 0)
                    {
                        --this.battleRemoveAfter;
                        if (this.battleRemoveAfter <= 0)
                        {
                            this.battlesFinished.Clear();
                        }
                    }
                    if (this.combatantRemoveAfter > 0)
                    {
                        --this.combatantRemoveAfter;
                        if (this.combatantRemoveAfter <= 0)
                        {
                            this.spawnerData.Clear();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Drops all items.
        /// </summary>
        public virtual void DropAll()
        {
            for (int i = 0; i < this.drops.Count; ++i)
            {
                // Calls Drop on each stored DropInfo in list order; the list itself is left
                // unchanged.
                this.drops[i].Drop();
            }
        }
        /// <summary>
        /// Adds a droped item.
        /// </summary>
        /// <param name="info">Drop info.</param>
        public virtual void AddDrop(DropInfo info)
        {
            // Do not add twice.
            if (this.drops.Contains(info) == false)
            {
                this.drops.Add(info);
            }
        }
        /// <summary>
        /// Removes the drop.
        /// </summary>
        /// <param name="info">Drop info.</param>
        public virtual void RemoveDrop(DropInfo info)
        {
            // Removes only the first equal entry. AddDrop never stores duplicates, so that is
            // enough.
            this.drops.Remove(info);
        }
        /// <summary>
        /// Collected an item.
        /// </summary>
        /// <param name="sceneID">Scene ID.</param>
        /// <param name="collected">Is collected.</param>
        public virtual void ItemCollected(int sceneID, bool collected)
        {
            // true adds the ID once and false removes it, so repeated calls with the same value
            // have no further effect.
            if (collected == true)
            {
                if (this.collectedItems.Contains(sceneID) == false)
                {
                    this.collectedItems.Add(sceneID);
                }
            }
            else if (this.collectedItems.Contains(sceneID) == true)
            {
                this.collectedItems.Remove(sceneID);
            }
        }
        /// <summary>
        /// Determines weather the item is collected.
        /// </summary>
        /// <returns><c>true</c> if is collected; otherwise, <c>false</c>.</returns>
        /// <param name="sceneID">Scene ID.</param>
        public virtual bool IsItemCollected(int sceneID)
        {
            return this.collectedItems.Contains(sceneID);
        }
        /// <summary>
        /// Battle is finished.
        /// </summary>
        /// <param name="sceneID">Battle scene ID.</param>
        /// <param name="finished">Is finished.</param>
        public virtual void BattleFinished(int sceneID, bool finished)
        {
            // Same add-once and remove rules as ItemCollected, applied to battle scene IDs.
            if (finished == true)
            {
                if (this.battlesFinished.Contains(sceneID) == false)
                {
                    this.battlesFinished.Add(sceneID);
                }
            }
            else if (this.battlesFinished.Contains(sceneID) == true)

            {
                this.battlesFinished.Remove(sceneID);
            }
        }
        /// <summary>
        /// Determines weather the battle is finished.
        /// </summary>
        /// <returns><c>true</c> if finished; otherwise, <c>false</c>.</returns>
        /// <param name="sceneID">Scene ID.</param>
        public virtual bool IsBattleFinished(int sceneID)
        {
            return this.battlesFinished.Contains(sceneID);
        }
        /// <summary>
        /// Sets spawner data.
        /// </summary>
        public virtual void SetSpawnerData(string spawnerID, DataObject data)
        {
            // Replaces earlier data for the same spawner instead of throwing, as Dictionary.Add
            // would.
            if (this.spawnerData.ContainsKey(spawnerID) == true)
            {
                this.spawnerData[spawnerID] = data;
            }
            else
            {
                this.spawnerData.Add(spawnerID, data);
            }
        }
        /// <summary>
        /// Gets spawner data.
        /// </summary>
        /// <returns>The combatant datas.</returns>
        public virtual DataObject GetSpawnerData(string spawnerID)
        {
            // Reading removes the entry, so a second call with the same ID returns null until
            // SetSpawnerData stores it again.
            if (this.spawnerData.ContainsKey(spawnerID) == true)
            {
                DataObject data = this.spawnerData[spawnerID];
                this.spawnerData.Remove(spawnerID);
                return data;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Data to save.
        /// </summary>
        public virtual DataObject SaveGame()
        {
            // Spawner data is not written here; SaveCombatants adds it to a DataObject, and
            // LoadGame reads it from the same object under "spawnerData".
            DataObject data = new DataObject();

            // save droped items
            if (ORK.SaveGameSettings.dropSaveOption == SaveOption.All)
            {
                DataObject[] dataDrops = new DataObject[this.drops.Count];
                for (int i = 0; i < dataDrops.Length; ++i)
                {
                    dataDrops[i] = this.drops[i].SaveGame();
                }
                data.Set("drops", dataDrops);
                data.Set("dropRemoveAfter", this.dropRemoveAfter);
            }

            // save collected items
            if (ORK.SaveGameSettings.itemSaveOption == SaveOption.All)
            {
                data.Set("collectedItems", this.collectedItems.ToArray());
                data.Set("itemRemoveAfter", this.itemRemoveAfter);
            }

            // save finished battles
            if (ORK.SaveGameSettings.battlesSaveOption == SaveOption.All)
            {
                data.Set("battlesFinished", this.battlesFinished.ToArray());
                data.Set("battleRemoveAfter", this.battleRemoveAfter);
            }
            
            return data;
        }
        /// <summary>
        /// Called to load.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void LoadGame(DataObject data)
        {
            // Loaded values are appended to the current lists, which are empty when LoadGame is
            // called from the constructor.
            if (data != null)
            {
                // load droped items
                if (ORK.SaveGameSettings.dropSaveOption == SaveOption.All)
                {
                    DataObject[] dataDrops = data.GetFileArray("drops");
                    if (dataDrops != null)
                    {
                        for (int i = 0; i < dataDrops.Length; ++i)
                        {
                            DropInfo info = new DropInfo(dataDrops[i]);
                            // A drop whose Item is null after loading is discarded, so it is
                            // neither kept nor dropped again.
                            if (info.Item != null)
                            {
                                this.drops.Add(info);
                            }
                        }
                    }
                    // If the key is missing, the ref leaves the current counter unchanged.
                    data.Get("dropRemoveAfter", ref this.dropRemoveAfter);
                }

                // load collected items
                if (ORK.SaveGameSettings.itemSaveOption == SaveOption.All)
                {
                    int[] collectedItems;
                    data.Get("collectedItems", out collectedItems);
                    if (collectedItems != null)
                    {
                        this.collectedItems.AddRange(collectedItems);
                    }
                    data.Get("itemRemoveAfter", ref this.itemRemoveAfter);
                }

                // load battles
                if (ORK.SaveGameSettings.battlesSaveOption == SaveOption.All)
                {
                    int[] battlesFinished;
                    data.Get("battlesFinished", out battlesFinished);
                    if (battlesFinished != null)
                    {
                        this.battlesFinished.AddRange(battlesFinished);
                    }
                    data.Get("battleRemoveAfter", ref this.battleRemoveAfter);
                }
                
                // load saved combatants
                if (ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None)
                {
                    // The array format holds one DataObject per spawner, each with "spawnerID" and
                    // "spawnerData" keys, as SaveCombatants writes them.
                    DataObject[] spawnerArray = data.GetFileArray("spawnerData");
                    if (spawnerArray != null)
                    {
                        for (int i = 0; i < spawnerArray.Length; ++i)
                        {
                            string spawnerID = "";
                            spawnerArray[i].Get("spawnerID", ref spawnerID);
                            // Dictionary.Add throws if the same spawnerID appears twice in the
                            // array.
                            this.spawnerData.Add(spawnerID,
                                spawnerArray[i].GetFile("spawnerData"));
                        }
                    }
                    else
                    {
                        // If no array is found, a single DataObject under the same key is
                        // converted into the dictionary. A null result is replaced with an empty
                        // dictionary so later lookups do not fail.
                        DataObject spawnerData = data.GetFile("spawnerData");
                        if (spawnerData != null)
                        {
                            this.spawnerData = spawnerData.GetData<DataObject>
                                (typeof(DataObject));
                            if (this.spawnerData == null)
                            {
                                this.spawnerData = new Dictionary<string, DataObject>();
                            }
                        }
                    }
                    data.Get("combatantRemoveAfter", ref this.combatantRemoveAfter);
                }
            }
        }
        /// <summary>
        /// Saves the spawner data to the data object.
        /// </summary>
        public virtual void SaveCombatants(DataObject data)
        {
            // Nothing is written when there is no spawner data, including "combatantRemoveAfter".
            // On load, the counter then keeps its current value.
            if (data != null && this.spawnerData.Count > 0)
            {
                DataObject[] spawnerArray = new DataObject[this.spawnerData.Count];
                int i = 0;
                foreach (KeyValuePair<string, DataObject> pair in this.spawnerData)
                {
                    spawnerArray[i] = new DataObject();
                    spawnerArray[i].Set("spawnerID", pair.Key);
                    spawnerArray[i].Set("spawnerData", pair.Value);
                    ++i;
                }
                data.Set("spawnerData", spawnerArray);
                data.Set("combatantRemoveAfter", this.combatantRemoveAfter);
            }
        }
    }
}
