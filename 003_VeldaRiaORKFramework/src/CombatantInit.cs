/*
 * Holds an editor-configured choice of one combatant, either a fixed combatant asset or a random
 * pick from a combatant type, together with creation options, and turns it into a live Combatant.
 * HasAsset and IsCombatant check the selection without creating anything, while
 * GetCombatantSetting resolves it to a single CombatantSetting. Create calls GetCombatantSetting,
 * works out level and class level from the setting's start values, an optional level zone and the
 * local LevelInitSettings, then creates the instance and applies the passive, prefab and battle
 * index options. A type selection is resolved at random on every call, so two Create calls can
 * give different combatants.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Combatant init.
    /// </summary>
    public class CombatantInit : BaseData
    {
        /// <summary>
        /// Combatant Type.
        /// </summary>
        [EditorHelp("Combatant Type", "Select the combatant type that will be used.\nA random combatant of the defined type will join the group.", "")]
        [EditorCondition("useType", true)]
        [EditorAutoInit]
        public AssetSelection<CombatantTypeAsset> combatantType;

        /// <summary>
        /// Use Combatant Type.
        /// </summary>
        [EditorHelp("Use Combatant Type", "Use a random combatant from a defined combatant type.\nIf disabled, a defined combatant is used.")]
        public bool     useType             = false;

        /// <summary>
        /// The use sub types.
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined combatant type will also be used.", "")]
        public bool     useSubTypes         = false;

        /// <summary>
        /// Combatant.
        /// </summary>
        [EditorHelp("Combatant", "Select the combatant that will join the group.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

        /// <summary>
        /// Learn Abilities.
        /// </summary>
        [EditorHelp("Learn Abilities", "Learn the combatant's abilities.", "")]
        [EditorSeparator()]
        public bool     learnAbilities      = true;

        /// <summary>
        /// Use Start Inventory.
        /// </summary>
        [EditorHelp("Use Start Inventory", "Use the combatant's start inventory.", "")]
        public bool     useStartInventory   = true;

        /// <summary>
        /// Use Start Equipment.
        /// </summary>
        [EditorHelp("Use Start Equipment", "Use the combatant's start equipment.", "")]
        public bool     useStartEquipment   = true;

        /// <summary>
        /// Use Init Schematic.
        /// </summary>
        [EditorHelp("Use Init Schematic", "Use the combatant's init schematic.", "")]
        public bool     useInitSchematic    = true;

        /// <summary>
        /// Block Conditional Prefabs.
        /// </summary>
        [EditorHelp("Block Conditional Prefabs", "The combatant will not use conditional prefabs.\nCan also be changed using schematics.", "")]
        public bool     blockConditionalPrefabs = false;

        /// <summary>
        /// Is passive.
        /// </summary>
        [EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions but can still be targeted.\nE.g. use this for creating destructable objects like crates.\nPlease note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have any effect on them.")]
        public bool isPassive = false;

        /// <summary>
        /// Has To Be Defeated.
        /// </summary>
        [EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
        [EditorIndent]
        [EditorCondition("isPassive", true)]
        [EditorEndCondition]
        public bool passiveMustDefeat = false;

        /// <summary>
        /// The set battle index.
        /// </summary>
        [EditorHelp("Set Battle Group Index", "Define the position the combatant should have in the battle group.\nGroup indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc." +
            "Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings'.")]
        public bool setBattleGroupIndex = false;

        /// <summary>
        /// Battle Index.
        /// </summary>
        [EditorHelp("Battle Group Index", "Define the index in the battle group this combatant should have.\nGroup indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc.Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings'")]
        [EditorIndent]
        [EditorLimit(0f)]
        [EditorCondition("setBattleGroupIndex", true)]
        [EditorEndCondition]
        public int battleGroupIndex = 0;

        /// <summary>
        /// Use level zone.
        /// </summary>
        [EditorHelp("Use Level Zone", "Uses the level settings of a level zone if the position the combatant or battle is spawned at is within one.\nIf no level zone is found, the settings defined here will be used.", "")]
        [EditorSeparator()]
        [EditorTitleLabel("Level Settings")]
        public bool         useLevelZone        = true;

        /// <summary>
        /// The level initialization.
        /// </summary>
        public LevelInitSettings level = new LevelInitSettings();

        /// <summary>
        /// Use level zone.
        /// </summary>
        [EditorHelp("Use Level Zone", "Uses the level settings of a level zone if the position the combatant or battle is spawned at is within one.\nIf no level zone is found, the settings defined here will be used.", "")]
        [EditorSeparator()]
        [EditorTitleLabel("Class Level Settings")]
        public bool         classUseLevelZone   = true;

        /// <summary>
        /// The class level initialization.
        /// </summary>
        public LevelInitSettings classLevel = new LevelInitSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="ORKFramework.CombatantInit"/> class.
        /// </summary>
        public CombatantInit()
        {
            
        }

        /// <summary>
        /// Gets a value indicating whether this instance has asset.
        /// </summary>
        /// <value><c>true</c> if this instance has asset; otherwise, <c>false</c>.</value>
        public bool HasAsset
        {
            get
            {
                // Only the selection chosen by useType is checked, so an asset left in the other
                // selection is ignored here.
                if (this.useType)
                {
                    return this.combatantType.StoredAsset != null;
                }
                else
                {
                    return this.combatant.StoredAsset != null;
                }
            }
        }

        /// <summary>
        /// Determines whether the combatant setting is used.
        /// </summary>
        /// <returns><c>true</c> if this instance is combatant the specified setting; otherwise, <c>false</c>.</returns>
        /// <param name="setting">Setting.</param>
        public bool IsCombatant(CombatantSetting setting)
        {
            // With a type, the result is true only if the setting is among the combatants the type
            // yields (including sub-types when useSubTypes is set); with a fixed combatant the
            // check is left to the selection's Is.
            if (this.useType)
            {
                if (this.combatantType.StoredAsset != null)
                {
                    List<CombatantSetting> settings = ORK.Combatants.GetByCombatantType(this.combatantType.StoredAsset.Settings, this.useSubTypes);
                    // An empty list, like a missing type asset, drops through to the false return
                    // below.
                    if (settings.Count > 0)
                    {
                        return settings.Contains(setting);
                    }
                }
            }
            else
            {
                return this.combatant.Is(setting);
            }

            // Reached only in the type branch, when no type is selected or the type yields no
            // combatants.
            return false;
        }

        /// <summary>
        /// Gets the combatant setting.
        /// </summary>
        /// <returns>The combatant setting.</returns>
        public CombatantSetting GetCombatantSetting()
        {
            // Returns one setting: a random member of the type's combatants, or the fixed
            // combatant's settings, or null when nothing is selected.
            if (this.useType)
            {
                if (this.combatantType.StoredAsset != null)
                {
                    List<CombatantSetting> settings = ORK.Combatants.GetByCombatantType(this.combatantType.StoredAsset.Settings, this.useSubTypes);
                    if (settings.Count > 0)
                    {
                        // The integer overload of Random.Range excludes its upper bound, so with 3
                        // settings the index is 0, 1 or 2 with equal chance; a new draw is made on
                        // every call.
                        return settings[UnityEngine.Random.Range(0,settings.Count)];
                    }
                }
            }
            else if (this.combatant.StoredAsset != null)
            {
                return this.combatant.StoredAsset.Settings;
            }

            // Null means no asset is selected or the type has no combatants; Create passes this on
            // by returning null.
            return null;
        }

        /// <summary>
        /// Create the specified group, allowLevelZone and position.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="allowLevelZone">If set to <c>true</c> allow level zone.</param>
        /// <param name="position">Position.</param>
        public Combatant Create(Group group, bool allowLevelZone, UnityEngine.Vector3 position)
        {
            // The setting is resolved once here, so a random type pick stays the same for the
            // whole creation.
            CombatantSetting setting = this.GetCombatantSetting();
            if (setting != null)
            {
                // Both levels start from the setting's own start values and are adjusted below.
                int level        = setting.startLevel;
                int classLevel   = setting.startClassLevel;

                // The zone is only looked up when the caller allows it and at least one of the two
                // level modes wants it; otherwise it stays null and both levels use the local
                // settings.
                LevelZone levelZone = allowLevelZone && (this.useLevelZone || this.classUseLevelZone) ? ORK.Game.Scene.GetLevelZone(position) : null;     
                // The zone's level settings replace the local ones only if the zone enables them;
                // otherwise the local LevelInitSettings adjust the start level.
                if (this.useLevelZone && levelZone != null && levelZone.settings.useLevelSettings)
                {
                    level = levelZone.settings.levelSettings.GetLevel(level);
                }
                else
                {
                    level = this.level.GetLevel(level);
                }
                // The zone's min and max limits apply whenever a zone was found and useLevelZone
                // is set, even if the level came from the local settings. Example: a level of 3
                // with min 5 becomes 5, and with max 4 also enabled it then becomes 4, since max
                // is checked after min.
                if (this.useLevelZone && levelZone != null)
                {
                    if (levelZone.settings.useMinLevel && level < levelZone.settings.minLevel)
                    {
                        level = levelZone.settings.minLevel;
                    }
                    if (levelZone.settings.useMaxLevel && level > levelZone.settings.maxLevel)
                    {
                        level = levelZone.settings.maxLevel;
                    }
                }
                    
                // Class level follows the same steps as level, using the class-specific zone flags
                // and limits.
                if (this.classUseLevelZone && levelZone != null && levelZone.settings.classUseLevelSettings)
                {
                    classLevel = levelZone.settings.classLevelSettings.GetClassLevel(classLevel);
                }
                else
                {
                    classLevel = this.classLevel.GetClassLevel(classLevel);
                }
                if (this.classUseLevelZone && levelZone != null)
                {
                    if (levelZone.settings.classUseMinLevel && classLevel < levelZone.settings.classMinLevel)
                    {
                        classLevel = levelZone.settings.classMinLevel;
                    }
                    if (levelZone.settings.classUseMaxLevel && classLevel > levelZone.settings.classMaxLevel)
                    {
                        classLevel = levelZone.settings.classMaxLevel;
                    }
                }

                // This floor of 1 is applied after the zone limits, so a zone limit of 0 still
                // yields level 1.
                if (level < 1)
                {
                    level = 1;
                }
                    
                // Class level gets the same floor of 1.
                if (classLevel < 1)
                {
                    classLevel = 1;
                }

                // The computed levels, the setting's start class and the four start option flags
                // are passed in; the other arguments are fixed here.
                Combatant combatant = ORK.Access.Combatant.CreateInstance(setting, group, false, false, level, classLevel, setting.GetStartClass(), false, this.learnAbilities, this.useStartInventory, this.useStartEquipment, this.useInitSchematic, true);
                // The block flag is copied onto the combatant's object so conditional prefabs
                // follow this setting from the start.
                combatant.Object.BlockConditionalPrefabs = this.blockConditionalPrefabs;

                if (this.isPassive)
                {
                    // passiveMustDefeat only takes effect for a passive combatant; otherwise it is
                    // never passed on.
                    combatant.SetPassive(true, this.passiveMustDefeat);
                }

                // The index is only used when empty battle positions are enabled in the player
                // group settings; otherwise setBattleGroupIndex has no effect. The index is set
                // before sorting so the sort can place the combatant at that position.
                if (this.setBattleGroupIndex && ORK.GameSettings.playerGroup.useEmptyBattlePositions)
                {
                    combatant.Battle.BattleGroupIndex = this.battleGroupIndex;
                    combatant.Group.SortBattleGroupWithEmptyPositions();
                }

                return combatant;
            }

            // Null is returned when no setting could be resolved, so callers must check the
            // result.
            return null;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="ORKFramework.CombatantInit"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="ORKFramework.CombatantInit"/>.</returns>
        public override string ToString()
        {
            // Shows whichever selection useType makes active, matching the one HasAsset and
            // GetCombatantSetting use.
            return this.useType ? this.combatantType.ToString() : this.combatant.ToString();
        }
    }
}
