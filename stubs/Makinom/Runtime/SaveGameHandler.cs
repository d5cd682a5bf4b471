// Stand-in for the base framework (VeldaRia.Makinom): Maki.SaveGame, the save game slots. A save
// game is the data of the global variables and of each registered extension; the slots are kept
// in memory (no files are written).
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An extension's part of the save game.
	/// </summary>
	public interface ISaveGameHandler
	{
		/// <summary>
		/// True when the extension places the player after loading.
		/// </summary>
		bool HandlePlayerPosition
		{
			get;
		}

		/// <summary>
		/// Adds the extension's data to a save game and fills the file info's text codes.
		/// </summary>
		void AddSaveData(ref UIButtonInputContent fileInfo, DataObject data);

		/// <summary>
		/// Loads the extension's data, can change the scene and spawn point to load.
		/// </summary>
		void SetLoadData(DataObject data, ref string sceneName, ref int spawnID);

		/// <summary>
		/// Called after the save game was loaded.
		/// </summary>
		void Loaded(DataObject data);
	}

	/// <summary>
	/// The save game slots.
	/// </summary>
	public class SaveGameHandler
	{
		/// <summary>
		/// The index of the first auto save slot; auto save slot i has the index AUTOSAVE_INDEX - i.
		/// </summary>
		public const int AUTOSAVE_INDEX = -10;

		/// <summary>
		/// The index of the continue save.
		/// </summary>
		public const int CONTINUE_INDEX = -1;

		private List<ISaveGameHandler> extensions = new List<ISaveGameHandler>();

		private Dictionary<int, DataObject> files = new Dictionary<int, DataObject>();

		private Dictionary<int, UIButtonInputContent> fileInfos = new Dictionary<int, UIButtonInputContent>();

		private int lastIndex = SaveGameHandler.CONTINUE_INDEX;

		/// <summary>
		/// Fired when a save game was loaded.
		/// </summary>
		public event Notify GameLoaded;

		/// <summary>
		/// Registers an extension's save game part.
		/// </summary>
		public void AddExtension(ISaveGameHandler extension)
		{
			if(extension != null && !this.extensions.Contains(extension))
			{
				this.extensions.Add(extension);
			}
		}

		/// <summary>
		/// True when any save game exists.
		/// </summary>
		public bool FileExists()
		{
			return this.files.Count > 0;
		}

		/// <summary>
		/// True when the save game of a slot exists.
		/// </summary>
		public bool FileExists(int index)
		{
			return this.files.ContainsKey(index);
		}

		/// <summary>
		/// The file info (button content) of a slot, or an empty slot's info.
		/// </summary>
		public UIButtonInputContent GetFileInfo(int index)
		{
			UIButtonInputContent info;
			if(this.fileInfos.TryGetValue(index, out info))
			{
				return info;
			}
			return new UIButtonInputContent(index <= SaveGameHandler.AUTOSAVE_INDEX ?
				Maki.SaveGameSettings.GetAutoName(SaveGameHandler.AUTOSAVE_INDEX - index) :
				Maki.SaveGameSettings.GetFileName(index));
		}

		/// <summary>
		/// Saves the game into a slot: the global variables, the selected data and each extension's data.
		/// </summary>
		public void Save(int index)
		{
			Maki.Control.InSave = true;
			DataObject data = new DataObject();
			data.Set("variables", Maki.Game.Variables.SaveGame());
			data.Set("scene", SceneManager.GetActiveScene().name);
			UIButtonInputContent info = new UIButtonInputContent(index <= SaveGameHandler.AUTOSAVE_INDEX ?
				Maki.SaveGameSettings.GetAutoName(SaveGameHandler.AUTOSAVE_INDEX - index) :
				Maki.SaveGameSettings.GetFileName(index));
			for(int i = 0; i < this.extensions.Count; i++)
			{
				this.extensions[i].AddSaveData(ref info, data);
			}
			this.files[index] = data;
			this.fileInfos[index] = info;
			this.lastIndex = index;
			Maki.Control.InSave = false;
		}

		/// <summary>
		/// Loads the save game of a slot; the game runs and the saved scene is loaded.
		/// </summary>
		public bool Load(int index)
		{
			DataObject data;
			if(!this.files.TryGetValue(index, out data))
			{
				return false;
			}
			Maki.Game.StopGame(true);
			DataObject variables = data.GetFile("variables");
			if(variables != null)
			{
				Maki.Game.Variables.LoadGame(variables);
			}
			string sceneName = null;
			data.Get("scene", ref sceneName);
			int spawnID = 0;
			for(int i = 0; i < this.extensions.Count; i++)
			{
				this.extensions[i].SetLoadData(data, ref sceneName, ref spawnID);
			}
			Maki.Game.Running = true;
			this.lastIndex = index;
			if(!string.IsNullOrEmpty(sceneName) && sceneName != SceneManager.GetActiveScene().name)
			{
				SceneChanger changer = new UnityEngine.GameObject("_LoadGameSceneChanger").AddComponent<SceneChanger>();
				changer.Target = new SceneTargetInstance(sceneName, spawnID);
				changer.NotifySceneLoaded(delegate()
				{
					this.LoadFinished(data);
				});
				changer.StartInteraction(null);
			}
			else
			{
				this.LoadFinished(data);
			}
			return true;
		}

		/// <summary>
		/// Calls the extensions' loaded handlers and fires GameLoaded.
		/// </summary>
		private void LoadFinished(DataObject data)
		{
			for(int i = 0; i < this.extensions.Count; i++)
			{
				this.extensions[i].Loaded(data);
			}
			if(this.GameLoaded != null)
			{
				this.GameLoaded();
			}
		}

		/// <summary>
		/// True when there is a save game to continue.
		/// </summary>
		public bool HasContinue()
		{
			return this.files.ContainsKey(this.lastIndex) || this.files.Count > 0;
		}

		/// <summary>
		/// Loads the last saved or loaded game.
		/// </summary>
		public bool Continue()
		{
			if(this.files.ContainsKey(this.lastIndex))
			{
				return this.Load(this.lastIndex);
			}
			foreach(int index in this.files.Keys)
			{
				return this.Load(index);
			}
			return false;
		}

		/// <summary>
		/// Clears the game's stored data before a new game (the save slots stay).
		/// </summary>
		public void Clear()
		{
			Maki.Game.Variables.Clear();
			Maki.Game.SelectedData.Clear();
		}

		/// <summary>
		/// Deletes the save game of a slot.
		/// </summary>
		public void Delete(int index)
		{
			this.files.Remove(index);
			this.fileInfos.Remove(index);
		}
	}

	/// <summary>
	/// Encodes and decodes save game text; the stand-in keeps the text as it is.
	/// </summary>
	public static class SecurityHandler
	{
		/// <summary>
		/// Returns the text to store for a save game.
		/// </summary>
		public static string SaveGame(string contents)
		{
			return contents;
		}

		/// <summary>
		/// Returns the save game text from stored text.
		/// </summary>
		public static string LoadGame(string contents)
		{
			return contents;
		}
	}

	public static partial class Maki
	{
		private static SaveGameHandler saveGame = new SaveGameHandler();

		/// <summary>
		/// The save game slots.
		/// </summary>
		public static SaveGameHandler SaveGame
		{
			get { return Maki.saveGame; }
		}

		/// <summary>
		/// The save game text encoding (VeldaRia.Makinom.SecurityHandler).
		/// </summary>
		public static class SecurityHandler
		{
			/// <summary>
			/// Returns the text to store for a save game.
			/// </summary>
			public static string SaveGame(string contents)
			{
				return VeldaRia.Makinom.SecurityHandler.SaveGame(contents);
			}

			/// <summary>
			/// Returns the save game text from stored text.
			/// </summary>
			public static string LoadGame(string contents)
			{
				return VeldaRia.Makinom.SecurityHandler.LoadGame(contents);
			}
		}
	}
}
