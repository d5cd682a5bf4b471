/*
 * Schematic nodes that spawn, respawn and despawn combatants, and that move combatants into or out
 * of a group's battle group. Each Execute reads the node's editor settings against the running
 * schematic and acts on the combatants, groups or spawners it resolves. It then always calls
 * NodeFinished(this.next), so the schematic goes on even when nothing was found. Where storing is
 * enabled, the affected combatants are collected into a list that is handed to SelectedDataChange
 * at the end. The spawn and respawn nodes track groups in a HashSet so that several selected
 * members of one group trigger only one action.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    // spawn combatant
    [EditorHelp("Spawn Combatant", "Spawns a combatant at a defined position.", "")]
    [NodeInfo("Combatant/Spawn")]
    public class SpawnCombatantNode : BaseSchematicNode
    {
        // at last position
        [EditorHelp("At Last Position",
            "Spawn the combatant at the last known position.\n" +
                "The last known position is stored when the combatant's game object is destroyed, in case the combatant is already spawned, it'll respawn at the current position.", "")]
        public bool atLastPosition = false;

        // position
        [EditorSeparator]
        [EditorTitleLabel("Position")]
        [EditorCondition("atLastPosition", false)]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        // set rotation
        [EditorHelp("Set Rotation", "Set the rotation of the spawned combatant.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Rotation (Y-Axis)")]
        public bool setRotation = false;

        /// <summary>
        /// Only read in Spawn while setRotation is true. Otherwise Vector3.zero is passed together
        /// with a false flag.
        /// </summary>
        [EditorCondition("setRotation", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public Vector3Value<SchematicObjectSelection> rotation;

        // set scale
        [EditorHelp("Set Scale", "Set the scale of the spawned combatant.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Scale")]
        public bool setScale = false;

        /// <summary>
        /// Only read in Spawn while setScale is true. Otherwise Vector3.zero is passed together
        /// with a false flag.
        /// </summary>
        [EditorCondition("setScale", true)]
        [EditorEndCondition(2)]
        [EditorAutoInit]
        public Vector3Value<SchematicObjectSelection> scale;

        // battle system
        [EditorSeparator]
        [EditorTitleLabel("Combatant Settings")]
        public BattleSystemSelection battleSystem = new BattleSystemSelection();

        // use selected data
        [EditorHelp("Use Selected Data", "Use combatants stored in selected data.", "")]
        public bool useSelectedData = false;

        /// <summary>
        /// Only read when useSelectedData is true. In that case combatantSetting is ignored and the
        /// groups of the stored combatants are spawned instead.
        /// </summary>
        [EditorCondition("useSelectedData", true)]
        [EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;

        // else combatant
        [EditorElseCondition]
        [EditorEndCondition]
        public BattleCombatant combatantSetting = new BattleCombatant();

        // spawn all
        [EditorHelp("Spawn Group", "Spawn all members of the combatant's battle group.", "")]
        [EditorSeparator]
        public bool spawnAll = false;

        // despawn
        [EditorHelp("Despawn", "Despawn the group after a defined amount of time.\n" +
                "The group will only be despawned if none of the battle members is currently in battle.", "")]
        public bool despawn = false;

        /// <summary>
        /// Evaluated once for each group passed to Spawn, not once per Execute, so a value that
        /// varies can give each group a different timer.
        /// </summary>
        [EditorFoldout("Despawn Time (s)", "The time in seconds until the group will be despawned.\n" +
            "The group will only be despawned if none of the battle members is currently in battle.", "")]
        [EditorCondition("despawn", true)]
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorEndFoldout]
        public FloatValue<SchematicObjectSelection> despawnTime;

        // store selected data
        [EditorHelp("Store Selected Data", "Store the spawned combatants in selected data.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Store in Selected Data")]
        public bool useStoreSelectedData = false;

        /// <summary>
        /// Only applied when storing is enabled and at least one combatant was collected. Otherwise
        /// the existing selected data is left untouched.
        /// </summary>
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorCondition("useStoreSelectedData", true)]
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorEndFoldout()]
        public SelectedDataChange<SchematicObjectSelection> dataChange;


        // execute
        public override void Execute(Schematic schematic)
        {
            // A null list also acts as the "don't store" flag: Spawn tests storeData for null
            // instead of re-reading useStoreSelectedData.
            var storeData = this.useStoreSelectedData ? new System.Collections.Generic.List<Combatant>() : null;
            // Evaluated once, even when atLastPosition is set, and shared by every group spawned
            // in this call. Several groups from selected data therefore all receive the same
            // position.
            var pos = this.position.GetValue(schematic);
            if (this.useSelectedData)
            {
                // Entries are not null-checked before .Group is read, so this path relies on the
                // helper returning only real combatants.
                var data = this.selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetCombatants);
                // Holds the groups already spawned. For example, with selected combatants A1, A2
                // (group A) and B1 (group B), Spawn runs twice: once for A and once for B.
                var tmp = new System.Collections.Generic.HashSet<Group>();
                for (var a = 0; a < data.Count; a++)
                {
                    if (!tmp.Contains(data[a].Group))
                    {
                        tmp.Add(data[a].Group);
                        // The group, not the individual combatant, is spawned. Spawn places the
                        // group's leader, which may differ from the selected combatant data[a].
                        Spawn(schematic, data[a].Group, pos, ref storeData);
                    }
                }
            }
            else if (ORK.Access.Combatant.HasSpawnCreationAuthority)
            {
                // Only reached when selected data is off and HasSpawnCreationAuthority is true.
                // Without that authority nothing is spawned, but the node still finishes. A null
                // group from GetGroup is handled inside Spawn.
                Spawn(schematic, this.combatantSetting.GetGroup(true, pos), pos, ref storeData);
            }

            // storeData is non-null whenever useStoreSelectedData is true, so Count is safe here.
            // An empty result skips the change entirely, even for the Clear type.
            if (this.useStoreSelectedData && storeData.Count > 0)
            {
                // set selected data
                if (ListChangeType.Clear == this.dataChange.changeType)
                {
                    // Clear does not need the collected combatants, so null is passed instead of
                    // the list.
                    this.dataChange.Change(null, schematic);
                }
                else
                {
                    this.dataChange.Change(storeData, schematic);
                }
            }

            // Runs on every path, whether or not anything spawned.
            schematic.NodeFinished(this.next);
        }


        // creates the combatants
        private void Spawn(Schematic schematic, Group group, Vector3 pos, ref System.Collections.Generic.List<Combatant> storeData)
        {
            // A null group, for example from combatantSetting, is silently skipped and nothing is
            // stored for it.
            if (group != null)
            {
                // Assigned before the leader is spawned, so the spawned group already carries the
                // chosen battle system.
                group.BattleSystem = this.battleSystem.GetBattleSystem();

                if (this.despawn)
                {
                    // Replaces any existing spawn origin on the group with one that holds the
                    // despawn time evaluated here.
                    group.SpawnOrigin = new SpawnOrigin(group, this.despawnTime.GetValue(schematic));
                }

                if (this.atLastPosition)
                {
                    // Uses the stored last position and ignores pos, rotation and scale entirely.
                    group.Leader.Object.SpawnAtLastPositionAccess();
                }
                else
                {
                    // Only the leader is placed here. The rotation and scale vectors are paired
                    // with their enable flags, so the zero vectors passed when a flag is off
                    // travel with a false flag.
                    group.Leader.Object.SpawnAccess(pos, this.setRotation,
                        this.setRotation ? this.rotation.GetValue(schematic) : Vector3.zero,
                        this.setScale, this.setScale ? this.scale.GetValue(schematic) : Vector3.zero);
                }
                
                // The rest of the group is spawned only after the leader has been placed, so the
                // leader's position is already set when SpawnGroup runs.
                if (spawnAll)
                {
                    ORK.Access.Group.SpawnGroup(group, true, true);
                    if (storeData != null)
                    {
                        // With spawnAll, the list is passed by ref to group.GetBattle instead of
                        // storing only the leader.
                        group.GetBattle(ref storeData);
                    }
                }
                else if (storeData != null)
                {
                    // Without spawnAll, only the leader is stored, even if the group has more
                    // members.
                    storeData.Add(group.Leader);
                }
            }
        }


        // node details
        public override string GetNodeDetails()
        {
            // The position is appended even when atLastPosition is set and the position is not
            // used.
            return (this.useSelectedData ? this.selectedData.ToString() : this.combatantSetting.ToString()) + ": " + this.position;
        }
    } // class end



    // respawn combatant
    [EditorHelp("Respawn Combatant", "Respawns a combatant's group that was spawned by a 'Combatant Spawner' component.\nThe respawn only happens if the spawn conditions are still valid and after the defined respawn time of the component.", "")]
    [NodeInfo("Combatant/Spawn")]
    public class RespawnCombatantNode : BaseSchematicNode
    {
        // force respawn
        [EditorHelp("Force Respawn", "Force the combatant spawner's respawn even if a battle member of the combatant's group is still alive.\n" +
                    "If disabled, respawn only happens if all battle members of the combatant's group are dead.", "")]
        public bool force = false;

        // action
        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();


        // execute
        public override void Execute(Schematic schematic)
        {
            // Resolves every combatant of the selected objects. The list can contain nulls, which
            // the loop skips.
            System.Collections.Generic.List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            var tmp = new System.Collections.Generic.HashSet<Group>();

            for (var a = 0; a < combatants.Count; a++)
            {
                // A combatant is skipped if it is null or if its group was already handled by an
                // earlier combatant in the list.
                if (combatants[a] != null && !tmp.Contains(combatants[a].Group))
                {
                    // Groups without a spawn origin, for example ones not created by a spawner,
                    // are skipped but still recorded below, so they are not checked again.
                    if (combatants[a].Group.SpawnOrigin != null)
                    {
                        // Passes the force setting through. Whether a respawn actually happens is
                        // decided inside CheckRespawn.
                        combatants[a].Group.SpawnOrigin.CheckRespawn(this.force, true);
                    }
                    // Recorded after the check, so each group gets at most one respawn check per
                    // Execute.
                    tmp.Add(combatants[a].Group);
                }
            }

            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            return this.usedObject.ToString();
        }
    } // class end



    // start combatant spawner
    [EditorHelp("Start Combatant Spawner", "Starts a combatant spawner, i.e. spawn's the combatants if they aren't yet spawned.\nThe selected object must have a correctly set up 'Combatant Spawner' component attached.", "")]
    [NodeInfo("Game Object/Component", "Combatant/Spawn")]
    public class StartCombatantSpawnerNode : BaseSchematicNode
    {
        // object
        [EditorTitleLabel("Combatant Spawner Object")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();


        // execute
        public override void Execute(Schematic schematic)
        {
            // GetInChildren yields a single spawner across the selected objects, so only that one
            // is started even if several objects are selected. If none is found, the node just
            // finishes.
            var spawner = ComponentHelper.GetInChildren<CombatantSpawner>(this.onObject.GetObjects(schematic));
            if (spawner != null)
            {
                // Started from outside the spawner's own trigger. Any spawning is left to the
                // spawner.
                spawner.ExternalStart();
            }

            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            return this.onObject.ToString();
        }
    } // class end



    // despawn combatant spawner
    [EditorHelp("Despawn Combatant Spawner", "Despawns all combatants of a combatant spawner, i.e. removes the combatants, making them available for being spawned again by the combatant spawner (but not respawning them automatically).\nThe selected object must have a correctly set up 'Combatant Spawner' component attached.", "")]
    [NodeInfo("Game Object/Component", "Combatant/Spawn")]
    public class DespawnCombatantSpawnerNode : BaseSchematicNode
    {
        // object
        [EditorTitleLabel("Combatant Spawner Object")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();


        // execute
        public override void Execute(Schematic schematic)
        {
            // Same lookup as the start node: one spawner at most, and nothing happens if none is
            // found.
            var spawner = ComponentHelper.GetInChildren<CombatantSpawner>(this.onObject.GetObjects(schematic));
            if (spawner != null)
            {
                // Despawns the spawner's combatants without triggering a respawn from this node.
                spawner.Despawn();
            }

            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            return this.onObject.ToString();
        }
    } // class end



    // block conditional prefabs
    [EditorHelp("Block Conditional Prefabs", "Blocks or unblocks using conditional prefabs on a combatant.", "")]
    [NodeInfo("Combatant/Spawn")]
    public class BlockConditionalPrefabsNode : BaseSchematicNode
    {
        // block type
        [EditorHelp("Block/Unblock", "If enabled, blocks the combatant's conditional prefabs (and returns to the default prefab).\nIf disabled, allows using conditional prefabs.", "")]
        public bool block = false;

        // combatant
        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();


        // execute
        public override void Execute(Schematic schematic)
        {
            // Null entries in the returned list are skipped below.
            var combatants = this.usedObject.GetCombatants(schematic);
            for (var a = 0; a < combatants.Count; a++)
            {
                if (combatants[a] != null)
                {
                    // Sets the same flag value on every combatant's object. Running the node with
                    // block false undoes an earlier block.
                    combatants[a].Object.BlockConditionalPrefabs = this.block;
                }
            }

            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + (this.block ? "Block" : "Unblock");
        }
    } // class end



    // set combatant game object
    [EditorHelp("Set Combatant Game Object", "Sets a combatant's game object.\nThis is only done if the game object doesn't already have a combatant.\nIf the combatant already had a game object, it'll be destroyed.", "")]
    [NodeInfo("Combatant/Spawn")]
    public class SetCombatantGameObjectNode : BaseSchematicNode
    {
        // combatant
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();


        // game object
        [EditorSeparator]
        [EditorTitleLabel("Game Object Settings")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();


        // execute
        public override void Execute(Schematic schematic)
        {
            // Only a single combatant is used here, even if the selection resolves to more.
            var combatant = this.usedObject.GetCombatant(schematic);
            if (combatant != null)
            {
                var go = this.usedObject2.GetObject(schematic);
                // The object is assigned only if it has no CombatantComponent yet, so an object
                // that already carries a combatant is never taken over. A null object is ignored.
                if (go != null && go.GetComponent<CombatantComponent>() == null)
                {
                    combatant.GameObject = go;
                }
            }

            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + this.usedObject2.ToString();
        }
    } // class end



    // join battle group
    [EditorHelp("Join Battle Group", "A combatant joins the battle group of a group.\nThe combatant also joins the group if it isn't a member of it yet, or rejoins the active members if it's is an inactive member.\nIf the combatant doesn't exist, it'll be created using the start level/class level settings.", "")]
    [NodeInfo("Group/Battle Group")]
    public class JoinBattleGroupNode : BaseSchematicNode
    {
        // group
        public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

        // use actor or combatant
        [EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, no one joins the battle group.", "")]
        [EditorSeparator]
        public bool actor = false;

        // actor
        [EditorTitleLabel("Combatant")]
        [EditorCondition("actor", true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        // combatant
        [EditorHelp("Combatant", "Select the combatant that will join the battle group.", "")]
        [EditorElseCondition]
        public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

        // passive
        [EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions but can still be targeted.\n" +
            "E.g. use this for creating destructable objects like crates.\n" +
            "Please note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have any effect on them.")]
        [EditorSeparator]
        public bool isPassive = false;

        // passive mode
        [EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
        [EditorIndent]
        [EditorCondition("isPassive", true)]
        [EditorEndCondition(2)]
        public bool passiveMustDefeat = false;

        // set battle group index
        [EditorHelp("Set Battle Group Index", "Define the position the combatant should have in the battle group.\nGroup indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc.Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings'.")]
        public bool setBattleGroupIndex = false;

        // battleGroupIndex
        [EditorHelp("Battle Group Index", "Define the index in the battle group this combatant should have.\nGroup indexes start at 0, e.g. index 0 is the first member, index 2 is the 3rd member, etc.Only used when using 'Use Empty Battle Positions' in the player/group settings in 'Game > Game Settings'")]
        [EditorIndent]
        [EditorLimit(0)]
        [EditorCondition("setBattleGroupIndex", true)]
        [EditorEndCondition]
        public int battleGroupIndex = 0;

        // store selected data
        [EditorHelp("Store Selected Data", "Store the combatant in selected data.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Store in Selected Data")]
        public bool useStoreSelectedData = false;

        // changing selected data
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorCondition("useStoreSelectedData", true)]
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorEndFoldout()]
        public SelectedDataChange<SchematicObjectSelection> dataChange;


        //execute
        public override void Execute(Schematic schematic)
        {
            System.Collections.Generic.List<Combatant> storeData = this.useStoreSelectedData ? new System.Collections.Generic.List<Combatant>() : null;
            // Resolved once and not null-checked. The asset branch below calls group.GetMember on
            // it directly.
            Group group = this.groupSelection.GetGroup(schematic);
            if (this.actor)
            {
                System.Collections.Generic.List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                for (int a = 0; a < combatants.Count; a++)
                {
                    if (combatants[a] != null)
                    {
                        // Each non-null combatant from the selected objects joins the group's
                        // battle group, in list order.
                        ORK.Access.Group.JoinBattle(group, combatants[a]);
                        // The index is applied only when both the node setting and the game's
                        // useEmptyBattlePositions are on. If either is off, the combatant keeps
                        // whatever position JoinBattle gave it.
                        if (this.setBattleGroupIndex && ORK.GameSettings.playerGroup.useEmptyBattlePositions)
                        {
                            combatants[a].Battle.BattleGroupIndex = this.battleGroupIndex;
                            // The sort runs after every single assignment. With several combatants
                            // and the same index, later joins are sorted in after earlier ones.
                            combatants[a].Group.SortBattleGroupWithEmptyPositions();
                        }

                        if (storeData != null)
                        {
                            storeData.Add(combatants[a]);
                        }
                    }
                }
            }
            else if (this.combatant.StoredAsset != null)
            {
                // An existing member with these settings is reused, so running the node twice does
                // not create a second copy.
                var member = group.GetMember(this.combatant.StoredAsset.Settings);
                if (member == null)
                {
                    // Creates the combatant in the group only when no member with these settings
                    // exists yet.
                    member = ORK.Access.Combatant.CreateInstance(this.combatant.StoredAsset.Settings, group, false, false);
                    if (this.isPassive)
                    {
                        // Passive mode is applied only to a newly created member. A reused member
                        // keeps its current passive state.
                        member.SetPassive(true, this.passiveMustDefeat);
                    }
                }
                // Guards against CreateInstance returning null. It is also true for a reused
                // member.
                if (member != null)
                {
                    ORK.Access.Group.JoinBattle(group, member);
                    if (this.setBattleGroupIndex && ORK.GameSettings.playerGroup.useEmptyBattlePositions)
                    {
                        member.Battle.BattleGroupIndex = this.battleGroupIndex;
                        member.Group.SortBattleGroupWithEmptyPositions();
                    }

                    if (storeData != null)
                    {
                        storeData.Add(member);
                    }
                }
            }

            // storeData exists whenever useStoreSelectedData is true. An empty list leaves the
            // selected data unchanged.
            if (this.useStoreSelectedData && storeData.Count > 0)
            {
                // set selected data
                if (ListChangeType.Clear == this.dataChange.changeType)
                {
                    // Clear only needs the change type, so null is passed in place of the list.
                    this.dataChange.Change(null, schematic);
                }
                else
                {
                    this.dataChange.Change(storeData, schematic);
                }
            }

            // The node always continues, even if no one joined.
            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            // Shows the object selection or the combatant asset, depending on which source the
            // node uses.
            return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
        }
    } // class end



    // leave battle group
    [EditorHelp("Leave Battle Group", "A combatant leaves the battle group of it's group.\nThe combatant will still remain an active member of the group.\n" +
        "The combatant won't leave the battle group if it's a locked battle member.", "")]
    [NodeInfo("Group/Battle Group")]
    public class LeaveBattleGroupNode : BaseSchematicNode
    {
        // group
        public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

        // use actor or combatant
        [EditorHelp("Use Game Object", "The combatant of a game object is used.\nIf the game object doesn't have a combatant, no one leaves the battle group.", "")]
        [EditorSeparator]
        public bool actor = false;

        // actor
        [EditorTitleLabel("Combatant")]
        [EditorCondition("actor", true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        // combatant
        [EditorHelp("Combatant", "Select the combatant that will leave the battle group.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

        // destroy prefab
        [EditorHelp("Destroy Prefab", "If the combatant's prefab is currently spawned in the scene, it will be destroyed.\n" +
            "If disabled, the prefab won't be destroyed.", "")]
        public bool destroyPrefab = true;

        // store selected data
        [EditorHelp("Store Selected Data", "Store the combatant in selected data.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Store in Selected Data")]
        public bool useStoreSelectedData = false;

        // changing selected data
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorCondition("useStoreSelectedData", true)]
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorEndFoldout()]
        public SelectedDataChange<SchematicObjectSelection> dataChange;


        //execute
        public override void Execute(Schematic schematic)
        {
            // As in the join node, a null list means storing is disabled.
            System.Collections.Generic.List<Combatant> storeData = this.useStoreSelectedData ? new System.Collections.Generic.List<Combatant>() : null;
            // Resolved once and not null-checked. The asset branch calls group.GetMember on it
            // directly.
            Group group = this.groupSelection.GetGroup(schematic);
            if (this.actor)
            {
                System.Collections.Generic.List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                for (int a = 0; a < combatants.Count; a++)
                {
                    if (combatants[a] != null)
                    {
                        // The destroyPrefab setting is passed through unchanged for every
                        // combatant.
                        ORK.Access.Group.LeaveBattle(group, combatants[a], this.destroyPrefab);
                        if (storeData != null)
                        {
                            // Stored regardless of whether LeaveBattle actually removed the
                            // combatant from the battle group.
                            storeData.Add(combatants[a]);
                        }
                    }
                }
            }
            else if (this.combatant.StoredAsset != null)
            {
                // Unlike the join node, a missing member is never created: if the group has no
                // member with these settings, nothing happens.
                var member = group.GetMember(this.combatant.StoredAsset.Settings);
                if (member != null)
                {
                    // Same call as the object branch, with the same destroyPrefab setting.
                    ORK.Access.Group.LeaveBattle(group, member, this.destroyPrefab);
                    if (storeData != null)
                    {
                        storeData.Add(member);
                    }
                }
            }

            // Same rule as the other nodes: no change is applied when nothing was collected.
            if (this.useStoreSelectedData && storeData.Count > 0)
            {
                // set selected data
                if (ListChangeType.Clear == this.dataChange.changeType)
                {
                    // Clear ignores the collected combatants.
                    this.dataChange.Change(null, schematic);
                }
                else
                {
                    this.dataChange.Change(storeData, schematic);
                }
            }

            // The node continues whether or not anyone left.
            schematic.NodeFinished(this.next);
        }


        // node details
        public override string GetNodeDetails()
        {
            // Same summary as the join node: the source selection the node is set to use.
            return this.actor ? this.usedObject.ToString() : this.combatant.ToString();
        }
    } // class end
} // namespace end
