using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for option categories, with the default options menu and input rebinding.
	/// Options of categories saved in the options file are stored in the player prefs, the others
	/// in save games.
	/// </summary>
	public class OptionsSettings : GenericAssetListSettings<OptionCategoryAsset, OptionCategorySetting>
	{
		/// <summary>
		/// The player prefs key the options file is stored under.
		/// </summary>
		public const string OptionsFileKey = "ORKOptions";

		[EditorFoldout("Options Menu", "The default options menu.", "")]
		[EditorEndFoldout]
		public OptionsMenu optionsMenu = new OptionsMenu();

		[EditorFoldout("Input Rebinding", "Rebinding input keys.", "")]
		[EditorEndFoldout]
		public InputRebinding inputRebinding = new InputRebinding();

		public override string Filename
		{
			get { return "Options"; }
		}

		public OptionsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Lets every option record its current value when an options menu opens.
		/// </summary>
		/// <param name="menu">The options menu.</param>
		public void SetInitialValues(OptionsMenu menu)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				this.assets[i].Settings.SetInitialValues(menu);
			}
		}

		/// <summary>
		/// Accepts the changes of every option and stores the options file.
		/// </summary>
		/// <param name="menu">The options menu.</param>
		public void AcceptChanges(OptionsMenu menu)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				this.assets[i].Settings.AcceptChanges(menu);
			}
			this.SaveFile();
		}

		/// <summary>
		/// Resets every option to the value it had when the options menu opened.
		/// </summary>
		/// <param name="menu">The options menu.</param>
		public void ResetChanges(OptionsMenu menu)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				this.assets[i].Settings.ResetValues(menu);
			}
		}

		/// <summary>
		/// Reads the current bindings of every input rebind option again, e.g. after a rebind moved keys.
		/// </summary>
		/// <param name="menu">The options menu.</param>
		public void InitCurrentBindings(OptionsMenu menu)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				Option[] options = this.assets[i].Settings.inputOption;
				for (int j = 0; j < options.Length; j++)
				{
					if (options[j].settings is InputRebindOptionType)
					{
						((InputRebindOptionType)options[j].settings).InitCurrentBinding(menu);
					}
				}
			}
		}

		/// <summary>
		/// Shows a not yet accepted rebind in the other input rebind options: an option showing the
		/// new binding on another key takes the rebound key's initial binding.
		/// </summary>
		/// <param name="inputID">The input ID.</param>
		/// <param name="inputKey">The rebound input key.</param>
		/// <param name="newBinding">The new binding.</param>
		/// <param name="initialBinding">The key's binding before the rebind.</param>
		public void InputRebind(int inputID, InputKey inputKey, BaseInputIDKeySetting newBinding, BaseInputIDKeySetting initialBinding)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				Option[] options = this.assets[i].Settings.inputOption;
				for (int j = 0; j < options.Length; j++)
				{
					if (options[j].settings is InputRebindOptionType)
					{
						((InputRebindOptionType)options[j].settings).CheckRebindOther(inputID, inputKey, newBinding, initialBinding);
					}
				}
			}
		}

		/// <summary>
		/// Gets the options stored in save games, i.e. of categories not saved in the options file.
		/// </summary>
		/// <returns>The options data.</returns>
		public DataObject SaveGame()
		{
			return this.SaveOptions(false);
		}

		/// <summary>
		/// Loads the options stored in a save game.
		/// </summary>
		/// <param name="data">The options data.</param>
		public void LoadGame(DataObject data)
		{
			this.LoadOptions(data, false);
		}

		/// <summary>
		/// Stores the options of categories saved in the options file in the player prefs.
		/// </summary>
		private void SaveFile()
		{
			PlayerPrefs.SetString(OptionsSettings.OptionsFileKey, this.SaveOptions(true).ToXML("options"));
		}

		/// <summary>
		/// Loads the options of categories saved in the options file from the player prefs, if stored.
		/// </summary>
		public void LoadFile()
		{
			if (PlayerPrefs.HasKey(OptionsSettings.OptionsFileKey))
			{
				this.LoadOptions(new XMLParser(PlayerPrefs.GetString(OptionsSettings.OptionsFileKey)).Parse(), true);
			}
		}

		/// <summary>
		/// Gets the options of the categories saved in the options file or in save games.
		/// </summary>
		private DataObject SaveOptions(bool inFile)
		{
			DataObject data = new DataObject();
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.assets[i].Settings.saveInFile == inFile)
				{
					this.assets[i].Settings.SaveOptions(data);
				}
			}
			return data;
		}

		/// <summary>
		/// Loads the options of the categories saved in the options file or in save games.
		/// </summary>
		private void LoadOptions(DataObject data, bool inFile)
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.assets[i].Settings.saveInFile == inFile)
				{
					this.assets[i].Settings.LoadOptions(data);
				}
			}
		}
	}
}
