/*
 * Stores and restores ORK state inside Makinom save files, under a single "ORK" entry. The
 * constructor registers the handler with Maki.SaveGame, and AddSaveData writes a timestamp, game
 * and options data, and, depending on the save settings, statistics, groups, scene name and camera
 * transform. While saving, it also fills the player and area placeholders in the file's button
 * text. SetLoadData restores game, options and statistics data and picks the scene and spawn ID to
 * load. Loaded restores the groups and the camera.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.ORKFramework
{
	public class ORKSaveGameHandler : ISaveGameHandler
	{
		public ORKSaveGameHandler()
		{
			Maki.SaveGame.AddExtension (this);
		}
		public virtual bool HandlePlayerPosition
		{
			get { return true; }
		}
		public virtual void AddSaveData (ref UIButtonInputContent fileInfo, DataObject data)
		{
			DataObject orkData = new DataObject ();
			
			// Local time is measured against 1970-01-01, so the value is offset by the local time
			// zone and truncated to whole seconds.
			int timespan = (int)(DateTime.Now-new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
			orkData.Set ("savetimestamp", timespan);
			
			orkData.Set ("game", ORK.Game.SaveGame ());
			orkData.Set ("options", ORK.Options.SaveGame ());
			
			if (ORK.SaveGameSettings.saveStatistics)
			{
				orkData.Set ("statistic", ORK.Statistic.SaveGame ());
			}

			if (ORK.SaveGameSettings.saveGroups)
			{
				Combatant combatant = ORK.Game.ActiveGroup.Leader;
				
				if (combatant != null)
				{
					// Placeholders are replaced only when the active group has a leader.
					fileInfo.Replace ("<playername>", combatant.GetName());
					fileInfo.Replace ("<playerlevel>", combatant.Status.LevelFormatted);
					
					fileInfo.Replace ("<playerclasslevel>", combatant.Class.LevelFormatted);
					fileInfo.Replace ("<playerclass>", combatant.Class.Current != null ? combatant.Class.Current.GetName() : "");
				}
				
				orkData.Set ("groups", ORK.Game.PlayerHandler.SaveGame ());
				
				if (ORK.SaveGameSettings.saveGroupPosition)
				{
					orkData.Set ("scenename", SceneManager.GetActiveScene ().name);
					
					fileInfo.Replace ("<area>", ORK.Game.Area != null ? ORK.Game.Area.GetName() : "");
					
					if (ORK.SaveGameSettings.saveCameraPosition)
					{
						Camera camera = Maki.Game.Camera;
						if (camera != null)
						{
							orkData.Set ("campos", camera.transform.position.ToArray());
							orkData.Set ("camrot", camera.transform.eulerAngles.ToArray());
							orkData.Set ("camfov", camera.fieldOfView);
						}
					}
				}
			}
			
			data.Set ("ORK", orkData);
		}
		
		public virtual void SetLoadData (DataObject data, ref string sceneName, ref int spawnID)
		{
			if (data != null)
			{
				var orkData = data.GetFile ("ORK");
				if (orkData != null)
				{
					// Defaults come from the settings. A saved scene name overrides them and sets
					// spawnID to -1, but only when groups and their positions are saved.
					sceneName = ORK.SaveGameSettings.saveSceneName;
					spawnID = ORK.SaveGameSettings.saveSpawnID;

					ORK.Game.LoadGame (orkData.GetFile ("game"));
					ORK.Options.LoadGame (orkData.GetFile ("options"));
					ORK.Options.LoadFile ();
					
					if (ORK.SaveGameSettings.saveStatistics)
					{
						ORK.Statistic.LoadGame (orkData.GetFile ("statistic"));
					}
					
					if (ORK.SaveGameSettings.saveGroups)
					{
						if (ORK.SaveGameSettings.saveGroupPosition)
						{
							string scenename = null;
							orkData.Get ("scenename", ref scenename);
							if (scenename != null)
							{
								sceneName = scenename;
								spawnID = -1;
							}
						}
					}
				}
			}
		}
		
		public virtual void Loaded (DataObject data)
		{
			if (data != null)
			{
				var orkData = data.GetFile ("ORK");
				if (orkData != null)
				{
					if (ORK.SaveGameSettings.saveGroups)
					{
						// The groups are loaded before the camera control is added.
						ORK.Game.PlayerHandler.LoadGame (orkData.GetFile ("groups"));
						
						Camera camera = Maki.Game.Camera;
						if (camera != null)
						{
							ORK.GameControls.cameraControl.AddControlComponent (camera.gameObject);
						}
						
						if (ORK.SaveGameSettings.saveGroupPosition)
						{
							if (ORK.SaveGameSettings.saveCameraPosition && camera != null)
							{
								float[] values = null;
								orkData.Get ("campos", out values);
								// A missing or empty array leaves the camera's current position or
								// rotation in place.
								if (values != null && values.Length > 0)
								{
									camera.transform.position = values.GetVector3();
								}
								
								values = null;
								orkData.Get ("camrot", out values);
								if (values != null && values.Length > 0)
								{
									camera.transform.eulerAngles = values.GetVector3();
								}
								
								// fov starts at the camera's current value before Get is called
								// with it by ref.
								float fov = camera.fieldOfView;
								orkData.Get ("camfov", ref fov);
								camera.fieldOfView = fov;
							}
						}
					}
				}
			}
		}
	}
}
