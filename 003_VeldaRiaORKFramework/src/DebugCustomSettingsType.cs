using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Custom settings implementation for debugging purposes.
	/// </summary>
	[EditorSettingInfo("Debug", "Test implementation, outputs information on the instance, user and target to the console.\nEach call to the 'Use' function will increase a counter, which can also be output to the console.")]
	public class DebugCustomSettingsType : BaseCustomSettingsType
	{
		#region Settings

		/// <summary>
		/// The debug type.
		/// </summary>
		[EditorHelp ("Debug Type", "Select the debug type will be used:\n- Log: Printed to 'Debug.Log'.\n- Warning: Printed to 'Debug.LogWarning'.\n- Error: Printed to 'Debug.LogError'.", "")]
		public DebugType type = DebugType.Log;

		/// <summary>
		/// The variable settings.
		/// </summary>
		[EditorSeparator]
		public VariableOrigin<GameObjectSelection> variable = new VariableOrigin<GameObjectSelection>();

		/// <summary>
		/// The console text.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Console Output")]
		[EditorHelp ("Text", "The text that will be printed to the Unity console.", "")]
		[EditorLabel ("<count> = use counter, <content> = content information (e.g. item)\n" +
			"<user> = user information, <target> = target information\n<info> = info text")]
		public TextContent text = new TextContent("<content>:<user>:<target>:<count>:<info>");

		#endregion

		#region Base

		/// <summary>
		/// Returns the name of this object.
		/// </summary>
		/// <returns>The object's name.</returns>
		public override string ToString()
		{
			return "Debug";
		}
		#endregion

		/// <summary>
		/// Creates a new instance according to the settings.
		/// </summary>
		/// <returns>The instance.</returns>
		public override ICustomSettingsInstance CreateInstance()
		{
			return new Instance(this);
		}
		
		/// <summary>
		/// Instance implementation.
		/// </summary>
		public class Instance : ICustomSettingsInstance, ISaveData
		{
			/// <summary>
			/// The settings.
			/// </summary>
			protected DebugCustomSettingsType settings;
			
			/// <summary>
			/// The used counter.
			/// </summary>
			protected int count = 0;
			
			#region Constuctors & Destructor
			/// <summary>
			/// Creates a new instance.
			/// </summary>
			/// <param name="settings">The used settings.</param>
			public Instance(DebugCustomSettingsType settings)
			{
				this.settings = settings;
			}
			#endregion

			/// <summary>
			/// Inits this instance for new usage.
			/// </summary>
			/// <param name="source">The source object.</param>
			public virtual void Init(object source)
			{
				
			}
			
			/// <summary>
			/// Called when the instance has been load from save game data.
			/// </summary>
			/// <param name="source">The source object.</param>
			public virtual void InitLoad(object source)
			{
				
			}
			
			/// <summary>
			/// Uses the custom settings type.
			/// </summary>
			/// <param name="source">The source object.</param>
			/// <param name="user">The user object.</param>
			/// <param name="target">The target object.</param>
			/// <param name="info">Additional information (may be null or empty).</param>
			/// <param name="variables">The variables handler.</param>
			/// <param name="selectedData">The selected data handler.</param>
			public virtual void Use(object source, object user, object target, string info, 
				VariableHandler variables, SelectedDataHandler selectedData)
			{
				// The counter rises before the text is built, so the first use prints 1, not 0. It
				// has no upper bound and is kept across saves.
				count++;

				// The variable origin resolves against a call built from this use's user, target,
				// handlers and selected data, so each use can read different variables.
				var txt = new UIText(this.settings.text, null, null, this.settings.variable.GetFirstHandler(
					new DataCall(user, target, variables, selectedData)));
				// The count goes through the shared integer number format, so the printed form
				// follows the project's text display settings.
				txt.Replace("<count>", ORK.TextDisplaySettings.numberFormatting.intNumberFormat.FormatInt(count));
				// Content objects print their display name. Anything else goes through string
				// concatenation, so a null source gives an empty text rather than an exception.
				txt.Replace("<content>", (source is IContent) ?
					((IContent)source).GetName() : source + "");
				txt.Replace("<user>", (user is IContent) ?
					((IContent)user).GetName() : user + "");
				txt.Replace("<target>", (target is IContent) ?
					((IContent)target).GetName() : target + "");
				// Info may be null or empty, and in both cases the placeholder is replaced by
				// nothing visible.
				txt.Replace("<info>", info);

				// Any debug type other than Log, Warning or Error prints nothing, although the
				// counter has already increased.
				if (this.settings.type == DebugType.Log)
				{
					UnityEngine.Debug.Log(txt.Text);
				}
				else if (DebugType.Warning == this.settings.type)
				{
					UnityEngine.Debug.LogWarning(txt.Text);
				}
				else if (DebugType.Error == this.settings.type)
				{
					UnityEngine.Debug.LogError(txt.Text);
				}
			}

			#region Save & Load

			/// <summary>
			/// Called when the game get saved.
			/// </summary>
			/// <returns>Save data.</returns>
			public virtual DataObject SaveGame()
			{
				var data = new DataObject();
				// Only the counter is saved. The text and debug type come from the settings, not
				// from save data.
				data.Set("count", this.count);
				return data;
			}
			
			/// <summary>
			/// Called when the game gets loaded.
			/// </summary>
			/// <param name="data">Save data.</param>
			public virtual void LoadGame(DataObject data)
			{
				// With null data the counter keeps its current value. If the key is missing, the
				// value depends on how the data object's getter treats missing keys.
				if (data != null)
				{
					data.Get("count", ref this.count);
				}
			}
			#endregion
		}
	}
}
