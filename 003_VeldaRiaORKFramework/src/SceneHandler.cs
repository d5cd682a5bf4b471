using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Scene handler handles the scene dependent data.
	/// </summary>
	public class SceneHandler : ISaveData
	{
		/// <summary>
		/// Blockes the auto remove for every scene.
		/// Use this only for volatile content.
		/// </summary>
		protected bool blockSceneAutoRemove = false;
		/// <summary>
		/// The scenes.
		/// </summary>
		protected Dictionary<string, SceneData> scenes = new Dictionary<string, SceneData>();
		/// <summary>
		/// The item boxes.
		/// </summary>
		protected Dictionary<string, ItemBoxData> itemBoxes = new Dictionary<string, ItemBoxData>();
		/// <summary>
		/// The shops.
		/// </summary>
		protected Dictionary<string, ShopData> shops = new Dictionary<string, ShopData>();
		/// <summary>
		/// The quest markers.
		/// </summary>
		protected Dictionary<QuestSetting, List<NavigationMarker>> questMarkers =
			new Dictionary<QuestSetting, List<NavigationMarker>>();
		
		/// <summary>
		/// The level zones.
		/// </summary>
		protected List<LevelZone> levelZones = new List<LevelZone>();
		/// <summary>
		/// The block combatant spawn zone.
		/// </summary>
		protected List<BlockCombatantSpawn> noSpawns = new List<BlockCombatantSpawn>();
		/// <summary>
		/// The no click move zones.
		/// </summary>
		protected List<NoClickMove> noClickMove = new List<NoClickMove>();
		/// <summary>
		/// The no random patrol zones.
		/// </summary>
		protected List<NoRandomPatrol> noRandomPatrol = new List<NoRandomPatrol>();
		/// <summary>
		/// The AI movement area.
		/// </summary>
		protected List<MoveAIArea> moveAIArea = new List<MoveAIArea>();
		/// <summary>
		/// The point of interest.
		/// </summary>
		protected List<PointOfInterest> pointOfInterest = new List<PointOfInterest>();

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public virtual void Clear()
		{
			// Scene zones and the block flag are left untouched; zones belong to the loaded scene
			// and are cleared by ClearZones.
			this.scenes.Clear();
			this.itemBoxes.Clear();
			this.shops.Clear();
			this.questMarkers.Clear();
		}
		
		/// <summary>
		/// Clears the scene data.
		/// </summary>
		/// <param name="name">Name. If an emptry String, it clears all scenes.</param>
		/// <param name="drops">If set to <c>true</c> the drops will removed.</param>
		/// <param name="collects">If set to <c>true</c> the item collects will removed.</param>
		/// <param name="battles">If set to <c>true</c> the battles status will removed.</param> 
		/// <param name="spawner">If set to <c>true</c> the combatant spawn data will removed.</param>
		public virtual void ClearScene(string name, bool drops, bool collects, bool battles, bool spawner)
		{
			// An empty name targets every stored scene; with drops, collects, battles and spawner
			// all set the whole table is replaced.
			if (name == "")
			{
				if (drops && collects && battles && spawner)
				{
					this.scenes = new Dictionary<string, SceneData>();
				}
				else
				{
					// Partial clear keeps the scene entries and only resets the selected parts
					// inside each one.
					foreach (var item in this.scenes)
					{
						item.Value.Clear(drops, collects, battles, spawner);
					}
				}
			}
			else
			{
				if (this.scenes.ContainsKey(name))
				{
					// Full removal needs drops, collects, battles and spawner.
					if (drops && collects && battles && spawner)
					{
						this.scenes.Remove(name);
					}
					else
					{
						this.scenes[name].Clear(drops, collects, battles, spawner);
					}
				}
			}
		}
		
		/// <summary>
		/// Bloks the auto remove for every scene.
		/// </summary>
		/// <value><c>true</c> if blocked; otherwise, <c>false</c>.</value>
		public virtual bool BlockSceneAutoRemove
		{
			get
			{
				return this.blockSceneAutoRemove;
			}
			set
			{
				this.blockSceneAutoRemove = value;
			}
		}
		
		//--------------------------------------------------
		// S C E N E   Z O N E S

		/// <summary>
		/// Clears the scene zones.
		/// </summary>
		public virtual void ClearZones()
		{
			this.levelZones.Clear();
			this.noSpawns.Clear();
			this.noClickMove.Clear();
			this.noRandomPatrol.Clear();
			this.moveAIArea.Clear();
			this.pointOfInterest.Clear();
		}
		
		/// <summary>
		/// Adds the level zone.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void AddLevelZone(LevelZone zone)
		{
			this.levelZones.Add(zone);
		}
		
		/// <summary>
		/// Removes the level zone.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void RemoveLevelZone(LevelZone zone)
		{
			this.levelZones.Remove(zone);
		}
		
		/// <summary>
		/// Gets the level zone for that point, or null.
		/// </summary>
		/// <returns>The level zone.</returns>
		/// <param name="point">Point.</param>
		public virtual LevelZone GetLevelZone(Vector3 point)
		{
			// Zones with a collider win when they contain the point; the first active zone without
			// a collider is kept as a fallback, so a collider zone later in the list still beats
			// an earlier colliderless one.
			LevelZone defaultZone = null;
			for (int i = 0; i < this.levelZones.Count; i++)
			{
				// Destroyed components compare equal to null in Unity, so entries left behind by
				// unloaded objects are skipped here.
				if (this.levelZones[i] != null && this.levelZones[i].isActiveAndEnabled == true)
				{
					if (this.levelZones[i].HasCollider == true)
					{
						if (this.levelZones[i].IsWithin(point) == true)
						{
							return this.levelZones[i];
						}
					}
					else if (defaultZone == null)
					{
						defaultZone = this.levelZones[i];
					}
				}
			}
			return defaultZone;
		}
		
		/// <summary>
		/// Adds the no spawn.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void AddNoSpawn(BlockCombatantSpawn zone)
		{
			this.noSpawns.Add(zone);
		}
		
		/// <summary>
		/// Removes the no spawn.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void RemoveNoSpawn(BlockCombatantSpawn zone)
		{
			this.noSpawns.Remove(zone);
		}
		
		/// <summary>
		/// Check the if the position is within a no spawn zone.
		/// </summary>
		/// <returns>The no spawn.</returns>
		/// <param name="point">Point.</param>
		public virtual bool WithinNoSpawn(Vector3 point)
		{
			for (int i = 0; i < this.noSpawns.Count; i++)
			{
				// Any single active zone containing the point is enough; order in the list does
				// not matter.
				if (this.noSpawns[i] != null && this.noSpawns[i].isActiveAndEnabled == true)
				{
					if (this.noSpawns[i].IsWithin(point) == true)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds the no click move.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void AddNoClickMove(NoClickMove zone)
		{
			this.noClickMove.Add(zone);
		}
		
		/// <summary>
		/// Removes the no click move.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void RemoveNoClickMove(NoClickMove zone)
		{
			this.noClickMove.Remove(zone);
		}
		
		/// <summary>
		/// Check the if the position is within a no click move zone.
		/// </summary>
		/// <returns>True, if no click move area, false otherwise.</returns>
		/// <param name="point">Point.</param>
		public virtual bool WithinNoClickMove(Vector3 point)
		{
			for (int i = 0; i < this.noClickMove.Count; i++)
			{
				if (this.noClickMove[i] != null && this.noClickMove[i].isActiveAndEnabled == true)
				{
					if (this.noClickMove[i].IsWithin(point) == true)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds the no random patrol.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void AddNoRandomPatrol(NoRandomPatrol zone)
		{
			this.noRandomPatrol.Add(zone);
		}
		
		/// <summary>
		/// Removes the no random patrol.
		/// </summary>
		/// <param name="zone">Zone.</param>
		public virtual void RemoveNoRandomPatrol(NoRandomPatrol zone)
		{
			this.noRandomPatrol.Remove(zone);
		}
		
		/// <summary>
		/// Check the if the position is within a no random patrol zone.
		/// </summary>
		/// <returns>True,if no random patrol area, false otherwise.</returns>
		/// <param name="point">Point.</param>
		public virtual bool WithinNoRandomPatrol(Vector3 point)
		{
			for (int i = 0; i < this.noRandomPatrol.Count; i++)
			{
				if (this.noRandomPatrol[i] != null && this.noRandomPatrol[i].isActiveAndEnabled == true)
				{
					if (this.noRandomPatrol[i].IsWithin(point) == true)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds an AI movement area.
		/// </summary>
		/// <param name="area">Area.</param>
		public virtual void AddMoveAIArea(MoveAIArea area)
		{
			this.moveAIArea.Add(area);
		}
		
		/// <summary>
		/// Remove an AI movement area..
		/// </summary>
		/// <param name="area">Area.</param>
		public virtual void RemoveMoveAIArea(MoveAIArea area)
		{
			this.moveAIArea.Remove(area);
		}
		
		/// <summary>
		/// Gets the closest point within an area. If more areas are available, it returns the closest point.
		/// </summary>
		/// <param name="point">Point the point. If outside, it is set towards the closest allowed point.</param>
		/// <param name="origin">Origin the startpoint for closest calculation.</param>
		public virtual void GetPointWithinMoveAIArea(Combatant user, ref Vector3 point, Vector3 origin)
		{
			// With no areas registered the point is left unchanged.
			if (this.moveAIArea.Count > 0)
			{
				// Two passes: blocking areas (allowMoveAI false) are checked first and, if the
				// point lies in any of them, it is pushed out and the allowed areas are never
				// checked.
				bool retVal = false;
				float closest = Mathf.Infinity;
				Vector3 closestPoint = point;
				
				// check ignore zones
				for (int i = 0; i < this.moveAIArea.Count; i++)
				{
					// An area only counts when its field or battle flag matches the user's current
					// battle state.
					if (this.moveAIArea[i] != null &&
					    this.moveAIArea[i].isActiveAndEnabled == true &&
					    ((this.moveAIArea[i].settings.usedInField == true && user.Battle.InBattle == false) ||
					     (this.moveAIArea[i].settings.usedInBattle == true && user.Battle.InBattle == true)))
					{
						if (this.moveAIArea[i].settings.allowMoveAI == false)
						{
							// closestPoint starts as the target and is replaced by earlier hits,
							// so later blocking areas test the already moved point.
							if (this.moveAIArea[i].IsWithin(closestPoint) == true)
							{
								retVal = true;
								// If the origin is also inside the blocking area, the closest edge
								// point to the target is used; otherwise the result is the origin
								// projected onto the area, which keeps movement on the origin's
								// side.
								Vector3 newPoint = this.moveAIArea[i].IsWithin(origin) == true ? closestPoint : origin;
								this.moveAIArea[i].ClosestPoint(ref newPoint);
								float dis = Vector3.Distance(origin, newPoint);
								// Among several blocking areas the candidate nearest to the origin
								// is kept.
								if (dis < closest)
								{
									closest = dis;
									closestPoint = newPoint;
								}
							}
						}
					}
				}
				if (retVal == true)
				{
					// ignore zone, return closest point from loop
					point = closestPoint;
					return;
				}
				// +1 checks
				for (int i = 0; i < this.moveAIArea.Count; i++)
				{
					if (this.moveAIArea[i] != null &&
					    this.moveAIArea[i].isActiveAndEnabled == true &&
					    ((this.moveAIArea[i].settings.usedInField == true && user.Battle.InBattle == false) ||
					     (this.moveAIArea[i].settings.usedInBattle == true && user.Battle.InBattle == true)))
					{
						if (this.moveAIArea[i].settings.allowMoveAI == true)
						{
							if (this.moveAIArea[i].IsWithin(point) == true)
							{
								retVal = true;
								break;
							}
							else
							{
								// Same origin rule as the first pass, applied to allowed areas the
								// point lies outside of.
								Vector3 newPoint = this.moveAIArea[i].IsWithin(origin) == true ? point : origin;
								this.moveAIArea[i].ClosestPoint(ref newPoint);
								float dis = Vector3.Distance(origin, newPoint);
								if (dis < closest)
								{
									closest = dis;
									closestPoint = newPoint;
								}
							}
						}
					}
				}
				// If no allowed area contained the point, it moves to the nearest candidate; with
				// no matching allowed area closestPoint is still the original point, so nothing
				// changes.
				if (retVal == false)
				{
					// all zones are false
					point = closestPoint;
				}
			}
		}
		
		/// <summary>
		/// Adds the point of interest.
		/// </summary>
		/// <param name="poi">Poi.</param>
		public virtual void AddPointOfInterest(PointOfInterest poi)
		{
			this.pointOfInterest.Add(poi);
		}
		
		/// <summary>
		/// Removes the point of interest.
		/// </summary>
		/// <param name="poi">Poi.</param>
		public virtual void RemovePointOfInterest(PointOfInterest poi)
		{
			this.pointOfInterest.Remove(poi);
		}
		
		/// <summary>
		/// Gets the points of interest.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="range">Range.</param>
		/// <param name="list">List.</param>
		public virtual void GetPointsOfInterest(Combatant user, IRange range, ref List<PointOfInterest> list)
		{
			// A null or infinite range takes every active point of interest without a distance
			// check.
			if (range == null || range.IsInfinity == true)
			{
				for (int i = 0; i < this.pointOfInterest.Count; i++)
				{
					// Entries already in the caller's list are not added twice, so the list can be
					// filled across several calls.
					if (this.pointOfInterest[i] != null &&
						this.pointOfInterest[i].isActiveAndEnabled == true &&
						list.Contains(this.pointOfInterest[i]) == false)
					{
						list.Add(this.pointOfInterest[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.pointOfInterest.Count; i++)
				{
					if (this.pointOfInterest[i] != null &&
						this.pointOfInterest[i].isActiveAndEnabled == true &&
						range.InRange(this.pointOfInterest[i].transform.position, user.GameObject) == true &&
						list.Contains(this.pointOfInterest[i]) == false)
					{
						list.Add(this.pointOfInterest[i]);
					}
				}
			}
		}

		//--------------------------------------------------
		// S C E N E

		/// <summary>
		/// Called on new level loaded callback.
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		public virtual void SceneLoaded(string sceneName)
		{
			foreach (var item in this.scenes)
			{
				// Every stored scene is told whether it is the one just loaded; auto removal is
				// blocked either globally here or per scene by the save settings.
				item.Value.SceneLoaded(item.Key == sceneName, (this.blockSceneAutoRemove == true ||
				                                               ORK.SaveGameSettings.BlockAutoRemoveSceneData(item.Key) == true));
			}
		}

		//--------------------------------------------------
		// D R O P S

		/// <summary>
		/// Drop object has been collected.
		/// </summary>
		/// <param name="info">Info.</param>
		public virtual void Collected(DropInfo info)
		{
			// Collection is looked up in the active scene, so it must be called while the drop's
			// scene is loaded.
			string sceneName = SceneManager.GetActiveScene().name;
			// When drops are not saved nothing was recorded, so there is nothing to remove.
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				if (this.scenes.ContainsKey(sceneName) == true)
				{
					this.scenes[sceneName].RemoveDrop(info);
				}
			}
		}
		
		/// <summary>
		/// Drop the specified shortcut at the given position and rotation.
		/// </summary>
		/// <param name="shortcut">Shortcut the item shortcut.</param>
		/// <param name="position">Position.</param>
		/// <param name="rotation">Rotation.</param>
		/// <param name="despawnTime">Despawn time in seconds, 0=no despawn.</param>
		public virtual GameObject Drop(IShortcut shortcut, Vector3 position, Vector3 rotation, float despawnTime)
		{
			DropInfo info = new DropInfo(shortcut, position, rotation, despawnTime);
			// The drop is spawned even when drop saving is off; only the record depends on the
			// setting.
			GameObject dropGO = info.Drop();
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				string sceneName = SceneManager.GetActiveScene().name;
				if (this.scenes.ContainsKey(sceneName) == false)
				{
					// Scene entries are created lazily on the first stored drop.
					this.scenes.Add(sceneName, new SceneData());
				}
				this.scenes[sceneName].AddDrop(info);
			}
			return dropGO;
		}

		/// <summary>
		/// Drop the specified shortcut at the given object position and rotation.
		/// </summary>
		/// <param name="shortcut">Shortcut the item shortcut.</param>
		/// <param name="gameObject">Game object.</param>
		/// <param name="despawnTime">Despawn time in seconds, 0=no despawn.</param>
		public virtual GameObject Drop(IShortcut shortcut, GameObject gameObject, float despawnTime)
		{
			DropInfo info = new DropInfo(shortcut, gameObject, despawnTime);
			GameObject dropGO = info.Drop();
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				string sceneName = SceneManager.GetActiveScene().name;
				if (this.scenes.ContainsKey(sceneName) == false)
				{
					this.scenes.Add(sceneName, new SceneData());
				}
				this.scenes[sceneName].AddDrop(info);
			}
			return dropGO;
		}

		//--------------------------------------------------
		// I T E M   M A P   S Y S T E M

		/// <summary>
		/// Mark this item as collected or not for the given scene id.
		/// </summary>
		/// <param name="sceneID">Scene ID.</param>
		/// <param name="collected">If set to <c>true</c> collected.</param>
		public virtual void ItemCollected(string sceneName, int sceneID, bool collected)
		{
			// With item saving off collection state is not kept, and IsItemCollected then always
			// reports false.
			if (ORK.SaveGameSettings.itemSaveOption != SaveOption.None)
			{
				if (this.scenes.ContainsKey(sceneName) == false)
				{
					this.scenes.Add(sceneName, new SceneData());
				}
				this.scenes[sceneName].ItemCollected(sceneID, collected);
			}
		}
		
		/// <summary>
		/// Is the item for this scene ID set collected.
		/// </summary>
		/// <returns>The item collected.</returns>
		/// <param name="sceneID">Scene ID.</param>
		public virtual bool IsItemCollected(string sceneName, int sceneID)
		{
			if (ORK.SaveGameSettings.itemSaveOption != SaveOption.None &&
				this.scenes.ContainsKey(sceneName) == true)
			{
				return this.scenes[sceneName].IsItemCollected(sceneID);
			}
			return false;
		}
		
		//--------------------------------------------------
		// I T E M   B O X E S
		
		/// <summary>
		/// Get the item box with the given id.
		/// </summary>
		/// <returns>The item box.</returns>
		/// <param name="id">Item box id.</param>
		public virtual ItemBoxData GetItemBox(string id)
		{
			// With box saving off no box is ever returned, even if one is stored.
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				ItemBoxData box = null;
				if (this.itemBoxes.TryGetValue(id, out box) == true)
				{
					return box;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Sets an item box.
		/// </summary>
		/// <returns>The item box.</returns>
		/// <param name="id">Item box id.</param>
		public virtual ItemBoxData SetItemBox(string id)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				ItemBoxData box = null;
				// Returns the existing box for the id or creates an empty one; null only when box
				// saving is off.
				if (this.itemBoxes.TryGetValue(id, out box) == false)
				{
					box = new ItemBoxData();
					this.itemBoxes.Add(id, box);
				}
				return box;
			}
			return null;
		}
		
		/// <summary>
		/// Adds the items the item box.
		/// </summary>
		/// <param name="id">Item Box Id.</param>
		/// <param name="items">Items.</param>
		/// <param name="useAddType">If true, it is added the way it is defined in the database for that item.</param>
		public virtual void AddToItemBox(string id, List<IShortcut> items, bool useAddType)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				// id handling
				if (id == "")
				{
					// Keys are copied first so the loop does not enumerate the dictionary while
					// boxes are changed.
					List<string> keys = new List<string>(this.itemBoxes.Keys);
					foreach (string key in keys)
					{
						ItemBoxData box = this.itemBoxes[key];
						box.Inventory.UseStackType = useAddType;
						for (int i = 0; i < items.Count; i++)
						{
							box.Inventory.Add(items[i].GetCopy(items[i].Quantity), false, false, false);
						}
					}
				}
				else
				{
					ItemBoxData box = null;
					if (this.itemBoxes.TryGetValue(id, out box) == false)
					{
						box = new ItemBoxData();
						// The shortcuts passed in are added to a new box without copying.
						this.itemBoxes.Add(id, box);
					}
					box.Inventory.UseStackType = useAddType;
					for (int i = 0; i < items.Count; i++)
					{
						box.Inventory.Add(items[i], false, false, false);
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the items from an item box.
		/// </summary>
		/// <param name="id">Item Box Id.</param>
		/// <param name="items">Items.</param>
		public virtual void RemoveFromItemBox(string id, List<IShortcut> items)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				// id handling
				if (id == "")
				{
					List<string> keys = new List<string>(this.itemBoxes.Keys);
					foreach (string key in keys)
					{
						ItemBoxData box = this.itemBoxes[key];
						for (int i = 0; i < items.Count; i++)
						{
							box.Inventory.Remove(items[i], items[i].Quantity, false, false);
						}
					}
				}
				else
				{
					if (this.itemBoxes.ContainsKey(id) == true)
					{
						ItemBoxData box = this.itemBoxes[id];
						for (int i = 0; i < items.Count; i++)
						{
							box.Inventory.Remove(items[i], items[i].Quantity, false, false);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Clears the item box.
		/// </summary>
		/// <param name="id">Item Box Id.</param>
		/// <param name="empty">If true, it is set empty, otherwise removed.</param>
		public virtual void ClearBox(string id, bool empty)
		{
			// An empty id with empty set keeps all box ids but empties each box;
			// without empty every box is discarded.
			if (id == "")
			{
				if (empty == true)
				{
					List<string> keys = new List<string>(this.itemBoxes.Keys);
					foreach (string key in keys)
					{
						this.itemBoxes[key].Inventory.Clear();
					}
				}
				else
				{
					this.itemBoxes = new Dictionary<string, ItemBoxData>();
				}
			}
			else
			{
				if (this.itemBoxes.ContainsKey(id) == true)
				{
					if (empty == true)
					{
						this.itemBoxes[id].Inventory.Clear();
					}
					else
					{
						this.itemBoxes.Remove(id);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the item box quantity.
		/// </summary>
		/// <returns>The item box quantity.</returns>
		/// <param name="id">Identifier.</param>
		public virtual int GetItemBoxQuantity(string id)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None &&
				this.itemBoxes.ContainsKey(id) == true)
			{
				// Counts item entries in the box, not the summed quantity of the items.
				return this.itemBoxes[id].Inventory.Count;
			}
			return 0;
		}

		//--------------------------------------------------
		// B A T T L E S

		/// <summary>
		/// Mark a combat map-object with the scene id and finished state.
		/// </summary>
		/// <param name="sceneID">Scene ID.</param>
		/// <param name="finished">If set to <c>true</c> finishedBattleID.</param>
		public virtual void BattleFinished(string sceneName, int sceneID, bool finished)
		{
			// An empty scene name is never stored, so battles outside a named scene are not
			// tracked.
			if (ORK.SaveGameSettings.battlesSaveOption != SaveOption.None &&
				sceneName != "")
			{
				if (this.scenes.ContainsKey(sceneName) == false)
				{
					this.scenes.Add(sceneName, new SceneData());
				}
				this.scenes[sceneName].BattleFinished(sceneID, finished);
			}
		}
		
		/// <summary>
		/// Is the battle for the given scene id was finished.
		/// </summary>
		/// <returns><c>true</c>, if finished, <c>false</c> otherwise.</returns>
		/// <param name="sceneID">Scene ID.</param>
		public virtual bool IsBattleFinished(string sceneName, int sceneID)
		{
			if (ORK.SaveGameSettings.battlesSaveOption != SaveOption.None &&
				sceneName != "" &&
				this.scenes.ContainsKey(sceneName) == true)
			{
				return this.scenes[sceneName].IsBattleFinished(sceneID);
			}
			return false;
		}
		
		//--------------------------------------------------
		// S P A W N E R   D A T A

		/// <summary>
		/// Sets the spawner data.
		/// </summary>
		/// <param name="spawnerID">Spawner Id.</param>
		/// <param name="data">Data.</param>
		public virtual void SetSpawnerData(string sceneName, string spawnerID, DataObject data)
		{
			// Spawner data is kept regardless of save options; an empty scene name is ignored.
			if (sceneName != "")
			{
				if (this.scenes.ContainsKey(sceneName) == false)
				{
					this.scenes.Add(sceneName, new SceneData());
				}
				this.scenes[sceneName].SetSpawnerData(spawnerID, data);
			}
		}
		
		/// <summary>
		/// Gets the spawner data.
		/// </summary>
		/// <returns>The spawner data.</returns>
		/// <param name="spawnerID">Identifier.</param>
		public virtual DataObject GetSpawnerData(string sceneName, string spawnerID)
		{
			if (sceneName != "" &&
				this.scenes.ContainsKey(sceneName) == true)
			{
				return this.scenes[sceneName].GetSpawnerData(spawnerID);
			}
			return null;
		}
		
		//--------------------------------------------------
		// S H O P S
		
		/// <summary>
		/// Gets a certain shop.
		/// </summary>
		/// <returns>The shop.</returns>
		/// <param name="shopID">Shop Id.</param>
		public virtual ShopData GetShop(string shopID)
		{
			if (ORK.SaveGameSettings.shopsSaveOption != SaveOption.None)
			{
				ShopData retVal = null;
				if (this.shops.TryGetValue(shopID, out retVal) == true)
				{
					return retVal;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Sets a certain shop.
		/// </summary>
		/// <param name="shopID">Shop Id.</param>
		/// <param name="shop">Shop.</param>
		public virtual void SetShop(string shopID, ShopData shop)
		{
			// Storing replaces any previous shop under the same id; nothing is kept when shop
			// saving is off.
			if (ORK.SaveGameSettings.shopsSaveOption != SaveOption.None)
			{
				if (this.shops.ContainsKey(shopID) == true)
				{
					this.shops[shopID] = shop;
				}
				else
				{
					this.shops.Add(shopID, shop);
				}
			}
		}
		
		/// <summary>
		/// Clears the shop.
		/// </summary>
		/// <param name="shopID">ID = "" clears all, otherwise this certain shop.</param>
		/// <param name="empty">If sets to true, only the items are cleared.</param>
		public virtual void ClearShop(string shopID, bool empty)
		{
			if (shopID == "")
			{
				if (empty == true)
				{
					foreach (var item in this.shops)
					{
						item.Value.Items.Clear();
					}
				}
				else
				{
					this.shops.Clear();
				}
			}
			else
			{
				if (this.shops.ContainsKey(shopID) == true)
				{
					if (empty == true)
					{
						this.shops[shopID].Items.Clear();
					}
					else
					{
						this.shops.Remove(shopID);
					}
				}
			}
		}
		
		//--------------------------------------------------
		// N A V I G A T I O N
		
		public virtual void GetNavigationMarkers(DataCall call, Vector3 checkPosition, string markerType,
		                                         string sceneName, List<NavigationMarker> list, bool recalculate)
		{
			// Every marker is checked first, even ones of other types, so their Found state is
			// refreshed on each call.
			foreach (var item in this.questMarkers)
			{
				for (int i = 0; i < item.Value.Count; i++)
				{
					item.Value[i].Check(call, checkPosition, sceneName, recalculate);
					if (item.Value[i].markerType == markerType &&
					    item.Value[i].Found == true)
					{
						// Found markers of the requested type are appended; the list is not
						// cleared, so the caller must.
						list.Add(item.Value[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Clears the quest markers.
		/// </summary>
		public virtual void ClearQuestMarkers()
		{
			this.questMarkers.Clear();
		}
		
		/// <summary>
		/// Sets the quest marker of a certain quest.
		/// </summary>
		/// <param name="quest">Quest.</param>
		/// <param name="marker">Marker.</param>
		public virtual void SetQuestMarkers(QuestSetting quest, List<NavigationMarker> marker)
		{
			if (this.questMarkers.ContainsKey(quest) == true)
			{
				this.questMarkers[quest] = marker;
			}
			else
			{
				this.questMarkers.Add(quest, marker);
			}
			
			// Changing markers flags navigation markers for recalculation so the change is seen on
			// the next check.
			Maki.Game.MarkNavigationMarkerRecalculation();
		}
		
		/// <summary>
		/// Removes the quest marker of a certain quest.
		/// </summary>
		/// <param name="quest">Quest.</param>
		public virtual void RemoveQuestMarkers(QuestSetting quest)
		{
			if (this.questMarkers.ContainsKey(quest) == true)
			{
				this.questMarkers.Remove(quest);
			}
			
			Maki.Game.MarkNavigationMarkerRecalculation();
		}

		//--------------------------------------------------
		// S A V E / L O A D
		
		/// <summary>
		/// Save the game.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			
			// save item boxes
			if (SaveOption.Save == ORK.SaveGameSettings.boxSaveOption)
			{
				DataObject[] boxObj = new DataObject[this.itemBoxes.Count];
				int i = 0;
				foreach (var item in this.itemBoxes)
				{
					boxObj[i] = item.Value.SaveGame();
					// The dictionary key is stored inside each entry so LoadGame can rebuild the
					// key.
					boxObj[i].Set("boxID", item.Key);
					i ++;
				}
				data.Set("itemBoxes", boxObj);
			}
			
			// save shops
			if (SaveOption.Save == ORK.SaveGameSettings.shopsSaveOption)
			{
				DataObject[] shopObj = new DataObject[this.shops.Count];
				int i = 0;
				foreach (var item in this.shops)
				{
					shopObj[i] = item.Value.SaveGame();
					shopObj[i].Set("shopID", item.Key);
					i ++;
				}
				data.Set("shopData", shopObj);
			}

			// Spawned combatants are stored into their spawners before scene data is written, so
			// the scene entries below include them.
			if (ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None)
			{
				// store combatants in spawner into combatant spawner
				CombatantSpawner[] spawner = GameObject.FindObjectsOfType<CombatantSpawner>();
				for (int i = 0; i < spawner.Length; i ++)
				{
					spawner[i].StoreSpawned();
				}
				
				// store combatant added by added combatant
				AddCombatant[] addCombatants = GameObject.FindObjectsOfType<AddCombatant>();
				for (int i = 0; i < addCombatants.Length; i ++)
				{
					addCombatants[i].StoreSpawned();
				}
			}
			
			// Scene data is written only when at least one scene exists and one related option
			// saves.
			if (this.scenes.Count > 0 &&
				(SaveOption.Save == ORK.SaveGameSettings.itemSaveOption ||
				 SaveOption.Save == ORK.SaveGameSettings.dropSaveOption ||
				 SaveOption.Save == ORK.SaveGameSettings.battlesSaveOption ||
				 ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None))
			{
				string currentSceneName = SceneManager.GetActiveScene().name;
				// save scene data
				DataObject[] sceneObj = new DataObject[this.scenes.Count];
				int i = 0;
				foreach (var item in this.scenes)
				{
					sceneObj[i] = item.Value.SaveGame();
					sceneObj[i].Set("sceneName", item.Key);
					// All saves combatants for every scene; Current only for the active scene.
					if (CombatantSaveOption.All == ORK.SaveGameSettings.saveSpawnedCombatants ||
						(CombatantSaveOption.Current == ORK.SaveGameSettings.saveSpawnedCombatants && currentSceneName == item.Key))
					{
						item.Value.SaveCombatants(sceneObj[i]);
					}
					i ++;
				}
				data.Set("scenes", sceneObj);
			}
			
			return data;
		}
		
		/// <summary>
		/// Load the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void LoadGame(DataObject data)
		{
			// Clear runs first so load always starts empty, even when data is null or a section is
			// missing.
			this.Clear();
			if(data != null)
			{
				// load item boxes
				if (SaveOption.Save == ORK.SaveGameSettings.boxSaveOption)
				{
					DataObject[] boxObj = data.GetFileArray("itemBoxes");
					if (boxObj != null)
					{
						for (int i = 0; i < boxObj.Length; i ++)
						{
							string id = "";
							boxObj[i].Get("boxID", ref id);
							ItemBoxData box = new ItemBoxData();
							box.LoadGame(boxObj[i]);
							// Add throws on a duplicate id, so the saved ids must be unique; a
							// missing id loads as an empty string.
							this.itemBoxes.Add(id, box);
						}
					}
				}
				
				// load shop data
				if (SaveOption.Save == ORK.SaveGameSettings.shopsSaveOption)
				{
					DataObject[] shopObj = data.GetFileArray("shopData");
					if (shopObj != null)
					{
						for (int i = 0; i < shopObj.Length; i ++)
						{
							string id = "";
							shopObj[i].Get("shopID", ref id);
							ShopData shop = new ShopData();
							shop.LoadGame(shopObj[i]);
							this.shops.Add(id, shop);
						}
					}
				}
				
				if (SaveOption.Save == ORK.SaveGameSettings.itemSaveOption ||
					SaveOption.Save == ORK.SaveGameSettings.dropSaveOption ||
					SaveOption.Save == ORK.SaveGameSettings.battlesSaveOption ||
					ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None)
				{
					// load scene data
					DataObject[] sceneObj = data.GetFileArray("scenes");
					if (sceneObj != null)
					{
						for (int i = 0; i < sceneObj.Length; i ++)
						{
							string sceneName = "";
							sceneObj[i].Get("sceneName", ref sceneName);
							// Each scene restores itself from its own entry; duplicate scene names
							// would throw here.
							this.scenes.Add(sceneName, new SceneData(sceneObj[i]));
						}
					}
				}
			}
		}
	}
}
