using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
    using Makinom;
    /// <summary>
    /// ORK Scene Data.
    /// </summary>
    public class ORKSceneData : Makinom.ISaveData
    {
        /// <summary>
        /// The dropped items.
        /// </summary>
        protected List<DropInfo> drops = new List<DropInfo>();
        /// <summary>
        /// The drops remove after this amount.
        /// </summary>
        protected int dropRemoveAfter = -1;
        /// <summary>
        /// The collected items.
        /// </summary>
        protected List<int> collectedItems = new List<int>();
        /// <summary>
        /// The collectedItems remove after this amount.
        /// </summary>
        protected int itemRemoveAfter = -1;
        /// <summary>
        /// The finished battles.
        /// </summary>
        protected List<int> battlesFinished = new List<int>();
        /// <summary>
        /// The finished battles remove after this amount.
        /// </summary>
        protected int battleRemoveAfter = -1;
        /// <summary>
        /// The spawner data.
        /// </summary>
        protected Dictionary<string, DataObject> spawnerData = new Dictionary<string, DataObject>();
        /// <summary>
        /// The spawner data remove after this amount.
        /// </summary>
        protected int combatantRemoveAfter = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKSceneData"/> class.
        /// </summary>
        public ORKSceneData()
        {
            // Only a fresh instance takes its removal counters from the settings. The loading
            // constructor takes them from the saved data instead.
            SetAutoRemove();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKSceneData"/> class.
        /// </summary>
        /// <param name="data">Data.</param>
        public ORKSceneData(DataObject data)
        {
            LoadGame(data);
        }

        /// <summary>
        /// Clears all stored data.
        /// </summary>
        /// <param name="drops">If set to <c>true</c> drops.</param>
        /// <param name="collects">If set to <c>true</c> collects.</param>
        /// <param name="battles">If set to <c>true</c> battles.</param>
        /// <param name="spawner">If set to <c>true</c> spawner.</param>
        public virtual void Clear(bool drops, bool collects, bool battles, bool spawner)
        {
            // A counter of -1 turns auto-removal off for that category until SetAutoRemove runs
            // again.
            if (drops)
            {
                this.drops.Clear();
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
        /// Sets the auto remove options.
        /// </summary>
        public virtual void SetAutoRemove()
        {
            //drop
            if (ORK.SaveGameSettings.dropAutoRemove)
            {
                // The counter is one above the setting because each SceneLoaded call with isScene
                // false takes one off, and the data is cleared when it reaches 0. For example, a
                // setting of 2 gives 3, so the third such call clears the drops. When a category's
                // auto-removal is off, its counter is left unchanged.
                dropRemoveAfter = ORK.SaveGameSettings.dropAutoRemoveAfter + 1;
            }
            //item
            if (ORK.SaveGameSettings.itemAutoRemove)
            {
                itemRemoveAfter = ORK.SaveGameSettings.itemAutoRemoveAfter + 1;
            }
            //battle
            if (ORK.SaveGameSettings.battleAutoRemove)
            {
                battleRemoveAfter = ORK.SaveGameSettings.battleAutoRemoveAfter + 1;
            }
            //combatant
            if (ORK.SaveGameSettings.combatantAutoRemove)
            {
                combatantRemoveAfter = ORK.SaveGameSettings.combatantAutoRemoveAfter + 1;
            }
        }

        /// <summary>
        /// Handles a loaded scene and decreases the auto removal amounts.
        /// </summary>
        public virtual void SceneLoaded(bool isScene, bool blockAutoRemove)
        {
            // Entering this scene spawns the stored drops again and restarts all removal counters.
            if (isScene)
            {
                //drop
                if (SaveOption.None != ORK.SaveGameSettings.dropSaveOption)
                {
                    DropAll();
                }
                SetAutoRemove();
            }
            else if (!blockAutoRemove)
            {
                //drop
                if (dropRemoveAfter > 0)
                {
                    // Only positive counters count down, so -1 (off) and 0 (already cleared) stay
                    // as they are, and the data is not cleared twice. The counter stays at 0 until
                    // SetAutoRemove.
                    --dropRemoveAfter;
                    //reset
                    if (0 >= dropRemoveAfter)
                    {
                        //clear
                        this.drops.Clear();
                    }
                }
                //item
                if (itemRemoveAfter > 0)
                {
                    --itemRemoveAfter;
                    //reset
                    if (0 >= itemRemoveAfter)
                    {
                        //clear
                        this.collectedItems.Clear();
                    }
                }
                //battle
                if (battleRemoveAfter > 0)
                {
                    --battleRemoveAfter;
                    //reset
                    if (0 >= battleRemoveAfter)
                    {
                        //clear
                        this.battlesFinished.Clear();
                    }
                }
                //combatant
                if (combatantRemoveAfter > 0)
                {
                    --combatantRemoveAfter;
                    //reset
                    if (0 >= combatantRemoveAfter)
                    {
                        //clear
                        this.spawnerData.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Drop all drops.
        /// </summary>
        public virtual void DropAll()
        {
            // Every stored drop is spawned each time; the list itself is not emptied here.
            for (int i = 0; i < this.drops.Count; ++i)
            {
                this.drops[i].Drop();
            }
        }

        /// <summary>
        /// Adds a drop.
        /// </summary>
        /// <param name="info">Drop.</param>
        public virtual void AddDrop(DropInfo info)
        {
            // DropInfo does not override Equals, so this only stops the same instance from being
            // added twice.
            if (!this.drops.Contains(info))
            {
                this.drops.Add(info);
            }
        }

        /// <summary>
        /// Removes the drop.
        /// </summary>
        /// <param name="info">Info.</param>
        public virtual void RemoveDrop(DropInfo info)
        {
            this.drops.Remove(info);
        }

        /// <summary>
        /// Sets the item collect status.
        /// </summary>
        /// <param name="sceneID">Scene I.</param>
        /// <param name="collected">Collect status.</param>
        public virtual void ItemCollected(int sceneID, bool collected)
        {
            if (collected)
            {
                // IDs are kept unique because List.Remove only removes the first match.
                if (!this.collectedItems.Contains(sceneID))
                {
                    this.collectedItems.Add(sceneID);
                }
            }
            else if (this.collectedItems.Contains(sceneID))
            {
                this.collectedItems.Remove(sceneID);
            }
        }

        /// <summary>
        /// Gets the item collect status.
        /// </summary>
        /// <returns><c>true</c> if item collected; otherwise, <c>false</c>.</returns>
        /// <param name="sceneID">Scene I.</param>
        public virtual bool IsItemCollected(int sceneID)
        {
            return this.collectedItems.Contains(sceneID);
        }

        /// <summary>
        /// Sets the battle finish status.
        /// </summary>
        /// <param name="sceneID">Scene I.</param>
        /// <param name="finished">Finished state.</param>
        public virtual void BattleFinished(int sceneID, bool finished)
        {
            if (finished)
            {
                if (!this.battlesFinished.Contains(sceneID))
                {
                    this.battlesFinished.Add(sceneID);
                }
            }
            else if (this.battlesFinished.Contains(sceneID))
            {
                this.battlesFinished.Remove(sceneID);
            }
        }

        /// <summary>
        /// Gets the battle finish status.
        /// </summary>
        /// <returns><c>true</c> if battle finished; otherwise, <c>false</c>.</returns>
        /// <param name="sceneID">Scene I.</param>
        public virtual bool IsBattleFinished(int sceneID)
        {
            return this.battlesFinished.Contains(sceneID);
        }

        /// <summary>
        /// Sets the spawner data.
        /// </summary>
        /// <param name="spawnerID">Spawner I.</param>
        /// <param name="data">Data.</param>
        public virtual void SetSpawnerData(string spawnerID, DataObject data)
        {
            // Any existing entry for the same ID is replaced.
            this.spawnerData[spawnerID] = data;
        }

        /// <summary>
        /// Gets the spawner data.
        /// </summary>
        /// <param name="spawnerID">Spawner I.</param>
        public virtual DataObject GetSpawnerData(string spawnerID)
        {
            // Reading the data takes it out of the store, so a second call for the same ID returns
            // null. ContainsSpawnerData does not remove anything.
            if (this.spawnerData.ContainsKey(spawnerID))
            {
                DataObject data = this.spawnerData[spawnerID];
                this.spawnerData.Remove(spawnerID);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Determines whether this instance contains spawner data the specified spawnerID.
        /// </summary>
        /// <returns><c>true</c> if this instance contains spawner data the specified spawnerID; otherwise, <c>false</c>.</returns>
        /// <param name="spawnerID">Spawner I.</param>
        public virtual bool ContainsSpawnerData(string spawnerID)
        {
            return this.spawnerData.ContainsKey(spawnerID);
        }

        /// <summary>
        /// Saves the game.
        /// </summary>
        /// <returns>The game.</returns>
        /// <param name="sceneName">Scene name.</param>
        /// <param name="isCurrentScene">If set to <c>true</c> is current scene.</param>
        public virtual DataObject SaveGame(string sceneName, bool isCurrentScene)
        {
            DataObject data = this.SaveGame();
            //name
            data.Set("sceneName", sceneName);
            //save spawner data
            if (0 < this.spawnerData.Count && ((CombatantSaveOption.All == ORK.SaveGameSettings.saveSpawnedCombatants) || (CombatantSaveOption.Current == ORK.SaveGameSettings.saveSpawnedCombatants && isCurrentScene)))
            {
                // Spawner data and its counter are written only when entries exist and the
                // settings save either all scenes, or this scene when it is the current one.
                DataObject[] dataArray = new DataObject[this.spawnerData.Count];
                int i = 0;
                foreach (var kvp in this.spawnerData)
                {
                    dataArray[i] = new DataObject();
                    dataArray[i].Set("spawnerID", kvp.Key);
                    dataArray[i].Set("spawnerData", kvp.Value);
                    ++i;
                }
                data.Set("spawnerData", dataArray);
                data.Set("combatantRemoveAfter", this.combatantRemoveAfter);
            }
            return data;
        }

        /// <summary>
        /// Save the data of the object.
        /// </summary>
        public virtual DataObject SaveGame()
        {
            // Each category, with its counter, is written only when its save option is AllScenes.
            // A drop without an item adds a null entry to the array.
            DataObject data = new DataObject();
            //drops
            if (SaveOption.AllScenes == ORK.SaveGameSettings.dropSaveOption)
            {
                DataObject[] dataArray = new DataObject[this.drops.Count];
                for (int i = 0; i < dataArray.Length; ++i)
                {
                    dataArray[i] = this.drops[i].SaveGame();
                }
                data.Set("drops", dataArray);
                data.Set("dropRemoveAfter", this.dropRemoveAfter);
            }
            //items
            if (SaveOption.AllScenes == ORK.SaveGameSettings.itemSaveOption)
            {
                data.Set("collectedItems", this.collectedItems.ToArray());
                data.Set("itemRemoveAfter", this.itemRemoveAfter);
            }
            //battles
            if (SaveOption.AllScenes == ORK.SaveGameSettings.battlesSaveOption)
            {
                data.Set("battlesFinished", this.battlesFinished.ToArray());
                data.Set("battleRemoveAfter", this.battleRemoveAfter);
            }
            return data;
        }

        /// <summary>
        /// Loads the data to instance.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void LoadGame(DataObject data)
        {
            // Loaded entries are appended to the existing lists rather than replacing them.
            if (data != null)
            {
                //drops
                if (SaveOption.AllScenes == ORK.SaveGameSettings.dropSaveOption)
                {
                    DataObject[] dataArray = data.GetFileArray("drops");
                    if (dataArray != null)
                    {
                        for (int i = 0; i < dataArray.Length; ++i)
                        {
                            // Drops whose item could not be restored are skipped.
                            DropInfo drop = new DropInfo(dataArray[i]);
                            if (drop.Item != null)
                            {
                                this.drops.Add(drop);
                            }
                        }
                    }
                    //autoremove
                    data.Get("dropRemoveAfter", ref this.dropRemoveAfter);
                }
                //items
                if (SaveOption.AllScenes == ORK.SaveGameSettings.itemSaveOption)
                {
                    int[] temp;
                    data.Get("collectedItems", out temp);
                    if (temp != null)
                    {
                        this.collectedItems.AddRange(temp);
                    }
                    //autoremove
                    data.Get("itemRemoveAfter", ref this.itemRemoveAfter);
                }
                //battles
                if (SaveOption.AllScenes == ORK.SaveGameSettings.battlesSaveOption)
                {
                    int[] temp;
                    data.Get("battlesFinished", out temp);
                    if (temp != null)
                    {
                        this.battlesFinished.AddRange(temp);
                    }
                    //autoremove
                    data.Get("battleRemoveAfter", ref this.battleRemoveAfter);
                }
                // Spawner data is read whenever its option is not None. Dictionary.Add throws if a
                // spawner ID is already present.
                if (CombatantSaveOption.None != ORK.SaveGameSettings.saveSpawnedCombatants)
                {
                    DataObject[] dataArray = data.GetFileArray("spawnerData");
                    if (dataArray != null)
                    {
                        for (int i = 0; i < dataArray.Length; ++i)
                        {
                            string spawnerID = "";
                            dataArray[i].Get("spawnerID", ref spawnerID);
                            this.spawnerData.Add(spawnerID, dataArray[i].GetFile("spawnerData"));
                        }
                    }
                    //autoremove
                    data.Get("combatantRemoveAfter", ref this.combatantRemoveAfter);
                }
            }
        }
    }
}
