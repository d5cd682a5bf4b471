using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Global custom settings script implementation.
	/// </summary>
	public class GlobalCustomSettings : BaseIndexData
	{
		#region Values

		/// <summary>
		/// The Global-Custom-Settings name.
		/// </summary>
		[EditorFoldout("Base Settings", "Set the name and base settings of the global custom settings.", "")]
		[EditorWidth(true)]
		[EditorHelp("Name", "The name of the AI movement.", "")]
		public string name = "";

		/// <summary>
		/// Starting a new game will reset this.
		/// </summary>
		[EditorSeparator]
		[EditorHelp ("Clear New Game", "Starting a new game will create a new instance, clearing all data.")]
		public bool clearNewGame = true;

		/// <summary>
		/// The settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorInfo (settingBaseType = typeof(BaseGlobalCustomSettingsType), settingAutoSetup = "settings")]
		[EditorHelp ("Settings Type", "Select the type of this custom settings:", "")]
		public string type = typeof(DebugGlobalCustomSettingsType).ToString();

		/// <summary>
		/// The settings script.
		/// </summary>
		public BaseGlobalCustomSettingsType settings = new DebugGlobalCustomSettingsType();
		#endregion

		#region DataManagement
		/// <summary>
		/// Set the data object..
		/// </summary>
		/// <param name="data">Data object.</param>
		public override void SetData(DataObject data)
		{
			// Dropping the instance after new data is set unloads the old one. The next access to
			// Instance builds a fresh one from the new settings.
			base.SetData(data);
			this.Instance = null;
		}

		/// <summary>
		/// Called when a field should be auto set up.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// The settings are replaced only when their runtime type no longer matches the
				// selected type name.
				if (!this.settings.IsType(this.type))
				{
					// The old settings' data is captured first and handed to the new type, so
					// fields with matching names keep their values.
					var data = this.settings.GetData();
					var obj = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseGlobalCustomSettingsType));
					if (obj is BaseGlobalCustomSettingsType)
					{
						this.settings = (BaseGlobalCustomSettingsType)obj;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name can't be created as a global settings type, this falls
						// back to the debug type and rewrites the name to match.
						this.settings = new DebugGlobalCustomSettingsType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		#endregion

		#region DataInfo
		/// <summary>
		/// Gets or sets the name of the data in the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		public override string EditorName {
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets the instance of the global settings implementation.
		/// </summary>
		public virtual IGlobalCustomSettingsInstance Instance
		{
			get
			{
				// The instance is created lazily on first access, with no save data.
				if (this.instance == null)
				{
					this.Init(null);
				}
				return this.instance;
			}
			protected set
			{
				// Setting the same instance again does nothing. Replacing it unloads the previous
				// one exactly once.
				if (this.instance != value)
				{
					if (this.instance != null)
					{
						this.instance.Unload();
					}
					this.instance = value;
				}
			}
		}

		/// <summary>
		/// The instance.
		/// </summary>
		protected IGlobalCustomSettingsInstance instance = null;
		#endregion

		#region Functions + Misc
		/// <summary>
		/// Inits the instance.
		/// </summary>
		/// <param name="data">Data object.</param>
		public virtual void Init(DataObject data)
		{
			this.Instance = this.settings.CreateInstance();
			// Without data the new instance starts in its initial state.
			if (data != null)
			{
				this.instance.LoadGame(data);
			}
		}
		
		/// <summary>
		/// Starts a new game.
		/// </summary>
		public virtual void StartNewGame()
		{
			// When clearing is off, the existing instance and its data carry over into the new
			// game.
			if (this.clearNewGame)
			{
				this.Instance = this.settings.CreateInstance();
			}
		}
		#endregion
	}
}
