/*
 * Holds several game data types that keep runtime state and persist it through DataObject via
 * SaveGame and LoadGame, using fixed string keys. A log entry tracks which registered log texts
 * belong to its Log. A quest experience reward adds experience to one combatant or a group. A
 * quest type check and a quest count requirement are editor-configured data. Item box data owns a
 * lazily created inventory and moves its contents to a combatant. Shop data tracks wrapped, priced
 * shortcuts. LogEntry, CheckQuestTypeStatus and the item box fallback read global state through
 * ORK, so that state must be set up before these members run.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Pairs one Log settings object with the LogText entries known for it; name, description,
    /// icon, ID and type content calls are all forwarded to that Log.
    /// </summary>
    public class LogEntry : VeldaRia.Makinom.ISaveData, VeldaRia.Makinom.IContent, VeldaRia.Makinom.ITypeContent, IMarkNewContent, VeldaRia.Makinom.IPortraitContent
    {
        /// <summary>
        /// Assigned only in the constructors; LearnAllTexts and Complete match registered texts
        /// against it by reference through TypeData.
        /// </summary>
        private Log settings;
        /// <summary>
        /// AddText keeps this list sorted, but LearnAllTexts and LoadGame append without sorting,
        /// so its order depends on how entries arrived.
        /// </summary>
        public System.Collections.Generic.List<LogText> texts = new System.Collections.Generic.List<LogText>();
        private bool isNewContent = false;

        public LogEntry(Log log)
        {
            settings = log;
        }

        /// <summary>
        /// Restores the text list and the new-content flag from saved data; saved GUIDs that
        /// ORK.LogTexts no longer resolves are skipped.
        /// </summary>
        public LogEntry(Log log, VeldaRia.Makinom.DataObject data)
        {
            settings = log;
            LoadGame(data);
        }

        public void Clear()
        {
            if (texts.Count > 0)
            {
                texts.Clear();
            }
        }

        /// <summary>
        /// Performs no duplicate check, so adding a text already in the list stores it twice; the
        /// whole list is re-sorted and the change is reported on every call.
        /// </summary>
        public void AddText(LogText logText)
        {
            texts.Add(logText);
            // Re-sorts the full list with an IDSorter<LogText>(false) on each add, costing one
            // full sort per added text.
            texts.Sort(new VeldaRia.Makinom.IDSorter<LogText>(false));
            MarkNewContent.Logs.MarkEachChange(this);
        }

        /// <summary>
        /// Scans every registered log text and appends those whose TypeData is this entry's Log and
        /// that are not yet held. It returns true if at least one was added. Unlike AddText, it
        /// neither sorts nor marks the change. Example: the registry holds 5 texts, 3 of them for
        /// this Log, and the entry holds 1, so 2 are added and the call returns true; a second call
        /// returns false.
        /// </summary>
        public bool LearnAllTexts()
        {
            bool added = false;
            for (int i = 0; i < ORK.LogTexts.Count; i++)
            {
                LogText logText = ORK.LogTexts.Get(i);
                if (logText.TypeData == settings &&
                    !texts.Contains(logText))
                {
                    added = true;
                    texts.Add(logText);
                }
            }
            return added;
        }

        /// <summary>
        /// True when every registered text of this Log is in the list; a Log with no registered
        /// texts counts as complete. Each check is a linear Contains, so the cost grows with
        /// registry size times list size.
        /// </summary>
        public bool Complete
        {
            get
            {
                for (int i = 0; i < ORK.LogTexts.Count; i++)
                {
                    LogText logText = ORK.LogTexts.Get(i);
                    if (logText.TypeData == settings &&
                        !texts.Contains(logText))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Log Settings
        {
            get { return settings; }
        }

        public void UnmarkNewContent(object value)
        {
        }

        public bool IsNewContent
        {
            get { return isNewContent; }
            // The game's log data is marked changed only when the value actually flips, so setting
            // the same value again triggers nothing.
            set
            {
                if (isNewContent != value)
                {
                    isNewContent = value;
                    ORK.Game.Logs.MarkDataChanged(false);
                }
            }
        }

        public string GetName()
        {
            return settings.GetName();
        }

        public string GetShortName()
        {
            return settings.GetShortName();
        }

        public string GetDescription()
        {
            return settings.GetDescription();
        }

        public string GetIconTextCode()
        {
            return settings.GetIconTextCode();
        }

        public UnityEngine.Texture GetIconTexture()
        {
            return settings.GetIconTexture();
        }

        public virtual UnityEngine.Sprite GetIconSprite()
        {
            return settings.GetIconSprite();
        }

        public virtual string GetCustomContent(string contentKey)
        {
            return settings.GetCustomContent(contentKey);
        }

        public int ID
        {
            get { return settings.ID; }
        }

        public VeldaRia.Makinom.IContent GetTypeContent()
        {
            return settings.GetTypeContent();
        }

        /// <summary>
        /// The portrait is resolved through the game's log handler using the Log settings, not
        /// through the settings object itself.
        /// </summary>
        public VeldaRia.Makinom.IPortrait GetPortrait(VeldaRia.Makinom.PortraitTypeAsset portraitType)
        {
            return ORK.Game.Logs.GetLogPortrait(settings, portraitType);
        }

        /// <summary>
        /// Texts are stored as an array of GUIDs under "texts" and the key is omitted when the list
        /// is empty; "isNewContent" is always written.
        /// </summary>
        public VeldaRia.Makinom.DataObject SaveGame()
        {
            VeldaRia.Makinom.DataObject data = new VeldaRia.Makinom.DataObject();
            if (texts.Count > 0)
            {
                string[] guids = new string[texts.Count];
                for (int i = 0; i < texts.Count; i++)
                {
                    guids[i] = texts[i].GUID;
                }
                data.Set("texts", guids);
            }
            data.Set("isNewContent", isNewContent);
            return data;
        }

        /// <summary>
        /// Clears first, so loading replaces the list rather than merging into it. With null data
        /// the entry ends up empty and isNewContent keeps its current value. GUID order is kept as
        /// saved, with no re-sort.
        /// </summary>
        public void LoadGame(VeldaRia.Makinom.DataObject data)
        {
            Clear();
            if (data != null)
            {
                string[] guids = null;
                data.Get("texts", out guids);
                if (guids != null && guids.Length != 0)
                {
                    for (int i = 0; i < guids.Length; i++)
                    {
                        LogText logText = ORK.LogTexts.Get(guids[i]);
                        if (logText != null)
                        {
                            texts.Add(logText);
                        }
                    }
                }
                // Read by ref straight into the field, bypassing the IsNewContent setter, so
                // loading does not mark the log data changed.
                data.Get("isNewContent", ref isNewContent);
            }
        }
    }

    /// <summary>
    /// An ExperienceReward whose grant can target the current combatant or a group scope,
    /// optionally dividing the amount among the members.
    /// </summary>
    public class QuestExperienceReward : ExperienceReward
    {
        [VeldaRia.Makinom.EditorHelpAttribute("Combatant Scope", "Select the scope that will be used:\n- Current: The player.\n- Battle: The members of the player's battle group.\n- Group: All members of the player's group (in the order they joined).\n- Non Battle: The members not in the player's battle group.\n- Battle Reserve: The members in the player group's battle reserve (same as 'Non Battle' for non-player groups).\n- Non Battle Reserve: The members not in the player's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n- Group Battle Sorted: All members of the player's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
        public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

        /// <summary>
        /// Read by AddExperience only when combatantScope is not Current; with Current the reward
        /// always goes to the single combatant.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Split Experience", "The experience reward will be split through the group members, i.e. every group member will only get a part of the experience.", "")]
        [VeldaRia.Makinom.EditorIndentAttribute]
        [VeldaRia.Makinom.EditorConditionAttribute("combatantScope", MenuCombatantScope.Current)]
        [VeldaRia.Makinom.EditorElseConditionAttribute]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        public bool split = false;

        public QuestExperienceReward()
        {
        }

        /// <summary>
        /// After the base data is applied, maps the boolean keys "wholeGroup" and
        /// "onlyBattleGroup", when present, onto combatantScope. wholeGroup true with
        /// onlyBattleGroup true gives Battle, otherwise Group. If wholeGroup is false or missing,
        /// the scope is left as it was.
        /// </summary>
        public override void SetData(VeldaRia.Makinom.DataObject data)
        {
            base.SetData(data);
            if (data.Contains<bool>("wholeGroup"))
            {
                bool flag = false;
                data.Get("wholeGroup", ref flag);
                if (flag)
                {
                    // Reset before the second read so that a missing "onlyBattleGroup" key leaves
                    // false and the scope becomes Group.
                    flag = false;
                    data.Get("onlyBattleGroup", ref flag);
                    combatantScope = flag ? MenuCombatantScope.Battle : MenuCombatantScope.Group;
                }
            }
        }

        /// <summary>
        /// Nothing is granted if no status asset is selected or if the chance roll fails. Nothing
        /// is granted either if the given combatant's matching status value is not an experience
        /// value. The chance is rolled once for the whole grant, not per member.
        /// </summary>
        public void AddExperience(Combatant combatant)
        {
            if (status.StoredAsset != null)
            {
                StatusValue statusValue = combatant.Status.Get(status.StoredAsset.Settings);
                VeldaRia.Makinom.DataCall call = combatant.Call;
                if ((!useChance || VeldaRia.Makinom.Maki.GameSettings.CheckRandom(chance.GetValue(call))) &&
                    statusValue.IsExperience())
                {
                    if (combatantScope == MenuCombatantScope.Current)
                    {
                        // The reward is evaluated with the passed combatant's own call.
                        statusValue.AddValueAccess((int)rewardValue.GetValue(call), false, false, true, false, false, true, true, null);
                    }
                    else
                    {
                        System.Collections.Generic.List<Combatant> members = new System.Collections.Generic.List<Combatant>();
                        // Members are collected from the passed combatant's group using the chosen
                        // scope into a fresh list.
                        combatant.Group.GetMembers(combatantScope, ref members);
                        if (split)
                        {
                            // The reward is evaluated once with the passed combatant's call and
                            // divided by the member count, then truncated by the int cast.
                            // Example: 100 among 3 members gives 33 each, and 1 point is not
                            // handed out.
                            int splitValue = (int)(rewardValue.GetValue(call) / members.Count);
                            for (int i = 0; i < members.Count; i++)
                            {
                                members[i].Status.Get(status.StoredAsset.Settings).AddValueAccess(
                                    splitValue, false, false, true, false, false, true, true, null);
                            }
                        }
                        else
                        {
                            // Without splitting, each member receives the full reward evaluated
                            // with that member's own call, so amounts can differ between members.
                            for (int i = 0; i < members.Count; i++)
                            {
                                members[i].Status.Get(status.StoredAsset.Settings).AddValueAccess(
                                    (int)rewardValue.GetValue(members[i].Call), false, false, true, false, false, true, true, null);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Editor-configured condition that tests the player's quest list for quests of one quest type
    /// in a given status, optionally negated.
    /// </summary>
    public class CheckQuestTypeStatus : VeldaRia.Makinom.BaseData, VeldaRia.Makinom.IFoldoutInfo
    {
        [VeldaRia.Makinom.EditorHelpAttribute("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.", "")]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        public bool isValid = true;

        [VeldaRia.Makinom.EditorHelpAttribute("Quest Type", "Select the quest type that will be checked.", "")]
        public VeldaRia.Makinom.AssetSelection<QuestTypeAsset> questType = new VeldaRia.Makinom.AssetSelection<QuestTypeAsset>();

        [VeldaRia.Makinom.EditorHelpAttribute("Use Sub-Types", "The sub-types of the defined quest type will also be checked.", "")]
        public bool useSubTypes = true;

        [VeldaRia.Makinom.EditorHelpAttribute("Check Status", "Select the status the quests will be checked with:\n- Inactive: A quest is inactive.\n- Active: A quest is active.\n- Finished: A quest is finished.\n- Failed: A quest failed.\n- Not Added: No quest of the quest type is added to the player's quest list.", "")]
        public QuestCheckType type = QuestCheckType.Active;

        public CheckQuestTypeStatus()
        {
        }

        /// <summary>
        /// Resolves the selected quest type, or null when none is selected. It then calls HasType
        /// with four flags that line up with the Inactive, Active, Finished and Failed branches,
        /// enabling exactly one flag for those statuses.
        /// </summary>
        public bool Check()
        {
            QuestType checkType = questType.StoredAsset != null ? questType.StoredAsset.Settings : null;
            if (QuestCheckType.NotAdded == type)
            {
                // Not Added asks with all four flags enabled, meaning any quest of the type in any
                // status, and inverts with != isValid. Example: isValid true and no quest found
                // gives false != true, which is true.
                return ORK.Game.Quests.HasType(useSubTypes, checkType, true, true, true, true) != isValid;
            }
            else if (QuestCheckType.Inactive == type)
            {
                // For the status checks, the result must equal isValid, so clearing isValid turns
                // each one into a check that no such quest exists.
                return ORK.Game.Quests.HasType(useSubTypes, checkType, true, false, false, false) == isValid;
            }
            else if (QuestCheckType.Active == type)
            {
                return ORK.Game.Quests.HasType(useSubTypes, checkType, false, true, false, false) == isValid;
            }
            else if (QuestCheckType.Finished == type)
            {
                return ORK.Game.Quests.HasType(useSubTypes, checkType, false, false, true, false) == isValid;
            }
            else if (QuestCheckType.Failed == type)
            {
                return ORK.Game.Quests.HasType(useSubTypes, checkType, false, false, false, true) == isValid;
            }
            // Reached only for a type value that none of the branches handles, and it fails the
            // check.
            return false;
        }

        public override string ToString()
        {
            // Builds the editor label, for example "Not Active: " followed by the quest type
            // selection's text when isValid is false.
            return (isValid ? "" : "Not ") + type + ": " + questType;
        }

        public virtual string GetFoldoutInfo()
        {
            return ToString();
        }
    }

    /// <summary>
    /// Data describing a tagged counter and the count it must reach; schematics change the counter
    /// matching the tag.
    /// </summary>
    public class QuestCountRequirement : VeldaRia.Makinom.BaseData, VeldaRia.Makinom.IFoldoutInfo
    {
        [VeldaRia.Makinom.EditorHelpAttribute("Tag", "Define the tag of this count.\nThe count can be changed using schematics and is identified by the tag, i.e. the count matching a defined tag will be changed.", "")]
        [VeldaRia.Makinom.EditorWidthAttribute(true)]
        public string tag = "";

        [VeldaRia.Makinom.EditorHelpAttribute("Target Count", "The count that must be reached.", "")]
        [VeldaRia.Makinom.EditorLimitAttribute(1f, false)]
        public int targetCount = 1;

        [VeldaRia.Makinom.EditorHelpAttribute("Allow Overcount", "More than the defined target count can be reached.\nIf disabled, the count stops at the defined target count.", "")]
        public bool allowOvercount = false;

        [VeldaRia.Makinom.EditorHelpAttribute("Information Content", "Select the scene object that will be used as content information (i.e. name, description, icon).", "")]
        public VeldaRia.Makinom.AssetSelection<VeldaRia.Makinom.SceneObjectAsset> sceneObject = new VeldaRia.Makinom.AssetSelection<VeldaRia.Makinom.SceneObjectAsset>();

        public QuestCountRequirement()
        {
        }

        /// <summary>
        /// The foldout label is the tag and target joined by a space, for example a tag of kills
        /// and a target of 5 show "kills 5".
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            return tag + " " + targetCount;
        }
    }

    /// <summary>
    /// State behind an item collector's box: a lazily created inventory, optional content info, a
    /// space limit and whether finishing a schematic reports back to the collector.
    /// </summary>
    public class ItemBoxData : VeldaRia.Makinom.ISaveData, VeldaRia.Makinom.Schematics.ISchematicStarter
    {
        /// <summary>
        /// Created on first use through the Inventory getter and replaced with a fresh instance by
        /// LoadGame.
        /// </summary>
        protected ItemBoxInventory inventory;
        protected VeldaRia.Makinom.IContent content;
        protected VeldaRia.ORKFramework.Components.ItemCollector collector;
        /// <summary>
        /// Only values above 0 count as a limit; 0 or less means UseSpaceLimit is false.
        /// </summary>
        protected float spaceLimit = 0f;
        protected bool callCollectionFinished = false;

        public ItemBoxData()
        {
        }

        public virtual bool UseSpaceLimit
        {
            get { return spaceLimit > 0f; }
        }

        public virtual float SpaceLimit
        {
            get { return spaceLimit; }
            set { spaceLimit = value; }
        }

        /// <summary>
        /// Looked up once from the collector's GameObject or its children and cached. If nothing is
        /// found it stays null, and the lookup is repeated on the next access. The setter can
        /// supply content directly.
        /// </summary>
        public virtual VeldaRia.Makinom.IContent Content
        {
            get
            {
                if (content == null && collector != null && collector.gameObject != null)
                {
                    content = VeldaRia.Makinom.ComponentHelper.GetContent(collector.gameObject, VeldaRia.Makinom.ComponentScopeSingle.InChildren);
                }
                return content;
            }
            set { content = value; }
        }

        public virtual VeldaRia.ORKFramework.Components.ItemCollector Collector
        {
            get { return collector; }
            set { collector = value; }
        }

        public virtual ItemBoxInventory Inventory
        {
            get
            {
                if (inventory == null)
                {
                    inventory = new ItemBoxInventory(this);
                }
                return inventory;
            }
        }

        public virtual bool CallCollectionFinished
        {
            get { return callCollectionFinished; }
            set { callCollectionFinished = value; }
        }

        /// <summary>
        /// Copies every box entry into a list before moving any, so removing items from the box
        /// cannot disturb the loop. Each entry the combatant can collect is added to the combatant
        /// and then removed from the box. Entries it cannot collect stay in the box and raise the
        /// inventory-full notification with their quantity.
        /// </summary>
        public virtual void TakeAll(Combatant combatant)
        {
            System.Collections.Generic.List<IShortcut> list = new System.Collections.Generic.List<IShortcut>();
            // Going through the Inventory getter guarantees the inventory exists, which the direct
            // field use in the removal calls below depends on.
            Inventory.GetAll(true, false, true, true, null, true, true, true, null, true, ref list);
            for (int i = 0; i < list.Count; i++)
            {
                if (combatant.Inventory.CanCollect(list[i], -1))
                {
                    if (collector != null)
                    {
                        // When the collector is set to a faction with an asset selected, the
                        // shortcut is first taken from that faction for the combatant's group
                        // faction.
                        if (collector.settings.useFaction && collector.settings.faction.StoredAsset != null)
                        {
                            ShortcutHelper.TakeFromFaction(list[i], collector.settings.faction.StoredAsset.Settings, combatant.Group.Faction);
                        }
                        // The item is added to the combatant before it is removed from the box,
                        // using the collector's notification and console flags; without a
                        // collector, both are shown.
                        combatant.Inventory.AddAccess(list[i], collector.settings.showNotification, collector.settings.showConsole, true);
                        inventory.RemoveAccess(list[i], -1, collector.settings.showNotification, collector.settings.showConsole);
                    }
                    else
                    {
                        combatant.Inventory.AddAccess(list[i], true, true, true);
                        inventory.RemoveAccess(list[i], -1, true, true);
                    }
                }
                else
                {
                    ORK.InventorySettings.notifications.full.Show(combatant, list[i], list[i].Quantity);
                }
            }
        }

        /// <summary>
        /// Runs only when a collector is attached and CallCollectionFinished is set. It takes the
        /// combatant from the schematic's first starting object and falls back to the active
        /// group's leader when that yields none.
        /// </summary>
        public virtual void SchematicFinished(VeldaRia.Makinom.Schematics.Schematic schematic)
        {
            if (collector != null && callCollectionFinished)
            {
                Combatant combatant = null;
                if (schematic != null && schematic.StartingObject != null &&
                    schematic.StartingObject.Objects.Count > 0)
                {
                    combatant = ORKComponentHelper.ToCombatant(schematic.StartingObject.Objects[0]);
                }
                if (combatant == null)
                {
                    combatant = ORK.Game.ActiveGroup.Leader;
                }
                collector.CollectionFinished(true, combatant);
            }
        }

        /// <summary>
        /// The inventory is written only if it was ever created; LoadGame still builds a fresh
        /// inventory, so an absent entry loads as an empty box.
        /// </summary>
        public virtual VeldaRia.Makinom.DataObject SaveGame()
        {
            VeldaRia.Makinom.DataObject data = new VeldaRia.Makinom.DataObject();
            data.Set("spaceLimit", spaceLimit);
            if (inventory != null)
            {
                data.Set("inventory", inventory.SaveGame());
            }
            return data;
        }

        /// <summary>
        /// Null data leaves the space limit and the existing inventory untouched.
        /// </summary>
        public virtual void LoadGame(VeldaRia.Makinom.DataObject data)
        {
            if (data != null)
            {
                data.Get("spaceLimit", ref spaceLimit);
                inventory = new ItemBoxInventory(this);
                VeldaRia.Makinom.DataObject inventoryData = data.GetFile("inventory");
                if (inventoryData != null)
                {
                    inventory.LoadGame(inventoryData);
                }
            }
        }
    }

    /// <summary>
    /// Saved shop state: a space limit and the shop's items as ShopWrapperShortcut entries.
    /// </summary>
    public class ShopData : VeldaRia.Makinom.ISaveData
    {
        /// <summary>
        /// Null until assigned by the constructor or the setter; LoadGame always leaves a list
        /// here, even for null data.
        /// </summary>
        private System.Collections.Generic.List<ShopWrapperShortcut> items;
        private float spaceLimit = 0f;

        public ShopData()
        {
        }

        public ShopData(float spaceLimit, System.Collections.Generic.List<ShopWrapperShortcut> items)
        {
            this.spaceLimit = spaceLimit;
            this.items = items;
        }

        public float SpaceLimit
        {
            get { return spaceLimit; }
            set { spaceLimit = value; }
        }

        public System.Collections.Generic.List<ShopWrapperShortcut> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Checks whether the shop holds at least the shortcut's quantity. Matching entries'
        /// quantities are subtracted until the need reaches 0, and a matching entry with a quantity
        /// of 0 or less returns true at once. Example: asking for 5 with matches of 3 and 4 gives
        /// 2, then -2, so true; with only a match of 3 the result is false.
        /// </summary>
        public bool Contains(IShortcut shortcut)
        {
            if (items != null)
            {
                int quantity = shortcut.Quantity;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null && items[i].Is(shortcut))
                    {
                        if (items[i].Quantity > 0)
                        {
                            quantity -= items[i].Quantity;
                            if (quantity <= 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public VeldaRia.Makinom.DataObject SaveGame()
        {
            VeldaRia.Makinom.DataObject data = new VeldaRia.Makinom.DataObject();
            data.Set("spaceLimit", spaceLimit);
            if (items != null)
            {
                // Entries are saved in list order as one DataObject each under "items"; the key is
                // omitted while the list is null.
                VeldaRia.Makinom.DataObject[] itemData = new VeldaRia.Makinom.DataObject[items.Count];
                for (int i = 0; i < itemData.Length; i++)
                {
                    itemData[i] = items[i].SaveGame();
                }
                data.Set("items", itemData);
            }
            return data;
        }

        /// <summary>
        /// Replaces the list with the loaded one. Entries that do not load as an IPriceShortcut are
        /// dropped. Entries that are ShopWrapperShortcut are kept as they are, and other price
        /// shortcuts are wrapped in a new ShopWrapperShortcut.
        /// </summary>
        public void LoadGame(VeldaRia.Makinom.DataObject data)
        {
            items = new System.Collections.Generic.List<ShopWrapperShortcut>();
            if (data != null)
            {
                data.Get("spaceLimit", ref spaceLimit);
                VeldaRia.Makinom.DataObject[] itemData = data.GetFileArray("items");
                if (itemData != null)
                {
                    for (int i = 0; i < itemData.Length; i++)
                    {
                        IPriceShortcut shortcut = ShortcutHelper.Load(itemData[i]) as IPriceShortcut;
                        if (shortcut != null)
                        {
                            if (shortcut is ShopWrapperShortcut)
                            {
                                items.Add((ShopWrapperShortcut)shortcut);
                            }
                            else
                            {
                                items.Add(new ShopWrapperShortcut(shortcut, null));
                            }
                        }
                    }
                }
            }
        }
    }
}
