using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Global custom settings implementation for debugging purposes.
	/// </summary>
	[EditorSettingInfo("Debug", "Test implementation, outputs information on user and target to the console.\nEach call to the 'Use' function will increase a counter, which can also be output to the console.")]
	public class DebugGlobalCustomSettingsType : BaseGlobalCustomSettingsType
	{
        #region Settings

		/// <summary>
		/// The debug type.
		/// </summary>
		[EditorFoldout ("Debug Settings", "")]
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
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorTitleLabel("Console Output")]
		[EditorHelp ("Text", "The text that will be printed to the Unity console.", "")]
		[EditorLabel ("<user> = user information, <target> = target information\n" +
			"<count> = use counter, <info> = info text")]
		public TextContent text = new TextContent("<user>:<target>:<count>:<info>");

		#endregion

		/// <summary>
		/// Creates a new instance according to the settings.
		/// </summary>
		/// <returns>The instance.</returns>
		public override IGlobalCustomSettingsInstance CreateInstance()
		{
			return new Instance(this);
		}
		
		/// <summary>
		/// Instance implementation.
		/// </summary>
		public class Instance : IGlobalCustomSettingsInstance, ISaveData
		{
			/// <summary>
			/// The settings.
			/// </summary>
			protected DebugGlobalCustomSettingsType settings;

			/// <summary>
			/// The counter.
			/// </summary>
			protected int count = 0;

			#region Constuctors & Destructor
			/// <summary>
			/// Creates a new instance.
			/// </summary>
			/// <param name="settings">The used settings.</param>
			public Instance(DebugGlobalCustomSettingsType settings)
			{
				this.settings = settings;
			}
			#endregion

			/// <summary>
			/// Unloads this instance.
			/// </summary>
			public virtual void Unload()
			{
				
			}
			
			/// <summary>
			/// Uses the global custom settings type.
			/// </summary>
			/// <param name="user">The user object.</param>
			/// <param name="target">The target object.</param>
			/// <param name="info">Additional information (may be null or empty).</param>
			/// <param name="variables">The variables handler.</param>
			/// <param name="selectedData">The selected data handler.</param>
			public virtual void Use(object user, object target, string info, 
				VariableHandler variables, SelectedDataHandler selectedData)
			{
				// The counter rises before formatting, so the first use prints 1. Each global
				// settings entry holds a single instance, so this counts uses across the whole
				// game.
				count++;

				// The variable origin is resolved per call against the given user, target,
				// variable handler and selected data.
				var txt = new UIText(this.settings.text, null, null, this.settings.variable.GetFirstHandler(
					new DataCall(user, target, variables, selectedData)));
				txt.Replace("<count>", ORK.TextDisplaySettings.numberFormatting.intNumberFormat.FormatInt(count));
				// There is no source or content placeholder here, unlike the non-global debug
				// type. Non-content users print through concatenation, so null becomes empty.
				txt.Replace("<user>", (user is IContent) ?
					((IContent)user).GetName() : user + "");
				txt.Replace("<target>", (target is IContent) ?
					((IContent)target).GetName() : target + "");
				txt.Replace("<info>", info);

				// Debug types outside Log, Warning and Error print nothing but still count the
				// use.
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
				// Only the count is stored, under the same key that loading reads back.
				data.Set("count", this.count);
				return data;
			}
			
			/// <summary>
			/// Called when the game gets loaded.
			/// </summary>
			/// <param name="data">Save data.</param>
			public virtual void LoadGame(DataObject data)
			{
				// Null data leaves the current count unchanged.
				if (data != null)
				{
					data.Get("count", ref this.count);
				}
			}
			#endregion
		}
	}
}
