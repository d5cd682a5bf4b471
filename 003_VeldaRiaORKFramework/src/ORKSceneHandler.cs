using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Scene handler class.
	/// </summary>
	public class ORKSceneHandler : ISaveData
	{
		protected bool blockSceneAutoRemove = false;
		
		protected ORKSceneData globalScene = new ORKSceneData();
		protected Dictionary<string, ORKSceneData> scenes = new Dictionary<string, ORKSceneData>();
		protected Dictionary<string, ItemBoxData> itemBoxes = new Dictionary<string, ItemBoxData>();
		protected Dictionary<string, ShopData> shops = new Dictionary<string, ShopData>();
		protected Dictionary<QuestSetting, List<NavigationMarker>> questMarkers = new Dictionary<QuestSetting, List<NavigationMarker>>();
		
		protected List<LevelZone> levelZones = new List<LevelZone>();
		protected List<BlockCombatantSpawn> noSpawns = new List<BlockCombatantSpawn>();
		protected List<NoClickMove> noClickMove = new List<NoClickMove>();
		protected List<NoRandomPatrol> noRandomPatrol = new List<NoRandomPatrol>();
		protected List<MoveAIArea> moveAIArea = new List<MoveAIArea>();
		protected List<PointOfInterest> pointOfInterest = new List<PointOfInterest>();
		
		/// <summary>
		/// Clear all data of all scenes.
		/// </summary>
		public virtual void Clear()
		{
			this.globalScene.Clear(true, true, true, true);
			this.scenes.Clear();
			this.itemBoxes.Clear();
			this.shops.Clear();
			this.questMarkers.Clear();
		}
		
		/// <summary>
		/// Clears the scene data.
		/// </summary>
		/// <param name="sceneName">Scene name. If null, the global scene data is used, if empty, all scenes are used.</param>
		/// <param name="drops">If set to <c>true</c> drops.</param>
		/// <param name="collects">If set to <c>true</c> collects.</param>
		/// <param name="battles">If set to <c>true</c> battles.</param>
		/// <param name="spawner">If set to <c>true</c> spawner.</param>
		public virtual void ClearScene(string sceneName, bool drops, bool collects, bool battles, bool spawner)
		{
			// Null targets the global scene, "" targets every stored scene, any other name only
			// that scene. Clearing all four categories drops scene entries entirely instead of
			// emptying them.
			if (sceneName == null)
			{
				this.globalScene.Clear(drops, collects, battles, spawner);
			}
			else if (sceneName == "")
			{
				if (drops && collects && battles && spawner)
				{
					this.scenes.Clear();
				}
				else
				{
					foreach (KeyValuePair<string, ORKSceneData> scene in this.scenes)
					{
						scene.Value.Clear(drops, collects, battles, spawner);
					}
				}
			}
			else if (this.scenes.ContainsKey(sceneName))
			{
				if (drops && collects && battles && spawner)
				{
					this.scenes.Remove(sceneName);
				}
				else
				{
					this.scenes[sceneName].Clear(drops, collects, battles, spawner);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the scene data should not removed.
		/// </summary>
		/// <value>
		/// <c>true</c> if the scene data should not removed; otherwise, <c>false</c>.
		/// </value>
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
		
		/// <summary>
		/// Gets the scene data.
		/// </summary>
		/// <returns>
		/// The scene data.
		/// </returns>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='add'>
		/// True, if data should be added if not exist.
		/// </param>
		protected virtual ORKSceneData GetSceneData(string sceneName, bool add)
		{
			// Null selects the global scene data, which always exists; an empty name returns null
			// even when add is true.
			if (sceneName == null)
			{
				return this.globalScene;
			}
			
			ORKSceneData sceneData = null;
			if (sceneName != "" && !this.scenes.TryGetValue(sceneName, out sceneData) && add)
			{
				sceneData = new ORKSceneData();
				this.scenes.Add(sceneName, sceneData);
			}
			return sceneData;
		}
		
		/// <summary>
		/// Clears the zones.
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
		/// Adds a level zone.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void AddLevelZone(LevelZone zone)
		{
			this.levelZones.Add(zone);
		}
		
		/// <summary>
		/// Removes the level zone.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void RemoveLevelZone(LevelZone zone)
		{
			this.levelZones.Remove(zone);
		}
		
		/// <summary>
		/// Gets the level zone at the given position.
		/// If no level zone is found, null is returned.
		/// </summary>
		/// <returns>
		/// The level zone.
		/// </returns>
		/// <param name='point'>
		/// Point.
		/// </param>
		public virtual LevelZone GetLevelZone(Vector3 point)
		{
			LevelZone zone = null;
			// Zones with a collider win as soon as they contain the point; the first active zone
			// without a collider serves as a fallback for any position.
			for (int i = 0; i < this.levelZones.Count; i++)
			{
				if (this.levelZones[i] != null && this.levelZones[i].isActiveAndEnabled)
				{
					if (this.levelZones[i].HasCollider)
					{
						if (this.levelZones[i].IsWithin(point))
						{
							return this.levelZones[i];
						}
					}
					else if (zone == null)
					{
						zone = this.levelZones[i];
					}
				}
			}
			return zone;
		}
		
		/// <summary>
		/// Adds the no spawn.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void AddNoSpawn(BlockCombatantSpawn zone)
		{
			this.noSpawns.Add(zone);
		}
		
		/// <summary>
		/// Removes the no spawn.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void RemoveNoSpawn(BlockCombatantSpawn zone)
		{
			this.noSpawns.Remove(zone);
		}
		
		/// <summary>
		/// Checks if there is a block combatant spawn area at the given point.
		/// </summary>
		/// <returns>
		/// True if a block combatant spawn area exists at the given point, otherwise false.
		/// </returns>
		/// <param name='point'>
		/// Point.
		/// </param>
		public virtual bool WithinNoSpawn(Vector3 point)
		{
			for (int i = 0; i < this.noSpawns.Count; i++)
			{
				if (this.noSpawns[i] != null && this.noSpawns[i].isActiveAndEnabled && this.noSpawns[i].IsWithin(point))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds the no click move.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void AddNoClickMove(NoClickMove zone)
		{
			this.noClickMove.Add(zone);
		}
		
		/// <summary>
		/// Removes the no click move.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void RemoveNoClickMove(NoClickMove zone)
		{
			this.noClickMove.Remove(zone);
		}
		
		/// <summary>
		/// Checks if there is a no click move area at the given point.
		/// </summary>
		/// <returns>
		/// True if a no click move area exists at the given point, otherwise false.
		/// </returns>
		/// <param name='point'>
		/// Point.
		/// </param>
		public virtual bool WithinNoClickMove(Vector3 point)
		{
			for (int i = 0; i < this.noClickMove.Count; i++)
			{
				if (this.noClickMove[i] != null && this.noClickMove[i].isActiveAndEnabled && this.noClickMove[i].IsWithin(point))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds the no random patrol.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void AddNoRandomPatrol(NoRandomPatrol zone)
		{
			this.noRandomPatrol.Add(zone);
		}
		
		/// <summary>
		/// Removes the no random patrol.
		/// </summary>
		/// <param name='zone'>
		/// Zone.
		/// </param>
		public virtual void RemoveNoRandomPatrol(NoRandomPatrol zone)
		{
			this.noRandomPatrol.Remove(zone);
		}
		
		/// <summary>
		/// Checks if there is a no random patrol area at the given point.
		/// </summary>
		/// <returns>
		/// True if a no random patrol area exists at the given point, otherwise false.
		/// </returns>
		/// <param name='point'>
		/// Point.
		/// </param>
		public virtual bool WithinNoRandomPatrol(Vector3 point)
		{
			for (int i = 0; i < this.noRandomPatrol.Count; i++)
			{
				if (this.noRandomPatrol[i] != null && this.noRandomPatrol[i].isActiveAndEnabled && this.noRandomPatrol[i].IsWithin(point))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds the move AI area.
		/// </summary>
		/// <param name='area'>
		/// Area.
		/// </param>
		public virtual void AddMoveAIArea(MoveAIArea area)
		{
			this.moveAIArea.Add(area);
		}
		
		/// <summary>
		/// Removes the move AI area.
		/// </summary>
		/// <param name='area'>
		/// Area.
		/// </param>
		public virtual void RemoveMoveAIArea(MoveAIArea area)
		{
			this.moveAIArea.Remove(area);
		}
		
		/// <summary>
		/// Checks if there is a move AI area at the point.
		/// If the point is not within a move AI area, the closest point is returned.
		/// </summary>
		/// <param name='user'>
		/// User.
		/// </param>
		/// <param name='point'>
		/// Point.
		/// </param>
		/// <param name='origin'>
		/// Origin.
		/// </param>
		public virtual void GetPointWithinMoveAIArea(Combatant user, ref Vector3 point, Vector3 origin)
		{
			// With no move AI areas registered, point is left unchanged.
			if (this.moveAIArea.Count > 0)
			{
				// First pass: areas that block move AI. If the target point lies in one, it is
				// moved to the closest point of that area measured from origin, and the second
				// pass is skipped.
				bool any = false;
				float minDistance = float.PositiveInfinity;
				Vector3 minPoint = point;
				for (int i = 0; i < this.moveAIArea.Count; i++)
				{
					if (this.moveAIArea[i] != null && this.moveAIArea[i].isActiveAndEnabled && 
						((this.moveAIArea[i].settings.usedInField && !user.Battle.InBattle) || 
						(this.moveAIArea[i].settings.usedInBattle && user.Battle.InBattle)))
					{
						if (!this.moveAIArea[i].settings.allowMoveAI)
						{
							// minPoint is tested, not point, so once a blocking area has moved the
							// target, later blocking areas are checked against the moved position.
							if (this.moveAIArea[i].IsWithin(minPoint))
							{
								any = true;
								// If origin is inside the area, the target itself is clamped to
								// the area's edge; if origin is outside, the area point nearest
								// origin is used instead.
								Vector3 closestPoint = this.moveAIArea[i].IsWithin(origin) ? minPoint : origin;
								this.moveAIArea[i].ClosestPoint(ref closestPoint);
								float distance = Vector3.Distance(origin, closestPoint);
								if (distance < minDistance)
								{
									minDistance = distance;
									minPoint = closestPoint;
								}
							}
						}
					}
				}
				if (any)
				{
					point = minPoint;
					return;
				}
				
				// Second pass: areas that allow move AI. A point inside any of them stays;
				// otherwise it is moved to the closest allowed-area point, chosen by distance from
				// origin.
				for (int i = 0; i < this.moveAIArea.Count; i++)
				{
					if (this.moveAIArea[i] != null && this.moveAIArea[i].isActiveAndEnabled && 
						((this.moveAIArea[i].settings.usedInField && !user.Battle.InBattle) || 
						(this.moveAIArea[i].settings.usedInBattle && user.Battle.InBattle))
						&& this.moveAIArea[i].settings.allowMoveAI)
					{
						if (this.moveAIArea[i].IsWithin(point))
						{
							any = true;
							break;
						}
						else
						{
							Vector3 closestPoint = this.moveAIArea[i].IsWithin(origin) ? point : origin;
							this.moveAIArea[i].ClosestPoint(ref closestPoint);
							float distance = Vector3.Distance(origin, closestPoint);
							if (distance < minDistance)
							{
								minDistance = distance;
								minPoint = closestPoint;
							}
						}
					}
				}
				// When only blocking areas exist and none contains the point, minPoint still
				// equals point, so this assignment changes nothing.
				if (!any)
				{
					point = minPoint;
				}
			}
		}
		
		/// <summary>
		/// Adds the point of interest.
		/// </summary>
		/// <param name='poi'>
		/// Point of interest.
		/// </param>
		public virtual void AddPointOfInterest(PointOfInterest poi)
		{
			this.pointOfInterest.Add(poi);
		}
		
		/// <summary>
		/// Removes the point of interest.
		/// </summary>
		/// <param name='poi'>
		/// Point of interest.
		/// </param>
		public virtual void RemovePointOfInterest(PointOfInterest poi)
		{
			this.pointOfInterest.Remove(poi);
		}
		
		/// <summary>
		/// Gets the point of interest.
		/// </summary>
		/// <param name='user'>
		/// User.
		/// </param>
		/// <param name='range'>
		/// Range.
		/// </param>
		/// <param name='list'>
		/// List.
		/// </param>
		public virtual void GetPointsOfInterest(Combatant user, IRange range, ref List<PointOfInterest> list)
		{
			// A null or infinite range adds every active point of interest without a distance
			// check; points already in the list are not added twice.
			if (range == null || range.IsInfinity)
			{
				for (int i = 0; i < this.pointOfInterest.Count; i++)
				{
					if (this.pointOfInterest[i] != null && this.pointOfInterest[i].isActiveAndEnabled && 
						!list.Contains(this.pointOfInterest[i]))
					{
						list.Add(this.pointOfInterest[i]);
					}
				}
				return;
			}
			
			for (int i = 0; i < this.pointOfInterest.Count; i++)
			{
				if (this.pointOfInterest[i] != null && this.pointOfInterest[i].isActiveAndEnabled && range.InRange(
				    this.pointOfInterest[i].transform.position, user.GameObject) && !list.Contains(this.pointOfInterest[i]))
				{
					list.Add(this.pointOfInterest[i]);
				}
			}
		}
		
		/// <summary>
		/// Called when a scene is loaded.
		/// </summary>
		public virtual void SceneLoadedGlobal()
		{
			this.globalScene.SceneLoaded(true, this.blockSceneAutoRemove);
		}
		
		/// <summary>
		/// Called when a scene is loaded.
		/// </summary>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		public virtual void SceneLoaded(string sceneName)
		{
			foreach (KeyValuePair<string, ORKSceneData> scene in this.scenes)
			{
				// Every stored scene is notified, not only the loaded one; auto-remove is blocked
				// either globally or per scene by the save game settings.
				scene.Value.SceneLoaded(scene.Key == sceneName, this.blockSceneAutoRemove || Maki.SaveGameSettings.BlockAutoRemoveSceneData(scene.Key));
			}
		}
		
		/// <summary>
		/// Called when an item, gold or experience is collected.
		/// </summary>
		/// <param name='info'>
		/// Drop info.
		/// </param>
		public virtual void Collected(DropInfo info)
		{
			// Collected drops are removed only from the active scene's data and never create an
			// entry (add is false).
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(SceneManager.GetActiveScene().name, false);
				if (sceneData != null)
				{
					sceneData.RemoveDrop(info);
				}
			}
		}
		
		/// <summary>
		/// Drops the specified shortcut, position and rotation.
		/// </summary>
		/// <returns>
		/// The drop.
		/// </returns>
		/// <param name='shortcut'>
		/// Shortcut.
		/// </param>
		/// <param name='position'>
		/// Position.
		/// </param>
		/// <param name='rotation'>
		/// Rotation.
		/// </param>
		/// <param name='despawnTime'>
		/// Despawn time.
		/// </param>
		public virtual GameObject Drop(IShortcut shortcut, Vector3 position, Vector3 rotation, float despawnTime)
		{
			DropInfo drop = new DropInfo(
				shortcut,
				position,
				rotation,
				despawnTime
			);
			
			// The object is dropped even when drop saving is off; only the record of the drop
			// depends on the save option.
			GameObject go = drop.Drop();
			
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				// The drop is recorded under the active scene's name, creating its data on the
				// first drop.
				ORKSceneData sceneData = this.GetSceneData(SceneManager.GetActiveScene().name, true);
				if (sceneData != null)
				{
					sceneData.AddDrop(drop);
				}
			}
			return go;
		}
		
		/// <summary>
		/// Drops the specified shortcut, game object and despawn time.
		/// </summary>
		/// <returns>
		/// The drop.
		/// </returns>
		/// <param name='shortcut'>
		/// Shortcut.
		/// </param>
		/// <param name='gameObject'>
		/// Game object.
		/// </param>
		/// <param name='despawnTime'>
		/// Despawn time.
		/// </param>
		public virtual GameObject Drop(IShortcut shortcut, GameObject gameObject, float despawnTime)
		{
			DropInfo drop = new DropInfo(
				shortcut,
				gameObject,
				despawnTime
			);
			
			GameObject go = drop.Drop();
			
			if (ORK.SaveGameSettings.dropSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(SceneManager.GetActiveScene().name, true);
				if (sceneData != null)
				{
					sceneData.AddDrop(drop);
				}
			}
			return go;
		}
		
		/// <summary>
		/// Called when an collectable item is collected.
		/// </summary>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='sceneID'>
		/// Scene ID.
		/// </param>
		/// <param name='collected'>
		/// True, if the item should marked as collected, false to remove from the collected array.
		/// </param>
		public virtual void ItemCollected(string sceneName, int sceneID, bool collected)
		{
			if (ORK.SaveGameSettings.itemSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(sceneName, true);
				if (sceneData != null)
				{
					sceneData.ItemCollected(sceneID, collected);
				}
			}
		}
		
		/// <summary>
		/// Checks if the given collectable item was already collected.
		/// </summary>
		/// <returns>
		/// True, if the item is collected, otherwise false.
		/// </returns>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='sceneID'>
		/// Scene ID.
		/// </param>
		public virtual bool IsItemCollected(string sceneName, int sceneID)
		{
			if (ORK.SaveGameSettings.itemSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(sceneName, false);
				if (sceneData != null)
				{
					return sceneData.IsItemCollected(sceneID);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the item box with the given ID.
		/// </summary>
		/// <returns>
		/// The item box, or null if it doesn't exist.
		/// </returns>
		/// <param name='id'>
		/// Item Box ID.
		/// </param>
		/// <param name='create'>
		/// True, if a box should be created with the given ID if not exist.
		/// </param>
		public virtual ItemBoxData GetItemBox(string id, bool create)
		{
			ItemBoxData itemBoxData = null;
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				// When box saving is off, this always returns null, even with create set.
				if (!this.itemBoxes.TryGetValue(id, out itemBoxData) && create)
				{
					itemBoxData = new ItemBoxData();
					this.itemBoxes.Add(id, itemBoxData);
				}
			}
			return itemBoxData;
		}
		
		/// <summary>
		/// Gets or creates the item box with the given ID.
		/// </summary>
		/// <returns>
		/// The item box.
		/// </returns>
		/// <param name='id'>
		/// Item box id.
		/// </param>
		public virtual ItemBoxData SetItemBox(string id)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				ItemBoxData itemBoxData = null;
				if (!this.itemBoxes.TryGetValue(id, out itemBoxData))
				{
					itemBoxData = new ItemBoxData();
					itemBoxes.Add(id, itemBoxData);
				}
				return itemBoxData;
			}
			return null;
		}
		
		/// <summary>
		/// Adds items to the given item box.
		/// </summary>
		/// <param name='id'>
		/// Item box ID.
		/// </param>
		/// <param name='items'>
		/// Shortcuts.
		/// </param>
		/// <param name='useAddType'>
		/// True, if the stack add type should be used.
		/// </param>
		public virtual void AddToItemBox(string id, List<IShortcut> items, bool useAddType)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				// An empty ID applies the items to every existing box and creates none; the stack
				// add type is stored on each inventory before adding.
				if (id == "") // empty is all boxes
				{
					foreach (KeyValuePair<string, ItemBoxData> itemBox in this.itemBoxes)
					{
						itemBox.Value.Inventory.UseStackType = useAddType;
						itemBox.Value.Inventory.Add(items, false, false);
					}
				}
				else
				{
					ItemBoxData itemBoxData = null;
					// A missing box is created, so adding to an unknown ID both makes the box and
					// fills it.
					if (!this.itemBoxes.TryGetValue(id, out itemBoxData))
					{
						itemBoxData = new ItemBoxData();
						this.itemBoxes.Add(id, itemBoxData);
					}
					itemBoxData.Inventory.UseStackType = useAddType;
					itemBoxData.Inventory.Add(items, false, false);
				}
			}
		}
		
		/// <summary>
		/// Removes the shortcut from the given box.
		/// </summary>
		/// <param name='id'>
		/// Item box id.
		/// </param>
		/// <param name='items'>
		/// Shortcuts.
		/// </param>
		public virtual void RemoveFromItemBox(string id, List<IShortcut> items)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				if (id == "") // empty is all boxes
				{
					foreach (KeyValuePair<string, ItemBoxData> itemBox in this.itemBoxes)
					{
						itemBox.Value.Inventory.Remove(items, false, false);
					}
				}
				else
				{
					ItemBoxData itemBoxData = null;
					if (this.itemBoxes.TryGetValue(id, out itemBoxData))
					{
						itemBoxData.Inventory.Remove(items, false, false);
					}
				}
			}
		}
		
		/// <summary>
		/// Clears the item box with the given ID.
		/// </summary>
		/// <param name='id'>
		/// Item Box ID.
		/// </param>
		/// <param name='empty'>
		/// True, if the box should only get empty, false if the box should removed completly.
		/// </param>
		public virtual void ClearBox(string id, bool empty)
		{
			// Unlike the other box methods, clearing ignores boxSaveOption.
			if (id == "") // empty is all boxes
			{
				if (empty)
				{
					foreach (KeyValuePair<string, ItemBoxData> itemBox in this.itemBoxes)
					{
						itemBox.Value.Inventory.Clear();
					}
				}
				else
				{
					// A new dictionary replaces the old one, so previously obtained references to
					// it keep the removed boxes.
					itemBoxes = new Dictionary<string, ItemBoxData>();
				}
			}
			else
			{
				ItemBoxData itemBoxData = null;
				if (this.itemBoxes.TryGetValue(id, out itemBoxData))
				{
					if (empty)
					{
						itemBoxData.Inventory.Clear();
					}
					else
					{
						this.itemBoxes.Remove(id);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the amount of items in the given item box.
		/// </summary>
		/// <returns>
		/// The amount of items in the box.
		/// </returns>
		/// <param name='id'>
		/// Item Box ID.
		/// </param>
		public virtual int GetItemBoxQuantity(string id)
		{
			if (ORK.SaveGameSettings.boxSaveOption != SaveOption.None)
			{
				ItemBoxData itemBoxData;
				if (this.itemBoxes.TryGetValue(id, out itemBoxData))
				{
					return itemBoxData.Inventory.Count;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Called when an battle region is finished.
		/// </summary>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='sceneID'>
		/// Scene ID.
		/// </param>
		/// <param name='finished'>
		/// True if the battle is finished.
		/// </param>
		public virtual void BattleFinished(string sceneName, int sceneID, bool finished)
		{
			if (ORK.SaveGameSettings.battlesSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(sceneName, true);
				if (sceneData != null)
				{
					sceneData.BattleFinished(sceneID, finished);
				}
			}
		}
		
		/// <summary>
		/// Checks if the battle region is already finished.
		/// </summary>
		/// <returns>
		/// True, if the battle region is finished, otherwise false.
		/// </returns>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='sceneID'>
		/// scene ID.
		/// </param>
		public virtual bool IsBattleFinished(string sceneName, int sceneID)
		{
			if (ORK.SaveGameSettings.battlesSaveOption != SaveOption.None)
			{
				ORKSceneData sceneData = this.GetSceneData(sceneName, false);
				if (sceneData != null)
				{
					return sceneData.IsBattleFinished(sceneID);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Sets the spawner data.
		/// </summary>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='spawnerID'>
		/// Spawner ID.
		/// </param>
		/// <param name='data'>
		/// Data object.
		/// </param>
		public virtual void SetSpawnerData(string sceneName, string spawnerID, DataObject data)
		{
			ORKSceneData sceneData = this.GetSceneData(sceneName, true);
			if (sceneData != null)
			{
				sceneData.SetSpawnerData(spawnerID, data);
			}
		}
		
		/// <summary>
		/// Gets the spawner data.
		/// </summary>
		/// <returns>
		/// The spawner data.
		/// </returns>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='spawnerID'>
		/// Spawner ID.
		/// </param>
		public virtual DataObject GetSpawnerData(string sceneName, string spawnerID)
		{
			ORKSceneData sceneData = this.GetSceneData(sceneName, false);
			if (sceneData != null)
			{
				return sceneData.GetSpawnerData(spawnerID);
			}
			return null;
		}
		
		/// <summary>
		/// Checks if the spawner data exists.
		/// </summary>
		/// <returns>
		/// True, if the spawner data exists, otherwise false.
		/// </returns>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='spawnerID'>
		/// Spawner ID.
		/// </param>
		public virtual bool ContainsSpawnerData(string sceneName, string spawnerID)
		{
			ORKSceneData sceneData = this.GetSceneData(sceneName, false);
			if (sceneData != null)
			{
				return sceneData.ContainsSpawnerData(spawnerID);
			}
			return false;
		}
		
		/// <summary>
		/// Gets the shop data.
		/// </summary>
		/// <returns>
		/// The shop.
		/// </returns>
		/// <param name='shopID'>
		/// Shop ID.
		/// </param>
		public virtual ShopData GetShop(string shopID)
		{
			if (ORK.SaveGameSettings.shopsSaveOption != SaveOption.None)
			{
				ShopData shopData = null;
				if (shops.TryGetValue(shopID, out shopData))
				{
					return shopData;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Sets the shop data.
		/// </summary>
		/// <param name='shopID'>
		/// Shop ID.
		/// </param>
		/// <param name='shop'>
		/// Shop data.
		/// </param>
		public virtual void SetShop(string shopID, ShopData shop)
		{
			if (ORK.SaveGameSettings.shopsSaveOption != SaveOption.None)
			{
				// The indexer overwrites any shop already stored under this ID.
				shops[shopID] = shop;
			}
		}
		
		/// <summary>
		/// Clears the shop with the given ID.
		/// </summary>
		/// <param name='shopID'>
		/// Shop ID.
		/// </param>
		/// <param name='empty'>
		/// True, if the shop should only get empty, false if the shop should removed completly.
		/// </param>
		public virtual void ClearShop(string shopID, bool empty)
		{
			// Shop clearing also ignores shopsSaveOption; an empty ID targets every shop.
			if (shopID == "") // empty is all shops
			{
				if (empty)
				{
					foreach (KeyValuePair<string, ShopData> shop in shops)
					{
						shop.Value.Items.Clear();
					}
				}
				else
				{
					shops.Clear();
				}
			}
			else if (shops.ContainsKey(shopID))
			{
				if (empty)
				{
					shops[shopID].Items.Clear();
				}
				else
				{
					shops.Remove(shopID);
				}
			}
		}
		
		/// <summary>
		/// Gets a list of navigation markers.
		/// </summary>
		/// <param name='call'>
		/// Data call.
		/// </param>
		/// <param name='checkPosition'>
		/// Position for distance check. Pass a zero vector to disable distance check.
		/// </param>
		/// <param name='markerType'>
		/// Navigation marker type.
		/// </param>
		/// <param name='sceneName'>
		/// Scene name.
		/// </param>
		/// <param name='list'>
		/// List.
		/// </param>
		/// <param name='recalculate'>
		/// True, recalculated the markers.
		/// </param>
		public virtual void GetNavigationMarkers(DataCall call, Vector3 checkPosition, string markerType, string sceneName, List<NavigationMarker> list, bool recalculate)
		{
			foreach (KeyValuePair<QuestSetting, List<NavigationMarker>> marker in this.questMarkers)
			{
				for (int i = 0; i < marker.Value.Count; i++)
				{
					// Every marker is checked, even ones of other types, so recalculation and
					// Found state update for all markers on each call.
					marker.Value[i].Check(call, checkPosition, sceneName, recalculate);
					if (marker.Value[i].markerType == markerType && marker.Value[i].Found)
					{
						list.Add(marker.Value[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Clears all quest markers.
		/// </summary>
		public virtual void ClearQuestMarkers()
		{
			this.questMarkers.Clear();
		}
		
		/// <summary>
		/// Sets the quest markers.
		/// </summary>
		/// <param name='quest'>
		/// Quest.
		/// </param>
		/// <param name='marker'>
		/// Marker.
		/// </param>
		public virtual void SetQuestMarkers(QuestSetting quest, List<NavigationMarker> marker)
		{
			// Replaces any markers already set for this quest, then flags the scene so markers get
			// recalculated.
			this.questMarkers[quest] = marker;
			Maki.Game.Scene.MarkNavigationMarkerRecalculation();
		}
		
		/// <summary>
		/// Removes the quest markers.
		/// </summary>
		/// <param name='quest'>
		/// Quest.
		/// </param>
		public virtual void RemoveQuestMarkers(QuestSetting quest)
		{
			if (this.questMarkers.ContainsKey(quest))
			{
				this.questMarkers.Remove(quest);
			}
			// Recalculation is requested even when the quest had no markers.
			Maki.Game.Scene.MarkNavigationMarkerRecalculation();
		}
		
		/// <summary>
		/// Saves the game.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject save = new DataObject();
			if (SaveOption.Game == ORK.SaveGameSettings.boxSaveOption)
			{
				DataObject[] itemBox = new DataObject[this.itemBoxes.Count];
				int i = 0;
				foreach (KeyValuePair<string, ItemBoxData> box in this.itemBoxes)
				{
					itemBox[i] = box.Value.SaveGame();
					itemBox[i].Set("boxID", box.Key);
					i++;
				}
				save.Set("itemBoxes", itemBox);
			}
			if (SaveOption.Game == ORK.SaveGameSettings.shopsSaveOption)
			{
				DataObject[] shops = new DataObject[this.shops.Count];
				int i = 0;
				foreach (KeyValuePair<string, ShopData> shop in this.shops)
				{
					shops[i] = shop.Value.SaveGame();
					shops[i].Set("shopID", shop.Key);
					i++;
				}
				save.Set("shopData", shops);
			}
			// Spawners and added combatants store their current spawns before scene data is
			// serialized, so the stored spawns end up in the scene data written below.
			if (ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None)
			{
				CombatantSpawner[] spawners = UnityEngine.Object.FindObjectsByType<CombatantSpawner>(FindObjectsSortMode.None);
				for (int i = 0; i < spawners.Length; i++)
				{
					spawners[i].StoreSpawned();
				}
				AddCombatant[] spawned = UnityEngine.Object.FindObjectsByType<AddCombatant>(FindObjectsSortMode.None);
				for (int i = 0; i < spawned.Length; i++)
				{
					spawned[i].StoreSpawned();
				}
			}
			
			save.Set("globalScene", this.globalScene.SaveGame("_global_data", true));
			// The global scene is written unconditionally, but per-scene data only when at least
			// one save option is set to Game; LoadGame reads both under the same condition.
			if (this.scenes.Count > 0 && (SaveOption.Game == ORK.SaveGameSettings.itemSaveOption ||
				SaveOption.Game == ORK.SaveGameSettings.dropSaveOption ||
				SaveOption.Game == ORK.SaveGameSettings.battlesSaveOption ||
				ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None))
			{
				string sceneName = SceneManager.GetActiveScene().name;
				
				DataObject[] sceneData = new DataObject[this.scenes.Count];
				int i = 0;
				foreach (KeyValuePair<string, ORKSceneData> sceneKeyValue in this.scenes)
				{
					// The second argument is true only for the active scene, so ORKSceneData can
					// treat the currently loaded scene differently from scenes kept in memory.
					sceneData[i] = sceneKeyValue.Value.SaveGame(sceneKeyValue.Key, sceneKeyValue.Key == sceneName);
					i++;
				}
				save.Set("scenes", sceneData);
			}
			
			return save;
		}
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name='data'>
		/// Data.
		/// </param>
		public virtual void LoadGame(DataObject data)
		{
			// Loading always starts from a cleared state, so categories not saved with the game
			// (option other than Game) are empty after a load.
			this.Clear();
			if (data != null)
			{
				if (SaveOption.Game == ORK.SaveGameSettings.boxSaveOption)
				{
					DataObject[] itemBox = data.GetFileArray("itemBoxes");
					if (itemBox != null)
					{
						for (int i = 0; i < itemBox.Length; i++)
						{
							string boxID = "";
							itemBox[i].Get("boxID", ref boxID);
							ItemBoxData boxData = new ItemBoxData();
							boxData.LoadGame(itemBox[i]);
							// Dictionary.Add throws on a duplicate key, so a save holding two
							// boxes with the same boxID (or two without one, both read as "")
							// fails the load.
							this.itemBoxes.Add(boxID, boxData);
						}
					}
				}
				if (SaveOption.Game == ORK.SaveGameSettings.shopsSaveOption)
				{
					DataObject[] shops = data.GetFileArray("shopData");
					if (shops != null)
					{
						for (int i = 0; i < shops.Length; i++)
						{
							string shopID = "";
							shops[i].Get("shopID", ref shopID);
							ShopData shopData = new ShopData();
							shopData.LoadGame(shops[i]);
							this.shops.Add(shopID, shopData);
						}
					}
				}
				
				if (SaveOption.Game == ORK.SaveGameSettings.itemSaveOption ||
					SaveOption.Game == ORK.SaveGameSettings.dropSaveOption ||
					SaveOption.Game == ORK.SaveGameSettings.battlesSaveOption ||
					ORK.SaveGameSettings.saveSpawnedCombatants != CombatantSaveOption.None)
				{
					DataObject globalSceneData = data.GetFile("globalScene");
					if (globalSceneData != null)
					{
						// The global scene is replaced only if present in the save; otherwise the
						// instance cleared by Clear() is kept.
						this.globalScene = new ORKSceneData(globalSceneData);
					}
					
					DataObject[] sceneData = data.GetFileArray("scenes");
					if (sceneData != null)
					{
						for (int i = 0; i < sceneData.Length; i++)
						{
							string sceneName = "";
							sceneData[i].Get("sceneName", ref sceneName);
							// Scene names must be unique in the save; a duplicate throws from
							// Dictionary.Add.
							this.scenes.Add(sceneName, new ORKSceneData(sceneData[i]));
						}
					}
				}
			}
		}
	}
}
