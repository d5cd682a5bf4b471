/*
 * Resolves ORK combatants from the object selections used by Makinom data calls, formula calls,
 * schematics and battle AI calls. Each selection type has a single-result GetCombatant and a
 * list-returning GetCombatants, and the IObjectSelection overloads dispatch to them by the
 * selection's runtime type. Every resolver first looks for a combatant directly (user, target,
 * group leader, actor, selected data) and otherwise collects game objects. It then applies the
 * root and child-object settings to those game objects, in that order, and reads the combatant
 * from the result. Temporary object, game object and handler lists are handed to Maki.Pooling once
 * they have been read.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Formulas;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.AI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Extension and helper methods that turn a configured object selection plus its call context
    /// into combatants, with no state of their own.
    /// </summary>
    public static class ObjectSelectionExtensions
    {
        /// <summary>
        /// Returns the first combatant found for the actor, or null for a null actor. Sources are
        /// tried in this order: the actor's own Objects, then its connected objects from
        /// GetObjects, then the game objects from Get. For example, with Objects holding A (no
        /// combatant) and B (combatant), B is returned and GetObjects and Get are never called.
        /// </summary>
        public static Combatant CombatantFromActor(this SchematicRuntimeActor actor, Schematic schematic)
        {
            if (actor != null)
            {
                Combatant combatant = null;
                // get combatant from actor's objects
                for (int i = 0; i < actor.Objects.Count; i++)
                {
                    // ToCombatant is tried on each entry, and the first non-null result ends the
                    // search.
                    combatant = actor.Objects[i].ToCombatant();
                    if (combatant != null)
                    {
                        return combatant;
                    }
                }
                // get combatant from connected object
                var objectList = actor.GetObjects(schematic);
                // GetObjects may return null, in which case this source is skipped and the game
                // object fallback runs.
                if (objectList != null)
                {
                    for (int i = 0; i < objectList.Count; i++)
                    {
                        combatant = objectList[i].ToCombatant();
                        if (combatant != null)
                        {
                            // The pooled list is handed back before the early return, because the
                            // later hand-off on the no-match path is skipped here.
                            Maki.Pooling.ObjectLists.Add(objectList);
                            return combatant;
                        }
                    }
                    // Reached only when no connected object gave a combatant. The list is still
                    // handed back before falling through to the game object search.
                    Maki.Pooling.ObjectLists.Add(objectList);
                }
                // get combatant from actor's objects gameobjects
                var gameObjectList = actor.Get(schematic);
                // Last fallback: the combatant is taken from the actor's game objects. It may be
                // null, and that null is returned as the result.
                combatant = gameObjectList.GetFirstCombatant();
                // The game object list is handed to the pool after reading, and it is not used
                // again here.
                Maki.Pooling.GameObjectLists.Add(gameObjectList);
                return combatant;
            }
            // A null actor yields null without touching any pool.
            return null;
        }

        /// <summary>
        /// Appends every combatant found for the actor to list, or leaves it untouched for a null
        /// actor. Unlike CombatantFromActor, it does not stop at the first hit: all of the actor's
        /// Objects and all connected objects contribute. Nothing checks for duplicates, so a
        /// combatant reachable through both sources is added twice.
        /// </summary>
        public static void CombatantsFromActor(ref List<Combatant> list, SchematicRuntimeActor actor, Schematic schematic)
        {
            if (actor != null)
            {
                // get combatant from actor's objects
                for (int i = 0; i < actor.Objects.Count; i++)
                {
                    Combatant combatant = actor.Objects[i].ToCombatant();
                    if (combatant != null)
                    {
                        list.Add(combatant);
                    }
                }
                // get combatant from connected object
                var objectList = actor.GetObjects(schematic);
                if (objectList != null)
                {
                    for (int i = 0; i < objectList.Count; i++)
                    {
                        Combatant combatant = objectList[i].ToCombatant();
                        if (combatant != null)
                        {
                            list.Add(combatant);
                        }
                    }
                    Maki.Pooling.ObjectLists.Add(objectList);
                }
                // The game object fallback runs only when list is still empty. This includes any
                // entries the caller already put in list, so a non-empty incoming list suppresses
                // the fallback. The callers in this class always pass a new, empty list.
                if (list.Count == 0)
                {
                    // get combatant from actor's objects gameobjects
                    var gameObjectList = actor.Get(schematic);
                    // The ref parameter is reassigned to the list returned by GetCombatants, so
                    // the caller's list instance is replaced rather than appended to.
                    list = gameObjectList.GetCombatants();
                    Maki.Pooling.GameObjectLists.Add(gameObjectList);
                }
            }
        }

        /// <summary>
        /// Walks the selected data handlers in order and returns the first combatant found, or
        /// null. For each non-null handler, the stored value under key is tried first. If that
        /// yields nothing and either useRoot or a child object is configured, the handler's game
        /// object is resolved and searched. The handlers list is handed to the pool on every path,
        /// so callers must not use it afterwards.
        /// </summary>
        public static Combatant CombatantFromSelectedData(List<SelectedDataHandler> handlers, string key,
                                                          bool onlyGameObjects, bool useRoot,
                                                          ChildObjectSettings childObject)
        {
            Combatant combatant = null;
            // An empty handler list skips the loop but still reaches the pool hand-off below.
            if (handlers.Count > 0)
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        // The combatant is read straight from the data stored under key. A hit
                        // ends the search with no game object adjustment.
                        combatant = handlers[i].Get(key).GetCombatant();
                        if (combatant != null)
                        {
                            break;
                        }
                        // The game object path runs only when root or child resolution is enabled.
                        // Without either, the combatant would be read from the same value that
                        // just failed, so the handler is skipped.
                        if (combatant == null && (useRoot || childObject.UseChild))
                        {
                            // onlyGameObjects chooses between GetOnlyGameObject and GetGameObject
                            // for reading the handler's value.
                            GameObject gameObject = onlyGameObjects
                                                  ? handlers[i].GetOnlyGameObject(key)
                                                  : handlers[i].GetGameObject(key);
                            if (gameObject != null)
                            {
                                // Root comes first, so the child object is then looked up under
                                // the hierarchy root rather than under the stored object.
                                if (useRoot)
                                {
                                    gameObject = gameObject.transform.root.gameObject;
                                }
                                if (childObject.UseChild)
                                {
                                    gameObject = childObject.GetChild(gameObject);
                                }
                                // A miss on this handler continues the loop with the next one.
                                combatant = gameObject.GetCombatant();
                                if (combatant != null)
                                {
                                    break;
                                }
                                gameObject = null;
                            }
                        }
                    }
                }
            }
            // Runs after the loop whether or not a combatant was found, including when handlers is
            // empty.
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            return combatant;
        }

        /// <summary>
        /// Appends to list every combatant found across all non-null handlers for key; it does not
        /// stop at the first hit. The handlers list is handed to the pool at the end, as in
        /// CombatantFromSelectedData.
        /// </summary>
        public static void CombatantsFromSelectedData(ref List<Combatant> list, List<SelectedDataHandler> handlers, string key, bool onlyGameObjects, bool useRoot, ChildObjectSettings childObject)
        {
            if (handlers.Count > 0)
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        // GetCombatantsCheck collects combatants from the stored value into list,
                        // and its result decides whether the game object path runs. That path runs
                        // only on a false result and only when root or child resolution is
                        // enabled.
                        if (!handlers[i].Get(key).GetCombatantsCheck(ref list) && (useRoot || childObject.UseChild))
                        {
                            var gameObjects = onlyGameObjects
                                            ? handlers[i].GetOnlyGameObjects(key)
                                            : handlers[i].GetGameObjects(key);
                            // Each entry is replaced in place by its root and then its child
                            // object, so the pooled list holds the adjusted objects once the loop
                            // is done.
                            for (int j = 0; j < gameObjects.Count; j++)
                            {
                                if (useRoot)
                                {
                                    gameObjects[j] = gameObjects[j].transform.root.gameObject;
                                }
                                if (childObject.UseChild)
                                {
                                    gameObjects[j] = childObject.GetChild(gameObjects[j]);
                                }
                                // Entries without a combatant are skipped silently.
                                Combatant combatant = gameObjects[j].GetCombatant();
                                if (combatant != null)
                                {
                                    list.Add(combatant);
                                }
                            }
                            // This game object list comes from the current handler, so it is
                            // handed back inside the loop, once per handler that used the game
                            // object path.
                            Maki.Pooling.GameObjectLists.Add(gameObjects);
                        }
                    }
                }
            }
            // The handlers list is handed back even when it was empty.
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
        }

        /// <summary>
        /// Dispatches on the runtime type of selection. The call is cast with as, so a call of the
        /// wrong type reaches the typed overload as null, and that overload then returns null. A
        /// selection type not listed here returns null.
        /// </summary>
        public static Combatant GetCombatant(this IObjectSelection selection, IDataCall call)
        {
            if (selection is GameObjectSelection)
            {
                return ((GameObjectSelection)selection).GetCombatant(call as DataCall);
            }
            else if (selection is FormulaObjectSelection)
            {
                return ((FormulaObjectSelection)selection).GetCombatant(call as FormulaCall);
            }
            else if (selection is SchematicObjectSelection)
            {
                return ((SchematicObjectSelection)selection).GetCombatant(call as Schematic);
            }
            else if (selection is BattleAIObjectSelection)
            {
                // BattleAIObjectSelection has its own GetCombatant overload, which is called here
                // with the call cast to BattleAICall.
                return ((BattleAIObjectSelection)selection).GetCombatant(call as BattleAICall);
            }
            return null;
        }

        /// <summary>
        /// Returns one combatant for a game object selection, or null when call is null or nothing
        /// matches. Cases that already yield a combatant (User, Target, ActiveGroup, SelectedData)
        /// return it as is. Cases that yield a game object go through the shared root/child step at
        /// the end.
        /// </summary>
        public static Combatant GetCombatant(this GameObjectSelection selection, DataCall call)
        {
            Combatant combatant = null;
            if (call != null)
            {
                GameObject gameObject = null;
                // For User and Target, the call's object is tried as a combatant first. Its game
                // object is kept only when that fails, so root and child settings apply only on
                // the fallback.
                if (selection.type == GameObjectType.User)
                {
                    combatant = call.User.ToCombatant();
                    if (combatant == null)
                    {
                        gameObject = call.UserGameObject;
                    }
                }
                else if (GameObjectType.Target == selection.type)
                {
                    combatant = call.Target.ToCombatant();
                    if (combatant == null)
                    {
                        gameObject = call.TargetGameObject;
                    }
                }
                else if (GameObjectType.ActiveGroup == selection.type)
                {
                    // The active group's leader is used as is, and a null leader gives a null
                    // result, since no game object is set for this case.
                    combatant = ORK.Game.ActiveGroup.Leader;
                }
                else if (GameObjectType.SelectedData == selection.type)
                {
                    // SelectedData resolves root and child itself inside
                    // CombatantFromSelectedData, and the handler list it receives is handed to the
                    // pool there.
                    combatant =
                        CombatantFromSelectedData(selection.selectedData.GetHandlers(call),
                                                  selection.selectedData.key.GetValue(call),
                                                  selection.selectedOnlyGameObjects,
                                                  selection.useRoot,
                                                  selection.childObject);
                }
                else if (GameObjectType.SelectedGameObject == selection.type)
                {
                    // Only the selected interaction's game object is taken here. The combatant is
                    // then read from it in the shared step below.
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObject = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (GameObjectType.GridGroup == selection.type)
                {
                    // The grid key is evaluated against the call, and an unknown grid leaves
                    // gameObject null, giving a null result.
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(call));
                    if (grid != null)
                    {
                        gameObject = grid.GameObject;
                    }
                }
                else if (GameObjectType.GridIndex == selection.type)
                {
                    // Only the first cell object is used in the single-result form, whereas
                    // GetCombatants collects all cell objects.
                    gameObject = selection.gridIndex.GetFirstCellObject(call);
                }
                // This step is skipped whenever a combatant was already found or no game object
                // was selected.
                if (combatant == null && gameObject != null)
                {
                    // Root before child: with a chosen object nested under root R, the child
                    // object is searched for under R.
                    if (selection.useRoot)
                    {
                        gameObject = gameObject.transform.root.gameObject;
                    }
                    if (selection.childObject.UseChild)
                    {
                        gameObject = selection.childObject.GetChild(gameObject);
                    }
                    combatant = gameObject.GetCombatant();
                }
            }
            return combatant;
        }

        /// <summary>
        /// Same resolution as the DataCall overload, case for case, but with FormulaObjectType
        /// values and with keys and grid indexes evaluated against the formula call.
        /// </summary>
        public static Combatant GetCombatant(this FormulaObjectSelection selection, FormulaCall call)
        {
            Combatant combatant = null;
            if (call != null)
            {
                GameObject gameObject = null;
                if (selection.type == FormulaObjectType.User)
                {
                    combatant = call.User.ToCombatant();
                    if (combatant == null)
                    {
                        gameObject = call.UserGameObject;
                    }
                }
                else if (FormulaObjectType.Target == selection.type)
                {
                    combatant = call.Target.ToCombatant();
                    if (combatant == null)
                    {
                        gameObject = call.TargetGameObject;
                    }
                }
                else if (FormulaObjectType.ActiveGroup == selection.type)
                {
                    combatant = ORK.Game.ActiveGroup.Leader;
                }
                else if (FormulaObjectType.SelectedData == selection.type)
                {
                    combatant =
                        CombatantFromSelectedData(selection.selectedData.GetHandlers(call),
                                                  selection.selectedData.key.GetValue(call),
                                                  selection.selectedOnlyGameObjects,
                                                  selection.useRoot,
                                                  selection.childObject);
                }
                else if (FormulaObjectType.SelectedGameObject == selection.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObject = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (FormulaObjectType.GridGroup == selection.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(call));
                    if (grid != null)
                    {
                        gameObject = grid.GameObject;
                    }
                }
                else if (FormulaObjectType.GridIndex == selection.type)
                {
                    gameObject = selection.gridIndex.GetFirstCellObject(call);
                }
                // Shared tail for the cases that only produced a game object: root first, then
                // child, then the combatant lookup.
                if (combatant == null && gameObject != null)
                {
                    if (selection.useRoot)
                    {
                        gameObject = gameObject.transform.root.gameObject;
                    }
                    if (selection.childObject.UseChild)
                    {
                        gameObject = selection.childObject.GetChild(gameObject);
                    }
                    combatant = gameObject.GetCombatant();
                }
            }
            return combatant;
        }

        /// <summary>
        /// Single-combatant resolution for schematic selections, returning null for a null
        /// schematic. The actor-based cases (FixedActor, Machine, StartingObject) go through
        /// CombatantFromActor. Prefab, camera, selection, grid and grid-index cases collect a game
        /// object for the shared root/child step.
        /// </summary>
        public static Combatant GetCombatant(this SchematicObjectSelection selection, Schematic schematic)
        {
            Combatant combatant = null;
            if (schematic != null)
            {
                GameObject gameObject = null;
                if (selection.type == SchematicObjectType.FixedActor)
                {
                    // GetActor may return null for the configured actorID, and CombatantFromActor
                    // then returns null.
                    combatant = CombatantFromActor(schematic.GetActor(selection.actorID), schematic);
                }
                else if (SchematicObjectType.AnyPrefab == selection.type)
                {
                    // Only the first spawned prefab matching both prefab IDs is used. A null
                    // result leaves the combatant null.
                    gameObject = schematic.GetFirstSpawnedPrefab(selection.prefabID, selection.prefabID2);
                }
                else if (SchematicObjectType.ActiveGroup == selection.type)
                {
                    combatant = ORK.Game.ActiveGroup.Leader;
                }
                else if (SchematicObjectType.Machine == selection.type)
                {
                    // Machine and StartingObject are checked for null here before being passed on
                    // as actors.
                    if (schematic.MachineObject != null)
                    {
                        combatant = CombatantFromActor(schematic.MachineObject, schematic);
                    }
                }
                else if (SchematicObjectType.StartingObject == selection.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        combatant = CombatantFromActor(schematic.StartingObject, schematic);
                    }
                }
                else if (SchematicObjectType.DefaultCamera == selection.type)
                {
                    // A schematic without a camera leaves gameObject null, so the result stays
                    // null.
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        gameObject = camera.gameObject;
                    }
                }
                else if (SchematicObjectType.SelectedData == selection.type)
                {
                    combatant =
                        CombatantFromSelectedData(selection.selectedData.GetHandlers(schematic),
                                                  selection.selectedData.key.GetValue(schematic),
                                                  selection.selectedOnlyGameObjects,
                                                  selection.useRoot,
                                                  selection.childObject);
                }
                else if (SchematicObjectType.SelectedGameObject == selection.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObject = Maki.Game.Interactions.Selected.gameObject;
                    }
                }
                else if (SchematicObjectType.GridGroup == selection.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(schematic));
                    if (grid != null)
                    {
                        gameObject = grid.GameObject;
                    }
                }
                else if (SchematicObjectType.GridIndex == selection.type)
                {
                    gameObject = selection.gridIndex.GetFirstCellObject(schematic);
                }
                // Actor results already come from the actor's own objects, so root and child
                // settings apply only to the game object cases.
                if (combatant == null && gameObject != null)
                {
                    if (selection.useRoot)
                    {
                        gameObject = gameObject.transform.root.gameObject;
                    }
                    if (selection.childObject.UseChild)
                    {
                        gameObject = selection.childObject.GetChild(gameObject);
                    }
                    combatant = gameObject.GetCombatant();
                }
            }
            return combatant;
        }

        /// <summary>
        /// List counterpart of the IObjectSelection GetCombatant dispatcher. A selection type not
        /// listed here returns null instead of an empty list, while the typed overloads in this
        /// class always return a list.
        /// </summary>
        public static List<Combatant> GetCombatants(this IObjectSelection selection, IDataCall call)
        {
            if (selection is GameObjectSelection)
            {
                return ((GameObjectSelection)selection).GetCombatants(call as DataCall);
            }
            else if (selection is FormulaObjectSelection)
            {
                return ((FormulaObjectSelection)selection).GetCombatants(call as FormulaCall);
            }
            else if (selection is SchematicObjectSelection)
            {
                return ((SchematicObjectSelection)selection).GetCombatants(call as Schematic);
            }
            else if (selection is BattleAIObjectSelection)
            {
                return ((BattleAIObjectSelection)selection).GetCombatants(call as BattleAICall);
            }
            return null;
        }

        /// <summary>
        /// Returns a new list of combatants for a game object selection, never null: a null call or
        /// no match gives an empty list. Direct combatant hits fill list at once. Game object cases
        /// fill a pooled gameObjects list, which is converted at the end.
        /// </summary>
        public static List<Combatant> GetCombatants(this GameObjectSelection selection, DataCall call)
        {
            // list stays null to signal that the game object conversion below must run. The
            // SelectedData branch assigns it even when nothing is found, so that case never falls
            // through to the conversion.
            List<Combatant> list = null;
            List<GameObject> gameObjects = null;
            if (call != null)
            {
                if (selection.type == GameObjectType.User)
                {
                    Combatant combatant = call.User.ToCombatant();
                    if (combatant != null)
                    {
                        list = new List<Combatant>();
                        list.Add(combatant);
                    }
                    else if (call.UserGameObject != null)
                    {
                        // For User, the pooled list is taken only when there is a game object to
                        // add. Otherwise gameObjects stays null and the result is empty.
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(call.UserGameObject);
                    }
                }
                else if (GameObjectType.Target == selection.type)
                {
                    Combatant combatant = call.Target.ToCombatant();
                    if (combatant != null)
                    {
                        list = new List<Combatant>();
                        list.Add(combatant);
                    }
                    else if (call.TargetGameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(call.TargetGameObject);
                    }
                }
                else if (GameObjectType.ActiveGroup == selection.type)
                {
                    // A null leader leaves list null, which becomes an empty list below.
                    if (ORK.Game.ActiveGroup.Leader != null)
                    {
                        list = new List<Combatant>();
                        list.Add(ORK.Game.ActiveGroup.Leader);
                    }
                }
                else if (GameObjectType.SelectedData == selection.type)
                {
                    // CombatantsFromSelectedData appends into this list and hands the handlers
                    // list to the pool itself.
                    list = new List<Combatant>();
                    CombatantsFromSelectedData(ref list,
                                               selection.selectedData.GetHandlers(call),
                                               selection.selectedData.key.GetValue(call),
                                               selection.selectedOnlyGameObjects,
                                               selection.useRoot,
                                               selection.childObject);
                }
                else if (GameObjectType.SelectedGameObject == selection.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(Maki.Game.Interactions.Selected.gameObject);
                    }
                }
                else if (GameObjectType.GridGroup == selection.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(call));
                    if (grid != null && grid.GameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(grid.GameObject);
                    }
                }
                else if (GameObjectType.GridIndex == selection.type)
                {
                    // The pooled list is taken before GetCellObjects fills it through ref. Unlike
                    // the single-result form, every cell object is collected, not only the first.
                    gameObjects = Maki.Pooling.GameObjectLists.Get();
                    selection.gridIndex.GetCellObjects(ref gameObjects, call);
                }
            }
            // gameobjects to combatant(s)
            if (list == null)
            {
                // Only reached when no branch produced combatants directly, including the null
                // call case, where gameObjects is also null and the list stays empty.
                list = new List<Combatant>();
                if (gameObjects != null)
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        // Each entry is first replaced by its root and then by its child object
                        // before the combatant is read.
                        if (selection.useRoot)
                        {
                            gameObjects[i] = gameObjects[i].transform.root.gameObject;
                        }
                        if (selection.childObject.UseChild)
                        {
                            gameObjects[i] = selection.childObject.GetChild(gameObjects[i]);
                        }
                        Combatant combatant = gameObjects[i].GetCombatant();
                        if (combatant != null)
                        {
                            list.Add(combatant);
                        }
                    }
                    // The game object list is handed back only when one was taken, after all
                    // entries have been converted.
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                }
            }
            return list;
        }

        /// <summary>
        /// Same flow as the DataCall list overload, with FormulaObjectType values and keys, grids
        /// and grid indexes evaluated against the formula call. It likewise returns an empty list,
        /// never null, for a null call or no match.
        /// </summary>
        public static List<Combatant> GetCombatants(this FormulaObjectSelection selection, FormulaCall call)
        {
            List<Combatant> list = null;
            List<GameObject> gameObjects = null;
            if (call != null)
            {
                if (selection.type == FormulaObjectType.User)
                {
                    Combatant combatant = call.User.ToCombatant();
                    if (combatant != null)
                    {
                        list = new List<Combatant>();
                        list.Add(combatant);
                    }
                    else if (call.UserGameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(call.UserGameObject);
                    }
                }
                else if (FormulaObjectType.Target == selection.type)
                {
                    Combatant combatant = call.Target.ToCombatant();
                    if (combatant != null)
                    {
                        list = new List<Combatant>();
                        list.Add(combatant);
                    }
                    else if (call.TargetGameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(call.TargetGameObject);
                    }
                }
                else if (FormulaObjectType.ActiveGroup == selection.type)
                {
                    if (ORK.Game.ActiveGroup.Leader != null)
                    {
                        list = new List<Combatant>();
                        list.Add(ORK.Game.ActiveGroup.Leader);
                    }
                }
                else if (FormulaObjectType.SelectedData == selection.type)
                {
                    list = new List<Combatant>();
                    CombatantsFromSelectedData(ref list,
                                               selection.selectedData.GetHandlers(call),
                                               selection.selectedData.key.GetValue(call),
                                               selection.selectedOnlyGameObjects,
                                               selection.useRoot,
                                               selection.childObject);
                }
                else if (FormulaObjectType.SelectedGameObject == selection.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(Maki.Game.Interactions.Selected.gameObject);
                    }
                }
                else if (FormulaObjectType.GridGroup == selection.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(call));
                    if (grid != null && grid.GameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(grid.GameObject);
                    }
                }
                else if (FormulaObjectType.GridIndex == selection.type)
                {
                    gameObjects = Maki.Pooling.GameObjectLists.Get();
                    selection.gridIndex.GetCellObjects(ref gameObjects, call);
                }
            }
            // gameobjects to combatant(s)
            if (list == null)
            {
                // A fresh list is returned here, so callers never receive a pooled list from this
                // method.
                list = new List<Combatant>();
                if (gameObjects != null)
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        if (selection.useRoot)
                        {
                            gameObjects[i] = gameObjects[i].transform.root.gameObject;
                        }
                        if (selection.childObject.UseChild)
                        {
                            gameObjects[i] = selection.childObject.GetChild(gameObjects[i]);
                        }
                        Combatant combatant = gameObjects[i].GetCombatant();
                        if (combatant != null)
                        {
                            list.Add(combatant);
                        }
                    }
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                }
            }
            return list;
        }

        /// <summary>
        /// List resolution for schematic selections. It returns an empty list for a null schematic
        /// or no match, and never null. FixedActor, Machine and StartingObject collect through
        /// CombatantsFromActor. The other cases gather game objects for the conversion loop at the
        /// end.
        /// </summary>
        public static List<Combatant> GetCombatants(this SchematicObjectSelection selection, Schematic schematic)
        {
            List<Combatant> combatants = null;
            List<GameObject> gameObjects = null;
            if (schematic != null)
            {
                if (selection.type == SchematicObjectType.FixedActor)
                {
                    combatants = new List<Combatant>();
                    // The list passed here starts empty, so CombatantsFromActor's game object
                    // fallback runs whenever the actor's objects and connected objects give no
                    // combatant. If that fallback runs, this reference is replaced with its
                    // result.
                    CombatantsFromActor(ref combatants, schematic.GetActor(selection.actorID), schematic);
                }
                else if (SchematicObjectType.AnyPrefab == selection.type)
                {
                    // The spawned prefabs matching both prefab IDs are gathered with null entries
                    // removed. The resulting list goes through the same root/child conversion and
                    // pool hand-off as the pooled lists.
                    gameObjects =
                        ArrayHelper.RemoveAllNull(schematic.GetSpawnedPrefab(selection.prefabID,
                                                                             selection.prefabID2));
                }
                else if (SchematicObjectType.ActiveGroup == selection.type)
                {
                    if (ORK.Game.ActiveGroup.Leader != null)
                    {
                        combatants = new List<Combatant>();
                        combatants.Add(ORK.Game.ActiveGroup.Leader);
                    }
                }
                else if (SchematicObjectType.Machine == selection.type)
                {
                    // For Machine and StartingObject, a null object leaves combatants null, which
                    // gives an empty list below.
                    if (schematic.MachineObject != null)
                    {
                        combatants = new List<Combatant>();
                        CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
                    }
                }
                else if (SchematicObjectType.StartingObject == selection.type)
                {
                    if (schematic.StartingObject != null)
                    {
                        combatants = new List<Combatant>();
                        CombatantsFromActor(ref combatants, schematic.StartingObject, schematic);
                    }
                }
                else if (SchematicObjectType.DefaultCamera == selection.type)
                {
                    Camera camera = schematic.GetCamera();
                    if (camera != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(camera.gameObject);
                    }
                }
                else if (SchematicObjectType.SelectedData == selection.type)
                {
                    combatants = new List<Combatant>();
                    CombatantsFromSelectedData(ref combatants,
                                               selection.selectedData.GetHandlers(schematic),
                                               selection.selectedData.key.GetValue(schematic),
                                               selection.selectedOnlyGameObjects,
                                               selection.useRoot,
                                               selection.childObject);
                }
                else if (SchematicObjectType.SelectedGameObject == selection.type)
                {
                    if (Maki.Game.Interactions.Selected != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(Maki.Game.Interactions.Selected.gameObject);
                    }
                }
                else if (SchematicObjectType.GridGroup == selection.type)
                {
                    GameObjectGrid grid = Maki.Game.GetGrid(selection.gridKey.GetValue(schematic));
                    if (grid != null && grid.GameObject != null)
                    {
                        gameObjects = Maki.Pooling.GameObjectLists.Get();
                        gameObjects.Add(grid.GameObject);
                    }
                }
                else if (SchematicObjectType.GridIndex == selection.type)
                {
                    gameObjects = Maki.Pooling.GameObjectLists.Get();
                    selection.gridIndex.GetCellObjects(ref gameObjects, schematic);
                }
            }
            // The conversion runs only for the game object cases. The actor, leader and selected
            // data branches assign combatants directly and skip it.
            if (combatants == null)
            {
                combatants = new List<Combatant>();
                if (gameObjects != null)
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        if (selection.useRoot)
                        {
                            gameObjects[i] = gameObjects[i].transform.root.gameObject;
                        }
                        if (selection.childObject.UseChild)
                        {
                            gameObjects[i] = selection.childObject.GetChild(gameObjects[i]);
                        }
                        Combatant combatant = gameObjects[i].GetCombatant();
                        if (combatant != null)
                        {
                            combatants.Add(combatant);
                        }
                    }
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                }
            }
            return combatants;
        }
    }
}
